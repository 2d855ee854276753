// Stand-in for SharePoint Online and SharePoint Server 2013/2016/2019 as SharepointConsumer calls it: sites in
// memory (any site path, made on first use with the libraries a new site has), their libraries, folders, files
// and task lists through the REST API (verbose OData) and _api/$batch, the MicrosoftSharePointTeamServices
// header and landing page that tell the version, and a plain OAuth sign-in (config.tokenUri = base + "/common/oauth2/token").
// Project Server requests on a site go to ProjectServer.Handle.
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public static class SharePointServer
    {
        // MicrosoftSharePointTeamServices header of the SharePoint Server instance on a port; a port
        // not named here is SharePoint Online.
        public static readonly Dictionary<int, string> ServerVersions = new Dictionary<int, string>();
        // The directory's people: every site's users (Id = place + 1); the first is the one who signs in.
        public static readonly List<string> Users = new List<string> { "Megan Bowen", "Alex Wilber" };

        private class Entry
        {
            public bool Folder;
            public byte[] Content = new byte[0];
            public DateTime Modified = DateTime.UtcNow;
            public int Version;
            public string Guid = System.Guid.NewGuid().ToString();
        }

        private class SpList
        {
            public string Id = Guid.NewGuid().ToString(), Title, Folder;
            public int Template;
            public DateTime Modified = DateTime.UtcNow;
            public List<JObject> Items = new List<JObject>();
            // display title -> internal name
            public Dictionary<string, string> Fields = new Dictionary<string, string>
            {
                ["Task Name"] = "Title", ["Start Date"] = "StartDate", ["Due Date"] = "DueDate", ["% Complete"] = "PercentComplete", ["Assigned To"] = "AssignedTo",
                ["Predecessors"] = "Predecessors", ["Parent ID"] = "ParentID", ["Description"] = "Body", ["Task Status"] = "Status", ["Priority"] = "Priority"
            };
            public int NextId = 1;
        }

        private class Site
        {
            public string Path, Title;
            public List<SpList> Lists = new List<SpList>();
        }

        private static readonly HashSet<string> tokens = new HashSet<string>();
        private static readonly Dictionary<string, Site> sites = new Dictionary<string, Site>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
        private static readonly Regex target = new Regex(@"^web/(?:lists\(guid'([^']+)'\)|lists/getbytitle\('((?:[^']|'')*)'\)|getlist\('((?:[^']|'')*)'\)|get(folder|file)byserverrelative(?:url\(|path\(decodedurl=)'((?:[^']|'')*)'\))(.*)$", RegexOptions.IgnoreCase);

        public static string IssueToken()
        {
            lock (tokens)
            {
                var token = "sp-" + Guid.NewGuid().ToString("N");
                tokens.Add(token);
                return token;
            }
        }

        public static void Map(WebApplication app)
        {
            app.Map("/{**path}", async (HttpContext c) =>
            {
                string raw = c.Features.Get<IHttpRequestFeature>().RawTarget;
                int q = raw.IndexOf('?');
                var body = new MemoryStream();
                await c.Request.Body.CopyToAsync(body);
                int port = c.Connection.LocalPort;
                bool online = !ServerVersions.TryGetValue(port, out var version);
                c.Response.Headers["MicrosoftSharePointTeamServices"] = online ? "16.0.0.25000" : version;
                string auth = c.Request.Headers.Authorization, method = c.Request.Headers["X-HTTP-Method"];
                (int status, object answer) r;
                lock (tokens)
                {
                    bool signedIn = !online || auth != null && auth.StartsWith("Bearer ") && tokens.Contains(auth.Substring(7))
                        || tokens.Contains(c.Request.Cookies["SPOIDCRL"] ?? "") || tokens.Contains(c.Request.Cookies["FedAuth"] ?? "");
                    r = Answer(StandInServer.BaseAddress(c), port, online, signedIn, string.IsNullOrEmpty(method) ? c.Request.Method : method,
                        q < 0 ? raw : raw.Substring(0, q), q < 0 ? "" : raw.Substring(q), body.ToArray());
                }
                c.Response.StatusCode = r.status;
                if (r.answer is byte[] bytes)
                {
                    c.Response.ContentType = "application/octet-stream";
                    await c.Response.Body.WriteAsync(bytes);
                }
                else if (r.answer != null)
                {
                    c.Response.ContentType = r.answer is string ? "multipart/mixed; boundary=" + r.answer.ToString().Substring(2, 50) : "application/json;odata=verbose;charset=utf-8";
                    await c.Response.WriteAsync(r.answer is JToken j ? j.ToString(Formatting.None) : r.answer.ToString());
                }
            });
        }

        private static (int, object) Answer(string baseAddress, int port, bool online, bool signedIn, string method, string rawPath, string rawQuery, byte[] body)
        {
            string path = Uri.UnescapeDataString(rawPath), query = Uri.UnescapeDataString(rawQuery);
            if (path == "/common/oauth2/token")
            {
                return (200, new JObject { ["token_type"] = "Bearer", ["access_token"] = IssueToken() });
            }
            if (path == "/")
            {
                return (200, null);
            }
            if (path.EndsWith("/_layouts/15/landing.aspx", StringComparison.OrdinalIgnoreCase))
            {
                return (online ? 200 : 404, null);
            }
            if (!signedIn)
            {
                return (401, Error("Unauthorized"));
            }
            if (path.Contains("/_api/ProjectServer/", StringComparison.OrdinalIgnoreCase) || path.EndsWith("/_vti_bin/client.svc/ProcessQuery", StringComparison.OrdinalIgnoreCase))
            {
                var p = ProjectServer.Handle(baseAddress, method, rawPath + rawQuery, Encoding.UTF8.GetString(body));
                return (p.status, new JRaw(p.body ?? ""));
            }
            int api = path.IndexOf("/_api/", StringComparison.OrdinalIgnoreCase);
            if (api < 0)
            {
                var file = Find(port, path, false);
                if (method == "GET")
                {
                    return file == null ? (404, Error("File Not Found.")) : (200, file.Content);
                }
                return method == "PUT" && Put(port, path, body) ? (201, null) : (404, Error("File Not Found."));
            }
            string sitePath = path.Substring(0, api), call = path.Substring(api + 6);
            if (!sites.TryGetValue(port + sitePath, out var site))
            {
                sites[port + sitePath] = site = new Site { Path = sitePath, Title = sitePath.Length == 0 ? "Home" : sitePath.Substring(sitePath.LastIndexOf('/') + 1) };
                AddList(port, site, "Documents", sitePath + "/Shared Documents", 101);
                AddList(port, site, "Site Assets", sitePath + "/SiteAssets", 101);
            }
            if (call.Equals("$batch", StringComparison.OrdinalIgnoreCase))
            {
                return (200, Batch(baseAddress, port, site, Encoding.UTF8.GetString(body)));
            }
            var answer = Api(baseAddress + sitePath + "/_api/", port, site, method, call.TrimEnd('/'), query, body);
            return answer.Item2 == null ? (404, Error("The item does not exist.")) : answer;
        }

        private static (int, object) Api(string api, int port, Site site, string method, string call, string query, byte[] body)
        {
            string lower = call.ToLowerInvariant();
            JObject posted = method == "POST" && body.Length > 0 && body[0] == '{' ? JObject.Parse(Encoding.UTF8.GetString(body)) : null;
            switch (lower)
            {
                case "contextinfo":
                    return (200, D(new JObject { ["GetContextWebInformation"] = new JObject { ["FormDigestValue"] = "0x" + Guid.NewGuid().ToString("N") + "," + DateTime.UtcNow.ToString("R") } }));
                case "web/title":
                    return (200, D(new JObject { ["Title"] = site.Title }));
                case "sp.userprofiles.peoplemanager/getmyproperties":
                    return (200, D(new JObject { ["DisplayName"] = Users[0], ["Email"] = Users[0].Replace(' ', '.').ToLowerInvariant() + "@example.com" }));
                case "web/siteusers":
                    return (200, D(new JArray(Users.Select((u, i) => new JObject { ["__metadata"] = new JObject { ["type"] = "SP.User" }, ["Id"] = i + 1, ["Title"] = u })), true));
                case "web/lists":
                    if (method == "POST" && site.Lists.Any(l => l.Title == (string)posted["Title"]))
                    {
                        return (400, Error("A list, survey, discussion board, or document library with the specified title already exists in this Web site."));
                    }
                    if (method == "POST")
                    {
                        var list = AddList(port, site, (string)posted["Title"], site.Path + "/Lists/" + (string)posted["Title"], (int)posted["BaseTemplate"]);
                        return (201, D(ListJson(api, list)));
                    }
                    return (200, D(new JArray(site.Lists.Where(l => !query.Contains("BaseType eq 1") || l.Template != 171).OrderBy(l => l.Title).Select(l => ListJson(api, l))), true));
                case "web/folders":
                    var url = (string)posted["ServerRelativeUrl"];
                    return Put(port, url, null) ? (201, D(FolderJson(api, url, Find(port, url, true)))) : (404, null);
            }
            var m = target.Match(call);
            if (!m.Success)
            {
                return (404, null);
            }
            string rest = m.Groups[6].Value, lowerRest = rest.ToLowerInvariant(), title = m.Groups[2].Value.Replace("''", "'");
            if (m.Groups[4].Success)
            {
                string item = m.Groups[5].Value.Replace("''", "'");
                return m.Groups[4].Value.Equals("file", StringComparison.OrdinalIgnoreCase) ? File(api, port, method, item, lowerRest, body) : Folder(api, port, method, item, rest, body, query);
            }
            var spList = site.Lists.FirstOrDefault(l => m.Groups[1].Success ? l.Id == m.Groups[1].Value : m.Groups[2].Success ? l.Title == title : l.Folder.Equals(m.Groups[3].Value.Replace("''", "'"), StringComparison.OrdinalIgnoreCase));
            if (spList == null)
            {
                return (404, null);
            }
            if (lowerRest.StartsWith("/rootfolder"))
            {
                return Folder(api, port, method, spList.Folder, rest.Substring(11), body, query);
            }
            if (rest == "")
            {
                return (200, D(ListJson(api, spList)));
            }
            if (lowerRest == "/recycle()" && method == "POST")
            {
                site.Lists.Remove(spList);
                return (200, D(new JObject { ["Recycle"] = Guid.NewGuid() }));
            }
            return TaskList(api, spList, method, lowerRest, query, posted);
        }

        private static (int, object) TaskList(string api, SpList list, string method, string rest, string query, JObject posted)
        {
            var item = Regex.Match(rest, @"^/items\((\d+)\)$");
            if (rest == "/fields" && method == "POST")
            {
                if (list.Fields.ContainsKey((string)posted["Title"]))
                {
                    return (400, Error("A duplicate field name was found."));
                }
                list.Fields[(string)posted["Title"]] = System.Xml.XmlConvert.EncodeName((string)posted["Title"]);
                return (201, D(new JObject { ["Title"] = posted["Title"], ["InternalName"] = list.Fields[(string)posted["Title"]] }));
            }
            if (rest == "/fields")
            {
                var titles = Regex.Matches(query, @"Title eq '([^']*)'").Select(t => t.Groups[1].Value).ToList();
                return (200, D(new JArray(list.Fields.Where(f => titles.Count == 0 || titles.Contains(f.Key)).Select(f => new JObject { ["Title"] = f.Key, ["InternalName"] = f.Value })), true));
            }
            if (rest == "/items" && method == "POST")
            {
                var unknown = posted.Properties().Select(p => p.Name).FirstOrDefault(n => n != "__metadata" && !list.Fields.ContainsValue(n) && !(n.EndsWith("Id") && list.Fields.ContainsValue(n.Substring(0, n.Length - 2))));
                if ((string)posted["__metadata"]?["type"] != ListJson(api, list)["ListItemEntityTypeFullName"].ToString() || unknown != null)
                {
                    return (400, Error("The property '" + unknown + "' does not exist on type '" + posted["__metadata"]?["type"] + "'."));
                }
                posted.Remove("__metadata");
                posted["Id"] = list.NextId++;
                list.Items.Add(posted);
                list.Modified = DateTime.UtcNow;
                return (201, D(ItemJson(api, list, posted)));
            }
            if (rest == "/items")
            {
                return (200, D(new JArray(list.Items.Select(i => ItemJson(api, list, i))), true));
            }
            if (item.Success && method == "DELETE")
            {
                return list.Items.RemoveAll(i => (int)i["Id"] == int.Parse(item.Groups[1].Value)) > 0 ? (200, new JObject()) : (404, null);
            }
            return (404, null);
        }

        private static JObject ItemJson(string api, SpList list, JObject stored)
        {
            string uri = api + "Web/Lists(guid'" + list.Id + "')/Items(" + stored["Id"] + ")";
            var item = new JObject { ["__metadata"] = new JObject { ["id"] = list.Id + "-" + stored["Id"], ["uri"] = uri, ["type"] = ListJson(api, list)["ListItemEntityTypeFullName"] }, ["ID"] = stored["Id"] };
            foreach (var p in stored.Properties())
            {
                if (p.Name == "AssignedToId")
                {
                    item["AssignedTo"] = new JObject { ["results"] = new JArray(p.Value["results"].Select(id => new JObject { ["Id"] = id, ["Title"] = Users[(int)id - 1], ["Name"] = Users[(int)id - 1] })) };
                }
                else if (p.Name == "ParentIDId")
                {
                    item["ParentID"] = new JObject { ["Id"] = p.Value };
                }
                item[p.Name] = p.Value;
            }
            return item;
        }

        private static (int, object) Folder(string api, int port, string method, string url, string rest, byte[] body, string query)
        {
            var folder = Find(port, url, true);
            var add = Regex.Match(rest, @"^/files/add\(url='((?:[^']|'')*)',\s*overwrite=true\)$", RegexOptions.IgnoreCase);
            rest = rest.ToLowerInvariant();
            if (folder == null)
            {
                return (404, null);
            }
            if (add.Success)
            {
                var file = url + "/" + add.Groups[1].Value.Replace("''", "'");
                Put(port, file, body);
                return (200, D(FileJson(api, file, Find(port, file, false))));
            }
            if (rest == "")
            {
                return (200, D(FolderJson(api, url, folder)));
            }
            if (rest != "/files" && rest != "/folders")
            {
                return (404, null);
            }
            var children = entries.Where(e => e.Key.StartsWith(port + url + "/", StringComparison.OrdinalIgnoreCase) && e.Key.IndexOf('/', (port + url).Length + 1) < 0 && e.Value.Folder == (rest == "/folders"))
                .OrderBy(e => e.Key, StringComparer.OrdinalIgnoreCase).Select(e => rest == "/folders" ? FolderJson(api, e.Key.Substring(port.ToString().Length), e.Value) : FileJson(api, e.Key.Substring(port.ToString().Length), e.Value));
            return (200, D(new JArray(query.Contains("Name desc") ? children.Reverse() : children), true));
        }

        private static (int, object) File(string api, int port, string method, string url, string rest, byte[] body)
        {
            var file = Find(port, url, false);
            if (file == null)
            {
                return (404, null);
            }
            if (rest == "" && method == "DELETE")
            {
                entries.Remove(port + url);
                return (200, new JObject());
            }
            if (rest == "/$value")
            {
                return method == "PUT" && Put(port, url, body) ? (200, new JObject()) : (200, file.Content);
            }
            if (rest == "/listitemallfields/effectivebasepermissions")
            {
                return (200, D(new JObject { ["EffectiveBasePermissions"] = new JObject { ["High"] = "2147483647", ["Low"] = "4294967295" } }));
            }
            return rest == "" || rest == "/listitemallfields/file" ? (200, D(FileJson(api, url, file))) : (404, null);
        }

        // Stores a file (content given) or a folder (content null) whose parent folder exists.
        private static bool Put(int port, string url, byte[] content)
        {
            int slash = url.LastIndexOf('/');
            if (slash <= 0 || Find(port, url.Substring(0, slash), true) == null)
            {
                return false;
            }
            var entry = Find(port, url, content == null);
            if (entry == null)
            {
                entries[port + url] = entry = new Entry { Folder = content == null };
            }
            entry.Version++;
            entry.Modified = DateTime.UtcNow;
            entry.Content = content ?? entry.Content;
            return true;
        }

        private static Entry Find(int port, string url, bool folder)
        {
            return entries.TryGetValue(port + url, out var e) && e.Folder == folder ? e : null;
        }

        private static SpList AddList(int port, Site site, string title, string folder, int template)
        {
            var list = new SpList { Title = title, Folder = folder, Template = template };
            site.Lists.Add(list);
            entries[port + folder] = new Entry { Folder = true };
            return list;
        }

        private static JObject ListJson(string api, SpList list)
        {
            string uri = api + "Web/Lists(guid'" + list.Id + "')", entity = System.Xml.XmlConvert.EncodeName(list.Folder.Substring(list.Folder.LastIndexOf('/') + 1)) + (list.Template == 171 ? "List" : "");
            entity = char.ToUpperInvariant(entity[0]) + entity.Substring(1);
            return new JObject
            {
                ["__metadata"] = new JObject { ["id"] = uri, ["uri"] = uri, ["type"] = "SP.List" },
                ["Id"] = list.Id, ["Title"] = list.Title, ["BaseTemplate"] = list.Template, ["BaseType"] = list.Template == 171 ? 0 : 1, ["Hidden"] = false,
                ["EntityTypeName"] = entity, ["ListItemEntityTypeFullName"] = "SP.Data." + entity + "Item", ["LastItemModifiedDate"] = list.Modified.ToString("s") + "Z",
                ["RootFolder"] = new JObject { ["__deferred"] = new JObject { ["uri"] = uri + "/RootFolder" } }
            };
        }

        private static JObject FolderJson(string api, string url, Entry folder)
        {
            string uri = api + "Web/GetFolderByServerRelativePath(decodedurl='" + url.Replace("'", "''") + "')";
            return new JObject
            {
                ["__metadata"] = new JObject { ["id"] = uri, ["uri"] = uri, ["type"] = "SP.Folder" },
                ["Name"] = url.Substring(url.LastIndexOf('/') + 1), ["ServerRelativeUrl"] = url, ["TimeLastModified"] = folder.Modified.ToString("s") + "Z",
                ["Files"] = new JObject { ["__deferred"] = new JObject { ["uri"] = uri + "/Files" } },
                ["Folders"] = new JObject { ["__deferred"] = new JObject { ["uri"] = uri + "/Folders" } }
            };
        }

        private static JObject FileJson(string api, string url, Entry file)
        {
            string uri = api + "Web/GetFileByServerRelativePath(decodedurl='" + url.Replace("'", "''") + "')";
            return new JObject
            {
                ["__metadata"] = new JObject { ["id"] = uri, ["uri"] = uri, ["type"] = "SP.File" },
                ["Name"] = url.Substring(url.LastIndexOf('/') + 1), ["ServerRelativeUrl"] = url, ["TimeLastModified"] = file.Modified.ToString("s") + "Z",
                ["ETag"] = "\"{" + file.Guid + "}," + file.Version + "\"", ["Length"] = file.Content.Length.ToString(),
                ["LastModifiedBy"] = new JObject { ["Name"] = Users[0] }
            };
        }

        private static string Batch(string baseAddress, int port, Site site, string body)
        {
            var sb = new StringBuilder();
            string boundary = "batchresponse_" + Guid.NewGuid();
            foreach (Match m in Regex.Matches(body, @"^(\w+) (\S+) HTTP/1\.1\r?\n((?:.+\r?\n)*?)\r?\n([\s\S]*?)(?=^--)", RegexOptions.Multiline))
            {
                var uri = new Uri(m.Groups[2].Value);
                var header = Regex.Match(m.Groups[3].Value, @"X-HTTP-Method: *(\w+)", RegexOptions.IgnoreCase);
                var (status, answer) = Answer(baseAddress, port, !ServerVersions.ContainsKey(port), true, header.Success ? header.Groups[1].Value : m.Groups[1].Value,
                    uri.AbsolutePath, uri.Query, Encoding.UTF8.GetBytes(m.Groups[4].Value.Trim()));
                sb.Append("--" + boundary + "\r\nContent-Type: application/http\r\nContent-Transfer-Encoding: binary\r\n\r\nHTTP/1.1 " + status + " " + ReasonPhrases.GetReasonPhrase(status) +
                    "\r\nCONTENT-TYPE: application/json;odata=verbose;charset=utf-8\r\n\r\n" + (answer as JToken)?.ToString(Formatting.None) + "\r\n");
            }
            return sb.Append("--" + boundary + "--\r\n").ToString();
        }

        private static JObject D(JToken d, bool results = false)
        {
            return new JObject { ["d"] = results ? new JObject { ["results"] = d } : d };
        }

        private static JObject Error(string message)
        {
            return new JObject { ["error"] = new JObject { ["code"] = "-1", ["message"] = new JObject { ["lang"] = "en-US", ["value"] = message } } };
        }
    }
}
