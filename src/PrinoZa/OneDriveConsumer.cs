using System;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace PrinoZa
{
    /// <summary>
    /// Relies on inherited token and config state: token.access_token is sent with each Graph call,
    /// and config supplies the app key, secret and token URL for sign-in.
    /// </summary>
    public class OneDriveConsumer : CloudStorageConsumer // used for OneDrive (consumer) AND OneDrive Business
    {
        /// <summary>
        /// Read by name, PickerName and both logout methods. GetLogOutEndpoint sets it back to
        /// false, so the display names revert to the consumer form after logout.
        /// </summary>
        public bool IsOneDriveBusiness = false; // OneDrive Consumer functions as a placeholder until the user picks OneDrive consumer or business

        /// <summary>
        /// Cache filled by the first GetUser call and cleared by both logout methods, so one
        /// account's profile is not served after signing out.
        /// </summary>
        private UserData userData;
        /// <summary>
        /// Base address that every Graph request is appended to. It ends in a slash, so relative
        /// paths such as drive/items/... join directly; being public and static, a change to it
        /// affects all instances.
        /// </summary>
        public static string GraphApiEndpoint = "https://graph.microsoft.com/v1.0/me/";
        private string graphApiEndpoint { get { return GraphApiEndpoint; } }

        public OneDriveConsumer()
        {
            // The assignment goes through the overriding setter into base.name, but reads of name
            // are still computed from IsOneDriveBusiness.
            this.name = "OneDrive";
        }

        /// <summary>
        /// The getter ignores the stored base value: with IsOneDriveBusiness true it returns
        /// OneDrive(business) whatever was last assigned.
        /// </summary>
        override public string name
        {
            get
            {
                if (!IsOneDriveBusiness)
                    return "OneDrive";
                else
                    return "OneDrive(business)";
            }
            set
            {
                base.name = value;
            }
        }

        /// <summary>
        /// Same choice as name, differing only by a space before the parenthesis in the business
        /// form.
        /// </summary>
        public override string PickerName
        {
            get
            {
                if (!IsOneDriveBusiness)
                    return "OneDrive";
                else
                    return "OneDrive (business)";
            }
        }

        /// <summary>
        /// Returns folders first, in the order Graph listed them, followed by files whose names end
        /// with any of fileExtensions, compared case-insensitively. With no extensions given, only
        /// folders come back, and an empty extension matches every file. The root listing also gets
        /// a synthetic Shared with Me folder placed after the last real folder.
        /// </summary>
        public override List<CloudItem> ListFilesInFolder(string folderId, IEnumerable<string> fileExtensions) 
        {
            var items = new List<CloudItem>();

            // Composite ids for items on other drives begin with remote; the test ignores case.
            bool isRemote = folderId.StartsWith("remote", StringComparison.OrdinalIgnoreCase);

            HttpWebRequest listReq;

            // Picks one of four address shapes: the root id lists drive/root/children; the
            // synthetic shared entry's id is itself a relative Graph path and is requested as is;
            // remote ids become drives/{drive}/items/{item}/children; any other id is treated as
            // an item on the user's own drive.
            if (folderId == getRootFolderId())
                listReq = (HttpWebRequest)WebRequest.Create(graphApiEndpoint + "drive/root/children");
            else if (folderId == "drive/sharedWithMe")
                listReq = (HttpWebRequest)WebRequest.Create(graphApiEndpoint + folderId);
            else if (isRemote)
                listReq = (HttpWebRequest)WebRequest.Create(graphApiEndpoint + GetIdPlaceholderForRemoteFiles(folderId) + "/children");
            else
                listReq = (HttpWebRequest)WebRequest.Create(graphApiEndpoint + "drive/items/" + folderId + "/children");

            listReq.Headers["Authorization"] = "Bearer " + token.access_token;
            listReq.Method = "GET";

            // GetResponse throws a WebException for error statuses, so an expired token or an
            // unknown id reaches the caller as an exception rather than as an empty list.
            HttpWebResponse listResp = (HttpWebResponse)listReq.GetResponse();

            var listRespStream = listResp.GetResponseStream();
            var listRespJson = new StreamReader(listRespStream).ReadToEnd();
            JObject listRespItems = JObject.Parse(listRespJson);
            // This first page's array also collects every later page, so the loop below only
            // appends to it.
            var listRespValues = (JArray)listRespItems["value"];

            // Graph answers a listing a page at a time: follow each next-page link to the end
            while (listRespItems["@odata.nextLink"] != null)
            {
                // The finished request is aborted before being replaced; each page is fetched with
                // a new request carrying the same bearer token.
                listReq.Abort();
                listReq = (HttpWebRequest)WebRequest.Create(listRespItems["@odata.nextLink"].ToString());
                listReq.Headers["Authorization"] = "Bearer " + token.access_token;
                listReq.Method = "GET";
                listRespItems = JObject.Parse(new StreamReader(listReq.GetResponse().GetResponseStream()).ReadToEnd());
                // Merge with default settings concatenates arrays, so the next page's items are
                // appended after those already collected.
                listRespValues.Merge(listRespItems["value"]);
            }

            int folderIndex = 0; // Stores the index of the last folder found in the result set.

            foreach (JObject item in listRespValues)
            {
                CloudItem metadataItem = parseMetadataJObject(item);

                // Unless this is a folder, we ignore files that doesn't match the specified extensions
                if (metadataItem.isFolder)
                {
                    // Hack: Shift all folders so that they appear in the proper position in the list, only files they need to appear sorted alphabetically
                    items.Insert(folderIndex, metadataItem);
                    // Advancing the index keeps folders in listing order ahead of the files. For
                    // entries [a.pdf, F1, b.txt, F2] with extension .pdf the result is [F1, F2,
                    // a.pdf].
                    folderIndex++;
                }
                else
                {
                    // Stops at the first matching extension, so a file is added once even when
                    // several extensions fit it, such as .tar.gz and .gz.
                    foreach (var extension in fileExtensions)
                    {
                        if (metadataItem.Name.ToLower().EndsWith(extension.ToLower()))
                        {
                            items.Add(metadataItem);
                            break;
                        }
                    }
                }
            }

            // Runs after all entries are placed, so folderIndex now counts every real folder and
            // the synthetic entry lands between the folders and the files. Its id is the relative
            // path the listing branch above recognises.
            if (folderId == getRootFolderId()) {
                //Add shared files to the top of the root directory
                items.Insert(folderIndex, new CloudItem
                {
                    Id = "drive/sharedWithMe",
                    Name = "Shared with Me",
                    isFolder = true
                });
            
            }

            // At this point listReq is the request for the last page fetched; earlier page
            // requests were aborted inside the loop.
            if (listReq != null)
                listReq.Abort();

            return items;


        }

        /// <summary>
        /// Probes the token with a small drive request that selects only the quota field. A missing
        /// token returns false without any request. An error status makes GetResponse throw, and
        /// that exception is caught, so any failure, including no network, yields false.
        /// </summary>
        public override bool TokenIsOk()
        {
            if (token.access_token == null)
                return false;

            HttpWebRequest drive = (HttpWebRequest)WebRequest.Create(graphApiEndpoint + "drive?$select=quota");
            
            try
            {
                drive.Headers["Authorization"] = "Bearer " + token.access_token;
                drive.Method = "GET";

               HttpWebResponse list = (HttpWebResponse)drive.GetResponse();
                
               var listStream = list.GetResponseStream();
               var listJson = new StreamReader(listStream).ReadToEnd();

               JObject response = JObject.Parse(listJson);
                
                if (response["error"] == null) // token is ok if the request didn't throw an error
                    return true;
                
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs on every path, including after the successful return, since finally
                // executes before the method exits.
                if (drive != null) drive.Abort();
            }

            return false;
        }

        /// <summary>
        /// Graph accepts root in place of the root folder's item id, so this value serves both as
        /// an item id in drive/items/... paths and as the key ListFilesInFolder compares against.
        /// </summary>
        public override string getRootFolderId()
        {
            return "root";
        }

        /// <summary>
        /// Own-drive files stream straight from the item's content endpoint. For remote ids the
        /// item's metadata is fetched instead and its download URL is followed; if the reply has no
        /// such URL, null is returned. The returned response stream stays open, and the caller
        /// reads and disposes it.
        /// </summary>
        public override Stream GetDocument(string fileId)
        {
            bool isRemote = fileId.StartsWith("remote", StringComparison.OrdinalIgnoreCase);
            string constructedUri = "";

            if (isRemote)
            {
                // No /content suffix here: this request returns the remote item's JSON, which
                // carries the download link.
                constructedUri = graphApiEndpoint + GetIdPlaceholderForRemoteFiles(fileId);
            }
            else
            {
                constructedUri = graphApiEndpoint + "drive/items/" + fileId + "/content";
            }

            HttpWebRequest contentReq = (HttpWebRequest)WebRequest.Create(constructedUri);

            contentReq.Headers["Authorization"] = "Bearer " + token.access_token;
            contentReq.Method = "GET";

            if (isRemote) // if shared file
            {

                HttpWebResponse contentResp = (HttpWebResponse)contentReq.GetResponse();

                var contentRespStream = contentResp.GetResponseStream();
                var contentRespJson = new StreamReader(contentRespStream).ReadToEnd();
                JObject contentRespFile = JObject.Parse(contentRespJson);


                // The null-conditional keeps a missing property from throwing, which leads to the
                // null return below.
                string downloadUrl = contentRespFile["@microsoft.graph.downloadUrl"]?.ToString();

                if (downloadUrl != null)
                {
                    // The metadata request is finished before the download request replaces it.
                    contentReq.Abort();

                    // download file
                    contentReq = (HttpWebRequest)WebRequest.Create(downloadUrl);
                    contentReq.Headers["Authorization"] = "Bearer " + token.access_token;
                    contentReq.Method = "GET";

                    // Not aborted here, because the caller still has to read this response stream.
                    return contentReq.GetResponse().GetResponseStream();
                }

                contentReq.Abort();
                return null;

            }
            else
            {
                return contentReq.GetResponse().GetResponseStream();
            }
        }

        /// <summary>
        /// Reads the size property from the item's metadata, routing remote and own ids as
        /// GetFileMetadata does. A reply without size gives 0.
        /// </summary>
        public override int GetFileSize(string fileId)
        {
            bool isRemote = fileId.StartsWith("remote", StringComparison.OrdinalIgnoreCase);
            string constructedUri = "";

            if (isRemote) {
                constructedUri = graphApiEndpoint + GetIdPlaceholderForRemoteFiles(fileId) + "/";
            }
            else
            {
                constructedUri = graphApiEndpoint + "drive/items/" + fileId + "/";
            }

            HttpWebRequest metaReq = (HttpWebRequest)WebRequest.Create(constructedUri);
            metaReq.Headers["Authorization"] = "Bearer " + token.access_token;
            metaReq.Method = "GET";

            HttpWebResponse metaResp = (HttpWebResponse)metaReq.GetResponse();

            var metaRespStream = metaResp.GetResponseStream();
            var metaRespJson = new StreamReader(metaRespStream).ReadToEnd();
            JObject metaRespFile = JObject.Parse(metaRespJson);

            // The body is already read into a string, so the request can be aborted before the
            // size is examined.
            if (metaReq != null) metaReq.Abort();

            if (metaRespFile["size"] == null)
                return 0;

            // Explicit JToken-to-int conversion; a size beyond the int range throws
            // OverflowException here.
            return (int) metaRespFile["size"];
            
        }
        
        /// <summary>
        /// Fetches the item's JSON and maps it with parseMetadataJObject. For remote ids, the
        /// parsed Id and UniqueId are replaced by the caller's id, so the returned item can be
        /// passed straight back to the other methods here.
        /// </summary>
        public override CloudItem GetFileMetadata(string fileId)
        {
            bool isRemote = fileId.StartsWith("remote", StringComparison.OrdinalIgnoreCase);
            string constructedUri = "";

            if (isRemote)
            {
                constructedUri = graphApiEndpoint + GetIdPlaceholderForRemoteFiles(fileId) + "/";
            }
            else
            {
                constructedUri = graphApiEndpoint + "drive/items/" + fileId + "/";
            }

            HttpWebRequest metaReq = (HttpWebRequest)WebRequest.Create(constructedUri);
            metaReq.Headers["Authorization"] = "Bearer " + token.access_token;
            metaReq.Method = "GET";

            HttpWebResponse metaResp = (HttpWebResponse)metaReq.GetResponse();

            var metaRespStream = metaResp.GetResponseStream();
            var metaRespJson = new StreamReader(metaRespStream).ReadToEnd();
            JObject metaRespFile = JObject.Parse(metaRespJson);

            var metaData = parseMetadataJObject(metaRespFile);

            if (isRemote) {
                // The parser could build a different Id from this reply; overwriting it keeps
                // exactly the composite id the caller used.
                metaData.Id = metaData.UniqueId = fileId;
            }

            if (metaReq != null) metaReq.Abort();

            return metaData;
        }

        private CloudItem parseMetadataJObject(JObject retVal)
        {
            // obtain temp string for .lastModifiedDateTime. 
            // This is required because depending on metadata return, the structure will change.
            string lastModifiedStr = retVal["lastModifiedDateTime"]?.ToString();

            bool wasShared = retVal["remoteItem"] != null;
            bool isMyFileAndShared = retVal["parentReference"]?["path"]?.ToString().StartsWith("/drives/") ?? false;

            // An entry counts as a folder when either its own folder facet or the wrapped
            // remoteItem's facet is present. cloudConsumer records name at parse time, so it
            // follows IsOneDriveBusiness as it is then.
            var item = new CloudItem
            {
                Id = wasShared ? ("remote://" + retVal["remoteItem"]["parentReference"]["driveId"] + "://" + retVal["remoteItem"]["id"]) :
                    isMyFileAndShared ? ("remote://" + retVal["parentReference"]["driveId"] + "://" + retVal["id"]) : retVal["id"].ToString() 
                ,
                UniqueId = retVal["id"].ToString(),
                Name = retVal["name"].ToString(),
                isFolder = (retVal["remoteItem"]?["folder"] != null) || retVal["folder"] != null,
                cloudConsumer = this.name,
                fileVersion = retVal["lastModifiedDateTime"].ToString(),
                lastEdited = lastModifiedStr,
                lastEditedDate = CloudUtils.GetLastEditedDate(lastModifiedStr)
            };
            return item;
        }

        /// <summary>
        /// Shape of the createUploadSession reply. JSON.NET matches the service's camelCase
        /// property names to these members without regard to case when deserializing.
        /// </summary>
        public static class OneDriveApiModels
        {
            public class CreateUploadSessionResponse
            {
                /// <summary>
                /// The session URL that both save methods PUT the content to.
                /// </summary>
                public string UploadUrl { get; set; }
                public DateTime ExpirationDateTime { get; set; }
                public List<string> NextExpectedRanges { get; set; }
            }
        }

        /// <summary>
        /// Opens an upload session for a new file inside parentId using Graph's path addressing:
        /// for own parent P and name a b.pdf, the URL ends
        /// drive/items/P:/a%20b.pdf:/createUploadSession. A null or empty argument throws
        /// ArgumentNullException before any request is made.
        /// </summary>
        private OneDriveApiModels.CreateUploadSessionResponse CreateUploadSessionNewFile(string parentId, string fileName)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                throw new ArgumentNullException("parentId");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            string constructedUri = string.Empty;
            if (parentId.StartsWith("remote", StringComparison.OrdinalIgnoreCase))
            {
                // For a remote parent, the drives/{drive}/items/{item} form replaces
                // drive/items/{id}. The name is escaped in both branches so spaces or reserved
                // characters cannot break the path.
                constructedUri = graphApiEndpoint + string.Format("{0}:/{1}:/createUploadSession", GetIdPlaceholderForRemoteFiles(parentId), Uri.EscapeDataString(fileName));
            }
            else
            {
                constructedUri = graphApiEndpoint + string.Format("drive/items/{0}:/{1}:/createUploadSession", parentId, Uri.EscapeDataString(fileName));
            }

            var requestForNewUploadUrl = (HttpWebRequest)WebRequest.Create(new Uri(constructedUri));
            requestForNewUploadUrl.Method = "POST";
            requestForNewUploadUrl.ContentType = "application/json";
            requestForNewUploadUrl.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.access_token;

            try
            {
                // The body is {"item":{"name":fileName}}, restating the name inside the session
                // request.
                var requestedUploadItemProperties = JsonConvert.SerializeObject(
                                                            JObject.FromObject(new
                                                            {
                                                                item = new Dictionary<string, object>{
                                                                                { "name", fileName }
                                                                            }
                                                            }));
                var requestedUploadItemBytes = Encoding.UTF8.GetBytes(requestedUploadItemProperties);

                // Disposing the request stream completes the body before GetResponse sends the
                // request.
                using (var requestStream = requestForNewUploadUrl.GetRequestStream())
                {
                    requestStream.Write(requestedUploadItemBytes, 0, requestedUploadItemBytes.Length);
                }

                var respStreamForNewUploadUrl = requestForNewUploadUrl.GetResponse().GetResponseStream();
                var content = new StreamReader(respStreamForNewUploadUrl).ReadToEnd();
                return JsonConvert.DeserializeObject<OneDriveApiModels.CreateUploadSessionResponse>(content);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after the reply has been read and deserialized, so the session data is
                // already in hand when the request is aborted.
                if (requestForNewUploadUrl != null) requestForNewUploadUrl.Abort();
            }
        }

        /// <summary>
        /// Opens an upload session on an existing item, addressed by its id (own or remote) rather
        /// than by parent and name, so the following upload replaces that item's content.
        /// </summary>
        private OneDriveApiModels.CreateUploadSessionResponse CreateUploadSessionOverwrite(string fileId)
        {
            if (string.IsNullOrEmpty(fileId))
            {
                throw new ArgumentNullException("fileId");
            }

            string constructedUri = string.Empty;
            if (fileId.StartsWith("remote", StringComparison.OrdinalIgnoreCase))
            {
                constructedUri = graphApiEndpoint + GetIdPlaceholderForRemoteFiles(fileId) + "/createUploadSession";
            }
            else
            {
                constructedUri = graphApiEndpoint + string.Format("drive/items/{0}/createUploadSession", fileId);
            }

            var requestForNewUploadUrl = (HttpWebRequest)WebRequest.Create(constructedUri);
            requestForNewUploadUrl.Method = "POST";
            requestForNewUploadUrl.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.access_token;

            try
            {
                // Opening and closing the request stream without writing sends the POST with an
                // empty body.
                using (var requestStream = requestForNewUploadUrl.GetRequestStream())
                {
                }

                var respStreamForNewUploadUrl = requestForNewUploadUrl.GetResponse().GetResponseStream();
                var content = new StreamReader(respStreamForNewUploadUrl).ReadToEnd();
                return JsonConvert.DeserializeObject<OneDriveApiModels.CreateUploadSessionResponse>(content);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (requestForNewUploadUrl != null) requestForNewUploadUrl.Abort();
            }
        }

        /// <summary>
        /// Replaces the content of fileId in one PUT to a fresh upload session, then returns the
        /// item's metadata re-read from Graph. content must report a Length, because the
        /// Content-Range header announces the whole size.
        /// </summary>
        public override CloudItem SaveOverwriteDocument(Stream content, string fileId, string contentType = null)
        {
            var uploadSession = CreateUploadSessionOverwrite(fileId);
            if (uploadSession == null)
            {
                throw new OperationCanceledException("Unable to open an upload session.");
            }

            // Rewinding a seekable stream makes the PUT send every byte the range header counts,
            // even if the caller has already read from content.
            if (content.CanSeek)
            {
                content.Position = 0;
            }

            var uploadRequest = (HttpWebRequest)WebRequest.Create(uploadSession.UploadUrl);
            uploadRequest.Method = "PUT";
            uploadRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.access_token;
            // One range covers the whole file: for 1000 bytes the header is bytes 0-999/1000.
            uploadRequest.Headers[HttpRequestHeader.ContentRange] = string.Format("bytes 0-{0}/{1}", content.Length - 1, content.Length);

            try
            {
                using (var requestStream = uploadRequest.GetRequestStream())
                {
                    content.CopyTo(requestStream);
                }

                // The reply is not parsed; an error status throws from GetResponse and propagates
                // to the caller.
                uploadRequest.GetResponse();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (uploadRequest != null) uploadRequest.Abort();
            }
            
            // Metadata is fetched again so the returned item carries the new modification time,
            // which the parser also uses as fileVersion.
            return GetFileMetadata(fileId);
        }

        /// <summary>
        /// Returns the cached profile when there is one. Otherwise it requests the signed-in user,
        /// falls back to name_placeholder for the name and to empty for the id when either field is
        /// missing, and caches the result until a logout clears it.
        /// </summary>
        public override UserData GetUser()
        {
            if (userData != null) return userData;

            // The base endpoint ends at the me segment, so requesting it unchanged returns the
            // user's own profile.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(graphApiEndpoint);
            req.Method = "GET";
            req.Headers["Authorization"] = "Bearer " + token.access_token;

            HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

            var respStream = resp.GetResponseStream();
            var respJson = new StreamReader(respStream).ReadToEnd();

            JObject userJSON = JObject.Parse(respJson);

            string displayName = "name_placeholder";
            string id = "";

            if (userJSON["displayName"] != null)
            {
                displayName = userJSON["displayName"].ToString();
            }
            if (userJSON["id"] != null)
            {
                id = userJSON["id"].ToString();
            }

            userData = new UserData
            {
                Id = id,
                Name = displayName
            };
            
            if (req != null) req.Abort();

            return userData;
        }

        /// <summary>
        /// Uploads content as a new file named fileName in folderId, or in the root when folderId
        /// is null, and returns its metadata. Unlike the overwrite path, content is not rewound
        /// here, so it must sit at its start for the bytes sent to match the Content-Range length.
        /// </summary>
        public override CloudItem SaveCreateDocument(Stream content, string fileName, string contentType = null, string folderId = null)
        {
            if (folderId == null)
            {
                folderId = getRootFolderId();
            }

            var uploadSession = CreateUploadSessionNewFile(folderId, fileName);
            if (uploadSession == null)
            {
                throw new OperationCanceledException("Unable to open an upload session.");
            }

            var uploadRequest = (HttpWebRequest)WebRequest.Create(uploadSession.UploadUrl);
            uploadRequest.Method = "PUT";
            uploadRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + token.access_token;
            // Same single-range header as the overwrite path: bytes 0-{Length-1}/{Length}.
            uploadRequest.Headers[HttpRequestHeader.ContentRange] = string.Format("bytes 0-{0}/{1}", content.Length - 1, content.Length);

            var fileId = string.Empty;
            try
            {
                using (var requestStream = uploadRequest.GetRequestStream())
                {
                    content.CopyTo(requestStream);

                }

                // The final upload reply carries the created item's JSON, so the new id is taken
                // from it rather than from a further lookup.
                using (StreamReader sr = new StreamReader(uploadRequest.GetResponse().GetResponseStream()))
                {
                    dynamic fileMetadata = JObject.Parse(sr.ReadToEnd());
                    fileId = fileMetadata.id.Value;
                    if (folderId.StartsWith("remote", StringComparison.OrdinalIgnoreCase))
                        fileId = "remote://" + fileMetadata.parentReference.driveId.Value + "://" + fileId;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (uploadRequest != null) uploadRequest.Abort();
            }

            return GetFileMetadata(fileId);
        }


        /// <summary>
        /// Sends DELETE for the item and reports true only for a 204 reply. Error statuses make
        /// GetResponse throw, and that exception is caught and turned into false; any other success
        /// code also yields false.
        /// </summary>
        public override bool DeleteFile(CloudItem item)
        {
            HttpWebRequest req = null;

            try
            {
                req = (HttpWebRequest)WebRequest.Create(item.Id.StartsWith("remote", StringComparison.OrdinalIgnoreCase) ? graphApiEndpoint + GetIdPlaceholderForRemoteFiles(item.Id) + "/" :
                graphApiEndpoint + "drive/items/" + item.Id + "/");
                req.Headers["Authorization"] = "Bearer " + token.access_token;
                req.Method = "DELETE";


                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

                //The DeleteFile operation returns an empty 204 response if successful
                var respStream = resp.GetResponseStream();
                var respJson = new StreamReader(respStream).ReadToEnd();

                if (req != null) req.Abort();

                if (resp.StatusCode == HttpStatusCode.NoContent)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (req != null) req.Abort();

                return false;
            }

            return false;
        }

        /// <summary>
        /// PATCHes the item's name and returns true only if the reply is 200 and its name equals
        /// newName exactly (ordinal, case-sensitive). Any exception, including an error status,
        /// yields false.
        /// </summary>
        public override bool RenameItem(CloudItem item, string newName)
        {
            HttpWebRequest req = null;

            try
            {
                req = (HttpWebRequest)WebRequest.Create(item.Id.StartsWith("remote", StringComparison.OrdinalIgnoreCase) ? (graphApiEndpoint + GetIdPlaceholderForRemoteFiles(item.Id)) 
                    : graphApiEndpoint + "drive/items/" + item.Id);
                req.Headers["Authorization"] = "Bearer " + token.access_token;
                req.Method = "PATCH";
                req.ContentType = "application/json";

                //generate json
                var strData = "{";
                // JsonConvert.ToString quotes and escapes newName, so names containing quotes or
                // backslashes still form valid JSON.
                strData += "\"name\":" + JsonConvert.ToString(newName) + "}";

                byte[] data = Encoding.UTF8.GetBytes(strData);

                using (var stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();


                //The RenameItem operation should return a useless 200 response with a blob of json w the new file info
                var respStream = resp.GetResponseStream();
                var respJson = new StreamReader(respStream).ReadToEnd();

                JObject fileMetadata = JObject.Parse(respJson);


                if (req != null) req.Abort();
                
                if (resp.StatusCode == HttpStatusCode.OK && (fileMetadata["name"] != null && fileMetadata["name"].ToString().Equals(newName)))
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                if (req != null) req.Abort();
                return false;
            }

            return false;
        }
        
        /// <summary>
        /// Creates folderName under folderId, or under the root when folderId is null, and returns
        /// the new folder parsed from the reply. It returns null when the reply is not 201 Created
        /// or when anything throws. The rename conflict behaviour lets Graph choose a different
        /// name when one is taken, so the returned Name can differ from folderName.
        /// </summary>
        public override CloudItem CreateFolder(string folderName, string folderId = null)
        {
            if (folderId == null)
            {
                folderId = getRootFolderId();
            }

            // A remote parent gives drives/{drive}/items/{item}/children and an own parent gives
            // drive/items/{id}/children; a null folderId gives drive/items/root/children.
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(graphApiEndpoint + (folderId.StartsWith("remote", StringComparison.OrdinalIgnoreCase) ? GetIdPlaceholderForRemoteFiles(folderId) : "drive/items/" + folderId) + "/children");
            req.Headers["Authorization"] = "Bearer " + token.access_token;
            req.Method = "POST";
            req.ContentType = "application/json";
            try
            {
                var strData = "{";
                strData += "\"name\":" + JsonConvert.ToString(folderName) + ", ";
                // The empty folder facet is what makes the new child a folder rather than a file.
                strData += "\"folder\": { }, ";
                strData += "\"@microsoft.graph.conflictBehavior\":\"rename\"}";

                byte[] data = Encoding.UTF8.GetBytes(strData);

                using (var stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                if (resp.StatusCode == HttpStatusCode.Created)
                {
                    var jsonRespFile = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                    JObject respFile = JObject.Parse(jsonRespFile);
                    return parseMetadataJObject(respFile);
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (req != null) req.Abort();
            }
            return null;
        }

        /// <summary>
        /// Returns the sign-out URL for the current account kind, then clears the access and
        /// refresh tokens and the cached user and switches back to consumer mode. The URL is chosen
        /// before IsOneDriveBusiness is reset, because after the reset the consumer URL would
        /// always be picked.
        /// </summary>
        public override string GetLogOutEndpoint()
        {
            string logOutEndpoint = "";
            if (IsOneDriveBusiness) // https://msdn.microsoft.com/library/azure/dn645542.aspx
            {
                logOutEndpoint = "https://login.microsoftonline.com/logout.srf?wa=wsignoutcleanup1.0";
            }
            else //https://msdn.microsoft.com/en-us/library/hh243647.aspx
            {
                logOutEndpoint = "https://login.live.com/oauth20_logout.srf?wa=wsignin1.0&client_id=" + config.appKey;
            }


            if (IsOneDriveBusiness)
            {
                // some endpoint elements must be modified once signed in via OneDrive Business (this restores endpoints to set OD consumer values)
                config.authorizeUri = "https://login.live.com/oauth20_authorize.srf";
            }

            // safety reset
            token.access_token = null;
            token.refresh_token = null;
            userData = null;

            // After this, name and PickerName report the consumer form until the flag is set
            // again.
            IsOneDriveBusiness = false;
            return logOutEndpoint;
        }

        private string GetIdPlaceholderForRemoteFiles(string remoteFileId)
        {
            if(!remoteFileId.StartsWith("remote://", StringComparison.OrdinalIgnoreCase))
            {
                return remoteFileId;
            }

            var folderIdStartIndex = remoteFileId.LastIndexOf("://");
            var driveStartIndex = remoteFileId.IndexOf("://");
            var folderId = remoteFileId.Substring(folderIdStartIndex + 3);
            var driveId = remoteFileId.Substring(driveStartIndex + 3, folderIdStartIndex - driveStartIndex - 3);
            return "drives/" + driveId + "/items/" + folderId;
        }


        /// <summary>
        /// Completes sign-in in three synchronous requests. The authorization code is exchanged for
        /// tokens, the first access token is used for one Graph call for the root SharePoint site
        /// URL, and the refresh token is then exchanged for the access token that gets stored. A
        /// failure throws from GetResponse or from reading a missing token field, leaving
        /// token.access_token as it was.
        /// </summary>
        public void RedeemCodeForAccessToken(string accessCode, string redirectUri)
        {
            //from https://msdn.microsoft.com/en-us/library/hh243647.aspx#bk_webflowresp
            HttpWebRequest tokenRequest = (HttpWebRequest)WebRequest.Create(config.tokenUri);
            tokenRequest.Method = "POST";

            // Form body for the authorization-code grant; resource names Graph as the audience of
            // the issued token.
            string data = "client_id=" + config.appKey +
                              "&redirect_uri=" + redirectUri +
                              "&client_secret=" + config.appSecret +
                              "&code=" + accessCode +
                              "&grant_type=authorization_code" +
                              "&resource=https://graph.microsoft.com";

            byte[] byteArray = Encoding.UTF8.GetBytes(data);

            tokenRequest.ContentType = "application/x-www-form-urlencoded";

            using (Stream newStream = tokenRequest.GetRequestStream())
            {
                newStream.Write(byteArray, 0, byteArray.Length);
            }

            // FIRST TOKEN REQUEST FROM ACCESS CODE
            HttpWebResponse tokenResponse = (HttpWebResponse)tokenRequest.GetResponse();

            var responseJSON = new StreamReader(tokenResponse.GetResponseStream()).ReadToEnd();
            JObject responseValues = JObject.Parse(responseJSON);


            // Both tokens stay in locals only; the refresh token feeds the second exchange below.
            string refresh_token = responseValues["refresh_token"].ToString();
            string access_token = responseValues["access_token"].ToString();


            tokenRequest.Abort();

            //info request to verify which FQDN the user's ODB resides on
            HttpWebRequest infoRequest = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(graphApiEndpoint), "../sites/root/sharepointIds/siteUrl"));
            infoRequest.Headers["Authorization"] = "Bearer " + access_token;
            infoRequest.Method = "GET";

            HttpWebResponse infoResponse = (HttpWebResponse)infoRequest.GetResponse();

            var infoResponseJSON = new StreamReader(infoResponse.GetResponseStream()).ReadToEnd();
            responseValues = JObject.Parse(infoResponseJSON);
            infoRequest.Abort();


            // REDEEM REFRESH TOKEN FOR ACCESS TOKEN
            tokenRequest = (HttpWebRequest)WebRequest.Create(config.tokenUri);
            tokenRequest.Method = "POST";


            // Same client credentials as before, now with the refresh-token grant.
            data = "client_id=" + config.appKey +
                              "&redirect_uri=" + redirectUri +
                              "&client_secret=" + config.appSecret +
                              "&refresh_token=" + refresh_token +
                              "&grant_type=refresh_token" +
                              "&resource=https://graph.microsoft.com";

            byteArray = Encoding.UTF8.GetBytes(data);

            tokenRequest.ContentType = "application/x-www-form-urlencoded";

            using (Stream newStream = tokenRequest.GetRequestStream())
            {
                newStream.Write(byteArray, 0, byteArray.Length);
            }

            tokenResponse = (HttpWebResponse)tokenRequest.GetResponse();

            responseJSON = new StreamReader(tokenResponse.GetResponseStream()).ReadToEnd();
            responseValues = JObject.Parse(responseJSON);

            // Only the access token from this second exchange is written to the shared token that
            // the other methods send.
            token.access_token = responseValues["access_token"].ToString();


            tokenRequest.Abort();

            
        }

        /// <summary>
        /// Makes the same URL choice and clears the tokens and user as GetLogOutEndpoint does, but
        /// leaves IsOneDriveBusiness and config.authorizeUri as they are, so the account kind
        /// survives the sign-out.
        /// </summary>
        public string GetLogOutEndpointWithoutBusinessReset()
        {
            string logOutEndpoint = "";
            if (IsOneDriveBusiness) // https://msdn.microsoft.com/library/azure/dn645542.aspx
            {
                logOutEndpoint = "https://login.microsoftonline.com/logout.srf?wa=wsignoutcleanup1.0";
            }
            else //https://msdn.microsoft.com/en-us/library/hh243647.aspx
            {
                logOutEndpoint = "https://login.live.com/oauth20_logout.srf?wa=wsignin1.0&client_id=" + config.appKey;
            }

            // safety reset
            token.access_token = null;
            token.refresh_token = null;
            userData = null;

            return logOutEndpoint;
        }

        #region Unimplemented
        /// <summary>
        /// Callers get a compiler warning carrying this advice.
        /// </summary>
        [Obsolete("It is best advised to retrieve files in a folder based manner, using ListFilesInFolder() in conjunction with GetRootFolderId()")]
        public override List<CloudItem> ListAllFiles(IEnumerable<string> fileExtensions)
        {
            throw new NotImplementedException();
        }

        public override bool GrantCollaboratorAccess(string fileId, List<CloudFileCollaborator> list)
        {
            throw new NotImplementedException();
        }

        public override bool HasPermissionToEditFile(string fileId)
        {
            throw new NotImplementedException();
        }

        public override List<CloudFileCollaborator> GetFileCollaborators(string fileId)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
