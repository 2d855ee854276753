// Stand-in for SharePoint Online and SharePoint Server 2013/2016/2019 as SharepointConsumer calls it: sites in
// memory (any site path, made on first use with the libraries a new site has), their libraries, folders, files
// and task lists through the REST API (verbose OData) and _api/$batch, the MicrosoftSharePointTeamServices
// header and landing page that tell the version, and a plain OAuth sign-in (config.tokenUri = base + "/common/oauth2/token").
// Project Server requests on a site go to ProjectServer.Handle, below.
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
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
                    // On a port listed in ServerVersions, every request counts as signed in with
                    // no credentials at all, whereas SharePoint Server answers 401 to a caller
                    // without them. Only the Online path looks for a bearer token or an SPOIDCRL
                    // or FedAuth cookie issued by IssueToken.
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
                // Any request to this path gets a fresh bearer token. No grant type, client
                // credentials or resource are read, and only token_type and access_token come
                // back. The real OAuth token endpoint checks the credentials, refuses bad ones
                // with an error and also returns an expiry.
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
                return Batch(baseAddress, port, site, Encoding.UTF8.GetString(body));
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
                    // Only FormDigestValue is returned, without the FormDigestTimeoutSeconds,
                    // WebFullUrl and version fields SharePoint includes. No request here reads an
                    // X-RequestDigest header, so a missing or expired digest is never refused.
                    return (200, D(new JObject { ["GetContextWebInformation"] = new JObject { ["FormDigestValue"] = "0x" + Guid.NewGuid().ToString("N") + "," + DateTime.UtcNow.ToString("R") } }));
                case "web/title":
                    return (200, D(new JObject { ["Title"] = site.Title }));
                case "sp.userprofiles.peoplemanager/getmyproperties":
                    // The profile holds only DisplayName and an Email built from that name.
                    // SharePoint returns the full profile, with AccountName and
                    // UserProfileProperties among its fields.
                    return (200, D(new JObject { ["DisplayName"] = Users[0], ["Email"] = Users[0].Replace(' ', '.').ToLowerInvariant() + "@example.com" }));
                case "web/siteusers":
                    // Each user carries only Id and Title, with no LoginName, Email or the other
                    // properties SharePoint sends for SP.User.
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
                    // The only part of the query looked at is the text BaseType eq 1, and it drops
                    // task lists (template 171). Every other $filter, $select or $orderby is
                    // ignored, and lists always come sorted by title. SharePoint evaluates the
                    // OData query options.
                    return (200, D(new JArray(site.Lists.Where(l => !query.Contains("BaseType eq 1") || l.Template != 171).OrderBy(l => l.Title).Select(l => ListJson(api, l))), true));
                case "web/folders":
                    var url = (string)posted["ServerRelativeUrl"];
                    if (Find(port, url, false) != null)
                    {
                        return (400, Error("A file with the name " + url + " already exists."));
                    }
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
                // Only the Title eq '...' clauses of a $filter are used, and any other condition
                // in it is ignored. SharePoint evaluates the whole filter.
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
                // Pages of 100 items, as SharePoint answers by default, with a __next link to the rest.
                var after = Regex.Match(query, @"p_ID=(\d+)");
                var page = list.Items.Where(i => !after.Success || (int)i["Id"] > int.Parse(after.Groups[1].Value)).ToList();
                var d = D(new JArray(page.Take(100).Select(i => ItemJson(api, list, i))), true);
                if (page.Count > 100)
                {
                    d["d"]["__next"] = api + "Web/Lists(guid'" + list.Id + "')/Items?%24skiptoken=Paged%3DTRUE%26p_ID%3D" + page[99]["Id"];
                }
                return (200, d);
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
            // Only the form with overwrite=true matches. An add with overwrite=false falls through
            // to the 404 below, although SharePoint accepts it and refuses only when the file
            // already exists.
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
            // Of the query, only the text Name desc changes anything. Otherwise children come
            // sorted by name ascending, and any $filter, $orderby or $top is ignored, whereas
            // SharePoint applies all of them.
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
                // The same fixed mask is returned for every file and every caller, whereas
                // SharePoint computes the caller's effective permissions on that item.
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

        // A batch with a part whose request line is not "METHOD address HTTP/1.1" is refused whole.
        private static (int, object) Batch(string baseAddress, int port, Site site, string body)
        {
            var sb = new StringBuilder();
            string boundary = "batchresponse_" + Guid.NewGuid();
            var parts = Regex.Matches(body, @"^(\w+) (\S+) HTTP/1\.1\r?\n((?:.+\r?\n)*?)\r?\n([\s\S]*?)(?=^--)", RegexOptions.Multiline);
            if (parts.Count != Regex.Matches(body, @"^Content-Type: application/http", RegexOptions.Multiline | RegexOptions.IgnoreCase).Count)
            {
                return (400, Error("The request line of a batch part is malformed."));
            }
            foreach (Match m in parts)
            {
                var uri = new Uri(m.Groups[2].Value);
                var header = Regex.Match(m.Groups[3].Value, @"X-HTTP-Method: *(\w+)", RegexOptions.IgnoreCase);
                var (status, answer) = Answer(baseAddress, port, !ServerVersions.ContainsKey(port), true, header.Success ? header.Groups[1].Value : m.Groups[1].Value,
                    uri.AbsolutePath, uri.Query, Encoding.UTF8.GetBytes(m.Groups[4].Value.Trim()));
                sb.Append("--" + boundary + "\r\nContent-Type: application/http\r\nContent-Transfer-Encoding: binary\r\n\r\nHTTP/1.1 " + status + " " + ReasonPhrases.GetReasonPhrase(status) +
                    "\r\nCONTENT-TYPE: application/json;odata=verbose;charset=utf-8\r\n\r\n" + (answer as JToken)?.ToString(Formatting.None) + "\r\n");
            }
            return (200, sb.Append("--" + boundary + "--\r\n").ToString());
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

// Stands in for Project Online / Project Server on a SharePoint site: the REST API under
// _api/ProjectServer (verbose OData) and the CSOM endpoint _vti_bin/client.svc/ProcessQuery, as
// ProjectConsumer calls them. Projects, tasks, links, resources, assignments and enterprise custom
// fields are kept in memory per site; a write is applied at once (draft and published are one copy).
namespace StandInServers
{
    public static class ProjectServer
    {
        public class Entity
        {
            public Guid Id;
            public JObject Props = new JObject();
            public Dictionary<string, Guid> Refs = new Dictionary<string, Guid>();
            public Dictionary<string, string> Custom = new Dictionary<string, string>();
        }

        public class Project : Entity
        {
            public Guid SummaryTaskId = Guid.NewGuid();
            public Dictionary<string, List<Entity>> Lists = new Dictionary<string, List<Entity>>
            {
                ["Tasks"] = new List<Entity>(), ["TaskLinks"] = new List<Entity>(), ["ProjectResources"] = new List<Entity>(), ["Assignments"] = new List<Entity>()
            };

            public bool IsCheckedOut
            {
                get { return (bool)Props["IsCheckedOut"]; }
                set { Props["IsCheckedOut"] = value; }
            }

            // Adds to Tasks, TaskLinks, ProjectResources or Assignments from creation parameters as
            // the REST .../Add takes them: ParentId, StartId, EndId, TaskId, ResourceId become
            // references, AddAfterId places a task, the rest are properties.
            public Entity Add(string list, JObject parameters)
            {
                var e = new Entity { Id = (Guid)parameters["Id"] };
                var items = Lists[list];
                int at = items.Count;
                if (list == "Tasks")
                {
                    e.Props = new JObject { ["Start"] = Props["StartDate"], ["Finish"] = Props["StartDate"], ["ConstraintType"] = 1 };
                    e.Refs["Parent"] = Guid.Empty;
                }
                if (list == "ProjectResources" || list == "Assignments")
                {
                    e.Props[list == "Assignments" ? "ResourceCapacity" : "MaximumCapacity"] = 1.0;
                }
                foreach (var p in parameters.Properties().Where(x => x.Name != "Id"))
                {
                    if (p.Name == "AddAfterId")
                    {
                        at = items.FindIndex(x => x.Id == (Guid)p.Value) + 1;
                    }
                    else if (p.Name.EndsWith("Id"))
                    {
                        e.Refs[p.Name.Substring(0, p.Name.Length - 2)] = (Guid)p.Value;
                    }
                    else
                    {
                        e.Props[p.Name] = p.Value;
                    }
                }
                items.Insert(at > 0 ? at : items.Count, e);
                return e;
            }
        }

        public class Field
        {
            public Guid Id = Guid.NewGuid();
            public Guid LookupTableId = Guid.NewGuid();
            public string Name;
            public string EntityType;
            public int FieldType = 21;
            // The lookup table's entries, { InternalName, FullValue }; null for a field without one.
            public List<string[]> Entries;
            public string InternalName => "Custom_" + Id.ToString("N");

            public Field(string name, string entityType, params string[] lookup)
            {
                Name = name;
                EntityType = entityType;
                if (lookup.Length > 0)
                {
                    Entries = lookup.Select(v => new[] { "Entry_" + Guid.NewGuid().ToString("N"), v }).ToList();
                }
            }
        }

        public class Site
        {
            public string Url;
            public List<Project> Projects = new List<Project>();
            public List<Field> Fields = new List<Field>();

            public Project Add(Guid id, string name, DateTime start)
            {
                if (Projects.Any(x => x.Id == id || x.Name() == name))
                {
                    throw new InvalidOperationException("A project with the name " + name + " already exists.");
                }
                var p = new Project { Id = id };
                p.Props = JObject.FromObject(new
                {
                    Name = name, StartDate = start, CreatedDate = DateTime.Now, LastSavedDate = DateTime.Now, IsCheckedOut = false,
                    MinutesPerDay = 480, MinutesPerWeek = 2400, DaysPerMonth = 20, WeekStartDay = 0, FiscalYearStartMonth = 1,
                    CurrencyCode = "USD", CurrencyDigits = 2, CurrencySymbol = "$", CurrencyPosition = 1, DefaultWorkFormat = 2,
                    DefaultStartTime = new DateTime(1, 1, 1, 8, 0, 0), DefaultFinishTime = new DateTime(1, 1, 1, 17, 0, 0)
                });
                Projects.Add(p);
                return p;
            }
        }

        private static readonly Dictionary<string, Site> sites = new Dictionary<string, Site>();

        private static string Name(this Entity e) => (string)e.Props["Name"];

        // The store of the site at siteUrl (http://127.0.0.1:PORT/path), made on first use.
        public static Site For(string siteUrl)
        {
            lock (sites)
            {
                string key = siteUrl.TrimEnd('/').ToLowerInvariant();
                if (!sites.TryGetValue(key, out var s))
                {
                    sites[key] = s = new Site { Url = siteUrl.TrimEnd('/') };
                }
                return s;
            }
        }

        // Handles a request, direct or a part of SharePoint's _api/$batch, whose path holds
        // "/_api/ProjectServer/" or ends with "/_vti_bin/client.svc/ProcessQuery".
        public static (int status, string body) Handle(string baseAddress, string method, string pathAndQuery, string body)
        {
            string path = System.Uri.UnescapeDataString(pathAndQuery.Split('?')[0]);
            int i = path.IndexOf("/_api/ProjectServer/", StringComparison.OrdinalIgnoreCase);
            lock (sites)
            {
                try
                {
                    if (i < 0)
                    {
                        return (200, Csom(For(baseAddress + path.Substring(0, path.LastIndexOf("/_vti_bin/"))), body));
                    }
                    var segs = path.Substring(i + 20).Split('/', StringSplitOptions.RemoveEmptyEntries).Where(x => x != "Draft").Select(x =>
                    {
                        int k = x.IndexOf('(');
                        return k < 0 ? (name: x, arg: null) : (name: x.Substring(0, k), arg: x.Substring(k + 1).TrimEnd(')').Trim('\''));
                    }).ToList();
                    var d = Rest(For(baseAddress + path.Substring(0, i)), method, segs, string.IsNullOrEmpty(body) ? null : JObject.Parse(body));
                    return d == null ? (404, Error("The item does not exist.")) : (200, new JObject { ["d"] = d }.ToString(Formatting.None));
                }
                catch (Exception e)
                {
                    return (400, Error(e.Message));
                }
            }
        }

        private static string Error(string message)
        {
            return new JObject { ["error"] = new JObject { ["code"] = "-1", ["message"] = new JObject { ["lang"] = "en-US", ["value"] = message } } }.ToString(Formatting.None);
        }

        private static JToken Rest(Site s, string method, List<(string name, string arg)> g, JObject body)
        {
            string api = s.Url + "/_api/ProjectServer/";
            if (g[0].name == "CustomFields" || g[0].name == "LookupTables")
            {
                var f = g[0].arg == null ? null : s.Fields.Find(x => (g[0].name == "LookupTables" ? x.LookupTableId : x.Id) == Guid.Parse(g[0].arg));
                string table = api + "LookupTables('" + f?.LookupTableId + "')";
                if (g[0].arg == null)
                {
                    return Results(s.Fields.Select(x => FieldJson(api, x)));
                }
                if (f == null || g.Count > 2)
                {
                    return null;
                }
                switch (g.Count == 1 ? g[0].name : g[1].name)
                {
                    case "CustomFields":
                        return FieldJson(api, f);
                    case "EntityType":
                        return new JObject { ["__metadata"] = Meta(api + "EntityTypes", "PS.EntityType"), ["Name"] = f.EntityType };
                    case "LookupTable":
                    case "LookupTables":
                        return f.Entries == null ? JValue.CreateNull() : new JObject
                        {
                            ["__metadata"] = Meta(table, "PS.LookupTable"), ["Id"] = f.LookupTableId, ["Name"] = f.Name, ["FieldType"] = f.FieldType, ["Entries"] = Deferred(table + "/Entries")
                        };
                    case "Entries":
                        return f.Entries == null ? null : Results(f.Entries.Select((x, k) => new JObject
                        {
                            ["__metadata"] = Meta(table + "/Entries('" + x[0] + "')", "PS.LookupEntry"), ["InternalName"] = x[0], ["FullValue"] = x[1], ["SortIndex"] = k
                        }));
                }
                return null;
            }
            if (g[0].name != "Projects")
            {
                return null;
            }
            if (g[0].arg == null)
            {
                if (g.Count == 1)
                {
                    return Results(s.Projects.Select(x => ProjectJson(s, x)));
                }
                if (g[1].name != "Add")
                {
                    return null;
                }
                var q = (JObject)body["parameters"];
                var added = s.Add((Guid)q["Id"], (string)q["Name"], (DateTime)q["Start"]);
                added.Props["Description"] = q["Description"];
                return ProjectJson(s, added);
            }
            var p = s.Projects.Find(x => x.Id == Guid.Parse(g[0].arg));
            if (p == null)
            {
                return null;
            }
            if (g.Count == 1)
            {
                if (method == "PATCH")
                {
                    Merge(p, body);
                }
                return ProjectJson(s, p);
            }
            string n = g[1].name;
            switch (n)
            {
                // checkOut answers with the published project's JSON, typed PS.PublishedProject.
                // Project Server returns the checked-out PS.DraftProject.
                case "checkOut":
                    p.IsCheckedOut = true;
                    return ProjectJson(s, p);
                // publish and deleteObject take effect at once and answer a queue job already at
                // 100 percent. Project Server queues the work, and its job has to be polled until
                // it finishes.
                case "publish":
                    p.IsCheckedOut &= g[1].arg != "true";
                    return Job(api);
                case "deleteObject":
                    s.Projects.Remove(p);
                    return Job(api);
                case "ProjectSummaryTask":
                    var top = p.Lists["Tasks"].Where(x => x.Refs["Parent"] == Guid.Empty).ToList();
                    return new JObject
                    {
                        ["__metadata"] = Meta(Uri(s, p) + "/ProjectSummaryTask", "PS.PublishedTask"), ["Id"] = p.SummaryTaskId, ["Name"] = p.Name(), ["OutlineLevel"] = 0,
                        ["IsSummary"] = true, ["Start"] = Dates(p, top, p).Item1, ["Finish"] = Dates(p, top, p).Item2, ["ConstraintType"] = 1
                    };
            }
            if (!p.Lists.TryGetValue(n, out var list))
            {
                return null;
            }
            if (g[1].arg == null)
            {
                return g.Count == 2 ? Results(list.Select(x => Json(s, p, n, x))) : g[2].name == "Add" ? Json(s, p, n, p.Add(n, (JObject)body["parameters"])) : null;
            }
            var e = list.Find(x => x.Id == Guid.Parse(g[1].arg));
            if (e == null || g.Count > 3)
            {
                return null;
            }
            if (g.Count == 2)
            {
                if (method == "PATCH")
                {
                    Merge(e, body);
                }
                return Json(s, p, n, e);
            }
            if (!e.Refs.TryGetValue(g[2].name, out var id))
            {
                return null;
            }
            string target = g[2].name == "Resource" ? "ProjectResources" : "Tasks";
            var t = p.Lists[target].Find(x => x.Id == id);
            return t == null ? JValue.CreateNull() : Json(s, p, target, t);
        }

        private static void Merge(Entity e, JObject body)
        {
            foreach (var x in body.Properties().Where(x => x.Name != "__metadata" && x.Name != "Id"))
            {
                e.Props[x.Name] = x.Value;
            }
            if (e is Project)
            {
                e.Props["LastSavedDate"] = DateTime.Now;
            }
        }

        private static string Uri(Site s, Project p)
        {
            return s.Url + "/_api/ProjectServer/Projects('" + p.Id + "')";
        }

        private static JObject Meta(string uri, string type)
        {
            return new JObject { ["id"] = uri, ["uri"] = uri, ["type"] = type };
        }

        private static JObject Deferred(string uri)
        {
            return new JObject { ["__deferred"] = new JObject { ["uri"] = uri } };
        }

        private static JObject Results(IEnumerable<JObject> items)
        {
            return new JObject { ["results"] = new JArray(items) };
        }

        private static JObject Job(string api)
        {
            var id = Guid.NewGuid();
            return new JObject { ["__metadata"] = Meta(api + "QueueJobs('" + id + "')", "PS.QueueJob"), ["Id"] = id, ["JobState"] = 4, ["PercentComplete"] = 100 };
        }

        private static JObject FieldJson(string api, Field f)
        {
            string uri = api + "CustomFields('" + f.Id + "')";
            return new JObject
            {
                ["__metadata"] = Meta(uri, "PS.CustomField"), ["Id"] = f.Id, ["Name"] = f.Name, ["InternalName"] = f.InternalName, ["FieldType"] = f.FieldType,
                ["LookupTable"] = Deferred(uri + "/LookupTable"), ["EntityType"] = Deferred(uri + "/EntityType")
            };
        }

        private static JObject ProjectJson(Site s, Project p)
        {
            string uri = Uri(s, p);
            var j = new JObject { ["__metadata"] = Meta(uri, "PS.PublishedProject"), ["Id"] = p.Id, ["SummaryTaskId"] = p.SummaryTaskId };
            j.Merge(p.Props);
            j["FinishDate"] = Dates(p, p.Lists["Tasks"], p).Item2;
            foreach (var l in p.Lists.Keys.Append("ProjectSummaryTask"))
            {
                j[l] = Deferred(uri + "/" + l);
            }
            return j;
        }

        // Start and finish over the given tasks, summaries rolled up from their subtasks.
        private static (DateTime, DateTime) Dates(Project p, IEnumerable<Entity> tasks, Entity none)
        {
            var d = tasks.Select(t => Dates(p, p.Lists["Tasks"].Where(x => x.Refs["Parent"] == t.Id), t)).ToList();
            return d.Count == 0 ? ((DateTime)none.Props[none is Project ? "StartDate" : "Start"], (DateTime)none.Props[none is Project ? "StartDate" : "Finish"])
                : (d.Min(x => x.Item1), d.Max(x => x.Item2));
        }

        private static JObject Json(Site s, Project p, string list, Entity e)
        {
            string uri = Uri(s, p) + "/Draft/" + list + "('" + e.Id + "')";
            var j = new JObject { ["__metadata"] = Meta(uri, "PS.Draft" + list.TrimEnd('s')), ["Id"] = e.Id };
            j.Merge(e.Props);
            foreach (var r in e.Refs.Keys)
            {
                j[r] = Deferred(uri + "/" + r);
            }
            foreach (var c in e.Custom)
            {
                var f = s.Fields.Find(x => x.InternalName == c.Key);
                if (f != null)
                {
                    j["Custom_x005f_" + c.Key.Substring(7)] = f.Entries == null ? c.Value : new JObject { ["results"] = new JArray(c.Value) };
                }
            }
            if (list == "Tasks")
            {
                var tasks = p.Lists["Tasks"];
                var siblings = tasks.Where(x => x.Refs["Parent"] == e.Refs["Parent"]).ToList();
                var parent = tasks.Find(x => x.Id == e.Refs["Parent"]);
                var pj = parent == null ? null : Json(s, p, list, parent);
                var kids = tasks.Where(x => x.Refs["Parent"] == e.Id).ToList();
                j["OutlineLevel"] = pj == null ? 1 : (int)pj["OutlineLevel"] + 1;
                j["OutlinePosition"] = (pj == null ? "" : pj["OutlinePosition"] + ".") + (siblings.IndexOf(e) + 1);
                j["IsSummary"] = kids.Count > 0;
                (j["Start"], j["Finish"]) = Dates(p, new[] { e }, e);
            }
            return j;
        }

        private class Obj
        {
            public string Kind;
            public Project P;
            public Entity E;
            public string Identity => "ps:" + Kind + ":" + (E?.Id ?? P?.Id);
        }

        // CSOM: evaluates the request's object paths (Projects, GetByGuid, Identity, CheckOut, Draft,
        // Tasks, ProjectResources, CheckIn, Publish, Update) and runs its actions (ObjectPath,
        // ObjectIdentityQuery, Query, SetProperty, SetCustomFieldValue), answering CSOM's JSON array.
        private static string Csom(Site s, string body)
        {
            var head = new JObject { ["SchemaVersion"] = "15.0.0.0", ["LibraryVersion"] = "16.0.0.0", ["ErrorInfo"] = null, ["TraceCorrelationId"] = Guid.NewGuid() };
            var res = new JArray(head);
            try
            {
                var root = XElement.Parse(body);
                XNamespace ns = root.Name.Namespace;
                var paths = root.Element(ns + "ObjectPaths").Elements().ToDictionary(x => (string)x.Attribute("Id"));
                var done = new Dictionary<string, Obj>();
                List<string> Args(XElement x) => x.Descendants(ns + "Parameter").Select(a => a.Value).ToList();
                Obj Path(string id)
                {
                    if (!done.TryGetValue(id, out var o))
                    {
                        done[id] = o = Eval(paths[id]);
                    }
                    return o;
                }
                Obj Eval(XElement x)
                {
                    var parent = x.Attribute("ParentId") == null ? null : Path((string)x.Attribute("ParentId"));
                    string name = (string)x.Attribute("Name");
                    switch (x.Name.LocalName + "." + name)
                    {
                        case "Constructor.":
                            return new Obj { Kind = "Context" };
                        case "Property.Projects":
                            return new Obj { Kind = "Projects" };
                        case "Property.Draft":
                        case "Method.CheckOut":
                            parent.P.IsCheckedOut |= name == "CheckOut";
                            return new Obj { Kind = "DraftProject", P = parent.P };
                        case "Property.Tasks":
                        case "Property.ProjectResources":
                            return new Obj { Kind = name, P = parent.P };
                        case "Method.GetByGuid":
                            var id = Guid.Parse(Args(x)[0]);
                            return parent.Kind == "Projects" ? new Obj { Kind = "PublishedProject", P = s.Projects.Single(p => p.Id == id) }
                                : new Obj { Kind = "Draft" + parent.Kind.TrimEnd('s'), P = parent.P, E = parent.P.Lists[parent.Kind].Single(e => e.Id == id) };
                        case "Method.CheckIn":
                        case "Method.Publish":
                        case "Method.Update":
                            parent.P.IsCheckedOut &= !(name == "CheckIn" || name == "Publish" && Args(x)[0] == "true");
                            return new Obj { Kind = "QueueJob", E = new Entity { Id = Guid.NewGuid() } };
                    }
                    if (x.Name.LocalName == "Identity")
                    {
                        var part = name.Split(':');
                        return new Obj { Kind = part[1], P = s.Projects.Single(p => p.Id == Guid.Parse(part[2])) };
                    }
                    throw new InvalidOperationException("Not supported: " + x);
                }
                foreach (var a in root.Element(ns + "Actions").Elements())
                {
                    var o = Path((string)a.Attribute("ObjectPathId"));
                    string name = (string)a.Attribute("Name");
                    var args = Args(a);
                    JObject answer = null;
                    switch (a.Name.LocalName)
                    {
                        case "ObjectPath":
                            answer = new JObject { ["IsNull"] = false };
                            break;
                        case "ObjectIdentityQuery":
                            answer = new JObject { ["_ObjectIdentity_"] = o.Identity };
                            break;
                        case "Query":
                            answer = o.Kind != "Projects" ? new JObject { ["_ObjectType_"] = "PS." + o.Kind, ["_ObjectIdentity_"] = o.Identity } : new JObject
                            {
                                ["_ObjectType_"] = "PS.ProjectCollection",
                                ["_Child_Items_"] = new JArray(s.Projects.Select(p => new JObject
                                {
                                    ["_ObjectType_"] = "PS.PublishedProject", ["_ObjectIdentity_"] = "ps:PublishedProject:" + p.Id, ["Name"] = p.Name(),
                                    ["Id"] = "/Guid(" + p.Id + ")/", ["IsCheckedOut"] = p.IsCheckedOut
                                }))
                            };
                            break;
                        case "SetProperty":
                            // Only a parameter typed String is kept as text; every other value
                            // goes through long.Parse. A Boolean, DateTime or decimal value
                            // therefore throws and fails the whole request, whereas CSOM accepts
                            // property values of those types.
                            o.P.Props[name] = (string)a.Element(ns + "Parameter").Attribute("Type") == "String" ? args[0] : long.Parse(args[0]);
                            break;
                        case "Method" when name == "SetCustomFieldValue":
                            o.E.Custom[args[0]] = args[1];
                            break;
                        default:
                            throw new InvalidOperationException("Not supported: " + a);
                    }
                    if (answer != null)
                    {
                        res.Add((int)a.Attribute("Id"));
                        res.Add(answer);
                    }
                }
            }
            catch (Exception e)
            {
                head["ErrorInfo"] = new JObject { ["ErrorMessage"] = e.Message, ["ErrorCode"] = -1, ["ErrorTypeName"] = e.GetType().Name };
                res = new JArray(head);
            }
            return res.ToString(Formatting.None);
        }
    }
}
