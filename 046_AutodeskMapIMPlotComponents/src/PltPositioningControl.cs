/*
 * A WinForms user control that shows a map placeholder's size and offset on paper and reports user
 * edits to them. LoadValues fills the two offset boxes and the two alignment combo boxes from the
 * placeholder feature's fixed-paper-positioning record. It derives width and height by turning the
 * feature's polygon back by the plot rotation and scaling its bounds to paper length. The
 * isUpdatingUi flag mutes the change handlers while code writes the controls, so only user edits
 * set SizeModified or OffsetModified, which also set IsDirty and raise MapPlaceHolderSizeChanged
 * or MapPlaceHolderOffsetChanged. Callers read the values back through read-only properties, which
 * give NaN for blank or unparseable boxes and null for an alignment with no selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.Plot.Components
{
    public class PltPositioningControl : UserControl
    {
        #region Private Elements
        //Helpers for Focus Exchange
        private bool isUpdatingUi;

        //Dirty Flags
        private bool isDirty;
        /// <summary>
        /// Set by the two offset boxes and by either alignment combo box, while sizeModified is set
        /// only by the width and height boxes; both are cleared together when IsDirty is set to
        /// false.
        /// </summary>
        private bool offsetModified;
        private bool sizeModified;
        #endregion

        #region Fields
        private IContainer components;
        private GroupBox groupBox1;
        private Label labelUnit2;
        private NumericUpDown numericUpDownWidth;
        private Label label3;
        private Label labelUnit1;
        private Label label1;
        private NumericUpDown numericUpDownHeight;
        private GroupBox groupBox2;
        private Label label6;
        private Label label5;
        private Label label10;
        private Label label9;
        private Label labelUnit4;
        private NumericUpDown numericUpDownVertical;
        private Label labelUnit3;
        private NumericUpDown numericUpDownHorizontal;
        private ComboBox comboBoxVerticalFrom;
        private ComboBox comboBoxHorizontalFrom;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PltPositioningControl()
        {
            // The designer caps each box at 100000, and the lines below replace those limits so
            // large loaded values fit the range; only the two offsets may go negative, while width
            // and height keep a minimum of 0.
            InitializeComponent();
            IsDirty = false;

            numericUpDownHeight.Minimum = 0;
            numericUpDownHeight.Maximum = decimal.MaxValue;
            numericUpDownHeight.Value = 0;

            numericUpDownWidth.Minimum = 0;
            numericUpDownWidth.Maximum = decimal.MaxValue;
            numericUpDownWidth.Value = 0;

            numericUpDownVertical.Minimum = decimal.MinValue;
            numericUpDownVertical.Maximum = decimal.MaxValue;
            numericUpDownVertical.Value = 0;

            numericUpDownHorizontal.Minimum = decimal.MinValue;
            numericUpDownHorizontal.Maximum = decimal.MaxValue;
            numericUpDownHorizontal.Value = 0;

            // TextChanged rather than ValueChanged, so a change is reported as the text changes,
            // before the box validates and commits its Value.
            numericUpDownHeight.TextChanged += (sender, eventArgs) => HandleSizeChanged(sender, eventArgs);
            numericUpDownWidth.TextChanged += (sender, eventArgs) => HandleSizeChanged(sender, eventArgs);
            numericUpDownVertical.TextChanged += (sender, eventArgs) => HandleOffsetChanged(sender, eventArgs);
            numericUpDownHorizontal.TextChanged += (sender, eventArgs) => HandleOffsetChanged(sender, eventArgs);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns whether any modifications to our properties were done
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            // Clearing IsDirty also clears both specific flags, and setting it to true leaves them
            // as they are; the specific setters call back here only with true, so the setters
            // never recurse into each other.
            private set
            {
                isDirty = value;
                if (value == false)
                {
                    SizeModified = false;
                    OffsetModified = false;
                }
            }
        }

        /// <summary>
        /// Returns whether size related properties were any modifications were done
        /// </summary>
        public bool SizeModified
        {
            get
            {
                return sizeModified;
            }
            // Setting true also marks the control dirty, but setting false never clears IsDirty,
            // which stays set if an offset was edited.
            private set
            {
                sizeModified = value;
                if (value) IsDirty = true;
            }
        }

        /// <summary>
        /// Returns whether offset modifications were any modifications were done
        /// </summary>
        public bool OffsetModified
        {
            get
            {
                return offsetModified;
            }
            private set
            {
                offsetModified = value;
                if (value) IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the width of the map in the paper space
        /// </summary>
        public double PaperSpaceWidth
        {
            get
            {
                // Returns NaN when the text is blank, as after ResetEntries, or does not parse as
                // a double in the current culture; the parse only checks the text, and the number
                // returned comes from Value.
                if (string.IsNullOrEmpty(numericUpDownWidth.Text))
                    return double.NaN;

                double d;
                if (double.TryParse(numericUpDownWidth.Text, out d))
                    return (double) numericUpDownWidth.Value;
                else
                    return double.NaN;
            }
        }

        /// <summary>
        /// Gets the height of the map in the paper space
        /// </summary>
        public double PaperSpaceHeight
        {
            get
            {
                if (string.IsNullOrEmpty(numericUpDownHeight.Text))
                    return double.NaN;

                double d;
                if (double.TryParse(numericUpDownHeight.Text, out d))
                    return (double) numericUpDownHeight.Value;
                else
                    return double.NaN;
            }
        }

        /// <summary>
        /// Gets the horizontal offset of the map in the paper space
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                // Same rule as PaperSpaceWidth, except that the range allows negative offsets.
                if (string.IsNullOrEmpty(numericUpDownHorizontal.Text))
                    return double.NaN;

                double d;
                if (double.TryParse(numericUpDownHorizontal.Text, out d))
                    return (double) numericUpDownHorizontal.Value;
                else
                    return double.NaN;
            }
        }

        /// <summary>
        /// Gets the vertical offset of the map in the paper space
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                if (string.IsNullOrEmpty(numericUpDownVertical.Text))
                    return double.NaN;

                double d;
                if (double.TryParse(numericUpDownVertical.Text, out d))
                    return (double) numericUpDownVertical.Value;
                else
                    return double.NaN;
            }
        }

        /// <summary>
        /// Gets the horizontal offset alignment
        /// </summary>
        public DomainEntry HorizontalOffsetAlignment
        {
            // Null when nothing is selected, as after ResetEntries, or when the selected item is
            // not a DomainEntry.
            get { return comboBoxHorizontalFrom.SelectedItem as DomainEntry; }
        }

        /// <summary>
        /// Gets the vertical offset alignment
        /// </summary>
        public DomainEntry VerticalOffsetAlignment
        {
            get { return comboBoxVerticalFrom.SelectedItem as DomainEntry; }
        }

        /// <summary>
        /// Gets the Meaureing unit of the MapView paper space dimension
        /// </summary>
        public MeasuringUnit PaperSpaceUnit
        {
            get
            {
                // The unit travels in labelUnit1.Tag, which LoadValues sets; with no tag, as after
                // ResetEntries, or a tag of another type, the result is MeasuringUnit.Unknown.
                return labelUnit1.Tag == null ||
                    !(labelUnit1.Tag is MeasuringUnit)
                    ? MeasuringUnit.Unknown
                    : (MeasuringUnit) labelUnit1.Tag;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the values and translations
        /// </summary>
        public void LoadValues(IPlotMap mapPlaceHolder)
        {
            // Cleared first so a new placeholder starts clean even if loading stops early; a null
            // placeholder leaves every box blank, no alignment selected and every flag false.
            IsDirty = false;
            ResetEntries();

            if (mapPlaceHolder == null)
                return;

            // The previous flag is kept and restored in finally, so an outer caller that already
            // set it keeps it set; while it is true, the writes below neither mark the control
            // dirty nor raise events.
            bool wasUpdatingUi = isUpdatingUi;
            try
            {
                isUpdatingUi = true; //Prevent Dirty Flagging

                IPlotConnection plotConnection = mapPlaceHolder.Connection;
                TBConnection connection = plotConnection.Connection;
                // Must run before the selections below, because a combo box can only select an
                // item that is already in its list.
                LoadDomainEntries(plotConnection);

                IPlotBase parent = mapPlaceHolder.Parent;
                Feature mapFeature = mapPlaceHolder.Feature;

                DefFixedPaperPositioning db = new DefFixedPaperPositioning(mapFeature);
                UnitDefinition offsetunit = UnitDefinitions.UnitDef(db.OffsetUnit);
                labelUnit1.Tag = offsetunit.Unit;
                // All four unit labels share one caption; if the unit definition has no default
                // caption, the enum name of the stored unit is shown.
                string unitCaption = offsetunit.DefaultCaption ?? db.OffsetUnit.ToString();
                labelUnit1.Text = unitCaption;
                labelUnit2.Text = unitCaption;
                labelUnit3.Text = unitCaption;
                labelUnit4.Text = unitCaption;

                //Positioning
                if (!double.IsNaN(db.HorizontalOffset))
                {
                    // An offset beyond the decimal range makes Convert.ToDecimal throw
                    // OverflowException, which is swallowed so the box keeps its reset state;
                    // Validate in finally runs either way.
                    try
                    {
                        var decimalValue = Convert.ToDecimal(db.HorizontalOffset);
                        // For a stored offset of 0 the box first goes to 1: after ResetEntries the
                        // Value is already 0 with blank text, and NumericUpDown rewrites its text
                        // only when Value actually changes, so passing through 1 makes the 0
                        // appear.
                        if (Decimal.Equals(0, decimalValue))
                        {
                            numericUpDownHorizontal.Value = 1;
                        }
                        numericUpDownHorizontal.Value = Convert.ToDecimal(db.HorizontalOffset);
                    }
                    catch (OverflowException)
                    {
                    }
                    finally
                    {
                        numericUpDownHorizontal.Validate();
                    }
                }
                if (!double.IsNaN(db.VerticalOffset))
                {
                    try
                    {
                        var decimalValue = Convert.ToDecimal(db.VerticalOffset);
                        if (Decimal.Equals(0, decimalValue))
                        {
                            numericUpDownVertical.Value = 1;
                        }
                        numericUpDownVertical.Value = decimalValue;
                    }
                    catch (OverflowException)
                    {
                    }
                    finally
                    {
                        numericUpDownVertical.Validate();
                    }
                }

                long VPos = (long)(db.HorizontalPositioning);
                long HPos = (long)(db.VerticalPositioning);

                Domain vertical = connection.Domains["PLT_PLOT_VPOSITION_TBD"];
                Domain horizontal = connection.Domains["PLT_PLOT_HPOSITION_TBD"];

                // The stored positioning values, cast to long, index the domain entry lists, and
                // the entry found becomes the combo selection.
                comboBoxHorizontalFrom.SelectedItem = horizontal.Entries[VPos];
                comboBoxVerticalFrom.SelectedItem = vertical.Entries[HPos];

                Scale scale = parent.PlotScale;
                double featureClassTolerance = mapFeature.FeatureClass.SDOTolerance;
                Polygon polygon = mapFeature.Geometry as Polygon;
                // Without a polygon geometry, or with one that is invalid at the feature class
                // tolerance, the size boxes stay blank and PaperSpaceWidth and PaperSpaceHeight
                // return NaN, while the offsets and alignments loaded above remain.
                if (polygon == null || !polygon.IsValid(featureClassTolerance))
                    return;
                // The first vertex is the pivot for undoing the plot rotation, so the bounds
                // measure the map in its own frame; for a 100 by 50 rectangle turned 90 degrees
                // the raw bounds would read 50 by 100, and turning it back gives 100 by 50.
                Point refPoint = polygon[0];
                //get rotation
                double rotation = parent.Rotation;
                // A missing or infinite rotation counts as no rotation, which skips the turn
                // below.
                if (double.IsNaN(rotation) || double.IsInfinity(rotation))
                    rotation = 0.0;
                if (rotation != 0.0)
                {
                    // The rotation is in the connection's angle unit and is converted to radians,
                    // so 90 degrees becomes about 1.5708; it is applied negated to turn the
                    // polygon back.
                    MeasuringUnit degreeUnit = connection.GetUnit(MeasuringUnitType.Angle);
                    double rotationInRadians = Conversion.FromUnitToUnit(rotation, degreeUnit, MeasuringUnit.Radian);
                    polygon = GeomUtils.Rotate(refPoint, polygon, -rotationInRadians);
                }
                double mapWidth = polygon.Bounds.Width;
                double mapHeight = polygon.Bounds.Height;

                //Set unit
                MeasuringUnit paperspaceUnit = connection.GetUnit(MeasuringUnitType.Distance);

                //Compute
                double width = double.IsNaN(mapWidth) || double.IsInfinity(mapWidth) || (mapWidth <= 0.0)
                    ? 0 : scale.GetPaperLength(mapWidth, paperspaceUnit, db.OffsetUnit);
                // Blank, zero, negative or non-finite bounds give 0 without calling
                // GetPaperLength; otherwise GetPaperLength gets the plot scale, the connection's
                // distance unit and the offset unit, so the sizes share the caption set on the
                // unit labels.
                double height = double.IsNaN(mapHeight) || double.IsInfinity(mapHeight) || (mapHeight <= 0.0)
                    ? 0 : scale.GetPaperLength(mapHeight, paperspaceUnit, db.OffsetUnit);

                // The writes run in order, so an overflow on width leaves both boxes in their
                // reset state, and an overflow on height leaves only height reset.
                try
                {
                    //Set Values
                    numericUpDownWidth.Value = Convert.ToDecimal(width);
                    numericUpDownHeight.Value = Convert.ToDecimal(height);
                }
                catch (OverflowException)
                {
                }
                finally
                {
                    numericUpDownWidth.Validate();
                    numericUpDownHeight.Validate();
                }
            }
            finally
            {
                isUpdatingUi = wasUpdatingUi;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the domain values
        /// </summary>
        /// <param name="connection"></param>
        private void LoadDomainEntries(IPlotConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            //Build up Domain only once - as they are static for all View Ports
            if (comboBoxHorizontalFrom.Items.Count != 0)
                return;
            // The two lists hold the DomainEntry objects themselves, so the SelectedItem
            // assignments in LoadValues and the casts in the alignment properties work on those
            // same objects.
            Domain posVertical = connection.Connection.Domains["PLT_PLOT_VPOSITION_TBD"];
            Domain posHorizontal = connection.Connection.Domains["PLT_PLOT_HPOSITION_TBD"];

            comboBoxHorizontalFrom.Items.Clear();
            comboBoxVerticalFrom.Items.Clear();

            foreach (DomainEntry entry in posVertical.Entries)
            {
                comboBoxVerticalFrom.Items.Add(entry);
            }

            foreach (DomainEntry entry in posHorizontal.Entries)
            {
                comboBoxHorizontalFrom.Items.Add(entry);
            }
        }

        /// <summary>
        /// Resets the entries
        /// </summary>
        private void ResetEntries()
        {
            // Runs muted so the cleared values do not count as edits; the earlier state is
            // restored afterwards, so a caller that had set it keeps it.
            bool wasUpdatingUi = isUpdatingUi;
            try
            {
                isUpdatingUi = true;

                // We need to validate after resetting the Value, Otherwise it might reset the text from previous value
                numericUpDownHeight.Value = 0;
                numericUpDownHeight.Validate();
                // ResetText leaves the box blank while Value stays 0, so the value properties
                // return NaN until something is loaded or typed.
                numericUpDownHeight.ResetText();

                numericUpDownWidth.Value = 0;
                numericUpDownWidth.Validate();
                numericUpDownWidth.ResetText();

                numericUpDownHorizontal.Value = 0;
                numericUpDownHorizontal.Validate();
                numericUpDownHorizontal.ResetText();

                numericUpDownVertical.Value = 0;
                numericUpDownVertical.Validate();
                numericUpDownVertical.ResetText();


                // Deselecting raises SelectedIndexChanged, which isUpdatingUi mutes here.
                comboBoxHorizontalFrom.SelectedIndex = -1;
                comboBoxVerticalFrom.SelectedIndex = -1;
                labelUnit1.Tag = null;
            }
            finally
            {
                isUpdatingUi = wasUpdatingUi;
            }
        }

        /// <summary>
        /// Handles TextChanged from the width and height boxes; it is ignored while code writes the
        /// boxes, and otherwise marks size modified, and so dirty, before notifying listeners.
        /// </summary>
        private void HandleSizeChanged(object sender, EventArgs e)
        {
            if (isUpdatingUi)
                return;

            SizeModified = true;

            OnMapPlaceHolderSizeChanged(new EventArgs());
        }

        /// <summary>
        /// Shared by both offset boxes' TextChanged and both combo boxes' SelectedIndexChanged, so
        /// changing an alignment counts as an offset edit.
        /// </summary>
        private void HandleOffsetChanged(object sender, EventArgs e)
        {
            if (isUpdatingUi)
                return;
            OffsetModified = true;

            OnMapPlaceHolderOffsetChanged(new EventArgs());
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised if the map placeholders offset was modified
        /// </summary>
        public event EventHandler MapPlaceHolderOffsetChanged;


        /// <summary>
        /// Calls subscribers directly, after OffsetModified is already true, so handlers read the
        /// updated flags; with no subscribers nothing happens.
        /// </summary>
        private void OnMapPlaceHolderOffsetChanged(EventArgs eventArgs)
        {
            if (MapPlaceHolderOffsetChanged != null)
                MapPlaceHolderOffsetChanged(this, eventArgs);
        }

        /// <summary>
        /// Event raised if the map placeholders size was modified
        /// </summary>
        public event EventHandler MapPlaceHolderSizeChanged;


        private void OnMapPlaceHolderSizeChanged(EventArgs eventArgs)
        {
            if (MapPlaceHolderSizeChanged != null)
                MapPlaceHolderSizeChanged(this, eventArgs);
        }

        #endregion

        #region Dispose - InitializeComponents

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal, and base.Dispose
            // handles the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls and applies their layout and text from resources; the 100000
        /// maximums and default minimums set here are replaced in the constructor, and both combo
        /// boxes are wired to HandleOffsetChanged here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltPositioningControl));
            groupBox1 = new System.Windows.Forms.GroupBox();
            labelUnit2 = new System.Windows.Forms.Label();
            numericUpDownWidth = new System.Windows.Forms.NumericUpDown();
            label3 = new System.Windows.Forms.Label();
            labelUnit1 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            numericUpDownHeight = new System.Windows.Forms.NumericUpDown();
            groupBox2 = new System.Windows.Forms.GroupBox();
            comboBoxVerticalFrom = new System.Windows.Forms.ComboBox();
            comboBoxHorizontalFrom = new System.Windows.Forms.ComboBox();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            labelUnit4 = new System.Windows.Forms.Label();
            numericUpDownVertical = new System.Windows.Forms.NumericUpDown();
            labelUnit3 = new System.Windows.Forms.Label();
            numericUpDownHorizontal = new System.Windows.Forms.NumericUpDown();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownHeight)).BeginInit();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownHorizontal)).BeginInit();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(labelUnit2);
            groupBox1.Controls.Add(numericUpDownWidth);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(labelUnit1);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(numericUpDownHeight);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // labelUnit2
            // 
            resources.ApplyResources(labelUnit2, "labelUnit2");
            labelUnit2.Name = "labelUnit2";
            // 
            // numericUpDownWidth
            // 
            numericUpDownWidth.DecimalPlaces = 2;
            resources.ApplyResources(numericUpDownWidth, "numericUpDownWidth");
            numericUpDownWidth.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            numericUpDownWidth.Name = "numericUpDownWidth";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // labelUnit1
            // 
            resources.ApplyResources(labelUnit1, "labelUnit1");
            labelUnit1.Name = "labelUnit1";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // numericUpDownHeight
            // 
            numericUpDownHeight.DecimalPlaces = 2;
            resources.ApplyResources(numericUpDownHeight, "numericUpDownHeight");
            numericUpDownHeight.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            numericUpDownHeight.Name = "numericUpDownHeight";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(comboBoxVerticalFrom);
            groupBox2.Controls.Add(comboBoxHorizontalFrom);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(labelUnit4);
            groupBox2.Controls.Add(numericUpDownVertical);
            groupBox2.Controls.Add(labelUnit3);
            groupBox2.Controls.Add(numericUpDownHorizontal);
            groupBox2.Controls.Add(label6);
            groupBox2.Controls.Add(label5);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // comboBoxVerticalFrom
            // 
            comboBoxVerticalFrom.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxVerticalFrom.FormattingEnabled = true;
            resources.ApplyResources(comboBoxVerticalFrom, "comboBoxVerticalFrom");
            comboBoxVerticalFrom.Name = "comboBoxVerticalFrom";
            comboBoxVerticalFrom.SelectedIndexChanged += HandleOffsetChanged;
            // 
            // comboBoxHorizontalFrom
            // 
            comboBoxHorizontalFrom.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxHorizontalFrom.FormattingEnabled = true;
            resources.ApplyResources(comboBoxHorizontalFrom, "comboBoxHorizontalFrom");
            comboBoxHorizontalFrom.Name = "comboBoxHorizontalFrom";
            comboBoxHorizontalFrom.SelectedIndexChanged += HandleOffsetChanged;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // labelUnit4
            // 
            resources.ApplyResources(labelUnit4, "labelUnit4");
            labelUnit4.Name = "labelUnit4";
            // 
            // numericUpDownVertical
            // 
            numericUpDownVertical.DecimalPlaces = 2;
            resources.ApplyResources(numericUpDownVertical, "numericUpDownVertical");
            numericUpDownVertical.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            numericUpDownVertical.Name = "numericUpDownVertical";
            // 
            // labelUnit3
            // 
            resources.ApplyResources(labelUnit3, "labelUnit3");
            labelUnit3.Name = "labelUnit3";
            // 
            // numericUpDownHorizontal
            // 
            numericUpDownHorizontal.DecimalPlaces = 2;
            resources.ApplyResources(numericUpDownHorizontal, "numericUpDownHorizontal");
            numericUpDownHorizontal.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            numericUpDownHorizontal.Name = "numericUpDownHorizontal";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // PltPositioningControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Name = "PltPositioningControl";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownHeight)).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(numericUpDownHorizontal)).EndInit();
            ResumeLayout(false);

        }
        #endregion
    }
}
