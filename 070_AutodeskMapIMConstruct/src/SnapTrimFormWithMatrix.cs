/*
 * Moves one vertex of a line-string feature onto a shifted copy of a base element and writes the
 * changed geometry back to the feature. The user first picks a base element, whose two points and
 * shift values live in an ElementBlock, and then a line-string feature and one of its vertices.
 * CalculateAndDraw intersects the shifted element with the two segments that meet at that vertex
 * and selects one result. DrawModifiedFeature then builds the candidate geometry, and ClickSave
 * stores it and writes a report row. Most user actions go through Application.Interaction and then
 * call UpdateMembersFromMatrix, CalculateAndDraw and UpdateMatrixFromMembers in that order, so the
 * matrix grid and the fields stay in step.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Utilities;

using Autodesk.Map.IM.Construct.Properties;

using Autodesk.Map.IM.Forms.Report;

#endregion

namespace Autodesk.Map.IM.Construct
{
  /// <summary>
  /// Tool for constructing a point by shifting an element between two indicated points along a line string with the trim method
  /// </summary>
  public class SnapTrimFormWithMatrix : MatrixForm
  {

    #region HT Key Constants

    /// <summary>
    /// Row keys for the base element and its two indicated points; these three rows are created by
    /// the ElementBlock in InitializeMatrix.
    /// </summary>
    private const int HT_KEY_ELEMENT = 1;

    private const int HT_KEY_POINT_1 = 2;

    private const int HT_KEY_POINT_2 = 3;

    /// <summary>
    /// Row keys for the grey separator row, the column-title row, the row of the vertex to move,
    /// and the row of its moved position.
    /// </summary>
    private const int HT_KEY_READONLY_ROW = 4;

    private const int HT_KEY_COLNAMES_TOO = 10;

    private const int HT_KEY_POINT_TO_MOVE = 11;

    private const int HT_KEY_MOVED_POINT = 12;

    /// <summary>
    /// Column keys; the radius and tangent columns are reused in the point rows as a label cell and
    /// a value cell.
    /// </summary>
    private const int HT_KEY_NAME_OF_ROWS = 100;

    private const int HT_KEY_X_COORDINATE = 101;

    private const int HT_KEY_Y_COORDINATE = 102;

    private const int HT_KEY_Z_COORDINATE = 103;

    private const int HT_KEY_OFFSET = 104;

    private const int HT_KEY_RADIUS = 105;

    private const int HT_KEY_TANGENT = 106;

    /// <summary>
    /// Keys under which the drawn base and shifted elements and the drawn modified line string are
    /// stored, so they can be replaced, removed or highlighted later.
    /// </summary>
    private const int VISUALS_KEY_INDICATED_FEATURES = 1431655764;

    private const uint VISUALS_KEY_MODIFIED_FEATURE = 2863311531u;

    #endregion

    #region Fields

    /// <summary>
    /// Base element, its two points and its shift values; created in InitializeMatrix, so it exists
    /// only after the constructor has called that method.
    /// </summary>
    private MatrixForm.ElementBlock _eb;
    /// <summary>
    /// Line-string feature whose vertex is moved; null when none is chosen or when the chosen
    /// feature is locked.
    /// </summary>
    private Feature _feature;
    /// <summary>
    /// Feature geometry as it was when selected; after a successful save it becomes the saved
    /// geometry, and CreateReport reads the old vertex from it.
    /// </summary>
    private LineString _original;
    /// <summary>
    /// Candidate geometry built by DrawModifiedFeature; null when there is no chosen intersection
    /// or when geometry cleanup returns null. ClickSave writes this value.
    /// </summary>
    private LineString _modified;
    /// <summary>
    /// Index of the vertex to move; -1 means no valid vertex, and every method that reads the
    /// feature geometry tests this first.
    /// </summary>
    private int _indexToMove;
    /// <summary>
    /// Defined intersection points of the shifted element with the segments next to the vertex; an
    /// empty array when there is no vertex.
    /// </summary>
    private Autodesk.Map.IM.Math.Point3D[] _intersections;
    /// <summary>
    /// Index into _intersections of the point in use; -1 means none. Any value out of range makes
    /// CalculateAndDraw choose the nearest point again.
    /// </summary>
    private int _currentIntersection;

    #endregion

    #region Menu and ToolBar Constructing

    /// <summary>
    /// Menu items added to the View and Elements menus in MatrixForm_InitMenu; the Elements items
    /// are also placed in the matrix context menu.
    /// </summary>
    private MenuItem menuViewHighlightElement = new MenuItem();
    private MenuItem menuViewHighlightConstructedPoint = new MenuItem();
    private MenuItem menuViewHighlightConstructedFeature = new MenuItem();
    private MenuItem menuElements = new MenuItem();
    private MenuItem menuElementsElement = new MenuItem();
    private MenuItem menuElementsPoint1 = new MenuItem();
    private MenuItem menuElementsPoint2 = new MenuItem();
    private MenuItem menuElementsNewFeature = new MenuItem();
    private MenuItem menuElementsNewPoint = new MenuItem();

    /// <summary>
    /// Toolbar buttons registered in MatrixForm_Load; their Click handlers are attached in the
    /// constructor.
    /// </summary>
    protected ToolBarButton tbbCalculate = new ToolBarButton();
    protected ToolBarButton tbbElement = new ToolBarButton();
    protected ToolBarButton tbbNew = new ToolBarButton();
    protected ToolBarButton tbbPoint1 = new ToolBarButton();
    protected ToolBarButton tbbPoint2 = new ToolBarButton();
    protected ToolBarButton tbbSave = new ToolBarButton();
    protected ToolBarButton tbbNewPoint = new ToolBarButton();
    protected ToolBarButton tbbSwitch = new ToolBarButton();

    #endregion

    #region public SnapTrimFormWithMatrix - Constructor

    /// <summary>
    /// InitializeMatrix must run before anything touches _eb, because it creates the ElementBlock
    /// and all the matrix rows the handlers use.
    /// </summary>
    public SnapTrimFormWithMatrix(Document doc)
      : base(doc)
    {

      this.InitializeComponent();

      this.InitializeMatrix();
      this.SetSizeForMatrix();
      this.InitializeForm();

      this.HelpUrl = Properties.Resources.help_SnapTrimFormWithMatrix;

      this.tbbCalculate.Click += new EventHandler(this.tbbCalculate_Click);
      this.tbbNew.Click += new EventHandler(this.tbbNew_Click);
      this.tbbSave.Click += new EventHandler(this.tbbSave_Click);
      this.tbbElement.Click += new System.EventHandler(this.tbbElement_Click);
      this.tbbPoint1.Click += new System.EventHandler(this.tbbPoint1_Click);
      this.tbbPoint2.Click += new System.EventHandler(this.tbbPoint2_Click);
      this.tbbNewPoint.Click += new EventHandler(this.tbbNewPoint_Click);
      this.tbbSwitch.Click += new EventHandler(this.tbbSwitch_Click);
      this.tbbInfo.Click += new EventHandler(this.tbbInfo_Click);

      this.menuViewHighlightElement.Click += new MenuItemClickEventHandler(this.menuViewHighlightElement_Click);
      this.menuViewHighlightConstructedPoint.Click += new MenuItemClickEventHandler(this.menuViewHighlightConstructedPoint_Click);
      this.menuViewHighlightConstructedFeature.Click += new MenuItemClickEventHandler(this.menuViewHighlightConstructedFeature_Click);
      this.menuElementsElement.Click += new MenuItemClickEventHandler(this.menuElementsElement_Click);
      this.menuElementsPoint1.Click += new MenuItemClickEventHandler(this.menuElementsPoint1_Click);
      this.menuElementsPoint2.Click += new MenuItemClickEventHandler(this.menuElementsPoint2_Click);
      this.menuElementsNewPoint.Click += new MenuItemClickEventHandler(this.menuElementsNewPoint_Click);
      this.menuCalculateIntersection.Click += new MenuItemClickEventHandler(this.menuCalculateIntersection_Click);

      this.buttonCalculate.Click += new EventHandler(this.buttonCalculate_Click);
      this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
      // The visible save button is wired to buttonSaveFeatureBis_Click, which runs ClickSave; the
      // second save button is hidden below.
      this.buttonSaveFeature.Click += new EventHandler(this.buttonSaveFeatureBis_Click);

      this.Text = Properties.Resources.TitleSnapTrim;
      ((Forms.Control)this.buttonNew).Text = Properties.Resources.ButtonNew;
      ((Forms.Control)this.buttonCalculate).Text = Properties.Resources.ButtonCalculate;
      ((Forms.Control)this.buttonSaveFeature).Text = Properties.Resources.ButtonSaveFeature;
      ((Forms.Control)this.buttonSaveFeatureBis).Visible = false;

    }

    #endregion

    #region Show

    /// <summary>
    /// Shows the form for constructing the element and intercepting the interactions
    /// </summary>
    public void Show()
    {

      // Without the CoGo data model nothing is shown and no selection starts.
      if (!MapOperations.EnsureCoGoDataModel(true))
        return;

      // ClickNew runs the whole interactive selection first. The form is shown only if that
      // returns true; otherwise the map operations object is disposed.
      if (this.ClickNew())
        base.Show();
      else
        this.MapOperations.Dispose();
    }

    #endregion

    #region Necessary Virtual Method Implementations

    #region CalculateAndDraw

    /// <summary>
    /// Recomputes the shifted element, the intersection candidates and the chosen candidate,
    /// redraws everything, and sets the information text to the first problem found or to the
    /// candidate count.
    /// </summary>
    public override void CalculateAndDraw()
    {

      // All map drawing in this method is grouped in one draw burst, and the burst is disposed in
      // the finally block.
      MapDrawBurst burst = this.MapOperations.MapLogic.InitiateDrawBurst();

      // Calculations.Tolerance and SafeModus are set globally for the intersection work; the saved
      // values are restored in finally, so callers see the old settings even when an exception is
      // thrown.
      double oldTolerance = Calculations.Tolerance;
      bool oldSafemodus = Calculations.SafeModus;

      try
      {
        Calculations.Tolerance = 1e-10;
        Calculations.SafeModus = false;
        double tol = ((Table)this.MapOperations.PointFeatureClass).Tolerance;

        // Holds only the first problem: every later check assigns it only while it is still null.
        string messageManualEntry = null;
        if (this._eb.Element is Element.Undefined)
          messageManualEntry = Properties.Resources.ElementNotDefined;

        // Shifted copy of the base element, built from the element and the shift values held in
        // _eb.
        Element shifted_element = this._eb.ShiftedElement();
        if (messageManualEntry == null && shifted_element is Element.Undefined)
          messageManualEntry = Properties.Resources.ShiftedElementNotDefined;

        Point3D oldPoint = null;

        // A valid vertex exists, so candidates are collected from the elements built at segment
        // positions _indexToMove-1 and _indexToMove, the two segments next to the vertex.
        if (this._indexToMove >= 0)
        {
          LineString ls = (LineString)this._feature.Geometry;
          // Original vertex position, used to choose the nearest candidate and drawn as the point
          // marker.
          oldPoint = new Point3D(((Autodesk.Map.IM.Graphic.Point)ls[this._indexToMove]).X, ((Autodesk.Map.IM.Graphic.Point)ls[this._indexToMove]).Y, ((Autodesk.Map.IM.Graphic.Point)ls[this._indexToMove]).Z);
          ArrayList intersections = new ArrayList();
          intersections.AddRange(shifted_element.GetIntersectionPoints(Element.CreateElement(ls, this._indexToMove - 1, this.MapOperations.LineFeatureClass.Tolerance)));
          intersections.AddRange(shifted_element.GetIntersectionPoints(Element.CreateElement(ls, this._indexToMove, this.MapOperations.LineFeatureClass.Tolerance)));

          // Undefined points are removed while walking backwards, so RemoveAt never shifts an
          // entry that has not been checked yet.
          for (int i = intersections.Count - 1; i >= 0; i--)
          {
            Point3D p = (Point3D)intersections[i];
            if (!p.IsDefined())
              intersections.RemoveAt(i);
          }
          this._intersections = new Point3D[intersections.Count];
          intersections.CopyTo(this._intersections, 0);

          // A candidate the user picked with ClickNextMoved is kept while it is still in range.
          // Otherwise the nearest one in 3D is chosen; with distances 5 and 2 the index becomes 1.
          // With no candidates it stays -1.
          if (this._currentIntersection < 0 || this._currentIntersection >= this._intersections.Length)
          {
            this._currentIntersection = -1;
            double dist = Double.PositiveInfinity;
            for (int i = 0; i < this._intersections.Length; i++)
            {
              double diff = this._intersections[i].Distance3D(oldPoint);
              if (diff < dist)
              {
                dist = diff;
                this._currentIntersection = i;
              }
            }
          }

          // No candidate means no modified geometry can be built, which is reported unless an
          // earlier problem was already found.
          if (this._currentIntersection == -1 && messageManualEntry == null)
            messageManualEntry = Properties.Resources.NoProjectionsFound;
        }
        else
        {
          // No valid vertex: the candidate state is cleared so that DrawModifiedFeature removes
          // the old preview.
          this._currentIntersection = -1;
          this._intersections = new Point3D[0];
          if (messageManualEntry == null)
            messageManualEntry = Properties.Resources.LineStringNotDefined;
        }


        // More than one candidate is reported as a count, for example 3 for three intersections,
        // so the user knows ClickNextMoved can cycle through them.
        if (messageManualEntry == null && this._intersections.Length > 1)
          messageManualEntry = string.Format(Properties.Resources.NumPossiblilities, this._intersections.Length);

        // Draws the base element and the shifted element, with their point labels, under the
        // element row key and the indicated-features visuals key.
        this.MapOperations.DrawElementsConditionally(this._eb.Element,
          string.Format(Properties.Resources.LabelElement, ""), true,
          string.Format(Properties.Resources.LabelPoint, "1"),
          string.Format(Properties.Resources.LabelPoint, "2"),
          shifted_element,
          string.Format(Properties.Resources.LabelShiftedElement, ""),
          string.Format(Properties.Resources.LabelShiftedPoint, "1"),
          string.Format(Properties.Resources.LabelShiftedPoint, "2"),
          this._eb.ShiftP1, this._eb.ShiftP2, this._eb.ShiftElement,
          HT_KEY_ELEMENT,
          VISUALS_KEY_INDICATED_FEATURES
        );

        // Markers already drawn under the key are fetched first and then handed to DrawPoint and
        // RemoveFeaturesList; DrawModifiedFeature uses the same pattern for the moved point.
        IList features = this.MapOperations.GetFeatures(HT_KEY_POINT_TO_MOVE);
        if (oldPoint != (Point3D)null && oldPoint.IsDefined())
        {
          this.MapOperations.DrawPoint(
            oldPoint,
            string.Format(Properties.Resources.LabelPoint, ""),
            HT_KEY_POINT_TO_MOVE,
            features
          );
        }
        this.MapOperations.RemoveFeaturesList(HT_KEY_POINT_TO_MOVE, features);

        // Must follow the candidate choice above, because it reads _intersections and
        // _currentIntersection.
        this.DrawModifiedFeature();

        this.SetInformationText(messageManualEntry == null ? "" : messageManualEntry);
      }
      finally
      {
        burst.Dispose();

        Calculations.SafeModus = oldSafemodus;
        Calculations.Tolerance = oldTolerance;
      }

      // Runs after the burst is closed and the settings are restored; it returns focus to the map
      // and keeps the form in front, except in the web product.
      if (this.Application.MapInterface.IsImplemented(MapInterface.ImplementedMask.SetFocus) &&
        ProductInfo.CurrentlyRunning != Product.Web)
      {
        this.Application.MapInterface.SetFocus();
        this.BringToFront();
      }
    }

    /// <summary>
    /// Builds _modified from the chosen candidate and draws it together with a marker at the new
    /// vertex position; otherwise it clears the preview. It does not recompute candidates, so
    /// ClickNextMoved can call it on its own.
    /// </summary>
    private void DrawModifiedFeature()
    {
      using (this.MapOperations.MapLogic.InitiateDrawBurst())
      {
        IList features = this.MapOperations.GetFeatures(HT_KEY_MOVED_POINT);

        if (this._currentIntersection != -1)
        {

          LineString ls = (LineString)this._feature.Geometry;

          // Vertices are cloned so the feature's own geometry stays unchanged until ClickSave
          // assigns _modified.
          Autodesk.Map.IM.Graphic.LinePoint[] points = new LinePoint[ls.Count];

          for (int i = 0; i < ls.Count; i++)
          {
            points[i] = (Autodesk.Map.IM.Graphic.LinePoint)ls[i].Clone();
          }

          Point3D oldPoint = new Point3D(((Autodesk.Map.IM.Graphic.Point)points[this._indexToMove]).X, ((Autodesk.Map.IM.Graphic.Point)points[this._indexToMove]).Y, 0d); // cannot use LinePoint's Point3D because the Z-value is not defined

          // Only X and Y of the vertex are replaced; its Z value is kept from the clone.
          Point3D newPoint = this._intersections[this._currentIntersection];

          ((Autodesk.Map.IM.Graphic.Point)points[this._indexToMove]).X = newPoint.X;
          ((Autodesk.Map.IM.Graphic.Point)points[this._indexToMove]).Y = newPoint.Y;

          this._modified = new LineString(points);

          // The cleanup tolerance comes from the feature class, and the cleanup follows the class
          // dimension. If GetCleanedUp returns null, _modified becomes null and nothing can be
          // saved.
          PlaneGeometry.Tolerance t = PlaneGeometry.Tolerance.CreateFromSDOTolerance(this._feature.FeatureClass.Tolerance);
          if (this._feature.FeatureClass.Dimensions == 2)
          {
            PlaneGeometry.Line2D newline = _modified.ToLine2D();
            newline = newline.GetCleanedUp(t);
            if (newline == null)
              _modified = null;
            else
              _modified = Graphic.GeomFactory.Default.BuildGeometry(newline) as LineString;
          }
          else
          {
            SpaceGeometry.Line3D newline = _modified.ToLine3D();
            newline = newline.GetCleanedUp(t);
            if (newline == null)
              _modified = null;
            else
              _modified = Graphic.GeomFactory.Default.BuildGeometry(newline) as LineString;
          }

          // Draws the candidate line string under the modified-feature visuals key, which
          // ClickHighlightConstructedFeature uses for zooming.
          this.MapOperations.DrawLineStringConditionally(
            this._modified,
            "FM",
            true,
            VISUALS_KEY_MODIFIED_FEATURE
          );

          // The moved-point marker is drawn only when the new position differs from the old one
          // within tolerance, comparing X and Y with Z fixed at 0.
          if (!Calculations.ToleranceEquals(oldPoint, newPoint))
          {
            this.MapOperations.DrawPoint(
              newPoint,
              "CP",
              HT_KEY_MOVED_POINT,
              features
            );
          }
        }
        else
        {
          // No candidate: both the stored geometry and its drawing are removed.
          this._modified = null;
          this.MapOperations.RemoveFeatures(VISUALS_KEY_MODIFIED_FEATURE);
        }

        // Runs in both branches, so the marker list fetched above is always handed back.
        this.MapOperations.RemoveFeaturesList(HT_KEY_MOVED_POINT, features);
      }
    }

    #endregion

    #region UpdateMembersFromMatrix

    /// <summary>
    /// Reads the ElementBlock rows and the vertex index from the editable offset cell. The cast to
    /// int truncates, so 2.7 becomes 2.
    /// </summary>
    public override void UpdateMembersFromMatrix()
    {

      this._eb.UpdateMembersFromMatrix();
      this._indexToMove = (int)GetFieldDouble(HT_KEY_POINT_TO_MOVE, HT_KEY_OFFSET);
      // Any index that cannot address a vertex becomes -1. For example, with 5 vertices the index
      // 5 is rejected, and any index is rejected when no line-string feature is loaded.
      if (this._feature == null ||
        this._feature.FeatureClass.Type != FeatureClassType.LineString ||
        this._feature.Geometry == null ||
        this._indexToMove < 0 ||
        ((LineString)this._feature.Geometry).Count <= this._indexToMove)
        this._indexToMove = -1;
    }

    #endregion

    #region UpdateMatrixFromMembers

    /// <summary>
    /// Writes the current fields into the grid. Cells with no value receive NaN, and the elevation
    /// cells are written only for 3-dimensional feature classes.
    /// </summary>
    public override void UpdateMatrixFromMembers()
    {
      double tol = ((Table)this.MapOperations.PointFeatureClass).Tolerance;

      // The ElementBlock rows are written first; the rows below show the original vertex and its
      // moved position from _modified.
      this._eb.UpdateMatrixFromMembers();

      // POINT
      this.SetFieldDouble(HT_KEY_POINT_TO_MOVE, HT_KEY_X_COORDINATE, (this._indexToMove < 0 ? double.NaN : ((Autodesk.Map.IM.Graphic.Point)((LineString)this._feature.Geometry)[this._indexToMove]).X));
      this.SetFieldDouble(HT_KEY_POINT_TO_MOVE, HT_KEY_Y_COORDINATE, (this._indexToMove < 0 ? double.NaN : ((Autodesk.Map.IM.Graphic.Point)((LineString)this._feature.Geometry)[this._indexToMove]).Y));
      // The Z cell is written only when the feature class has three dimensions, and only when the
      // geometry is a line string.
      if (this._feature != null && this._feature.FeatureClass.Dimensions == 3)
        this.SetFieldDouble(HT_KEY_POINT_TO_MOVE, HT_KEY_Z_COORDINATE, (this._indexToMove < 0 ? double.NaN : this._feature.Geometry is LineString ? ((Autodesk.Map.IM.Graphic.Point)((LineString)this._feature.Geometry)[this._indexToMove]).Z : double.NaN));
      // The offset cell shows the vertex index. It is the only editable cell, and
      // UpdateMembersFromMatrix reads it back.
      this.SetFieldDouble(HT_KEY_POINT_TO_MOVE, HT_KEY_OFFSET, (this._indexToMove < 0 ? double.NaN : this._indexToMove), 1);

      // MOVED POINT
      this.SetFieldDouble(HT_KEY_MOVED_POINT, HT_KEY_X_COORDINATE, (this._indexToMove < 0 || this._modified == null ? double.NaN : ((Autodesk.Map.IM.Graphic.Point)this._modified[this._indexToMove]).X));
      // The moved position is read from _modified at the same index and shown as NaN when there is
      // no candidate.
      this.SetFieldDouble(HT_KEY_MOVED_POINT, HT_KEY_Y_COORDINATE, (this._indexToMove < 0 || this._modified == null ? double.NaN : ((Autodesk.Map.IM.Graphic.Point)this._modified[this._indexToMove]).Y));
      if (this._feature != null && this._feature.FeatureClass.Dimensions == 3)
        this.SetFieldDouble(HT_KEY_MOVED_POINT, HT_KEY_Z_COORDINATE, (this._indexToMove < 0 || this._modified == null ? double.NaN : ((Autodesk.Map.IM.Graphic.Point)this._modified[this._indexToMove]).Z));

      // In the point rows the tangent column holds values: the feature FID and the feature class
      // caption. Their labels sit in the radius column.
      this.SetField(HT_KEY_POINT_TO_MOVE, HT_KEY_TANGENT, (this._feature == null ? "" : this._feature.FID.ToString()));
      this.SetField(HT_KEY_MOVED_POINT, HT_KEY_TANGENT, (this._feature == null ? "" : this._feature.FeatureClass.Caption));

      this.Refresh();
    }

    #endregion

    #region Click Methods


    /// <summary>
    /// Each highlight handler clears earlier highlights, then highlights and zooms to one drawn
    /// key: the moved point, the modified line string, or the base element.
    /// </summary>
    private void ClickHighlightConstructedPoint(object sender, InteractionEventArgs e)
    {
      this.MapOperations.UnHighlightFeatures();
      this.MapOperations.HighlightFeaturesAndZoom(HT_KEY_MOVED_POINT);
      this.BringToFront();
    }

    private void ClickHighlightConstructedFeature(object sender, InteractionEventArgs e)
    {
      this.MapOperations.UnHighlightFeatures();
      this.MapOperations.HighlightFeaturesAndZoom(VISUALS_KEY_MODIFIED_FEATURE);
      this.BringToFront();
    }

    private void ClickHighlightElement(object sender, InteractionEventArgs e)
    {
      this.MapOperations.UnHighlightFeatures();
      this.MapOperations.HighlightFeaturesAndZoom(HT_KEY_ELEMENT);
      this.BringToFront();
    }

    /// <summary>
    /// Selects a different line-string feature and vertex but keeps the base element. The candidate
    /// index is reset so that the nearest intersection is chosen again.
    /// </summary>
    private void ClickNewFeature(object sender, InteractionEventArgs e)
    {
      if (!this.MapOperations.TestForSelectOperationInteractive())
        return;
      this.UpdateMembersFromMatrix();

      // Drawings that belong to the previous feature are removed before the new selection starts.
      this.MapOperations.RemoveFeatures(HT_KEY_POINT_TO_MOVE);
      this.MapOperations.RemoveFeatures(VISUALS_KEY_MODIFIED_FEATURE);

      this._currentIntersection = -1;

      bool newpoint;
      bool abortbut;
      // SelectFeature returns the feature, a vertex index and a newpoint flag. When newpoint is
      // false, the index is increased by one before use.
      this._feature = this.MapOperations.SelectFeature(Properties.Resources.SelectFeature, out this._indexToMove, out newpoint, out abortbut);
      if (abortbut || this.MapOperations.IsDisposed)
        return;
      if (!newpoint)
        this._indexToMove++;

      // A locked feature is rejected with a message. Setting it to null sends the code into the
      // reset branch below.
      if (this._feature != null && this._feature.Locked)
      {
        this.Application.MessageBox(Properties.Resources.FeatureLocked);
        this._feature = null;
      }

      // A missing feature, a feature that is not a line string, or missing geometry clears the
      // vertex, the fixed combo box entry and _original.
      if (this._feature == null ||
          this._feature.FeatureClass.Type != FeatureClassType.LineString ||
          this._feature.Geometry == null)
      {
        this._indexToMove = -1;
        this.SetComboBoxFixed(null);
        this._original = null;
      }
      else
      {
        this.SetComboBoxFixed(this._feature);
        this._original = (LineString)this._feature.Geometry;
      }

      // Calculation runs before the grid is updated, so the grid shows the new candidate and not
      // the previous one.
      this.CalculateAndDraw();
      this.UpdateMatrixFromMembers();
    }

    /// <summary>
    /// Chooses the vertex nearest to a map point. It does nothing unless a line-string feature with
    /// geometry is loaded.
    /// </summary>
    private void ClickNewPoint(object sender, InteractionEventArgs e)
    {
      if (!this.MapOperations.TestForSelectOperationInteractive())
        return;

      if (this._feature == null ||
          this._feature.FeatureClass.Type != FeatureClassType.LineString ||
          this._feature.Geometry == null)
        return;
      this.UpdateMembersFromMatrix();
      this._currentIntersection = -1;

      bool abortbut;
      // The matrix values are read before the point is picked, and the candidate index is reset so
      // that the nearest intersection is chosen for the new vertex.
      Autodesk.Map.IM.Math.Point3D pt = this.MapOperations.SelectPoint(Properties.Resources.SelectPoint, out abortbut).Point3D;
      if (this.MapOperations.IsDisposed)
        return;

      if (!abortbut)
      {
        Autodesk.Map.IM.Graphic.Point point = new Autodesk.Map.IM.Graphic.Point(pt.X, pt.Y, pt.Z);
        // The nearest vertex is found by 3D distance. Because the comparison is strict, the first
        // vertex wins a tie: distances 4, 1, 1 give index 1. An undefined point leaves the index
        // at -1.
        this._indexToMove = -1;
        if (pt != (Autodesk.Map.IM.Math.Point3D)null && pt.IsDefined())
        {
          double dist = double.MaxValue;
          LineString ls = (LineString)this._feature.Geometry;
          for (int i = 0; i < ls.Count; i++)
          {
            double currdist = ((Autodesk.Map.IM.Graphic.Point)ls[i]).Distance3D(point);
            if (currdist < dist)
            {
              dist = currdist;
              this._indexToMove = i;
            }
          }
        }
      }

      this.CalculateAndDraw();
      this.UpdateMatrixFromMembers();
    }

    /// <summary>
    /// Steps to the next intersection candidate and wraps around; with 3 candidates index 2 goes to
    /// 0, and -1 goes to 0. With one or no candidate there is nothing to switch.
    /// </summary>
    private void ClickNextMoved(object sender, InteractionEventArgs e)
    {
      if (this._intersections.Length <= 1)
        return;

      this._currentIntersection = (this._currentIntersection + 1) % this._intersections.Length;

      this.DrawModifiedFeature();
      this.UpdateMatrixFromMembers();
    }

    /// <summary>
    /// Clears all state and drawings, then asks for the base element and, if it is defined, the
    /// feature and vertex. Returns false only when the interactive test fails or the user aborts.
    /// </summary>
    protected override bool ClickNew()
    {
      if (!this.MapOperations.TestForSelectOperationInteractive())
        return false;

      this._currentIntersection = -1;

      // Resets the element, shifts, feature, vertex and candidates before anything is drawn, so
      // nothing from the previous construction remains.
      this._eb.Element = new Element.Undefined();
      this._eb.ShiftElement = 0;
      this._eb.ShiftP1 = 0.0;
      this._eb.ShiftP2 = 0.0;
      this._feature = null;
      this._indexToMove = -1;

      this._intersections = new Point3D[0];
      this._modified = null;

      // The reset state is pushed into the grid and the information text is cleared before the
      // interactive selection starts.
      this.UpdateMatrixFromMembers();
      this.SetInformationText(null);

      this.MapOperations.RemoveAllFeatures();

      Feature baseElement;
      bool abortbut;
      // This SelectFeature overload returns the base element and the feature it came from.
      // SetFidAndFclass records that feature for the report.
      this._eb.Element = this.MapOperations.SelectFeature(Properties.Resources.SelectBaseElement, out baseElement, out abortbut);
      if (abortbut || this.MapOperations.IsDisposed)
        return false;
      this._eb.SetFidAndFclass(baseElement);
      this.MapOperations.DrawElementConditionally(this._eb.Element,
        string.Format(Properties.Resources.LabelElement, ""),
        true,
        string.Format(Properties.Resources.LabelPoint, "1"),
        string.Format(Properties.Resources.LabelPoint, "2"),
        HT_KEY_ELEMENT
      );


      // The feature is requested only for a defined base element. Otherwise _feature stays null
      // and the reset branch below runs.
      if (!(this._eb.Element is Element.Undefined))
      {
        bool newpoint;
        this._feature = this.MapOperations.SelectFeature(Properties.Resources.SelectFeature, out this._indexToMove, out newpoint, out abortbut);
        if (abortbut || this.MapOperations.IsDisposed)
          return false;
        if (!newpoint)
          this._indexToMove++;
      }

      if (this._feature != null && this._feature.Locked)
      {
        this.Application.MessageBox(Properties.Resources.FeatureLocked);
        this._feature = null;
      }

      if (this._feature == null ||
        this._feature.FeatureClass.Type != FeatureClassType.LineString ||
        this._feature.Geometry == null)
      {
        this._indexToMove = -1;
        this.SetComboBoxFixed(null);
        this._original = null;
      }
      else
      {
        this.SetComboBoxFixed(this._feature);
        this._original = (LineString)this._feature.Geometry;
      }

      // Returns true even when no feature was chosen, so the form still opens and the user can
      // pick one later.
      this.CalculateAndDraw();
      this.UpdateMatrixFromMembers();
      this.BringToFront();
      return true;
    }

    /// <summary>
    /// Recalculates from whatever the user typed into the grid.
    /// </summary>
    private void ClickCalculate(object sender, InteractionEventArgs e)
    {
      if (!this.MapOperations.TestForSelectOperationInteractive())
        return;
      this.UpdateMembersFromMatrix();

      this.CalculateAndDraw();
      this.UpdateMatrixFromMembers();
    }

    /// <summary>
    /// Same read, calculate and write sequence as ClickCalculate, but without the interactive
    /// selection test.
    /// </summary>
    protected override void ClickUpdateGraphic()
    {
      this.UpdateMembersFromMatrix();
      this.CalculateAndDraw();
      this.UpdateMatrixFromMembers();
    }

    /// <summary>
    /// Writes _modified into the feature, creates a report row, and recalculates from the stored
    /// geometry. If no insert function is selected, it returns without saving.
    /// </summary>
    protected override void ClickSave()
    {
      try
      {
        System.Func<Graphic.Geometry, Data.Feature> insertFunction = this.GetSelectedInsertFunction();

        if (insertFunction == null)
          return;

        // Saving needs both a valid vertex and a candidate geometry.
        if (this._indexToMove != -1 && this._modified != null)
        {
          this._feature.Geometry = this._modified;
          // UpdateFeature takes the feature by reference. Only when it reports success are the
          // report, the new baseline and the recalculation done.
          if (this._feature.FeatureClass.UpdateFeature(ref this._feature, true, true))
          {
            List<Feature> list = new List<Feature>();
            list.Add(this._feature);
            // CreateReport must run before _original is replaced, because it reads the old vertex
            // position from _original.
            this.CreateReport(list);
            this._original = this._modified;
            this.CalculateAndDraw();
            this.UpdateMatrixFromMembers();
            this.SetInformationText(Properties.Resources.FeaturesUpdated);
          }
        }
      }

      catch (System.Exception e)
      {
        // Exceptions that HandleException does not handle are rethrown unchanged.
        if (!Forms.Extensions.HandleException(e, this.Document, Properties.Resources.Construct))
          throw;
      }
    }

    /// <summary>
    /// Writes one snap-trim report row for each feature, with the new vertex, the old vertex from
    /// _original and the distance between them.
    /// </summary>
    private void CreateReport(IList features)
    {
      foreach (Feature feature in features)
      {
        string reportDescr = Properties.Resources.TitleSnapTrim;
        // Stays NaN when the feature geometry is not a line string.
        Point3D gc = new Point3D(double.NaN, double.NaN, 0);
        LineString line = feature.Geometry as LineString;
        if (line != null)
          gc = new Point3D(((Autodesk.Map.IM.Graphic.Point)line[this._indexToMove]).X, ((Autodesk.Map.IM.Graphic.Point)line[this._indexToMove]).Y, ((Autodesk.Map.IM.Graphic.Point)line[this._indexToMove]).Z);

        Point3D oldPoint = null;
        if (this._original != null)
          oldPoint = new Point3D(((Autodesk.Map.IM.Graphic.Point)this._original[this._indexToMove]).X, ((Autodesk.Map.IM.Graphic.Point)this._original[this._indexToMove]).Y, ((Autodesk.Map.IM.Graphic.Point)this._original[this._indexToMove]).Z);

        // The distance is 3D between the old and new vertex; (0,0,0) to (3,4,0) gives 5. It is 0
        // when no old point exists. The tangent is always sent as undefined.
        long reportKey = Report.InsertTBReportSnapTrim(this.Document, reportDescr, 0, this.OmegaGui, gc,
          this._eb.FcName, this._eb.Fid, this._eb.P1, this._eb.P2, this._feature.FeatureClass.Caption,
          feature.FID,
          oldPoint,
          new Point3D(double.NaN, double.NaN, double.NaN), // Tangent
          oldPoint == (Point3D)null || gc == (Point3D)null ? 0.0 : oldPoint.Distance3D(gc),
          "without splitting",
          this.Clockwise ? "Clockwise" : "Counter-clockwise",
          this.GuiUnit.ToString(),
          this.Precision);
      }
    }

    /// <summary>
    /// Reverses the base element's direction, then recalculates the shifted element and the
    /// intersections from the reversed element.
    /// </summary>
    private void ClickSwitch(object sender, InteractionEventArgs e)
    {
      this.UpdateMembersFromMatrix();
      this._eb.Element = this._eb.Element.Reversed();
      this.CalculateAndDraw();
      this.UpdateMatrixFromMembers();
    }
    #endregion

    #endregion

    #region Implementation of Matrix

    /// <summary>
    /// Builds the grid: seven columns, the ElementBlock rows, and the read-only rows for the vertex
    /// and its moved position. It also attaches the button cells that start interactions.
    /// </summary>
    private void InitializeMatrix()
    {

      // Row and column lookups are cleared and the grid is reduced to one row before the rows and
      // columns are added again.
      this.htRows.Clear();
      this.htColumns.Clear();
      this.matrix.RowCount = 1;
      this.matrix.ColCount = 0;

      // The context menu reuses the Elements menu items, so both menus start the same handlers.
      Menu lmenu = this.matrix.ContextMenu;
      lmenu.MenuItems.Add(this.menuElementsElement, Properties.Resources.MenuElement);
      lmenu.MenuItems.Add(new MenuItem(), "-");
      lmenu.MenuItems.Add(this.menuElementsPoint1, Properties.Resources.MenuPointOne);
      lmenu.MenuItems.Add(this.menuElementsPoint2, Properties.Resources.MenuPointTwo);
      lmenu.MenuItems.Add(new MenuItem(), "-");
      lmenu.MenuItems.Add(this.menuElementsNewFeature, Properties.Resources.MenuFeatureTobeModified);
      lmenu.MenuItems.Add(this.menuElementsNewPoint, Properties.Resources.MenuPointToBeMoved);
      lmenu.MenuItems.Add(new MenuItem(), "-");
      lmenu.MenuItems.Add(this.menuCalculateIntersection, Properties.Resources.MenuCalculate);

      this.matrix.BorderStyle = BorderStyle.Fixed3D;

      this.AddColumn(HT_KEY_NAME_OF_ROWS, "", 120);
      this.AddColumn(HT_KEY_X_COORDINATE, Properties.Resources.MatrixEasting, 120);
      this.AddColumn(HT_KEY_Y_COORDINATE, Properties.Resources.MatrixNorthing, 120);
      this.AddColumn(HT_KEY_Z_COORDINATE, Properties.Resources.MatrixElevation, 120);
      this.AddColumn(HT_KEY_OFFSET, Properties.Resources.MatrixOffset, 120);
      this.AddColumn(HT_KEY_RADIUS, Properties.Resources.MatrixRadius, 120);
      this.AddColumn(HT_KEY_TANGENT, Properties.Resources.MatrixAzimuth, 120);

      // The same column set is given to the ElementBlock and coloured in the read-only rows below.
      int[] propertycolumns = new int[]{
                       HT_KEY_NAME_OF_ROWS,
                       HT_KEY_X_COORDINATE,
                       HT_KEY_Y_COORDINATE,
                       HT_KEY_Z_COORDINATE,
                       HT_KEY_OFFSET,
                       HT_KEY_RADIUS,
                       HT_KEY_TANGENT
                     };

      this._eb = new MatrixForm.ElementBlock(this,
                  new int[] { HT_KEY_ELEMENT, HT_KEY_POINT_1, HT_KEY_POINT_2 },
                  propertycolumns,
                  new string[] { Properties.Resources.MatrixElement, string.Format(Properties.Resources.MatrixPoint, "1"), string.Format(Properties.Resources.MatrixPoint, "2") },
                  -1);

      /*===================== Readonly rows ===================*/

      this.AddRow(HT_KEY_READONLY_ROW, "", "", true);
      // The title row repeats the column names under the ElementBlock rows, with offset shown as
      // index and tangent shown as value.
      this.AddRow(HT_KEY_COLNAMES_TOO, "", "", true);
      this.AddRow(HT_KEY_POINT_TO_MOVE, Properties.Resources.MatrixPointP, "", true);
      this.AddRow(HT_KEY_MOVED_POINT, Properties.Resources.MatrixMovedP, "", true);

      MatrixCell cell;

      foreach (int keyCol in propertycolumns)
      {
        cell = this.GetCell(HT_KEY_READONLY_ROW, keyCol);
        cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_ROW;

        cell = this.GetCell(HT_KEY_COLNAMES_TOO, keyCol);
        cell.BackColor = MatrixForm.BACKCOLOR_OF_TITLE_ROW;
        cell.ForeColor = MatrixForm.FORECOLOR_OF_TITLE_ROW;
      }

      this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_X_COORDINATE, Properties.Resources.MatrixEasting);
      this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_Y_COORDINATE, Properties.Resources.MatrixNorthing);
      this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_Z_COORDINATE, Properties.Resources.MatrixElevation);
      this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_OFFSET, Properties.Resources.MatrixIndex);
      this.SetField(HT_KEY_COLNAMES_TOO, HT_KEY_TANGENT, Properties.Resources.MatrixValue);

      // Only the vertex index cell is editable; UpdateMembersFromMatrix reads it back.
      cell = this.GetCell(HT_KEY_POINT_TO_MOVE, HT_KEY_OFFSET);
      cell.BackColor = MatrixForm.BACKCOLOR_OF_EDITABLE_CELL;
      cell.Readonly = false;

      // The radius column holds the labels for the FID and class values written into the tangent
      // column.
      this.SetField(HT_KEY_POINT_TO_MOVE, HT_KEY_RADIUS, Properties.Resources.MatrixFid);
      this.SetField(HT_KEY_MOVED_POINT, HT_KEY_RADIUS, Properties.Resources.FeatureClass);

      // Button cells show a web icon path in the web product and an image in the desktop product.
      // Clicking the base-element name highlights it.
      cell = this.GetCell(HT_KEY_ELEMENT, HT_KEY_NAME_OF_ROWS);
      cell.Button = true;
      cell.ButtonClick += new System.EventHandler(this.cell_HighlightElementClick);
      if (ProductInfo.CurrentlyRunning == Product.Web)
        cell.WebIconFilePath = MatrixForm.WebHighlightImgName;
      else
      {
        cell.Desktop.Button.Image = this.Highlight;
        cell.Desktop.Button.Text = String.Empty;
      }

      // The Y cell of the vertex row picks a new vertex on the map.
      cell = this.GetCell(HT_KEY_POINT_TO_MOVE, HT_KEY_Y_COORDINATE);
      cell.Button = true;
      cell.ButtonClick += new System.EventHandler(this.cell_NewPointClick);
      if (ProductInfo.CurrentlyRunning == Product.Web)
        cell.WebIconFilePath = MatrixForm.WebGetGeometryImgName;
      else
      {
        cell.Desktop.Button.Image = this.GetGeometry;
        cell.Desktop.Button.Text = String.Empty;
      }

      // In the vertex row, the radius cell highlights the modified feature and the tangent cell
      // picks a new feature.
      cell = this.GetCell(HT_KEY_POINT_TO_MOVE, HT_KEY_RADIUS);
      cell.Button = true;
      cell.ButtonClick += new System.EventHandler(this.cell_HighlightConstructedFeatureClick);
      if (ProductInfo.CurrentlyRunning == Product.Web)
        cell.WebIconFilePath = MatrixForm.WebHighlightImgName;
      else
      {
        cell.Desktop.Button.Image = this.Highlight;
        cell.Desktop.Button.Text = String.Empty;
      }

      cell = this.GetCell(HT_KEY_POINT_TO_MOVE, HT_KEY_TANGENT);
      cell.Button = true;
      cell.ButtonClick += new System.EventHandler(this.cell_NewFeatureClick);
      if (ProductInfo.CurrentlyRunning == Product.Web)
        cell.WebIconFilePath = MatrixForm.WebGetGeometryImgName;
      else
      {
        cell.Desktop.Button.Image = this.GetGeometry;
        cell.Desktop.Button.Text = String.Empty;
      }

      // The name cell of the moved row highlights the new vertex.
      cell = this.GetCell(HT_KEY_MOVED_POINT, HT_KEY_NAME_OF_ROWS);
      cell.Button = true;
      cell.ButtonClick += new System.EventHandler(this.cell_HighlightConstructedClick);
      if (ProductInfo.CurrentlyRunning == Product.Web)
        cell.WebIconFilePath = MatrixForm.WebHighlightImgName;
      else
      {
        cell.Desktop.Button.Image = this.Highlight;
        cell.Desktop.Button.Text = String.Empty;
      }

      // The Y cell of the moved row steps to the next intersection candidate.
      cell = this.GetCell(HT_KEY_MOVED_POINT, HT_KEY_Y_COORDINATE);
      cell.Button = true;
      cell.ButtonClick += new System.EventHandler(this.cell_NextMovedClick);
      if (ProductInfo.CurrentlyRunning == Product.Web)
        cell.WebIconFilePath = MatrixForm.WebSwitchImageName;
      else
      {
        cell.Desktop.Button.Image = this.SwitchImage;
        cell.Desktop.Button.Text = String.Empty;
      }
    }

    #endregion

    #region MatrixForm Menu and ToolBar Accomodations

    /// <summary>
    /// The base menus are built first; the highlight and element items are then appended to them.
    /// </summary>
    protected override void MatrixForm_InitMenu(object sender, MenuEventArgs e)
    {
      base.MatrixForm_InitMenu(sender, e);

      this.menuView.MenuItems.Add(this.menuViewHighlightElement, Properties.Resources.MenuHighlightElement);
      this.menuView.MenuItems.Add(new MenuItem(), "-");
      this.menuView.MenuItems.Add(this.menuViewHighlightConstructedPoint, Properties.Resources.MenuHighlightConstructedPoint);
      this.menuView.MenuItems.Add(this.menuViewHighlightConstructedFeature, Properties.Resources.MenuHighlightConstructedFeature);
      this.menuElements.MenuItems.Add(this.menuElementsElement, Properties.Resources.MenuElement);
      this.menuElements.MenuItems.Add(this.menuElementsPoint1, Properties.Resources.MenuPointOne);
      this.menuElements.MenuItems.Add(this.menuElementsPoint2, Properties.Resources.MenuPointTwo);
      this.menuElements.MenuItems.Add(this.menuElementsNewFeature, Properties.Resources.MenuNewFeature);
      this.menuElements.MenuItems.Add(this.menuElementsNewPoint, Properties.Resources.MenuNewPoint);
    }

    /// <summary>
    /// The toolbar buttons are added before the base Load handler runs.
    /// </summary>
    protected override void MatrixForm_Load(object sender, System.EventArgs e)
    {
      this.baseToolBarDef.Buttons.Add(this.tbbNew, "ConstructNew", Properties.Resources.MenuNew);
      this.baseToolBarDef.Buttons.Add(this.tbbSave, "ConstructSave", Properties.Resources.MenuSave);
      this.baseToolBarDef.Buttons.Add(this.tbbCalculate, "ConstructCalculate", Properties.Resources.MenuCalculate);
      this.baseToolBarDef.Buttons.Add(this.tbbElement, "ConstructElement", Properties.Resources.MenuElement);
      this.baseToolBarDef.Buttons.Add(this.tbbPoint1, "ConstructPoint1", Properties.Resources.MenuPointOne);
      this.baseToolBarDef.Buttons.Add(this.tbbPoint2, "ConstructPoint2", Properties.Resources.MenuPointTwo);
      this.baseToolBarDef.Buttons.Add(this.tbbNewPoint, "ConstructNewPoint", Properties.Resources.MenuNewPoint);
      this.baseToolBarDef.Buttons.Add(this.tbbSwitch, "ConstructSwitch", Properties.Resources.MenuSwitch);
      this.baseToolBarDef.Buttons.Add(this.tbbInfo, "ConstructInfo", Properties.Resources.MenuInfo);

      base.MatrixForm_Load(sender, e);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Alt+F picks a new feature. P, with any modifiers, picks a new vertex.
    /// </summary>
    protected override void TextBox_KeyDown(object sender, KeyEventArgs e)
    {

      switch (e.KeyCode)
      {
        case Keys.F:
          if (e.Alt)
            this.Application.Interaction(new InteractionEventHandler(this.ClickNewFeature));
          break; ;
        case Keys.P:
          this.Application.Interaction(new InteractionEventHandler(this.ClickNewPoint));
          break; ;
      }
    }

    #endregion

    #region ToolBar Event Handlers

    /// <summary>
    /// Toolbar handlers start their actions through Application.Interaction. The element and point
    /// buttons call the ElementBlock's own handlers.
    /// </summary>
    private void tbbNewPoint_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNewPoint));
    }

    private void tbbElement_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this._eb.ElementClick));
    }

    private void tbbPoint1_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this._eb.Point1Click));
    }

    private void tbbPoint2_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this._eb.Point2Click));
    }

    private void tbbCalculate_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickCalculate));
    }

    private void tbbNew_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNew));
    }

    private void tbbSave_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickSave));
    }

    private void tbbConstructedPoint_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNewPoint));
    }

    private void tbbSwitch_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickSwitch));
    }

    private void tbbInfo_Click(object sender, System.EventArgs e)
    {
    }
    #endregion

    #region Menu Event Handlers

    /// <summary>
    /// Menu and button handlers start the same Click methods as the toolbar, through
    /// Application.Interaction.
    /// </summary>
    private void menuViewHighlightConstructedPoint_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickHighlightConstructedPoint));
    }

    private void menuViewHighlightConstructedFeature_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickHighlightConstructedFeature));
    }

    private void menuViewHighlightElement_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickHighlightElement));
    }

    private void menuElementsElement_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this._eb.ElementClick));
    }

    private void menuElementsPoint1_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this._eb.Point1Click));
    }

    private void menuElementsPoint2_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this._eb.Point2Click));
    }

    private void menuElementsNewPoint_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNewPoint));
    }

    protected override void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickCalculate));
    }

    private void buttonCalculate_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickCalculate));
    }

    private void buttonNew_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNew));
    }

    private void buttonSaveFeatureBis_Click(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickSave));
    }
    #endregion

    #region Matrix Event Handlers

    /// <summary>
    /// The grid button cells start the highlight, pick and next-candidate actions through
    /// Application.Interaction.
    /// </summary>
    private void cell_HighlightElementClick(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickHighlightElement));
    }

    private void cell_HighlightConstructedFeatureClick(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickHighlightConstructedFeature));
    }

    private void cell_HighlightConstructedClick(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickHighlightConstructedPoint));
    }

    private void cell_NewFeatureClick(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNewFeature));
    }

    private void cell_NewPointClick(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNewPoint));
    }

    private void cell_NextMovedClick(object sender, System.EventArgs e)
    {
      this.Application.Interaction(new InteractionEventHandler(this.ClickNextMoved));
    }

    #endregion

    /// <summary>
    /// Applies the resource settings to the feature-class combo box and sets the container name.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnapTrimFormWithMatrix));
      resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
      this.ContainerName = "SnapTrimFormWithMatrix";
    }
  }
}
