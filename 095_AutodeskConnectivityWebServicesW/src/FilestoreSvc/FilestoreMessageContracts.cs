/*
 * Defines the wrapped WCF message contracts for the file store operations that use one. Each
 * request class carries the caller's arguments as ordered body members inside a wrapper element,
 * and each response class carries the result the client hands back. The client builds a request
 * through the constructor that takes values, sends it over its channel, and reads the fields of
 * the matching response. The Order values fix the sequence of the body elements, so both ends must
 * agree on them. A Stream appears only as the sole body member of its message.
 */
namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc
{
    using System.ServiceModel;

    // The messages of the file store operations whose request or reply is a message contract (a stream, or a wrapper named after the message).

    [MessageContract(WrapperName = "DownloadFilePartRequest", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class DownloadFilePartRequest
    {
        /// <summary>
        /// First body element. When the XmlSerializer writes this message, it writes the ticket
        /// bytes as a base64Binary element. The client fills this field from its downloadTicket
        /// argument unchanged.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] downloadTicket;

        /// <summary>
        /// firstByte and lastByte bound the requested range. Nothing here checks that firstByte is
        /// at most lastByte or that either is non-negative, so the service receives the values
        /// exactly as the caller gave them.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 1)]
        public long firstByte;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 2)]
        public long lastByte;

        /// <summary>
        /// Sent last in the body, after the range.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 3)]
        public bool allowSync;

        /// <summary>
        /// Leaves the fields at null, 0 and false. The client always uses the four-argument
        /// constructor below.
        /// </summary>
        public DownloadFilePartRequest()
        {
        }

        /// <summary>
        /// Copies each argument into the field of the same name without checking it, so a null
        /// ticket is sent as null.
        /// </summary>
        public DownloadFilePartRequest(byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
        {
            this.downloadTicket = downloadTicket;
            this.firstByte = firstByte;
            this.lastByte = lastByte;
            this.allowSync = allowSync;
        }
    }

    [MessageContract(WrapperName = "DownloadFilePartResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class DownloadFilePartResponse
    {
        /// <summary>
        /// The reply body is only this stream. WCF accepts a Stream body member in a message
        /// contract only when it is the sole body member, so no other field can join it here.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        public System.IO.Stream DownloadFilePartResult;

        /// <summary>
        /// Has no constructor that takes values. The client reads the result field after the call
        /// returns and hands it back from DownloadFilePart.
        /// </summary>
        public DownloadFilePartResponse()
        {
        }
    }

    [MessageContract(WrapperName = "UploadFilePartRequest", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class UploadFilePartRequest
    {
        /// <summary>
        /// The upload content is the whole request body. As with the download reply, a Stream
        /// member must be the only body member.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        public System.IO.Stream filecontents;

        public UploadFilePartRequest()
        {
        }

        /// <summary>
        /// Stores the caller's stream reference. The stream is not read, rewound or disposed here.
        /// </summary>
        public UploadFilePartRequest(System.IO.Stream filecontents)
        {
            this.filecontents = filecontents;
        }
    }

    [MessageContract(WrapperName = "UploadFilePartResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class UploadFilePartResponse
    {
        /// <summary>
        /// The bytes the service returns for an upload. The client's UploadFilePart returns them to
        /// its caller unchanged.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] UploadFilePartResult;

        public UploadFilePartResponse()
        {
        }
    }

    [MessageContract(WrapperName = "UploadExternalFileRequest", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class UploadExternalFileRequest
    {
        /// <summary>
        /// Sent first, before the properties array.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        public string externalUploaderName;

        /// <summary>
        /// A null or empty properties array is stored and sent as given.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 1)]
        public NameValuePair[] properties;

        public UploadExternalFileRequest()
        {
        }

        public UploadExternalFileRequest(string externalUploaderName, NameValuePair[] properties)
        {
            this.externalUploaderName = externalUploaderName;
            this.properties = properties;
        }
    }

    [MessageContract(WrapperName = "UploadExternalFileResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class UploadExternalFileResponse
    {
        /// <summary>
        /// Returned unchanged by the client's UploadExternalFile.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] UploadExternalFileResult;

        public UploadExternalFileResponse()
        {
        }
    }

    [MessageContract(WrapperName = "CopyFileResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class CopyFileResponse
    {
        /// <summary>
        /// CopyFileResult comes first and writeResults second. The client returns this field and
        /// hands writeResults out through its own out parameter.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] CopyFileResult;

        /// <summary>
        /// Copied to the caller's writeResults out parameter only after the call has returned.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 1)]
        public PropWriteResults writeResults;

        public CopyFileResponse()
        {
        }
    }

    [MessageContract(WrapperName = "GetContentSourcePropertiesRequest", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourcePropertiesRequest
    {
        /// <summary>
        /// Every GetContentSource request shown shares this shape: a base64Binary ticket first,
        /// then allowSync.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] downloadTicket;

        /// <summary>
        /// Second body element, after the ticket.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 1)]
        public bool allowSync;

        public GetContentSourcePropertiesRequest()
        {
        }

        /// <summary>
        /// Stores both arguments unchecked.
        /// </summary>
        public GetContentSourcePropertiesRequest(byte[] downloadTicket, bool allowSync)
        {
            this.downloadTicket = downloadTicket;
            this.allowSync = allowSync;
        }
    }

    [MessageContract(WrapperName = "GetContentSourcePropertiesResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourcePropertiesResponse
    {
        /// <summary>
        /// The single result of the properties request, returned by the client as is.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        public CtntSrcProps GetContentSourcePropertiesResult;

        public GetContentSourcePropertiesResponse()
        {
        }
    }

    [MessageContract(WrapperName = "GetContentSourceTextRequest", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourceTextRequest
    {
        /// <summary>
        /// Same ticket element as the other content source requests.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] downloadTicket;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 1)]
        public bool allowSync;

        public GetContentSourceTextRequest()
        {
        }

        /// <summary>
        /// Stores both arguments unchecked.
        /// </summary>
        public GetContentSourceTextRequest(byte[] downloadTicket, bool allowSync)
        {
            this.downloadTicket = downloadTicket;
            this.allowSync = allowSync;
        }
    }

    [MessageContract(WrapperName = "GetContentSourceTextResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourceTextResponse
    {
        /// <summary>
        /// The text result. The client returns it directly, including null if that is what the
        /// reply holds.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        public string GetContentSourceTextResult;

        public GetContentSourceTextResponse()
        {
        }
    }

    [MessageContract(WrapperName = "GetContentSourceDeepIndexRequest", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourceDeepIndexRequest
    {
        /// <summary>
        /// Main ticket, first in the body.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] downloadTicket;

        /// <summary>
        /// relatedDownloadTickets is a single byte array, not an array of tickets. Like
        /// downloadTicket, it is marked base64Binary.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 1)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] relatedDownloadTickets;

        /// <summary>
        /// allowSync moves to Order 2 here because two tickets come before it.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 2)]
        public bool allowSync;

        public GetContentSourceDeepIndexRequest()
        {
        }

        /// <summary>
        /// Stores the three arguments in body order without checking them.
        /// </summary>
        public GetContentSourceDeepIndexRequest(byte[] downloadTicket, byte[] relatedDownloadTickets, bool allowSync)
        {
            this.downloadTicket = downloadTicket;
            this.relatedDownloadTickets = relatedDownloadTickets;
            this.allowSync = allowSync;
        }
    }

    [MessageContract(WrapperName = "GetContentSourceDeepIndexResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourceDeepIndexResponse
    {
        /// <summary>
        /// The result bytes, marked base64Binary and returned unchanged by the client.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] GetContentSourceDeepIndexResult;

        public GetContentSourceDeepIndexResponse()
        {
        }
    }

    [MessageContract(WrapperName = "GetContentSourcePropertyDefinitionsRequest", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourcePropertyDefinitionsRequest
    {
        /// <summary>
        /// Same ticket element as the other content source requests.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        [System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
        public byte[] downloadTicket;

        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 1)]
        public bool allowSync;

        public GetContentSourcePropertyDefinitionsRequest()
        {
        }

        /// <summary>
        /// Stores both arguments unchecked.
        /// </summary>
        public GetContentSourcePropertyDefinitionsRequest(byte[] downloadTicket, bool allowSync)
        {
            this.downloadTicket = downloadTicket;
            this.allowSync = allowSync;
        }
    }

    [MessageContract(WrapperName = "GetContentSourcePropertyDefinitionsResponse", WrapperNamespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", IsWrapped = true)]
    internal class GetContentSourcePropertyDefinitionsResponse
    {
        /// <summary>
        /// An array of property definitions. The client returns it without copying or filtering.
        /// </summary>
        [MessageBodyMember(Namespace = "http://AutodeskDM/Filestore/Filestore/12/09/2024/", Order = 0)]
        public CtntSrcPropDef[] GetContentSourcePropertyDefinitionsResult;

        public GetContentSourcePropertyDefinitionsResponse()
        {
        }
    }
}
