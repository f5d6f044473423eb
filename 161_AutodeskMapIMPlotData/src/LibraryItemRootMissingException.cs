using System;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>This exception is thrown, if no root folder is located on the respective
    /// storage, LocalDefault or RemoteDefault</summary>
    [Serializable]
    public class LibraryItemRootMissingException : PlotDataException, Exception.IConfigurationRelatedException {
        /// <summary>Initializes a new instance of the LibraryItemRootMissingException class.</summary>
        public LibraryItemRootMissingException() : this(Properties.Resources.MsgRootFolderNotFound) {
        }

        /// <summary>Initializes a new instance of the LibraryItemRootMissingException class</summary>
        /// <param name="message">The error message that explains the reason for this exception</param>
        public LibraryItemRootMissingException(string message) : base(message) {
        }
    }
}
