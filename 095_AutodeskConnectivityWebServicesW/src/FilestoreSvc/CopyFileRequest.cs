namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.BrowsableAttribute(false)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CopyFile", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped=true)]
    internal class CopyFileRequest {
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order=0)]
        public byte[] downloadTicket;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order=1)]
        public string extension;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order=2)]
        public bool allowSync;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order=3)]
        public PropWriteRequests writeReqs;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public CopyFileRequest() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        public CopyFileRequest(byte[] downloadTicket, string extension, bool allowSync, PropWriteRequests writeReqs) {
            this.downloadTicket = downloadTicket;
            this.extension = extension;
            this.allowSync = allowSync;
            this.writeReqs = writeReqs;
        }
    }
}
