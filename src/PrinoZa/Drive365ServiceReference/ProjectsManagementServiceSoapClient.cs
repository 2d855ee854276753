namespace PrinoZa.Drive365ServiceReference {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ProjectsManagementServiceSoapClient : System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>, PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap {
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginGetRootFolderIdDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndGetRootFolderIdDelegate;
        
        private System.Threading.SendOrPostCallback onGetRootFolderIdCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginGetFolderIdByNameDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndGetFolderIdByNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetFolderIdByNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginListFilesInPersonalFolderDelegate;

        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndListFilesInPersonalFolderDelegate;
        
        private System.Threading.SendOrPostCallback onListFilesInPersonalFolderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginGetDocumentDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndGetDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onGetDocumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginGetFileMetadataAsCloudItemDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndGetFileMetadataAsCloudItemDelegate;
        
        private System.Threading.SendOrPostCallback onGetFileMetadataAsCloudItemCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginSaveOverwriteDocumentDelegate;

        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndSaveOverwriteDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onSaveOverwriteDocumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginSaveCreateDocumentDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndSaveCreateDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onSaveCreateDocumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginSaveCreateDocumentOrgDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndSaveCreateDocumentOrgDelegate;
        
        private System.Threading.SendOrPostCallback onSaveCreateDocumentOrgCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginDeleteFileDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndDeleteFileDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteFileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginBulkDeleteFoldersByIDsDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndBulkDeleteFoldersByIDsDelegate;
        
        private System.Threading.SendOrPostCallback onBulkDeleteFoldersByIDsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginCreateOrganizationFolderDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndCreateOrganizationFolderDelegate;
        
        private System.Threading.SendOrPostCallback onCreateOrganizationFolderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginListFilesInOrganizationFolderDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndListFilesInOrganizationFolderDelegate;
        
        private System.Threading.SendOrPostCallback onListFilesInOrganizationFolderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginRenameProjectDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndRenameProjectDelegate;
        
        private System.Threading.SendOrPostCallback onRenameProjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginRenameIndividualFolderToDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndRenameIndividualFolderToDelegate;
        
        private System.Threading.SendOrPostCallback onRenameIndividualFolderToCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public ProjectsManagementServiceSoapClient() : 
                base(ProjectsManagementServiceSoapClient.GetDefaultBinding(), ProjectsManagementServiceSoapClient.GetDefaultEndpointAddress()) {
        }
        
        public ProjectsManagementServiceSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(ProjectsManagementServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), ProjectsManagementServiceSoapClient.GetEndpointAddress(endpointConfiguration)) {
        }
        
        public ProjectsManagementServiceSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(ProjectsManagementServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
        }
        
        public ProjectsManagementServiceSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(ProjectsManagementServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
        }
        
        public ProjectsManagementServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieContainerBindingElement.");
                }
            }
        }

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.GetRootFolderIdCompletedEventArgs> GetRootFolderIdCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.GetFolderIdByNameCompletedEventArgs> GetFolderIdByNameCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.ListFilesInPersonalFolderCompletedEventArgs> ListFilesInPersonalFolderCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.GetDocumentCompletedEventArgs> GetDocumentCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.GetFileMetadataAsCloudItemCompletedEventArgs> GetFileMetadataAsCloudItemCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentCompletedEventArgs> SaveOverwriteDocumentCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.SaveCreateDocumentCompletedEventArgs> SaveCreateDocumentCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgCompletedEventArgs> SaveCreateDocumentOrgCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.DeleteFileCompletedEventArgs> DeleteFileCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.BulkDeleteFoldersByIDsCompletedEventArgs> BulkDeleteFoldersByIDsCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.CreateOrganizationFolderCompletedEventArgs> CreateOrganizationFolderCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.ListFilesInOrganizationFolderCompletedEventArgs> ListFilesInOrganizationFolderCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.RenameProjectCompletedEventArgs> RenameProjectCompleted;

        public event System.EventHandler<PrinoZa.Drive365ServiceReference.RenameIndividualFolderToCompletedEventArgs> RenameIndividualFolderToCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginGetRootFolderId(string email, string token, bool useBetaVersion, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRootFolderId(email, token, useBetaVersion, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndGetRootFolderId(System.IAsyncResult result) {
            return base.Channel.EndGetRootFolderId(result);
        }
        
        private System.IAsyncResult OnBeginGetRootFolderId(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginGetRootFolderId(email, token, useBetaVersion, callback, asyncState);
        }
        
        private object[] OnEndGetRootFolderId(System.IAsyncResult result) {
            string retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndGetRootFolderId(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRootFolderIdCompleted(object state) {
            if ((this.GetRootFolderIdCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRootFolderIdCompleted(this, new PrinoZa.Drive365ServiceReference.GetRootFolderIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRootFolderIdAsync(string email, string token, bool useBetaVersion) {
            this.GetRootFolderIdAsync(email, token, useBetaVersion, null);
        }
        
        public void GetRootFolderIdAsync(string email, string token, bool useBetaVersion, object userState) {
            if ((this.onBeginGetRootFolderIdDelegate == null)) {
                this.onBeginGetRootFolderIdDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginGetRootFolderId);
            }
            if ((this.onEndGetRootFolderIdDelegate == null)) {
                this.onEndGetRootFolderIdDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndGetRootFolderId);
            }
            if ((this.onGetRootFolderIdCompletedDelegate == null)) {
                this.onGetRootFolderIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRootFolderIdCompleted);
            }
            base.InvokeAsync(this.onBeginGetRootFolderIdDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion}, this.onEndGetRootFolderIdDelegate, this.onGetRootFolderIdCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginGetFolderIdByName(string email, string token, bool useBetaVersion, string name, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetFolderIdByName(email, token, useBetaVersion, name, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndGetFolderIdByName(System.IAsyncResult result) {
            return base.Channel.EndGetFolderIdByName(result);
        }
        
        private System.IAsyncResult OnBeginGetFolderIdByName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            string name = ((string)(inValues[3]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginGetFolderIdByName(email, token, useBetaVersion, name, callback, asyncState);
        }
        
        private object[] OnEndGetFolderIdByName(System.IAsyncResult result) {
            string retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndGetFolderIdByName(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetFolderIdByNameCompleted(object state) {
            if ((this.GetFolderIdByNameCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetFolderIdByNameCompleted(this, new PrinoZa.Drive365ServiceReference.GetFolderIdByNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetFolderIdByNameAsync(string email, string token, bool useBetaVersion, string name) {
            this.GetFolderIdByNameAsync(email, token, useBetaVersion, name, null);
        }
        
        public void GetFolderIdByNameAsync(string email, string token, bool useBetaVersion, string name, object userState) {
            if ((this.onBeginGetFolderIdByNameDelegate == null)) {
                this.onBeginGetFolderIdByNameDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginGetFolderIdByName);
            }
            if ((this.onEndGetFolderIdByNameDelegate == null)) {
                this.onEndGetFolderIdByNameDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndGetFolderIdByName);
            }
            if ((this.onGetFolderIdByNameCompletedDelegate == null)) {
                this.onGetFolderIdByNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetFolderIdByNameCompleted);
            }
            base.InvokeAsync(this.onBeginGetFolderIdByNameDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        name}, this.onEndGetFolderIdByNameDelegate, this.onGetFolderIdByNameCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginListFilesInPersonalFolder(string email, string token, bool useBetaVersion, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListFilesInPersonalFolder(email, token, useBetaVersion, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrinoZa.Drive365ServiceReference.CloudItem[] PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndListFilesInPersonalFolder(out decimal folderSizeMb, System.IAsyncResult result) {
            return base.Channel.EndListFilesInPersonalFolder(out folderSizeMb, result);
        }

        private System.IAsyncResult OnBeginListFilesInPersonalFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginListFilesInPersonalFolder(email, token, useBetaVersion, callback, asyncState);
        }
        
        private object[] OnEndListFilesInPersonalFolder(System.IAsyncResult result) {
            decimal folderSizeMb = base.GetDefaultValueForInitialization<decimal>();
            PrinoZa.Drive365ServiceReference.CloudItem[] retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndListFilesInPersonalFolder(out folderSizeMb, result);
            return new object[] {
                    folderSizeMb,
                    retVal};
        }
        
        private void OnListFilesInPersonalFolderCompleted(object state) {
            if ((this.ListFilesInPersonalFolderCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListFilesInPersonalFolderCompleted(this, new PrinoZa.Drive365ServiceReference.ListFilesInPersonalFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListFilesInPersonalFolderAsync(string email, string token, bool useBetaVersion) {
            this.ListFilesInPersonalFolderAsync(email, token, useBetaVersion, null);
        }
        
        public void ListFilesInPersonalFolderAsync(string email, string token, bool useBetaVersion, object userState) {
            if ((this.onBeginListFilesInPersonalFolderDelegate == null)) {
                this.onBeginListFilesInPersonalFolderDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginListFilesInPersonalFolder);
            }
            if ((this.onEndListFilesInPersonalFolderDelegate == null)) {
                this.onEndListFilesInPersonalFolderDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndListFilesInPersonalFolder);
            }
            if ((this.onListFilesInPersonalFolderCompletedDelegate == null)) {
                this.onListFilesInPersonalFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListFilesInPersonalFolderCompleted);
            }
            base.InvokeAsync(this.onBeginListFilesInPersonalFolderDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion}, this.onEndListFilesInPersonalFolderDelegate, this.onListFilesInPersonalFolderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginGetDocument(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDocument(email, token, useBetaVersion, fileId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrinoZa.Drive365ServiceReference.CloudFileData PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndGetDocument(System.IAsyncResult result) {
            return base.Channel.EndGetDocument(result);
        }
        
        private System.IAsyncResult OnBeginGetDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            string fileId = ((string)(inValues[3]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginGetDocument(email, token, useBetaVersion, fileId, callback, asyncState);
        }
        
        private object[] OnEndGetDocument(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.CloudFileData retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndGetDocument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDocumentCompleted(object state) {
            if ((this.GetDocumentCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDocumentCompleted(this, new PrinoZa.Drive365ServiceReference.GetDocumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDocumentAsync(string email, string token, bool useBetaVersion, string fileId) {
            this.GetDocumentAsync(email, token, useBetaVersion, fileId, null);
        }
        
        public void GetDocumentAsync(string email, string token, bool useBetaVersion, string fileId, object userState) {
            if ((this.onBeginGetDocumentDelegate == null)) {
                this.onBeginGetDocumentDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginGetDocument);
            }
            if ((this.onEndGetDocumentDelegate == null)) {
                this.onEndGetDocumentDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndGetDocument);
            }
            if ((this.onGetDocumentCompletedDelegate == null)) {
                this.onGetDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginGetDocumentDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        fileId}, this.onEndGetDocumentDelegate, this.onGetDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginGetFileMetadataAsCloudItem(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetFileMetadataAsCloudItem(email, token, useBetaVersion, fileId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrinoZa.Drive365ServiceReference.CloudItem PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndGetFileMetadataAsCloudItem(System.IAsyncResult result) {
            return base.Channel.EndGetFileMetadataAsCloudItem(result);
        }
        
        private System.IAsyncResult OnBeginGetFileMetadataAsCloudItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            string fileId = ((string)(inValues[3]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginGetFileMetadataAsCloudItem(email, token, useBetaVersion, fileId, callback, asyncState);
        }
        
        private object[] OnEndGetFileMetadataAsCloudItem(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.CloudItem retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndGetFileMetadataAsCloudItem(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetFileMetadataAsCloudItemCompleted(object state) {
            if ((this.GetFileMetadataAsCloudItemCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetFileMetadataAsCloudItemCompleted(this, new PrinoZa.Drive365ServiceReference.GetFileMetadataAsCloudItemCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetFileMetadataAsCloudItemAsync(string email, string token, bool useBetaVersion, string fileId) {
            this.GetFileMetadataAsCloudItemAsync(email, token, useBetaVersion, fileId, null);
        }
        
        public void GetFileMetadataAsCloudItemAsync(string email, string token, bool useBetaVersion, string fileId, object userState) {
            if ((this.onBeginGetFileMetadataAsCloudItemDelegate == null)) {
                this.onBeginGetFileMetadataAsCloudItemDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginGetFileMetadataAsCloudItem);
            }
            if ((this.onEndGetFileMetadataAsCloudItemDelegate == null)) {
                this.onEndGetFileMetadataAsCloudItemDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndGetFileMetadataAsCloudItem);
            }
            if ((this.onGetFileMetadataAsCloudItemCompletedDelegate == null)) {
                this.onGetFileMetadataAsCloudItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetFileMetadataAsCloudItemCompleted);
            }
            base.InvokeAsync(this.onBeginGetFileMetadataAsCloudItemDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        fileId}, this.onEndGetFileMetadataAsCloudItemDelegate, this.onGetFileMetadataAsCloudItemCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginSaveOverwriteDocument(PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveOverwriteDocument(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveOverwriteDocument(string email, string token, bool useBetaVersion, byte[] content, string fileId, string contentType, System.AsyncCallback callback, object asyncState) {
            PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentRequest inValue = new PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentRequest();
            inValue.email = email;
            inValue.token = token;
            inValue.useBetaVersion = useBetaVersion;
            inValue.content = content;
            inValue.fileId = fileId;
            inValue.contentType = contentType;
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginSaveOverwriteDocument(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentResponse PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndSaveOverwriteDocument(System.IAsyncResult result) {
            return base.Channel.EndSaveOverwriteDocument(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private PrinoZa.Drive365ServiceReference.CloudItem EndSaveOverwriteDocument(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentResponse retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndSaveOverwriteDocument(result);
            return retVal.SaveOverwriteDocumentResult;
        }
        
        private System.IAsyncResult OnBeginSaveOverwriteDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            byte[] content = ((byte[])(inValues[3]));
            string fileId = ((string)(inValues[4]));
            string contentType = ((string)(inValues[5]));
            return this.BeginSaveOverwriteDocument(email, token, useBetaVersion, content, fileId, contentType, callback, asyncState);
        }
        
        private object[] OnEndSaveOverwriteDocument(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.CloudItem retVal = this.EndSaveOverwriteDocument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveOverwriteDocumentCompleted(object state) {
            if ((this.SaveOverwriteDocumentCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveOverwriteDocumentCompleted(this, new PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveOverwriteDocumentAsync(string email, string token, bool useBetaVersion, byte[] content, string fileId, string contentType) {
            this.SaveOverwriteDocumentAsync(email, token, useBetaVersion, content, fileId, contentType, null);
        }
        
        public void SaveOverwriteDocumentAsync(string email, string token, bool useBetaVersion, byte[] content, string fileId, string contentType, object userState) {
            if ((this.onBeginSaveOverwriteDocumentDelegate == null)) {
                this.onBeginSaveOverwriteDocumentDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginSaveOverwriteDocument);
            }
            if ((this.onEndSaveOverwriteDocumentDelegate == null)) {
                this.onEndSaveOverwriteDocumentDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndSaveOverwriteDocument);
            }
            if ((this.onSaveOverwriteDocumentCompletedDelegate == null)) {
                this.onSaveOverwriteDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveOverwriteDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginSaveOverwriteDocumentDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        content,
                        fileId,
                        contentType}, this.onEndSaveOverwriteDocumentDelegate, this.onSaveOverwriteDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginSaveCreateDocument(PrinoZa.Drive365ServiceReference.SaveCreateDocumentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveCreateDocument(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveCreateDocument(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId, System.AsyncCallback callback, object asyncState) {
            PrinoZa.Drive365ServiceReference.SaveCreateDocumentRequest inValue = new PrinoZa.Drive365ServiceReference.SaveCreateDocumentRequest();
            inValue.email = email;
            inValue.token = token;
            inValue.useBetaVersion = useBetaVersion;
            inValue.content = content;
            inValue.fileName = fileName;
            inValue.contentType = contentType;
            inValue.folderId = folderId;
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginSaveCreateDocument(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrinoZa.Drive365ServiceReference.SaveCreateDocumentResponse PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndSaveCreateDocument(System.IAsyncResult result) {
            return base.Channel.EndSaveCreateDocument(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private PrinoZa.Drive365ServiceReference.CloudItem EndSaveCreateDocument(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.SaveCreateDocumentResponse retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndSaveCreateDocument(result);
            return retVal.SaveCreateDocumentResult;
        }
        
        private System.IAsyncResult OnBeginSaveCreateDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            byte[] content = ((byte[])(inValues[3]));
            string fileName = ((string)(inValues[4]));
            string contentType = ((string)(inValues[5]));
            string folderId = ((string)(inValues[6]));
            return this.BeginSaveCreateDocument(email, token, useBetaVersion, content, fileName, contentType, folderId, callback, asyncState);
        }
        
        private object[] OnEndSaveCreateDocument(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.CloudItem retVal = this.EndSaveCreateDocument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveCreateDocumentCompleted(object state) {
            if ((this.SaveCreateDocumentCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveCreateDocumentCompleted(this, new PrinoZa.Drive365ServiceReference.SaveCreateDocumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveCreateDocumentAsync(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId) {
            this.SaveCreateDocumentAsync(email, token, useBetaVersion, content, fileName, contentType, folderId, null);
        }
        
        public void SaveCreateDocumentAsync(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId, object userState) {
            if ((this.onBeginSaveCreateDocumentDelegate == null)) {
                this.onBeginSaveCreateDocumentDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginSaveCreateDocument);
            }
            if ((this.onEndSaveCreateDocumentDelegate == null)) {
                this.onEndSaveCreateDocumentDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndSaveCreateDocument);
            }
            if ((this.onSaveCreateDocumentCompletedDelegate == null)) {
                this.onSaveCreateDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveCreateDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginSaveCreateDocumentDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        content,
                        fileName,
                        contentType,
                        folderId}, this.onEndSaveCreateDocumentDelegate, this.onSaveCreateDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginSaveCreateDocumentOrg(PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveCreateDocumentOrg(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveCreateDocumentOrg(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId, System.AsyncCallback callback, object asyncState) {
            PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgRequest inValue = new PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgRequest();
            inValue.email = email;
            inValue.token = token;
            inValue.useBetaVersion = useBetaVersion;
            inValue.content = content;
            inValue.fileName = fileName;
            inValue.contentType = contentType;
            inValue.folderId = folderId;
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginSaveCreateDocumentOrg(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgResponse PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndSaveCreateDocumentOrg(System.IAsyncResult result) {
            return base.Channel.EndSaveCreateDocumentOrg(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private PrinoZa.Drive365ServiceReference.CloudItem EndSaveCreateDocumentOrg(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgResponse retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndSaveCreateDocumentOrg(result);
            return retVal.SaveCreateDocumentOrgResult;
        }
        
        private System.IAsyncResult OnBeginSaveCreateDocumentOrg(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            byte[] content = ((byte[])(inValues[3]));
            string fileName = ((string)(inValues[4]));
            string contentType = ((string)(inValues[5]));
            string folderId = ((string)(inValues[6]));
            return this.BeginSaveCreateDocumentOrg(email, token, useBetaVersion, content, fileName, contentType, folderId, callback, asyncState);
        }
        
        private object[] OnEndSaveCreateDocumentOrg(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.CloudItem retVal = this.EndSaveCreateDocumentOrg(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveCreateDocumentOrgCompleted(object state) {
            if ((this.SaveCreateDocumentOrgCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveCreateDocumentOrgCompleted(this, new PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveCreateDocumentOrgAsync(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId) {
            this.SaveCreateDocumentOrgAsync(email, token, useBetaVersion, content, fileName, contentType, folderId, null);
        }
        
        public void SaveCreateDocumentOrgAsync(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId, object userState) {
            if ((this.onBeginSaveCreateDocumentOrgDelegate == null)) {
                this.onBeginSaveCreateDocumentOrgDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginSaveCreateDocumentOrg);
            }
            if ((this.onEndSaveCreateDocumentOrgDelegate == null)) {
                this.onEndSaveCreateDocumentOrgDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndSaveCreateDocumentOrg);
            }
            if ((this.onSaveCreateDocumentOrgCompletedDelegate == null)) {
                this.onSaveCreateDocumentOrgCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveCreateDocumentOrgCompleted);
            }
            base.InvokeAsync(this.onBeginSaveCreateDocumentOrgDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        content,
                        fileName,
                        contentType,
                        folderId}, this.onEndSaveCreateDocumentOrgDelegate, this.onSaveCreateDocumentOrgCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginDeleteFile(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteFile(email, token, useBetaVersion, fileId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndDeleteFile(System.IAsyncResult result) {
            return base.Channel.EndDeleteFile(result);
        }
        
        private System.IAsyncResult OnBeginDeleteFile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            string fileId = ((string)(inValues[3]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginDeleteFile(email, token, useBetaVersion, fileId, callback, asyncState);
        }
        
        private object[] OnEndDeleteFile(System.IAsyncResult result) {
            bool retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndDeleteFile(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeleteFileCompleted(object state) {
            if ((this.DeleteFileCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteFileCompleted(this, new PrinoZa.Drive365ServiceReference.DeleteFileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteFileAsync(string email, string token, bool useBetaVersion, string fileId) {
            this.DeleteFileAsync(email, token, useBetaVersion, fileId, null);
        }
        
        public void DeleteFileAsync(string email, string token, bool useBetaVersion, string fileId, object userState) {
            if ((this.onBeginDeleteFileDelegate == null)) {
                this.onBeginDeleteFileDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteFile);
            }
            if ((this.onEndDeleteFileDelegate == null)) {
                this.onEndDeleteFileDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndDeleteFile);
            }
            if ((this.onDeleteFileCompletedDelegate == null)) {
                this.onDeleteFileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteFileCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteFileDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        fileId}, this.onEndDeleteFileDelegate, this.onDeleteFileCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginBulkDeleteFoldersByIDs(bool useBetaVersion, string[] folderIDs, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBulkDeleteFoldersByIDs(useBetaVersion, folderIDs, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndBulkDeleteFoldersByIDs(System.IAsyncResult result) {
            return base.Channel.EndBulkDeleteFoldersByIDs(result);
        }
        
        private System.IAsyncResult OnBeginBulkDeleteFoldersByIDs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            bool useBetaVersion = ((bool)(inValues[0]));
            string[] folderIDs = ((string[])(inValues[1]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginBulkDeleteFoldersByIDs(useBetaVersion, folderIDs, callback, asyncState);
        }
        
        private object[] OnEndBulkDeleteFoldersByIDs(System.IAsyncResult result) {
            bool retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndBulkDeleteFoldersByIDs(result);
            return new object[] {
                    retVal};
        }
        
        private void OnBulkDeleteFoldersByIDsCompleted(object state) {
            if ((this.BulkDeleteFoldersByIDsCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.BulkDeleteFoldersByIDsCompleted(this, new PrinoZa.Drive365ServiceReference.BulkDeleteFoldersByIDsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void BulkDeleteFoldersByIDsAsync(bool useBetaVersion, string[] folderIDs) {
            this.BulkDeleteFoldersByIDsAsync(useBetaVersion, folderIDs, null);
        }
        
        public void BulkDeleteFoldersByIDsAsync(bool useBetaVersion, string[] folderIDs, object userState) {
            if ((this.onBeginBulkDeleteFoldersByIDsDelegate == null)) {
                this.onBeginBulkDeleteFoldersByIDsDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginBulkDeleteFoldersByIDs);
            }
            if ((this.onEndBulkDeleteFoldersByIDsDelegate == null)) {
                this.onEndBulkDeleteFoldersByIDsDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndBulkDeleteFoldersByIDs);
            }
            if ((this.onBulkDeleteFoldersByIDsCompletedDelegate == null)) {
                this.onBulkDeleteFoldersByIDsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBulkDeleteFoldersByIDsCompleted);
            }
            base.InvokeAsync(this.onBeginBulkDeleteFoldersByIDsDelegate, new object[] {
                        useBetaVersion,
                        folderIDs}, this.onEndBulkDeleteFoldersByIDsDelegate, this.onBulkDeleteFoldersByIDsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginCreateOrganizationFolder(string email, string token, string organizationId, bool useBetaVersion, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateOrganizationFolder(email, token, organizationId, useBetaVersion, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndCreateOrganizationFolder(System.IAsyncResult result) {
            return base.Channel.EndCreateOrganizationFolder(result);
        }
        
        private System.IAsyncResult OnBeginCreateOrganizationFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            string organizationId = ((string)(inValues[2]));
            bool useBetaVersion = ((bool)(inValues[3]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginCreateOrganizationFolder(email, token, organizationId, useBetaVersion, callback, asyncState);
        }
        
        private object[] OnEndCreateOrganizationFolder(System.IAsyncResult result) {
            string retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndCreateOrganizationFolder(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateOrganizationFolderCompleted(object state) {
            if ((this.CreateOrganizationFolderCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateOrganizationFolderCompleted(this, new PrinoZa.Drive365ServiceReference.CreateOrganizationFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateOrganizationFolderAsync(string email, string token, string organizationId, bool useBetaVersion) {
            this.CreateOrganizationFolderAsync(email, token, organizationId, useBetaVersion, null);
        }
        
        public void CreateOrganizationFolderAsync(string email, string token, string organizationId, bool useBetaVersion, object userState) {
            if ((this.onBeginCreateOrganizationFolderDelegate == null)) {
                this.onBeginCreateOrganizationFolderDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginCreateOrganizationFolder);
            }
            if ((this.onEndCreateOrganizationFolderDelegate == null)) {
                this.onEndCreateOrganizationFolderDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndCreateOrganizationFolder);
            }
            if ((this.onCreateOrganizationFolderCompletedDelegate == null)) {
                this.onCreateOrganizationFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateOrganizationFolderCompleted);
            }
            base.InvokeAsync(this.onBeginCreateOrganizationFolderDelegate, new object[] {
                        email,
                        token,
                        organizationId,
                        useBetaVersion}, this.onEndCreateOrganizationFolderDelegate, this.onCreateOrganizationFolderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginListFilesInOrganizationFolder(string email, string token, bool useBetaVersion, string folderId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListFilesInOrganizationFolder(email, token, useBetaVersion, folderId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrinoZa.Drive365ServiceReference.CloudItem[] PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndListFilesInOrganizationFolder(System.IAsyncResult result) {
            return base.Channel.EndListFilesInOrganizationFolder(result);
        }
        
        private System.IAsyncResult OnBeginListFilesInOrganizationFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            string folderId = ((string)(inValues[3]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginListFilesInOrganizationFolder(email, token, useBetaVersion, folderId, callback, asyncState);
        }
        
        private object[] OnEndListFilesInOrganizationFolder(System.IAsyncResult result) {
            PrinoZa.Drive365ServiceReference.CloudItem[] retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndListFilesInOrganizationFolder(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListFilesInOrganizationFolderCompleted(object state) {
            if ((this.ListFilesInOrganizationFolderCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListFilesInOrganizationFolderCompleted(this, new PrinoZa.Drive365ServiceReference.ListFilesInOrganizationFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListFilesInOrganizationFolderAsync(string email, string token, bool useBetaVersion, string folderId) {
            this.ListFilesInOrganizationFolderAsync(email, token, useBetaVersion, folderId, null);
        }
        
        public void ListFilesInOrganizationFolderAsync(string email, string token, bool useBetaVersion, string folderId, object userState) {
            if ((this.onBeginListFilesInOrganizationFolderDelegate == null)) {
                this.onBeginListFilesInOrganizationFolderDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginListFilesInOrganizationFolder);
            }
            if ((this.onEndListFilesInOrganizationFolderDelegate == null)) {
                this.onEndListFilesInOrganizationFolderDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndListFilesInOrganizationFolder);
            }
            if ((this.onListFilesInOrganizationFolderCompletedDelegate == null)) {
                this.onListFilesInOrganizationFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListFilesInOrganizationFolderCompleted);
            }
            base.InvokeAsync(this.onBeginListFilesInOrganizationFolderDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        folderId}, this.onEndListFilesInOrganizationFolderDelegate, this.onListFilesInOrganizationFolderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginRenameProject(string email, string token, bool useBetaVersion, string fileId, string newName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRenameProject(email, token, useBetaVersion, fileId, newName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndRenameProject(System.IAsyncResult result) {
            return base.Channel.EndRenameProject(result);
        }
        
        private System.IAsyncResult OnBeginRenameProject(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            string fileId = ((string)(inValues[3]));
            string newName = ((string)(inValues[4]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginRenameProject(email, token, useBetaVersion, fileId, newName, callback, asyncState);
        }
        
        private object[] OnEndRenameProject(System.IAsyncResult result) {
            bool retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndRenameProject(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRenameProjectCompleted(object state) {
            if ((this.RenameProjectCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RenameProjectCompleted(this, new PrinoZa.Drive365ServiceReference.RenameProjectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RenameProjectAsync(string email, string token, bool useBetaVersion, string fileId, string newName) {
            this.RenameProjectAsync(email, token, useBetaVersion, fileId, newName, null);
        }
        
        public void RenameProjectAsync(string email, string token, bool useBetaVersion, string fileId, string newName, object userState) {
            if ((this.onBeginRenameProjectDelegate == null)) {
                this.onBeginRenameProjectDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginRenameProject);
            }
            if ((this.onEndRenameProjectDelegate == null)) {
                this.onEndRenameProjectDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndRenameProject);
            }
            if ((this.onRenameProjectCompletedDelegate == null)) {
                this.onRenameProjectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenameProjectCompleted);
            }
            base.InvokeAsync(this.onBeginRenameProjectDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        fileId,
                        newName}, this.onEndRenameProjectDelegate, this.onRenameProjectCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.BeginRenameIndividualFolderTo(string email, string token, bool useBetaVersion, string folderId, string newName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRenameIndividualFolderTo(email, token, useBetaVersion, folderId, newName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap.EndRenameIndividualFolderTo(System.IAsyncResult result) {
            return base.Channel.EndRenameIndividualFolderTo(result);
        }
        
        private System.IAsyncResult OnBeginRenameIndividualFolderTo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            bool useBetaVersion = ((bool)(inValues[2]));
            string folderId = ((string)(inValues[3]));
            string newName = ((string)(inValues[4]));
            return ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).BeginRenameIndividualFolderTo(email, token, useBetaVersion, folderId, newName, callback, asyncState);
        }
        
        private object[] OnEndRenameIndividualFolderTo(System.IAsyncResult result) {
            bool retVal = ((PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap)(this)).EndRenameIndividualFolderTo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRenameIndividualFolderToCompleted(object state) {
            if ((this.RenameIndividualFolderToCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RenameIndividualFolderToCompleted(this, new PrinoZa.Drive365ServiceReference.RenameIndividualFolderToCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RenameIndividualFolderToAsync(string email, string token, bool useBetaVersion, string folderId, string newName) {
            this.RenameIndividualFolderToAsync(email, token, useBetaVersion, folderId, newName, null);
        }
        
        public void RenameIndividualFolderToAsync(string email, string token, bool useBetaVersion, string folderId, string newName, object userState) {
            if ((this.onBeginRenameIndividualFolderToDelegate == null)) {
                this.onBeginRenameIndividualFolderToDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginRenameIndividualFolderTo);
            }
            if ((this.onEndRenameIndividualFolderToDelegate == null)) {
                this.onEndRenameIndividualFolderToDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndRenameIndividualFolderTo);
            }
            if ((this.onRenameIndividualFolderToCompletedDelegate == null)) {
                this.onRenameIndividualFolderToCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenameIndividualFolderToCompleted);
            }
            base.InvokeAsync(this.onBeginRenameIndividualFolderToDelegate, new object[] {
                        email,
                        token,
                        useBetaVersion,
                        folderId,
                        newName}, this.onEndRenameIndividualFolderToDelegate, this.onRenameIndividualFolderToCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap CreateChannel() {
            return new ProjectsManagementServiceSoapClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ProjectsManagementServiceSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.Security.Mode = GetEndpointAddress(endpointConfiguration).Uri.Scheme == "https" ? System.ServiceModel.BasicHttpSecurityMode.Transport : System.ServiceModel.BasicHttpSecurityMode.None;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ProjectsManagementServiceSoap)) {
                return new System.ServiceModel.EndpointAddress(PrinoZa.Drive365Consumer.AtServiceBaseAddress("https://www.cloudplanner.example/drive365beta/ProjectsManagementService.asmx"));
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return ProjectsManagementServiceSoapClient.GetBindingForEndpoint(EndpointConfiguration.ProjectsManagementServiceSoap);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return ProjectsManagementServiceSoapClient.GetEndpointAddress(EndpointConfiguration.ProjectsManagementServiceSoap);
        }
        
        private class ProjectsManagementServiceSoapClientChannel : System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>.ChannelBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap>, PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap {
            
            public ProjectsManagementServiceSoapClientChannel(System.ServiceModel.ClientBase<PrinoZa.Drive365ServiceReference.ProjectsManagementServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetRootFolderId(string email, string token, bool useBetaVersion, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                System.IAsyncResult _result = base.BeginInvoke("GetRootFolderId", _args, callback, asyncState);
                return _result;
            }
            
            public string EndGetRootFolderId(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("GetRootFolderId", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetFolderIdByName(string email, string token, bool useBetaVersion, string name, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                _args[3] = name;
                System.IAsyncResult _result = base.BeginInvoke("GetFolderIdByName", _args, callback, asyncState);
                return _result;
            }
            
            public string EndGetFolderIdByName(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("GetFolderIdByName", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginListFilesInPersonalFolder(string email, string token, bool useBetaVersion, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                System.IAsyncResult _result = base.BeginInvoke("ListFilesInPersonalFolder", _args, callback, asyncState);
                return _result;
            }
            
            public PrinoZa.Drive365ServiceReference.CloudItem[] EndListFilesInPersonalFolder(out decimal folderSizeMb, System.IAsyncResult result) {
                object[] _args = new object[1];
                PrinoZa.Drive365ServiceReference.CloudItem[] _result = ((PrinoZa.Drive365ServiceReference.CloudItem[])(base.EndInvoke("ListFilesInPersonalFolder", _args, result)));
                folderSizeMb = ((decimal)(_args[0]));
                return _result;
            }
            
            public System.IAsyncResult BeginGetDocument(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                _args[3] = fileId;
                System.IAsyncResult _result = base.BeginInvoke("GetDocument", _args, callback, asyncState);
                return _result;
            }
            
            public PrinoZa.Drive365ServiceReference.CloudFileData EndGetDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrinoZa.Drive365ServiceReference.CloudFileData _result = ((PrinoZa.Drive365ServiceReference.CloudFileData)(base.EndInvoke("GetDocument", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetFileMetadataAsCloudItem(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                _args[3] = fileId;
                System.IAsyncResult _result = base.BeginInvoke("GetFileMetadataAsCloudItem", _args, callback, asyncState);
                return _result;
            }
            
            public PrinoZa.Drive365ServiceReference.CloudItem EndGetFileMetadataAsCloudItem(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrinoZa.Drive365ServiceReference.CloudItem _result = ((PrinoZa.Drive365ServiceReference.CloudItem)(base.EndInvoke("GetFileMetadataAsCloudItem", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveOverwriteDocument(PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveOverwriteDocument", _args, callback, asyncState);
                return _result;
            }
            
            public PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentResponse EndSaveOverwriteDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentResponse _result = ((PrinoZa.Drive365ServiceReference.SaveOverwriteDocumentResponse)(base.EndInvoke("SaveOverwriteDocument", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveCreateDocument(PrinoZa.Drive365ServiceReference.SaveCreateDocumentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveCreateDocument", _args, callback, asyncState);
                return _result;
            }
            
            public PrinoZa.Drive365ServiceReference.SaveCreateDocumentResponse EndSaveCreateDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrinoZa.Drive365ServiceReference.SaveCreateDocumentResponse _result = ((PrinoZa.Drive365ServiceReference.SaveCreateDocumentResponse)(base.EndInvoke("SaveCreateDocument", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveCreateDocumentOrg(PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveCreateDocumentOrg", _args, callback, asyncState);
                return _result;
            }
            
            public PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgResponse EndSaveCreateDocumentOrg(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgResponse _result = ((PrinoZa.Drive365ServiceReference.SaveCreateDocumentOrgResponse)(base.EndInvoke("SaveCreateDocumentOrg", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteFile(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                _args[3] = fileId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteFile", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndDeleteFile(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("DeleteFile", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginBulkDeleteFoldersByIDs(bool useBetaVersion, string[] folderIDs, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = useBetaVersion;
                _args[1] = folderIDs;
                System.IAsyncResult _result = base.BeginInvoke("BulkDeleteFoldersByIDs", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndBulkDeleteFoldersByIDs(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("BulkDeleteFoldersByIDs", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateOrganizationFolder(string email, string token, string organizationId, bool useBetaVersion, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = organizationId;
                _args[3] = useBetaVersion;
                System.IAsyncResult _result = base.BeginInvoke("CreateOrganizationFolder", _args, callback, asyncState);
                return _result;
            }
            
            public string EndCreateOrganizationFolder(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("CreateOrganizationFolder", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginListFilesInOrganizationFolder(string email, string token, bool useBetaVersion, string folderId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                _args[3] = folderId;
                System.IAsyncResult _result = base.BeginInvoke("ListFilesInOrganizationFolder", _args, callback, asyncState);
                return _result;
            }
            
            public PrinoZa.Drive365ServiceReference.CloudItem[] EndListFilesInOrganizationFolder(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrinoZa.Drive365ServiceReference.CloudItem[] _result = ((PrinoZa.Drive365ServiceReference.CloudItem[])(base.EndInvoke("ListFilesInOrganizationFolder", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRenameProject(string email, string token, bool useBetaVersion, string fileId, string newName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                _args[3] = fileId;
                _args[4] = newName;
                System.IAsyncResult _result = base.BeginInvoke("RenameProject", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndRenameProject(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("RenameProject", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRenameIndividualFolderTo(string email, string token, bool useBetaVersion, string folderId, string newName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[5];
                _args[0] = email;
                _args[1] = token;
                _args[2] = useBetaVersion;
                _args[3] = folderId;
                _args[4] = newName;
                System.IAsyncResult _result = base.BeginInvoke("RenameIndividualFolderTo", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndRenameIndividualFolderTo(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("RenameIndividualFolderTo", _args, result)));
                return _result;
            }
        }
        
        public enum EndpointConfiguration {
            
            ProjectsManagementServiceSoap,
        }
    }
}
