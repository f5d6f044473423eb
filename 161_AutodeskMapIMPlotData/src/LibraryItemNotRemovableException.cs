using System;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>This exception is thrown, if you're trying to invoke the <see cref="ResourceTools.Remove"/> method on an
    /// <see cref="ILibraryItem"/> object, specifically a <see cref="ICADPlotSettings"/> object, which is used by a document.</summary>
    [Serializable]
    public class LibraryItemNotRemovableException : PlotDataException {
        /// <summary>Initializes a new instance of the LibraryItemNotRemovableException class.</summary>
        public LibraryItemNotRemovableException() {            
        }

        /// <summary>Initializes a new instance of the LibraryItemNotRemovableException class</summary>
        /// <param name="message">The error message that explains the reason for this exception</param>
        public LibraryItemNotRemovableException(string message) : base(message) {
        }
    }
}
