/*
 * Exception an exporter throws when it cannot finish its file, keeping which error occurred and
 * the file name.
 */
using System;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Raised by an exporter that cannot finish its file.
    /// </summary>
    [Serializable]
    public class TakeoffExportException : Exception
    {
        public enum eError
        {
            eError_NoData,
            eError_WriteFile
        }

        /// <summary>
        /// Passes an empty file name, so eError_WriteFile here reads "The file '' cannot be
        /// written."
        /// </summary>
        public TakeoffExportException(eError error)
            : this(error, string.Empty)
        {
        }

        /// <summary>
        /// eError_NoData always gets the no-data message and ignores fileName; any other error puts
        /// fileName into the cannot-be-written message.
        /// </summary>
        public TakeoffExportException(eError error, string fileName)
            : base(error == eError.eError_NoData ? "There is no data to export." : string.Format("The file '{0}' cannot be written.", fileName))
        {
            Error = error;
            FileName = fileName;
        }

        public eError Error { get; private set; }

        public string FileName { get; private set; }
    }
}
