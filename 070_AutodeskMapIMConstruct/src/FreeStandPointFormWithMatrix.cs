/*
 * Runs an interactive free-station construction. The user picks known points on the map and gives
 * each a measured distance, a direction or both; the form then solves the unknown standpoint, and
 * with two or more directions it also solves an orientation angle. Each picked point lives in a
 * nested MeasurementBlock that owns one matrix row, its map graphics and its cell handlers. Most
 * actions run in the same order: UpdateMembersFromMatrix reads edits into the blocks,
 * CalculateAndDraw solves and redraws, and UpdateMatrixFromMembers writes results and residuals
 * back. Blocks read the shared _constructed and _omega fields, so their residuals and rays are
 * only current after a calculation.
 */
namespace Autodesk.Map.IM.Construct
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using System.Drawing;
  using Autodesk.Map.IM.Data;
  using Autodesk.Map.IM.Exception;
  using Autodesk.Map.IM.Forms;
  using Autodesk.Map.IM.Forms.Events;
  using Autodesk.Map.IM.Graphic;
  using Autodesk.Map.IM.Math;
  using Autodesk.Map.IM.Map;
  using Autodesk.Map.IM.PlaneGeometry;
  using Point2D = Autodesk.Map.IM.PlaneGeometry.Point2D;
  using Menu = Autodesk.Map.IM.Forms.Menu;
  using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
  using ToolBarButton = Autodesk.Map.IM.Forms.ToolBarButton;

  /// <summary>
  /// Extends MatrixForm, whose htRows and htColumns tables map keys to matrix positions; the HT_KEY
  /// constants below are used as those keys.
  /// </summary>
  public class FreeStandPointFormWithMatrix : MatrixForm
  {
    /// <summary>
    /// Row key of the result row; also the drawing key under which the constructed point is drawn,
    /// highlighted and fetched for saving.
    /// </summary>
    private const int HT_KEY_CONSTRUCTED = 1;
    /// <summary>
    /// Row key of the shaded separator row under the result row.
    /// </summary>
    private const int HT_KEY_READONLY_ROW = 3;
    /// <summary>
    /// Column keys 100 to 106; every measurement row uses all seven in this order, which
    /// MeasurementBlock indexes as 0 to 6.
    /// </summary>
    private const int HT_KEY_NAME_OF_ROWS = 100;
    private const int HT_KEY_X_COORDINATE = 101;
    private const int HT_KEY_Y_COORDINATE = 102;
    private const int HT_KEY_DISTANCE = 103;
    private const int HT_KEY_DELTA = 104;
    private const int HT_KEY_ANGLE = 105;
    private const int HT_KEY_ANMGULAR_DELTA = 106;

    /// <summary>
    /// Last solved standpoint; all NaN when the calculation fails. Blocks read it to compute
    /// residuals and ray lengths.
    /// </summary>
    private Point3D _constructed;
    /// <summary>
    /// Orientation in radians from the relative solution; stays NaN when fewer than two blocks
    /// carry a direction.
    /// </summary>
    private double _omega;
    /// <summary>
    /// Blocks kept in matrix row order; InternalRemove relies on this order when it shifts rows up.
    /// </summary>
    private IList _measurementBlocks = new ArrayList();
    /// <summary>
    /// Row key for the next new block; ClickNew resets it to 1000, so block keys sit above the
    /// fixed row keys 1 and 3 and give labels 1, 2, 3 through key minus 999.
    /// </summary>
    private int _nextHashtableKey;
    
    public FreeStandPointFormWithMatrix( Document doc ) : base( doc )
    {
      InitializeComponent();
      InitializeMatrix();

      // A temporary extra row, styled like a measurement row (read-only label, buttons in columns
      // 1, 3, 4 and 6), exists only while SetSizeForMatrix measures the layout; the row count is
      // then decremented again.
      matrix.RowCount++;
      for( int i = 1; i <= matrix.ColCount; i++ )
      {
        MatrixCell cell = matrix.Cell( matrix.RowCount, i );
        if( i == 1 )
        {
          cell.Text = string.Format( Properties.Resources.MatrixPoint, 99 );
          cell.Readonly = true;
        }
        else
        {
          cell.Readonly = false;
        }
        if( i == 1 || i == 3 ||
            i == 4 || i == 6 )
        {
          cell.Button = true;
        }
      }
      SetSizeForMatrix();
      matrix.RowCount--;
      InitializeForm();

      HelpUrl = Properties.Resources.help_FreeStandPointFormWithMatrix;

      // Handlers are attached once here; ClickNew and InternalRemove change rows but never rewire
      // these.
      tbbCalculate.Click          += tbbCalculate_Click;
      tbbNew.Click                += tbbNew_Click;
      tbbSave.Click               += tbbSave_Click;
      tbbInfo.Click               += tbbInfo_Click;
      menuCalculateIntersection.Click  += menuCalculateIntersection_Click;
      menuHelpDynamical.Click     += menuHelpDynamical_Click;
      buttonCalculate.Click       += buttonCalculate_Click;
      buttonNew.Click             += buttonNew_Click;
      buttonSaveFeatureBis.Click  += buttonAdd_Click;
      buttonSaveFeature.Click     += buttonSaveFeature_Click;

      //Changing texts
      this.Text = Properties.Resources.TitleFreeStation;

      buttonNew.Text   = Properties.Resources.ButtonNew;
      buttonCalculate.Text = Properties.Resources.ButtonCalculate;
      buttonSaveFeatureBis.Text  = Properties.Resources.ButtonAdd;
      buttonSaveFeature.Visible = true;
      buttonSaveFeature.Text = Properties.Resources.ButtonSaveFeature;
    }

    /// <summary>
    /// The form is shown only after the CoGo data model is ensured and the first picking round in
    /// ClickNew finishes; a cancelled round disposes the map operations instead.
    /// </summary>
    public void Show()
    {
      //Ensure BasicUtilitiesDB and CoGo Extension
      //and check cancelation of ensuring via return value
      if( !MapOperations.EnsureCoGoDataModel( true ) )
      {
        return;
      }
        
      if( ClickNew() ) base.Show();
      else
      {
        MapOperations.Dispose();
      }
    }

    protected override int ReservedRowCount
    {
      get { return 5; }
    }

    /// <summary>
    /// Solves the standpoint from the current blocks and redraws the result point and every block.
    /// Global calculation settings and map auto-regeneration are changed for the run and restored
    /// in finally, so they are reset even if drawing throws.
    /// </summary>
    public override void CalculateAndDraw()
    {
      bool oldAutoRegenerate = false;
      double oldTolerance = Calculations.Tolerance;
      bool oldSafeModus = Calculations.SafeModus;

      try
      {
        // Auto-regeneration is off while many elements are drawn; if it was on, the finally block
        // turns it back on and regenerates once from the modification log.
        oldAutoRegenerate = MapOperations.MapLogic.AutoRegenerate;
        MapOperations.MapLogic.AutoRegenerate = false;
        Calculations.Tolerance = 1e-10;
        Calculations.SafeModus = false;
        string informationMessage = null;

        //Calculate free standpoint
        ListOfFreeStandpoints listOfFreeStandpoints = new ListOfFreeStandpoints();
        // Counts only observations that include a direction; distance-only observations are added
        // to the list but not counted.
        int listOfFreeStandpointsCount = 0;
        // Blocks with an undefined point are skipped. Example: A with a distance only, B with
        // distance and direction, and C with a direction only give three entries and a count of 2.
        foreach( MeasurementBlock measurement in _measurementBlocks )
        {
          if( measurement.Point.IsDefined() )
          {
            if( !double.IsNaN( measurement.Distance ) )
            {
              if( !double.IsNaN( measurement.Direction ) )
              {
                listOfFreeStandpoints.Add
                        ( new FreeStandpoint( measurement.Point, measurement.Distance,
                                              measurement.Direction, Calculations.UnitOfAngle.Radians ) );
                listOfFreeStandpointsCount++;
              }
              else
              {
                listOfFreeStandpoints.Add
                        ( new FreeStandpoint( measurement.Point, measurement.Distance ) );
              }
            }
            else if( !double.IsNaN( measurement.Direction ) )
            {
              listOfFreeStandpoints.Add
                      ( new FreeStandpoint( measurement.Point, measurement.Direction,
                                            Calculations.UnitOfAngle.Radians ) );
              listOfFreeStandpointsCount++;
            }
          }
        }

        // Results are reset first so that a failed solve leaves NaN rather than the previous
        // answer.
        _omega = double.NaN;
        _constructed = new Point3D( double.NaN, double.NaN, double.NaN );
        try
        {
          // With fewer than two directions no orientation is solved and _omega stays NaN; with two
          // or more, FreeStandpointRelative also returns the orientation through its out
          // parameter.
          if( listOfFreeStandpointsCount < 2 )
          {
            _constructed = Calculations.FreeStandpoint( listOfFreeStandpoints, 0, Calculations.Tolerance, false );
          }
          else
          {
            _constructed = Calculations.FreeStandpointRelative
              ( listOfFreeStandpoints, Calculations.Tolerance, false, out _omega );
          }
        }
        catch( IMException )
        {
          // The calculation error is not rethrown. It becomes the information text, and drawing
          // goes on with the NaN point.
          informationMessage = Properties.Resources.CalculationFailed;
        }
        // Guards against a null result, so that later code and the blocks can read X, Y and
        // Distance2D.
        if( _constructed == null )
        {
          _constructed = new Point3D( double.NaN, double.NaN, double.NaN );
        }

        //Drawing the point
        Element element = Element.CreateElement( _constructed, (Point3D)null, double.NaN, false, 0.0 );
        string labelString = Properties.Resources.LabelConstructedPoint;
        // Drawn under HT_KEY_CONSTRUCTED, so highlighting and ClickSave can find the feature by
        // that key.
        MapOperations.DrawElementConditionally( element, labelString, false, HT_KEY_CONSTRUCTED );

        // Blocks are redrawn after the solve because their direction rays depend on the new
        // _constructed and _omega.
        foreach( MeasurementBlock block in _measurementBlocks )
        {
          block.Draw();
        }

        // A null message clears any earlier failure text.
        SetInformationText( informationMessage );
      }
      finally
      {
        Calculations.SafeModus = oldSafeModus;
        Calculations.Tolerance = oldTolerance;
        if( oldAutoRegenerate )
        {
          MapOperations.MapLogic.AutoRegenerate = true;
          MapOperations.MapLogic.RegenenerateFromModificationLog();
        }
      }
      //if we are using the line we will set the focus on the window every drawing action.
      if( Config.Product.Web != Config.ProductInfo.CurrentlyRunning )
      {
        // Outside the web product, focus goes back to the map when the map interface supports it,
        // and the form is brought to the front after each drawing pass.
        if( Application.MapInterface.IsImplemented( 
              Autodesk.Map.IM.Map.MapInterface.ImplementedMask.SetFocus ) )
        {
          Application.MapInterface.SetFocus();
          BringToFront();
        }
      }
    }

    /// <summary>
    /// Pulls each block's point, distance and direction from its matrix row; the result row holds
    /// outputs only and is not read.
    /// </summary>
    public override void UpdateMembersFromMatrix()
    {
      foreach( MeasurementBlock block in _measurementBlocks )
      {
        block.UpdateMembersFromMatrix();
      }
    }

    /// <summary>
    /// Writes the solved X, Y and orientation into the result row, then each block's values and
    /// residuals; it must run after CalculateAndDraw so the residuals use the new solution.
    /// </summary>
    public override void UpdateMatrixFromMembers()
    {
      SetFieldDouble( HT_KEY_CONSTRUCTED, HT_KEY_X_COORDINATE, _constructed.X );
      SetFieldDouble( HT_KEY_CONSTRUCTED, HT_KEY_Y_COORDINATE, _constructed.Y );
      SetFieldAzimuth( HT_KEY_CONSTRUCTED, HT_KEY_ANGLE, _omega );

      foreach( MeasurementBlock block in _measurementBlocks )
      {
        block.UpdateMatrixFromMembers();
      }

      this.Refresh();
    }

    /// <summary>
    /// Clears any highlight, then highlights and zooms to the features stored under the result key.
    /// </summary>
    protected void ClickHighlightElement( object sender, InteractionEventArgs e )
    {
      MapOperations.UnHighlightFeatures();
      MapOperations.HighlightFeaturesAndZoom( HT_KEY_CONSTRUCTED );
      BringToFront();
    }

    protected override void ClickUpdateGraphic()
    {
      UpdateMembersFromMatrix();
      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }

    private void ClickCalculate( object sender, InteractionEventArgs e )
    {
      // Returns without changes when the map cannot start an interactive selection.
      if( !MapOperations.TestForSelectOperationInteractive() )
      {
        return;
      }
      UpdateMembersFromMatrix();
      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }

    /// <summary>
    /// Appends measurement blocks by picking points until an undefined point ends the loop. The
    /// matrix is read first, so typed edits are kept before new rows appear.
    /// </summary>
    private void ClickAdd( object sender, InteractionEventArgs e )
    {
      if( !MapOperations.TestForSelectOperationInteractive() )
      {
        return;
      }
      UpdateMembersFromMatrix();
      MapOperations.MapLogic.WriteMessage( Properties.Resources.SelectPoints );
      while( true )
      {
        bool cancelpressed;
        Point3D point = MapOperations.SelectPoint
                          ( Properties.Resources.SelectPoints, out cancelpressed ).Point3D;
        // Cancel or disposal returns at once; blocks already added stay in place but are not
        // recalculated.
        if( cancelpressed || MapOperations.IsDisposed )
        {
          return;
        }
        if( !point.IsDefined() )
        {//ESC aborts the process
          break;
        }

        // Each new block takes the next row key and adds its own matrix row in its constructor,
        // before it is stored and drawn.
        MeasurementBlock newBlock = new MeasurementBlock
          ( this, point, _nextHashtableKey++,
                                                            new int[]
                                                              {
                                                                HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE,
                                                                HT_KEY_Y_COORDINATE, HT_KEY_DISTANCE, HT_KEY_DELTA,
                                                                HT_KEY_ANGLE, HT_KEY_ANMGULAR_DELTA
                                                              } );
        _measurementBlocks.Add( newBlock );
        newBlock.Draw();
      }

      //all points are ready
      CalculateAndDraw();
      // The solution is recomputed and the matrix refreshed only after the picking loop ends.
      UpdateMatrixFromMembers();
    }

    /// <summary>
    /// Resets the form and starts a new picking session. Returns true when the session ends
    /// normally or when no interactive selection is possible. Returns false on cancel or when the
    /// map operations are disposed, which makes Show dispose them.
    /// </summary>
    protected override bool ClickNew()
    {
      if( !MapOperations.TestForSelectOperationInteractive() )
      {
        return true;
      }
      _constructed = new Point3D( double.NaN, double.NaN, 0 );
      _omega = double.NaN;
      // Blocks are removed from the last one back. Removing the last row takes the short path in
      // InternalRemove that shrinks the matrix; each Remove also recalculates and redraws.
      for( int i = _measurementBlocks.Count - 1; i >= 0; i-- )
      {
        ( (MeasurementBlock)_measurementBlocks[i] ).Remove();
      }
      // The key restarts at 1000, so the first new block is labelled 1 again.
      _nextHashtableKey = 1000;
      UpdateMatrixFromMembers();
      SetInformationText( null );
      // Clears any graphics still held by the map operations, including the old result point.
      MapOperations.RemoveAllFeatures();

      //add new Standpoint
      while( true )
      {
        bool cancelpressed;
        Point3D point = MapOperations.SelectPoint
                          ( Properties.Resources.SelectPoints, out cancelpressed ).Point3D;
        if( cancelpressed || MapOperations.IsDisposed )
        {
          return false;
        }
        // An undefined pick ends the session normally, unlike cancel, which returns false.
        if( !point.IsDefined() )
        {//position undefined -> process aborted
          break;
        }

        //normal case
        MeasurementBlock newBlock = new MeasurementBlock
          ( this, point, _nextHashtableKey++,
                                                            new int[]
                                                              {
                                                                HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE,
                                                                HT_KEY_Y_COORDINATE, HT_KEY_DISTANCE, HT_KEY_DELTA,
                                                                HT_KEY_ANGLE, HT_KEY_ANMGULAR_DELTA
                                                              } );
        _measurementBlocks.Add( newBlock );
        newBlock.Draw();
      }

      // Offers point feature classes as the target of the station point.
      PopulateComboBox( FeatureClassType.Point );
      // The first solution is computed only after all points of the session are picked.
      CalculateAndDraw();
      UpdateMatrixFromMembers();

      BringToFront();
      return true;
    }

    /// <summary>
    /// Inserts the constructed point through the insert function chosen on the form, then reports
    /// and opens each created feature. The form stays disabled during the work and is re-enabled in
    /// finally, also on early return or error.
    /// </summary>
    protected override void ClickSave()
    {
      try
      {
        this.Enabled = false;
        //for creating the new Line
        Func<Geometry, Feature> insertFunc = GetSelectedInsertFunction();
        if( insertFunc == null )
        {
          // Without a selected target nothing is saved.
          return;
        }
        // Takes the features drawn under the result key and keeps those of the point feature
        // class; an insert that returns null is skipped.
        IList features = MapOperations.GetFeatures( HT_KEY_CONSTRUCTED );
        FeatureClass pointFeatureClass = MapOperations.PointFeatureClass;
        List<Feature> list = new List<Feature>();
        foreach( Feature feature in features )
        {
          if( feature.FeatureClass.ID == pointFeatureClass.ID )
          {
            // We need the constructed geometry to caluclate missing for observations
            Feature createdFeature = insertFunc( feature.Geometry );
            if( createdFeature != null )
            {
              list.Add( createdFeature );
            }
          }
        }

        CreateReport( list );
        OpenGenericMask( list );
      }
      catch( System.Exception ex )
      {
        // Exceptions that HandleException does not handle propagate unchanged.
        if( !ex.HandleException( Document, Properties.Resources.Construct ) )
        {
          throw;
        }
      }
      finally
      {
        this.Enabled = true;
      }
    }

    /// <summary>
    /// Writes one report entry for each created feature, and each entry gets the full current list
    /// of observations.
    /// </summary>
    private void CreateReport( IList features )
    {
      foreach( Feature feature in features )
      {
        string transactionName = Properties.Resources.TitleFreeStation;

        // only for logging: true origin point, gathered from eventlis graphical point, i.e. no encoded geometry is used
        Point3D originPoint = new Point3D( double.NaN, double.NaN, 0.0 );
        // A geometry that is not a point leaves the logged origin as NaN.
        Autodesk.Map.IM.Graphic.Point point = feature.Geometry as Autodesk.Map.IM.Graphic.Point;
        if( point != null )
        {
          originPoint = new Point3D( point.X, point.Y, 0.0 );
        }

        // input data as collected in matrix and free standpoint data set
        ListOfFreeStandpoints data = new ListOfFreeStandpoints();
        // idList and linkIDList run parallel to data, with one entry per block that has a defined
        // point, holding -1 and null.
        ArrayList idList = new ArrayList();
        ArrayList linkIDList = new ArrayList();
        foreach( MeasurementBlock block in _measurementBlocks )
        {
          if( block.Point.IsDefined() )
          {
            data.Add( block.FreeStandpoint );
            idList.Add( -1L );
            linkIDList.Add( null );
          }
        }

        // Orientation goes in through OmegaGui, together with the angle sense, unit and precision
        // as currently set on the base form.
        long transactionId = Report.InsertTBReportFreeStandpoint( this, Document, transactionName, 0,
                                                                  OmegaGui, feature.FeatureClass.Caption,
                                                                  feature.FID, originPoint, data,
                                                                  idList, linkIDList, Clockwise ? "Clockwise" : "Counter-clockwise",
                                                                  GuiUnit.ToString(), Precision
                );
      }
    }

    /// <summary>
    /// Defines the seven columns and the two fixed rows, adds the context menu, and turns the
    /// result row's name cell into a highlight button. The key tables are cleared first so the keys
    /// map to fresh positions.
    /// </summary>
    private void InitializeMatrix()
    {
      htRows.Clear();
      htColumns.Clear();

      // Starts with one row and no columns; AddColumn and AddRow grow the matrix from here.
      matrix.RowCount = 1;
      matrix.ColCount = 0;
      Menu menu = matrix.ContextMenu;
      menu.MenuItems.Add( menuAddElement, Properties.Resources.MenuAdd );
      menuAddElement.Click += menuAddElement_Click;
      menu.MenuItems.Add( new MenuItem(), "-" );
      menu.MenuItems.Add( menuCalculateIntersection, Properties.Resources.MenuCalculate );
      menu.MenuItems.Add( new MenuItem(), "-" );
      menu.MenuItems.Add( menuSave, Properties.Resources.MenuSave );
      menuSave.Click += menuSave_Click;
      matrix.BorderStyle = BorderStyle.Fixed3D;

      AddColumn( HT_KEY_NAME_OF_ROWS, "", 120 );
      AddColumn( HT_KEY_X_COORDINATE, Properties.Resources.MatrixEasting, 120 );
      AddColumn( HT_KEY_Y_COORDINATE, Properties.Resources.MatrixNorthing, 120 );
      AddColumn( HT_KEY_DISTANCE, Properties.Resources.MatrixDistance, 120 );
      AddColumn( HT_KEY_DELTA, Properties.Resources.MatrixDelta, 120 );
      AddColumn( HT_KEY_ANGLE, Properties.Resources.MatrixDirection, 120 );
      AddColumn( HT_KEY_ANMGULAR_DELTA, Properties.Resources.MatrixAngularDelta, 120 );

      AddRow( HT_KEY_CONSTRUCTED, Properties.Resources.MatrixFreePoint, "", true );
      AddRow( HT_KEY_READONLY_ROW, "", "", true );

      // Only the separator row is shaded as read-only.
      foreach( int column in new int[]
          { HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE, HT_KEY_Y_COORDINATE,
            HT_KEY_DISTANCE, HT_KEY_DELTA, HT_KEY_ANGLE, HT_KEY_ANMGULAR_DELTA } )
      {
        MatrixCell cell = GetCell( HT_KEY_READONLY_ROW, column );
        cell.BackColor = BACKCOLOR_OF_READ_ONLY_ROW;
      }

      MatrixCell highlightCell = GetCell( HT_KEY_CONSTRUCTED, HT_KEY_NAME_OF_ROWS );
      highlightCell.Button = true;
      highlightCell.ButtonClick += cell_HighlightElementClick;
      // The desktop shows an image on the button; the web product uses an icon file path instead.
      if( Config.Product.Web != Config.ProductInfo.CurrentlyRunning )
      {
        highlightCell.Desktop.Button.Image = Highlight;
        highlightCell.Desktop.Button.Text = string.Empty;
      }
      else
      {
        highlightCell.WebIconFilePath = WebHighlightImgName;
      }
    }

    /// <summary>
    /// Builds the File, View, Calculate and Help menus. menuCalculateIntersection is the same item
    /// as in the context menu, so the Click handler attached in the constructor serves both.
    /// </summary>
    protected override void MatrixForm_InitMenu( object sender, MenuEventArgs e )
    {
      e.Menu.MenuItems.Add( menuFile, Properties.Resources.MenuFile );
      menuFile.MenuItems.Add( menuFileNew, Properties.Resources.MenuNew );
      menuFile.MenuItems.Add( new MenuItem(), "-" );
      menuFile.MenuItems.Add( menuFileSave, Properties.Resources.MenuSave );
      menuFile.MenuItems.Add( new MenuItem(), "-" );
      menuFile.MenuItems.Add( menuFileClose, Properties.Resources.MenuClose );

      e.Menu.MenuItems.Add( menuView, Properties.Resources.MenuView );
      menuView.MenuItems.Add( menuViewHighlightElement, Properties.Resources.MenuHighlightFreePoint );
      menuViewHighlightElement.Click += menuViewHighlightElement_Click;

      e.Menu.MenuItems.Add( menuCalculate, Properties.Resources.MenuCalculate );
      menuCalculate.MenuItems.Add( menuCalculateIntersection, Properties.Resources.MenuCalculate );

      e.Menu.MenuItems.Add( menuHelp, Properties.Resources.MenuHelp );
      menuHelp.MenuItems.Add( menuHelpDynamical, Properties.Resources.MenuDynamicalHelp );
    }

    private MenuItem menuViewHighlightElement = new MenuItem();
    private MenuItem menuElements             = new MenuItem();
    private MenuItem menuBaseElement          = new MenuItem();
    protected ToolBarButton tbbCalculate      = new ToolBarButton();
    protected ToolBarButton tbbNew            = new ToolBarButton();
    protected ToolBarButton tbbSave           = new ToolBarButton();
    private MenuItem menuSave                 = new MenuItem();
    private MenuItem menuAddElement           = new MenuItem();
    
    protected override void MatrixForm_Load( object sender, EventArgs e )
    {
      base.MatrixForm_Load( sender, e );
    }

    /// <summary>
    /// Toolbar, menu and button handlers pass the matching Click method to Application.Interaction
    /// instead of running it directly.
    /// </summary>
    private void tbbCalculate_Click( object sender, EventArgs e )
    {
      Application.Interaction( ClickCalculate );
    }
    
    private void tbbNew_Click( object sender, EventArgs e )
    {
      Application.Interaction( ClickNew );
    }

    private void tbbSave_Click( object sender, EventArgs e )
    {
      Application.Interaction( ClickSave );
    }
    
    private void tbbInfo_Click( object sender, EventArgs e )
    {
    }

    private void menuFileSaveFeatures_Click( object sender, MenuItemClickEventArgs e )
    {
      Application.Interaction( ClickSave );
    }

    private void menuViewHighlightElement_Click( object sender, MenuItemClickEventArgs e )
    {
      Application.Interaction( ClickHighlightElement );
    }

    /// <summary>
    /// Calls ClickCalculate directly with null event arguments, which ClickCalculate does not read.
    /// </summary>
    protected override void menuCalculateIntersection_Click( object sender, MenuItemClickEventArgs e )
    {
      ClickCalculate( sender, null );
    }

    private void menuHelpDynamical_Click( object sender, MenuItemClickEventArgs e )
    {
    }

    private void menuAddElement_Click( object sender, MenuItemClickEventArgs e )
    {
      Application.Interaction( ClickAdd );
    }
    
    private void menuCalculate_Click( object sender, MenuItemClickEventArgs e )
    {
      Application.Interaction( ClickCalculate );
    }
    
    private void menuSave_Click( object sender, MenuItemClickEventArgs e )
    {
      Application.Interaction( ClickSave );
    }

    private void cell_HighlightElementClick( object sender, EventArgs e )
    {
      Application.Interaction( ClickHighlightElement );
    }

    private void buttonCalculate_Click( object sender, EventArgs e )
    {
      Application.Interaction( ClickCalculate );
    }

    private void buttonNew_Click( object sender, EventArgs e )
    {
      Application.Interaction( ClickNew );
    }

    private void buttonSaveFeature_Click( object sender, EventArgs e )
    {
      Application.Interaction( ClickSave );
    }

    private void buttonAdd_Click( object sender, EventArgs e )
    {
      Application.Interaction(ClickAdd );
    }

    protected override void TextBox_KeyDown( object sender, KeyEventArgs e )
    {
    }

    /// <summary>
    /// Applies resources to the feature class combo box and sets the container name.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FreeStandPointFormWithMatrix ) );
      resources.ApplyResources( comboBoxFeatureClass, "comboBoxFeatureClass" );
      this.ContainerName = "FreeStandPointFormWithMatrix";
    }

    // private helper class to avoid ugly hashtables
    private class MeasurementBlock
    {
      /// <summary>
      /// Owning form; the block reads and writes the matrix and the shared results through it.
      /// </summary>
      private FreeStandPointFormWithMatrix _outer;
      /// <summary>
      /// Display number used in labels, equal to key minus 999; InternalRemove copies it from the
      /// next block when rows shift.
      /// </summary>
      private int _index;
      /// <summary>
      /// Key of this block's matrix row in htRows.
      /// </summary>
      private int _htKeyRow;
      /// <summary>
      /// Column keys in fixed order: name, X, Y, distance, distance residual, direction, angular
      /// residual.
      /// </summary>
      private int[] _htKeyCols;
      private Point3D _point;
      /// <summary>
      /// NaN means no distance was observed.
      /// </summary>
      private double _distance;
      /// <summary>
      /// Direction in radians; NaN means no direction was observed.
      /// </summary>
      private double _direction;

      public MeasurementBlock( FreeStandPointFormWithMatrix outer,
                               Point3D point, int htKeyRow, int[] htKeyCols )
      {
        _outer = outer;
        _point = point;
        _htKeyRow = htKeyRow;
        _htKeyCols = htKeyCols;
        // Example: key 1000 gives index 1 and key 1003 gives index 4.
        _index = _htKeyRow - 999;
        _distance = double.NaN;
        _direction = double.NaN;
        AddToMatrix();
      }

      /// <summary>
      /// Adds the row and sets up its cells: a remove button on the name, pick buttons in the Y,
      /// distance and direction columns, and read-only shaded residual cells.
      /// </summary>
      private void AddToMatrix()
      {
        // The row's name text is also the block's DrawingKey, so its map features are keyed by
        // this label.
        _outer.AddRow( _htKeyRow, string.Format( Properties.Resources.MatrixPoint, _index ) );

        MatrixCell curCell = _outer.GetCell( _htKeyRow, _htKeyCols[0] );
        curCell.Readonly = true;
        curCell.Button = true;
        curCell.ButtonClick += cell_RemoveClick;
        if( Config.Product.Web != Config.ProductInfo.CurrentlyRunning )
        {
          curCell.Desktop.Button.Image = _outer.ConstructRemove;
          curCell.Desktop.Button.Text = string.Empty;
        }
        else
        {
          curCell.WebIconFilePath = WebConstructRemoveImgName;
        }

        // The point-pick button sits in the Y column.
        curCell = _outer.GetCell( _htKeyRow, _htKeyCols[2] );
        curCell.Button = true;
        curCell.ButtonClick += cell_GetPointClick;
        if( Config.Product.Web != Config.ProductInfo.CurrentlyRunning )
        {
          curCell.Desktop.Button.Image = _outer.GetGeometry;
          curCell.Desktop.Button.Text = string.Empty;
        }
        else
        {
          curCell.WebIconFilePath = WebGetGeometryImgName;
        }

        curCell = _outer.GetCell( _htKeyRow, _htKeyCols[3] );
        curCell.Button = true;
        curCell.ButtonClick += cell_GetDistanceClick;
        if( Config.Product.Web != Config.ProductInfo.CurrentlyRunning )
        {
          curCell.Desktop.Button.Image = _outer.GetGeometry;
          curCell.Desktop.Button.Text = string.Empty;
        }
        else
        {
          curCell.WebIconFilePath = WebGetGeometryImgName;
        }

        curCell = _outer.GetCell( _htKeyRow, _htKeyCols[4] );
        curCell.Readonly = true;
        curCell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;

        curCell = _outer.GetCell( _htKeyRow, _htKeyCols[5] );
        curCell.Button = true;
        curCell.ButtonClick += cell_GetDirectionClick;
        if( Config.Product.Web != Config.ProductInfo.CurrentlyRunning )
        {
          curCell.Desktop.Button.Image = _outer.GetGeometry;
          curCell.Desktop.Button.Text = string.Empty;
        }
        else
        {
          curCell.WebIconFilePath = WebGetGeometryImgName;
        }

        curCell = _outer.GetCell( _htKeyRow, _htKeyCols[6] );
        curCell.Readonly = true;
        curCell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      }

      public void UpdateMembersFromMatrix()
      {
        // The direction is read through GetFieldAngle and later passed to FreeStandpoint as
        // radians.
        _point = new Point3D( _outer.GetFieldDouble( _htKeyRow, _htKeyCols[1] ),
                              _outer.GetFieldDouble( _htKeyRow, _htKeyCols[2] ), 0 );
        _distance = _outer.GetFieldDouble( _htKeyRow, _htKeyCols[3] );
        _direction = _outer.GetFieldAngle( _htKeyRow, _htKeyCols[5] );
      }

      /// <summary>
      /// Writes the inputs and the two residuals computed against the outer solution. It reads
      /// _constructed and _omega, so it must follow CalculateAndDraw.
      /// </summary>
      public void UpdateMatrixFromMembers()
      {
        _outer.SetFieldDouble( _htKeyRow, _htKeyCols[1], _point.X );
        _outer.SetFieldDouble( _htKeyRow, _htKeyCols[2], _point.Y );
        _outer.SetFieldDouble( _htKeyRow, _htKeyCols[3], _distance );
        // Distance residual is the absolute difference between the measured and the computed
        // distance. Example: measured 50.0 with the point 49.8 from the standpoint gives 0.2; any
        // NaN input gives NaN.
        _outer.SetFieldDouble( _htKeyRow, _htKeyCols[4],
                               System.Math.Abs( _distance - _point.Distance2D( _outer._constructed ) ) );
        _outer.SetFieldAngle( _htKeyRow, _htKeyCols[5], _direction );

        // The vector from the solved standpoint to this point is compared with a unit vector at
        // orientation plus observed direction; the angle between them is the direction residual.
        Vector2D vectorRevealed = new Vector2D
          ( new Point2D( _outer._constructed.X, _outer._constructed.Y ),
            new Point2D( _point.X, _point.Y ) );
        Vector2D vectorCalculated = new Vector2D
          ( System.Math.Cos( _outer._omega + _direction ),
            System.Math.Sin( _outer._omega + _direction ) );

        _outer.SetFieldAngleDelta( _htKeyRow, _htKeyCols[6],
                                   vectorRevealed.AngleTo( vectorCalculated ) );

        MatrixCell curCell = _outer.GetCell( _htKeyRow, _htKeyCols[0] );
        // The row label is dimmed when the block adds nothing: no point, or neither a distance nor
        // a direction.
        if( !_point.IsDefined() || ( double.IsNaN( _distance ) && double.IsNaN( _direction ) ) )
        {
          curCell.ForeColor = FORECOLOR_OF_DIMMED_TEXT;
        }
        else
        {
          curCell.ForeColor = FORECOLOR_OF_TEXT;
        }
      }

      /// <summary>
      /// Redraws the point, the distance circle and the direction ray under keys derived from
      /// DrawingKey: the label itself, C_ plus the label, and L_ plus the label.
      /// </summary>
      public void Draw()
      {
        // the point
        Element newElement = Element.CreateElement( _point, (Point3D)null, double.NaN, false, 0.0 );
        string labelPoint = string.Format( Properties.Resources.LabelPoint, _index );
        _outer.MapOperations.DrawElementConditionally( newElement, labelPoint, false, labelPoint, labelPoint,
                                                       DrawingKey );

        // the circle
        string suffix = "C_" + DrawingKey;
        // Without a distance an undefined element is passed under the circle key.
        newElement = double.IsNaN( _distance ) ?
          (Element)new Element.Undefined() :
          Element.CreateElement( _point, _distance, _outer.MapOperations.LineFeatureClass.Tolerance );
        _outer.MapOperations.DrawElementConditionally( newElement, "", false, suffix );

        // the line
        suffix = "L_" + DrawingKey;
        // Existing ray features are collected before drawing, so only these old ones are removed
        // afterwards, also when no new ray is drawn.
        IList lines = _outer.MapOperations.GetFeatures( suffix );
        // A ray needs a point, a direction and a solved orientation.
        if( _point.IsDefined() && !double.IsNaN( _direction ) && !double.IsNaN( _outer._omega ) )
        {
          // The ray is 5% longer than the distance from the point to the standpoint, or 10 map
          // units when no standpoint exists. Example: 40 away gives 42.
          double laenge = _outer._constructed.IsDefined() ?
                        1.05 * ( _point.Distance2D( _outer._constructed ) ) :
                        1e1;
          Vector3D direction = new Vector3D( laenge, 0.0, 0.0 );
          // Adding π turns the ray from the point back toward the standpoint, the reverse of the
          // vector used for the angular residual.
          direction.Rotate( _direction + _outer._omega + System.Math.PI, Calculations.UnitOfAngle.Radians );
          Point3D point2 = new Point3D( _point, direction );
          _outer.MapOperations.DrawLine( _point, point2, "", suffix );
          
        }
        _outer.MapOperations.RemoveFeaturesList( suffix, lines );
      }

      /// <summary>
      /// Reads the matrix first so that edits to other rows survive the row shift. It then deletes
      /// this row's three drawing keys, removes the row, recalculates and refreshes.
      /// </summary>
      public void Remove()
      {
        _outer.UpdateMembersFromMatrix();
        // Features are removed before InternalRemove because DrawingKey reads the name cell, which
        // InternalRemove may overwrite.
        _outer.MapOperations.RemoveFeatures( DrawingKey );
        _outer.MapOperations.RemoveFeatures( "C_" + DrawingKey );
        _outer.MapOperations.RemoveFeatures( "L_" + DrawingKey );
        InternalRemove();
        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();
        _outer.matrix_Resize( null, null );
      }

      /// <summary>
      /// Keeps rows contiguous. If this block's row is the last matrix row, the row is cleared and
      /// the last block dropped. Otherwise the block takes over the next block's name and values
      /// and removes that block instead, recursing to the last row. Example: removing block 2 of 4
      /// copies 3 into 2 and 4 into 3, then clears row 4.
      /// </summary>
      private void InternalRemove()
      {
        // htRows maps the row key to its position in the matrix.
        if( (int)( ( (Hashtable)_outer.htRows )[_htKeyRow] ) == _outer.matrix.RowCount )
        {
          //remove last line
          for( int col = 0; col < _htKeyCols.Length; col++ )
          {
            MatrixCell curCell = _outer.GetCell( _htKeyRow, _htKeyCols[col] );
            curCell.Readonly = false;
            curCell.Button = false;
            // Only columns 0, 2, 3 and 5 had click handlers attached in AddToMatrix.
            switch( col )
            {
              case 0:
                curCell.ButtonClick -= cell_RemoveClick;
                break;
              case 2:
                curCell.ButtonClick -= cell_GetPointClick;
                break;
              case 3:
                curCell.ButtonClick -= cell_GetDistanceClick;
                break;
              case 5:
                curCell.ButtonClick -= cell_GetDirectionClick;
                break;
            }
            curCell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
            curCell.ForeColor = FORECOLOR_OF_TEXT;
            curCell.Text = "";
          }
          // The last list entry matches the last row because blocks are stored in row order.
          _outer._measurementBlocks.RemoveAt( _outer._measurementBlocks.Count - 1 );
          _outer.htRows.Remove( _htKeyRow );
          _outer.matrix.RowCount--;
        }
        else
        {
          MeasurementBlock next = null;
          // Stops one short of the end, since the last block has no successor.
          for( int i = 0; i < _outer._measurementBlocks.Count - 1; i++ )
          {
            if( _outer._measurementBlocks[i] == this )
            {
              next = (MeasurementBlock)_outer._measurementBlocks[i + 1];
              break;
            }
          }
          Assure.NotNull( next );
          // The name is copied too, so DrawingKey and the labels follow the data up one row.
          _outer.SetField( _htKeyRow, _htKeyCols[0], _outer.GetField( next
            ._htKeyRow, _htKeyCols[0] ) );
          _point = next._point;
          _distance = next._distance;
          _direction = next._direction;
          _index = next._index;
          next.InternalRemove();
        }
      }

      /// <summary>
      /// The text of the name cell; it is used as the map drawing key for this block.
      /// </summary>
      public string DrawingKey
      {
        get { return _outer.GetField( _htKeyRow, _htKeyCols[0] ); }
      }

      public Point3D Point
      {
        get { return _point; }
      }

      public double Distance
      {
        get { return _distance; }
      }

      public double Direction
      {
        get { return _direction; }
      }

      /// <summary>
      /// Makes the same choice as CalculateAndDraw: distance and direction, distance only, or
      /// direction only. A block with no defined point, or with neither value, yields a standpoint
      /// at an undefined point.
      /// </summary>
      public FreeStandpoint FreeStandpoint
      {
        get
        {
          if( Point.IsDefined() )
          {
            if( !double.IsNaN( Distance ) )
            {
              if( !double.IsNaN( Direction ) )
              {
                return new FreeStandpoint( Point, Distance, Direction, Calculations.UnitOfAngle.Radians );
              }
              else
              {
                return new FreeStandpoint( Point, Distance );
              }
            }
            else if( !double.IsNaN( Direction ) )
            {
                return new FreeStandpoint( Point, Direction, Calculations.UnitOfAngle.Radians );
            }
          }
          return new FreeStandpoint( new Point3D( double.NaN, double.NaN, 0 ) );
        }
      }

      private void cell_GetPointClick( object sender, EventArgs e )
      {
        _outer.Application.Interaction( GetPointClick );
      }

      /// <summary>
      /// The matrix is read first so the pick does not lose typed edits. After a cancel the old
      /// point is kept, but the solution is still recomputed.
      /// </summary>
      private void GetPointClick( object sender, InteractionEventArgs e )
      {
        if( !_outer.MapOperations.TestForSelectOperationInteractive() )
        {
          return;
        }

        _outer.UpdateMembersFromMatrix();
        bool cancelpressed;
        Point3D point = _outer.MapOperations.SelectPoint
                          ( Properties.Resources.SelectPoint, out cancelpressed ).Point3D;
        // A disposed form returns before any state changes or recalculation.
        if( _outer.MapOperations.IsDisposed )
        {
          return;
        }
        if( !cancelpressed )
        {
          _point = point;
        }
          
        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();
      }

      private void cell_RemoveClick( object sender, EventArgs e )
      {
        _outer.Application.Interaction( RemoveClick );
      }

      private void RemoveClick( object sender, InteractionEventArgs e )
      {
        Remove();
      }

      private void cell_GetDistanceClick( object sender, EventArgs e )
      {
        _outer.Application.Interaction( DistanceClick );
      }

      /// <summary>
      /// The distance is picked relative to the block's point; a result of 0 is stored as NaN,
      /// meaning no distance.
      /// </summary>
      private void DistanceClick( object sender, InteractionEventArgs e )
      {
        if( !_outer.MapOperations.TestForSelectOperationInteractive() )
        {
          return;
        }

        _outer.UpdateMembersFromMatrix();
        Point3D point = _point;
        _distance = _outer.MapOperations.SelectDistance( Properties.Resources.SelectDistance, point );
        if( _outer.MapOperations.IsDisposed )
        {
          return;
        }
        if( _distance == 0 )
        {
          _distance = double.NaN;
        }
        
        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();
      }

      private void cell_GetDirectionClick( object sender, EventArgs e )
      {
        _outer.Application.Interaction( DirectionClick );
      }

      /// <summary>
      /// Picks a tangent at the block's point and adds π, subtracting 2π once when the sum reaches
      /// 2π. Example: 4.0 + π ≈ 7.14 becomes about 0.86.
      /// </summary>
      private void DirectionClick( object sender, InteractionEventArgs e )
      {
        if( !_outer.MapOperations.TestForSelectOperationInteractive() )
        {
          return;
        }

        _outer.UpdateMembersFromMatrix();
        Point3D point = _point;
        _direction = _outer.MapOperations.SelectTangent( Properties.Resources.SelectDirection, point ) + System.Math.PI;
        if( _outer.MapOperations.IsDisposed )
        {
          return;
        }
        if( _direction >= 2 * System.Math.PI )
        {
          _direction -= 2 * System.Math.PI;
        }

        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();
      }
    }
  }
}
