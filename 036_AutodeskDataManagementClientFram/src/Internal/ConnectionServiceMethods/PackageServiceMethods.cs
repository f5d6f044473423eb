/*
 * Forwards package import, export, preview, upload, download, deletion and email calls to the
 * server's package service, one static method per call. The import methods chain by their types:
 * ImportFromPackage reads a named package into items and a BOM, ResolveImportedData takes an array
 * of those items, and CommitImportedData takes the package data back. Each method fetches the
 * service through GetPackageService, so every call checks the connection first.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class PackageServiceMethods
    {
        private const string s_errMsgGetPackageFailed = "Get package failed";

        public static PkgItemsAndBOM ImportFromPackage(Connection vdfConn, FileFormat fileFormat, Map mappingInfo, string packageName)
        {
            return GetPackageService(vdfConn).ImportFromPackage(fileFormat, mappingInfo, packageName);
        }

        public static PkgItem[] ResolveImportedData(Connection vdfConn, PkgItem[] items)
        {
            return GetPackageService(vdfConn).ResolveImportedData(items);
        }

        public static PkgItemsAndBOM CommitImportedData(Connection vdfConn, PkgItemsAndBOM packageData)
        {
            return GetPackageService(vdfConn).CommitImportedData(packageData);
        }

        /// <summary>
        /// bomType defaults to BOMTyp.ALL when the caller passes only the iteration IDs.
        /// </summary>
        public static PkgItemsAndBOM GetLatestPackageDataByItemIds(Connection vdfConn, long[] itemIterationIDs, BOMTyp bomType = BOMTyp.ALL)
        {
            return GetPackageService(vdfConn).GetLatestPackageDataByItemIds(itemIterationIDs, bomType);
        }

        public static PkgItemsAndBOM GetPackageDataByItemId(Connection vdfConn, long itemIterationID, BOMTyp bomType, DateTime dateOfInterest)
        {
            return GetPackageService(vdfConn).GetPackageDataByItemId(itemIterationID, bomType, dateOfInterest);
        }

        public static FileNameAndURL ExportToPackage(Connection vdfConn, PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo)
        {
            return GetPackageService(vdfConn).ExportToPackage(packageData, fileFormat, mappingInfo);
        }

        public static void DeletePackage(Connection vdfConn, string name)
        {
            GetPackageService(vdfConn).DeletePackage(name);
        }

        public static FileNameAndURL UploadPackagePart(Connection vdfConn, string existingPackage, string extension, byte[] partContents)
        {
            return GetPackageService(vdfConn).UploadPackagePart(existingPackage, extension, partContents);
        }

        public static void SendEmail(Connection vdfConn, string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents)
        {
            GetPackageService(vdfConn).SendEmail(recipient, sender, subject, body, attachments, fileContents);
        }

        public static Preview GetPreviewInfo(Connection vdfConn, string packageName, FileFormat fileFormat)
        {
            // The service takes the file format before the package name, the reverse of this
            // method's parameter order.
            return GetPackageService(vdfConn).GetPreviewInfo(fileFormat, packageName);
        }

        /// <summary>
        /// Fetches the range from firstByte to lastByte of the named package through the service's
        /// DownloadPackagePart, the counterpart of UploadPackagePart for moving packages in parts.
        /// </summary>
        public static byte[] DownloadFilePart(Connection vdfConn, string name, long firstByte, long lastByte)
        {
            return GetPackageService(vdfConn).DownloadPackagePart(name, firstByte, lastByte);
        }

        /// <summary>
        /// Same guard as the other service wrappers: ArgumentNullException for a null connection or
        /// for a connection that has no web service manager.
        /// </summary>
        private static PackageService GetPackageService(Connection vdfConn)
        {
            if (vdfConn == null)
            {
                throw new ArgumentNullException("vdfConn");
            }

            if (vdfConn.WebServiceManager == null)
            {
                throw new ArgumentNullException("WebServiceManager");
            }

            return vdfConn.WebServiceManager.PackageService;
        }
    }
}
