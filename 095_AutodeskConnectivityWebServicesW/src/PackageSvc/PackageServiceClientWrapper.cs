/*
 * Exposes the package web service through an internal interface by forwarding each call,
 * unchanged, to the inherited Service object. Every method opens a scope from
 * WebServiceClientOperationWrapper.Create(this) in a using block and makes exactly one service
 * call inside it. The scope is therefore disposed after that call returns or throws, and any
 * return value reaches the caller only after disposal. The class keeps no state of its own; its
 * client comes from the factory delegate handed to the base class.
 */
using System;
using Svc = Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.WCF.PackageSvc
{
    internal sealed class PackageServiceClientWrapper : WebServiceClientWrapper<PackageServiceClient, PackageService>, IPackageServiceWebServiceInternal
    {
        /// <summary>
        /// The factory delegate goes straight to the base class and is never invoked in this class,
        /// so creating the client is left entirely to the base.
        /// </summary>
        public PackageServiceClientWrapper(Func<PackageServiceClient> serviceCreator) : base(serviceCreator)
        {
        }

        public bool[] CheckRolePermissions(string[] svcMethods)
        {
            // The using statement disposes the operation scope even when the service call throws,
            // so an exception reaches the caller only after the scope is closed.
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.CheckRolePermissions(svcMethods);
            }
        }

        public Svc.PkgItemsAndBOM CommitImportedData(Svc.PkgItemsAndBOM packageData)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                // The returned package data is whatever the service sends back; it is not compared
                // with or merged into the packageData argument here.
                return this.Service.CommitImportedData(packageData);
            }
        }

        public void DeletePackage(string name)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.DeletePackage(name);
            }
        }

        /// <summary>
        /// firstByte and lastByte are passed through as given, with no range check in this method,
        /// so any rule on their order or bounds belongs to the service.
        /// </summary>
        public byte[] DownloadPackagePart(string name, long firstByte, long lastByte)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.DownloadPackagePart(name, firstByte, lastByte);
            }
        }

        public Svc.FileNameAndURL ExportToPackage(Svc.PkgItemsAndBOM packageData, Svc.FileFormat fileFormat, Svc.MapPair[] mappingInfo)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.ExportToPackage(packageData, fileFormat, mappingInfo);
            }
        }

        public Svc.FileNameAndURL[] GetAllPackages()
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetAllPackages();
            }
        }

        public Svc.PkgItemsAndBOM GetLatestPackageDataByItemIds(long[] itemIDs, Svc.BOMTyp bomType)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetLatestPackageDataByItemIds(itemIDs, bomType);
            }
        }

        public Svc.PkgItemsAndBOM GetPackageDataByItemId(long itemID, Svc.BOMTyp bomType, System.DateTime dateOfInterest)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPackageDataByItemId(itemID, bomType, dateOfInterest);
            }
        }

        public Svc.Preview GetPreviewInfo(Svc.FileFormat fileFormat, string packageName)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.GetPreviewInfo(fileFormat, packageName);
            }
        }

        public Svc.PkgItemsAndBOM ImportFromPackage(Svc.FileFormat fileFormat, Svc.Map mappingInfo, string packageName)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.ImportFromPackage(fileFormat, mappingInfo, packageName);
            }
        }

        public Svc.PkgItem[] ResolveImportedData(Svc.PkgItem[] items)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.ResolveImportedData(items);
            }
        }

        /// <summary>
        /// attachments and fileContents travel as two separate arrays; nothing here checks that
        /// their lengths match, so pairing names with contents is left to the service.
        /// </summary>
        public void SendEmail(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                this.Service.SendEmail(recipient, sender, subject, body, attachments, fileContents);
            }
        }

        /// <summary>
        /// No package name is remembered between calls; existingPackage and extension go to the
        /// service exactly as given each time.
        /// </summary>
        public Svc.FileNameAndURL UploadPackagePart(string existingPackage, string extension, byte[] filePart)
        {
            using (WebServiceClientOperationWrapper.Create(this))
            {
                return this.Service.UploadPackagePart(existingPackage, extension, filePart);
            }
        }
    }
}
