using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>This exception is thrown, if you're trying to create a library item entity on a URI, which already exists in another library</summary>
    [Serializable]
    public class LibraryItemAlreadyExistsException : PlotDataException {
        /// <summary>Initializes a new instance of the LibraryItemAlreadyExistsException class.</summary>
        public LibraryItemAlreadyExistsException() {
        }


        /// <summary>Initializes a new instance of the LibraryItemAlreadyExistsException class</summary>
        /// <param name="message">The error message that explains the reason for this exception</param>
        public LibraryItemAlreadyExistsException(string message) : base(message) {
        }
    }
}
