using System;

using System.Security.Permissions;
using System.Security;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// Exception that gets thrown if the XML import / export content is invalid
    /// </summary>
    [Serializable()]
    public abstract class XmlContentException : ImportExportException
    {
        /// <summary>
        /// Abstract, so only subclasses are thrown. The handler returns false for any subclass it
        /// does not list.
        /// </summary>
        protected XmlContentException()
            : base() { }

        protected XmlContentException(string message)
            : base(message) { }
    }
}
