/*
 * Abstract root of this module's exceptions, derived from IndustryModelException. Its protected
 * constructors forward nothing, a message, or a message with an inner exception to the base.
 */
namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    using System;
    using Autodesk.Map.IM.Exception;

    /// <summary>
    /// Summary description for ImportExportException.
    /// </summary>
    [Serializable]
    public abstract class ImportExportException : IndustryModelException {

        protected ImportExportException() {
        }

        protected ImportExportException(string message) : base(message) {
        }

        protected ImportExportException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
