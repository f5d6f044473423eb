using System;

using System.Security.Permissions;
using System.Security;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that gets thrown if the XML File does not contain the needed
    /// (or any valid) meta information.
    /// </summary>
    [Serializable()]
    public class InvalidImportExportMetaInformationException : XmlContentException
    {
    }
}
