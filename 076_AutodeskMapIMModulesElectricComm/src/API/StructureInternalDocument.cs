using System;
using Autodesk.Map.IM.Display.DisplayModelManagement;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
  /// <summary>
  /// Represents a generated map document used to edit electric internal structures.
  /// </summary>
  internal class StructureInternalDocument
  {
    private readonly IGraphicsGenerator graphicsGenerator;
    private readonly IDisplayModelMap structureInternalMap;
    private IMapDocument mapDocument;

    /// <summary>
    /// Initialize a new instance of <see cref="StructureInternalDocument"/>
    /// </summary>
    /// <param name="graphicsGenerator">The <see cref="IGraphicsGenerator"/> to attach the used event.</param>
    /// <param name="structureInternalMap">The <see cref="IDisplayModelMap"/> belonging to this document.</param>
    /// <param name="structure">The corresponding <see cref="StructuralNode"/></param>
    /// <exception cref="ArgumentNullException">One of the given parameters is null.</exception>
    public StructureInternalDocument(
      [NotNull] IGraphicsGenerator graphicsGenerator,
      [NotNull] IDisplayModelMap structureInternalMap,
      [NotNull] StructuralNode structure)
    {
      if (null == graphicsGenerator)
      {
        throw new ArgumentNullException(nameof(graphicsGenerator));
      }
      if (null == structureInternalMap)
      {
        throw new ArgumentNullException(nameof(structureInternalMap));
      }
      if (null == (object)structure)
      {
        throw new ArgumentNullException(nameof(structure));
      }

      // Fields must be assigned before Attach, since the event handlers read structureInternalMap
      // and Structure.
      this.Structure = structure;
      this.graphicsGenerator = graphicsGenerator;
      this.structureInternalMap = structureInternalMap;
      this.Attach();
    }

    /// <summary>
    /// Get the <see cref="IMapDocument"/>
    /// </summary>
    /// <exception cref="InvalidOperationException">Thrown if there is no map document or 
    /// the document was closed.</exception>
    [NotNull]
    public IMapDocument MapDocument
    {
      // Throws until the setter has supplied a document and after Closed is set, so callers such
      // as Activate and Close throw in those states.
      get
      {
        if (null == mapDocument)
        {
          throw new InvalidOperationException("MapDocument is not set");
        }
        if (Closed)
        {
          throw new InvalidOperationException("The document is closed");
        }
        return mapDocument;
      }
      // Does not reset Closed; assigning a new document to a closed instance still leaves the
      // getter throwing.
      internal set
      {
        mapDocument = value;
      }
    }

    /// <summary>
    /// Get the <see cref="StructuralNode"/>.
    /// </summary>
    [NotNull]
    public StructuralNode Structure { get; private set; }

    /// <summary>
    /// Indicates if <see cref="DocumentClosed"/> was invoked or the current document is no longer valid.
    /// </summary>
    public bool Closed { get; private set; }

    /// <summary>
    /// Each subscription here must have a matching removal in Detach, or the generator keeps this
    /// instance alive and keeps calling its handlers.
    /// </summary>
    private void Attach()
    {
      this.graphicsGenerator.DocumentManager.DocumentClosed += OnDocumentClosed;
      this.graphicsGenerator.DisplayModelChanged += OnDisplayModelChanged;
      this.graphicsGenerator.Generating += OnGraphicsGenerating;
    }

    private void Detach()
    {
      this.graphicsGenerator.DocumentManager.DocumentClosed -= OnDocumentClosed;
      this.graphicsGenerator.DisplayModelChanged -= OnDisplayModelChanged;
      this.graphicsGenerator.Generating -= OnGraphicsGenerating;
    }

    /// <summary>
    /// Close this document.
    /// </summary>
    /// <param name="force">Flag, if the document should be closed regardless of the settings.</param>
    public void Close(
      bool force)
    {
      // With force, a closed document is closed again; without it, repeated calls do nothing.
      if (this.Closed &&
        !force)
      {
        return;
      }

      var settings = StructureInternalSettings.GetInstance(this.Structure.Connection, Settings.Dependency.AllUsers);
      // Without the CloseMapOnDelete setting and without force, the document stays open and Closed
      // is unchanged.
      if (settings.CloseMapOnDelete |
        force)
      {
        // Any exception from closing, including the getter throwing when no document is set, is
        // swallowed so Closed is still set.
        try
        {
          this.MapDocument.Close(false);
        }
        catch
        {
          // ignored
        }
        this.Closed = true;
      }
    }

    /// <summary>
    /// Activate the document.
    /// </summary>
    public bool Activate()
    {
      return this.MapDocument.Activate();
    }

    /// <summary>
    /// Zoom the given map to the bounds of this internal-document
    /// </summary>
    /// <param name="map">The map to zoom.</param>
    /// <exception cref="ArgumentNullException">Thrown if the map is null.</exception>
    public void ZoomToInternalBounds([NotNull] MapLogic map)
    {
      if (null == (object)map)
      {
        throw new ArgumentNullException(nameof(map));
      }

      BoundingCube boundingCube = this.Structure.GetInternalBounds();

      // A structure without internal bounds leaves the map view unchanged.
      if (null != (object)boundingCube)
      {
        map.ZoomGoTo(new Autodesk.Map.IM.Graphic.Point(boundingCube.MinX, boundingCube.MinY), new Autodesk.Map.IM.Graphic.Point(boundingCube.MaxX, boundingCube.MaxY));
      }
    }

    // Whenever any display-model changes (e.g. opening other new document) the
    // display-model of the current document is removed.
    private void OnDisplayModelChanged(object sender, GraphicsGeneratorEventArgs e)
    {
      // Detaches only if the map was actually removed; if it was already gone, the handlers stay
      // attached.
      if (this.structureInternalMap.DisplayModel.RemoveMap(structureInternalMap))
      {
        Detach();
      }
    }

    // whenever new graphics are generated (e.g. regenerate of main-map)
    // the internal document no longer should track the structure (changes)
    private void OnGraphicsGenerating(object sender, GraphicsGeneratorEventArgs e)
    {
      if (this.structureInternalMap.DisplayModel.RemoveMap(structureInternalMap))
      {
        Detach();
      }
    }

    private void OnDocumentClosed(object sender, DocumentManagerEventArgs e)
    {
      // Closing documents of other display models is ignored.
      if (e.Document.DisplayModel != this.structureInternalMap.DisplayModel)
      {
        return;
      }
      // Only the document showing this internal map marks this instance closed, and its handlers
      // are removed so it is not notified again.
      if (e.Document.DisplayModelMap == this.structureInternalMap)
      {
        e.Document.DisplayModel.RemoveMap(e.Document.DisplayModelMap);
        this.Closed = true;
        this.Detach();
      }
    }
  }
}
