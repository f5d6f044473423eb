/*
 * Presents and edits the connection settings of one feature source: provider and long-transaction
 * text, a two-column grid of connection parameters, username and password, the configuration
 * document, data files, a spatial context control and a join panel. The constructor fills the
 * controls from FeatureSource and FeatureSourceData and subscribes to their change events. User
 * edits become commands on the CommandHandler found for this control, and when those commands
 * change the data, the events write the new values back into the controls. In the grid, the nested
 * value column re-registers its shared text box under a per-row change command each time a cell
 * enters edit. For enumerable parameters it also shows a browse button whose click lists values
 * fetched from the site, while the configurationFileExists flag decides which configuration links
 * are shown or enabled.
 */
using System;
using System.Text;
using System.Data;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Feature.Xml;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// The grid column types and the change command are nested classes, so they can reach this
    /// editor's private grid, table and handlers directly.
    /// </summary>
    public class GenericFeatureResourceEditor_old : CustomEditorBase
    {
        /// <summary>
        /// Read-only, 150-pixel column bound to the Property column of the table; it shows
        /// parameter names only.
        /// </summary>
        class DataGridPropertyColumn : DataGridTextBoxColumn
        {
            public DataGridPropertyColumn()
            {
                this.ReadOnly = true;
                this.HeaderText = LocalizedStrings.GetString("GenericFeatureResourceEditor.Property");
                this.Width = 150;
                this.MappingName = COLUMN_PROPERTY;
            }

            /// <summary>
            /// The empty body keeps DataGridTextBoxColumn from placing its edit text box over the
            /// cell, so clicking a parameter name never opens it for typing.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {

            }
        }

        /// <summary>
        /// Editable column bound to the Value column. One instance serves every row, so its text
        /// box and browse button are moved and re-registered per row as editing moves around the
        /// grid.
        /// </summary>
        class DataGridValueColumn : DataGridTextBoxColumn
        {
            GenericFeatureResourceEditor_old editor;
            /// <summary>
            /// Created once and parented to the grid; it is made visible only while an enumerable
            /// row is in edit.
            /// </summary>
            Button browseButton;
            /// <summary>
            /// Row last passed to Edit or Commit; the browse handler reads it to know which
            /// parameter the button belongs to.
            /// </summary>
            int currentEditRow;

            public int CurrentEditRow
            {
                get
                {
                    return currentEditRow;
                }
                set
                {
                    currentEditRow = value;
                }
            }

            /// <summary>
            /// Needs the editor's dataGridProperties to exist already, since the button is added to
            /// it; this holds because the constructor runs InitializeProperties, which builds this
            /// column, after InitializeComponent.
            /// </summary>
            public DataGridValueColumn(GenericFeatureResourceEditor_old editor) : base()
            {
                this.editor = editor;
                this.HeaderText = LocalizedStrings.GetString("GenericFeatureResourceEditor.Value");
                this.MappingName = COLUMN_VALUE;

                browseButton = new System.Windows.Forms.Button();
                browseButton.Text = "&...";
                browseButton.TextAlign = ContentAlignment.BottomCenter;
                browseButton.Width = 24;
                browseButton.BackColor = this.editor.BackColor;
                browseButton.Visible = false;
                // The click is routed to the editor's propertyGridBrowseButton_Click, which reads
                // CurrentEditRow to find the row the button was shown for.
                browseButton.Click += new EventHandler(this.editor.propertyGridBrowseButton_Click);
                // As a child of the grid the button uses grid-relative coordinates, the same space
                // as the bounds that Edit receives, so those bounds can be applied to it directly.
                this.editor.dataGridProperties.Controls.Add(browseButton);

                this.NullText = ""; // Show blank string instead of <null>

                // Strangely the updates to the text box do not appear to be committed when the cell
                // is left, so commit them at this stage.
                this.TextBox.Leave += new EventHandler(TextBox_Leave);
            }

            /// <summary>
            /// Runs each time a Value cell enters edit. The text box is shared by all rows, so it
            /// is first taken off the command handler and then registered again with a
            /// ConnectionPropertyChangeCommand for this row's property, which makes undo entries
            /// name the right parameter.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                // Remove the textbox from the command handler. It will be
                // re-added under a command that specifies the nature of the change
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(editor);
                commandHandler.DeregisterControl(this.TextBox);

                this.CurrentEditRow = rowNum;

                // Enumerable rows split the cell between text box and button: for bounds at X 150
                // with width 200 and a 24-pixel button, the button goes to X 326 and the text box
                // gets width 176.
                if (editor.IsEnumProperty(rowNum))
                {
                    int buttonWidth = this.browseButton.Width;
                    this.browseButton.Bounds = new Rectangle(bounds.X + bounds.Width - buttonWidth, bounds.Y, buttonWidth, bounds.Height);
                    this.browseButton.Visible = true;
                    base.Edit(source, rowNum, new Rectangle(bounds.X, bounds.Y, bounds.Width - buttonWidth, bounds.Height), readOnly, instantText, cellIsVisible);
                }
                else
                {
                    base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
                }

                // Register the text box to provide undo capabilities
                commandHandler.RegisterTextBoxControl(this.TextBox, new ConnectionPropertyChangeCommand(
                    editor.FeatureSource,
                    editor.dataTableProperties.Rows[rowNum][COLUMN_PROPERTY] as string,
                    null, // This get set when the control takes the focus (becomes the "old value")
                    LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeProperty")));
            }

            /// <summary>
            /// Records the row and hides the browse button for enumerable rows before the base
            /// class writes the text box value into the table.
            /// </summary>
            protected override bool Commit(CurrencyManager dataSource, int rowNum)
            {
                this.CurrentEditRow = rowNum;

                if (editor.IsEnumProperty(rowNum))
                {
                    this.browseButton.Visible = false;
                }

                return base.Commit(dataSource, rowNum);
            }

            /// <summary>
            /// Leaving the text box drops its registration, so later typing is not recorded against
            /// the row last edited; Edit registers it again when the next value cell is entered.
            /// </summary>
            void TextBox_Leave(object sender, EventArgs e)
            {
                CommandHandler.FindCommandHandler(editor).DeregisterControl(this.TextBox);
            }
        }



        /// <summary>
        /// Column names shared by the DataTable and the grid column styles' MappingName; the grid
        /// binds a column style only to a table column with the same name.
        /// </summary>
        const string COLUMN_PROPERTY = "Property";
        const string COLUMN_VALUE = "Value";
        /// <summary>
        /// Name of the DataTable and of its table style; the grid applies a style only to the table
        /// whose name equals the style's MappingName, and SetPropertiesValueColumnWidth looks the
        /// style up by this name.
        /// </summary>
        const string PROPERTIES = "Properties";
        /// <summary>
        /// Property name passed to SetPropertyCommand for the configuration document; the create
        /// and upload handlers also pass it as the value of the feature-source command.
        /// </summary>
        const string CONFIGURATIONDOCUMENT = "ConfigurationDocument";

        private System.Windows.Forms.Label labelProvider;
        private System.Windows.Forms.Label labelConnectionProperties;
        private System.Windows.Forms.DataGrid dataGridProperties;
        private System.Windows.Forms.Label labelDataFiles;
        private System.Windows.Forms.Panel panelDataFiles;
        private System.Windows.Forms.OpenFileDialog openFileDialogDataFilesUpload;
        /// <summary>
        /// Holds one row per connection parameter (name, value) and is the grid's DataSource; it is
        /// filled from FeatureSource.GetParameters and rebuilt whole when parameters are added or
        /// removed.
        /// </summary>
        private DataTable dataTableProperties;
        private System.Windows.Forms.LinkLabel linkLabelEditConfigurationFile;
        private System.Windows.Forms.LinkLabel linkLabelDownloadConfigurationFile;
        private System.Windows.Forms.LinkLabel linkLabelUploadConfigurationFile;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogDataFilesDownload;
        private System.Windows.Forms.SaveFileDialog saveFileDialogDataFileDownload;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.OpenFileDialog openFileDialogConfigurationFileUpload;
        private System.Windows.Forms.SaveFileDialog saveFileDialogConfigurationFileDownload;
        private System.Windows.Forms.LinkLabel linkLabelDeleteConfigurationFile;
        private System.Windows.Forms.LinkLabel linkLabelCreateConfigurationFile;
        private System.Windows.Forms.Label labelConfigurationFile;
        private System.Windows.Forms.Label labelDownloadConfigurationfile;
        private System.Windows.Forms.Label labelUploadConfigurationFile;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxProvider;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Button buttonVersion;
        private DataFilesEditControl dataFilesEditControl1;
        private TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// Shown only when supplemental spatial context infos exist; its visibility decides where
        /// testConnectionControl1 sits and how tall the configuration panel is.
        /// </summary>
        private SpatialContextCoordSysControl_old spatialContextCoordSysControl1;
        private CollapsiblePanel collapsiblePanelConfiguration;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl_old joinControl;
        private System.Windows.Forms.TextBox textBoxVersion;

        // True if an edit or create configuration file command has been run since the last
        // feature source change event, false otherwise
        bool configurationFileExists;

        //-------------------------------------------------------
        // Constructor and setup
        //-------------------------------------------------------
        public GenericFeatureResourceEditor_old(FeatureSourceEditor featureSourceEditor) : base(featureSourceEditor)
        {
            // Order matters here: InitializeComponent creates the grid that InitializeProperties
            // styles and binds, and InitializeProperties creates the table that
            // PopulateConnectionProperties fills further down.
            InitializeComponent();
            InitializeProperties();
            InitializeDataFiles();
            InitializeConfigurationFile();

            // Set up event handlers
            FeatureSource.FeatureSourceChanged += featureSource_FeatureSourceChanged;

            // Populate data gathered through FDO
            this.textBoxProvider.Text = FeatureSource.Provider;
            // Provider, long transaction and parameter changes made later by any command reach the
            // controls through featureSource_FeatureSourceChanged, subscribed just above.
            PopulateConnectionProperties();
            textBoxVersion.Text = GetLongTransactionText(FeatureSource.LongTransaction);


            // Buffered data
            FeatureSourceData.FeatureSourceDataChanged += featureSourceData_FeatureSourceDataChanged;

            // The spatial context edit control has this editor as its context
            spatialContextCoordSysControl1.SetContext(this, helpProvider.GetHelpKeyword(this));

            // The test connection has this editor as its context
            testConnectionControl1.SetContext(this);

            // Setup text and state of controls (besides those that are data-bound to controls from the properties collections)
            PopulateUsernamePassword();
            SetupConfigurationControls();
            // The spatial context control is shown only when the feature source has supplemental
            // spatial context infos; showing it also moves the test connection control down and
            // enlarges the configuration panel.
            ShowSpatialContextCoordSysControl(FeatureSource.GetSupplementalSpatialContextInfosCount() > 0);

            spatialContextCoordSysControl1.PopulateControls();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            joinControl.SetFeatureSource(FeatureSource);

            // Set the column size after all that size adjustment stuff to the grid after load.
            Application.Idle += new EventHandler(Application_Idle_SetGridColumnSize);
        }

        /// <summary>
        /// Fires on every application idle until the grid reports a positive width, then
        /// unsubscribes itself, so the column is sized exactly once; while the width is still zero
        /// the handler stays attached and tries again on the next idle.
        /// </summary>
        void Application_Idle_SetGridColumnSize(object sender, EventArgs e)
        {
            if (dataGridProperties != null)
            {
                Debug.Assert(dataGridProperties.Width > 0);
                if (dataGridProperties.Width > 0)
                {
                    Application.Idle -= Application_Idle_SetGridColumnSize;
                    SetPropertiesValueColumnWidth();
                }
            }
        }


        /// <summary>
        /// Hands the buffered data files collection to the data files control, which edits that
        /// collection rather than a separate list.
        /// </summary>
        protected void InitializeDataFiles()
        {
            this.dataFilesEditControl1.DataFilesBuffer = this.FeatureSourceData.DataFiles;
        }

        /// <summary>
        /// Clearing first makes this a full rebuild: rows follow the order GetParameters returns,
        /// and each string pair fills the Property and Value columns in the order they were added
        /// in InitializeProperties. With no parameters the grid ends up empty.
        /// </summary>
        protected void PopulateConnectionProperties()
        {
            this.dataTableProperties.Rows.Clear();
            foreach (NameValuePair nvp in this.FeatureSource.GetParameters())
            {
                this.dataTableProperties.Rows.Add(new string[] { nvp.Name, nvp.Value });
            }
        }

        /// <summary>
        /// Copies the buffered credentials into the text boxes; later changes come back through
        /// featureSourceData_FeatureSourceDataChanged.
        /// </summary>
        protected void PopulateUsernamePassword()
        {
            this.textBoxUsername.Text = this.FeatureSourceData.Username;
            this.textBoxPassword.Text = this.FeatureSourceData.Password;
        }

        /// <summary>
        /// Keeps the read-only fields and the grid in step with the feature source.
        /// ParameterUpdated expects Data to be a NameValuePair and rewrites only that row's value;
        /// change types not listed in the switch are ignored.
        /// </summary>
        void featureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceLongTransaction:
                    {
                        textBoxVersion.Text = GetLongTransactionText(FeatureSource.LongTransaction);
                        break;
                    }

                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceProvider:
                    {
                        textBoxProvider.Text = FeatureSource.Provider;
                        break;
                    }

                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    {
                        NameValuePair nvp = arg.Data as NameValuePair;
                        UpdateConnectionProperty(nvp.Name, nvp.Value);
                        break;
                    }

                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterRemoved:
                    {
                        // Can't just work out which row changed, insert or delete since a parameter is
                        // added after being changed and it's just simple to update everything. Also, 
                        // by using the UpdateConnectionProperty things are only modified if there is 
                        // a change.

                        UpdateConnectionProperty(null, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only StringChanged events are handled, and only the username, password and configuration
        /// document properties; anything else passes through without touching the controls.
        /// </summary>
        void featureSourceData_FeatureSourceDataChanged(EventArgs eventArgs)
        {
            if (eventArgs is FeatureSourceData.StringChanged)
            {
                FeatureSourceData.StringChanged stringChanged = eventArgs as FeatureSourceData.StringChanged;

				if (stringChanged != null)
				{
					switch (stringChanged.Property)
					{
						case FeatureSourceData.StringChanged.PropertyEnum.Username:
							{
								this.textBoxUsername.Text = stringChanged.NewValue;
							}
							break;

						case FeatureSourceData.StringChanged.PropertyEnum.Password:
							{
								this.textBoxPassword.Text = stringChanged.NewValue;
							}
							break;

						case FeatureSourceData.StringChanged.PropertyEnum.ConfigurationDocument:
							{
								// Any non-null document counts as existing and null as absent; the
								// property setter refreshes the links only when this flips.
								this.ConfigurationFileExists = (stringChanged.NewValue != null);
							}
							break;
					}
				}
            }
        }

        /// <summary>
        /// Ties the username and password boxes to SetPropertyCommand on the buffered data, so
        /// typing in them becomes undoable steps carrying the localized descriptions.
        /// </summary>
        protected override void RegisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            commandHandler.RegisterTextBoxControl(textBoxUsername, new SetPropertyCommand(FeatureSourceData, USERNAME_DATA_PROPERTY, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeUserName")));
            commandHandler.RegisterTextBoxControl(textBoxPassword, new SetPropertyCommand(FeatureSourceData, PASSWORD_DATA_PROPERTY, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangePassword")));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericFeatureResourceEditor_old));
            this.labelProvider = new System.Windows.Forms.Label();
            this.labelConnectionProperties = new System.Windows.Forms.Label();
            this.dataGridProperties = new System.Windows.Forms.DataGrid();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.panelDataFiles = new System.Windows.Forms.Panel();
            this.dataFilesEditControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.DataFilesEditControl();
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
            this.testConnectionControl1 = new TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.spatialContextCoordSysControl1 = new SpatialContextCoordSysControl_old();
            this.collapsiblePanelConfiguration = new CollapsiblePanel();
            this.collapsiblePanelJoin = new CollapsiblePanel();
            this.joinControl = new JoinControl_old();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridProperties)).BeginInit();
            this.panelDataFiles.SuspendLayout();
            this.collapsiblePanelConfiguration.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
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
            this.collapsiblePanelConfiguration.CollapsedSize = new System.Drawing.Size(712, 18);
            this.collapsiblePanelConfiguration.Controls.Add(this.spatialContextCoordSysControl1);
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
            this.collapsiblePanelConfiguration.UncollapsedSize = new System.Drawing.Size(712, 916);
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(712, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(712, 363);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // GenericFeatureResourceEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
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
            this.ResumeLayout(false);

        }

        #endregion


        /// <summary>
        /// Lays out the version row whenever the editor resizes: the version text box grows with
        /// the available width up to MisaLorStudio.MaxTextFieldWidth, the version button follows
        /// it, and the provider box is stretched to end where the button ends.
        /// </summary>
        void GenericFeatureResourceEditor_Resize(object sender, EventArgs e)
        {
            int buttonWidth = (this.VScroll) ? 38 : 21; // Visible scroll bar is 38 pixels, invisible is 21
            // Takes the larger of the current width and the scroll minimum, so the fields keep
            // their size while the view scrolls. Example: width 600, text box at X 150, a right
            // margin of 10 and no scroll bar give 600 - 150 - (10 + 21) = 419.
            int scrollWidthSpace = Math.Max(this.Width, this.AutoScrollMinSize.Width) - this.textBoxVersion.Location.X - (MisaLorStudio.TextFieldRightMargin + buttonWidth);

            this.textBoxVersion.Width = (scrollWidthSpace > MisaLorStudio.MaxTextFieldWidth) ? MisaLorStudio.MaxTextFieldWidth : scrollWidthSpace;

            int x = this.textBoxVersion.Location.X + this.textBoxVersion.Width + MisaLorStudio.BrowseButtonSpacing;
            this.buttonVersion.Location = new System.Drawing.Point(x, this.buttonVersion.Location.Y);
            // Uses the button's right edge after it was moved above, so the provider box lines up
            // with the end of the version row.
            this.textBoxProvider.Width = this.buttonVersion.Bounds.Right - this.textBoxProvider.Location.X;
        }

        protected void UpdateConnectionProperty(string name, string newValue)
        {
            DataRowCollection rowCollection = this.dataTableProperties.Rows;

            // With a null name, as sent for added or removed parameters, the rows are rebuilt from
            // the feature source. Otherwise rows are only rewritten when their value differs,
            // which keeps the grid from refreshing needlessly.
            if (name != null)
            {
                foreach (DataRow row in dataTableProperties.Rows)
                {
                    // Every row with the matching name is checked, as the loop does not stop at
                    // the first hit. A null newValue never equals the cell text, so it is always
                    // written.
                    if ((row[COLUMN_PROPERTY].ToString() == name) &&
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
        /// Builds the two-column table and the table style before binding, so the grid picks up the
        /// custom columns when the data source arrives.
        /// </summary>
        protected void InitializeProperties()
        {
            // Set up the data table to collect values
            this.dataTableProperties = new DataTable(PROPERTIES);
            DataColumn propertyColumn = new DataColumn(COLUMN_PROPERTY, typeof(string));
            this.dataTableProperties.Columns.Add(propertyColumn);
            DataColumn valueColumn = new DataColumn(COLUMN_VALUE, typeof(string));
            this.dataTableProperties.Columns.Add(valueColumn);
            // These two settings keep the grid from offering an empty add row or letting rows be
            // deleted, so the rows stay exactly the feature source's parameters.
            this.dataTableProperties.DefaultView.AllowNew = false;
            this.dataTableProperties.DefaultView.AllowDelete = false;

            // Set the properties grid to be bound to this data
            DataGridTableStyle tableStyle = new DataGridTableStyle();
            tableStyle.MappingName = GenericFeatureResourceEditor_old.PROPERTIES;
            tableStyle.AllowSorting = false;
            tableStyle.GridColumnStyles.Add(new DataGridPropertyColumn());
            // The property column is added first and the value column second;
            // SetPropertiesValueColumnWidth addresses them by index 0 and 1.
            tableStyle.GridColumnStyles.Add(new DataGridValueColumn(this));

            this.dataGridProperties.TableStyles.Add(tableStyle);

            // the DataSource set is after setting the tablestyle, to keep the datagrid from resetting
            this.dataGridProperties.DataSource = this.dataTableProperties;
        }

        /// <summary>
        /// Looks up the row's parameter name among the connection properties that the provider
        /// registry lists for the current provider on the site connection and returns that entry's
        /// Enumerable flag. It returns false when the provider is not found or no entry has that
        /// name. The lookup runs again on every Edit and Commit of a value cell.
        /// </summary>
        protected bool IsEnumProperty(int row)
        {
            string property = dataTableProperties.Rows[row][COLUMN_PROPERTY] as string;
            bool enumerable = false;

            object resourceInfo = ResourceControl.FindResourceControl(this).ResourceInfo;
            FeatureProviderRegistryFeatureProvider provider = FeatureSource.GetFeatureProvider(FeatureSource.Provider, MisaLorStudio.GetInstance().SiteConnection);
            if (provider != null)
            {
                foreach (FeatureProviderRegistryFeatureProviderConnectionProperty pr in provider.ConnectionProperties)
                {
                    if (pr.Name == property)
                    {
                        enumerable = pr.Enumerable;
                        break;
                    }
                }
            }

            return enumerable;
        }

        /// <summary>
        /// Gives the value column the width left after the property column, the row header and 4
        /// pixels, but never less than 150. Example: a 500-pixel grid with a 35-pixel row header
        /// gives 500 - 150 - 35 - 4 = 311; a 300-pixel grid would give 111, so 150 is used.
        /// </summary>
        protected void SetPropertiesValueColumnWidth()
        {
            DataGridTableStyle tableStyle = dataGridProperties.TableStyles[PROPERTIES];

            tableStyle.GridColumnStyles[1].Width = Math.Max(150,
                dataGridProperties.Width - tableStyle.GridColumnStyles[0].Width - dataGridProperties.RowHeaderWidth - 4);
        }

        /// <summary>
        /// Handles the browse button of an enumerable row. It uses the row recorded by the value
        /// column, builds a connection string for that parameter, and declines to query while the
        /// string still holds the username or password marker. Otherwise it fetches the parameter's
        /// values from the site, offers them with the current value, and on OK queues a
        /// ConnectionPropertyCommand with the choice. Any exception, including one from the site
        /// request, goes to FeatureSourceEditor.HandleError.
        /// </summary>
        void propertyGridBrowseButton_Click(object sender, EventArgs e)
        {
            try
            {
                // See which row is selected in the grid
                DataGridValueColumn dataGridNameColumn = (dataGridProperties.TableStyles[PROPERTIES].GridColumnStyles[COLUMN_VALUE]) as DataGridValueColumn;

                string property = dataTableProperties.Rows[dataGridNameColumn.CurrentEditRow][COLUMN_PROPERTY] as string;
                string oldValue = dataTableProperties.Rows[dataGridNameColumn.CurrentEditRow][COLUMN_VALUE] as string;

                // Obtain a connection string for the current data
                string connectionString = CreateConnectionString(property);

                // Can't get values if this is incomplete
                if (connectionString.Contains(UserUSERNAME))
                {
                    MessageBox.Show(LocalizedStrings.GetString("GenericFeatureResourceEditor.NeedUsername"));
                }
                else if (connectionString.Contains(UserPASSWORD))
                {
                    MessageBox.Show(LocalizedStrings.GetString("GenericFeatureResourceEditor.NeedPassword"));
                }
                else
                {
                    string[] values = FeatureSourceInfo.GetFdoConnectionPropertyValues(MisaLorStudio.GetInstance().SiteConnection, FeatureSource.Provider, property, connectionString);

                    SelectionListDialog dlg = new SelectionListDialog(property, helpProvider.GetHelpKeyword(this));
                    dlg.SetItems(values, oldValue);

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        CommandHandler.FindCommandHandler(this).AddCommand(new ConnectionPropertyCommand(
                            this.FeatureSource,
                            property,
                            dlg.Result,
                            LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeProperty")));
                    }
                }
            }
            catch (Exception exception)
            {
                // Push exception to the appropriate handling
                FeatureSourceEditor.HandleError(this, exception);
            }
        }

        #region Configuration file

        /// <summary>
        /// Sets the flag from the buffered document and then lays out the links; the direct call is
        /// needed because the setter skips SetupConfigurationControls when the value equals the
        /// field's default of false.
        /// </summary>
        protected void InitializeConfigurationFile()
        {
            this.ConfigurationFileExists = (FeatureSourceData.ConfigurationDocument != null);
            SetupConfigurationControls();
        }

        public bool ConfigurationFileExists
        {
            get
            {
               return this.configurationFileExists;
            }

            set
            {
                bool oldValue = this.configurationFileExists;
                this.configurationFileExists = value;

                // Only adjust configuration controls if there is a change, otherwise things
                // go out of step if the Create/Edit and Delete commands get repeated as a
                // result of undo/redo triggering data source changed events.
                if (oldValue != value)
                {
                    SetupConfigurationControls();
                }
            }
        }

        /// <summary>
        /// Opens the configuration editor seeded with the buffered document; only OK adds a
        /// command, which replaces the whole document with the edited text, and Cancel leaves the
        /// data untouched.
        /// </summary>
        private void linkLabelEditConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ConfigurationFileEditor configurationFileEditor = new ConfigurationFileEditor();
            configurationFileEditor.ConfigurationFile = this.FeatureSourceData.ConfigurationDocument;

            if (configurationFileEditor.ShowDialog() == DialogResult.OK)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(
                    this.FeatureSourceData,
                    CONFIGURATIONDOCUMENT,
                    configurationFileEditor.ConfigurationFile,
                    LocalizedStrings.GetString("GenericFeatureResourceEditor.EditConfiguration")));
            }
        }

        /// <summary>
        /// Runs two steps: a command setting the feature source's ConfigurationDocument property to
        /// CONFIGURATIONDOCUMENT, then a composite that sets the buffered document to a blank
        /// string and, if the editor dialog returns OK, to the edited text. Cancelling the dialog
        /// still leaves the blank-document command inside the composite.
        /// </summary>
        private void linkLabelCreateConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            string description = LocalizedStrings.GetString("GenericFeatureResourceEditor.CreateConfiguration");

            // Enforced (buffered) data is deleted by the first command, if it is in effect.
            // This would produce no change in the feature source XML document.
            commandHandler.AddCommand(new SetPropertyCommand(
                this.FeatureSource,
                CONFIGURATIONDOCUMENT,
                CONFIGURATIONDOCUMENT, // So undo sees the difference
                description));

            // Next add the command to create the changed document
            commandHandler.StartCompositeCommand(description);

            commandHandler.AddCommand(new SetPropertyCommand(
                this.FeatureSourceData,
                CONFIGURATIONDOCUMENT,
                "",
                description));

            ConfigurationFileEditor configurationFileEditor = new ConfigurationFileEditor();

            if (configurationFileEditor.ShowDialog() == DialogResult.OK)
            {
                commandHandler.AddCommand(new SetPropertyCommand(
                    this.FeatureSourceData,
                    CONFIGURATIONDOCUMENT,
                    configurationFileEditor.ConfigurationFile,
                    LocalizedStrings.GetString("GenericFeatureResourceEditor.EditConfiguration")));
            }

            // Reached on both the OK and cancel paths, so the composite opened above is always
            // closed.
            commandHandler.EndCompositeCommand();
        }

        /// <summary>
        /// Follows the create handler's pattern with null in both steps: the feature source
        /// property is cleared outside the composite and the buffered document is set to null
        /// inside it, which, once reported through StringChanged, turns ConfigurationFileExists
        /// false.
        /// </summary>
        private void linkLabelDeleteConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

            string description = LocalizedStrings.GetString("GenericFeatureResourceEditor.CreateConfiguration");

            // Enforced (buffered) data is deleted by the first command, if it is in effect.
            // This would produce no change in the feature source XML document.
            commandHandler.AddCommand(new SetPropertyCommand(
                this.FeatureSource,
                CONFIGURATIONDOCUMENT,
                null,
                description));

            // Next add the command to create the changed document
            commandHandler.StartCompositeCommand(description);

            commandHandler.AddCommand(new SetPropertyCommand(
                this.FeatureSourceData,
                CONFIGURATIONDOCUMENT,
                null,
                description));

            commandHandler.EndCompositeCommand();
        }

        /// <summary>
        /// Reads the chosen file whole as text and stores it through the same two-step sequence as
        /// the create handler, with the file contents taking the place of the dialog result.
        /// Cancelling the file dialog adds no commands.
        /// </summary>
        private void linkLabelUploadConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (openFileDialogConfigurationFileUpload.ShowDialog() == DialogResult.OK)
            {
                FileInfo file = new FileInfo(this.openFileDialogConfigurationFileUpload.FileName);
                StreamReader streamReader = file.OpenText();
                string fileContents = streamReader.ReadToEnd();
                streamReader.Close();

                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);

                string description = LocalizedStrings.GetString("GenericFeatureResourceEditor.UploadConfiguration");

                // Enforced (buffered) data is deleted by the first command, if it is in effect.
                // This would produce no change in the feature source XML document.
                commandHandler.AddCommand(new SetPropertyCommand(
                    this.FeatureSource,
                    CONFIGURATIONDOCUMENT,
                    CONFIGURATIONDOCUMENT, // So undo sees the difference
                    description));

                // Next add the command to create the changed document
                commandHandler.StartCompositeCommand(description);

                commandHandler.AddCommand(new SetPropertyCommand(
                    this.FeatureSourceData,
                    CONFIGURATIONDOCUMENT,
                    fileContents,
                    description));

                commandHandler.EndCompositeCommand();
            }
        }

        /// <summary>
        /// Writes the buffered document text to the chosen file. Any exception while opening or
        /// writing is turned into a warning message box owned by this editor, so nothing propagates
        /// to the caller.
        /// </summary>
        private void linkLabelDownloadConfigurationFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (saveFileDialogConfigurationFileDownload.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    FileInfo file = new FileInfo(this.saveFileDialogConfigurationFileDownload.FileName);
                    StreamWriter streamWriter = new StreamWriter(this.saveFileDialogConfigurationFileDownload.FileName);
                    streamWriter.Write(this.FeatureSourceData.ConfigurationDocument);
                    streamWriter.Close();
                }
                catch (Exception)
                {
                    FormsUtilities.AssertDialogOwner(this);
                    MessageBox.Show(this, LocalizedStrings.GetString("GenericFeatureResourceEditor.UnableToWriteFile"),
                        LocalizedStrings.GetString("GenericFeatureResourceEditor.SaveFailed"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Create and Edit are mutually exclusive, with exactly one visible; Delete and the
        /// download label and link are enabled only when a document exists. Upload is not touched
        /// here and stays usable in both states.
        /// </summary>
        protected void SetupConfigurationControls()
        {
            if (this.ConfigurationFileExists)
            {
                this.linkLabelCreateConfigurationFile.Visible = false;
                this.linkLabelEditConfigurationFile.Visible = true;
                this.linkLabelDeleteConfigurationFile.Enabled = true;
                this.labelDownloadConfigurationfile.Enabled = true;
                this.linkLabelDownloadConfigurationFile.Enabled = true;
            }
            else
            {
                this.linkLabelCreateConfigurationFile.Visible = true;
                this.linkLabelEditConfigurationFile.Visible = false;
                this.linkLabelDeleteConfigurationFile.Enabled = false;
                this.labelDownloadConfigurationfile.Enabled = false;
                this.linkLabelDownloadConfigurationFile.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Lets the user pick a long transaction from the names the site returns and queues a
        /// SetPropertyCommand on the feature source; textBoxVersion is then updated by the
        /// FeatureSourceLongTransaction change event rather than here.
        /// </summary>
        private void buttonVersion_Click(object sender, EventArgs e)
        {
            try
            {
                // Available items include the null item "(none)"
                string[] longTransactionChoices = GetLongTransactionNames();

                SelectionListDialog dlg = new SelectionListDialog(LocalizedStrings.GetString("GenericFeatureResourceEditor.LongTransaction"), helpProvider.GetHelpKeyword(this));
                dlg.SetItems(longTransactionChoices, this.textBoxVersion.Text);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // When selected, the dlg.Result will already be (none) for the null long transaction
                    CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(FeatureSource, LONGTRANSACTION, dlg.Result,
                        LocalizedStrings.GetString("GenericFeatureResourceEditor.UndoSelectLongTransaction")));
                }
            }
            catch (Exception exception)
            {
                // If the old site is used, then there will be a message in the stack trace containing MgInvalidOperationException
                bool exceptionHandled = false;

                // A WebException whose HTTP response has the status description
                // MgInvalidOperationException gets its own message; every other failure, including
                // a WebException with no HttpWebResponse, falls through to HandleError.
                if (exception is WebException)
                {
                    // If this is thrown when an unknown operation is requested, of the site type is server then
                    // the "extra" information will be in the Exception.Response.StatusDescription
                    WebException webException = exception as WebException;
                    HttpWebResponse response = webException.Response as HttpWebResponse;
                    if (response != null)
                    {
                        if (response.StatusDescription == "MgInvalidOperationException")
                        {
                            MessageBox.Show(this, LocalizedStrings.GetString("GenericFeatureResourceEditor.LongTransactionNotSupported"),
                                Application.ProductName, MessageBoxButtons.OK);
                            exceptionHandled = true;
                        }
                    }
                }

                // Push exception to the appropriate handling except...
                if (!exceptionHandled)
                {
                    FeatureSourceEditor.HandleError(this, exception);
                }
            }
        }

        /// <summary>
        /// Acts only when visibility actually changes, so repeated calls with the same value never
        /// shift the controls twice.
        /// </summary>
        private void ShowSpatialContextCoordSysControl(bool show)
        {
            if (this.spatialContextCoordSysControl1.Visible != show)
            {
                this.spatialContextCoordSysControl1.Visible = show;

                if(show == true)
                {
                    ShiftDownConnectionControl();
                }
                else
                {
                    ShiftUpTestConnectionControl();
                }
            }
        }

        /// <summary>
        /// Moves the test connection control up by the spatial context control's height plus 16
        /// pixels and shrinks the configuration panel by the same amount; for a 120-pixel control
        /// that is 136 pixels.
        /// </summary>
        private void ShiftUpTestConnectionControl()
        {
            const int extraSpace = 16;
            int distance = (this.spatialContextCoordSysControl1.Height + extraSpace);

            this.testConnectionControl1.SetBounds(testConnectionControl1.Location.X,
                                                  testConnectionControl1.Location.Y - distance,
                                                  testConnectionControl1.Width,
                                                  testConnectionControl1.Height);

            this.collapsiblePanelConfiguration.Height = this.collapsiblePanelConfiguration.Height - distance;
        }

        /// <summary>
        /// Both shift methods compute the distance the same way, so a show followed by a hide
        /// restores the original positions as long as the spatial context control's height has not
        /// changed in between.
        /// </summary>
        private void ShiftDownConnectionControl()
        {
            const int extraSpace = 16;
            int distance = (this.spatialContextCoordSysControl1.Height + extraSpace);

            this.testConnectionControl1.SetBounds(testConnectionControl1.Location.X,
                                                  testConnectionControl1.Location.Y + distance,
                                                  testConnectionControl1.Width,
                                                  testConnectionControl1.Height);

            this.collapsiblePanelConfiguration.Height = this.collapsiblePanelConfiguration.Height + distance;
        }


        public override bool SupportsSpatialContextControl
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// Undoable change of one feature source parameter, created when a value cell enters edit.
        /// Execute writes NewValue and Undo writes OldValue back through the feature source
        /// indexer, each after the base class step; a value that is not a string is written as null
        /// by the as casts.
        /// </summary>
        class ConnectionPropertyChangeCommand : DataCommand
        {
            private FeatureSource featureSource;
            private string property;

            /// <summary>
            /// featureSource[property] is read before the constructor body runs, so OldValue is the
            /// parameter's value at the moment the cell entered edit.
            /// </summary>
            public ConnectionPropertyChangeCommand(FeatureSource featureSource, string property, string newValue, string description) : base(newValue, featureSource[property], description)
            {
                this.featureSource = featureSource;
                this.property = property;
            }


            public override void Execute()
            {
                base.Execute();
                featureSource[property] = this.NewValue as string;
            }

            public override void Undo()
            {
                base.Undo();
                featureSource[property] = this.OldValue as string;
            }
        }
    }
}
