/*
 * Wraps another IFilestoreServiceWebService and passes every file-store call, and both header
 * properties, through to it unchanged. Each public virtual member calls a protected twin whose
 * name ends in an underscore, and that twin calls the same-named member on ForwardTo. So control
 * goes from the public member, to the underscore member, to the wrapped service. A derived class
 * can override a public member to add work before or after the call, and still reach the wrapped
 * service through the underscore version. The class keeps no state of its own: header values live
 * on the wrapped object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
	public abstract class FilestoreService_ServiceForwardingBase : ServiceForwardingBase<IFilestoreServiceWebService>, IFilestoreServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IFilestoreService
	{
		/// <summary>
		/// The wrapped service is handed to the base class, which exposes it as ForwardTo for every
		/// member below.
		/// </summary>
		protected FilestoreService_ServiceForwardingBase(IFilestoreServiceWebService forwardTo) : base(forwardTo) {}
		/// <summary>
		/// Reads and writes go straight to the wrapped object. A header set here is the one the
		/// wrapped service sees, and a header set directly on the wrapped object shows up here too.
		/// </summary>
		protected CompressionHeader CompressionHeaderValue_
		{
			get { return ForwardTo.CompressionHeaderValue; }
			set { ForwardTo.CompressionHeaderValue = value; }
		}
		protected FileTransferHeader FileTransferHeaderValue_
		{
			get { return ForwardTo.FileTransferHeaderValue; }
			set { ForwardTo.FileTransferHeaderValue = value; }
		}
		/// <summary>
		/// writeResults is filled only by the forwarded call; this method does not touch it before
		/// or after.
		/// </summary>
		protected byte[] CopyFile_([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync, PropWriteReq[] writeReqs, out PropWriteResults writeResults)
		{
			return ForwardTo.CopyFile(downloadTicket, allowSync, writeReqs, out writeResults);
		}
		/// <summary>
		/// The byte range is passed on as given, with no checks here, so any rule on firstByte and
		/// lastByte belongs to the wrapped service.
		/// </summary>
		protected byte[] DownloadFilePart_([XmlElement(DataType="base64Binary")] byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
		{
			return ForwardTo.DownloadFilePart(downloadTicket, firstByte, lastByte, allowSync);
		}
		protected byte[] GetContentSourceDeepIndex_([XmlElement(DataType="base64Binary")] byte[] downloadTicket, [XmlElement(DataType="base64Binary")] byte[] relatedDownloadTickets, bool allowSync)
		{
			return ForwardTo.GetContentSourceDeepIndex(downloadTicket, relatedDownloadTickets, allowSync);
		}
		protected byte[] GetContentSourceProperties_([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
		{
			return ForwardTo.GetContentSourceProperties(downloadTicket, allowSync);
		}
		protected CtntSrcPropDef[] GetContentSourcePropertyDefinitions_([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
		{
			return ForwardTo.GetContentSourcePropertyDefinitions(downloadTicket, allowSync);
		}
		protected string GetContentSourceText_([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
		{
			return ForwardTo.GetContentSourceText(downloadTicket, allowSync);
		}
		protected long GetMaximumPartSize_()
		{
			return ForwardTo.GetMaximumPartSize();
		}
		protected string[] GetRegisteredExternalFileUploaderNames_()
		{
			return ForwardTo.GetRegisteredExternalFileUploaderNames();
		}
		protected byte[] UploadExternalFile_(string externalUploaderName, NameValuePair[] properties)
		{
			return ForwardTo.UploadExternalFile(externalUploaderName, properties);
		}
		protected byte[] UploadFilePart_([XmlElement(DataType="base64Binary")] byte[] filecontents)
		{
			return ForwardTo.UploadFilePart(filecontents);
		}
		/// <summary>
		/// The public virtual members are the override points. Each calls its underscore twin, so
		/// an override that skips that call stops the request from reaching the wrapped service.
		/// </summary>
		public virtual CompressionHeader CompressionHeaderValue
		{
			get { return CompressionHeaderValue_; }
			set { CompressionHeaderValue_ = value; }
		}
		public virtual FileTransferHeader FileTransferHeaderValue
		{
			get { return FileTransferHeaderValue_; }
			set { FileTransferHeaderValue_ = value; }
		}
		public virtual byte[] CopyFile([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync, PropWriteReq[] writeReqs, out PropWriteResults writeResults)
		{
			return CopyFile_(downloadTicket, allowSync, writeReqs, out writeResults);
		}
		public virtual byte[] DownloadFilePart([XmlElement(DataType="base64Binary")] byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
		{
			return DownloadFilePart_(downloadTicket, firstByte, lastByte, allowSync);
		}
		public virtual byte[] GetContentSourceDeepIndex([XmlElement(DataType="base64Binary")] byte[] downloadTicket, [XmlElement(DataType="base64Binary")] byte[] relatedDownloadTickets, bool allowSync)
		{
			return GetContentSourceDeepIndex_(downloadTicket, relatedDownloadTickets, allowSync);
		}
		public virtual byte[] GetContentSourceProperties([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
		{
			return GetContentSourceProperties_(downloadTicket, allowSync);
		}
		public virtual CtntSrcPropDef[] GetContentSourcePropertyDefinitions([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
		{
			return GetContentSourcePropertyDefinitions_(downloadTicket, allowSync);
		}
		public virtual string GetContentSourceText([XmlElement(DataType="base64Binary")] byte[] downloadTicket, bool allowSync)
		{
			return GetContentSourceText_(downloadTicket, allowSync);
		}
		public virtual long GetMaximumPartSize()
		{
			return GetMaximumPartSize_();
		}
		public virtual string[] GetRegisteredExternalFileUploaderNames()
		{
			return GetRegisteredExternalFileUploaderNames_();
		}
		public virtual byte[] UploadExternalFile(string externalUploaderName, NameValuePair[] properties)
		{
			return UploadExternalFile_(externalUploaderName, properties);
		}
		public virtual byte[] UploadFilePart([XmlElement(DataType="base64Binary")] byte[] filecontents)
		{
			return UploadFilePart_(filecontents);
		}
	}
}
