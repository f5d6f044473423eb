using System;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>This exception is thrown, if more than one root folder is located on the respective
    /// storage, LocalDefault or RemoteDefault</summary>
    [Serializable]
    public class LibraryItemRootDuplicateException : PlotDataException, Exception.IConfigurationRelatedException {
        /// <summary>Initializes a new instance of the LibraryItemRootDuplicateException class.</summary>
        public LibraryItemRootDuplicateException() : this(Properties.Resources.MsgRootFolderDuplicateFound) {
        }

        /// <summary>Initializes a new instance of the LibraryItemRootDuplicateException class</summary>
        /// <param name="message">The error message that explains the reason for this exception</param>
        public LibraryItemRootDuplicateException(string message) : base(message) {
        }
    }
}
