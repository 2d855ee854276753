namespace PrinoZa.OnlineUsersServiceReference {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class OnlineUsersServiceSoapClient : System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>, PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap {
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate onBeginGetConnectedUserDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate onEndGetConnectedUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetConnectedUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate onBeginConnectRequestDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate onEndConnectRequestDelegate;
        
        private System.Threading.SendOrPostCallback onConnectRequestCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate onBeginDisconnectDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate onEndDisconnectDelegate;
        
        private System.Threading.SendOrPostCallback onDisconnectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate onBeginCanConnectDelegate;
        
        private System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate onEndCanConnectDelegate;
        
        private System.Threading.SendOrPostCallback onCanConnectCompletedDelegate;
        
        public OnlineUsersServiceSoapClient() : 
                base(OnlineUsersServiceSoapClient.GetDefaultBinding(), OnlineUsersServiceSoapClient.GetDefaultEndpointAddress()) {
        }
        
        public event System.EventHandler<PrinoZa.OnlineUsersServiceReference.GetConnectedUserCompletedEventArgs> GetConnectedUserCompleted;
        
        public event System.EventHandler<PrinoZa.OnlineUsersServiceReference.ConnectRequestCompletedEventArgs> ConnectRequestCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisconnectCompleted;
        
        public event System.EventHandler<PrinoZa.OnlineUsersServiceReference.CanConnectCompletedEventArgs> CanConnectCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.BeginGetConnectedUser(string mppId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConnectedUser(mppId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.EndGetConnectedUser(System.IAsyncResult result) {
            return base.Channel.EndGetConnectedUser(result);
        }
        
        private System.IAsyncResult OnBeginGetConnectedUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string mppId = ((string)(inValues[0]));
            return ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).BeginGetConnectedUser(mppId, callback, asyncState);
        }
        
        private object[] OnEndGetConnectedUser(System.IAsyncResult result) {
            string retVal = ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).EndGetConnectedUser(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetConnectedUserCompleted(object state) {
            if ((this.GetConnectedUserCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetConnectedUserCompleted(this, new PrinoZa.OnlineUsersServiceReference.GetConnectedUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetConnectedUserAsync(string mppId) {
            this.GetConnectedUserAsync(mppId, null);
        }
        
        public void GetConnectedUserAsync(string mppId, object userState) {
            if ((this.onBeginGetConnectedUserDelegate == null)) {
                this.onBeginGetConnectedUserDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate(this.OnBeginGetConnectedUser);
            }
            if ((this.onEndGetConnectedUserDelegate == null)) {
                this.onEndGetConnectedUserDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate(this.OnEndGetConnectedUser);
            }
            if ((this.onGetConnectedUserCompletedDelegate == null)) {
                this.onGetConnectedUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetConnectedUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetConnectedUserDelegate, new object[] {
                        mppId}, this.onEndGetConnectedUserDelegate, this.onGetConnectedUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.BeginConnectRequest(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginConnectRequest(email, token, mppId, guid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.EndConnectRequest(System.IAsyncResult result) {
            return base.Channel.EndConnectRequest(result);
        }
        
        private System.IAsyncResult OnBeginConnectRequest(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            string mppId = ((string)(inValues[2]));
            string guid = ((string)(inValues[3]));
            return ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).BeginConnectRequest(email, token, mppId, guid, callback, asyncState);
        }
        
        private object[] OnEndConnectRequest(System.IAsyncResult result) {
            bool retVal = ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).EndConnectRequest(result);
            return new object[] {
                    retVal};
        }
        
        private void OnConnectRequestCompleted(object state) {
            if ((this.ConnectRequestCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ConnectRequestCompleted(this, new PrinoZa.OnlineUsersServiceReference.ConnectRequestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ConnectRequestAsync(string email, string token, string mppId, string guid) {
            this.ConnectRequestAsync(email, token, mppId, guid, null);
        }
        
        public void ConnectRequestAsync(string email, string token, string mppId, string guid, object userState) {
            if ((this.onBeginConnectRequestDelegate == null)) {
                this.onBeginConnectRequestDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate(this.OnBeginConnectRequest);
            }
            if ((this.onEndConnectRequestDelegate == null)) {
                this.onEndConnectRequestDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate(this.OnEndConnectRequest);
            }
            if ((this.onConnectRequestCompletedDelegate == null)) {
                this.onConnectRequestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnConnectRequestCompleted);
            }
            base.InvokeAsync(this.onBeginConnectRequestDelegate, new object[] {
                        email,
                        token,
                        mppId,
                        guid}, this.onEndConnectRequestDelegate, this.onConnectRequestCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.BeginDisconnect(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisconnect(email, token, mppId, guid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.EndDisconnect(System.IAsyncResult result) {
            base.Channel.EndDisconnect(result);
        }
        
        private System.IAsyncResult OnBeginDisconnect(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            string mppId = ((string)(inValues[2]));
            string guid = ((string)(inValues[3]));
            return ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).BeginDisconnect(email, token, mppId, guid, callback, asyncState);
        }
        
        private object[] OnEndDisconnect(System.IAsyncResult result) {
            ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).EndDisconnect(result);
            return null;
        }
        
        private void OnDisconnectCompleted(object state) {
            if ((this.DisconnectCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DisconnectCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DisconnectAsync(string email, string token, string mppId, string guid) {
            this.DisconnectAsync(email, token, mppId, guid, null);
        }
        
        public void DisconnectAsync(string email, string token, string mppId, string guid, object userState) {
            if ((this.onBeginDisconnectDelegate == null)) {
                this.onBeginDisconnectDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate(this.OnBeginDisconnect);
            }
            if ((this.onEndDisconnectDelegate == null)) {
                this.onEndDisconnectDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate(this.OnEndDisconnect);
            }
            if ((this.onDisconnectCompletedDelegate == null)) {
                this.onDisconnectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisconnectCompleted);
            }
            base.InvokeAsync(this.onBeginDisconnectDelegate, new object[] {
                        email,
                        token,
                        mppId,
                        guid}, this.onEndDisconnectDelegate, this.onDisconnectCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.BeginCanConnect(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCanConnect(email, token, mppId, guid, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap.EndCanConnect(System.IAsyncResult result) {
            return base.Channel.EndCanConnect(result);
        }
        
        private System.IAsyncResult OnBeginCanConnect(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string email = ((string)(inValues[0]));
            string token = ((string)(inValues[1]));
            string mppId = ((string)(inValues[2]));
            string guid = ((string)(inValues[3]));
            return ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).BeginCanConnect(email, token, mppId, guid, callback, asyncState);
        }
        
        private object[] OnEndCanConnect(System.IAsyncResult result) {
            bool retVal = ((PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap)(this)).EndCanConnect(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCanConnectCompleted(object state) {
            if ((this.CanConnectCompleted != null)) {
                System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CanConnectCompleted(this, new PrinoZa.OnlineUsersServiceReference.CanConnectCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CanConnectAsync(string email, string token, string mppId, string guid) {
            this.CanConnectAsync(email, token, mppId, guid, null);
        }
        
        public void CanConnectAsync(string email, string token, string mppId, string guid, object userState) {
            if ((this.onBeginCanConnectDelegate == null)) {
                this.onBeginCanConnectDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.BeginOperationDelegate(this.OnBeginCanConnect);
            }
            if ((this.onEndCanConnectDelegate == null)) {
                this.onEndCanConnectDelegate = new System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.EndOperationDelegate(this.OnEndCanConnect);
            }
            if ((this.onCanConnectCompletedDelegate == null)) {
                this.onCanConnectCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCanConnectCompleted);
            }
            base.InvokeAsync(this.onBeginCanConnectDelegate, new object[] {
                        email,
                        token,
                        mppId,
                        guid}, this.onEndCanConnectDelegate, this.onCanConnectCompletedDelegate, userState);
        }
        
        protected override PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap CreateChannel() {
            return new OnlineUsersServiceSoapClientChannel(this);
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.OnlineUsersServiceSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.Security.Mode = GetEndpointAddress(endpointConfiguration).Uri.Scheme == "https" ? System.ServiceModel.BasicHttpSecurityMode.Transport : System.ServiceModel.BasicHttpSecurityMode.None;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.OnlineUsersServiceSoap)) {
                return new System.ServiceModel.EndpointAddress(PrinoZa.Drive365Consumer.AtServiceBaseAddress("https://www.cloudplanner.example/drive365beta/OnlineUsersService.asmx"));
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return OnlineUsersServiceSoapClient.GetBindingForEndpoint(EndpointConfiguration.OnlineUsersServiceSoap);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return OnlineUsersServiceSoapClient.GetEndpointAddress(EndpointConfiguration.OnlineUsersServiceSoap);
        }
        
        private class OnlineUsersServiceSoapClientChannel : System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>.ChannelBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap>, PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap {
            
            public OnlineUsersServiceSoapClientChannel(System.ServiceModel.ClientBase<PrinoZa.OnlineUsersServiceReference.OnlineUsersServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetConnectedUser(string mppId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = mppId;
                System.IAsyncResult _result = base.BeginInvoke("GetConnectedUser", _args, callback, asyncState);
                return _result;
            }
            
            public string EndGetConnectedUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("GetConnectedUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginConnectRequest(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = mppId;
                _args[3] = guid;
                System.IAsyncResult _result = base.BeginInvoke("ConnectRequest", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndConnectRequest(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("ConnectRequest", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDisconnect(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = mppId;
                _args[3] = guid;
                System.IAsyncResult _result = base.BeginInvoke("Disconnect", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDisconnect(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Disconnect", _args, result);
            }
            
            public System.IAsyncResult BeginCanConnect(string email, string token, string mppId, string guid, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = email;
                _args[1] = token;
                _args[2] = mppId;
                _args[3] = guid;
                System.IAsyncResult _result = base.BeginInvoke("CanConnect", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndCanConnect(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("CanConnect", _args, result)));
                return _result;
            }
        }
        
        public enum EndpointConfiguration {
            
            OnlineUsersServiceSoap,
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetConnectedUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetConnectedUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public partial class ConnectRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ConnectRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public partial class CanConnectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public CanConnectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
