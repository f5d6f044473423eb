/*
 * Builds a right-angle traverse (a course of alternating perpendicular legs) from a base point and
 * a list of sections in a matrix grid, then draws it on the map and saves it as line features. The
 * form holds the base point `_p1` and an ordered list of nested SectionBlock objects, one per
 * matrix row from row 4 down. Each edit follows the same cycle: UpdateMembersFromMatrix reads the
 * grid into the members, CalculateAndDraw fits the legs between measured points and redraws, and
 * UpdateMatrixFromMembers writes the results back. Map picks and toolbar actions are routed
 * through Application.Interaction. ClickNew resets everything, and ClickSave turns the drawn line
 * into features plus a report entry.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Utilities;
using Calculations = Autodesk.Map.IM.Math.Calculations;

#endregion

namespace Autodesk.Map.IM.Construct
{
  public class RightAngleCourseForm : MatrixForm
  {
    /// <summary>
    /// Row and column keys for the htRows/htColumns lookups used by GetCell, GetFieldDouble and
    /// SetField; column keys 101 to 106 follow the order in which InitializeMatrix adds the
    /// columns.
    /// </summary>
    private const int HT_KEY_POINT_ONE          = 1;
    private const int HT_KEY_READONLY_ROW       = 3;
    private const int HT_KEY_NAME_OF_ROWS       = 100;
    private const int HT_KEY_X_COORDINATE       = 101;
    private const int HT_KEY_Y_COORDINATE       = 102;
    private const int HT_KEY_DISTANCE           = 103;
    private const int HT_KEY_CALCULATED_DISTANCE= 104;
    private const int HT_KEY_DELTA              = 105;
    private const int HT_KEY_OMEGA              = 106;

    /// <summary>
    /// Group key under which the course line is drawn, highlighted and read back in ClickSave.
    /// </summary>
    private const int gkRightAngleCourse = 3;

    /// <summary>
    /// Base point of the course; X and Y are NaN while no point is chosen, and CalculateAndDraw
    /// treats that as undefined.
    /// </summary>
    private Point3D  _p1;
    /// <summary>
    /// Next row key handed to a new SectionBlock; ClickNew resets it to 1001, so section row keys
    /// never clash with the fixed row keys 1 and 3.
    /// </summary>
    private int      _nextHashtableKey;
    private LineString      _lineString;
    /// <summary>
    /// Labels of the elements drawn in the last CalculateAndDraw pass, compared with the next pass
    /// to remove stale map features.
    /// </summary>
    private HashSet  _oldDrawingKeys   = new HashSet();
    /// <summary>
    /// SectionBlock instances in course order. A block's position in this list always equals its
    /// `_index`, because AddRow only appends and InternalRemove only removes the last entry.
    /// </summary>
    private IList    _sectionBlocks    = new ArrayList();
    
    private Forms.MenuItem menuViewHighlightElement = new Forms.MenuItem();
    
    private Forms.MenuItem menuRows       = new Forms.MenuItem();
    private Forms.MenuItem menuRowsDelete = new Forms.MenuItem();
    private Forms.MenuItem menuRowsInsert = new Forms.MenuItem();
    private Forms.MenuItem menuRowsPoint  = new Forms.MenuItem();
    
    protected Forms.ToolBarButton tbbCalculate = new Forms.ToolBarButton();
    protected Forms.ToolBarButton tbbNew       = new Forms.ToolBarButton();
    protected Forms.ToolBarButton tbbSave      = new Forms.ToolBarButton();

    private Forms.MenuItem menuSave = new Forms.MenuItem();

    /// <summary>
    /// Temporarily adds one row so the cell defaults and the matrix size can be set, then removes
    /// it again before the form itself is initialised.
    /// </summary>
    public RightAngleCourseForm(Document doc) : base(doc)
    {
      this.InitializeComponent();
      InitializeMatrix();

      //One empty row
      matrix.RowCount++;
      for (int i = 1; i <= matrix.ColCount; i++)
      {      
        MatrixCell cell = matrix.Cell(matrix.RowCount, i);

        if (i == HT_KEY_POINT_ONE)
        {
          cell.Text     = string.Format(IM.Construct.Properties.Resources.MatrixPoint, "99");
          cell.Readonly = true;
        }
        else
        {
          cell.Readonly = false;
        }

        // Columns 1, 3 and 4 of this sizing row get a button, matching the cells that
        // SectionBlock.AddToMatrix gives buttons to.
        switch (i)
        {
          case 1:
          case 3:
          case 4:
            cell.Button = true;
            break;
        }
      }
      SetSizeForMatrix();
      matrix.RowCount--;

      InitializeForm();

      // Enter navigation is switched off on the desktop because TextBox_KeyPress moves the focus
      // itself.
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        matrix.EnterNavigation = false;
      }
      
      //Events
      HelpUrl = IM.Construct.Properties.Resources.help_RightAngleCourseForm;

      tbbCalculate.Click += new EventHandler(tbbCalculate_Click);
      tbbNew.Click       += new EventHandler(tbbNew_Click);

      tbbSave.Click      += new EventHandler(tbbSave_Click);
      tbbInfo.Click      += new EventHandler(tbbInfo_Click);

      menuRowsDelete.Click += new MenuItemClickEventHandler(menuRowsDelete_Click);
      menuRowsInsert.Click += new MenuItemClickEventHandler(menuRowsInsert_Click);
      menuRowsPoint.Click  += new MenuItemClickEventHandler(menuRowsPoint_Click);

      menuCalculateIntersection.Click += new MenuItemClickEventHandler(menuCalculateIntersection_Click);
      menuHelpDynamical.Click += new MenuItemClickEventHandler(menuHelpDynamical_Click);

      buttonCalculate.Click += new EventHandler(buttonCalculate_Click);
      buttonNew.Click       += new EventHandler(buttonNew_Click);      
      buttonSaveFeatureBis.Click += new EventHandler(buttonAdd_Click);
      buttonSaveFeature.Click += new EventHandler(buttonSaveFeature_Click);

      //Text values
      this.Text = IM.Construct.Properties.Resources.TitleRightAngleCourse;
      buttonNew.Text        = IM.Construct.Properties.Resources.ButtonNew;
      buttonCalculate.Text  = IM.Construct.Properties.Resources.ButtonCalculate;
      buttonSaveFeatureBis.Visible = true;
      buttonSaveFeatureBis.Text  = IM.Construct.Properties.Resources.ButtonAdd;
      buttonSaveFeature.Visible   = true;
      buttonSaveFeature.Text  = Construct.Properties.Resources.ButtonSaveFeature;
    }
    /// <summary>
    /// Starts a new construction and shows the form
    /// </summary>
    public void Show()
    {
      // If EnsureCoGoDataModel returns false, the form is neither shown nor set up.
      if (!this.MapOperations.EnsureCoGoDataModel(true))
      {
        return;
      }

      bool needShow = false;
      // ClickNew asks for the base point; a cancel or a failed mode test returns false, and then
      // MapOperations is disposed instead of showing the form.
      needShow = ClickNew();
      if (needShow)
      {
        base.Show();
        if (base.IsDesktop)
        {
          base.Application.Desktop.Activate();
          //Set focus to the distance cell of the first section
          this.matrix.Cell(4, 4).Desktop.TextBox.Focus();
        }
      }
      else
      {
        this.MapOperations.Dispose();
      }

    }
    /// <summary>
    /// Eight rows are reserved
    /// </summary>
    protected override int ReservedRowCount
    {
      get { return 8; }
    }

    /// <summary>
    /// Recalculates the polygon  
    /// </summary>
    public override void CalculateAndDraw()
    {
      // The draw burst and the original Calculations settings are always restored in the finally
      // block, even when the calculation throws.
      MapDrawBurst burst = this.MapOperations.MapLogic.InitiateDrawBurst();

      double tolerance    = Calculations.Tolerance;
      bool   safeModus    = Calculations.SafeModus;

      try
      {
        // A tight tolerance with safe mode off is used only for this calculation, because
        // Calculations holds these values globally.
        Calculations.Tolerance = 1e-10;
        Calculations.SafeModus = false;

        string msg = null;

        // Without a base point nothing can be placed: the line is cleared and every calculated
        // point is set to NaN, so the section rows show blank results.
        if (!_p1.IsDefined())
        {
          msg = IM.Construct.Properties.Resources.BasePointNotDefined;

          _lineString     = null;
          foreach (SectionBlock sb in _sectionBlocks)
          {
            sb.CalculatedPoint = new Point3D(double.NaN, double.NaN, 0.0);
          }
        }
        else
        {
          Point3D endPoint1;
          endPoint1 = _p1;
          // Each pass of this loop handles one run of sections, from the last known point to the
          // next section that has a measured point. Sections in between without a point are
          // intermediate legs whose positions are fitted between the two ends.
          for (int i = 0; i < _sectionBlocks.Count; i++)
          {
            Point3D startPoint = endPoint1;
            endPoint1 = ((SectionBlock) _sectionBlocks[i]).Point;
            int iBuf;
            // Advances iBuf to the next section that has a defined point, or stops at the last
            // section. For example, if block 0 has no point and block 1 has one, the run is blocks
            // 0 to 1.
            for (iBuf = i; iBuf < _sectionBlocks.Count - 1 && !endPoint1.IsDefined(); )
            {
              endPoint1 = ((SectionBlock) _sectionBlocks[++iBuf]).Point;
            }

            // The run can be fitted only when both ends are known; otherwise every block in the
            // run gets NaN results.
            if (startPoint.IsDefined() && endPoint1.IsDefined())
            {
              Vector3D wantedDistances = new Vector3D(startPoint, endPoint1);
              Vector3D resultedDistances = new Vector3D();
              Vector3D[] tempPoints = new Vector3D[iBuf - i + 1];
              double previousDistance = 1.0;
              // Builds the unscaled course in a local frame. Even offsets within the run add to X
              // and odd offsets add to Y, which gives right angles. The sign of each leg depends
              // on the sign of the previous one. Example: distances 3 then 4 give (3,0) then
              // (3,-4). A NaN distance adds nothing but still records a point.
              for (int j = i; j <= iBuf; j++)
              {
                SectionBlock block = (SectionBlock) _sectionBlocks[j];
                bool line = ((j - i) % 2 != 0);
                double distance = block.Distance;
                if (!double.IsNaN(distance))
                {
                  if (line)
                  {
                    if (!(previousDistance < 0.0))
                      distance = -distance;
                    resultedDistances.YComponent += distance;
                  }
                  else
                  {
                    if (previousDistance < 0.0)
                      distance = -distance;
                    resultedDistances.XComponent += distance;
                  }
                }
                previousDistance = distance;
                tempPoints[j-i] = new Vector3D(resultedDistances.XComponent, resultedDistances.YComponent, 0.0);
              }
              //Calculate the scale
              double a = (wantedDistances.Length == resultedDistances.Length) ? 1 : wantedDistances.Length / resultedDistances.Length;
              //Calculate the angle
              double b = resultedDistances.Angle(wantedDistances, Calculations.UnitOfAngle.Radians, false);

              // Each local point is rotated onto the measured direction and scaled by a. The
              // unscaled rotated position is kept in tempPoint so ErrorOverAll can hold the shift
              // that the scaling caused. With a = 2, the first leg of length 3 moves from 3 to 6
              // units out, so its ErrorOverAll is 3. The last block of the run takes the measured
              // end point exactly.
              for (int j = i; j <= iBuf; j++)
              {
                SectionBlock block = (SectionBlock) _sectionBlocks[j];
                Vector3D tempVector = tempPoints[j-i];
                tempVector.Rotate(b, Calculations.UnitOfAngle.Radians);
                Point3D tempPoint = new Point3D(startPoint, tempVector);
                tempVector.Length *= a;
                block.CalculatedPoint = (j == iBuf) ? endPoint1 : new Point3D(startPoint, tempVector);
                block.ErrorOverAll = block.CalculatedPoint.Distance2D(tempPoint);
              }
            }
            else
            {
              for (int j = i; j <= iBuf; j++)
              {
                SectionBlock block = (SectionBlock) _sectionBlocks[j];
                block.CalculatedPoint = new Point3D(double.NaN, double.NaN, 0.0);
                block.ErrorOverAll = double.NaN;
              }
            }
            // Skips the blocks already placed in this run; the outer loop's increment then starts
            // the next run after iBuf.
            i = iBuf;
          }

          // The polyline starts at the base point and adds each defined calculated point that lies
          // at least twice the line class's SDO tolerance from the last point added.
          // Near-duplicate vertices are dropped this way, and with fewer than two vertices no line
          // is drawn.
          List<LinePoint> pList = new List<LinePoint>();
          pList.Add(new LinePoint(_p1.X, _p1.Y));
          Point3D lastPoint = new Point3D(_p1.X, _p1.Y, 0.0);
          double tolerance2 = this.MapOperations.LineFeatureClass.SDOTolerance * 2;
          foreach (SectionBlock block in _sectionBlocks)
          {
            if (block.CalculatedPoint.IsDefined() && block.CalculatedPoint.Distance2D(lastPoint) >= tolerance2)
            {
              lastPoint = block.CalculatedPoint;
              pList.Add(new LinePoint(lastPoint.X, lastPoint.Y));
            }
          }
          _lineString = (pList.Count > 1) ? new LineString(pList) : null;
        }

        HashSet newDrawingKeys = new HashSet();

        //Draw polygon
        this.MapOperations.DrawLineStringConditionally(_lineString, "", false, gkRightAngleCourse);

        //Draw point 1
        string labelForPoint1 = String.Format(Construct.Properties.Resources.LabelPoint, "1");
        // Point labels are drawn only when a base point exists; each label doubles as its feature
        // key in newDrawingKeys.
        if (_p1.IsDefined())
        {
          this.MapOperations.DrawElementConditionally(new Element.Point(_p1), labelForPoint1, false, labelForPoint1, labelForPoint1, labelForPoint1);
          newDrawingKeys.Add(labelForPoint1);

          //Draw the other points, if they are defined
          foreach (SectionBlock block in _sectionBlocks)
          {
            string pointLabel = block.Draw();
            if (pointLabel != null)
            {
              newDrawingKeys.Add(pointLabel);
            }
          }
        }

        // RemoveFeatures is called for each key that NewElements yields for the new set against
        // the previous one, and the new set then becomes the reference for the next pass.
        foreach (string keyForRemove in newDrawingKeys.NewElements(_oldDrawingKeys))
        {
          this.MapOperations.RemoveFeatures(keyForRemove);
        }
        _oldDrawingKeys = newDrawingKeys;

        SetInformationText(msg);
      }
      finally
      {
        burst.Dispose();

        Calculations.SafeModus = safeModus;
        Calculations.Tolerance = tolerance;
      }

      //Make sure the form is the first one in Z order
      if (ProductInfo.CurrentlyRunning != Product.Web && base.Application.MapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus))
      {
        base.Application.MapInterface.SetFocus();
        this.BringToFront();
      }
    }
    /// <summary>
    /// Update members with values from the matrix. 
    /// </summary>
    public override void UpdateMembersFromMatrix()
    {
      // Reads the base point from the editable X and Y cells of the point-one row; Z is always 0.
      _p1 = new Point3D(GetFieldDouble(HT_KEY_POINT_ONE, HT_KEY_X_COORDINATE), GetFieldDouble(HT_KEY_POINT_ONE, HT_KEY_Y_COORDINATE), 0.0);

      foreach (SectionBlock block in _sectionBlocks)
      {
        block.UpdateMembersFromMatrix();
      }
    }
    /// <summary>
    /// Copies all needed values from the members to the matrix
    /// </summary>
    public override void UpdateMatrixFromMembers()
    {      
      // Writes the base point first, then lets each block write its row, so the point labels and
      // angles in each block see the current `_p1`.
      SetFieldDouble(HT_KEY_POINT_ONE, HT_KEY_X_COORDINATE, _p1.X);
      SetFieldDouble(HT_KEY_POINT_ONE, HT_KEY_Y_COORDINATE, _p1.Y);
      foreach (SectionBlock block in _sectionBlocks)
      {
        block.UpdateMatrixFromMembers();
      }
      Refresh();
    }
    /// <summary>
    /// Highlight the constructed element
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ClickHighlightElement(object sender, InteractionEventArgs e)
    {
      // Clears any earlier highlight, then highlights and zooms to the features in the course
      // group.
      MapOperations.UnHighlightFeatures();
      MapOperations.HighlightFeaturesAndZoom(gkRightAngleCourse);
      this.BringToFront();
    }
    /// <summary>
    /// For selection of the point
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void ClickPointOne(object sender, InteractionEventArgs e)
    {
      //Test for mode
      if (!MapOperations.TestForSelectOperationInteractive())
      {
        return;
      }

      // Takes in the typed values first, so the recalculation after the pick does not overwrite
      // them.
      UpdateMembersFromMatrix();

      bool isCancel;
      Point3D point = MapOperations.SelectPoint(IM.Construct.Properties.Resources.SelectPoint, out isCancel).Point3D;
      // The pick can dispose MapOperations, for example when the form is closed meanwhile; then
      // nothing else may touch it.
      if (MapOperations.IsDisposed)
      {
        return;
      }

      if (!isCancel)
      {
        _p1 = point;
        // Snaps the base point onto the last section's point when they lie within the point class
        // tolerance, so a closed course ends exactly on its start.
        if (_sectionBlocks.Count > 0 && Calculations.Tolerance2DEquals(_p1, ((SectionBlock) _sectionBlocks[_sectionBlocks.Count - 1]).Point, MapOperations.PointFeatureClass.Tolerance))
        {
          _p1 = ((SectionBlock) _sectionBlocks[_sectionBlocks.Count-1]).Point;
        }
      }

      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }
    /// <summary>
    /// Refreshes the graphics using the read, calculate and write cycle.
    /// </summary>
    protected override void ClickUpdateGraphic()
    {
      UpdateMembersFromMatrix();
      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }
    private void ClickCalculate(object sender, InteractionEventArgs e)
    {
      //Test for mode
      if (!MapOperations.TestForSelectOperationInteractive())
      {
        return;
      }

      UpdateMembersFromMatrix();
      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }

    /// <summary>
    /// The matrix is hidden while rows are added and data are shifted, and shown again at the end.
    /// </summary>
    private void AddRow(int index)
    {
      matrix.Visible = false;

      UpdateMembersFromMatrix();

      // The constructor appends the block to `_sectionBlocks` and adds a matrix row at the end, so
      // the new block is always the last one.
      SectionBlock sb = new SectionBlock(this, _nextHashtableKey++, new int[] {HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE, HT_KEY_Y_COORDINATE,
                                                                               HT_KEY_DISTANCE, HT_KEY_CALCULATED_DISTANCE, HT_KEY_DELTA,
                                                                               HT_KEY_OMEGA}, double.NaN);
      // To insert at index, data are shifted down one slot from the end and the slot at index is
      // cleared. Example: three blocks and index 1 give four blocks; block 3 takes block 2's data,
      // block 2 takes block 1's, and block 1 becomes empty.
      if (index < _sectionBlocks.Count - 1)
      {
        for (int i = _sectionBlocks.Count - 1; i > index; i--)
        {
          sb = (SectionBlock) _sectionBlocks[i];
          sb.CopyFrom((SectionBlock) _sectionBlocks[i-1]);
        }

        sb = (SectionBlock) _sectionBlocks[index];
        sb.Clear();

        CalculateAndDraw();
        UpdateMatrixFromMembers();
      }
      else
      {
        // Appending needs no recalculation; only the new empty row has to be filled in.
        sb.UpdateMatrixFromMembers();
      }

      matrix.Visible = true;
    }

    protected override bool ClickNew()
    {
      //Test for mode
      if (!MapOperations.TestForSelectOperationInteractive())
      {
        return false;
      }
     
      // Clears the base point and line before the blocks are removed, because each Remove
      // recalculates and redraws.
      _p1        = new Point3D(double.NaN, double.NaN, 0.0);
      _lineString   = null;

      bool isCancel;

      _nextHashtableKey = 1001;

      // Removes the blocks from the end. When the list becomes empty, Remove adds one fresh block
      // itself, so the empty-list check after the pick only matters when the form starts with no
      // blocks.
      if (_sectionBlocks.Count > 0)
      {
        matrix.Visible = false;
        for (int i = _sectionBlocks.Count - 1; i >= 0; i--)
        {
          ((SectionBlock) _sectionBlocks[i]).Remove();
        }

        matrix.Visible = true;
      }

      UpdateMatrixFromMembers();
      SetInformationText(null);
      MapOperations.RemoveAllFeatures();

      // The base point is picked on the map; on cancel or disposal the method returns false and
      // the form stays hidden.
      _p1 = MapOperations.SelectPoint(IM.Construct.Properties.Resources.SelectPoint, out isCancel).Point3D;

      if (isCancel || MapOperations.IsDisposed)
      {
        return false;
      }

      UpdateMatrixFromMembers();

      if (_sectionBlocks.Count == 0)
      {
        AddRow(0);
      }

      // Fills the target class combo with line-string classes only, because the result is a line.
      PopulateComboBox(FeatureClassType.LineString);
      CalculateAndDraw();
      UpdateMatrixFromMembers();
      this.BringToFront();

      if (base.IsDesktop)
      {
        base.Application.Desktop.Activate();
        //Set focus to the distance cell of the first section
        this.matrix.Cell(4, 4).Desktop.TextBox.Focus();
      }

      return true;
    }

    /// <summary>
    /// Always appends at the end, whatever cell is selected, then focuses the distance cell of the
    /// new last row (section count plus the read-only row key 3).
    /// </summary>
    protected void ClickAdd()
    {
      MatrixCell cell = matrix.SelectedCell;
      int row = cell.Row;
      AddRow(_sectionBlocks.Count);
      if (base.IsDesktop)
      {
        matrix.Cell(_sectionBlocks.Count + HT_KEY_READONLY_ROW, 4).Desktop.TextBox.Focus();
      }
    }

    protected override void ClickSave()
    {      
      try
      {
        // The form stays disabled during the save; the finally block enables it again on every
        // exit, including the early return.
        this.Enabled = false;

        Func<Geometry, Feature> creator = GetSelectedInsertFunction();

        //Execute only if one insert function was chosen:
        if (creator == null)
          return;  
              
        // Only drawn features of the line feature class are turned into new features; other
        // features in the group are skipped, and so are null results of the creator.
        IList features = MapOperations.GetFeatures(gkRightAngleCourse);

        FeatureClass targetFeatureClass = MapOperations.LineFeatureClass;
        List<Feature> newFeatures = new List<Feature>();
        foreach (Feature feature in features)
        {
          if (feature.FeatureClass.ID == targetFeatureClass.ID)
          {
            Feature newFeature = creator(((Row)feature).Geometry);
            if (newFeature != null)
              newFeatures.Add(newFeature);
          }
        }

        //Add report information
        CreateReport(newFeatures);

        OpenGenericMask(newFeatures);
        return;
      }
      catch (System.Exception ex)
      {
        if (!ex.HandleException(this.Document, Properties.Resources.Construct))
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
    /// Adds one report entry per saved feature. Each entry lists every section's measured point,
    /// entered distance and the calculated minus entered distance.
    /// </summary>
    private void CreateReport(IList features)
    {
      foreach (Feature feature in features)
      {
        //Write the report
        // Create reportlist
        string title = Construct.Properties.Resources.TitleRightAngleCourse;
        IList pointValues = new ArrayList();
        IList distanceValues = new ArrayList();
        IList errDistanceValues = new ArrayList();
        foreach (SectionBlock block in _sectionBlocks)
        {
          pointValues.Add(block.Point);
          distanceValues.Add(block.Distance);
          errDistanceValues.Add(block.CalculatedDistance - block.Distance);
        }

        Report.InsertTBReportRightAngleCourse(this.Document, title, 0, OmegaGui, feature.FeatureClass.Caption, feature.FID, RightAngleMode.Point, pointValues, distanceValues, errDistanceValues, Clockwise ? "Clockwise" : "Counter-clockwise", GuiUnit.ToString(), Precision);
      }
    }

    /// <summary>
    /// Sets up the grid: seven columns, the point-one row and a read-only separator row. Only the
    /// base point's X and Y cells are editable, and the Y cell gets a button for picking the point
    /// on the map.
    /// </summary>
    private void InitializeMatrix()
    {
      htRows.Clear();
      htColumns.Clear();
      // RowCount starts at 1, ahead of the point-one and separator rows, which is why section rows
      // start at matrix row 4.
      matrix.RowCount = 1;
      matrix.ColCount = 0;

      //Add menu items
      Menu m = matrix.ContextMenu;
      m.MenuItems.Add(menuCalculateIntersection, IM.Construct.Properties.Resources.MenuCalculate);
      m.MenuItems.Add(new MenuItem(), "-");
      m.MenuItems.Add(menuSave, IM.Construct.Properties.Resources.MenuSave);
      menuSave.Click += new MenuItemClickEventHandler(menuSave_Click);
      
      matrix.BorderStyle = BorderStyle.Fixed3D;

      //Add columns
      AddColumn(HT_KEY_NAME_OF_ROWS      , ""                                    ,  120);
      AddColumn(HT_KEY_X_COORDINATE      , IM.Construct.Properties.Resources.MatrixEasting              ,  120);
      AddColumn(HT_KEY_Y_COORDINATE      , IM.Construct.Properties.Resources.MatrixNorthing              ,  120);
      AddColumn(HT_KEY_DISTANCE          , IM.Construct.Properties.Resources.MatrixDistance            ,  120);
      AddColumn(HT_KEY_CALCULATED_DISTANCE,IM.Construct.Properties.Resources.MatrixCalculated  ,  120);
      AddColumn(HT_KEY_DELTA             ,IM.Construct.Properties.Resources.MatrixDistanceDifference  ,  120);
      AddColumn(HT_KEY_OMEGA             ,IM.Construct.Properties.Resources.MatrixAngle                  ,  120);

      //Add rows
      AddRow(HT_KEY_POINT_ONE, String.Format(IM.Construct.Properties.Resources.MatrixPoint, "1"), "", true);
      AddRow(HT_KEY_READONLY_ROW, "", "", true);

      //Change the x and y coordinates to editable
      MatrixCell c = GetCell(HT_KEY_POINT_ONE, HT_KEY_X_COORDINATE);
      c.Readonly   = false;
      c.BackColor  = BACKCOLOR_OF_EDITABLE_CELL;
      
      c = GetCell(HT_KEY_POINT_ONE, HT_KEY_Y_COORDINATE);
      c.Readonly   = false;
      c.BackColor  = BACKCOLOR_OF_EDITABLE_CELL;

      int[] htCols = new int[] {HT_KEY_NAME_OF_ROWS, HT_KEY_X_COORDINATE, HT_KEY_Y_COORDINATE,
                                HT_KEY_DISTANCE, HT_KEY_CALCULATED_DISTANCE, HT_KEY_DELTA,
                                HT_KEY_OMEGA};
      //Change the background color
      for (int i = 0; i < htCols.Length; i++)
      {
        c = GetCell(HT_KEY_READONLY_ROW, htCols[i]);
        c.BackColor  = BACKCOLOR_OF_READ_ONLY_ROW;
      }

      //Button for selecting the first point
      c = GetCell(HT_KEY_POINT_ONE, HT_KEY_Y_COORDINATE);

      c.Button      = true;
      c.ButtonClick += new EventHandler(cell_PointOneClick);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = GetGeometry;
        c.Desktop.Button.Text = string.Empty;
      }
      else
      {
        c.WebIconFilePath = WebGetGeometryImgName;
      }
    }
    /// <summary>
    /// Builds the File, View, Edit, Calculate and Help menus; the Edit items act on the section of
    /// the selected row.
    /// </summary>
    protected override void MatrixForm_InitMenu(object sender, MenuEventArgs e)
    {
      e.Menu.MenuItems.Add(menuFile, IM.Construct.Properties.Resources.MenuFile);

      menuFile.MenuItems.Add(menuFileNew, IM.Construct.Properties.Resources.MenuNew);

      menuFile.MenuItems.Add(new MenuItem(), "-");

      menuFile.MenuItems.Add(menuFileSave, IM.Construct.Properties.Resources.MenuSave);

      menuFile.MenuItems.Add(new MenuItem(), "-");

      menuFile.MenuItems.Add(menuFileClose, IM.Construct.Properties.Resources.MenuClose);
      
      e.Menu.MenuItems.Add(menuView, IM.Construct.Properties.Resources.MenuView);

      menuView.MenuItems.Add(menuViewHighlightElement, IM.Construct.Properties.Resources.MenuHighlightConstructedFeature);
      menuViewHighlightElement.Click += new MenuItemClickEventHandler(menuViewHighlightElement_Click);
        
      e.Menu.MenuItems.Add(menuRows, IM.Construct.Properties.Resources.MenuEdit);

      menuRows.MenuItems.Add(menuRowsDelete, IM.Construct.Properties.Resources.MenuDelete);

      menuRows.MenuItems.Add(menuRowsInsert, IM.Construct.Properties.Resources.MenuInsert);

      menuRows.MenuItems.Add(new MenuItem(), "-");

      menuRows.MenuItems.Add(menuRowsPoint, IM.Construct.Properties.Resources.MenuPoint);
      
      e.Menu.MenuItems.Add(menuCalculate, IM.Construct.Properties.Resources.MenuCalculate);

      menuCalculate.MenuItems.Add(menuCalculateIntersection, IM.Construct.Properties.Resources.MenuCalculate);

      e.Menu.MenuItems.Add(menuHelp, IM.Construct.Properties.Resources.MenuHelp);

      menuHelp.MenuItems.Add(menuHelpDynamical, IM.Construct.Properties.Resources.MenuDynamicalHelp);
    }

    protected override void MatrixForm_InitComplete(object sender, EventArgs e)
    {
      base.MatrixForm_InitComplete(sender, e);

      // Shortcut keys are set only on the desktop, where menu items have a ToolStripMenuItem.
      if (base.Application != null && ProductInfo.CurrentlyRunning != Product.Web)
      {
        this.menuRowsDelete.Desktop.ToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.D)));
        this.menuRowsInsert.Desktop.ToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.I)));
        this.menuRowsPoint.Desktop.ToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.P)));
      }
    }

    protected override void MatrixForm_Load(object sender, EventArgs e)
    {
      base.MatrixForm_Load(sender, e);
    }

    /// <summary>
    /// The toolbar and menu handlers below pass the real work to Application.Interaction.
    /// </summary>
    private void tbbCalculate_Click(object sender, EventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickCalculate));
    }
    private void tbbNew_Click(object sender, EventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickNew));
    }
    private void tbbSave_Click(object sender, EventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickSave));
    }
    private void tbbInfo_Click(object sender, EventArgs e)
    {
    }

    private void menuFileSaveFeatures_Click(object sender, MenuItemClickEventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickSave));
    }
    private void menuViewHighlightElement_Click(object sender, MenuItemClickEventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickHighlightElement));
    }
    private void menuRowsDelete_Click(object sender, MenuItemClickEventArgs e)
    {
      // Matrix row r belongs to section r - 4; selections in the base point or separator rows (row
      // below 4) are ignored.
      int row = matrix.SelectedCell.Row - 4;
      if (row >= 0)
      {
        int column = matrix.SelectedCell.Col;
        ((SectionBlock) _sectionBlocks[row]).Remove();
        // Remove always drops the last physical row, so when the last section was selected the
        // focus moves up one row.
        if (row >= _sectionBlocks.Count)
          row--;

        if (this.IsDesktop)
        {
          matrix.Cell(row + 4, column).Desktop.TextBox.Focus();
        }
      }
    }

    private void menuRowsInsert_Click(object sender, MenuItemClickEventArgs e)
    {
      int row = matrix.SelectedCell.Row - 4;
      if (row >= 0)
      {
        int column = matrix.SelectedCell.Col;

        // Inserts an empty section at the selected position, then recalculates only if a point
        // after it would be affected.
        AddRow(row);
        if (this.IsDesktop)
        {
          if (RecalculateWhenLeaving())
          {
            CalculateAndDraw();
            UpdateMatrixFromMembers();
          }

          matrix.Cell(row + 4, column).Desktop.TextBox.Focus();
        }
      }
    }

    private void menuRowsPoint_Click(object sender, MenuItemClickEventArgs e)
    {
      // Starts a map pick for the point of the section in the selected row.
      int row = matrix.SelectedCell.Row - 4;
      if (row >= 0)
      {
        SectionBlock block = (SectionBlock) _sectionBlocks[row];
        base.Application.Interaction(new InteractionEventHandler(block.GetPointClick));
      }
    }

    /// <summary>
    /// Calculates directly instead of through Application.Interaction; ClickCalculate does not use
    /// its event arguments.
    /// </summary>
    protected override void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
    {
      ClickCalculate(sender, null);
    }
    private void menuHelpDynamical_Click(object sender, MenuItemClickEventArgs e)
    {
    }
    private void menuCalculate_Click(object sender, MenuItemClickEventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickCalculate));
    }
    private void menuSave_Click(object sender, MenuItemClickEventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickSave));
    }

    private void cell_HighlightElementClick(object sender, EventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickHighlightElement));
    }

    private void cell_PointOneClick(object sender, EventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickPointOne));
    }

    private void buttonCalculate_Click(object sender, EventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickCalculate));
    }

    private void buttonNew_Click(object sender, EventArgs e)
    {
      base.Application.Interaction(new InteractionEventHandler(ClickNew));
    }
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      ClickAdd();
    }
    private void buttonSaveFeature_Click(object sender, EventArgs e)
    {
      base.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(ClickSave));
    }

    protected override void TextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Only Enter keys are handled here; any other key returns at once and keeps its default
      // handling.
      if (e.KeyChar != (char) Keys.Enter && e.KeyChar != '\n')
      {
        return;
      }

      e.Handled = true;

      MatrixCell cell = matrix.SelectedCell;
      int row = cell.Row;
      int col = cell.Col;
      //re-calculated when pressing the enter key.
      if (col == 4 && RecalculateWhenLeaving())
      {
        UpdateMembersFromMatrix();
        CalculateAndDraw();
        UpdateMatrixFromMembers();
      }
      if (col == 4)
      {
        if (row - HT_KEY_READONLY_ROW == _sectionBlocks.Count)
        {
          AddRow(row - HT_KEY_READONLY_ROW);
        }
        matrix.Cell(row + 1, col).Desktop.TextBox.Focus();
        return;
      }

      // For other columns the focus moves to the next editable cell, scanning right and then to
      // the start of the next row. Past the last row it stays where it is.
      do
      {
        if (++col > matrix.ColCount)
        {
          if (++row > matrix.RowCount)
          {
            return;
          }

          col = 1;
        }
        cell = matrix.Cell(row, col);
      }
      while (cell.Readonly);
      cell.Desktop.TextBox.Focus();
    }

    /// <summary>
    /// Recalculation is worth doing only when a base point exists, the selected row is a section
    /// row and that section or a later one has a measured point, because only such points anchor a
    /// run in CalculateAndDraw.
    /// </summary>
    private bool RecalculateWhenLeaving()
    {
      if (!_p1.IsDefined())
        return false;

      MatrixCell cell = matrix.SelectedCell;
      int row = cell.Row;


      if (row < 4)
        return false;

      // The last section row is checked on its own: row - 3 - 1 is that section's index.
      if (row - HT_KEY_READONLY_ROW == _sectionBlocks.Count)
      {
        return ((SectionBlock) _sectionBlocks[row - HT_KEY_READONLY_ROW - 1]).Point.IsDefined();
      }

      // The loop starts at the selected section (row - 4) and looks for any later section with a
      // measured point.
      for (int i = row - HT_KEY_READONLY_ROW - 1; i < _sectionBlocks.Count; i++)
      {
        if (((SectionBlock) _sectionBlocks[i]).Point.IsDefined())
          return true;
      }

      return false;
    }

    protected override void TextBox_KeyDown(object sender, KeyEventArgs e)
  {
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RightAngleCourseForm));
      resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
      this.ContainerName = "RightAngleCourseForm";
    }
    #endregion

    #region Nested type SectionBlock

    /// <summary>
    /// One leg of the course, bound to one matrix row through its row key and the shared column
    /// keys. It holds the measured point and entered distance from the grid, plus the fitted point
    /// and scaling error that CalculateAndDraw assigns.
    /// </summary>
    private class SectionBlock
    {
      private RightAngleCourseForm _outer;
      private int _index;
      private int _htKeyRow;
      private int[] _htKeyCols;

      private Point3D _point;
      private double _distance;
      private Point3D _calculatedPoint;
      private double _errorOverAll;

      public SectionBlock(RightAngleCourseForm outer, int htKeyRow, int[] htKeyCols, double distance)
      {
        _outer = outer;
        _htKeyRow = htKeyRow;
        _htKeyCols = htKeyCols;
        Clear();
        AddToMatrix();
		// `_index` is this block's position in the list at construction; it stays valid because
		// blocks are only appended or removed from the end.
		_index = _outer._sectionBlocks.Count;
		_outer._sectionBlocks.Add(this);
      }

      /// <summary>
      /// Gives the row its buttons: remove in the name column, map pick on the Y coordinate, and
      /// distance pick in the distance column. The calculated distance, delta and angle columns
      /// become read-only.
      /// </summary>
      private void AddToMatrix()
      {
        //Create row
        _outer.AddRow(_htKeyRow, "");
        //Set number
        MatrixCell cell = _outer.GetCell(_htKeyRow, _htKeyCols[0]);
        cell.Readonly = true;
        cell.Button = true;
        cell.ButtonClick += new EventHandler(cell_RemoveClick);
        if (ProductInfo.CurrentlyRunning != Product.Web)
        {
          cell.Desktop.Button.Image = _outer.ConstructRemove;
          cell.Desktop.Button.Text = string.Empty;
        }
        else
        {
          cell.WebIconFilePath = WebConstructRemoveImgName;
        }

        //Set point locator
        cell = _outer.GetCell(_htKeyRow, _htKeyCols[2]);
        cell.Button = true;
        cell.ButtonClick += new EventHandler(cell_GetPointClick);
        if (ProductInfo.CurrentlyRunning != Product.Web)
        {
          cell.Desktop.Button.Image = _outer.GetGeometry;
          cell.Desktop.Button.Text = string.Empty;
        }
        else
        {
          cell.WebIconFilePath = WebGetGeometryImgName;
        }

        //Set distance locator
        cell = _outer.GetCell(_htKeyRow, _htKeyCols[3]);
        cell.Button = true;
        cell.ButtonClick += new EventHandler(cell_GetDistanceClick);
        if (ProductInfo.CurrentlyRunning != Product.Web)
        {
          cell.Desktop.Button.Image = _outer.GetGeometry;
          cell.Desktop.Button.Text = string.Empty;
        }
        else
        {
          cell.WebIconFilePath = WebGetGeometryImgName;
        }

        cell = _outer.GetCell(_htKeyRow, _htKeyCols[4]);
        cell.Readonly = true;
        cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;

        cell = _outer.GetCell(_htKeyRow, _htKeyCols[5]);
        cell.Readonly = true;
        cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;

        cell = _outer.GetCell(_htKeyRow, _htKeyCols[6]);
        cell.Readonly = true;
        cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
      }

      public void UpdateMembersFromMatrix()
      {
        // A cell that cannot be parsed is expected to read back as NaN, which the calculation
        // treats as undefined.
        _point = new Point3D(_outer.GetFieldDouble(_htKeyRow, _htKeyCols[1]), _outer.GetFieldDouble(_htKeyRow, _htKeyCols[2]), 0.0);
        _distance = _outer.GetFieldDouble(_htKeyRow, _htKeyCols[3]);
      }

      public void UpdateMatrixFromMembers()
      {
        if (_point.IsDefined())
        {
          // Point labels count from 2, since the base point is 1, plus one for each earlier
          // section with a point. Example: if block 0 has a point, block 2 is labelled point 3.
          int index = 2;
          for (int i = 0; i < _index; i++)
          {
            if (((SectionBlock)_outer._sectionBlocks[i])._point.IsDefined())
              index++;
          }
          _outer.SetField(_htKeyRow, _htKeyCols[0], String.Format(IM.Construct.Properties.Resources.MatrixPoint, index));
        }
        else
        {
          _outer.SetField(_htKeyRow, _htKeyCols[0], "");
        }

        _outer.SetFieldDouble(_htKeyRow, _htKeyCols[1], _point.X);
        _outer.SetFieldDouble(_htKeyRow, _htKeyCols[2], _point.Y);
        _outer.SetFieldDouble(_htKeyRow, _htKeyCols[3], _distance);
        // Results below twice the SDO tolerance are shown as blanks, consistent with the vertex
        // filter in CalculateAndDraw.
        double bufTolerance = _outer.MapOperations.LineFeatureClass.SDOTolerance * 2;


        //Update the calculated distance
        double dist = CalculatedDistance;
        if (double.IsNaN(dist) || dist < bufTolerance)
        {
          _outer.SetFieldDouble(_htKeyRow, _htKeyCols[4], double.NaN);  
        }
        else
        {
          _outer.SetFieldDouble(_htKeyRow, _htKeyCols[4], dist);
        }

        //Update the errorOverAll
        if (double.IsNaN(_distance) || _distance == 0)
        {
          _outer.SetFieldDouble(_htKeyRow, _htKeyCols[5], double.NaN);
        }
        else
        {
          _outer.SetFieldDouble(_htKeyRow, _htKeyCols[5], this.ErrorOverAll);
        }

        //Update the angle
        Point3D previousPoint = (_index == 0) ? _outer._p1 : ((SectionBlock)_outer._sectionBlocks[_index - 1])._calculatedPoint;
        Point3D prevPreviousPoint = _outer._p1;
        for (int i = _index - 2; i >= 0; i--)
        {
          SectionBlock temp = (SectionBlock) _outer._sectionBlocks[i];
          if (temp._calculatedPoint.Distance2D(previousPoint) > bufTolerance)
          {
            prevPreviousPoint = temp._calculatedPoint;
            break;
          }
        }
        // Both legs must be longer than the tolerance, or the direction is undefined and the cell
        // is left blank.
        if (prevPreviousPoint.Distance2D(previousPoint) >= bufTolerance && previousPoint.Distance2D(_calculatedPoint) >= bufTolerance)
        {
          double a = new Vector3D(prevPreviousPoint, previousPoint).Angle(new Vector3D(previousPoint, _calculatedPoint), Calculations.UnitOfAngle.Gons, true);
          _outer.SetFieldDouble(_htKeyRow, _htKeyCols[6], a);
        }
        else
        {
          _outer.SetFieldDouble(_htKeyRow, _htKeyCols[6], double.NaN);
        }
      }

      public string Draw()
      {
        // A point is drawn only when it is measured and does not coincide with the base point,
        // which is drawn separately. The label is returned so CalculateAndDraw can track it as a
        // drawing key.
        if(_point.IsDefined() && !Calculations.Tolerance2DEquals(_point, _outer._p1))
        {
          int index = 2;
          for (int i = 0; i < _index; i++)
          {
            if (((SectionBlock)_outer._sectionBlocks[i])._point.IsDefined())
              index++;
          }
          Element element = new Element.Point(_point);
          string labelForPoint = String.Format(Construct.Properties.Resources.LabelPoint, index);
          _outer.MapOperations.DrawElementConditionally(element, labelForPoint, false, labelForPoint, labelForPoint, labelForPoint);
          return labelForPoint;
        }
        return null;
      }

      public Point3D Point
      {
        get { return _point; }
      }
      
      public double Distance
      {
        get { return _distance; }
      }

      public Point3D CalculatedPoint
      {
        get { return _calculatedPoint; }
        set { _calculatedPoint = value; }
      }

      /// <summary>
      /// The length of the leg ending at this block's fitted point, measured from the previous
      /// block's fitted point or from the base point for the first block; NaN when either point is
      /// undefined.
      /// </summary>
      public double CalculatedDistance
      {
        get    
        {
          Point3D _previousPoint = (_index == 0) ? _outer._p1 : ((SectionBlock)_outer._sectionBlocks[_index - 1])._calculatedPoint;
          return _calculatedPoint.Distance2D(_previousPoint);
        }
      }

      public double ErrorOverAll
      {
        get { return _errorOverAll; }
        set { _errorOverAll = value; }
      }

      /// <summary>
      /// Resets every value to NaN, the marker for undefined that the calculation and the display
      /// rely on.
      /// </summary>
      public void Clear()
      {
        _point = new Point3D(double.NaN, double.NaN, 0.0);
        _calculatedPoint = new Point3D(double.NaN, double.NaN, 0.0);
        _distance = double.NaN;
        _errorOverAll = double.NaN;
      }
      
      /// <summary>
      /// Copies only the values; the row key, column keys and `_index` stay with the block, so
      /// moving data between slots keeps every block tied to its own row.
      /// </summary>
      public void CopyFrom(SectionBlock block)
      {
        _point = block._point;
        _calculatedPoint = block._calculatedPoint;
        _distance = block._distance;
        _errorOverAll = block._errorOverAll;
      }

      #region Map Interaction

      private void cell_GetPointClick(object sender, EventArgs e)
      {
        ((MatrixForm)_outer).Application.Interaction(new InteractionEventHandler(GetPointClick));
      }

      public void GetPointClick(object sender, InteractionEventArgs e)
      {
        //Test for mode
        if (!_outer.MapOperations.TestForSelectOperationInteractive())
        {
          return;
        }

        // Takes in the typed values first, so the recalculation after the pick keeps them.
        _outer.UpdateMembersFromMatrix();

        bool isCancel;

        Point3D point = _outer.MapOperations.SelectPoint(Construct.Properties.Resources.SelectPoint, out isCancel).Point3D;

        if (_outer.MapOperations.IsDisposed)
        {
          return;
        }

        if (!isCancel)
        {          
          _point = point;
          // A point picked within the point class tolerance of the base point snaps to an exact
          // copy of it, closing the course.
          if (Calculations.Tolerance2DEquals(_point, _outer._p1, _outer.MapOperations.PointFeatureClass.Tolerance))
          {
            _point = new Point3D(_outer._p1);
          }
        }

        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();
        _outer.Activate();//let the form activate
      }
      #endregion
      private void cell_RemovePointClick(object sender, EventArgs e)
      {
        ((MatrixForm)_outer).Application.Interaction(new InteractionEventHandler(RemovePointClick));
      }

      /// <summary>
      /// Clears only this section's measured point and recalculates, so the section becomes an
      /// intermediate leg again.
      /// </summary>
      private void RemovePointClick(object sender, InteractionEventArgs e)
      {
        //Test for mode
        if (!_outer.MapOperations.TestForSelectOperationInteractive())
        {
          return;
        }

        _outer.UpdateMembersFromMatrix();

        _point = new Point3D(double.NaN, double.NaN, 0.0);
        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();
      }

      private void cell_RemoveClick(object sender, EventArgs e)
      {
        ((MatrixForm)_outer).Application.Interaction(new InteractionEventHandler(RemoveClick));
      }
      private void RemoveClick(object sender, InteractionEventArgs e)
      {
        // The selected cell is read before Remove, which changes the matrix.
        int row = _outer.matrix.SelectedCell.Row;
        int column = _outer.matrix.SelectedCell.Col;

        Remove();
        // When the removed row was the one selected, the focus stays on that row, or moves to the
        // new last row if the matrix got shorter.
        if (row == _index + 4 && ProductInfo.CurrentlyRunning != Product.Web)
        {
          if (row > _outer.matrix.RowCount)
            row--;

          _outer.matrix.Cell(row, column).Desktop.TextBox.Focus();
        }
      }

      /// <summary>
      /// Syncs the members first, so the shift in InternalRemove moves current values. After the
      /// recalculation one empty section is added back if none remain, so the grid always has at
      /// least one section row.
      /// </summary>
      public void Remove()
      {
        _outer.UpdateMembersFromMatrix();
        InternalRemove();
        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();

        if (_outer._sectionBlocks.Count == 0)
        {
          _outer.AddRow(0);
        }

        _outer.matrix_Resize(null, null);
      }

      /// <summary>
      /// Removes this block's data by shifting every later block up one slot, then detaches the
      /// physical last row: its buttons and key handlers are removed, and it is dropped from the
      /// list, htRows and the row count.
      /// </summary>
      private void InternalRemove()
      {
        for (int i = _index; i < _outer._sectionBlocks.Count - 1; i++)
        {
          SectionBlock sb = (SectionBlock) _outer._sectionBlocks[i];
          sb.CopyFrom((SectionBlock)_outer._sectionBlocks[i + 1]);
        }

        SectionBlock sb2 = (SectionBlock) _outer._sectionBlocks[_outer._sectionBlocks.Count - 1];

        for (int i = 0; i < sb2._htKeyCols.Length; i++)
        {
          MatrixCell cell = _outer.GetCell(sb2._htKeyRow, sb2._htKeyCols[i]);
          cell.Readonly = false;
          cell.Button = false;
          switch (i)
          {
            case 0: 
              cell.ButtonClick -= new EventHandler(sb2.cell_RemoveClick);
              break;

            case 2:
              cell.ButtonClick -= new EventHandler(sb2.cell_GetPointClick);
              break;

            case 3:
              cell.ButtonClick -= new EventHandler(sb2.cell_GetDistanceClick);
              break;
          }
          
          if (ProductInfo.CurrentlyRunning != Product.Web)
          {
            cell.Desktop.TextBox.KeyDown -= new KeyEventHandler(_outer.TextBox_KeyDown);
            cell.Desktop.TextBox.KeyPress -= new KeyPressEventHandler(_outer.TextBox_KeyPress);
          }
        }
        _outer._sectionBlocks.RemoveAt(_outer._sectionBlocks.Count - 1);
        _outer.htRows.Remove(sb2._htKeyRow);
        _outer.matrix.RowCount--;
      }

      private void cell_GetDistanceClick(object sender, EventArgs e)
      {
        ((MatrixForm)_outer).Application.Interaction(new InteractionEventHandler(DistanceClick));
      }
      private void DistanceClick(object sender, InteractionEventArgs e)
      {
        //Test for mode
        if (!_outer.MapOperations.TestForSelectOperationInteractive())
        {
          return;
        }

        _outer.UpdateMembersFromMatrix();

        Point3D  previousPoint = _outer._p1;

        // Finds the nearest earlier section with a calculated point, to use as the base for
        // measuring the distance on the map; the base point is used when there is none.
        for (int i = 0; i < _outer._sectionBlocks.Count; i++)
        {
          if (this == _outer._sectionBlocks[i])
          {
            while (--i >= 0)
            {
              Point3D candidate = ((SectionBlock) _outer._sectionBlocks[i]).CalculatedPoint;
              if (candidate != null && candidate.IsDefined())
              {
                previousPoint = candidate;
                break;
              }
            }
            break;
          }
        }

        // The picked distance overwrites this section's distance member directly, and the
        // recalculation after it writes the value into the grid.
        _distance = _outer.MapOperations.SelectDistance(Construct.Properties.Resources.SelectDistance, previousPoint);

        if (_outer.MapOperations.IsDisposed)
        {
          return;
        }

        _outer.CalculateAndDraw();
        _outer.UpdateMatrixFromMembers();
      }
    }

    #endregion
  }

}
