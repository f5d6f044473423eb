/*
 * Declares the file store contract, with tickets passed as byte arrays throughout: uploading
 * content in parts or through named external uploaders, downloading byte ranges of plain,
 * watermarked or SVF content as streams, and reading content properties, text and indexes.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    public interface IFilestoreService
    {
        byte[] CopyFile(byte[] downloadTicket, string extension, bool allowSync, PropWriteRequests writeReqs, out PropWriteResults writeResults);
        /// <summary>
        /// firstByte and lastByte are 64-bit, so offsets beyond the Int32 range fit.
        /// </summary>
        System.IO.Stream DownloadFilePart(byte[] downloadTicket, long firstByte, long lastByte, bool allowSync);
        System.IO.Stream DownloadSVFPart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, string partName);
        System.IO.Stream DownloadWatermarkedDwfFilePart(byte[] downloadTicket, WmParam wmParam, long firstByte, long lastByte, bool allowSync);
        byte[] GetContentSourceDeepIndex(byte[] downloadTicket, byte[] relatedDownloadTickets, bool allowSync);
        CtntSrcProps GetContentSourceProperties(byte[] downloadTicket, bool allowSync);
        CtntSrcPropDef[] GetContentSourcePropertyDefinitions(byte[] downloadTicket, bool allowSync);
        string GetContentSourceText(byte[] downloadTicket, bool allowSync);
        long GetMaximumPartSize();
        string[] GetRegisteredExternalFileUploaderNames();
        /// <summary>
        /// Reports the size through an out parameter and returns a bool, unlike
        /// GetWatermarkedDwfFileSize, which returns the size directly.
        /// </summary>
        bool GetSvfPartFileSize(byte[] downloadTicket, WmParam wmParam, string partName, out long size);
        long GetWatermarkedDwfFileSize(byte[] downloadTicket, WmParam wmParam, bool allowSync);
        bool QueueSVFGenerateJob(byte[] downloadTicket, WmParam wmParam, bool allowSync, bool overwrite);
        byte[] UploadExternalFile(string externalUploaderName, NameValuePair[] properties);
        byte[] UploadFilePart(System.IO.Stream filecontents);
    }
}
