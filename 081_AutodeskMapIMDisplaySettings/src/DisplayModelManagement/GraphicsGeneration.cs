// The graphics-generation interfaces of the program's display layer (Autodesk.Map.IM.Display.GraphicsGeneration),
// which no part holds: only the members their callers (076's StructureInternalDocument) use. The hosting
// application registers the generator as a service.
using System;
using Autodesk.Map.IM.Display.DisplayModelManagement;

namespace Autodesk.Map.IM.Display.GraphicsGeneration
{
  /// <summary>
  /// Generates the graphics of display models into map documents.
  /// </summary>
  public interface IGraphicsGenerator
  {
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
  }

  /// <summary>
  /// Tracks the map documents opened for display models.
  /// </summary>
  public interface IMapDocumentManager
  {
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
