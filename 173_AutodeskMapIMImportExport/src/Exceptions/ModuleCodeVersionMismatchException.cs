using System;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if a module code version mismatch is recognized for a module code.
    /// </summary>
    [Serializable()]
    public class ModuleCodeVersionMismatchException : DocumentSettingException
    {
        /// <summary>
        /// These have no initializer. Only the public constructor sets them, and it replaces null
        /// with empty.
        /// </summary>
        private string xmlModuleVersion;
        private string docModuleVersion;
        private string moduleCode;

        /// <summary>
        /// Don't use - call <see cref="ModuleCodeVersionMismatchException(string, string, string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call ModuleCodeVersionMismatchException(string,string,string) instead", true)]
        public ModuleCodeVersionMismatchException() { }

        /// <summary>
        /// Constructs an instance of <see cref="ModuleCodeVersionMismatchException"/>
        /// </summary>
        /// <param name="moduleCode">The module code version for which the version mismatch occured</param>
        /// <param name="xmlModuleVersion">The module code version of the source document</param>
        /// <param name="docModuleVersion">The module code version of the destination document</param>
        public ModuleCodeVersionMismatchException(string moduleCode, string xmlModuleVersion, string docModuleVersion)
            : base(string.Format(CultureInfo.InvariantCulture, "The versions for the module code '{0}' differ between the source and the destination document", moduleCode))
        {
            // Only ModuleCode reaches the message and the handler text. The two versions are
            // stored for callers as plain strings and are not compared here.
            this.moduleCode = moduleCode ?? string.Empty;
            this.xmlModuleVersion = xmlModuleVersion ?? string.Empty;
            this.docModuleVersion = docModuleVersion ?? string.Empty;
        }

        /// <summary>
        /// Returns the module code for which the version mismatch was recognized
        /// </summary>
        public string ModuleCode
        {
            get
            {
                return moduleCode;
            }
        }

        /// <summary>
        /// Returns the module version of the XML document
        /// </summary>
        public string XmlModuleVersion
        {
            get
            {
                return xmlModuleVersion;
            }
        }

        /// <summary>
        /// Returns the module version of the current document
        /// </summary>
        public string DocModuleVersion
        {
            get
            {
                return docModuleVersion;
            }
        }
    }
}
