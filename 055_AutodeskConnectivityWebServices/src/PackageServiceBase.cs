/*
 * Gives a package service a layer that subclasses can extend. It covers exporting and importing
 * package data, uploading and downloading packages in parts, listing, previewing and deleting
 * packages, sending mail and checking role permissions. Each twin forwards its arguments unchanged
 * and in order to the same-named member of the inherited Service, and returns its result as is. No
 * checks, copies or catches happen here, so nulls, empty arrays and exceptions pass straight
 * through.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Forwards each call to the service given; the public members are virtual and call their
    /// protected twins ending in an underscore, which an override can still reach.
    /// </summary>
    public abstract class PackageServiceBase : ServiceBase<IPackageService>, IPackageServiceWebService, IWebService, IPackageService
    {
        /// <summary>
        /// One object fills both base parameters; its declared internal type is what lets it
        /// convert to each.
        /// </summary>
        protected PackageServiceBase(IPackageServiceWebServiceInternal service) : base(service, service) { }

        /// <summary>
        /// Unlike the numbering and property services, this check takes no entity class id and
        /// forwards only the method names.
        /// </summary>
        protected bool[] CheckRolePermissions_(string[] svcMethods)
        {
            return Service.CheckRolePermissions(svcMethods);
        }

        /// <summary>
        /// An override can add steps around the call and still reach the service through
        /// CheckRolePermissions_, which is not virtual and so stays the same in every subclass.
        /// </summary>
        public virtual bool[] CheckRolePermissions(string[] svcMethods)
        {
            return this.CheckRolePermissions_(svcMethods);
        }

        protected PkgItemsAndBOM CommitImportedData_(PkgItemsAndBOM packageData)
        {
            return Service.CommitImportedData(packageData);
        }

        public virtual PkgItemsAndBOM CommitImportedData(PkgItemsAndBOM packageData)
        {
            return this.CommitImportedData_(packageData);
        }

        protected void DeletePackage_(string name)
        {
            Service.DeletePackage(name);
        }

        public virtual void DeletePackage(string name)
        {
            this.DeletePackage_(name);
        }

        /// <summary>
        /// firstByte and lastByte are forwarded as longs with no range check here, so a reversed or
        /// out-of-range span reaches the service as given.
        /// </summary>
        protected byte[] DownloadPackagePart_(string name, long firstByte, long lastByte)
        {
            return Service.DownloadPackagePart(name, firstByte, lastByte);
        }

        public virtual byte[] DownloadPackagePart(string name, long firstByte, long lastByte)
        {
            return this.DownloadPackagePart_(name, firstByte, lastByte);
        }

        protected FileNameAndURL ExportToPackage_(PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo)
        {
            return Service.ExportToPackage(packageData, fileFormat, mappingInfo);
        }

        public virtual FileNameAndURL ExportToPackage(PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo)
        {
            return this.ExportToPackage_(packageData, fileFormat, mappingInfo);
        }

        protected FileNameAndURL[] GetAllPackages_()
        {
            return Service.GetAllPackages();
        }

        public virtual FileNameAndURL[] GetAllPackages()
        {
            return this.GetAllPackages_();
        }

        /// <summary>
        /// Takes a whole id array and no date, while GetPackageDataByItemId_ takes one id plus a
        /// dateOfInterest; the two are separate service calls.
        /// </summary>
        protected PkgItemsAndBOM GetLatestPackageDataByItemIds_(long[] itemIDs, BOMTyp bomType)
        {
            return Service.GetLatestPackageDataByItemIds(itemIDs, bomType);
        }

        public virtual PkgItemsAndBOM GetLatestPackageDataByItemIds(long[] itemIDs, BOMTyp bomType)
        {
            return this.GetLatestPackageDataByItemIds_(itemIDs, bomType);
        }

        /// <summary>
        /// DateTime is a value type, so the service receives its own copy of dateOfInterest, Kind
        /// included.
        /// </summary>
        protected PkgItemsAndBOM GetPackageDataByItemId_(long itemID, BOMTyp bomType, DateTime dateOfInterest)
        {
            return Service.GetPackageDataByItemId(itemID, bomType, dateOfInterest);
        }

        public virtual PkgItemsAndBOM GetPackageDataByItemId(long itemID, BOMTyp bomType, DateTime dateOfInterest)
        {
            return this.GetPackageDataByItemId_(itemID, bomType, dateOfInterest);
        }

        protected Preview GetPreviewInfo_(FileFormat fileFormat, string packageName)
        {
            return Service.GetPreviewInfo(fileFormat, packageName);
        }

        public virtual Preview GetPreviewInfo(FileFormat fileFormat, string packageName)
        {
            return this.GetPreviewInfo_(fileFormat, packageName);
        }

        /// <summary>
        /// The Map taken here and the MapPair array taken by ExportToPackage_ are different types,
        /// so an export mapping cannot be handed to import unchanged.
        /// </summary>
        protected PkgItemsAndBOM ImportFromPackage_(FileFormat fileFormat, Map mappingInfo, string packageName)
        {
            return Service.ImportFromPackage(fileFormat, mappingInfo, packageName);
        }

        public virtual PkgItemsAndBOM ImportFromPackage(FileFormat fileFormat, Map mappingInfo, string packageName)
        {
            return this.ImportFromPackage_(fileFormat, mappingInfo, packageName);
        }

        protected PkgItem[] ResolveImportedData_(PkgItem[] items)
        {
            return Service.ResolveImportedData(items);
        }

        public virtual PkgItem[] ResolveImportedData(PkgItem[] items)
        {
            return this.ResolveImportedData_(items);
        }

        /// <summary>
        /// attachments and fileContents travel as two separate arrays with no length comparison
        /// here; any pairing of the strings with the byte arrays is left to the service.
        /// </summary>
        protected void SendEmail_(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents)
        {
            Service.SendEmail(recipient, sender, subject, body, attachments, fileContents);
        }

        public virtual void SendEmail(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents)
        {
            this.SendEmail_(recipient, sender, subject, body, attachments, fileContents);
        }

        /// <summary>
        /// Keeps no state between calls: each part upload is a separate forward carrying its own
        /// existingPackage and extension.
        /// </summary>
        protected FileNameAndURL UploadPackagePart_(string existingPackage, string extension, byte[] filePart)
        {
            return Service.UploadPackagePart(existingPackage, extension, filePart);
        }

        public virtual FileNameAndURL UploadPackagePart(string existingPackage, string extension, byte[] filePart)
        {
            return this.UploadPackagePart_(existingPackage, extension, filePart);
        }
    }
}
