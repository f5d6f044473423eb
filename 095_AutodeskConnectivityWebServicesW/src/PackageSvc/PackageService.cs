/*
 * Declares the package operations as a WCF service contract; it is the type of the channel that
 * PackageServiceClient calls through. Explicit Action and ReplyAction strings identify each
 * request and response on the wire, and ConfigurationName names the contract for endpoint
 * configuration. XmlSerializerFormat on every operation makes XmlSerializer handle the payloads,
 * so byte arrays travel as base64 text. No operation is one-way, so void operations such as
 * DeletePackage and SendEmail still wait for a reply.
 */
namespace Autodesk.Connectivity.WebServices.WCF.PackageSvc
{
    using System;

    /// <summary>
    /// The service contract of the Package service: the operations of IPackageService, one message each.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://AutodeskDM/Services/Package/12/08/2025/", ConfigurationName="Autodesk.Connectivity.WebServices.WCF.PackageSvc.PackageService")]
    internal interface PackageService
    {
        /// <summary>
        /// Unlike the numbering and life-cycle versions, this CheckRolePermissions takes only the
        /// method names and no entityClassId.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/CheckRolePermissions", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/CheckRolePermissionsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        bool[] CheckRolePermissions(string[] svcMethods);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/CommitImportedData", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/CommitImportedDataResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PkgItemsAndBOM CommitImportedData(PkgItemsAndBOM packageData);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/DeletePackage", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/DeletePackageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void DeletePackage(string name);

        /// <summary>
        /// The requested range of a named package comes back as one byte[]. Base64 encoding makes
        /// the payload about a third larger, so 3000 bytes become 4000 characters, and that size
        /// counts against the binding's message size limits.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/DownloadPackagePart", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/DownloadPackagePartResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        byte[] DownloadPackagePart(string name, long firstByte, long lastByte);

        /// <summary>
        /// Takes the package data, a file format and an array of mapping pairs, and answers with a
        /// FileNameAndURL rather than the package content.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/ExportToPackage", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/ExportToPackageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNameAndURL ExportToPackage(PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetAllPackages", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetAllPackagesResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNameAndURL[] GetAllPackages();

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetLatestPackageDataByItemIds", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetLatestPackageDataByItemIdsResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PkgItemsAndBOM GetLatestPackageDataByItemIds(long[] itemIDs, BOMTyp bomType);

        /// <summary>
        /// dateOfInterest is a DateTime, and XmlSerializer writes its Kind into the text: a Z for
        /// Utc, a local offset for Local, and no offset for Unspecified. The same clock value can
        /// therefore be read differently depending on its Kind.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetPackageDataByItemId", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetPackageDataByItemIdResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PkgItemsAndBOM GetPackageDataByItemId(long itemID, BOMTyp bomType, DateTime dateOfInterest);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetPreviewInfo", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/GetPreviewInfoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        Preview GetPreviewInfo(FileFormat fileFormat, string packageName);

        /// <summary>
        /// Takes a single Map for mappingInfo, whereas ExportToPackage takes a MapPair array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/ImportFromPackage", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/ImportFromPackageResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PkgItemsAndBOM ImportFromPackage(FileFormat fileFormat, Map mappingInfo, string packageName);

        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/ResolveImportedData", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/ResolveImportedDataResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        PkgItem[] ResolveImportedData(PkgItem[] items);

        /// <summary>
        /// attachments and fileContents are separate arrays, a string[] and a byte[][], so nothing
        /// in the contract pairs a name with its bytes or requires equal lengths. Each inner byte
        /// array is sent as base64.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/SendEmail", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/SendEmailResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        void SendEmail(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents);

        /// <summary>
        /// Sends one byte[] part per call, together with existingPackage and extension, and returns
        /// a FileNameAndURL.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://AutodeskDM/Services/Package/12/08/2025/PackageService/UploadPackagePart", ReplyAction="http://AutodeskDM/Services/Package/12/08/2025/PackageService/UploadPackagePartResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        FileNameAndURL UploadPackagePart(string existingPackage, string extension, byte[] filePart);
    }
}
