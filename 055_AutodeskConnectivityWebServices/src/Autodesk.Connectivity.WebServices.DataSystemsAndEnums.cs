namespace Autodesk.Connectivity.WebServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MBSGPSys : DataSys {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public MBSGPSys() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MSMQSettings {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Url;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PhysicalDir;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OutQueue;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string InQueue;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeadQueue;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string User;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Pass;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MachName;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public MSMQSettings() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OtherSys : DataSys {

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public OtherSys() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum ItemEffectivity {

        NotEffective,

        Effective,

        Pending,

        Superseded,

        Expired,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum JobTyp {

        IMPORT,

        EXPORT,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum LicenseBehavior {

        Unknown,

        Permanent,

        TermExtendable,

        TermNonExtendable,

        Trial,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum LicenseType {

        Unknown,

        Network,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum LicenseUsage {

        Unknown,

        Commercial,

        Edu,

        Emr,

        Nfr,

        Trial,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum MsgingSysTyp {

        MSMQ,

        FILE_BASED,

        TCP_IP,

        BIZ_TALK,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum SysClassTyp {

        MBS_GP,

        MBS_AXAPTA,

        SAP,

        OTHER,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum SysTargetTyp {

        IMPORT,

        EXPORT,

        BOTH_IMPORT_EXPORT,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute()]
    public enum WmarkLfCycState {

        None,

        WorkInProgress,

        In_Review,

        Released_Effective,

        Released_Superceded,

        Released_Expired,

        Released_Pending,

        Obsolete,
    }
}

namespace Autodesk.Connectivity.WebServices
{

    internal interface IWebServiceCurrentSecurityHeader
    {
        SecurityHeader CurrentlySetSecurityHeader { get; }
    }
}
