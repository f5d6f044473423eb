/*
 * Edits a feature source's connection settings in a form made of three collapsible panels. The
 * first panel holds the provider and long-transaction version, a grid of connection parameters,
 * data files, username and password, and the configuration-document links; the other two hold
 * coordinate system overrides and joins. The constructor builds the controls, fills the parameter
 * table and subscribes to change events from FeatureSource and FeatureSourceData. User edits are
 * sent as commands through the CommandHandler found for this control, while the event handlers
 * copy reported changes back into the text boxes, the grid and the configuration links. The grid's
 * value column is a nested column type that shows a browse button for enumerable parameters, and a
 * nested command writes parameter values into the feature source and restores them on undo.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.Forms;
using Autodesk.MisaLor.Studio.UIContext;

using System.Text;

using Autodesk.MisaLor.Studio.SpatialContextUI;

using Autodesk.MisaLor.Studio.UI.Command;
using System.Data;
using Autodesk.MisaLor.Studio.Feature.Xml;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;


namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Editor page for a generic feature source: owns the parameter DataTable, the
    /// configuration-file flag and the controls, and passes itself to the nested value column so
    /// that column can reach the grid, the table and the feature source.
    /// </summary>
    public class GenericFeatureResourceEditor : CustomEditorBase
    {
        /// <summary>
        /// Column names of the parameter DataTable; rows are read and written by these names, and
        /// the value column's MappingName is COLUMN_VALUE.
        /// </summary>
        private const string COLUMN_PROPERTY = "Property";
        private const string COLUMN_VALUE = "Value";
        private const string COLUMN_LOCALIZEDPROPERTYNAME = "LocalizedPropertyName";

        /// <summary>
        /// Used both as the DataTable name and as the table style's MappingName; a DataGrid applies
        /// a table style only to the table whose name matches, so the two uses must stay equal.
        /// </summary>
        private const string PROPERTIES = "Properties";
        /// <summary>
        /// Property name given to SetPropertyCommand for the configuration document, on both
        /// FeatureSource and FeatureSourceData; the create and upload links also pass it as the
        /// value stored on FeatureSource.
        /// </summary>
        private const string CONFIGURATIONDOCUMENT = "ConfigurationDocument";
        private Label labelProvider;
        private Label labelConnectionProperties;
        private DataGrid dataGridProperties;
        private Label labelDataFiles;
        private Panel panelDataFiles;
        private OpenFileDialog openFileDialogDataFilesUpload;
        private DataTable dataTableProperties;
        private LinkLabel linkLabelEditConfigurationFile;
        private LinkLabel linkLabelDownloadConfigurationFile;
        private LinkLabel linkLabelUploadConfigurationFile;
        private FolderBrowserDialog folderBrowserDialogDataFilesDownload;
        private SaveFileDialog saveFileDialogDataFileDownload;
        private Label labelUsername;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;
        private OpenFileDialog openFileDialogConfigurationFileUpload;
        private SaveFileDialog saveFileDialogConfigurationFileDownload;
        private LinkLabel linkLabelDeleteConfigurationFile;
        private LinkLabel linkLabelCreateConfigurationFile;
        private Label labelConfigurationFile;
        private Label labelDownloadConfigurationfile;
        private Label labelUploadConfigurationFile;
        private Label labelPassword;
        private TextBox textBoxProvider;
        private Label labelVersion;
        private Button buttonVersion;
        private DataFilesEditControl dataFilesEditControl1;
        private TestConnectionControl testConnectionControl1;
        private HelpProvider helpProvider;
        private SpatialContextCoordSysControl spatialContextCoordSysControl1;
        private CollapsiblePanel collapsiblePanelConfiguration;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl joinControl;
        private CollapsiblePanel collapsiblePanelCoordinateSystemOverride;
        private TextBox textBoxVersion;
        /// <summary>
        /// Backing field for ConfigurationFileExists; it starts false, so setting the property to
        /// false first time does not refresh the links, which is why InitializeConfigurationFile
        /// also calls SetupConfigurationControls directly.
        /// </summary>
        private bool configurationFileExists;

        public GenericFeatureResourceEditor(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            // All controls, including dataGridProperties and the text boxes, must exist before any
            // of the calls below touch them.
            InitializeComponent();

            // The table and its grid style must be created and bound before
            // PopulateConnectionProperties adds rows to it.
            InitializeProperties();
            InitializeDataFiles();
            InitializeConfigurationFile();

            // From here on, provider, long-transaction and parameter changes made anywhere on the
            // feature source are mirrored into this page.
            FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(featureSource_FeatureSourceChanged);

            // The text box shows the display form of the provider name; FeatureSource.Provider
            // itself keeps the raw value.
            textBoxProvider.Text = GetShowFDOProvider(FeatureSource.Provider);
            PopulateConnectionProperties();
            textBoxVersion.Text = GetLongTransactionText(FeatureSource.LongTransaction);

			// Username, password and configuration-document changes reported by FeatureSourceData
			// are copied into the page by the handler below.
			FeatureSourceData.FeatureSourceDataChanged += new FeatureSourceData.FeatureSourceDataChangedEventHandler(featureSourceData_FeatureSourceDataChanged);

			spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));

            testConnectionControl1.SetContext(this);
            PopulateUsernamePassword();

            // Repeats the call made in InitializeConfigurationFile; it only reads
            // ConfigurationFileExists, so the links end in the same state.
            SetupConfigurationControls();
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            //Sets the underlying FeatureSource for the control.
            joinControl.SetFeatureSource(FeatureSource);

            //This event will set the resize event, which cannot be done in the constructor because the width of the panel is not yet set.
            Application.Idle += new EventHandler(Application_Idle_SetGridColumnSize);

        }

        /// <summary>
        /// Replaces every occurrence of one fixed name fragment with another, for display only; a
        /// provider string without the fragment is returned unchanged.
        /// </summary>
        private string GetShowFDOProvider(string provider)
        {
            return provider.Replace("Topobase", "InfrastructureModel");
        }

        /// <summary>
        /// Runs on each idle tick until the grid has a positive width, then removes itself so the
        /// value column is sized exactly once. Removing a newly created delegate works because
        /// delegates compare equal by target and method.
        /// </summary>
        void Application_Idle_SetGridColumnSize(object sender, EventArgs e)
        {
            if (dataGridProperties != null && dataGridProperties.Width > 0)
            {
                Application.Idle -= new EventHandler(Application_Idle_SetGridColumnSize);
                SetPropertiesValueColumnWidth();
            }
            
        }
        /// <summary>
        /// The edit control works on the FeatureSourceData buffer, so data-file changes made there
        /// live in that buffer rather than in the feature source's XML.
        /// </summary>
        protected void InitializeDataFiles()
        {
            //FeatureSourceData is the hidden data inside a Feature Source.  Not all of it is stored in the XML document.
            dataFilesEditControl1.DataFilesBuffer = FeatureSourceData.DataFiles;
        }

        /// <summary>
        /// Rebuilds every grid row from the feature source's current parameters, adding each
        /// parameter's localized name from the provider registry when one is found.
        /// </summary>
        protected void PopulateConnectionProperties()
        {
            dataTableProperties.Rows.Clear();

            // The registry is fetched over the site connection on each rebuild, so every added or
            // removed parameter costs a server round trip.
            FeatureProviderRegistry registry = FeatureSource.GetFeatureProviderRegistry(MisaLorStudio.GetInstance().SiteConnection);
            FeatureProviderRegistryFeatureProvider featProv = null;
            foreach (FeatureProviderRegistryFeatureProvider fp in registry.FeatureProvider)
            {
                // Takes the first registry provider whose name starts with the feature source's
                // provider string; if that string is a prefix of several names, registry order
                // decides which one is used.
                if (fp.Name.StartsWith(FeatureSource.Provider))
                {
                    featProv = fp;
                    break;
                }
            }

            NameValuePair[] v = FeatureSource.GetParameters().ToArray();
            foreach (NameValuePair p in v)
            {
                // Stays empty when no provider matched or the provider lists no property with this
                // name, which leaves the localized column blank for that row.
                string localizeName = "";
                if (featProv != null)
                {
                    foreach (FeatureProviderRegistryFeatureProviderConnectionProperty prop in featProv.ConnectionProperties)
                    {
                        if (prop.Name == p.Name)
                        {
                            localizeName = prop.LocalizedName;
                            break;
                        }
                    }
                }
                // The array order must follow the column order set in InitializeProperties:
                // property, localized name, value.
                dataTableProperties.Rows.Add(new string[] { GetShowPropertyName(p.Name), GetShowLocalizeName(localizeName), p.Value });
            }
        }
        /// <summary>
        /// Renames exactly one parameter for display; the match is case-sensitive and ignores
        /// surrounding spaces, but any other name is returned untrimmed.
        /// </summary>
        protected virtual string GetShowPropertyName(string propName)
        {
            if (!string.Equals(propName.Trim(), "TopobaseUserId", StringComparison.InvariantCulture))
                return propName;
            else
                return "IndustryModelUserId";
        }
        /// <summary>
        /// Inverts GetShowPropertyName by scanning current parameters for one whose display name
        /// equals showName; if none matches, showName itself is returned, which is already correct
        /// for every name that is not renamed.
        /// </summary>
        private string GetParameterName(string showName)
        {
            foreach (NameValuePair p in FeatureSource.GetParameters())
            {
                if (GetShowPropertyName(p.Name) == showName)
                    return p.Name;
            }
            return showName;
        }
        /// <summary>
        /// Same single rename as GetShowPropertyName, applied to the registry's localized name; an
        /// empty name passes through unchanged.
        /// </summary>
        protected virtual string GetShowLocalizeName(string localizeName)
        {
            if (!string.Equals(localizeName.Trim(), "TopobaseUserId", StringComparison.InvariantCulture))
                return localizeName;
            else
                return "IndustryModelUserId";
        }

        /// <summary>
        /// Loads the text boxes from FeatureSourceData once; later changes arrive through
        /// featureSourceData_FeatureSourceDataChanged.
        /// </summary>
        protected void PopulateUsernamePassword()
        {
            textBoxUsername.Text = FeatureSourceData.Username;
            textBoxPassword.Text = FeatureSourceData.Password;
        }

        void featureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Any change type not listed here is ignored.
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceProvider:
                    textBoxProvider.Text = GetShowFDOProvider(FeatureSource.Provider);
                    return;
                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceLongTransaction:
                    textBoxVersion.Text = GetLongTransactionText(FeatureSource.LongTransaction);
                    return;
                // Added or removed parameters change the set of rows, so a null name makes
                // UpdateConnectionProperty rebuild the whole table.
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterRemoved:
                    UpdateConnectionProperty(null, null);
                    return;
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    // An update carries the changed pair in arg.Data, and only the matching row's
                    // value cell is rewritten, so the grid keeps its position.
                    NameValuePair nvp = arg.Data as NameValuePair;
                    UpdateConnectionProperty(nvp.Name, nvp.Value);
                    break;
            }
        }

		void featureSourceData_FeatureSourceDataChanged(EventArgs eventArgs)
		{
			// Only string property changes are handled; any other event argument type is ignored.
			if (eventArgs is FeatureSourceData.StringChanged)
			{
				FeatureSourceData.StringChanged args = eventArgs as FeatureSourceData.StringChanged;

				switch (args.Property)
				{
					case FeatureSourceData.StringChanged.PropertyEnum.Username:
						textBoxUsername.Text = args.NewValue;
						break;

					case FeatureSourceData.StringChanged.PropertyEnum.Password:
						textBoxPassword.Text = args.NewValue;
						break;

					case FeatureSourceData.StringChanged.PropertyEnum.ConfigurationDocument:
						// Only null means there is no document; an empty string, as written by the
						// create link, counts as an existing document.
						ConfigurationFileExists = !(args.NewValue == null);
						break;
				}

			}
		}

        /// <summary>
        /// Binds the username and password boxes to FeatureSourceData through the command handler,
        /// each with its own localized undo description.
        /// </summary>
        protected override void RegisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            commandHandler.RegisterTextBoxControl(this.textBoxUsername, new SetPropertyCommand(FeatureSourceData, USERNAME_DATA_PROPERTY, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeUserName")));
            commandHandler.RegisterTextBoxControl(this.textBoxPassword, new SetPropertyCommand(FeatureSourceData, PASSWORD_DATA_PROPERTY, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangePassword")));
        }

    	protected override void Dispose( bool disposing )
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localized resources and help settings, wires the link and
        /// button handlers, and nests the controls into the three collapsible panels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericFeatureResourceEditor));
            this.labelProvider = new System.Windows.Forms.Label();
            this.labelConnectionProperties = new System.Windows.Forms.Label();
            this.dataGridProperties = new System.Windows.Forms.DataGrid();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.panelDataFiles = new System.Windows.Forms.Panel();
            this.dataFilesEditControl1 = new DataFilesEditControl();
            this.openFileDialogDataFilesUpload = new System.Windows.Forms.OpenFileDialog();
            this.labelConfigurationFile = new System.Windows.Forms.Label();
            this.linkLabelEditConfigurationFile = new System.Windows.Forms.LinkLabel();
            this.linkLabelDownloadConfigurationFile = new System.Windows.Forms.LinkLabel();
            this.labelDownloadConfigurationfile = new System.Windows.Forms.Label();
            this.linkLabelUploadConfigurationFile = new System.Windows.Forms.LinkLabel();
            this.labelUploadConfigurationFile = new System.Windows.Forms.Label();
            this.folderBrowserDialogDataFilesDownload = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialogDataFileDownload = new System.Windows.Forms.SaveFileDialog();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.openFileDialogConfigurationFileUpload = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogConfigurationFileDownload = new System.Windows.Forms.SaveFileDialog();
            this.linkLabelDeleteConfigurationFile = new System.Windows.Forms.LinkLabel();
            this.linkLabelCreateConfigurationFile = new System.Windows.Forms.LinkLabel();
            this.textBoxProvider = new System.Windows.Forms.TextBox();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonVersion = new System.Windows.Forms.Button();
            this.textBoxVersion = new System.Windows.Forms.TextBox();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.spatialContextCoordSysControl1 = new SpatialContextCoordSysControl();
            this.collapsiblePanelConfiguration = new CollapsiblePanel();
            this.collapsiblePanelJoin = new CollapsiblePanel();
            this.joinControl = new JoinControl();
            this.collapsiblePanelCoordinateSystemOverride = new CollapsiblePanel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridProperties)).BeginInit();
            this.panelDataFiles.SuspendLayout();
            this.collapsiblePanelConfiguration.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
            this.collapsiblePanelCoordinateSystemOverride.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelProvider
            // 
            resources.ApplyResources(this.labelProvider, "labelProvider");
            this.labelProvider.Name = "labelProvider";
            this.helpProvider.SetShowHelp(this.labelProvider, ((bool)(resources.GetObject("labelProvider.ShowHelp"))));
            // 
            // labelConnectionProperties
            // 
            resources.ApplyResources(this.labelConnectionProperties, "labelConnectionProperties");
            this.labelConnectionProperties.Name = "labelConnectionProperties";
            this.helpProvider.SetShowHelp(this.labelConnectionProperties, ((bool)(resources.GetObject("labelConnectionProperties.ShowHelp"))));
            // 
            // dataGridProperties
            // 
            resources.ApplyResources(this.dataGridProperties, "dataGridProperties");
            this.dataGridProperties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridProperties.CaptionVisible = false;
            this.dataGridProperties.DataMember = "";
            this.dataGridProperties.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridProperties.Name = "dataGridProperties";
            this.helpProvider.SetShowHelp(this.dataGridProperties, ((bool)(resources.GetObject("dataGridProperties.ShowHelp"))));
            // 
            // labelDataFiles
            // 
            resources.ApplyResources(this.labelDataFiles, "labelDataFiles");
            this.labelDataFiles.Name = "labelDataFiles";
            this.helpProvider.SetShowHelp(this.labelDataFiles, ((bool)(resources.GetObject("labelDataFiles.ShowHelp"))));
            // 
            // panelDataFiles
            // 
            resources.ApplyResources(this.panelDataFiles, "panelDataFiles");
            this.panelDataFiles.Controls.Add(this.dataFilesEditControl1);
            this.panelDataFiles.Name = "panelDataFiles";
            this.helpProvider.SetShowHelp(this.panelDataFiles, ((bool)(resources.GetObject("panelDataFiles.ShowHelp"))));
            // 
            // dataFilesEditControl1
            // 
            this.dataFilesEditControl1.DataFilesBuffer = null;
            resources.ApplyResources(this.dataFilesEditControl1, "dataFilesEditControl1");
            this.dataFilesEditControl1.Name = "dataFilesEditControl1";
            this.dataFilesEditControl1.ReadOnly = false;
            this.dataFilesEditControl1.SaveFileDialogFilter = "";
            this.helpProvider.SetShowHelp(this.dataFilesEditControl1, ((bool)(resources.GetObject("dataFilesEditControl1.ShowHelp"))));
            // 
            // openFileDialogDataFilesUpload
            // 
            resources.ApplyResources(this.openFileDialogDataFilesUpload, "openFileDialogDataFilesUpload");
            this.openFileDialogDataFilesUpload.Multiselect = true;
            // 
            // labelConfigurationFile
            // 
            resources.ApplyResources(this.labelConfigurationFile, "labelConfigurationFile");
            this.labelConfigurationFile.Name = "labelConfigurationFile";
            this.helpProvider.SetShowHelp(this.labelConfigurationFile, ((bool)(resources.GetObject("labelConfigurationFile.ShowHelp"))));
            // 
            // linkLabelEditConfigurationFile
            // 
            resources.ApplyResources(this.linkLabelEditConfigurationFile, "linkLabelEditConfigurationFile");
            this.linkLabelEditConfigurationFile.Name = "linkLabelEditConfigurationFile";
            this.helpProvider.SetShowHelp(this.linkLabelEditConfigurationFile, ((bool)(resources.GetObject("linkLabelEditConfigurationFile.ShowHelp"))));
            this.linkLabelEditConfigurationFile.TabStop = true;
            this.linkLabelEditConfigurationFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEditConfigurationFile_LinkClicked);
            // 
            // linkLabelDownloadConfigurationFile
            // 
            resources.ApplyResources(this.linkLabelDownloadConfigurationFile, "linkLabelDownloadConfigurationFile");
            this.linkLabelDownloadConfigurationFile.Name = "linkLabelDownloadConfigurationFile";
            this.helpProvider.SetShowHelp(this.linkLabelDownloadConfigurationFile, ((bool)(resources.GetObject("linkLabelDownloadConfigurationFile.ShowHelp"))));
            this.linkLabelDownloadConfigurationFile.TabStop = true;
            this.linkLabelDownloadConfigurationFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDownloadConfigurationFile_LinkClicked);
            // 
            // labelDownloadConfigurationfile
            // 
            resources.ApplyResources(this.labelDownloadConfigurationfile, "labelDownloadConfigurationfile");
            this.labelDownloadConfigurationfile.Name = "labelDownloadConfigurationfile";
            this.helpProvider.SetShowHelp(this.labelDownloadConfigurationfile, ((bool)(resources.GetObject("labelDownloadConfigurationfile.ShowHelp"))));
            // 
            // linkLabelUploadConfigurationFile
            // 
            resources.ApplyResources(this.linkLabelUploadConfigurationFile, "linkLabelUploadConfigurationFile");
            this.linkLabelUploadConfigurationFile.Name = "linkLabelUploadConfigurationFile";
            this.helpProvider.SetShowHelp(this.linkLabelUploadConfigurationFile, ((bool)(resources.GetObject("linkLabelUploadConfigurationFile.ShowHelp"))));
            this.linkLabelUploadConfigurationFile.TabStop = true;
            this.linkLabelUploadConfigurationFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUploadConfigurationFile_LinkClicked);
            // 
            // labelUploadConfigurationFile
            // 
            resources.ApplyResources(this.labelUploadConfigurationFile, "labelUploadConfigurationFile");
            this.labelUploadConfigurationFile.Name = "labelUploadConfigurationFile";
            this.helpProvider.SetShowHelp(this.labelUploadConfigurationFile, ((bool)(resources.GetObject("labelUploadConfigurationFile.ShowHelp"))));
            // 
            // folderBrowserDialogDataFilesDownload
            // 
            resources.ApplyResources(this.folderBrowserDialogDataFilesDownload, "folderBrowserDialogDataFilesDownload");
            // 
            // saveFileDialogDataFileDownload
            // 
            this.saveFileDialogDataFileDownload.AddExtension = false;
            resources.ApplyResources(this.saveFileDialogDataFileDownload, "saveFileDialogDataFileDownload");
            // 
            // labelUsername
            // 
            resources.ApplyResources(this.labelUsername, "labelUsername");
            this.labelUsername.Name = "labelUsername";
            this.helpProvider.SetShowHelp(this.labelUsername, ((bool)(resources.GetObject("labelUsername.ShowHelp"))));
            // 
            // textBoxUsername
            // 
            resources.ApplyResources(this.textBoxUsername, "textBoxUsername");
            this.textBoxUsername.Name = "textBoxUsername";
            this.helpProvider.SetShowHelp(this.textBoxUsername, ((bool)(resources.GetObject("textBoxUsername.ShowHelp"))));
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            this.helpProvider.SetShowHelp(this.labelPassword, ((bool)(resources.GetObject("labelPassword.ShowHelp"))));
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.helpProvider.SetShowHelp(this.textBoxPassword, ((bool)(resources.GetObject("textBoxPassword.ShowHelp"))));
            // 
            // openFileDialogConfigurationFileUpload
            // 
            resources.ApplyResources(this.openFileDialogConfigurationFileUpload, "openFileDialogConfigurationFileUpload");
            // 
            // saveFileDialogConfigurationFileDownload
            // 
            this.saveFileDialogConfigurationFileDownload.AddExtension = false;
            resources.ApplyResources(this.saveFileDialogConfigurationFileDownload, "saveFileDialogConfigurationFileDownload");
            // 
            // linkLabelDeleteConfigurationFile
            // 
            resources.ApplyResources(this.linkLabelDeleteConfigurationFile, "linkLabelDeleteConfigurationFile");
            this.linkLabelDeleteConfigurationFile.Name = "linkLabelDeleteConfigurationFile";
            this.helpProvider.SetShowHelp(this.linkLabelDeleteConfigurationFile, ((bool)(resources.GetObject("linkLabelDeleteConfigurationFile.ShowHelp"))));
            this.linkLabelDeleteConfigurationFile.TabStop = true;
            this.linkLabelDeleteConfigurationFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDeleteConfigurationFile_LinkClicked);
            // 
            // linkLabelCreateConfigurationFile
            // 
            resources.ApplyResources(this.linkLabelCreateConfigurationFile, "linkLabelCreateConfigurationFile");
            this.linkLabelCreateConfigurationFile.Name = "linkLabelCreateConfigurationFile";
            this.helpProvider.SetShowHelp(this.linkLabelCreateConfigurationFile, ((bool)(resources.GetObject("linkLabelCreateConfigurationFile.ShowHelp"))));
            this.linkLabelCreateConfigurationFile.TabStop = true;
            this.linkLabelCreateConfigurationFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCreateConfigurationFile_LinkClicked);
            // 
            // textBoxProvider
            // 
            resources.ApplyResources(this.textBoxProvider, "textBoxProvider");
            this.textBoxProvider.Name = "textBoxProvider";
            this.textBoxProvider.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.textBoxProvider, ((bool)(resources.GetObject("textBoxProvider.ShowHelp"))));
            this.textBoxProvider.TabStop = false;
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            this.helpProvider.SetShowHelp(this.labelVersion, ((bool)(resources.GetObject("labelVersion.ShowHelp"))));
            // 
            // buttonVersion
            // 
            resources.ApplyResources(this.buttonVersion, "buttonVersion");
            this.buttonVersion.Name = "buttonVersion";
            this.helpProvider.SetShowHelp(this.buttonVersion, ((bool)(resources.GetObject("buttonVersion.ShowHelp"))));
            this.buttonVersion.Click += new System.EventHandler(this.buttonVersion_Click);
            // 
            // textBoxVersion
            // 
            resources.ApplyResources(this.textBoxVersion, "textBoxVersion");
            this.textBoxVersion.Name = "textBoxVersion";
            this.textBoxVersion.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.textBoxVersion, ((bool)(resources.GetObject("textBoxVersion.ShowHelp"))));
            // 
            // testConnectionControl1
            // 
            resources.ApplyResources(this.testConnectionControl1, "testConnectionControl1");
            this.testConnectionControl1.Name = "testConnectionControl1";
            this.helpProvider.SetShowHelp(this.testConnectionControl1, ((bool)(resources.GetObject("testConnectionControl1.ShowHelp"))));
            // 
            // spatialContextCoordSysControl1
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl1, "spatialContextCoordSysControl1");
            this.spatialContextCoordSysControl1.Name = "spatialContextCoordSysControl1";
            this.helpProvider.SetShowHelp(this.spatialContextCoordSysControl1, ((bool)(resources.GetObject("spatialContextCoordSysControl1.ShowHelp"))));
            // 
            // collapsiblePanelConfiguration
            // 
            this.collapsiblePanelConfiguration.CollapsedSize = new System.Drawing.Size(624, 18);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelProvider);
            this.collapsiblePanelConfiguration.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfiguration.Controls.Add(this.dataGridProperties);
            this.collapsiblePanelConfiguration.Controls.Add(this.buttonVersion);
            this.collapsiblePanelConfiguration.Controls.Add(this.panelDataFiles);
            this.collapsiblePanelConfiguration.Controls.Add(this.textBoxVersion);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelConnectionProperties);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelVersion);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelDataFiles);
            this.collapsiblePanelConfiguration.Controls.Add(this.textBoxProvider);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelConfigurationFile);
            this.collapsiblePanelConfiguration.Controls.Add(this.linkLabelCreateConfigurationFile);
            this.collapsiblePanelConfiguration.Controls.Add(this.linkLabelEditConfigurationFile);
            this.collapsiblePanelConfiguration.Controls.Add(this.linkLabelDeleteConfigurationFile);
            this.collapsiblePanelConfiguration.Controls.Add(this.linkLabelDownloadConfigurationFile);
            this.collapsiblePanelConfiguration.Controls.Add(this.textBoxPassword);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelDownloadConfigurationfile);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelPassword);
            this.collapsiblePanelConfiguration.Controls.Add(this.linkLabelUploadConfigurationFile);
            this.collapsiblePanelConfiguration.Controls.Add(this.textBoxUsername);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelUploadConfigurationFile);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelUsername);
            resources.ApplyResources(this.collapsiblePanelConfiguration, "collapsiblePanelConfiguration");
            this.collapsiblePanelConfiguration.HelpKeyword = "HelpID_FeatureSourceEditors_GenericFeatureResourceEditor.htm";
            this.collapsiblePanelConfiguration.Name = "collapsiblePanelConfiguration";
            this.collapsiblePanelConfiguration.UncollapsedSize = new System.Drawing.Size(624, 800);
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(624, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(624, 625);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // collapsiblePanelCoordinateSystemOverride
            // 
            this.collapsiblePanelCoordinateSystemOverride.CollapsedSize = new System.Drawing.Size(624, 18);
            this.collapsiblePanelCoordinateSystemOverride.Controls.Add(this.spatialContextCoordSysControl1);
            resources.ApplyResources(this.collapsiblePanelCoordinateSystemOverride, "collapsiblePanelCoordinateSystemOverride");
            this.collapsiblePanelCoordinateSystemOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
            this.collapsiblePanelCoordinateSystemOverride.Name = "collapsiblePanelCoordinateSystemOverride";
            this.collapsiblePanelCoordinateSystemOverride.UncollapsedSize = new System.Drawing.Size(624, 170);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordinateSystemOverride);
            this.Controls.Add(this.collapsiblePanelConfiguration);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "GenericFeatureResourceEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.GenericFeatureResourceEditor_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridProperties)).EndInit();
            this.panelDataFiles.ResumeLayout(false);
            this.collapsiblePanelConfiguration.ResumeLayout(false);
            this.collapsiblePanelConfiguration.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordinateSystemOverride.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Resizes the version text box to fit the visible width, moves the version button to its
        /// right, stretches the provider box to the button's right edge and widens the coordinate
        /// system control to match.
        /// </summary>
        private void GenericFeatureResourceEditor_Resize(object sender, EventArgs e)
        {
            const int scrollerWidth = 21;
            const int scrollButtonWidth = 17;

            //Account for the scrollbar being visible.
            int availableWidth = this.VScroll ? scrollButtonWidth + scrollerWidth : scrollerWidth;

            //Estimate what the available area will be.
            int estWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);

            // Example: width 600, no scrollbar, text box at x 150 and a right margin of 10 gives
            // 600 − 150 − (10 + 21) = 419, which is then capped at MaxTextFieldWidth.
            int maxTextBoxWidth = estWidth - this.textBoxVersion.Location.X - (MisaLorStudio.TextFieldRightMargin + availableWidth);
            if (maxTextBoxWidth > MisaLorStudio.MaxTextFieldWidth)
                maxTextBoxWidth = MisaLorStudio.MaxTextFieldWidth;
            this.textBoxVersion.Width = maxTextBoxWidth;

            //Relocate the button
            int panelWidth = textBoxVersion.Bounds.Right - labelVersion.Bounds.Left;
            // The button is placed BrowseButtonSpacing pixels after the text box's right edge and
            // keeps its vertical position.
            int buttonRight = textBoxVersion.Location.X + textBoxVersion.Width + MisaLorStudio.BrowseButtonSpacing;
            this.buttonVersion.Location = new System.Drawing.Point(buttonRight, this.buttonVersion.Location.Y);

            // Depends on the button having just been moved, so the provider box ends flush with
            // the button's right edge.
            this.textBoxProvider.Width = buttonVersion.Bounds.Right - textBoxProvider.Location.X;

            // panelWidth runs from the version label's left to the text box's right; 24 extra
            // pixels cover the button column.
            this.spatialContextCoordSysControl1.Width = panelWidth + 24;
        }

        /// <summary>
        /// With a name, sets the value only in rows whose display name matches and whose value
        /// differs, so an unchanged value causes no grid update; with a null name, rebuilds the
        /// table.
        /// </summary>
        protected void UpdateConnectionProperty(string name, string newValue)
        {
            DataRowCollection rows = dataTableProperties.Rows;

            if (name != null)
            {
                foreach (DataRow row in this.dataTableProperties.Rows)
                {
                    if ((row[COLUMN_PROPERTY].ToString() == GetShowPropertyName(name)) &&
                        (row[COLUMN_VALUE].ToString() != newValue))
                    {
                        row[COLUMN_VALUE] = newValue;
                    }
                }
            }
            else
            {
                PopulateConnectionProperties();
            }
        }

        /// <summary>
        /// Builds the three-column string table and the matching grid style. The first two columns
        /// are read-only, and the third is the editable value column with its browse button.
        /// </summary>
        protected void InitializeProperties()
        {
            //Create the table itself.
            dataTableProperties = new DataTable(PROPERTIES);

            //Create three columns with a string type (the only one used for sort of "gridding" data.
            DataColumn cProperty = new DataColumn(COLUMN_PROPERTY, typeof(String));
            this.dataTableProperties.Columns.Add(cProperty);

            DataColumn cLocalizedName = new DataColumn(COLUMN_LOCALIZEDPROPERTYNAME, typeof(String));
            this.dataTableProperties.Columns.Add(cLocalizedName);

            DataColumn cValue = new DataColumn(COLUMN_VALUE, typeof(String));
            this.dataTableProperties.Columns.Add(cValue);

            // Rows come only from the feature source's parameters, so the bound view forbids
            // adding or deleting rows through the grid.
            dataTableProperties.DefaultView.AllowNew = false;
            dataTableProperties.DefaultView.AllowDelete = false;

            //  Set up a custom table style for the collection table.
            DataGridTableStyle dataGridTableStyle = new DataGridTableStyle();
            dataGridTableStyle.MappingName = PROPERTIES;
            dataGridTableStyle.AllowSorting = false;

            //Instantiate three columns.
            dataGridTableStyle.GridColumnStyles.Add(new DataGridReadOnlyColumn(LocalizedStrings.GetString("GenericFeatureResourceEditor.Property"), COLUMN_PROPERTY));
            // The localized-name column uses the same read-only type, so both descriptive columns
            // start at width 150, which SetPropertiesValueColumnWidth relies on.
            dataGridTableStyle.GridColumnStyles.Add(new DataGridReadOnlyColumn(LocalizedStrings.GetString("GenericFeatureResourceEditor.LocalizedPropertyName"), COLUMN_LOCALIZEDPROPERTYNAME));
            // Constructing the value column adds its browse button to dataGridProperties, so the
            // grid must already exist here.
            dataGridTableStyle.GridColumnStyles.Add(new DataGridValueColumn(this));

            //  Add the table style to the DataGrid.
            this.dataGridProperties.TableStyles.Add(dataGridTableStyle);

            //Have the DataGrid "grid" the data collection.
            this.dataGridProperties.DataSource = dataTableProperties;
        }

        /// <summary>
        /// Tells whether the parameter in the given row is enumerable, meaning its values can be
        /// picked from a server-supplied list. The row's display name is mapped back to the raw
        /// parameter name and looked up in the provider's connection properties.
        /// </summary>
        protected bool IsEnumProperty(int row)
        {
            //Get the property being evaluated.  Make sure the object is a string, because that's what we require.
            string propertyName = GetParameterName(dataTableProperties.Rows[row][COLUMN_PROPERTY] as string);

            bool enumerable = false;

            ResourceControl resCtl = ResourceControl.FindResourceControl(this);
            object resInfo = resCtl.ResourceInfo;

            //This overload just returns the top level registry.  This contains the list of feature providers and
            //the property types that are available.  Each one has the required elements of e.g. integer and text
            //and a sample value for the user to enter.
            FeatureProviderRegistryFeatureProvider provider = FeatureSource.GetFeatureProvider(FeatureSource.Provider, MisaLorStudio.GetInstance().SiteConnection);
            
			// Without a provider, or without a property of that name, the result stays false and
			// no browse button is shown.
			if (provider != null)
            {
                foreach (FeatureProviderRegistryFeatureProviderConnectionProperty prop in provider.ConnectionProperties)
                {
                    if (prop.Name == propertyName)
                    {
                        enumerable = prop.Enumerable;
                        break;
                    }
                }
            }

            return enumerable;
        }

        /// <summary>
        /// Gives the value column whatever the grid width leaves after the two descriptive columns,
        /// the row header and 4 pixels, but never less than 150.
        /// </summary>
        protected void SetPropertiesValueColumnWidth()
        {
            DataGridTableStyle gridTableStyle = dataGridProperties.TableStyles[PROPERTIES];
            // Example: grid 600, columns 150 and 150, row header 35 gives 600 − 150 − 150 − 39 =
            // 261; with a grid of 400 the result, 61, is raised to 150.
            gridTableStyle.GridColumnStyles[2].Width = Math.Max(150, dataGridProperties.Width - gridTableStyle.GridColumnStyles[0].Width - gridTableStyle.GridColumnStyles[1].Width - (dataGridProperties.RowHeaderWidth + 4));
        }

        /// <summary>
        /// Handles the browse button: it fetches the allowed values for the row being edited and
        /// records the user's choice as a connection-property command.
        /// </summary>
        private void propertyGridBrowseButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                DataGridValueColumn gridTxt = dataGridProperties.TableStyles[PROPERTIES].GridColumnStyles[COLUMN_VALUE] as DataGridValueColumn;
                // CurrentEditRow is set by the value column's Edit and Commit, so it names the row
                // whose cell last entered or left edit mode.
                int rowNumber = gridTxt.CurrentEditRow;

                //This is the type of property.
                string propertyName = GetParameterName(dataTableProperties.Rows[rowNumber][COLUMN_PROPERTY] as string);

                //The value can be null, in which case the list will be null.
                string value = dataTableProperties.Rows[rowNumber][COLUMN_VALUE] as string;

                string connStr = CreateConnectionString(propertyName);

                // The connection string built for this property still holds a username or password
                // marker, so the user is told to fill in credentials and no server query is made.
                if (connStr.Contains(UserUSERNAME))
                {
                    MessageBox.Show(LocalizedStrings.GetString("GenericFeatureResourceEditor.NeedUsername"));
                    return;
                }
                if (connStr.Contains(UserPASSWORD))
                {
                    MessageBox.Show(LocalizedStrings.GetString("GenericFeatureResourceEditor.NeedPassword"));
                    return;
                }

                // Asks the server for the allowed values, passing the connection string so the
                // server can resolve them for these settings.
                string[] valueList = FeatureSourceInfo.GetFdoConnectionPropertyValues(MisaLorStudio.GetInstance().SiteConnection, FeatureSource.Provider, propertyName, connStr);

                //This can generate an exception if the list is null, which for some reason can happen.  That's okay,
                //We just won't set it.
                SelectionListDialog dialog = new SelectionListDialog(GetShowPropertyName(propertyName), this.helpProvider.GetHelpKeyword(this));
                dialog.SetItems(valueList, value);

                // Only an OK result records a command; cancelling leaves the parameter unchanged.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(new ConnectionPropertyCommand(FeatureSource, propertyName, dialog.Result, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeProperty")));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null value list or a server error, goes to the shared
                // editor error handler rather than escaping the click.
                FeatureSourceEditor.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Reads the current document state once; an empty string counts as existing.
        /// </summary>
        protected void InitializeConfigurationFile()
        {
            ConfigurationFileExists = (FeatureSourceData.ConfigurationDocument != null);
            SetupConfigurationControls();
        }

        /// <summary>
        /// Setting a new value refreshes the configuration links; setting the same value does
        /// nothing.
        /// </summary>
        public bool ConfigurationFileExists
        {
            get
            {
                return configurationFileExists;
            }

            set
            {
                bool oldValue = configurationFileExists;

                configurationFileExists = value;

                if (oldValue != value)
                    SetupConfigurationControls();
            }

        }

        /// <summary>
        /// Opens the document editor on the current text, and only on OK records a command that
        /// stores the edited text in FeatureSourceData.
        /// </summary>
        private void linkLabelEditConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ConfigurationFileEditor configurationFileEditor = new ConfigurationFileEditor();
            configurationFileEditor.ConfigurationFile = FeatureSourceData.ConfigurationDocument;

            //See if the user decides to cancel at this point.
            if (configurationFileEditor.ShowDialog() == DialogResult.OK)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(FeatureSourceData, CONFIGURATIONDOCUMENT, configurationFileEditor.ConfigurationFile, LocalizedStrings.GetString("GenericFeatureResourceEditor.EditConfiguration")));
            }
        }

        /// <summary>
        /// Records a command on FeatureSource, then a composite that first empties the stored
        /// document and, if the editor returns OK, stores the new text; the empty string alone
        /// already makes ConfigurationFileExists true.
        /// </summary>
        private void linkLabelCreateConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            //Add this command in to preven the servers from retrieving this again.
            string description = LocalizedStrings.GetString("GenericFeatureResourceEditor.CreateConfiguration");
            commandHandler.AddCommand(new SetPropertyCommand(FeatureSource, CONFIGURATIONDOCUMENT, CONFIGURATIONDOCUMENT, description));

            //We actually want to clear out the current configuration to make sure we don't merge it.
            commandHandler.StartCompositeCommand(description);
            commandHandler.AddCommand(new SetPropertyCommand(FeatureSourceData, CONFIGURATIONDOCUMENT, "", description));

            ConfigurationFileEditor configurationFileEditor = new ConfigurationFileEditor();

            //See if the user decides to cancel at this point.
            if (configurationFileEditor.ShowDialog() == DialogResult.OK)
            {
                commandHandler.AddCommand(new SetPropertyCommand(FeatureSourceData, CONFIGURATIONDOCUMENT, configurationFileEditor.ConfigurationFile, LocalizedStrings.GetString("GenericFeatureResourceEditor.EditConfiguration")));
            }

            // Closed on both OK and cancel, so a cancelled editor still leaves the emptying step
            // in the composite.
            commandHandler.EndCompositeCommand();
        }

        /// <summary>
        /// Clears the document on FeatureSource and then, inside a composite, on FeatureSourceData;
        /// the null value turns ConfigurationFileExists false through the data-changed handler.
        /// </summary>
        private void linkLabelDeleteConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            //We need the strings to be untouched.  The firstty is needed in case the request to delete takes a while.
            //We don't want it trying to push it into the viewable data for a moment.  As well we want to do them
            //in the reverse orter of adding to hopefully reduce bugs.
            string description = LocalizedStrings.GetString("GenericFeatureResourceEditor.CreateConfiguration");
            commandHandler.AddCommand(new SetPropertyCommand(FeatureSource, CONFIGURATIONDOCUMENT, null, description));

            commandHandler.StartCompositeCommand(description);

            commandHandler.AddCommand(new SetPropertyCommand(FeatureSourceData, CONFIGURATIONDOCUMENT, null, description));

            commandHandler.EndCompositeCommand();
        }

        /// <summary>
        /// Reads the chosen file whole as text and records it as the new document, using the same
        /// two-step pattern as the create link.
        /// </summary>
        private void linkLabelUploadConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (openFileDialogConfigurationFileUpload.ShowDialog() == DialogResult.OK)
            {
                // Read errors such as a missing or locked file are not caught here and leave this
                // handler.
                FileInfo file = new FileInfo(openFileDialogConfigurationFileUpload.FileName);
                StreamReader reader = file.OpenText();
                string newConfigurationDocument = reader.ReadToEnd();
                reader.Close();

                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

                string description = LocalizedStrings.GetString("GenericFeatureResourceEditor.UploadConfiguration");
                commandHandler.AddCommand(new SetPropertyCommand(FeatureSource, CONFIGURATIONDOCUMENT, CONFIGURATIONDOCUMENT, description));
                commandHandler.StartCompositeCommand(description);
                commandHandler.AddCommand(new SetPropertyCommand(FeatureSourceData, CONFIGURATIONDOCUMENT, newConfigurationDocument, description));
                commandHandler.EndCompositeCommand();
            }
        }

        /// <summary>
        /// Writes the document text to the chosen path, overwriting an existing file; any failure
        /// shows a save-failed message instead of escaping.
        /// </summary>
        private void linkLabelDownloadConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (saveFileDialogConfigurationFileDownload.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    FileInfo file = new FileInfo(saveFileDialogConfigurationFileDownload.FileName);

                    using (StreamWriter writer = new StreamWriter(saveFileDialogConfigurationFileDownload.FileName))
                    {
                        writer.Write(FeatureSourceData.ConfigurationDocument);
                    }
                }
                catch (Exception)
                {
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this, LocalizedStrings.GetString("GenericFeatureResourceEditor.UnableToWriteFile"), LocalizedStrings.GetString("GenericFeatureResourceEditor.SaveFailed"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Shows either the create link or the edit link, never both, and enables delete and
        /// download only when a document exists.
        /// </summary>
        protected void SetupConfigurationControls()
        {
            if (ConfigurationFileExists)
            {
                linkLabelCreateConfigurationFile.Visible = false;

                linkLabelEditConfigurationFile.Visible = true;
                linkLabelDeleteConfigurationFile.Enabled = true;

                labelDownloadConfigurationfile.Enabled = true;
                linkLabelDownloadConfigurationFile.Enabled = true;
            }
            else
            {
                linkLabelCreateConfigurationFile.Visible = true;

                linkLabelEditConfigurationFile.Visible = false;
                linkLabelDeleteConfigurationFile.Enabled = false;

                labelDownloadConfigurationfile.Enabled = false;
                linkLabelDownloadConfigurationFile.Enabled = false; 
            }
        }

        /// <summary>
        /// Lets the user pick a long transaction from the names the server returns, preselecting
        /// the current one, and records the choice as a command on FeatureSource.
        /// </summary>
        private void buttonVersion_Click(object sender, EventArgs e)
        {
            try
            {
                string[] valueList = GetLongTransactionNames();

                SelectionListDialog dialog = new SelectionListDialog(LocalizedStrings.GetString("GenericFeatureResourceEditor.LongTransaction"), this.helpProvider.GetHelpKeyword(this));
                dialog.SetItems(valueList, textBoxVersion.Text);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(FeatureSource, LONGTRANSACTION, dialog.Result, LocalizedStrings.GetString("GenericFeatureResourceEditor.UndoSelectLongTransaction")));
                }
            }
            catch (Exception ex)
            {
                bool displayErrorMessage = true;

                // A web error whose HTTP status description equals the specific string tested
                // below is shown as an unsupported-operation message; every other error goes to
                // the shared handler.
                if (ex is System.Net.WebException)
                {
                    System.Net.WebException webEx = ex as System.Net.WebException;
                    System.Net.HttpWebResponse webResp = webEx.Response as System.Net.HttpWebResponse;
                    
                    // webResp is null when the exception carries no HTTP response, and in that
                    // case the general handler reports it.
                    if(webResp != null && webResp.StatusDescription == "MgInvalidOperationException")
                    {
                        MessageBox.Show(this, LocalizedStrings.GetString("GenericFeatureResourceEditor.LongTransactionNotSupported"),
                                    Application.ProductName, MessageBoxButtons.OK);
                        displayErrorMessage = false;
                    }
                    
                }

                if(displayErrorMessage == true)
                {
                    FeatureSourceEditor.HandleError(this, ex);
                }

            }
        }

        /// <summary>
        /// Always true, telling the base editor that this page hosts a spatial context control.
        /// </summary>
        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }

        #region Nested classes
        /// <summary>
        /// Grid column of width 150 that shows text but never edits it.
        /// </summary>
        private class DataGridReadOnlyColumn : DataGridTextBoxColumn
        {
            public DataGridReadOnlyColumn(string headerText, string mappingName)
            {
                ReadOnly = true;
                HeaderText = headerText;
                Width = 150;
                MappingName = mappingName;
            }

            /// <summary>
            /// The empty override stops the cell from entering edit mode at all, so no text box
            /// appears even on click.
            /// </summary>
            protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
            }
        }

        /// <summary>
        /// Editable value column: it positions a shared browse button for enumerable rows and binds
        /// its text box to a connection-property command for the row being edited.
        /// </summary>
        private class DataGridValueColumn : DataGridTextBoxColumn
        {
            GenericFeatureResourceEditor editor;
            Button browseButton;
            /// <summary>
            /// Row index of the cell last edited or committed; read by the browse button's click
            /// handler.
            /// </summary>
            int currentEditRow = 0;

            public int CurrentEditRow
            {
                get { return this.currentEditRow; }
                set { this.currentEditRow = value; }
            }

            /// <summary>
            /// Creates one hidden browse button, parented to the grid, that is reused for every
            /// row.
            /// </summary>
            public DataGridValueColumn(GenericFeatureResourceEditor editor)
            {
                this.editor = editor;
                this.HeaderText = LocalizedStrings.GetString("GenericFeatureResourceEditor.Value");
                this.MappingName = COLUMN_VALUE;

                this.browseButton = new Button();
                browseButton.Text = "&...";
                browseButton.TextAlign = ContentAlignment.BottomCenter;
                browseButton.Width = 24;
                browseButton.BackColor = this.editor.BackColor;
                browseButton.Visible = false;
                browseButton.Click += new EventHandler(this.editor.propertyGridBrowseButton_Click);

                this.editor.dataGridProperties.Controls.Add(browseButton);

                // Shows DBNull values as empty text instead of the default null text.
                this.NullText = "";

                // Leaving the text box ends its command binding, so typing in another control is
                // not recorded against this row.
                this.TextBox.Leave += new EventHandler(TextBox_Leave);
            }

            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                // Any earlier binding of the text box is removed first, so a repeated Edit leaves
                // one binding instead of several.
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(editor);

                //Make sure we're not adding more than one control handler.  This scenario was discovered through a programming error.
                commandHandler.DeregisterControl(TextBox);

                CurrentEditRow = rowNum;

                // For enumerable rows the cell is split: the button takes the rightmost 24 pixels
                // and the text box the rest.
                if (editor.IsEnumProperty(rowNum))
                {
                    int browseButtonWidth = this.browseButton.Width;
                    // Example: a cell at x 300 with width 200 puts the button at x 476 with width
                    // 24, and the text box gets width 176.
                    this.browseButton.Bounds = new Rectangle(bounds.X + bounds.Width - browseButtonWidth, bounds.Y, browseButtonWidth, bounds.Height);
                    this.browseButton.Visible = true;

                    base.Edit(source, rowNum, new Rectangle(bounds.X, bounds.Y, bounds.Width - browseButtonWidth, bounds.Height), readOnly, instantText, cellIsVisible);
                }
                else
                {
                    base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
                }
                // The command targets the raw parameter name mapped from the row's display name,
                // and the old value is captured when the command is created.
                commandHandler.RegisterTextBoxControl(TextBox, new ConnectionPropertyChangeCommand(editor.FeatureSource, editor.GetParameterName(editor.dataTableProperties.Rows[rowNum][COLUMN_PROPERTY] as string), null, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeProperty")));
            }

            /// <summary>
            /// Hides the browse button on commit for enumerable rows; for other rows the button was
            /// never shown.
            /// </summary>
            protected override bool Commit(CurrencyManager dataSource, int rowNum)
            {
                CurrentEditRow = rowNum;

                if (editor.IsEnumProperty(rowNum))
                {
                    this.browseButton.Visible = false;
                }

                return base.Commit(dataSource, rowNum);
            }

            /// <summary>
            /// Matches the constructor's Leave subscription and removes the binding added in Edit.
            /// </summary>
            private void TextBox_Leave(object sender, System.EventArgs e)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(editor);

                commandHandler.DeregisterControl(TextBox);
            }
        }

        /// <summary>
        /// Undoable command that writes one connection parameter of a FeatureSource.
        /// </summary>
        private class ConnectionPropertyChangeCommand : DataCommand
        {
            private FeatureSource featureSource;
            private string property;

            /// <summary>
            /// The old value is read from the feature source when the command is constructed, so
            /// undo restores the value that was current at that moment.
            /// </summary>
            public ConnectionPropertyChangeCommand(FeatureSource featureSource, string property, string newValue, string description)
                : base(newValue, featureSource[property], description)
            {
                this.featureSource = featureSource;
                this.property = property;
            }

            /// <summary>
            /// After the base step, writes NewValue into the parameter; a non-string value becomes
            /// null through the as cast.
            /// </summary>
            public override void Execute()
            {
                base.Execute();
                this.featureSource[this.property] = this.NewValue as string;
            }

            /// <summary>
            /// After the base step, restores the value captured at construction.
            /// </summary>
            public override void Undo()
            {
                base.Undo();
                this.featureSource[this.property] = this.OldValue as string;
            }
        }
        #endregion Nested classes
    }
}
