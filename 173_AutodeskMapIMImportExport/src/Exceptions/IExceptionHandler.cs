using System;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// A handler for exceptions which can be chained with further handlers
    /// </summary>
    public interface IExceptionHandler
    {
        /// <summary>
        /// Handles the given exception
        /// </summary>
        /// <param name="sysEx">The exception to handle</param>
        /// <returns><c>true</c> if the exception was handled, <c>false</c> otherwise</returns>
        bool Handle(System.Exception sysEx);

        /// <summary>
        /// Gets whether the handler initiates an error report
        /// </summary>
        bool InitiateCER { get; }

        /// <summary>
        /// Adds the given handler to the handler chain
        /// </summary>
        /// <param name="nextHandler">The handler to add</param>
        void AddToHandlerChain(IExceptionHandler nextHandler);
    }
}
