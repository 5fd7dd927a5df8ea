namespace ManagedLib.SessionServiceRef {

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginRequest", WrapperNamespace="https://finanzonline.bmf.gv.at/fon/ws/session", IsWrapped=true)]
    internal class loginRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=0)]
        public string tid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=1)]
        public string benid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=2)]
        public string pin;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=3)]
        public string herstellerid;

        public loginRequest() {
        }

        public loginRequest(string tid, string benid, string pin, string herstellerid) {
            this.tid = tid;
            this.benid = benid;
            this.pin = pin;
            this.herstellerid = herstellerid;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="loginResponse", WrapperNamespace="https://finanzonline.bmf.gv.at/fon/ws/session", IsWrapped=true)]
    internal class loginResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=0)]
        public string id;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=1)]
        public int rc;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=2)]
        public string msg;

        public loginResponse() {
        }

        public loginResponse(string id, int rc, string msg) {
            this.id = id;
            this.rc = rc;
            this.msg = msg;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="logoutRequest", WrapperNamespace="https://finanzonline.bmf.gv.at/fon/ws/session", IsWrapped=true)]
    internal class logoutRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=0)]
        public string tid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=1)]
        public string benid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=2)]
        public string id;

        public logoutRequest() {
        }

        public logoutRequest(string tid, string benid, string id) {
            this.tid = tid;
            this.benid = benid;
            this.id = id;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="logoutResponse", WrapperNamespace="https://finanzonline.bmf.gv.at/fon/ws/session", IsWrapped=true)]
    internal class logoutResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=0)]
        public int rc;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", Order=1)]
        public string msg;

        public logoutResponse() {
        }

        public logoutResponse(int rc, string msg) {
            this.rc = rc;
            this.msg = msg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/session", ConfigurationName="SessionServiceRef.sessionServicePort")]
    internal interface sessionServicePort {
        
        [System.ServiceModel.OperationContractAttribute(Action="login", ReplyAction="*")]
        ManagedLib.SessionServiceRef.loginResponse login(ManagedLib.SessionServiceRef.loginRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="logout", ReplyAction="*")]
        ManagedLib.SessionServiceRef.logoutResponse logout(ManagedLib.SessionServiceRef.logoutRequest request);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class sessionServicePortClient : System.ServiceModel.ClientBase<ManagedLib.SessionServiceRef.sessionServicePort>, ManagedLib.SessionServiceRef.sessionServicePort {

        public sessionServicePortClient() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagedLib.SessionServiceRef.loginResponse ManagedLib.SessionServiceRef.sessionServicePort.login(ManagedLib.SessionServiceRef.loginRequest request) {
            return base.Channel.login(request);
        }

        public string login(string tid, string benid, string pin, string herstellerid, out int rc, out string msg) {
            ManagedLib.SessionServiceRef.loginRequest inValue = new ManagedLib.SessionServiceRef.loginRequest(tid, benid, pin, herstellerid);
            ManagedLib.SessionServiceRef.loginResponse retVal = ((ManagedLib.SessionServiceRef.sessionServicePort)(this)).login(inValue);
            rc = retVal.rc;
            msg = retVal.msg;
            return retVal.id;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagedLib.SessionServiceRef.logoutResponse ManagedLib.SessionServiceRef.sessionServicePort.logout(ManagedLib.SessionServiceRef.logoutRequest request) {
            return base.Channel.logout(request);
        }

        public int logout(string tid, string benid, string id, out string msg) {
            ManagedLib.SessionServiceRef.logoutRequest inValue = new ManagedLib.SessionServiceRef.logoutRequest(tid, benid, id);
            ManagedLib.SessionServiceRef.logoutResponse retVal = ((ManagedLib.SessionServiceRef.sessionServicePort)(this)).logout(inValue);
            msg = retVal.msg;
            return retVal.rc;
        }
    }
}
