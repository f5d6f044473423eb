namespace Autodesk.Map.IM.Administrator.DocumentSettings {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Sys;
    using Autodesk.Map.IM.Data.Jobs3;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;
    using Autodesk.Map.IM.Data.UnitSupport;
    using Autodesk.Map.IM.Data.Util;
    using Autodesk.Map.IM.DataModel;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Forms.UserControls;
    using Autodesk.Map.IM.Forms.UserControls.SpatialSettings;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Tools.Extensions;
    using Autodesk.Map.IM.Update;
    using Autodesk.Map.IM.Update.Forms;
    using Autodesk.Map.IM.Update.Xml;
    using Autodesk.Map.IM.Update.Xml.Utils;
    using Autodesk.Map.IM.Util.Help;
    using JetBrains.Annotations;
    using log4net;
    using Application = Autodesk.Map.IM.Forms.Application;
    using Document = Autodesk.Map.IM.Forms.Document;
    using TaskDialog = Autodesk.Map.IM.Forms.Desktop.TaskDialog;
    using Version = Autodesk.Map.IM.Data.Version;
    using TabPage = System.Windows.Forms.TabPage;
    using ComboBox = System.Windows.Forms.ComboBox;
    using Control = System.Windows.Forms.Control;
    using Point = System.Drawing.Point;

    /// <summary>
    /// Class for the document settings form
    /// </summary>
    public class DocumentSettingsControl : UserControl {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()!.DeclaringType!);

        /// <summary>
        /// Data that is required to create a new document.
        /// </summary>
        private class TBConnectionRequiredData {
            /// <summary>
            /// The document setting of the new document.
            /// </summary>
            [NotNull]
            internal readonly IDocumentSettings DocumentSettings;

            /// <summary>
            /// A list of all plugins that should be registered in the new document.
            /// </summary>
            [NotNull]
            internal readonly List<DocumentStructureUpdatePlugIn> DocumentStructureUpdatePlugins;

            /// <summary>
            /// Initializes a new instance of the <see cref="TBConnectionRequiredData" /> class.
            /// </summary>
            /// <param name="documentSettings">The document settings.</param>
            /// <param name="documentStructureUpdatePlugins">A list of document structure update plugins.</param>
            internal TBConnectionRequiredData([NotNull] IDocumentSettings documentSettings,
                                              [NotNull] List<DocumentStructureUpdatePlugIn>
                                                  documentStructureUpdatePlugins) {
                DocumentSettings = documentSettings;
                DocumentStructureUpdatePlugins = documentStructureUpdatePlugins;
            }
        }

        #region Variables

        private const string listViewKeyCustom = "Custom";

        private ObjectContainer objContainer;

        private Application application;
        private Document document;
        private Autodesk.Map.IM.Data.Sys.Document sysDocument;
        private bool createUserFromNonTopobaseDocument;
        private bool initModulesRunning;

        private DatabaseSelectionControl selectionControl;

        private LoginControl loginControl;

        private DatabaseSettingsControl databaseSettingsControl;

        private MeasuringUnit? previousSelectedLengthUnit;

        #endregion

        #region Events

        internal event EventHandler Saved;
        internal event EventHandler Canceled;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSettingsControl" /> class.
        /// </summary>
        public DocumentSettingsControl() {
            InitializeComponent();

            btnBrowseDataModelFile.Image = ImageResources.Desktop.IconAsImage.Open;

            butOK.Enabled = true;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                foreach (object item in listViewModules.Items) {
                    if (item is ListViewItem lvi && lvi.Tag is IDisposable disposable) {
                        disposable.Dispose();
                    }
                }

                lineLabelCustomizedDataModel.Dispose();
                jobSettings.Dispose();
                spatialSettingsControl.Dispose();

                // We no longer need the finalizer to get called since we already disposed of this object.
                // This exists to get rid of a static code analysis warning (CA1816).
                GC.SuppressFinalize(this);
            }

            if (disposing && (components is not null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Prepare the form for editing an existing document.
        /// </summary>
        /// <param name="document">The document to be edited.</param>
        public void Init([NotNull] Document document) {
            if (document == null) {
                throw new ArgumentNullException(nameof(document));
            }

            this.document = document;
            Init(document.ApplicationObject, false);
        }

        /// <summary>
        /// Prepare the form for to create a new document with an already existing database user.
        /// </summary>
        /// <param name="application">The application object from which this document settings form was triggered.</param>
        /// <param name="userExists">Value indicating if the user already exists, or if it needs to be created.</param>
        public void Init([NotNull] Application application, bool userExists) {
            if (application is null) {
                throw new ArgumentNullException(nameof(application));
            }

            this.application = application;
            createUserFromNonTopobaseDocument = userExists;
            Init();
        }

        /// <summary>
        /// Creates all GUI components for the shown document.
        /// </summary>
        private void Init() {
            if (ParentForm is not null) {
                ParentForm.AcceptButton = butOK;
            }

            InitPcitureBoxImages();

            ConnectionIdentifier tbsysIdentifier = InitDatabases(Application.Connection.Identifier);

            InitUnitBoxes(Document == null);

            if (Document != null) {
                GetComboBox(MeasuringUnitType.Length, out MeasuringUnit defaultLengthUnit)!.Enabled = Document.Connection.DefaultCoordinateSystem == null;
            }

            InitGeometry(tbsysIdentifier);

            jobSettings.Init(Application, Document, Document is not null);

            InitModules();

            InitThema();

            this.spatialSettingsControl.Width = 458;
            this.spatialSettingsControl.SelectedCoordinateSystemChanged += new EventHandler<Autodesk.Map.IM.Forms.UserControls.SpatialSettings.SpatialSettingsControl.CoordinateSystemChangedEventArgs>(SelectedCoordinateSystemChanged);
            this.spatialSettingsControl.CoordinateSystemInformationLoaded += new EventHandler<Autodesk.Map.IM.Forms.UserControls.SpatialSettings.CoordinateSystemInformationLoadedEventArgs>(this.HandleCoordinateSystemInformationLoaded);

            if (createUserFromNonTopobaseDocument || Document != null) {
                loginControl.LoadConnectionIdentifierData(Document, DefaultDocumentName);
                loginControl.DisableControls(createUserFromNonTopobaseDocument, Document != null);
                selectionControl.Enabled = false;
            } else if (!string.IsNullOrEmpty(DefaultDocumentName) && DefaultConnectionIdentifer != null) {
                loginControl.LoadConnectionIdentifierData(DefaultDocumentName, DefaultConnectionIdentifer);
            }

            databaseSettingsControl?.DisableControls(Document is not null);

            if (Document != null) {
                databaseSettingsControl?.LoadDatabaseSettings(Document.Connection);
                butOK.Text = Properties.Resources.Save;
                butCancel.Text = Properties.Resources.Reset;
            }
        }

        private void HandleCoordinateSystemInformationLoaded(object sender, CoordinateSystemInformationLoadedEventArgs e) {
            if (e.Loaded) {
                return;
            }

            Autodesk.Map.IM.Forms.MessageBoxWithTextBoxForm.MessageBoxWithTextBoxButtons buttons = Autodesk.Map.IM.Forms.MessageBoxWithTextBoxForm.MessageBoxWithTextBoxButtons.Ok;
            string message = Properties.Resources.CSDictionaryNotLoaded;

            if (this.application is not null && this.application.Documents is not null) {
                if (this.application.Documents.Count == 0) {
                    buttons = Autodesk.Map.IM.Forms.MessageBoxWithTextBoxForm.MessageBoxWithTextBoxButtons.YesNo;
                    message = message + "\n" + Properties.Resources.CSContinueWithout;
                }
            }

            DialogResult result = Autodesk.Map.IM.Forms.MessageBoxWithTextBoxForm.Show(message, Properties.Resources.CSKnowledgeBaseLink + "\n\nhttp://www.kb.example/index.php?option=com_content&view=article&id=2822:from-topobase-2011-german-to-autocad-map-3d-2012-interruption-by-coordinate-system&catid=87:tb20xx-client&directory=25", Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, buttons);

            if (result != DialogResult.No) {
                return;
            }

            this.butOK.Enabled = false;
        }

        private void InitGeometry([NotNull] ConnectionIdentifier selectedIdentifier) {
            ISpatialSettings spatialSettings = Factory.GetInstance(selectedIdentifier).CreateSpatialSettings();

            this.spatialSettingsControl.BuildSpatialSettingsControl(spatialSettings);
            this.spatialSettingsControl.SetDimensionRadio(spatialSettings.Supports3D);

            if (Document != null) {
                this.spatialSettingsControl.LoadSpatialSettingsData(Document);
            }

            this.spatialSettingsControl.FillUpSRIDCombo(selectedIdentifier, DbaConnection);
        }

        private void InitModules() {
            this.initModulesRunning = true;

            try {
                listViewModules.BeginUpdate();

                listViewModules.Items.Clear();

                IEnumerable<DocumentStructureUpdatePlugIn> updatePlugInEnumerator = LoadModules();
                IEnumerator<DocumentStructureUpdatePlugIn> plugInEnumerator = updatePlugInEnumerator.GetEnumerator();

                listViewModules.Groups.Clear();
                listViewModules.Groups.Add(new ListViewGroup(CategoryType.Extension.ToString(), Properties.Resources.Extensions));
                listViewModules.Groups.Add(new ListViewGroup(CategoryType.Module.ToString(), Properties.Resources.Modules));
                listViewModules.Groups.Add(new ListViewGroup(listViewKeyCustom, Properties.Resources.ListViewGroup_CustomModulesExtensions));

                while (plugInEnumerator.MoveNext()) {
                    DocumentStructureUpdatePlugIn updatePlugIn = plugInEnumerator.Current!;

                    if (!string.IsNullOrEmpty(updatePlugIn.DataModelCodeText) && updatePlugIn.DataModelCode != null && updatePlugIn.IsVisible) {
                        bool isChecked = false;
                        if (Document != null) {
                            if (Document.Connection.Versions[updatePlugIn.DataModelCode] != null) {
                                isChecked = true;
                            }
                        } else {
                            isChecked = updatePlugIn.IsAppliedByDefault;
                        }

                        string groupIndex = updatePlugIn.Category().ToString();
                        if (updatePlugIn is FileXMLDocumentStructureUpdatePlugIn or MissingDocumentStructureUpdatePlugIn) {
                            groupIndex = listViewKeyCustom;
                        }

                        // A plugin whose data model code is already listed is skipped; AddModule
                        // logs the duplicate before throwing.
                        try {
                            AddModule(updatePlugIn, isChecked, listViewModules.Groups[groupIndex]!);
                        }
                        catch (PluginAlreadyLoadedException) {
                        }

                        // Checked modules push their preferred units into the unit boxes, so with
                        // several checked modules the one enumerated last wins for each unit type.
                        if (isChecked) {
                            foreach (UnitTypeDefinition unitDefinition in UnitTypeDefinitions.UnitTypeDefs()) {
                                if (updatePlugIn.GetPreferredUnit(unitDefinition.UnitType) is MeasuringUnit unit) {
                                    SetUnit(unitDefinition.UnitType, unit);
                                }
                            }
                        }
                    }
                }

                // Reset only on success; if loading throws, the flag stays set and later user
                // checks skip the compatibility check. The finally block only ends the list
                // update.
                this.initModulesRunning = false;
            } finally {
                listViewModules.EndUpdate();
            }
        }

        [NotNull]
        private ListViewItem AddModule([NotNull] DocumentStructureUpdatePlugIn documentStructureUpdatePlugIn, bool isChecked,
                                       [NotNull] ListViewGroup group) {
            try {
                // Data model codes must be unique in the list; the existing item's plugin type is
                // logged to show which two plugins clash.
                if (listViewModules.Items.OfType<ListViewItem>().TryGetFirst(out ListViewItem? item, lvi => ((DocumentStructureUpdatePlugIn)lvi.Tag).DataModelCode.Equals(documentStructureUpdatePlugIn.DataModelCode))) {
                    logger.ErrorFormat("The plugin ({0}) with the data model code \"{1}\" is already defined ({2})", documentStructureUpdatePlugIn.GetType().FullName, documentStructureUpdatePlugIn.DataModelCode, item.Tag.GetType().FullName);
                    throw new PluginAlreadyLoadedException(documentStructureUpdatePlugIn);
                }

                listViewModules.SuspendLayout();

                string? title = documentStructureUpdatePlugIn.DataModelCodeText;
                if (title != null && documentStructureUpdatePlugIn is MissingDocumentStructureUpdatePlugIn) {
                    title = string.Format(Properties.Resources.DataModelTemplateOfMissingModel, title);
                }

                ListViewItem moduleItem = new ListViewItem(new[] { title, documentStructureUpdatePlugIn.DataModelCode!.ToString() });
                moduleItem.Checked = isChecked;
                moduleItem.Tag = documentStructureUpdatePlugIn;
                moduleItem.Group = group;

                string reflocation = documentStructureUpdatePlugIn.GetType().Assembly.Location;
                if (documentStructureUpdatePlugIn is FileXMLDocumentStructureUpdatePlugIn plugInXml) {
                    reflocation = plugInXml.FileName;
                }

                string? toolTipText = null;

                // Building the tooltip may query the database or the plugin's versions; any
                // failure falls back to showing only the assembly or file location.
                try {
                    if (documentStructureUpdatePlugIn is MissingDocumentStructureUpdatePlugIn && Document is not null) {
                        Version? version = Document.Connection.Versions[documentStructureUpdatePlugIn.DataModelCode!];
                        if (version != null) {
                            toolTipText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ToolTipDataModelForMissingPlugIn, (!string.IsNullOrEmpty(version.ModuleName)) ? version.ModuleName : documentStructureUpdatePlugIn.DataModelCode!.ToString(), version.VersionNumber);
                        }
                    }
                    else if (documentStructureUpdatePlugIn.TBConnection != null) {
                        toolTipText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ToolTipDataModelForExistingPlugIn, reflocation, documentStructureUpdatePlugIn.GetLatestVersion());
                    }
                }
                catch {
                    // do not break, just do not show tooltips
                }

                if (string.IsNullOrEmpty(toolTipText)) {
                    toolTipText = reflocation;
                }

                moduleItem.ToolTipText = toolTipText;

                listViewModules.Items.Add(moduleItem);
                return moduleItem;
            }
            finally {
                listViewModules.ResumeLayout();
            }
        }

        [NotNull]
        private ConnectionIdentifier InitDatabases([NotNull] ConnectionIdentifier tbsysIdentifier) {
            ClearControl();

            selectionControl = new DatabaseSelectionControl();
            IList<ConnectionIdentifier> loadedDatabases = selectionControl.LoadDatabases(tbsysIdentifier);

            // Transfer server identifier of .tbsys to all other connections, so we don't
            // need to equip the .xml with that data
            foreach (ConnectionIdentifier connectionIdentifier in loadedDatabases) {
                // Only connections of the same database type as the system connection receive its
                // server identification.
                if (string.Equals(tbsysIdentifier.DatabaseType, connectionIdentifier.DatabaseType, StringComparison.Ordinal)) {
                    connectionIdentifier.SetServerIdentificator(tbsysIdentifier);
                }
            }

            // The selection control is only shown, and only reacts to selection, when more than
            // one database type is available and a new document is being created.
            if (loadedDatabases.Count > 1) {
                if (Document is null) {
                    selectionControl.DatabaseSelected += DatabaseSelected;
                }
                flowLayoutPanel.Controls.Add(selectionControl);
                selectionControl.Dock = DockStyle.Top;
                selectionControl.BringToFront();
            }

            ConnectionIdentifier selectedIdentifier;
            if (Document != null) {
                selectionControl.ConnectionIdentifier = Document.Connection.Identifier;
                selectedIdentifier = Document.Connection.Identifier;
            } else if (!string.IsNullOrEmpty(DefaultDocumentName) && DefaultConnectionIdentifer != null) {
                selectionControl.ConnectionIdentifier = DefaultConnectionIdentifer;
                selectedIdentifier = DefaultConnectionIdentifer;
            } else {
                // With no document and no default connection, the first loaded database is used,
                // so LoadDatabases must return at least one entry.
                selectedIdentifier = loadedDatabases[0];
            }

            LoadDatabase(selectedIdentifier);
            return selectedIdentifier;
        }

        private void ClearControl() {
            if (selectionControl != null && selectionControl.LoadedDatabases.Count > 1) {
                selectionControl.DatabaseSelected -= DatabaseSelected;
            }
            if (loginControl != null) {
                loginControl.DataModified -= DataModified;
            }

            flowLayoutPanel.Controls.Clear();
        }

        private void DatabaseSelected([NotNull] object sender, [NotNull] DatabaseSelectedEventArgs eventArgs) {
            flowLayoutPanel.Controls.Remove(this.loginControl);
            flowLayoutPanel.Controls.Remove(this.databaseSettingsControl);
            LoadDatabase(eventArgs.ConnectionIdentifier);
            InitGeometry(eventArgs.ConnectionIdentifier);
        }

        private void DataModified([NotNull] object sender, [NotNull] EventArgs eventArgs) {
            loginControl.ValidateConfirmationControlsAreEqual();
        }

        private void LoadDatabase([NotNull] ConnectionIdentifier connectionIdentifier) {
            flowLayoutPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            // The login control is rebuilt for every database switch; the document name typed so
            // far is carried over to the new control.
            string? firstDocumentCaption = loginControl?.DocumentName;
            loginControl = new LoginControl(Application.Connection);
            loginControl.BuildLoginControl(connectionIdentifier);
            loginControl.DataModified += DataModified;
            if (firstDocumentCaption != null && !string.Equals(loginControl.DocumentName, firstDocumentCaption)) {
                loginControl.DocumentName = firstDocumentCaption;
            }

            flowLayoutPanel.Controls.Add(loginControl);
            loginControl.Dock = DockStyle.Top;
            loginControl.BringToFront();

            databaseSettingsControl = new DatabaseSettingsControl();
            databaseSettingsControl.BuildDatabaseSettingsControl(connectionIdentifier, DbaConnection);
            // The database settings control is always built, because CreateNewDocument reads it,
            // but it is only shown for Oracle.
            if (connectionIdentifier.DatabaseType == "Oracle") {
                flowLayoutPanel.Controls.Add(databaseSettingsControl);
                databaseSettingsControl.Dock = DockStyle.Top;
                databaseSettingsControl.BringToFront();
            }

            flowLayoutPanel.ResumeLayout();
            tableLayoutPanel1.ResumeLayout();
            ResumeLayout();
        }

        private void InitPcitureBoxImages() {
            pictureBox1.Image = ImageResources.Desktop.IconAsImage.DocumentGeneralSettings;
            pictureBox2.Image = ImageResources.Desktop.IconAsImage.DocumentModuleSettings;
            pictureBox4.Image = ImageResources.Desktop.IconAsImage.DocumentUnitsSettings;
            pictureBox5.Image = ImageResources.Desktop.IconAsImage.DocumentSpatialSetting;
        }

        private void buttonDefaultUnits_Click([NotNull] object sender, [NotNull] EventArgs e) {
            InitUnitBoxes(true);
        }

        private void SelectedCoordinateSystemChanged(object sender, Autodesk.Map.IM.Forms.UserControls.SpatialSettings.SpatialSettingsControl.CoordinateSystemChangedEventArgs e) {
            if (e.LengthUnit is not null) {
                // Keeps the user's length unit from before the coordinate system forced one, so it
                // can be restored when a system without a length unit is chosen; only the first
                // forced change records it.
                if (!previousSelectedLengthUnit.HasValue) {
                    previousSelectedLengthUnit = GetUnit(MeasuringUnitType.Length);
                }

                SetUnit(MeasuringUnitType.Length, (MeasuringUnit)e.LengthUnit);
                var comboBox = GetComboBox(MeasuringUnitType.Length, out _);
                comboBox.Enabled = false;
            } else {
                if (previousSelectedLengthUnit is not null) {
                    SetUnit(MeasuringUnitType.Length, (MeasuringUnit)previousSelectedLengthUnit);
                    previousSelectedLengthUnit = null;
                }

                var comboBox = GetComboBox(MeasuringUnitType.Length, out _);
                comboBox.Enabled = true;
            }
        }

        /// <summary>
        /// Combo boxes that are disabled (the length unit fixed by a coordinate system) keep their
        /// items and selection.
        /// </summary>
        private void InitUnitBoxes(bool setDefaultValues) {
            foreach (UnitDefinition unitDef in UnitDefinitions.SortedUnitDefs()) {
                var comboBox = GetComboBox(unitDef.UnitType, out _);
                if (comboBox is not null && comboBox.Enabled) {
                    comboBox.Items.Clear();
                }
            }

            foreach (UnitDefinition unitDef in UnitDefinitions.SortedUnitDefs()) {
                if (unitDef.IsVisible) {
                    var comboBox = GetComboBox(unitDef.UnitType, out MeasuringUnit currentUnit)!;
                    if (comboBox is null || !comboBox.Enabled) {
                        continue;
                    }

                    comboBox.Items.Add(unitDef);

                    // When editing, the selection comes from the document's stored unit instead of
                    // the default.
                    if (!setDefaultValues) {
                        currentUnit = Document.Connection.GetUnit(unitDef.UnitType);
                    }

                    if (currentUnit == unitDef.Unit) {
                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                    }
                }
            }

            // A locked length box is not reset, so its default is remembered and applied once the
            // coordinate system no longer fixes the length unit.
            if (setDefaultValues) {
                var comboBox = GetComboBox(MeasuringUnitType.Length, out MeasuringUnit defaultLengthUnit);
                if (comboBox is not null && !comboBox.Enabled) {
                    previousSelectedLengthUnit = defaultLengthUnit;
                }
            }
        }

        [NotNull]
        private IEnumerable<DocumentStructureUpdatePlugIn> LoadModules() {
            Autodesk.Map.IM.Collections.Generic.HashSet<DMCodeNumber> currentDMCodes = new Autodesk.Map.IM.Collections.Generic.HashSet<DMCodeNumber>();
            ConnectionIdentifier connectionIdentifier = ConnectionIdentifier;
            List<DocumentStructureUpdatePlugIn> versions = new List<DocumentStructureUpdatePlugIn>();
            CommonNodeHelper commonNodeHelper = new CommonNodeHelper();
            Connection connection;
            if (Document is null) {
                connection = Application.Connection;
            } else {
                connection = Document.Connection;
            }

            IEnumerable<DocumentStructureUpdatePlugIn> allAvailableModules = UpdatePlugInHandler.GetUpdatePlugIns(connection as TBConnection, Application.Workspace.ID,
                commonNodeHelper, plugIn => plugIn.DataModelCode != null, ex => {
                    ShowErrorMessage(Properties.Resources.ExceptionTitleLoadModules, null, ex.Message, Properties.Resources.ExceptionTextAnInstanceOfThePlugIn0CannotBeCreatedPleaseCheckThe, ex.PlugInName);
                    return true;
                });

            // Plugins not available for this connection are disposed here, because only the
            // returned list is kept and disposed with the list items.
            foreach (DocumentStructureUpdatePlugIn updatePlugin in allAvailableModules) {
                if (updatePlugin.IsModuleAvailable(connectionIdentifier)) {
                    versions.Add(updatePlugin);
                    currentDMCodes.Put(updatePlugin.DataModelCode!);
                } else {
                    updatePlugin.Dispose();
                }
            }

            // Versions stored in the document without a locally loaded plugin become placeholder
            // plugins, so they stay listed and unchecking them can still remove their data model
            // information.
            if (Document is not null) {
                // Missing plugins:
                // versions that have are not found locally

                foreach (Version version in Document.Connection.Versions) {
                    if (version.DataModelCode is not null && !currentDMCodes.Contains(version.DataModelCode)) {
                        MissingDocumentStructureUpdatePlugIn missingPlugin = new MissingDocumentStructureUpdatePlugIn(version);
                        missingPlugin.TBConnection = Document.Connection;
                        missingPlugin.CommonNodeHelper = commonNodeHelper;
                        missingPlugin.Init();
                        versions.Add(missingPlugin);
                    }
                }
            }

            return versions;
        }

        [StringFormatMethod("args")]
        private TaskDialogResult ShowMessage([CanBeNull] string task, [CanBeNull] string contentText, TaskDialogButtons buttons, [NotNull] string mainInstruction, [CanBeNull] params object[] args) {
            string title = ProductInfo.CurrentProductName;
            if (!string.IsNullOrEmpty(task)) {
                title = title + " - " + task;
            }

            try {
                // Formatting is skipped when there are no arguments, so braces in a plain message
                // are not taken as placeholders.
                if (args is not null && args.Length != 0) {
                    // Should not throw exception, because mainInstruction internally is a fix text
                    mainInstruction = string.Format(CultureInfo.CurrentCulture, mainInstruction, args);
                }
            } catch {
                // do nothing, simply do not format
            }

            return TaskDialog.Show(this, mainInstruction, title, contentText, buttons, TaskDialogIcons.None, null);
        }

        [StringFormatMethod("args")]
        private void ShowErrorMessage([CanBeNull] string task, [CanBeNull] string contentText, [CanBeNull] string additionalInfo, [NotNull] string mainInstruction, [CanBeNull] params object[] args) {
            string title = ProductInfo.CurrentProductName;
            if (!string.IsNullOrEmpty(task)) {
                title = title + " - " + task;
            }

            try {
                if (args is not null && args.Length != 0) {
                    // Should not throw exception, because mainInstruction internally is a fix text
                    mainInstruction = string.Format(CultureInfo.CurrentCulture, mainInstruction, args);
                }
            } catch {
                // do nothing, simply do not format
            }

            TaskDialog.Show(this, mainInstruction, title, contentText, TaskDialogButtons.OK, TaskDialogIcons.Error, additionalInfo);
        }

        private bool Save() {
            if (!ValidateUserInput()) {
                return false;
            }

            try {
                IEnumerable<FileXMLDocumentStructureUpdatePlugIn> plugInsToSave = from item in listViewModules.Items.Cast<ListViewItem>()
                                                                                  select new { item, updatePlugIn = item.Tag as FileXMLDocumentStructureUpdatePlugIn }
                    into a
                                                                                  where a.updatePlugIn != null
                                                                                  select a.updatePlugIn;
#if FILE_BASED_XML_PLUGIN_STORE // this version's UpdatePlugInHandler has no store for file-based data models (its XML data models come from XmlBasedMultiStructureUpdatePlugIns)
                UpdatePlugInHandler.SaveFileBasedXmlStructureUpdatePlugIns(plugInsToSave);
#endif

                if (Document != null) {
                    EditExistingDocument();
                    return true;
                } else {
                    return CreateNewDocument();
                }
            } catch (Exception ex) {
                if (document != null && ex.HandleException(document, ProductInfo.CurrentProductName)) {
                    return false;
                }
                if (application != null && ex.HandleException(application, ProductInfo.CurrentProductName)) {
                    return false;
                }

                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(this, ex, false, true);
                return false;
            }
        }

        private void EditExistingDocument() {
            // SysDocument changes are collected and written once by Update further down.
            if (!string.Equals(Document.Name, loginControl.DocumentName)) {
                SysDocument.Name = loginControl.DocumentName;
            }

            ConnectionIdentifier connIdentifier = loginControl.CreateConnectionIdentifier();
            if (!Document.Connection.Identifier.Equals(connIdentifier)) {
                SysDocument.ConnectionIdentifier = connIdentifier;
            }

            List<DocumentStructureUpdatePlugIn> modulesForExtension = new List<DocumentStructureUpdatePlugIn>();
            foreach (ListViewItem item in listViewModules.CheckedItems) {
                var module = (DocumentStructureUpdatePlugIn)item.Tag;
                if (!Document.DMCodes.Contains(module.DataModelCode.ToString())) {
                    modulesForExtension.Add(module);
                }
            }

            // Unchecked modules that the document holds are removed before new ones are added.
            List<DocumentStructureUpdatePlugIn> modulesToUnload = new List<DocumentStructureUpdatePlugIn>();
            for (int i = 0; i < listViewModules.Items.Count; i++) {
                if (!listViewModules.Items[i].Checked) {
                    var module = (DocumentStructureUpdatePlugIn)listViewModules.Items[i].Tag;
                    if (Document.DMCodes.Contains(module.DataModelCode.ToString())) {
                        modulesToUnload.Add(module);
                    }
                }
            }

            RemoveModules(Document.Connection, modulesToUnload);
            CreateModules(Document.Connection, modulesForExtension);

            ApplyJobSettings();

            spatialSettingsControl.UpdateSpatialSettings(Document);

            bool recalcIM = false;
            foreach (var type in Enum.GetValues(typeof(MeasuringUnitType)).Cast<MeasuringUnitType>()) {
                var comboBox = GetComboBox(type, out _);
                if (comboBox is null || !comboBox.Enabled) {
                    continue;
                }
                MeasuringUnit unitSetInDocument = Document.Connection.GetUnit(type);
                MeasuringUnit unitChosen = GetUnit(type);
                if (unitChosen != unitSetInDocument) {
                    Document.Connection.UpdateMeasuringUnit(type, unitChosen, out recalcIM);

                    // The area unit has no combo box and follows the length unit; for example a
                    // length change also stores the area unit mapped to it.
                    if (type == MeasuringUnitType.Length) {
                        UnitDefinition areaDef = UnitDefinitions.GetAreaUnitDef(unitChosen);
                        Document.Connection.UpdateMeasuringUnit(MeasuringUnitType.Area, areaDef.Unit, out recalcIM);
                    } else if (type == MeasuringUnitType.Angle) {
                        // The default orientation is stored in the angular unit, so an angular
                        // change converts it with both azimuth origins at pi/2 and rounds to 8
                        // decimals so repeated conversions do not drift.
                        double orientation = Document.Connection.DefaultOrientation;
                        // azimuth -> cartesian
                        orientation = Conversion.BetweenAzimuths(orientation, unitSetInDocument, Math.PI / 2.0, unitChosen, Math.PI / 2.0);
                        // rounding to avoid differences after converting between units
                        orientation = Math.Round(orientation, 8);
                        Document.Connection.DefaultOrientation = orientation;
                    }
                }
            }

            if (SysDocument.Modified) {
                SysDocument.Update();
            }

            // The workspace is reopened so the changed document settings and modules take effect.
            string workspaceName = Application.Workspace.Name;
            Application.OpenWorkspace(workspaceName);
        }

        /// <summary>
        /// Applies the job setting.
        /// </summary>
        private void ApplyJobSettings() {
            try {
                jobSettings.SupendWarningPanel = true;
                bool jobStateChanged = false;
                bool jobRelevantChanges = false;
                bool jobStatusChanged = false;

                // NoGeometries with jobs enabled disables jobs; a
                // JobFeatureClassDisableNotPossibleException is reported and processing continues.
                if (Document.Connection.IsJobEnabled && jobSettings.FeatureLockingType == FeatureLockingType.NotJobEnabled) {
                    //Disable jobs
                    try {
                        using (StatusForm<object> statusForm = new StatusForm<object>(delegate(IStatusDisplay status, object[] parameters) {
                            Document.Connection.JobDisable(status);
                        })) {
                            statusForm.ShowDialog();
                        }
                    } catch (Forms.Desktop.StatusFormException ex) {
                        if (ex.InnerException is JobFeatureClassDisableNotPossibleException) {
                            ShowErrorMessage(Properties.Resources.ExceptionTitleApplyJobSettings, null, null, ex.Message);
                        } else {
                            throw;
                        }
                    }

                    jobStateChanged = true;
                } else {
                    if (!Document.Connection.IsJobEnabled && (jobSettings.FeatureLockingType == FeatureLockingType.OptimisticLocking || jobSettings.FeatureLockingType == FeatureLockingType.PessimisticLocking)) {
                        // The perimeter feature class chosen in the panel is read before enabling,
                        // since enabling jobs changes the feature classes.
                        FeatureClass oldPerimeterFc = jobSettings.PerimeterFeatureClass;
                        //Jobs enable && Perimeter FC exists
                        using (StatusForm<object> statusForm = new StatusForm<object>(delegate(IStatusDisplay status, object[] parameters) {
                            Document.Connection.JobEnable(jobSettings.FeatureLockingType, status);
                        })) {
                            statusForm.ShowDialog();
                        }

                        // If enabling did not make the chosen perimeter class job-enabled, the
                        // method stops before any perimeter, lock status or optimization step is
                        // saved.
                        if (oldPerimeterFc is not null && !oldPerimeterFc.IsJobEnabled) {
                            ShowErrorMessage(Properties.Resources.ExceptionTitleApplyJobSettings, null, null, Properties.Resources.PerimeterFcNotJobEnabled);
                            return;
                        }

                        foreach (FeatureClass fc in Document.Connection.FeatureClasses) {
                            // The perimeter class itself is skipped so it never gets itself as
                            // perimeter.
                            if (fc.IsJobEnabled && fc.PerimeterFeatureClassAllowed && !fc.Equals(oldPerimeterFc)) {
                                bool needsUpdate = false;
                                if (fc.PerimeterFeatureClass != null) {
                                    if (!fc.PerimeterFeatureClass.Equals(oldPerimeterFc)) {
                                        // only do anything if different from the base connection
                                        needsUpdate = true;
                                    }
                                } else if (oldPerimeterFc != null) {
                                    needsUpdate = true;
                                }

                                if (needsUpdate) {
                                    SetPerimeterFc(fc, oldPerimeterFc);
                                }

                                if (fc.JobBuffer != jobSettings.PerimeterBuffer) {
                                    fc.JobBuffer = jobSettings.PerimeterBuffer;
                                    fc.Update();
                                }
                            }
                        }

                        jobRelevantChanges = true;
                        jobStatusChanged = true;
                    } else if (Document.Connection.IsJobEnabled) {
                        if (Document.Connection.IsJobEnabled && Document.Connection.IsJobEnabled) {
                            foreach (FeatureClass job in Document.Connection.FeatureClasses) {
                                if (job.IsJobEnabled) {
                                    // Change Perimeter/Buffer
                                    if(job.PerimeterFeatureClassAllowed) {
                                        if (jobSettings.FeatureClassesToPerimFc.TryGetValue(job, out FeatureClass oldPerimeterFc)) {
                                            // A class mapped to itself means it has no perimeter,
                                            // so an existing one is cleared.
                                            if (!ReferenceEquals(job, oldPerimeterFc)) {
                                                if (job.PerimeterFeatureClass != oldPerimeterFc) {
                                                    jobStateChanged = true;
                                                    SetPerimeterFc(job, oldPerimeterFc);
                                                }
                                            } else {
                                                if (job.PerimeterFeatureClass  != null) {
                                                    jobStateChanged = true;
                                                    SetPerimeterFc(job, null);
                                                }
                                            }
                                        } else {
                                            if (job.PerimeterFeatureClass != null) {
                                                jobStateChanged = true;
                                                SetPerimeterFc(job, null);
                                            }
                                        }

                                        if (jobSettings.FeatureClassesToPerimBuffer.TryGetValue(job, out double perimFcBuffer)) {
                                            if (job.JobBuffer != perimFcBuffer) {
                                                job.JobBuffer = perimFcBuffer;
                                                job.Update();
                                            }
                                        }
                                    } else {
                                        if (job.PerimeterFeatureClass != null) {
                                            jobStateChanged = true;
                                            SetPerimeterFc(job, null);
                                        }
                                    }
                                }
                            }
                        }

                        jobStatusChanged = true;
                    }
                }

                if (jobStatusChanged) {
                    jobSettings.SaveJobLockStatus();
                }

                if (Document.Connection.IsJobEnabled) {
                    jobSettings.SaveJobClearHistoryStatus();
                }

                // Old perimeters are removed only after the perimeter assignments above are
                // written.
                if (jobStateChanged) {
                    Document.Connection.Jobs.RemoveOldPerimeters();
                }

                if (jobRelevantChanges) {
                    JobAdministration.JobAdministrationSupport jobAdministrationSupport = new JobAdministration.JobAdministrationSupport(Document.Connection);
                    jobAdministrationSupport.OptimizeDatabaseAfterJobStateChange();
                }
            } catch (Exception exception) {
                // Exceptions are rethrown unless the connection's handling says Ignore; ignored
                // ones are only shown.
                CanHandleExceptionResult canHandleException = exception.CanHandleException(Document.Connection);
                if (!canHandleException.Response.Test(Response.Ignore)) {
                    throw;
                }

                ShowErrorMessage(Properties.Resources.ExceptionTitleApplyJobSettings, null, null, exception.Message);
            } finally {
                jobSettings.SupendWarningPanel = false;
            }
        }

        /// <summary>
        /// Sets the perimeter fc for a given job featureclass.
        /// This method handles the exception, that fc contains no perimeter buffer rule definition
        /// </summary>
        private void SetPerimeterFc([NotNull] FeatureClass fc, [CanBeNull] FeatureClass perimeterFc) {
            if (fc is null) {
                throw new ArgumentNullException(nameof(fc));
            }

            try {
                // Assigning a class as its own perimeter is stored as no perimeter.
                if (fc != perimeterFc) {
                    fc.PerimeterFeatureClass = perimeterFc;
                } else {
                    fc.PerimeterFeatureClass = null;
                }

                fc.Update();
            } catch (JobPerimeterRuleDefinitonNotFoundException) {
                GenericDelegate invocationDelegate = delegate {
                    ShowErrorMessage(Properties.Resources.ExceptionTitleSetPerimeterFeatureClass, null, null, Properties.Resources.ExceptionMessageThePerimeterFeatureRuleOnFeatureClass0CannotBeFound, fc.Caption);
                };
                // Invoke shows the message on the UI thread, since this may run from a status form
                // worker.
                Invoke(invocationDelegate);
            }
        }

        /// <summary>
        /// Creates all needed objects for a new document in TB and the .tbsys XML
        /// </summary>
        /// <returns>true if the document has been created; false otherwise</returns>
        private bool CreateNewDocument() {
            try {
                if (DbaConnection != null && DbaConnection.IsOpen) {
                    // The status form runs CreateTbBackground with the parameters set below and
                    // rethrows its failures as StatusFormException.
                    using (StatusForm<object> statusForm = new StatusForm<object>(CreateTbBackground)) { //wirft exception, wenn erstellung nicht ausgeführt werden kann
                        List<DocumentStructureUpdatePlugIn> plugins = new List<DocumentStructureUpdatePlugIn>();
                        foreach (ListViewItem item in listViewModules.CheckedItems) {
                            var plugin = (DocumentStructureUpdatePlugIn)item.Tag;
                            plugins.Add(plugin);
                        }

                        statusForm.Status = string.Format(Properties.Resources.CreatingDocument, DocumentCaption);

                        IDocumentSettings documentSettings = Factory.GetInstance(ConnectionIdentifier).CreateDocumentSettings(DbaConnection);
                        documentSettings.DatabaseSettings = databaseSettingsControl.CreateDatabaseSettings();
                        documentSettings.SpatialSettings = spatialSettingsControl.CreateSpatialSettings();
                        documentSettings.DocumentName = DocumentCaption;
                        documentSettings.UnitSettings.LengthUnit = GetUnit(MeasuringUnitType.Length);
                        documentSettings.UnitSettings.AreaUnit = GetUnit(MeasuringUnitType.Area);
                        documentSettings.UnitSettings.AngularUnit = GetUnit(MeasuringUnitType.Angle);
                        documentSettings.UnitSettings.TemperatureUnit = GetUnit(MeasuringUnitType.Temperature);
                        documentSettings.UnitSettings.MassUnit = GetUnit(MeasuringUnitType.Mass);
                        documentSettings.UnitSettings.MassPerLengthUnit = GetUnit(MeasuringUnitType.MassPerLength);
                        documentSettings.UnitSettings.VolumeUnit = GetUnit(MeasuringUnitType.Volume);
                        documentSettings.UnitSettings.PressureUnit = GetUnit(MeasuringUnitType.Pressure);
                        documentSettings.UnitSettings.ForceUnit = GetUnit(MeasuringUnitType.Force);
                        documentSettings.UnitSettings.ForcePerLengthUnit = GetUnit(MeasuringUnitType.ForcePerLength);
                        documentSettings.UnitSettings.TorqueUnit = GetUnit(MeasuringUnitType.Torque);
                        documentSettings.UnitSettings.VoltageUnit = GetUnit(MeasuringUnitType.Voltage);
                        documentSettings.UnitSettings.CurrentUnit = GetUnit(MeasuringUnitType.Current);
                        documentSettings.UnitSettings.ResistanceUnit = GetUnit(MeasuringUnitType.Resistance);
                        documentSettings.UnitSettings.ConductivityUnit = GetUnit(MeasuringUnitType.Conductivity);
                        documentSettings.UnitSettings.ResistancePerLengthUnit = GetUnit(MeasuringUnitType.ResistancePerLength);
                        documentSettings.UnitSettings.PowerUnit = GetUnit(MeasuringUnitType.Power);
                        documentSettings.UnitSettings.EnergyUnit = GetUnit(MeasuringUnitType.Energy);
                        documentSettings.UnitSettings.ChargeUnit = GetUnit(MeasuringUnitType.Charge);
                        documentSettings.UnitSettings.CapacitanceUnit = GetUnit(MeasuringUnitType.Capacitance);
                        documentSettings.UnitSettings.InductanceUnit = GetUnit(MeasuringUnitType.Inductance);

                        TBConnectionRequiredData data = new TBConnectionRequiredData(documentSettings, plugins);

                        objContainer = new ObjectContainer();
                        statusForm.SetParameters(data, objContainer, jobSettings.FeatureLockingType);
                        statusForm.ShowDialog();
                        // Result protocol of CreateTbBackground: null means success, a string is
                        // an error message, anything else is a generic failure.
                        if (objContainer.O is null) {
                            return true;
                        } else if (objContainer.O is string errorMessage) {
                            ShowErrorMessage(Properties.Resources.ExceptionTitleCreateNewDocument, null, null, errorMessage);
                            return false;
                        } else {
                            ShowErrorMessage(Properties.Resources.ExceptionTitleCreateNewDocument, null, null, Properties.Resources.CreateDocumentError);
                            return false;
                        }
                    }
                }
            } catch (Forms.Desktop.StatusFormException ex) {
                ShowErrorMessage(Properties.Resources.ExceptionTitleCreateNewDocument, null, null, ex.InnerException.Message);
            }

            return false;
        }

        private void BtnBrowseDataModelFile_Click([NotNull] object sender, [NotNull] EventArgs e) {
            try {
                using (OpenFileDialog openFileDia = new OpenFileDialog()) {
                    openFileDia.Title = Properties.Resources.openFileTitle_SelectADataModelFile;
                    openFileDia.Filter = $@"{Properties.Resources.openFileExtensionFilterText_DataModelFile} (*.{VersionGraph.DefaultFileExtension})|*.{VersionGraph.DefaultFileExtension}";
                    openFileDia.FilterIndex = 0;
                    openFileDia.CheckFileExists = true;
                    openFileDia.AddExtension = true;
                    openFileDia.Multiselect = false;

                    if (openFileDia.ShowDialog(this) == DialogResult.Cancel) {
                        return;
                    }

                    if (!VersionGraph.TryLoadSimple(openFileDia.FileName, out IDataModelInfo dataModelInfo)) {
                        throw new StructureUpdateException(Properties.Resources.ExceptionTextInvalidFileSelectedNoValidIndustryModelFound);
                    }

                    ListViewItem existingItem = null;
                    bool replacePlugin = false;
                    foreach (ListViewItem item in listViewModules.Items) {
                        var plugin = (DocumentStructureUpdatePlugIn)item.Tag;
                        if (plugin.DataModelCode.Equals(dataModelInfo.DataModelCode)) {
                            existingItem = item;
                            // A listed module is replaced only if it is a missing placeholder or a
                            // file-based module with an older latest version; otherwise the loaded
                            // module is kept and selected.
                            replacePlugin = plugin is MissingDocumentStructureUpdatePlugIn ||
                                            (plugin is FileXMLDocumentStructureUpdatePlugIn && plugin.GetLatestVersion() < (VersionNumber)dataModelInfo.MaxVersion);
                            break;
                        }
                    }

                    if (replacePlugin) {
                        existingItem.Remove();
                        existingItem = null;
                    }

                    if (existingItem != null) {
                        // The loaded model info is not used when the module is already listed, so
                        // it is disposed here.
                        dataModelInfo.Dispose();

                        DocumentStructureUpdatePlugIn plugIn = (DocumentStructureUpdatePlugIn)existingItem.Tag;
                        lblDataModelFileDescriptionText.ForeColor = Color.Red;
                        lblDataModelFileDescriptionText.Font = new Font(lblDataModelFileDescriptionText.Font, FontStyle.Italic);
                        lblDataModelFileDescriptionText.Text = string.Format(Properties.Resources.errorMSG_TheModule01IsAlreadyLoadedPleaseSelectTheModuleInThe, plugIn.DataModelCodeText, plugIn.DataModelCode);

                        listViewModules.SelectedItems.Clear();
                        existingItem.Selected = true;
                        return;
                    }

                    FileXMLDocumentStructureUpdatePlugIn replacementPlugIn =
                        new FileXMLDocumentStructureUpdatePlugIn(dataModelInfo, openFileDia.FileName);
                    if (Document != null) {
                        replacementPlugIn.TBConnection = Document.Connection;
                    }

                    // The new plugin reuses the common node helper of a listed plugin, if any, so
                    // all plugins share one.
                    var commonNodeHelper = (from item in listViewModules.Items.Cast<ListViewItem>()
                        select new { item, updatePlugIn = item.Tag as DocumentStructureUpdatePlugIn }
                        into a
                        where a.updatePlugIn != null && a.updatePlugIn.CommonNodeHelper != null
                        select a.updatePlugIn.CommonNodeHelper).FirstOrDefault();
                    replacementPlugIn.CommonNodeHelper = commonNodeHelper ?? new CommonNodeHelper();
                    replacementPlugIn.Init();

                    lblDataModelFileDescriptionText.ForeColor = ForeColor;

                    string labelText;
                    if (replacePlugin) {
                        labelText = string.Format(Properties.Resources.msg_Replaced01WithANewVersion, replacementPlugIn.DataModelCodeText, replacementPlugIn.DataModelCode);
                    } else {
                        labelText = string.Format("{0} ({1})", replacementPlugIn.DataModelCodeText, replacementPlugIn.DataModelCode);
                    }

                    lblDataModelFileDescriptionText.Text = labelText;
                    lblDataModelFileDescriptionText.Font = new Font(lblDataModelFileDescriptionText.Font, FontStyle.Regular);
                    txtDataModelFile.Text = openFileDia.FileName;
                    this.toolTip1.SetToolTip(txtDataModelFile, openFileDia.FileName);

                    ListViewItem moduleItem = this.AddModule(replacementPlugIn, true, this.listViewModules.Groups[listViewKeyCustom]!);
                    moduleItem.Selected = true;
                    ListViewModules_Resize(null, null);
                    listViewModules.Refresh();
                }
            } catch (StructureUpdateException exc) {
                ShowErrorMessage(Properties.Resources.ExceptionTitleBrowseDataModelFile, null, null, exc.Message);
            }
        }

        private void ButOK_Click([NotNull] object sender, [NotNull] EventArgs e) {
            if (Save()) {
                Saved(null, null);
            }
        }

        private void ButCancel_Click([NotNull] object sender, [NotNull] EventArgs e) {
            Canceled(null, null);

            // Reset for an existing document reloads all controls from the document.
            if (Document is not null) {
                Init();
            }
        }

        private bool ValidateUserInput() {
            if (!loginControl.ValidateUserInput(true)) {
                SetFocusOnTabPage(tabPageDocument);
                return false;
            }

            if (!createUserFromNonTopobaseDocument && Document == null) {
                ConnectionIdentifier documentConnectionIdentifier = loginControl.CreateConnectionIdentifier();
                IDatabaseInfo databaseInfo = Factory.GetInstance(documentConnectionIdentifier).CreateDatabaseInfo(application.Connection);

                if (databaseInfo.UserExists(documentConnectionIdentifier)) {
                    SetFocusOnTabPage(tabPageDocument);

                    ShowErrorMessage(Properties.Resources.ExceptionTitleValidateUserInput, null, null, Properties.Resources.DocumentExists);
                    return false;
                }
            }

            Autodesk.Map.IM.Data.Sys.Documents documents = application.Connection.Documents;
            if (documents.Contains(loginControl.DocumentName)) {
                // A name match for the edited document itself is allowed, compared
                // case-insensitively.
                if (Document == null || !string.Equals(Document.Name, loginControl.DocumentName, StringComparison.OrdinalIgnoreCase)) {
                    SetFocusOnTabPage(tabPageDocument);

                    ShowErrorMessage(Properties.Resources.ExceptionTitleValidateUserInput, null, null, Properties.Resources.DocumentNameExists);
                    return false;
                }
            }

            if (!spatialSettingsControl.ValidateUserInput(out string errorMessage)) {
                SetFocusOnTabPage(tabPageGeometrySettings);
                if (!string.IsNullOrEmpty(errorMessage)) {
                    ShowErrorMessage(Properties.Resources.ExceptionTitleValidateUserInput, null, null, errorMessage);
                }

                return false;
            }

            return true;
        }

        private void SetFocusOnTabPage(TabPage tabPage) {
            foreach (ThemaItem item in listThema.Items) {
                if (string.Equals(item.Text, tabPage.Text)) {
                    listThema.SelectedItem = item;
                    break;
                }
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e) {
            if (Document == null) {
                HelpUtility.ShowDesktopHelp(this, Properties.Resources.Help_CreateIndustryModelForm);
            } else {
                HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_documentSettings);
            }
        }

        /// <summary>
        /// Validates that all selected plugins are compatible.
        /// </summary>
        private void ListViewModules_ItemCheck([NotNull] object sender, [NotNull] ItemCheckEventArgs e) {
            // Set while the list is filled from code, and while required modules are checked
            // automatically, so programmatic checks skip the compatibility dialogs.
            if (this.initModulesRunning) {
                return;
            }

            DocumentStructureUpdatePlugIn updatePlugIn = (DocumentStructureUpdatePlugIn)this.listViewModules.Items[e.Index].Tag;
            // Rejecting an incompatible or unwanted check is done by resetting e.NewValue to
            // e.CurrentValue inside the helper, so the helper must run before the preferred-unit
            // step below reads e.NewValue.
            this.CheckCompatibilityOfSelectedPlugIn(e, updatePlugIn, Properties.Resources.ModulNotCompatible);

            if (e.NewValue == CheckState.Checked && e.CurrentValue != e.NewValue) {
                DocumentStructureUpdatePlugIn currentUpdatePlugIn = updatePlugIn;
                foreach (var unitTypeDef in UnitTypeDefinitions.UnitTypeDefs()) {
                    if (currentUpdatePlugIn.GetPreferredUnit(unitTypeDef.UnitType) is MeasuringUnit unit) {
                        SetUnit(unitTypeDef.UnitType, unit);
                    }
                }
            }
        }

        private void ListViewModules_Resize([CanBeNull] object sender, [CanBeNull] EventArgs e) {
            try {
                listViewModules.SuspendLayout();

                colDataModelCode.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                //One pixel for each border
                colDataModelName.Width = listViewModules.ClientSize.Width - colDataModelCode.Width - 5;
            } finally {
                listViewModules.ResumeLayout();
            }
        }

        /// <summary>
        /// Checks that all selected plugins are compatible.
        /// </summary>
        private void CheckCompatibilityOfSelectedPlugIn([NotNull] ItemCheckEventArgs e, [NotNull] DocumentStructureUpdatePlugIn documentPlugIn,
                                                        [NotNull] string defaultErrorMessage) {
            List<DocumentStructureUpdatePlugIn> modulesAndExtensions = GetCheckedModulesAndExtensions();

            // Add or remove the current check state for the following steps
            if (e.NewValue == CheckState.Checked) {
                modulesAndExtensions.Add(documentPlugIn);
            } else if (e.NewValue == CheckState.Unchecked) {
                modulesAndExtensions.Remove(documentPlugIn);
            }

            //Nothing selected
            if (modulesAndExtensions.Count == 0) {
                return;
            }

            //Create dictionary for all contained plugIns
            Dictionary<DMCodeNumber, DocumentStructureUpdatePlugIn> allPlugInsDictionary =
                new Dictionary<DMCodeNumber, DocumentStructureUpdatePlugIn>(listViewModules.Items.Count);
            foreach (ListViewItem item in listViewModules.Items) {
                if (item == null) {
                    return;
                }

                DocumentStructureUpdatePlugIn plugin = (DocumentStructureUpdatePlugIn)item.Tag;
                // Dictionary.Add throws on a duplicate data model code; AddModule rejects
                // duplicates, so the list view is expected to hold each code once.
                allPlugInsDictionary.Add(plugin.DataModelCode!, plugin);
            }

            Stack<DocumentStructureUpdatePlugIn> missingRequirements = new Stack<DocumentStructureUpdatePlugIn>();
            // Breadth-first walk over RequiredDataModelCodes, so requirements of requirements are
            // collected too; the Contains tests stop a code from being queued twice, which also
            // ends the walk on cyclic requirements.
            Queue<DocumentStructureUpdatePlugIn> requirementsToCheck = new Queue<DocumentStructureUpdatePlugIn>(modulesAndExtensions);
            while (requirementsToCheck.Count > 0) {
                DocumentStructureUpdatePlugIn plugInToCheck = requirementsToCheck.Dequeue();
                if (plugInToCheck is XmlBasedDocumentStructureUpdatePlugIn xmlPlugIn) {
                    foreach (var requirement in xmlPlugIn.RequiredDataModelCodes) {
                        if (!allPlugInsDictionary.ContainsKey(requirement)) {
                            ShowErrorMessage(Properties.Resources.ExceptionTitleCheckCompatibility, null, null, Properties.Resources.ExceptionMessageTheRequiredModuleOrExtensionWithTheDataModelCode0Was, requirement);
                            return;
                        }

                        DocumentStructureUpdatePlugIn requirementPlugIn = allPlugInsDictionary[requirement];
                        if (!modulesAndExtensions.Contains(requirementPlugIn) && !missingRequirements.Contains(requirementPlugIn)) {
                            //New requirement to check
                            missingRequirements.Push(requirementPlugIn);
                            requirementsToCheck.Enqueue(requirementPlugIn);
                        }
                    }
                }
            }

            //All requirements that are not checked instantly are missing
            List<DocumentStructureUpdatePlugIn> checkedWithMissingRequiremnts =
                new List<DocumentStructureUpdatePlugIn>(modulesAndExtensions);
            checkedWithMissingRequiremnts.AddRange(missingRequirements);
            List<DocumentStructureUpdatePlugIn> selectedCheckedWithMissingRequiremnts =
                new List<DocumentStructureUpdatePlugIn>();
            foreach (DocumentStructureUpdatePlugIn plugin in checkedWithMissingRequiremnts) {
                // A plugin counts as needing requirements when it is compatible with the
                // requirements added but not without them; if it is incompatible even with them,
                // the pending check is reverted and the first reason is shown.
                bool compatibleIncludingRequirements = plugin.IsCompatible(checkedWithMissingRequiremnts, out string incompatibilityReason);
                bool compatibleWithoutRequirements = plugin.IsCompatible(modulesAndExtensions, out incompatibilityReason);
                if (compatibleIncludingRequirements && !compatibleWithoutRequirements) {
                    //Plugin is compatible if required plugins are checked
                    if (!modulesAndExtensions.Contains(documentPlugIn) && !selectedCheckedWithMissingRequiremnts.Contains(plugin)) {
                        //Only add required plugins if they are not selected
                        selectedCheckedWithMissingRequiremnts.Add(plugin);
                    }
                } else if (compatibleWithoutRequirements == false) {
                    //Incompatible
                    e.NewValue = e.CurrentValue;
                    if (string.IsNullOrEmpty(incompatibilityReason)) {
                        incompatibilityReason = defaultErrorMessage;
                    }

                    ShowErrorMessage(Properties.Resources.ExceptionTitleCheckCompatibility, null, null, incompatibilityReason);
                    return;
                }
            }

            //Show informations for missing plugIns
            if (missingRequirements.Count > 0) {
                if (selectedCheckedWithMissingRequiremnts.Count > 0) {
                    //Selected plugIn req from unselected plugIn that will be required then
                    List<string> missingPlugInsNames = new List<string>(selectedCheckedWithMissingRequiremnts.Count);
                    foreach (DocumentStructureUpdatePlugIn plugIn in selectedCheckedWithMissingRequiremnts) {
                        missingPlugInsNames.Add(string.Format("- {0} ({1})", plugIn.DataModelCodeText, plugIn.DataModelCode));
                    }

                    ShowErrorMessage(Properties.Resources.ExceptionTitleCheckCompatibility, string.Join("\n", missingPlugInsNames), null, Properties.Resources.ExceptionMessageThe0YouHaveChoosenToRemoveIsRequiredByOnOrMoreDataModels, documentPlugIn.DataModelCodeText);
                    e.NewValue = e.CurrentValue;
                    return;
                }

                //Message for required plugIns
                List<string> requiredPlugInsNames = new List<string>(missingRequirements.Count);
                foreach (DocumentStructureUpdatePlugIn plugIn in missingRequirements) {
                    requiredPlugInsNames.Add(string.Format("- {0} ({1})", plugIn.DataModelCodeText, plugIn.DataModelCode));
                }

                TaskDialogResult result = ShowMessage(Properties.Resources.ExceptionTitleCheckCompatibility, string.Join("\n", requiredPlugInsNames), TaskDialogButtons.Yes | TaskDialogButtons.No, Properties.Resources.The0DataModelRequiresTheFollowingDataModels1DoYouWant, documentPlugIn.DataModelCodeText);
                if (result == TaskDialogResult.No) {
                    e.NewValue = e.CurrentValue;
                    return;
                }
            }

            // Checking the missing requirements raises ItemCheck again for each one; the flag
            // makes those nested events return at once instead of re-running this check
            // recursively.
            try {
                initModulesRunning = true;

                while (missingRequirements.Count > 0) {
                    DocumentStructureUpdatePlugIn plugin = missingRequirements.Pop();
                    foreach (ListViewItem item in listViewModules.Items) {
                        if (item.Tag == plugin) {
                            item.Checked = true;
                        }
                    }
                }
            } finally {
                initModulesRunning = false;
            }
        }

        /// <summary>
        /// Gets all plugins that are checked, includes modules and extensions.
        /// </summary>
        /// <returns>All checked plugins.</returns>
        [NotNull]
        private List<DocumentStructureUpdatePlugIn> GetCheckedModulesAndExtensions() {
            List<DocumentStructureUpdatePlugIn> modulesAndExtensions = new List<DocumentStructureUpdatePlugIn>();

            foreach (ListViewItem item in listViewModules.CheckedItems) {
                modulesAndExtensions.Add((DocumentStructureUpdatePlugIn)item.Tag);
            }

            return modulesAndExtensions;
        }

        private void DocumentSettingsControl_Load([NotNull] object sender, [NotNull] EventArgs e) {
            listViewModules.Refresh();
            ListViewModules_Resize(null, null);
        }

        /// <summary>
        /// Method invoked by StatusForm; Creates a new Industry Model from scratch
        /// </summary>
        /// <param name="form">The status form that displays any unexpected messages.</param>
        /// <param name="parameters">The parameters that were defined within StatusForm.SetParameters.
        ///                  Should be of <see cref="TBConnectionRequiredData"/> type and 
        ///                  of <see cref="ObjectContainer"/> type in parameter index 2</param>
        private void CreateTbBackground([NotNull] IStatusDisplay form, [NotNull()] params object[] parameters) {
            TBConnectionRequiredData data = (TBConnectionRequiredData)parameters[0];
            ObjectContainer objectContainer = (ObjectContainer)parameters[1];
            FeatureLockingType featureLockingType = (FeatureLockingType)parameters[2];
            bool jobCreation = featureLockingType == FeatureLockingType.OptimisticLocking || featureLockingType == FeatureLockingType.PessimisticLocking;

            // Status steps: user creation, opening, modules and job enabling; the job step gets no
            // weight when jobs are not created.
            StatusDisplaySequence status = new StatusDisplaySequence(form, 10, 2, 1, (jobCreation) ? 5 : 0);
            try {
                status.NextTask();
                ConnectionIdentifier connectionIdentifier = loginControl.CreateConnectionIdentifier();
                IDataModelHandler dataModelHandler = DataModelFactory.GetInstance(connectionIdentifier).CreateDataModelHandler();
                using (TBConnection connection = new TBConnection(connectionIdentifier, DbaConnection)) {
                    // If the document user cannot be created, the partly created system user is
                    // deleted before reporting the error.
                    if (!dataModelHandler.CreateDocumentUser(DbaConnection, connectionIdentifier, data.DocumentSettings, status, null)) {
                        string internalErrorMessage = null;
                        dataModelHandler.DeleteSystemUser(DbaConnection!, connectionIdentifier, status, out internalErrorMessage);
                        objectContainer.O = Properties.Resources.CreateDocumentError;
                        return;
                    }

                    // This runs on the status form's worker, so the login control is updated
                    // through Invoke when needed.
                    if (this.loginControl.InvokeRequired) {
                        this.loginControl.Invoke(delegate () {
                            loginControl.LoadConnectionIdentifierData(data.DocumentSettings.DocumentName, connectionIdentifier);
                        });
                    } else {
                        loginControl.LoadConnectionIdentifierData(data.DocumentSettings.DocumentName, connectionIdentifier);
                    }

                    status.NextTask();

                    try {
                        connection.Open(status);
                    } catch (OpenTBConnectionFailedException exception) {
                        string fileName = string.Format(Properties.Resources.UnableToConnectToNewIndustryModel0, loginControl.DocumentName);
                        logger.Warn(fileName, exception);
                        objectContainer.O = fileName;
                        return;
                    }

                    status.NextTask();
                    if (data.DocumentStructureUpdatePlugins.Count > 0) {
                        CreateModules(connection, data.DocumentStructureUpdatePlugins);
                    }

                    status.NextTask();
                    if (jobCreation) {
                        connection.JobEnable(featureLockingType, status);
                    }

                    objectContainer.O = null;
                    return;
                }
            } catch (Autodesk.Map.IM.Exception.DbException.UserAlreadyExistsException) {
                objectContainer.O = string.Format(Properties.Resources.DatabaseUserExist, loginControl.DocumentName);
            }
        }

        private static void RemoveModules([NotNull] TBConnection connection, [NotNull] IEnumerable<DocumentStructureUpdatePlugIn> updatePlugins) {
            foreach (var updatePlugIn in updatePlugins) {
                if (updatePlugIn.TBConnection is null) {
                    updatePlugIn.TBConnection = connection;
                }

                updatePlugIn.DeleteDataModelCodeInformation();
            }
        }

        private static void CreateModules([NotNull] TBConnection connection, [NotNull] IEnumerable<DocumentStructureUpdatePlugIn> updatePlugins) {
            if (updatePlugins.Any()) {
                foreach (var updatePlugIn in updatePlugins) {
                    if (updatePlugIn.TBConnection is null) {
                        updatePlugIn.TBConnection = connection;
                    }

                    // Each module is added starting from version 0.0.0.
                    updatePlugIn.AddDataModelCodeInformation(new VersionNumber(0, 0, 0), (string)null);
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the application object.
        /// </summary>
        /// <value>The application object.</value>
        [NotNull]
        private Application Application {
            get {
                return application;
            }
        }

        /// <summary>
        /// Gets the document object (only, when init is called with a document object).
        /// </summary>
        /// <value>The document object.</value>
        [CanBeNull]
        private Document Document {
            get {
                return document;
            }
        }

        [CanBeNull]
        private Autodesk.Map.IM.Data.Sys.Document SysDocument {
            get {
                if (sysDocument == null && Document != null) {
                    sysDocument = Application.Workspace.Documents.GetDocumentByConnectionIdentifier(Document.Connection.Identifier);
                }

                return sysDocument;
            }
        }

        /// <summary>
        /// Gets or sets the default document name.
        /// </summary>
        /// <value>The default document name.</value>
        public string DefaultDocumentName {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default connection identifier.
        /// </summary>
        /// <value>The default connection identifier.</value>
        public ConnectionIdentifier DefaultConnectionIdentifer {
            get;
            set;
        }

        /// <summary>Gets the new document Topobase user (only if a new document user was created).</summary>
        /// <value>The new Topobase user.</value>
        [CanBeNull]
        [Obsolete("Use the ConnectionIdentifier property instead to create your own connection.", false)]
        public TBConnection NewTopobaseUser {
            get {
                if (objContainer != null) {
                    return (TBConnection)objContainer.O;
                }

                return null;
            }
        }

        [NotNull]
        private SysConnection DbaConnection {
            get {
                return Application.Connection;
            }
        }

        /// <summary>
        /// Gets the maximum length of the user name.
        /// </summary>
        /// <value>The maximum length of the user name.</value>
        [Obsolete("Please use the validation framework in tools instead", true)]
        public int MaxUserNameLength {
            get {
                return DbaConnection.MAX_NAME_LENGTH;
            }
        }

        #endregion

        #region Public Methods

        public void SetDefaultPropertyValue([NotNull] string propertyName, [CanBeNull] string propertyValue) {
            loginControl.SetDefaultPropertyValue(propertyName, propertyValue);
        }

        /// <summary>
        /// Gets or sets the topobase connection.
        /// </summary>
        [NotNull]
        public ConnectionIdentifier ConnectionIdentifier {
            get {
                return loginControl.CreateConnectionIdentifier();
            }
            set {
                loginControl.ConnectionIdentifier = value;
            }
        }

        /// <summary>
        /// Sets the document caption, to be used for reset
        /// </summary>
        [CanBeNull]
        public string DocumentCaption {
            get {
                return loginControl.DocumentName;
            }
            set {
                loginControl.DocumentName = value;
            }
        }

        [NotNull]
        public IDatabaseSettings DatabaseSettings {
            get {
                return databaseSettingsControl.CreateDatabaseSettings();
            }
        }

        /// <summary>Gets the selected CRS.</summary>
        [CanBeNull]
        public ICsDescription CoordinateSystem {
            get {
                return spatialSettingsControl.CreateSpatialSettings().CoordinateSystem;
            }
        }

        /// <summary>
        /// Returns null if propertyName is not found
        /// </summary>
        [CanBeNull]
        private static Object TryGetValue([NotNull] ISpatialSettings spatialSettings, [NotNull] string propertyName) {
            Type type = spatialSettings.GetType();
            System.Reflection.PropertyInfo propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo is not null) {
                return propertyInfo.GetValue(spatialSettings, null);
            }

            return null;
        }

        [NotNull]
        public ISpatialSettings SpatialSettings {
            get {
                return spatialSettingsControl.CreateSpatialSettings();
            }
        }

        public MeasuringUnit GetUnit(MeasuringUnitType type) {
            MeasuringUnit defaultUnit;
            var comboBox = GetComboBox(type, out defaultUnit);
            if (comboBox is null) {
                // Area and conductance have no combo box: area follows the length unit,
                // conductance follows the resistance unit, for example Ohm gives Siemens.
                switch (type) {
                    case MeasuringUnitType.Area: {
                        MeasuringUnit lengthUnit = GetUnit(MeasuringUnitType.Length);
                        return UnitDefinitions.GetAreaUnitDef(lengthUnit).Unit;
                    }
                    case MeasuringUnitType.Conductivity: {
                        switch (GetUnit(MeasuringUnitType.Resistance)) {
                            case MeasuringUnit.Milliohm:
                                return MeasuringUnit.Millisiemens;
                            case MeasuringUnit.Ohm:
                                return MeasuringUnit.Siemens;
                        }

                        break;
                    }
                }
            }

            if ((comboBox is not null) && (comboBox.SelectedIndex >= 0) && (comboBox.SelectedIndex < comboBox.Items.Count)) {
                UnitDefinition item = (UnitDefinition)comboBox.SelectedItem;
                return item.Unit;
            } else {
                return defaultUnit;
            }
        }

        public void SetUnit(MeasuringUnitType type, MeasuringUnit unit) {
            MeasuringUnit defaultUnit;
            var comboBox = GetComboBox(type, out defaultUnit);
            if (comboBox is null) {
                switch (type) {
                    // Area can only be set through a length unit whose area unit matches; for
                    // example a matching length unit is selected instead.
                    case MeasuringUnitType.Area: {
                        foreach (UnitDefinition unitDef in UnitDefinitions.UnitDefs(MeasuringUnitType.Length)) {
                            UnitDefinition areaUnitDef = UnitDefinitions.GetAreaUnitDef(unitDef);
                            if (areaUnitDef.Unit == unit) {
                                SetUnit(MeasuringUnitType.Length, unitDef.Unit);
                                return;
                            }
                        }
                        break;
                    }
                    case MeasuringUnitType.Conductivity: {
                        switch (GetUnit(MeasuringUnitType.Resistance)) {
                            case MeasuringUnit.Milliohm:
                            case MeasuringUnit.Ohm:
                                throw new ArgumentOutOfRangeException("type");
                        }
                        break;
                    }
                }

                throw new ArgumentOutOfRangeException("unit");
            }

            for (int i = 0; i < comboBox.Items.Count; i++) {
                UnitDefinition item = (UnitDefinition)comboBox.Items[i];
                if (item.Unit == unit) {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }

            throw new ArgumentOutOfRangeException("unit");
        }

        [CanBeNull]
        private ComboBox GetComboBox(MeasuringUnitType type, out MeasuringUnit defaultUnit) {
            // The default is the internal unit of the type, overridden for angle, energy and
            // temperature.
            defaultUnit = UnitTypeDefinitions.UnitTypeDef(type).InternalUnitDef.Unit;

            ComboBox cb;
            switch (type) {
                case MeasuringUnitType.Angle:
                    cb = cbAngularUnit;
                    defaultUnit = MeasuringUnit.DegreeCounterClockwise;
                    break;
                case MeasuringUnitType.Area:
                    cb = null;
                    break;
                case MeasuringUnitType.Capacitance:
                    cb = cbCapacitanceUnit;
                    break;
                case MeasuringUnitType.Charge:
                    cb = cbChargeUnit;
                    break;
                case MeasuringUnitType.Conductivity:
                    cb = null;
                    break;
                case MeasuringUnitType.Current:
                    cb = cbCurrentUnit;
                    break;
                case MeasuringUnitType.Energy:
                    cb = cbEnergyUnit;
                    defaultUnit = MeasuringUnit.Gigawatthour;
                    break;
                case MeasuringUnitType.Inductance:
                    cb = cbInductanceUnit;
                    break;
                case MeasuringUnitType.Length:
                    cb = cbLengthUnit;
                    break;
                case MeasuringUnitType.Mass:
                    cb = cbMassUnit;
                    break;
                case MeasuringUnitType.Power:
                    cb = cbPowerUnit;
                    break;
                case MeasuringUnitType.Pressure:
                    cb = cbPressureUnit;
                    break;
                case MeasuringUnitType.Resistance:
                    cb = cbResistanceUnit;
                    break;
                case MeasuringUnitType.Temperature:
                    cb = cbTemperatureUnit;
                    defaultUnit = MeasuringUnit.Celsius;
                    break;
                case MeasuringUnitType.Time:
                    cb = null;
                    break;
                // the unknown unit (this version lists it among the unit definitions) has no box
                case MeasuringUnitType.Unknown:
                    cb = null;
                    break;
                case MeasuringUnitType.Voltage:
                    cb = cbPotentialUnit;
                    break;
                case MeasuringUnitType.Volume:
                    cb = cbVolumeUnit;
                    break;
                case MeasuringUnitType.Force:
                    cb = this.cbForceUnit;
                    break;
                case MeasuringUnitType.ResistancePerLength:
                    cb = this.cbResistancePerLengthUnit;
                    break;
                case MeasuringUnitType.ForcePerLength:
                    cb = this.cbForcePerLengthUnit;
                    break;
                case MeasuringUnitType.MassPerLength:
                    cb = this.cbMassPerLengthUnit;
                    break;
                case MeasuringUnitType.Torque:
                    cb = this.cbTorqueUnit;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }

            return cb;
        }
        #endregion

        #region Private Methods

        private void InitThema() {
            if (listThema.Items.Count == 0) {
                foreach (TabPage page in tabControl1.TabPages) {
                    Control control = page.Controls[0];

                    // The jobs page is hidden when the connection does not support jobs, and the
                    // document page outside enterprise mode.
                    if (page.Text == this.tabPageJobs.Text && !application.Connection.SupportsJobs) {
                        continue;
                    }

                    if (page.Text == this.tabPageDocument.Text && !application.Connection.EnterpriseMode) {
                        continue;
                    }

                    listThema.Items.Add(new ThemaItem(control, page.Text));
                }
            }

            listThema.SelectedIndex = 0;
        }

        private void ListThema_DrawItem([NotNull] object sender, [NotNull] DrawItemEventArgs e) {
            Brush brush = Brushes.Black;

            int border = 10;
            bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            Point textLoc = new Point(e.Bounds.Left + border, e.Bounds.Top +
                                                              (e.Bounds.Height - e.Font.Height) / 2);
            SizeF stringSize = e.Graphics.MeasureString(listThema.Items[e.Index].ToString(),
                                                        e.Font);
            Rectangle boundsRect;
            // Long captions get a highlight as wide as the text so it is not clipped.
            if (stringSize.Width > e.Bounds.Width - 20) {
                boundsRect = new Rectangle(textLoc, new Size((int)stringSize.Width,
                                                             e.Font.Height));
            } else {
                boundsRect = new Rectangle(textLoc, new Size(e.Bounds.Width - border * 2,
                                                             e.Font.Height));
            }

            e.Graphics.FillRectangle(Brushes.White, e.Bounds);

            if (isSelected) {
                Rectangle rect = new Rectangle(boundsRect.X - 4, boundsRect.Y,
                                               boundsRect.Width + 8, boundsRect.Height);
                GraphicsPath path = GetRoundRectPath(rect, ControlHiPPIHelper.ReCalcValueUnderHiPPI(5));
                e.Graphics.FillPath(Brushes.LightGray, path);
            }

            e.Graphics.DrawString(listThema.Items[e.Index].ToString(), e.Font, brush,
                                  boundsRect.Left + 4, boundsRect.Top, StringFormat.GenericDefault);
        }

        [NotNull]
        internal GraphicsPath GetRoundRectPath([NotNull] RectangleF rect, float radius) {
            return GetRoundRectPath(rect.X, rect.Y, rect.Width, rect.Height, radius);
        }

        [NotNull]
        internal GraphicsPath GetRoundRectPath(float x, float y, float width, float height, float radius) {
            GraphicsPath path = new GraphicsPath();

            // Top line
            path.AddLine(x + radius, y, x + width - radius * 2, y);
            // Top right
            path.AddArc(x + width - radius * 2, y, radius * 2, radius * 2, 270, 90);

            // Right line
            path.AddLine(x + width, y + radius, x + width, y + height - radius * 2);
            // Bottom right
            path.AddArc(x + width - radius * 2, y + height - radius * 2, radius * 2, radius * 2, 0,
                        90);

            // Bottom line
            path.AddLine(x + width - radius * 2, y + height, x + radius, y + height);
            // Bottom left
            path.AddArc(x, y + height - radius * 2, radius * 2, radius * 2, 90, 90);

            // Left line
            path.AddLine(x, y + height - radius * 2, x, y + radius);
            // Top left
            path.AddArc(x, y, radius * 2, radius * 2, 180, 90);

            path.CloseFigure();
            return path;
        }

        private void ListThema_SelectedIndexChanged([NotNull] object sender, [NotNull] EventArgs e) {
            if (listThema.SelectedItems.Count > 0) {
                ThemaItem item = (ThemaItem)listThema.SelectedItem;
                Control control = item.Control;
                panelPlaceholder.Controls.Clear();
                panelPlaceholder.Controls.Add(control);
                control.Dock = DockStyle.Fill;
            }
        }
        #endregion

        #region Component Designer generated code

        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Panel panelList;
        private System.Windows.Forms.ListBox listThema;
        private System.Windows.Forms.Panel panelPlaceholder;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageDocument;
        private System.Windows.Forms.Panel panelGeneral;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TabPage tabPageModule;
        private System.Windows.Forms.Panel panelModules;
        private System.Windows.Forms.ListView listViewModules;
        private System.Windows.Forms.ColumnHeader colDataModelName;
        private System.Windows.Forms.ColumnHeader colDataModelCode;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblDataModelFileDescriptionText;
        private System.Windows.Forms.Label lblDataModelFileDescriptionLabel;
        private System.Windows.Forms.Button btnBrowseDataModelFile;
        private System.Windows.Forms.TextBox txtDataModelFile;
        private System.Windows.Forms.Label label1;
        private Autodesk.Map.IM.Forms.UserControls.LineLabel lineLabelCustomizedDataModel;
        private System.Windows.Forms.TabPage tabPageGeneralUnits;
        private System.Windows.Forms.Panel panelUnits;
        private System.Windows.Forms.ComboBox cbInductanceUnit;
        private System.Windows.Forms.Label lblPressure;
        private System.Windows.Forms.ComboBox cbCapacitanceUnit;
        private System.Windows.Forms.ComboBox cbChargeUnit;
        private System.Windows.Forms.ComboBox cbPressureUnit;
        private System.Windows.Forms.ComboBox cbEnergyUnit;
        private System.Windows.Forms.ComboBox cbPowerUnit;
        private System.Windows.Forms.ComboBox cbVolumeUnit;
        private System.Windows.Forms.ComboBox cbResistanceUnit;
        private System.Windows.Forms.ComboBox cbCurrentUnit;
        private System.Windows.Forms.Label lblVolume;
        private System.Windows.Forms.ComboBox cbPotentialUnit;
        private System.Windows.Forms.ComboBox cbMassUnit;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lblMass;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbTemperatureUnit;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbAngularUnit;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbLengthUnit;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TabPage tabPageGeometrySettings;
        private System.Windows.Forms.Panel panelSpatial;
        private System.Windows.Forms.TabPage tabPageJobs;
        private System.Windows.Forms.Panel panelJobs;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Button buttonDefaultUnits;
        private System.Windows.Forms.Panel panel1;
        private JobSettingsPanel jobSettings;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel flowLayoutPanel;
        private Autodesk.Map.IM.Forms.UserControls.SpatialSettings.SpatialSettingsControl spatialSettingsControl;
        private System.Windows.Forms.Label lblForce;
        private System.Windows.Forms.ComboBox cbForceUnit;
        private System.Windows.Forms.ComboBox cbResistancePerLengthUnit;
        private System.Windows.Forms.Label lblResistancePerLength;
        private System.Windows.Forms.Label lblForcePerLength;
        private System.Windows.Forms.ComboBox cbForcePerLengthUnit;
        private System.Windows.Forms.ComboBox cbMassPerLengthUnit;
        private System.Windows.Forms.Label lblMassPerLength;
        private System.Windows.Forms.ComboBox cbTorqueUnit;
        private System.Windows.Forms.Label lblTorque;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentSettingsControl));
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.panelList = new System.Windows.Forms.Panel();
            this.listThema = new System.Windows.Forms.ListBox();
            this.panelPlaceholder = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageDocument = new System.Windows.Forms.TabPage();
            this.panelGeneral = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label18 = new System.Windows.Forms.Label();
            this.flowLayoutPanel = new System.Windows.Forms.Panel();
            this.tabPageModule = new System.Windows.Forms.TabPage();
            this.panelModules = new System.Windows.Forms.Panel();
            this.listViewModules = new System.Windows.Forms.ListView();
            this.colDataModelName = new System.Windows.Forms.ColumnHeader();
            this.colDataModelCode = new System.Windows.Forms.ColumnHeader();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblDataModelFileDescriptionText = new System.Windows.Forms.Label();
            this.lblDataModelFileDescriptionLabel = new System.Windows.Forms.Label();
            this.btnBrowseDataModelFile = new System.Windows.Forms.Button();
            this.txtDataModelFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lineLabelCustomizedDataModel = new Autodesk.Map.IM.Forms.UserControls.LineLabel();
            this.label26 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.tabPageGeneralUnits = new System.Windows.Forms.TabPage();
            this.panelUnits = new System.Windows.Forms.Panel();
            this.cbResistancePerLengthUnit = new System.Windows.Forms.ComboBox();
            this.lblResistancePerLength = new System.Windows.Forms.Label();
            this.lblForcePerLength = new System.Windows.Forms.Label();
            this.cbForcePerLengthUnit = new System.Windows.Forms.ComboBox();
            this.lblForce = new System.Windows.Forms.Label();
            this.cbForceUnit = new System.Windows.Forms.ComboBox();
            this.buttonDefaultUnits = new System.Windows.Forms.Button();
            this.label31 = new System.Windows.Forms.Label();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label30 = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.cbInductanceUnit = new System.Windows.Forms.ComboBox();
            this.lblPressure = new System.Windows.Forms.Label();
            this.cbCapacitanceUnit = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cbChargeUnit = new System.Windows.Forms.ComboBox();
            this.cbPressureUnit = new System.Windows.Forms.ComboBox();
            this.cbEnergyUnit = new System.Windows.Forms.ComboBox();
            this.cbPowerUnit = new System.Windows.Forms.ComboBox();
            this.cbVolumeUnit = new System.Windows.Forms.ComboBox();
            this.cbResistanceUnit = new System.Windows.Forms.ComboBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.cbCurrentUnit = new System.Windows.Forms.ComboBox();
            this.lblVolume = new System.Windows.Forms.Label();
            this.cbPotentialUnit = new System.Windows.Forms.ComboBox();
            this.cbMassUnit = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblMass = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.cbTemperatureUnit = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cbAngularUnit = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbLengthUnit = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tabPageGeometrySettings = new System.Windows.Forms.TabPage();
            this.panelSpatial = new System.Windows.Forms.Panel();
            this.spatialSettingsControl = new Autodesk.Map.IM.Forms.UserControls.SpatialSettings.SpatialSettingsControl();
            this.label24 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.tabPageJobs = new System.Windows.Forms.TabPage();
            this.panelJobs = new System.Windows.Forms.Panel();
            this.jobSettings = new JobSettingsPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbMassPerLengthUnit = new System.Windows.Forms.ComboBox();
            this.lblMassPerLength = new System.Windows.Forms.Label();
            this.cbTorqueUnit = new System.Windows.Forms.ComboBox();
            this.lblTorque = new System.Windows.Forms.Label();
            this.panelList.SuspendLayout();
            this.panelPlaceholder.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageDocument.SuspendLayout();
            this.panelGeneral.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageModule.SuspendLayout();
            this.panelModules.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabPageGeneralUnits.SuspendLayout();
            this.panelUnits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.tabPageGeometrySettings.SuspendLayout();
            this.panelSpatial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.tabPageJobs.SuspendLayout();
            this.panelJobs.SuspendLayout();
            this.SuspendLayout();
            //
            // butOK
            //
            resources.ApplyResources(this.butOK, "butOK");
            this.butOK.Name = "butOK";
            this.butOK.Click += new System.EventHandler(this.ButOK_Click);
            //
            // butCancel
            //
            resources.ApplyResources(this.butCancel, "butCancel");
            this.butCancel.Name = "butCancel";
            this.butCancel.Click += new System.EventHandler(this.ButCancel_Click);
            //
            // buttonHelp
            //
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            //
            // panelList
            //
            resources.ApplyResources(this.panelList, "panelList");
            this.panelList.BackColor = System.Drawing.Color.White;
            this.panelList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelList.Controls.Add(this.listThema);
            this.panelList.Name = "panelList";
            //
            // listThema
            //
            this.listThema.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.listThema, "listThema");
            this.listThema.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listThema.FormattingEnabled = true;
            this.listThema.Name = "listThema";
            this.listThema.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ListThema_DrawItem);
            this.listThema.SelectedIndexChanged += new System.EventHandler(this.ListThema_SelectedIndexChanged);
            //
            // panelPlaceholder
            //
            resources.ApplyResources(this.panelPlaceholder, "panelPlaceholder");
            this.panelPlaceholder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPlaceholder.Controls.Add(this.tabControl1);
            this.panelPlaceholder.Name = "panelPlaceholder";
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.tabPageDocument);
            this.tabControl1.Controls.Add(this.tabPageModule);
            this.tabControl1.Controls.Add(this.tabPageGeneralUnits);
            this.tabControl1.Controls.Add(this.tabPageGeometrySettings);
            this.tabControl1.Controls.Add(this.tabPageJobs);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            //
            // tabPageDocument
            //
            this.tabPageDocument.BackColor = System.Drawing.Color.Transparent;
            this.tabPageDocument.Controls.Add(this.panelGeneral);
            resources.ApplyResources(this.tabPageDocument, "tabPageDocument");
            this.tabPageDocument.Name = "tabPageDocument";
            this.tabPageDocument.UseVisualStyleBackColor = true;
            //
            // panelGeneral
            //
            this.panelGeneral.BackColor = System.Drawing.SystemColors.Control;
            this.panelGeneral.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelGeneral, "panelGeneral");
            this.panelGeneral.Name = "panelGeneral";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // panel1
            //
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label18);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // pictureBox1
            //
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            //
            // label18
            //
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            //
            // flowLayoutPanel
            //
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            //
            // tabPageModule
            //
            this.tabPageModule.BackColor = System.Drawing.Color.Transparent;
            this.tabPageModule.Controls.Add(this.panelModules);
            resources.ApplyResources(this.tabPageModule, "tabPageModule");
            this.tabPageModule.Name = "tabPageModule";
            this.tabPageModule.UseVisualStyleBackColor = true;
            //
            // panelModules
            //
            resources.ApplyResources(this.panelModules, "panelModules");
            this.panelModules.BackColor = System.Drawing.SystemColors.Control;
            this.panelModules.Controls.Add(this.listViewModules);
            this.panelModules.Controls.Add(this.panel2);
            this.panelModules.Controls.Add(this.label26);
            this.panelModules.Controls.Add(this.label21);
            this.panelModules.Controls.Add(this.pictureBox2);
            this.panelModules.Name = "panelModules";
            //
            // listViewModules
            //
            resources.ApplyResources(this.listViewModules, "listViewModules");
            this.listViewModules.BackColor = System.Drawing.SystemColors.Control;
            this.listViewModules.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewModules.CheckBoxes = true;
            this.listViewModules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colDataModelName,
            this.colDataModelCode});
            this.listViewModules.FullRowSelect = true;
            this.listViewModules.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewModules.HideSelection = false;
            this.listViewModules.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewModules.Items")))});
            this.listViewModules.MultiSelect = false;
            this.listViewModules.Name = "listViewModules";
            this.listViewModules.ShowItemToolTips = true;
            this.listViewModules.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewModules.UseCompatibleStateImageBehavior = false;
            this.listViewModules.View = System.Windows.Forms.View.Details;
            this.listViewModules.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ListViewModules_ItemCheck);
            this.listViewModules.Resize += new System.EventHandler(this.ListViewModules_Resize);
            //
            // colDataModelName
            //
            resources.ApplyResources(this.colDataModelName, "colDataModelName");
            //
            // colDataModelCode
            //
            resources.ApplyResources(this.colDataModelCode, "colDataModelCode");
            //
            // panel2
            //
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.lblDataModelFileDescriptionText);
            this.panel2.Controls.Add(this.lblDataModelFileDescriptionLabel);
            this.panel2.Controls.Add(this.btnBrowseDataModelFile);
            this.panel2.Controls.Add(this.txtDataModelFile);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.lineLabelCustomizedDataModel);
            this.panel2.Name = "panel2";
            //
            // lblDataModelFileDescriptionText
            //
            resources.ApplyResources(this.lblDataModelFileDescriptionText, "lblDataModelFileDescriptionText");
            this.lblDataModelFileDescriptionText.Name = "lblDataModelFileDescriptionText";
            //
            // lblDataModelFileDescriptionLabel
            //
            resources.ApplyResources(this.lblDataModelFileDescriptionLabel, "lblDataModelFileDescriptionLabel");
            this.lblDataModelFileDescriptionLabel.Name = "lblDataModelFileDescriptionLabel";
            //
            // btnBrowseDataModelFile
            //
            resources.ApplyResources(this.btnBrowseDataModelFile, "btnBrowseDataModelFile");
            this.btnBrowseDataModelFile.Name = "btnBrowseDataModelFile";
            this.toolTip1.SetToolTip(this.btnBrowseDataModelFile, resources.GetString("btnBrowseDataModelFile.ToolTip"));
            this.btnBrowseDataModelFile.UseVisualStyleBackColor = true;
            this.btnBrowseDataModelFile.Click += new System.EventHandler(this.BtnBrowseDataModelFile_Click);
            //
            // txtDataModelFile
            //
            resources.ApplyResources(this.txtDataModelFile, "txtDataModelFile");
            this.txtDataModelFile.Name = "txtDataModelFile";
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // lineLabelCustomizedDataModel
            //
            resources.ApplyResources(this.lineLabelCustomizedDataModel, "lineLabelCustomizedDataModel");
            this.lineLabelCustomizedDataModel.LineColor = System.Drawing.Color.Black;
            this.lineLabelCustomizedDataModel.LineWidth = 1F;
            this.lineLabelCustomizedDataModel.Name = "lineLabelCustomizedDataModel";
            this.lineLabelCustomizedDataModel.Orientation = Autodesk.Map.IM.Forms.UserControls.LineLabel.LineOrientation.Horizontal;
            this.lineLabelCustomizedDataModel.TextColor = System.Drawing.SystemColors.ControlText;
            //
            // label26
            //
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            //
            // label21
            //
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            //
            // pictureBox2
            //
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            //
            // tabPageGeneralUnits
            //
            this.tabPageGeneralUnits.BackColor = System.Drawing.Color.Transparent;
            this.tabPageGeneralUnits.Controls.Add(this.panelUnits);
            resources.ApplyResources(this.tabPageGeneralUnits, "tabPageGeneralUnits");
            this.tabPageGeneralUnits.Name = "tabPageGeneralUnits";
            this.tabPageGeneralUnits.UseVisualStyleBackColor = true;
            //
            // panelUnits
            //
            resources.ApplyResources(this.panelUnits, "panelUnits");
            this.panelUnits.BackColor = System.Drawing.SystemColors.Control;
            this.panelUnits.Controls.Add(this.cbTorqueUnit);
            this.panelUnits.Controls.Add(this.lblTorque);
            this.panelUnits.Controls.Add(this.cbMassPerLengthUnit);
            this.panelUnits.Controls.Add(this.lblMassPerLength);
            this.panelUnits.Controls.Add(this.cbResistancePerLengthUnit);
            this.panelUnits.Controls.Add(this.lblResistancePerLength);
            this.panelUnits.Controls.Add(this.lblForcePerLength);
            this.panelUnits.Controls.Add(this.cbForcePerLengthUnit);
            this.panelUnits.Controls.Add(this.lblForce);
            this.panelUnits.Controls.Add(this.cbForceUnit);
            this.panelUnits.Controls.Add(this.buttonDefaultUnits);
            this.panelUnits.Controls.Add(this.label31);
            this.panelUnits.Controls.Add(this.panel10);
            this.panelUnits.Controls.Add(this.label30);
            this.panelUnits.Controls.Add(this.panel9);
            this.panelUnits.Controls.Add(this.cbInductanceUnit);
            this.panelUnits.Controls.Add(this.lblPressure);
            this.panelUnits.Controls.Add(this.cbCapacitanceUnit);
            this.panelUnits.Controls.Add(this.label23);
            this.panelUnits.Controls.Add(this.cbChargeUnit);
            this.panelUnits.Controls.Add(this.cbPressureUnit);
            this.panelUnits.Controls.Add(this.cbEnergyUnit);
            this.panelUnits.Controls.Add(this.cbPowerUnit);
            this.panelUnits.Controls.Add(this.cbVolumeUnit);
            this.panelUnits.Controls.Add(this.cbResistanceUnit);
            this.panelUnits.Controls.Add(this.pictureBox4);
            this.panelUnits.Controls.Add(this.cbCurrentUnit);
            this.panelUnits.Controls.Add(this.lblVolume);
            this.panelUnits.Controls.Add(this.cbPotentialUnit);
            this.panelUnits.Controls.Add(this.cbMassUnit);
            this.panelUnits.Controls.Add(this.label17);
            this.panelUnits.Controls.Add(this.label7);
            this.panelUnits.Controls.Add(this.label16);
            this.panelUnits.Controls.Add(this.lblMass);
            this.panelUnits.Controls.Add(this.label15);
            this.panelUnits.Controls.Add(this.label8);
            this.panelUnits.Controls.Add(this.label14);
            this.panelUnits.Controls.Add(this.cbTemperatureUnit);
            this.panelUnits.Controls.Add(this.label12);
            this.panelUnits.Controls.Add(this.label9);
            this.panelUnits.Controls.Add(this.label11);
            this.panelUnits.Controls.Add(this.cbAngularUnit);
            this.panelUnits.Controls.Add(this.label10);
            this.panelUnits.Controls.Add(this.cbLengthUnit);
            this.panelUnits.Controls.Add(this.label13);
            this.panelUnits.Name = "panelUnits";
            //
            // cbResistancePerLengthUnit
            //
            this.cbResistancePerLengthUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbResistancePerLengthUnit, "cbResistancePerLengthUnit");
            this.cbResistancePerLengthUnit.Name = "cbResistancePerLengthUnit";
            //
            // lblResistancePerLength
            //
            this.lblResistancePerLength.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblResistancePerLength, "lblResistancePerLength");
            this.lblResistancePerLength.Name = "lblResistancePerLength";
            //
            // lblForcePerLength
            //
            this.lblForcePerLength.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblForcePerLength, "lblForcePerLength");
            this.lblForcePerLength.Name = "lblForcePerLength";
            //
            // cbForcePerLengthUnit
            //
            this.cbForcePerLengthUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbForcePerLengthUnit, "cbForcePerLengthUnit");
            this.cbForcePerLengthUnit.Name = "cbForcePerLengthUnit";
            //
            // lblForce
            //
            this.lblForce.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblForce, "lblForce");
            this.lblForce.Name = "lblForce";
            //
            // cbForceUnit
            //
            this.cbForceUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbForceUnit, "cbForceUnit");
            this.cbForceUnit.Name = "cbForceUnit";
            //
            // buttonDefaultUnits
            //
            resources.ApplyResources(this.buttonDefaultUnits, "buttonDefaultUnits");
            this.buttonDefaultUnits.Name = "buttonDefaultUnits";
            this.buttonDefaultUnits.UseVisualStyleBackColor = true;
            this.buttonDefaultUnits.Click += new System.EventHandler(this.buttonDefaultUnits_Click);
            //
            // label31
            //
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            //
            // panel10
            //
            this.panel10.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            //
            // label30
            //
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            //
            // panel9
            //
            this.panel9.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            //
            // cbInductanceUnit
            //
            this.cbInductanceUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbInductanceUnit, "cbInductanceUnit");
            this.cbInductanceUnit.Name = "cbInductanceUnit";
            //
            // lblPressure
            //
            this.lblPressure.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPressure, "lblPressure");
            this.lblPressure.Name = "lblPressure";
            //
            // cbCapacitanceUnit
            //
            this.cbCapacitanceUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbCapacitanceUnit, "cbCapacitanceUnit");
            this.cbCapacitanceUnit.Name = "cbCapacitanceUnit";
            //
            // label23
            //
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            //
            // cbChargeUnit
            //
            this.cbChargeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbChargeUnit, "cbChargeUnit");
            this.cbChargeUnit.Name = "cbChargeUnit";
            //
            // cbPressureUnit
            //
            this.cbPressureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPressureUnit, "cbPressureUnit");
            this.cbPressureUnit.Name = "cbPressureUnit";
            //
            // cbEnergyUnit
            //
            this.cbEnergyUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbEnergyUnit, "cbEnergyUnit");
            this.cbEnergyUnit.Name = "cbEnergyUnit";
            //
            // cbPowerUnit
            //
            this.cbPowerUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPowerUnit, "cbPowerUnit");
            this.cbPowerUnit.Name = "cbPowerUnit";
            //
            // cbVolumeUnit
            //
            this.cbVolumeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbVolumeUnit, "cbVolumeUnit");
            this.cbVolumeUnit.Name = "cbVolumeUnit";
            //
            // cbResistanceUnit
            //
            this.cbResistanceUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbResistanceUnit, "cbResistanceUnit");
            this.cbResistanceUnit.Name = "cbResistanceUnit";
            //
            // pictureBox4
            //
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            //
            // cbCurrentUnit
            //
            this.cbCurrentUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbCurrentUnit, "cbCurrentUnit");
            this.cbCurrentUnit.Name = "cbCurrentUnit";
            //
            // lblVolume
            //
            this.lblVolume.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVolume, "lblVolume");
            this.lblVolume.Name = "lblVolume";
            //
            // cbPotentialUnit
            //
            this.cbPotentialUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPotentialUnit, "cbPotentialUnit");
            this.cbPotentialUnit.Name = "cbPotentialUnit";
            //
            // cbMassUnit
            //
            this.cbMassUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMassUnit, "cbMassUnit");
            this.cbMassUnit.Name = "cbMassUnit";
            //
            // label17
            //
            this.label17.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            //
            // label7
            //
            this.label7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            //
            // label16
            //
            this.label16.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            //
            // lblMass
            //
            this.lblMass.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblMass, "lblMass");
            this.lblMass.Name = "lblMass";
            //
            // label15
            //
            this.label15.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            //
            // label8
            //
            this.label8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            //
            // label14
            //
            this.label14.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            //
            // cbTemperatureUnit
            //
            this.cbTemperatureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTemperatureUnit, "cbTemperatureUnit");
            this.cbTemperatureUnit.Name = "cbTemperatureUnit";
            //
            // label12
            //
            this.label12.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            //
            // label9
            //
            this.label9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            //
            // label11
            //
            this.label11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            //
            // cbAngularUnit
            //
            this.cbAngularUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAngularUnit, "cbAngularUnit");
            this.cbAngularUnit.Name = "cbAngularUnit";
            //
            // label10
            //
            this.label10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            //
            // cbLengthUnit
            //
            this.cbLengthUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbLengthUnit, "cbLengthUnit");
            this.cbLengthUnit.Name = "cbLengthUnit";
            //
            // label13
            //
            this.label13.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            //
            // tabPageGeometrySettings
            //
            this.tabPageGeometrySettings.BackColor = System.Drawing.Color.Transparent;
            this.tabPageGeometrySettings.Controls.Add(this.panelSpatial);
            resources.ApplyResources(this.tabPageGeometrySettings, "tabPageGeometrySettings");
            this.tabPageGeometrySettings.Name = "tabPageGeometrySettings";
            this.tabPageGeometrySettings.UseVisualStyleBackColor = true;
            //
            // panelSpatial
            //
            this.panelSpatial.BackColor = System.Drawing.SystemColors.Control;
            this.panelSpatial.Controls.Add(this.spatialSettingsControl);
            this.panelSpatial.Controls.Add(this.label24);
            this.panelSpatial.Controls.Add(this.pictureBox5);
            resources.ApplyResources(this.panelSpatial, "panelSpatial");
            this.panelSpatial.Name = "panelSpatial";
            //
            // spatialSettingsControl
            //
            resources.ApplyResources(this.spatialSettingsControl, "spatialSettingsControl");
            this.spatialSettingsControl.Name = "spatialSettingsControl";
            //
            // label24
            //
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            //
            // pictureBox5
            //
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            //
            // tabPageJobs
            //
            this.tabPageJobs.Controls.Add(this.panelJobs);
            resources.ApplyResources(this.tabPageJobs, "tabPageJobs");
            this.tabPageJobs.Name = "tabPageJobs";
            this.tabPageJobs.UseVisualStyleBackColor = true;
            //
            // panelJobs
            //
            this.panelJobs.Controls.Add(this.jobSettings);
            resources.ApplyResources(this.panelJobs, "panelJobs");
            this.panelJobs.Name = "panelJobs";
            //
            // jobSettings
            //
            resources.ApplyResources(this.jobSettings, "jobSettings");
            this.jobSettings.Name = "jobSettings";
            this.jobSettings.SupendWarningPanel = false;
            //
            // cbMassPerLengthUnit
            //
            this.cbMassPerLengthUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbMassPerLengthUnit, "cbMassPerLengthUnit");
            this.cbMassPerLengthUnit.Name = "cbMassPerLengthUnit";
            //
            // lblMassPerLength
            //
            this.lblMassPerLength.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblMassPerLength, "lblMassPerLength");
            this.lblMassPerLength.Name = "lblMassPerLength";
            //
            // cbTorqueUnit
            //
            this.cbTorqueUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTorqueUnit, "cbTorqueUnit");
            this.cbTorqueUnit.Name = "cbTorqueUnit";
            //
            // lblTorque
            //
            this.lblTorque.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblTorque, "lblTorque");
            this.lblTorque.Name = "lblTorque";
            //
            // DocumentSettingsControl
            //
            this.Controls.Add(this.panelList);
            this.Controls.Add(this.panelPlaceholder);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butCancel);
            this.Name = "DocumentSettingsControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DocumentSettingsControl_Load);
            this.panelList.ResumeLayout(false);
            this.panelPlaceholder.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageDocument.ResumeLayout(false);
            this.panelGeneral.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageModule.ResumeLayout(false);
            this.panelModules.ResumeLayout(false);
            this.panelModules.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tabPageGeneralUnits.ResumeLayout(false);
            this.panelUnits.ResumeLayout(false);
            this.panelUnits.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.tabPageGeometrySettings.ResumeLayout(false);
            this.panelSpatial.ResumeLayout(false);
            this.panelSpatial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.tabPageJobs.ResumeLayout(false);
            this.panelJobs.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
