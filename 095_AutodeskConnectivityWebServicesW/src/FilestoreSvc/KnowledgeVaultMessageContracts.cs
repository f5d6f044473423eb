using System.ServiceModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "QueueSVFGenerateJob", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class QueueSVFGenerateJobRequest
    {
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        [XmlElementAttribute(DataType = "base64Binary")]
        public byte[] downloadTicket;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 1)]
        public Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 2)]
        public bool allowSync;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 3)]
        public bool overwrite;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public QueueSVFGenerateJobRequest()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public QueueSVFGenerateJobRequest(byte[] downloadTicket, Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam, bool allowSync, bool overwrite)
        {
            this.downloadTicket = downloadTicket;
            this.wmParam = wmParam;
            this.allowSync = allowSync;
            this.overwrite = overwrite;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "QueueSVFGenerateJobResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class QueueSVFGenerateJobResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        public bool QueueSVFGenerateJobResult;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public QueueSVFGenerateJobResponse()
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public QueueSVFGenerateJobResponse(bool QueueSVFGenerateJobResult)
        {
            this.QueueSVFGenerateJobResult = QueueSVFGenerateJobResult;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "GetSvfPartFileSize", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class GetSvfPartFileSizeRequest
    {
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        [XmlElementAttribute(DataType = "base64Binary")]
        public byte[] downloadTicket;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 1)]
        public Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 2)]
        public string partName;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetSvfPartFileSizeRequest()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetSvfPartFileSizeRequest(byte[] downloadTicket, Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam, string partName)
        {
            this.downloadTicket = downloadTicket;
            this.wmParam = wmParam;
            this.partName = partName;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "GetSvfPartFileSizeResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class GetSvfPartFileSizeResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        public bool GetSvfPartFileSizeResult;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 1)]
        public long size;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetSvfPartFileSizeResponse()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetSvfPartFileSizeResponse(bool GetSvfPartFileSizeResult, long size)
        {
            this.GetSvfPartFileSizeResult = GetSvfPartFileSizeResult;
            this.size = size;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "DownloadSVFPart", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class DownloadSVFPartRequest
    {
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        [XmlElementAttribute(DataType = "base64Binary")]
        public byte[] downloadTicket;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 1)]
        public Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 2)]
        public long firstByte;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 3)]
        public long lastByte;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 4)]
        public string partName;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadSVFPartRequest()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadSVFPartRequest(byte[] downloadTicket, Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam, long firstByte, long lastByte, string partName)
        {
            this.downloadTicket = downloadTicket;
            this.wmParam = wmParam;
            this.firstByte = firstByte;
            this.lastByte = lastByte;
            this.partName = partName;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "DownloadSVFPartResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class DownloadSVFPartResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        public System.IO.Stream DownloadSVFPartResult;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadSVFPartResponse()
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadSVFPartResponse(System.IO.Stream DownloadSVFPartResult)
        {
            this.DownloadSVFPartResult = DownloadSVFPartResult;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "GetWatermarkedDwfFileSize", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class GetWatermarkedDwfFileSizeRequest
    {
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        [XmlElementAttribute(DataType = "base64Binary")]
        public byte[] downloadTicket;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 1)]
        public Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 2)]
        public bool allowSync;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetWatermarkedDwfFileSizeRequest()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetWatermarkedDwfFileSizeRequest(byte[] downloadTicket, Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam, bool allowSync)
        {
            this.downloadTicket = downloadTicket;
            this.wmParam = wmParam;
            this.allowSync = allowSync;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "GetWatermarkedDwfFileSizeResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class GetWatermarkedDwfFileSizeResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        public long GetWatermarkedDwfFileSizeResult;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetWatermarkedDwfFileSizeResponse()
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public GetWatermarkedDwfFileSizeResponse(long GetWatermarkedDwfFileSizeResult)
        {
            this.GetWatermarkedDwfFileSizeResult = GetWatermarkedDwfFileSizeResult;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "DownloadWatermarkedDwfFilePart", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class DownloadWatermarkedDwfFilePartRequest
    {
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        [XmlElementAttribute(DataType = "base64Binary")]
        public byte[] downloadTicket;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 1)]
        public Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 2)]
        public long firstByte;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 3)]
        public long lastByte;
        
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 4)]
        public bool allowSync;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadWatermarkedDwfFilePartRequest()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadWatermarkedDwfFilePartRequest(byte[] downloadTicket, Autodesk.Connectivity.WebServices.WCF.FilestoreSvc.WmParam wmParam, long firstByte, long lastByte, bool allowSync)
        {
            this.downloadTicket = downloadTicket;
            this.wmParam = wmParam;
            this.firstByte = firstByte;
            this.lastByte = lastByte;
            this.allowSync = allowSync;
        }
    }
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName = "DownloadWatermarkedDwfFilePartResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", IsWrapped = true)]
    internal class DownloadWatermarkedDwfFilePartResponse
    {
        [MessageBodyMemberAttribute(Namespace = "http://AutodeskDM/Filestore/Filestore/12/08/2025/", Order = 0)]
        public System.IO.Stream DownloadWatermarkedDwfFilePartResult;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadWatermarkedDwfFilePartResponse()
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DownloadWatermarkedDwfFilePartResponse(System.IO.Stream DownloadWatermarkedDwfFilePartResult)
        {
            this.DownloadWatermarkedDwfFilePartResult = DownloadWatermarkedDwfFilePartResult;
        }
    }
}
