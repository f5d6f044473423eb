/*
 * Wraps the exception that made deserialization fail. The one usable constructor pairs that inner
 * exception with a fixed message and passes both to ImportExportException, so the original cause
 * stays reachable through InnerException.
 */
using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions {
    
    /// <summary>
    /// Summary description for DeserializationFailedException.
    /// </summary>
    [Serializable]
    public class DeserializationFailedException : ImportExportException {

        /// <summary>
        /// Don't use - call DeserializationFailedException(Exception) instead
        /// </summary>
        [Obsolete("Don't use - call DeserializationFailedException(System.Exception) instead", true)]
        public DeserializationFailedException() {
        }
        

        public DeserializationFailedException(System.Exception innerException) 
            : base("Deserialization failed due to an unknown exception - probably the XML is wrong",innerException) {
        }
    }
}
