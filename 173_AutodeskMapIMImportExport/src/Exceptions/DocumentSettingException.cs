/*
 * Abstract base for errors about document settings, such as a version mismatch; it only forwards
 * an optional message to ImportExportException.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {
    /// <summary>
    /// Summary description for DocumentSettingException.
    /// </summary>
    [Serializable]
    public abstract class DocumentSettingException : ImportExportException {

        protected DocumentSettingException() {
        }

        protected DocumentSettingException(string message) : base(message) {
        }
    }
}
