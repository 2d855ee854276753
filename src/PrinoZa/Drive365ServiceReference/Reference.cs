namespace PrinoZa.Drive365ServiceReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://www.cloudplanner.example/drive365service/")]
    public partial class CloudItem {
        
        private string idField;
        
        private string uniqueIdField;
        
        private string nameField;
        
        private bool isFolderField;
        
        private string fileVersionField;
        
        private string lastEditedField;
        
        private System.Nullable<System.DateTime> lastEditedDateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string UniqueId {
            get {
                return this.uniqueIdField;
            }
            set {
                this.uniqueIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool isFolder {
            get {
                return this.isFolderField;
            }
            set {
                this.isFolderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string fileVersion {
            get {
                return this.fileVersionField;
            }
            set {
                this.fileVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string lastEdited {
            get {
                return this.lastEditedField;
            }
            set {
                this.lastEditedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<System.DateTime> LastEditedDate {
            get {
                return this.lastEditedDateField;
            }
            set {
                this.lastEditedDateField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://www.cloudplanner.example/drive365service/")]
    public partial class CloudFileData {
        
        private byte[] fileByteArrayField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=0)]
        public byte[] fileByteArray {
            get {
                return this.fileByteArrayField;
            }
            set {
                this.fileByteArrayField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveOverwriteDocument", WrapperNamespace="https://www.cloudplanner.example/drive365service/", IsWrapped=true)]
    public partial class SaveOverwriteDocumentRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=0)]
        public string email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=1)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=2)]
        public bool useBetaVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] content;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=4)]
        public string fileId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=5)]
        public string contentType;
        
        public SaveOverwriteDocumentRequest() {
        }
        
        public SaveOverwriteDocumentRequest(string email, string token, bool useBetaVersion, byte[] content, string fileId, string contentType) {
            this.email = email;
            this.token = token;
            this.useBetaVersion = useBetaVersion;
            this.content = content;
            this.fileId = fileId;
            this.contentType = contentType;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveOverwriteDocumentResponse", WrapperNamespace="https://www.cloudplanner.example/drive365service/", IsWrapped=true)]
    public partial class SaveOverwriteDocumentResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=0)]
        public PrinoZa.Drive365ServiceReference.CloudItem SaveOverwriteDocumentResult;
        
        public SaveOverwriteDocumentResponse() {
        }
        
        public SaveOverwriteDocumentResponse(PrinoZa.Drive365ServiceReference.CloudItem SaveOverwriteDocumentResult) {
            this.SaveOverwriteDocumentResult = SaveOverwriteDocumentResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveCreateDocument", WrapperNamespace="https://www.cloudplanner.example/drive365service/", IsWrapped=true)]
    public partial class SaveCreateDocumentRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=0)]
        public string email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=1)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=2)]
        public bool useBetaVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] content;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=4)]
        public string fileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=5)]
        public string contentType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=6)]
        public string folderId;
        
        public SaveCreateDocumentRequest() {
        }
        
        public SaveCreateDocumentRequest(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId) {
            this.email = email;
            this.token = token;
            this.useBetaVersion = useBetaVersion;
            this.content = content;
            this.fileName = fileName;
            this.contentType = contentType;
            this.folderId = folderId;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveCreateDocumentResponse", WrapperNamespace="https://www.cloudplanner.example/drive365service/", IsWrapped=true)]
    public partial class SaveCreateDocumentResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=0)]
        public PrinoZa.Drive365ServiceReference.CloudItem SaveCreateDocumentResult;
        
        public SaveCreateDocumentResponse() {
        }
        
        public SaveCreateDocumentResponse(PrinoZa.Drive365ServiceReference.CloudItem SaveCreateDocumentResult) {
            this.SaveCreateDocumentResult = SaveCreateDocumentResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveCreateDocumentOrg", WrapperNamespace="https://www.cloudplanner.example/drive365service/", IsWrapped=true)]
    public partial class SaveCreateDocumentOrgRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=0)]
        public string email;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=1)]
        public string token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=2)]
        public bool useBetaVersion;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=3)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] content;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=4)]
        public string fileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=5)]
        public string contentType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=6)]
        public string folderId;
        
        public SaveCreateDocumentOrgRequest() {
        }
        
        public SaveCreateDocumentOrgRequest(string email, string token, bool useBetaVersion, byte[] content, string fileName, string contentType, string folderId) {
            this.email = email;
            this.token = token;
            this.useBetaVersion = useBetaVersion;
            this.content = content;
            this.fileName = fileName;
            this.contentType = contentType;
            this.folderId = folderId;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveCreateDocumentOrgResponse", WrapperNamespace="https://www.cloudplanner.example/drive365service/", IsWrapped=true)]
    public partial class SaveCreateDocumentOrgResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://www.cloudplanner.example/drive365service/", Order=0)]
        public PrinoZa.Drive365ServiceReference.CloudItem SaveCreateDocumentOrgResult;
        
        public SaveCreateDocumentOrgResponse() {
        }
        
        public SaveCreateDocumentOrgResponse(PrinoZa.Drive365ServiceReference.CloudItem SaveCreateDocumentOrgResult) {
            this.SaveCreateDocumentOrgResult = SaveCreateDocumentOrgResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetRootFolderIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetRootFolderIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetFolderIdByNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetFolderIdByNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ListFilesInPersonalFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ListFilesInPersonalFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PrinoZa.Drive365ServiceReference.CloudItem[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PrinoZa.Drive365ServiceReference.CloudItem[])(this.results[1]));
            }
        }
        
        public decimal folderSizeMb {
            get {
                base.RaiseExceptionIfNecessary();
                return ((decimal)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PrinoZa.Drive365ServiceReference.CloudFileData Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PrinoZa.Drive365ServiceReference.CloudFileData)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetFileMetadataAsCloudItemCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetFileMetadataAsCloudItemCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PrinoZa.Drive365ServiceReference.CloudItem Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PrinoZa.Drive365ServiceReference.CloudItem)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SaveOverwriteDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveOverwriteDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PrinoZa.Drive365ServiceReference.CloudItem Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PrinoZa.Drive365ServiceReference.CloudItem)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SaveCreateDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveCreateDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PrinoZa.Drive365ServiceReference.CloudItem Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PrinoZa.Drive365ServiceReference.CloudItem)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SaveCreateDocumentOrgCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveCreateDocumentOrgCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PrinoZa.Drive365ServiceReference.CloudItem Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PrinoZa.Drive365ServiceReference.CloudItem)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DeleteFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public DeleteFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class BulkDeleteFoldersByIDsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public BulkDeleteFoldersByIDsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class CreateOrganizationFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public CreateOrganizationFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ListFilesInOrganizationFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ListFilesInOrganizationFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PrinoZa.Drive365ServiceReference.CloudItem[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((PrinoZa.Drive365ServiceReference.CloudItem[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class RenameProjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public RenameProjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class RenameIndividualFolderToCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public RenameIndividualFolderToCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
