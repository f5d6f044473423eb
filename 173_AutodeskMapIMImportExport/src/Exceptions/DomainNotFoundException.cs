/*
 * Reports that a domain cannot be found in the destination document. The constructor puts the
 * domain name into the message and keeps it as DomainName, turning null into an empty string so
 * that neither the message nor the property shows null.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {

    /// <summary>
    /// Summary description for DomainNotFoundException.
    /// </summary>
    [Serializable]
    public class DomainNotFoundException : DataImportDataException {

        string domainName = string.Empty;

        /// <summary>
        /// Don't use - call DomainNotFoundException(string) instead
        /// </summary>
        [Obsolete("Don't use - call DomainNotFoundException(string) instead",true)]
        public DomainNotFoundException() {
        }
        
        public DomainNotFoundException(string domainName) : base(
            string.Format("The domain '{0}' couldn't be found in the destination Topobase document",(domainName ?? string.Empty))) {
            this.domainName = domainName ?? string.Empty;
        }

        public string DomainName {
            get { return domainName; }
        }
    }
}
