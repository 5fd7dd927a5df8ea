namespace ManagedLib.AbfrageServiceRef {

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="uidAbfrageServiceRequest", WrapperNamespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", IsWrapped=true)]
    internal class uidAbfrageServiceRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=0)]
        public string tid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=1)]
        public string benid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=2)]
        public string id;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=3)]
        public string uid_tn;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=4)]
        public string uid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=5)]
        public string stufe;

        public uidAbfrageServiceRequest() {
        }

        public uidAbfrageServiceRequest(string tid, string benid, string id, string uid_tn, string uid, string stufe) {
            this.tid = tid;
            this.benid = benid;
            this.id = id;
            this.uid_tn = uid_tn;
            this.uid = uid;
            this.stufe = stufe;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="uidAbfrageServiceResponse", WrapperNamespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", IsWrapped=true)]
    internal class uidAbfrageServiceResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=0)]
        public int rc;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=1)]
        public string msg;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=2)]
        public string name;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=3)]
        public string adrz1;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=4)]
        public string adrz2;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=5)]
        public string adrz3;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=6)]
        public string adrz4;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=7)]
        public string adrz5;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", Order=8)]
        public string adrz6;

        public uidAbfrageServiceResponse() {
        }

        public uidAbfrageServiceResponse(int rc, string msg, string name, string adrz1, string adrz2, string adrz3, string adrz4, string adrz5, string adrz6) {
            this.rc = rc;
            this.msg = msg;
            this.name = name;
            this.adrz1 = adrz1;
            this.adrz2 = adrz2;
            this.adrz3 = adrz3;
            this.adrz4 = adrz4;
            this.adrz5 = adrz5;
            this.adrz6 = adrz6;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://finanzonline.bmf.gv.at/fon/ws/uidAbfrage", ConfigurationName="AbfrageServiceRef.uidAbfragePort")]
    internal interface uidAbfragePort {
        
        [System.ServiceModel.OperationContractAttribute(Action="uidAbfrage", ReplyAction="*")]
        ManagedLib.AbfrageServiceRef.uidAbfrageServiceResponse uidAbfrage(ManagedLib.AbfrageServiceRef.uidAbfrageServiceRequest request);
    }
}
