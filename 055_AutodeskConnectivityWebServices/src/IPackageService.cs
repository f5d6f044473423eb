/*
 * Defines the package calls for moving item and BOM data in and out: exporting to a named package,
 * uploading or downloading it in parts, previewing and importing it with a field mapping,
 * resolving and committing imported items, and listing, deleting or emailing packages.
 */
using Autodesk.Connectivity.WebServicesTools;
using System;

namespace Autodesk.Connectivity.WebServices
{
  public interface IPackageService
  {
    bool[] CheckRolePermissions(string[] svcMethods);
    PkgItemsAndBOM CommitImportedData(PkgItemsAndBOM packageData);
    void DeletePackage(string name);
    /// <summary>
    /// Reads a byte range of a named package, so a large package can be fetched in chunks through
    /// successive firstByte and lastByte values.
    /// </summary>
    byte[] DownloadPackagePart(string name, long firstByte, long lastByte);
    FileNameAndURL ExportToPackage(PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo);
    FileNameAndURL[] GetAllPackages();
    PkgItemsAndBOM GetLatestPackageDataByItemIds(long[] itemIDs, BOMTyp bomType);
    PkgItemsAndBOM GetPackageDataByItemId(long itemID, BOMTyp bomType, DateTime dateOfInterest);
    Preview GetPreviewInfo(FileFormat fileFormat, string packageName);
    PkgItemsAndBOM ImportFromPackage(FileFormat fileFormat, Map mappingInfo, string packageName);
    PkgItem[] ResolveImportedData(PkgItem[] items);
    void SendEmail(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents);
    FileNameAndURL UploadPackagePart(string existingPackage, string extension, byte[] filePart);
  }
}
