using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Construct.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.ImageResources.Web;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Schema;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Construct
{
	public partial class MatrixForm : DocumentForm
	{
        #region Member Variables
        internal const String THEMA_COGO_OPTIONS = "CoGoOptions";
        internal const String PRECISION_KEY = "Precision";
        internal const String SPLIT_TOLERANCE_KEY = "Split tolerance";
        internal const String RIGHT_ANGLE_COURSE_KEY = "RightAngleCourse";
        internal const String SPLIT_KEY = "Split after inserting point";
        internal const double DEFAULT_PRECISION = 0.001;
        internal const double DEFAULT_SPLIT_TOLERANCE = 0.01;
        internal const String THEMA_COGO_POINT_INSERTION_SETTINGS = "CoGoPointInsertionSettings";
        internal const String POINT_INSERTION_PRECISION_KEY = "Point insertion precision";
        internal const String POINT_INSERTION_RELIABILITY_KEY = "Point insertion reliability";
        internal const String POINT_INSERTION_RELIABLE_KEY = "Point insertion reliable";
        internal const String POINT_INSERTION_NOT_RELIABLE_KEY = "Point insertion not reliable";
        internal const int DEFAULT_IS_RELIABLE = 1;
        internal const int DEFAULT_IS_NOT_RELIABLE = 0;
        internal const String THEMA_REPORT = "Report";
        internal const String DEFAULT_EXPORT_DIRECTORY_KEY = "DefaultExportDirectory";
        internal const String THEMA_MAP_OPTIONS = "TOPOBASE.MAP.MAPOPTIONS";
        internal const String ZOOM_FACTOR = "ZOOM_FACTOR";
        internal const String TRUE = "True";
        internal const String FALSE = "False";
        internal const String THEMA_COGO_DIMENSION_SETTING = "CoGoDimensionSettings";
        internal const String KEY_ORTHOGONAL_CALCULATION = "Orthogonal_Calculation_Dimension";
        internal const String KEY_ARC_INTERSECTION = "ArcIntersection_Dimension";
        internal const String KEY_ORTHOGONAL_CALCULATION_CHECK = "Orthogonal_Calculation_Dimension_Check";
        internal const String KEY_ARC_INTERSECTION_CHECK = "ArcIntersection_Dimension_Check";

        protected const int WIDTH_OF_FIELD = 120;
        protected const int WEB_MATRIX_MARGIN_SIZE = 10;
        protected const int WEB_MATRIX_CELL_OVERHEAD = 2;

        protected static readonly Color BACKCOLOR_OF_TITLE_ROW = SystemColors.Control;
        protected static readonly Color FORECOLOR_OF_TITLE_ROW = SystemColors.ControlText;
        protected static readonly Color BACKCOLOR_OF_READ_ONLY_ROW = SystemColors.ControlDark;
        protected static readonly Color BACKCOLOR_OF_READ_ONLY_CELL = SystemColors.Control;
        protected static readonly Color BACKCOLOR_OF_EDITABLE_CELL = SystemColors.Window;
        protected static readonly Color FORECOLOR_OF_TEXT = SystemColors.ControlText;
        protected static readonly Color FORECOLOR_OF_DIMMED_TEXT = SystemColors.GrayText;

        /// <summary>
        /// Web Icon definitions
        /// </summary>
        public static String WebGetGeometryImgName = "Pics/" + Autodesk.Map.IM.ImageResources.Web.ImageNames.GetGeometry + ".gif";
        public static String WebSwitchImageName = "Pics/" + Autodesk.Map.IM.ImageResources.Web.ImageNames.Switch + ".gif";
        public static String WebConstructCalculate = "Pics/" + Autodesk.Map.IM.ImageResources.Web.ImageNames.ConstructCalculate + ".gif";
        public static String WebHighlightImgName = "Pics/" + Autodesk.Map.IM.ImageResources.Web.ImageNames.Highlight + ".gif";
        public static String WebConstructRemoveImgName = "Pics/" + Autodesk.Map.IM.ImageResources.Web.ImageNames.ConstructRemove + ".gif";

        private MapOperations _mapOps;
        private Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit _guiAngularUnit;
        private double _omegaRadians;
        private double _precision;
        private bool _doRefresh;
        private double _zoomFactor;
        protected Autodesk.Map.IM.Forms.MenuItem menuFile = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuFileNew = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuFileSave = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuFileClose = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuFileImport = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuFileExport = new Autodesk.Map.IM.Forms.MenuItem();

        protected Autodesk.Map.IM.Forms.MenuItem menuView = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuViewUpdateGraphic = new Autodesk.Map.IM.Forms.MenuItem();

        protected Autodesk.Map.IM.Forms.MenuItem menuCalculate = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuCalculateIntersection = new Autodesk.Map.IM.Forms.MenuItem();

        protected Autodesk.Map.IM.Forms.MenuItem menuHelp = new Autodesk.Map.IM.Forms.MenuItem();
        protected Autodesk.Map.IM.Forms.MenuItem menuHelpDynamical = new Autodesk.Map.IM.Forms.MenuItem();

        protected Autodesk.Map.IM.Forms.ToolBar baseToolBarDef = new Autodesk.Map.IM.Forms.ToolBar();
        protected Autodesk.Map.IM.Forms.ToolBarButton tbbClose = new Autodesk.Map.IM.Forms.ToolBarButton();
        protected Autodesk.Map.IM.Forms.ToolBarButton tbbHighlight = new Autodesk.Map.IM.Forms.ToolBarButton();
        protected Autodesk.Map.IM.Forms.ToolBarButton tbbInfo = new Autodesk.Map.IM.Forms.ToolBarButton();

        protected System.Windows.Forms.OpenFileDialog openFile = new System.Windows.Forms.OpenFileDialog();
        protected System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();

        private Hashtable cellToDouble = new Hashtable();
        protected Hashtable htRows = new Hashtable();
        protected Hashtable htColumns = new Hashtable();
        private String helpUrl = Autodesk.Map.IM.Construct.Properties.Resources.help_MatrixFrom;
        private readonly int preferredSize = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);
        private readonly int offsetRightX = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(48);
        #endregion

        #region Designer Support Variables
        int[] _columnWidths;
        object _populateComboBoxArgument;

        protected System.ComponentModel.Container components;
        protected Autodesk.Map.IM.Forms.Matrix matrix;
        protected Autodesk.Map.IM.Forms.GroupBox groupBox1;
        private Autodesk.Map.IM.Forms.Label labelFeatureClass;
        protected Autodesk.Map.IM.Forms.Button buttonNew;
        protected Autodesk.Map.IM.Forms.Button buttonSaveFeature;
        protected Autodesk.Map.IM.Forms.Button buttonSaveFeatureBis;
        protected Autodesk.Map.IM.Forms.Button buttonCancel;
        protected Autodesk.Map.IM.Forms.Button buttonCalculate;
        private Autodesk.Map.IM.Forms.Panel panel1;
        private Autodesk.Map.IM.Forms.Panel panel2;
        private Autodesk.Map.IM.Forms.Panel panel3;
        private Autodesk.Map.IM.Forms.Panel panel4;
        private Autodesk.Map.IM.Forms.Panel panel5;
        private Autodesk.Map.IM.Forms.Panel panel6;
        private Autodesk.Map.IM.Forms.Panel panel7;
        private Autodesk.Map.IM.Forms.Panel panel8;
        private Autodesk.Map.IM.Forms.Panel panel9;
        private Autodesk.Map.IM.Forms.Panel panel10;
        protected Autodesk.Map.IM.Forms.ComboBox comboBoxFeatureClass;
        private Autodesk.Map.IM.Forms.Label statusBar;
        private Autodesk.Map.IM.Forms.Button btnHelp;
        protected Autodesk.Map.IM.Forms.GroupBox groupBoxSaveOptions;
        protected Autodesk.Map.IM.Forms.CheckBox checkBoxSaveDimension;
        #endregion

        #region Dispose and Constructors
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose and MatrixForm_Closed both release the map operations and detach the job
                // handler, so whichever runs first does the cleanup.
                if (components != null)
                {
                    components.Dispose();
                }
                if (this._mapOps != null)
                {
                    this._mapOps.Dispose();
                }
                if (this.Document != null && this.Document.Connection != null)
                {
                    // The handler must be detached, or the connection would keep this form alive
                    // and call into it after closing.
                    this.Document.Connection.JobSelected -= new JobEventHandler(this.Connection_JobSelected);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method does some changes to the form under HiPPI for legacy support.
        /// </summary>
        protected override void ReLayoutUnderHiPPI()
        {
            // Inside the Map product the form is not re-laid out for high DPI.
            if (ProductInfo.CurrentlyRunning == Config.Product.Web)
            {
                return;
            }

            this.Desktop.AutoScaleDimensions = new SizeF(96F, 96F);
            this.Desktop.AutoScaleMode = AutoScaleMode.Dpi;
            this.Desktop.ResumeLayout(false);
            this.Desktop.PerformLayout();
            this.matrix.ReLayoutUnderHiPPI();
        }

        [Obsolete("Only for the designer", true)]
        public MatrixForm() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        public MatrixForm(Document doc)
            : base(doc)
        {
            this.InitializeComponent();
			ReLayoutUnderHiPPI();
            // The designer stops here, so no connection or settings are touched at design time.
            if (base.DesignMode)
            {
                return;
            }

            Database settings = base.Application.Settings;
            this._guiAngularUnit = Connection.GetUnit(MeasuringUnitType.Angle);
            // This is 90 degrees in radians, the reference-axis shift used by every azimuth
            // conversion.
            this._omegaRadians = 90.0 * (System.Math.PI / 180);
            // Default 0 means "unset" and makes Precision fall back to the line tolerance.
            this._precision = settings.ReadDouble(MatrixForm.THEMA_COGO_OPTIONS, MatrixForm.PRECISION_KEY, Dependency.CurrentUser, 0);
            // The map's zoom factor setting is used here, defaulting to 30 when it is not set.
            this._zoomFactor = settings.ReadDouble(MatrixForm.THEMA_MAP_OPTIONS, MatrixForm.ZOOM_FACTOR, Dependency.CurrentUser, 30); // This setting is defined in the map for 30 as default
            this._mapOps = new MapOperations(this.Document, this._zoomFactor);
        }

        ~MatrixForm()
        {
            Dispose(false);
        }

        #endregion

        #region Windows Form Designer generated code
		/// <summary>
		/// Required for Designer support - do not modify
		/// the following method
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatrixForm));
            Autodesk.Map.IM.Forms.Menu matrixContextMenu = new Autodesk.Map.IM.Forms.Menu();
            this.buttonSaveFeature = new Autodesk.Map.IM.Forms.Button();
            this.buttonNew = new Autodesk.Map.IM.Forms.Button();
            this.buttonSaveFeatureBis = new Autodesk.Map.IM.Forms.Button();
            this.buttonCalculate = new Autodesk.Map.IM.Forms.Button();
            this.buttonCancel = new Autodesk.Map.IM.Forms.Button();
            this.panel1 = new Autodesk.Map.IM.Forms.Panel();
            this.labelFeatureClass = new Autodesk.Map.IM.Forms.Label();
            this.comboBoxFeatureClass = new Autodesk.Map.IM.Forms.ComboBox();
            this.panel3 = new Autodesk.Map.IM.Forms.Panel();
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            this.groupBoxSaveOptions = new Autodesk.Map.IM.Forms.GroupBox();
            this.checkBoxSaveDimension = new Autodesk.Map.IM.Forms.CheckBox();
            this.panel4 = new Autodesk.Map.IM.Forms.Panel();
            this.panel5 = new Autodesk.Map.IM.Forms.Panel();
            this.panel2 = new Autodesk.Map.IM.Forms.Panel();
            this.groupBox1 = new Autodesk.Map.IM.Forms.GroupBox();
            this.panel10 = new Autodesk.Map.IM.Forms.Panel();
            this.matrix = new Autodesk.Map.IM.Forms.Matrix();
            this.statusBar = new Autodesk.Map.IM.Forms.Label();
            this.panel9 = new Autodesk.Map.IM.Forms.Panel();
            this.panel8 = new Autodesk.Map.IM.Forms.Panel();
            this.panel7 = new Autodesk.Map.IM.Forms.Panel();
            this.panel6 = new Autodesk.Map.IM.Forms.Panel();
            // 
            // buttonSaveFeature
            // 
            resources.ApplyResources(this.buttonSaveFeature, "buttonSaveFeature");
            this.buttonSaveFeature.TabIndex = 31;
            this.buttonSaveFeature.Text = Resources.ButtonSaveFeature;
            // 
            // buttonNew
            // 
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.TabIndex = 40;
            this.buttonNew.Text = Resources.ButtonNew;
            // 
            // buttonSaveFeatureBis
            // 
            resources.ApplyResources(this.buttonSaveFeatureBis, "buttonSaveFeatureBis");
            this.buttonSaveFeatureBis.TabIndex = 30;
            // 
            // buttonCalculate
            // 
            resources.ApplyResources(this.buttonCalculate, "buttonCalculate");
            this.buttonCalculate.TabIndex = 10;
            this.buttonCalculate.Text = Resources.ButtonCalculate;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.TabIndex = 41;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(this.panel1, "panel1");
            // 
            // labelFeatureClass
            // 
            resources.ApplyResources(this.labelFeatureClass, "labelFeatureClass");
            this.labelFeatureClass.Text = Resources.FeatureClass;
            // 
            // comboBoxFeatureClass
            // 
            resources.ApplyResources(this.comboBoxFeatureClass, "comboBoxFeatureClass");
            this.comboBoxFeatureClass.TabIndex = 20;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.buttonNew);
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Controls.Add(this.btnHelp);
            this.panel3.Controls.Add(this.groupBoxSaveOptions);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            resources.ApplyResources(this.panel3, "panel3");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.TabIndex = 42;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // groupBoxSaveOptions
            // 
            this.groupBoxSaveOptions.Controls.Add(this.comboBoxFeatureClass);
            this.groupBoxSaveOptions.Controls.Add(this.labelFeatureClass);
            this.groupBoxSaveOptions.Controls.Add(this.buttonSaveFeature);
            this.groupBoxSaveOptions.Controls.Add(this.buttonSaveFeatureBis);
            this.groupBoxSaveOptions.Controls.Add(this.checkBoxSaveDimension);
            this.groupBoxSaveOptions.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(this.groupBoxSaveOptions, "groupBoxSaveOptions");
            // 
            // checkBoxSaveDimension
            // 
            resources.ApplyResources(this.checkBoxSaveDimension, "checkBoxSaveDimension");
            this.checkBoxSaveDimension.TabIndex = 21;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            resources.ApplyResources(this.panel4, "panel4");
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            resources.ApplyResources(this.panel5, "panel5");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel10);
            this.groupBox1.Controls.Add(this.panel9);
            this.groupBox1.Controls.Add(this.panel8);
            this.groupBox1.Controls.Add(this.panel7);
            this.groupBox1.Controls.Add(this.panel6);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.matrix);
            this.panel10.Controls.Add(this.statusBar);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.panel10, "panel10");
            // 
            // matrix
            // 
            this.matrix.AutoScroll = true;
            this.matrix.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            matrixContextMenu.Name = null;
            this.matrix.ContextMenu = matrixContextMenu;
            this.matrix.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.matrix, "matrix");
            this.matrix.TabStop = false;
            // 
            // statusBar
            // 
            this.statusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            resources.ApplyResources(this.statusBar, "statusBar");
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.buttonCalculate);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Bottom;
            resources.ApplyResources(this.panel9, "panel9");
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Right;
            resources.ApplyResources(this.panel8, "panel8");
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            resources.ApplyResources(this.panel7, "panel7");
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(this.panel6, "panel6");
            // 
            // MatrixForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(652, 351);
            this.ContainerName = "checkBoxSaveDimension";
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel5);
            resources.ApplyResources(this, "$this");
            this.Closed += new System.EventHandler(this.MatrixForm_Closed);
            this.Load += new System.EventHandler(this.MatrixForm_Load);
        }
        #endregion

        /// <summary>
        /// Registers the event handlers of the form and sets the texts of its controls.
        /// </summary>
        protected void InitializeForm()
        {
            this.Document.Connection.JobSelected += new JobEventHandler(Connection_JobSelected);
            this.InitMenu += new MenuEventHandler(this.MatrixForm_InitMenu);
            this.InitComplete += new EventHandler(this.MatrixForm_InitComplete);
            // Key handling, cancel button wiring and matrix resize tracking exist only on the
            // desktop.
            if (ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                this.Desktop.KeyDown += new KeyEventHandler(this.MatrixForm_KeyDown);
            }
            menuFileSave.Click += new MenuItemClickEventHandler(this.menuFileSave_Click);
            menuFileNew.Click +=new MenuItemClickEventHandler(this.menuFileNew_Click);
            menuFileClose.Click +=new MenuItemClickEventHandler(this.menuFileClose_Click);
            menuViewUpdateGraphic.Click +=new MenuItemClickEventHandler(this.menuViewUpdateGraphic_Click);
            menuFileExport.Click +=new MenuItemClickEventHandler(this.menuFileExport_Click);
            menuFileImport.Click +=new MenuItemClickEventHandler(this.menuFileImport_Click);
            menuHelpDynamical.Click += new MenuItemClickEventHandler(this.menuHelp_Click);

            labelFeatureClass.Text = Resources.FeatureClass;
            buttonCalculate.Text = Resources.ButtonCalculate;
            buttonNew.Text = Resources.ButtonNew;
            buttonSaveFeature.Text = Resources.ButtonSaveFeature;

            if (ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                this.matrix.Desktop.Resize += new System.EventHandler(this.matrix_Resize);
            }
            if (ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                this.Desktop.CancelButton = buttonCancel.Desktop;
                this.buttonCancel.Desktop.DialogResult = DialogResult.Cancel;
            }
        }

        protected virtual Boolean HandleSaveException(System.Exception ex)
        {
            // now check for enhancement:
            return ex.HandleException(
                this.Document.ApplicationObject,
                String.Format("{0} - {1}", this.Text, Resources.ButtonSaveFeature),
                ( exception, result, response, title ) =>
                {
                    // Only a not-null violation confirmed with OK gets the specific message. Every
                    // other exception goes back to the generic handling.
                    if (response == Response.ShowMessageBox && ex is NotNullException)
                    {
                        this.Application.ShowErrorMessage(ex, title, Resources.UnableToInsertFeatureNullConstraint);
                        return true;
                    }
                    
                    return false;
                });
        }

        /// <summary>
        /// Determine if the new feature that would be created in fc would have column values other
        /// than the fields in the matrix that need to be set by the user.  Note that we do not care
        /// if the user enters a NULL value in such a field, we just care that the user is to be given
        /// the chance to enter it.  The thinking being that the matrix editor lets a user edit a coordinate,
        /// say and then the result is saved through the new fc-maker generic function, and then the system would
        /// throw a not null constraint exception because, while the user wanted to set a particular value, the
        /// system would only insert their intent on the second iteration through the generic feature saving.
        /// </summary>
        /// <param name="fc">the fc to checkout</param>
        /// <returns></returns>
        static Boolean NeedsUserValue(FeatureClass fc)
        {
            // A probe feature with id -1 is created only to inspect default attribute values. Any
            // non-nullable attribute that is still DBNull means the save would hit a not-null
            // constraint.
            Feature f = fc.CreateFeature(-1);
            foreach (Autodesk.Map.IM.Data.Attribute attr in f.Attributes)
            {
            	// if we are in job creation mode, then the JOB_VERSION is ALWAYS dbnull, so we don't
                // want the following logic to come to a false conclusion on account of ignoring the
                // first attribute of an fc that might be the oid.  When in job creation mode the
                // JOB_VERSION is not set and always dbnull.  later when the system engine is executed the
                // JOB_VERSION is being set.  We need to answer the question of whether or not the feature
                // has no dbnull and a future engine I think sets the column.
                if (!attr.Nullable && attr.IsDBNull)
                {
                    // A job-enabled class always has JOB_VERSION null at this point, because it is
                    // filled later when the job engine runs. It is exempt so it does not make
                    // every job class look as if it needs user input.
                    if (!(fc.IsJobEnabled &&
                        "JOB_VERSION".Equals(attr.Name, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected void SetComboBoxFixed(Feature f)
        {
            _populateComboBoxArgument = f;
            if (f == null)
            {
                comboBoxFeatureClass.Items.Clear();
                return;
            }

            FeatureClass fc;
            FeatureClassType type;
            UtilityFeatureClass ufc = Autodesk.Map.IM.Utilities.UtilityFeatureClassFactory.GetInstance(f);

            if (ufc == null)
            {
                fc = f.FeatureClass;
                type = fc.Type;
            }
            else
            {
                // Utility features keep their attributes in a separate class. The geometry type
                // for the list comes from the utility wrapper instead of that class.
                fc = ufc.AttrFeatureClass;
                type = ufc.GeometryType;
            }

            if (fc == null)
            {
                comboBoxFeatureClass.Items.Clear();
                return;
            }

            PopulateComboBox(type);
            // The feature is stored again after PopulateComboBox, so a later job change
            // (Connection_JobSelected) rebuilds the list through this method and keeps it fixed to
            // the feature's class.
            _populateComboBoxArgument = f;
            SetSelectedFeatureClass(fc);
            // The list is cut down to the single item matching the feature's class. If that class
            // is not in the list, the combo is left empty, so nothing can be selected for saving.
            Object item = comboBoxFeatureClass.Items.SelectedItem;
            comboBoxFeatureClass.Items.Clear();
            if (item != null)
            {
                comboBoxFeatureClass.Items.Add(item);
                comboBoxFeatureClass.Items.SelectedIndex = 0;
            }
        }

        private void Connection_JobSelected(object sender, JobEventArgs e)
        {
            // Job events can arrive on another thread. The handler is re-posted to the UI thread
            // because it touches the combo box.
            if (this.IsDesktop && this.Desktop.InvokeRequired)
            {
                this.Desktop.Invoke(new JobEventHandler(this.Connection_JobSelected), new object[] { sender, e });
                return;
            }
            // The stored argument decides how the list is rebuilt after a job change. A class type
            // gives the full list for that type, and a feature gives the list fixed to its class.
            if (_populateComboBoxArgument is FeatureClassType)
            {
                PopulateComboBox((FeatureClassType) _populateComboBoxArgument);
                return;
            }
            if (_populateComboBoxArgument is Feature)
            {
                SetComboBoxFixed((Feature) _populateComboBoxArgument);
            }
        }

        public Autodesk.Map.IM.Data.TBConnection Connection
        {
            get
            {
                if (base.DesignMode)
                {
                    return null;
                }
                return base.Document.Connection;
            }
        }

        public Func<Geometry, Feature> GetSelectedInsertFunction()
        {
            if(base.DesignMode)
            {
                return null;
            }

            // Each combo item's tag is expected to be a function that creates and inserts a
            // feature from a geometry. A null tag gives null.
            return
            (Func<Geometry, Feature>)(this.comboBoxFeatureClass.Items.SelectedTag);
        }

        public void SetSelectedFeatureClass(FeatureClass fc)
        {
            if (base.DesignMode)
            {
                return;
            }
            if (fc == null)
            {
                this.comboBoxFeatureClass.Items.SelectedItem = null;
                return;
            }
            // Combo items are keyed by the feature class ID formatted with the invariant culture,
            // so the key matches regardless of the user's locale.
            string key = fc.ID.ToString(CultureInfo.InvariantCulture);
            this.comboBoxFeatureClass.Items.SelectedKey = key;
        }

        public Autodesk.Map.IM.Construct.MapOperations MapOperations
        {
            get
            {
                if(base.DesignMode)
                    return null;
                return _mapOps;
            }
        }

        /// <summary>
        /// This property is to define the offset of the north axis of the azimuth of the display.
        /// The offset is defined as angle difference from the normal notion of azimuth. This angle
        /// is defined relative to the positive x-axis so as to be consistent with the way the
        /// AngularUnit is defined and managed. The internal raw unit for angular quantities is
        /// the canonical trigonometric one within Autodesk Map. Therefore, if we have an azimuth
        /// of 0 (or equivalently 360 degrees), then we are really dealing with -90 degrees in
        /// the trigonometric sense as the zero azimuth points due north. Azimuths are always
        /// specified as a clockwise angular quantity to conform to traditional engineering
        /// practice. This is the inverse of the Trigometric quantity. Hence if azimuths are
        /// desired, then the third orientation of the example "cc1000r" would apply.
        /// </summary>
        public double OmegaGui {get {if(base.DesignMode)return 0; double omega = _omegaRadians; omega = Autodesk.Map.IM.Data.UnitSupport.Conversion.FromInternalUnit(omega, _guiAngularUnit); return omega; }}

        public Autodesk.Map.IM.Math.Calculations.UnitOfAngle GuiUnit
        {
            get
            {
                switch ( this._guiAngularUnit )
                {
                    case MeasuringUnit.RadianClockwise:
                    case MeasuringUnit.RadianCounterClockwise:
                        return Autodesk.Map.IM.Math.Calculations.UnitOfAngle.Radians;

                    case MeasuringUnit.DegreeClockwise:
                    case MeasuringUnit.DegreeCounterClockwise:
                        return Autodesk.Map.IM.Math.Calculations.UnitOfAngle.Degrees;

                    case MeasuringUnit.GonClockwise:
                    case MeasuringUnit.GonCounterClockwise:
                        return Autodesk.Map.IM.Math.Calculations.UnitOfAngle.Gons;

                    default:
                        // Only the six clockwise and counter-clockwise radian, degree and gradian
                        // units are supported. Any other configured angular unit throws here.
                        throw new NotImplementedException();
                }
            }
        }
        public MeasuringUnit GuiAngularUnit { get { return this._guiAngularUnit; } }
        /// <summary>
        /// This methods returns true if the angles are given in clockwise order, i.e.
        /// if the positive orientation is given by the clock. For instance, azimuths
        /// are given in clockwise direction.
        /// </summary>
        public bool Clockwise
        {
            get
            {
                if ( base.DesignMode )
                {
                    return false;
                }
                switch ( this._guiAngularUnit )
                {
                        case MeasuringUnit.DegreeCounterClockwise:
                        case MeasuringUnit.GonCounterClockwise:
                        case MeasuringUnit.RadianCounterClockwise:
                            return false;
                        case MeasuringUnit.DegreeClockwise:
                        case MeasuringUnit.GonClockwise:
                        case MeasuringUnit.RadianClockwise:
                            return true;

                        // The same six units as in GuiUnit are accepted. Any other unit throws.
                        default:
                            throw new NotImplementedException();
                }
            }
        }
        public double Precision
        {
            get
            {
                // Zero, NaN and infinity all mean the user setting is unset. The constructor reads
                // the setting with default 0, so this fallback runs whenever no user value was
                // stored.
                if (double.IsNaN(_precision) ||
                    Double.IsInfinity(_precision) ||
                    _precision == 0)
                {
                    // The fallback is taken only when a feature class named CONSTRUCT_LINES
                    // exists. It then uses twice the line class tolerance. Example: tolerance
                    // 0.0005 gives precision 0.001.
                    FeatureClass fc = Connection.FeatureClasses["CONSTRUCT_LINES"];
                    if (fc != null)
                    {
                        _precision = this.MapOperations.LineFeatureClass.Tolerance * 2;
                    }
                    // If the tolerance itself is not finite, Precision becomes 0. Callers that
                    // take Log10 of it then get an infinite result, so a positive setting is
                    // expected in practice.
                    if (double.IsNaN(_precision) || Double.IsInfinity(_precision))
                    {
                        _precision = 0;
                    }
                }
                return _precision;
            }
        }

        /// <summary>
        /// Returns the longest parameter string
        /// </summary>
        protected String GetLongestString(params String[] parameters)
        {
            String result = "";
            foreach (String param in parameters)
            {
                if (param.Length > result.Length)
                {
                    result = param;
                }
            }
            
            return result;
        }
        /// <summary>
        /// This method calculates the size needed for each field of the Matrix containing the Angles, Sides, Coordinates.
        /// </summary>
        protected void SetSizeForMatrix()
        {
            _columnWidths = new int[matrix.ColCount];
            // The negative log10 of Precision gives the number of decimals. Example: 0.001 gives
            // 3.
            double rc = - System.Math.Log10(this.Precision);
            int lc = (int) System.Math.Round(rc);

            String valueForCalc = "00000";
            if (lc > 0)
            {
                // The sample text for empty editable cells is "00000" plus π with the display
                // decimals. Example: Precision 0.001 gives "000003.142". This approximates the
                // widest coordinate the cell will show.
                valueForCalc += String.Format(System.Math.PI.ToString("F" + lc.ToString()));
            }
            else
            {
                valueForCalc += "0";
            }

            Graphics gr = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1));
            Font font = null;
            if (!IsDesktop)
            {
                font = new System.Drawing.Font("verdana", 8F);
            }

            for (int c = 0; c < _columnWidths.Length; c++)
            {
                for (int r = 0; r < matrix.RowCount; r++)
                {
                    MatrixCell cell = matrix.Cell(r + 1, c + 1);
                    String text = cell.Text;
                    if (text == null || text.Length == 0)
                    {
                        // Empty read-only cells never receive input, so they do not widen their
                        // column.
                        if (cell.Readonly)
                        {
                            continue;
                        }
                        text = valueForCalc;
                    }

                    if (IsDesktop)
                    {
                        font = cell.Desktop.TextBox.Font;
                    }
                    System.Drawing.SizeF sizeF = gr.MeasureString(text, font);

                    double size = sizeF.Width;
                    // A 10 % margin is added to the measured text width.
                    size *= 1.1; // repair logical enlargement by precision
                    if (cell.Button)
                    {
                        // A cell with a button gets two row heights of extra width for the button.
                        size += 1*(2)*matrix.RowHeight;
                    }

                    int iSize = (int)System.Math.Ceiling(size);

                    if (_columnWidths[c] < size)
                    {
                        _columnWidths[c] = iSize;
                    }

                }
                // A column whose cells were all skipped gets the fixed default of 120 pixels.
                if (_columnWidths[c] == 0)
                {
                    _columnWidths[c] = WIDTH_OF_FIELD;
                }
            }
            if (IsDesktop)
            {
                #region calc minSize of form

                //min.X := size of matrix + border of matrix + size of panels around matrix
                int minX = this.Desktop.Size.Width - this.Desktop.ClientSize.Width + this.panel4.Size.Width + this.groupBox1.Size.Width - this.matrix.Size.Width + this.panel5.Size.Width;
                // Each column adds one pixel for its grid line, plus four pixels for the matrix
                // border.
                minX += 4;
                for (int i = 0; i < this._columnWidths.Length; i++)
                {
                    minX += this._columnWidths[i] + 1;
                }
                // The minimum size is never made smaller than the current form width.
                minX = System.Math.Max(this.Size.Width, minX);

                //min.Y := size of matrix + border of matrix + size of panels around matrix
                int minY = ( this.matrix.RowCount + ReservedRowCount ) * ( this.matrix.RowHeight + 1) + 1;
                minY += this.Desktop.Size.Height - this.Desktop.ClientSize.Height + System.Windows.Forms.SystemInformation.MenuBarButtonSize.Height + this.panel1.Size.Height + this.groupBox1.Size.Height - this.matrix.Size.Height + this.panel3.Size.Height;
                minY += 2*SystemInformation.Border3DSize.Height;
                this.Desktop.MinimumSize = new Size(minX, minY);
                #endregion
                return;
            }

            // Outside the desktop, the panels are grown by the difference between the needed
            // matrix size and the current one. Twenty pixels of margin plus two pixels per column
            // are added, and the width never shrinks.
            int deltaX = 20;
            for (int i = 0; i < _columnWidths.Length; i++)
            {
                deltaX += 2;
                deltaX += _columnWidths[i];
            }
            deltaX = (int) (1 * deltaX);
            deltaX -= this.matrix.Width;
            if (deltaX < 0)
            {
                deltaX = 0;
            }

            int deltaY = (this.matrix.RowCount + ReservedRowCount) * (matrix.RowHeight + 2) + 20;

            deltaY -= this.matrix.Height;
            
            this.Desktop?.SuspendLayout();
            AutoSize = false;

            #region Set new size of form
            //------------------------------------------------------------
            this.panel1.Width = this.panel1.Width + deltaX;
            this.panel4.Height = this.panel4.Height + deltaY;
            this.panel2.Width = this.panel2.Width + deltaX;
            this.panel2.Height = this.panel2.Height + deltaY;
            this.panel5.Position = new System.Drawing.Point(this.panel5.Position.X + deltaX, this.panel5.Position.Y);
            this.panel5.Height = this.panel5.Height+deltaY;
            this.panel3.Width = this.panel3.Width + deltaX;
            this.panel3.Position = new System.Drawing.Point(this.panel3.Position.X, this.panel3.Position.Y + deltaY);
            this.groupBox1.Width = this.groupBox1.Width + deltaX;
            this.groupBox1.Height = this.groupBox1.Height + deltaY;
            this.panel6.Width = this.panel6.Width + deltaX;
            this.panel7.Height = this.panel7.Height + deltaY;
            this.panel10.Width = this.panel10.Width + deltaX;
            this.panel10.Height = this.panel10.Height + deltaY;
            this.panel5.Position = new System.Drawing.Point(this.panel8.Position.X + deltaX, this.panel8.Position.Y);
            this.panel8.Height = this.panel8.Height + deltaY;
            this.panel9.Width = this.panel9.Width + deltaX;
            this.panel9.Position = new System.Drawing.Point(this.panel9.Position.X, this.panel9.Position.Y + deltaY);
            this.matrix.Width = this.matrix.Width + deltaX;
            this.matrix.Height = this.matrix.Height + deltaY;

            this.Size = new System.Drawing.Size(this.Size.Width + deltaX + 20, this.Size.Height + deltaY + 40);
            // Column widths are redistributed once the matrix has its new size.
            this.matrix_Resize(null,null);
            #endregion
            this.Desktop?.ResumeLayout();
        }

        /// <summary>
        /// Number of additional rows reserved when the size of the matrix is calculated.
        /// </summary>
        protected virtual int ReservedRowCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// This method is called to map the geometry to azimuth which is needed to display the
        /// geometry.
        /// </summary>
        /// <param name="azimuth">an the geometry to convert</param>
        internal double RadianToGuiUnit(double azimuth)
        {
            // This is the inverse of GuiUnitToRadians: an internal radian azimuth is turned into
            // the GUI unit relative to north.
            return Autodesk.Map.IM.Data.UnitSupport.Conversion.ToAzimuth(azimuth, this._guiAngularUnit, this._omegaRadians);
        }
        /// <summary>
        /// This method is called to map the geometry to a general angle which is needed to display the
        /// geometry. Unlike ToAzimuth, where azimuths are normalized, here no transformation, except
        /// a possible omega shift, is performed.
        /// </summary>
        /// <param name="angle">an the geometry to convert</param>
        internal double RadianAngleToGuiUnit(double angle)
        {
            // Only the unit and orientation are converted. No azimuth normalization or omega shift
            // is applied.
            return Conversion.FromInternalUnit(angle, _guiAngularUnit);
        }
        /// <summary>
        /// This method is called just before the azimuth is given to the calculation method.
        /// The azimuth given is the way the unit as defined by MeasuringUnit is.
        /// Internally, all trigonometric calculations are done with respect to the positive
        /// x axis but azimuths are measured with respect to the north Axis.
        /// The unit given in this GUI application is possibly not the same we want to use
        /// within the internal calculation methods. Hence we have to return the geometry to
        /// the unit used within the calculation engine internally, i.e. returning the
        /// geometry in respect to the positive y axis. The _omega parameter, which
        /// is described in the OmegaGUI property, may be used to allow defining the azimuth
        /// againt an other reference axis.
        /// </summary>
        /// <param name="azimuth">the geometry to convert to the internal representation of the calculation engine</param>
        internal double GuiUnitToRadians(double azimuth)
        {
            // After the omega-based conversion, the result is normalized to one counter-clockwise
            // turn, so the internal azimuth lies in the range of one full turn.
            double angle = Conversion.FromAzimuth(azimuth, this._guiAngularUnit, this._omegaRadians);
            angle = Conversion.NormalizeAzimuth(angle, MeasuringUnit.RadianCounterClockwise);
            return angle;
        }
        /// <summary>
        /// This method is called just before the angle is given to the calculation method.
        /// The angle given is the way the unit is defined as given in MeasuringUnit.
        /// Internally, all trigonometric calculations are done with respect to the positive
        /// x axis.
        /// In this method, only a possible sign to the angle is added as well as a possible
        /// omega shift to differently defined reference axis.
        /// </summary>
        /// <param name="angle">angle to convert</param>
        internal double GuiUnitToRadiansAngle(double angle)
        {
            return Conversion.ToInternalUnit(angle, this._guiAngularUnit);
        }

        /// <summary>
        /// This method is called to calculate a precision based on angularUnit
        /// </summary>
        internal double GuiUnitPrecision()
        {
            // Degree and gradian use four decimals and radian uses six. Any other unit would give
            // NaN, but GuiUnit throws first for units it does not map.
            switch (GuiUnit)
            {
                case Autodesk.Map.IM.Math.Calculations.UnitOfAngle.Gons:
                    return 0.0001;
                case Autodesk.Map.IM.Math.Calculations.UnitOfAngle.Degrees:
                    return 0.0001;
                case Autodesk.Map.IM.Math.Calculations.UnitOfAngle.Radians:
                    return 0.000001;
                default:
                    return double.NaN;
            }
        }
        #region Global helper methods

        /// <summary>
        /// Produces FC generic masks, one per FC which holds all FID which have been selected thru the selectFeature() method.
        /// This is used in order to add the selected features to a mask (selection).
        /// </summary>

        protected void OpenGenericMask(IEnumerable<Feature> features)
        {
            foreach (var tuple in features.GroupByFeatureClass())
            {
                OpenGenericMask(tuple.Key, tuple.Value.Select(f => f.FID).ToList());
            }
        }

        protected void OpenGenericMask(FeatureClass fc, ICollection<Feature> featureIds)
        {
            OpenGenericMask(fc, featureIds.Select(f => f.FID).ToList());
        }

        /// <summary>
        /// Produces FC generic masks, one per FC which holds all FID which have been selected thru the selectFeature() method.
        /// This is used in order to add the selected features to a mask (selection).
        /// </summary>
        protected void OpenGenericMask(FeatureClass fc, ICollection<long> featureIds)
        {
            // An empty list opens no dialog, since an empty IN condition would be invalid.
            if (featureIds.Count > 0)
            {
                // This builds an IN condition over FID, resolving the primary key schema lazily,
                // and opens the class dialog filtered to those features.
                String whereClause = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(fc.Connection).CreateSqlBuilder(fc.Connection).BuildInCondition(
                    "FID",
                    DbDataType.Int64,
                    featureIds,
                    new Autodesk.Map.IM.Tools.Delegates.Lazy<Autodesk.Map.IM.Data.DAL.Schema.IAttribute>(
                        () => fc.Connection.GetSchemaInfo().GetAttribute( fc.Attributes.PrimaryKey )));
                base.Document.OpenDialog(fc.Name, whereClause, true);
            }
        }

        #endregion

        #region Methods for arrangement of matrix

        /// <summary>
        /// This method adds a column to the TABLE with name as a "string" header and width as a "size" size (in pixels)
        /// The column index is then "this.TABLE.ColCount".
        /// Use this method only before rows are added due to the fact that width of new column does not equalize width of the previous column!
        /// Cells of the new column are empty and they are read and write, both values stored in cells are "" (empty value).
        /// </summary>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <param name="name">Name of the column (for header row).</param>
        /// <param name="width">Width of the column in pixels.</param>
        protected void AddColumn(int hashTableKeyOfColumn, String name, int width)
        {
            matrix.ColCount++;

            MatrixCell cell = matrix.Cell(1, matrix.ColCount);
            cell.Text = name;
            cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
            cell.ForeColor = FORECOLOR_OF_TITLE_ROW;
            cell.TextAlign = HorizontalAlignment.Center;
            cell.Readonly = true;

            // Row 1 is the header row. Existing data rows get an empty editable cell in the new
            // column.
            for (int i = 2; i <= matrix.RowCount; i++)
            {
                cell = matrix.Cell(i, matrix.ColCount);
                cell.Text = "";
                cell.TextAlign = HorizontalAlignment.Center;
                cell.Readonly = false;
            }

            // The width applies only to this column and is later overridden by SetSizeForMatrix or
            // by resizing.
            matrix.set_ColWidth(matrix.ColCount, width);

             // int.MinValue marks an unkeyed column. Hashtable.Add throws on a repeated key, so
             // each column key may be registered only once.
             if (hashTableKeyOfColumn > int.MinValue)
            {
                htColumns.Add(hashTableKeyOfColumn, matrix.ColCount);
            }
        }


        /// <summary>
        /// This method adds to the TABLE an next row, where values of cells are "" (empty value) and the cells are read-only if "readOnly" == true.
        /// This method is to use only if title columns already exist, else system was not initialized!
        /// The rows index r is "this.TABLE.RowCount" and the key in hash table is "hashTableKeyOfRow" == r.
        /// A row is positioned on the end (bottom) of the list of rows.  The cells of the row are all set to "" (empty value).
        /// </summary>
        /// <param name="readOnly">true == all cells of the new row are read-only, false == all cells of the new row are editable, if GUI==WEB all cells are read-only!</param>
        protected void AddEmptyRow(bool readOnly)
        {
            AddRow(int.MinValue, null, null, readOnly);
        }

        /// <summary>
        /// This method adds to the TABLE a next row, where cells with index greater than title columns are set to "valueToBeSetInFields" value and the cells are read-only if "readOnly" == true.
        /// This method is to use only if title columns already exist, else system was not initialized!
        /// The rows index r is "this.TABLE.RowCount" and the key in hash table is "hashTableKeyOfRow" == r.
        /// If the row did not yet exist, the key is used to obtain the row index according to a call of
        /// "GetIndexOfRow(int hashTableKeyOfRow)" method (in this case r is not "this.TABLE.RowCount").
        /// </summary>
        /// <param name="valueToBeSetInFields">the value to which to set all cells with index greater than title columns but not the others!</param>
        /// <param name="readOnly">true == all cells of the row are read-only, false == all cells of the row are editable, if GUI==WEB the cells are read-only!</param>
        protected void AddRow(string valueToBeSetInFields, bool readOnly)
        {
            AddRow(int.MinValue, null, valueToBeSetInFields, readOnly);
        }

        /// <summary>
        /// This method adds to the TABLE an next row, where the first cell (at index 0) is set to "nameOfRow",
        /// and then all cells are read and write (all values stored in cells (in the row) are "" (empty value)).
        /// This method is to use only if title columns are not set.  If they are set, then all the cells in the
        /// row are empty.
        /// Rows index r is "this.TABLE.RowCount" and the key in hash table is "hashTableKeyOfRow" == r.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="nameOfRow">Name of the row (for header column).</param>
        protected void AddRow(int hashTableKeyOfRow, String nameOfRow)
        {
            AddRow(hashTableKeyOfRow, nameOfRow, null, false);
        }

        /// <summary>
        /// This method adds to the TABLE an next row, where the first cell (at index 0) is set to "nameOfRow",
        /// and then all cells with index greater than title columns are set to "valueToBeSet" value, the other cells (in the row) are "" (empty value).
        /// This method is to use only if title columns already exist!
        /// Rows index r is "this.TABLE.RowCount" and the key in hash table is "hashTableKeyOfRow" == r.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="nameOfRow">Name of the row (for header column).</param>
        /// <param name="valueToBeSet">the value to which to set all cells with index greater than title columns but not the others!</param>
        protected void AddRow(int hashTableKeyOfRow, String nameOfRow, String valueToBeSet)
        {
            AddRow(hashTableKeyOfRow, nameOfRow, valueToBeSet, false);
        }

        /// <summary>
        /// This method adds to the TABLE an next row, where the first cell (at index 0) is set to "nameOfRow",
        /// and then all cells with index greater than title columns are set to "valueToBeSet" value and the cells are read-only if "readOnly" == true.
        /// This method is to use only if title columns already exist, else system was not initialized!
        /// The rows index r is "this.TABLE.RowCount" and the key in hash table is "hashTableKeyOfRow" == r.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="valueToBeSet">the value to which to set all cells with index greater than title columns but not the others!</param>
        /// <param name="readOnly">true == all cells of the row are read-only, false == all cells of the row are editable, if GUI==WEB the cells are read-only!</param>
        /// <param name="nameOfRow">Name of the row (for header column).</param>
        protected void AddRow(int hashTableKeyOfRow, String nameOfRow, String valueToBeSet, bool readOnly)
        {
            // This flag is computed before the row count grows. It is not read further in this
            // method.
            bool rowsWidthIsTooLong = (matrix.RowHeight + 1)*matrix.RowCount > matrix.Height;

            matrix.RowCount++;

            MatrixCell cell;
            int c = 1;

            // Column 1 holds the row title only when a name is given. Without a name, every cell,
            // including column 1, is treated as a data cell.
            cell = matrix.Cell(matrix.RowCount, 1);
            if(nameOfRow != null)
            {
	            cell.Text = nameOfRow;
	            cell.BackColor = BACKCOLOR_OF_TITLE_ROW;
	            cell.ForeColor = FORECOLOR_OF_TITLE_ROW;
	            cell.TextAlign = HorizontalAlignment.Center;
	            cell.Readonly = true;
                if (ProductInfo.CurrentlyRunning != Config.Product.Web)
                {
                    cell.Desktop.TextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
                    cell.Desktop.TextBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
                }
                c++;
            }

            while(c <= matrix.ColCount)
            {
                cell = matrix.Cell(matrix.RowCount, c);
                // A null value leaves the cell text as it is. Passing "" clears the cell.
                if(valueToBeSet != null)
                {
                    cell.Text = valueToBeSet;
                }
                cell.Readonly = readOnly;
	            cell.TextAlign = HorizontalAlignment.Center;
                if(readOnly)
                {
                cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
                }
                else
                {
                cell.BackColor = BACKCOLOR_OF_EDITABLE_CELL;
                }
	            cell.ForeColor = FORECOLOR_OF_TEXT;
                if (ProductInfo.CurrentlyRunning != Config.Product.Web)
                {
                    cell.Desktop.TextBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
                    cell.Desktop.TextBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
                }
                c++;
            }

            // Unkeyed rows pass int.MinValue and are not registered. A repeated key is overwritten
            // and then points at the newer row.
            if (hashTableKeyOfRow > int.MinValue)
            {
                htRows[hashTableKeyOfRow] = matrix.RowCount;
            }
        }
        #endregion

        #region Methods for setting an getting content of cells
        /// <summary>
        /// This method returns a matrix cell at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <returns>the cell of type "MatrixCell" in row defined with key in TABLE or null if index was out of boundaries</returns>
        protected MatrixCell GetCell(int hashTableKeyOfRow, int hashTableKeyOfColumn)
        {
            object oRow = htRows[hashTableKeyOfRow];
            object oColumn = htColumns[hashTableKeyOfColumn];
            // An unregistered row or column key gives null. GetField, GetFieldAzimuth and
            // GetFieldAngle use the result directly, so they need registered keys.
            if (oRow == null || oColumn == null)
            {
                return null;
            }
            return matrix.Cell((int)oRow, (int)oColumn);
        }

        /// <summary>
        /// This method returns the text of the MatrixCell at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <returns>text of the MatrixCell</returns>
        protected string GetField(int hashTableKeyOfRow, int hashTableKeyOfColumn)
        {
            return GetCell(hashTableKeyOfRow,hashTableKeyOfColumn).Text;
        }

        /// <summary>
        /// This method returns the Double value of the MatrixCell at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <returns>Double value of the MatrixCell</returns>
        protected double GetFieldDouble(int hashTableKeyOfRow, int hashTableKeyOfColumn)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow,hashTableKeyOfColumn);
            if (cell == null)
            {
                // NaN stands for an absent cell, an empty cell, or text that does not parse in the
                // current culture.
                return double.NaN;
            }
            string dbl = cell.Text;
            if ("".Equals(dbl))
            {
                return double.NaN;
            }

            double value;
            if (!double.TryParse(dbl, out value))
            {
                return double.NaN;
            }
            if (double.IsNaN(value))
            {
                return double.NaN;
            }

            double hashValue = double.NaN;
            if (cellToDouble.Contains(cell))
            {
                hashValue = (double)cellToDouble[cell];
            }
            if (double.IsNaN(hashValue))
            {
                return value;
            }
            // The cache holds the unrounded value last written by SetFieldDouble. If the text
            // still matches it within Precision, the user has not edited the cell, so the full
            // value is returned and rounding does not drift across round trips. Example: with
            // Precision 0.001, a cached 12.34567 is shown as "12.346". The difference is 0.00033,
            // so 12.34567 comes back. A typed 12.400 differs by more than 0.001 and is returned as
            // typed.
            if (System.Math.Abs(hashValue - value) < Precision)
            {
                return hashValue;
            }
            return value;
        }

        /// <summary>
        /// This method returns the Double value of the MatrixCell, that is an azimuth, at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <returns>Double value of the MatrixCell, that is an azimuth</returns>
        protected double GetFieldAzimuth(int hashTableKeyOfRow, int hashTableKeyOfColumn)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow,hashTableKeyOfColumn);
            string dbl = cell.Text;
            if ("".Equals(dbl))
            {
                return double.NaN;
            }

            double value;
            if (!double.TryParse(dbl, out value))
            {
                return double.NaN;
            }
            // The text is in the GUI unit, relative to north, and possibly clockwise. After
            // conversion, the value is internal counter-clockwise radians, which is the unit held
            // in cellToDouble.
            value = GuiUnitToRadians(value);
            if (double.IsNaN(value))
            {
                return double.NaN;
            }

            double hashValue = double.NaN;
            if (cellToDouble.Contains(cell))
            {
                hashValue = (double)cellToDouble[cell];
            }
            if (double.IsNaN(hashValue))
            {
                return value;
            }
            double azimuthPrecision = 0.000001;
            double delta = System.Math.Abs(hashValue - value);
            // Azimuths wrap at 2π, so a cached value near 0 and a parsed value just under 2π count
            // as the same direction. Without the second test, an untouched 0° cell could read back
            // as 6.283185 and replace the exact cached radians.
            if (delta < azimuthPrecision ||  delta > 2 * System.Math.PI - azimuthPrecision)
            {
                return hashValue;
            }
            return value;
        }
        /// <summary>
        /// This method returns the Double value of the MatrixCell, that is an angle, at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <returns>Double value of the MatrixCell, that is an angle</returns>// also used in subclass (mask between)
        protected double GetFieldAngle(int hashTableKeyOfRow, int hashTableKeyOfColumn)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow,hashTableKeyOfColumn);
            string dbl = cell.Text;
            if ("".Equals(dbl))
            {
                return double.NaN;
            }

            double value;
            if (!double.TryParse(dbl, out value))
            {
                return double.NaN;
            }
            // The typed angle is normalized in the GUI unit before conversion, so for example 370
            // degrees is read as the same angle as 10 degrees.
            value = Conversion.NormalizeAzimuth(value, this._guiAngularUnit);
            value = GuiUnitToRadiansAngle(value);
            if (double.IsNaN(value))
            {
                return double.NaN;
            }

            double hashValue = double.NaN;
            if (cellToDouble.Contains(cell))
            {
                hashValue = (double)cellToDouble[cell];
            }
            if (double.IsNaN(hashValue))
            {
                return value;
            }
            // This fixed tolerance in radians is used because Precision is a length tolerance and
            // has no meaning for angles.
            double anglePrecision = 0.000001;
            if (System.Math.Abs(hashValue - value) < anglePrecision)
            {
                return hashValue;
            }
            return value;
        }
        /// <summary>
        /// This method sets the text of the MatrixCell at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <param name="valueToBeSet">the value to be hold in the MatrixCell as a text, also the hashTable value is replaced</param>
        protected void SetField(int hashTableKeyOfRow, int hashTableKeyOfColumn, String valueToBeSet)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow,hashTableKeyOfColumn);
            if (cell != null)
            {
                // Work around to display strings with "|" character in gags descriptions correctly.
                bool readonlyflag = cell.Readonly;
                cell.Readonly = false;
                cell.Text = valueToBeSet;
                cell.Readonly = readonlyflag;
            }
        }
        /// <summary>
        /// This method sets the value of the MatrixCell at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <param name="valueToBeSet">the value to be hold in the MatrixCell as a text, also the hashTable value is replaced</param>
        protected void SetFieldDouble(int hashTableKeyOfRow, int hashTableKeyOfColumn, double valueToBeSet)
        {
            SetFieldDouble(hashTableKeyOfRow, hashTableKeyOfColumn, valueToBeSet, this.LengthUnitPrecision());
        }

        protected void SetFieldDouble(int hashTableKeyOfRow, int hashTableKeyOfColumn, double valueToBeSet, double precision)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow, hashTableKeyOfColumn);
            if (cell != null)
            {
                // The unrounded value is cached before rounding so GetFieldDouble can later return
                // full precision while the cell shows only the rounded text.
                cellToDouble[cell] = valueToBeSet;
                valueToBeSet = RoundToPrecision(valueToBeSet, precision); // == 0.001m == 1mm
                
                // Work around to display strings with "|" character in gags descriptions correctly.
                bool readonlyflag = cell.Readonly;
                // Read-only cells are unlocked around the write for the same reason as in
                // SetField.
                cell.Readonly = false;

                // The number of decimals is derived from the precision: 0.001 gives -log10 = 3 and
                // format "F3", and 0.0001 gives "F4". A precision of 1 or more gives "F0".
                double rc = - System.Math.Log10(precision);
                int lc = (int) System.Math.Round(rc);
                // NaN means "no value" throughout the form and is shown as an empty cell.
                // GetFieldDouble maps an empty cell back to NaN.
                cell.Text = double.IsNaN(valueToBeSet) ? "" : valueToBeSet.ToString("F" + lc.ToString());

                cell.Readonly = readonlyflag;
            }
        }

        protected double LengthUnitPrecision()
        {
            // For any positive Precision this returns 10^log10(Precision), which equals Precision
            // itself. Example: 0.001 gives 0.001.
            double rc = -System.Math.Log10(this.Precision);
            int lc = (int)System.Math.Round(rc);
            return System.Math.Pow(10, -rc);
        }

        protected double RoundToTolerance(double value, double tolerance)
        {
            // The value is rounded to a grid of twice the tolerance. Example: tolerance 0.005
            // gives a step of 0.01, so 1.234 becomes 1.23.
            return System.Math.Round(value / (tolerance * 2)) * (tolerance * 2);
        }

        protected double RoundToPrecision(double value, double precision)
        {
            // Rounding is to the nearest multiple of precision. Example: 2.34567 with precision
            // 0.001 gives 2.346. Results can carry binary noise, which the "F" format in
            // SetFieldDouble hides.
            return System.Math.Round(value / precision) * precision;
        }

        /// <summary>
        /// This method sets the text (as azimuth) of the MatrixCell at the position defined by the hash table keys of the row and the column.
        /// While we work in radian internally, we wish to display the azimouth to the GUI user with the greater of either the global lower precision of the system or the precision of the angular unit exactly as set in the map symbol settings
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <param name="valueToBeSet">the value to be hold in the MatrixCell as a text, also the hashTable value is replaced, this value must be radian!</param>
        protected void SetFieldAzimuth(int hashTableKeyOfRow, int hashTableKeyOfColumn, double valueToBeSet)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow,hashTableKeyOfColumn);
            //hashTable contains internal value in radian, there is the radian precision taken into account
            double displayedValue = RadianToGuiUnit(valueToBeSet);
            // The displayed value is rounded to the angular unit precision, for example 0.0001
            // degree or 1e-6 radian, independently of the length precision.
            displayedValue = RoundToPrecision(displayedValue, this.GuiUnitPrecision());
            // display of value, taken the precision in cm into account
            SetFieldDouble(hashTableKeyOfRow, hashTableKeyOfColumn, displayedValue, this.GuiUnitPrecision());
            // This must run after SetFieldDouble, which cached the displayed GUI-unit value.
            // Overwriting the cache here makes GetFieldAzimuth compare against radians, the unit
            // it converts the text into.
            cellToDouble[cell] = valueToBeSet;
        }
        /// <summary>
        /// This method sets the text (as angle) of the MatrixCell at the position defined by the hash table keys of the row and the column.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <param name="valueToBeSet">the value to be hold in the MatrixCell as a text, also the hashTable value is replaced, this value must be radian!</param>
        protected void SetFieldAngle(int hashTableKeyOfRow, int hashTableKeyOfColumn, double valueToBeSet)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow,hashTableKeyOfColumn);
            //hashTable contains internal value in radian, there is the radian precision taken into account
            double radianValue = RadianAngleToGuiUnit(valueToBeSet);
            double displayedValue = radianValue;
            // The angle is normalized into the unit's single-turn range before display. A delta
            // that must keep its sign or exceed a full turn should use SetFieldAngleDelta instead.
            displayedValue = Conversion.NormalizeAzimuth(displayedValue, this._guiAngularUnit);
            displayedValue = RoundToPrecision(displayedValue, this.GuiUnitPrecision());
            // display of value, taken the Gradian precision (or other, depends on GuiUnit) into account
            SetFieldDouble(hashTableKeyOfRow, hashTableKeyOfColumn, displayedValue, this.GuiUnitPrecision());
            // As in SetFieldAzimuth, the radian value replaces the GUI-unit value that
            // SetFieldDouble cached, so GetFieldAngle's radian comparison stays consistent.
            cellToDouble[cell] = valueToBeSet;
        }
        /// <summary>
        /// This method sets the text as a angle delta of the MatrixCell at the position defined by the hash table keys of the row and the column.
        /// While we work in radian internally, we wish to set the angle display to the GUI user with the effect that no normalization is performed (as for instance in the SetFieldAngle method). Instead the angle is displayed as is.
        /// </summary>
        /// <param name="hashTableKeyOfRow">Key for the row for hash table an x_Row, where x_Row is a field of an enumeration!</param>
        /// <param name="hashTableKeyOfColumn">Key of the column for hash table an x_Column, where x_Column is a field of an enumeration!</param>
        /// <param name="valueToBeSet">the value to be hold in the MatrixCell as a text, also the hashTable value is replaced, this value must be radian!</param>
        protected void SetFieldAngleDelta(int hashTableKeyOfRow, int hashTableKeyOfColumn, double valueToBeSet)
        {
            MatrixCell cell = GetCell(hashTableKeyOfRow, hashTableKeyOfColumn);
            //hashTable contains internal value in radian, there is the radian precision taken into account
            double radianValue = RadianAngleToGuiUnit(valueToBeSet);
            double displayedValue = radianValue;

            displayedValue = RoundToPrecision(displayedValue, this.GuiUnitPrecision());
            // display of value, taken the Gradian precision (or other, depends on GuiUnit) into account
            SetFieldDouble(hashTableKeyOfRow, hashTableKeyOfColumn, displayedValue, this.GuiUnitPrecision());
            // The cache receives the raw radian delta, with no normalization, matching the
            // displayed text, which is also not normalized.
            cellToDouble[cell] = valueToBeSet;
        }

        #endregion

        #region informationLabel

        /// <summary>
        /// Sets the text to be displayed in the information Label, when texts do not fit there, the matrix form will shrink in width so text fits.
        /// </summary>
        protected void SetInformationText(string info)
        {
        	if(ProductInfo.CurrentlyRunning != Config.Product.Web)
                statusBar.Text = (info == null ? "" : info);
        }

        public string GetInformationText()
        {
            return statusBar.Text;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// This method makes the form top maximum level in order to be able to select points, lines, etc. for Constructs.
        /// </summary>
        public void Activate()
        {
            if (ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                Application.Desktop.Activate();
            }
            BringToFront();
        }

        /// <summary>
        /// This method overrides the system method to disable the clickable property of the form during interaction calss. 
        /// Also it resets the status bar text to its default. 
        /// </summary>
        protected void ClickNew(object sender, InteractionEventArgs e)
        {
            if (this.MapOperations.TestForSelectOperationInteractive())
            {
				// False means the derived form could not start a new selection. The map operations
				// are then released and the form closes.
				if (!ClickNew())
				{
                    // map operations are over, but inputBox is not, so last command will be aborted
                    this.MapOperations.Dispose();
                    this.Close(); // ok cancel initsys
				}
			}
        }

        /// <summary>
        /// This method is called on startand if NEW button has been pressed. "Clicknew" initiates the process to select the geometry/feature to be input to construct calulations.
        /// Concatenated with "EnableForms" to include new geometry/feature in calculation and to clear the Informationlabel.
        /// </summary>
        /// <returns>true == continue waiting for selection (interaction), false == performe Constructs calculation since all features marked as selected in according matrix form</returns>
        protected virtual bool ClickNew()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method if called after UpdateGraphics (button at lower left portion of constructs with binocular symbol) is pressed. Prints corresponing informations to the Informationlabel..
        /// </summary>
        protected virtual void ClickUpdateGraphic()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method overrides the system method to disable the clickable property of the form during Save calss. 
        /// Also it resets the status bar text to its default. 
        /// </summary>
        protected void ClickSave(object sender, InteractionEventArgs e)
        {
            ClickSave();
        }

        /// <summary>
        /// Save (SAVE) function. Performes safe function to Worksets "Construct_Lines" and ...? Displays InformationText
        /// </summary>
        protected virtual void ClickSave()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method overrides the system method to disable the clickable property of the form during close calss. 
        /// Also it resets the status bar text to its default.
        /// </summary>
        protected void ClickClose(object sender, InteractionEventArgs e)
        {
            ClickClose();
        }

        /// <summary>
        /// Close funcion. Exits the Construct tool environment.
        /// </summary>
        protected virtual void ClickClose()
        {
            this.Close();
        }

        public void Show()
        {
            if (ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                Application.Desktop.Activate();
            }
            else
            {
                // Outside the desktop, Refresh does nothing until the form has been shown once.
                _doRefresh = true;
            }
            BringToFront();
            base.Show();
        }

        public void Refresh()
        {
            if (_doRefresh)
            {
                this.Desktop?.Refresh();
            }
        }

        /// <summary>
        /// This method updates the size of the column and current height of the rows when the form is resized. 
        /// </summary>
        protected virtual void UpdateSizeOfColumnsOfMatrix()
        {
            int ColCount = this.matrix.ColCount;
            int RowsCount = this.matrix.RowCount;
            double curHeight = this.matrix.Height;
            double curWidth = this.matrix.Width;
            Int32 newWidth = 0;

            // floor round mathematical function is used to get maximum width of a column and to prevent that the form's width is becoming larger than set (because in vertical direction we compose the field so it fits!).
            newWidth = Convert.ToInt32(System.Math.Floor((curWidth -5 ) / ColCount));
            for (int i = 0; i <= ColCount; i++)
                this.matrix.set_ColWidth(i, newWidth);
        }
        #endregion

        #region MenuEventHandlers
        /// <summary>
        /// Method to handle the button click event for close button. Calls the close method <see cref="ClickClose"/>.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            ClickClose();
        }

        protected virtual void MatrixForm_InitMenu(object sender, MenuEventArgs e)
        {
            e.Menu.MenuItems.Add(menuFile, Resources.MenuFile);
            menuFile.MenuItems.Add(menuFileNew, Resources.MenuNew);
            menuFile.MenuItems.Add(new MenuItem(), "-");
            menuFile.MenuItems.Add(menuFileSave, Resources.MenuSave);
            menuFile.MenuItems.Add(new MenuItem(), "-");
            menuFile.MenuItems.Add(menuFileClose, Resources.MenuClose);
            e.Menu.MenuItems.Add(menuView, Resources.MenuView);
            e.Menu.MenuItems.Add(menuCalculate, Resources.MenuCalculate);
            menuCalculate.MenuItems.Add(menuCalculateIntersection, Resources.MenuCalculate);
            e.Menu.MenuItems.Add(menuHelp, Resources.MenuHelp);
            menuHelp.MenuItems.Add(menuHelpDynamical, Resources.MenuDynamicalHelp);
        }

        protected virtual void MatrixForm_InitComplete(object sender, EventArgs e)
        {
            if (Application != null && ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                menuFileNew.Desktop.ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.N;
                menuFileSave.Desktop.ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
                menuCalculateIntersection.Desktop.ToolStripMenuItem.ShortcutKeys = Keys.F8;
                menuFileClose.Desktop.ToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Q;
                // The same KeyDown handler is also attached in InitializeForm, so for a desktop
                // form with an application it is subscribed twice.
                this.Desktop.KeyDown +=new KeyEventHandler(MatrixForm_KeyDown);
            }

        }

        protected virtual void MatrixForm_MenuStart(object sender, EventArgs e)
        {
        }

        protected virtual void MatrixForm_Load(object sender, EventArgs e)
        {
        }

        protected virtual void MatrixForm_Closed(object sender, EventArgs e)
        {
            if (this._mapOps != null)
            {
                this._mapOps.Dispose();
            }
            if (this.Document != null && this.Document.Connection != null)
            {
                this.Document.Connection.JobSelected -= new JobEventHandler(this.Connection_JobSelected);
            }
            // Focus goes back to the map, if the map interface supports it, after the form closes.
            if (ProductInfo.CurrentlyRunning != Config.Product.Web && Application.MapInterface.IsImplemented(Autodesk.Map.IM.Map.MapInterface.ImplementedMask.SetFocus))
            {
                Application.MapInterface.SetFocus();
            }
        }

        protected virtual void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

        protected virtual void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        protected virtual void MatrixForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        protected virtual void menuFileSave_Click(object sender, MenuItemClickEventArgs e)
        {
            ClickSave();
        }

        protected virtual void menuFileImport_Click(object sender, MenuItemClickEventArgs e)
        {
        }

        protected virtual void menuFileExport_Click(object sender, MenuItemClickEventArgs e)
        {
        }

        protected virtual void menuCalculateIntersection_Click(object sender, MenuItemClickEventArgs e)
        {
        }

        protected virtual void menuFileNew_Click(object sender, MenuItemClickEventArgs e)
        {
            this.Application.Interaction(new InteractionEventHandler(this.ClickNew));
        }

        protected virtual void menuViewUpdateGraphic_Click(object sender, MenuItemClickEventArgs e)
        {
            ClickUpdateGraphic();
        }

        protected virtual void menuViewHide_Click(object sender, MenuItemClickEventArgs e)
        {
        }

        private void menuFileClose_Click(object sender, MenuItemClickEventArgs e)
        {
            ClickClose();
        }

        private void menuHelp_Click(object sender, MenuItemClickEventArgs e)
        {
            Application.ShowHelp(this.HelpUrl);
        }

        protected virtual void matrix_Resize(object sender, EventArgs e)
        {
            //This events is not working in Desktop (Win 32) if Drag And Drop
            int ColCount = this.matrix.RowCount;
            int RowsCount = this._columnWidths.Length;
            double curHeight = this.matrix.Height;
            double curWidth = this.matrix.Width;
            if (ProductInfo.CurrentlyRunning != Config.Product.Web)
            {
                curWidth -= 4;
                curHeight -= 4;
                // The vertical scrollbar width is subtracted only when the rows overflow the
                // height and the grid can show a vertical bar.
                if ((this.matrix.RowHeight + 1) * ColCount > curHeight && (this.matrix.Desktop.ScrollBars == ScrollBars.Both || this.matrix.Desktop.ScrollBars == ScrollBars.Vertical))
                {
                    curWidth -= System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
                }
            }
            else
            {
                // Outside the desktop, this mirrors SetSizeForMatrix: 20 pixels of margin plus 2
                // pixels per column.
                curWidth -= 20 + this._columnWidths.Length * 2;
            }

            double generalSize = 0;
            for (int i = 0; i < this._columnWidths.Length; i++)
            {
                generalSize += this._columnWidths[i];
            }

            // The spare width is split evenly across the columns in _columnWidths. Each column
            // receives its measured width plus that share, less one pixel per column for grid
            // lines.
            double addSizeSum = (curWidth - RowsCount - generalSize) / RowsCount;

            bool visibleControl = this.matrix.Visible;
            // The matrix is hidden while its columns change and shown again afterwards, so there
            // is one repaint instead of one per column.
            if(visibleControl)
            {
                this.matrix.Visible = false;
            }

            #region <set size>
            // Column widths are taken as differences of rounded running totals, so the rounding
            // errors do not add up. Example: three shares of 100.4 give 100, 101 and 100, for a
            // total of 301.
            double domStart = 0;
            for (int i = 0; i < this._columnWidths.Length; i++)
            {
                double start = domStart;
                double end = addSizeSum + this._columnWidths[i];
                domStart += end;
                this.matrix.set_ColWidth(i + 1, (int)(System.Math.Round(domStart) - System.Math.Round(start)));
            }
            #endregion

            #region <set x positions of buttons>
            // buttons on the right border of the form
            int distanceToRightBorderX = this.Width - this.offsetRightX - this.btnHelp.Position.X - this.btnHelp.Width;
            this.btnHelp.Position = new System.Drawing.Point(this.btnHelp.Position.X + distanceToRightBorderX, this.btnHelp.Position.Y);
            this.buttonCancel.Position = new System.Drawing.Point(this.buttonCancel.Position.X + distanceToRightBorderX, this.buttonCancel.Position.Y);
            this.buttonNew.Position = new System.Drawing.Point(this.buttonNew.Position.X + distanceToRightBorderX, this.buttonNew.Position.Y);
            this.buttonSaveFeature.Position = new System.Drawing.Point(this.buttonSaveFeature.Position.X + distanceToRightBorderX, this.buttonSaveFeature.Position.Y);
            this.buttonSaveFeatureBis.Position = new System.Drawing.Point(this.buttonSaveFeatureBis.Position.X + distanceToRightBorderX, this.buttonSaveFeatureBis.Position.Y);
            this.buttonCalculate.Position = new System.Drawing.Point(this.buttonCalculate.Position.X + distanceToRightBorderX, this.buttonCalculate.Position.Y);
            #endregion

            #region <set visible if it has been invisible>
            if (visibleControl)
            {
                this.matrix.Visible = true;
            }
            #endregion
        }

        protected void ValidationCallBack(Object sender, ValidationEventArgs e)
        {
            // Schema validation errors are raised as out-of-range exceptions.
            throw new IMException(IMExceptionType.CstrctXMLValidationError, e.Message);
        }
        #endregion
        #region Abstract methods

        public virtual void UpdateMembersFromMatrix()
        {
            throw new NotImplementedException();
        }

        public virtual void UpdateMatrixFromMembers()
        {
            throw new NotImplementedException();
        }

        public virtual void CalculateAndDraw()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Icons of buttons

        public Image GetGeometry { get { if(base.DesignMode)return null; return IconAsImage.GetIconAsImage("GetGeometry", this.preferredSize); } }
        public Image SwitchImage { get { if(base.DesignMode)return null; return IconAsImage.GetIconAsImage("Switch", this.preferredSize); } }
        public Image ConstructCalculate { get { if(base.DesignMode)return null; return IconAsImage.GetIconAsImage("ConstructCalculate", this.preferredSize); } }
        public Image Highlight { get { if(base.DesignMode)return null; return IconAsImage.GetIconAsImage("Highlight", this.preferredSize); } }
        public Image ConstructRemove { get { if(base.DesignMode)return null; return IconAsImage.GetIconAsImage("ConstructRemove", this.preferredSize); } }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            Application.ShowHelp(HelpUrl);
        }

        internal String HelpUrl
        {
            get { return helpUrl; }
            set { helpUrl = value; }
        }
        #endregion

        #region class BlockMatrix
        protected class ElementBlock
        {
            public ElementBlock(MatrixForm outer, int[] rowKeys, int[] columnKeys, string[] rowNames, int elementIndex)
                : this(outer, rowKeys, columnKeys, rowNames, false, elementIndex)
            {
            }

            public ElementBlock(MatrixForm outer, int[] rowKeys, int[] columnKeys, string[] rowNames, bool noRadius, int elementIndex)
            {
                this._outer = outer;
                this._e = new Element.Undefined();
                this._rowKeys = rowKeys;
                this._columnKeys = columnKeys;
                this._noRadiusAllowed = noRadius;
                this._fid = -1;
                this._fcCaption = null;
                this._elementIndex = elementIndex;

                this.AddCellsToMatrix(rowNames);
            }

            public Element Element
            {
                get { return this._e; }
                set
                {
                    if (value == null)
                    {
                        value = new Element.Undefined();
                    }
                    if (value.Equals(this._e))
                    {
                        return;
                    }

                    this._e = value;
                    // An element assigned to a block that does not allow a radius is turned into a
                    // straight element.
                    if (this._noRadiusAllowed && System.Math.Abs(this.Radius) > 0)
                    {
                        this.Radius = 0;
                    }
                    // Any new geometry clears the source feature, so FID and class are shown only
                    // while the geometry is unchanged from the selected feature.
                    this._fid = -1;
                    this._fcCaption = null;
                }
            }

            public Point3D P1
            {
                get { return new Point3D(this._e.P1); }
                set
                {
                    // Null is treated as an undefined point. Going from undefined to undefined
                    // does nothing and so keeps the feature identity.
                    if (value == null)
                    {
                        value = new Point3D(double.NaN, double.NaN, 0);
                    }
                    if (!value.IsDefined() && !_e.P1.IsDefined())
                    {
                        return;
                    }
                    // Only a real change rebuilds the element. The other end, the radius and the
                    // long-arc choice are carried over.
                    if (!value.Equals(this._e.P1))
                    {
                        this._e = Element.CreateElement (
                            value,
                            this.P2,
                            this.Radius,
                            this.LongArc == TriStateLogic.True,
                            this._outer.MapOperations.LineFeatureClass.Tolerance);
                        this._fid = -1;
                        this._fcCaption = null;
                    }
                }
            }

            public Point3D P2
            {
                get { return new Point3D(this._e.P2); }
                set
                {
                    if (value == null)
                    {
                        value = new Point3D(double.NaN, double.NaN, 0);
                    }
                    if (!value.IsDefined() && !_e.P2.IsDefined())
                    {
                        return;
                    }
                    if (!value.Equals(this._e.P2))
                    {
                        this._e = Element.CreateElement (
                            this.P1,
                            value,
                            this.Radius,
                            this.LongArc == TriStateLogic.True,
                            this._outer.MapOperations.LineFeatureClass.Tolerance);
                        this._fid = -1;
                        this._fcCaption = null;
                    }
                }
            }

            public double Radius
            {
                get { return this._e.Radius; }
                set
                {
                    // NaN never equals NaN, so going from empty to empty is caught here and not
                    // seen as a change.
                    if (double.IsNaN(value) && double.IsNaN(this._e.Radius))
                    {
                        return;
                    }
                    if ( value != this._e.Radius )
                    {
                        this._e = Element.CreateElement (
                            this.P1,
                            this.P2,
                            this._noRadiusAllowed ? 0 : value,
                            this.LongArc == TriStateLogic.True,
                            this._outer.MapOperations.LineFeatureClass.Tolerance);
                        this._fid = -1;
                        this._fcCaption = null;
                    }
                }
            }

            public double Tangent
            {
                get { return this._e.Tangent; }
                set
                {
                    // Setting a tangent rebuilds the element from P1 and the direction, so P2 is
                    // derived anew. The feature identity is dropped because the geometry no longer
                    // matches the selected feature.
                    this._e = Element.CreateElement (
                        this.P1,
                        value,
                        this.Radius,
                        this._outer.MapOperations.LineFeatureClass.Tolerance);
                    this._fid = -1;
                    this._fcCaption = null;
                }
            }


            public double TangentOfShifted
            {
                get { return this.ShiftedElement().Tangent; }
                set
                {
                    // A straight line's length is saved so it can be restored after the element is
                    // rebuilt from its start point and direction.
                    double dist = double.NaN;
                    if (this._e is Element.StraightLine)
                    {
                        dist = ((Element.StraightLine)this._e).Distance;
                    }
                    // A reference element with tangent 0 is shifted with the current offsets. Its
                    // shifted tangent is the rotation the offsets add, and it is subtracted below
                    // so the shifted element ends up pointing at the requested value. Example: if
                    // the offsets turn a 0 tangent into 0.1, setting 1.0 builds the base at 0.9.
                    Element e = Element.CreateElement (
                        this.P1,
                        0.0,
                        this.Radius,
                        this._outer.MapOperations.LineFeatureClass.Tolerance);
                    if (!double.IsNaN(dist))
                    {
                        if (e is Element.StraightLine)
                        {
                            ((Element.StraightLine)e).Distance = dist;
                        }
                    }
                    // The same three offsets are used here as in ShiftedElement, so the getter of
                    // this property returns the value that was set.
                    Element shiftedE = e.Shifted(this.ShiftP1, this.ShiftP2, this.ShiftElement);
                    this._e = Element.CreateElement (
                        this.P1,
                        value - shiftedE.Tangent,
                        this.Radius,
                        this._outer.MapOperations.LineFeatureClass.Tolerance);
                    if (!double.IsNaN(dist))
                    {
                        if (this._e is Element.StraightLine)
                        {
                            ((Element.StraightLine)this._e).Distance = dist;
                        }
                    }
                    this._fid = -1;
                    this._fcCaption = null;
                }
            }

            internal TriStateLogic LongArc
            {
                get
                {
                    if ( !(this._e is Element.Circle) )
                    {
                        return TriStateLogic.Undefined;
                    }
                    Element.Circle circle = (Element.Circle)this._e;
                    if ( !circle.MoreThanHalf )
                    {
                        return TriStateLogic.False;
                    }
                    return TriStateLogic.True;
                }
                set
                {
                    if ( !(this._e is Element.Circle) )
                    {
                        return;
                    }
                    Element.Circle circle = (Element.Circle) this._e;
                    // Only an actual change of the long/short state rebuilds the circle and clears
                    // the feature identity.
                    if ( value == TriStateLogic.True && !circle.MoreThanHalf )
                    {
                        this._e = new Element.Circle(circle.P1, circle.P2, circle.Radius, true);
                        this._fid = -1;
                        this._fcCaption = null;
                        return;
                    }
                    if ( value == TriStateLogic.False && circle.MoreThanHalf )
                    {
                        this._e = new Element.Circle(circle.P1, circle.P2, circle.Radius, false);
                        this._fid = -1;
                        this._fcCaption = null;
                        return;
                    }
                }
            }

            public Point3D Center
            {
                get
                {
                    if ( this._e is Element.Point )
                    {
                        Element.Point point = (Element.Point)this._e;
                        return new Point3D(point.Point3D);
                    }
                    if ( this._e is Element.Circle )
                    {
                        Element.Circle circle = (Element.Circle)this._e;
                        return new Point3D(circle.Arc.Center);
                    }
                    return new Point3D(double.NaN, double.NaN, 0);
                }
                set
                {
                    Point3D oldCenter = this.Center;
                    // Nothing happens when both the old and the new center are undefined.
                    if ( !(value.IsDefined() || oldCenter.IsDefined()) )
                    {
                        return;
                    }
                    if ( !value.Equals(oldCenter) )
                    {
                        this._fid = -1;
                        this._fcCaption = null;
                        if ( this._e is Element.StraightLine )
                        {
                            if ( value.IsDefined() )
                            {
                                // For a line, a defined center turns it into a circle through P1.
                                // An undefined center leaves the line unchanged.
                                this._e = Element.CreateElement (
                                    value,
                                    Calculations.Distance2D(value, this._e.P1),
                                    this._outer.MapOperations.LineFeatureClass.Tolerance);
                            }
                            return;
                        }
                        if ( this._e is Element.Circle )
                        {
                            if ( value.IsDefined() )
                            {
                                this._e = Element.CreateElement (
                                    value,
                                    Calculations.Distance2D(value, this._e.P1),
                                    this._outer.MapOperations.LineFeatureClass.Tolerance);
                            }
                            else
                            {
                                // Clearing a circle's center turns it into an element on the same
                                // two points, with no radius.
                                this._e = Element.CreateElement (
                                    this.P1,
                                    this.P2,
                                    double.NaN,
                                    false,
                                    this._outer.MapOperations.LineFeatureClass.Tolerance);
                            }
                            return;
                        }
                        // Other elements, such as points or undefined ones, become a point at the
                        // new center.
                        this._e = Element.CreateElement (
                            value,
                            new Point3D(double.NaN, double.NaN, 0),
                            double.NaN,
                            false,
                            this._outer.MapOperations.LineFeatureClass.Tolerance);
                    }
                }
            }

            public double ShiftElement
            {
                get
                {
                    return this._shiftElement;
                }
                set
                {
                    // An empty offset cell reads as NaN and is stored as 0, so offsets are always
                    // numeric.
                    if ( double.IsNaN(value) )
                    {
                        this._shiftElement = 0;
                    }
                    else
                    {
                        this._shiftElement = value;
                    }
                }
            }

            public double ShiftP1
            {
                get
                {
                    return this._shiftP1;
                }
                set
                {
                    if ( double.IsNaN(value) )
                    {
                        this._shiftP1 = 0;
                    }
                    else
                    {
                        this._shiftP1 = value;
                    }
                }
            }

            public double ShiftP2
            {
                get
                {
                    return this._shiftP2;
                }
                set
                {
                    if ( double.IsNaN(value) )
                    {
                        this._shiftP2 = 0;
                    }
                    else
                    {
                        this._shiftP2 = value;
                    }
                }
            }

            public long Fid
            {
                get
                {
                    // FID values of zero or less all mean "no source feature" and are reported as
                    // -1.
                    if ( this._fid <= 0 )
                    {
                        return -1;
                    }
                    else
                    {
                        return this._fid;
                    }
                }
            }

            public string FcName
            {
                get
                {
                    if ( this._fid <= 0 )
                    {
                        return null;
                    }
                    else
                    {
                        return this._fcCaption;
                    }
                }
            }

            public Element ShiftedElement()
            {
                return this._e.Shifted(this.ShiftP1, this.ShiftP2, this.ShiftElement);
            }

            /// <summary>
            /// This reads the block's cells back into the element. Cells whose text still matches
            /// the cached values return full precision, so an untouched block does not rebuild its
            /// element.
            /// </summary>
            public void UpdateMembersFromMatrix()
            {
                double precision = this._outer.MapOperations.PointFeatureClass.Tolerance;

                // The old tangent is read before the offsets are refreshed from the matrix,
                // because TangentOfShifted depends on the offsets. This keeps the comparison
                // against what the cell showed.
                double oldTangentOfShifted = this.TangentOfShifted;
                this.ShiftElement = this._outer.GetFieldDouble(this._rowKeys[0], this._columnKeys[4]);
                this.ShiftP1 = this._outer.GetFieldDouble(this._rowKeys[1], this._columnKeys[4]);
                this.ShiftP2 = this._outer.GetFieldDouble(this._rowKeys[2], this._columnKeys[4]);

                // Z is read only when the connection is three-dimensional. Otherwise 0 is used so
                // that a blank Z cell, which reads as NaN, does not make the point undefined.
                Point3D p1 = new Point3D (
                    this._outer.GetFieldDouble(this._rowKeys[1], this._columnKeys[1]),
                    this._outer.GetFieldDouble(this._rowKeys[1], this._columnKeys[2]),
                    this._outer.Connection.DefaultDimension == 3 ? this._outer.GetFieldDouble(this._rowKeys[1], this._columnKeys[3]) : 0 );
                Point3D p2 = new Point3D (
                    this._outer.GetFieldDouble(this._rowKeys[2], this._columnKeys[1]),
                    this._outer.GetFieldDouble(this._rowKeys[2], this._columnKeys[2]),
                    this._outer.Connection.DefaultDimension == 3 ? this._outer.GetFieldDouble(this._rowKeys[2], this._columnKeys[3]) : 0 );
                double r = this._outer.GetFieldDouble(this._rowKeys[0], this._columnKeys[5]);
                // Two NaN values never compare equal, so NaN-ness is tested separately. This way a
                // radius that is still empty is not treated as changed.
                bool radiusChanged = double.IsNaN(r) != double.IsNaN(this.Radius)
                    || r != this.Radius;
                double tangentOfShifted = this._outer.GetFieldAzimuth(this._rowKeys[0], this._columnKeys[6]);
                // An empty direction cell is not treated as a change, so clearing it does not
                // reset the element's direction.
                bool tangentOfShiftedChanged = !double.IsNaN(tangentOfShifted) && oldTangentOfShifted != tangentOfShifted;
                if (p1.IsDefined() != this.P1.IsDefined() || !p1.Equals(this.P1)
                    || p2.IsDefined() != this.P2.IsDefined() || !p2.Equals(this.P2) || radiusChanged)
                {
                    /*
                    The following if clause enables a user to modify the radius in order to avoid already defined segments to be flipped.
                    */
                    if (double.IsNaN(r) != double.IsNaN(this.Radius) || r != this.Radius)
                    {
                        // A radius was edited. If there is no end point, or the direction was also
                        // edited, the element is rebuilt from P1 and radius alone, and the
                        // direction is applied afterwards. Otherwise both points are kept with the
                        // current long-arc choice, so an already defined segment is not flipped.
                        if (!p2.IsDefined() || tangentOfShiftedChanged)
                        {
                            this._e = Element.CreateElement (
                                p1,
                                r,
                                this._outer.MapOperations.LineFeatureClass.Tolerance);
                        }
                        else
                        {
                            this._e = Element.CreateElement (
                                p1,
                                p2,
                                r,
                                this.LongArc == TriStateLogic.True,
                                this._outer.MapOperations.LineFeatureClass.Tolerance);
                        }
                    }
                    else
                    {
                        // Points changed but the radius did not. The point class tolerance is
                        // passed here instead of the line class tolerance used in the other
                        // branches.
                        this._e = Element.CreateElement (
                            p1,
                            p2,
                            r,
                            this.LongArc == TriStateLogic.True,
                            precision);
                    }
                    this._fid = -1;
                    this._fcCaption = null;
                }
                // The tangent is applied after the geometry rebuild, because the rebuild above
                // would otherwise overwrite it.
                if (tangentOfShiftedChanged)
                {
                    this.TangentOfShifted = tangentOfShifted;
                    this._fid = -1;
                    this._fcCaption = null;
                }
            }

            /// <summary>
            /// This writes the element to the block's cells and caches unrounded values for the
            /// next read.
            /// </summary>
            public void UpdateMatrixFromMembers()
            {
                double precision = this._outer.MapOperations.PointFeatureClass.Tolerance;
                int dimension = this._outer.Document.Connection.DefaultDimension;
                MatrixCell cell;
                // Row 0 shows the source feature. Columns 1 and 2 hold the FID and class labels,
                // which are blank when no feature is linked.
                this._outer.SetField(this._rowKeys[0], this._columnKeys[1], (this._fid > 0) ? "FID = " + this._fid : "");
                this._outer.SetField(this._rowKeys[0], this._columnKeys[2], (this._fcCaption != null) ? "FC: " + this._fcCaption : "");
                this._outer.SetField(this._rowKeys[0], this._columnKeys[3], "");
                this._outer.SetFieldDouble(this._rowKeys[0], this._columnKeys[4], this.ShiftElement);
                this._outer.SetFieldDouble(this._rowKeys[1], this._columnKeys[4], this.ShiftP1);
                this._outer.SetFieldDouble(this._rowKeys[2], this._columnKeys[4], this.ShiftP2);
                this._outer.SetFieldDouble(this._rowKeys[1], this._columnKeys[1], this.P1.X);
                this._outer.SetFieldDouble(this._rowKeys[1], this._columnKeys[2], this.P1.Y);
                // In 2D the Z cells stay empty, because NaN is shown as "".
                this._outer.SetFieldDouble(this._rowKeys[1], this._columnKeys[3], dimension != 3 ? double.NaN : this.P1.Z);
                this._outer.SetFieldDouble(this._rowKeys[2], this._columnKeys[1], this.P2.X);
                this._outer.SetFieldDouble(this._rowKeys[2], this._columnKeys[2], this.P2.Y);
                this._outer.SetFieldDouble(this._rowKeys[2], this._columnKeys[3], dimension != 3 ? double.NaN : this.P2.Z);
                this._outer.SetFieldDouble(this._rowKeys[0], this._columnKeys[5], this.Radius);
                // This is passed in radians. SetFieldAzimuth converts it for display and caches
                // the radian value.
                this._outer.SetFieldAzimuth(this._rowKeys[0], this._columnKeys[6], this.TangentOfShifted);
                cell = this._outer.GetCell(this._rowKeys[1], this._columnKeys[5]);
                switch ( this.LongArc )
                {
                    case TriStateLogic.True:
                        cell.Readonly = false;
                        cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;
                        cell.Text = (this.LongArc == TriStateLogic.True) ? Resources.MatrixLongArc : Resources.MatrixShortArc;
                        cell.Readonly = true;
                        break;
                    case TriStateLogic.False:
                        cell.Readonly = false;
                        cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;
                        cell.Text = (this.LongArc == TriStateLogic.True) ? Resources.MatrixLongArc : Resources.MatrixShortArc;
                        cell.Readonly = true;
                        break;
                    case TriStateLogic.Undefined:
                        cell.Readonly = false;
                        cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
                        cell.Text = Resources.MatrixNotDefined;
                        cell.Readonly = true;
                        break;
                }
                // The reverse-direction cell is dimmed unless both points are defined, which is
                // when FlipDirectionClick does something.
                cell = this._outer.GetCell(this._rowKeys[1], this._columnKeys[6]);
                if (this.P1.IsDefined() && this.P2.IsDefined())
                {
                    cell.ForeColor = MatrixForm.FORECOLOR_OF_TEXT;
                }
                else
                {
                    cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
                }
                // In 2D the Z column is locked on all three rows of the block.
                if (dimension == 2)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        cell = this._outer.GetCell(this._rowKeys[i], this._columnKeys[3]);
                        if (cell != null)
                        {
                            cell.Readonly = true;
                        }
                    }
                }
            }

            public void SetFidAndFclass(Feature f)
            {
                // Features from the CoGo classes themselves are not recorded as the source
                // feature.
                if (f == null || this._outer.MapOperations.IsCoGoFeatureClass(f.FeatureClass))
                {
                    this._fid = -1;
                    this._fcCaption = null;
                }
                else
                {
                    this._fid = f.FID;
                    this._fcCaption = f.FeatureClass.Caption;
                    // The class name is used when the caption is empty.
                    if (this._fcCaption == null || this._fcCaption.Length == 0)
                    {
                        this._fcCaption = f.FeatureClass.Name;
                    }
                }
            }

            private void AddCellsToMatrix(String[] rowNames)
            {
                MatrixCell cell;

                //row 0
                this._outer.AddRow(this._rowKeys[0], rowNames[0], "");
                cell = this._outer.GetCell(this._rowKeys[0], this._columnKeys[1]);
                // The placeholder text gives the column a realistic width when SetSizeForMatrix
                // measures it. The real text replaces it in UpdateMatrixFromMembers.
                cell.Text = "FID = 00000000";
                cell.Readonly = true;
                cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
                cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
                cell.Button = true;
                cell.ButtonClick += new EventHandler(this.cell_ElementClick);
                if (ProductInfo.CurrentlyRunning != Config.Product.Web)
                {
                    cell.Desktop.Button.Image = this._outer.GetGeometry;
                    cell.Desktop.Button.Text = string.Empty;
                } 
                else 
                {
                    cell.WebIconFilePath = WebGetGeometryImgName;
                }

                cell = this._outer.GetCell(this._rowKeys[0], this._columnKeys[2]);
                cell.Text = "FC: abcdefghiklmno";
                cell.Readonly = true;
                cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
                cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;

                cell = this._outer.GetCell(this._rowKeys[0], this._columnKeys[4]);
                cell.Button = true;
                // In 3D the offset, radius and direction cells are read-only and their pick
                // buttons are not wired.
                if (this._outer.Connection.DefaultDimension == 3)
                {
                    cell.Readonly = true;
                    cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
                }
                else
                {
                    cell.ButtonClick += new EventHandler(this.cell_ElementOffsetClick);
                }
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
                    cell.Desktop.Button.Image = this._outer.GetGeometry;
                    cell.Desktop.Button.Text = string.Empty;
                } else 
                {
                    cell.WebIconFilePath = WebGetGeometryImgName;
                }

                cell = this._outer.GetCell(this._rowKeys[0], this._columnKeys[5]);
                // Blocks that do not allow a radius get no radius picker.
                if (this._noRadiusAllowed || this._outer.Connection.DefaultDimension == 3)
                {
                    cell.Readonly = true;
                    cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
                    cell.ForeColor = MatrixForm.FORECOLOR_OF_DIMMED_TEXT;
                }
                else
                {
                    cell.Button = true;
                    cell.ButtonClick += new EventHandler(this.cell_ElementRadiusClick);
                    if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                    cell.Desktop.Button.Image = this._outer.GetGeometry;
		                cell.Desktop.Button.Text = string.Empty;
		            } else 
					{
						cell.WebIconFilePath = WebGetGeometryImgName;
					}
                }

                cell = this._outer.GetCell(this._rowKeys[0], this._columnKeys[6]);
                cell.Button = true;
                if (this._outer.Connection.DefaultDimension == 3)
                {
                    cell.Readonly = true;
                    cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
                }
                else
                {
                    cell.ButtonClick += new EventHandler(this.cell_ElementTangentClick);
                }
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                cell.Desktop.Button.Image = this._outer.GetGeometry;
	                cell.Desktop.Button.Text = string.Empty;
				} else 
				{
					cell.WebIconFilePath = WebGetGeometryImgName;
				}

                //row 1
                this._outer.AddRow(this._rowKeys[1], rowNames[1], "");
                cell = this._outer.GetCell(this._rowKeys[1], this._columnKeys[2]);
                cell.Button = true;
                cell.ButtonClick += new EventHandler(this.cell_Point1Click);
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                cell.Desktop.Button.Image = this._outer.GetGeometry;
		            cell.Desktop.Button.Text = string.Empty;
				} else 
				{
					cell.WebIconFilePath = WebGetGeometryImgName;
				}

                cell = this._outer.GetCell(this._rowKeys[1], this._columnKeys[4]);
                cell.Button = true;
                if (this._outer.Connection.DefaultDimension == 3)
                {
                    cell.Readonly = true;
                    cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
                }
                else
                {
                    cell.ButtonClick += new EventHandler(this.cell_Point1OffsetClick);
                }
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                cell.Desktop.Button.Image = this._outer.GetGeometry;
		            cell.Desktop.Button.Text = string.Empty;
				} else 
				{
					cell.WebIconFilePath = WebGetGeometryImgName;
				}

                cell = this._outer.GetCell(this._rowKeys[1], this._columnKeys[5]);
                // The longest of the three arc labels is placed first so the column is measured
                // wide enough for any of them.
                cell.Text = ( new string[] { Resources.MatrixLongArc, Resources.MatrixShortArc, Resources.MatrixNotDefined } 
                    ).OrderByDescending(s => s.Length).FirstOrDefault();
                cell.Readonly = true;
                cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
                cell.Button = true;
                if (this._outer.Connection.DefaultDimension != 3)
                {
                    cell.ButtonClick += new EventHandler(this.cell_FlipShortLongClick);
                }
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                cell.Desktop.Button.Image = this._outer.SwitchImage;
		            cell.Desktop.Button.Text = string.Empty;
				} else 
				{
					cell.WebIconFilePath = WebSwitchImageName;
				}

                cell = this._outer.GetCell(this._rowKeys[1], this._columnKeys[6]);
                cell.Text = Resources.MatrixReverse;
                cell.Readonly = true;
                cell.BackColor = BACKCOLOR_OF_READ_ONLY_CELL;
                cell.Button = true;
                cell.ButtonClick += new EventHandler(this.cell_FlipDirectionClick);
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                cell.Desktop.Button.Image = this._outer.SwitchImage;
		            cell.Desktop.Button.Text = string.Empty;
				} else 
				{
					cell.WebIconFilePath = WebSwitchImageName;
				}

                //row 2
                this._outer.AddRow(this._rowKeys[2], rowNames[2], "");
                cell = this._outer.GetCell(this._rowKeys[2], this._columnKeys[2]);
                cell.Button = true;
                cell.ButtonClick += new EventHandler(this.cell_Point2Click);
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                cell.Desktop.Button.Image = this._outer.GetGeometry;
		            cell.Desktop.Button.Text = string.Empty;
				} else 
				{
					cell.WebIconFilePath = WebGetGeometryImgName;
				}

                cell = this._outer.GetCell(this._rowKeys[2], this._columnKeys[4]);
                cell.Button = true;
                if (this._outer.Connection.DefaultDimension == 3)
                {
                    cell.Readonly = true;
                    cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
                }
                else
                {
                    cell.ButtonClick += new EventHandler(this.cell_Point2OffsetClick);
                }
                if (ProductInfo.CurrentlyRunning != Config.Product.Web) {
	                cell.Desktop.Button.Image = this._outer.GetGeometry;
		            cell.Desktop.Button.Text = string.Empty;
				} else 
				{
					cell.WebIconFilePath = WebGetGeometryImgName;
				}

                cell = this._outer.GetCell(this._rowKeys[2], this._columnKeys[5]);
                cell.Readonly = true;
                cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;

                cell = this._outer.GetCell(this._rowKeys[2], this._columnKeys[6]);
                cell.Readonly = true;
                cell.BackColor = MatrixForm.BACKCOLOR_OF_READ_ONLY_CELL;
            }

            #region Event handler

            private void cell_ElementClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.ElementClick));
            }

            public void ElementClick(object sender, InteractionEventArgs e)
            {
                bool finishedThruClosingForm;
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();
                Feature f;
                string caption;
                if (this._elementIndex > 0)
                {
                    caption = String.Format(Resources.SelectElementNum, this._elementIndex);
                }
                else
                {
                    caption = Resources.SelectBaseElement;
                }
                Element newElement = this._outer.MapOperations.SelectFeature(caption, out f, out finishedThruClosingForm);
                // Selection can close the form, which disposes the map operations. After that,
                // nothing more may touch the form or the map.
                if (this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                // When selection ended by closing the form, the element is left unchanged, but the
                // result is still recalculated and redrawn.
                if (!finishedThruClosingForm)
                {
                    // The radius is read before the assignment because the Element setter forces
                    // it to 0 when radius is not allowed. The FID and class are kept only if the
                    // selected geometry survived unchanged.
                    double oldRadius = newElement.Radius;
                    this.Element = newElement;
                    if ((double.IsNaN(this.Element.Radius)
                            && double.IsNaN(oldRadius)) || this.Element.Radius == oldRadius)
                    {
                        this.SetFidAndFclass(f);
                    }
                }
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_ElementOffsetClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.ElementOffsetClick));
            }

            public void ElementOffsetClick(object sender, InteractionEventArgs e)
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();
                // The pre-selected point starts at P1. With an end offset, the shifted P1 is used.
                // If there is also an element offset, the point is set that offset's distance from
                // the shifted P1, towards the unshifted P1.
                Point3D preSelectedPoint = this.P1;
                if (this.ShiftP1 != 0)
                {
                    if (this.ShiftElement == 0)
                    {
                        preSelectedPoint = this.ShiftedElement().P1;
                    }
                    else
                    {
                        Point3D newP1 = this.ShiftedElement().P1;
                        Vector3D v = new Vector3D(newP1, preSelectedPoint);
                        v.Length = System.Math.Abs(this.ShiftElement);
                        preSelectedPoint = new Point3D(newP1, v);
                    }
                }
                this.ShiftElement = this._outer.MapOperations.SelectDistance(Resources.SelectOffsetDistance, preSelectedPoint);
                if (this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_ElementRadiusClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.ElementRadiusClick));
            }

            private void ElementRadiusClick(object sender, InteractionEventArgs e)
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();
                // The radius is measured from the start point of the shifted element, so the
                // existing offsets count.
                Point3D newCenter = this.ShiftedElement().P1;
                double newR = this._outer.MapOperations.SelectDistance(Resources.SelectRadius, newCenter);
                if(this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                // Without an end point, the center and radius define the element. Otherwise the
                // chord P1-P2 is kept and only the radius changes.
                if (!this._e.P2.IsDefined())
                {
                    this.Element = Element.CreateElement(
                        newCenter,
                        newR,
                        this._outer.MapOperations.LineFeatureClass.Tolerance);
                }
                else
                {
                    this.Element = Element.CreateElement (
                        this.P1,
                        this.P2,
                        newR,
                        this.LongArc == TriStateLogic.True,
                        this._outer.MapOperations.LineFeatureClass.Tolerance);
                }
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_ElementTangentClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.ElementTangentClick));
            }

            private void ElementTangentClick(object sender, InteractionEventArgs e)
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();
                double a = this._outer.MapOperations.SelectTangent(Resources.SelectDirection, this.ShiftedElement().P1);
                if (this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                this.TangentOfShifted = a;
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_Point1Click(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.Point1Click));
            }

            public void Point1Click(object sender, InteractionEventArgs e)
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();
                bool finished;
                // Points are numbered per element as 2n-1 and 2n. Example: element index 2 asks
                // for points 3 and 4.
                Point3D newP1 = this._outer.MapOperations.SelectPoint(String.Format(Resources.SelectPointNum, System.Math.Abs(this._elementIndex) * 2 - 1), out finished).Point3D;
                if (this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                if (!finished)
                {
                    // If only the start is set yet, the end is asked for immediately. Both points
                    // are assigned only when the second selection also completes, so a cancel
                    // leaves the element unchanged.
                    if (newP1.IsDefined() && !this.P2.IsDefined())
                    {
                        Point3D newP2 = this._outer.MapOperations.SelectPoint(String.Format(Resources.SelectPointNum, System.Math.Abs(this._elementIndex) * 2), out finished).Point3D;
                        if (this._outer.MapOperations.IsDisposed)
                        {
                            return;
                        }
                        if (!finished)
                        {
                            this.P1 = newP1;
                            this.P2 = newP2;
                        }
                    }
                    else
                    {
                        this.P1 = newP1;
                    }
                }
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_Point1OffsetClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.Point1OffsetClick));
            }

            public void Point1OffsetClick(object sender, InteractionEventArgs e)
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();
                this.ShiftP1 = this._outer.MapOperations.SelectDistance(Resources.SelectOffsetDistance, this._e.P1);
                if (this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_Point2Click(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.Point2Click));
            }

            public void Point2Click(object sender, InteractionEventArgs e)
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();

                bool finished;
                Point3D newP2 = this._outer.MapOperations.SelectPoint(String.Format(Resources.SelectPointNum, System.Math.Abs(this._elementIndex) * 2), out finished).Point3D;
                if (this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                if (!finished)
                {
                    // The mirror case: if the start is missing, it is asked for first. If that
                    // selection is cancelled, P2 is not assigned either.
                    if (newP2.IsDefined() && !this.P1.IsDefined())
                    {
                        Point3D newP1 = this._outer.MapOperations.SelectPoint(String.Format(Resources.SelectPointNum, System.Math.Abs(this._elementIndex) * 2 - 1), out finished).Point3D;
                        if (this._outer.MapOperations.IsDisposed)
                        {
                            return;
                        }
                        if (!finished)
                        {
                            this.P1 = newP1;
                        }
                    }
                    if (!finished)
                    {
                        this.P2 = newP2;
                    }
                }
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_Point2OffsetClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.Point2OffsetClick));
            }

            public void Point2OffsetClick(object sender, InteractionEventArgs e)
            {
                if (!this._outer.MapOperations.TestForSelectOperationInteractive())
                {
                    return;
                }
                this._outer.UpdateMembersFromMatrix();
                this.ShiftP2 = this._outer.MapOperations.SelectDistance(Resources.SelectOffsetDistance, this._e.P2);
                if (this._outer.MapOperations.IsDisposed)
                {
                    return;
                }
                this._outer.CalculateAndDraw();
                this._outer.UpdateMatrixFromMembers();
                ((MatrixForm)this._outer).BringToFront();
            }

            private void cell_FlipDirectionClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.FlipDirectionClick));
            }

            public void FlipDirectionClick(object sender, InteractionEventArgs e)
            {
                // Reversing needs both points. The first check uses the stored element and the
                // second uses values just re-read from the matrix.
                if (!this.P1.IsDefined() || !this.P2.IsDefined())
                {
                    return;
                }
                else
                {
                    this._outer.UpdateMembersFromMatrix();
                    if (this.P1.IsDefined() && this.P2.IsDefined())
                    {
                        this.Element = this.Element.Reversed();
                        // Reversing swaps the ends, so the point offsets swap. All offsets change
                        // sign, because the sides to the left and right swap with the direction.
                        double temp = this.ShiftP1;
                        this.ShiftP1 = -this.ShiftP2;
                        this.ShiftP2 = -temp;
                        this.ShiftElement = -this.ShiftElement;
                    }
                    this._outer.CalculateAndDraw();
                    this._outer.UpdateMatrixFromMembers();
                    ((MatrixForm)this._outer).BringToFront();
                }
            }

            private void cell_FlipShortLongClick(object sender, EventArgs e)
            {
                ((MatrixForm)this._outer).Application.Interaction(new InteractionEventHandler(this.FlipShortLongClick));
            }

            public void FlipShortLongClick(object sender, InteractionEventArgs e)
            {
                // Only circular elements have a long or short arc. For other elements, the button
                // does nothing.
                if (this.LongArc != TriStateLogic.Undefined)
                {
                    this._outer.UpdateMembersFromMatrix();
                    switch ( this.LongArc )
                    {
                        case TriStateLogic.True:
                            this.LongArc = TriStateLogic.False;
                            break;
                        case TriStateLogic.False:
                            this.LongArc = TriStateLogic.True;
                            break;
                    }
                    this._outer.CalculateAndDraw();
                    this._outer.UpdateMatrixFromMembers();
                    ((MatrixForm)this._outer).BringToFront();
                }
            }
            #endregion

            #region Variables (ElementBlock)
            private MatrixForm _outer;
            private Element _e;
            private double _shiftElement;
            private double _shiftP1;
            private double _shiftP2;
            private int[] _rowKeys;
            int[] _columnKeys;
            private bool _noRadiusAllowed;
            private long _fid;
            private string _fcCaption;
            private int _elementIndex;
            #endregion
        }
        #endregion

		internal enum TriStateLogic { True , False , Undefined }
    }
}
