/*
 * A raster load-procedure editor panel that lets the user pick raster image files and set the
 * feature source name, subsample factor and overlap treatment. It also edits per-file georeference
 * overrides: lower-left corner, scale or upper-right corner. Edits are sent as commands through
 * the CommandHandler found for this control, and they change a RasterLoadProcedureProxy model.
 * Model events then call back into UpdatePropertyUI and UpdateOverrideUI, which refresh the
 * controls. The imageDescriptions table caches an ImageDescription per file path; the georeference
 * boxes and the information list read from it whenever the selected file has no override. The two
 * nested command classes add and remove overrides and can be undone.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;



using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.UI.Command;
using OSGeo.FDO.Common;
using Exception = System.Exception;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
	/// <summary>
	/// Load procedure editor for raster image files.
	/// </summary>
	public class Raster : Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.CustomEditorBase
	{
		#region Member Variables

		/// <summary>
		/// Its HelpNamespace is set in the constructor; each collapsible panel carries its own help
		/// keyword.
		/// </summary>
		private HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		private CustomScrollPanel customScrollPanelRaster;
		private System.Windows.Forms.Panel panelInner;
		private CollapsiblePanel collapsiblePanelSelect;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.Windows.Forms.GroupBox groupBoxGeo;
        private System.Windows.Forms.TextBox textBoxScaleY;
        private System.Windows.Forms.TextBox textBoxScaleX;
        private System.Windows.Forms.Label labelLLC;
        private System.Windows.Forms.Label labelRotation;
        private System.Windows.Forms.RadioButton radioURC;
        private System.Windows.Forms.RadioButton radioMCSUnits;
        private System.Windows.Forms.Label labelURCY;
        private System.Windows.Forms.Label labelLLCY;
        private System.Windows.Forms.Label labelURCX;
        private System.Windows.Forms.Label labelLLCX;
        private System.Windows.Forms.Button buttonSourceReset;
        private System.Windows.Forms.TextBox textBoxRotation;
        private System.Windows.Forms.TextBox textBoxURCY;
        private System.Windows.Forms.TextBox textBoxURCX;
        private System.Windows.Forms.TextBox textBoxLLCY;
        private System.Windows.Forms.TextBox textBoxLLCX;
        private System.Windows.Forms.TabPage tabPageInformation;
        private System.Windows.Forms.ListView listViewSourceProperties;
        private System.Windows.Forms.ColumnHeader sourcePropertyCol;
        private System.Windows.Forms.ColumnHeader valueCol;
        private CollapsiblePanel collapsiblePanelTransform;
        private System.Windows.Forms.GroupBox groupBoxSubsample;
        private System.Windows.Forms.Label labelSubSampleFactor;
        private System.Windows.Forms.Label labelPercentage;
        private System.Windows.Forms.TextBox textBoxSubSampleFactor;
        private System.Windows.Forms.Label labelPercentageValue;
        private System.Windows.Forms.GroupBox groupBoxBitonalMerge;
        private System.Windows.Forms.RadioButton radioButtonForeground0;
        private System.Windows.Forms.RadioButton radioButtonForeground1;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private System.Windows.Forms.Button buttonSelectSystem;
        private System.Windows.Forms.Label labelCoordSystem;
        private System.Windows.Forms.TextBox textBoxCoordinateSystem;
		private CollapsiblePanel collapsiblePanelLoad;
		private System.Windows.Forms.TextBox textBoxResourceName;
		private System.Windows.Forms.Label labelResourceName;
		private LocationControl locationControl;
		private SourceFilesControl rasterFilesControl;
        /// <summary>
        /// Shows an error icon beside the X scale and upper-right X boxes when the shown scale is
        /// zero; UpdateOverrideUI sets and clears it.
        /// </summary>
        private ErrorProvider errorProvider;

        /// <summary>
        /// True when the editor opened with no source files. The first Added event then derives the
        /// feature source name from the first file and clears the flag, so a name that is already
        /// set is not overwritten later.
        /// </summary>
        private bool invalidFeatureName;

        /// <summary>
        /// Maps a source file path to its ImageDescription. Entries are added in OnLoad and on
        /// Added events, each guarded against duplicate keys, and this class never removes them.
        /// </summary>
        private Hashtable imageDescriptions;

        /// <summary>
        /// Count from the last SelectionChanged event of the file control. It starts at 0, so the
        /// georeference tabs stay disabled until exactly one file is selected.
        /// </summary>
        private int numberSelectedItems;

        #endregion Member Variables

        #region Constructor, Dispose

        public Raster()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Created after InitializeComponent and before OnLoad, which is the first method to
            // read or fill it.
            imageDescriptions = new Hashtable();

            //We need to override the file dialog filter in the common sourcefiles control
            //because it is specific to this editor
            rasterFilesControl.SetFilterStrategy(new RasterFilterStrategy());

            // Sets the initial minimum scroll height; collapsiblePanel_ExpandedChanged recomputes
            // it whenever any of the three panels expands or collapses.
            SetMinCustomScrollPanelHeight();

            // Inserts "3" into the localized heading format as this section's step number.
            GetCommonLoadProcedureStrings();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        private void GetCommonLoadProcedureStrings()
        {
            // Where to Load
            this.collapsiblePanelLoad.Title = string.Format(LocalizedStrings.GetString("LoadProcedureEditors.WhereToLoad"), "3");
        }

        /// <summary>
        /// Wires the model only at run time, because the Model property needs a live
        /// LoadProcedureEditor that does not exist in the designer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e); 

            if(!this.DesignMode)
			{
                // Override additions and removals, including undo and redo of the override
                // commands, come back through this event to refresh the georeference fields.
                this.Model.OverridesChanged += new EventHandler(HandleOverridesChanged);
                UpdatePropertyUI();
                // With no files yet, the name is derived later from the first added file.
                // Otherwise the existing name is kept, and each file already in the model gets a
                // cached description.
                if (this.Model.SourceFilesCount() == 0)
                {
                    //we need to generate a nice feature source name
                    //it is a bit awkward that we have to use the filepath here
                    //because it is set to be required in the source_files_changed handler.
                    //if this changes, we will need to do this in source_files_changed
                    //because we remove files from the raster editor when changing
                    //the image format, then add new ones
                    invalidFeatureName = true;
                }
                else
                {
                    invalidFeatureName = false;
                    for (int i = 0; i < this.Model.SourceFilesCount(); i++)
                    {
                        string filepath = this.Model.SourceFilesGetItem(i);
                        // Hashtable.Add throws on a duplicate key, so paths already described are
                        // skipped.
                        if (!imageDescriptions.ContainsKey(filepath))
                        {
                            ImageDescription description = new ImageDescription(filepath);
                            imageDescriptions.Add(filepath, description);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Only the designer's component container is disposed here; the base class handles the
		/// rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Raster));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelLoad = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.textBoxResourceName = new System.Windows.Forms.TextBox();
            this.labelResourceName = new System.Windows.Forms.Label();
            this.locationControl = new Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.LocationControl();
            this.customScrollPanelRaster = new Autodesk.MisaLor.Studio.UI.CustomScrollPanel();
            this.panelInner = new System.Windows.Forms.Panel();
            this.collapsiblePanelTransform = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.groupBoxSubsample = new System.Windows.Forms.GroupBox();
            this.labelSubSampleFactor = new System.Windows.Forms.Label();
            this.labelPercentage = new System.Windows.Forms.Label();
            this.textBoxSubSampleFactor = new System.Windows.Forms.TextBox();
            this.labelPercentageValue = new System.Windows.Forms.Label();
            this.groupBoxBitonalMerge = new System.Windows.Forms.GroupBox();
            this.radioButtonForeground0 = new System.Windows.Forms.RadioButton();
            this.radioButtonForeground1 = new System.Windows.Forms.RadioButton();
            this.radioButtonNone = new System.Windows.Forms.RadioButton();
            this.buttonSelectSystem = new System.Windows.Forms.Button();
            this.labelCoordSystem = new System.Windows.Forms.Label();
            this.textBoxCoordinateSystem = new System.Windows.Forms.TextBox();
            this.collapsiblePanelSelect = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.groupBoxGeo = new System.Windows.Forms.GroupBox();
            this.textBoxScaleY = new System.Windows.Forms.TextBox();
            this.textBoxScaleX = new System.Windows.Forms.TextBox();
            this.labelLLC = new System.Windows.Forms.Label();
            this.labelRotation = new System.Windows.Forms.Label();
            this.radioURC = new System.Windows.Forms.RadioButton();
            this.radioMCSUnits = new System.Windows.Forms.RadioButton();
            this.labelURCY = new System.Windows.Forms.Label();
            this.labelLLCY = new System.Windows.Forms.Label();
            this.labelURCX = new System.Windows.Forms.Label();
            this.labelLLCX = new System.Windows.Forms.Label();
            this.buttonSourceReset = new System.Windows.Forms.Button();
            this.textBoxRotation = new System.Windows.Forms.TextBox();
            this.textBoxURCY = new System.Windows.Forms.TextBox();
            this.textBoxURCX = new System.Windows.Forms.TextBox();
            this.textBoxLLCY = new System.Windows.Forms.TextBox();
            this.textBoxLLCX = new System.Windows.Forms.TextBox();
            this.tabPageInformation = new System.Windows.Forms.TabPage();
            this.listViewSourceProperties = new System.Windows.Forms.ListView();
            this.sourcePropertyCol = new System.Windows.Forms.ColumnHeader();
            this.valueCol = new System.Windows.Forms.ColumnHeader();
            this.rasterFilesControl = new Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.SourceFilesControl();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.collapsiblePanelLoad.SuspendLayout();
            this.customScrollPanelRaster.SuspendLayout();
            this.panelInner.SuspendLayout();
            this.collapsiblePanelTransform.SuspendLayout();
            this.groupBoxSubsample.SuspendLayout();
            this.groupBoxBitonalMerge.SuspendLayout();
            this.collapsiblePanelSelect.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.groupBoxGeo.SuspendLayout();
            this.tabPageInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // collapsiblePanelLoad
            // 
            this.collapsiblePanelLoad.CollapsedSize = new System.Drawing.Size(792, 18);
            this.collapsiblePanelLoad.Controls.Add(this.textBoxResourceName);
            this.collapsiblePanelLoad.Controls.Add(this.labelResourceName);
            this.collapsiblePanelLoad.Controls.Add(this.locationControl);
            resources.ApplyResources(this.collapsiblePanelLoad, "collapsiblePanelLoad");
            this.collapsiblePanelLoad.HelpKeyword = "HelpID_LoadProcedureEditors_Raster_WhereLoad.htm";
            this.collapsiblePanelLoad.Name = "collapsiblePanelLoad";
            this.helpProvider.SetShowHelp(this.collapsiblePanelLoad, ((bool)(resources.GetObject("collapsiblePanelLoad.ShowHelp"))));
            this.collapsiblePanelLoad.UncollapsedSize = new System.Drawing.Size(792, 303);
            this.collapsiblePanelLoad.ExpandedChanged += new System.EventHandler(this.collapsiblePanel_ExpandedChanged);
            // 
            // textBoxResourceName
            // 
            this.errorProvider.SetIconAlignment(this.textBoxResourceName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxResourceName.IconAlignment"))));
            resources.ApplyResources(this.textBoxResourceName, "textBoxResourceName");
            this.textBoxResourceName.Name = "textBoxResourceName";
            this.helpProvider.SetShowHelp(this.textBoxResourceName, ((bool)(resources.GetObject("textBoxResourceName.ShowHelp"))));
            // 
            // labelResourceName
            // 
            resources.ApplyResources(this.labelResourceName, "labelResourceName");
            this.labelResourceName.Name = "labelResourceName";
            this.helpProvider.SetShowHelp(this.labelResourceName, ((bool)(resources.GetObject("labelResourceName.ShowHelp"))));
            // 
            // locationControl
            // 
            resources.ApplyResources(this.locationControl, "locationControl");
            this.locationControl.Name = "locationControl";
            this.helpProvider.SetShowHelp(this.locationControl, ((bool)(resources.GetObject("locationControl.ShowHelp"))));
            // 
            // customScrollPanelRaster
            // 
            this.customScrollPanelRaster.Controls.Add(this.panelInner);
            resources.ApplyResources(this.customScrollPanelRaster, "customScrollPanelRaster");
            this.helpProvider.SetShowHelp(this.customScrollPanelRaster, ((bool)(resources.GetObject("customScrollPanelRaster.ShowHelp"))));
            // 
            // panelInner
            // 
            resources.ApplyResources(this.panelInner, "panelInner");
            this.panelInner.Controls.Add(this.collapsiblePanelLoad);
            this.panelInner.Controls.Add(this.collapsiblePanelTransform);
            this.panelInner.Controls.Add(this.collapsiblePanelSelect);
            this.helpProvider.SetShowHelp(this.panelInner, ((bool)(resources.GetObject("panelInner.ShowHelp"))));
            this.panelInner.SizeChanged += new System.EventHandler(this.panelInner_SizeChanged);
            // 
            // collapsiblePanelTransform
            // 
            resources.ApplyResources(this.collapsiblePanelTransform, "collapsiblePanelTransform");
            this.collapsiblePanelTransform.Controls.Add(this.groupBoxSubsample);
            this.collapsiblePanelTransform.Controls.Add(this.groupBoxBitonalMerge);
            this.collapsiblePanelTransform.Controls.Add(this.buttonSelectSystem);
            this.collapsiblePanelTransform.Controls.Add(this.labelCoordSystem);
            this.collapsiblePanelTransform.Controls.Add(this.textBoxCoordinateSystem);
            this.collapsiblePanelTransform.HelpKeyword = "HelpID_LoadProcedureEditors_Raster_Transform.htm";
            this.helpProvider.SetShowHelp(this.collapsiblePanelTransform, ((bool)(resources.GetObject("collapsiblePanelTransform.ShowHelp"))));
            this.collapsiblePanelTransform.ExpandedChanged += new System.EventHandler(this.collapsiblePanel_ExpandedChanged);
            // 
            // groupBoxSubsample
            // 
            this.groupBoxSubsample.Controls.Add(this.labelSubSampleFactor);
            this.groupBoxSubsample.Controls.Add(this.labelPercentage);
            this.groupBoxSubsample.Controls.Add(this.textBoxSubSampleFactor);
            this.groupBoxSubsample.Controls.Add(this.labelPercentageValue);
            resources.ApplyResources(this.groupBoxSubsample, "groupBoxSubsample");
            this.helpProvider.SetShowHelp(this.groupBoxSubsample, ((bool)(resources.GetObject("groupBoxSubsample.ShowHelp"))));
            // 
            // labelSubSampleFactor
            // 
            resources.ApplyResources(this.labelSubSampleFactor, "labelSubSampleFactor");
            this.helpProvider.SetShowHelp(this.labelSubSampleFactor, ((bool)(resources.GetObject("labelSubSampleFactor.ShowHelp"))));
            // 
            // labelPercentage
            // 
            resources.ApplyResources(this.labelPercentage, "labelPercentage");
            this.helpProvider.SetShowHelp(this.labelPercentage, ((bool)(resources.GetObject("labelPercentage.ShowHelp"))));
            // 
            // textBoxSubSampleFactor
            // 
            resources.ApplyResources(this.textBoxSubSampleFactor, "textBoxSubSampleFactor");
            this.helpProvider.SetShowHelp(this.textBoxSubSampleFactor, ((bool)(resources.GetObject("textBoxSubSampleFactor.ShowHelp"))));
            // 
            // labelPercentageValue
            // 
            resources.ApplyResources(this.labelPercentageValue, "labelPercentageValue");
            this.helpProvider.SetShowHelp(this.labelPercentageValue, ((bool)(resources.GetObject("labelPercentageValue.ShowHelp"))));
            // 
            // groupBoxBitonalMerge
            // 
            this.groupBoxBitonalMerge.Controls.Add(this.radioButtonForeground0);
            this.groupBoxBitonalMerge.Controls.Add(this.radioButtonForeground1);
            this.groupBoxBitonalMerge.Controls.Add(this.radioButtonNone);
            resources.ApplyResources(this.groupBoxBitonalMerge, "groupBoxBitonalMerge");
            this.helpProvider.SetShowHelp(this.groupBoxBitonalMerge, ((bool)(resources.GetObject("groupBoxBitonalMerge.ShowHelp"))));
            // 
            // radioButtonForeground0
            // 
            resources.ApplyResources(this.radioButtonForeground0, "radioButtonForeground0");
            this.helpProvider.SetShowHelp(this.radioButtonForeground0, ((bool)(resources.GetObject("radioButtonForeground0.ShowHelp"))));
            this.radioButtonForeground0.CheckedChanged += new System.EventHandler(this.radioButtonBitonal_CheckedChanged);
            // 
            // radioButtonForeground1
            // 
            resources.ApplyResources(this.radioButtonForeground1, "radioButtonForeground1");
            this.helpProvider.SetShowHelp(this.radioButtonForeground1, ((bool)(resources.GetObject("radioButtonForeground1.ShowHelp"))));
            this.radioButtonForeground1.CheckedChanged += new System.EventHandler(this.radioButtonBitonal_CheckedChanged);
            // 
            // radioButtonNone
            // 
            resources.ApplyResources(this.radioButtonNone, "radioButtonNone");
            this.helpProvider.SetShowHelp(this.radioButtonNone, ((bool)(resources.GetObject("radioButtonNone.ShowHelp"))));
            this.radioButtonNone.CheckedChanged += new System.EventHandler(this.radioButtonBitonal_CheckedChanged);
            // 
            // buttonSelectSystem
            // 
            resources.ApplyResources(this.buttonSelectSystem, "buttonSelectSystem");
            this.helpProvider.SetShowHelp(this.buttonSelectSystem, ((bool)(resources.GetObject("buttonSelectSystem.ShowHelp"))));
            this.buttonSelectSystem.Click += new System.EventHandler(this.buttonSelectSystem_Click);
            // 
            // labelCoordSystem
            // 
            resources.ApplyResources(this.labelCoordSystem, "labelCoordSystem");
            this.helpProvider.SetShowHelp(this.labelCoordSystem, ((bool)(resources.GetObject("labelCoordSystem.ShowHelp"))));
            // 
            // textBoxCoordinateSystem
            // 
            resources.ApplyResources(this.textBoxCoordinateSystem, "textBoxCoordinateSystem");
            this.helpProvider.SetShowHelp(this.textBoxCoordinateSystem, ((bool)(resources.GetObject("textBoxCoordinateSystem.ShowHelp"))));
            // 
            // collapsiblePanelSelect
            // 
            resources.ApplyResources(this.collapsiblePanelSelect, "collapsiblePanelSelect");
            this.collapsiblePanelSelect.Controls.Add(this.tabControl);
            this.collapsiblePanelSelect.Controls.Add(this.rasterFilesControl);
            this.collapsiblePanelSelect.HelpKeyword = "HelpID_LoadProcedureEditors_Raster_SpecifySource.htm";
            this.helpProvider.SetShowHelp(this.collapsiblePanelSelect, ((bool)(resources.GetObject("collapsiblePanelSelect.ShowHelp"))));
            this.collapsiblePanelSelect.ExpandedChanged += new System.EventHandler(this.collapsiblePanel_ExpandedChanged);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageSettings);
            this.tabControl.Controls.Add(this.tabPageInformation);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.helpProvider.SetShowHelp(this.tabControl, ((bool)(resources.GetObject("tabControl.ShowHelp"))));
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.groupBoxGeo);
            resources.ApplyResources(this.tabPageSettings, "tabPageSettings");
            this.helpProvider.SetShowHelp(this.tabPageSettings, ((bool)(resources.GetObject("tabPageSettings.ShowHelp"))));
            // 
            // groupBoxGeo
            // 
            this.groupBoxGeo.Controls.Add(this.textBoxScaleY);
            this.groupBoxGeo.Controls.Add(this.textBoxScaleX);
            this.groupBoxGeo.Controls.Add(this.labelLLC);
            this.groupBoxGeo.Controls.Add(this.labelRotation);
            this.groupBoxGeo.Controls.Add(this.radioURC);
            this.groupBoxGeo.Controls.Add(this.radioMCSUnits);
            this.groupBoxGeo.Controls.Add(this.labelURCY);
            this.groupBoxGeo.Controls.Add(this.labelLLCY);
            this.groupBoxGeo.Controls.Add(this.labelURCX);
            this.groupBoxGeo.Controls.Add(this.labelLLCX);
            this.groupBoxGeo.Controls.Add(this.buttonSourceReset);
            this.groupBoxGeo.Controls.Add(this.textBoxRotation);
            this.groupBoxGeo.Controls.Add(this.textBoxURCY);
            this.groupBoxGeo.Controls.Add(this.textBoxURCX);
            this.groupBoxGeo.Controls.Add(this.textBoxLLCY);
            this.groupBoxGeo.Controls.Add(this.textBoxLLCX);
            resources.ApplyResources(this.groupBoxGeo, "groupBoxGeo");
            this.errorProvider.SetIconPadding(this.groupBoxGeo, ((int)(resources.GetObject("groupBoxGeo.IconPadding"))));
            this.helpProvider.SetShowHelp(this.groupBoxGeo, ((bool)(resources.GetObject("groupBoxGeo.ShowHelp"))));
            // 
            // textBoxScaleY
            // 
            resources.ApplyResources(this.textBoxScaleY, "textBoxScaleY");
            this.helpProvider.SetShowHelp(this.textBoxScaleY, ((bool)(resources.GetObject("textBoxScaleY.ShowHelp"))));
            this.textBoxScaleY.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxScaleY_Validating);
            // 
            // textBoxScaleX
            // 
            resources.ApplyResources(this.textBoxScaleX, "textBoxScaleX");
            this.helpProvider.SetShowHelp(this.textBoxScaleX, ((bool)(resources.GetObject("textBoxScaleX.ShowHelp"))));
            this.textBoxScaleX.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxScaleX_Validating);
            // 
            // labelLLC
            // 
            resources.ApplyResources(this.labelLLC, "labelLLC");
            this.helpProvider.SetShowHelp(this.labelLLC, ((bool)(resources.GetObject("labelLLC.ShowHelp"))));
            // 
            // labelRotation
            // 
            resources.ApplyResources(this.labelRotation, "labelRotation");
            this.helpProvider.SetShowHelp(this.labelRotation, ((bool)(resources.GetObject("labelRotation.ShowHelp"))));
            // 
            // radioURC
            // 
            resources.ApplyResources(this.radioURC, "radioURC");
            this.helpProvider.SetShowHelp(this.radioURC, ((bool)(resources.GetObject("radioURC.ShowHelp"))));
            this.radioURC.CheckedChanged += new System.EventHandler(this.radioURC_CheckedChanged);
            // 
            // radioMCSUnits
            // 
            resources.ApplyResources(this.radioMCSUnits, "radioMCSUnits");
            this.helpProvider.SetShowHelp(this.radioMCSUnits, ((bool)(resources.GetObject("radioMCSUnits.ShowHelp"))));
            // 
            // labelURCY
            // 
            resources.ApplyResources(this.labelURCY, "labelURCY");
            this.helpProvider.SetShowHelp(this.labelURCY, ((bool)(resources.GetObject("labelURCY.ShowHelp"))));
            // 
            // labelLLCY
            // 
            resources.ApplyResources(this.labelLLCY, "labelLLCY");
            this.helpProvider.SetShowHelp(this.labelLLCY, ((bool)(resources.GetObject("labelLLCY.ShowHelp"))));
            // 
            // labelURCX
            // 
            resources.ApplyResources(this.labelURCX, "labelURCX");
            this.helpProvider.SetShowHelp(this.labelURCX, ((bool)(resources.GetObject("labelURCX.ShowHelp"))));
            // 
            // labelLLCX
            // 
            resources.ApplyResources(this.labelLLCX, "labelLLCX");
            this.helpProvider.SetShowHelp(this.labelLLCX, ((bool)(resources.GetObject("labelLLCX.ShowHelp"))));
            // 
            // buttonSourceReset
            // 
            resources.ApplyResources(this.buttonSourceReset, "buttonSourceReset");
            this.helpProvider.SetShowHelp(this.buttonSourceReset, ((bool)(resources.GetObject("buttonSourceReset.ShowHelp"))));
            this.buttonSourceReset.Click += new System.EventHandler(this.buttonSourceReset_Click);
            // 
            // textBoxRotation
            // 
            resources.ApplyResources(this.textBoxRotation, "textBoxRotation");
            this.helpProvider.SetShowHelp(this.textBoxRotation, ((bool)(resources.GetObject("textBoxRotation.ShowHelp"))));
            // 
            // textBoxURCY
            // 
            resources.ApplyResources(this.textBoxURCY, "textBoxURCY");
            this.helpProvider.SetShowHelp(this.textBoxURCY, ((bool)(resources.GetObject("textBoxURCY.ShowHelp"))));
            this.textBoxURCY.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxURCY_Validating);
            // 
            // textBoxURCX
            // 
            resources.ApplyResources(this.textBoxURCX, "textBoxURCX");
            this.helpProvider.SetShowHelp(this.textBoxURCX, ((bool)(resources.GetObject("textBoxURCX.ShowHelp"))));
            this.textBoxURCX.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxURCX_Validating);
            // 
            // textBoxLLCY
            // 
            resources.ApplyResources(this.textBoxLLCY, "textBoxLLCY");
            this.helpProvider.SetShowHelp(this.textBoxLLCY, ((bool)(resources.GetObject("textBoxLLCY.ShowHelp"))));
            this.textBoxLLCY.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLLCY_Validating);
            // 
            // textBoxLLCX
            // 
            resources.ApplyResources(this.textBoxLLCX, "textBoxLLCX");
            this.helpProvider.SetShowHelp(this.textBoxLLCX, ((bool)(resources.GetObject("textBoxLLCX.ShowHelp"))));
            this.textBoxLLCX.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLLCX_Validating);
            // 
            // tabPageInformation
            // 
            this.tabPageInformation.Controls.Add(this.listViewSourceProperties);
            resources.ApplyResources(this.tabPageInformation, "tabPageInformation");
            this.helpProvider.SetShowHelp(this.tabPageInformation, ((bool)(resources.GetObject("tabPageInformation.ShowHelp"))));
            // 
            // listViewSourceProperties
            // 
            resources.ApplyResources(this.listViewSourceProperties, "listViewSourceProperties");
            this.listViewSourceProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.sourcePropertyCol,
            this.valueCol});
            this.listViewSourceProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSourceProperties.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSourceProperties.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSourceProperties.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSourceProperties.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSourceProperties.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSourceProperties.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewSourceProperties.Items6")))});
            this.helpProvider.SetShowHelp(this.listViewSourceProperties, ((bool)(resources.GetObject("listViewSourceProperties.ShowHelp"))));
            // 
            // sourcePropertyCol
            // 
            resources.ApplyResources(this.sourcePropertyCol, "sourcePropertyCol");
            // 
            // valueCol
            // 
            resources.ApplyResources(this.valueCol, "valueCol");
            // 
            // rasterFilesControl
            // 
            resources.ApplyResources(this.rasterFilesControl, "rasterFilesControl");
            this.helpProvider.SetShowHelp(this.rasterFilesControl, ((bool)(resources.GetObject("rasterFilesControl.ShowHelp"))));
            this.rasterFilesControl.SelectionChanged += new Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.SourceFilesControl.SelectionChangedEventHandler(this.rasterFilesControl_SelectionChanged);
            // 
            // errorProvider
            // 
            resources.ApplyResources(this.errorProvider, "errorProvider");
            this.errorProvider.ContainerControl = this;
            // 
            // Raster
            // 
            this.Controls.Add(this.customScrollPanelRaster);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            resources.ApplyResources(this, "$this");
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.collapsiblePanelLoad.ResumeLayout(false);
            this.collapsiblePanelLoad.PerformLayout();
            this.customScrollPanelRaster.ResumeLayout(false);
            this.panelInner.ResumeLayout(false);
            this.collapsiblePanelTransform.ResumeLayout(false);
            this.collapsiblePanelTransform.PerformLayout();
            this.groupBoxSubsample.ResumeLayout(false);
            this.groupBoxSubsample.PerformLayout();
            this.groupBoxBitonalMerge.ResumeLayout(false);
            this.collapsiblePanelSelect.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageSettings.ResumeLayout(false);
            this.groupBoxGeo.ResumeLayout(false);
            this.groupBoxGeo.PerformLayout();
            this.tabPageInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

        #region Member Properties

        /// <summary>
        /// Hands the shared base-class logic the file list control, which this editor has
        /// configured with the raster filter.
        /// </summary>
        protected internal override SourceFilesControl GetSourceFilesControl()
        {
            return rasterFilesControl;
        }
        
        protected internal override LocationControl GetLocationControl()
        {
            return locationControl;
        }

        /// <summary>
        /// Returns the editor's model cast to the raster proxy. The assert fires only in debug
        /// builds; elsewhere a model of another type comes back as null.
        /// </summary>
        private RasterLoadProcedureProxy Model
        {
            get
            {
                RasterLoadProcedureProxy model = this.LoadProcedureEditor.Model as RasterLoadProcedureProxy;
                Debug.Assert(null != model);
                return model;
            }
        }

        #endregion

		#region Model Manipulations
        #region Model Event Handlers
        /// <summary>
        /// After the base handling, only these three properties refresh the non-override fields.
        /// Any other property name, or event arguments of another type, leave them as they are.
        /// </summary>
        protected internal override void HandleModelPropertyChanged(object sender, EventArgs e)
        {
            base.HandleModelPropertyChanged(sender,e);
            if (e is PropertyChangeEventArgs)
            {
                PropertyChangeEventArgs changeEvent = e as PropertyChangeEventArgs;
                switch (changeEvent.Name)
                {
                    case "SubsampleFactor":
                        // fall through
                    case "OverlapTreatment":
                        // fall through
                    case "FeatureSourceName":
                        UpdatePropertyUI();
                        break;
                }
            }
        }

        /// <summary>
        /// On an Added change, this derives a feature source name if needed and caches a
        /// description of the added path. UpdateOverrideUI runs for every change type, and also
        /// when the arguments are not a collection change.
        /// </summary>
        protected internal override void HandleModelSourceFilesChanged(object sender, EventArgs e)
        {
            base.HandleModelSourceFilesChanged(sender, e);
            CollectionChangedEventArgs collectionChange = e as CollectionChangedEventArgs;
            if (collectionChange != null)
            {
                switch (collectionChange.Change)
                {
                    case CollectionChange.Added:
                        {
                            if (invalidFeatureName)
                            {
                                //this logic is derived from previous studio release where if the feature
                                //name was not given just use the filename
                                FileInfo fi = new FileInfo(Model.SourceFilesGetItem(0));
                                // Strips the extension using its last occurrence in the name. For
                                // example, "map.v2.tif" has the extension ".tif" at index 6, which
                                // gives "map.v2".
                                int index = fi.Name.LastIndexOf(fi.Extension);
                                string fsName = fi.Name.Substring(0, index);
                                // Each character that is invalid in a resource path becomes '_'.
                                // This makes the derived name pass the same check
                                // FeatureSourceNameConverter applies to typed names.
                                foreach (char c in ResourcePath.InvalidPathComponentChars)
                                    fsName = fsName.Replace(c, '_');
                                Model.FeatureSourceName = fsName;
                                invalidFeatureName = false;
                            }
                            // The path from the event, not item 0, is cached, so each added file
                            // is described even when several are added.
                            if (!imageDescriptions.ContainsKey(collectionChange.AffectedContent))
                            {
                                ImageDescription description = new ImageDescription(collectionChange.AffectedContent);
                                imageDescriptions.Add(collectionChange.AffectedContent, description);
                            }
                            break;
                        }
                }
            }
            UpdateOverrideUI();
        }

        private void HandleOverridesChanged(object sender, EventArgs e)
        {
            UpdateOverrideUI();
        }
        #endregion Model Event Handlers
		#endregion Model Manipulations

		#region User Interface Manipulations
        
        /// <summary>
        /// Keeps the scroll panel at least tall enough to reach the bottom of the load panel. When
        /// the panel is collapsed its collapsed height is used: with Top 300 and a collapsed height
        /// of 18, the minimum is 318.
        /// </summary>
        private void SetMinCustomScrollPanelHeight()
        {
            if (collapsiblePanelLoad.Expanded)
                customScrollPanelRaster.MinCustomScrollHeight = collapsiblePanelLoad.Top + collapsiblePanelLoad.Height;
            else
                customScrollPanelRaster.MinCustomScrollHeight = collapsiblePanelLoad.Top + collapsiblePanelLoad.CollapsedSize.Height;
        }

        private void collapsiblePanel_ExpandedChanged(object sender, EventArgs e)
        {
            SetMinCustomScrollPanelHeight();
        }

        /// <summary>
        /// Lets the scroll panel keep the inner panel's size consistent after a layout change.
        /// </summary>
        private void panelInner_SizeChanged(object sender, EventArgs e)
        {
            customScrollPanelRaster.EnforcePanelInnerSize();
        }

        /// <summary>
        /// Applies one georeference property edit to the selected file. If the file has no override
        /// yet, an override is first added, seeded with the cached description's left, bottom and
        /// scales. The property is then set through a second model lookup made after that add
        /// command was handed to the handler, so the set targets the new override. The set command
        /// sits inside its own composite command.
        /// </summary>
        private void ChangeOverride(string property, double val, string description)
        {
            string file = this.rasterFilesControl.SelectedFile;
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(file);
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (overrides == null)
            {
                ImageDescription description1 = (ImageDescription)imageDescriptions[file];
                handler.AddCommand(new AddOverridesCommand(Model, file, 
                    description1.Left, description1.Bottom, description1.ScaleX,
                    description1.ScaleY, description));
                handler.StartCompositeCommand(description);
                handler.AddCommand(new SetPropertyCommand(Model.GeoReferenceOverrideGet(file),
                    property,val, description));
                handler.EndCompositeCommand();
            }
            else
            {
                handler.AddCommand(new SetPropertyCommand(overrides, property, val, description));
            }
        }

        /// <summary>
        /// Shared pattern of the georeference validators: the typed value is compared with the
        /// current value, taken from the override if one exists and otherwise from the cached
        /// description. Unparsable text is replaced by the current value, an equal value does
        /// nothing, and e.Cancel is never set, so focus always moves on. A file with no cached
        /// description is ignored.
        /// </summary>
        private void textBoxLLCX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string file = this.rasterFilesControl.SelectedFile;
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(file);
            ImageDescription description = (ImageDescription)imageDescriptions[file];
            if (null != description)
            {
                double sv = overrides == null ? description.Left : overrides.LocationX;
                double nv;
                if (!double.TryParse(textBoxLLCX.Text,
                    NumberStyles.Float, NumberFormatInfo.CurrentInfo, out nv))
                {
                    textBoxLLCX.Text = sv.ToString(NumberFormatInfo.CurrentInfo);
                }
                else if (nv != sv)
                {
                    ChangeOverride("LocationX", nv, LocalizedStrings.GetString(
                        "RasterLoadProcedureEditor.LLCX"));
                }
            }
        }

        /// <summary>
        /// Same pattern as the lower-left X box, applied to the bottom edge and the LocationY
        /// property.
        /// </summary>
        private void textBoxLLCY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string file = this.rasterFilesControl.SelectedFile;
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(file);
            ImageDescription description = (ImageDescription)imageDescriptions[file];
            if (null != description)
            {
                double sv = overrides == null ? description.Bottom : overrides.LocationY;
                double nv;
                if (!double.TryParse(textBoxLLCY.Text,
                    NumberStyles.Float, NumberFormatInfo.CurrentInfo, out nv))
                {
                    textBoxLLCY.Text = sv.ToString(NumberFormatInfo.CurrentInfo);
                }
                else if (nv != sv)
                {
                    ChangeOverride("LocationY", nv, LocalizedStrings.GetString(
                        "RasterLoadProcedureEditor.LLCY"));
                }
            }
        }
        /// <summary>
        /// Same pattern, setting ScaleX directly when the scale-units boxes are the visible ones.
        /// </summary>
        private void textBoxScaleX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string file = this.rasterFilesControl.SelectedFile;
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(file);
            ImageDescription description = (ImageDescription)imageDescriptions[file];
            if (null != description)
            {
                double sv = overrides == null ? description.ScaleX : overrides.ScaleX;
                double nv;
                if (!double.TryParse(textBoxScaleX.Text,
                    NumberStyles.Float, NumberFormatInfo.CurrentInfo, out nv))
                {
                    textBoxScaleX.Text = sv.ToString(NumberFormatInfo.CurrentInfo);
                }
                else if (nv != sv)
                {
                    ChangeOverride("ScaleX", nv, LocalizedStrings.GetString(
                        "RasterLoadProcedureEditor.ScaleX"));
                }
            }
        }

        /// <summary>
        /// Same pattern, setting ScaleY directly.
        /// </summary>
        private void textBoxScaleY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string file = this.rasterFilesControl.SelectedFile;
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(file);
            ImageDescription description = (ImageDescription)imageDescriptions[file];
            if (null != description)
            {
                double sv = overrides == null ? description.ScaleY : overrides.ScaleY;
                double nv;
                if (!double.TryParse(textBoxScaleY.Text,
                    NumberStyles.Float, NumberFormatInfo.CurrentInfo, out nv))
                {
                    textBoxScaleY.Text = sv.ToString(NumberFormatInfo.CurrentInfo);
                }
                else if (nv != sv)
                {
                    ChangeOverride("ScaleY", nv, LocalizedStrings.GetString(
                        "RasterLoadProcedureEditor.ScaleY"));
                }
            }
        }

        /// <summary>
        /// The upper-right X is not stored; it is Left + ScaleX × PixelWidth. A typed value is
        /// turned back into a scale and the left edge stays fixed. For example, with left 1000, 500
        /// pixels and a typed 2000, ScaleX becomes (2000 − 1000) / 500 = 2.
        /// </summary>
        private void textBoxURCX_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string file = this.rasterFilesControl.SelectedFile;
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(file);
            ImageDescription description = (ImageDescription)imageDescriptions[file];
            if (null != description)
            {
                double sv = overrides == null ? description.Left + (description.ScaleX*description.PixelWidth) :
                    overrides.LocationX + (overrides.ScaleX*description.PixelWidth);
                double nv;
                if (!double.TryParse(textBoxURCX.Text,
                    NumberStyles.Float, NumberFormatInfo.CurrentInfo, out nv))
                {
                    textBoxURCX.Text = sv.ToString(NumberFormatInfo.CurrentInfo);
                }
                else if (nv != sv)
                {
                    nv = overrides == null ? (nv - description.Left) / description.PixelWidth :
                        (nv - overrides.LocationX) / description.PixelWidth;
                    ChangeOverride("ScaleX", nv, LocalizedStrings.GetString(
                        "RasterLoadProcedureEditor.URCX"));
                }
            }
        }

        /// <summary>
        /// Same derivation on the Y axis from the bottom edge and pixel height. For example, with
        /// bottom 0, 250 pixels and a typed 500, ScaleY becomes 2.
        /// </summary>
        private void textBoxURCY_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string file = this.rasterFilesControl.SelectedFile;
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(file);
            ImageDescription description = (ImageDescription)imageDescriptions[file];
            if (null != description)
            {
                double sv = overrides == null ? description.Bottom + (description.ScaleY*description.PixelHeight) :
                    overrides.LocationY + (overrides.ScaleY*description.PixelHeight);
                double nv;
                if (!double.TryParse(textBoxURCY.Text,
                    NumberStyles.Float, NumberFormatInfo.CurrentInfo, out nv))
                {
                    textBoxURCY.Text = sv.ToString(NumberFormatInfo.CurrentInfo);
                }
                else if (nv != sv)
                {
                    nv = overrides == null ? (nv - description.Bottom) / description.PixelHeight :
                        (nv - overrides.LocationY) / description.PixelHeight;
                    ChangeOverride("ScaleY", nv, LocalizedStrings.GetString(
                        "RasterLoadProcedureEditor.URCY"));
                }
            }
        }

        /// <summary>
        /// Only one of the two ways to enter extent is visible at a time: scale boxes for map
        /// units, or corner boxes for the upper-right corner. Checking either radio button unchecks
        /// radioURC or checks it, so this single handler covers both.
        /// </summary>
        private void radioURC_CheckedChanged(object sender, System.EventArgs e)
        {
            this.textBoxScaleX.Visible = this.textBoxScaleY.Visible = radioMCSUnits.Checked;
            this.textBoxURCX.Visible = this.textBoxURCY.Visible = radioURC.Checked;
        }

        /// <summary>
        /// Removes the selected file's override as an undoable command; the fields then fall back
        /// to the cached description when the model reports the change.
        /// </summary>
        private void buttonSourceReset_Click(object sender, System.EventArgs e)
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            handler.AddCommand(new RemoveOverridesCommand(Model, rasterFilesControl.SelectedFile,
                LocalizedStrings.GetString("RasterLoadProcedureEditor.ResetGeoreferences")));
        }

        private void buttonSelectSystem_Click(object sender, System.EventArgs e)
        {
            InvokeCoordinateSystemDialog();            
        }

        /// <summary>
        /// Called with a coordinate system description to show; the text box is only written here,
        /// never read.
        /// </summary>
        public override void UpdateTextBoxCoordinateSystem(string coordSysDesc) 
        {
            textBoxCoordinateSystem.Text = coordSysDesc;
        }
        #endregion User Interface Manipulations

		#region Command Handler Interaction&&Data Validation
        /// <summary>
		/// Register controls with handler and provide delegates if necessary 
		/// for data validation.
		/// </summary>
		protected override void RegisterControls()
		{
			// Binds the two text boxes to property-setting commands. Each converter either returns
			// the value to store or shows a message box and throws to reject the text.
			CommandHandler handler = CommandHandler.FindCommandHandler(this);
			handler.RegisterTextBoxControl(textBoxSubSampleFactor,
				new SetPropertyCommand(Model, "SubsampleFactor",
				LocalizedStrings.GetString("LoadProcedureEditors.SubSampleFactor")), 
                new CommandHandler.TextBoxConverter(SubSampleFactorConverter));
			handler.RegisterTextBoxControl(this.textBoxResourceName,
				new SetPropertyCommand(Model, "FeatureSourceName",
				LocalizedStrings.GetString("LoadProcedureEditors.FeatureSourceName")), 
                new CommandHandler.TextBoxConverter(FeatureSourceNameConverter));
		}

        // Required for any editors that contains a control that can be edited in a text box
        public override void EndEditing()
        {
            // Need to take the focus off the current control, for example when the text box is still in editing mode. 
            this.tabPageSettings.Focus();
        }

        /// <summary>
		/// Converts the subsample factor text to a positive number.
		/// </summary>
		protected object SubSampleFactorConverter(string text)
		{
			// Empty or null text yields the default factor 1.0. Unparsable, zero or negative text
			// is rejected. For example, "0.5" is accepted and "0" is not.
			double val = 1.0;
			if (text != null && text.Length > 0)
			{	
				bool success = double.TryParse(text, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out val);
				if (!success || (val <= 0.0))
				{
					MessageBox.Show(this, LocalizedStrings.GetString("TextBox.InvalidPositiveNumber"), 
                        LocalizedStrings.GetString("TextBox.InvalidNumberTitle"), 
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    throw new Exception();
				}
			}
            return val;
		}

        /// <summary>
        /// Both the button being unchecked and the one being checked raise this event, so only the
        /// checked sender acts. A command is added only when the choice differs from the model.
        /// That keeps UpdatePropertyUI, which sets Checked to match the model, from queuing
        /// redundant commands.
        /// </summary>
        private void radioButtonBitonal_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            OverlapTreatment ot = Model.OverlapTreatment;
            if (radioButton.Checked)
            {
                if (this.radioButtonForeground1.Checked && ot != OverlapTreatment.ForegroundOn)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new SetPropertyCommand(Model, "OverlapTreatment",
                        OverlapTreatment.ForegroundOn,LocalizedStrings.GetString("LoadProcedureEditors.OverlapTreatment")));
                }
                else if (this.radioButtonForeground0.Checked && ot != OverlapTreatment.ForegroundOff)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new SetPropertyCommand(Model, "OverlapTreatment",
                        OverlapTreatment.ForegroundOff,LocalizedStrings.GetString("LoadProcedureEditors.OverlapTreatment")));
                }
                else if (this.radioButtonNone.Checked && ot != OverlapTreatment.None)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new SetPropertyCommand(Model, "OverlapTreatment",
                        OverlapTreatment.None,LocalizedStrings.GetString("LoadProcedureEditors.OverlapTreatment")));
                }
            }
        }
        
        /// <summary>
        /// Rejects an empty name and any name containing invalid path-component characters.
        /// Otherwise it returns the text unchanged, so spaces and case are kept.
        /// </summary>
        protected object FeatureSourceNameConverter(string text)
		{
			//can't be empty
			if (text==null || text.Length==0)
			{
				MessageBox.Show(this, LocalizedStrings.GetString("RasterLoadProcedureEditor.InvalidResourceNameBlank"),
                    LocalizedStrings.GetString("RasterLoadProcedureEditor.InvalidResourceName"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                throw new System.Exception(); 
			}

            //can't contain invalid chars for a path
            if(text.IndexOfAny(ResourcePath.InvalidPathComponentChars) >=0)
            {
                MessageBox.Show(this, LocalizedStrings.GetString("RasterLoadProcedureEditor.InvalidResourceNameCharacters"),
                    LocalizedStrings.GetString("RasterLoadProcedureEditor.InvalidResourceName"),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                throw new System.Exception(); 
            }

			return text;
		}
        #endregion Command Handler Interaction&&Data Validation

        #region CustomEditorBase implementation

        /// <summary>
        /// File filter and acceptance rules for the raster file control, all based only on the
        /// lower-cased file extension.
        /// </summary>
        private class RasterFilterStrategy : IFilterStrategy
        {
            public string GetFilter()
            {
                return LocalizedStrings.GetString("LoadProcedureEditors.RasterFilesFilter");
            }

            /// <summary>
            /// Accepts a drop if at least one dragged path has a raster extension. An empty array
            /// gives false.
            /// </summary>
            public bool IsDroppable(string[] draggedFilepaths)
            {
                bool result = false;
                foreach (string filepath in draggedFilepaths)
                {
                    result = IsRasterFile(filepath);
                    if (result)
                        break;
                }
                return result;
            }

            public bool IsValidFileExt(string filepath)
            {
                return IsRasterFile(filepath);
            }

            public bool IsValidFile(string filepath)
            {
                return IsRasterFile(filepath);
            }

            /// <summary>
            /// FileInfo is used here only to read the extension from the path. The check ignores
            /// case, so "photo.TIF" is accepted, while a path with no extension is rejected.
            /// </summary>
            private bool IsRasterFile(string filepath)
            {
                FileInfo fi = new FileInfo(filepath);
                string ext = fi.Extension.ToLower(CultureInfo.InvariantCulture);
                return (ext == ".tif" || ext == ".ecw" || ext == ".sid" || ext == ".bmp" || ext == ".cal" ||
                    ext == ".jpg" || ext == ".png" || ext == ".tga");
            }
        }

        /// <summary>
        /// Refreshes both the load-level settings and the selected file's georeference view after
        /// the base refresh.
        /// </summary>
        public override void RefreshCustomProperties()
        {
            base.RefreshCustomProperties();
            UpdatePropertyUI();
            UpdateOverrideUI();
        }

        /// <summary>
        /// Stores only the count; the single selected file itself is read back from SelectedFile in
        /// UpdateOverrideUI.
        /// </summary>
        private void rasterFilesControl_SelectionChanged(ArrayList items)
        {
            numberSelectedItems = items.Count;
            UpdateOverrideUI();
        }

        /// <summary>
        /// Unless exactly one file is selected, this disables the tabs and blanks every field,
        /// including the seven information rows, which are addressed by index as created in the
        /// designer. With one file selected, override values take precedence over the cached
        /// description. Rotation always comes from the description. A zero scale raises the error
        /// icon, and an empty error string clears it. The reset button is enabled only when an
        /// override exists.
        /// </summary>
        private void UpdateOverrideUI()
        {
            if (numberSelectedItems != 1)
            {
                this.tabControl.Enabled = false;
                textBoxLLCX.Text = string.Empty;
                textBoxLLCY.Text = string.Empty;
                textBoxURCX.Text = string.Empty;
                textBoxURCY.Text = string.Empty;
                textBoxScaleX.Text = string.Empty;
                textBoxScaleY.Text = string.Empty;
                textBoxRotation.Text = string.Empty;
                this.listViewSourceProperties.Items[0].SubItems[1].Text = string.Empty;
                this.listViewSourceProperties.Items[1].SubItems[1].Text = string.Empty;
                this.listViewSourceProperties.Items[2].SubItems[1].Text = string.Empty;
                this.listViewSourceProperties.Items[3].SubItems[1].Text = string.Empty;
                this.listViewSourceProperties.Items[4].SubItems[1].Text = string.Empty;
                this.listViewSourceProperties.Items[5].SubItems[1].Text = string.Empty;
                this.listViewSourceProperties.Items[6].SubItems[1].Text = string.Empty;
                return;
            }
            this.tabControl.Enabled = true;
            ImageDescription desc = (ImageDescription)imageDescriptions[rasterFilesControl.SelectedFile];
            GeoReferenceOverrideProxy overrides = Model.GeoReferenceOverrideGet(rasterFilesControl.SelectedFile);
            string georefError = string.Empty;
            if (overrides != null)
            {
                textBoxLLCX.Text = overrides.LocationX.ToString(NumberFormatInfo.CurrentInfo);
                textBoxLLCY.Text = overrides.LocationY.ToString(NumberFormatInfo.CurrentInfo);
                // The upper-right corner is derived, for example LocationX 100 + ScaleX 0.5 × 400
                // pixels = 300.
                double urcx = overrides.LocationX + (overrides.ScaleX * desc.PixelWidth);
                textBoxURCX.Text = urcx.ToString(NumberFormatInfo.CurrentInfo);
                double urcy = overrides.LocationY + (overrides.ScaleY * desc.PixelHeight);
                textBoxURCY.Text = urcy.ToString(NumberFormatInfo.CurrentInfo);
                textBoxScaleX.Text = overrides.ScaleX.ToString(NumberFormatInfo.CurrentInfo);
                textBoxScaleY.Text = overrides.ScaleY.ToString(NumberFormatInfo.CurrentInfo);
                textBoxRotation.Text = desc.Rotation.ToString(NumberFormatInfo.CurrentInfo);
                if (overrides.ScaleX == 0 || overrides.ScaleY == 0)
                {
                    georefError = LocalizedStrings.GetString("RasterLoadProcedureEditor.InvalidGeoreferences");
                }
            }
            else if (desc != null)
            {
                textBoxLLCX.Text = desc.Left.ToString(NumberFormatInfo.CurrentInfo);
                textBoxLLCY.Text = desc.Bottom.ToString(NumberFormatInfo.CurrentInfo);
                textBoxURCX.Text = desc.Right.ToString(NumberFormatInfo.CurrentInfo);
                textBoxURCY.Text = desc.Top.ToString(NumberFormatInfo.CurrentInfo);
                textBoxScaleX.Text = desc.ScaleX.ToString(NumberFormatInfo.CurrentInfo);
                textBoxScaleY.Text = desc.ScaleY.ToString(NumberFormatInfo.CurrentInfo);
                textBoxRotation.Text = desc.Rotation.ToString(NumberFormatInfo.CurrentInfo);
                if (desc.ScaleX == 0 || desc.ScaleY == 0)
                {
                    georefError = LocalizedStrings.GetString("RasterLoadProcedureEditor.InvalidGeoreferences");
                }
            }
            // georefError stays empty unless a zero scale was found, so these calls also clear an
            // earlier error.
            errorProvider.SetError(this.textBoxScaleX, georefError);
            errorProvider.SetError(this.textBoxURCX, georefError);

            if (desc != null)
            {
                this.listViewSourceProperties.Items[0].SubItems[1].Text = desc.imageFormat;
                this.listViewSourceProperties.Items[1].SubItems[1].Text = 
                    string.Format(LocalizedStrings.GetString("RasterLoadProcedureEditor.PixelSize"),
                    desc.PixelWidth, desc.PixelHeight);
                this.listViewSourceProperties.Items[2].SubItems[1].Text =
                    string.Format(LocalizedStrings.GetString("RasterLoadProcedureEditor.TileSize"),
                    desc.TileWidth, desc.TileHeight);
                // The resource key is built by appending the value's ToString text to a fixed
                // prefix, so each possible value needs a matching localized string.
                this.listViewSourceProperties.Items[3].SubItems[1].Text =
                    LocalizedStrings.GetString("RasterLoadProcedureEditor.ColorType" + desc.colorType.ToString());
                this.listViewSourceProperties.Items[4].SubItems[1].Text =
                    LocalizedStrings.GetString("RasterLoadProcedureEditor.PixelType" + desc.pixelType.ToString());
                this.listViewSourceProperties.Items[5].SubItems[1].Text =
                    LocalizedStrings.GetString("RasterLoadProcedureEditor.BitsPerPixel" + desc.bitsPerPixel.ToString());
                this.listViewSourceProperties.Items[6].SubItems[1].Text = desc.bitsUsedPerPixel.ToString();
            }

            buttonSourceReset.Enabled = (overrides != null);
        }

        /// <summary>
        /// Pushes the model's subsample factor, overlap treatment and feature source name into the
        /// controls. The local variable shadows the Model property so the cast is done once.
        /// </summary>
        private void UpdatePropertyUI()
        {
            RasterLoadProcedureProxy Model = this.Model;
            textBoxSubSampleFactor.Text = Model.SubsampleFactor.ToString(NumberFormatInfo.CurrentInfo);

            // The fraction of pixels kept is 1 / factor². For example, a factor of 2 gives 0.25,
            // which is then shown with the localized percent format.
            double percentage = 1.0 / (Model.SubsampleFactor * Model.SubsampleFactor);
            labelPercentageValue.Text = percentage.ToString(LocalizedStrings.GetString("RasterLoadProcedureEditor.PercentFormat"), NumberFormatInfo.CurrentInfo);

            if (Model.OverlapTreatment == OverlapTreatment.ForegroundOff)
                radioButtonForeground0.Checked = true;
            else if (Model.OverlapTreatment == OverlapTreatment.ForegroundOn)
                radioButtonForeground1.Checked = true;
            else
                radioButtonNone.Checked = true;

            if (Model.FeatureSourceName == null)
            {
                textBoxResourceName.Text = string.Empty;
            }
            else
            {
                textBoxResourceName.Text = Model.FeatureSourceName;
            }
        }
        #endregion CustomEditorBase implementation

        #region LoadProcedureSerializer
        public override LoadProcedureSerializer GetSerializer()
        {
            return new RasterSerializer();
        }
        #endregion LoadProcedureSerializer

        /// <summary>
        /// Scales the total source size in KB by the subsample reduction before comparing it with
        /// the preference limit times 1024. For example, 40960 KB with factor 2 becomes 10240,
        /// which exceeds a limit of 8 (8192).
        /// </summary>
        protected override bool IsLargeAmountOfData()
        {
            long sizeKB = this.GetSourceFilesSize();
            // Take into account the filter for loading data
            sizeKB = (long)(sizeKB / (this.Model.SubsampleFactor * this.Model.SubsampleFactor));

            return sizeKB > Preference.UploadSizeWarningLimit.Value * 1024;
        }

        #region Commands

        /// <summary>
        /// Undoable addition of an override for one file. The override object is built once in the
        /// constructor, so each Execute, including a redo, adds that same instance.
        /// </summary>
        public class AddOverridesCommand : Command.Command
        {
            RasterLoadProcedureProxy model;
            string file;
            GeoReferenceOverrideProxy overrides;

            public AddOverridesCommand(RasterLoadProcedureProxy model, string file,
                double locationX, double locationY, double scaleX, double scaleY, string description)
                : base(description)
            {
                this.model = model;
                this.file = file;
                this.overrides = new GeoReferenceOverrideProxy(this.file, locationX, locationY, scaleX, scaleY);
            }

            public override void Execute()
            {
                base.Execute();
                model.GeoReferenceOverrideAdd(file, overrides);
            }

            public override void Undo()
            {
                base.Undo();
                model.GeoReferenceOverrideRemove(file);
            }
        }

        /// <summary>
        /// Undoable removal. The override is captured when the command is constructed, so Undo
        /// re-adds the same object with the values it had then.
        /// </summary>
        public class RemoveOverridesCommand : Command.Command
        {
            RasterLoadProcedureProxy model;
            string file;
            GeoReferenceOverrideProxy overrides;

            public RemoveOverridesCommand(RasterLoadProcedureProxy model, string file,
                string description)
                : base(description)
            {
                this.model = model;
                this.file = file;
                this.overrides = model.GeoReferenceOverrideGet(file);
            }

            public override void Execute()
            {
                base.Execute();
                model.GeoReferenceOverrideRemove(file);
            }

            public override void Undo()
            {
                base.Undo();
                model.GeoReferenceOverrideAdd(file, overrides);
            }
        }
        #endregion
    }
}
