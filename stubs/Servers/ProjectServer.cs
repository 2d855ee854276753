using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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
                case "checkOut":
                    p.IsCheckedOut = true;
                    return ProjectJson(s, p);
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
