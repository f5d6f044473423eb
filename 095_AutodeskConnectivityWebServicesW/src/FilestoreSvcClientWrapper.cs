using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Description;
using Autodesk.Connectivity.WebServicesTools;

namespace Autodesk.Connectivity.WebServices.WCF
{
    namespace FilestoreSvc
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="QueueSVFGenerateJob", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class QueueSVFGenerateJobRequest
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
            public byte[] downloadTicket;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=1)]
            public WmParam wmParam;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=2)]
            public bool allowSync;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=3)]
            public bool overwrite;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public QueueSVFGenerateJobRequest()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public QueueSVFGenerateJobRequest(byte[] downloadTicket, WmParam wmParam, bool allowSync, bool overwrite)
            {
                this.downloadTicket = downloadTicket;
                this.wmParam = wmParam;
                this.allowSync = allowSync;
                this.overwrite = overwrite;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="QueueSVFGenerateJobResponse", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class QueueSVFGenerateJobResponse
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            public bool QueueSVFGenerateJobResult;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public QueueSVFGenerateJobResponse()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public QueueSVFGenerateJobResponse(bool QueueSVFGenerateJobResult)
            {
                this.QueueSVFGenerateJobResult = QueueSVFGenerateJobResult;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="GetSvfPartFileSize", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class GetSvfPartFileSizeRequest
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
            public byte[] downloadTicket;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=1)]
            public WmParam wmParam;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=2)]
            public string partName;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetSvfPartFileSizeRequest()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetSvfPartFileSizeRequest(byte[] downloadTicket, WmParam wmParam, string partName)
            {
                this.downloadTicket = downloadTicket;
                this.wmParam = wmParam;
                this.partName = partName;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="GetSvfPartFileSizeResponse", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class GetSvfPartFileSizeResponse
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            public bool GetSvfPartFileSizeResult;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=1)]
            public long size;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetSvfPartFileSizeResponse()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetSvfPartFileSizeResponse(bool GetSvfPartFileSizeResult, long size)
            {
                this.GetSvfPartFileSizeResult = GetSvfPartFileSizeResult;
                this.size = size;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadSVFPart", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class DownloadSVFPartRequest
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
            public byte[] downloadTicket;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=1)]
            public WmParam wmParam;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=2)]
            public long firstByte;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=3)]
            public long lastByte;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=4)]
            public string partName;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadSVFPartRequest()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadSVFPartRequest(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, string partName)
            {
                this.downloadTicket = downloadTicket;
                this.wmParam = wmParam;
                this.firstByte = firstByte;
                this.lastByte = lastByte;
                this.partName = partName;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadSVFPartResponse", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class DownloadSVFPartResponse
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            public System.IO.Stream DownloadSVFPartResult;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadSVFPartResponse()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadSVFPartResponse(System.IO.Stream DownloadSVFPartResult)
            {
                this.DownloadSVFPartResult = DownloadSVFPartResult;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="GetWatermarkedDwfFileSize", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class GetWatermarkedDwfFileSizeRequest
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
            public byte[] downloadTicket;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=1)]
            public WmParam wmParam;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=2)]
            public bool allowSync;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetWatermarkedDwfFileSizeRequest()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetWatermarkedDwfFileSizeRequest(byte[] downloadTicket, WmParam wmParam, bool allowSync)
            {
                this.downloadTicket = downloadTicket;
                this.wmParam = wmParam;
                this.allowSync = allowSync;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="GetWatermarkedDwfFileSizeResponse", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class GetWatermarkedDwfFileSizeResponse
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            public long GetWatermarkedDwfFileSizeResult;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetWatermarkedDwfFileSizeResponse()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public GetWatermarkedDwfFileSizeResponse(long GetWatermarkedDwfFileSizeResult)
            {
                this.GetWatermarkedDwfFileSizeResult = GetWatermarkedDwfFileSizeResult;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadWatermarkedDwfFilePart", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class DownloadWatermarkedDwfFilePartRequest
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
            public byte[] downloadTicket;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=1)]
            public WmParam wmParam;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=2)]
            public long firstByte;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=3)]
            public long lastByte;
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=4)]
            public bool allowSync;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadWatermarkedDwfFilePartRequest()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadWatermarkedDwfFilePartRequest(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, bool allowSync)
            {
                this.downloadTicket = downloadTicket;
                this.wmParam = wmParam;
                this.firstByte = firstByte;
                this.lastByte = lastByte;
                this.allowSync = allowSync;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadWatermarkedDwfFilePartResponse", WrapperNamespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped=true)]
        internal class DownloadWatermarkedDwfFilePartResponse
        {
            
            [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order=0)]
            public System.IO.Stream DownloadWatermarkedDwfFilePartResult;
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadWatermarkedDwfFilePartResponse()
            {
            }
            
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            [System.ComponentModel.BrowsableAttribute(false)]
            public DownloadWatermarkedDwfFilePartResponse(System.IO.Stream DownloadWatermarkedDwfFilePartResult)
            {
                this.DownloadWatermarkedDwfFilePartResult = DownloadWatermarkedDwfFilePartResult;
            }
        }
    }
}
