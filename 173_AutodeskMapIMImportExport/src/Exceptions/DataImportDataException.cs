/*
 * Abstract base for errors in the data being imported, such as a missing domain; it only forwards
 * an optional message to ImportExportException.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {

    /// <summary>
    /// Summary description for DataImportDataException.
    /// </summary>
    [Serializable]
    public abstract class DataImportDataException : ImportExportException {

        protected DataImportDataException() {
        }

        protected DataImportDataException(string message) : base(message) {
        }
    }
}
