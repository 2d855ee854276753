// Stand-in for the maker's Drive365 services (drive365beta/ and drive365service/ on www.cloudplanner.example
// and www.docservice.example): ProjectsManagementService.asmx (SOAP 1.1 document/literal), the REST download
// api/GetDocument (refused when its UseBeta flag is not that of the service it reached), and
// OnlineUsersService.asmx (who holds a file open). In memory, files per email; any non-empty token is
// taken, as sign-in is not rebuilt.
using System.Collections.Concurrent;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public static class Drive365Server
    {
        public class Drive365File
        {
            public string Id;
            public string Name;
            public string FolderId;
            public byte[] Content;
            public int Version;
            public DateTime Edited;
            public bool RestFails;
        }

        public static readonly ConcurrentDictionary<string, List<Drive365File>> Files = new ConcurrentDictionary<string, List<Drive365File>>();

        // The mpp id's holder: the email and machine guid that connected last.
        public static readonly ConcurrentDictionary<string, (string Email, string Guid)> Holders = new ConcurrentDictionary<string, (string Email, string Guid)>();

        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "https://www.cloudplanner.example/drive365service/";

        public static string RootFolderId(string email)
        {
            return "root-" + email;
        }

        public static void Map(WebApplication app)
        {
            foreach (var path in new[] { "/drive365beta/", "/drive365service/" })
            {
                app.MapPost(path + "ProjectsManagementService.asmx", context => Answer(context, Documents));
                app.MapPost(path + "OnlineUsersService.asmx", context => Answer(context, OnlineUsers));
                app.MapPost(path + "api/GetDocument", GetDocument);
            }
        }

        private static async Task GetDocument(HttpContext context)
        {
            var request = JObject.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync());
            var file = FilesOf((string)request["Email"]).FirstOrDefault(f => f.Id == (string)request["FileId"]);
            if ((bool)request["UseBeta"] != context.Request.Path.StartsWithSegments("/drive365beta"))
            {
                context.Response.StatusCode = 400;
                return;
            }
            if (string.IsNullOrEmpty((string)request["Token"]) || file == null || file.RestFails)
            {
                context.Response.StatusCode = file == null ? 404 : 500;
                return;
            }
            context.Response.ContentType = "application/octet-stream";
            await context.Response.Body.WriteAsync(file.Content);
        }

        private static async Task Answer(HttpContext context, Func<string, Func<string, string>, object> operation)
        {
            var action = context.Request.Headers["SOAPAction"].ToString().Trim('"');
            action = action.Substring(action.LastIndexOf('/') + 1);
            var call = (await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, default)).Root.Element(Soap + "Body").Elements().First();
            Func<string, string> arg = name => call.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;
            XElement body;
            try
            {
                if (action != "GetConnectedUser" && string.IsNullOrEmpty(arg("token")))
                {
                    throw new InvalidOperationException("Invalid token");
                }
                var result = operation(action, arg);
                body = new XElement(Ns + (action + "Response"), result == null ? null : new XElement(Ns + (action + "Result"), result));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
            await context.Response.WriteAsync(envelope.ToString(SaveOptions.DisableFormatting));
        }

        private static List<Drive365File> FilesOf(string email)
        {
            return Files.GetOrAdd(email ?? "", _ => new List<Drive365File>());
        }

        private static object Documents(string action, Func<string, string> arg)
        {
            var files = FilesOf(arg("email"));
            lock (files)
            {
                var file = files.FirstOrDefault(f => f.Id == arg("fileId"));
                if (file == null && arg("fileId") != null)
                {
                    throw new KeyNotFoundException("No file " + arg("fileId"));
                }
                switch (action)
                {
                    case "GetRootFolderId":
                        return RootFolderId(arg("email"));
                    case "ListFilesInOrganizationFolder":
                        return files.Where(f => f.FolderId == arg("folderId")).Select(f => new XElement(Ns + "CloudItem", Item(f))).ToArray();
                    case "GetFileMetadataAsCloudItem":
                        return Item(file);
                    case "GetDocument":
                        return new XElement(Ns + "fileByteArray", Convert.ToBase64String(file.Content));
                    case "SaveOverwriteDocument":
                        file.Content = Convert.FromBase64String(arg("content"));
                        file.Version++;
                        file.Edited = DateTime.UtcNow;
                        return Item(file);
                    case "SaveCreateDocumentOrg":
                        var folderId = string.IsNullOrEmpty(arg("folderId")) ? RootFolderId(arg("email")) : arg("folderId");
                        file = new Drive365File { Id = Guid.NewGuid().ToString(), Name = arg("fileName"), FolderId = folderId, Content = Convert.FromBase64String(arg("content")), Version = 1, Edited = DateTime.UtcNow };
                        files.Add(file);
                        return Item(file);
                    case "DeleteFile":
                        return files.Remove(file);
                    case "RenameProject":
                        file.Name = arg("newName");
                        return true;
                }
            }
            throw new NotSupportedException(action);
        }

        private static XElement[] Item(Drive365File file)
        {
            return new[]
            {
                new XElement(Ns + "Id", file.Id),
                new XElement(Ns + "UniqueId", file.Id),
                new XElement(Ns + "Name", file.Name),
                new XElement(Ns + "isFolder", false),
                new XElement(Ns + "fileVersion", file.Version),
                new XElement(Ns + "lastEdited", file.Edited.ToString("g")),
                new XElement(Ns + "LastEditedDate", file.Edited)
            };
        }

        private static object OnlineUsers(string action, Func<string, string> arg)
        {
            var caller = (arg("email"), arg("guid"));
            (string Email, string Guid) holder;
            switch (action)
            {
                case "ConnectRequest":
                    return Holders.GetOrAdd(arg("mppId"), caller) == caller;
                case "Disconnect":
                    Holders.TryRemove(new KeyValuePair<string, (string, string)>(arg("mppId"), caller));
                    return null;
                case "CanConnect":
                    return !Holders.TryGetValue(arg("mppId"), out holder) || holder == caller;
                case "GetConnectedUser":
                    return Holders.TryGetValue(arg("mppId"), out holder) ? holder.Email : "";
            }
            throw new NotSupportedException(action);
        }
    }
}
