// Stand-in for Microsoft Graph (OneDrive personal and business) and its OAuth token endpoint, as
// OneDriveConsumer calls them: in memory, a drive per access token, under /graph on the shared app.
// OneDriveConsumer.GraphApiEndpoint = base + "/graph/v1.0/me/"; config.tokenUri = base + "/graph/oauth2/token".
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public static class GraphServer
    {
        public class Item
        {
            public string Id = Guid.NewGuid().ToString("N"), Name, ParentId;
            public bool Folder;
            public byte[] Content = new byte[0];
            public DateTime Modified = DateTime.UtcNow;
            public List<string> SharedWith = new List<string>(); // ids of the drives whose owners it is shared with
        }

        public class Drive
        {
            public string Id = Guid.NewGuid().ToString("N").Substring(0, 16), Owner;
            public Dictionary<string, Item> Items = new Dictionary<string, Item> { ["root"] = new Item { Id = "root", Name = "root", Folder = true } };
        }

        // The drives by access token. A test shares an item by adding another drive's Id to its SharedWith.
        public static readonly Dictionary<string, Drive> Drives = new Dictionary<string, Drive>();
        public const int PageSize = 200; // Graph's default page size for a listing
        private static readonly Dictionary<string, (Drive drive, string parentId, string name, string itemId)> uploads = new();
        private static readonly Regex itemPath = new Regex(@"^/graph/v1\.0/me/(?:drive|drives/([^/]+))/items/([^/:]+)(?::/(.+):)?(?:/(\w+))?$");

        public static void Map(WebApplication app)
        {
            app.Map("/graph/{**rest}", async (HttpContext c) =>
            {
                var body = new MemoryStream();
                await c.Request.Body.CopyToAsync(body);
                (int status, object answer) r;
                lock (Drives)
                {
                    r = Answer(c, c.Request.Path.Value, body.ToArray());
                }
                c.Response.StatusCode = r.status;
                if (r.answer is byte[] bytes)
                {
                    c.Response.ContentType = "application/octet-stream";
                    await c.Response.Body.WriteAsync(bytes);
                }
                else if (r.answer != null)
                {
                    c.Response.ContentType = "application/json";
                    await c.Response.WriteAsync(r.answer.ToString());
                }
            });
        }

        private static (int, object) Answer(HttpContext c, string path, byte[] body)
        {
            string baseAddress = StandInServer.BaseAddress(c), method = c.Request.Method;
            if (path == "/graph/oauth2/token")
            {
                var form = QueryHelpers.ParseQuery(Encoding.UTF8.GetString(body));
                // Any code, or any refresh token minus its first three characters, is accepted
                // with no client check and gets a drive; the Microsoft identity platform rejects
                // codes it did not issue.
                string code = form["grant_type"] == "refresh_token" ? form["refresh_token"].ToString().Substring(3) : form["code"].ToString();
                if (!Drives.ContainsKey("at-" + code))
                {
                    Drives["at-" + code] = new Drive { Owner = code };
                }
                return (200, new JObject { ["token_type"] = "Bearer", ["access_token"] = "at-" + code, ["refresh_token"] = "rt-" + code });
            }
            // The whole file arrives in one request here and Content-Range is ignored, whereas
            // Graph takes byte ranges and answers 202 until the last one.
            if (path.StartsWith("/graph/upload/") && uploads.Remove(path.Substring(14), out var u))
            {
                var file = u.itemId != null ? u.drive.Items[u.itemId] : u.drive.Items.Values.FirstOrDefault(i => i.ParentId == u.parentId && i.Name == u.name);
                bool isNew = file == null;
                if (isNew)
                {
                    file = new Item { Name = u.name, ParentId = u.parentId };
                    u.drive.Items[file.Id] = file;
                }
                file.Content = body;
                file.Modified = DateTime.UtcNow;
                return (isNew ? 201 : 200, Json(u.drive, file, "/drive", baseAddress));
            }
            Drives.TryGetValue(c.Request.Headers.Authorization.ToString().Replace("Bearer ", ""), out var me);
            if (me == null)
            {
                return (401, Error("InvalidAuthenticationToken"));
            }
            string p = path.Replace("/me/drive/root", "/me/drive/items/root").TrimEnd('/');
            if (p == "/graph/v1.0/sites/root/sharepointIds/siteUrl")
                return (200, new JObject { ["value"] = baseAddress });
            if (p == "/graph/v1.0/me")
                return (200, new JObject { ["id"] = me.Id, ["displayName"] = me.Owner });
            if (p == "/graph/v1.0/me/drive")
                return (200, new JObject { ["id"] = me.Id, ["quota"] = new JObject { ["used"] = me.Items.Values.Sum(i => i.Content.Length), ["total"] = 1L << 40 } });
            if (p == "/graph/v1.0/me/drive/sharedWithMe")
                return (200, new JObject { ["value"] = new JArray(from d in Drives.Values from i in d.Items.Values where i.SharedWith.Contains(me.Id) select Shared(d, i, baseAddress)) });

            var m = itemPath.Match(p);
            var drive = m.Groups[1].Success ? Drives.Values.FirstOrDefault(d => d.Id == m.Groups[1].Value) : me;
            if (!m.Success || drive == null || !drive.Items.TryGetValue(m.Groups[2].Value, out var item))
            {
                return (404, Error("itemNotFound"));
            }
            string view = m.Groups[1].Success ? "/drives/" + drive.Id : "/drive", action = m.Groups[4].Value;
            var children = drive.Items.Values.Where(i => i.ParentId == item.Id);
            if (action == "createUploadSession" && item.Folder && !m.Groups[3].Success)
                return (400, Error("invalidRequest"));
            if (action == "createUploadSession")
            {
                string id = Guid.NewGuid().ToString("N");
                uploads[id] = m.Groups[3].Success ? (drive, item.Id, m.Groups[3].Value, null) : (drive, null, null, item.Id);
                return (200, new JObject { ["uploadUrl"] = baseAddress + "/graph/upload/" + id, ["expirationDateTime"] = DateTime.UtcNow.AddDays(1), ["nextExpectedRanges"] = new JArray("0-") });
            }
            // Bytes come back directly with 200, whereas Graph answers 302 with a redirect to a
            // pre-authenticated download URL.
            if (action == "content")
                return (200, item.Content);
            if (action == "children" && method == "POST")
            {
                string name = (string)JObject.Parse(Encoding.UTF8.GetString(body))["name"], free = name;
                for (int n = 1; children.Any(i => i.Name == free); n++)
                {
                    free = name + " " + n;
                }
                var folder = new Item { Name = free, ParentId = item.Id, Folder = true };
                drive.Items[folder.Id] = folder;
                return (201, Json(drive, folder, view, baseAddress));
            }
            if (action == "children")
            {
                // A page of PageSize children at a time, as Graph pages a listing, with the next page's link
                int skip = int.TryParse(c.Request.Query["$skiptoken"], out var n) ? n : 0;
                var page = new JObject { ["value"] = new JArray(children.Skip(skip).Take(PageSize).Select(i => Json(drive, i, view, baseAddress))) };
                if (children.Count() > skip + PageSize)
                    page["@odata.nextLink"] = baseAddress + path + "?$skiptoken=" + (skip + PageSize);
                return (200, page);
            }
            if (action != "")
                return (404, Error("itemNotFound"));
            // The item and its descendants are removed outright, not sent to the recycle bin as
            // Graph does.
            if (method == "DELETE")
            {
                Remove(drive, item);
                return (204, null);
            }
            if (method == "PATCH")
            {
                // Only the name is taken; a parentReference, which moves the item in Graph, is
                // ignored.
                item.Name = (string)JObject.Parse(Encoding.UTF8.GetString(body))["name"];
                item.Modified = DateTime.UtcNow;
            }
            return (200, Json(drive, item, view, baseAddress));
        }

        // An item as Graph answers it; view is how the caller reached its drive ("/drive" or "/drives/{id}").
        private static JObject Json(Drive d, Item i, string view, string baseAddress)
        {
            var json = new JObject { ["id"] = i.Id, ["name"] = i.Name, ["size"] = i.Content.Length, ["lastModifiedDateTime"] = i.Modified.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'") };
            if (i.ParentId != null)
                json["parentReference"] = new JObject { ["driveId"] = d.Id, ["id"] = i.ParentId, ["path"] = view + "/root:" + PathOf(d, i.ParentId) };
            if (i.Folder)
                json["folder"] = new JObject { ["childCount"] = d.Items.Values.Count(c => c.ParentId == i.Id) };
            else
                json["@microsoft.graph.downloadUrl"] = baseAddress + "/graph/v1.0/me/drives/" + d.Id + "/items/" + i.Id + "/content";
            return json;
        }

        private static JObject Shared(Drive d, Item i, string baseAddress)
        {
            var remote = Json(d, i, "/drives/" + d.Id, baseAddress);
            return new JObject { ["id"] = i.Id, ["name"] = i.Name, ["lastModifiedDateTime"] = remote["lastModifiedDateTime"], ["remoteItem"] = remote };
        }

        private static string PathOf(Drive d, string id)
        {
            return id == "root" ? "" : PathOf(d, d.Items[id].ParentId) + "/" + d.Items[id].Name;
        }

        private static void Remove(Drive d, Item i)
        {
            foreach (var child in d.Items.Values.Where(c => c.ParentId == i.Id).ToList())
            {
                Remove(d, child);
            }
            d.Items.Remove(i.Id);
        }

        private static JObject Error(string code)
        {
            return new JObject { ["error"] = new JObject { ["code"] = code } };
        }
    }
}
