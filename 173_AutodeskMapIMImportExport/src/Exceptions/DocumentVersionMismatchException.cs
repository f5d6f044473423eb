/*
 * Reports that the destination document's version differs from the version of the document the XML
 * was exported from. The message is fixed and names neither version, so callers read XmlDocVersion
 * and DestinationDocVersion for the values. Null arguments become empty strings.
 */
using System;
namespace Autodesk.Map.IM.ImportExport.Exceptions {

    /// <summary>
    /// Summary description for DocumentVersionMismatchException.
    /// </summary>
    [Serializable]
    public class DocumentVersionMismatchException : DocumentSettingException {

        /// <summary>
        /// Starts empty and is replaced only by the constructor, so it is never null.
        /// </summary>
        string xmlDocVersion = string.Empty;
        string destinationDocVersion = string.Empty;

        /// <summary>
        /// Don't use - call DocumentVersionMismatchException(string,string) instead
        /// </summary>
        [Obsolete("Don't use - call DocumentVersionMismatchException(string,string) instead",true)]
        public DocumentVersionMismatchException() {
        }


        public DocumentVersionMismatchException(string xmlDocVersion, string destinationDocVersion)
                : base("The version of the destination document does not match that of the source document the file has been exported from") {
            this.xmlDocVersion = xmlDocVersion ?? string.Empty;
            this.destinationDocVersion = destinationDocVersion ?? string.Empty;
        }

        public string XmlDocVersion {
            get { return xmlDocVersion; }
        }

        public string DestinationDocVersion {
            get { return destinationDocVersion; }
        }
    }
}
