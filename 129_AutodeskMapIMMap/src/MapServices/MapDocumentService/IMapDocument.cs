namespace Autodesk.Map.IM.Map.MapServices.MapDocumentService
{
    /// <summary>
    /// Interface for a map document
    /// </summary>
    public interface IMapDocument
    {
        /// <summary>
        /// Send a command as a string
        /// </summary>
        /// <remarks>
        /// If the command is not found in the TBCommandManager's registered commands, it will then
        /// be sent as a system command to AutoCAD.
        /// </remarks>
        /// <param name="command">Command string (not null)</param>
        /// <param name="activeInternalDoc">true if the command to be sent to the current internal document, false if the command should be sent to the main document.</param>
        void SendStringToExecute(string command, bool activeInternalDoc);

        /// <summary>
        /// AutoCAD's drawing Window.
        /// </summary>
        IMapDocumentWindow Window { get; }

        /// <summary>
        /// Gets the name of document.
        /// </summary>
        string Name { get; }
    }
}
