/*
 * Exposes Project Server or Project Online projects as cloud files that can be listed, read as MPP
 * streams, saved from MPP streams, renamed and deleted. A read builds a PublishedProject and an
 * MPP file, fills them through ProjectGetDataRest and ProjectGetData, then serializes the file. A
 * save deletes any existing project with that GUID, maps the MPP into a new project, creates it,
 * then pushes properties, REST data and, on non-Online servers, custom fields. The project and
 * file fields hold per-operation state read by the helpers, so overlapping calls on one instance
 * would overwrite each other's state. All HTTP traffic is built on config.authorizeUri with a
 * request digest and AuthenticateRequest.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Net;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velvario.MPPPCL.Mpp;

namespace PrinoZa
{
    public partial class ProjectConsumer : SharepointConsumer
    {
        public Lang lang;
        public MPPFile global;
        public EnterpriseCustomFields ecf;
        public bool waitPublish = true;
        /// <summary>
        /// When true, ReadProject deletes the project right after serializing it and does not wait
        /// for the deletion job.
        /// </summary>
        public bool deleteAfterRead = false;
        /// <summary>
        /// Project of the current operation; ReadProject, SaveProject and RenameItem assign it
        /// before the helpers that read it, such as GetCloudItem and RestRequestPostBatch.
        /// </summary>
        private PublishedProject project;
        private ProjectCustomFields customFields;
        /// <summary>
        /// MPP document being filled by a read or mapped from during a save.
        /// </summary>
        private MPPFile file;
        /// <summary>
        /// Characters that CorrectName drops from project names.
        /// </summary>
        private static string invalid = @"/\:*?<>|";

        /// <summary>
        /// Versions.Online shows "Project Online"; every other Version value shows "Project
        /// Server".
        /// </summary>
        public override string PickerName
        {
            get
            {
                if (Version == Versions.Online)
                {
                    return "Project Online";
                }
                else
                {
                    return "Project Server";
                }
            }
        }

        public ProjectConsumer(Lang _lang)
        {
            name = "ProjectOnline";
            lang = _lang;
        }

        public ProjectConsumer()
        {
            name = "ProjectOnline";
        }

        /// <summary>
        /// The URI becomes config.authorizeUri, which is the base of every request URL built below.
        /// </summary>
        public ProjectConsumer(Uri uri, string cookie)
        {
            name = "ProjectOnline";

            config = new OAuthServiceConfig();
            SetAuthorizeUri((uri).ToString());
            token = new OAuthToken();
            SetCredentials(cookie, uri);
        }

        /// <summary>
        /// folderId and fileExtensions are ignored. Each project from GetProjects(true) becomes a
        /// non-folder item whose Id is the project's OData metadata URI, the same form
        /// GetFileMetadata requests directly.
        /// </summary>
        public override List<CloudItem> ListFilesInFolder(string folderId, IEnumerable<string> fileExtensions)
        {
            List<CloudItem> files = new List<CloudItem>();
            foreach (JObject file in GetProjects(true))
            {
                files.Add(new CloudItem()
                {
                    cloudConsumer = this.name,
                    isFolder = false,
                    Name = file["Name"].ToString(),
                    Id = file["__metadata"]["uri"].ToString(),
                });
            }
            return files;
        }

        public override Stream GetDocument(String fileId)
        {
            // An empty GUID means the project could not be resolved, and CheckStatus then throws
            // before any download starts.
            Guid pid = ProjectConvertFileId(fileId);
            CheckStatus(pid, true);
            return ReadProject(pid);
        }

        /// <summary>
        /// Any exception yields false. Otherwise success is judged by re-reading the metadata and
        /// comparing its Name with the cleaned name, so a server that ignored the PATCH also yields
        /// false.
        /// </summary>
        public override bool RenameItem(CloudItem item, string newName)
        {
            try
            {
                Guid pid = ProjectConvertFileId(item.Id);
                newName = CorrectName(newName);
                // JsonConvert.ToString quotes and escapes the name; for example "Plan.mpp" becomes
                // "Plan" and the body ends with "Name":"Plan"}.
                string body = "{\"__metadata\": {\"type\":\"PS.PublishedProject\"}, \"Name\":" + JsonConvert.ToString(newName) + "}";
                // The project field must be set here because ProjectCheckOut and ProjectCheckIn
                // act on it.
                project = new PublishedProject(pid, newName);
                ProjectCheckOut(true);
                // The PATCH targets the Draft entity between check-out and check-in; RestRequest
                // adds IF-MATCH * so the update is not tied to an ETag.
                RestRequest("ProjectServer/Projects('" + pid + "')/Draft", "PATCH", body, true);
                ProjectCheckIn(true);
                CloudItem file = GetFileMetadata(item.Id);
                return (file != null && file.Name == newName);
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Any exception, including a failed id conversion, becomes false; otherwise the result of
        /// a waiting ProjectDelete is returned.
        /// </summary>
        public override bool DeleteFile(CloudItem item)
        {
            try
            {
                Guid pid = ProjectConvertFileId(item.Id);
                return ProjectDelete(pid);
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        public override CloudItem SaveOverwriteDocument(Stream content, string fileId, string contentType = null)
        {
            Guid pid = ProjectConvertFileId(fileId);
            // The existing name is looked up before deletion so the recreated project keeps it.
            string projectName = ProjectNameByGuid(pid);
            CheckStatus(pid, false);
            SaveProject(content, projectName, pid);
            return GetCloudItem();
        }

        /// <summary>
        /// The cleaned name is looked up; if a project with that name exists, its GUID is used and
        /// SaveProject replaces it, otherwise the empty GUID creates a new project.
        /// </summary>
        public override CloudItem SaveCreateDocument(Stream content, string name, string contentType = null, string folderId = null)
        {
            name = CorrectName(name);

            Guid pid = ProjectGuidByName(name);
            CheckStatus(pid, false);
            SaveProject(content, name, pid);
            return GetCloudItem();
        }

        /// <summary>
        /// Reading needs a resolved GUID. Writing to an existing project needs IsCheckedOut to be
        /// False; an empty GUID on write passes, since a new project will be created.
        /// </summary>
        private void CheckStatus(Guid pid, bool read)
        {
            if (read)
            {
                if (pid == Guid.Empty)
                {
                    throw new System.Exception("File was deleted or moved.");
                }
            }
            else
            {
                if (pid != Guid.Empty && !ProjectCheckStatus(pid, true, "IsCheckedOut", "False"))
                {
                    throw new System.Exception("Project already checked out.");
                }
            }
        }

        /// <summary>
        /// Every ".mpp" occurrence is removed case-sensitively, then each character found in
        /// invalid is dropped. For example "a/b:c.mpp" gives "abc", while "Q1.MPP" keeps its
        /// extension as "Q1.MPP".
        /// </summary>
        private string CorrectName(string name)
        {
            String ret = String.Empty;
            name = name.Replace(".mpp", "");
            foreach (char c in name)
            {
                if (!invalid.Contains(c.ToString()))
                {
                    ret += c.ToString();
                }
            }
            return ret;
        }

        /// <summary>
        /// The metadata URI starts with authorizeUri, so RestRequest requests it as-is. A 404 makes
        /// RestRequest return an empty string, parsing fails, and the filter turns that into the
        /// deleted-or-moved exception; other failures propagate unchanged.
        /// </summary>
        public override CloudItem GetFileMetadata(string fileId)
        {
            String result = null;
            try
            {
                result = RestRequest(fileId, "GET");
                JObject json = JObject.Parse(result)["d"] as JObject;
                return new CloudItem()
                {
                    cloudConsumer = this.name,
                    isFolder = false,
                    Name = json["Name"].ToString(),
                    Id = json["__metadata"]["uri"].ToString()
                };
            }
            catch when (result == String.Empty)
            {
                throw new System.Exception("File was deleted or moved.");
            }
        }

        /// <summary>
        /// Built from the project field only, with no request; the Id has the form
        /// authorizeUri/_api/ProjectServer/Projects('guid').
        /// </summary>
        private CloudItem GetCloudItem()
        {
            return new CloudItem()
            {
                cloudConsumer = this.name,
                isFolder = false,
                Name = project.Name,
                Id = config.authorizeUri + "/_api/ProjectServer/Projects('" + project.Id.ToString() + "')"
            };
        }

        /// <summary>
        /// An empty request sends nothing and returns an empty string. Otherwise the JSON is posted
        /// to client.svc/ProcessQuery, and the raw response text is returned; unlike RestRequest, a
        /// 404 here propagates as an exception.
        /// </summary>
        private string CSOMRequest(string req)
        {
            if (String.IsNullOrEmpty(req))
            {
                return String.Empty;
            }

            String ret = String.Empty;
            HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(config.authorizeUri + "/_vti_bin/client.svc/ProcessQuery");
            hwr.Method = "POST";
            hwr.Headers["X-RequestDigest"] = GetRequestDigestToken();
            AuthenticateRequest(ref hwr);
            hwr.ContentType = "application/json;odata=verbose";
            hwr.Accept = "application/json;odata=verbose";
            byte[] reqByte = Encoding.UTF8.GetBytes(req);
            using (System.IO.Stream s = hwr.GetRequestStream())
            {
                s.Write(reqByte, 0, reqByte.Length);
            }
            using (WebResponse response = hwr.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                ret = reader.ReadToEnd();
            }
            hwr.Abort();
            return ret;
        }

        private string RestRequest(string query, string type, string body = "", bool verbose = true)
        {
            string ret = String.Empty;
            try
            {
                // An absolute URL beginning with authorizeUri, compared case-insensitively, is
                // kept; anything else is relative, so "ProjectServer/Projects" becomes
                // authorizeUri + "/_api/ProjectServer/Projects".
                string uri = query.ToLowerInvariant().StartsWith(config.authorizeUri.ToLowerInvariant()) ? query : config.authorizeUri + "/_api/" + query;
                Uri hostUri = new Uri(config.authorizeUri);
                HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(uri);
                hwr.Method = type;
                hwr.Headers["X-RequestDigest"] = GetRequestDigestToken();
                AuthenticateRequest(ref hwr);
                hwr.SetHeader("Host", hostUri.Host);
                if (type == "PATCH")
                {
                    hwr.Headers["IF-MATCH"] = "*";
                }
                // Non-verbose calls send plain JSON and set no Accept header.
                if (verbose)
                {
                    hwr.ContentType = "application/json;odata=verbose";
                    hwr.Accept = "application/json;odata=verbose";
                }
                else
                {
                    hwr.ContentType = "application/json";
                }

                // Every POST writes a body, even an empty one, while other methods write one only
                // when body is non-empty.
                if (type == "POST" || body != String.Empty)
                {
                    byte[] reqByte = Encoding.UTF8.GetBytes(body);
                    using (System.IO.Stream s = hwr.GetRequestStream())
                    {
                        s.Write(reqByte, 0, reqByte.Length);
                    }
                }

                using (WebResponse response = hwr.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    ret = reader.ReadToEnd();
                }
                hwr.Abort();
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
            {
            }
            return ret;
        }

        /// <summary>
        /// Sends one multipart $batch with a single change set holding one request per ClientObject
        /// whose Skip() is false. The result is true when "200 OK" appears anywhere in the
        /// response, so one successful part is enough.
        /// </summary>
        private bool RestRequestPostBatch(List<ClientObject> items, string query)
        {
            bool ret = false;
            string batchGuid = Guid.NewGuid().ToString();
            string changeSetGuid = Guid.NewGuid().ToString();

            string batchId = "batch_" + batchGuid;
            string changeSetId = "changeset_" + changeSetGuid;

            Uri hostUri = new Uri(config.authorizeUri);
            HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(config.authorizeUri + "/_api/$batch");
            AuthenticateRequest(ref hwr);
            hwr.Method = "POST";
            hwr.SetHeader("Host", hostUri.Host);
            hwr.ContentType = "multipart/mixed; boundary=" + batchId;
            hwr.Headers["X-RequestDigest"] = GetRequestDigestToken();
            StringBuilder odataPayload = new StringBuilder();

            odataPayload.Append("--" + batchId + "\r\nContent-Type: multipart/mixed; boundary=\"" + changeSetId + "\"\r\nContent-Transfer-Encoding: binary\r\n\r\n");
            // The base comes from project.Endpoint, not authorizeUri, so the project field must be
            // set first.
            string fullQuery = project.Endpoint + "/_api/" + query;

            foreach (ClientObject clientObject in items)
            {
                if (!clientObject.Skip())
                {
                    odataPayload.Append("--" + changeSetId);
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Type: application/http");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Transfer-Encoding: binary");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                    odataPayload.Append(clientObject.Method + " " + fullQuery + clientObject.Endpoint + " HTTP/1.1");
                    odataPayload.Append("\r\n");
                    // Only new objects are sent with odata=verbose; updates are sent as plain
                    // JSON.
                    odataPayload.Append("Content-Type: application/json" + (clientObject.IsNew ? ";odata=verbose" : ""));
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                    odataPayload.Append(clientObject.ToString());
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                }
            }
            // Closing boundaries end with "--": the change set is closed first, then the enclosing
            // batch.
            odataPayload.Append("--" + changeSetId + "--\r\n");
            odataPayload.Append("\r\n--" + batchId + "--\r\n");

            string result = odataPayload.ToString();
            byte[] reqByte = Encoding.UTF8.GetBytes(result);

            using (System.IO.Stream s = hwr.GetRequestStream())
            {
                s.Write(reqByte, 0, reqByte.Length);
            }
            using (WebResponse response = hwr.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                ret = reader.ReadToEnd().Contains("200 OK");
            }
            hwr.Abort();
            return ret;
        }

        /// <summary>
        /// Splits items into chunks of 900, so 2000 items make three requests of 900, 900 and 200,
        /// with results appended in order into one array. An empty list sends nothing and returns
        /// an empty array.
        /// </summary>
        private string[] RestRequestGetBatch(List<ClientObject> items)
        {
            List<string> ret = new List<string>();
            int batchSize = 900; // http://sharepoint.stackexchange.com/questions/28203/100-sharepoint-2013-batch-request-limit-of-changesets
            IEnumerable<ClientObject> current = items.AsEnumerable();
            while (current.Any())
            {
                IEnumerable<ClientObject> batch = current.Take(batchSize);
                current = current.Skip(batchSize);
                RestRequestGetBatch(batch, ret);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Each item becomes a POST to its deferred URI inside one change set. The response is
        /// scanned line by line and only lines starting with "{" are kept as part bodies;
        /// boundaries and part headers are dropped.
        /// </summary>
        private void RestRequestGetBatch(IEnumerable<ClientObject> items, List<string> ret)
        {
            string batchGuid = Guid.NewGuid().ToString();
            string changeSetGuid = Guid.NewGuid().ToString();

            string batchId = "batch_" + batchGuid;
            string changeSetId = "changeset_" + changeSetGuid;

            Uri hostUri = new Uri(config.authorizeUri);
            HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(config.authorizeUri + "/_api/$batch");
            AuthenticateRequest(ref hwr);
            hwr.Method = "POST";
            hwr.SetHeader("Host", hostUri.Host);
            hwr.Accept = "application/json;odata=verbose";
            hwr.ContentType = "multipart/mixed; boundary=" + batchId;
            hwr.Headers["X-RequestDigest"] = GetRequestDigestToken();

            StringBuilder odataPayload = new StringBuilder();

            odataPayload.Append("--" + batchId + "\r\nContent-Type: multipart/mixed; boundary=\"" + changeSetId + "\"\r\nContent-Transfer-Encoding: binary\r\n\r\n");

            foreach (ClientObject clientObject in items)
            {
                odataPayload.Append("--" + changeSetId);
                odataPayload.Append("\r\n");
                odataPayload.Append("Content-Type: application/http");
                odataPayload.Append("\r\n");
                odataPayload.Append("Content-Transfer-Encoding: binary");
                odataPayload.Append("\r\n");
                odataPayload.Append("\r\n");
                odataPayload.Append("POST " + clientObject.__deferred.uri + " HTTP/1.1");
                odataPayload.Append("\r\n");
                odataPayload.Append("Content-Type: application/json;odata=verbose");
                odataPayload.Append("\r\n");
                odataPayload.Append("Accept: application/json;odata=verbose");
                odataPayload.Append("\r\n");
                odataPayload.Append("\r\n");
            }
            odataPayload.Append("--" + changeSetId + "--\r\n");
            odataPayload.Append("\r\n--" + batchId + "--\r\n");

            string result = odataPayload.ToString();
            byte[] reqByte = Encoding.UTF8.GetBytes(result);

            using (System.IO.Stream s = hwr.GetRequestStream())
            {
                s.Write(reqByte, 0, reqByte.Length);
            }
            using (WebResponse response = hwr.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    if(line.StartsWith("{"))
                    {
                        ret.Add(line);
                    }
                }
            }
            hwr.Abort();
        }

        private Stream ReadProject(Guid pid)
        {
            MemoryStream ms = new MemoryStream();
            // The project and file fields are replaced before the helpers read them; the MPP file
            // is created from the global template.
            project = new PublishedProject(pid);
            file = CreateMPP(global);
            ProjectGetDataRest();
            ProjectGetData(project, file);
            file.SaveMPP(ms);
            if (deleteAfterRead)
            {
                // Deletion without waiting returns at once, and its result is not checked.
                ProjectDelete(pid, false);
            }
            return ms;
        }

        private void SaveProject(Stream content, string name, Guid pid)
        {
            // An existing project is deleted first and the save stops with "Save error" unless the
            // deletion is confirmed.
            if (pid != Guid.Empty)
            {
                if (!ProjectDelete(pid))
                {
                    throw new System.Exception("Save error");
                }
            }
            // The steps below run in a fixed order: map the MPP into the project, create it,
            // update properties through CSOM, push REST data, then set custom fields.
            project = new PublishedProject(pid, name);
            file = OpenMPP(content);
            ProjectSetData(project, file);
            ProjectCreate();
            ProjectUpdatePropertiesCSOM();
            ProjectSetDataRest();
            ProjectSetCustomFieldsCSOM();
        }

        /// <summary>
        /// Online servers skip this step; other versions wait until the project is no longer
        /// checked out and then send a CSOM request built from its Draft.
        /// </summary>
        private void ProjectSetCustomFieldsCSOM()
        {
            //SP2016 on-premise
            if (Version != Versions.Online)
            {
                ProjectWaitPublish();
                CSOM csomRequest = new CSOM(this.project.Draft);
                string req = csomRequest.GetRequest();
                CSOMRequest(req);
            }
        }

        private void ProjectWaitPublish()
        {
            ProjectWaitJob(project.Id, true, "IsCheckedOut", "False");
        }

        /// <summary>
        /// Posts deleteObject. With wait, the returned queue job is polled, five seconds pass, and
        /// the result of ProjectCheckStatus(id, false, "", "") is returned; without wait the result
        /// is always false.
        /// </summary>
        private bool ProjectDelete(Guid id, bool wait = true)
        {
            bool ret = false;
            string resp = RestRequest("ProjectServer/Projects('" + id.ToString() + "')/deleteObject", "POST");
            if (wait)
            {
                WaitJob(resp);
                System.Threading.Tasks.Task.Delay(5000).Wait();
                ret = ProjectCheckStatus(id, false, "", "");
            }
            return ret;
        }

        /// <summary>
        /// Re-reads the job at its metadata URI up to 100 times, with no pause between reads, until
        /// PercentComplete reaches 100. The job is returned even if it never finished.
        /// </summary>
        private QueueJob WaitJob(string json)
        {
            QueueJob ret = new QueueJob(json);
            int times = 100;
            while (ret.PercentComplete < 100 && times-- > 0)
            {
                json = RestRequest(ret.__metadata.uri, "GET");
                ret.UpdateJob(json);
            }
            return ret;
        }
    }
}
