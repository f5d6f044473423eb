/*
 * Shows the geometry of the dialog's current record, or of a feature found through a configurable
 * SQL statement, as lines of text: a point becomes one coordinate line, and a line or polygon
 * becomes one numbered line per vertex (cut after 20) followed by its holes, unless a fixed
 * AvailableValue text replaces all of that. On the desktop the lines fill a ListBox beside an edit
 * button, with a filter combo that is shown only in Filter mode. On the web they are kept in an
 * ArrayList and written out as HTML by OnTBRender. Mode changes and record moves clear
 * mIsValueUpToDate, and RefreshDisplay rebuilds the lines only while that flag is false, so Value,
 * GridValue, ExcelExportValue and printing share one build per record. In Filter mode the combo's
 * choice becomes an IS NULL / NOT NULL condition on GEOM through FilterValue, and a grid header
 * click re-sorts the records by point coordinates.
 */
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Geometry class
    /// </summary>
    [DialogControl("OTHER", GeometryMessageContextCode.SPATIAL)]
    public sealed class Geometry : Control
    {
        /// <summary>
        /// The mGeoList
        /// </summary>
        [AccessedThroughProperty("mGeoList")]
        private System.Windows.Forms.ListBox _mGeoList;

        /// <summary>
        /// Gets or sets the mGeoList
        /// </summary>
        /// <value>The mGeoList.</value>
        /// <returns>
        /// List box containing values to display
        /// </returns>
        private System.Windows.Forms.ListBox mGeoList
        {
            // The field behind this property is only created by the constructor on the desktop, so
            // outside the desktop it stays null and every use below is guarded by IsDesktop.
            get
            {
                return this._mGeoList;
            }

            // MethodImplOptions.Synchronized makes this setter lock on the control instance while
            // it runs; the same pattern is repeated on the other child-control setters.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._mGeoList = value;
            }
        }
        /// <summary>
        /// Web counterpart of mGeoList: holds the display lines when the control is not on the
        /// desktop. The constructor only creates it outside the desktop, so on the desktop it stays
        /// null.
        /// </summary>
        private ArrayList mGeoListWeb;

        /// <summary>
        /// The ButtonEdit
        /// </summary>
        [AccessedThroughProperty("ButtonEdit")]
        private System.Windows.Forms.Button _ButtonEdit;

        /// <summary>
        /// Gets or sets the ButtonEdit
        /// </summary>
        /// <remarks>Connects the click handler of the edit button</remarks>
        private System.Windows.Forms.Button ButtonEdit
        {
            get
            {
                return this._ButtonEdit;
            }

            // Assigning a button moves the Click subscription from the old button to the new one,
            // so ButtonEdit_Click stays wired to whichever button is current.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A fresh delegate still unsubscribes correctly, because delegates compare equal
                // when they share the same target and method.
                EventHandler clickHandler = new EventHandler(ButtonEdit_Click);
                if (this._ButtonEdit != null)
                {
                    this._ButtonEdit.Click -= clickHandler;
                }
                this._ButtonEdit = value;
                if (this._ButtonEdit != null)
                {
                    this._ButtonEdit.Click += clickHandler;
                }
            }
        }

        /// <summary>
        /// The PanelEdit
        /// </summary>
        [AccessedThroughProperty("PanelEdit")]
        private System.Windows.Forms.Panel _PanelEdit;

        /// <summary>
        /// Gets or sets the PanelEdit
        /// </summary>
        private System.Windows.Forms.Panel PanelEdit
        {
            get
            {
                return this._PanelEdit;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PanelEdit = value;
            }
        }

        /// <summary>
        /// The PanelOutter
        /// </summary>
        [AccessedThroughProperty("PanelOutter")]
        private System.Windows.Forms.Panel _PanelOutter;

        /// <summary>
        /// Gets or sets the PanelOutter
        /// </summary>
        private System.Windows.Forms.Panel PanelOutter
        {
            get
            {
                return this._PanelOutter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PanelOutter = value;
            }
        }

        /// <summary>
        /// The ListFilter
        /// </summary>
        [AccessedThroughProperty("ListFilter")]
        private System.Windows.Forms.ComboBox _ListFilter;

        /// <summary>
        /// Gets or sets the ListFilter
        /// </summary>
        private System.Windows.Forms.ComboBox ListFilter
        {
            get
            {
                return this._ListFilter;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._ListFilter = value;
            }
        }

        /// <summary>
        /// Is value up to date flag
        /// </summary>
        /// <remarks>Used to determine if the value shown needs refreshing or not</remarks>
        private bool mIsValueUpToDate = false;

        /// <summary>
        /// Display options read by RefreshDisplay and GetLinePointCoord: each enabled coordinate is
        /// added to a line, separated by " / ", in the order X, Y, Z.
        /// </summary>
        private bool mShowX = true;

        private bool mShowY = true;

        private bool mShowZ = false;

        private bool mShowInterpretation = false;

        /// <summary>
        /// When either this flag or mShowEndPointOnly is set, a line or polygon shows only its
        /// start and/or end vertex instead of the numbered vertex list and holes.
        /// </summary>
        private bool mShowStartPointOnly = false;

        private bool mShowEndPointOnly = false;

        /// <summary>
        /// The m_ PrecisionXY
        /// </summary>
        private int mPrecisionXY = 2;

        /// <summary>
        /// The m_ PrecisionZ
        /// </summary>
        private int mPrecisionZ = 3;

        /// <summary>
        /// The m_SQL
        /// </summary>
        private string mSql = "";

        /// <summary>
        /// Fixed texts that can replace the coordinate display: the available text replaces all
        /// coordinates when non-empty, and the unavailable text is shown when no geometry is found.
        /// </summary>
        private string mAvailableValue = "";

        private string mUnAvailableValue = "";

        /// <summary>
        /// Sort direction toggle used when the grid header is clicked
        /// </summary>
        private bool mStopHere = true;

        /// <summary>
        /// SQL statement that determines the feature whose geometry is shown
        /// </summary>
        /// <returns>Returns the sql value</returns>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionSql")]
        [ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.SqlEditor", typeof(System.Drawing.Design.UITypeEditor))]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SQL")]
        public string Sql
        {
            // An empty or blank value makes GetGeometry use the dialog's own geometry. Otherwise
            // the statement is resolved to a feature id whose geometry is shown, and the edit
            // panel is hidden.
            get
            {
                return mSql;
            }
            set
            {
                mSql = value;
            }
        }

        /// <summary>
        /// Gets or sets the precision of the X and Y coordinates
        /// </summary>
        /// <returns>The precision of the X and Y coordinates</returns>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionPrecisionXY")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "PRECISIONXY")]
        public int PrecisionXY
        {
            // Passed as the decimal-place argument to Forms.Tools.FormatNumber for both X and Y,
            // in point lines and in vertex lines.
            get
            {
                return mPrecisionXY;
            }
            set
            {
                mPrecisionXY = value;
            }
        }

        /// <summary>
        /// Gets or sets the precision of the Z coordinate
        /// </summary>
        /// <returns>The precision of the Z coordinate</returns>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionPrecisionZ")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "PRECISIONZ")]
        public int PrecisionZ
        {
            // Used only for the Z value, and only when ShowZ is set.
            get
            {
                return mPrecisionZ;
            }
            set
            {
                mPrecisionZ = value;
            }
        }

        /// <summary>
        /// Serialised to SHOWENDPOINTONLY. When set, RefreshDisplay adds only the end vertex of a
        /// line or polygon, after the start vertex if ShowStartPointOnly is also set.
        /// </summary>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionShowEndPointOnly")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SHOWENDPOINTONLY")]
        public bool ShowEndPointOnly
        {
            get
            {
                return mShowEndPointOnly;
            }
            set
            {
                mShowEndPointOnly = value;
            }
        }

        /// <summary>
        /// Serialised to SHOWSTARTPOINTONLY. When set, RefreshDisplay adds only the first vertex of
        /// a line or polygon.
        /// </summary>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionShowStartPointOnly")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SHOWSTARTPOINTONLY")]
        public bool ShowStartPointOnly
        {
            get
            {
                return mShowStartPointOnly;
            }
            set
            {
                mShowStartPointOnly = value;
            }
        }

        /// <summary>
        /// Serialised to SHOWINTERPRETATION, in the same way as the other display options of this
        /// control.
        /// </summary>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionShowInterpretation")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SHOWINTERPRETATION")]
        public bool ShowInterpretation
        {
            get
            {
                return mShowInterpretation;
            }
            set
            {
                mShowInterpretation = value;
            }
        }

        /// <summary>
        /// Determines if the X coordinate is shown
        /// </summary>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionShowX")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SHOWX")]
        public bool ShowX
        {
            // Besides the display, ShowX and ShowY also decide which sdo_point columns
            // OnTBGridHeaderClicked sorts by.
            get
            {
                return mShowX;
            }
            set
            {
                mShowX = value;
            }
        }

        /// <summary>
        /// Determines if the Y coordinate is shown
        /// </summary>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionShowY")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SHOWY")]
        public bool ShowY
        {
            get
            {
                return mShowY;
            }
            set
            {
                mShowY = value;
            }
        }

        /// <summary>
        /// Determines if the Z coordinate is shown
        /// </summary>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionShowZ")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SHOWZ")]
        public bool ShowZ
        {
            get
            {
                return mShowZ;
            }
            set
            {
                mShowZ = value;
            }
        }

        /// <summary>
        /// Text shown when a geometry is available
        /// </summary>
        [DbSerializable("TrueValue")]
        [Category("Specific")]
        [Description("DescriptionAvailableValueGeometry")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "TRUEVALUE")]
        public string AvailableValue
        {
            get
            {
                return mAvailableValue;
            }
            set
            {
                // Trimming means a value made only of spaces is stored as empty, so RefreshDisplay
                // falls back to showing coordinates.
                mAvailableValue = value.Trim();
            }
        }

        /// <summary>
        /// Text shown when no geometry is available
        /// </summary>
        [DbSerializable("FalseValue")]
        [Category("Specific")]
        [Description("DescriptionUnAvailableValueGeometry")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "FALSEVALUE")]
        public string UnAvailableValue
        {
            get
            {
                return mUnAvailableValue;
            }
            set
            {
                // Trimmed on storage; RefreshDisplay adds it as the single line whenever
                // GetGeometry returns null, even when it is empty.
                mUnAvailableValue = value.Trim();
            }
        }


        /// <summary>
        /// Initialise support options
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs">EventArgs</see> instance containing
        /// data related to this event.</param>
        protected override void OnTBInitSupport(EventArgs e)
        {
            // The base call runs first, and then this control turns on each of the optional
            // features it supports.
            base.OnTBInitSupport(e);

            EnableCaptionSupport = true;
            EnableGridSupport = true;
            EnableExcelExportSupport = true;
            EnableFilterSupport = true;
            EnableLockingSupport = true;
            EnableWebSupport = true;
            EnablePrintingSupport = true;
        }

        /// <summary>
        /// Initialise desktop and web version of the control
        /// </summary>
        public Geometry()
        {
            // Desktop and web builds keep separate state: only one of mGeoList and mGeoListWeb is
            // ever created for an instance, and each later access picks its store by checking
            // IsDesktop.
            if (IsDesktop)
            {
                var Resources = new System.Resources.ResourceManager(typeof(Geometry));
                mGeoList = new System.Windows.Forms.ListBox();
                ButtonEdit = new System.Windows.Forms.Button();
                PanelEdit = new System.Windows.Forms.Panel();
                PanelOutter = new System.Windows.Forms.Panel();
                ListFilter = new System.Windows.Forms.ComboBox();

                // GeoList
                // 
                this.mGeoList.AutoSize = false;
                this.mGeoList.BackColor = System.Drawing.Color.White;
                this.mGeoList.BorderStyle = BorderStyle.None;
                this.mGeoList.Dock = DockStyle.Fill;
                // The item height is passed through ControlHiPPIHelper.ReCalcValueUnderHiPPI
                // rather than set as a fixed 16.
                this.mGeoList.ItemHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
                this.mGeoList.Location = new System.Drawing.Point(0, 0);
                this.mGeoList.Name = "GeoList";
                this.mGeoList.Size = new System.Drawing.Size(412, 256);
                this.mGeoList.TabIndex = 0;

                // ButtonEdit
                // 
                this.ButtonEdit.Dock = DockStyle.Fill;

                this.ButtonEdit.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgButtonEdit;
                this.ButtonEdit.Location = new System.Drawing.Point(0, 0);
                this.ButtonEdit.Name = "ButtonEdit";
                this.ButtonEdit.Size = new System.Drawing.Size(20, 268);
                this.ButtonEdit.AutoSize = false;
                // Set after Size, so this Width replaces the 20 given in Size; PanelEdit below
                // follows the same order.
                this.ButtonEdit.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                this.ButtonEdit.TabIndex = 1;

                // 
                // PanelEdit
                // 
                this.PanelEdit.BorderStyle = BorderStyle.FixedSingle;
                // The button fills PanelEdit, and the panel is docked to the right edge, so the
                // list takes the remaining width.
                this.PanelEdit.Controls.Add(this.ButtonEdit);
                this.PanelEdit.Dock = DockStyle.Right;
                this.PanelEdit.Location = new System.Drawing.Point(416, 0);
                this.PanelEdit.Name = "PanelEdit";
                this.PanelEdit.Size = new System.Drawing.Size(24, 272);
                this.PanelEdit.AutoSize = false;
                this.PanelEdit.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(24);
                this.PanelEdit.TabIndex = 2;

                // 
                // PanelOutter
                // 
                this.PanelOutter.BackColor = System.Drawing.Color.White;
                this.PanelOutter.BorderStyle = BorderStyle.FixedSingle;
                this.PanelOutter.Controls.Add(this.mGeoList);
                this.PanelOutter.Dock = DockStyle.Fill;
                this.PanelOutter.Location = new System.Drawing.Point(0, 0);
                this.PanelOutter.Name = "PanelOutter";
                this.PanelOutter.Size = new System.Drawing.Size(416, 272);
                this.PanelOutter.TabIndex = 3;

                // 
                // ListFilter
                // 
                this.ListFilter.Dock = DockStyle.Top;
                this.ListFilter.DropDownStyle = ComboBoxStyle.DropDownList;
                this.ListFilter.Location = new System.Drawing.Point(0, 0);
                this.ListFilter.Name = "ListFilter";
                this.ListFilter.Size = new System.Drawing.Size(416, 24);
                this.ListFilter.TabIndex = 4;
                // Starts hidden; OnTBModeChanged shows it only in Filter mode, and that mode also
                // hides PanelOutter, so the combo and the list never show at the same time.
                this.ListFilter.Visible = false;

                this.Controls.Add(this.ListFilter);
                this.Controls.Add(this.PanelOutter);
                this.Controls.Add(this.PanelEdit);
            }
            else
            {
                // On the web only the line store exists; none of the WinForms children are
                // created.
                mGeoListWeb = new ArrayList();
            }
        }

        /// <summary>
        /// Releases the resources used by the control
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Children are disposed after the base call; the KeyDown handler is detached from the
            // list before the list itself is disposed.
            base.Dispose(disposing);

            if (IsDesktop)
            {
                if (mGeoList != null)
                {
                    mGeoList.KeyDown -= new KeyEventHandler(KeyDownHandler);
                    mGeoList.Dispose();
                }
                this.ButtonEdit.Dispose();
                this.PanelEdit.Dispose();
                this.PanelOutter.Dispose();
                this.ListFilter.Dispose();
            }
        }

        /// <summary>
        /// Initialise the control
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs">EventArgs</see> instance containing
        /// data related to this event.</param>
        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);

            if (IsDesktop)
            {
                // Removing the handler before adding it keeps exactly one subscription when init
                // runs more than once.
                mGeoList.KeyDown -= new KeyEventHandler(KeyDownHandler);
                mGeoList.KeyDown += new KeyEventHandler(KeyDownHandler);

                // The combo's entries are matched by text in FilterValue. Entry 0 is empty and
                // means "no condition", and OnTBModeChanged selects it on entering Filter mode.
                ListFilter.Items.Clear();
                ListFilter.Items.Add("");
                ListFilter.Items.Add("NOT NULL");
                ListFilter.Items.Add("IS NULL");
            }
        }

        /// <summary>
        /// Sets the mode of the control
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs">EventArgs</see> instance containing
        /// data related to this event.</param>
        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);

            // Marks the shown lines as stale, so the RefreshDisplay call at the end of this method
            // rebuilds them for the new mode.
            mIsValueUpToDate = false;
            if (IsDesktop)
            {
                switch (Dialog.Mode)
                {
                    case DialogMode.Edit:
                    case DialogMode.AddNew:
                        // The edit button is offered only when the control is not locked; the
                        // checks further down can hide it again.
                        PanelEdit.Visible = !IsLocked;
                        ListFilter.Visible = false;
                        PanelOutter.Visible = true;

                        if (IsLocked)
                        {
                            mGeoList.BackColor = SystemColors.Control;
                            mGeoList.ForeColor = ModeForeColor;
                            PanelOutter.BackColor = SystemColors.Control;
                        }
                        else
                        {
                            mGeoList.BackColor = ModeBackColor;
                            mGeoList.ForeColor = ModeForeColor;
                            PanelOutter.BackColor = ModeBackColor;
                        }

                        // Even in an unlocked edit, the geometry cannot be edited here when it
                        // comes through Sql from another feature, or when the feature class is an
                        // image collection.
                        if (PanelEdit.Visible)
                        {
                            if (Sql.Length > 0)
                            {
                                PanelEdit.Visible = false;
                            }

                            if (Dialog.FeatureClassType == FeatureClassType.ImagesCollection)
                            {
                                PanelEdit.Visible = false;
                            }
                        }
                        break;
                    case DialogMode.Filter:
                        ListFilter.Visible = true;
                        PanelEdit.Visible = false;
                        PanelOutter.Visible = false;
                        // Index 0 is the empty entry, so each entry into Filter mode starts
                        // without a geometry condition.
                        ListFilter.SelectedIndex = 0;
                        ListFilter.BackColor = ModeBackColor;
                        ListFilter.ForeColor = ModeForeColor;

                        // A "-" placeholder is put in the list here. RefreshDisplay, called at the
                        // end of this method, starts by clearing the list.
                        mGeoList.Items.Clear();
                        mGeoList.Items.Add("-");

                        break;
                    case DialogMode.GlobalUpdate:
                        ListFilter.Visible = false;
                        PanelEdit.Visible = false;
                        PanelOutter.Visible = true;

                        // RefreshDisplay adds nothing in GlobalUpdate mode, so the list stays
                        // empty and greyed.
                        mGeoList.Items.Clear();
                        mGeoList.BackColor = SystemColors.Control;
                        mGeoList.ForeColor = ModeForeColor;
                        PanelOutter.BackColor = SystemColors.Control;
                        break;
                    default:
                        ListFilter.Visible = false;
                        PanelEdit.Visible = false;
                        PanelOutter.Visible = true;
                        if (IsLocked)
                        {
                            mGeoList.BackColor = SystemColors.Control;
                            mGeoList.ForeColor = ModeForeColor;
                            PanelOutter.BackColor = SystemColors.Control;
                        }
                        else
                        {
                            mGeoList.BackColor = ModeBackColor;
                            mGeoList.ForeColor = ModeForeColor;
                            PanelOutter.BackColor = ModeBackColor;
                        }
                        break;
                }
            }
            RefreshDisplay();
        }

        /// <summary>
        /// Record moved event handler
        /// </summary>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Forms.Events.RecordMovedEventArgs">RecordMovedEventArgs</see> instance containing
        /// data related to this event.</param>
        protected override void OnTBRecordMoved(Events.RecordMovedEventArgs e)
        {
            base.OnTBRecordMoved(e);

            // The new record has not been displayed yet, so the flag is cleared first; the next
            // RefreshDisplay then rebuilds the lines even where this handler only clears them.
            mIsValueUpToDate = false;
            if (IsVisible)
            {
                // In a grid, a control marked HideAtGrid is emptied instead of filled; a control
                // that is not visible is always emptied.
                if (Dialog.GridMode == true)
                {
                    if (HideAtGrid == false)
                    {
                        RefreshDisplay();
                    }
                    else
                    {
                        ClearDisplay();
                    }
                }
                else
                {
                    RefreshDisplay();
                }
            }
            else
            {
                ClearDisplay();
            }
        }

        /// <summary>
        /// Handler to the key down event of the control
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">A <see cref="KeyEventArgs">KeyEventArgs</see> that contains the event data</param>
        protected void KeyDownHandler(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F5 in the list calls Update on the dialog's record; nothing else is done with the
            // key.
            if (e.KeyCode == System.Windows.Forms.Keys.F5)
            {
                Dialog.Record.Update();
            }
        }

        /// <summary>
        /// Add an item to the geo list
        /// </summary>
        /// <param name="value">The item to add</param>
        private void GeoListAddItem(string value)
        {
            // Single entry point for adding a line, so the display code works the same on the
            // desktop and on the web.
            if (IsDesktop)
            {
                mGeoList.Items.Add(value);
            }
            else
            {
                mGeoListWeb.Add(value);
            }
        }

        /// <summary>
        /// Clear the display
        /// </summary>
        private void ClearDisplay()
        {
            // Only empties the store; mIsValueUpToDate is left as it is.
            if (IsDesktop)
            {
                mGeoList.Items.Clear();
            }
            else
            {
                mGeoListWeb.Clear();
            }
        }

        /// <summary>
        /// Sets the original value
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs">EventArgs</see> instance containing
        /// data related to this event.</param>
        /// <remarks>Blank procedure
        /// <para>There is no context to the original value</para></remarks>
        protected override void OnTBSetOriginalValue(EventArgs e)
        {
        }

        /// <summary>
        /// Refresh the display
        /// </summary>
        private void RefreshDisplay()
        {
            // The flag is set before the lines are built, so later calls for the same record do
            // nothing until a mode change or record move clears it again.
            if (!mIsValueUpToDate)
            {
                mIsValueUpToDate = true;
                ClearDisplay();

                // show no geometry if the dialog is used in Update mode
                if (Dialog.Mode != DialogMode.GlobalUpdate)
                {
                    Graphic.Geometry geo = GetGeometry();

                    // Display priority: no geometry gives the unavailable text, a non-empty
                    // AvailableValue replaces all coordinates, and only otherwise are coordinates
                    // listed.
                    if (geo == null)
                    {
                        GeoListAddItem(this.UnAvailableValue);
                    }
                    else if (String.Compare(this.AvailableValue, "") > 0)
                    {
                        GeoListAddItem(this.AvailableValue);
                    }
                    else
                    {
                        // The match uses the exact runtime type name, so a geometry of any other
                        // type falls into default and leaves the list empty; Value then returns
                        // "".
                        string geoType = geo.GetType().Name;

                        switch (geoType)
                        {
                            case "Point":
                                {
                                    string displayNode = "";
                                    Graphic.Point pPoint = (Graphic.Point)geo;
                                    

                                    // Example with ShowX and ShowY set, ShowZ off and PrecisionXY
                                    // 2: X is formatted, then " / " and the formatted Y are added.
                                    // If all three flags are off, an empty line is still added.
                                    if (ShowX)
                                    {
                                        displayNode = Forms.Tools.FormatNumber(pPoint.X.ToString(), PrecisionXY);
                                    }

                                    if (ShowY)
                                    {
                                        // The separator is added only once something precedes it,
                                        // so with ShowX off the line starts directly with Y.
                                        if (String.Compare(displayNode, "") > 0)
                                        {
                                            displayNode = displayNode + " / ";
                                        }
                                        displayNode = displayNode + Forms.Tools.FormatNumber(pPoint.Y.ToString(), PrecisionXY);
                                    }

                                    if (ShowZ)
                                    {
                                        if (String.Compare(displayNode, "") > 0)
                                        {
                                            displayNode = displayNode + " / ";
                                        }
                                       
                                        displayNode = displayNode + Forms.Tools.FormatNumber(pPoint.Z.ToString(), PrecisionZ);
                                    }

                                    GeoListAddItem(displayNode);

                                    break;
                                }

                            case "LineString":
                            case "Polygon":
                                {
                                    // Polygons take this path too; the cast relies on Polygon
                                    // being a LineString, and the holes are listed afterwards
                                    // through the Polygon type.
                                    Graphic.LineString geoLineString = (Graphic.LineString)geo;

                                    // An empty line string shows a single "-", and neither the
                                    // vertex list nor the start/end handling runs.
                                    if (geoLineString.Count == 0)
                                    {
                                        GeoListAddItem("-");
                                        break;
                                    }

                                    if ((!ShowStartPointOnly) && (!ShowEndPointOnly))
                                    {
                                        AddNodes(geoLineString);

                                        if (geo is Graphic.Polygon)
                                        {
                                            AddPolygonHoles((Graphic.Polygon)geo);
                                        }
                                    }
                                    else
                                    {
                                        // Both flags may be set, giving two lines: the start
                                        // vertex followed by the end vertex.
                                        if (ShowStartPointOnly)
                                        {
                                            GeoListAddItem(GetLinePointCoord(geoLineString.StartPoint));
                                        }
                                        if (ShowEndPointOnly)
                                        {
                                            GeoListAddItem(GetLinePointCoord(geoLineString.EndPoint));
                                        }
                                    }
                                    break;
                                }

                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add polygon holes.
        /// </summary>
        /// <param name="poly">The poly.</param>
        private void AddPolygonHoles(Graphic.Polygon poly)
        {
            // The upper bound is the last hole index; with no holes it is -1, so the loop does not
            // run.
            int polygonHolesCount = (poly).HolesCount - 1;

            for (int i = 0; i <= polygonHolesCount; i++)
            {
                Graphic.Polygon polyHole = poly.GetHoleAt(i);
                // Each hole is introduced by the localised HoleInPolygon text, followed by its own
                // numbered vertices, which restart at 1.
                GeoListAddItem(Autodesk.Map.IM.Forms.My.Resources.Resources.HoleInPolygon);
                AddNodes(polyHole);

                // Holes that have holes of their own are handled by recursion, so nested rings are
                // listed depth-first under their parent.
                if (polyHole.HolesCount > 0)
                {
                    AddPolygonHoles(polyHole);
                }
            }
        }

        /// <summary>
        /// Adds the nodes.
        /// </summary>
        /// <param name="geoLineString">The geo line string.</param>
        private void AddNodes(Graphic.LineString geoLineString)
        {
            Graphic.LinePoint geoLinePoint = null;
            int pointIndex = 0;

            using (IEnumerator<Graphic.LinePoint> loopTo = geoLineString.GetEnumerator())
            {
                while (loopTo.MoveNext())
                {
                    geoLinePoint = loopTo.Current;
                    // Increases the counter by one per vertex, giving 1-based numbers.
                    pointIndex = (int)Math.Round(pointIndex + 1d);

                    if (pointIndex > 20)
                    {
                        GeoListAddItem("...");
                        GeoListAddItem("...");
                        GeoListAddItem(geoLineString.Count + ". " + GetLinePointCoord(geoLineString.EndPoint));
                        break;
                    }

                    GeoListAddItem(pointIndex + ". " + GetLinePointCoord(geoLinePoint));
                }
            }
        }

        /// <summary>
        /// Gets the geometry.
        /// </summary>
        /// <returns>Geometry.</returns>
        private Graphic.Geometry GetGeometry()
        {
            try
            {
                string strSQL;
                Graphic.Geometry returnValue;

                // There is no current record
                if (Dialog.Record.Count == 0)
                {
                    return null;
                }

                // A null Sql is treated like an empty one.
                strSQL = Sql ?? "";

                strSQL = strSQL.Trim();
                if (strSQL == "")
                {
                    // Without Sql the geometry is taken from the dialog itself, through
                    // Dialog.Controls.Geometry.
                    return (Graphic.Geometry)Dialog.Controls.Geometry;
                }
                else
                {
                    // A geometry reached through Sql belongs to another feature, so the edit panel
                    // is hidden here too, except when running as AssetObserver.
                    if (IsDesktop && ProductInfo.CurrentlyRunning != Product.AssetObserver)
                    {
                        PanelEdit.Visible = false;
                    }

                    // The statement is passed through Forms.Tools.ReplaceSqlParameter with the
                    // current record's row, and the "#Error#" result is treated as "no geometry".
                    strSQL = Forms.Tools.ReplaceSqlParameter(strSQL, Dialog.Record.Row);

                    if (strSQL == "#Error#")
                    {
                        return null;
                    }
                    long fid;

                    // A purely numeric result is taken directly as the feature id. Example:
                    // "123.7" gives Val 123.7, floored to 123. Any other text is run as a query
                    // through LngValue.
                    if (Microsoft.VisualBasic.Information.IsNumeric(strSQL))
                    {
                        fid = (long)Math.Round(Math.Floor(Conversion.Val(strSQL)));
                    }
                    else
                    {
                        fid = Dialog.ConnectionTools.LngValue(strSQL);
                    }

                    // An id of 0 means no feature, so nothing is looked up.
                    if (fid == 0)
                    {
                        return null;
                    }
                    else
                    {
                        // The feature class name is found by joining TB_UFID with TB_DICTIONARY on
                        // the class id, using the fid as parameter :p1; the geometry is then read
                        // from that class's feature.
                        string attributeFeatureClassName = Dialog.ConnectionTools.StrValue("select F_CLASS_NAME  from TB_UFID,TB_DICTIONARY  where  TB_UFID.f_class_id=TB_DICTIONARY.F_CLASS_ID and TB_UFID.fid=:p1", "", fid);

                        returnValue = null;
                        var feature = Dialog.Connection.FeatureClasses[attributeFeatureClassName].GetFeature(fid);
                        if (feature != null)
                            returnValue = feature.Geometry;

                        return returnValue;
                    }
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the line point coordinate.
        /// </summary>
        /// <param name="geoLinePoint">The geo line point.</param>
        /// <returns>Line point coordinate value</returns>
        private string GetLinePointCoord(Graphic.LinePoint geoLinePoint)
        {
            // Builds the same "X / Y / Z" line as the point case in RefreshDisplay, from the
            // ShowX/ShowY/ShowZ flags and the two precisions.
            string linePointCoord = "";

            if (ShowX)
            {
                linePointCoord = Forms.Tools.FormatNumber(geoLinePoint.X.ToString(), PrecisionXY);
            }

            if (ShowY)
            {
                if (String.Compare(linePointCoord, "") > 0)
                {
                    linePointCoord = linePointCoord + " / ";
                }
                linePointCoord = linePointCoord + Forms.Tools.FormatNumber(geoLinePoint.Y.ToString(), PrecisionXY);
            }

            if (ShowZ)
            {
                if (String.Compare(linePointCoord, "") > 0)
                {
                    linePointCoord = linePointCoord + " / ";
                }
                linePointCoord = linePointCoord + Forms.Tools.FormatNumber(geoLinePoint.Z.ToString(), PrecisionZ);
            }

            // Arc vertices get a suffix after the coordinates: AB for arc begin, AE for arc end,
            // AM for arc midpoint. Other interpretations add nothing.
            switch (geoLinePoint.Interpretation)
            {
                case Graphic.Interpretations.ArcBegin:
                    linePointCoord = linePointCoord + " AB";
                    break;
                case Graphic.Interpretations.ArcEnd:
                    linePointCoord = linePointCoord + " AE";
                    break;
                case Graphic.Interpretations.ArcMidpoint:
                    linePointCoord = linePointCoord + " AM";
                    break;
            }

            return linePointCoord;
        }





        /// <summary>
        /// Gets or sets the value of the control
        /// </summary>
        /// <value>The value.</value>
        /// <returns>The value of the gemotery</returns>
        public override string Value
        {
            get
            {
                // The refresh is a no-op when the lines are current, so reading Value repeatedly
                // does not reload the geometry.
                RefreshDisplay();

                if (IsDesktop)
                {
                    // Only the first line is returned: the whole coordinate text for a point, but
                    // only "1. ..." for a line or polygon with the full vertex list.
                    if (mGeoList.Items.Count > 0)
                    {
                        return Conversions.ToString(mGeoList.Items[0]);
                    }
                    else
                    {
                        return "";
                    }
                }
                else if (mGeoListWeb.Count > 0)
                {
                    return Conversions.ToString(mGeoListWeb[0]);
                }
                else
                {
                    return "";
                }
            }
            // The shown text comes from the geometry itself, so assigned values are ignored.
            set
            {
                // NOP
            }
        }

        /// <summary>
        /// Gets the display value.
        /// </summary>
        /// <returns>The displayed value</returns>
        public override string DisplayValue
        {
            get
            {
                // Same text as Value, including its refresh.
                string value = Value;
                return value;
            }
        }

        /// <summary>
        /// Control activate handler
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs">EventArgs</see> instance containing
        /// data related to this event.</param>
        protected override void OnTBControlActivate(EventArgs e)
        {
            base.OnTBControlActivate(e);

            if (IsDesktop)
            {
                // Activation only moves focus to the list.
                mGeoList.Focus();
            }
        }

        /// <summary>
        /// Handles the Click event of the ButtonEdit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs">EventArgs</see> instance containing
        /// data related to this event.</param>
        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            // The geometry edit is started on the dialog; RefreshDisplay then rebuilds the list
            // only if mIsValueUpToDate has been cleared in the meantime.
            GeometryEdit geometryEdit = new GeometryEdit();
            geometryEdit.Init(Dialog);

            RefreshDisplay();
            mGeoList.Focus();
        }

        /// <summary>
        /// Renders the control as HTML
        /// </summary>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Forms.Events.RenderEventArgs">RenderEventArgs</see> instance containing data related to this event.</param>
        protected override void OnTBRender(Events.RenderEventArgs e)
        {
            base.OnTBRender(e);

            // HTML is built from mGeoListWeb, so it reflects the last RefreshDisplay on the web
            // side.
            Autodesk.Map.IM.Forms.Web.Stream Stream = e.Stream;
            string Style;

            // Only View mode writes HTML; other modes add nothing beyond the base output.
            switch (Dialog.Mode)
            {
                case DialogMode.View:
                    {
                        if (Dialog.GridMode)
                        {
                            // In a grid cell, an empty list writes nothing, one line becomes a
                            // plain span, and several lines become a one-row drop-down with one
                            // option per line.
                            if (mGeoListWeb.Count > 0)
                            {
                                if (mGeoListWeb.Count == 1)
                                {
                                    Stream.Append("<span name='" + this.Guid + "'" + "\r\n");
                                    Stream.Append(" style   = 'font-family:arial; font-size:xx-small;z-index:1000;'" + "\r\n");
                                    // A non-breaking space is written before the single line.
                                    Stream.Append(">&nbsp;" + mGeoListWeb[0] + "\r\n");
                                    Stream.Append("</span>" + "\r\n");
                                }
                                else
                                {
                                    Stream.Append("<select name='" + this.Guid + "'" + "\r\n");
                                    Stream.Append("       size='1'" + "\r\n");
                                    Stream.Append("       style   = 'font-names:arial; font-size:xx-small;z-index:1000;'" + "\r\n");
                                    Stream.Append(">" + "\r\n");
                                    foreach (String item in mGeoListWeb)
                                    {
                                        Stream.Append("<option>" + item.ToString() + "\r\n");
                                    }
                                    Stream.Append("</select>" + "\r\n");
                                }
                            }
                        }
                        else
                        {
                            // Caption
                            Stream.Append("<p " + "\r\n");
                            // The caption sits to the left of the control, right-aligned, and ends
                            // 5 px before it. Example: Left 120 and e.x 10 give a caption width of
                            // 125 px, while the list below starts at 130 px.
                            Stream.Append("       style   = 'position:absolute; left:0px; top:" + (this.Top + e.y) + "px; width:" + (this.Left + e.x - 5) + "px; font-family:verdana,arial; font-size:xx-small; text-align:right; z-index:900'>" + "\r\n");
                            // The caption goes through Forms.Tools.ToHtml before being written.
                            Stream.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
                            Stream.Append("</p>" + "\r\n");

                            // Data control
                            Style = "position:absolute; left:" + (this.Left + e.x) + "px; top:" + (this.Top + e.y) + "px; width:" + this.Width + "px; height:" + this.Height + "px;";
                            // Outside a grid the lines become a list box of size 100, placed and
                            // sized like the desktop control and offset by the render origin
                            // e.x/e.y.
                            Stream.Append("<select name='" + this.Guid + "'" + "\r\n");
                            Stream.Append("       size='100'" + "\r\n");
                            Stream.Append("       style   = '" + Style + " font-family:arial; font-size:xx-small;z-index:1000;'" + "\r\n");
                            Stream.Append(">" + "\r\n");
                            foreach (String item in mGeoListWeb)
                            {
                                Stream.Append("<option>" + item.ToString() + "</option>" + "\r\n");
                            }
                            Stream.Append("</select>" + "\r\n");
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The column the filter tests: a geometry control is always bound to GEOM (see Control.Init).
        /// </summary>
        private string GemoryMemberFieldName
        {
            // Constant name of the geometry column used in the filter fragment.
            get { return "GEOM"; }
        }

        /// <summary>
        /// With Sql set, the geometry shown belongs to another feature, so only the own column is
        /// tested and no further condition is added.
        /// </summary>
        private string GeometrySqlCondition
        {
            // Always empty, so it adds nothing to the filter text.
            get { return ""; }
        }

        /// <summary>
        /// Handles the filter value of the control
        /// </summary>
        /// <value>The filter value.</value>
        /// <returns>The additional filter value</returns>
        public override string FilterValue
        {
            get
            {
                if (IsDesktop)
                {
                    // The fragment starts with " AND", so it is appended to an existing condition.
                    // Example: "NOT NULL" gives " AND ( GEOM is not null )". The empty entry adds
                    // no condition.
                    switch (ListFilter.Text)
                    {
                        case "NOT NULL":
                            {
                                return " AND ( " + GemoryMemberFieldName + " is not null " + GeometrySqlCondition + ")";
                            }

                        case "IS NULL":
                            {
                                return " AND ( " + GemoryMemberFieldName + " is null " + GeometrySqlCondition + ")";
                            }

                        default:
                            {
                                return "";
                            }
                    }
                }
                else
                {
                    // The web side offers no filter choice, so it never adds a condition.
                    return "";
                }
            }
        }

        /// <summary>
        /// Handles the excel export value
        /// </summary>
        /// <value>The excel export value.</value>
        /// <returns>The export value</returns>
        public override string ExcelExportValue
        {
            get
            {
                // The refresh happens before reading Value; the refresh inside Value then does
                // nothing.
                RefreshDisplay();

                string value = Value;
                return value;
            }
        }

        /// <summary>
        /// Determines if the control has a tab stop
        /// </summary>
        /// <remarks>This control always does not have a tab stop</remarks>
        public override bool HasTabStop
        {
            get
            {
                // Never part of the tab order.
                bool hasTabStop = false;
                return hasTabStop;
            }
        }

        /// <summary>
        /// Handles the column header clicked event
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs">EventArgs</see> instance containing
        /// data related to this event.</param>
        protected override void OnTBGridHeaderClicked(EventArgs e)
        {
            base.OnTBGridHeaderClicked(e);

            // mStopHere starts true, so the first click sorts ascending, the second descending,
            // and so on.
            mStopHere = !mStopHere;

            if (mStopHere == true)
            {
                // Sorts on the sdo_point x and/or y of the geom column, following the ShowX/ShowY
                // flags. With both off, OrderBy keeps its previous value but the requery still
                // runs.
                if (ShowX & ShowY)
                {
                    Dialog.Record.OrderBy = "a.geom.sdo_point.x DESC, a.geom.sdo_point.y DESC";
                }
                else if (ShowX)
                {
                    Dialog.Record.OrderBy = "a.geom.sdo_point.x DESC";
                }
                else if (ShowY)
                {
                    Dialog.Record.OrderBy = "a.geom.sdo_point.y DESC";
                }
            }
            else
            {
                if (ShowX & ShowY)
                {
                    Dialog.Record.OrderBy = "a.geom.sdo_point.x, a.geom.sdo_point.y";
                }
                else if (ShowX)
                {
                    Dialog.Record.OrderBy = "a.geom.sdo_point.x";
                }
                else if (ShowY)
                {
                    Dialog.Record.OrderBy = "a.geom.sdo_point.y";
                }
            }
            // Requery reloads the records with the new order.
            Dialog.Requery();
        }

        /// <summary>
        /// Get the grid value
        /// </summary>
        /// <value>The grid value.</value>
        /// <returns>The grid display value</returns>
        public override string GridValue
        {
            get
            {
                // The lines are built before the base class returns its grid value.
                RefreshDisplay();

                return base.GridValue;
            }
        }

        /// <summary>
        /// Printing event handler
        /// </summary>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Forms.Events.PrintingEventArgs">PrintingEventArgs</see> instance containing
        /// data related to this event.</param>
        protected override void OnTBPrinting(Events.PrintingEventArgs e)
        {

            // The lines are refreshed before the base handler runs. Afterwards grid mode prints
            // GridValue, the desktop prints every list line each ending in CRLF, and on the web
            // outside a grid e.Value keeps what the base set.
            RefreshDisplay();
            base.OnTBPrinting(e);
            if (Dialog.GridMode)
            {
                e.Value = GridValue;
            }
            else if (IsDesktop)
            {
                string geoListString = "";

                foreach (object item in mGeoList.Items)
                {
                    geoListString = geoListString + Conversions.ToString(item) + "\r\n";
                }
                e.Value = geoListString;
            }
        }

        /// <summary>
        /// Add an entry to database table TB_GN_CONTROL
        /// </summary>
        /// <remarks>This method should only be used when creating a new dialog</remarks>
        internal override void AddDatabaseEntry()
        {
            // Control component
            Autodesk.Map.IM.Data.Doc.Forms.GeometryControl CurrentControl = new Autodesk.Map.IM.Data.Doc.Forms.GeometryControl(Dialog.DataDocFormsDialog);

            // Initialise defaults and add
            CurrentControl.Name = System.Guid.NewGuid().ToString();
            // The new entry gets a random GUID name, is added to the dialog's control collection,
            // and is kept as this control's document control. Its ID is read only after the add.
            Dialog.DataDocFormsDialog.Controls.Add(CurrentControl);
            mDataDocFormsControl = CurrentControl;
            Id = CurrentControl.ID;
        }
        /// <summary>
        /// Gets the desktop control.
        /// </summary>
        /// <value>The desktop control.</value>
        /// <returns>Desktop ListBox</returns>
        public System.Windows.Forms.ListBox DesktopControl
        {
            get
            {
                // DesktopCheck runs before the list is returned; outside the desktop the
                // constructor never creates the list.
                DesktopCheck();

                return mGeoList;
            }
        }
    }
}
