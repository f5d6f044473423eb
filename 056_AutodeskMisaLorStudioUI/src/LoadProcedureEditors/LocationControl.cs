/*
 * Lets the user choose where a load procedure writes the resources it generates: one project root
 * folder, plus a row for each resource type (spatial data sources, layers, maps and symbol
 * libraries). Each row has a check box that turns generation on, a read-only path picked with a
 * folder browser, and an editable folder name. User edits never write the model directly; each
 * becomes a SetPropertyCommand handed to the CommandHandler found for this control. Model changes
 * come back through HandleModelPropertyChanged or a full RefreshLocations, which set the updating
 * flag so the check box events do not turn them into new commands. Which rows are shown is a
 * bitmask set by SpecifyRows, and both the row layout and the folder text box registration wait
 * for the Application.Idle handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.Properties;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
	/// <summary>
	/// Hidden from the designer toolbox. It reads and writes its model only through the nearest
	/// LoadProcedureEditor ancestor, so it works only once it sits inside one.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class LocationControl : UserControl
	{
        private System.Windows.Forms.Label labelProjectFolder;
        private System.Windows.Forms.TextBox textBoxProjectFolder;
        private System.Windows.Forms.Button buttonProjectFolder;
        private System.Windows.Forms.Label labelLoadLocationInstructions;
        private System.Windows.Forms.Label labelLoadLocationInstructions2;
        private System.Windows.Forms.Label labelLoadLocationInstructions3;
        private System.Windows.Forms.Label labelSaveTheseResources;
        private System.Windows.Forms.CheckBox checkBoxLayers;
        private System.Windows.Forms.CheckBox checkBoxMaps;
        private System.Windows.Forms.CheckBox checkBoxSymbolLibraries;
        private System.Windows.Forms.CheckBox checkBoxSpatialDataSources;
        private System.ComponentModel.IContainer components;
        private LoadProcedureEditor loadProcedureEditor;
        private System.Windows.Forms.Label labelToThisPath;
        private System.Windows.Forms.Label labelInTheseFolders;
        private System.Windows.Forms.TextBox textBoxSpatialDataSourcesPath;
        private System.Windows.Forms.TextBox textBoxLayersPath;
        private System.Windows.Forms.TextBox textBoxMapsPath;
        private System.Windows.Forms.TextBox textBoxSymbolLibraryPath;
        private System.Windows.Forms.TextBox textBoxSpatialDataSourcesFolder;
        private System.Windows.Forms.TextBox textBoxLayersFolder;
        private System.Windows.Forms.TextBox textBoxMapsFolder;
        private System.Windows.Forms.TextBox textBoxSymbolLibraryFolder;
        private System.Windows.Forms.ImageList imageListDestinations;
        private System.Windows.Forms.Button buttonSpatialDataSourcePath;
        private System.Windows.Forms.Button buttonLayersPath;
        private System.Windows.Forms.Button buttonMapsPath;
        private System.Windows.Forms.Button buttonSymbolLibraryPath;
        private System.Windows.Forms.GroupBox groupBoxSaveResourceLine;
        private System.Windows.Forms.GroupBox groupBoxThisPathLine;
        private System.Windows.Forms.GroupBox groupBoxThisFolderLine;

        /// <summary>
        /// Row flags are distinct bits so they can be combined with | and tested with &amp;. For
        /// example, SpatialDataSourceRow | MapRow is 0x5.
        /// </summary>
        public static int SpatialDataSourceRow = 0x1;
        public static int LayerRow = 0x2;
        public static int MapRow = 0x4;
        public static int SymbolLibraryRow = 0x8;
        /// <summary>
        /// Bitmask of visible rows. SpecifyRows always adds the spatial data source and layer bits,
        /// so those two rows are always present.
        /// </summary>
        private int rows = SpatialDataSourceRow | LayerRow;
        /// <summary>
        /// True while the model is being copied into the controls. Check box and browse handlers
        /// return early so that copy does not issue commands back to the model.
        /// </summary>
        bool updating = false;
        /// <summary>
        /// Set by SpecifyRows and cleared by the idle handler, which then runs InitializeRows once
        /// for that change.
        /// </summary>
        bool rowsChanged = false;
        /// <summary>
        /// Makes RegisterControls run only on the first idle pass for this control.
        /// </summary>
        bool controlsRegistered = false;
        /// <summary>
        /// Read only by InitializeRows, so a call to EnableCheckBoxes shows on screen only after
        /// the next row re-layout.
        /// </summary>
        private bool enableCheckBoxes = true;


        public LocationControl()
        {
            InitializeComponent();
            // The designer already places all four rows. This call marks the row layout as dirty,
            // so the first idle pass removes the map and symbol rows until a caller asks for them.
            SpecifyRows(SpatialDataSourceRow | LayerRow);
            // Application.Idle is a static event, so the subscription keeps this control reachable
            // until Dispose removes it.
            Application.Idle += new EventHandler(Application_Idle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // Removing a new delegate works because delegates built from the same target and
                // method compare equal.
                Application.Idle -= new EventHandler(Application_Idle);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls; sizes, positions and texts come from the resource file. All
        /// four check boxes start checked and share one image list. The path boxes are read-only,
        /// while the folder boxes are plain editable text. InitializeRows later reads the two top
        /// check box positions to work out the row spacing, so the designer layout sets the row
        /// pitch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationControl));
            this.labelProjectFolder = new System.Windows.Forms.Label();
            this.textBoxProjectFolder = new System.Windows.Forms.TextBox();
            this.buttonProjectFolder = new System.Windows.Forms.Button();
            this.labelLoadLocationInstructions = new System.Windows.Forms.Label();
            this.labelLoadLocationInstructions2 = new System.Windows.Forms.Label();
            this.labelLoadLocationInstructions3 = new System.Windows.Forms.Label();
            this.labelSaveTheseResources = new System.Windows.Forms.Label();
            this.labelToThisPath = new System.Windows.Forms.Label();
            this.checkBoxSpatialDataSources = new System.Windows.Forms.CheckBox();
            this.imageListDestinations = new System.Windows.Forms.ImageList(this.components);
            this.textBoxSpatialDataSourcesPath = new System.Windows.Forms.TextBox();
            this.buttonSpatialDataSourcePath = new System.Windows.Forms.Button();
            this.buttonLayersPath = new System.Windows.Forms.Button();
            this.textBoxLayersPath = new System.Windows.Forms.TextBox();
            this.checkBoxLayers = new System.Windows.Forms.CheckBox();
            this.buttonMapsPath = new System.Windows.Forms.Button();
            this.textBoxMapsPath = new System.Windows.Forms.TextBox();
            this.checkBoxMaps = new System.Windows.Forms.CheckBox();
            this.buttonSymbolLibraryPath = new System.Windows.Forms.Button();
            this.textBoxSymbolLibraryPath = new System.Windows.Forms.TextBox();
            this.checkBoxSymbolLibraries = new System.Windows.Forms.CheckBox();
            this.textBoxSpatialDataSourcesFolder = new System.Windows.Forms.TextBox();
            this.labelInTheseFolders = new System.Windows.Forms.Label();
            this.textBoxLayersFolder = new System.Windows.Forms.TextBox();
            this.textBoxMapsFolder = new System.Windows.Forms.TextBox();
            this.textBoxSymbolLibraryFolder = new System.Windows.Forms.TextBox();
            this.groupBoxSaveResourceLine = new System.Windows.Forms.GroupBox();
            this.groupBoxThisPathLine = new System.Windows.Forms.GroupBox();
            this.groupBoxThisFolderLine = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // labelProjectFolder
            // 
            resources.ApplyResources(this.labelProjectFolder, "labelProjectFolder");
            this.labelProjectFolder.Name = "labelProjectFolder";
            // 
            // textBoxProjectFolder
            // 
            resources.ApplyResources(this.textBoxProjectFolder, "textBoxProjectFolder");
            this.textBoxProjectFolder.Name = "textBoxProjectFolder";
            this.textBoxProjectFolder.ReadOnly = true;
            this.textBoxProjectFolder.TabStop = false;
            this.textBoxProjectFolder.SizeChanged += new System.EventHandler(this.textBoxProjectFolder_SizeChanged);
            // 
            // buttonProjectFolder
            // 
            resources.ApplyResources(this.buttonProjectFolder, "buttonProjectFolder");
            this.buttonProjectFolder.Name = "buttonProjectFolder";
            this.buttonProjectFolder.Click += new System.EventHandler(this.buttonProjectFolder_Click);
            // 
            // labelLoadLocationInstructions
            // 
            resources.ApplyResources(this.labelLoadLocationInstructions, "labelLoadLocationInstructions");
            this.labelLoadLocationInstructions.Name = "labelLoadLocationInstructions";
            // 
            // labelLoadLocationInstructions2
            // 
            resources.ApplyResources(this.labelLoadLocationInstructions2, "labelLoadLocationInstructions2");
            this.labelLoadLocationInstructions2.Name = "labelLoadLocationInstructions2";
            // 
            // labelLoadLocationInstructions3
            // 
            resources.ApplyResources(this.labelLoadLocationInstructions3, "labelLoadLocationInstructions3");
            this.labelLoadLocationInstructions3.Name = "labelLoadLocationInstructions3";
            // 
            // labelSaveTheseResources
            // 
            resources.ApplyResources(this.labelSaveTheseResources, "labelSaveTheseResources");
            this.labelSaveTheseResources.Name = "labelSaveTheseResources";
            // 
            // labelToThisPath
            // 
            resources.ApplyResources(this.labelToThisPath, "labelToThisPath");
            this.labelToThisPath.Name = "labelToThisPath";
            // 
            // checkBoxSpatialDataSources
            // 
            this.checkBoxSpatialDataSources.Checked = true;
            this.checkBoxSpatialDataSources.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxSpatialDataSources, "checkBoxSpatialDataSources");
            this.checkBoxSpatialDataSources.ImageList = this.imageListDestinations;
            this.checkBoxSpatialDataSources.Name = "checkBoxSpatialDataSources";
            this.checkBoxSpatialDataSources.CheckedChanged += new System.EventHandler(this.checkBoxSpatialDataSources_CheckedChanged);
            // 
            // imageListDestinations
            // 
            this.imageListDestinations.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDestinations.ImageStream")));
            this.imageListDestinations.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDestinations.Images.SetKeyName(0, "drawing_source.png");
            this.imageListDestinations.Images.SetKeyName(1, "feature_source_database.png");
            this.imageListDestinations.Images.SetKeyName(2, "layer.png");
            this.imageListDestinations.Images.SetKeyName(3, "map.png");
            this.imageListDestinations.Images.SetKeyName(4, "symbol_library.png");
            // 
            // textBoxSpatialDataSourcesPath
            // 
            resources.ApplyResources(this.textBoxSpatialDataSourcesPath, "textBoxSpatialDataSourcesPath");
            this.textBoxSpatialDataSourcesPath.Name = "textBoxSpatialDataSourcesPath";
            this.textBoxSpatialDataSourcesPath.ReadOnly = true;
            // 
            // buttonSpatialDataSourcePath
            // 
            resources.ApplyResources(this.buttonSpatialDataSourcePath, "buttonSpatialDataSourcePath");
            this.buttonSpatialDataSourcePath.Name = "buttonSpatialDataSourcePath";
            this.buttonSpatialDataSourcePath.Click += new System.EventHandler(this.buttonSpatialDataSourceFolder_Click);
            // 
            // buttonLayersPath
            // 
            resources.ApplyResources(this.buttonLayersPath, "buttonLayersPath");
            this.buttonLayersPath.Name = "buttonLayersPath";
            this.buttonLayersPath.Click += new System.EventHandler(this.buttonLayers_Click);
            // 
            // textBoxLayersPath
            // 
            resources.ApplyResources(this.textBoxLayersPath, "textBoxLayersPath");
            this.textBoxLayersPath.Name = "textBoxLayersPath";
            this.textBoxLayersPath.ReadOnly = true;
            // 
            // checkBoxLayers
            // 
            this.checkBoxLayers.Checked = true;
            this.checkBoxLayers.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxLayers, "checkBoxLayers");
            this.checkBoxLayers.ImageList = this.imageListDestinations;
            this.checkBoxLayers.Name = "checkBoxLayers";
            this.checkBoxLayers.CheckedChanged += new System.EventHandler(this.checkBoxLayers_CheckedChanged);
            // 
            // buttonMapsPath
            // 
            resources.ApplyResources(this.buttonMapsPath, "buttonMapsPath");
            this.buttonMapsPath.Name = "buttonMapsPath";
            this.buttonMapsPath.Click += new System.EventHandler(this.buttonMaps_Click);
            // 
            // textBoxMapsPath
            // 
            resources.ApplyResources(this.textBoxMapsPath, "textBoxMapsPath");
            this.textBoxMapsPath.Name = "textBoxMapsPath";
            this.textBoxMapsPath.ReadOnly = true;
            // 
            // checkBoxMaps
            // 
            this.checkBoxMaps.Checked = true;
            this.checkBoxMaps.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxMaps, "checkBoxMaps");
            this.checkBoxMaps.ImageList = this.imageListDestinations;
            this.checkBoxMaps.Name = "checkBoxMaps";
            this.checkBoxMaps.CheckedChanged += new System.EventHandler(this.checkBoxMaps_CheckedChanged);
            // 
            // buttonSymbolLibraryPath
            // 
            resources.ApplyResources(this.buttonSymbolLibraryPath, "buttonSymbolLibraryPath");
            this.buttonSymbolLibraryPath.Name = "buttonSymbolLibraryPath";
            this.buttonSymbolLibraryPath.Click += new System.EventHandler(this.buttonSymbolLibrary_Click);
            // 
            // textBoxSymbolLibraryPath
            // 
            resources.ApplyResources(this.textBoxSymbolLibraryPath, "textBoxSymbolLibraryPath");
            this.textBoxSymbolLibraryPath.Name = "textBoxSymbolLibraryPath";
            this.textBoxSymbolLibraryPath.ReadOnly = true;
            // 
            // checkBoxSymbolLibraries
            // 
            this.checkBoxSymbolLibraries.Checked = true;
            this.checkBoxSymbolLibraries.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxSymbolLibraries, "checkBoxSymbolLibraries");
            this.checkBoxSymbolLibraries.ImageList = this.imageListDestinations;
            this.checkBoxSymbolLibraries.Name = "checkBoxSymbolLibraries";
            this.checkBoxSymbolLibraries.CheckedChanged += new System.EventHandler(this.checkBoxSymbolLibraries_CheckedChanged);
            // 
            // textBoxSpatialDataSourcesFolder
            // 
            resources.ApplyResources(this.textBoxSpatialDataSourcesFolder, "textBoxSpatialDataSourcesFolder");
            this.textBoxSpatialDataSourcesFolder.Name = "textBoxSpatialDataSourcesFolder";
            // 
            // labelInTheseFolders
            // 
            resources.ApplyResources(this.labelInTheseFolders, "labelInTheseFolders");
            this.labelInTheseFolders.Name = "labelInTheseFolders";
            // 
            // textBoxLayersFolder
            // 
            resources.ApplyResources(this.textBoxLayersFolder, "textBoxLayersFolder");
            this.textBoxLayersFolder.Name = "textBoxLayersFolder";
            // 
            // textBoxMapsFolder
            // 
            resources.ApplyResources(this.textBoxMapsFolder, "textBoxMapsFolder");
            this.textBoxMapsFolder.Name = "textBoxMapsFolder";
            // 
            // textBoxSymbolLibraryFolder
            // 
            resources.ApplyResources(this.textBoxSymbolLibraryFolder, "textBoxSymbolLibraryFolder");
            this.textBoxSymbolLibraryFolder.Name = "textBoxSymbolLibraryFolder";
            // 
            // groupBoxSaveResourceLine
            // 
            resources.ApplyResources(this.groupBoxSaveResourceLine, "groupBoxSaveResourceLine");
            this.groupBoxSaveResourceLine.Name = "groupBoxSaveResourceLine";
            this.groupBoxSaveResourceLine.TabStop = false;
            // 
            // groupBoxThisPathLine
            // 
            resources.ApplyResources(this.groupBoxThisPathLine, "groupBoxThisPathLine");
            this.groupBoxThisPathLine.Name = "groupBoxThisPathLine";
            this.groupBoxThisPathLine.TabStop = false;
            // 
            // groupBoxThisFolderLine
            // 
            resources.ApplyResources(this.groupBoxThisFolderLine, "groupBoxThisFolderLine");
            this.groupBoxThisFolderLine.Name = "groupBoxThisFolderLine";
            this.groupBoxThisFolderLine.TabStop = false;
            // 
            // LocationControl
            // 
            this.Controls.Add(this.groupBoxThisFolderLine);
            this.Controls.Add(this.groupBoxThisPathLine);
            this.Controls.Add(this.groupBoxSaveResourceLine);
            this.Controls.Add(this.textBoxSymbolLibraryFolder);
            this.Controls.Add(this.textBoxMapsFolder);
            this.Controls.Add(this.textBoxLayersFolder);
            this.Controls.Add(this.buttonSymbolLibraryPath);
            this.Controls.Add(this.textBoxSymbolLibraryPath);
            this.Controls.Add(this.checkBoxSymbolLibraries);
            this.Controls.Add(this.buttonMapsPath);
            this.Controls.Add(this.textBoxMapsPath);
            this.Controls.Add(this.checkBoxMaps);
            this.Controls.Add(this.buttonLayersPath);
            this.Controls.Add(this.textBoxLayersPath);
            this.Controls.Add(this.checkBoxLayers);
            this.Controls.Add(this.buttonSpatialDataSourcePath);
            this.Controls.Add(this.textBoxSpatialDataSourcesPath);
            this.Controls.Add(this.checkBoxSpatialDataSources);
            this.Controls.Add(this.labelToThisPath);
            this.Controls.Add(this.labelInTheseFolders);
            this.Controls.Add(this.textBoxSpatialDataSourcesFolder);
            this.Controls.Add(this.labelSaveTheseResources);
            this.Controls.Add(this.labelLoadLocationInstructions3);
            this.Controls.Add(this.labelLoadLocationInstructions2);
            this.Controls.Add(this.labelLoadLocationInstructions);
            this.Controls.Add(this.buttonProjectFolder);
            this.Controls.Add(this.textBoxProjectFolder);
            this.Controls.Add(this.labelProjectFolder);
            this.Name = "LocationControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Runs the deferred work. The layout runs on the first idle pass after each SpecifyRows
        /// call, and registration runs on the first pass only.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            // The flag is cleared before InitializeRows so that another SpecifyRows call made
            // meanwhile still triggers a later pass.
            if (rowsChanged)
            {
                rowsChanged = false;
                InitializeRows();
            }
            // Registration relies on the Model property, which is found by walking the parent
            // chain, so it is done here rather than in the constructor.
            if (!controlsRegistered)
            {
                controlsRegistered = true;
                RegisterControls();
            }
        }

        /// <summary>
        /// Pushes a single changed model property into the matching controls, chosen by the
        /// property name in PropertyChangeEventArgs. Event args of any other type, or unknown
        /// names, change nothing.
        /// </summary>
        internal void HandleModelPropertyChanged(object sender, EventArgs e)
        {
            // Suppresses the CheckedChanged handlers while Checked is set below, so reflecting a
            // model change does not record a second command.
            updating = true;

            if (e is PropertyChangeEventArgs)
            {
                PropertyChangeEventArgs pe = e as PropertyChangeEventArgs;
                switch (pe.Name)
                {
                    // Every path box is re-read from the Effective* properties because, per
                    // NewPathOrRootPath, a stored empty path stands for the root. A root change
                    // can therefore alter all four shown paths.
                    case "RootPath":
                        textBoxProjectFolder.Text = Model.RootPath;
                        textBoxLayersPath.Text = Model.EffectiveLayersPath;
                        textBoxMapsPath.Text = Model.EffectiveMapsPath;
                        textBoxSpatialDataSourcesPath.Text = Model.EffectiveSpatialDataSourcesPath;
                        textBoxSymbolLibraryPath.Text = Model.EffectiveSymbolLibrariesPath;
                        break;
                    // Each Generate* case casts NewValue to bool and uses it for the check box
                    // state and for enabling that row's browse button, folder box and path box.
                    case "GenerateSpatialDataSources":
                        checkBoxSpatialDataSources.Checked = (bool) pe.NewValue;
                        buttonSpatialDataSourcePath.Enabled = (bool)pe.NewValue;
                        textBoxSpatialDataSourcesFolder.Enabled = (bool)pe.NewValue;
                        textBoxSpatialDataSourcesPath.Enabled = (bool)pe.NewValue;
                        break;
                    case "SpatialDataSourcesPath":
                        textBoxSpatialDataSourcesPath.Text = Model.EffectiveSpatialDataSourcesPath;
                        break;
                    // Folder cases show the new value itself, not a derived property.
                    case "SpatialDataSourcesFolder":
                        textBoxSpatialDataSourcesFolder.Text = pe.NewValue.ToString();
                        break;
                    case "GenerateLayers":
                        checkBoxLayers.Checked = (bool)pe.NewValue;
                        buttonLayersPath.Enabled = (bool)pe.NewValue;
                        textBoxLayersFolder.Enabled = (bool)pe.NewValue;
                        textBoxLayersPath.Enabled = (bool)pe.NewValue;
                        break;
                    case "LayersPath":
                        textBoxLayersPath.Text = Model.EffectiveLayersPath;
                        break;
                    case "LayersFolder":
                        textBoxLayersFolder.Text = pe.NewValue.ToString();
                        break;
                    case "GenerateMaps":
                        checkBoxMaps.Checked = (bool)pe.NewValue;
                        buttonMapsPath.Enabled = (bool)pe.NewValue;
                        textBoxMapsFolder.Enabled = (bool)pe.NewValue;
                        textBoxMapsPath.Enabled = (bool)pe.NewValue;
                        break;
                    case "MapsPath":
                        textBoxMapsPath.Text = Model.EffectiveMapsPath;
                        break;
                    case "MapsFolder":
                        textBoxMapsFolder.Text = pe.NewValue.ToString();
                        break;
                    case "GenerateSymbolLibraries":
                        checkBoxSymbolLibraries.Checked = (bool)pe.NewValue;
                        buttonSymbolLibraryPath.Enabled = (bool)pe.NewValue;
                        textBoxSymbolLibraryFolder.Enabled = (bool)pe.NewValue;
                        textBoxSymbolLibraryPath.Enabled = (bool)pe.NewValue;
                        break;
                    case "SymbolLibrariesPath":
                        textBoxSymbolLibraryPath.Text = Model.EffectiveSymbolLibrariesPath;
                        break;
                    case "SymbolLibrariesFolder":
                        textBoxSymbolLibraryFolder.Text = pe.NewValue.ToString();
                        break;
                }
            }
            // Not reset if a cast or ToString above throws, in which case later check box events
            // stay suppressed.
            updating = false;
        }

        /// <summary>
        /// Copies the whole model state into the controls, for use when the model as a whole has
        /// changed instead of one property.
        /// </summary>
        internal void RefreshLocations()
        {
            updating = true;

            // The project folder and the spatial data source and layer rows are always refreshed,
            // matching the two rows SpecifyRows always keeps.
            textBoxProjectFolder.Text = Model.RootPath.ToString();

            checkBoxSpatialDataSources.Checked = Model.GenerateSpatialDataSources;
            buttonSpatialDataSourcePath.Enabled = Model.GenerateSpatialDataSources;
            textBoxSpatialDataSourcesFolder.Enabled = Model.GenerateSpatialDataSources;
            textBoxSpatialDataSourcesPath.Enabled = Model.GenerateSpatialDataSources;
            textBoxSpatialDataSourcesPath.Text = Model.EffectiveSpatialDataSourcesPath;
            textBoxSpatialDataSourcesFolder.Text = Model.SpatialDataSourcesFolder;


            checkBoxLayers.Checked = Model.GenerateLayers;
            buttonLayersPath.Enabled = Model.GenerateLayers;
            textBoxLayersFolder.Enabled = Model.GenerateLayers;
            textBoxLayersPath.Enabled = Model.GenerateLayers;
            textBoxLayersPath.Text = Model.EffectiveLayersPath;
            textBoxLayersFolder.Text = Model.LayersFolder;
            

            // The map and symbol rows are updated only when the model says that resource type can
            // be generated; otherwise they keep their previous contents.
            if (Model.CanGenerateMaps)
            {
                checkBoxMaps.Checked = Model.GenerateMaps;
                buttonMapsPath.Enabled = Model.GenerateMaps;
                textBoxMapsFolder.Enabled = Model.GenerateMaps;
                textBoxMapsPath.Enabled = Model.GenerateMaps;
                textBoxMapsPath.Text = Model.EffectiveMapsPath;
                textBoxMapsFolder.Text = Model.MapsFolder;
            }
            if (Model.CanGenerateSymbolLibraries)
            {
                checkBoxSymbolLibraries.Checked = Model.GenerateSymbolLibraries;
                buttonSymbolLibraryPath.Enabled = Model.GenerateSymbolLibraries;
                textBoxSymbolLibraryFolder.Enabled = Model.GenerateSymbolLibraries;
                textBoxSymbolLibraryPath.Enabled = Model.GenerateSymbolLibraries;
                textBoxSymbolLibraryPath.Text = Model.EffectiveSymbolLibrariesPath;
                textBoxSymbolLibraryFolder.Text = Model.SymbolLibrariesFolder;
            }

            updating = false;
        }

        /// <summary>
        /// Finds and caches the nearest LoadProcedureEditor ancestor. When none exists yet, null is
        /// returned and nothing is cached, so a later call searches again.
        /// </summary>
        private LoadProcedureEditor LoadProcedureEditor
        {
            get
            {
                if (loadProcedureEditor == null)
                {
                    Control parent = this;
                    // Starts at this control itself and climbs Parent links until a
                    // LoadProcedureEditor or the top of the tree is reached.
                    while (parent != null && !(parent is LoadProcedureEditor))
                    {
                        parent = parent.Parent;
                    }
                    if (parent != null)
                    {
                        loadProcedureEditor = (LoadProcedureEditor) parent;
                    }
                }
                return loadProcedureEditor;
            }
        }

        /// <summary>
        /// Shortcut to the model owned by the enclosing editor. It is dereferenced without a null
        /// check on the editor.
        /// </summary>
        private LoadProcedureProxy Model
        {
            get { return LoadProcedureEditor.Model; }
        }


        /// <summary>
        /// Lets the user pick a new project root. Any per-type path that already equals the chosen
        /// folder is reset to the empty string, meaning "the root". For example, if the layers box
        /// shows P and the user picks P, RootPath becomes P and LayersPath becomes empty.
        /// </summary>
        private void buttonProjectFolder_Click(object sender, System.EventArgs e)
        {
            string siteResource = ResourcePath.LibraryRoot;
            BrowseForFolder browser = new BrowseForFolder();
            browser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
            browser.SelectedPath = textBoxProjectFolder.Text;
            browser.RootFolderText = (this.TopLevelControl as MisaLorStudio).GetSiteExplorerRootNodeText();
            browser.SetRootFolder(siteResource);
            if (DialogResult.OK == browser.ShowDialog())
            {
                // These comparisons are made before any command is issued, while the boxes still
                // show the old paths.
                bool pathOrRootLayer = textBoxLayersPath.Text == browser.FolderPath;
                bool pathOrRootMap = textBoxMapsPath.Text == browser.FolderPath;
                bool pathOrRootSpatial = textBoxSpatialDataSourcesPath.Text == browser.FolderPath;
                bool pathOrRootSymbol = textBoxSymbolLibraryPath.Text == browser.FolderPath;
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                // The root change is added as its own command, ahead of and outside the composite
                // that follows.
                commandHandler.AddCommand(new SetPropertyCommand(Model, "RootPath", browser.FolderPath, LocalizedStrings.GetString("LoadProcedureEditors.RootPathChange")));
                // A composite is opened only when at least one path matched, so the path resets
                // are grouped under the root change label.
                if (pathOrRootLayer || pathOrRootMap || pathOrRootSpatial || pathOrRootSymbol)
                {
                    commandHandler.StartCompositeCommand(LocalizedStrings.GetString("LoadProcedureEditors.RootPathChange"));
                    if (pathOrRootLayer) commandHandler.AddCommand(new SetPropertyCommand(Model, "LayersPath", string.Empty, LocalizedStrings.GetString("LoadProcedureEditors.LayersPathChange")));
                    if (pathOrRootMap) commandHandler.AddCommand(new SetPropertyCommand(Model, "MapsPath", string.Empty, LocalizedStrings.GetString("LoadProcedureEditors.MapsPathChange")));
                    if (pathOrRootSpatial) commandHandler.AddCommand(new SetPropertyCommand(Model, "SpatialDataSourcesPath", string.Empty, LocalizedStrings.GetString("LoadProcedureEditors.SpatialDataSourcesPathChange")));
                    if (pathOrRootSymbol) commandHandler.AddCommand(new SetPropertyCommand(Model, "SymbolLibrariesPath", string.Empty, LocalizedStrings.GetString("LoadProcedureEditors.SymbolsPathChange")));

                    // Closes the composite opened above. Every StartCompositeCommand here is
                    // paired with this call.
                    commandHandler.EndCompositeCommand();
                }
            }
            // The browser is disposed whether the dialog returned OK or not.
            browser.Dispose();

        }

        private void RefreshSiteExplorer(object sender, FolderInfoEventArgs e)
        {
            MisaLorStudio.GetInstance().RefreshSiteExplorerTree();
        }

        /// <summary>
        /// Records which optional rows to show; the layout itself happens on the next idle pass.
        /// For example, SpecifyRows(MapRow) gives rows 0x7, which shows spatial data sources,
        /// layers and maps.
        /// </summary>
        public void SpecifyRows(int newRows)
        {
            rows = newRows | SpatialDataSourceRow | LayerRow;
            rowsChanged = true;
        }

        /// <summary>
        /// Only stores the value. It reaches the check boxes on the next InitializeRows, so it
        /// should come before the SpecifyRows call that triggers that pass.
        /// </summary>
        public void EnableCheckBoxes(bool enable)
        {
            enableCheckBoxes = enable;
        }

        /// <summary>
        /// Removes unwanted optional rows, then stacks the wanted ones upward from the bottom row
        /// position. The spatial data source and layer rows keep their designer positions, so
        /// optional rows follow directly under them.
        /// </summary>
        void InitializeRows()
        {
            SuspendLayout();

            if ((rows & SymbolLibraryRow) != SymbolLibraryRow)
            {
                if (this.Controls.Contains(textBoxSymbolLibraryFolder))
                {
                    this.Controls.Remove(textBoxSymbolLibraryFolder);
                    this.Controls.Remove(buttonSymbolLibraryPath);
                    this.Controls.Remove(textBoxSymbolLibraryPath);
                    this.Controls.Remove(checkBoxSymbolLibraries);
                }
            }
            if ((rows & MapRow) != MapRow)
            {
                if (this.Controls.Contains(textBoxMapsFolder))
                {
                    this.Controls.Remove(textBoxMapsFolder);
                    this.Controls.Remove(buttonMapsPath);
                    this.Controls.Remove(textBoxMapsPath);
                    this.Controls.Remove(checkBoxMaps);
                }
            }


            // Counts the set row bits. This is at least 2 because the spatial data source and
            // layer bits are always set.
            int numRows = 0;
            numRows = (rows & SymbolLibraryRow) == SymbolLibraryRow ? numRows + 1 : numRows;
            numRows = (rows & MapRow) == MapRow ? numRows + 1 : numRows;
            numRows = (rows & LayerRow) == LayerRow ? numRows + 1 : numRows;
            numRows = (rows & SpatialDataSourceRow) == SpatialDataSourceRow ? numRows + 1 : numRows;

            // The row pitch is the vertical gap between the first two check boxes placed by the
            // designer.
            int rowHeight = checkBoxLayers.Location.Y - checkBoxSpatialDataSources.Location.Y;
            // Y position of the lowest row. With all four rows, numRows is 4 and this is the
            // spatial data source Y plus 3 row heights; with maps only, it is plus 2.
            int nextPos = checkBoxSpatialDataSources.Location.Y + ((numRows - 1) * rowHeight);
            
            // The symbol library row is placed first, in the lowest slot, so that maps, when
            // present, take the slot just above it.
            if ((rows & SymbolLibraryRow) == SymbolLibraryRow)
            {                
                textBoxSymbolLibraryFolder.Location = new System.Drawing.Point(textBoxSymbolLibraryFolder.Location.X, nextPos);
                buttonSymbolLibraryPath.Location = new System.Drawing.Point(buttonSymbolLibraryPath.Location.X, nextPos);
                textBoxSymbolLibraryPath.Location = new System.Drawing.Point(textBoxSymbolLibraryPath.Location.X, nextPos);
                checkBoxSymbolLibraries.Location = new System.Drawing.Point(checkBoxSymbolLibraries.Location.X, nextPos);
                // Moves up one row so the map row lands between the layer and symbol library rows.
                nextPos = nextPos - rowHeight;

                // Adding a control that is already in the collection leaves it there, so
                // re-running this for a row that was never removed keeps a single copy.
                this.Controls.Add(textBoxSymbolLibraryFolder);
                this.Controls.Add(buttonSymbolLibraryPath);
                this.Controls.Add(textBoxSymbolLibraryPath);
                this.Controls.Add(checkBoxSymbolLibraries);

                // The symbol library check box is always disabled, regardless of enableCheckBoxes.
                checkBoxSymbolLibraries.Enabled = false;      
            }
            // When the symbol row is absent, nextPos is still the lowest slot, so maps go directly
            // under layers.
            if ((rows & MapRow) == MapRow)
            {
                textBoxMapsFolder.Location = new System.Drawing.Point(textBoxMapsFolder.Location.X, nextPos);
                buttonMapsPath.Location = new System.Drawing.Point(buttonMapsPath.Location.X, nextPos);
                textBoxMapsPath.Location = new System.Drawing.Point(textBoxMapsPath.Location.X, nextPos);
                checkBoxMaps.Location = new System.Drawing.Point(checkBoxMaps.Location.X, nextPos);
                this.Controls.Add(textBoxMapsFolder);
                this.Controls.Add(buttonMapsPath);
                this.Controls.Add(textBoxMapsPath);
                this.Controls.Add(checkBoxMaps);

                // The maps and layers check boxes follow enableCheckBoxes; the spatial data source
                // check box is not changed here.
                checkBoxMaps.Enabled = enableCheckBoxes;
            }
            checkBoxLayers.Enabled = enableCheckBoxes;

            this.ResumeLayout();
        }

        /// <summary>
        /// Binds each folder text box to a model property through the command handler, with
        /// ParseFolder converting and checking the typed text. Nothing is registered if there is no
        /// model or no handler.
        /// </summary>
        void RegisterControls()
        {
            if (Model != null)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                if (commandHandler != null)
                {
                    // Each registration pairs a text box with a SetPropertyCommand template
                    // carrying only the property name and undo label; the value comes from the
                    // converter.
                    commandHandler.RegisterTextBoxControl(textBoxSpatialDataSourcesFolder, new SetPropertyCommand(Model, "SpatialDataSourcesFolder", LocalizedStrings.GetString("LoadProcedureEditors.SpatialDataSourcesFolderChange")), new CommandHandler.TextBoxConverter(ParseFolder));
                    commandHandler.RegisterTextBoxControl(textBoxLayersFolder, new SetPropertyCommand(Model, "LayersFolder", LocalizedStrings.GetString("LoadProcedureEditors.LayersFolderChange")), new CommandHandler.TextBoxConverter(ParseFolder));
                    // The map and symbol folder boxes are bound only when the model allows those
                    // resource types, matching RefreshLocations.
                    if (Model.CanGenerateMaps)
                    {
                        commandHandler.RegisterTextBoxControl(textBoxMapsFolder, new SetPropertyCommand(Model, "MapsFolder", LocalizedStrings.GetString("LoadProcedureEditors.MapsFolderChange")), new CommandHandler.TextBoxConverter(ParseFolder));
                    }
                    if (Model.CanGenerateSymbolLibraries)
                    {
                        commandHandler.RegisterTextBoxControl(textBoxSymbolLibraryFolder, new SetPropertyCommand(Model, "SymbolLibrariesFolder", LocalizedStrings.GetString("LoadProcedureEditors.SymbolsFolderChange")), new CommandHandler.TextBoxConverter(ParseFolder));
                    }
                }
            }
        }

        /// <summary>
        /// Converter for the folder text boxes. Null or empty text passes through unchanged. Other
        /// text is joined to the library root and checked as a resource folder.
        /// </summary>
        protected object ParseFolder (string folder)
        {
            // An empty folder name is accepted without validation.
            if (folder != null && folder.Length > 0)
            {
                try
                {
                    // Any failure here, whether from Combine, IsValidFolder or the explicit throw,
                    // goes to the catch below.
                    string folderPath = ResourcePath.Combine (ResourcePath.LibraryRoot, folder);
                    if(!ResourcePath.IsValidFolder(folderPath))
                    {
                        throw new Exception("Invalid folder name : " + folder);
                    }
                }
                catch (Exception)
                {
                    // The user sees the warning box first; a new exception is then thrown so the
                    // edit is not passed on as a valid value.
                    MessageBox.Show(this, LocalizedStrings.GetString("LoadProcedureEditors.InvalidFolderNameMessage"), LocalizedStrings.GetString("LoadProcedureEditors.InvalidFolderNameTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    throw new Exception("Invalid folder name : " + folder);
                }
            }
            // Valid input is returned as typed, not as the combined full path.
            return folder;
        }

        /// <summary>
        /// Switches the spatial data source check box between the feature source look and the
        /// drawing source look. Image index 1 is the feature_source_database.png entry and 0 is
        /// drawing_source.png, as keyed in InitializeComponent.
        /// </summary>
        public void SetSpatialDataType(bool toFeature)
        {
            // The ImageIndex tests skip the update when the box already shows the requested type,
            // so text is reloaded only on a real change.
            if (toFeature && checkBoxSpatialDataSources.ImageIndex != 1)
            {
                checkBoxSpatialDataSources.ImageIndex = 1;
                checkBoxSpatialDataSources.Text = LocalizedStrings.GetString("LoadProcedureEditors.CheckBoxFeatureSourceText");
            }
            else if (!toFeature && checkBoxSpatialDataSources.ImageIndex != 0)
            {
                checkBoxSpatialDataSources.ImageIndex = 0;
                checkBoxSpatialDataSources.Text = LocalizedStrings.GetString("LoadProcedureEditors.CheckBoxDrawingSourceText");
            }
        }

        /// <summary>
        /// Reacts to the user ticking a generation check box: enables or disables that row's browse
        /// button and folder box right away, then records the change as a command.
        /// </summary>
        private void checkBoxSpatialDataSources_CheckedChanged(object sender, EventArgs e)
        {
            // Skips work when the change comes from the model through HandleModelPropertyChanged
            // or RefreshLocations.
            if (updating) return;
            buttonSpatialDataSourcePath.Enabled = checkBoxSpatialDataSources.Checked;
            textBoxSpatialDataSourcesFolder.Enabled = checkBoxSpatialDataSources.Checked;
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            // The new Checked value is passed as the value of the SetPropertyCommand, so the model
            // follows the check box.
            commandHandler.AddCommand(new SetPropertyCommand(Model, "GenerateSpatialDataSources", checkBoxSpatialDataSources.Checked, LocalizedStrings.GetString("LoadProcedureEditors.GenerateSpatialDataSourcesChange")));
        }

        /// <summary>
        /// Same flow as the spatial data source handler, with the model property GenerateLayers.
        /// </summary>
        private void checkBoxLayers_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            // Also greys the layer path text by colour, on top of the enabled states set below.
            textBoxLayersPath.ForeColor = checkBoxLayers.Checked ?  SystemColors.WindowText :  SystemColors.GrayText;
            buttonLayersPath.Enabled = checkBoxLayers.Checked;
            textBoxLayersFolder.Enabled = checkBoxLayers.Checked;
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            commandHandler.AddCommand(new SetPropertyCommand(Model, "GenerateLayers", checkBoxLayers.Checked, LocalizedStrings.GetString("LoadProcedureEditors.GenerateLayersChange")));
        }

        private void checkBoxMaps_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            buttonMapsPath.Enabled = checkBoxMaps.Checked;
            textBoxMapsFolder.Enabled = checkBoxMaps.Checked;
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            commandHandler.AddCommand(new SetPropertyCommand(Model, "GenerateMaps", checkBoxMaps.Checked, LocalizedStrings.GetString("LoadProcedureEditors.GenerateMapsChange")));
        }

        private void checkBoxSymbolLibraries_CheckedChanged(object sender, EventArgs e)
        {
            if (updating) return;
            buttonSymbolLibraryPath.Enabled = checkBoxSymbolLibraries.Checked;
            textBoxSymbolLibraryFolder.Enabled = checkBoxSymbolLibraries.Checked;
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            commandHandler.AddCommand(new SetPropertyCommand(Model, "GenerateSymbolLibraries", checkBoxSymbolLibraries.Checked, LocalizedStrings.GetString("LoadProcedureEditors.GenerateSymbolLibraryChange")));
        }

        /// <summary>
        /// Browses for the spatial data source path, starting at the current path under the library
        /// root. On OK it stores the chosen folder, or an empty string when the folder equals the
        /// project root.
        /// </summary>
        private void buttonSpatialDataSourceFolder_Click(object sender, EventArgs e)
        {
            string siteResource = ResourcePath.LibraryRoot;
            BrowseForFolder browser = new BrowseForFolder();
            browser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
            browser.SelectedPath = textBoxSpatialDataSourcesPath.Text;
            browser.RootFolderText = (this.TopLevelControl as MisaLorStudio).GetSiteExplorerRootNodeText();
            browser.SetRootFolder(siteResource);
            if (DialogResult.OK == browser.ShowDialog())
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                // NewPathOrRootPath turns a pick equal to the project folder into an empty string,
                // so the path keeps tracking the root if the root moves.
                commandHandler.AddCommand(new SetPropertyCommand(Model, "SpatialDataSourcesPath", NewPathOrRootPath(browser.FolderPath), LocalizedStrings.GetString("LoadProcedureEditors.SpatialDataSourcesPathChange")));
            }
            browser.Dispose();

        }

        //A return value of Empty string (as opposed to null) indicates the path is the root path
        private string NewPathOrRootPath(string newPath)
        {
            // Uses string.Equals, which is an exact, case-sensitive ordinal comparison against the
            // shown project folder text.
            if (newPath.Equals(textBoxProjectFolder.Text))
                return string.Empty;
            else
                return newPath;

        }

        /// <summary>
        /// Same flow as the spatial data source browse button, storing LayersPath.
        /// </summary>
        private void buttonLayers_Click(object sender, EventArgs e)
        {
            // Ignored while the control is being refreshed from the model.
            if (updating) return;
            string siteResource = ResourcePath.LibraryRoot;
            BrowseForFolder browser = new BrowseForFolder();
            browser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
            browser.SelectedPath = textBoxLayersPath.Text;
            browser.RootFolderText = (this.TopLevelControl as MisaLorStudio).GetSiteExplorerRootNodeText();
            browser.SetRootFolder(siteResource);
            if (DialogResult.OK == browser.ShowDialog())
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(new SetPropertyCommand(Model, "LayersPath", NewPathOrRootPath(browser.FolderPath), LocalizedStrings.GetString("LoadProcedureEditors.LayersPathChange")));
            }
            browser.Dispose();
        }

        /// <summary>
        /// Same flow as the layers button, storing MapsPath.
        /// </summary>
        private void buttonMaps_Click(object sender, EventArgs e)
        {
            if (updating) return;
            string siteResource = ResourcePath.LibraryRoot;
            BrowseForFolder browser = new BrowseForFolder();
            browser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
            browser.SelectedPath = textBoxMapsPath.Text;
            browser.RootFolderText = (this.TopLevelControl as MisaLorStudio).GetSiteExplorerRootNodeText();
            browser.SetRootFolder(siteResource);
            if (DialogResult.OK == browser.ShowDialog())
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(new SetPropertyCommand(Model, "MapsPath", NewPathOrRootPath(browser.FolderPath), LocalizedStrings.GetString("LoadProcedureEditors.MapsPathChange")));
            }
            browser.Dispose();
        }

        /// <summary>
        /// Same flow as the other browse buttons, storing SymbolLibrariesPath.
        /// </summary>
        private void buttonSymbolLibrary_Click(object sender, EventArgs e)
        {
            string siteResource = ResourcePath.LibraryRoot;
            BrowseForFolder browser = new BrowseForFolder();
            browser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
            browser.SelectedPath = textBoxSymbolLibraryPath.Text;
            browser.RootFolderText = (this.TopLevelControl as MisaLorStudio).GetSiteExplorerRootNodeText();
            browser.SetRootFolder(siteResource);
            if (DialogResult.OK == browser.ShowDialog())
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                commandHandler.AddCommand(new SetPropertyCommand(Model, "SymbolLibrariesPath", NewPathOrRootPath(browser.FolderPath), LocalizedStrings.GetString("LoadProcedureEditors.SymbolsPathChange")));
            }
            browser.Dispose();
        }

        private void textBoxProjectFolder_SizeChanged(object sender, EventArgs e)
        {
        }
	}
}
