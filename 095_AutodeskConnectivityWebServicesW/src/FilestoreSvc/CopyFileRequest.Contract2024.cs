namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    
    
    [DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [MessageContractAttribute(WrapperName="CopyFile", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [BrowsableAttribute(false)]
    internal class CopyFileRequest
    {
        
        [MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] downloadTicket;
        
        [MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=1)]
        public string extension;
        
        [MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=2)]
        public bool allowSync;
        
        [MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=3)]
        public PropWriteRequests writeReqs;
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public CopyFileRequest()
        {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        [BrowsableAttribute(false)]
        public CopyFileRequest(byte[] downloadTicket, string extension, bool allowSync, PropWriteRequests writeReqs)
        {
            this.downloadTicket = downloadTicket;
            this.extension = extension;
            this.allowSync = allowSync;
            this.writeReqs = writeReqs;
        }
    }
}
