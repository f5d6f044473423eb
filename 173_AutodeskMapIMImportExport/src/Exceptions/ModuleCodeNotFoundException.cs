using System;
using System.Globalization;
using System.Security;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the import requires a module code which is not available
    /// in the destination document
    /// </summary>
    [Serializable()]
    public class ModuleCodeNotFoundException : DocumentSettingException
    {
        /// <summary>
        /// Starts empty, and the constructor replaces null with empty, so the handler never
        /// receives null.
        /// </summary>
        private string missingModuleCode = string.Empty;

        [Obsolete("Don't use", true)]
        public ModuleCodeNotFoundException() { }

        /// <summary>
        /// Constructs an instance of <see cref="ModuleCodeNotFoundException"/>
        /// </summary>
        /// <param name="missingModuleCode">Module code which is not defined in the destination document</param>
        public ModuleCodeNotFoundException(string missingModuleCode)
            :base(string.Format(CultureInfo.InvariantCulture, "The import requires the module code '{0}' to be available in the destination document", missingModuleCode))
        {
            // string.Format renders a null argument as empty text, so the message and
            // MissingModuleCode agree for null input.
            this.missingModuleCode = missingModuleCode ?? string.Empty;
        }

        /// <summary>
        /// Gets the module code which is not defined in the destination document
        /// </summary>
        public string MissingModuleCode
        {
            get
            {
                return missingModuleCode;
            }
        }
    }
}
