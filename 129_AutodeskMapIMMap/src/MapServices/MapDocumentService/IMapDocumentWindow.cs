using System.Drawing;

namespace Autodesk.Map.IM.Map.MapServices.MapDocumentService
{
    /// <summary>
    /// Interface for a map document window.
    /// </summary>
    public interface IMapDocumentWindow
    {
        /// <summary>
        /// Gets or sets the size of the MapDocumentWindow
        /// </summary>
        Size Size { get; set; }
        
        /// <summary>
        /// Gets or sets the state of the MapDocumentWindow.
        /// </summary>
        State State { get; set; }
        
        /// <summary>
        /// Gets or sets the location of the MapDocumentWindow
        /// </summary>
        Point Location { get; set; }
    }

    /// <summary>
    /// This enum describes the state of a MapDocumentWindow.
    /// </summary>
    public enum State
    {
        /// <summary>
        ///  The MapDocument window is maximized
        /// </summary>
        Maximized,
        /// <summary>
        /// The MapDocument window is minimized
        /// </summary>
        Minimized,
        /// <summary>
        /// The MapDocument window is normal
        /// </summary>
        Normal
    }
}
