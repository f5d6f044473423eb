/*
 * Wraps the package contract for callers. Every operation method forwards its arguments unchanged
 * to the Channel proxy from WebServiceBaseWCF<PackageService> and returns the channel's result.
 * Nothing is buffered, split or retried here: a package part is sent or received as the single
 * byte array the caller supplies or the channel returns. Channel exceptions pass straight through.
 */
namespace Autodesk.Connectivity.WebServices.WCF.PackageSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the PackageService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class PackageServiceClient : WebServiceBaseWCF<PackageService>, PackageService
    {
        /// <summary>
        /// Relies only on the base type's parameterless constructor for the binding and endpoint.
        /// </summary>
        public PackageServiceClient()
        {
        }

        public PackageServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            return Channel.CheckRolePermissions(svcMethods);
        }

        public PkgItemsAndBOM CommitImportedData(PkgItemsAndBOM packageData)
        {
            return Channel.CommitImportedData(packageData);
        }

        public void DeletePackage(string name)
        {
            Channel.DeletePackage(name);
        }

        /// <summary>
        /// firstByte and lastByte go to the channel as given. This method neither checks that they
        /// form a valid range nor joins several parts together.
        /// </summary>
        public byte[] DownloadPackagePart(string name, long firstByte, long lastByte)
        {
            return Channel.DownloadPackagePart(name, firstByte, lastByte);
        }

        public FileNameAndURL ExportToPackage(PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo)
        {
            return Channel.ExportToPackage(packageData, fileFormat, mappingInfo);
        }

        public FileNameAndURL[] GetAllPackages()
        {
            return Channel.GetAllPackages();
        }

        public PkgItemsAndBOM GetLatestPackageDataByItemIds(long[] itemIDs, BOMTyp bomType)
        {
            return Channel.GetLatestPackageDataByItemIds(itemIDs, bomType);
        }

        /// <summary>
        /// dateOfInterest is passed through without any conversion of its Kind.
        /// </summary>
        public PkgItemsAndBOM GetPackageDataByItemId(long itemID, BOMTyp bomType, DateTime dateOfInterest)
        {
            return Channel.GetPackageDataByItemId(itemID, bomType, dateOfInterest);
        }

        public Preview GetPreviewInfo(FileFormat fileFormat, string packageName)
        {
            return Channel.GetPreviewInfo(fileFormat, packageName);
        }

        public PkgItemsAndBOM ImportFromPackage(FileFormat fileFormat, Map mappingInfo, string packageName)
        {
            return Channel.ImportFromPackage(fileFormat, mappingInfo, packageName);
        }

        public PkgItem[] ResolveImportedData(PkgItem[] items)
        {
            return Channel.ResolveImportedData(items);
        }

        public void SendEmail(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents)
        {
            // Returns nothing; the attachments and fileContents arrays are forwarded side by side
            // without any check.
            Channel.SendEmail(recipient, sender, subject, body, attachments, fileContents);
        }

        /// <summary>
        /// filePart is handed over as one array, so splitting a large package into parts is the
        /// caller's job.
        /// </summary>
        public FileNameAndURL UploadPackagePart(string existingPackage, string extension, byte[] filePart)
        {
            return Channel.UploadPackagePart(existingPackage, extension, filePart);
        }
    }
}
