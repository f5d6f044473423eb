namespace Autodesk.Map.IM.Map.MapServices.MapDocumentService
{
    /// <summary>
    /// Provides service to manage MapDocument's
    /// </summary>
    public interface IMapDocumentService : IMapService
    {
        /// <summary>
        ///  Used to verify that all the drawings have been closed.
        /// </summary>
        bool IsQuiescent { get; }

        /// <summary>
        /// Gets or sets the active map document.
        /// </summary>
        IMapDocument ActiveDocument { get; set;}
    }
}
