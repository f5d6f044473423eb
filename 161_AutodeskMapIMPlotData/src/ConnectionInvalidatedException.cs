using System;

namespace Autodesk.Map.IM.Plot.Data {
    /// <summary>Represents an error that been raised if users request for a plot feature while there's no sucessfully
    /// installed and configured plot model yet, i.e. a document had been opened as plotted document
    /// but without having a fully and/or succesfully set-up plot model and hence the plot connection becomes corrup-ish.</summary>
    [Serializable]
    public class ConnectionInvalidatedException : PlotDataException {
        /// <summary>Initializes a new instance of the ConnectionInvalidatedException class.</summary>
        public ConnectionInvalidatedException() {            
        }

        /// <summary>Initializes a new instance of the ConnectionInvalidatedException class</summary>
        /// <param name="message">The error message that explains the reason for this exception</param>
        public ConnectionInvalidatedException(string message) : base(message) {
        }
    }
}
