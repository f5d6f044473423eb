/*
 * Shows and saves the map options for one document: zoom-to-point size and magnification, label
 * and mask switches, neighbour-point search while digitizing, and the perimeter pattern. On Load
 * the page builds a settings snapshot from the application settings, overrides it with the
 * document's database settings, and copies the values into the controls. On Unload, unless
 * cancelled, Save copies that snapshot, applies the control values, writes only the differences to
 * the document database and raises the static MapSettingsChanged event. Load sets _document and
 * _mapSettingsRead, which Save and the add/remove dialog use, so Load must run before either of
 * them. The stored zoom ratio and the shown magnification factor are inverses scaled by 100.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map.Properties;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using RadioButton = System.Windows.Forms.RadioButton;

#endregion // Using directives

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Option dialog.
    /// </summary>
    public class DocumentMapOptionsForm : Autodesk.Map.IM.Forms.Desktop.DocumentOptionPage
    {
        #region Fields

        /// <summary>
        /// The document of current map window.
        /// </summary>
        private Autodesk.Map.IM.Forms.Document _document;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelPerimeterPatternSpace;
        private System.Windows.Forms.TextBox textBoxPerimeterPatternSpace;
        private System.Windows.Forms.Label labelPerimeterPatternName;
        private System.Windows.Forms.Label labelPerimeterColorIndex;
        private System.Windows.Forms.TextBox textBoxPerimeterColorIndex;
        private System.Windows.Forms.TextBox textBoxPerimeterPatternName;
        private System.Windows.Forms.GroupBox groupBoxMain;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private ZoomFactorControl zoomFactorControl1;
        /// <summary>
        /// Snapshot of the settings as loaded. Save uses it as the base for the new settings, as
        /// the fallback when a text box does not parse, and as the reference for WriteDifferences.
        /// </summary>
        private DocumentMapSettings _mapSettingsRead;
        private System.Windows.Forms.CheckBox chkMaskInEditModus;
        /// <summary>
        /// Enabled only while chkVicinity is checked, through the Tag link that UpdateNumericUpdown
        /// follows.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudVicinity;
        private System.Windows.Forms.CheckBox chkVicinity;
        private System.Windows.Forms.CheckBox chkLabelParentInfo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbList;
        private System.Windows.Forms.RadioButton rbCurr;
        private System.Windows.Forms.RadioButton rbAll;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader chCaption;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chType;
        private System.Windows.Forms.GroupBox groupBoxVicinity;
        private System.Windows.Forms.Button btnAddRemove;
        private System.Windows.Forms.Label lblSearchClasses;
        private System.ComponentModel.IContainer components;

        #endregion // Fields

        /// <summary>
        /// Constructor.
        /// </summary>
        public DocumentMapOptionsForm()
        {
            // Must run first, because the error provider and the zoom control are created here and
            // are used by the next lines.
            InitializeComponent();

            //ErrorIcon
            ControlHiPPIHelper.LoadErrorIconDPIAware (ref errorProvider);

            // The zoom control's captions come from this assembly's resources rather than from the
            // designer resources.
            zoomFactorControl1.ConfigurationPointText = Properties.Resources.msgMapViewSizeDefinedWidthHeight;
            zoomFactorControl1.ConfigurationText = Properties.Resources.msgMapViewSizeComputedByMagnificationFactor;
            zoomFactorControl1.Title = Properties.Resources.titleZoom;
        }

        /// <summary>
        /// Static, so any subscriber is notified by every instance of this page. It is raised at
        /// the end of Save with the newly built settings.
        /// </summary>
        internal static event MapSettings.ChangedEventHandler MapSettingsChanged;

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout. The int arrays are decimal bit layouts: 65536 sets scale 1, so
        /// nudVicinity's Increment and start Value are 0.1 and its Maximum is 10000.
        /// chkVicinity.Tag points at nudVicinity for the enable link. All three radio buttons share
        /// rbVic_CheckedChanged. Load and Unload of the page are wired to the load and save
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentMapOptionsForm));
            this.chkMaskInEditModus = new System.Windows.Forms.CheckBox();
            this.nudVicinity = new System.Windows.Forms.NumericUpDown();
            this.chkVicinity = new System.Windows.Forms.CheckBox();
            this.chkLabelParentInfo = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbList = new System.Windows.Forms.RadioButton();
            this.rbCurr = new System.Windows.Forms.RadioButton();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.lblSearchClasses = new System.Windows.Forms.Label();
            this.listView = new System.Windows.Forms.ListView();
            this.chCaption = new System.Windows.Forms.ColumnHeader();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chType = new System.Windows.Forms.ColumnHeader();
            this.groupBoxVicinity = new System.Windows.Forms.GroupBox();
            this.btnAddRemove = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelPerimeterPatternSpace = new System.Windows.Forms.Label();
            this.textBoxPerimeterPatternSpace = new System.Windows.Forms.TextBox();
            this.labelPerimeterPatternName = new System.Windows.Forms.Label();
            this.textBoxPerimeterPatternName = new System.Windows.Forms.TextBox();
            this.labelPerimeterColorIndex = new System.Windows.Forms.Label();
            this.textBoxPerimeterColorIndex = new System.Windows.Forms.TextBox();
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.zoomFactorControl1 = new ZoomFactorControl();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudVicinity)).BeginInit();
            this.groupBoxVicinity.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.zoomFactorControl1.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // chkMaskInEditModus
            // 
            resources.ApplyResources(this.chkMaskInEditModus, "chkMaskInEditModus");
            this.chkMaskInEditModus.Name = "chkMaskInEditModus";
            // 
            // nudVicinity
            // 
            this.nudVicinity.DecimalPlaces = 1;
            this.nudVicinity.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            resources.ApplyResources(this.nudVicinity, "nudVicinity");
            this.nudVicinity.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudVicinity.Name = "nudVicinity";
            this.nudVicinity.Value = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudVicinity.Validating += new System.ComponentModel.CancelEventHandler(this.nud_Validating);
            // 
            // chkVicinity
            // 
            resources.ApplyResources(this.chkVicinity, "chkVicinity");
            this.chkVicinity.Name = "chkVicinity";
            this.chkVicinity.Tag = this.nudVicinity;
            this.chkVicinity.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkLabelParentInfo
            // 
            resources.ApplyResources(this.chkLabelParentInfo, "chkLabelParentInfo");
            this.chkLabelParentInfo.Name = "chkLabelParentInfo";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbList
            // 
            resources.ApplyResources(this.rbList, "rbList");
            this.rbList.Name = "rbList";
            this.rbList.CheckedChanged += new System.EventHandler(this.rbVic_CheckedChanged);
            // 
            // rbCurr
            // 
            resources.ApplyResources(this.rbCurr, "rbCurr");
            this.rbCurr.Name = "rbCurr";
            this.rbCurr.CheckedChanged += new System.EventHandler(this.rbVic_CheckedChanged);
            // 
            // rbAll
            // 
            resources.ApplyResources(this.rbAll, "rbAll");
            this.rbAll.Name = "rbAll";
            this.rbAll.CheckedChanged += new System.EventHandler(this.rbVic_CheckedChanged);
            // 
            // lblSearchClasses
            // 
            resources.ApplyResources(this.lblSearchClasses, "lblSearchClasses");
            this.lblSearchClasses.Name = "lblSearchClasses";
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.chCaption, this.chName, this.chType });
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Name = "listView";
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView_KeyUp);
            // 
            // chCaption
            // 
            resources.ApplyResources(this.chCaption, "chCaption");
            // 
            // chName
            // 
            resources.ApplyResources(this.chName, "chName");
            // 
            // chType
            // 
            resources.ApplyResources(this.chType, "chType");
            // 
            // groupBoxVicinity
            // 
            resources.ApplyResources(this.groupBoxVicinity, "groupBoxVicinity");
            this.groupBoxVicinity.Controls.Add(this.listView);
            this.groupBoxVicinity.Controls.Add(this.btnAddRemove);
            this.groupBoxVicinity.Controls.Add(this.rbList);
            this.groupBoxVicinity.Controls.Add(this.label2);
            this.groupBoxVicinity.Controls.Add(this.lblSearchClasses);
            this.groupBoxVicinity.Controls.Add(this.rbAll);
            this.groupBoxVicinity.Controls.Add(this.rbCurr);
            this.groupBoxVicinity.Name = "groupBoxVicinity";
            this.groupBoxVicinity.TabStop = false;
            // 
            // btnAddRemove
            // 
            resources.ApplyResources(this.btnAddRemove, "btnAddRemove");
            this.btnAddRemove.Name = "btnAddRemove";
            this.btnAddRemove.Click += new System.EventHandler(this.btnAddRemove_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelPerimeterPatternSpace);
            this.groupBox1.Controls.Add(this.textBoxPerimeterPatternSpace);
            this.groupBox1.Controls.Add(this.labelPerimeterPatternName);
            this.groupBox1.Controls.Add(this.textBoxPerimeterPatternName);
            this.groupBox1.Controls.Add(this.labelPerimeterColorIndex);
            this.groupBox1.Controls.Add(this.textBoxPerimeterColorIndex);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelPerimeterPatternSpace
            // 
            resources.ApplyResources(this.labelPerimeterPatternSpace, "labelPerimeterPatternSpace");
            this.labelPerimeterPatternSpace.Name = "labelPerimeterPatternSpace";
            // 
            // textBoxPerimeterPatternSpace
            // 
            resources.ApplyResources(this.textBoxPerimeterPatternSpace, "textBoxPerimeterPatternSpace");
            this.textBoxPerimeterPatternSpace.Name = "textBoxPerimeterPatternSpace";
            this.textBoxPerimeterPatternSpace.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatePatternSpace);
            // 
            // labelPerimeterPatternName
            // 
            resources.ApplyResources(this.labelPerimeterPatternName, "labelPerimeterPatternName");
            this.labelPerimeterPatternName.Name = "labelPerimeterPatternName";
            // 
            // textBoxPerimeterPatternName
            // 
            resources.ApplyResources(this.textBoxPerimeterPatternName, "textBoxPerimeterPatternName");
            this.textBoxPerimeterPatternName.Name = "textBoxPerimeterPatternName";
            // 
            // labelPerimeterColorIndex
            // 
            resources.ApplyResources(this.labelPerimeterColorIndex, "labelPerimeterColorIndex");
            this.labelPerimeterColorIndex.Name = "labelPerimeterColorIndex";
            // 
            // textBoxPerimeterColorIndex
            // 
            resources.ApplyResources(this.textBoxPerimeterColorIndex, "textBoxPerimeterColorIndex");
            this.textBoxPerimeterColorIndex.Name = "textBoxPerimeterColorIndex";
            this.textBoxPerimeterColorIndex.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateColorIndex);
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.labelDescription);
            this.groupBoxMain.Controls.Add(this.chkLabelParentInfo);
            this.groupBoxMain.Controls.Add(this.chkMaskInEditModus);
            this.groupBoxMain.Controls.Add(this.chkVicinity);
            this.groupBoxMain.Controls.Add(this.nudVicinity);
            this.groupBoxMain.Controls.Add(this.zoomFactorControl1);
            this.groupBoxMain.Controls.Add(this.groupBox1);
            this.groupBoxMain.Controls.Add(this.groupBoxVicinity);
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.TabStop = false;
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // zoomFactorControl1
            // 
            resources.ApplyResources(this.zoomFactorControl1, "zoomFactorControl1");
            this.zoomFactorControl1.MagnificationFactor = 2.0;
            this.zoomFactorControl1.Name = "zoomFactorControl1";
            this.zoomFactorControl1.ZoomPointHeight = new decimal(new int[] { 400, 0, 0, 0 });
            this.zoomFactorControl1.ZoomPointWidth = new decimal(new int[] { 400, 0, 0, 0 });
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // DocumentMapOptionsForm
            // 
            this.Controls.Add(this.groupBoxMain);
            this.MinimumSize = new System.Drawing.Size(505, 520);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "DocumentMapOptionsForm";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DocumentMapOptionsForm_Load);
            this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(this.DocumentMapOptionsForm_Unload);
            ((System.ComponentModel.ISupportInitialize)(this.nudVicinity)).EndInit();
            this.groupBoxVicinity.ResumeLayout(false);
            this.groupBoxVicinity.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.zoomFactorControl1.ResumeLayout(false);
            this.zoomFactorControl1.PerformLayout();
            this.groupBoxMain.ResumeLayout(false);
            this.groupBoxMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Dialog events

        /// <summary>
        /// Loads the dialog and initializes the controls.
        /// </summary>
        private void DocumentMapOptionsForm_Load(object sender, EventArgs e)
        {
            // Document comes from the option page base class. The null check below guards only the
            // unit captions; the settings reads that follow use _document directly.
            this._document = this.Document;
            if (this._document != null)
            {
                // The connection's length unit supplies the symbol shown in the zoom and vicinity
                // captions.
                MeasuringUnit unit = _document.Connection.GetUnit(MeasuringUnitType.Length);
                UnitDefinition unitDef = UnitDefinitions.UnitDef(unit);

                zoomFactorControl1.LengthUnitText =
                    string.Format(Resources.sLengthLabelText, unitDef.DefaultSymbol);

                chkVicinity.Text = string.Format(Resources.sVicinity, unitDef.DefaultSymbol);
            }

            this.Text = Resources.MapOptions_Text;
            this.groupBoxMain.Text = this.Text;
            this.HelpContext = Map.Properties.Resources.Help_DocumentMapOptionsForm;

            // Order matters: application-wide values are read first, then the document's database
            // values overwrite them, so document values win.
            this._mapSettingsRead = new DocumentMapSettings(this._document.ApplicationObject.Settings);
            this._mapSettingsRead.OverwriteFromDb(_document.Settings);

            zoomFactorControl1.ZoomPointWidth = _mapSettingsRead.ZoomPointWidth;
            zoomFactorControl1.ZoomPointHeight = _mapSettingsRead.ZoomPointHeight;

            // Ratio to factor: 0 stays 0, a positive ratio r becomes 100 / r (for example 50 gives
            // factor 2), and a negative ratio falls back to factor 2.
            double zoomRatioForHighlight = _mapSettingsRead.ZoomRatioForHighlight;
            if (0.0 == zoomRatioForHighlight)
            {
                zoomFactorControl1.MagnificationFactor = 0.0;
            }
            else if (zoomRatioForHighlight > 0.0)
            {
                zoomFactorControl1.MagnificationFactor =
                    100 / _mapSettingsRead.ZoomRatioForHighlight;
            }
            else
            {
                zoomFactorControl1.MagnificationFactor = 2.0;
            }

            chkLabelParentInfo.Checked = _mapSettingsRead.ShowInfoForLabelsParent;
            chkMaskInEditModus.Checked = _mapSettingsRead.OpenMaskInEditModus;

            chkVicinity.Checked = _mapSettingsRead.SearchNeighbourPointsWhileDigitizing;
            nudVicinity.Value = Convert.ToDecimal(_mapSettingsRead.NeighbourPointsVicinity);
            // Called explicitly because setting Checked raises CheckedChanged only when the value
            // changes. Without this call an unchanged false would leave nudVicinity in its
            // designer state.
            UpdateNumericUpdown(chkVicinity);

            textBoxPerimeterColorIndex.Text = _mapSettingsRead.ERPerimeterColorIndex.ToString();
            textBoxPerimeterPatternName.Text = _mapSettingsRead.ERPerimeterPatternName.ToString();
            textBoxPerimeterPatternSpace.Text = _mapSettingsRead.ERPerimeterPatternSpace.ToString();

            MapInterface mapInterface = _document.ApplicationObject.MapInterface;
            // Without Select support the whole vicinity group is disabled and no radio button gets
            // checked, which Save then treats as ClassesInList.
            bool isSearchRadiusImplemented = mapInterface.IsImplemented(MapInterface.ImplementedMask.Select);
            if(! isSearchRadiusImplemented)
            {
                foreach(Control control in groupBoxVicinity.Controls)
                {
                    control.Enabled = false;
                }
                this.groupBoxVicinity.Enabled = false;
            }
            else
            {
                RadioButton rb = null;
                // Checking a button raises rbVic_CheckedChanged, which enables the class list only
                // for rbList. Any enum value not listed here leaves every button unchecked.
                switch (_mapSettingsRead.VicinitySearchType)
                {
                    case DocumentMapSettings.VicinitySearch.CurrentClassOnly:
                        rb = this.rbCurr;
                        break;

                    case DocumentMapSettings.VicinitySearch.AllPointClasses:
                        rb = this.rbAll;
                        break;

                    case DocumentMapSettings.VicinitySearch.ClassesInList:
                        rb = this.rbList;
                        break;
                }
                if (rb != null)
                {
                    rb.Checked = true;
                }
            }

            List<Autodesk.Map.IM.Data.FeatureClass> fcs = new List<Autodesk.Map.IM.Data.FeatureClass>();

            // The stored count, not the array's length, drives the loop, so the array must hold at
            // least that many names. Names the current connection does not contain are skipped,
            // and because Save writes only the listed classes, they are dropped from the saved
            // settings.
            int fcsLength = _mapSettingsRead.VicinitySearchClassesLength;
            if (fcsLength > 0)
            {
                string[] classes = _mapSettingsRead.VicinitySearchClasses;

                if (classes != null)
                {
                    FeatureClasses featureClasses = _document.Connection.FeatureClasses;
                    for (int i = 0; i < fcsLength; ++i)
                    {
                        string className = classes[i];
                        if (featureClasses.Contains(className))
                        {
                            FeatureClass fc = featureClasses[className];
                            fcs.Add(fc);
                        }
                    }
                }
            }

            this.FillList(fcs);
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Saves the configuration. Saves recent input data.
        /// </summary>
        private void Save()
        {
            // Settings are written to the document's database, not to the application settings
            // used as defaults on load.
            Autodesk.Map.IM.Settings.Database appDatabase = _document.Settings;

            // Anything other than the current class or all point classes is saved as ClassesInList. This includes the
            // case where no button is checked because the vicinity group was disabled on load.
            DocumentMapSettings.VicinitySearch cs =
                this.rbCurr.Checked ? DocumentMapSettings.VicinitySearch.CurrentClassOnly :
                (
                    this.rbAll.Checked ? DocumentMapSettings.VicinitySearch.AllPointClasses
                    : DocumentMapSettings.VicinitySearch.ClassesInList
                );


            ArrayList collFcNames = new ArrayList();
            // Only items whose Tag holds a FeatureClass are saved, by name, in the list's current
            // ascending caption order.
            foreach (ListViewItem item in this.listView.Items)
            {
                FeatureClass fc = item.Tag as FeatureClass;
                if (fc != null)
                {
                    collFcNames.Add(fc.Name);
                }
            }

            string[] classes = (string[])collFcNames.ToArray(typeof(string));


            // The loaded value is the fallback: text such as "abc" or a number beyond Int32 leaves
            // the old colour index in place.
            int index = _mapSettingsRead.ERPerimeterColorIndex;
            try
            {
                index = Convert.ToInt32(this.textBoxPerimeterColorIndex.Text);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            double pspace = _mapSettingsRead.ERPerimeterPatternSpace;
            try
            {
                pspace = Convert.ToDouble(this.textBoxPerimeterPatternSpace.Text);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            // Same ratio-to-factor mapping as in Load, used only as a fallback when the control
            // reports a negative factor.
            double zoomToViewPoint;
            if (0.0 == _mapSettingsRead.ZoomRatioForHighlight)
            {
                zoomToViewPoint = 0.0;
            }
            else if (_mapSettingsRead.ZoomRatioForHighlight > 0.0)
            {
                zoomToViewPoint = 100.0 / _mapSettingsRead.ZoomRatioForHighlight;
            }
            else
            {
                zoomToViewPoint = 2.0;
            }

            try
            {
                if (zoomFactorControl1.MagnificationFactor >= 0.0)
                {
                    zoomToViewPoint = zoomFactorControl1.MagnificationFactor;
                }
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            // A copy of the snapshot, so settings this page does not show keep their loaded
            // values. Tracking is switched off during the bulk assignment and back on before the
            // differences are written.
            DocumentMapSettings mapSettings = new DocumentMapSettings(_mapSettingsRead);
            mapSettings.TrackPropertyChanges = false;

            // Convert.ToInt32 on a decimal rounds to the nearest integer, with halves going to the
            // even neighbour.
            mapSettings.ZoomPointWidth = Convert.ToInt32(zoomFactorControl1.ZoomPointWidth);
            mapSettings.ZoomPointHeight = Convert.ToInt32(zoomFactorControl1.ZoomPointHeight);

            // Factor to ratio, the inverse of Load: factor 2 is stored as 50, and factor 0 is
            // stored as 0 instead of being divided by.
            mapSettings.ZoomRatioForHighlight = (zoomToViewPoint == 0.0) ? 0.0 : 100 / zoomToViewPoint;

            mapSettings.ShowInfoForLabelsParent = this.chkLabelParentInfo.Checked;

            mapSettings.OpenMaskInEditModus = this.chkMaskInEditModus.Checked;

            mapSettings.SearchNeighbourPointsWhileDigitizing = this.chkVicinity.Checked;
            mapSettings.NeighbourPointsVicinity = Convert.ToDouble(this.nudVicinity.Value);

            // The editor reactor switches are written as false on every save, whatever was loaded.
            mapSettings.EditorReactorOn = false;
            mapSettings.ERCreateOn = false;
            mapSettings.ERModifyOn = false;
            mapSettings.ERDeleteOn = false;
            mapSettings.ERUseTbDigiOn = false;
            mapSettings.ERPerimeterColorIndex = index;
            mapSettings.ERPerimeterPatternName = this.textBoxPerimeterPatternName.Text;
            mapSettings.ERPerimeterPatternSpace = pspace;

            mapSettings.VicinitySearchType = cs;
            mapSettings.VicinitySearchClasses = classes;

            mapSettings.TrackPropertyChanges = true;

            // Only the values that differ from the loaded snapshot are written to the database.
            mapSettings.WriteDifferences(appDatabase, _mapSettingsRead);

            // Raised on every save, even when nothing differed from the snapshot.
            if (null != MapSettingsChanged)
            {
                MapSettingsChanged(this, new MapSettings.ChangedArgs(mapSettings));
            }

        }

        #endregion


        #region Validate

        private void nud_Validating(object sender, CancelEventArgs e)
        {
            double ratio = zoomFactorControl1.MagnificationFactor;
        }

        #endregion Validate

        #region utility

        /// <summary>
        /// Replaces all items. Each item keeps its FeatureClass in Tag, which Save and
        /// btnAddRemove_Click read back. The list sorts ascending by the caption column.
        /// </summary>
        private void FillList(IList<Autodesk.Map.IM.Data.FeatureClass> selectedFCs)
        {
            listView.SuspendLayout();
            listView.Items.Clear();

            foreach (Autodesk.Map.IM.Data.FeatureClass fc in selectedFCs)
            {
                ListViewItem listViewItem = new ListViewItem(new String[] { fc.Caption, fc.Name, fc.Type.ToString() });
                listViewItem.Tag = fc;
                this.listView.Items.Add(listViewItem);
            }

            this.AutoSizeColumns();

            listView.ResumeLayout(true);
        }

        private void AutoSizeColumns()
        {
            // Widths fit the cell contents, not the header text.
            listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        #endregion ~ utility


        #region Handlers

        /// <summary>
        /// The dialog starts from the classes now in the list. On OK the list is replaced with the
        /// dialog's NewSelection; any other result leaves it unchanged.
        /// </summary>
        private void btnAddRemove_Click(object sender, EventArgs e)
        {
            List<Autodesk.Map.IM.Data.FeatureClass> fcs = new List<Autodesk.Map.IM.Data.FeatureClass>();
            foreach (ListViewItem listViewItem in listView.Items)
            {
                Autodesk.Map.IM.Data.FeatureClass fc = listViewItem.Tag as Autodesk.Map.IM.Data.FeatureClass;
                if(null != fc)
                {
                    fcs.Add(fc);
                }
            }

            using (AddFCForm dlg = new AddFCForm(_document, fcs))
            {
                DialogResult dialogResult = dlg.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    fcs = dlg.NewSelection;
                    FillList(fcs);
                }
            }
        }

        /// <summary>
        /// Delete asks for confirmation only when more than one item is selected; a single item is
        /// removed at once. Ctrl+A selects every item.
        /// </summary>
        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                int count = this.listView.SelectedItems.Count;
                if (count < 1)
                {
                    return;
                }

                if (count > 1)
                {
                    DialogResult dialogResult =
                        MessageBox.Show(
                            this
                            , Properties.Resources.deleteFeaturesFromList
                            , this.Text
                            , MessageBoxButtons.YesNo
                            , MessageBoxIcon.Question);
                    if (dialogResult != DialogResult.Yes)
                    {
                        return;
                    }
                }

                foreach (ListViewItem item in listView.SelectedItems)
                {
                    listView.Items.Remove(item);
                }
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                foreach(ListViewItem item in listView.Items)
                {
                    item.Selected = true;
                }
            }
        }

        /// <summary>
        /// Shared by check boxes whose Tag names the NumericUpDown they control.
        /// </summary>
        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if(null == checkBox)
            {
                return;
            }

            this.UpdateNumericUpdown(checkBox);
        }

        private void UpdateNumericUpdown(CheckBox checkBox)
        {
            // A check box whose Tag is not a NumericUpDown changes nothing.
            NumericUpDown updown = checkBox.Tag as NumericUpDown;
            if (null != updown)
            {
                updown.Enabled = checkBox.Checked;
            }
        }

        /// <summary>
        /// Runs for the button being unchecked as well as the one being checked. Reading
        /// rbList.Checked each time keeps the list controls enabled only while rbList is selected.
        /// </summary>
        private void rbVic_CheckedChanged(Object sender, EventArgs e)
        {
            bool enable = this.rbList.Checked;
            Control[] controls = new Control[] { lblSearchClasses, listView, btnAddRemove };
            foreach (Control c in controls)
            {
                c.Enabled = enable;
            }
        }

        /// <summary>
        /// Saving happens when the page unloads, not through a button, and only if no earlier
        /// handler cancelled the unload. Save falls back to loaded values for text boxes that still
        /// fail to parse.
        /// </summary>
        private void DocumentMapOptionsForm_Unload(object sender, Forms.Events.CancelEventArgs e)
        {
            if (!e.Cancel)
            {
                this.Save();
            }
        }

        #endregion // Handlers

        /// <summary>
        /// Shows or clears the error icon only; e.Cancel is never set, so focus may leave with
        /// invalid text. Empty text raises FormatException, and the overflow message is filled with
        /// the Int32 range.
        /// </summary>
        private void ValidateColorIndex (Object sender, CancelEventArgs e)
        {
            try
            {
                Int32 Val = Convert.ToInt32 (textBoxPerimeterColorIndex.Text);
                errorProvider.SetError ( textBoxPerimeterColorIndex, String.Empty );
            }
            catch (FormatException )
            {
                errorProvider.SetError ( textBoxPerimeterColorIndex, 
                                         Properties.Resources.errorNumberFormatException );
            }
            catch (OverflowException )
            {
                errorProvider.SetError ( textBoxPerimeterColorIndex, 
                                         String.Format (
                                               Properties.Resources.errorNumberOverflowException, 
                                               Int32.MinValue, 
                                               Int32.MaxValue 
                                               ) 
                                       );
            }
        }


        /// <summary>
        /// Same pattern as ValidateColorIndex for the pattern space. Parsing follows the current
        /// culture, and the overflow message shows the Double range.
        /// </summary>
        private void ValidatePatternSpace (object sender, CancelEventArgs e)
        {
            try
            {
                Double Val = Convert.ToDouble (textBoxPerimeterPatternSpace.Text);
                errorProvider.SetError ( textBoxPerimeterPatternSpace, String.Empty );
            }
            catch (FormatException )
            {
                errorProvider.SetError ( textBoxPerimeterPatternSpace, 
                                         Properties.Resources.errorNumberFormatException );
            }
            catch (OverflowException )
            {
                errorProvider.SetError ( textBoxPerimeterPatternSpace, 
                                         String.Format (
                                               Properties.Resources.errorNumberOverflowException, 
                                               Double.MinValue, 
                                               Double.MaxValue 
                                               ) 
                                       );
            }
        }


    }
}
