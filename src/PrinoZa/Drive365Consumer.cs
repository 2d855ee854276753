/*
 * Adapts a document service to the shared cloud-storage contract: it lists, reads, saves, renames
 * and deletes files and checks the account's subscription. Most operations create a SOAP client
 * and attach a completion handler that stores the result or exception and sets a ManualResetEvent.
 * The call is then started on a pool thread, and the caller blocks in WaitThenClose for up to
 * thirty seconds before rethrowing any stored exception. Document content is fetched first over an
 * HTTP JSON endpoint and falls back to SOAP on any failure. Credentials must be set before any
 * service call, and the cached SubscriptionResponse is loaded on first need and cleared by
 * SignOut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PrinoZa.Drive365ServiceReference;
using System.Threading;
using System.ServiceModel;
using UPSClient_PCL;
using System.Net.Http;
using Newtonsoft.Json;

namespace PrinoZa
{
    public class Drive365Consumer : CloudStorageConsumer
    {
        /// <summary>
        /// Email and token are passed with every service call; SignOut sets the whole object to
        /// null.
        /// </summary>
        public class Drive365Credentials
        {
            public string Email { get; set; }
            public string Token { get; set; }
        }

        /// <summary>
        /// Newtonsoft.Json serializes this into the body posted to api/GetDocument, using the
        /// property names as the JSON field names.
        /// </summary>
        public class Drive365GetStreamRequest
        {
            public string Email { get; set; }
            public string Token { get; set; }
            public bool UseBeta { get; set; }
            public string FileId { get; set; }
        }

        /// <summary>
        /// The base addresses end in a slash so that relative paths such as api/GetDocument resolve
        /// beneath them rather than replacing their last segment.
        /// </summary>
        public const string ApiDrive365Beta = "https://www.docservice.example/drive365beta/";

        public const string ApiDrive365Live = "https://www.docservice.example/drive365service/";

        /// <summary>
        /// RefreshSubscriptionResponse uses the local address when UseLocalBetaService is set, and
        /// this one when only beta mode is set.
        /// </summary>
        public const string ApiUpsUrl = "https://www.docservice.example/upsbeta/api/";

        public const string ApiUpsLocalUrl = "http://localhost/UPS/api/";

        // When set (e.g. "http://127.0.0.1:5080/"), replaces the scheme and host of every Drive365 service address.
        public static string ServiceBaseAddress;

        /// <summary>
        /// Keeps only the absolute path of address and resolves it against ServiceBaseAddress. A
        /// path such as /drive365beta/ therefore moves to the configured scheme, host and port. Any
        /// path in ServiceBaseAddress itself is dropped because the rooted path replaces it. With
        /// no override the address is returned unchanged.
        /// </summary>
        internal static string AtServiceBaseAddress(string address)
        {
            return ServiceBaseAddress == null ? address : new Uri(new Uri(ServiceBaseAddress), new Uri(address).AbsolutePath).ToString();
        }

        /// <summary>
        /// There is one client per consumer, and its base address is fixed in the constructor, so
        /// setting ServiceBaseAddress later affects only consumers created afterwards.
        /// </summary>
        private HttpClient httpClient;

        public Drive365Consumer(bool useBetaService = false, bool useLocalBetaService = false)
        {
            this.name = "Drive365";
            // Asking for the local beta service also turns on beta mode, so UseLocalBetaService
            // true implies UseBetaService true.
            this.UseBetaService = useBetaService || useLocalBetaService;
            this.UseLocalBetaService = useLocalBetaService;
            httpClient = new HttpClient();
            if (UseBetaService)
            {
                httpClient.BaseAddress = new Uri(AtServiceBaseAddress(ApiDrive365Beta));
            }
            else
            {
                httpClient.BaseAddress = new Uri(AtServiceBaseAddress(ApiDrive365Live));
            }
        }

        public Drive365Credentials Credentials { get; set; }

        public bool UseBetaService { get; }

        public bool UseLocalBetaService { get; }

        /// <summary>
        /// Copies the service's item into the shared CloudItem type and tags it with this
        /// consumer's name; a missing last-edited date becomes DateTime.MinValue.
        /// </summary>
        private CloudItem CreateCloudItem(Drive365ServiceReference.CloudItem cloudItem)
        {
            var result = new CloudItem()
            {
                Name = cloudItem.Name,
                Id = cloudItem.Id,
                UniqueId = cloudItem.UniqueId,
                isFolder = cloudItem.isFolder,
                fileVersion = cloudItem.fileVersion,
                lastEdited = cloudItem.lastEdited,
                lastEditedDate = cloudItem.LastEditedDate ?? DateTime.MinValue,
                cloudConsumer = this.name
            };
            return result;
        }

        /// <summary>
        /// In live mode the drive365beta segment of the client's configured endpoint is rewritten
        /// to drive365service. In beta mode, or when the endpoint text lacks that segment, the
        /// address stays as configured. The SOAP endpoint does not pass through
        /// AtServiceBaseAddress.
        /// </summary>
        private ProjectsManagementServiceSoapClient CreateClient()
        {
            var client = new ProjectsManagementServiceSoapClient();
            if (!UseBetaService)
            {
                client.Endpoint.Address = new EndpointAddress(client.Endpoint.Address.ToString().Replace("drive365beta", "drive365service"));
            }
            return client;
        }

        /// <summary>
        /// Builds one folder entry per division of a business subscription, loading the
        /// subscription first if none is cached; other subscription types give an empty array.
        /// </summary>
        private CloudItem[] GetDivisionFolders()
        {
            if (SubscriptionResponse == null)
            {
                this.RefreshSubscriptionResponse();
            }
            var result = new List<CloudItem>();
            if (IsBusinessSubscription(SubscriptionResponse))
            {
                foreach (var divisionInformation in SubscriptionResponse.Divisions)
                {
                    result.Add(new CloudItem()
                    {
                        Id = divisionInformation.FolderId ?? string.Format("##DIV##{0}##{1}", divisionInformation.Id, divisionInformation.Name),
                        isFolder = true,
                        Name = divisionInformation.Name,
                        isDivisionFolder = true
                    });
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Division folders come first when folderId is the organization folder, followed by the
        /// service's items filtered by extension.
        /// </summary>
        public override List<CloudItem> ListFilesInFolder(string folderId, IEnumerable<string> fileExtensions)
        {
            var list = new List<CloudItem>();
            if (SubscriptionResponse == null)
            {
                this.RefreshSubscriptionResponse();
            }
            // The requested id must equal the organization folder id for divisions to be added; a
            // null folderId matches only when that id is also null.
            if (SubscriptionResponse.Drive365OrganizationFolderId == folderId)
            {
                list.AddRange(GetDivisionFolders());
            }
            // Null and synthetic division ids stop here, so a synthetic division folder always
            // lists as empty.
            if (folderId == null || folderId.StartsWith("##DIV##"))
            {
                return list;
            }
            var client = this.CreateClient();
            var evt = new ManualResetEvent(false);
            Exception innerException = null;
            client.ListFilesInOrganizationFolderCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    // The match is a case-insensitive suffix test, so extension ".PDF" keeps
                    // "report.pdf". An empty extensions collection keeps nothing, and an
                    // empty-string extension keeps every item.
                    list.AddRange(args.Result
                        .Where(item => fileExtensions.Any(fileExtension => item.Name.ToLower().EndsWith(fileExtension.ToLower())))
                        .Select(CreateCloudItem));
                }, evt, ref innerException);
            };
            // The event-based call starts on a pool thread while this thread blocks in
            // WaitThenClose; the handler fills list and sets evt.
            Task.Run(() =>
            {
                client.ListFilesInOrganizationFolderAsync(this.Credentials.Email, this.Credentials.Token, this.UseBetaService, folderId);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return list;
        }

        /// <summary>
        /// True if any of the three checks passes; each requires a matching type code, status
        /// Active and a finish date not yet passed.
        /// </summary>
        public bool IsSubscriptionValid(SubscriptionResponse subscriptionResponse)
        {
            return IsEditorSubscriptionValid(subscriptionResponse)
                || IsAdvViewerSubscriptionValid(subscriptionResponse)
                || IsBusinessSubscriptionValid(subscriptionResponse);
        }

        public bool IsEditorSubscriptionValid(SubscriptionResponse subscriptionResponse)
        {
            if (subscriptionResponse == null)
            {
                return false;
            }
            if (subscriptionResponse.SubscriptionType != "HPU")
            {
                return false;
            }
            if (subscriptionResponse.SubscriptionStatus != "Active")
            {
                return false;
            }
            // The finish date is compared with local time, so a finish date equal to now still
            // counts as valid.
            if (subscriptionResponse.FinishDate < DateTime.Now)
            {
                return false;
            }
            return true;
        }

        public bool IsAdvViewerSubscriptionValid(SubscriptionResponse subscriptionResponse)
        {
            if (subscriptionResponse == null)
            {
                return false;
            }
            if (subscriptionResponse.SubscriptionType != "PVU")
            {
                return false;
            }
            if (subscriptionResponse.SubscriptionStatus != "Active")
            {
                return false;
            }
            if (subscriptionResponse.FinishDate < DateTime.Now)
            {
                return false;
            }
            return true;
        }

        public bool IsBusinessSubscriptionValid(SubscriptionResponse subscriptionResponse)
        {
            if (subscriptionResponse == null)
            {
                return false;
            }
            if (subscriptionResponse.SubscriptionType != "PMO")
            {
                return false;
            }
            if (subscriptionResponse.SubscriptionStatus != "Active")
            {
                return false;
            }
            if (subscriptionResponse.FinishDate < DateTime.Now)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks only the type code and ignores status and finish date, unlike
        /// IsBusinessSubscriptionValid.
        /// </summary>
        public bool IsBusinessSubscription(SubscriptionResponse subscriptionResponse)
        {
            if (subscriptionResponse == null)
            {
                return false;
            }
            if (subscriptionResponse.SubscriptionType != "PMO")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds the result of the last subscription lookup; null means not loaded, which the Is*Ok
        /// methods and folder listing take as a cue to fetch.
        /// </summary>
        public SubscriptionResponse SubscriptionResponse;

        /// <summary>
        /// With no credentials it returns without touching the cache, so an earlier response stays
        /// in place.
        /// </summary>
        private void RefreshSubscriptionResponse()
        {
            if (Credentials == null)
            {
                return;
            }

            // Picks the subscription endpoint: the local address for local beta, the beta address
            // for beta, and otherwise the client's parameterless default.
            var upsClient = UseLocalBetaService
                ? new SubscriptionClient(ApiUpsLocalUrl)
                : (UseBetaService
                    ? new SubscriptionClient(ApiUpsUrl)
                    : new SubscriptionClient());
            SubscriptionResponse = upsClient.GetSubscriptionInfo(new SubscriptionRequest
            {
                Email = Credentials.Email,
                Token = Credentials.Token
            });
        }

        /// <summary>
        /// Logged in means credentials are present and both email and token are non-empty; no
        /// service is contacted.
        /// </summary>
        public bool IsLoggedIn()
        {
            if (Credentials == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(Credentials.Email) || string.IsNullOrEmpty(Credentials.Token))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always refetches the subscription, then reports whether its type is the business code,
        /// regardless of status or expiry.
        /// </summary>
        public override bool TokenIsOk()
        {
            if (!IsLoggedIn())
            {
                return false;
            }
            this.RefreshSubscriptionResponse();
            return this.IsBusinessSubscription(this.SubscriptionResponse);
        }

        /// <summary>
        /// Fetches only when nothing is cached; after SignOut the next call fetches again.
        /// </summary>
        public bool IsBusinessOk()
        {
            if (SubscriptionResponse == null)
            {
                this.RefreshSubscriptionResponse();
            }
            return this.IsBusinessSubscriptionValid(this.SubscriptionResponse);
        }

        public bool IsViewerOk()
        {
            if (SubscriptionResponse == null)
            {
                this.RefreshSubscriptionResponse();
            }
            return this.IsAdvViewerSubscriptionValid(this.SubscriptionResponse);
        }

        public bool IsEditorOk()
        {
            if (SubscriptionResponse == null)
            {
                this.RefreshSubscriptionResponse();
            }
            return this.IsEditorSubscriptionValid(this.SubscriptionResponse);
        }

        public override string getRootFolderId()
        {
            var client = this.CreateClient();
            string folderID = null;
            var evt = new ManualResetEvent(false);
            Exception innerException = null;
            client.GetRootFolderIdCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    folderID = args.Result;
                }, evt, ref innerException);
            };
            Task.Run(() =>
            {
                client.GetRootFolderIdAsync(Credentials.Email, Credentials.Token, this.UseBetaService);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return folderID;
        }

        /// <summary>
        /// Buffers the whole stream into a byte array before sending, and returns the item the
        /// service reports after overwriting fileId.
        /// </summary>
        public override CloudItem SaveOverwriteDocument(System.IO.Stream content, string fileId, string contentType = null)
        {
            var client = CreateClient();
            CloudItem item = null;
            var evt = new ManualResetEvent(false);
            Exception innerException = null;
            client.SaveOverwriteDocumentCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    item = CreateCloudItem(args.Result);
                }, evt, ref innerException);
            };
            Task.Run(() =>
            {
                client.SaveOverwriteDocumentAsync(Credentials.Email, Credentials.Token, this.UseBetaService, ReadFully(content), fileId, contentType);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return item;
        }

        /// <summary>
        /// Copies from the stream's current position to its end; a stream already read to the end
        /// gives an empty array.
        /// </summary>
        public static byte[] ReadFully(System.IO.Stream input)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Creates a new document in folderId, or wherever the service places it when folderId is
        /// null, and returns the created item.
        /// </summary>
        public override CloudItem SaveCreateDocument(System.IO.Stream content, string fileName, string contentType = null, string folderId = null)
        {
            var client = CreateClient();
            CloudItem item = null;
            var evt = new ManualResetEvent(false);
            Exception innerException = null;
            client.SaveCreateDocumentOrgCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    item = CreateCloudItem(args.Result);
                }, evt, ref innerException);
            };
            Task.Run(() =>
            {
                client.SaveCreateDocumentOrgAsync(Credentials.Email, Credentials.Token, this.UseBetaService, ReadFully(content), fileName, contentType, folderId);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return item;
        }

        /// <summary>
        /// Reports only the email; Credentials must be set because its properties are read
        /// directly.
        /// </summary>
        public override UserData GetUser()
        {
            var result = new UserData()
            {
                email = Credentials.Email
            };
            return result;
        }

        /// <summary>
        /// The completion handler closes the client before reading args.Result. If the call failed,
        /// that read throws, the exception goes to SetException, and the await rethrows it. There
        /// is no thirty-second limit on this path.
        /// </summary>
        public async Task<CloudItem> GetFileMetadataAsync(string fileId)
        {
            var client = CreateClient();
            var tcs = new TaskCompletionSource<CloudItem>();
            client.GetFileMetadataAsCloudItemCompleted += (sender, args) =>
            {
                try
                {
                    client.Close();
                    var item = CreateCloudItem(args.Result);
                    tcs.SetResult(item);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            };
            client.GetFileMetadataAsCloudItemAsync(Credentials.Email, Credentials.Token, this.UseBetaService, fileId);
            CloudItem item = await tcs.Task;
            if (!tcs.Task.IsCompleted)
            {
                throw tcs.Task.Exception ?? (new Exception("GetFileMetadataAsync failed"));
            }
            return item;
        }

        public override CloudItem GetFileMetadata(string fileId)
        {
            var client = CreateClient();
            var evt = new ManualResetEvent(false);
            CloudItem item = null;
            Exception innerException = null;
            client.GetFileMetadataAsCloudItemCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    item = CreateCloudItem(args.Result);
                }, evt, ref innerException);
            };
            Task.Run(() =>
            {
                client.GetFileMetadataAsCloudItemAsync(Credentials.Email, Credentials.Token, this.UseBetaService, fileId);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return item;
        }

        /// <summary>
        /// Returns the pending task without waiting; both a failure to start the call and a failure
        /// reported on completion fault the task.
        /// </summary>
        public Task<CloudItem> GetFileMetadataReportsDataService(string fileGuid)
        {
            var client = CreateClient();
            var tcs = new TaskCompletionSource<CloudItem>();
            client.GetFileMetadataAsCloudItemCompleted += (sender, args) =>
            {
                try
                {
                    client.Close();
                    var item = CreateCloudItem(args.Result);
                    tcs.SetResult(item);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            };
            Task.Run(() =>
            {
                try
                {
                    client.GetFileMetadataAsCloudItemAsync(Credentials.Email, Credentials.Token, this.UseBetaService, fileGuid);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Tries the HTTP endpoint first; any exception from it, including a timeout, falls back to
        /// the SOAP operation, whose failure is the one thrown.
        /// </summary>
        public override System.IO.Stream GetDocument(string fileId)
        {
            try
            {
                return this.GetDocumentRestApi(fileId);
            }
            catch (Exception)
            {
                return this.GetDocumentSoapApi(fileId);
            }
        }

        private System.IO.Stream GetDocumentSoapApi(string fileId)
        {
            var client = CreateClient();
            var evt = new ManualResetEvent(false);
            System.IO.Stream stream = null;
            Exception innerException = null;
            client.GetDocumentCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    // The service returns the whole file as a byte array, so the resulting stream
                    // is memory-backed and seekable.
                    var data = args.Result.fileByteArray;
                    stream = new System.IO.MemoryStream(data);
                }, evt, ref innerException);
            };
            Task.Run(() =>
            {
                client.GetDocumentAsync(Credentials.Email, Credentials.Token, this.UseBetaService, fileId);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return stream;
        }

        /// <summary>
        /// Posts the JSON request to api/GetDocument under the base address chosen at construction;
        /// a non-success status makes EnsureSuccessStatusCode throw HttpRequestException.
        /// </summary>
        public async Task<System.IO.Stream> GetDocumentAsync(string fileId)
        {
            var request = new Drive365GetStreamRequest
            {
                Email = Credentials.Email,
                Token = Credentials.Token,
                UseBeta = this.UseBetaService,
                FileId = fileId
            };
            var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync("api/GetDocument", content);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        /// <summary>
        /// Blocking form of the HTTP fetch, held to the same thirty-second wait. The SOAP client
        /// created here sends no request and only gives WaitThenClose a channel to close or abort.
        /// </summary>
        private System.IO.Stream GetDocumentRestApi(string fileId)
        {
            var client = CreateClient();
            var evt = new ManualResetEvent(false);
            System.IO.Stream stream = null;
            Exception innerException = null;
            Task.Run(() =>
            {
                var request = new Drive365GetStreamRequest
                {
                    Email = Credentials.Email,
                    Token = Credentials.Token,
                    UseBeta = this.UseBetaService,
                    FileId = fileId
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    var result = httpClient.PostAsync("api/GetDocument", content).Result;

                    // A non-success status is turned into an exception so that GetDocument falls
                    // back to SOAP.
                    if (!result.IsSuccessStatusCode)
                    {
                        throw new Exception("RestApi failed to get document");
                    }
                    stream = result.Content.ReadAsStreamAsync().Result;
                }, evt, ref innerException);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return stream;
        }

        /// <summary>
        /// Makes two separate service calls keyed by item.Id, metadata first and then content, each
        /// with its own wait.
        /// </summary>
        public override CloudFileData GetDocument(CloudItem item)
        {
            var cloudFileData = new CloudFileData()
            {
                cloudItem = GetFileMetadata(item.Id),
                fileStream = GetDocument(item.Id)
            };
            return cloudFileData;
        }

        /// <summary>
        /// Returns the service's own success flag; a service fault is rethrown instead.
        /// </summary>
        public override bool DeleteFile(CloudItem item)
        {
            var client = CreateClient();
            var evt = new ManualResetEvent(false);
            var result = false;
            Exception innerException = null;
            client.DeleteFileCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    result = args.Result;
                }, evt, ref innerException);
            };
            Task.Run(() =>
            {
                client.DeleteFileAsync(Credentials.Email, Credentials.Token, this.UseBetaService, item.Id);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return result;
        }

        /// <summary>
        /// Clears the credentials and the cached subscription; the HTTP client and the mode flags
        /// remain.
        /// </summary>
        public void SignOut()
        {
            Credentials = null;
            SubscriptionResponse = null;
        }

        /// <summary>
        /// Returns a fixed address that the beta flags and ServiceBaseAddress do not affect.
        /// </summary>
        public override string GetLogOutEndpoint()
        {
            return "https://www.docservice.example/ups/Account/SignOutAccount";
        }

        /// <summary>
        /// Runs action, records any exception through the ref parameter, and sets evt in finally so
        /// the waiting thread is released on failure too. Because innerException is the caller's
        /// captured variable, it is written before evt is set and is visible once WaitOne returns.
        /// </summary>
        private Exception TryGetExceptionAndSetResetEvent(Action action, ManualResetEvent evt, ref Exception innerException)
        {
            try
            {
                if (action != null) action();
            }
            catch (Exception ex)
            {
                innerException = ex;
            }
            finally
            {
                evt.Set();
            }
            return innerException;
        }

        // A call that does not answer in thirty seconds is aborted and fails; one that answered closes its client
        internal static void WaitThenClose(WaitHandle evt, ICommunicationObject client)
        {
            if (!evt.WaitOne(30000))
            {
                client.Abort();
                throw new TimeoutException();
            }
            client.Close();
        }

        /// <summary>
        /// Sends the rename through the service's project-rename operation using item.Id and
        /// returns that operation's boolean.
        /// </summary>
        public override bool RenameItem(CloudItem item, string newName)
        {
            var client = CreateClient();
            var evt = new ManualResetEvent(false);
            bool result = false;
            Exception innerException = null;
            client.RenameProjectCompleted += (sender, args) =>
            {
                innerException = TryGetExceptionAndSetResetEvent(() =>
                {
                    result = args.Result;
                }, evt, ref innerException);
            };
            Task.Run(() =>
            {
                client.RenameProjectAsync(Credentials.Email, Credentials.Token, this.UseBetaService, item.Id, newName);
            });
            WaitThenClose(evt, client);
            if (innerException != null)
            {
                throw innerException;
            }
            return result;
        }

        [Obsolete("It is best advised to retrieve files in a folder based manner, using ListFilesInFolder() in conjunction with GetRootFolderId()")]
        public override List<CloudItem> ListAllFiles(IEnumerable<string> fileExtensions)
        {
            throw new NotImplementedException();
        }

        public override int GetFileSize(string fileId)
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

        public override bool GrantCollaboratorAccess(string fileId, List<CloudFileCollaborator> list)
        {
            throw new NotImplementedException();
        }

        public override CloudItem CreateFolder(string folderName, string folderId = null)
        {
            throw new NotImplementedException();
        }
    }
}
