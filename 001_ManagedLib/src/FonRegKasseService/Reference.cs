namespace ManagedLib.FonRegKasseService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public enum art_uebermittlung {
        P,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public enum art_se {
        SIGNATURKARTE,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public enum abfrage_ergebnisStatus {
        IN_BETRIEB,
        REGISTRIERT,
        AKTIVIERT,
        AUSFALL,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public enum verificationResultVerificationState {
        VERIFIED,
        NOT_VERIFIED,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class zertifikatsseriennummer {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool hex;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hexSpecified;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class registrierung_se {

        public string satznr;

        public art_se art_se;

        public string vda_id;

        [System.Xml.Serialization.XmlElementAttribute("zertifikatsseriennummer", typeof(zertifikatsseriennummer))]
        public object Item;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class registrierung_kasse {

        public string satznr;

        public string kassenidentifikationsnummer;

        public string benutzerschluessel;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class ausfall {

        public System.DateTime beginn_ausfall;

        public int begruendung;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class ausserbetriebnahme {

        public int begruendung;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class ausfall_se {

        public string satznr;

        public zertifikatsseriennummer zertifikatsseriennummer;

        [System.Xml.Serialization.XmlElementAttribute("ausfall", typeof(ausfall))]
        [System.Xml.Serialization.XmlElementAttribute("ausserbetriebnahme", typeof(ausserbetriebnahme))]
        public object Item;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class ausfall_kasse {

        public string satznr;

        public string kassenidentifikationsnummer;

        [System.Xml.Serialization.XmlElementAttribute("ausfall", typeof(ausfall))]
        [System.Xml.Serialization.XmlElementAttribute("ausserbetriebnahme", typeof(ausserbetriebnahme))]
        public object Item;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class wiederinbetriebnahme_se {

        public string satznr;

        public zertifikatsseriennummer zertifikatsseriennummer;

        public System.DateTime ende_ausfall;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class wiederinbetriebnahme_kasse {

        public string satznr;

        public string kassenidentifikationsnummer;

        public System.DateTime ende_ausfall;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class belegpruefung {

        public string satznr;

        public string beleg;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class status_see {

        public string satznr;

        public string paket_nr;

        public zertifikatsseriennummer zertifikatsseriennummer;

        public System.DateTime ts_erstellung;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class status_kasse {

        public string satznr;

        public string paket_nr;

        public string kassenidentifikationsnummer;

        public System.DateTime ts_erstellung;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class rkdb {

        public System.DateTime ts_erstellung;

        public string paket_nr;

        [System.Xml.Serialization.XmlElementAttribute("registrierung_se", typeof(registrierung_se))]
        [System.Xml.Serialization.XmlElementAttribute("registrierung_kasse", typeof(registrierung_kasse))]
        [System.Xml.Serialization.XmlElementAttribute("ausfall_se", typeof(ausfall_se))]
        [System.Xml.Serialization.XmlElementAttribute("ausfall_kasse", typeof(ausfall_kasse))]
        [System.Xml.Serialization.XmlElementAttribute("wiederinbetriebnahme_se", typeof(wiederinbetriebnahme_se))]
        [System.Xml.Serialization.XmlElementAttribute("wiederinbetriebnahme_kasse", typeof(wiederinbetriebnahme_kasse))]
        [System.Xml.Serialization.XmlElementAttribute("belegpruefung", typeof(belegpruefung))]
        public object[] Items;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class rkdbMessage {

        public string rc;

        public string msg;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class abfrage_ergebnis {

        public abfrage_ergebnisStatus status;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class verificationResult {

        public verificationResultVerificationState verificationState;

        public string verificationResultDetailedMessage;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="https://finanzonline.bmf.gv.at/rkdb")]
    public class rkdbResponseResult {

        [System.Xml.Serialization.XmlElementAttribute("rkdbMessage")]
        public rkdbMessage[] rkdbMessage;

        public abfrage_ergebnis abfrage_ergebnis;

        [System.Xml.Serialization.XmlElementAttribute("verificationResultList")]
        public verificationResult[] verificationResultList;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="rkdbRequest", WrapperNamespace="https://finanzonline.bmf.gv.at/rkdb", IsWrapped=true)]
    public class rkdbRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", Order=0)]
        public string tid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", Order=1)]
        public string benid;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", Order=2)]
        public string id;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", Order=3)]
        public art_uebermittlung art_uebermittlung;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", Order=4)]
        public bool erzwinge_asynchron;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute("rkdb", typeof(rkdb))]
        [System.Xml.Serialization.XmlElementAttribute("status_see", typeof(status_see))]
        [System.Xml.Serialization.XmlElementAttribute("status_kasse", typeof(status_kasse))]
        public object Item;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="rkdbResponse", WrapperNamespace="https://finanzonline.bmf.gv.at/rkdb", IsWrapped=true)]
    public class rkdbResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("result")]
        public rkdbResponseResult[] result;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="https://finanzonline.bmf.gv.at/rkdb", ConfigurationName="FonRegKasseService.rkdbServicePort")]
    public interface rkdbServicePort {

        [System.ServiceModel.OperationContractAttribute(Action="rkdb", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ManagedLib.FonRegKasseService.rkdbResponse rkdb(ManagedLib.FonRegKasseService.rkdbRequest request);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class rkdbServicePortClient : System.ServiceModel.ClientBase<ManagedLib.FonRegKasseService.rkdbServicePort>, ManagedLib.FonRegKasseService.rkdbServicePort {

        public rkdbServicePortClient() {
        }

        public ManagedLib.FonRegKasseService.rkdbResponse rkdb(ManagedLib.FonRegKasseService.rkdbRequest request) {
            return base.Channel.rkdb(request);
        }
    }
}
