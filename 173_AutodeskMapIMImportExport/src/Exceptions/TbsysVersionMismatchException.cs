using System;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the source document TBSYS version is different from the
    /// destination document's TBSYS version
    /// </summary>
    [Serializable()]
    public class TbsysVersionMismatchException : DocumentSettingException
    {
        /// <summary>
        /// Both start empty and never become null.
        /// </summary>
        private string requiredTbsys = string.Empty;
        private string currentTbsys = string.Empty;

        /// <summary>
        /// Don't use - call <see cref="TbsysVersionMismatchException(string,string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call TbsysVersionMismatchException(string,string) instead", true)]
        public TbsysVersionMismatchException() { }

        /// <summary>
        /// Constructs an instance of <see cref="TbsysVersionMismatchException"/>
        /// </summary>
        /// <param name="xmlTbSysVersion">The TBSYS version as defined in the XML import content</param>
        /// <param name="currentTbsysVersion">The TBSYS version as defined in the destination document</param>
        public TbsysVersionMismatchException(string xmlTbSysVersion, string currentTbsysVersion)
            :base("The TBSYS version of the source document and the destination document are different")
        {
            // The XML version is stored as the required version and the document's as the current
            // one. Neither appears in the message or in the handler text.
            this.requiredTbsys = xmlTbSysVersion ?? string.Empty;
            this.currentTbsys = currentTbsysVersion ?? string.Empty;
        }

        /// <summary>
        /// Gets the TBSYS version which was defined in the XML import content
        /// </summary>
        public string RequiredTbsysVersion
        {
            get
            {
                return requiredTbsys;
            }
        }

        /// <summary>
        /// Gets the TBSYS version which was defined in the destination document
        /// </summary>
        public string CurrentTbsysVersion
        {
            get
            {
                return currentTbsys;
            }
        }
    }
}
