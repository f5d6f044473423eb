/*
 * Forwards every package service operation to a wrapped implementation obtained from the base
 * class as ForwardTo. The operations cover import, export, package transfer in parts, previews and
 * email. A protected underscore method makes each call. A public virtual method only delegates to
 * it, so derived classes can override the public member and still reach the wrapped service. Data
 * such as item-and-BOM bundles, byte arrays and mapping info passes through without being copied
 * or checked. The System.Xml.Serialization import supplies the attribute that marks the uploaded
 * byte array for base64 encoding.
 */
using System;
using System.Xml.Serialization;
namespace Autodesk.Connectivity.WebServices {
    public abstract class PackageService_ServiceForwardingBase : ServiceForwardingBase<IPackageServiceWebService>, IPackageServiceWebService, IWebService, IWebServiceCurrentSecurityHeader, IPackageService {
        /// <summary>
        /// The constructor only passes the wrapped service to the base class.
        /// </summary>
        protected PackageService_ServiceForwardingBase(IPackageServiceWebService forwardTo) : 
                base(forwardTo) {
        }
        
        protected PkgItemsAndBOM CommitImportedData_(PkgItemsAndBOM packageData) {
            return this.ForwardTo.CommitImportedData(packageData);
        }
        
        protected void DeletePackage_(string name) {
            this.ForwardTo.DeletePackage(name);
        }
        
        /// <summary>
        /// firstByte and lastByte are passed through as given, so how the range is bounded and what
        /// happens past the end of the package is decided by the wrapped service. The returned byte
        /// array is handed back directly.
        /// </summary>
        protected byte[] DownloadPackagePart_(string name, long firstByte, long lastByte) {
            return this.ForwardTo.DownloadPackagePart(name, firstByte, lastByte);
        }
        
        protected FileNameAndURL ExportToPackage_(PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo) {
            return this.ForwardTo.ExportToPackage(packageData, fileFormat, mappingInfo);
        }
        
        protected FileNameAndURL[] GetAllPackages_() {
            return this.ForwardTo.GetAllPackages();
        }
        
        /// <summary>
        /// GetLatestPackageDataByItemIds_ takes many item ids and no date. GetPackageDataByItemId_
        /// takes one id plus dateOfInterest. Both forward the BOM type unchanged.
        /// </summary>
        protected PkgItemsAndBOM GetLatestPackageDataByItemIds_(long[] itemIDs, BOMTyp bomType) {
            return this.ForwardTo.GetLatestPackageDataByItemIds(itemIDs, bomType);
        }
        
        protected PkgItemsAndBOM GetPackageDataByItemId_(long itemID, BOMTyp bomType, System.DateTime dateOfInterest) {
            return this.ForwardTo.GetPackageDataByItemId(itemID, bomType, dateOfInterest);
        }
        
        protected Preview GetPreviewInfo_(FileFormat fileFormat, string packageName) {
            return this.ForwardTo.GetPreviewInfo(fileFormat, packageName);
        }
        
        protected PkgItemsAndBOM ImportFromPackage_(FileFormat fileFormat, Map mappingInfo, string packageName) {
            return this.ForwardTo.ImportFromPackage(fileFormat, mappingInfo, packageName);
        }
        
        protected PkgItem[] ResolveImportedData_(PkgItem[] items) {
            return this.ForwardTo.ResolveImportedData(items);
        }
        
        /// <summary>
        /// The attachment names and the file contents are forwarded as two separate arrays, so any
        /// pairing between them, and any length mismatch, is left to the wrapped service.
        /// </summary>
        protected void SendEmail_(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents) {
            this.ForwardTo.SendEmail(recipient, sender, subject, body, attachments, fileContents);
        }
        
        /// <summary>
        /// The XmlElement attribute with DataType base64Binary marks filePart to be written as
        /// base64 text under XML serialization. The public UploadPackagePart carries the same
        /// attribute, so both signatures use the same mapping.
        /// </summary>
        protected FileNameAndURL UploadPackagePart_(string existingPackage, string extension, [System.Xml.Serialization.XmlElement(DataType="base64Binary")] byte[] filePart) {
            return this.ForwardTo.UploadPackagePart(existingPackage, extension, filePart);
        }
        
        /// <summary>
        /// Each public virtual method only calls its underscore twin. An override that does not
        /// call it keeps that operation from reaching the wrapped service.
        /// </summary>
        public virtual PkgItemsAndBOM CommitImportedData(PkgItemsAndBOM packageData) {
            return this.CommitImportedData_(packageData);
        }
        
        public virtual void DeletePackage(string name) {
            this.DeletePackage_(name);
        }
        
        public virtual byte[] DownloadPackagePart(string name, long firstByte, long lastByte) {
            return this.DownloadPackagePart_(name, firstByte, lastByte);
        }
        
        public virtual FileNameAndURL ExportToPackage(PkgItemsAndBOM packageData, FileFormat fileFormat, MapPair[] mappingInfo) {
            return this.ExportToPackage_(packageData, fileFormat, mappingInfo);
        }
        
        public virtual FileNameAndURL[] GetAllPackages() {
            return this.GetAllPackages_();
        }
        
        public virtual PkgItemsAndBOM GetLatestPackageDataByItemIds(long[] itemIDs, BOMTyp bomType) {
            return this.GetLatestPackageDataByItemIds_(itemIDs, bomType);
        }
        
        public virtual PkgItemsAndBOM GetPackageDataByItemId(long itemID, BOMTyp bomType, System.DateTime dateOfInterest) {
            return this.GetPackageDataByItemId_(itemID, bomType, dateOfInterest);
        }
        
        public virtual Preview GetPreviewInfo(FileFormat fileFormat, string packageName) {
            return this.GetPreviewInfo_(fileFormat, packageName);
        }
        
        public virtual PkgItemsAndBOM ImportFromPackage(FileFormat fileFormat, Map mappingInfo, string packageName) {
            return this.ImportFromPackage_(fileFormat, mappingInfo, packageName);
        }
        
        public virtual PkgItem[] ResolveImportedData(PkgItem[] items) {
            return this.ResolveImportedData_(items);
        }
        
        public virtual void SendEmail(string recipient, string sender, string subject, string body, string[] attachments, byte[][] fileContents) {
            this.SendEmail_(recipient, sender, subject, body, attachments, fileContents);
        }
        
        public virtual FileNameAndURL UploadPackagePart(string existingPackage, string extension, [System.Xml.Serialization.XmlElement(DataType="base64Binary")] byte[] filePart) {
            return this.UploadPackagePart_(existingPackage, extension, filePart);
        }
    }
}
