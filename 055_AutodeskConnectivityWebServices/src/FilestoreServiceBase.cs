/*
 * Wraps an inner file store service behind overridable methods for file copy, ranged part
 * downloads of plain, watermarked and SVF content, content source queries, part size limits and
 * uploads. A call enters a public virtual method and passes to its protected twin. The twin
 * reaches the Service object held by ServiceBase and returns that result unchanged. The class
 * keeps no state beyond what ServiceBase holds, checks no arguments and catches no exceptions, so
 * every value, null and error comes straight from the inner service.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class FilestoreServiceBase : ServiceBase<IFilestoreService>, IFilestoreServiceWebService, IWebService, IFilestoreService
    {
        /// <summary>
        /// The single argument fills both ServiceBase constructor parameters. Every twin below
        /// calls through ServiceBase's Service property.
        /// </summary>
        protected FilestoreServiceBase(IFilestoreServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// The out value comes straight from the inner call. Nothing here catches, so an exception
        /// there reaches the caller unchanged, and writeResults is then left unassigned for the
        /// caller.
        /// </summary>
        protected byte[] CopyFile_(byte[] downloadTicket, string extension, bool allowSync, PropWriteRequests writeReqs, out PropWriteResults writeResults)
        {
            return Service.CopyFile(downloadTicket, extension, allowSync, writeReqs, out writeResults);
        }

        /// <summary>
        /// An override that skips CopyFile_ must still assign writeResults before returning,
        /// because C# requires it for out parameters.
        /// </summary>
        public virtual byte[] CopyFile(byte[] downloadTicket, string extension, bool allowSync, PropWriteRequests writeReqs, out PropWriteResults writeResults)
        {
            return this.CopyFile_(downloadTicket, extension, allowSync, writeReqs, out writeResults);
        }

        /// <summary>
        /// firstByte and lastByte go on unchecked. The returned stream comes from the inner
        /// service, and this class keeps no reference to it, so closing it is the caller's job.
        /// </summary>
        protected System.IO.Stream DownloadFilePart_(byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
        {
            return Service.DownloadFilePart(downloadTicket, firstByte, lastByte, allowSync);
        }

        public virtual System.IO.Stream DownloadFilePart(byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
        {
            return this.DownloadFilePart_(downloadTicket, firstByte, lastByte, allowSync);
        }

        /// <summary>
        /// Forwards a byte range in the same way as DownloadFilePart_, but it adds wmParam and
        /// partName and has no allowSync.
        /// </summary>
        protected System.IO.Stream DownloadSVFPart_(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, string partName)
        {
            return Service.DownloadSVFPart(downloadTicket, wmParam, firstByte, lastByte, partName);
        }

        public virtual System.IO.Stream DownloadSVFPart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, string partName)
        {
            return this.DownloadSVFPart_(downloadTicket, wmParam, firstByte, lastByte, partName);
        }

        protected System.IO.Stream DownloadWatermarkedDwfFilePart_(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, bool allowSync)
        {
            return Service.DownloadWatermarkedDwfFilePart(downloadTicket, wmParam, firstByte, lastByte, allowSync);
        }

        public virtual System.IO.Stream DownloadWatermarkedDwfFilePart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, bool allowSync)
        {
            return this.DownloadWatermarkedDwfFilePart_(downloadTicket, wmParam, firstByte, lastByte, allowSync);
        }

        /// <summary>
        /// relatedDownloadTickets is one byte array, not an array of tickets, and it is passed on
        /// exactly as given.
        /// </summary>
        protected byte[] GetContentSourceDeepIndex_(byte[] downloadTicket, byte[] relatedDownloadTickets, bool allowSync)
        {
            return Service.GetContentSourceDeepIndex(downloadTicket, relatedDownloadTickets, allowSync);
        }

        public virtual byte[] GetContentSourceDeepIndex(byte[] downloadTicket, byte[] relatedDownloadTickets, bool allowSync)
        {
            return this.GetContentSourceDeepIndex_(downloadTicket, relatedDownloadTickets, allowSync);
        }

        protected CtntSrcProps GetContentSourceProperties_(byte[] downloadTicket, bool allowSync)
        {
            return Service.GetContentSourceProperties(downloadTicket, allowSync);
        }

        public virtual CtntSrcProps GetContentSourceProperties(byte[] downloadTicket, bool allowSync)
        {
            return this.GetContentSourceProperties_(downloadTicket, allowSync);
        }

        protected CtntSrcPropDef[] GetContentSourcePropertyDefinitions_(byte[] downloadTicket, bool allowSync)
        {
            return Service.GetContentSourcePropertyDefinitions(downloadTicket, allowSync);
        }

        public virtual CtntSrcPropDef[] GetContentSourcePropertyDefinitions(byte[] downloadTicket, bool allowSync)
        {
            return this.GetContentSourcePropertyDefinitions_(downloadTicket, allowSync);
        }

        protected string GetContentSourceText_(byte[] downloadTicket, bool allowSync)
        {
            return Service.GetContentSourceText(downloadTicket, allowSync);
        }

        public virtual string GetContentSourceText(byte[] downloadTicket, bool allowSync)
        {
            return this.GetContentSourceText_(downloadTicket, allowSync);
        }

        /// <summary>
        /// Takes no arguments. Nothing here caches the result, so every call goes to the inner
        /// service.
        /// </summary>
        protected long GetMaximumPartSize_()
        {
            return Service.GetMaximumPartSize();
        }

        public virtual long GetMaximumPartSize()
        {
            return this.GetMaximumPartSize_();
        }

        protected string[] GetRegisteredExternalFileUploaderNames_()
        {
            return Service.GetRegisteredExternalFileUploaderNames();
        }

        public virtual string[] GetRegisteredExternalFileUploaderNames()
        {
            return this.GetRegisteredExternalFileUploaderNames_();
        }

        /// <summary>
        /// C# makes the inner method assign size before it returns, so size has a value on any
        /// normal return, even when the result is false. What the value means then is up to the
        /// inner service.
        /// </summary>
        protected bool GetSvfPartFileSize_(byte[] downloadTicket, WmParam wmParam, string partName, out long size)
        {
            return Service.GetSvfPartFileSize(downloadTicket, wmParam, partName, out size);
        }

        public virtual bool GetSvfPartFileSize(byte[] downloadTicket, WmParam wmParam, string partName, out long size)
        {
            return this.GetSvfPartFileSize_(downloadTicket, wmParam, partName, out size);
        }

        protected long GetWatermarkedDwfFileSize_(byte[] downloadTicket, WmParam wmParam, bool allowSync)
        {
            return Service.GetWatermarkedDwfFileSize(downloadTicket, wmParam, allowSync);
        }

        public virtual long GetWatermarkedDwfFileSize(byte[] downloadTicket, WmParam wmParam, bool allowSync)
        {
            return this.GetWatermarkedDwfFileSize_(downloadTicket, wmParam, allowSync);
        }

        /// <summary>
        /// Both flags are forwarded as given, and the bool that comes back is the inner service's
        /// own result.
        /// </summary>
        protected bool QueueSVFGenerateJob_(byte[] downloadTicket, WmParam wmParam, bool allowSync, bool overwrite)
        {
            return Service.QueueSVFGenerateJob(downloadTicket, wmParam, allowSync, overwrite);
        }

        public virtual bool QueueSVFGenerateJob(byte[] downloadTicket, WmParam wmParam, bool allowSync, bool overwrite)
        {
            return this.QueueSVFGenerateJob_(downloadTicket, wmParam, allowSync, overwrite);
        }

        /// <summary>
        /// The properties array is forwarded without checks, so a null or empty array reaches the
        /// inner service unchanged.
        /// </summary>
        protected byte[] UploadExternalFile_(string externalUploaderName, NameValuePair[] properties)
        {
            return Service.UploadExternalFile(externalUploaderName, properties);
        }

        public virtual byte[] UploadExternalFile(string externalUploaderName, NameValuePair[] properties)
        {
            return this.UploadExternalFile_(externalUploaderName, properties);
        }

        /// <summary>
        /// The stream goes to the inner service unread. This class does not rewind, close or
        /// dispose it, so the stream's position and lifetime stay with the caller.
        /// </summary>
        protected byte[] UploadFilePart_(System.IO.Stream filecontents)
        {
            return Service.UploadFilePart(filecontents);
        }

        /// <summary>
        /// An override here can inspect or replace the stream before it calls UploadFilePart_.
        /// </summary>
        public virtual byte[] UploadFilePart(System.IO.Stream filecontents)
        {
            return this.UploadFilePart_(filecontents);
        }
    }
}
