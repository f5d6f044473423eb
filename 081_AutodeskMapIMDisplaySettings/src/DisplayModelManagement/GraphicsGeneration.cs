// The graphics-generation interfaces of the program's display layer (Autodesk.Map.IM.Display.GraphicsGeneration),
// which no part holds: only the members their callers (076's StructureInternalDocument, 046's display-model
// panel and plot commands) use. The hosting application registers the generator as a service.
using System;
using Autodesk.Map.IM.Display.DisplayModelManagement;
using Autodesk.Map.IM.Display.Settings;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Display.GraphicsGeneration
{
  /// <summary>
  /// Generates the graphics of display models into map documents.
  /// </summary>
  public interface IGraphicsGenerator : IService
  {
    /// <summary>
    /// The display model whose graphics are generated.
    /// </summary>
    IDisplayModel DisplayModel { get; set; }

    /// <summary>
    /// The repository the display models are loaded from.
    /// </summary>
    IDisplayModelRepository DisplayModelRepository { get; }

    /// <summary>
    /// The display settings service the generator works with.
    /// </summary>
    ISettings Settings { get; }

    bool ShowProgressBar { get; set; }

    /// <summary>
    /// Generates the graphics of the current display model.
    /// </summary>
    void Draw(DrawingOptionsTypes options);

    /// <summary>
    /// The manager of the map documents the generator opened.
    /// </summary>
    IMapDocumentManager DocumentManager { get; }

    /// <summary>
    /// Raised when another display model is loaded.
    /// </summary>
    event EventHandler<GraphicsGeneratorEventArgs> DisplayModelChanged;

    /// <summary>
    /// Raised when graphics are generated.
    /// </summary>
    event EventHandler<GraphicsGeneratorEventArgs> Generating;
  }

  /// <summary>
  /// Data of the graphics generator's events.
  /// </summary>
  public class GraphicsGeneratorEventArgs : EventArgs
  {
  }

  /// <summary>
  /// A map document showing one map of a display model.
  /// </summary>
  public interface IMapDocument
  {
    IDisplayModel DisplayModel { get; }

    IDisplayModelMap DisplayModelMap { get; }

    /// <summary>
    /// Makes this document the active one; false if it could not.
    /// </summary>
    bool Activate();

    /// <summary>
    /// Closes the document, saving its changes when asked.
    /// </summary>
    void Close(bool save);

    /// <summary>
    /// The host drawing that shows this document.
    /// </summary>
    object HostDocument { get; }
  }

  /// <summary>
  /// Tracks the map documents opened for display models.
  /// </summary>
  public interface IMapDocumentManager : IService
  {
    /// <summary>
    /// The map document shown in the given host drawing, or null.
    /// </summary>
    IMapDocument GetAssociatedMapDocument(object hostDocument);

    /// <summary>
    /// The map documents that show any of the given display model maps (resource ids).
    /// </summary>
    System.Collections.Generic.IEnumerable<IMapDocument> GetAssociatedDocuments(System.Collections.Generic.IEnumerable<string> displayModelMaps);

    event EventHandler<DocumentManagerEventArgs> DocumentClosed;
  }

  /// <summary>
  /// Names the map document of a document manager's event.
  /// </summary>
  public class DocumentManagerEventArgs : EventArgs
  {
    public DocumentManagerEventArgs(IMapDocument document)
    {
      this.Document = document;
    }

    public IMapDocument Document { get; private set; }
  }
}
