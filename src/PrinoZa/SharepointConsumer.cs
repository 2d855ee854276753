/*
 * Talks to SharePoint through its REST API for the generic cloud-storage interface: listing
 * libraries and folders, reading, writing and deleting files, creating folders, and opening or
 * creating task lists as project plans. Every endpoint is built on the site URI held in
 * config.authorizeUri. SetAuthorizeUri probes the server through SetVersion, which decides between
 * two ways of signing in: network credentials for on-premise servers, or cookies or a bearer token
 * otherwise. AuthenticateRequest applies whichever is set, so the site URI and the credentials
 * must be set before any other call. Every write first fetches a form digest through
 * GetRequestDigestToken. Task lists are read into a SharePointTaskList, and new ones are written
 * back as OData $batch multipart requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using System.Linq;
using Velvario.MPPPCL.Mpp;

namespace PrinoZa
{
    /// <summary>
    /// The class keeps one session's shared state: the sign-in data, the detected server version,
    /// the site URI in config, a cached user and the currently open task list. Its methods read and
    /// change this state, so calls for a second site go through GetCloudItemFromParam or
    /// SetAuthorizeUri, which switch the site URI and reprobe the server.
    /// </summary>
    public class SharepointConsumer : CloudStorageConsumer
    {
        /// <summary>
        /// Only Online changes how requests are signed (IsSharepointServer becomes false). NA means
        /// neither probe recognised the server, and it is still treated as an on-premise server.
        /// </summary>
        public enum Versions
        {
            NA = 0,
            Server2013 = 1,
            Server2016 = 2,
            Server2019 = 3,
            Online = 4
        }

        /// <summary>
        /// This is sent as a cookie when the site is not treated as a server. When set, it takes
        /// priority over the bearer token in AuthenticateRequest.
        /// </summary>
        public Cookie FedAuth;
        /// <summary>
        /// This is only added next to FedAuth, never on its own.
        /// </summary>
        public Cookie rtFa;
        /// <summary>
        /// It is attached to requests only while IsSharepointServer is true.
        /// </summary>
        public ICredentials Credentials;
        /// <summary>
        /// SetVersion sets this to true for every outcome except Online, NA included.
        /// </summary>
        public bool IsSharepointServer;
        /// <summary>
        /// OpenTaskList and SaveCreateTaskList set this. A failed open and GetLogOutEndpoint reset
        /// it to null.
        /// </summary>
        public SharePointTaskList TaskList;
        public string TaskListUrl;
        public bool IsTaskList;
        public Versions Version;
        /// <summary>
        /// This caches the result of GetUser for the rest of the session. Only GetLogOutEndpoint
        /// clears it.
        /// </summary>
        private UserData userData;
        /// <summary>
        /// TokenIsOk fills this on success. CreateTaskListSyncedMppFile uses it as the prefix of
        /// the uploaded plan's file name.
        /// </summary>
        public string SiteTitle = "";

        public SharepointConsumer()
        {
            name = "SharePoint";
        }

        /// <summary>
        /// Makes two unauthenticated probes against the host root. The first reads the version
        /// header from any response, error responses included. The second checks whether
        /// landing.aspx answers with 200 or 302, and if so overrides the result with Online. Any
        /// failure outside the inner catches, such as a malformed URL, leaves Version at NA and
        /// IsSharepointServer unchanged.
        /// </summary>
        public void SetVersion(string url)
        {
            HttpWebRequest request = null;
            // The version is reset first so that a failed probe reports NA instead of the previous
            // site's version.
            Version = Versions.NA;
            try
            {
                Uri tempUri = new Uri(url);
                var subSiteUrl = tempUri.AbsoluteUri.Substring(0, tempUri.AbsoluteUri.LastIndexOf(tempUri.AbsolutePath));
                HttpWebResponse resp = null;
                try
                {
                    request = WebRequest.Create(subSiteUrl) as HttpWebRequest;
                    request.Method = "GET";
                    request.Accept = "*/*";
                    resp = request.GetResponse() as HttpWebResponse;
                }
                catch (WebException e)
                {//we can still get the response from excception even if it's..
                    //a 302 or 401, meaning that it's definitely sharepoint server if we can get a response and the token has to be in the header
                    resp = e.Response as HttpWebResponse;
                }
                // A null response means the request failed without any HTTP answer, for example on
                // a DNS or connection error. Version then stays NA unless the second probe
                // succeeds.
                if (resp != null)
                {
                    // The checks go by prefix, so their order matters. "16.0.0…" also starts with
                    // "16", so the 2016 test must come before the wider "16"/"17" test. A header
                    // starting with "15" maps to 2013, and any other value leaves NA.
                    string headers = resp.Headers["MicrosoftSharePointTeamServices"] ?? "";//this can sometimes be null even with no exceptions, found out..
                    if (headers.StartsWith("15"))
                    { //SP 2013
                        Version = Versions.Server2013;
                    }
                    else if (headers.StartsWith("16.0.0"))
                    { //SP 2016
                        Version = Versions.Server2016;
                    }
                    else if (headers.StartsWith("16") || headers.StartsWith("17")) //approx. June-August 2019
                    { //SP 2019
                        Version = Versions.Server2019;
                    }
                }
                // The first request is aborted before the variable is reused, so its connection is
                // released.
                if (request != null)
                    request.Abort();
                //we also hit the landing.aspx endpoint, a 302 or 200 there means that it's an Online version
                try
                {
                    // This probe only upgrades the result. A thrown WebException (for example a
                    // 401 or 404) is swallowed by the empty catch and keeps whatever the header
                    // check found.
                    request = WebRequest.Create(subSiteUrl + "/_layouts/15/landing.aspx") as HttpWebRequest;
                    request.Method = "GET";
                    request.Accept = "*/*";
                    var s = request.GetResponse() as HttpWebResponse;
                    if (s.StatusCode == HttpStatusCode.Found || s.StatusCode == HttpStatusCode.OK)
                    {
                        Version = Versions.Online;
                    }
                }
                catch { }
                if (request != null)
                    request.Abort();
                // Server mode means network credentials. Online mode means cookies or a bearer
                // token, as chosen in AuthenticateRequest.
                IsSharepointServer = (Version != Versions.Online);
            }
            catch { }
        }

        #region Credentials
        /// <summary>
        /// These credentials are only used when IsSharepointServer is true, so they have no effect
        /// on a site detected as Online.
        /// </summary>
        public void SetCredentials(string user, string password, string domain = "")
        {
            Credentials = new NetworkCredential(user, password, domain);
        }

        public void SetCredentials(ICredentials credentials)
        {
            Credentials = credentials;
        }

        /// <summary>
        /// Uses the credentials of the account the process runs under, instead of an explicit user
        /// and password.
        /// </summary>
        public void SetCredentials()
        {
            Credentials = CredentialCache.DefaultCredentials;
        }

        /// <summary>
        /// These cookies are used only in Online mode. rtFa may be null, and then FedAuth is sent
        /// alone.
        /// </summary>
        public void SetCredentials(Cookie fed, Cookie rt)
        {
            FedAuth = fed;
            rtFa = rt;
        }

        /// <summary>
        /// Accepts either a full "SPOIDCRL=value" pair or the bare value: "SPOIDCRL=abc" becomes
        /// "abc". The domain is set to the host so AuthenticateRequest can build the cookie's URI.
        /// rtFa is left as it was.
        /// </summary>
        public void SetCredentials(string cookie, Uri uri)
        {
            var cookieNoHeader = cookie.Replace("SPOIDCRL=", "");
            FedAuth = new Cookie("SPOIDCRL", cookieNoHeader);
            FedAuth.Domain = uri.Host;
        }

        /// <summary>
        /// Stores the token in the token object this class uses but does not declare.
        /// AuthenticateRequest sends it as a Bearer header only when no FedAuth cookie is set and
        /// the site is not a server.
        /// </summary>
        public void SetCredentials(string accessToken)
        {
            token.access_token = accessToken;
        }
        #endregion

        /// <summary>
        /// Stores the site URI, then probes it. It returns true when either probe identified the
        /// server; a server that sends no version header and fails the landing probe returns false.
        /// </summary>
        public bool SetAuthorizeUri(string uri)
        {
            config.authorizeUri = uri.ToString();
            SetVersion(uri);
            return Version != Versions.NA;
        }

        /// <summary>
        /// Redeems an OAuth authorization code. It posts a form to config.tokenUri with the app key
        /// and secret and the site's scheme and host as the resource. It then stores the returned
        /// access_token and reprobes the site so IsSharepointServer selects bearer signing. A reply
        /// without access_token leaves sToken null, and the ToString call throws.
        /// </summary>
        public void RedeemCodeForAccessToken(string accessCode, string redirectUri, string sharepointSite)
        {
            string accessToken;
            var tokenEndpoint = config.tokenUri;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(tokenEndpoint);

            request.Method = "POST";
            string requestBody = string.Format(
                "client_id={0}&redirect_uri={1}&client_secret={2}&code={3}&grant_type=authorization_code&resource={4}",
                Uri.EscapeDataString(config.appKey),
                redirectUri,
                Uri.EscapeDataString(config.appSecret),
                accessCode,
                GetSharePointHost(sharepointSite)
            );
            byte[] outputbuffer = Encoding.UTF8.GetBytes(requestBody);
            request.ContentType = "application/x-www-form-urlencoded";

            using (var stream = request.GetRequestStream())
            {
                stream.Write(outputbuffer, 0, outputbuffer.Length);
            }
            var respStream = request.GetResponse().GetResponseStream();
            StreamReader sRdr = new StreamReader(respStream);
            var result = sRdr.ReadToEnd();

            var jResult = JObject.Parse(result);
            var sToken = jResult["access_token"];
            accessToken = sToken.ToString();
            request.Abort();
            SetCredentials(accessToken);
            // This has to come after SetCredentials because SetAuthorizeUri reruns SetVersion.
            // Only Online mode makes AuthenticateRequest send the new token.
            SetAuthorizeUri(sharepointSite);
        }

        /// <summary>
        /// Handles two shapes of id. The empty root id lists the site's visible document libraries
        /// (BaseType 1, not hidden) by title, and each becomes a folder whose Id is the list URI
        /// plus "/RootFolder/Files". Any other id is a REST collection URL, and its entries are
        /// turned into file and folder items. Files are filtered by extension. Folder ids end in
        /// "/files", so opening them later fetches their subfolders too.
        /// </summary>
        public override List<CloudItem> ListFilesInFolder(string folderId, IEnumerable<string> fileExtensions)
        {

            string jsonEndpoint;
            if (folderId == getRootFolderId())
                jsonEndpoint = config.authorizeUri + "/_api/web/lists/?$select=Title,LastItemModifiedDate&$orderby=Title asc&$filter=BaseType eq 1 and Hidden eq false";
            else
                jsonEndpoint = folderId + "/?$orderby=Name asc";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(jsonEndpoint);
            AuthenticateRequest(ref request);
            request.Method = "GET";
            request.Accept = "application/json;odata=verbose";
            StreamReader sRdr = new StreamReader(request.GetResponse().GetResponseStream());
            var retString = sRdr.ReadToEnd();
            JObject d = JObject.Parse(retString);
            JArray files = null;
            List<CloudItem> cloudFiles = new List<CloudItem>();

            // Verbose OData responses wrap collections as d.results. A reply without that array
            // leaves files null.
            files = d["d"]["results"] as JArray;

            if (folderId.EndsWith("/files", StringComparison.OrdinalIgnoreCase))
            {
                // This swaps the trailing "/files" (6 characters) for "/folders". The folders are
                // fetched in descending name order and each one goes in with AddFirst, which
                // reverses them. Example: [c, b, a] ends up as a, b, c ahead of the files, so
                // folders are listed first in ascending order.
                jsonEndpoint = folderId.Substring(0, folderId.Length - 6) + "/folders/?$orderby=Name desc";
                request = (HttpWebRequest)WebRequest.Create(jsonEndpoint);
                AuthenticateRequest(ref request);
                request.Method = "GET";
                request.Accept = "application/json;odata=verbose";
                sRdr = new StreamReader(request.GetResponse().GetResponseStream());
                retString = sRdr.ReadToEnd();
                d = JObject.Parse(retString);
                if (d["d"]["results"] != null)
                    if (files == null)
                    {
                        files = d["d"]["results"] as JArray;
                    }
                    else
                    {
                        foreach (var file in d["d"]["results"])//LINQ transforms props into object[], then from object[] into object and causes error upon deserialization
                            files.AddFirst(file);
                    }
            }
            foreach (JObject file in files)
            {
                // For the root, every result is a list, and each one becomes a folder. Name falls
                // back to Title because list entries carry Title, not Name.
                if (folderId == getRootFolderId())
                {
                    string dateModified = (file["LastItemModifiedDate"] != null) ? (file["LastItemModifiedDate"]).ToString() : "";
                    cloudFiles.Add(new CloudItem()
                    {
                        cloudConsumer = name,
                        isFolder = true,
                        lastEdited = dateModified,
                        lastEditedDate = CloudUtils.GetLastEditedDate(dateModified),
                        Name = ((file["Name"]) != null) ? (file["Name"]).ToString() : ((file["Title"]) != null) ? (file["Title"]).ToString() : "",
                        Id = file["__metadata"]["uri"] + "/RootFolder/Files"
                    });
                    continue;
                }
                // A file is kept only if its name ends with one of the extensions, compared
                // case-insensitively. The break stops a file from being added twice when several
                // extensions match. An empty extension list keeps no files, only folders.
                if (file["__metadata"]["type"].ToString().EndsWith(".File", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (string ext in fileExtensions)
                    {
                        if (file["Name"] != null && ((file["Name"]).ToString().ToLower().EndsWith(ext.ToLower())))
                        {
                            List<string> baseUrlParts = config.authorizeUri.TrimEnd('/').Split('/').ToList<string>();
                            List<string> fileUrlParts = file["ServerRelativeUrl"].ToString().Split('/').ToList<string>();
                            baseUrlParts.AddRange(fileUrlParts.Skip(new Uri(config.authorizeUri).AbsolutePath.TrimEnd('/').Split('/').Length)); //the site's path is in both
                            string Id = String.Join("/", baseUrlParts);

                            string dateModified = (file["TimeLastModified"] != null) ? (file["TimeLastModified"]).ToString() : "";
                            // The ETag becomes fileVersion, and the absolute URL serves as Id,
                            // UniqueId and FullPath. An entry without an ETag makes the ToString
                            // call throw.
                            cloudFiles.Add(new CloudItem()
                            {
                                Name = ((file["Name"]) != null) ? (file["Name"]).ToString() : "",
                                Id = Id,
                                UniqueId = Id,
                                cloudConsumer = name,
                                fileVersion = (file["ETag"]).ToString(),
                                lastEdited = dateModified,
                                lastEditedDate = CloudUtils.GetLastEditedDate(dateModified),
                                lastEditor = file["LastModifiedBy"] != null && file["LastModifiedBy"]["Name"] != null ? file["LastModifiedBy"]["Name"].ToString() : "",
                                FullPath = Id
                            });
                            break;
                        }
                    }

                }
                else if (file["__metadata"]["type"].ToString().EndsWith(".Folder"))
                {
                    // Subfolders get the id "<folder uri>/files", which sends a later call into
                    // the branch above that also pulls in nested folders. Entries whose type ends
                    // in neither ".File" nor ".Folder" are dropped.
                    string dateModified = (file["TimeLastModified"] != null) ? (file["TimeLastModified"]).ToString() : "";
                    cloudFiles.Add(new CloudItem()
                    {
                        cloudConsumer = name,
                        isFolder = true,
                        Name = ((file["Name"]) != null) ? (file["Name"]).ToString() : "",
                        Id = file["__metadata"]["uri"] + "/files",
                        lastEdited = dateModified,
                        lastEditedDate = CloudUtils.GetLastEditedDate(dateModified)
                    });
                }

            }

            return cloudFiles;
        }

        /// <summary>
        /// First checks that sign-in data exists for the current mode: a cookie or a token in
        /// Online mode, network credentials on a server. It then calls the site's title endpoint as
        /// a live check, caching SiteTitle on success. Any failure clears all sign-in data, so
        /// later calls fail fast until new credentials are set.
        /// </summary>
        public override bool TokenIsOk()
        {
            if (!IsSharepointServer) {
                if (FedAuth == null && token.access_token == null)
                    return false;
            } else if (Credentials == null) {
                return false;
            }

            HttpWebRequest request = null;
            try
            {
                var jsonEndpoint = config.authorizeUri + "/_api/web/title";
                request = (HttpWebRequest)WebRequest.Create(jsonEndpoint);
                AuthenticateRequest(ref request);
                request.Method = "GET";
                request.Accept = "application/json;odata=verbose";
                StreamReader sRdr = new StreamReader(request.GetResponse().GetResponseStream());
                var retString = sRdr.ReadToEnd();
                JObject d = JObject.Parse(retString);
                SiteTitle = d["d"]["Title"] != null ? d["d"]["Title"].ToString() : "";

            }
            catch (System.Net.WebException)
            {
                ClearCredentials(); // let's clear whatever credentials we have
                return false;
            }
            catch (System.Exception)
            {
                // Any other exception, including a reply with no "d" object, is handled the same
                // way as a web error.
                ClearCredentials();
                return false;
            }
            finally
            {
                // The request is aborted on every path, success included, so its connection is
                // released.
                if (request != null)
                    request.Abort();
            }

            return true;
        }

        /// <summary>
        /// Wipes every kind of sign-in data. The site URI, the detected version and the cached user
        /// stay as they are.
        /// </summary>
        private void ClearCredentials()
        {
            token.access_token = null;
            FedAuth = null;
            rtFa = null;
            Credentials = null;
        }

        /// <summary>
        /// The empty string marks the site root. ListFilesInFolder compares against it to decide to
        /// list libraries, and the create methods substitute it for a null folder id.
        /// </summary>
        public override string getRootFolderId()
        {
            return "";
        }

        /// <summary>
        /// Overwrites an existing file by one of two routes. Without a bearer token, the file URL
        /// gets a direct PUT signed by cookies or network credentials. With a token, the REST file
        /// endpoint gets a POST tunnelled as PUT, which needs a form digest. It returns fresh
        /// metadata, so the caller receives the new ETag.
        /// </summary>
        public override CloudItem SaveOverwriteDocument(Stream content, string fileId, string contentType = null)
        {
            // A stream that cannot seek is sent from its current position.
            if (content.CanSeek)
                content.Position = 0;
            HttpWebRequest request;
            if (token.access_token == null)
            {
                request = WebRequest.Create(fileId) as HttpWebRequest;
                request.Method = "PUT";
            }
            else
            {
                var endpointUri = config.authorizeUri + "/_api/web/getFileByServerRelativeUrl('" + fileId.Replace(GetServerRoot(), "").Replace("'", "''") + "')/$value";
                request = (HttpWebRequest)WebRequest.Create(endpointUri);
                request.Method = "POST";
                // The digest comes from a separate POST, made before this request's body is
                // opened.
                request.Headers["X-RequestDigest"] = GetRequestDigestToken();
                request.Headers["X-HTTP-Method"] = "PUT";
            }
            request.Headers["Overwrite"] = "T";
            request.Accept = "*/*";
            request.ContentType = "multipart/form-data; charset=utf-8";
            AuthenticateRequest(ref request);
            request.Headers["Accept-Language"] = "en-us";
            using (var stream = request.GetRequestStream())
                content.CopyTo(stream);
            var response = request.GetResponse() as HttpWebResponse;
            request.Abort();
            return GetFileMetadata(fileId);
        }

        /// <summary>
        /// Uploads a new file with overwrite enabled. First it reduces a list or folder id back to
        /// its base REST URI. It then probes "&lt;id&gt;/RootFolder" to tell a list from a folder:
        /// a list answers, a folder fails. A 404 on upload surfaces as a WebException, a 400 is
        /// ignored, and any other error is rethrown. Afterwards it rebuilds the new file's URL and
        /// fetches its metadata.
        /// </summary>
        public override CloudItem SaveCreateDocument(Stream content, string fileName, string contentType = null, string folderId = null)
        {
            if (content.CanSeek)
                content.Position = 0;

            var isFolderSPO = false;
            if (folderId == null)
            {
                folderId = getRootFolderId();
            }
            else
            {
                // Regex.Replace removes every case-insensitive occurrence of the pattern, not only
                // the trailing one. List ids from ListFilesInFolder end in "/RootFolder/Files",
                // and folder ids end in "/files".
                if (folderId.EndsWith("/RootFolder/Files", StringComparison.OrdinalIgnoreCase))
                {
                    var regRemoveRootFilesBig = new Regex("/RootFolder/Files", RegexOptions.IgnoreCase);
                    folderId = regRemoveRootFilesBig.Replace(folderId, "");
                }
                else if (folderId.EndsWith("/Files", StringComparison.OrdinalIgnoreCase))
                {
                    var regRemoveRootFilesBig = new Regex("/Files", RegexOptions.IgnoreCase);
                    folderId = regRemoveRootFilesBig.Replace(folderId, "");
                }
                HttpWebRequest request = null;
                try
                {
                    request = WebRequest.Create(folderId + "/RootFolder") as HttpWebRequest;
                    AuthenticateRequest(ref request);
                    request.Method = "GET";
                    request.Accept = "application/json;odata=verbose";
                    request.GetResponse(); //should return 404
                }
                catch
                {
                    // Any failure of the probe, not only a 404, marks the id as a folder.
                    isFolderSPO = true;
                }
                finally
                {
                    if (request != null)
                        request.Abort();
                }
            }

            try
            {
                // A list takes the upload at "/RootFolder/Files" and a folder at "/Files".
                // Apostrophes in the name are doubled: "a'b.mpp" becomes "a''b.mpp".
                var endpointUri = folderId + (isFolderSPO ? "/Files" : "/RootFolder/Files") + "/Add(url='" + fileName.Replace("'", "''") + "', overwrite=true)";
                HttpWebRequest request = (WebRequest.Create(endpointUri) as HttpWebRequest);
                request.Headers["Overwrite"] = "T";
                request.Headers["X-RequestDigest"] = GetRequestDigestToken();
                request.Accept = "*/*";
                request.Method = "PUT";

                AuthenticateRequest(ref request);
                using (var requestStream = request.GetRequestStream())
                    content.CopyTo(requestStream);

                try
                {
                    request.GetResponse();
                }
                catch (WebException e)
                {
                    var response = e.Response as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                    {
                        // The FormatException here only carries the 404 to the outer catch, which
                        // turns it into a WebException with UnknownError.
                        throw new FormatException("");
                    }
                    else if (response == null || response.StatusCode != HttpStatusCode.BadRequest)
                    {//for some malformed request? will still have to test this further
                     //response == null is for PCL Rest, which can't get the "WebResponse"
                        throw;
                    }
                }
                finally
                {
                    request.Abort();
                }


                // Reads the target's Name, Title and EntityTypeName, which are used below to
                // rebuild the uploaded file's URL.
                request = WebRequest.Create(folderId + "/?$select=Name,Title,EntityTypeName") as HttpWebRequest;
                AuthenticateRequest(ref request);
                request.Method = "GET";
                request.Accept = "application/json;odata=verbose";
                StreamReader sRdr = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream());
                var retString = sRdr.ReadToEnd();
                JObject d = JObject.Parse(retString);
                request.Abort();
                if (isFolderSPO)
                {
                    // For ids like
                    // "…GetFolderByServerRelativePath(decodedurl='/sites/a/SiteAssets')", the path
                    // is the text between the first two apostrophes, so the lookup uses
                    // "/sites/a/SiteAssets/<name>".
                    if (folderId.Contains("GetFolderByServerRelativeUrl") || folderId.Contains("GetFolderByServerRelativePath"))
                        return GetFileMetadata(folderId.Split('\'')[1] + "/" + fileName);
                }

                var folderTitle = d["d"]["Title"] != null ? d["d"]["Title"].ToString() : d["d"]["Name"].ToString();
                var fileId = config.authorizeUri + "/" + folderTitle + "/" + fileName;
                try
                {
                    return GetFileMetadata(fileId);
                }
                catch (Exception) //v2016 newly enforces read/write of "pages", so if you try to access the "Name", you'll get "Access Denied", but the Title is broad-accessible
                {             //so I try catch and retry to get the file via the returned entity name as a fall-back
                    // The retry only makes sense with a distinct EntityTypeName. Otherwise null is
                    // returned instead of metadata.
                    if (d["d"]["EntityTypeName"] == null || d["d"]["EntityTypeName"].ToString() == folderTitle)
                        return null;
                    // XmlConvert.DecodeName undoes the _xHHHH_ escaping of names. For example,
                    // "Shared_x0020_Documents" becomes "Shared Documents".
                    fileId = config.authorizeUri + "/" + System.Xml.XmlConvert.DecodeName(d["d"]["EntityTypeName"].ToString()) + "/" + fileName;
                    return GetFileMetadata(fileId);
                }
            }
            catch (FormatException)
            {
                // The message is empty and the status is UnknownError. A UriFormatException from a
                // malformed id is also a FormatException and ends up here.
                throw new WebException("", WebExceptionStatus.UnknownError);
            }
        }

        /// <summary>
        /// Returns the signed-in user's display name and email from the user profile service. After
        /// the first success it answers from the cache without a request. A profile missing either
        /// property makes the ToString call throw before anything is cached.
        /// </summary>
        public override UserData GetUser()
        {
            if (userData != null)
            {
                return userData;
            }

            var endpointUri = config.authorizeUri + "/_api/SP.UserProfiles.PeopleManager/GetMyProperties?$select=DisplayName,Email";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
            AuthenticateRequest(ref request);
            request.Method = "GET";
            request.Accept = "application/json;odata=verbose";
            StreamReader sRdr = new StreamReader(request.GetResponse().GetResponseStream());
            var retString = sRdr.ReadToEnd();
            JObject d = JObject.Parse(retString);
            userData = new UserData
            {
                Name = (d["d"]["DisplayName"]).ToString(),
                email = (d["d"]["Email"]).ToString()
            };

            return userData;
        }

        public override CloudItem GetFileMetadata(string fileId)
        {
            try
            {
                var serverRoot = GetServerRoot();
                var endpointUri = config.authorizeUri + "/_api/web/getFileByServerRelativeUrl('" + fileId.Replace(serverRoot, "").Replace("'", "''") + "')";

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
                AuthenticateRequest(ref request);
                request.Method = "GET";
                request.Accept = "application/json;odata=verbose";
                var respString = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
                JObject d = JObject.Parse(respString)["d"] as JObject;
                // A path that does not start with the site URI gets the server root prefixed, so
                // Id, UniqueId and FullPath are always full URLs.
                if (!fileId.StartsWith(config.authorizeUri, StringComparison.OrdinalIgnoreCase))
                    fileId = serverRoot + fileId;
                string dateModified = (d["TimeLastModified"])?.ToString();
                return new CloudItem()
                {
                    Name = (d["Name"]).ToString(),
                    Id = fileId,
                    UniqueId = fileId,
                    cloudConsumer = name,
                    fileVersion = (d["ETag"]).ToString(),
                    lastEdited = dateModified,
                    lastEditedDate = CloudUtils.GetLastEditedDate(dateModified),
                    FullPath = fileId
                };
            }
            catch (WebException e)
            {
                var errResp = e.Response as HttpWebResponse;
                if (errResp != null && errResp.StatusCode == HttpStatusCode.InternalServerError)//file/folder name contains a restricted URL character
                {
                    // The fallback item takes its name from the last segment: "…/D/p.mpp" gives
                    // "p.mpp". It has no version or dates. Any other web error is rethrown.
                    var substringIndex = fileId.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);
                    var fileName = substringIndex > -1 ? fileId.Remove(0, substringIndex + 1) : fileId;
                    //sending a dummy cloudItem since modifying a temp file that's null on the server doesn't really matter
                    return new CloudItem() { Name = fileName, Id = fileId, UniqueId = fileId, cloudConsumer = name, FullPath = fileId };
                }
                throw e;
            }

        }

        /// <summary>
        /// Downloads a file by the same two routes as SaveOverwriteDocument: the raw file URL when
        /// no bearer token is set, or the REST "$value" endpoint with the server-relative path when
        /// one is.
        /// </summary>
        public override Stream GetDocument(String fileId)
        {
            HttpWebRequest request;
            if (token.access_token == null)
            {
                request = (HttpWebRequest)WebRequest.Create(fileId);
            }
            else
            {
                var endpointUri = config.authorizeUri + "/_api/web/getFileByServerRelativeUrl('" + fileId.Replace(GetServerRoot(), "").Replace("'", "''") + "')/$value";
                request = (HttpWebRequest)WebRequest.Create(endpointUri);
            }
            request.Method = "GET";
            AuthenticateRequest(ref request);
            return request.GetResponseStream();
        }

        /// <summary>
        /// Deletes through a POST tunnelled as DELETE. IF-MATCH "*" deletes whatever the current
        /// ETag is. The empty request body is written through an empty using block. It returns true
        /// only for 200 or 204. Every exception is swallowed and reported as false.
        /// </summary>
        public override bool DeleteFile(CloudItem item)
        {
            HttpWebRequest request = null;
            try
            {
                var serverRoot = GetServerRoot();
                var filepath = config.authorizeUri + "/_api/web/getFileByServerRelativeUrl('" + item.Id.Replace(serverRoot, "").Replace("'", "''") + "')";
                request = (HttpWebRequest)WebRequest.Create(filepath);
                AuthenticateRequest(ref request);
                request.Method = "POST";
                request.Headers["X-HTTP-Method"] = "DELETE";
                request.Headers["IF-MATCH"] = "*";
                request.Headers["X-RequestDigest"] = GetRequestDigestToken();

                // Opening and closing the request stream sends the POST with an empty body.
                using (var stream = request.GetRequestStream()) { }

                var response = (HttpWebResponse)request.GetResponse();
                var data = new StreamReader(response.GetResponseStream()).ReadToEnd();

                if (request != null)
                    request.Abort();

                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent) //could either be OK or NoContent, varies with sharepoint environment
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                if (request != null)
                    request.Abort();
            }

            return false;
        }

        /// <summary>
        /// Creates a subfolder. A list id is resolved to the list's RootFolder, and a folder id is
        /// used as it is; the "/RootFolder" probe succeeds only for lists. The parent's
        /// ServerRelativeUrl then gives the new folder's path, which is posted as an SP.Folder. It
        /// returns a folder item whose Id is the new folder's deferred Files URI. A non-201 success
        /// gives null. FormatException becomes WebException.
        /// </summary>
        public override CloudItem CreateFolder(string folderName, string folderId = null)
        {
            HttpWebRequest request = null;
            if (folderId == null)
            {
                folderId = getRootFolderId();
            }
            else
            {
                if (folderId.EndsWith("/RootFolder/Files", StringComparison.OrdinalIgnoreCase))
                {
                    var regRemoveRootFilesBig = new Regex("/RootFolder/Files", RegexOptions.IgnoreCase);
                    folderId = regRemoveRootFilesBig.Replace(folderId, "");
                }
                else if (folderId.EndsWith("/Files", StringComparison.OrdinalIgnoreCase))
                {
                    var regRemoveRootFilesBig = new Regex("/Files", RegexOptions.IgnoreCase);
                    folderId = regRemoveRootFilesBig.Replace(folderId, "");
                }
                try
                {
                    request = WebRequest.Create(folderId + "/RootFolder") as HttpWebRequest;
                    AuthenticateRequest(ref request);
                    request.Method = "GET";
                    request.Accept = "application/json;odata=verbose";
                    request.GetResponse(); //should return 404
                    // The probe succeeded, so the id is a list, and its root folder is what holds
                    // the ServerRelativeUrl.
                    folderId += "/RootFolder";
                }
                catch
                {
                }
                finally
                {
                    if (request != null)
                        request.Abort();
                }
            }

            try
            {
                var serverRelativeUrl = "";
                request = WebRequest.Create(folderId) as HttpWebRequest;
                request.Method = "GET";
                request.Accept = "application/json;odata=verbose";
                AuthenticateRequest(ref request);
                var response = request.GetResponse() as HttpWebResponse;
                JObject d = JObject.Parse(new StreamReader(response.GetResponseStream()).ReadToEnd());

                if (request != null)
                    request.Abort();

                // SharePoint v2016 security: ServerRelativeUrl is no longer only accessible for READ ACCESS to non-site private "pages". It requires read access which may be restricted..
                // get ServerRelativeUrl of folderId directly not from the d["d"]
                serverRelativeUrl = d["d"]?["ServerRelativeUrl"]?.ToString();

                // create new folder under folderId
                request = WebRequest.Create(config.authorizeUri + "/_api/web/folders") as HttpWebRequest;
                request.Headers["X-RequestDigest"] = GetRequestDigestToken();
                request.Accept = "application/json;odata=verbose";
                request.ContentType = "application/json;odata=verbose";

                request.Method = "POST";
                AuthenticateRequest(ref request);
                var postData = string.Empty;
                var payloadBytes = new byte[] { };
                if (!String.IsNullOrWhiteSpace(serverRelativeUrl))
                {
                    // The new path is the parent's path plus the name. For example,
                    // "/sites/a/Docs" and "New" give "/sites/a/Docs/New".
                    var folderPath = serverRelativeUrl + "/" + folderName;
                    postData = "{\"__metadata\": {\"type\":\"SP.Folder\"}, \"ServerRelativeUrl\":\"" + folderPath + "\"}";
                }
                else
                {//the security restriction on read access to pages for 2016
                    // The fallback path is "/" + Title (or Name) + "/" + folderName. For example,
                    // Title "Docs" gives "/Docs/New". It does not include the site path.
                    var folderSiteName = d["d"]["Title"] != null ? d["d"]["Title"].ToString() : d["d"]["Name"].ToString();
                    serverRelativeUrl = "/" + folderSiteName + "/" + folderName; //you could still insert folders in page folders, just not list it out
                    postData = "{\"__metadata\": {\"type\":\"SP.Folder\"}, \"ServerRelativeUrl\":\"" + serverRelativeUrl + "\"}";
                }

                payloadBytes = Encoding.UTF8.GetBytes(postData);
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(payloadBytes, 0, payloadBytes.Length);
                }

                try
                {
                    response = request.GetResponse() as HttpWebResponse;
                    if (response.StatusCode == HttpStatusCode.Created)
                    {
                        JObject result = JObject.Parse(new StreamReader(response.GetResponseStream()).ReadToEnd());
                        // The Files deferred URI becomes the new folder's id, so ListFilesInFolder
                        // can open it like any other "/files" id. fileVersion starts at "1".
                        var filesUri = result?["d"]?["Files"]?["__deferred"]?["uri"]?.ToString() ?? "";
                        var dateModified = result?["d"]?["TimeLastModified"]?.ToString() ?? "";
                        return new CloudItem()
                        {
                            Name = result?["d"]?["Name"]?.ToString() ?? "",
                            Id = filesUri,
                            UniqueId = filesUri,
                            cloudConsumer = name,
                            fileVersion = "1",
                            lastEdited = dateModified,
                            lastEditedDate = CloudUtils.GetLastEditedDate(dateModified),
                            lastEditor = result?["LastModifiedBy"]?["Name"]?.ToString() ?? "",
                            FullPath = filesUri,
                            isFolder = true
                        };
                    }
                }
                catch (WebException)
                {
                    throw;
                }
                return null;
            }
            catch (FormatException)
            {
                throw new WebException("", WebExceptionStatus.UnknownError);
            }
            finally
            {
                if (request != null)
                    request.Abort();
            }
        }

        /// <summary>
        /// Reads the file's Length through its list item. A missing Length returns 0. The value is
        /// converted to int, so a size that does not fit in an int throws.
        /// </summary>
        public override int GetFileSize(string fileId)
        {
            var endpointUri = config.authorizeUri + "/_api/web/getFileByServerRelativeUrl('" + fileId.Replace(GetServerRoot(), "").Replace("'", "''") + "')/ListItemAllFields/File";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
            AuthenticateRequest(ref request);
            request.Method = "GET";
            request.Accept = "application/json;odata=verbose";
            string retString = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
            request.Abort();
            JObject d = JObject.Parse(retString)["d"] as JObject;
            if (d["Length"] == null)
                return 0;
            return (int)d["Length"];
        }

        /// <summary>
        /// EffectiveBasePermissions.Low arrives as a decimal string of a 32-bit mask. OR-ing in bit
        /// value 4 changes the mask only when that bit is missing. For example, Low = 5 (binary
        /// 101) gives 5|4 = 5, so true. Low = 3 gives 3|4 = 7 ≠ 3, so false. A missing permission
        /// object makes the lookup throw.
        /// </summary>
        public override bool HasPermissionToEditFile(string fileId)
        {
            var endpointUri = config.authorizeUri + "/_api/web/getFileByServerRelativeUrl('" + fileId.Replace(GetServerRoot(), "").Replace("'", "''") + "')/ListItemAllFields/effectiveBasePermissions";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
            AuthenticateRequest(ref request);
            request.Method = "GET";
            request.Accept = "application/json;odata=verbose";
            var retString = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
            JObject d = JObject.Parse(retString)["d"] as JObject;
            var permissionString = ((JObject)d["EffectiveBasePermissions"])["Low"].ToString();
            var permission = uint.Parse(permissionString);
            uint UEditListItems = 4;
            if ((permission | UEditListItems) != permission)
                return false;
            return true;
        }

        public override string GenerateShareUrlParam(CloudItem item)
        {
            string fileId = item.Id;
            if (fileId.ToLower().StartsWith(config.authorizeUri.ToLower()))
                fileId = fileId.Substring(config.authorizeUri.Length);
            return name + "://" + config.authorizeUri + "://" + Uri.EscapeDataString(fileId.Substring(1));
        }

        public override CloudItem GetCloudItemFromParam(string urlParam)
        {
            if (urlParam.StartsWith(name + "://"))
            {
                urlParam = urlParam.Substring(name.Length + 3);
                var onlySiteFileUrl = urlParam.Substring(urlParam.LastIndexOf("://", StringComparison.Ordinal) + 2);
                var siteUri = urlParam.Remove(urlParam.LastIndexOf("://", StringComparison.Ordinal)).TrimEnd('/');
                if (!String.IsNullOrEmpty(config.authorizeUri) && !IsSameServer(config.authorizeUri, siteUri))
                    ClearCredentials(); // sign-in data belongs to the previous server only
                // Switching sites reprobes the version, so a parameter pointing at another kind of
                // server also changes how requests are signed.
                SetAuthorizeUri(siteUri);
                return new CloudItem()
                {
                    cloudConsumer = name,
                    Id = config.authorizeUri + onlySiteFileUrl
                };
            }
            return null;
        }
        /// <summary>
        /// Resets the session: token, site URI, cached user, cookies, credentials and task-list
        /// state. Version and SiteTitle keep their values. It returns a fixed federated sign-out
        /// URL for the caller to open.
        /// </summary>
        public override string GetLogOutEndpoint()
        {
            token.access_token = null;
            config.authorizeUri = null;
            userData = null;
            FedAuth = null;
            rtFa = null;
            Credentials = null;
            IsSharepointServer = false;
            TaskList = null;
            TaskListUrl = null;
            IsTaskList = false;
            return "https://login.microsoftonline.com/logout.srf?wa=wsignoutcleanup1.0";
        }

        /// <summary>
        /// Signs a request for the current mode. In Online mode it uses the cookies if FedAuth is
        /// set, otherwise the bearer token, otherwise nothing. On a server it assigns Credentials,
        /// which may be null. Each request gets a fresh CookieContainer, so cookies the server
        /// sends back are not carried to the next request.
        /// </summary>
        protected void AuthenticateRequest(ref HttpWebRequest request)
        {
            if (!IsSharepointServer)
            {
                if (FedAuth != null)
                {
                    request.CookieContainer = new CookieContainer();
                    // The cookie container needs a URI for each cookie. It is built from the
                    // domain the cookie already carries.
                    request.CookieContainer.Add(new Uri("http://" + FedAuth.Domain), FedAuth);
                    if (rtFa != null)
                    {
                        request.CookieContainer.Add(new Uri("http://" + rtFa.Domain), rtFa);
                    }
                }
                else if (token.access_token != null)
                {
                    request.Headers["Authorization"] = "Bearer " + token.access_token;
                }
            }
            else
            {
                request.Credentials = Credentials;
            }
        }

        /// <summary>
        /// Fetches a form digest by posting an empty body to contextinfo, and returns
        /// GetContextWebInformation.FormDigestValue. Each write method calls this right before its
        /// own request, so every write costs an extra round trip.
        /// </summary>
        protected string GetRequestDigestToken()
        {
            var endpointUri = config.authorizeUri + "/_api/contextinfo";
            HttpWebRequest request = (WebRequest.Create(endpointUri) as HttpWebRequest);

            AuthenticateRequest(ref request);
            request.Method = "POST";
            request.Accept = "application/json;odata=verbose";

            using (var stream = request.GetRequestStream())
            { }
            StreamReader sRdr = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream());
            var result = sRdr.ReadToEnd();
            JObject d = JObject.Parse(result);
            var ret = ((JObject)d["d"]["GetContextWebInformation"])["FormDigestValue"].ToString();
            request.Abort();
            return ret;
        }

        /// <summary>
        /// Compares scheme, host and port, ignoring case. If either string is not an absolute URI
        /// the result is false, and GetCloudItemFromParam then clears the sign-in data.
        /// </summary>
        private static bool IsSameServer(string first, string second)
        {
            Uri a, b;
            return Uri.TryCreate(first, UriKind.Absolute, out a) && Uri.TryCreate(second, UriKind.Absolute, out b)
                && Uri.Compare(a, b, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private string GetSharePointHost(string url)
        {
            Uri uri = new Uri(url);
            return (uri.Scheme + "://" + uri.Host + "/");
        }

        private string GetServerRoot()
        {
            var serverRoot = config.authorizeUri;
            while (serverRoot.Length > 0 && !serverRoot.EndsWith(".com"))
                serverRoot = serverRoot.Remove(serverRoot.Length - 1);
            if (serverRoot.Length == 0)
                serverRoot = new Uri(config.authorizeUri).GetLeftPart(UriPartial.Authority);
            return serverRoot;
        }

        /// <summary>
        /// Opens a task list as a plan. It takes the title from the list URL (which also resets the
        /// site URI) and checks which optional columns exist. The items are read with those
        /// columns, and a SharePointTaskList is built that generates the plan from them. On success
        /// it returns an item for the list. Any exception returns null and clears the task-list
        /// state.
        /// </summary>
        public CloudItem OpenTaskList(string listUrl, MPPFile mFile) //mFile set on last file opened
        {//when it's a task list
            CloudItem newFile = null;
            try
            {
                bool hasNotes = false, hasTaskUid = false, hasWork = false, hasSprint = false, hasSprintFinish = false, hasParentID = true;
                //check if Notes column exists, as well as those required for a Sync-Enabled Task List
                var listTitle = GetListTitleFromUrl(listUrl);
                // The filter matches display Titles, while the loop below reads InternalName,
                // which is how "Sprint Finish" is matched as "Sprint_x0020_Finish".
                var endpointUri = config.authorizeUri + "/_api/web/lists/GetByTitle('" + listTitle.Replace("'", "''") + "')/fields?$select=InternalName" +
                   "&$filter=Title eq 'TaskUID' or " +
                   " Title eq 'Notes' or Title eq 'Work' or Title eq 'Sprint' or Title eq 'Sprint Finish'";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
                AuthenticateRequest(ref request);
                request.Method = "GET";
                request.Accept = "application/json;odata=verbose";
                string retString = "";
                try
                {
                    retString = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
                }
                catch (WebException e)
                {//the list may not be found because of case-sensitivity that the GetByTitle query has, could be /Shared%20Documents vs /Shared Documents for example
                    var err = e.Response as HttpWebResponse;
                    if (err != null && err.StatusCode == HttpStatusCode.NotFound)
                    {
                        // The GetList path is the URL up to and including the list segment, still
                        // percent-encoded. For example, "/sites/a/Lists/My%20Plan". The server
                        // returns the list's real title, and the field query is retried with it.
                        string listRelativePath = GetListRelativePath(listUrl);
                        request = (HttpWebRequest)WebRequest.Create(config.authorizeUri + "/_api/web/GetList('" + listRelativePath.Replace("'", "''") + "')");
                        AuthenticateRequest(ref request);
                        request.Method = "GET";
                        request.Accept = "application/json;odata=verbose";
                        retString = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
                        listTitle = JObject.Parse(retString)["d"]["Title"].ToString();
                        request.Abort();
                        endpointUri = config.authorizeUri + "/_api/web/lists/GetByTitle('" + listTitle.Replace("'", "''") + "')/fields?$select=InternalName" +
                           "&$filter=Title eq 'TaskUID' or " +
                           " Title eq 'Notes' or Title eq 'Work' or Title eq 'Sprint' or Title eq 'Sprint Finish'";
                        request = (HttpWebRequest)WebRequest.Create(endpointUri);
                        AuthenticateRequest(ref request);
                        request.Method = "GET";
                        request.Accept = "application/json;odata=verbose";
                        retString = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
                    }
                }
                JArray listFields = JObject.Parse(retString)["d"]["results"] as JArray;
                request.Abort();

                if (listFields != null)
                {
                    foreach (var listField in listFields)
                    {
                        // Fields with a null InternalName are skipped. Each of the others sets at
                        // most one flag.
                        if (listField["InternalName"].Type == JTokenType.Null)
                            continue;
                        if ((string)listField["InternalName"] == "Notes")
                        {
                            hasNotes = true;
                            continue;
                        }
                        if ((string)listField["InternalName"] == "TaskUID")
                        {
                            hasTaskUid = true;
                            continue;
                        }
                        if ((string)listField["InternalName"] == "Work")
                        {
                            hasWork = true;
                            continue;
                        }
                        if ((string)listField["InternalName"] == "Sprint")
                        {
                            hasSprint = true;
                            continue;
                        }
                        if ((string)listField["InternalName"] == "Sprint_x0020_Finish")
                        {
                            hasSprintFinish = true;
                            continue;
                        }
                    }
                }
                // Optional columns are only selected if they exist. With only Notes present, the
                // select ends in "DueDate,Notes,ID,ParentID/Id" and the expand is
                // "ParentID,AssignedTo/Id".
                var getListEndpoint = config.authorizeUri + "/_api/web/lists/GetByTitle('" + listTitle.Replace("'", "''") + "')/items?" +
                    "$select=Id,Title,PredecessorsId,PercentComplete,AssignedTo/FirstName,AssignedTo/LastName,AssignedTo/Name,AssignedTo/Id,AssignedTo/UserName,AssignedTo/Title,StartDate,DueDate," +
                    (hasNotes ? "Notes," : "") + (hasTaskUid ? "TaskUID," : "") + (hasWork ? "Work," : "") + (hasSprint ? "Sprint," : "") + (hasSprintFinish ? "Sprint_x0020_Finish," : "") +
                    "ID,ParentID/Id&" +
                    "$expand=ParentID,AssignedTo/Id";
                JArray listItems = null;
                try
                {
                    listItems = GetListItems(getListEndpoint);
                }
                catch (Exception)
                {
                    // Any failure triggers one retry without ParentID. Both strings are removed,
                    // leaving "…DueDate,…ID&$expand=AssignedTo/Id". hasParentID records that the
                    // hierarchy is unavailable.
                    listItems = GetListItems(getListEndpoint.Replace(",ParentID/Id", "").Replace("ParentID,", ""));
                    hasParentID = false;
                }


                // hasParentID starts as true, so it is false here only when the retry was needed.
                TaskList = new SharePointTaskList(mFile)
                {
                    Title = listTitle,
                    Url = listUrl,
                    AuthorizeUri = config.authorizeUri,
                    HasNotes = hasNotes,
                    HasTaskUid = hasTaskUid,
                    HasWork = hasWork,
                    HasSprint = hasSprint,
                    HasSprintFinish = hasSprintFinish,
                    HasParentID = hasParentID
                };
                TaskList.GenerateMppFromTaskList(listItems);
                TaskList.ListItemEntityType = TaskList.GetItemTypeForListTitle();
                TaskList.SiteUsers = GetAllUsersDictionary();

                newFile = new CloudItem()
                {
                    cloudConsumer = name,
                    fileVersion = "",
                    FullPath = listUrl,
                    Id = listUrl,
                    isFolder = false,
                    isTaskList = true,
                    lastEdited = "",
                    lastEditor = "",
                    Name = listTitle,
                    UniqueId = listUrl
                };

                // These are set only after every step succeeded, so a failure leaves IsTaskList
                // false.
                IsTaskList = true;
                TaskListUrl = listUrl;
            }
            catch (Exception)
            {
                IsTaskList = false;
                TaskListUrl = null;
                TaskList = null;
            }
            return newFile;
        }

        /// <summary>
        /// Creates a new list with template 171, then fills it. The steps run in order: the list is
        /// posted, and its entity type is taken from the response or derived from the title. Then
        /// the list URL and users are set, CreateTaskListItems adds missing columns and
        /// batch-creates the tasks, and finally the plan file is uploaded. Errors propagate, except
        /// from the upload, whose result is ignored.
        /// </summary>
        public CloudItem SaveCreateTaskList(Stream ms, string title, MPPFile mFile)//for a "new" list, certainly
        {
            HttpWebRequest request = null;
            CloudItem newFile = null;
            try
            {
                TaskList = new SharePointTaskList(mFile);
                // All flags start false, so AddCustomFields adds Notes, TaskUID and Work to the
                // new list.
                TaskList.HasNotes = TaskList.HasTaskUid = TaskList.HasWork = TaskList.HasSprint = TaskList.HasSprintFinish = false;
                var endpointUri = config.authorizeUri + "/_api/web/lists";
                request = WebRequest.Create(endpointUri) as HttpWebRequest;
                AuthenticateRequest(ref request);
                request.Method = "POST";
                request.Accept = "application/json;odata=verbose";
                request.ContentType = "application/json;odata=verbose";
                request.Headers["X-RequestDigest"] = GetRequestDigestToken();

                // JsonConvert.ToString yields a quoted, escaped JSON string, so quotes or
                // backslashes in the title cannot break the payload.
                string payload = "{ '__metadata': { 'type': 'SP.List' }, 'AllowContentTypes': true, 'BaseTemplate': 171, 'ContentTypesEnabled': true, 'Description': 'Created with Project Plan 365', 'Title': " + JsonConvert.ToString(title) + ", 'ServerTemplateCanCreateFolders': false }";
                byte[] buffer = Encoding.UTF8.GetBytes(payload);
                using (Stream stream = request.GetRequestStream())
                    stream.Write(buffer, 0, buffer.Length);
                var response = request.GetResponse() as HttpWebResponse;
                JObject result = JObject.Parse(new StreamReader(response.GetResponseStream()).ReadToEnd());
                request.Abort();

                TaskList.ListItemEntityType = result["d"]["ListItemEntityTypeFullName"] != null ? result["d"]["ListItemEntityTypeFullName"].ToString() : TaskList.GetItemTypeForListTitle();
                TaskList.Title = title;
                // The list URL is built from the title as "<site>/Lists/<title>", without
                // escaping.
                TaskList.Url = GetListFullPathUrlFromTitle(title);
                TaskList.SiteUsers = GetAllUsersDictionary();

                newFile = CreateTaskListItems();
                CreateTaskListSyncedMppFile(ms, title);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (request != null)
                    request.Abort();
            }
            return newFile;
        }

        /// <summary>
        /// Needs TaskList from an earlier open, since it reads TaskList.Title. It moves the
        /// existing list to the recycle bin by title, then recreates one with the same title from
        /// the current plan. The caller gets null even when this succeeds.
        /// </summary>
        public CloudItem SaveOverwriteTaskList(Stream ms, string listUrl, MPPFile mFile)//just delete the damn list and create a new one, sadly no batch API on sharepoint
        {
            try
            {
                TaskList.HasNotes = TaskList.HasTaskUid = TaskList.HasWork = TaskList.HasSprint = TaskList.HasSprintFinish = false;
                RecycleList(TaskList.Title);
                SaveCreateTaskList(ms, TaskList.Title, mFile);
            }
            catch(Exception)
            {
                throw;
            }
            return null;//yeah, we're not supporting this, sadly, because there's no way to update a task sucessor,
                                 //because we create a bunch of tasks in a single JSON file, we're asynch and there's no certainty to which task is done first
                                 //we can still update indentations/hierachies and start dates and such but pred/succs are problems..
                                 //if they were to provide a "SPTask" API with PredecessorsString et al. it would be a different story..
        }

        /// <summary>
        /// Takes the current MPP file data and encodes them in JSON strings and creates a new SharePoint TaskList from them
        /// Uses the batch OData API
        /// </summary>
        /// <returns></returns>
        private CloudItem CreateTaskListItems()
        {
            // Posts every task as one OData $batch with a single changeset. Each part is a POST to
            // the list's Items endpoint with one JSON body from GenerateTasksJson. Custom columns
            // are added first, so task bodies can fill them. Afterwards the items are fetched
            // again, because only then do they have server ids. Their URIs and ids are cached in
            // TasksAPIUrls.
            try
            {
                var getListEndpoint = "";
                var listTitle = TaskList.Title;
                AddCustomFields(listTitle);
                List<string> jsonItems = TaskList.GenerateTasksJson();

                string batchGuid = Guid.NewGuid().ToString(), changeSetGuid = Guid.NewGuid().ToString();

                var batchId = "batch_" + batchGuid;
                var changeSetId = "changeset_" + changeSetGuid;
                var hostUri = new Uri(config.authorizeUri);

                var endpointUri = config.authorizeUri + "/_api/$batch";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
                AuthenticateRequest(ref request);
                request.Method = "POST";
                request.SetHeader("Host", hostUri.Host);
                request.ContentType = "multipart/mixed; boundary=" + batchId;
                request.Headers["X-RequestDigest"] = GetRequestDigestToken();
                request.Accept = "*/*";

                StringBuilder odataPayload = new StringBuilder();
                // The batch opens with its boundary and declares the changeset boundary. Every
                // part then begins with "--changeset", and the closing markers end in "--": first
                // the changeset, then the batch.
                odataPayload.Append("--" + batchId + "\r\nContent-Type: multipart/mixed; boundary=\"" + changeSetId + "\"" +
                    "\r\nContent-Transfer-Encoding: binary\r\n\r\n");

                getListEndpoint = config.authorizeUri + "/_api/web/lists/GetByTitle('" + listTitle.Replace("'", "''") + "')/Items";
                foreach (string jsonItem in jsonItems)
                {
                    odataPayload.Append("--" + changeSetId);
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Type: application/http");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Transfer-Encoding: binary");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                    // AbsoluteUri percent-encodes the title, so a title like "My Plan" appears as
                    // "GetByTitle('My%20Plan')" and the request line keeps no raw spaces.
                    odataPayload.Append("POST " + new Uri(getListEndpoint).AbsoluteUri + " HTTP/1.1");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Type: application/json;odata=verbose");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                    odataPayload.Append(jsonItem);
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                }
                odataPayload.Append("--" + changeSetId + "--\r\n");
                odataPayload.Append("\r\n--" + batchId + "--\r\n");

                byte[] buffer = Encoding.UTF8.GetBytes(odataPayload.ToString());

                using (Stream stream = request.GetRequestStream())
                    stream.Write(buffer, 0, buffer.Length);
                using (StreamReader sr = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()))
                {
                    // The batch response is read to its end and not inspected.
                    sr.ReadToEnd();
                }
                request.Abort();
                //we need to cache the tasks for now for two reasons:
                //the JSON before creation has no Task IDs, which we need irl
                //currently we're refetching the list...
                getListEndpoint = config.authorizeUri + "/_api/web/lists/GetByTitle('" + listTitle.Replace("'", "''") + "')/items";
                JArray listItems = GetListItems(getListEndpoint); //incompatible with v2016 security restrictions..
                TaskList.TasksAPIUrls = new Dictionary<string, string>();//reset
                foreach (var item in listItems)
                {
                    // The key is each item's metadata URI and the value its metadata id. An item
                    // URI that appears twice makes Add throw.
                    TaskList.TasksAPIUrls.Add(item["__metadata"]["uri"].ToString(), item["__metadata"]["id"].ToString());
                }

               return new CloudItem
                {
                    cloudConsumer = name,
                    fileVersion = "1",
                    FullPath = TaskList.Url,
                    Id = TaskList.Url,
                    isFolder = false,
                    isTaskList = true,
                    lastEdited = "",
                    lastEditor = "",
                    Name = listTitle,
                    UniqueId = TaskList.Url
                };
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Uploads the plan to the site's SiteAssets library as "&lt;site title&gt;-&lt;list
        /// title&gt;.mpp", overwriting any file of that name. The folder id uses
        /// GetFolderByServerRelativePath, so SaveCreateDocument treats it as a folder and resolves
        /// the new file from the quoted path. It returns false on any failure.
        /// </summary>
        public bool CreateTaskListSyncedMppFile(Stream ms, string listTitle)
        {
            //upload mpp file to the "site assets" library
            try
            {
                if (String.Equals(SiteTitle, String.Empty))
                {
                    // This fills SiteTitle. If the check fails it also clears the sign-in data,
                    // and the name becomes "-<list title>.mpp".
                    TokenIsOk();
                }
                var mppName = SiteTitle + "-" + listTitle + ".mpp";
                var dirEndpoint = config.authorizeUri + "/_api/Web/GetFolderByServerRelativePath(decodedurl='" + new Uri(config.authorizeUri).AbsolutePath.TrimEnd('/') + "/SiteAssets')";
                SaveCreateDocument(ms, mppName, null, dirEndpoint); //will overwrite if the file already exists

                return true;
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Since the default list does not have Notes/TaskUID
        /// We add them just once per-session to the opened List
        /// </summary>
        private void AddCustomFields(string title)
        {
            try
            {
                // Returns early only when all three columns exist. Sprint columns are never added
                // here.
                if (TaskList.HasNotes && TaskList.HasTaskUid && TaskList.HasWork)
                    return;
                var getListEndpoint = GetListApiUrlFromTitle(title) + "/fields";
                string batchGuid = Guid.NewGuid().ToString(), changeSetGuid = Guid.NewGuid().ToString();

                var batchId = "batch_" + batchGuid;
                var changeSetId = "changeset_" + changeSetGuid;
                var hostUri = new Uri(config.authorizeUri);

                var endpointUri = config.authorizeUri + "/_api/$batch";
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(endpointUri);
                AuthenticateRequest(ref request);
                request.Method = "POST";
                request.SetHeader("Host", hostUri.Host);
                request.ContentType = "multipart/mixed; boundary=" + batchId;
                request.Headers["X-RequestDigest"] = GetRequestDigestToken();

                StringBuilder odataPayload = new StringBuilder();
                odataPayload.Append("--" + batchId + "\r\nContent-Type: multipart/mixed; boundary=\"" + changeSetId + "\"" +
                    "\r\nContent-Transfer-Encoding: binary\r\n\r\n");

                // A field definition is queued only for each column that is missing, so a repeated
                // call never asks for the same column twice.
                List<string> jsonStrings = new List<string>();
                //Notes "TaskUID" "Work"
                if (!TaskList.HasNotes)
                    jsonStrings.Add("{ '__metadata': { 'type': 'SP.FieldText' }, 'Title': 'Notes', 'FieldTypeKind': 2,'Required': 'false', 'EnforceUniqueValues': 'false','StaticName': 'Notes'}");
                if (!TaskList.HasTaskUid)
                    jsonStrings.Add("{ '__metadata': { 'type': 'SP.FieldNumber' }, 'Title': 'TaskUID', 'FieldTypeKind': 1,'Required': 'false', 'EnforceUniqueValues': 'false','StaticName': 'TaskUID'}");
                if (!TaskList.HasWork)
                    jsonStrings.Add("{ '__metadata': { 'type': 'SP.FieldText' }, 'Title': 'Work', 'FieldTypeKind': 2,'Required': 'false', 'EnforceUniqueValues': 'false','StaticName': 'Work'}");

                foreach (string jsonString in jsonStrings)
                {
                    odataPayload.Append("--" + changeSetId);
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Type: application/http");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Transfer-Encoding: binary");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("POST " + new Uri(getListEndpoint).AbsoluteUri + " HTTP/1.1");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("Content-Type: application/json;odata=verbose");
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                    odataPayload.Append(jsonString);
                    odataPayload.Append("\r\n");
                    odataPayload.Append("\r\n");
                }
                odataPayload.Append("--" + changeSetId + "--\r\n");
                odataPayload.Append("\r\n--" + batchId + "--\r\n");

                byte[] buffer = Encoding.UTF8.GetBytes(odataPayload.ToString());
                using (Stream stream = request.GetRequestStream())
                    stream.Write(buffer, 0, buffer.Length);
                request.GetResponse();
                request.Abort();

                // These are set only after the batch was accepted. Any exception is swallowed and
                // leaves the flags unchanged.
                TaskList.HasNotes = TaskList.HasTaskUid = TaskList.HasWork = true;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Maps each site user's Title to its numeric Id, with titles compared ignoring case. On
        /// duplicates the first entry wins. Any failure, including a user with a null Title,
        /// returns whatever was collected so far, possibly an empty map.
        /// </summary>
        private Dictionary<string, int> GetAllUsersDictionary() {
            Dictionary<string, int> list = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            try
            {
                string getSpUsersEndpoint = config.authorizeUri + "/_api/web/SiteUsers?$select=Id,Title";
                var userRequest = (HttpWebRequest)WebRequest.Create(getSpUsersEndpoint);
                AuthenticateRequest(ref userRequest);
                userRequest.Method = "GET";
                userRequest.Accept = "application/json;odata=verbose";
                JObject d = JObject.Parse(new StreamReader(userRequest.GetResponse().GetResponseStream()).ReadToEnd());
                var users = d["d"]["results"];
                foreach (var user in users)
                {
                    var title = (string)user["Title"];
                    if (!list.ContainsKey(title))
                        list.Add(title, (int)user["Id"]);
                }
                userRequest.Abort();
            }
            catch (Exception)//unable to change if statement approach to this since some nested-sites (i.e. /sites/Sales/Teams) will respond with error 403, even if the user calling the endpoint is the administrator of the top-level site
            {//whereas the ["d"]["results"] will return a valid response, albeit with a refreshed list of all users?
            }
            return list;
        }

        /// <summary>
        /// Gets the list of all items in a list
        /// </summary>
        /// <param name="getListEndpoint">Endpoint of the SharePoint List items</param>
        /// <returns>JSON array of the list JSON items</returns>
        private JArray GetListItems(string getListEndpoint)
        {
            // Follows OData paging. While a page carries "__next", the next page is fetched
            // recursively and merged in. Newtonsoft's default merge concatenates arrays, so items
            // stay in page order.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(getListEndpoint);
            AuthenticateRequest(ref request);
            request.Method = "GET";
            request.Accept = "application/json;odata=verbose";
            string retString = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
            request.Abort();
            JArray d = JObject.Parse(retString)["d"]["results"] as JArray;
            var next = JObject.Parse(retString)["d"]["__next"];
            if (next != null)
            {
                d.Merge(GetListItems(next.ToString()));
            }
            return d;
        }

        private string GetListTitleFromUrl(string url) //http://host-name(/{site})?/Lists/{list-title}(/{custom})?
        {
            var title = "";
            //but how to get a auth-uri that is exclusive..: just go to the occurence of "/Lists" and exclude everything after
            Uri u = new Uri(url);
            for (byte i = 0; i < u.Segments.Length; i++)
            {
                if (String.Equals(u.Segments[i], "Lists/"))
                {//then what is the listname is the next segment
                    if (i + 1 >= u.Segments.Length)
                        break;
                    title = Uri.UnescapeDataString(u.Segments[i + 1].TrimEnd('/'));
                    break;
                }
            }

            var urlLists = url.IndexOf("/Lists/", StringComparison.OrdinalIgnoreCase);
            if (urlLists > -1)
            { //set auth-uri manually, since we don't want the default value to have a site in it
                config.authorizeUri = url.Substring(0, urlLists);
            }

            return title;
        }

        /// <summary>
        /// Joins the segments up to "Lists/" and appends the next segment without its slash. For
        /// example, "/sites/a/Lists/My%20Plan". The escaping is kept. A URL without a "Lists/"
        /// segment gives "".
        /// </summary>
        private string GetListRelativePath(string url) //http://host-name(/{site})?/Lists/{list-title}(/{custom})?
        {
            //only for deferred access to get the list title
            var listCustomRelPath = "";
            Uri u = new Uri(url);
            for (byte i = 0; i < u.Segments.Length; i++)
            {
                var currSeg = u.Segments[i];
                if (String.Equals(currSeg, "Lists/"))
                {//then what is the listname is the next segment
                    if (i + 1 >= u.Segments.Length)
                        break;
                    listCustomRelPath = String.Join("", u.Segments, 0, i + 1) + u.Segments[i + 1].TrimEnd('/');
                    break;
                }
            }
            return listCustomRelPath;
        }

        /// <summary>
        /// Sets the Authorize URI from taskList URL (existing in MPP Open cache)
        /// </summary>
        /// <param name="url">URL of the list</param>
        public bool SetConfigAuthorizeUriFromTaskListUrl(string url)
        {
            if (url.IndexOf("/Lists/", StringComparison.OrdinalIgnoreCase) == -1)
                return false;
            var urlLists = url.IndexOf("/Lists/", StringComparison.OrdinalIgnoreCase);
            config.authorizeUri = url.Substring(0, urlLists);
            return true;
        }

        /// <summary>
        /// The list URL is built from the title as given, without escaping.
        /// </summary>
        private string GetListFullPathUrlFromTitle(string title)
        {
            return config.authorizeUri + "/Lists/" + title;
        }

        /// <summary>
        /// This builds the list's REST base URL by title, with apostrophes doubled. AddCustomFields
        /// appends "/fields" to it.
        /// </summary>
        private string GetListApiUrlFromTitle(string title) 
        {
            return config.authorizeUri + "/_api/web/lists/GetByTitle('" + title.Replace("'", "''") + "')";
        }

        /// <summary>
        /// Deletes the list by title permanently, through a POST tunnelled as DELETE with an empty
        /// body. IF-MATCH "*" skips the ETag check.
        /// </summary>
        private void DeleteList(string listTitle)
        {
            var endpointUri = config.authorizeUri + "/_api/web/lists/GetByTitle('" + listTitle.Replace("'", "''") + "')";
            HttpWebRequest request = WebRequest.Create(endpointUri) as HttpWebRequest;
            AuthenticateRequest(ref request);
            request.Method = "POST";
            request.Accept = "application/json;odata=verbose";
            request.ContentType = "application/json;odata=verbose";
            request.Headers["X-RequestDigest"] = GetRequestDigestToken();
            request.Headers["X-HTTP-Method"] = "DELETE";//is supposed to be the SPDeleteAction.DeleteObject for the "deleteObject" extension against a ClientContext
            request.Headers["IF-MATCH"] = "*";

            using (Stream stream = request.GetRequestStream())
            { }
            request.GetResponse();
            request.Abort();
        }

        /// <summary>
        /// Calls recycle() on the list. Unlike DeleteList, this moves the list to the recycle bin
        /// instead of deleting it for good.
        /// </summary>
        private void RecycleList(string listTitle)
        {
            var endpointUri = config.authorizeUri + "/_api/web/lists/GetByTitle('" + listTitle.Replace("'", "''") + "')/recycle()";
            HttpWebRequest request = WebRequest.Create(endpointUri) as HttpWebRequest;
            AuthenticateRequest(ref request);
            request.Method = "POST";
            request.Accept = "application/json;odata=verbose";
            request.ContentType = "application/json;odata=verbose";
            request.Headers["X-RequestDigest"] = GetRequestDigestToken();

            using (Stream stream = request.GetRequestStream())
            { }
            request.GetResponse();
            request.Abort();
        }

        /// <summary>
        /// Builds one batch that deletes every item cached in TasksAPIUrls. Each part posts to the
        /// item's metadata URI with X-HTTP-Method DELETE and IF-MATCH "*". The cache must have been
        /// filled by CreateTaskListItems. With an empty cache the changeset is sent with no parts.
        /// </summary>
        private void DeleteListItems()
        {
            string batchGuid = Guid.NewGuid().ToString(), changeSetGuid = Guid.NewGuid().ToString();

            var batchId = "batch_" + batchGuid;
            var changeSetId = "changeset_" + changeSetGuid;
            var hostUri = new Uri(config.authorizeUri);

            var endpointUri = config.authorizeUri + "/_api/$batch";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
            AuthenticateRequest(ref request);
            request.Method = "POST";
            request.SetHeader("Host", hostUri.Host);
            request.ContentType = "multipart/mixed; boundary=" + batchId;
            request.Headers["X-RequestDigest"] = GetRequestDigestToken();

            StringBuilder odataPayload = new StringBuilder();
            odataPayload.Append("--" + batchId + "\r\nContent-Type: multipart/mixed; boundary=\"" + changeSetId + "\"" +
                "\r\nContent-Transfer-Encoding: binary\r\n\r\n");

            foreach (var item in TaskList.TasksAPIUrls)
            {
                odataPayload.Append("--" + changeSetId);
                odataPayload.Append("\r\n");
                odataPayload.Append("Content-Type: application/http");
                odataPayload.Append("\r\n");
                odataPayload.Append("Content-Transfer-Encoding: binary");
                odataPayload.Append("\r\n");
                odataPayload.Append("\r\n");
                odataPayload.Append("POST " + item.Key + " HTTP/1.1");
                odataPayload.Append("\r\n");
                odataPayload.Append("Content-Type: application/json;odata=verbose");
                odataPayload.Append("\r\n");
                odataPayload.Append("IF-MATCH: *");
                odataPayload.Append("\r\n");
                odataPayload.Append("X-HTTP-Method: DELETE");
                odataPayload.Append("\r\n");
                odataPayload.Append("\r\n");
            }
            odataPayload.Append("--" + changeSetId + "--\r\n");
            odataPayload.Append("\r\n--" + batchId + "--\r\n");

            byte[] buffer = Encoding.UTF8.GetBytes(odataPayload.ToString());
            using (Stream stream = request.GetRequestStream())
                stream.Write(buffer, 0, buffer.Length);
            request.GetResponse();
            request.Abort();
        }

        /// <summary>
        /// Renaming, collaborator listing and access granting always throw NotSupportedException.
        /// </summary>
        public override bool RenameItem(CloudItem item, string newName)
        {
            throw new NotSupportedException();
        }

        public override List<CloudFileCollaborator> GetFileCollaborators(string fileId)
        {
            throw new NotSupportedException();
        }

        public override bool GrantCollaboratorAccess(string fileId, List<CloudFileCollaborator> list)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A flat listing of all files is unsupported. The attribute points callers to
        /// folder-by-folder browsing starting from the empty root id.
        /// </summary>
        [Obsolete("It is best advised to retrieve files in a folder based manner, using ListFilesInFolder() in conjunction with GetRootFolderId()")]
        public override List<CloudItem> ListAllFiles(IEnumerable<string> fileExtensions)
        {
            throw new NotSupportedException();
        }
    }
}
