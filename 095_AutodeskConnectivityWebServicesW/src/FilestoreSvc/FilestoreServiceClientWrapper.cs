/*
 * Exposes the filestore web service through one wrapper that implements two interfaces: the
 * internal one carries the compression and file transfer header values, and the public one holds
 * the file operations. Every operation method opens a scope with
 * WebServiceClientOperationWrapper.Create, passing this wrapper. It then calls the same-named
 * method on the Service object held by the base class, passes its arguments unchanged and returns
 * that result. The using block disposes the scope when the call returns or throws, so each service
 * call runs inside exactly one scope and no method adds logic of its own.
 */
using System;
using System.IO;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.FilestoreSvc
{
    internal sealed class FilestoreServiceClientWrapper :
        WebServiceClientWrapper<FilestoreServiceClient, FilestoreService>,
        IFilestoreServiceWebServiceInternal,
        IFilestoreService
    {
        /// <summary>
        /// Hands the client factory to the base class; this constructor creates no client itself
        /// and keeps no state of its own.
        /// </summary>
        public FilestoreServiceClientWrapper(Func<FilestoreServiceClient> serviceCreator) : base(serviceCreator)
        { }

        #region IFilestoreServiceWebServiceInternal Members
        /// <summary>
        /// Reads and writes go straight to the Service object and open no operation scope, unlike
        /// the file operations below, so a value set here is stored on that object rather than
        /// passed with any one call.
        /// </summary>
        public CompressionHeader CompressionHeaderValue
        {
            get
            {
                return Service.CompressionHeaderValue;
            }
            set
            {
                Service.CompressionHeaderValue = value;
            }
        }

        /// <summary>
        /// Same pass-through as the compression header: no scope is opened and nothing is cached in
        /// this wrapper.
        /// </summary>
        public FileTransferHeader FileTransferHeaderValue
        {
            get
            {
                return Service.FileTransferHeaderValue;
            }
            set
            {
                Service.FileTransferHeaderValue = value;
            }
        }
        #endregion IFilestoreServiceWebServiceInternal Members

        #region IFilestoreService Members
        /// <summary>
        /// The service call itself fills the out parameter writeResults; if that call throws, the
        /// using block still disposes the scope and the exception propagates to the caller
        /// unchanged.
        /// </summary>
        public byte[] CopyFile(byte[] downloadTicket, string extension, bool allowSync, PropWriteRequests writeReqs, out PropWriteResults writeResults)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.CopyFile(downloadTicket, extension, allowSync, writeReqs, out writeResults);
            }
        }

        /// <summary>
        /// The stream is handed back after the using block has disposed its scope, so the scope
        /// spans only the request and not the caller's later reads from the stream.
        /// </summary>
        public Stream DownloadFilePart(byte[] downloadTicket, long firstByte, long lastByte, bool allowSync)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.DownloadFilePart(downloadTicket, firstByte, lastByte, allowSync);
            }
        }

        /// <summary>
        /// Returns the stream exactly as the service gives it, under the same scope rules as
        /// DownloadFilePart; partName and the byte range are passed on without any checks here.
        /// </summary>
        public Stream DownloadSVFPart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, string partName)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.DownloadSVFPart(downloadTicket, wmParam, firstByte, lastByte, partName);
            }
        }

        public Stream DownloadWatermarkedDwfFilePart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, bool allowSync)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.DownloadWatermarkedDwfFilePart(downloadTicket, wmParam, firstByte, lastByte, allowSync);
            }
        }

        public byte[] GetContentSourceDeepIndex(byte[] downloadTicket, byte[] relatedDownloadTickets, bool allowSync)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetContentSourceDeepIndex(downloadTicket, relatedDownloadTickets, allowSync);
            }
        }

        public CtntSrcProps GetContentSourceProperties(byte[] downloadTicket, bool allowSync)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetContentSourceProperties(downloadTicket, allowSync);
            }
        }

        public CtntSrcPropDef[] GetContentSourcePropertyDefinitions(byte[] downloadTicket, bool allowSync)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetContentSourcePropertyDefinitions(downloadTicket, allowSync);
            }
        }

        public string GetContentSourceText(byte[] downloadTicket, bool allowSync)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetContentSourceText(downloadTicket, allowSync);
            }
        }

        /// <summary>
        /// Even this query with no arguments opens its own scope, so every service round trip in
        /// the wrapper is handled the same way.
        /// </summary>
        public long GetMaximumPartSize()
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetMaximumPartSize();
            }
        }

        public string[] GetRegisteredExternalFileUploaderNames()
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetRegisteredExternalFileUploaderNames();
            }
        }

        /// <summary>
        /// Both the bool result and the out size come unchanged from the service; this wrapper
        /// neither checks the flag nor gives size a default.
        /// </summary>
        public bool GetSvfPartFileSize(byte[] downloadTicket, WmParam wmParam, string partName, out long size)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetSvfPartFileSize(downloadTicket, wmParam, partName, out size);
            }
        }

        public long GetWatermarkedDwfFileSize(byte[] downloadTicket, WmParam wmParam, bool allowSync)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.GetWatermarkedDwfFileSize(downloadTicket, wmParam, allowSync);
            }
        }

        public bool QueueSVFGenerateJob(byte[] downloadTicket, WmParam wmParam, bool allowSync, bool overwrite)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.QueueSVFGenerateJob(downloadTicket, wmParam, allowSync, overwrite);
            }
        }

        public byte[] UploadExternalFile(string externalUploaderName, NameValuePair[] properties)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.UploadExternalFile(externalUploaderName, properties);
            }
        }

        /// <summary>
        /// The caller's stream goes to the service as is; the wrapper does not read, rewind or
        /// dispose it, so the caller keeps ownership.
        /// </summary>
        public byte[] UploadFilePart(Stream filecontents)
        {
            using (WebServiceClientOperationWrapper.Create<FilestoreServiceClient, FilestoreService>(this))
            {
                return Service.UploadFilePart(filecontents);
            }
        }
        #endregion IFilestoreService Members
    }
}
