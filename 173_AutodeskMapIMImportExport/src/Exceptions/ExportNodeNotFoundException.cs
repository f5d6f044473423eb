/*
 * Abstract base for a node or value missing from the export data; it only forwards an optional
 * message to ImportExportException.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {

    /// <summary>
    /// Summary description for ExportNodeNotFoundException.
    /// </summary>
    [Serializable]
    public abstract class ExportNodeNotFoundException : ImportExportException {

        protected ExportNodeNotFoundException() {
        }

        protected ExportNodeNotFoundException(string message) : base(message) {
        }
    }
}
