using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using ParentClass = Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Util;
namespace Autodesk.Map.IM.Map
{
  /// <summary>
  /// <para>Implementaion of the interface MapLogic.</para>
  /// <seealso cref="MapLogic"/>
  /// </summary>
  internal partial class MapLogicImpl : MapLogic
  {
    internal const string NAME_FID_PARENT = "FID_PARENT";
    internal const string NAME_POINT_ORIENTATION = "ORIENTATION";
    internal const string NAME_POINT_QUALITY = "QUALITY";
    internal const string NAME_LABELTEXT = "LABEL_TEXT";
    internal const string NAME_GEOM = "GEOM";
    internal const string NAME_POINT_Z = "Z";
    /// <summary>
    /// Milliseconds for the delete timer.
    /// </summary>
    private const double _deleteTimerInterval = 100;
    private const string No = "NO";
    private const string Yes = "YES";

    private object lockObject = new object();
    /// <summary>
    /// -1 means no graphics handle has been assigned yet. The constructor replaces it.
    /// </summary>
    private int _graphicsConnection = -1;
    private System.Guid _userID = System.Guid.Empty;
    private bool autoRegenerate = true;
    private bool _createAutoUSLabelsEnabled = true;
    private Autodesk.Map.IM.Data.TBConnection _tbConnection;
    private MapInterface _mapInterface;
    private MapLogic.Members _validMembers;
    private System.DateTime _lastAccess;
    private double[] _drawingExtrems;
    private Autodesk.Map.IM.Forms.Application _application;
    private DocumentMapSettings _documentMapSettings;
    private System.Collections.ArrayList _loadedDMCs;
    private bool _spatialSelectInRegen = true;
    private System.Guid _lastViewPortId = Guid.Empty;
    /// <summary>
    /// Maps a feature class ID (TID) to the set of feature IDs waiting for regeneration. The hash
    /// set drops duplicate FIDs. It is emptied after each regeneration from the modification log.
    /// </summary>
    private readonly MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>
        collectedFidsForRegeneration = new MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(ContainerManipulators.HashSetManipulator<long>.Instance);

    /// <summary>
    /// The last clip polygon given to DrawEx. ReDraw reuses it.
    /// </summary>
    private Autodesk.Map.IM.Graphic.Polygon _insideOfPolygon;

    private System.Collections.ArrayList _deleteActions = new System.Collections.ArrayList();
    private System.Timers.Timer _deleteTimer;

    private IFormProvider formProvider;

    /// <summary>
    /// The Coordinate System of the DWG. Determined at the time that the 
    /// MapLogicImpl is initialized.
    /// </summary>
    private Autodesk.Map.IM.CoordinateSystem.API.ICoordinateSystem docCoordSys = null;

    /// <summary>
    /// When generating graphics in Auto. Land USA, we will
    /// try and mantain the last z-value that the user had entered.
    /// </summary>
    private double? lastEnteredPointHeight = null;

    /// <summary>
    /// Number of draw burst events detected since the last call to wait cursor stop or
    /// a call to regenerate/redraw finished (not started).
    /// A wait cursor is started if the drawBurstCount turns to 1.
    /// DrawBurst means that a draw/regenerate finished with Autodesk.Map.IM.Display.Settings.ISettings.GraphicsGenerating,
    /// but there are draw bursts known, for example the WMS.
    /// </summary>
    private int drawBurstCount = 0;

    /// <summary>
    /// Set to <code>true</code> if the draw burst count mechanism signaled regeneration,
    /// but the drawing process is already finished.
    /// </summary>
    private bool regenerateAfterLastDrawBurst = false;

    /// <summary>
    /// Number of wait cursors setted to a specific cursor. Resets if it reaches 0 (default).
    /// </summary>
    private int waitCursorCount = 0;

    /// <summary>
    /// The cursor from an active form that should be shown after an waitCursor stops.
    /// Works in conjunction with the variable waitCursorCount.
    /// </summary>
    private Cursor cursorAfterLastDrawBurst = null;

    /// <summary>
    /// Id of a job that will be selected if a draw burst has ended and showed the normal
    /// cursor again.
    /// </summary>
    private long selectedJobBeforeDrawBurst;

    /// <summary>
    /// Indicator for WMS having a JobTopic property, that the state was changed. 
    /// </summary>
    private bool jobTopicStateChanged = false;

    private Autodesk.Map.IM.Map.FeatureHandling.FeatureFactory featureHandlingFactory;


    /// <summary>
    /// Initializes a new instance of the MapLogicImpl class.
    /// <para>Also fires OnMapSettingsChanged with args - null</para>
    /// </summary>
    /// <param name="applicationObject">Object that implements Autodesk.Map.IM.Forms.Application.</param>
    /// <param name="tbConnection">Open tb connection.</param>
    public MapLogicImpl(object applicationObject, Autodesk.Map.IM.Data.TBConnection tbConnection)
      : this(applicationObject as Autodesk.Map.IM.Forms.Application, tbConnection)
    {
    }        


    /// <summary>
    /// Initializes a new instance of the MapLogicImpl class.
    /// <para>Also fires OnMapSettingsChanged with args - null</para>
    /// </summary>
    /// <param name="application">Implementation of the Autodesk.Map.IM.Forms.Application interface.</param>
    /// <param name="tbConnection">Open tb connection.</param>
    public MapLogicImpl(Autodesk.Map.IM.Forms.Application application, Autodesk.Map.IM.Data.TBConnection tbConnection)
      :
      this(application, tbConnection, null)
    {
    }
    
    /// <summary>
    /// Initializes a new instance of the MapLogicImpl class with a specific form provider.  
    /// </summary>
    /// <param name="application">Current application</param>
    /// <param name="tbConnection">Current datasource connection</param>
    /// <param name="provider">Instance of the IFormProvider with some alternative behavior.</param>
    public MapLogicImpl(Autodesk.Map.IM.Forms.Application application, Autodesk.Map.IM.Data.TBConnection tbConnection, IFormProvider provider)
    {
      InitializeMapLogic(tbConnection, application, application.User.ID, provider);

      // Raised only after InitializeMapLogic has finished, so settings listeners already see the
      // connection, the map interface and the graphics handle.
      this.OnMapSettingsChanged(this, new MapSettings.ChangedArgs(null));

    }

    /// <summary>
    /// Initialize the MapLogic, if your application has initialized incorrectly, should be fixed.
    /// </summary>
    /// <param name="tbConnection"> Is the TBConnection</param>
    /// <param name="application">Is the application based on the Autodesk.Map.IM.Forms.Application interface
    /// <param name="userID">Is your application user id</param>
    /// <param name="formProvider">Is the Instance of the IFormProvider with some alternative behavior</param>
    /// </param>
    private void InitializeMapLogic(Autodesk.Map.IM.Data.TBConnection tbConnection, Autodesk.Map.IM.Forms.Application application, System.Guid userID, IFormProvider formProvider)
    {
      // The assignment happens before the null test, so the field is written even when the call
      // then throws. The application must be checked before _mapInterface is read from it.
      if ((_application = application) == null)
      {
        throw new System.ArgumentNullException("application");
      }

      if ((_tbConnection = tbConnection) == null)
      {
        throw new System.ArgumentNullException("tbConnection");
      }

      MapInterface mapInterface = _mapInterface = _application.MapInterface;
      if (mapInterface == null)
      {
        throw new System.ArgumentNullException("mapInterface");
      }

      // A closed connection is rejected only after it has been stored in _tbConnection.
      if (!_tbConnection.IsOpen)
      {
        throw new System.ArgumentException("The TBConnection is not open.", "tbConnection");
      }

      if (formProvider == null)
      {
        this.formProvider = new DefaultFormProvider();
      }
      else
      {
        this.formProvider = formProvider;
      }

      _userID = userID;

      DefineMembers();

      // There are three ways to get the graphics handle. For this product the map interface
      // registers the connection itself. When neither graphics-server connection kind is
      // implemented, handle 0 is used. Otherwise EstablishConnection provides it.
      if ((int)Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == (int)Autodesk.Map.IM.Config.Product.Web)
      {
        _graphicsConnection = _mapInterface.AddConnection(tbConnection);
      }
      else if (
        !_mapInterface.IsImplemented(MapInterface.ImplementedMask.AddConnection) &&
        !_mapInterface.IsImplemented(MapInterface.ImplementedMask.AddConnection2)
        )
      {
        _graphicsConnection = 0;
      }
      else
      {
        EstablishConnection();
      }

      // The baseline for the modification log is taken from the database clock, not the local one,
      // because it is compared with times the database records.
      _lastAccess = _tbConnection.UFID.DatabaseTime;

      Autodesk.Map.IM.Display.Settings.ISettings displaySettings =
        _application.Services.GetService<Autodesk.Map.IM.Display.Settings.ISettings>();

      if (displaySettings != null)
      {
        // Without a display settings service, graphics-generating notifications are not received.
        displaySettings.GraphicsGenerating += OnGraphicsGenerating;
      }

      // Handlers are attached only after every argument check above. A constructor that throws on
      // those checks leaves no subscriptions on the connection. Label inserts go to the same
      // handler as feature updates.
      _tbConnection.FeatureInserted += OnFeatureInserted;
      _tbConnection.FeatureUpdated += OnFeatureUpdated;
      _tbConnection.FeatureDeleted += OnFeatureDeleted;
      _tbConnection.LabelFeatureInserted += OnFeatureUpdated;
      _tbConnection.JobAfterRollback += OnJobAfterRollback;

      if (mapInterface.IsImplemented(MapInterface.ImplementedMask.ReloadMetaTables))
      {
        // Each subscription is made only when the map interface reports the matching capability.
        _tbConnection.MetaTablesLoaded += new System.EventHandler(OnMetaTablesLoaded);
      }

      if (mapInterface.IsImplemented(MapInterface.ImplementedMask.SetDBWorkspaceID))
      {
        _tbConnection.JobSelected += new Autodesk.Map.IM.Events.JobEventHandler(OnSelectedJobChanged);
      }

      _tbConnection.JobStateChanged += new Autodesk.Map.IM.Events.JobStateEventHandler(OnJobStateChanged);
      _tbConnection.Jobs.JobTopicStateChanged += OnJobTopicStateChanged;

      if (mapInterface.IsImplemented(MapInterface.ImplementedMask.SetJobHistoricalView))
      {
        _tbConnection.JobHistoricalViewChanged += OnJobHistoricalViewChanged;
      }

      // The interval is in milliseconds, so 100 is a tenth of a second. A System.Timers.Timer
      // created this way starts disabled. With no SynchronizingObject set, Elapsed is raised on a
      // thread-pool thread, not the UI thread.
      _deleteTimer = new System.Timers.Timer(_deleteTimerInterval);
      _deleteTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnDeleteTimerElapsed);
      _deleteTimer.Stop();

      // Needs _mapInterface, which is set above.
      featureHandlingFactory = Autodesk.Map.IM.Map.FeatureHandling.FeatureFactory.GetFactory(this, _mapInterface);

      Autodesk.Map.IM.Graphic.ICsDescription docCs = tbConnection.DefaultCoordinateSystem;
      // The coordinate system is validated only when the connection has a default one, the running
      // product is not Bridge, and the map interface reports the
      // ValidateCsConversion bit.
      if (
        docCs != null && 
        Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Bridge &&
        ((MapInterface.ImplementedMask)mapInterface.ImplementedMembers & MapInterface.ImplementedMask.ValidateCsConversion) > 0)
      {
        Autodesk.Map.IM.CoordinateSystem.API.ICoordinateSystems cs = mapInterface.CoordinateSystems;
        ValidateDocumentCs(tbConnection, docCs, cs);
      }
    }

    /// <summary>
    /// Destructor of the class.
    /// </summary>
    ~MapLogicImpl()
    {
      // Standard finalizer path. Dispose(false) must not touch other managed objects, because they
      // may already have been finalized.
      Dispose(false);
    }

    /// <summary>
    /// Determines whether the supplied MapLogic instance has been initialized and is connected to a DB.
    /// </summary>
    /// <param name="mapLogic">The MapLogic instance.</param>
    /// <param name="application">the current application interface</param>
    /// <returns>True if conneceted, otherwise false.</returns>
    internal static bool IsConnected(MapLogic mapLogic, Autodesk.Map.IM.Forms.Application application)
    {
      // Without an instance, the message is shown only when an application is given. With an
      // instance, only whether an application exists is passed on, not the application itself.
      if (mapLogic == null)
      {
        // if application is specified, write a message
        if (application != null)
        {
          application.MessageBox(Autodesk.Map.IM.Map.Properties.Resources.PerformGraphicsGenerationInfo, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
        }
        return false;
      }
      else
      {
        return mapLogic.IsConnected(application != null);
      }
    }

    /// <summary>
    /// Determines if the current TBPriv on a feature class allows this operation.
    /// Show a message if application is not null and privilege is not granted.
    /// </summary>
    /// <param name="featureClass">the respective feature class</param>
    /// <param name="application">the current application interface</param>
    /// <param name="privileges">the privileges applicable</param>
    /// <returns>true if the privilege type is granted.</returns>
    internal static bool IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.FeatureClass featureClass, Autodesk.Map.IM.Forms.Application application, params Autodesk.Map.IM.Data.Provider.PrivilegeType[] privileges)
    {
      string message;
      // The provider's reason is appended after a blank line. When the caption is null or empty,
      // the class name is shown instead.
      if (!featureClass.IsDatabaseOperationAllowed(privileges, out message))
      {
        // if application is specified, write a message
        if (application != null)
        {
          application.MessageBox(String.Format(Autodesk.Map.IM.Map.Properties.Resources.MsgDatabaseOperationNotAllowedOnFeatureClass, string.IsNullOrEmpty(featureClass.Caption) ? featureClass.Name : featureClass.Caption) + "\n\n" + message, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
        }
        return false;
      }
      return true;
    }


    /// <summary>
    /// Determines if the given featureClass is a dimension class, a class with a parent dimensionComponent class. If this is true, a message box is displayed with the error and true is returned. </summary>
    /// <param name="featureClass">the respective feature class</param>
    /// <param name="application">the current application interface</param>
    /// <returns>true if the featureClass is a dimension class, false othervise.</returns>
    internal static bool IsDimensionFeature(Autodesk.Map.IM.Data.FeatureClass featureClass, Autodesk.Map.IM.Forms.Application application)
    {
      // The parent class decides this, not the class itself. A class without a parent is never a
      // dimension feature.
      Autodesk.Map.IM.Data.FeatureClass parent = featureClass.ParentFeatureClass;


      // Remarks: Data.FeatureClassType.Dimension has the same value as Graphic.FeatureComponentType.DimensionComponent
      if (parent != null && parent.Type == Autodesk.Map.IM.Data.FeatureClassType.Dimension)
      {
        if (application != null)
        {
          // if application is specified, write a message
          application.MessageBox(Autodesk.Map.IM.Map.Properties.Resources.msg_DimensionFeatureNotDigitizable, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Determines if the given featureClass is a intersection class (intersection error as well) and therefore not modifyable. 
    /// If this is true, a message box is displayed with the error and true is returned.
    /// </summary>
    /// <param name="featureClass">the respective feature class</param>
    /// <param name="application">the current application interface</param>
    /// <returns>true if the featureClass is a dimension class, false othervise.</returns>
    internal static bool IsIntersectionFeature(Autodesk.Map.IM.Data.FeatureClass featureClass, Autodesk.Map.IM.Forms.Application application)
    {
      // Checks every intersection on the connection. A class used as either the intersection class
      // or the error class matches, and the first match returns.
      foreach (Autodesk.Map.IM.Data.Intersection intersection in featureClass.Connection.Intersections)
      {
        if (intersection.IntersectionFeatureClass.Equals(featureClass) || intersection.IntersectionErrorFeatureClass.Equals(featureClass))
        {
          if (application != null)
          {
            // if application is specified, write a message
            application.MessageBox(Autodesk.Map.IM.Map.Properties.Resources.msg_IntersectionFeaturesNotDigitizable, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
          }
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Determines if the current suports the operation function for UI operations. 
    /// Allows this operation, if the operation is a database operation and the feature class is
    /// no dimension class. If this is false, a message box is displayed with the corresponding
    /// error message.
    /// </summary>
    /// <seealso cref="IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.FeatureClass,Autodesk.Map.IM.Forms.Application,PrivilegeType[])"/>
    /// <seealso cref="IsIntersectionFeature(Autodesk.Map.IM.Data.FeatureClass,Autodesk.Map.IM.Forms.Application)"/>
    /// <seealso cref="IsDimensionFeature(Autodesk.Map.IM.Data.FeatureClass,Autodesk.Map.IM.Forms.Application)"/>
    /// <param name="featureClass">the respective feature class</param>
    /// <param name="application">the current application interface</param>
    /// <param name="operations">the operations to test</param>
    /// <returns>true if the operation is a database operation and the feature class is
    /// no dimension class, false othervise.</returns>
    internal static bool IsUiEditable(Autodesk.Map.IM.Data.FeatureClass featureClass, Autodesk.Map.IM.Forms.Application application, params Autodesk.Map.IM.Data.Provider.PrivilegeType[] operations)
    {
      // The && chain short-circuits, so at most one message box appears. The privilege check comes
      // first, then the dimension check, then the intersection check.
      return IsDatabaseOperationAllowed(featureClass, application, operations) &&
        !IsDimensionFeature(featureClass, application) &&
        !IsIntersectionFeature(featureClass, application);
    }

    /// <summary>
    /// Determines if the supplied MapLogic operation is currently valid.
    /// </summary>
    /// <param name="member">The member you want to check validity for.</param>
    /// <returns>True if the member is valid; otherwise false.</returns>
    public override bool IsValid(MapLogic.Members member)
    {
      // Bit test on a flags value. A combined mask counts as valid if any one of its bits is
      // valid. For example, asking for Draw|DrawEx when only Draw is valid returns true.
      return (_validMembers & member) != 0;
    }

    /// <summary>
    /// Performs graphics generation for the given Application, executing the specified
    /// geometry Table clauses.
    /// <para>This method can only be called if the MapLogic has already been initialized and connected to
    /// a valid DB.</para>
    /// </summary>
    /// <param name="application">Current application.</param>
    /// <param name="geomTablesAndClauses">An array of field names that should be used to assemble the value
    /// to store into the geom table column. If it is null or the array is empty, the
    /// values come from attribute column table. Also, this is null if clauseText is empty. </param>
    public override void Draw(IMapLogicContext application, string[] geomTablesAndClauses)
    {
      if ((_application = application as Autodesk.Map.IM.Forms.Application) == null)
      {
        throw new System.ArgumentNullException("application");
      }

      SetupDrawing(MapLogic.Members.Draw);
      // Moves both the connection's and this object's last-access time to the current database
      // time before drawing. A later RegenenerateFromModificationLog then reads the log from this
      // point on.
      _tbConnection.UFID.LastAccess = _lastAccess = _tbConnection.UFID.DatabaseTime;

      // AutoRegenerate is forced on for the drawing call. The finally block restores the caller's
      // value even if drawing throws.
      System.Boolean arAutoRegen = AutoRegenerate;
      try
      {
        AutoRegenerate = true;
        _mapInterface.Draw(_graphicsConnection, geomTablesAndClauses);
      }
      finally
      {
        AutoRegenerate = arAutoRegen;
      }

      // Focus returns to the map after drawing.
      this.SetFocus();

    }

    /// <summary>
    /// Redraw regenerates the already currently displayed geometry. This is useful for drafting
    /// and vector overlays in raster drawings, for example. For such cases only the drawing has
    /// to be regenrated. In all other cases Draw should be applied.
    /// </summary>
    /// <param name="application">Current application.</param>
    public override void ReDraw(IMapLogicContext application)
    {
      if ((_application = application as Autodesk.Map.IM.Forms.Application) == null)
      {
        throw new System.ArgumentNullException("Autodesk.Map.IM.Forms.Application is null");
      }

      SetupDrawing(MapLogic.Members.Draw);

      System.Boolean arAutoRegen = AutoRegenerate;
      try
      {
        AutoRegenerate = true;
        // Passes an empty array, not null, together with the polygon stored by the last DrawEx, so
        // a redraw keeps the previous viewport clip. This goes through the public DrawEx, which
        // checks the context and validity again and resets the last-access time.
        DrawEx(application, _graphicsConnection, new string[0], _insideOfPolygon, false);
      }
      finally
      {
        AutoRegenerate = arAutoRegen;
      }
    }

    /// <summary>
    /// Draws graphics into the specific document.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The connection to the graphics generation server
    /// for documentHandle must have been established with the AddConnection method of
    /// the MapInterface.
    /// </para>
    /// <para>Use the <paramref name="geomTablesAndClauses"/> array to limit the
    /// number of geometries that are created. The entries in the array have the
    /// following structure:</para>
    /// <para>[&lt;geometry table&gt;;&lt;where clause&gt;]</para>
    /// <para>&lt;geometry table&gt; is the name of the geometry table. &lt;where clause&gt;
    /// is a condition that should be used to limit the number of geometries. The
    /// where clause must refer to the columns of the source feature class. Also,
    /// the where clause for one database connection cannot contain a semicolon.</para>
    /// </remarks>
    /// <param name="application">Current application.</param>
    /// <param name="drawingDocumentHandle">The handle on the database connection.</param>
    /// <param name="geomTablesAndClauses">An array of field names that should be used to assemble the value
    /// to store into the geom table column. If it is null or the array is empty, the
    /// values come from attribute column table. Also, this is null if clauseText is empty.</param>
    /// <param name="insideOfGeomID">Set to a valid GUID, if graphics should be drawn inside of a viewport polygon, like it
    /// works in AutoCAD.</param>
    /// <param name="useGlobalSpatialMask">if <code>true</code> the spatial mask will be used to restrict graphics updates.</param>
    public override void DrawEx(IMapLogicContext application, System.Int32 drawingDocumentHandle, System.String[] geomTablesAndClauses, System.Guid insideOfGeomID, System.Boolean useGlobalSpatialMask)
    {
      Autodesk.Map.IM.Graphic.Polygon poly = null;
      // Guid.Empty means no clipping. A missing row, a geometry that is not a polygon, or an
      // IMException while reading all fall back to an unclipped draw. Any other exception
      // propagates.
      if (insideOfGeomID != Guid.Empty)
      {
        try
        {
          DBTable geometryTable = new DBTable(_tbConnection, "TB_VIEWPORT");
          Row geomRow = (Row)geometryTable.GetRow(insideOfGeomID, true, true);
          if (geomRow != null)
          {
            poly = geomRow.Geometry as Autodesk.Map.IM.Graphic.Polygon;
          }
        }
        catch (Autodesk.Map.IM.Exception.IMException)
        {
          poly = null;
        }
      }
      DrawEx(application, drawingDocumentHandle, geomTablesAndClauses, poly, useGlobalSpatialMask);
    }

    /// <summary>
    /// Draws graphics into the specific document.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The connection to the graphics generation server
    /// for documentHandle must have been established with the AddConnection method of
    /// the MapInterface.
    /// </para>
    /// <para>Use the <paramref name="geomTablesAndClauses"/> array to limit the
    /// number of geometries that are created. The entries in the array have the
    /// following structure:</para>
    /// <para>[&lt;geometry table&gt;;&lt;where clause&gt;]</para>
    /// <para>&lt;geometry table&gt; is the name of the geometry table. &lt;where clause&gt;
    /// is a condition that should be used to limit the number of geometries. The
    /// where clause must refer to the columns of the source feature class. Also,
    /// the where clause for one database connection cannot contain a semicolon.</para>
    /// </remarks>
    /// <param name="application">Current application.</param>
    /// <param name="drawingDocumentHandle">The handle on the database connection.</param>
    /// <param name="geomTablesAndClauses">An array of field names that should be used to assemble the value
    /// to store into the geom table column. If it is null or the array is empty, the
    /// values come from attribute column table. Also, this is null if clauseText is empty.</param>
    /// <param name="insideOfPolygon">Set to a valid graphics polygon object, if graphics should be drawn inside of it, like it
    /// works in AutoCAD.</param>
    /// <param name="useGlobalSpatialMask">if <code>true</code> the spatial mask will be used to restrict graphics updates.</param>
    public override void DrawEx(IMapLogicContext application, System.Int32 drawingDocumentHandle, System.String[] geomTablesAndClauses, Autodesk.Map.IM.Graphic.Polygon insideOfPolygon, System.Boolean useGlobalSpatialMask)
    {
      if ((_application = application as Autodesk.Map.IM.Forms.Application) == null)
      {
        throw new System.ArgumentNullException("application");
      }

      SetupDrawing(MapLogic.Members.DrawEx);

      // Stored even when null, so a DrawEx without a polygon also removes the clip for later
      // ReDraw calls.
      _insideOfPolygon = insideOfPolygon;

      _tbConnection.UFID.LastAccess = _lastAccess = _tbConnection.UFID.DatabaseTime;

      System.Boolean arAutoRegen = AutoRegenerate;
      try
      {
        AutoRegenerate = true;
        _mapInterface.DrawEx(_graphicsConnection, drawingDocumentHandle, geomTablesAndClauses, insideOfPolygon, useGlobalSpatialMask);
      }
      finally
      {
        AutoRegenerate = arAutoRegen;
      }

      this.SetFocus();
    }

    /// <summary>
    /// Performs graphics generation for the given Application, , executing the specified
    /// geometry Table clauses. If a graphics generation server is used,this newly connects to a
    /// graphics generation server and loads the complete drawing.
    /// <para>This method can only be called if the MapLogic has already been initialized and connected to
    /// a valid DB.</para>
    /// </summary>
    /// <param name="application">Current application.</param>
    /// <param name="geomTablesAndClauses">An array of field names that should be used to assemble the value
    /// to store into the geom table column. If it is null or the array is empty, the
    /// values come from attribute column table. Also, this is null if clauseText is empty. </param>
    [Obsolete("Please use RefreshGraphics instead", true)]
    public override void GenerateGraphics(IMapLogicContext application, string[] geomTablesAndClauses)
    {
      // This compiles only because the calling member is itself marked obsolete. Obsolete errors
      // are not raised inside an obsolete member.
      GenerateGraphics(application, geomTablesAndClauses, null);
    }

    /// <summary>
    /// Performs graphics generation for the given Application, , executing the specified
    /// geometry Table clauses. If a graphics generation server is used, this newly connects
    /// to a graphics generation server and loads the complete drawing.
    /// <para>This method can only be called if the MapLogic has already been initialized and connected to
    /// a valid DB.</para>
    /// </summary>
    /// <param name="application">Current application.</param>
    /// <param name="geomTablesAndClauses">An array of field names that should be used to assemble the value
    /// to store into the geom table column. If it is null or the array is empty, the
    /// values come from attribute column table. Also, this is null if clauseText is empty. </param>
    /// <param name="insideOfPolygon">Set to a valid graphics polygon object, if graphics should be drawn inside of it, like it
    /// works in AutoCAD.</param>
    [Obsolete("Please use RefreshGraphics instead", true)]
    public override void GenerateGraphics(IMapLogicContext application, string[] geomTablesAndClauses, Autodesk.Map.IM.Graphic.Polygon insideOfPolygon)
    {
      // Unlike Draw, validity is checked here before the application argument.
      CheckMemberValidity(Members.Draw);

      if ((_application = application as Autodesk.Map.IM.Forms.Application) == null)
      {
        throw new System.ArgumentNullException("application");
      }

      // Connect the DWG if not already done.
      if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.ConnectToServer))
      {
        // Connects only when not already connected. A failed connection throws rather than drawing
        // into nothing.
        if (!_mapInterface.ConnectedToServer)
        {
          if (!_mapInterface.ConnectToServer())
          {
            throw new CouldNotConnectToGSException(this + new System.Diagnostics.StackTrace().GetFrame(0).GetMethod().Name);
          }
        }
      }

      // Stays 0 unless the DocumentManagement path creates a new document. A negative handle from
      // PrepareDrawing means failure.
      int documentHandle = 0;

      if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.PrepareDrawing2))
      {
        _mapInterface.PrepareDrawing2(_application.Workspace.DrawingTemplate);
      }
      else if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.PrepareDrawing))
      {
        // Create a new document.
        bool previewOnly = false;
        bool deleteSourceFile = false;
        bool raise = true;

        // The sequence is important.
        documentHandle = _mapInterface.PrepareDrawing(previewOnly, deleteSourceFile, raise);
        if (documentHandle < 0)
        {
          throw new System.ApplicationException("Error creating new drawing document");
        }
      }

      // Draw is the fallback. It ignores documentHandle and insideOfPolygon.
      if (IsValid(Members.DrawEx))
      {
        DrawEx(application, documentHandle, geomTablesAndClauses, insideOfPolygon, false);
      }
      else
      {
        Draw(application, geomTablesAndClauses);
      }
    }

    /// <summary>
    /// Does nothing when the map interface does not implement RefreshGraphics.
    /// </summary>
    public override void RefreshGraphics()
    {
      if (_mapInterface.IsImplemented(MapInterface.ImplementedMask.RefreshGraphics))
      {
        _mapInterface.RefreshGraphics();
      }
    }

    /// <summary>
    /// Regenerates the specific drawing features of this MapLogic.
    /// </summary>
    /// <param name="eraseExisting">[Depricated] Indicates the existing geometry of the given features should be removed from the drawing before the regeneration. Use the DrawingMapLogic for setting of this behaviour</param>
    /// <param name="features">A list of features corresponding to those features which are intented to be regenerated, can be null.</param>
    public override void RegenerateFeatures(bool eraseExisting, Autodesk.Map.IM.Data.FeatureList features)
    {
      // A null list returns before the validity check, so it never throws, even when
      // RegenerateEntities is not valid.
      if (features == null)
      {
        return;
      }

      CheckMemberValidity(Members.RegenerateFeatures);

      if (!IsConnected(false))
      {
        return;
      }

      MapFeatureClassFIDs featureClassFIDs = new MapFeatureClassFIDs();
      featureClassFIDs.Add(features);

      Regenerate(featureClassFIDs);
    }

    /// <summary>
    /// Regenerate the features with the given features ids.
    /// </summary>
    /// <param name="eraseExisting">[Depricated] Indicates the existing geometry of the given features should be removed from the drawing before the regeneration.Use the Drawing Map Logic for setting of this behaviour</param>
    /// <param name="FIDs">The ids of the features. Can be null</param>
    public override void RegenerateFeaturesByFID(bool eraseExisting, long[] FIDs)
    {
      CheckMemberValidity(Members.RegenerateFeatures);

      if (IsConnected(false))
      {
        MapFeatureClassFIDs featureClassFIDs = new MapFeatureClassFIDs();
        featureClassFIDs.Add(_tbConnection.FeatureClasses.GetFeatureClassesWithFIDs(FIDs));

        Regenerate(featureClassFIDs);
      }
    }

    /// <summary>
    /// Prompts the user, to select the features that should regenerated and displayed.
    /// <para>If no feature selection can occur, which depends on the graphics server, then regeneration begins instantly.</para>
    /// <para>If users selects entities and a feature could be selected, then graphics server calculates the
    /// correct featureclass and featureclass are put into a fcFIDs structure and graphics and display is updated.
    /// Does nothing, if the user cancels the feature selection. </para>
    /// </summary>
    /// <param name="prompt">If the user selects entities, prompt is the prompt of entity selection.</param>
    public override void RegenerateEntities(string prompt)
    {
      CheckMemberValidity(Members.RegenerateFeatures);

      if (!IsConnected(false))
      {
        return;
      }

      SetFocus();

      long[] arrFIDs = null;
      long[] arrTIDs = null;

      bool ok = _mapInterface.Select(_graphicsConnection, prompt, out arrFIDs, out arrTIDs);

      // A cancelled or empty selection returns without any message. The Done message appears only
      // after a successful regeneration.
      if (!ok || arrFIDs == null || arrFIDs.Length == 0)
      {
        return;
      }

      FidTidArray fidTidArray = new FidTidArray(arrFIDs, arrTIDs);
      // Replaces both arrays with only the entries that have geometry. If none have geometry,
      // nothing is regenerated.
      int count = fidTidArray.GetFidsAndTidsWithGeometry(_tbConnection, out arrFIDs, out arrTIDs);

			if (1 > count)
      {
        return;
      }

      MapFeatureClassFIDs featureClassFIDs = GetMapFeatureClassFids(ref arrFIDs, ref arrTIDs);

      if (featureClassFIDs == null)
      {
        return;
      }

      Regenerate(featureClassFIDs);
      Message(Autodesk.Map.IM.Map.Properties.Resources.Done);
    }



    /// <summary>
    /// Returns null when either array is missing or their lengths differ. Entries whose TID has no
    /// feature class are skipped. For example, FIDs {10, 11} with TIDs {5, 7}, where class 7 is
    /// unknown, yield only class 5 with FID 10. A class that resolves to a view is replaced by the
    /// view's class.
    /// </summary>
    private MapFeatureClassFIDs GetMapFeatureClassFids(ref long[] arrFIDs, ref long[] arrTIDs)
    {
      // Check if arrTIDs and arrFIDs are valid
      if (arrTIDs == null || arrFIDs == null || arrTIDs.GetLength(0) != arrFIDs.GetLength(0))
      {
        return null;
      }

      MapFeatureClassFIDs featureClassFIDs = new MapFeatureClassFIDs();

      // Get the feature class for the selected feature

      int i = 0;
      int len = arrFIDs.GetLength(0);

      while (i < len)
      {
        long nextTID = arrTIDs[i];
        // retrieve the feature class for the passed in tid value
        FeatureClass fc = _tbConnection.FeatureClasses[nextTID];
        if (fc != null)
        {
          // Check if the feature class represents a view.
          // In most cases this should be false.
          FeatureClass viewFc;
          if (ViewSupport.GetFeatureClassFromView(fc, arrFIDs[i], out viewFc))
          {
            if (viewFc != null)
            {
              // A feature class that belongs to this view was found
              // Use this feature class instead from now on.
              fc = viewFc;
            }
          }
          featureClassFIDs.Add(fc, arrFIDs[i]);
        }
        i = i + 1;
      }
      return featureClassFIDs;
    }

    

    /// <summary>
    /// Calculates the actual featureclasses the regenerator should work on.
    /// Also it regenerates the specific features in the given featureclasses.
    /// </summary>
    private bool Regenerate(MapFeatureClassFIDs featureClassFIDs)
    {
      // Returns false without calling the map interface when the input is empty or nothing is left
      // after view expansion.
      if (featureClassFIDs == null || featureClassFIDs.IsEmpty)
      {
        return false;
      }
 
      MapFeatureClassFIDs fcFIDsToRegenerate = ViewSupport.GetFeatureClassFIDsWithViews(featureClassFIDs);
      if (fcFIDsToRegenerate == null || fcFIDsToRegenerate.IsEmpty)
      {
        return false;
      }

      featureClassFIDs = fcFIDsToRegenerate;

      _mapInterface.Regenerate(_graphicsConnection, featureClassFIDs);

      return true;
    }

    /// <summary>
    /// Regenerates the features that were collected for regeneration or modified since the last access,
    /// if AutoRegenerate is set.
    /// </summary>
    /// <returns>True if the regeneration was performed, otherwise false.</returns>
    public override bool RegenenerateFromModificationLog()
    {
      // The public overload regenerates only when AutoRegenerate is set.
      return RegenenerateFromModificationLog(AutoRegenerate);
    }

    /// <summary>
    /// Regenerates the collected features, their children and the features modified since the last access.
    /// </summary>
    /// <param name="regenerate">Nothing is done if this is false.</param>
    /// <returns>True if the regeneration was performed, otherwise false.</returns>
    private bool RegenenerateFromModificationLog(bool regenerate)
    {
      if (!regenerate)
      {
        return false;
      }

      if (!IsConnected(false))
      {
        return false;
      }

      if (!_mapInterface.IsImplemented(MapInterface.ImplementedMask.Regenerate))
      {
        return false;
      }

      // Children of the collected features, grouped per collected class and then by child TID.
      HashMap<long, MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>> childFeatureIDs =
        new HashMap<long, MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>>(EqualityComparers.Int64EqualityComparer.Instance);

      // Collect the children of the collected features.
      foreach (KeyValuePair<long, ICollection<long>> collected in collectedFidsForRegeneration)
      {
        FeatureClass fc = _tbConnection.FeatureClasses[collected.Key];
        if (fc != null)
        {
          fc.GetChildrenFeatureIDs(collected.Value, childFeatureIDs, 2, true);
        }
      }

      MapFeatureClassFIDs fcFIDsToRegenerate = new MapFeatureClassFIDs();
      foreach (MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> children in childFeatureIDs.Values)
      {
        foreach (KeyValuePair<long, ICollection<long>> child in children)
        {
          long childTID = child.Key;
          FeatureClass childFc = _tbConnection.FeatureClasses[childTID];
          // Children in attribute tables are left out of regeneration.
          if (childFc != null && !childFc.IsAttributeTable)
          {
            fcFIDsToRegenerate.Add(childFc, child.Value);
          }
        }
      }

      // Children are collected before this event fires. Features that handlers add through
      // AdditionalFeatureMapForRegeneration are regenerated, but their children are not looked up.
      RegeneratingFeaturesEventArgs args = new RegeneratingFeaturesEventArgs(_tbConnection, collectedFidsForRegeneration);
      if (RegeneratingFeatures != null)
      {
        RegeneratingFeatures(this, args);
      }

      foreach (long tid in collectedFidsForRegeneration.Keys)
      {
        FeatureClass fc = _tbConnection.FeatureClasses[tid];
        if (fc != null)
        {
          fcFIDsToRegenerate.Add(fc, collectedFidsForRegeneration[tid]);
        }
      }

      foreach (long tid in args.AdditionalFeatureMapForRegeneration.Keys)
      {
        FeatureClass fc = _tbConnection.FeatureClasses[tid];
        if (fc != null)
        {
          fcFIDsToRegenerate.Add(fc, args.AdditionalFeatureMapForRegeneration[tid]);
        }
      }

      // Add the features modified since the last access.
      FidTidArray modifiedFidTids;
      if (_tbConnection.IsJobEnabled && _tbConnection.DefaultFeatureLockingType == Autodesk.Map.IM.Data.Jobs3.FeatureLockingType.PessimisticLocking)
      {
        // _lastAccess is passed by reference, so the call can move the baseline forward and the
        // next log query starts from there. With jobs enabled and pessimistic locking, only the
        // selected job's changes are read.
        modifiedFidTids = _tbConnection.UFID.GetFidTids(ref _lastAccess, _tbConnection.Jobs.Selected.ID);
      }
      else
      {
        modifiedFidTids = _tbConnection.UFID.GetFidTids(ref _lastAccess);
      }

      if (modifiedFidTids != null && modifiedFidTids.Count > 0)
      {
        long[] arrFIDs;
        long[] arrTIDs;
        int count = modifiedFidTids.GetFidsAndTids(out arrFIDs, out arrTIDs);
        if (count > 0)
        {
          AddMapFeatureClassFidsFromTBUFID(ref fcFIDsToRegenerate, ref arrFIDs, ref arrTIDs);
        }
      }

      // The collected set is cleared even when Regenerate finds nothing to regenerate. The method
      // still returns true in that case. If Regenerate throws, the set is kept and is tried again
      // on the next call.
      Regenerate(fcFIDsToRegenerate);
      collectedFidsForRegeneration.Clear();
      return true;
    }

    /// <summary>
    /// Same pairing rule as GetMapFeatureClassFids, but without the view substitution. It appends
    /// to the given set instead of creating one. Mismatched arrays add nothing.
    /// </summary>
    private void AddMapFeatureClassFidsFromTBUFID(ref MapFeatureClassFIDs fcFIDsToRegenerate, ref long[] arrFIDs, ref long[] arrTIDs)
    {
      // Check if arrTIDs and arrFIDs are valid
      if (arrTIDs == null || arrFIDs == null || arrTIDs.GetLength(0) != arrFIDs.GetLength(0))
      {
        return;
      }

      int i = 0;
      int len = arrFIDs.GetLength(0);

      while (i < len)
      {
        long nextTID = arrTIDs[i];
        FeatureClass fc = _tbConnection.FeatureClasses[nextTID];
        if (fc != null)
        {
          fcFIDsToRegenerate.Add(fc, arrFIDs[i]);
        }
        i = i + 1;
      }
    }

    /// <summary>
    /// Prompts the user to select a feature.
    /// </summary>
    /// <param name="prompt">The prompt String. Sould describe to the user what the feature is needed for</param>
    /// <param name="feature">Returns the Feature which was selected. Null if user cancelled or no feature could be selected</param>
    /// <param name="featureClass">If a feature was selected this parameter is the featureclass of the selected feature</param>
    /// <param name="firstPointIndex">The index of the first point of the segment of a linear feature</param>
    /// <param name="secondPointIndex">The index of the second point of the segment of a linear feature</param>
    /// <returns>true, if the user has selected a feature. false, if the user canceled the operation or no feature 
    /// that could be selected was selected.</returns>
    public override bool ChooseFeature(string prompt, out Autodesk.Map.IM.Data.Feature feature, out Autodesk.Map.IM.Data.FeatureClass featureClass, out int firstPointIndex, out int secondPointIndex)
    {
      // Outputs are set first, so every early return leaves them defined.
      feature = null;
      featureClass = null;
      firstPointIndex = secondPointIndex = 0;

      CheckMemberValidity(Members.ChooseFeature);

      if (!IsConnected(false))
      {
        return false;
      }

      SetFocus();

      long fid;
      long tid;

      if (_mapInterface.ChooseFeature(_graphicsConnection, prompt, out fid, out tid, out firstPointIndex, out secondPointIndex) != Autodesk.Map.IM.Map.PromptResults.MapPromptStatus.OK)
      {
        WriteMessage(Autodesk.Map.IM.Map.Properties.Resources.msgNoFeatureSelected);
        return false;
      }

      // A non-positive TID is treated as no selection.
      if (tid <= 0)
      {
        WriteMessage(Autodesk.Map.IM.Map.Properties.Resources.msgNoFeatureSelected);
        return false;
      }

      // Read the selected feature.
      featureClass = _tbConnection.FeatureClasses[tid];

      if (featureClass == null)
      {
        WriteMessage(Autodesk.Map.IM.Map.Properties.Resources.msgNoFeatureSelected);
        return false;
      }

      // Check if the feature has been selected within a view port
      // if yes the fc of the view must be retrieved from the fid

      Autodesk.Map.IM.Data.FeatureClass viewFc;
      // A feature picked through a view port belongs to the view's feature class, so that class
      // replaces the one found by TID.
      if (ViewSupport.GetFeatureClassFromView(featureClass, fid, out viewFc))
      {
        if (viewFc != null)
        {
          // A view access was found.
          // Use the featureclass of the view.
          featureClass = viewFc;
        }
      }


      // Retrieve the whole feature to provide graphic object to the caller
      feature = featureClass.GetFeature(fid);
      // Reports exactly one selected feature.
      WriteMessage(String.Format(Autodesk.Map.IM.Map.Properties.Resources.msgFeatureSelected, "1"));

      return true;
    }

    /// <summary> 
    /// <para>Prompts the user to select an orientation.</para>
    /// </summary>
    /// <param name="prompt">The prompt String. Sould describe to the user what the orientation is needed for</param>
    /// <param name="from">The start point from which the orientation is relative to.</param>
    /// <param name="orientationGon">Gives back the selected orientation. If the user cancels the operation, the values is set to zero</param>
    /// <returns>True if the user selected something, otherwise false</returns>
    public override bool GetOrientation(string prompt, Autodesk.Map.IM.Graphic.Point from, out double orientationGon)
    {
      // Passes the option type's default as the Enter value.
      return GetOrientation(prompt, from, default(MeasuringUnitOptions.MeasuringUnitDoubleOption), out orientationGon);
    }

    /// <summary> 
    /// <para>Prompts the user to select an orientation.</para>
    /// </summary>
    /// <param name="prompt">The prompt String. Sould describe to the user what the orientation is needed for</param>
    /// <param name="from">The start point from which the orientation is relative to.</param>
    /// <param name="defaultValue">The default value when user presses enter.</param>
    /// <param name="orientationGon">Gives back the selected orientation. If the user cancels the operation, the values is set to zero</param>
    /// <returns>True if the user selected something, otherwise false</returns>
    public override bool GetOrientation(string prompt, Autodesk.Map.IM.Graphic.Point from, MeasuringUnitOptions.MeasuringUnitDoubleOption defaultValue, out double orientationGon)
    {
      orientationGon = 0;
      SetFocus();
      CheckMemberValidity(Members.GetOrientation);

      if (!IsConnected(false))
      {
        return false;
      }

      // from is dereferenced only after the connection check, so a null point throws only when
      // connected. orientationGon stays 0 on cancel.
      return (_mapInterface.GetOrientation(_graphicsConnection, prompt, from.X, from.Y, defaultValue, out orientationGon));
    }

    /// <summary> 
    /// <para>Prompts the user for a distance with a rubberband line shown from the start of the distance to the cursor.</para>
    /// </summary>
    /// <param name="prompt">The prompt String. Should describe to the user what the distance is needed for</param>
    /// <param name="from">The start of the rubberband line shown to the user</param>
    /// <param name="distance">Gives back the selected distance. If the user cancels the operation, the values is set to zero</param>
    /// <returns>True if the user selected something, otherwise false.</returns>
    public override bool GetDistance(string prompt, Autodesk.Map.IM.Graphic.Point from, out double distance)
    {
      // A null default gives no value for Enter.
      return GetDistance(prompt, from, null, out distance);
    }

    /// <summary> 
    /// <para>Prompts the user for a distance with a rubberband line shown from the start of the distance to the cursor.</para>
    /// </summary>
    /// <param name="prompt">The prompt String. Should describe to the user what the distance is needed for</param>
    /// <param name="from">The start of the rubberband line shown to the user</param>
    /// <param name="defaultValue">The default value when user presses enter.</param>
    /// <param name="distance">Gives back the selected distance. If the user cancels the operation, the values is set to zero</param>
    /// <returns>True if the user selected something, otherwise false.</returns>
    public override bool GetDistance(string prompt, Autodesk.Map.IM.Graphic.Point from, double? defaultValue, out double distance)
    {
      distance = 0.0;
      SetFocus();
      CheckMemberValidity(Members.GetDistance);

      if (!IsConnected(false))
      {
        return false;
      }

      // distance stays 0.0 when the user cancels or when not connected.
      return (_mapInterface.GetDistance(_graphicsConnection, prompt, from.X, from.Y, defaultValue, out distance));
    }

    /// <summary>
    /// Creates a label at the given position and orientation and connects it to the given feature.
    /// <para>The LabelDef used for this operation <b>must</b> belong to the FeatureClass of the Label.  </para>
    /// </summary>
    /// <param name="parentFeature">The parent for which the label should be created.</param>
    /// <param name="labelDef">Definition of the LabelFeature that should be created.</param>
    /// <param name="position">The position of the Label</param>
    /// <param name="orientation">The orientation of the Label.</param>
    /// <returns>The created label feature.</returns>
    /// <exception cref="WrongLabelDefException"> If the LabelDef does not belong to the FeatureClass of the Label</exception>
    public override Autodesk.Map.IM.Data.Feature CreateLabel(Autodesk.Map.IM.Data.Feature parentFeature, Autodesk.Map.IM.Data.LabelDef labelDef, Autodesk.Map.IM.Graphic.Point position, double orientation)
    {
      if(parentFeature == null)
      {
        throw new System.ArgumentNullException("parentFeature");
      }
      if(labelDef == null)
      {
        throw new System.ArgumentNullException("labelDef");
      }
      Autodesk.Map.IM.Data.Feature feature = null;

      CheckMemberValidity(Members.CreateLabel);

      // When not connected, the method returns null instead of throwing.
      if (!IsConnected(false))
      {
        return feature;
      }

      Autodesk.Map.IM.Data.FeatureClass parentFeatureClass = parentFeature.FeatureClass;

      try
      {
        ICollection<LabelDef> labelDefs = parentFeatureClass.LabelDefinitions;
        int count = labelDefs == null ? 0 : labelDefs.Count;
        bool labelDefIsValid = false;

		// A parent that is itself a label class never has a valid label definition here. Count is
		// forced to 0, so such a call always ends in the MissingMetaData exception below.
		if (FeatureClassType.Label == parentFeatureClass.Type)
		{
			count = 0;
		}
              
        // Definitions are matched by ID only.
        if (count > 0)
        {
          foreach (LabelDef ld in labelDefs)
          {
            if (ld.ID == labelDef.ID)
            {
              labelDefIsValid = true;
              break;
            }
          }
        }
          
        // The label definition must belong to the feature class.
        if (!labelDefIsValid)
        {
          throw new Autodesk.Map.IM.Exception.IMException(IMExceptionType.LabelDefDoesNotBelongToLabel);
        }

        // Now check if the position and orientaiton should have been
        // supplied by the user(second usage pattern). 
        if (labelDef.UserSelectsPosition)
        {
          // Position is required only when the user picks it. Otherwise position and orientation
          // are ignored and the database places the label.
          if (position == null)
          {
            throw new System.ArgumentNullException("position");
          }
                 
          // The orientation is taken as an azimuth in gon and converted with a quarter-turn
          // reference before insertion.
          orientation = Conversion.FromAzimuth(orientation, MeasuringUnit.GonClockwise, Math.PI / 2);

          // Two-dimensional classes get no Z value. Any other dimension count passes position.Z.
          if (parentFeatureClass.Dimensions == 2)
          {
            feature = parentFeatureClass.InsertLabelFeature(parentFeature.FID, labelDef, position.X, position.Y, orientation);
          }
          else
          {
            feature = parentFeatureClass.InsertLabelFeature(parentFeature.FID, labelDef, position.X, position.Y, position.Z, orientation);
          }
        }
        else  // Otherwise the position of the label is calcuated by DB.
        {
          feature = parentFeatureClass.InsertLabelFeature(parentFeature.FID, labelDef);
        }
      }
      catch (System.Exception e)
      {
        // Every exception raised in the try block lands here, including the MissingMetaData and
        // the null position ArgumentNullException thrown above. It is rethrown only when
        // HandleFeatureClassGeneric reports that it did not handle it, so a handled failure
        // returns a null feature.
        if (!MapCommon.HandleFeatureClassGeneric(_application, e, parentFeature.FeatureClass.LabelFeatureClass, (parentFeature!=null)?parentFeature.FID:long.MinValue, null ))
        {
          throw;
        }
      }
      return feature;
    }

    /// <summary>
    /// Prompts the user for the position and the orientation of a label and creates it for the given feature.
    /// </summary>
    /// <param name="promptForPosition">The prompt for the position of the label.</param>
    /// <param name="promptForOrientation">The prompt for the orientation of the label.</param>
    /// <param name="parentFeature">The parent for which the label should be created.</param>
    /// <param name="labelDef">Definition of the LabelFeature that should be created.</param>
    /// <returns>The created label feature.</returns>
    public override Autodesk.Map.IM.Data.Feature CreateLabel(string promptForPosition, string promptForOrientation, Autodesk.Map.IM.Data.Feature parentFeature, Autodesk.Map.IM.Data.LabelDef labelDef)
    {
      // Passes null for the extra argument of the wider overload.
      return CreateLabel(promptForPosition, promptForOrientation, null, parentFeature, labelDef);
    }
  }
}
