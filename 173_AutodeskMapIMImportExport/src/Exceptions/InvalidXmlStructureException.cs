using System;
using System.Security;
using System.Security.Permissions;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// Exception that is thrown if the XML import structure is invalid or if it can not be validated
    /// against the specified schema. Additional information is added if it was possible to retrieve it
    /// </summary>
    [Serializable()]
    public class InvalidXmlStructureException : ImportExportException
    {
        /// <summary>
        /// Don't use - call <see cref="InvalidXmlStructureException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call InvalidXmlStructureException(string) instead", true)]
        public InvalidXmlStructureException() { }

        /// <summary>
        /// Constructs an instace of <see cref="InvalidXmlStructureException"/>
        /// </summary>
        /// <param name="localizedMessage">The additional information returned from the validation call</param>
        public InvalidXmlStructureException(string localizedMessage)
            : base(localizedMessage) { }
    }
}
