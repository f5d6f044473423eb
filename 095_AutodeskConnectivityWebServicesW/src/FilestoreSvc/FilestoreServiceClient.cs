/*
 * Implements the file store contract on the client side by forwarding each call to the Channel
 * inherited from WebServiceBaseWCF. Operations whose contract uses a message class come in pairs.
 * The public method packs its arguments into the request object and calls the explicit interface
 * method through a cast of this. That method sends the request over the channel, and the public
 * method unpacks the response, copying any secondary field into an out parameter.
 * GetRegisteredExternalFileUploaderNames and GetMaximumPartSize use no message class and call the
 * channel directly. DebuggerStepThrough makes the debugger step over these members.
 */
namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the FilestoreService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class FilestoreServiceClient : WebServiceBaseWCF<FilestoreService>, FilestoreService
    {
        /// <summary>
        /// Chains to the base class's parameterless constructor, so the binding and address are
        /// whatever that constructor sets up.
        /// </summary>
        public FilestoreServiceClient()
        {
        }

        /// <summary>
        /// Hands the given binding and endpoint address to the base class. This class keeps neither
        /// of them.
        /// </summary>
        public FilestoreServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through a FilestoreService reference.
        /// The public overload below reaches it by casting this.
        /// </summary>
        DownloadFilePartResponse FilestoreService.DownloadFilePart(DownloadFilePartRequest request)
        {
            return Channel.DownloadFilePart(request);
        }

        /// <summary>
        /// Example: calling DownloadFilePart(ticket, 0, 1023, false) builds one request with those
        /// four values and returns the reply's stream.
        /// </summary>
        public System.IO.Stream DownloadFilePart(byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
        {
            DownloadFilePartRequest inValue = new DownloadFilePartRequest(downloadTicket, firstByte, lastByte, allowSync);
            // The cast is needed because the explicit implementation is not visible on the class
            // type. No public overload takes a DownloadFilePartRequest.
            DownloadFilePartResponse retVal = ((FilestoreService)this).DownloadFilePart(inValue);
            // The stream is handed to the caller unread. This method never disposes it, so reading
            // and closing it falls to the caller.
            return retVal.DownloadFilePartResult;
        }

        QueueSVFGenerateJobResponse FilestoreService.QueueSVFGenerateJob(QueueSVFGenerateJobRequest request)
        {
            return Channel.QueueSVFGenerateJob(request);
        }

        /// <summary>
        /// Follows the same pack, send and unpack path and returns the reply's bool result.
        /// </summary>
        public bool QueueSVFGenerateJob(byte[] downloadTicket, WmParam wmParam, bool allowSync, bool overwrite)
        {
            QueueSVFGenerateJobRequest inValue = new QueueSVFGenerateJobRequest(downloadTicket, wmParam, allowSync, overwrite);
            QueueSVFGenerateJobResponse retVal = ((FilestoreService)this).QueueSVFGenerateJob(inValue);
            return retVal.QueueSVFGenerateJobResult;
        }

        GetSvfPartFileSizeResponse FilestoreService.GetSvfPartFileSize(GetSvfPartFileSizeRequest request)
        {
            return Channel.GetSvfPartFileSize(request);
        }

        /// <summary>
        /// Two values come back: the bool result is returned, and the reply's size field goes out
        /// through size.
        /// </summary>
        public bool GetSvfPartFileSize(byte[] downloadTicket, WmParam wmParam, string partName, out long size)
        {
            GetSvfPartFileSizeRequest inValue = new GetSvfPartFileSizeRequest(downloadTicket, wmParam, partName);
            GetSvfPartFileSizeResponse retVal = ((FilestoreService)this).GetSvfPartFileSize(inValue);
            // size is assigned only after the channel call returns. If that call throws, the
            // exception propagates and the caller never sees a size.
            size = retVal.size;
            return retVal.GetSvfPartFileSizeResult;
        }

        DownloadSVFPartResponse FilestoreService.DownloadSVFPart(DownloadSVFPartRequest request)
        {
            return Channel.DownloadSVFPart(request);
        }

        /// <summary>
        /// The range and partName travel in the request together with the ticket and wmParam. The
        /// reply stream is returned unread.
        /// </summary>
        public System.IO.Stream DownloadSVFPart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, string partName)
        {
            DownloadSVFPartRequest inValue = new DownloadSVFPartRequest(downloadTicket, wmParam, firstByte, lastByte, partName);
            DownloadSVFPartResponse retVal = ((FilestoreService)this).DownloadSVFPart(inValue);
            return retVal.DownloadSVFPartResult;
        }

        GetWatermarkedDwfFileSizeResponse FilestoreService.GetWatermarkedDwfFileSize(GetWatermarkedDwfFileSizeRequest request)
        {
            return Channel.GetWatermarkedDwfFileSize(request);
        }

        /// <summary>
        /// Returns the reply's long result directly.
        /// </summary>
        public long GetWatermarkedDwfFileSize(byte[] downloadTicket, WmParam wmParam, bool allowSync)
        {
            GetWatermarkedDwfFileSizeRequest inValue = new GetWatermarkedDwfFileSizeRequest(downloadTicket, wmParam, allowSync);
            GetWatermarkedDwfFileSizeResponse retVal = ((FilestoreService)this).GetWatermarkedDwfFileSize(inValue);
            return retVal.GetWatermarkedDwfFileSizeResult;
        }

        DownloadWatermarkedDwfFilePartResponse FilestoreService.DownloadWatermarkedDwfFilePart(DownloadWatermarkedDwfFilePartRequest request)
        {
            return Channel.DownloadWatermarkedDwfFilePart(request);
        }

        /// <summary>
        /// Like DownloadFilePart, with wmParam added to the request. The stream goes back to the
        /// caller unread and undisposed.
        /// </summary>
        public System.IO.Stream DownloadWatermarkedDwfFilePart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, bool allowSync)
        {
            DownloadWatermarkedDwfFilePartRequest inValue = new DownloadWatermarkedDwfFilePartRequest(downloadTicket, wmParam, firstByte, lastByte, allowSync);
            DownloadWatermarkedDwfFilePartResponse retVal = ((FilestoreService)this).DownloadWatermarkedDwfFilePart(inValue);
            return retVal.DownloadWatermarkedDwfFilePartResult;
        }

        UploadFilePartResponse FilestoreService.UploadFilePart(UploadFilePartRequest request)
        {
            return Channel.UploadFilePart(request);
        }

        /// <summary>
        /// The caller's stream becomes the request body. This method neither reads nor disposes it,
        /// so the caller keeps ownership.
        /// </summary>
        public byte[] UploadFilePart(System.IO.Stream filecontents)
        {
            UploadFilePartRequest inValue = new UploadFilePartRequest(filecontents);
            UploadFilePartResponse retVal = ((FilestoreService)this).UploadFilePart(inValue);
            // Returns the bytes from the upload reply.
            return retVal.UploadFilePartResult;
        }

        UploadExternalFileResponse FilestoreService.UploadExternalFile(UploadExternalFileRequest request)
        {
            return Channel.UploadExternalFile(request);
        }

        /// <summary>
        /// Both arguments pass through unchanged. The reply's bytes are returned.
        /// </summary>
        public byte[] UploadExternalFile(string externalUploaderName, NameValuePair[] properties)
        {
            UploadExternalFileRequest inValue = new UploadExternalFileRequest(externalUploaderName, properties);
            UploadExternalFileResponse retVal = ((FilestoreService)this).UploadExternalFile(inValue);
            return retVal.UploadExternalFileResult;
        }

        CopyFileResponse FilestoreService.CopyFile(CopyFileRequest request)
        {
            return Channel.CopyFile(request);
        }

        /// <summary>
        /// writeReqs goes out in the request, and writeResults comes back from the reply's second
        /// body member.
        /// </summary>
        public byte[] CopyFile(byte[] downloadTicket, string extension, bool allowSync, PropWriteRequests writeReqs, out PropWriteResults writeResults)
        {
            CopyFileRequest inValue = new CopyFileRequest(downloadTicket, extension, allowSync, writeReqs);
            CopyFileResponse retVal = ((FilestoreService)this).CopyFile(inValue);
            // Assigned before the return, so the caller gets both values from a single reply.
            writeResults = retVal.writeResults;
            return retVal.CopyFileResult;
        }

        /// <summary>
        /// No message class here: the channel call's array is returned directly.
        /// </summary>
        public string[] GetRegisteredExternalFileUploaderNames()
        {
            return Channel.GetRegisteredExternalFileUploaderNames();
        }

        /// <summary>
        /// Direct channel call. The long is returned exactly as the service sends it.
        /// </summary>
        public long GetMaximumPartSize()
        {
            return Channel.GetMaximumPartSize();
        }

        GetContentSourcePropertiesResponse FilestoreService.GetContentSourceProperties(GetContentSourcePropertiesRequest request)
        {
            return Channel.GetContentSourceProperties(request);
        }

        /// <summary>
        /// Packs the ticket and allowSync, then returns the reply's single properties object.
        /// </summary>
        public CtntSrcProps GetContentSourceProperties(byte[] downloadTicket, bool allowSync)
        {
            GetContentSourcePropertiesRequest inValue = new GetContentSourcePropertiesRequest(downloadTicket, allowSync);
            GetContentSourcePropertiesResponse retVal = ((FilestoreService)this).GetContentSourceProperties(inValue);
            return retVal.GetContentSourcePropertiesResult;
        }

        GetContentSourceTextResponse FilestoreService.GetContentSourceText(GetContentSourceTextRequest request)
        {
            return Channel.GetContentSourceText(request);
        }

        /// <summary>
        /// Same pattern, returning the reply's text.
        /// </summary>
        public string GetContentSourceText(byte[] downloadTicket, bool allowSync)
        {
            GetContentSourceTextRequest inValue = new GetContentSourceTextRequest(downloadTicket, allowSync);
            GetContentSourceTextResponse retVal = ((FilestoreService)this).GetContentSourceText(inValue);
            return retVal.GetContentSourceTextResult;
        }

        GetContentSourceDeepIndexResponse FilestoreService.GetContentSourceDeepIndex(GetContentSourceDeepIndexRequest request)
        {
            return Channel.GetContentSourceDeepIndex(request);
        }

        /// <summary>
        /// Three arguments go into the request in body order. The reply's bytes are returned
        /// unchanged.
        /// </summary>
        public byte[] GetContentSourceDeepIndex(byte[] downloadTicket, byte[] relatedDownloadTickets, bool allowSync)
        {
            GetContentSourceDeepIndexRequest inValue = new GetContentSourceDeepIndexRequest(downloadTicket, relatedDownloadTickets, allowSync);
            GetContentSourceDeepIndexResponse retVal = ((FilestoreService)this).GetContentSourceDeepIndex(inValue);
            return retVal.GetContentSourceDeepIndexResult;
        }

        GetContentSourcePropertyDefinitionsResponse FilestoreService.GetContentSourcePropertyDefinitions(GetContentSourcePropertyDefinitionsRequest request)
        {
            return Channel.GetContentSourcePropertyDefinitions(request);
        }

        /// <summary>
        /// Returns the reply's definition array without copying it.
        /// </summary>
        public CtntSrcPropDef[] GetContentSourcePropertyDefinitions(byte[] downloadTicket, bool allowSync)
        {
            GetContentSourcePropertyDefinitionsRequest inValue = new GetContentSourcePropertyDefinitionsRequest(downloadTicket, allowSync);
            GetContentSourcePropertyDefinitionsResponse retVal = ((FilestoreService)this).GetContentSourcePropertyDefinitions(inValue);
            return retVal.GetContentSourcePropertyDefinitionsResult;
        }
    }
}
