/*
 * A document-bound form lets the user pick an area on the map and then opens a dialog on the
 * features of the feature class selected in the document tree that lie in that area. The area can
 * be a point with a radius, a polygon or a rectangle. Load records the feature class name, and the
 * radio buttons switch the selection type. The select button runs a map interaction that stores
 * the picked shape in mSelectedGeometry and lists its coordinates. The dialog button turns that
 * shape into a spatial query, opens the dialog with the matching ids and closes the form, so Load
 * and a successful pick must both come before it.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Forms.Utils.My.Resources;

namespace Autodesk.Map.IM.Forms.Utils
{
    internal class SpatialSelection : DocumentForm
    {
        [AccessedThroughProperty("ListGeometry")]
        ListBox _ListGeometry;
        [AccessedThroughProperty("ButtonDialog")]
        Button _ButtonDialog;
        [AccessedThroughProperty("ButtonClose")]
        Button _ButtonClose;
        [AccessedThroughProperty("LabelFeatureClass")]
        System.Windows.Forms.Label _LabelFeatureClass;
        [AccessedThroughProperty("LabelGeometry")]
        System.Windows.Forms.Label _LabelGeometry;
        [AccessedThroughProperty("TextRadius")]
        TextBox _TextRadius;
        [AccessedThroughProperty("LabelRadius")]
        System.Windows.Forms.Label _LabelRadius;
        [AccessedThroughProperty("GroupBox1")]
        GroupBox _GroupBox1;
        [AccessedThroughProperty("CheckRectangle")]
        RadioButton _CheckRectangle;
        [AccessedThroughProperty("CheckPolygon")]
        RadioButton _CheckPolygon;
        [AccessedThroughProperty("CheckPoint")]
        RadioButton _CheckPoint;
        [AccessedThroughProperty("btnHelp")]
        Button _btnHelp;
        [AccessedThroughProperty("ButtonSelect")]
        Button _ButtonSelect;

        /// <summary>
        /// True only while ButtonSelect_Click is collecting geometry from the map; it is read from
        /// outside through IsRunning.
        /// </summary>
        bool mIsRunning;
        /// <summary>
        /// The shape picked by the last interaction, or null. It becomes null when a pick is
        /// cancelled or when the selection type changes.
        /// </summary>
        Graphic.Geometry mSelectedGeometry;
        /// <summary>
        /// Captured in SpatialSelection_Load and later used as the key into
        /// Document.Connection.FeatureClasses when the query is built.
        /// </summary>
        string mFeatureClassName;
        /// <summary>
        /// Starts as Rectangle to match CheckRectangle, which InitializeComponent creates already
        /// checked.
        /// </summary>
        SelectionType currentSelectionType = SelectionType.Rectangle;

        internal virtual ListBox ListGeometry
        {
            get { return _ListGeometry; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _ListGeometry = value; }
        }

        /// <summary>
        /// Like the other wired properties, the setter removes ButtonDialog_Click from the old
        /// button and adds it to the new one. Replacing the control therefore never leaves the
        /// handler on a discarded button or attaches it twice.
        /// </summary>
        internal virtual Button ButtonDialog
        {
            get { return _ButtonDialog; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(ButtonDialog_Click);
                var control = _ButtonDialog;
                if (control != null)
                {
                    control.Click -= handler;
                }

                _ButtonDialog = value;
                control = _ButtonDialog;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual Button ButtonClose
        {
            get { return _ButtonClose; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(ButtonClose_Click);
                var control = _ButtonClose;
                if (control != null)
                {
                    control.Click -= handler;
                }

                _ButtonClose = value;
                control = _ButtonClose;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual System.Windows.Forms.Label LabelFeatureClass
        {
            get { return _LabelFeatureClass; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelFeatureClass = value; }
        }

        internal virtual System.Windows.Forms.Label LabelGeometry
        {
            get { return _LabelGeometry; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelGeometry = value; }
        }

        internal virtual TextBox TextRadius
        {
            get { return _TextRadius; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _TextRadius = value; }
        }

        internal virtual System.Windows.Forms.Label LabelRadius
        {
            get { return _LabelRadius; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelRadius = value; }
        }

        internal virtual GroupBox GroupBox1
        {
            get { return _GroupBox1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _GroupBox1 = value; }
        }

        /// <summary>
        /// Clicking this option goes to CheckRectangle_Click, which may discard the stored
        /// geometry.
        /// </summary>
        internal virtual RadioButton CheckRectangle
        {
            get { return _CheckRectangle; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(CheckRectangle_Click);
                var control = _CheckRectangle;
                if (control != null)
                {
                    control.Click -= handler;
                }

                _CheckRectangle = value;
                control = _CheckRectangle;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual RadioButton CheckPolygon
        {
            get { return _CheckPolygon; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(CheckPolygon_Click);
                var control = _CheckPolygon;
                if (control != null)
                {
                    control.Click -= handler;
                }

                _CheckPolygon = value;
                control = _CheckPolygon;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual RadioButton CheckPoint
        {
            get { return _CheckPoint; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(CheckPoint_Click);
                var control = _CheckPoint;
                if (control != null)
                {
                    control.Click -= handler;
                }

                _CheckPoint = value;
                control = _CheckPoint;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        internal virtual Button btnHelp
        {
            get { return _btnHelp; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(btnHelp_Click);
                var control = _btnHelp;
                if (control != null)
                {
                    control.Click -= handler;
                }

                _btnHelp = value;
                control = _btnHelp;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

        /// <summary>
        /// This wires ButtonSelect_Click_Handler and not ButtonSelect_Click, because
        /// ButtonSelect_Click takes InteractionEventArgs and has to be started through
        /// Application.Interaction.
        /// </summary>
        internal virtual Button ButtonSelect
        {
            get { return _ButtonSelect; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(ButtonSelect_Click_Handler);
                var control = _ButtonSelect;
                if (control != null)
                {
                    control.Click -= handler;
                }

                _ButtonSelect = value;
                control = _ButtonSelect;
                if (control != null)
                {
                    control.Click += handler;
                }
            }
        }

         /// <summary>
         /// Creates every control through its property, so the setters attach the click handlers as
         /// a side effect. Text and layout come from the form's resources under each control's
         /// name. The radio buttons and the radius label and text box are placed inside GroupBox1,
         /// and the remaining controls go directly on the form.
         /// </summary>
         void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SpatialSelection));
            ListGeometry = new ListBox();
            ButtonDialog = new Button();
            ButtonClose = new Button();
            LabelFeatureClass = new System.Windows.Forms.Label();
            LabelGeometry = new System.Windows.Forms.Label();
            TextRadius = new TextBox();
            LabelRadius = new System.Windows.Forms.Label();
            GroupBox1 = new GroupBox();
            CheckRectangle = new RadioButton();
            CheckPolygon = new RadioButton();
            CheckPoint = new RadioButton();
            ButtonSelect = new Button();
            btnHelp = new Button();

            // ListGeometry
            resources.ApplyResources(ListGeometry, "ListGeometry");
            ListGeometry.TabIndex = 1;

            // ButtonDialog
            resources.ApplyResources(ButtonDialog, "ButtonDialog");
            ButtonDialog.TabIndex = 4;

            // ButtonClose
            resources.ApplyResources(ButtonClose, "ButtonClose");
            ButtonClose.TabIndex = 5;

            // LabelFeatureClass
            resources.ApplyResources(LabelFeatureClass, "LabelFeatureClass");
            LabelFeatureClass.TabIndex = 6;
            LabelFeatureClass.TabStop = true;

            // LabelGeometry
            resources.ApplyResources(LabelGeometry, "LabelGeometry");
            LabelGeometry.TabIndex = 7;
            LabelGeometry.TabStop = true;

            // TextRadius
            resources.ApplyResources(TextRadius, "TextRadius");
            TextRadius.TabIndex = 8;

            // LabelRadius
            resources.ApplyResources(LabelRadius, "LabelRadius");
            LabelRadius.TabIndex = 9;
            LabelRadius.TabStop = true;

            // GroupBox1
            GroupBox1.Controls.Add(CheckRectangle);
            GroupBox1.Controls.Add(CheckPolygon);
            GroupBox1.Controls.Add(CheckPoint);
            GroupBox1.Controls.Add(LabelRadius);
            GroupBox1.Controls.Add(TextRadius);
            resources.ApplyResources(GroupBox1, "GroupBox1");
            GroupBox1.TabIndex = 10;

            // CheckRectangle
            CheckRectangle.AllowClickEvent = true;
            CheckRectangle.Checked = true;
            resources.ApplyResources(CheckRectangle, "CheckRectangle");
            CheckRectangle.TabIndex = 2;
            CheckRectangle.TabStop = true;

            // CheckPolygon
            CheckPolygon.AllowClickEvent = true;
            resources.ApplyResources(CheckPolygon, "CheckPolygon");
            CheckPolygon.TabIndex = 1;

            // CheckPoint
            CheckPoint.AllowClickEvent = true;
            resources.ApplyResources(CheckPoint, "CheckPoint");

            // ButtonSelect
            resources.ApplyResources(ButtonSelect, "ButtonSelect");
            ButtonSelect.TabIndex = 11;

            // btnHelp
            resources.ApplyResources(btnHelp, "btnHelp");

            // SpatialSelection
            ClientSize = new System.Drawing.Size(490, 360);
            ContainerName = "SpatialSelection";
            Controls.Add(ButtonSelect);
            Controls.Add(GroupBox1);
            Controls.Add(LabelGeometry);
            Controls.Add(LabelFeatureClass);
            Controls.Add(ButtonClose);
            Controls.Add(ButtonDialog);
            Controls.Add(ListGeometry);
            Controls.Add(btnHelp);
            resources.ApplyResources(this, "$this");
        }

        /// <summary>
        /// Load is subscribed before the controls exist, but it only fires later, once
        /// InitializeComponent has created LabelFeatureClass. In the web host the size is then
        /// forced to 503 by 388.
        /// </summary>
        public SpatialSelection(Document document) : base(document)
        {
            Load += new EventHandler(SpatialSelection_Load);
            mIsRunning = false;
            InitializeComponent();                                                  // This call is required by the Windows Form Designer.
            this.ReLayoutUnderHiPPI();                                              // Support for HiDPI devices.
            if (this.IsWeb)
            {
                this.Width = 503;
                this.Height = 388;
            }
        }

        public bool IsRunning
        {
            get { return mIsRunning; }
        }

        /// <summary>
        /// When the form is hosted in a desktop, that host is closed before the form itself.
        /// </summary>
        private void CloseForm()
        {
            if (this.IsDesktop)
                this.Desktop.Close();
            this.Close();
        }

        private void ButtonClose_Click(object sender, System.EventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// Precondition: the document's selected tree item must be a feature class. The direct cast
        /// throws otherwise, and a null item fails at fc.Name.
        /// </summary>
        void SpatialSelection_Load(object sender, EventArgs e)
        {
            var fc = (Data.FeatureClass)this.Document.SelectedTreeItem;
            mFeatureClassName = fc.Name;
            LabelFeatureClass.Text = string.Format(Resources.selectedFeatureClass, mFeatureClassName);
        }

        /// <summary>
        /// Without a picked shape only a message is shown. Otherwise the query strategy depends on
        /// the selection type and on whether the class is 2D or 3D. The form closes only when
        /// okToProceed survives, so an invalid radius leaves it open for correction.
        /// </summary>
        private void ButtonDialog_Click(object sender, System.EventArgs e)
        {
            if (mSelectedGeometry == null)
            {
                Application.MessageBox((Resources.selectAreaFirst));
            }
            else
            {
                var treeNodeCookie = "";                                        // Blank out the treeNodeCookie which is used for Dialog Replay 
                List<Autodesk.Map.IM.Data.FcFidPair> oids = null;

                var featClass = this.Document.Connection.FeatureClasses[mFeatureClassName];

                bool okToProceed = true;
                if (CheckPoint.Checked)
                {
                    bool invalidInput = false;
                    try
                    {
                        // Conversion.Val reads the leading number of the text, so "12.6m" gives
                        // 12.6 and rounds to 13, while "abc" gives 0. The checked cast throws
                        // OverflowException for values outside the long range. The rounded value
                        // is written back so the box shows the radius that was actually used.
                        long radius = checked((long) Math.Round(Conversion.Val(TextRadius.Text)));
                        TextRadius.Text = radius.ToString();
                        // A radius of zero or less is rejected, which also covers text that does
                        // not start with a number.
                        if (radius > 0)
                        {
                            // For a 2D class, the whole distance test is handed to the data layer
                            // as one WithinDistance condition.
                            if (featClass.Dimensions == 2)
                            {
                                var condition = Data.DAL.Queries.Condition.WithinDistance(featClass.Attributes.Geometry, mSelectedGeometry, radius);
                                oids = (List<Autodesk.Map.IM.Data.FcFidPair>)GetFeaturesFromQuery(ref featClass, ref condition);
                            }
                            else
                            {
                                // we need to implement only a part of the  WITHINDISTANCE 
                                var withinDistance2D = mSelectedGeometry.WithinDistance2DPredicate(radius);

                                // Create a bounding cube that is radius larger in x- & y-directions
                                var boundingCube = mSelectedGeometry.Bounds;
                                // Worked example: a point at (100, 200) with radius 5 gives a cube
                                // from x 95 to 105 and y 195 to 205, spanning the class's full Z
                                // range. The cube only narrows the candidates, and
                                // withinDistance2D then makes the exact 2D decision for each
                                // feature.
                                boundingCube = new Graphic.BoundingCube(boundingCube.MinX - radius, boundingCube.MinY - radius, featClass.MinZ,
                                                                        boundingCube.MaxX + radius, boundingCube.MaxY + radius, featClass.MaxZ);
                                oids = new List<Autodesk.Map.IM.Data.FcFidPair>();
                                foreach (var feature in featClass.GetFeatures(Data.DAL.Queries.Condition.SpatialFilter(featClass.Attributes.Geometry, boundingCube)))
                                {
                                    var geometry = feature.Geometry;
                                    if (withinDistance2D(geometry))
                                    {
                                        oids.Add(new Autodesk.Map.IM.Data.FcFidPair(feature));
                                    }
                                }
                            }
                        }
                        else
                        {
                            invalidInput = true;
                        }
                    }
                    catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
                    {
                        invalidInput = true;
                    }

                    if (invalidInput)
                    {
                        Application.MessageBox((Resources.invalidRadius));
                        okToProceed = false;
                    }
                }
                else if (CheckPolygon.Checked | CheckRectangle.Checked)
                {
                    // This cast relies on both the polygon and the rectangle pick storing a
                    // Graphic.Polygon. The type-switch handlers clear the geometry, so a picked
                    // point never reaches this branch as a polygon filter.
                    var spatialFilterGeometry = (Graphic.Polygon)mSelectedGeometry;
                    Graphic.Geometry intersectionTestGeometry = spatialFilterGeometry;
                    // If the polygon is not valid at the class tolerance, its bounding box takes
                    // its place for the containment and predicate tests. In the 2D query below,
                    // the overlap and covered-by conditions still use the original shape.
                    if (!spatialFilterGeometry.IsValid(featClass.Tolerance)) 
                        intersectionTestGeometry = spatialFilterGeometry.Bounds;

                    if (featClass.Dimensions == 2)
                    {
                        // The three conditions are combined with OR. A feature matches if it lies
                        // inside the area, overlaps or touches its boundary, or is covered by it.
                        var condition = Data.DAL.Queries.Condition.Inside(featClass.Attributes.Geometry, intersectionTestGeometry) |
                                        Data.DAL.Queries.Condition.OverlapBdyIntersect(featClass.Attributes.Geometry, mSelectedGeometry) |
                                        Data.DAL.Queries.Condition.CoveredBy(featClass.Attributes.Geometry, mSelectedGeometry);

                        oids = (List<Autodesk.Map.IM.Data.FcFidPair>)GetFeaturesFromQuery(ref featClass, ref condition);
                    }
                    else
                    {                                                               // featClass.Dimensions == 3
                        // Find the relationships in 2 dimension
                        var contains2D = intersectionTestGeometry.Contains2DPredicate(featClass.Tolerance);
                        // These predicates are built once from the test geometry and tolerance and
                        // then applied to each candidate in the loop below.
                        var overlapBdyIntersect2D = intersectionTestGeometry.OverlapBdyIntersect2DPredicate(featClass.Tolerance);
                        var covers2D = intersectionTestGeometry.Covers2DPredicate(featClass.Tolerance);

                        // Query to DAL returns the ansower to this question:
                        // Which ones of those that SpatialIndex/Index Rtree says might be YES (within this bounding cube), are YES?
                        // These bounds should not grow too large if we are doing 2D query, because not all features can pass.
                        // This Bounding Cube has to have enough volume to avoid getting everything in the database, due to lack of index and getting byte[] values for the unused Z.
                        // This Bounding Cube has to be bounded by MinZ and MaxZ to do the query and the answer is still OK.
                        var boundingCube = intersectionTestGeometry.Bounds;
                        // Unlike the point case, the cube is not widened in x or y. Only Z is
                        // opened to the class's MinZ..MaxZ, so the filter matches on plan position
                        // alone.
                        boundingCube = new Graphic.BoundingCube(boundingCube.MinX, boundingCube.MinY, featClass.MinZ,
                                                                boundingCube.MaxX, boundingCube.MaxY, featClass.MaxZ);
                        oids = new List<Autodesk.Map.IM.Data.FcFidPair>();
                        foreach (var feature in featClass.GetFeatures(Data.DAL.Queries.Condition.SpatialFilter(featClass.Attributes.Geometry, boundingCube)))
                        {
                            var geometry = feature.Geometry;
                            // A candidate from the cube filter is kept if any of the three 2D
                            // relations holds, mirroring the OR of the 2D query.
                            if (contains2D(geometry) || overlapBdyIntersect2D(geometry) || covers2D(geometry))
                            {
                                oids.Add(new Autodesk.Map.IM.Data.FcFidPair(feature));
                            }
                        }
                    }
                }
                else
                {
                    okToProceed = false;                                                    // Select a type of input and enter correct values.
                }

                if (okToProceed)
                {
                    // An id list opens the dialog on exactly those features. Otherwise the dialog
                    // is opened by class name with the blank cookie.
                    if (oids != null)
                    {
                        Document.OpenDialog(oids);
                    }
                    else
                    {
                        Document.OpenDialog(mFeatureClassName, treeNodeCookie);
                    }

                    // The form closes only after the dialog has been opened.
                    CloseForm();
                }                
            }
        }

        /// <summary>
        /// Returns the identifiers of the features of the feature class that match the condition.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        private ICollection<Data.FcFidPair> GetFeaturesFromQuery(ref Data.FeatureClass featureClass, ref Data.DAL.Queries.Condition condition)
        {
            ICollection<Data.FcFidPair> _GetFeaturesFromQuery;
            ICollection<Data.FcFidPair> oids = new List<Data.FcFidPair>();

            // Builds SELECT FID FROM the class WHERE the condition. Each result row's first column
            // is read as a 64-bit id and paired with the class; with no matches, an empty list is
            // returned. Neither ref argument is reassigned here.
            var query = new Data.DAL.Queries.Query();
            var fid = new Data.DAL.Queries.QField(featureClass, "FID");
            query.Select(fid).From(featureClass).Where(condition);
            foreach (var record in query.Execute(featureClass.Connection))
            {
                oids.Add(new Data.FcFidPair(featureClass, (long)record.GetInt64(0)));
            }

            _GetFeaturesFromQuery = oids;
            return _GetFeaturesFromQuery;
        }
        /// <summary>
        /// The stored shape is kept only when this option is clicked again while a rectangle is
        /// already picked. Switching from another type clears both the shape and its coordinate
        /// list, because a point or polygon left over from the previous mode must not be used as
        /// the rectangle.
        /// </summary>
        private void CheckRectangle_Click(object sender, System.EventArgs e)
        {
            ButtonSelect.Text = Resources.selectRectangleMap;
            if (mSelectedGeometry == null || currentSelectionType != SelectionType.Rectangle)
            {
                mSelectedGeometry = null;
                ListGeometry.Items.Clear();
            }

            currentSelectionType = SelectionType.Rectangle;
            RadiusInput(false);
        }

        /// <summary>
        /// Same rule as the rectangle handler, but this mode also shows the radius input, which
        /// only point selection uses.
        /// </summary>
        private void CheckPoint_Click(object sender, System.EventArgs e)
        {
            ButtonSelect.Text = Resources.selectPointMap;
            if (mSelectedGeometry == null || currentSelectionType != SelectionType.Point)
            {
                mSelectedGeometry = null;
                ListGeometry.Items.Clear();
            }

            currentSelectionType = SelectionType.Point;
            RadiusInput(true);
        }

        /// <summary>
        /// Same rule as the rectangle handler for polygons; the radius input is hidden.
        /// </summary>
        private void CheckPolygon_Click(object sender, System.EventArgs e)
        {
            ButtonSelect.Text = Resources.selectPolygonMap;
            if (mSelectedGeometry == null || currentSelectionType != SelectionType.Polygon)
            {
                mSelectedGeometry = null;
                ListGeometry.Items.Clear();
            }

            currentSelectionType = SelectionType.Polygon;
            RadiusInput(false);
        }

        /// <summary>
        /// Shows or hides the radius label and text box together, so they always share the same
        /// visibility.
        /// </summary>
        private void RadiusInput(bool state)
        {
            TextRadius.Visible = state;
            LabelRadius.Visible = state;
        }

        /// <summary>
        /// Does nothing unless the map reports a connection. A desktop host is hidden while the
        /// user picks on the map and shown again afterwards; otherwise the form is refreshed and
        /// brought to the front. The chosen shape is stored even when the pick returns null, so a
        /// cancelled pick leaves no geometry and the dialog button then asks for an area first.
        /// </summary>
        private void ButtonSelect_Click(object sender, InteractionEventArgs e)
        {
            Graphic.Point p;
            Graphic.Polygon poly, rect;
            Graphic.LinePoint linePts;

            if (Document.Map.IsConnected(true))
            {
                mIsRunning = true;
                if (this.IsDesktop)
                {
                    this.Desktop.Hide();
                }
                
                // The list is cleared before picking, so it only ever describes the geometry
                // currently in mSelectedGeometry.
                ListGeometry.Items.Clear();
                if (CheckPoint.Checked)
                {
                    p = Document.Map.GetPoint(Resources.pickPoint);
                    mSelectedGeometry = p;
                    if (p != null)
                    {
                        // A point shows up as two lines, one with "x=" and one with "y=".
                        ListGeometry.Items.Add("x=" + Conversion.Val(p.X));
                        ListGeometry.Items.Add("y=" + Conversion.Val(p.Y));
                    }
                }
                else if (CheckPolygon.Checked)
                {
                    poly = Document.Map.GetPolygon(Resources.specVertex);
                    mSelectedGeometry = (Graphic.Geometry)poly;
                    if (poly != null)
                    {
                        // Each polygon vertex adds its own "x=" and "y=" lines, so the list holds
                        // twice as many entries as there are vertices.
                        foreach (var linePts2 in poly)
                        {
                            linePts = linePts2;
                            ListGeometry.Items.Add("x=" + Conversion.Val(linePts.X));
                            ListGeometry.Items.Add("y=" + Conversion.Val(linePts.Y));
                        }
                    }
                }
                else if (CheckRectangle.Checked)
                {
                    // The user picks the minimum corner first and then the maximum corner. The
                    // list then shows the four bounds of the resulting rectangle.
                    rect = Document.Map.GetRectangle(Resources.pickMinCorner, Resources.pickMaxCorner);
                    mSelectedGeometry = rect;
                    if (rect != null)
                    {
                        ListGeometry.Items.Add("xmin=" + Conversion.Val(rect.Bounds.MinX));
                        ListGeometry.Items.Add("ymin=" + Conversion.Val(rect.Bounds.MinY));
                        ListGeometry.Items.Add("xmax=" + Conversion.Val(rect.Bounds.MaxX));
                        ListGeometry.Items.Add("ymax=" + Conversion.Val(rect.Bounds.MaxY));
                    }
                }

                mIsRunning = false;
                if (this.IsDesktop) {
                    this.Desktop.Show();
                } else {
                    this.Refresh();
                    this.BringToFront();
                }
            }
        }
        /// <summary>
        /// Application.Interaction calls ButtonSelect_Click with interaction arguments, which lets
        /// the map pick run in the application's interaction context.
        /// </summary>
        private void ButtonSelect_Click_Handler(object sender, EventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(ButtonSelect_Click));
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Opens the application help at the topic named by the Help_SpatialSelection resource.
            Document.ApplicationObject.ShowHelp(Resources.Help_SpatialSelection);
        }
    }
}
