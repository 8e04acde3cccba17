namespace TVWallpaper.TVWWebService {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
    public partial class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback IsRegisteredOperationCompleted;
        
        private System.Threading.SendOrPostCallback TVWUserActivityOperationCompleted;
        
        /// <remarks/>
        public Service1() {
            this.Url = global::TVWallpaper.Properties.Settings.Default.TVWallpaper_TVWWebService_Service1;
        }
        
        /// <remarks/>
        public event IsRegisteredCompletedEventHandler IsRegisteredCompleted;
        
        /// <remarks/>
        public event TVWUserActivityCompletedEventHandler TVWUserActivityCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IsRegistered", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsRegistered(string computer, string email, string code) {
            object[] results = this.Invoke("IsRegistered", new object[] {
                        computer,
                        email,
                        code});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsRegisteredAsync(string computer, string email, string code) {
            this.IsRegisteredAsync(computer, email, code, null);
        }
        
        /// <remarks/>
        public void IsRegisteredAsync(string computer, string email, string code, object userState) {
            if ((this.IsRegisteredOperationCompleted == null)) {
                this.IsRegisteredOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsRegisteredOperationCompleted);
            }
            this.InvokeAsync("IsRegistered", new object[] {
                        computer,
                        email,
                        code}, this.IsRegisteredOperationCompleted, userState);
        }
        
        private void OnIsRegisteredOperationCompleted(object arg) {
            if ((this.IsRegisteredCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsRegisteredCompleted(this, new IsRegisteredCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/TVWUserActivity", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TVWUserActivity(string computer) {
            object[] results = this.Invoke("TVWUserActivity", new object[] {
                        computer});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void TVWUserActivityAsync(string computer) {
            this.TVWUserActivityAsync(computer, null);
        }
        
        /// <remarks/>
        public void TVWUserActivityAsync(string computer, object userState) {
            if ((this.TVWUserActivityOperationCompleted == null)) {
                this.TVWUserActivityOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTVWUserActivityOperationCompleted);
            }
            this.InvokeAsync("TVWUserActivity", new object[] {
                        computer}, this.TVWUserActivityOperationCompleted, userState);
        }
        
        private void OnTVWUserActivityOperationCompleted(object arg) {
            if ((this.TVWUserActivityCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TVWUserActivityCompleted(this, new TVWUserActivityCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void IsRegisteredCompletedEventHandler(object sender, IsRegisteredCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IsRegisteredCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal IsRegisteredCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void TVWUserActivityCompletedEventHandler(object sender, TVWUserActivityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TVWUserActivityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal TVWUserActivityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
