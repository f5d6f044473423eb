/*
 * Runs an interactive dialog that computes where two circular arcs, each given by a center and a
 * radius, intersect, or which tangential arcs of a given radius join them, and draws the results
 * on the map. Inputs and results sit in a grid (the matrix) whose cells are addressed by a row key
 * and a column key. User actions reach the Click methods through Application.Interaction, and most
 * of those methods run the same cycle: UpdateMembersFromMatrix reads the grid into fields,
 * CalculateAndDraw computes and draws, and UpdateMatrixFromMembers writes the fields back. All
 * results are kept in one array, and at most two of them are shown at a time, starting at an
 * offset that the paging cell advances. The save actions insert the drawn result features through
 * the insert function chosen in the dialog, add a report entry per feature and can add dimension
 * features for one intersection.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Config;
using Image = System.Drawing.Image;


namespace Autodesk.Map.IM.Construct
{
	/// <summary>
	/// Dialog for COGO programm ARC Intersection Tool (matrix-version)
	/// </summary>
  public class ArcIntersectionFormWithMatrix : MatrixForm
	{

		#region MatrixForm members / variables

    /// <summary>
    /// Row keys of the matrix. The same numbers also key the groups of drawn map features in
    /// MapOperations, so a row's highlight button zooms to the features drawn under that key.
    /// </summary>
    const int HT_KEY_POINT_1 = 1;
    const int HT_KEY_POINT_2 = 2;
    const int HT_KEY_TANGENT = 3;
    const int HT_KEY_INTERSECTION_1 = 4;
    const int HT_KEY_INTERSECTION_2 = 5;


    /// <summary>
    /// Column keys of the matrix, used together with a row key to address one cell through
    /// GetFieldDouble, SetFieldDouble, SetField and GetCell.
    /// </summary>
    const int HT_KEY_NAME_OF_ROWS = 100;
    const int HT_KEY_X_COORDINATE = 101;
    const int HT_KEY_Y_COORDINATE = 102;
    const int HT_KEY_RADIUS = 103;

    /// <summary>
    /// The two input elements, built by Element.CreateElement from a center and a radius; ClickNew
    /// sets both to Element.Undefined before picking starts.
    /// </summary>
    Element _element1;
    Element _element2;
    /// <summary>
    /// Results of the last calculation. In point mode these come from GetIntersectionPoints; in
    /// tangential mode they come from GetIntersectionTangentials, and DrawIntersections accepts
    /// Point3D, LineString or null entries.
    /// </summary>
    Object[] _intersections;
    /// <summary>
    /// Index into _intersections of the first result shown in the result rows; ClickSwitch advances
    /// it, and CalculateAndDraw resets it to 0 when it runs past the end.
    /// </summary>
    int _currentIntersection;
    /// <summary>
    /// How many result rows are filled from _intersections, starting at _currentIntersection; it is
    /// set only by CalculateAndDraw and ClickNew.
    /// </summary>
    int _shownIntersections; // 0, 1, 2
    /// <summary>
    /// True for intersection-point mode and false for tangential mode; ClickPointTangentSwitch
    /// toggles it and ClickNew sets it to true.
    /// </summary>
    bool _calculatePoints;
    /// <summary>
    /// Radius of the tangential arcs. NaN means unset, and a 0 typed into the grid is turned into
    /// NaN when the grid is read.
    /// </summary>
    double _intersectionRadius;
	  /// <summary>
	  /// Name of the feature class that receives dimension features, read from the database
	  /// settings; when it is null or empty the save-dimension check box is disabled.
	  /// </summary>
	  private string _DimensionFeatureClassName;

    /// <summary>
    /// Menu items and toolbar buttons owned by this form; the constructor creates them and wires
    /// their Click events.
    /// </summary>
    private MenuItem menuFileSaveIntersection1;
    private MenuItem menuFileSaveIntersection2;
    private MenuItem menuViewHighlightElement1;
    private MenuItem menuViewHighlightElement2;
    private MenuItem menuViewHighlightIntersection1;
    private MenuItem menuViewHighlightIntersection2;
    private MenuItem menuElements;
    private MenuItem menuElementsPoint1;
    private MenuItem menuElementsPoint2;
    private MenuItem menuElementsRadius1;
    private MenuItem menuElementsRadius2;
    private MenuItem menuCalculateSwitch;
    protected ToolBarButton tbbCalculate;
    protected ToolBarButton tbbNew;
    protected ToolBarButton tbbPoint1;
    protected ToolBarButton tbbPoint2;
    protected ToolBarButton tbbSave;
    protected ToolBarButton tbbSwitch;

    /// <summary>
    /// The constructor
    /// </summary>
    /// <param name="doc"></param>
	  public ArcIntersectionFormWithMatrix(Document doc)
      : base(doc)
    {
      // Starts with an empty result array, so any code that reads _intersections.Length before the
      // first calculation sees zero results.
      _intersections = new Point3D[0];

      // The items must exist before InitializeMatrix adds some of them to the grid's context menu
      // and before the events are hooked below.
      menuFileSaveIntersection1 = new MenuItem();
      menuFileSaveIntersection2 = new MenuItem();
      menuViewHighlightElement1 = new MenuItem();
      menuViewHighlightElement2 = new MenuItem();
      menuViewHighlightIntersection1 = new MenuItem();
      menuViewHighlightIntersection2 = new MenuItem();
      menuElements = new MenuItem();
      menuElementsPoint1 = new MenuItem();
      menuElementsPoint2 = new MenuItem();
      menuElementsRadius1 = new MenuItem();
      menuElementsRadius2 = new MenuItem();
      menuCalculateSwitch = new MenuItem();
      tbbCalculate = new ToolBarButton();
      tbbNew = new ToolBarButton();
      tbbPoint1 = new ToolBarButton();
      tbbPoint2 = new ToolBarButton();
      tbbSave = new ToolBarButton();
      tbbSwitch = new ToolBarButton();
      
      InitializeComponent();

      // Desktop
      this.checkBoxSaveDimension.Visible = true;

      // Builds the rows, columns, read-only cells and cell buttons; this happens before the form
      // is sized for the matrix and before InitializeForm runs.
      InitializeMatrix();
      SetSizeForMatrix();

      // init the dialog
      InitializeForm();

			HelpUrl = Resources.help_ArcIntersectionFormWithMatrix;

      #region Hook Events

			// toolbar click events
			this.tbbCalculate.Click += new System.EventHandler(this.tbbCalculate_Click);
			// Each handler hooked in this region only passes a Click method to
			// Application.Interaction; the real work is done in those Click methods.
			this.tbbNew.Click += new System.EventHandler(this.tbbNew_Click);
			this.tbbPoint1.Click += new System.EventHandler(this.tbbPoint1_Click);
			this.tbbPoint2.Click += new System.EventHandler(this.tbbPoint2_Click);
			this.tbbSave.Click += new System.EventHandler(this.tbbSave_Click);
			this.tbbSwitch.Click += new System.EventHandler(this.tbbSwitch_Click);
			this.tbbInfo.Click += new System.EventHandler(this.tbbInfo_Click);

			// menu entries
			this.menuFileSaveIntersection1.Click += new MenuItemClickEventHandler(menuFileSaveInetrsection1_Click);
			this.menuFileSaveIntersection2.Click += new MenuItemClickEventHandler(menuFileSaveIntersection2_Click);
			this.menuFileImport.Click += new MenuItemClickEventHandler(menuFileImport_Click);
			this.menuFileExport.Click += new MenuItemClickEventHandler(menuFileExport_Click);
			this.menuViewHighlightElement1.Click += new MenuItemClickEventHandler(menuViewHighlightElement1_Click);
			this.menuViewHighlightElement2.Click += new MenuItemClickEventHandler(menuViewHighlightElement2_Click);
			this.menuViewHighlightIntersection1.Click += new MenuItemClickEventHandler(menuViewHighlightIntersection1_Click);
			this.menuViewHighlightIntersection2.Click += new MenuItemClickEventHandler(menuViewHighlightIntersection2_Click);
			this.menuElementsPoint1.Click += new MenuItemClickEventHandler(menuElementsPoint1_Click);
			this.menuElementsRadius1.Click += new MenuItemClickEventHandler(menuElementsRadius1_Click);
			this.menuElementsPoint2.Click += new MenuItemClickEventHandler(menuElementsPoint2_Click);
			this.menuElementsRadius2.Click += new MenuItemClickEventHandler(menuElementsRadius2_Click);
			this.menuCalculateIntersection.Click += new MenuItemClickEventHandler(menuCalculateIntersection_Click);
			this.menuCalculateSwitch.Click += new MenuItemClickEventHandler(menuCalculateSwitch_Click);
			this.menuHelpDynamical.Click += new MenuItemClickEventHandler(menuHelpDynamical_Click);

			// button events
			this.buttonCalculate.Click += new System.EventHandler(this.buttonCalculate_Click);
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// The save buttons are crossed over. buttonSaveFeatureBis, labelled below for
			// intersection one, runs ClickSaveIntersection1, and buttonSaveFeature, labelled for
			// intersection two, runs ClickSaveIntersection2.
			this.buttonSaveFeatureBis.Click += new System.EventHandler(this.buttonSaveFeature_Click);
			this.buttonSaveFeature.Click += new System.EventHandler(this.buttonSaveFeature2_Click);

			#endregion

      #region varios 

			this.Text = Resources.TitleArcIntersection;
			this.buttonNew.Text = Resources.ButtonNew;
			this.buttonCalculate.Text = Resources.ButtonCalculate;
      // The widths before resizing are kept so that each button can afterwards be moved left by
      // however much it grew.
      int widthButtonSaveFeature1 = buttonSaveFeature.Width;
      int widthButtonSaveFeature2 = buttonSaveFeatureBis.Width;

      // overrite the GUI width restrictions
      // on the Desktop some texts in the GUI are widther and cutted off
      if (IsDesktop)
      {
        // On the desktop the buttons size themselves to fit their text.
        buttonSaveFeature.Desktop.AutoSize = true;
        buttonSaveFeatureBis.Desktop.AutoSize = true;
      } else
      {
        // Elsewhere the width is scaled by a fixed factor; for example, a 100-pixel button becomes
        // (int)(2.1 * 100) = 210 pixels wide.
        buttonSaveFeature.Width = (int)(2.1 * buttonSaveFeature.Width);
        buttonSaveFeatureBis.Width = (int)(2.1 * buttonSaveFeatureBis.Width);
      }


			this.buttonSaveFeatureBis.Text = Resources.ButtonSaveIntersectionOne;
			this.buttonSaveFeature.Visible = true;
			this.buttonSaveFeature.Text = Resources.ButtonSaveIntersectionTwo;

			// Shifts each button left by its growth so that its right edge stays in place; in the
			// 100-to-210 example the X position drops by 110.
			buttonSaveFeature.Position = new System.Drawing.Point(buttonSaveFeature.Position.X - (buttonSaveFeature.Width - widthButtonSaveFeature1), buttonSaveFeature.Position.Y);
			buttonSaveFeatureBis.Position = new System.Drawing.Point(buttonSaveFeatureBis.Position.X - (buttonSaveFeatureBis.Width - widthButtonSaveFeature2), buttonSaveFeatureBis.Position.Y);

			// Dimension settings are read for all users: the target dimension class name, and the
			// last state of the check box, which defaults to unchecked.
			Settings.Database setting = new Autodesk.Map.IM.Settings.Database(Application.Documents.Active.Connection, Application.UserId);
			this._DimensionFeatureClassName = setting.ReadString(MatrixForm.THEMA_COGO_DIMENSION_SETTING, MatrixForm.KEY_ARC_INTERSECTION, Autodesk.Map.IM.Settings.Dependency.AllUsers);
			this.checkBoxSaveDimension.Checked = setting.ReadBoolean(MatrixForm.THEMA_COGO_DIMENSION_SETTING, MatrixForm.KEY_ARC_INTERSECTION_CHECK, Autodesk.Map.IM.Settings.Dependency.AllUsers, false);

			// Without a configured dimension class the check box is forced off and disabled,
			// whatever state was stored.
			if (string.IsNullOrEmpty(this._DimensionFeatureClassName))
			{
				this.checkBoxSaveDimension.Checked = false;
				this.checkBoxSaveDimension.Enabled = false;
			}

			#endregion

		}


    /// <summary>
    /// Show the Form for user input.
    /// </summary>
    public new void Show()
    {
      // Test if datamodel is COGO or normal model.
      if (!MapOperations.EnsureCoGoDataModel(true)) return;
      
      // "2. Die Eingabe startet mit der Anzeige des Dialoges und dem Aufruf des Tools "Auswahl" (nur ein Feature koennte ausgewaehlt werden)"
      if (ClickNew())
      {
        // Tool "selection" is running and at least point selected
        base.Show(); // Show dialog and return

        // Returning here skips the MapOperations.Dispose below. That call is reached only when
        // ClickNew returned false, because the select test failed, a pick was interrupted or
        // MapOperations was disposed during picking; in those cases the form is never shown.
        return; // return to main programm
      }

      // selection is not complete, so the dialog will not be showed and the events need to be removed
      MapOperations.Dispose();
    }


    /// <summary>
    /// Calculate and draw intersections of the arcs and the relevant points
    /// </summary>
    public override void CalculateAndDraw()
    {
      // Three pieces of shared state are changed for the duration of the calculation: map
      // auto-regeneration, and the Calculations tolerance and safe mode. The finally block puts
      // all three back, even when the calculation throws.
      bool wasOn = false;
      double savedTolerance = Calculations.Tolerance;
      bool savedBuggyModus = Calculations.SafeModus;

      try
      {
        wasOn = MapOperations.MapLogic.AutoRegenerate;
        MapOperations.MapLogic.AutoRegenerate = false;

        // The calculation runs with a fixed tolerance and with safe mode off. Both are global
        // settings, and both are restored in the finally block so that other code keeps its own
        // values.
        Calculations.Tolerance = 10e-11;
        Calculations.SafeModus = false;

        // Element 1 is checked before element 2, and a message set here replaces the count message
        // that the switch below would choose.
        string informationText = null;      
        if (_element1 is Element.Undefined)
          informationText = string.Format(Resources.ElementNumNotDefined, "1");
        if (null == informationText  && _element2 is Element.Undefined)
          informationText = string.Format(Resources.ElementNumNotDefined, "2");

        // The calculation and the redraw still run when an element is undefined; only the message
        // differs.
        if (this._calculatePoints)
        {
          _intersections = _element1.GetIntersectionPoints(_element2);
          // The list of insert targets follows the mode: point classes for intersection points,
          // and line classes for tangentials, matching the class filter in the save methods.
          PopulateComboBox(FeatureClassType.Point);
        } else
        {
          // An unset tangential radius (NaN) is passed to the calculation as 0.
          double mr = this._intersectionRadius;
          if (double.IsNaN(mr)) mr = 0.0;

					object[] ts = _element1.GetIntersectionTangentials(_element2, mr);
					_intersections = ts;
          PopulateComboBox(FeatureClassType.LineString);
        }

        if (0 == _intersections.Length)
        {
          _shownIntersections = 0;
        } else
        {
          // Two result rows are filled only when both elements have both defining points and at
          // least one element has a non-zero radius; otherwise results are shown one at a time.
          if (_element1.P1.IsDefined() && _element1.P2.IsDefined() && _element2.P1.IsDefined() && _element2.P2.IsDefined()
            && (0.0 < System.Math.Abs(_element1.Radius) || 0.0 < System.Math.Abs(_element2.Radius)))
          {
            _shownIntersections = 2;
            // In two-row mode the offset is rounded down to an even index so that results stay in
            // pairs; for example, 3 becomes (3 >> 1) << 1 = 2.
            _currentIntersection = (_currentIntersection >> 1) << 1;
          } else
          {
            _shownIntersections = 1;
          }

          // Wraps back to the first result when the shown window would end past the array. With 4
          // results, 2 shown and offset 4, the test is 4 + 2 - 1 = 5 >= 4, so the offset returns
          // to 0. With 3 results and offset 2 the test is 3 >= 3, which also returns it to 0.
          if (_currentIntersection + _shownIntersections - 1 >= _intersections.Length)
          {
            _currentIntersection = 0;
          }
        }

        if (null == informationText)
        {
          // The case key packs the row count and the mode into one value: shown rows times 2, plus
          // 1 in tangential mode. For example, 2 shown tangentials give (2 << 1) | 1 = 5, which
          // reports pairs. (Length + 1) >> 1 rounds an odd count up, so 3 results make 2 pairs.
          switch ((_shownIntersections << 1) | ((_calculatePoints) ? (0) : (1)))
          {
            case 0: informationText = Resources.NoIntersections; break;
            case 1: informationText = Resources.NoTangentials; break;
            case 2: informationText = string.Format(Resources.NumIntersections, _intersections.Length); break;
            case 3: informationText = string.Format(Resources.NumTangentials, _intersections.Length); break;
            case 4: informationText = string.Format(Resources.NumIntersectionPairs, (_intersections.Length + 1) >> 1); break;
            case 5: informationText = string.Format(Resources.NumTangentialPairs, (_intersections.Length + 1) >> 1); break;
          }
        }

        // The input elements are drawn under the keys of their grid rows, which are the groups the
        // highlight buttons zoom to.
        MapOperations.DrawElementConditionally(_element1, string.Format(Resources.LabelPoint, "1"), false, HT_KEY_POINT_1);
        MapOperations.DrawElementConditionally(_element2, string.Format(Resources.LabelPoint, "2"), false, HT_KEY_POINT_2);
        DrawIntersections();

        SetInformationText((null != informationText) ? (informationText) : (""));
      }
      finally
      {
        Calculations.SafeModus = savedBuggyModus;
        Calculations.Tolerance = savedTolerance;

        // Regeneration is switched back on and caught up from the modification log only if it was
        // on before; if it was already off, it stays off.
        if (wasOn)
        {
          MapOperations.MapLogic.AutoRegenerate = true;
          MapOperations.MapLogic.RegenenerateFromModificationLog();
        }
      }

      // Desktop
      if (ProductInfo.CurrentlyRunning != Product.Web)
				{
        // Outside the web product, the map gets focus when the map interface supports it, and the
        // form is then brought in front of it.
        if (true == Application.MapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus))
				{
            Application.MapInterface.SetFocus();
            this.BringToFront();
          }
				}
			}


    /// <summary>
    /// Draws the (two) intersections of the arcs, establishes the popup and redraws, if available.
    /// </summary>
    protected void DrawIntersections()
    {
      bool wasOn = false;

      try
      {
        // When DrawIntersections is called from CalculateAndDraw, regeneration is already off, so
        // wasOn is false here and only the outer method regenerates the map, once, at the end.
        wasOn = MapOperations.MapLogic.AutoRegenerate;
        if (wasOn)
          MapOperations.MapLogic.AutoRegenerate = false;

        // Shown row i displays result _currentIntersection + i and uses the map feature group
        // keyed by that row.
        for (int i = 0; i < _shownIntersections; i++)
        {
          string label = null;
          int innerRefreshIndex = 0;
          
          if (i == 0)
          {
            label = string.Format(Resources.LabelIntersection, "1");
            innerRefreshIndex = HT_KEY_INTERSECTION_1;
          } else if (i == 1)
          {
            label = string.Format(Resources.LabelIntersection, "2");
            innerRefreshIndex = HT_KEY_INTERSECTION_2;
          } else
          {
            // Cannot be reached while _shownIntersections stays at 2 or less.
            Assure.Fail();
          }

          // The row's existing features are collected before drawing, passed to the draw calls and
          // finally given to RemoveFeaturesList for this key.
          ArrayList previousFeatures = new ArrayList();
          previousFeatures.AddRange(MapOperations.GetFeatures(innerRefreshIndex));

          if (_currentIntersection + i < _intersections.Length)
          {
            Point3D point = _intersections[_currentIntersection + i] as Point3D;
            LineString line = _intersections[_currentIntersection + i] as LineString;

						if (point != null)
            {
              MapOperations.DrawPoint(point, label, innerRefreshIndex, previousFeatures);
            }
            else if (line != null)
            {
              MapOperations.DrawLineString(line, label, false, innerRefreshIndex, previousFeatures);

              // A tangential line with 3 or 5 vertices is treated as an arc through its first
              // three vertices, and that arc's center is drawn as an extra point under the same
              // row key.
              if (line.Count == 3 || line.Count == 5)
              {
                Arc arc = new Arc(new Point3D(line[0].X, line[0].Y, 0.0), new Point3D(line[1].X, line[1].Y, 0.0), new Point3D(line[2].X, line[2].Y, 0.0));
                MapOperations.DrawPoint(arc.Center, label, innerRefreshIndex, previousFeatures);
              }
            } else
            {
              // A null result clears the row; any type other than Point3D or LineString is not
              // handled and throws.
              MapOperations.RemoveFeatures(innerRefreshIndex);
              if (_intersections[_currentIntersection + i] != null)
              {
                throw new NotImplementedException();
              }
            }
          }

          MapOperations.RemoveFeaturesList(innerRefreshIndex, previousFeatures);
        }
        // Rows beyond the shown count lose their drawn features; for example, with one shown row
        // only the second row's group is removed.
        for (int i = _shownIntersections; i < 2; i++)
        {
          int innerRefreshIndex = 0;

          if (i == 0)
          {
            innerRefreshIndex = HT_KEY_INTERSECTION_1;
          } else if (i == 1)
          {
            innerRefreshIndex = HT_KEY_INTERSECTION_2;
          }

          MapOperations.RemoveFeatures(innerRefreshIndex);
        }
      }
      finally
      {
        if (wasOn)
        {
          MapOperations.MapLogic.AutoRegenerate = true;
          MapOperations.MapLogic.RegenenerateFromModificationLog();
        }
      }
    }


    /// <summary>
    /// Read the Data from the matrix and updates the relevant variables.
    /// </summary>
    public override void UpdateMembersFromMatrix()
		{
			// Both elements are rebuilt from the typed coordinates and radii, so any edit in the
			// grid replaces them; CreateElement receives the line feature class tolerance.
			Point3D p1 = new Point3D(GetFieldDouble(HT_KEY_POINT_1, HT_KEY_X_COORDINATE), GetFieldDouble(HT_KEY_POINT_1, HT_KEY_Y_COORDINATE), 0.0);
      double r1 = GetFieldDouble(HT_KEY_POINT_1, HT_KEY_RADIUS);
      this._element1 = Element.CreateElement(p1, r1, MapOperations.LineFeatureClass.Tolerance);

			Point3D p2 = new Point3D(GetFieldDouble(HT_KEY_POINT_2, HT_KEY_X_COORDINATE), GetFieldDouble(HT_KEY_POINT_2, HT_KEY_Y_COORDINATE), 0.0);
      double r2 = GetFieldDouble(HT_KEY_POINT_2, HT_KEY_RADIUS);
      this._element2 = Element.CreateElement(p2, r2, MapOperations.LineFeatureClass.Tolerance);

      // A tangential radius of exactly 0 is stored as NaN, the same as unset; CalculateAndDraw
      // turns NaN back into 0 before calculating.
      this._intersectionRadius = GetFieldDouble(HT_KEY_TANGENT, HT_KEY_RADIUS);
      if (0.0 == this._intersectionRadius)
      {
        this._intersectionRadius = double.NaN;
      }
    }


    /// <summary>
    /// Read the relevant variables and update the Matrix.
    /// </summary>
    public override void UpdateMatrixFromMembers()
		{
			// For a circle element the arc center is shown instead of P1, so the coordinate cells
			// hold the center that the element was built around.
			Point3D p1a = this._element1.P1;
			Element.Circle ec1 = this._element1 as Element.Circle;
			if (null != ec1) p1a = ec1.Arc.Center;
			SetFieldDouble(HT_KEY_POINT_1, HT_KEY_X_COORDINATE, p1a.X);
			SetFieldDouble(HT_KEY_POINT_1, HT_KEY_Y_COORDINATE, p1a.Y);
			SetFieldDouble(HT_KEY_POINT_1, HT_KEY_RADIUS, this._element1.Radius);

      Point3D p2a = this._element2.P1;
      Element.Circle ec2 = this._element2 as Element.Circle;
      if (null != ec2) p2a = ec2.Arc.Center;
      SetFieldDouble(HT_KEY_POINT_2, HT_KEY_X_COORDINATE, p2a.X);
      SetFieldDouble(HT_KEY_POINT_2, HT_KEY_Y_COORDINATE, p2a.Y);
      SetFieldDouble(HT_KEY_POINT_2, HT_KEY_RADIUS, this._element2.Radius);

      // Point results fill the X and Y cells. Tangential (LineString) results, null results and
      // rows past the end of the array get NaN.
      for (int i = 0; i < this._shownIntersections; i++)
      {
        int innerRefreshIndex = 0;

        if (i == 0)
        {
          innerRefreshIndex = HT_KEY_INTERSECTION_1;
        } else if (i == 1)
        {
          innerRefreshIndex = HT_KEY_INTERSECTION_2;
        } else
        {
          Assure.Fail();
        }

        if (this._currentIntersection + i < this._intersections.Length)
        {
          object intersection = this._intersections[i + this._currentIntersection];
          if (intersection is Point3D)
          {
            Point3D point = (Point3D)intersection;
            SetFieldDouble(innerRefreshIndex, HT_KEY_X_COORDINATE, point.X);
            SetFieldDouble(innerRefreshIndex, HT_KEY_Y_COORDINATE, point.Y);
          }
          else if (intersection is LineString || null == intersection)
          {
            SetFieldDouble(innerRefreshIndex, HT_KEY_X_COORDINATE, Double.NaN);
            SetFieldDouble(innerRefreshIndex, HT_KEY_Y_COORDINATE, Double.NaN);
          }
          else
          {
            throw new NotImplementedException();
          }
        }
        else
        {
          SetFieldDouble(innerRefreshIndex, HT_KEY_X_COORDINATE, Double.NaN);
          SetFieldDouble(innerRefreshIndex, HT_KEY_Y_COORDINATE, Double.NaN);
        }
      }
      // Rows beyond the shown count are blanked with NaN.
      for (int i = this._shownIntersections; i < 2; i++)
      {
        int innerRefreshIndex = 0;

        if (i == 0)
        {
          innerRefreshIndex = HT_KEY_INTERSECTION_1;
        } else if (i == 1)
        {
          innerRefreshIndex = HT_KEY_INTERSECTION_2;
        } else
        {
          Assure.Fail();
        }

        SetFieldDouble(innerRefreshIndex, HT_KEY_X_COORDINATE, Double.NaN);
        SetFieldDouble(innerRefreshIndex, HT_KEY_Y_COORDINATE, Double.NaN);
      }

      // The tangential radius is written back as it is, NaN included when it is unset.
      SetFieldDouble(HT_KEY_TANGENT, HT_KEY_RADIUS, this._intersectionRadius);

      // This cell holds the mode label, and its button toggles the mode.
      SetField(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS, (this._calculatePoints) ? (Resources.MatrixPoints) : (Resources.MatrixTangentials));
      // The paging cell is dimmed unless there are more results than shown rows, which is the same
      // condition under which ClickSwitch does anything.
      MatrixCell c = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_RADIUS);
      if (this._intersections.Length > this._shownIntersections)
      {
        c.ForeColor = FORECOLOR_OF_TEXT;
      } else
      {
        c.ForeColor = FORECOLOR_OF_DIMMED_TEXT;
      }

      // The tangential radius cell is editable only in tangential mode.
      c = GetCell(HT_KEY_TANGENT, HT_KEY_RADIUS);
      if (this._calculatePoints)
      {
        c.ForeColor = FORECOLOR_OF_DIMMED_TEXT;
        c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
        c.Readonly = true;
      }
      else
      {
        c.ForeColor = FORECOLOR_OF_TEXT;
        c.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
        c.Readonly = false;
      }

      Refresh();
    }


    #endregion


    #region MatrixForm's Click functions


    /// <summary>
    /// Runs the read, calculate and write cycle without the select-operation check that
    /// ClickCalculate makes. The order matters: CalculateAndDraw works on the fields, and the last
    /// step copies its results back into the grid.
    /// </summary>
    protected override void ClickUpdateGraphic()
		{
			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}

    
    /// <summary>
    /// User clicked the calculate button. Try to calculate and draw the result.
    /// </summary>
    private void ClickCalculate (Object sender, InteractionEventArgs e)
		{
			// Does nothing when TestForSelectOperationInteractive returns false; the picking and
			// calculating handlers make the same check first.
			if (false == MapOperations.TestForSelectOperationInteractive())
			{
				return;
			}
			UpdateMembersFromMatrix();
			CalculateAndDraw();
			UpdateMatrixFromMembers();
		}


    /// <summary>
    /// Zoom to the first element
    /// </summary>
    private void ClickHighlightElement1(Object sender, InteractionEventArgs e)
    {
      // Clears any earlier highlight, then highlights and zooms to the features drawn under the
      // first element's row key, and brings the form back to the front.
      MapOperations.UnHighlightFeatures();
      MapOperations.HighlightFeaturesAndZoom(HT_KEY_POINT_1);
      this.BringToFront();
    }


    /// <summary>
    /// Zoom to the second element
    /// </summary>
    private void ClickHighlightElement2(Object sender, InteractionEventArgs e)
    {
      // Same as above, for the features under the second element's row key.
      MapOperations.UnHighlightFeatures();
      MapOperations.HighlightFeaturesAndZoom(HT_KEY_POINT_2);
      this.BringToFront();
    }


    /// <summary>
    /// Zoom to the first intersection
    /// </summary>
    private void ClickHighlightIntersection1(Object sender, InteractionEventArgs e)
    {
      // Same pattern, for the features drawn in the first result row.
      MapOperations.UnHighlightFeatures();
      MapOperations.HighlightFeaturesAndZoom(HT_KEY_INTERSECTION_1);
      this.BringToFront();
    }


    /// <summary>
    /// Zoom to the second intersection
    /// </summary>
    private void ClickHighlightIntersection2(Object sender, InteractionEventArgs e)
    {
      // Same pattern, for the features drawn in the second result row.
      MapOperations.UnHighlightFeatures();
      MapOperations.HighlightFeaturesAndZoom(HT_KEY_INTERSECTION_2);
      this.BringToFront();
    }


    /// <summary>
    /// The user clicked the new button. Clear all and start a new calculation
    /// </summary>
    /// <returns>false if GUI was closed before operation was successful</returns>
    protected override bool ClickNew()
    {
      // A false return stops Show from displaying the form.
      if (false == MapOperations.TestForSelectOperationInteractive())
      {
        return false;
      }

      // All state is reset and written to the grid before picking starts, so an interrupted pick
      // leaves an empty dialog rather than old results.
      this._element1 = new Element.Undefined();
      this._element2 = new Element.Undefined();
      this._calculatePoints = true;
      this._intersectionRadius = Double.NaN;
      this._intersections = new object[0];
      this._shownIntersections = 0;
      this._currentIntersection = 0;

      UpdateMatrixFromMembers();

      SetInformationText(null);

      MapOperations.RemoveAllFeatures();

      bool isSelectionInterrupted;
      // If the first pick is interrupted, or the operations were disposed while it ran, the method
      // returns false at once.
      this._element1 = MapOperations.SelectPoint(Resources.SelectCenterOfFirstArc, out isSelectionInterrupted);
      if (isSelectionInterrupted || MapOperations.IsDisposed) return false;

      double radius = double.NaN;
      // A radius is asked for only when a center was picked; otherwise NaN goes into
      // CreateElement.
      if (this._element1.P1.IsDefined())
      {
        radius = MapOperations.SelectDistance(Resources.SelectRadius, this._element1.P1);
        if (MapOperations.IsDisposed) return false;
      }
      this._element1 = Element.CreateElement(this._element1.P1, radius, MapOperations.LineFeatureClass.Tolerance);
      MapOperations.DrawElementConditionally(this._element1, string.Format(Resources.LabelPoint, "1"), false, HT_KEY_POINT_1);

      // The second center is asked for only when the first one is defined; otherwise element 2
      // stays undefined and isSelectionInterrupted keeps its value from the first pick.
      this._element2 = (this._element1.P1.IsDefined()) ? (MapOperations.SelectPoint(Resources.SelectCenterOfSecondArc, out isSelectionInterrupted)) : (new Element.Undefined());
      if (isSelectionInterrupted || MapOperations.IsDisposed) return false;

      radius = double.NaN;
      if (this._element2.P1.IsDefined())
      {
        radius = MapOperations.SelectDistance(Resources.SelectRadius, this._element2.P1);
        if (MapOperations.IsDisposed) return false;
      }
      this._element2 = Element.CreateElement(this._element2.P1, radius, MapOperations.LineFeatureClass.Tolerance);

      // No UpdateMembersFromMatrix runs here, because the fields were just set by the picks and
      // the grid still holds the reset values.
      CalculateAndDraw();
      UpdateMatrixFromMembers();
      this.BringToFront();
      return true;
    }


    /// <summary>
    /// Let the user select a point in the map for point 1
    /// </summary>
    private void ClickPoint1(Object sender, InteractionEventArgs e)
    {
      if (false == MapOperations.TestForSelectOperationInteractive())
      {
        return;
      }

      // The grid is read first so that a radius typed by the user is kept and combined with the
      // new center.
      UpdateMembersFromMatrix();
      bool isSelectionInterrupted;
      Element.Point pointElement = MapOperations.SelectPoint(Resources.SelectCenterOfFirstArc, out isSelectionInterrupted);
      if (MapOperations.IsDisposed)
      {
        return;
      }

      // An interrupted pick keeps the old element, but the results are still recalculated and
      // written back.
      if (false == isSelectionInterrupted)
      {
        this._element1 = Element.CreateElement(pointElement.Point3D, this._element1.Radius, MapOperations.LineFeatureClass.Tolerance);
      }

      CalculateAndDraw();
      UpdateMatrixFromMembers();
      // When the element has no radius yet, picking goes straight on to the radius; that step runs
      // its own full cycle.
      if (false == isSelectionInterrupted && double.IsNaN(this._element1.Radius))
      {
        ClickRadius1(sender, e);
      }
    }


    /// <summary>
    /// Let the user select a point in the map for point 2
    /// </summary>
    private void ClickPoint2(Object sender, InteractionEventArgs e)
    {
      if (false == MapOperations.TestForSelectOperationInteractive())
      {
        return;
      }

      // Same flow as ClickPoint1, for the second element.
      UpdateMembersFromMatrix();
      bool isSelectionInterrupted;
      Element.Point pointElement = MapOperations.SelectPoint(Resources.SelectCenterOfSecondArc, out isSelectionInterrupted);
      if (MapOperations.IsDisposed)
      {
        return;
      }

      if (false == isSelectionInterrupted)
      {
        this._element2 = Element.CreateElement(pointElement.Point3D, this._element2.Radius, MapOperations.LineFeatureClass.Tolerance);
      }

      CalculateAndDraw();
      UpdateMatrixFromMembers();
      if (false == isSelectionInterrupted && double.IsNaN(this._element2.Radius))
      {
        ClickRadius2(sender, e);
      }
    }


    /// <summary>
    /// User clicked button to select a point for the radius of the first arc
    /// </summary>
    private void ClickRadius1(Object sender, InteractionEventArgs e)
    {
      if (false == MapOperations.TestForSelectOperationInteractive())
      {
        return;
      }
      UpdateMembersFromMatrix();

      Point3D p1 = this._element1.P1;
      // Without a defined center no distance is picked, and the cycle only recalculates.
      if (p1.IsDefined())
      {
        // For a circle, the distance is measured from its arc center, and the new element is built
        // on that same center.
        Element.Circle ec1 = this._element1 as Element.Circle;
        if (null != ec1)
        {
          p1 = ec1.Arc.Center;
        }
        double r1 = MapOperations.SelectDistance(Resources.SelectRadius, p1);
        if (MapOperations.IsDisposed)
        {
          return;
        }
        this._element1 = Element.CreateElement(p1, r1, MapOperations.LineFeatureClass.Tolerance);
      }

      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }


    /// <summary>
    /// User clicked button to select a point for the radius of the second arc
    /// </summary>
    private void ClickRadius2(Object sender, InteractionEventArgs e)
    {
      if (false == MapOperations.TestForSelectOperationInteractive())
      {
        return;
      }
      // Same flow as ClickRadius1, for the second element.
      UpdateMembersFromMatrix();

      Point3D p2 = this._element2.P1;
      if (p2.IsDefined())
      {
        Element.Circle ec2 = this._element2 as Element.Circle;
        if (null != ec2)
        {
          p2 = ec2.Arc.Center;
        }
        double r2 = MapOperations.SelectDistance(Resources.SelectRadius, p2);
        if (MapOperations.IsDisposed)
        {
          return;
        }
        this._element2 = Element.CreateElement(p2, r2, MapOperations.LineFeatureClass.Tolerance);
      }

      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }


    /// <summary>
    /// Insert the intersections of arcs into the edit buffer.
    /// </summary>
    protected override void ClickSave()
    {
      try
			{
				// The form is disabled while saving and re-enabled in the finally block, including
				// after an early return or an error.
				this.Enabled = false;

				#region Prepare data

				// Returns without saving when no insert function is selected.
				Func<Geometry, Feature> insert = this.GetSelectedInsertFunction();
				if (null == insert) return;

				// Collects the features of both result rows. Only those of the class that matches
				// the mode are inserted, so drawn features of the other class are left out.
				ArrayList features1 = new ArrayList();
        features1.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_1));
        features1.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_2));

        FeatureClass targetClass = (_calculatePoints) ? (MapOperations.PointFeatureClass) : (MapOperations.LineFeatureClass);
        List<Feature> features = new List<Feature>();

				for (int i = 0; i < features1.Count; i++) 
        {
          Feature feature1 = (Feature)features1[i];
          if (feature1.FeatureClass.ID == targetClass.ID)
          {
            // The inserted feature is made from the drawn geometry; a null return from insert is
            // skipped.
            Feature feature2 = insert(feature1.Geometry);

            if (feature2 != null)
            {
              features.Add(feature2);
            }
          }
        }

        #endregion

        // Unlike the single-intersection saves, no dimension features are created here.
        CreateReport(features);

        OpenGenericMask(features);
			}
			catch (System.Exception exc)
			{
				// HandleException decides whether the error has been dealt with; if it has not,
				// the exception is rethrown unchanged.
				if (!Forms.Extensions.HandleException(exc, this.Document, Resources.Construct))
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
    /// Adds one report entry per saved feature. Each entry holds the feature's point coordinates
    /// (NaN for a non-point geometry), the centers of those elements that are circles with defined
    /// centers (null otherwise), both radii, the tangential radius (NaN reported as 0), the turning
    /// direction, the unit and the precision.
    /// </summary>
    private void CreateReport(IList features)
    {
      foreach(Feature f in features)
      {
        string file = Resources.TitleArcIntersection;
        Point3D float_point = new Point3D(Double.NaN, Double.NaN, 0);
        Graphic.Point p = f.Geometry as Graphic.Point;
        if (p != null) float_point = new Point3D(p.X, p.Y, 0);
        // Each center is null unless that element is a circle whose arc center is defined.
        Point3D center1 = null;
        Element.Circle c = this._element1 as Element.Circle;
        if (c != null && c.Arc.Center.IsDefined()) center1 = c.Arc.Center;
        Point3D center2 = null;
        c = this._element2 as Element.Circle;
        if (c != null && c.Arc.Center.IsDefined()) center2 = c.Arc.Center;

        long result_tb = Report.InsertTBReportArcIntersection(this.Document, file, 0, this.OmegaGui, f.FeatureClass.Caption, f.FID, float_point,
          null, -1, center1, null, -1, center2, this._element1.Radius, this._element2.Radius,
          double.IsNaN(this._intersectionRadius) ? 0 : this._intersectionRadius,
          this.Clockwise ? "Clockwise" : "Counter-clockwise", this.GuiUnit.ToString(), this.Precision);
      }
    }

    /// <summary>
    /// Insert the intersection of arc 1 into the edit buffer.
    /// </summary>
    private void ClickSaveIntersection1(Object sender, InteractionEventArgs e)
    {
      try
			{
				this.Enabled = false;

				#region Prepare data

				Func<Geometry, Feature> insert = this.GetSelectedInsertFunction();
				if (null == insert) return;

				ArrayList features1 = new ArrayList();
        // Only features of the first result row are inserted.
        features1.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_1));

        FeatureClass targetClass = (_calculatePoints) ? (MapOperations.PointFeatureClass) : (MapOperations.LineFeatureClass);
        List<Feature> features = new List<Feature>();

				for (int i = 0; i < features1.Count; i++) 
        {
          Feature feature1 = (Feature)features1[i];
          if (feature1.FeatureClass.ID == targetClass.ID)
          {
            Feature feature2 = insert(feature1.Geometry);

            if (feature2 != null)
            {
              features.Add(feature2);
            }
          }
        }
          #endregion
        // Dimensions for the first shown result are made only when the check box is on and a class
        // name is set. ClickPointTangentSwitch clears and disables the check box in tangential
        // mode, so this runs in point mode, where results are Point3D.
        if (this.checkBoxSaveDimension.Checked && this._DimensionFeatureClassName != null)
            CreateDimension(0);
        CreateReport(features);
        OpenGenericMask(features);

      }
      catch (System.Exception exc)
			{
				if (!Forms.Extensions.HandleException(exc, this.Document, Resources.Construct))
				{
					throw;
				}
			}
			finally
			{
				this.Enabled = true;
			}
    }

    private void CreateDimension(int intersectionIndex)
    {
        // The dimension class is looked up by name; if it is not found, nothing is created.
        FeatureClass m_datacontainer = this.Document.Connection.FeatureClasses[this._DimensionFeatureClassName];
        // The caller's index counts from the first shown result, so 0 or 1 is added to the current
        // offset; for example, index 1 with offset 2 reads result 3.
        intersectionIndex += this._currentIntersection;
        // The requested index, counted from the first shown result, must exist in the current
        // results.
        if ((m_datacontainer != null) && this._intersections != null && this._intersections.Length - 1 >= intersectionIndex)
        {
            // One aligned dimensioning handler serves both elements; each dimension runs from an
            // arc center, with the offset point placed at that same center.
            AlignedDimensioning m_dimensionRule = (AlignedDimensioning)Dimensioning.GetHandler("AA", this.Document, m_datacontainer);
            if (this._element1 != null)
            {
                // Both elements are cast to Element.Circle and the result to Point3D, so this step
                // needs circles and point results.
                Element.Circle c1 = (Element.Circle)this._element1;
                
                m_dimensionRule.StartPoint = c1.Arc.Center;
                m_dimensionRule.EndPoint = (Point3D)this._intersections[intersectionIndex];
                m_dimensionRule.SetOffsetPoint(c1.Arc.Center);

                m_dimensionRule.CreateFeatures(MapOperations);
            }
            if (this._element2 != null)
            {
                Element.Circle c1 = (Element.Circle)this._element2;
               
                // For the second element only the start and offset points are set, so when the
                // first block ran, the end point is still the intersection set there.
                m_dimensionRule.StartPoint = c1.Arc.Center;
                m_dimensionRule.SetOffsetPoint(c1.Arc.Center);

                m_dimensionRule.CreateFeatures(MapOperations);
            }
        }
    }


    /// <summary>
    /// Insert the intersection of arc 2 into the edit buffer.
    /// </summary>
    private void ClickSaveIntersection2(Object sender, InteractionEventArgs e)
    {
      try
			{
				this.Enabled = false;

				#region Prepare data

				Func<Geometry, Feature> insert = this.GetSelectedInsertFunction();
				if (null == insert) return;

				ArrayList features1 = new ArrayList();
        // Only features of the second result row are inserted.
        features1.AddRange(MapOperations.GetFeatures(HT_KEY_INTERSECTION_2));

        FeatureClass targetClass = (_calculatePoints) ? (MapOperations.PointFeatureClass) : (MapOperations.LineFeatureClass);
        List<Feature> features = new List<Feature>();

				for (int i = 0; i < features1.Count; i++) 
        {
          Feature feature1 = (Feature)features1[i];
          if (feature1.FeatureClass.ID == targetClass.ID)
          {
            Feature feature2 = insert(feature1.Geometry);

            if (feature2 != null)
            {
              features.Add(feature2);
            }
          }
        }
        

        #endregion
          // Same as for intersection one, but with index 1, which is the second shown result.
          if (this.checkBoxSaveDimension.Checked && this._DimensionFeatureClassName != null)
              CreateDimension(1);
          CreateReport(features);
        OpenGenericMask(features);
      }
      catch (System.Exception exc)
			{
				if (!Forms.Extensions.HandleException(exc, this.Document, Resources.Construct))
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
    /// Switches the sign of the tangential radius and then draws
    /// </summary>
    private void ClickSwitchTangentSign(Object sender, InteractionEventArgs e)
    {
      // Acts only in tangential mode. The negated radius goes to GetIntersectionTangentials on the
      // next calculation, and a NaN radius stays NaN.
      if (!_calculatePoints)
      {
        UpdateMembersFromMatrix();

        this._intersectionRadius = -this._intersectionRadius;

        CalculateAndDraw();
        UpdateMatrixFromMembers();
      }
    }


    /// <summary>
    /// Switches between intersection points and tangentials
    /// </summary>
    private void ClickPointTangentSwitch(Object sender, InteractionEventArgs e)
    {
      // The grid is read before toggling, so typed edits are not lost.
      UpdateMembersFromMatrix();
      
      this._calculatePoints = !this._calculatePoints;
      MatrixCell c = GetCell(HT_KEY_TANGENT, HT_KEY_RADIUS);
      if (this._calculatePoints)
      {
        c.ForeColor = FORECOLOR_OF_DIMMED_TEXT;
        c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
        c.Readonly = true;
        // Back in point mode, the dimension check box is enabled again when a dimension class is
        // configured; its checked state is not restored.
        if (!string.IsNullOrEmpty(this._DimensionFeatureClassName))
            this.checkBoxSaveDimension.Enabled = true;
      }
      else
      {
        c.ForeColor = FORECOLOR_OF_TEXT;
        c.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
        c.Readonly = false;
        this.checkBoxSaveDimension.Checked = false;
        this.checkBoxSaveDimension.Enabled = false;
      }
      // The offset restarts at 0 because results in the other mode form a different list.
      this._currentIntersection = 0;

      CalculateAndDraw();
      UpdateMatrixFromMembers();
    }


    /// <summary>
    /// Reduce the visible intersections and tangentials by 2 (if there are more than 2)
    /// </summary>
    private void ClickSwitch(Object sender, InteractionEventArgs e)
		{
      // Pages only when there are more results than shown rows. It adds the row count to the
      // offset, and CalculateAndDraw wraps it to 0 past the end, so with 4 results in pairs the
      // offset goes 0, 2, 0.
      if (_intersections.Length > _shownIntersections)
      {
        UpdateMembersFromMatrix();

        this._currentIntersection += _shownIntersections;
        CalculateAndDraw();
        UpdateMatrixFromMembers();
      }
		}


    #endregion


    #region MatrixForm's GUI stuff


    /// <summary>
    /// Initialize the matrix's layout.
    /// </summary>
    private void InitializeMatrix()
    {
      // reset everything
      this.htRows.Clear();
      this.htColumns.Clear();
      // The grid starts with one row and no columns; AddColumn and AddRow then build the layout.
      this.matrix.RowCount = 1;
      this.matrix.ColCount = 0;

      // The grid's context menu repeats the pick, calculate and mode-switch entries of the main
      // menu.
      Menu m = this.matrix.ContextMenu;
      m.MenuItems.Add(this.menuElementsPoint1, Resources.MenuPointOne);
      m.MenuItems.Add(this.menuElementsRadius1, Resources.MenuRadiusOne);
      m.MenuItems.Add(new MenuItem(), "-");
      m.MenuItems.Add(this.menuElementsPoint2, Resources.MenuPointTwo);
      m.MenuItems.Add(this.menuElementsRadius2, Resources.MenuRadiusTwo);
      m.MenuItems.Add(new MenuItem(), "-");
      m.MenuItems.Add(this.menuCalculateIntersection, Resources.MenuCalculate);
      m.MenuItems.Add(new MenuItem(), "-");
      m.MenuItems.Add(this.menuCalculateSwitch, Resources.MenuSwitch);

      matrix.BorderStyle = BorderStyle.Fixed3D;

      // initialize columns
      AddColumn(HT_KEY_NAME_OF_ROWS, "", 120);
      // Columns: row names, easting, northing and radius, each 120 wide.
      AddColumn(HT_KEY_X_COORDINATE, Resources.MatrixEasting, 120);
      AddColumn(HT_KEY_Y_COORDINATE, Resources.MatrixNorthing, 120);
      AddColumn(HT_KEY_RADIUS, Resources.MatrixRadius, 120);

      // initialize rows
      AddRow(HT_KEY_POINT_1, string.Format(Resources.MatrixArc, "1"), "");
      AddRow(HT_KEY_POINT_2, string.Format(Resources.MatrixArc, "2"), "");
			AddRow(HT_KEY_TANGENT, Resources.MatrixTangent, "");
			// An empty row separates the input rows from the result rows.
			AddEmptyRow(true);
      AddRow(HT_KEY_INTERSECTION_1, string.Format(Resources.MatrixIntersection, "1"), "");
      AddRow(HT_KEY_INTERSECTION_2, string.Format(Resources.MatrixIntersection, "2"), "");

      // make labels readonly
      MatrixCell c;
      
      // The tangent row uses only its radius cell. The coordinate cells stay read-only, and the
      // radius cell starts read-only and dimmed, matching the point mode that ClickNew sets;
      // UpdateMatrixFromMembers later changes the radius cell with the mode.
      c = GetCell(HT_KEY_TANGENT,HT_KEY_X_COORDINATE);
      c.Readonly  = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      c = GetCell(HT_KEY_TANGENT,HT_KEY_Y_COORDINATE);
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      c = GetCell(HT_KEY_TANGENT,HT_KEY_RADIUS);
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      c.ForeColor = FORECOLOR_OF_DIMMED_TEXT;

      // Result rows are output only.
      c = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_X_COORDINATE);
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      c = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_Y_COORDINATE);
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;

      c = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS);
      // Filled with GetLongestString of the two mode labels that UpdateMatrixFromMembers later
      // alternates between in this cell.
      c.Text = GetLongestString(new string[] { Resources.MatrixPoints, Resources.MatrixTangentials });
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
    
      c = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_X_COORDINATE);
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      c = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_Y_COORDINATE);
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      c = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_RADIUS);
      // The paging cell starts dimmed until UpdateMatrixFromMembers finds more results than shown
      // rows.
      c.Text = Resources.MatrixShowNext;
      c.Readonly = true;
      c.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
      c.ForeColor = FORECOLOR_OF_DIMMED_TEXT;

      // make icon buttons
      c = GetCell(HT_KEY_POINT_1, HT_KEY_NAME_OF_ROWS);
      // Cell buttons: the name cells of the element and result rows highlight; the Y and radius
      // cells of the element rows pick a center or a radius; the radius cells of the tangent and
      // result rows switch sign, mode and page. On the desktop each button gets an image and no
      // text; on the web it gets an icon path.
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_HighlightElement1Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)Highlight; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebHighlightImgName;
      }

      c = GetCell(HT_KEY_POINT_2, HT_KEY_NAME_OF_ROWS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_HighlightElement2Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)Highlight; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebHighlightImgName;
      }

      c = GetCell(HT_KEY_POINT_1, HT_KEY_Y_COORDINATE);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_Point1Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)GetGeometry; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebGetGeometryImgName;
      }

      c = GetCell(HT_KEY_POINT_2, HT_KEY_Y_COORDINATE);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_Point2Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)GetGeometry; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebGetGeometryImgName;
      }

      c = GetCell(HT_KEY_TANGENT, HT_KEY_RADIUS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_SwitchTangentSignClick);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)SwitchImage; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebSwitchImageName;
      }

      c = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_NAME_OF_ROWS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_Intersection1Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)Highlight; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebHighlightImgName;
      }

      c = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_NAME_OF_ROWS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_Intersection2Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)Highlight; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebHighlightImgName;
      }

      c = GetCell(HT_KEY_POINT_1, HT_KEY_RADIUS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_Radius1Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)GetGeometry; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebGetGeometryImgName;
      }

      c = GetCell(HT_KEY_POINT_2, HT_KEY_RADIUS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_Radius2Click);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)GetGeometry; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebGetGeometryImgName;
      }

      c = GetCell(HT_KEY_INTERSECTION_1, HT_KEY_RADIUS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_SwitchPointTangentClick);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)SwitchImage; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebSwitchImageName;
      }

      c = GetCell(HT_KEY_INTERSECTION_2, HT_KEY_RADIUS);
      c.Button = true;
            c.ButtonClick += new EventHandler(cell_SwitchTangentClick);
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        c.Desktop.Button.Image = (Image)SwitchImage; c.Desktop.Button.Text = string.Empty;
      } else
      {
        c.WebIconFilePath = WebSwitchImageName;
      }
    }


    /// <summary>
    /// Fill the menu with they usual item positions
    /// </summary>
    protected override void MatrixForm_InitMenu (object sender, MenuEventArgs e)
    {
      // Builds the main menu with File, View, Elements, Calculate and Help; separators are added
      // as items with the text "-".
      e.Menu.MenuItems.Add(menuFile, Resources.MenuFile);
      menuFile.MenuItems.Add(menuFileNew, Resources.MenuNew);
      menuFile.MenuItems.Add(new MenuItem(), "-");
      menuFile.MenuItems.Add(menuFileSave, Resources.MenuSave);
      menuFile.MenuItems.Add(menuFileSaveIntersection1, Resources.MenuSaveIntersectionOne);
      menuFile.MenuItems.Add(menuFileSaveIntersection2, Resources.MenuSaveIntersectionTwo);
      menuFile.MenuItems.Add(new MenuItem(), "-");
      menuFile.MenuItems.Add(menuFileClose, Resources.MenuClose);

      e.Menu.MenuItems.Add(menuView, Resources.MenuView);
      menuView.MenuItems.Add(this.menuViewHighlightElement1, Resources.MenuHighlightElementOne);
      menuView.MenuItems.Add(this.menuViewHighlightElement2, Resources.MenuHighlightElementTwo);
      menuView.MenuItems.Add(new MenuItem(), "-");
      menuView.MenuItems.Add(this.menuViewHighlightIntersection1, Resources.MenuHighlightIntersectionOne);
      menuView.MenuItems.Add(this.menuViewHighlightIntersection2, Resources.MenuHighlightIntersectionTwo);

      e.Menu.MenuItems.Add(menuElements, Resources.MenuElement);
      menuElements.MenuItems.Add(this.menuElementsPoint1, Resources.MenuPointOne);
      menuElements.MenuItems.Add(this.menuElementsRadius1, Resources.MenuRadiusOne);
      menuElements.MenuItems.Add(new MenuItem(), "-");
      menuElements.MenuItems.Add(this.menuElementsPoint2, Resources.MenuPointTwo);
      menuElements.MenuItems.Add(this.menuElementsRadius2, Resources.MenuRadiusTwo);

      e.Menu.MenuItems.Add(menuCalculate, Resources.MenuCalculate);
      menuCalculate.MenuItems.Add(menuCalculateIntersection, Resources.MenuCalculate);
      menuCalculate.MenuItems.Add(menuCalculateSwitch, Resources.MenuSwitch);

      e.Menu.MenuItems.Add(menuHelp, Resources.MenuHelp);
      menuHelp.MenuItems.Add(this.menuHelpDynamical, Resources.MenuDynamicalHelp);
    }


    /// <summary>
    /// Call base
    /// </summary>
    protected override void MatrixForm_Load(object sender, System.EventArgs e)
    {
      // Adds nothing to the base load behaviour.
      base.MatrixForm_Load (sender, e);
    }


    #endregion


    #region Specialized Menu event forwarder


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void tbbCalculate_Click(object sender, System.EventArgs e)
		{
			// Like every wrapper below, this runs the handler through Application.Interaction.
			Application.Interaction(new InteractionEventHandler(ClickCalculate));
		}


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void tbbNew_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNew));
		}


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void tbbPoint1_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickPoint1));
		}


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void tbbPoint2_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickPoint2));
		}


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void tbbSave_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickSave));
		}


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void tbbSwitch_Click(object sender, System.EventArgs e)
		{
			// The toolbar switch toggles between point and tangential mode, not between result
			// pages.
			Application.Interaction(new InteractionEventHandler(ClickPointTangentSwitch));
		}


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void tbbInfo_Click(object sender, System.EventArgs e)
		{
		}


    #endregion


    #region MatrixForm's GUI stuff reacting on events

        /// <summary>
        /// Wraps a derived method for Dynpage.
        /// </summary>
        private void menuFileSaveInetrsection1_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickSaveIntersection1));
    }

        /// <summary>
        /// Wraps a derived method for Dynpage.
        /// </summary>
        private void menuFileSaveIntersection2_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickSaveIntersection2));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuViewHighlightElement1_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightElement1));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuViewHighlightElement2_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightElement2));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuViewHighlightIntersection1_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightIntersection1));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuViewHighlightIntersection2_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightIntersection2));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuElementsPoint1_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickPoint1));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuElementsPoint2_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickPoint2));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuElementsRadius1_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickRadius1));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuElementsRadius2_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickRadius2));
    }


    /// <summary>
    /// Overrides the base handler so that the Calculate menu runs this form's ClickCalculate.
    /// </summary>
    protected override void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickCalculate));
    }

    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuCalculateSwitch_Click(object sender, MenuItemClickEventArgs e)
    {
      // The Calculate menu's switch entry toggles the mode; in the shown code, paging is reached
      // only through the grid cell.
      Application.Interaction(new InteractionEventHandler(ClickPointTangentSwitch));
    }


    /// <summary>
    /// Wraps a derived method for Dynpage.
    /// </summary>
    private void menuHelpDynamical_Click(object sender, MenuItemClickEventArgs e)
    {
    }


    #endregion


    #region MatrixForm's GUI stuff reacting on events

        /// <summary>
        /// Cell-button handlers hooked in InitializeMatrix; each one passes the matching Click
        /// method to Application.Interaction.
        /// </summary>
        private void cell_HighlightElement1Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightElement1));
    }

        private void cell_HighlightElement2Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightElement2));
    }

        private void cell_Intersection1Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightIntersection1));
    }

        private void cell_Intersection2Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickHighlightIntersection2));
    }

        private void cell_Point1Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickPoint1));
		}

        private void cell_Point2Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickPoint2));
		}

        private void cell_SwitchTangentSignClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickSwitchTangentSign));
		}

        private void cell_SwitchPointTangentClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickPointTangentSwitch));
		}

        /// <summary>
        /// The paging cell of the second result row runs ClickSwitch, despite the handler's name.
        /// </summary>
        private void cell_SwitchTangentClick(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickSwitch));
		}

        private void cell_Radius1Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickRadius1));
    }

        private void cell_Radius2Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickRadius2));
    }

        private void buttonCalculate_Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickCalculate));
    }

        private void buttonNew_Click(object sender, System.EventArgs e)
		{
			Application.Interaction(new InteractionEventHandler(ClickNew));
		}


        private void buttonSaveFeature_Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickSaveIntersection1));
    }


        private void buttonSaveFeature2_Click(object sender, System.EventArgs e)
    {
      Application.Interaction(new InteractionEventHandler(ClickSaveIntersection2));
    }

    /// <summary>
    /// Stores the check box state for all users before closing, so the next dialog starts with it;
    /// the constructor still forces it off when no dimension class is configured.
    /// </summary>
    protected override void ClickClose ()
    {
        Settings.Database setting = new Autodesk.Map.IM.Settings.Database(Application.Documents.Active.Connection, Application.UserId);
        setting.Write(MatrixForm.THEMA_COGO_DIMENSION_SETTING, MatrixForm.KEY_ARC_INTERSECTION_CHECK, Autodesk.Map.IM.Settings.Dependency.AllUsers, this.checkBoxSaveDimension.Checked);
        base.ClickClose();
    }
    #endregion

    /// <summary>
    /// Overrides the base method with an empty body, so the base key handling does not run for
    /// these text boxes.
    /// </summary>
    protected override void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
		}

        /// <summary>
        /// Applies the resource settings of the feature class combo box and sets the container name
        /// used for this form.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArcIntersectionFormWithMatrix));
          // 
          // comboBoxFeatureClass
          // 
          resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
          // 
          // ArcIntersectionFormWithMatrix
          // 
          this.ContainerName = "ArcIntersectionFormWithMatrix";
        }
    }
}
