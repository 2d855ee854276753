namespace PrinoZa.Drive365ServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://www.cloudplanner.example/drive365service/", ConfigurationName="Drive365ServiceReference.ProjectsManagementServiceSoap")]
    public interface ProjectsManagementServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/GetRootFolderId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetRootFolderId(string email, string token, bool useBetaVersion, System.AsyncCallback callback, object asyncState);
        
        string EndGetRootFolderId(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/GetFolderIdByName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetFolderIdByName(string email, string token, bool useBetaVersion, string name, System.AsyncCallback callback, object asyncState);
        
        string EndGetFolderIdByName(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/ListFilesInPersonalFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginListFilesInPersonalFolder(string email, string token, bool useBetaVersion, System.AsyncCallback callback, object asyncState);
        
        CloudItem[] EndListFilesInPersonalFolder(out decimal folderSizeMb, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/GetDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetDocument(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState);
        
        CloudFileData EndGetDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/GetFileMetadataAsCloudItem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetFileMetadataAsCloudItem(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState);
        
        CloudItem EndGetFileMetadataAsCloudItem(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/SaveOverwriteDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSaveOverwriteDocument(SaveOverwriteDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveOverwriteDocumentResponse EndSaveOverwriteDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/SaveCreateDocument", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSaveCreateDocument(SaveCreateDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveCreateDocumentResponse EndSaveCreateDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/SaveCreateDocumentOrg", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginSaveCreateDocumentOrg(SaveCreateDocumentOrgRequest request, System.AsyncCallback callback, object asyncState);
        
        SaveCreateDocumentOrgResponse EndSaveCreateDocumentOrg(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/DeleteFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginDeleteFile(string email, string token, bool useBetaVersion, string fileId, System.AsyncCallback callback, object asyncState);
        
        bool EndDeleteFile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/BulkDeleteFoldersByIDs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginBulkDeleteFoldersByIDs(bool useBetaVersion, string[] folderIDs, System.AsyncCallback callback, object asyncState);
        
        bool EndBulkDeleteFoldersByIDs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/CreateOrganizationFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginCreateOrganizationFolder(string email, string token, string organizationId, bool useBetaVersion, System.AsyncCallback callback, object asyncState);
        
        string EndCreateOrganizationFolder(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/ListFilesInOrganizationFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginListFilesInOrganizationFolder(string email, string token, bool useBetaVersion, string folderId, System.AsyncCallback callback, object asyncState);
        
        CloudItem[] EndListFilesInOrganizationFolder(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/RenameProject", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginRenameProject(string email, string token, bool useBetaVersion, string fileId, string newName, System.AsyncCallback callback, object asyncState);
        
        bool EndRenameProject(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/RenameIndividualFolderTo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginRenameIndividualFolderTo(string email, string token, bool useBetaVersion, string folderId, string newName, System.AsyncCallback callback, object asyncState);
        
        bool EndRenameIndividualFolderTo(System.IAsyncResult result);
    }
}
