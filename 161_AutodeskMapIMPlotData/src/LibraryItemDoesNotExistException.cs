using System;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>This exception is thrown, if you're trying to load or query a library item object,
    /// if there's no such <see cref="ILibraryItem"/> object, e.g. loading a <see cref="ICADPlotSettings"/> object by URI or MD5s</summary>
    [Serializable]
    public class LibraryItemDoesNotExistException : PlotDataException {
        /// <summary>Initializes a new instance of the LibraryItemDoesNotExistException class.</summary>
        public LibraryItemDoesNotExistException() {
        }


        /// <summary>Initializes a new instance of the LibraryItemDoesNotExistException class</summary>
        /// <param name="message">The error message that explains the reason for this exception</param>
        public LibraryItemDoesNotExistException(string message) : base(message) {
        }
    }
}
