namespace PrinoZa.OnlineUsersServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://www.cloudplanner.example/drive365service/", ConfigurationName="OnlineUsersServiceReference.OnlineUsersServiceSoap")]
    public interface OnlineUsersServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/GetConnectedUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginGetConnectedUser(string mppId, System.AsyncCallback callback, object asyncState);
        
        string EndGetConnectedUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/ConnectRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginConnectRequest(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState);
        
        bool EndConnectRequest(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/Disconnect", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginDisconnect(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState);
        
        void EndDisconnect(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="https://www.cloudplanner.example/drive365service/CanConnect", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.IAsyncResult BeginCanConnect(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState);
        
        bool EndCanConnect(System.IAsyncResult result);
    }
}
