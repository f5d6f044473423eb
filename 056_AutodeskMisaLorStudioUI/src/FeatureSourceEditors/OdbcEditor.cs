using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.Site;
using System.IO;
using System.Globalization;
using Autodesk.Gis.CoordinateSystems;
using System.Xml.Serialization;
using System.Xml;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// ODBC specific Feature Source Editor
    /// </summary>
    public class OdbcEditor : CustomEditorBase
    { 
        #region Constants

        // Destination FeatureSource Properties (their names are dictated by their intended usage in MisaLor, i.e. cannot be changed)
        private const string DATASOURCENAME = "DataSourceName";
        /// <summary>
        /// The user id and password property names on the FeatureSource. The constructor binds the
        /// credentials control to them, and UsesCredentials treats credentials as enabled only when
        /// both are non-null. A change to either raises FeatureSourceChanged, which refreshes the
        /// source UI and clears the test result.
        /// </summary>
        private const string USERID = "UserId";
        private const string PASSWORD = "Password";
        /// <summary>
        /// FDO connection property - connection string
        /// </summary>
        public const string CONNECTIONSTRING = "ConnectionString";
        private const string SCHEMAFILE = "SchemaFile";
        /// <summary>
        /// Name of the FeatureSource property that marks a configuration document. Commands that
        /// edit geometry or keys first set it to "config" when it is still null, and the coordinate
        /// system controls are enabled only while it is non-null.
        /// </summary>
        private const string CONFIGURATION = "ConfigurationDocument";
        /// <summary>
        /// Initialize writes "FALSE" to this property for every new feature source, whichever
        /// connection type the preference selects.
        /// </summary>
        private const string GENERATEDEFAULTGEOMETRYPROPERTY = "GenerateDefaultGeometryProperty";

        // OdbcConfig properties
        private const string PROPERTY_FEATURECLASS_SPECIFYGEOMETRY = "SpecifyGeometry";
        /// <summary>
        /// Property names on OdbcConfig.OFeatureClass written by SetPropertyCommand.
        /// IsUsedByGeometry and ColumnChanged compare against these exact strings to tell which
        /// coordinate is being edited, so the three must stay distinct.
        /// </summary>
        private const string PROPERTY_FEATURECLASS_XPOSITION = "XColumn";
        private const string PROPERTY_FEATURECLASS_YPOSITION = "YColumn";
        private const string PROPERTY_FEATURECLASS_ZPOSITION = "ZColumn";
        /// <summary>
        /// Property on each OdbcConfig.OProperty that the key fields dialog changes, with one
        /// SetPropertyCommand per property whose value differs.
        /// </summary>
        private const string PROPERTY_PROPERTY_ISKEY = "IsKey";

        /// <summary>
        /// Set to "Geometry" on the feature class when geometry is first specified for a table; no
        /// control in this editor changes it.
        /// </summary>
        private const string PROPERTY_GEOMETRYPROPERTYNAME = "GeometryPropertyName";

        // Other Properties
        private const string PROPERTY_EXTERNALFILE = "ExternalFile";
        /// <summary>
        /// These three match this editor's own ExternalFile, DatabaseType and Connection properties
        /// and are used with the editor as the command target, so executing or undoing such a
        /// command goes through those setters, which refresh the source UI.
        /// </summary>
        private const string PROPERTY_DATABASETYPE = "DatabaseType";
        private const string PROPERTY_CONNECTION = "Connection";
        /// <summary>
        /// Property on the OdbcConfig object holding the coordinate system WKT. It is set by the
        /// selector dialog, or from the default preference when geometry is first specified.
        /// </summary>
        private const string PROPERTY_COORDINATESYSTEM = "CoordinateSystem";

        // DataTable table, column and field names
        private const string GEOMETRYPROPERTIES = "GeometryProperties";
        /// <summary>
        /// Column names of the grid's backing table, used as MappingName by the column styles. The
        /// X, Y and Z names also reach ColumnChanged as the geomPart argument, and
        /// DataGridCoordinateColumn compares its MappingName against the literal "ZColumn".
        /// </summary>
        private const string COLUMN_SPECIFYGEOMETRY = "SpecifyGeometry";
        private const string COLUMN_TABLE = "Table";
        private const string COLUMN_KEYFIELDS = "KeyFields";
        private const string COLUMN_XCOLUMN = "XColumn";
        private const string COLUMN_YCOLUMN = "YColumn";
        private const string COLUMN_ZCOLUMN = "ZColumn";

        /// <summary>
        /// Placeholder that GetUnknownDriverConnectionString replaces with the file path.
        /// </summary>
        private const string FILE_PARAM = "%FILE%";
        /// <summary>
        /// Fallback used when no driver template applies. ConnectionStringPossible treats any
        /// string whose text before the first '}' equals this template's, that is one starting with
        /// "Driver={Unknown", as not yet connectable.
        /// </summary>
        private const string DEFAULT_CONNECTIONSTRING_TEMPLATE = "Driver={Unknown};Dbq=%FILE%;";

        #endregion

        #region Enums
        /// <summary>
        /// Type of database connection
        /// </summary>
        public enum ConnectionType
        {
            /// <summary>
            /// Connection to an external database file
            /// </summary>
            ExternalFileConnection,
            /// <summary>
            /// Connection to a managed database file
            /// </summary>
            ManagedConnection,
            /// <summary>
            /// Connection to a database that is not file based i.e. via host, port and 
            /// credentials or host, port, instance and credentials.
            /// </summary>
            DatabaseConnection, 
            /// <summary>
            /// Connection via DSN
            /// </summary>
            DSNConnection,
            /// <summary>
            /// Unknown Connection - not possible to determine connection by other
            /// properties
            /// </summary>
            Unknown
        }

        #endregion

        #region Private Member Variables

        // index of the controls in the connection type combo. Please also see
        // UpdateSourceUI where these values are used to determine what is enabled
        // on the screen
        private const int MANAGED_INDEX = 0;
        /// <summary>
        /// Item positions in comboBoxTypeOfConfig. They must follow the order of the four resource
        /// strings that InitializeComponent adds to that combo, since UpdateSourceUI writes the
        /// index and comboBoxTypeOfConfig_SelectedIndexChanged reads it through these values.
        /// </summary>
        private const int EXTERNAL_FILE_INDEX = 1;
        private const int DATABASE_INDEX = 2;
        private const int DSN_INDEX = 3;

        /// <summary>
        /// Maps a file extension, as written in the XML and without the dot, to an ArrayList of the
        /// driver titles that accept it, in the order the entries appear. Keys are compared
        /// case-sensitively, as Hashtable does by default.
        /// </summary>
        private static Hashtable ExtensionDriverMap = new Hashtable();
        /// <summary>
        /// Driver title to connection string template, for entries that list file extensions.
        /// </summary>
        private static Hashtable FileBasedTemplates = new Hashtable();
        /// <summary>
        /// Driver title to template, for entries without file extensions; these are the choices
        /// offered for a database connection.
        /// </summary>
        private static Hashtable DatabaseTemplates = new Hashtable();

        /// <summary>
        /// Driver title to the full map entry, which carries the user, password, file and folder
        /// parameter names. FindMatchingDriverEntry scans its Values, and Hashtable defines no
        /// order for them, so when two templates share a prefix the entry matched is not
        /// predictable.
        /// </summary>
        private static Hashtable DriverEntryMap = new Hashtable();
        /// <summary>
        /// Set once any extension is claimed by two or more drivers; ExtensionIsAmbiguous returns
        /// false at once while it is false.
        /// </summary>
        private static bool ContainsDuplicateExtensionEntries = false;

        /// <summary>
        /// Starts as an empty string rather than null; GetCurrentExtension and
        /// GenerateConnectionString treat empty and null alike as no file chosen.
        /// </summary>
        private string externalFile = "";
        private string databaseType = "";
        /// <summary>
        /// Holds the enum default, ExternalFileConnection, until PopulateControls assigns the
        /// result of DetermineConnectionType during Load.
        /// </summary>
        private ConnectionType connection;

        /// <summary>
        /// Created in the Load handler, not the constructor, so the grid column styles and the
        /// event handlers that read it must not run before Load.
        /// </summary>
        private OdbcConfig config;
        /// <summary>
        /// A nesting counter rather than a flag. PopulateControls, PopulateConnectionSection,
        /// UpdateSourceUI and PopulateDbTypes each increment it and call one another, so a flag
        /// cleared by an inner call would let control events issue commands while the outer call is
        /// still filling controls. Event handlers act only when it is zero.
        /// </summary>
        private int populating;
        /// <summary>
        /// True for the whole Load handler; Save skips serializing the configuration while it is
        /// set.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Guards the refresh in Save, so a nested Save made while UpdateOFeatureClasses is running
        /// does not start it again.
        /// </summary>
        private bool isUpdatingFeatureClasses;
        /// <summary>
        /// One selector is reused for every coordinate system click and is disposed in Dispose.
        /// </summary>
        private CoordSys.CoordinateSystemSelector coordinateSystemSelector;

        /// <summary>
        /// Backing table of the geometry grid, with one row per default feature class.
        /// PopulateGeometryProperties rebuilds it and UpdateDisplayOfGeometryProperties clears it.
        /// </summary>
        private DataTable dataTableGeometryProperties;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBoxDataSourceName;
        private System.Windows.Forms.TextBox textBoxConnectionString;
        private System.Windows.Forms.Label labelDataFiles;
        private Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.DataFilesEditControl dataFilesEditControl1;
        private System.Windows.Forms.Label labelCoordinateSystem;
        private System.Windows.Forms.TextBox textBoxCoordinateSystem;
        private System.Windows.Forms.Button buttonCoordinateSystem;
        private Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl credentialsControl1;
        private Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.Panel panelConnectionString;
        private System.Windows.Forms.Button buttonResetConnectionString;
        private System.Windows.Forms.Label labelDataPathInfo;
        private System.Windows.Forms.Label labelConnectionString;
        private System.Windows.Forms.Label labelDbType;
        private System.Windows.Forms.ComboBox comboBoxDbType;
        private System.Windows.Forms.Button buttonBrowseDSN;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.TextBox textBoxExternalFile;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel collapsiblePanelConfigure;
        private System.Windows.Forms.Panel panelOptions;
        private System.Windows.Forms.Panel panelTestConnection;
        private System.Windows.Forms.Panel panelCredentials;
        private System.Windows.Forms.GroupBox groupBoxCredentials;
        private System.Windows.Forms.CheckBox checkBoxUserCredentials;
        private System.Windows.Forms.Panel panelDbType;
        private System.Windows.Forms.Panel panelDataUpload;
        private System.Windows.Forms.Label labelUploadInfo;
        private System.Windows.Forms.Panel panelExternalFile;
        private System.Windows.Forms.Label labelExtFileInfo;
        private System.Windows.Forms.Label labelExternalFileOrDB;
        private System.Windows.Forms.Button buttonBrowseFile;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panelDSN;
        private System.Windows.Forms.Label labelDSN;
        private System.Windows.Forms.ComboBox comboBoxTypeOfConfig;
        private System.Windows.Forms.Label labelTypeOfConfig;
        private System.Windows.Forms.Button buttonShowTables;
        private System.Windows.Forms.DataGrid dataGridGeometryProperties;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel collapsiblePanelJoin;
        private Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl joinControl;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private Autodesk.MisaLor.Studio.UI.CollapsiblePanel collapsiblePanelGeometryProperties;

        #endregion

        #region Static Constructors
        /// <summary>
        /// Static constructor for ODBC Driver
        /// </summary>
        static OdbcEditor()
        {
            // A missing map file leaves all four tables empty, so only the unknown-driver template
            // and the "Other" database type remain. Any exception while reading is swallowed,
            // keeping whatever entries were added before it.
            try
            {
                // Load the list of known ODBC drivers and more importantly, the connection string templates
                XmlSerializer deserializer = new XmlSerializer(typeof(OdbcConnectionStringTemplateMap));
                // The map is read from the folder of the executable, and only once per process
                // because this is a static constructor.
                FileInfo file = new FileInfo( System.IO.Path.Combine(Application.StartupPath, "OdbcConnectionStringTemplateMap.xml"));

                if (file.Exists)
                {
                    using (Stream fileStream = file.OpenRead())
                    {
                        XmlTextReader reader = new XmlTextReader(fileStream);
                        // With no resolver the reader fetches no external resource the XML refers
                        // to, such as a DTD.
                        reader.XmlResolver = null;
                        OdbcConnectionStringTemplateMap templateMap 
                            = (OdbcConnectionStringTemplateMap)deserializer.Deserialize(reader);
                        
                        // The reader is closed here, and the using block then disposes the file
                        // stream.
                        reader.Close();

                        if (templateMap != null)
                        {
                            ArrayList extensionList;

                            foreach (OdbcConnectionStringTemplateMapEntry entry in templateMap.Entry)
                            {
                                // An entry with at least one extension is file based and one with
                                // none is a database driver, so this loop never puts the same
                                // title in both template tables.
                                if (entry.FileExtension != null && entry.FileExtension.GetLength(0) > 0)
                                {
                                    // A title already in FileBasedTemplates keeps its first
                                    // template, and the extensions of the later entry are skipped.
                                    if (!FileBasedTemplates.Contains(entry.Title))
                                    {
                                        FileBasedTemplates.Add(entry.Title, entry.Template);

                                        foreach (string ext in entry.FileExtension)
                                        {
                                            // Example: entries A and B both list dbf. A creates
                                            // the list [A] and B appends to it, giving [A, B] and
                                            // setting the duplicate flag, which later makes the
                                            // database type panel appear for that extension.
                                            if (!ExtensionDriverMap.Contains(ext))
                                            {
                                                extensionList = new ArrayList();
                                                extensionList.Add(entry.Title);
                                                ExtensionDriverMap.Add(ext, extensionList);
                                            }
                                            else
                                            {
                                                ((ArrayList)ExtensionDriverMap[ext]).Add(entry.Title);
                                                ContainsDuplicateExtensionEntries = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (!DatabaseTemplates.Contains(entry.Title))
                                    {
                                        DatabaseTemplates.Add(entry.Title, entry.Template);
                                    }
                                }

                                // Every entry is recorded by title. Hashtable.Add throws on a
                                // repeated title, and the catch below then ends loading at that
                                // entry.
                                DriverEntryMap.Add(entry.Title, entry);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the value of the text field in Edit Connection Properties -> FileBased -> File
        /// </summary>
        /// <remarks>
        /// ConnectionString dictates what gets shown into this field
        /// </remarks>

        public string ExternalFile
        {
            get
            {
                return externalFile;
            }
            set
            {
                // There is no equality check, so every assignment, including those made when a
                // SetExternalFilenameCommand executes or undoes, refreshes the source UI.
                externalFile = value;
                UpdateSourceUI();
            }
        }

        /// <summary>
        /// Gets the value of the drop down list in Edit Connection Properties -> FileBased
        /// </summary>
        /// <remarks>
        /// ConnectionString dictates what gets shown in this dropdown list
        /// </remarks>
        public string DatabaseType
        {
            get
            {
                return databaseType;
            }
            set
            {
                // The equality check ends the loop in which UpdateSourceUI calls PopulateDbTypes,
                // which assigns this property again with the same driver.
                if (databaseType != value)
                {
                    databaseType = value;
                    // The last chosen type is kept as a preference; Initialize and
                    // UpdateConnectionType read it back when they build a new database connection
                    // string.
                    Preference.OdbcEditor.DatabaseType.Value = value;
                    UpdateSourceUI();
                }
            }
        }

        /// <summary>
        /// Type of connection.  It is initially determined by the 
        /// <see cref="Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.OdbcEditor.DetermineConnectionType"/>
        /// method
        /// </summary>
        public ConnectionType Connection
        {
            get
            {
                return connection;
            }
            set
            {
                if (connection != value)
                {
                    connection = value;

                    // Unknown is never stored, because Initialize parses this preference with
                    // Enum.Parse to pick the connection type for a new feature source.
                    if (value != ConnectionType.Unknown)
                    {
                        Preference.OdbcEditor.ConnectionType.Value = value.ToString();
                    }

                    UpdateSourceUI();
                }
            }
        }

        #endregion

        #region Constructors and Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="featureSourceEditor">The FeatureSourceEditor that hosts this class</param>
        public OdbcEditor(FeatureSourceEditor featureSourceEditor) : base(featureSourceEditor)
        {
            // Designer controls must exist first: the grid setup below attaches to
            // dataGridGeometryProperties, and the context calls use the credentials and test
            // connection controls.
            InitializeComponent();

            // create the geometry properties grid
            InitializeGeomtryPropertiesDataGrid();

            //create the coordinate system selector
            this.coordinateSystemSelector = new CoordSys.CoordinateSystemSelector();

            // Binds the credentials control to the USERID and PASSWORD property names of this
            // editor's feature source.
            this.credentialsControl1.SetContext(this, USERID, PASSWORD);
            this.testConnectionControl1.SetContext(this);

            // Set helpnamespace for help providers
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            //set the FeatureSource on the join control
            joinControl.SetFeatureSource(FeatureSource);
        }

        /// <summary>
        /// Builds the grid's table and column styles. The table must be assigned before the styles
        /// are created, because the check box and coordinate column constructors subscribe to its
        /// RowChanged event. Users can neither add nor delete rows, so every row comes from
        /// PopulateGeometryProperties.
        /// </summary>
        private void InitializeGeomtryPropertiesDataGrid()
        {
            //Create table
            dataTableGeometryProperties = new DataTable(GEOMETRYPROPERTIES);

            //Create table column
            DataColumn dataColumnTable = new DataColumn(COLUMN_TABLE, typeof(string));
            dataTableGeometryProperties.Columns.Add(dataColumnTable);

            //Create key fields column
            DataColumn dataColumnKeyFields = new DataColumn(COLUMN_KEYFIELDS, typeof(string));
            dataTableGeometryProperties.Columns.Add(dataColumnKeyFields);

            //Create geometry columns
            DataColumn dataColumnSpecifyGeometry = new DataColumn(COLUMN_SPECIFYGEOMETRY, typeof(bool));
            // Every row must hold a bool here, because the check box and coordinate columns cast
            // this value with (bool), which throws on DBNull.
            dataTableGeometryProperties.Columns.Add(dataColumnSpecifyGeometry);
            DataColumn dataColumnX = new DataColumn(COLUMN_XCOLUMN, typeof(string));
            dataTableGeometryProperties.Columns.Add(dataColumnX);
            DataColumn dataColumnY = new DataColumn(COLUMN_YCOLUMN, typeof(string));
            dataTableGeometryProperties.Columns.Add(dataColumnY);
            DataColumn dataColumnZ = new DataColumn(COLUMN_ZCOLUMN, typeof(string));
            dataTableGeometryProperties.Columns.Add(dataColumnZ);

            //no adding or removing for you!
            dataTableGeometryProperties.DefaultView.AllowNew = false;
            dataTableGeometryProperties.DefaultView.AllowDelete = false;

            dataGridGeometryProperties.DataSource = dataTableGeometryProperties;

            DataGridTableStyle dataGridTableStyle = new DataGridTableStyle();
            // DataGrid applies a table style only when its MappingName equals the bound table's
            // name, so this must stay GEOMETRYPROPERTIES.
            dataGridTableStyle.MappingName = GEOMETRYPROPERTIES;
            dataGridTableStyle.AllowSorting = false;

            // Styles are displayed in the order added: table, key fields, the specify geometry
            // check box, then X, Y and Z.
            dataGridTableStyle.GridColumnStyles.Add(new DataGridTableColumn());
            dataGridTableStyle.GridColumnStyles.Add(new DataGridKeyFieldsColumn(this));
            dataGridTableStyle.GridColumnStyles.Add(new DataGridSpecifyGeometryColumn(this));
            dataGridTableStyle.GridColumnStyles.Add(new DataGridCoordinateColumn(LocalizedStrings.GetString("OdbcEditor.XColumn"), COLUMN_XCOLUMN, this));
            dataGridTableStyle.GridColumnStyles.Add(new DataGridCoordinateColumn(LocalizedStrings.GetString("OdbcEditor.YColumn"), COLUMN_YCOLUMN, this));
            dataGridTableStyle.GridColumnStyles.Add(new DataGridCoordinateColumn(LocalizedStrings.GetString("OdbcEditor.ZColumn"), COLUMN_ZCOLUMN, this));
            dataGridGeometryProperties.TableStyles.Add(dataGridTableStyle);

        }
        /// <summary>
        /// Shows a single hosted CheckBox over the cell being edited instead of the grid's own bool
        /// editing. The check box event writes the row and issues the commands. The table's
        /// RowChanged keeps the box in step when undo or redo changes the row from the model side.
        /// </summary>
        private class DataGridSpecifyGeometryColumn : DataGridBoolColumn
        {
            private CheckBox checkBox;
            private DataTable dataTable;
            private OdbcEditor odbcEditor;
            /// <summary>
            /// Row the check box currently sits over; Edit and Commit set it, and both event
            /// handlers read it.
            /// </summary>
            private int currentEditRow;
            /// <summary>
            /// Set while the code itself changes Checked, so checkBox_CheckedChanged does not treat
            /// that change as a user action and issue commands.
            /// </summary>
            private bool ignoreCheckChanged;
            public int CurrentEditRow
            {
                get { return currentEditRow; }
                set { currentEditRow = value; }
            }

            public DataGridSpecifyGeometryColumn(OdbcEditor odbcEditor)
            {
                this.odbcEditor = odbcEditor;
                this.dataTable = odbcEditor.dataTableGeometryProperties;

                this.HeaderText = LocalizedStrings.GetString("OdbcEditor.SpecifyGeometry");
                this.MappingName = COLUMN_SPECIFYGEOMETRY;
                this.ReadOnly = false;

                this.checkBox = new CheckBox();
                // The box is a child of the grid and stays hidden until Edit places it over a
                // cell.
                this.checkBox.Parent = odbcEditor.dataGridGeometryProperties;
                this.checkBox.Visible = false;
                this.checkBox.BackColor = SystemColors.Highlight;
                this.checkBox.CheckAlign = ContentAlignment.MiddleCenter;
                this.checkBox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
                this.NullText = "";

                this.ignoreCheckChanged = false;
                this.Width = 60;

                // Lets row changes driven by the model, made by config_ConfigChanged, update the
                // visible box.
                dataTable.RowChanged += new DataRowChangeEventHandler(dataTable_RowChanged);
            }

            /// <summary>
            /// Only value changes to the row being edited are mirrored. Comparing with the current
            /// Checked state avoids raising CheckedChanged when the box already matches, as it does
            /// right after a user click writes the row.
            /// </summary>
            private void dataTable_RowChanged(object sender, DataRowChangeEventArgs e)
            {
                if (e.Action == DataRowAction.Change && e.Row == dataTable.Rows[CurrentEditRow])
                {
                    bool b = (bool)e.Row[COLUMN_SPECIFYGEOMETRY];
                    if (b != checkBox.Checked)
                    {
                        ignoreCheckChanged = true;
                        checkBox.Checked = b;
                        ignoreCheckChanged = false;
                    }
                }
            }

            /// <summary>
            /// A user toggle is checked, written to the row, then turned into commands. Turning
            /// geometry on needs at least two unused columns for X and Y; with fewer, a message is
            /// shown and the box goes back to unchecked without touching the row.
            /// </summary>
            private void checkBox_CheckedChanged(object sender, EventArgs e)
            {
                if (!ignoreCheckChanged)
                {
                    bool valid = true;
                    if (checkBox.Checked)
                    {
                        // if the feature class has only one or less unused property by geometry 
                        // and default geometry property, display message, reset to not be checked and cancel the change
                        string table = dataTable.Rows[CurrentEditRow][COLUMN_TABLE] as string;
                        // Example: a table whose GetDefaultColumns gives ["ID"] has length 1,
                        // below 2, so geometry cannot be turned on; ["ID", "LON", "LAT"] passes.
                        if (odbcEditor.config.GetDefaultColumns(table, true).Length < 2)
                        {
                            MessageBox.Show(odbcEditor.ParentForm, LocalizedStrings.GetString("OdbcEditor.NotEnoughColumnsForGeometry"));
                            ignoreCheckChanged = true;
                            checkBox.Checked = false;
                            ignoreCheckChanged = false;
                            valid = false;
                        }
                    }

                    if (valid)
                    {
                        // The row is set before the commands exist. The later config change writes
                        // the same value back, so RowChanged finds no difference.
                        dataTable.Rows[CurrentEditRow][COLUMN_SPECIFYGEOMETRY] = checkBox.Checked;
                        odbcEditor.SpecifyGeometryCheckChanged(CurrentEditRow);
                    }
                }
            }

            /// <summary>
            /// The grid does not draw this box. It is placed over the cell bounds and shown, and
            /// its state is taken from the row under ignoreCheckChanged, so placing it issues no
            /// commands.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                CurrentEditRow = rowNum;
                checkBox.Bounds = bounds;
                checkBox.Visible = true;
                bool b = (bool)dataTable.Rows[rowNum][COLUMN_SPECIFYGEOMETRY];
                ignoreCheckChanged = true;
                checkBox.Checked = b;
                ignoreCheckChanged = false;
            }

            /// <summary>
            /// Hides the box when the grid leaves the cell; checkBox_CheckedChanged has already
            /// written the value to the row.
            /// </summary>
            protected override bool Commit(CurrencyManager dataSource, int rowNum)
            {
                CurrentEditRow = rowNum;
                checkBox.Visible = false;
                return base.Commit(dataSource, rowNum);
            }
        }

        // used to specify the new or removed property
        private void SpecifyGeometryCheckChanged(int row)
        {
            // Handles both directions for one grid row and gathers every model change into one
            // composite command, so a single undo reverts the whole toggle.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            CompositeCommand compositeCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoSpecifyGeometry"));

            // enter the Config document header if necessary
            if (FeatureSource.ConfigurationDocument == null)
            {
                // The header property is set inside the same composite, so undo removes it too.
                compositeCommand.AddCommand(new SetPropertyCommand(FeatureSource, CONFIGURATION, "config", string.Empty));
            }

            DataRow dataRow = dataTableGeometryProperties.Rows[row];
            bool specifyGeometry = (bool)dataRow[COLUMN_SPECIFYGEOMETRY];

            if (specifyGeometry)
            {
                // get the OdbcConfig feature class
                string table = dataRow[COLUMN_TABLE] as string;
                // Null when no configuration feature class has this table; then only the header
                // command can be added.
                OdbcConfig.OFeatureClass featureClass = GetFeatureClass(table);

                if (featureClass != null)
                {
                    // update the OdbcConfig feature class property SpecifyGeometry
                    compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_FEATURECLASS_SPECIFYGEOMETRY, specifyGeometry, String.Empty));

                    // come up with some feature source geometry properties to use
                    // try to pick some property and if none found pick the top
                    // properties as set in the FDO schema
                    string x = GetDefaultGeometryColumn(featureClass, null, true);
                    // x is chosen first, and y avoids x only in the fallback search. Example:
                    // columns ["ID", "LON", "LAT"] give x = "LON" and y = "LAT"; columns ["ID",
                    // "NAME", "VAL"] give x = "ID" and y = "NAME".
                    string y = GetDefaultGeometryColumn(featureClass, x, false);

                    // set the new properties as the geometry properties
                    compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_FEATURECLASS_XPOSITION, x, String.Empty));
                    compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_FEATURECLASS_YPOSITION, y, String.Empty));
                    compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_GEOMETRYPROPERTYNAME, "Geometry", String.Empty));
                    // delete these new properties from the feature class's property collection (because we take 
                    // care of them with their geometry)

                    RemovePropertyFromFeatureClass(x, featureClass, compositeCommand);
                    // These lookups run now, against the property collection as it is before any
                    // of the queued commands executes; a column not in the collection queues
                    // nothing.
                    RemovePropertyFromFeatureClass(y, featureClass, compositeCommand);

                    // add the default coordinate system if none is set yet
                    if (config.CoordinateSystem == null || config.CoordinateSystem == string.Empty)
                    {
                        // Only an empty coordinate system is filled in; an existing one is kept.
                        compositeCommand.AddCommand(new SetPropertyCommand(config, PROPERTY_COORDINATESYSTEM, Preference.DefaultCoordinateSystem.Value, String.Empty));
                    }
                }
            }
            else
            {
                // no geometry specified
                // get the OdbcConfig feature class
                if (FeatureSource.ConfigurationDocument != null)
                {
                    // Unchecking reads the columns from the grid row, not from the feature class,
                    // so the row must still hold the values shown before the toggle.
                    string table = dataRow[COLUMN_TABLE] as string;
                    OdbcConfig.OFeatureClass featureClass = GetFeatureClass(table);

                    if (featureClass != null)
                    {
                        // update the OdbcConfig feature class property SpecifyGeometry
                        compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_FEATURECLASS_SPECIFYGEOMETRY, specifyGeometry, String.Empty));

                        // move the unused geometry properties back into the property collection
                        string x = dataRow[COLUMN_XCOLUMN] as string;
                        string y = dataRow[COLUMN_YCOLUMN] as string;
                        string z = dataRow[COLUMN_ZCOLUMN] as string;

                        if (x != null && x != string.Empty)
                        {
                            // Each non-empty coordinate is cleared and its column is returned to
                            // the property collection; an empty one, common for Z, is skipped.
                            compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_FEATURECLASS_XPOSITION, string.Empty, string.Empty));
                            AddPropertyToFeatureClass(x, featureClass, compositeCommand);
                        }
                        if (y != null && y != string.Empty)
                        {
                            compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_FEATURECLASS_YPOSITION, string.Empty, string.Empty));
                            AddPropertyToFeatureClass(y, featureClass, compositeCommand);
                        }
                        if (z != null && z != string.Empty)
                        {
                            compositeCommand.AddCommand(new SetPropertyCommand(featureClass, PROPERTY_FEATURECLASS_ZPOSITION, string.Empty, string.Empty));
                            AddPropertyToFeatureClass(z, featureClass, compositeCommand);
                        }
                    }
                }
            }

            // A toggle on a table with no matching feature class and an existing header yields an
            // empty composite, and nothing goes onto the undo stack.
            if (!compositeCommand.Empty)
            {
                handler.AddCommand(compositeCommand);
            }
        }

        /// <summary>
        /// Builds an AddPropertyCommand only when no property of the feature class has this Column.
        /// The search runs when the command is built, so it sees the collection before earlier
        /// commands in the same composite have executed.
        /// </summary>
        private void AddPropertyToFeatureClass(string column, OdbcConfig.OFeatureClass featureClass, CompositeCommand compCommand)
        {
            // only create it if it doesn't already exist in the property collection
            OdbcConfig.OProperty propertyFound = null;
            foreach (OdbcConfig.OProperty property in featureClass.Properties)
            {
                if (property.Column == column)
                {
                    propertyFound = property;
                    break;
                }
            }

            if (propertyFound == null)
            {
                compCommand.AddCommand(new AddPropertyCommand(featureClass, column));
            }
        }

        /// <summary>
        /// Finds the first property whose Column equals the name and queues its removal; a name
        /// with no match queues nothing.
        /// </summary>
        private void RemovePropertyFromFeatureClass(string column, OdbcConfig.OFeatureClass featureClass, CompositeCommand compCommand)
        {
            // find the property to remove
            OdbcConfig.OProperty propertyFound = null;
            foreach (OdbcConfig.OProperty property in featureClass.Properties)
            {
                if (property.Column == column)
                {
                    propertyFound = property;
                    break;
                }
            }

            if (propertyFound != null)
            {
                compCommand.AddCommand(new RemovePropertyCommand(propertyFound));
            }
        }

        /// <summary>
        /// Undoable append of a new property whose Name and Column are both set to the column name.
        /// </summary>
        private class AddPropertyCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private OdbcConfig.OFeatureClass featureClass;
            private OdbcConfig.OProperty property;

            public AddPropertyCommand(OdbcConfig.OFeatureClass featureClass, string property) : base(string.Empty)
            {
                this.featureClass = featureClass;
                // The property object is created once here, so redo adds back the same instance
                // that undo removed.
                OdbcConfig.OProperty newProperty = featureClass.CreateProperty();
                newProperty.Column = newProperty.Name = property;
                this.property = newProperty;
            }

            public override void Execute()
            {
                base.Execute();
                // Always appended after the current last property.
                featureClass.AddProperty(property, featureClass.Properties.Count);
            }

            public override void Undo()
            {
                base.Undo();
                featureClass.RemoveProperty(property);
            }
        }

        /// <summary>
        /// Undoable removal that restores the property at its old index.
        /// </summary>
        private class RemovePropertyCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private OdbcConfig.OFeatureClass featureClass;
            private OdbcConfig.OProperty property;
            private int position;

            public RemovePropertyCommand(OdbcConfig.OProperty property) : 
                    base(LocalizedStrings.GetString("OdbcEditor.UndoRemoveProperty"))
            {
                this.property = property;
                featureClass = this.property.FeatureClass;
                // The index is taken at construction. Undo inserts the property back at that
                // index, which restores the old order only if the collection is otherwise
                // unchanged.
                position = featureClass.Properties.IndexOf(this.property);
            }

            public override void Execute()
            {
                base.Execute();
                featureClass.RemoveProperty(property);
            }

            public override void Undo()
            {
                base.Undo();
                featureClass.AddProperty(property, position);
            }
        }

        /// <summary>
        /// Chooses a column for X (forX true) or for Y. The preferred-name pass scans all columns,
        /// keeps the last match and ignores doNotUse. Only when nothing is preferred does it take
        /// the first column different from doNotUse. Example for X: ["X", "LON"] yields "LON".
        /// </summary>
        private string GetDefaultGeometryColumn(OdbcConfig.OFeatureClass featureClass, string doNotUse, bool forX)
        {
            string retColumn = null;

            // find the schema for the feature class we are using
            string[] columns = config.GetDefaultColumns(featureClass.Table, true);

            // get the preferred names
            foreach (string column in columns)
            {
                if (IsPreferredColumn(column, forX))
                {
                    retColumn = column;
                }
            }

            // else get the first one that is not to be used
            if (retColumn == null)
            {
                foreach (string column in columns)
                {
                    if (column != doNotUse)
                    {
                        retColumn = column;
                        break;
                    }
                }
            }

            // Null when the table has no default columns, or when its only column equals doNotUse.
            return retColumn;
        }

        // IsPreferredColumn is used to determine if either or both of the X and Y columns 
        // should automatically be set to be one of a list of preferred names.
        // The preferred names can be added to the list as necessary.
        private bool IsPreferredColumn(string name, bool forX)
        {
            // Case is ignored through invariant upper-casing, so "lon" and "Lon" match for X;
            // "LNG" is in neither list.
            bool preferred = false;
            //ignore the case
            string uppercase = name.ToUpper(CultureInfo.InvariantCulture);
            if (forX)
            {
                preferred = uppercase.Equals("X") || uppercase.Equals("LON") || uppercase.Equals("LONG") || uppercase.Equals("LONGITUDE");
            }
            else
            {
                preferred = uppercase.Equals("Y") || uppercase.Equals("LAT") || uppercase.Equals("LATITUDE");
            }
            return preferred;
        }

        /// <summary>
        /// Linear scan that returns the first feature class whose Table equals the name, or null.
        /// </summary>
        protected OdbcConfig.OFeatureClass GetFeatureClass(string table)
        {
            OdbcConfig.OFeatureClass retFeatureClass = null;
            // Get the corresponding row index in the OdbcConfig feature class
            foreach (OdbcConfig.OFeatureClass featureClass in config.OFeatureClasses)
            {
                if (featureClass.Table == table)
                {
                    retFeatureClass = featureClass;
                    break;
                }
            }
            return retFeatureClass;
        }

        // used when the user picks a different column for the X, Y or Z coordinate
        private void ColumnChanged(int row, string geomPart, string newColumn)
        {
            // Moves one coordinate to another column as a single undoable step. The old column
            // goes back to the properties unless another coordinate still uses it, the coordinate
            // is set, and the new column is taken out of the properties. Example: X moves from "A"
            // to "B" while Y is also "A"; "A" stays out because Y uses it, X becomes "B", and "B"
            // is removed.
            OdbcConfig.OFeatureClass featureClass = null;
            DataRow dataRow = dataTableGeometryProperties.Rows[row];
            string table = dataRow[COLUMN_TABLE] as string;
            foreach (OdbcConfig.OFeatureClass oFeatureClass in config.OFeatureClasses)
            {
                if (table.Equals(oFeatureClass.Table))
                {
                    featureClass = oFeatureClass;
                    break;
                }
            }

            string oldColumn = dataRow[geomPart] as string;
            // Any geomPart other than the X and Y names is treated as Z, both for the undo text
            // and for the property written.
            string description = geomPart.Equals(COLUMN_XCOLUMN) ? LocalizedStrings.GetString("OdbcEditor.UndoXPosition")
                : geomPart.Equals(COLUMN_YCOLUMN) ? LocalizedStrings.GetString("OdbcEditor.UndoYPosition")
                : LocalizedStrings.GetString("OdbcEditor.UndoZPosition");
            string property = geomPart.Equals(COLUMN_XCOLUMN) ? PROPERTY_FEATURECLASS_XPOSITION
                : geomPart.Equals(COLUMN_YCOLUMN) ? PROPERTY_FEATURECLASS_YPOSITION
                : PROPERTY_FEATURECLASS_ZPOSITION;

            CompositeCommand compCommand = new CompositeCommand(description);

            // give the old column back to the property collection unless another coordinate still uses it
            if (oldColumn != null && oldColumn != string.Empty && !IsUsedByGeometry(featureClass, oldColumn, property))
            {
                AddPropertyToFeatureClass(oldColumn, featureClass, compCommand);
            }

            // The coordinate is set even when newColumn is empty; choosing the blank first item of
            // the Z list clears Z this way.
            compCommand.AddCommand(new SetPropertyCommand(featureClass, property, newColumn, description));

            // the new column is now part of the geometry
            if (newColumn != null && newColumn != string.Empty)
            {
                RemovePropertyFromFeatureClass(newColumn, featureClass, compCommand);
            }

            // When the command runs, the config change event writes the new value into the grid
            // row.
            CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
        }

        /// <summary>
        /// True when the column is used by any coordinate other than the one named by
        /// ignoreThisCoord. The names compared are the PROPERTY_FEATURECLASS_* values, so a Z edit
        /// passes the Z name and only X and Y are checked.
        /// </summary>
        private bool IsUsedByGeometry(OdbcConfig.OFeatureClass oFeatureClass, string propertyName, string ignoreThisCoord)
        {
            bool used = false;
            if (ignoreThisCoord != PROPERTY_FEATURECLASS_XPOSITION && oFeatureClass.XColumn == propertyName)
            {
                used = true;
            }
            if (ignoreThisCoord != PROPERTY_FEATURECLASS_YPOSITION && oFeatureClass.YColumn == propertyName)
            {
                used = true;
            }
            if (ignoreThisCoord != PROPERTY_FEATURECLASS_ZPOSITION && oFeatureClass.ZColumn == propertyName)
            {
                used = true;
            }
            return used;
        }

        /// <summary>
        /// Read-only table name column; the empty Edit keeps the grid from showing any editor in
        /// it.
        /// </summary>
        private class DataGridTableColumn : DataGridTextBoxColumn
        {
            public DataGridTableColumn()
            {
                this.ReadOnly = true;
                this.HeaderText = LocalizedStrings.GetString("OdbcEditor.Table");
                this.Width = 150;
                this.MappingName = COLUMN_TABLE;

            }

            /// <summary>
            /// Overriding Edit with no body means clicking the cell never shows a text box.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
            }
        }

        /// <summary>
        /// Key fields column: clicking opens a selection dialog instead of a text editor, and Paint
        /// greys the text when the dialog is not offered.
        /// </summary>
        private class DataGridKeyFieldsColumn : DataGridTextBoxColumn
        {
            OdbcEditor editor;
            public DataGridKeyFieldsColumn(OdbcEditor editor)
            {
                this.ReadOnly = true;
                this.HeaderText = LocalizedStrings.GetString("OdbcEditor.KeyFields");
                this.Width = 150;
                this.MappingName = COLUMN_KEYFIELDS;
                this.editor = editor;
            }

            /// <summary>
            /// Opens the dialog only when the configuration reports HasKey as false for the table.
            /// Only properties whose chosen value differs from their current IsKey get a command,
            /// and none is issued when nothing changed or the dialog was cancelled.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                // disallow edits if we don't have an Odbc config yet
                string table = (string)editor.dataTableGeometryProperties.Rows[rowNum][COLUMN_TABLE];
                if (table != null && !editor.config.HasKey(table))
                {
                    OdbcConfig.OFeatureClass featureClass = null;
                    foreach (OdbcConfig.OFeatureClass fc in editor.config.OFeatureClasses)
                    {
                        if (fc.Table == table)
                        {
                            featureClass = fc;
                            break;
                        }
                    }

                    OdbcKeyFieldsSelector selector = new OdbcKeyFieldsSelector();
                    selector.SetFeatureClass(featureClass);
                    if (selector.ShowDialog(editor.ParentForm) == DialogResult.OK)
                    {
                        Dictionary<OdbcConfig.OProperty, bool> results = selector.GetResults();

                        // only issue commands if necessary
                        bool changedKeys = false;
                        foreach (OdbcConfig.OProperty property in results.Keys)
                        {
                            if (property.IsKey != results[property])
                            {
                                changedKeys = true;
                            }
                        }

                        if (changedKeys)
                        {
                            CompositeCommand compositeCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoKeySpecification"));
                            // enter the Config document header if necessary
                            if (editor.FeatureSource.ConfigurationDocument == null)
                            {
                                compositeCommand.AddCommand(new SetPropertyCommand(editor.FeatureSource, CONFIGURATION, "config", string.Empty));
                            }
                            foreach (OdbcConfig.OProperty property in results.Keys)
                            {
                                if (property.IsKey != results[property])
                                {
                                    compositeCommand.AddCommand(new SetPropertyCommand(property, PROPERTY_PROPERTY_ISKEY, results[property], string.Empty));
                                }
                            }
                            CommandHandler.FindCommandHandler(editor).AddCommand(compositeCommand);
                        }
                    }
                }
                // Whatever the outcome, the current cell moves to the row's first column, taking
                // focus off this cell.
                editor.dataGridGeometryProperties.CurrentCell = new DataGridCell(rowNum, 0);
            }

            /// <summary>
            /// The text is grey when the configuration reports HasKey for the table, which is when
            /// Edit opens no dialog, and normal window text otherwise. The background is always the
            /// window color, even for a selected row.
            /// </summary>
            protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
            {
                string table = (string)editor.dataTableGeometryProperties.Rows[rowNum][COLUMN_TABLE];
                Brush foreColor = SystemBrushes.GrayText;

                //disallow edit if no OdbcConfig is present
                if (table != null && !editor.config.HasKey(table))
                {
                    foreColor = SystemBrushes.WindowText;
                }

                string cellText = (string)GetColumnValueAtRow(source, rowNum);
                PaintText(g, bounds, cellText, SystemBrushes.Window, foreColor, false);
            }
        }

        /// <summary>
        /// Coordinate column that shows a hosted drop-down list over the cell being edited. The
        /// list holds the table's default columns, with a blank first item for Z only. A user
        /// choice goes to ColumnChanged, and model changes reach the list through the table's
        /// RowChanged.
        /// </summary>
        private class DataGridCoordinateColumn : DataGridTextBoxColumn
        {
            ComboBox comboBox;
            private int currentEditRow;
            private OdbcEditor odbcEditor;
            private bool ignoreComboBoxChange;

            public int CurrentEditRow
            {
                get { return currentEditRow; }
                set { currentEditRow = value; }
            }


            public DataGridCoordinateColumn(string headerText, string mappingName, OdbcEditor odbcEditor)
            {
                this.HeaderText = headerText;
                this.MappingName = mappingName;
                this.ReadOnly = false;
                this.Width = 150;

                this.odbcEditor = odbcEditor;
                ignoreComboBoxChange = false;

                comboBox = new ComboBox();
                comboBox.Parent = odbcEditor.dataGridGeometryProperties;
                comboBox.Visible = false;
                // SelectionChangeCommitted is raised for user selections, not for code setting
                // Text or SelectedItem; the ignore flag covers the remaining code-driven changes.
                comboBox.SelectionChangeCommitted += new EventHandler(comboBox_SelectionChangeCommitted);
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                this.NullText = "";

                this.odbcEditor.dataTableGeometryProperties.RowChanged += new DataRowChangeEventHandler(dataTableGeometryProperties_RowChanged);
            }

            /// <summary>
            /// Keeps the list text in step when the row of the edited cell changes, as when
            /// config_ConfigChanged applies a command, an undo or a redo.
            /// </summary>
            private void dataTableGeometryProperties_RowChanged(object sender, DataRowChangeEventArgs e)
            {
                if (e.Action == DataRowAction.Change && e.Row == odbcEditor.dataTableGeometryProperties.Rows[CurrentEditRow])
                {
                    string text = e.Row[this.MappingName] as string;
                    if (text != comboBox.Text)
                    {
                        ignoreComboBoxChange = true;
                        comboBox.Text = text;
                        ignoreComboBoxChange = false;
                    }
                }
            }

            private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
            {
                if (!ignoreComboBoxChange)
                {
                    odbcEditor.ColumnChanged(CurrentEditRow, this.MappingName, comboBox.Text);
                }
            }

            /// <summary>
            /// The list is shown only when the row has geometry turned on and the table has at
            /// least two default columns. Otherwise nothing is shown and CurrentEditRow keeps its
            /// previous row.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                // enable/disable the value in the combo box as appropriate
                OdbcConfig config = odbcEditor.config;

                string[] columns = null;
                DataRow dataRow = odbcEditor.dataTableGeometryProperties.Rows[rowNum];
                bool specifyGeometry = (bool)dataRow[COLUMN_SPECIFYGEOMETRY];

                if (specifyGeometry)
                {
                    string table = dataRow[COLUMN_TABLE] as string;
                    columns = config.GetDefaultColumns(table, true);
                }

                if (columns != null && columns.Length >= 2)
                {
                    // configure the combo box
                    this.ignoreComboBoxChange = true;
                    comboBox.Items.Clear();
                    // For Z an empty entry comes first, so the user can pick no Z column.
                    if (this.MappingName == "ZColumn")
                    {
                        comboBox.Items.Add(string.Empty);
                    }
                    foreach (string column in columns)
                    {
                        comboBox.Items.Add(column);
                    }

                    CurrentEditRow = rowNum;

                    string value = dataRow[this.MappingName] as string;
                    // The stored value is selected when it is in the list. ignoreComboBoxChange is
                    // still set, so filling and selecting issue no commands.
                    comboBox.SelectedItem = value;
                    comboBox.Bounds = bounds;
                    comboBox.Visible = true;
                    this.ignoreComboBoxChange = false;
                }
            }

            /// <summary>
            /// Hides the list on leaving the cell; the row changes only through the commands issued
            /// by ColumnChanged.
            /// </summary>
            protected override bool Commit(CurrencyManager dataSource, int rowNum)
            {
                CurrentEditRow = rowNum;
                comboBox.Visible = false;
                return base.Commit(dataSource, rowNum);
            }
        }




        /// <summary>
        /// Update the display of the coordinate system, source and geometry properties.
        /// </summary>
        protected void UpdateUI()
        {
            // Order: coordinate system text, connection controls, geometry enabling, then the grid
            // is cleared and marked stale so the tables button shows again.
            SetCoordinateSystemText();
            UpdateSourceUI();
            UpdateGeometryUI();

            UpdateDisplayOfGeometryProperties();
        }

        /// <summary>
        /// Update the display of the source properties
        /// </summary>
        public void UpdateSourceUI()
        {
            // The control writes below raise events, so the counter is raised first and lowered in
            // finally even if a step throws.
            populating++;

            try
            {
                // Unknown has no case, so the type combo and hint keep what they showed before;
                // the DSN case also leaves the previous hint text.
                switch (Connection)
                {
                    case ConnectionType.ManagedConnection:
                        comboBoxTypeOfConfig.SelectedIndex = MANAGED_INDEX;
                        labelDataPathInfo.Text = LocalizedStrings.GetString("OdbcEditor.DataFilePathHint");
                        break;
                    case ConnectionType.ExternalFileConnection:
                        comboBoxTypeOfConfig.SelectedIndex = EXTERNAL_FILE_INDEX;
                        labelDataPathInfo.Text = LocalizedStrings.GetString("OdbcEditor.DataPathAliasHint");
                        break;
                    case ConnectionType.DatabaseConnection:
                        comboBoxTypeOfConfig.SelectedIndex = DATABASE_INDEX;
                        labelDataPathInfo.Text = LocalizedStrings.GetString("OdbcEditor.CustomParameterPathHint");
                        break;
                    case ConnectionType.DSNConnection:
                        comboBoxTypeOfConfig.SelectedIndex = DSN_INDEX;
                        break;
                }

                // The list is refilled every time, because the valid drivers depend on the
                // connection type and the current file extension.
                PopulateDbTypes();

                // only group boxes are enabled - only enable the group boxes that are used
                panelDataUpload.Visible = (Connection == ConnectionType.ManagedConnection);
                panelExternalFile.Visible = (Connection == ConnectionType.ExternalFileConnection);
                panelDSN.Visible = (Connection == ConnectionType.DSNConnection);
                // && binds tighter than ||, so the panel shows for every database connection, and
                // for file or managed connections only when the current extension maps to more
                // than one driver.
                panelDbType.Visible = 
                    (Connection == ConnectionType.DatabaseConnection 
                    || (Connection == ConnectionType.ExternalFileConnection 
                    || Connection == ConnectionType.ManagedConnection)
                        && ExtensionIsAmbiguous(GetCurrentExtension()));
                // don't show connection string panel for a DSN - we use settings from the Data Store
                // Name combo
                panelConnectionString.Visible = (Connection != ConnectionType.DSNConnection);

                //The credentials have movedto a separate panel - we have an "enable" checkbox - unchecking it disables
                //the GroupBox containing the controls for username and password which keeps the UI tidy when username/password not used.
                checkBoxUserCredentials.Checked = UsesCredentials();
                // Setting Checked above raises CheckedChanged, which does nothing because
                // populating is above zero.
                credentialsControl1.Enabled = checkBoxUserCredentials.Checked;

                textBoxConnectionString.Text = FeatureSource[CONNECTIONSTRING];
                textBoxExternalFile.Text = ExternalFile;

                // The test control is enabled only when ConnectionIsPossible finds a usable DSN or
                // connection string.
                testConnectionControl1.Enabled = ConnectionIsPossible();

                SetControlSizes();

            }
            finally
            {
                populating--;
            }
        }

        /// <summary>
        /// Update the display of the Geometry Properties
        /// </summary>
        public void UpdateGeometryUI()
        {
            // The coordinate system controls are usable only when a configuration document exists.
            textBoxCoordinateSystem.Enabled 
            = labelCoordinateSystem.Enabled
            = buttonCoordinateSystem.Enabled = !(FeatureSource.ConfigurationDocument == null); 
        }

        // Save config doc into fs if needed
        public override void Save(ResourceInfo destination)
        {
            // NOTE: this is the function where we differ from the base because we want to save it before the final
            // Save to disk of the FeatureSource.  However, our attempts at saving it at the final Save didn't
            // pan out because EnumerateSchemas relies on accessing the collection (and causes a deadlock).

            base.Save(destination);

            // The base save runs first; then, except during Load, the configuration is serialized
            // into the feature source data.
            if (!isLoading)
            {
                try
                {
                    // Events raised by writing the document are ignored while this flag is set,
                    // and finally clears it even if serialization throws.
                    IgnoreModelEvents = true;

                    if (FeatureSource.ConfigurationDocument != null)
                    {
                        // make sure the OdbcConfig is up to date
                        if (!isUpdatingFeatureClasses && config.DefaultFeatureClassesOutOfDate)
                        {
                            // Refreshes only when the default feature classes are stale and no
                            // refresh is already running.
                            isUpdatingFeatureClasses = true;
                            config.UpdateOFeatureClasses();
                            isUpdatingFeatureClasses = false;
                        }

                        FeatureSourceData.ConfigurationDocument = config.Serialize();
                    }
                    else
                    {
                        // A feature source without a configuration header gets no document.
                        FeatureSourceData.ConfigurationDocument = null;
                    }
                }
                finally
                {
                    IgnoreModelEvents = false;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the owned selector once; later calls see null and skip it.
            if (disposing && this.coordinateSystemSelector != null)
            {
                this.coordinateSystemSelector.Dispose();
                this.coordinateSystemSelector = null;
            }
            base.Dispose(disposing);
        }

        // create the groupboxes for each possible source type which are then disabled/enabled when the combobox for the drop list is changed
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OdbcEditor));
            this.textBoxDataSourceName = new System.Windows.Forms.TextBox();
            this.textBoxConnectionString = new System.Windows.Forms.TextBox();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.dataFilesEditControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.DataFilesEditControl();
            this.labelCoordinateSystem = new System.Windows.Forms.Label();
            this.textBoxCoordinateSystem = new System.Windows.Forms.TextBox();
            this.buttonCoordinateSystem = new System.Windows.Forms.Button();
            this.credentialsControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.panelConnectionString = new System.Windows.Forms.Panel();
            this.buttonResetConnectionString = new System.Windows.Forms.Button();
            this.labelDataPathInfo = new System.Windows.Forms.Label();
            this.labelConnectionString = new System.Windows.Forms.Label();
            this.labelDbType = new System.Windows.Forms.Label();
            this.comboBoxDbType = new System.Windows.Forms.ComboBox();
            this.buttonBrowseDSN = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.textBoxExternalFile = new System.Windows.Forms.TextBox();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.panelOptions = new System.Windows.Forms.Panel();
            this.panelTestConnection = new System.Windows.Forms.Panel();
            this.panelCredentials = new System.Windows.Forms.Panel();
            this.groupBoxCredentials = new System.Windows.Forms.GroupBox();
            this.checkBoxUserCredentials = new System.Windows.Forms.CheckBox();
            this.panelDbType = new System.Windows.Forms.Panel();
            this.panelDataUpload = new System.Windows.Forms.Panel();
            this.labelUploadInfo = new System.Windows.Forms.Label();
            this.panelExternalFile = new System.Windows.Forms.Panel();
            this.labelExtFileInfo = new System.Windows.Forms.Label();
            this.labelExternalFileOrDB = new System.Windows.Forms.Label();
            this.buttonBrowseFile = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelDSN = new System.Windows.Forms.Panel();
            this.labelDSN = new System.Windows.Forms.Label();
            this.comboBoxTypeOfConfig = new System.Windows.Forms.ComboBox();
            this.labelTypeOfConfig = new System.Windows.Forms.Label();
            this.buttonShowTables = new System.Windows.Forms.Button();
            this.dataGridGeometryProperties = new System.Windows.Forms.DataGrid();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.collapsiblePanelGeometryProperties = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.panelConnectionString.SuspendLayout();
            this.collapsiblePanelConfigure.SuspendLayout();
            this.panelOptions.SuspendLayout();
            this.panelTestConnection.SuspendLayout();
            this.panelCredentials.SuspendLayout();
            this.groupBoxCredentials.SuspendLayout();
            this.panelDbType.SuspendLayout();
            this.panelDataUpload.SuspendLayout();
            this.panelExternalFile.SuspendLayout();
            this.panelDSN.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridGeometryProperties)).BeginInit();
            this.collapsiblePanelJoin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.collapsiblePanelGeometryProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxDataSourceName
            // 
            resources.ApplyResources(this.textBoxDataSourceName, "textBoxDataSourceName");
            this.textBoxDataSourceName.Name = "textBoxDataSourceName";
            this.helpProvider.SetShowHelp(this.textBoxDataSourceName, ((bool)(resources.GetObject("textBoxDataSourceName.ShowHelp"))));
            // 
            // textBoxConnectionString
            // 
            resources.ApplyResources(this.textBoxConnectionString, "textBoxConnectionString");
            this.textBoxConnectionString.Name = "textBoxConnectionString";
            this.helpProvider.SetShowHelp(this.textBoxConnectionString, ((bool)(resources.GetObject("textBoxConnectionString.ShowHelp"))));
            this.textBoxConnectionString.Click += new System.EventHandler(this.textBoxConnectionString_Click);
            this.textBoxConnectionString.TextChanged += new System.EventHandler(this.textBoxConnectionString_TextChanged);
            // 
            // labelDataFiles
            // 
            resources.ApplyResources(this.labelDataFiles, "labelDataFiles");
            this.labelDataFiles.Name = "labelDataFiles";
            this.helpProvider.SetShowHelp(this.labelDataFiles, ((bool)(resources.GetObject("labelDataFiles.ShowHelp"))));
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
            // labelCoordinateSystem
            // 
            resources.ApplyResources(this.labelCoordinateSystem, "labelCoordinateSystem");
            this.labelCoordinateSystem.Name = "labelCoordinateSystem";
            this.helpProvider.SetShowHelp(this.labelCoordinateSystem, ((bool)(resources.GetObject("labelCoordinateSystem.ShowHelp"))));
            // 
            // textBoxCoordinateSystem
            // 
            resources.ApplyResources(this.textBoxCoordinateSystem, "textBoxCoordinateSystem");
            this.textBoxCoordinateSystem.Name = "textBoxCoordinateSystem";
            this.textBoxCoordinateSystem.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.textBoxCoordinateSystem, ((bool)(resources.GetObject("textBoxCoordinateSystem.ShowHelp"))));
            // 
            // buttonCoordinateSystem
            // 
            resources.ApplyResources(this.buttonCoordinateSystem, "buttonCoordinateSystem");
            this.buttonCoordinateSystem.Name = "buttonCoordinateSystem";
            this.helpProvider.SetShowHelp(this.buttonCoordinateSystem, ((bool)(resources.GetObject("buttonCoordinateSystem.ShowHelp"))));
            this.buttonCoordinateSystem.Click += new System.EventHandler(this.buttonCoordinateSystem_Click);
            // 
            // credentialsControl1
            // 
            resources.ApplyResources(this.credentialsControl1, "credentialsControl1");
            this.credentialsControl1.Name = "credentialsControl1";
            this.helpProvider.SetShowHelp(this.credentialsControl1, ((bool)(resources.GetObject("credentialsControl1.ShowHelp"))));
            // 
            // testConnectionControl1
            // 
            resources.ApplyResources(this.testConnectionControl1, "testConnectionControl1");
            this.testConnectionControl1.Name = "testConnectionControl1";
            this.helpProvider.SetShowHelp(this.testConnectionControl1, ((bool)(resources.GetObject("testConnectionControl1.ShowHelp"))));
            // 
            // panelConnectionString
            // 
            this.panelConnectionString.Controls.Add(this.buttonResetConnectionString);
            this.panelConnectionString.Controls.Add(this.labelDataPathInfo);
            this.panelConnectionString.Controls.Add(this.labelConnectionString);
            this.panelConnectionString.Controls.Add(this.textBoxConnectionString);
            resources.ApplyResources(this.panelConnectionString, "panelConnectionString");
            this.panelConnectionString.Name = "panelConnectionString";
            this.helpProvider.SetShowHelp(this.panelConnectionString, ((bool)(resources.GetObject("panelConnectionString.ShowHelp"))));
            // 
            // buttonResetConnectionString
            // 
            resources.ApplyResources(this.buttonResetConnectionString, "buttonResetConnectionString");
            this.buttonResetConnectionString.Name = "buttonResetConnectionString";
            this.buttonResetConnectionString.UseVisualStyleBackColor = true;
            this.buttonResetConnectionString.Click += new System.EventHandler(this.buttonResetConnectionString_Click);
            // 
            // labelDataPathInfo
            // 
            resources.ApplyResources(this.labelDataPathInfo, "labelDataPathInfo");
            this.labelDataPathInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelDataPathInfo.Name = "labelDataPathInfo";
            this.helpProvider.SetShowHelp(this.labelDataPathInfo, ((bool)(resources.GetObject("labelDataPathInfo.ShowHelp"))));
            // 
            // labelConnectionString
            // 
            resources.ApplyResources(this.labelConnectionString, "labelConnectionString");
            this.labelConnectionString.Name = "labelConnectionString";
            // 
            // labelDbType
            // 
            resources.ApplyResources(this.labelDbType, "labelDbType");
            this.labelDbType.Name = "labelDbType";
            // 
            // comboBoxDbType
            // 
            this.comboBoxDbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDbType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDbType, "comboBoxDbType");
            this.comboBoxDbType.Name = "comboBoxDbType";
            this.comboBoxDbType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDbType_SelectedIndexChanged);
            // 
            // buttonBrowseDSN
            // 
            resources.ApplyResources(this.buttonBrowseDSN, "buttonBrowseDSN");
            this.buttonBrowseDSN.Name = "buttonBrowseDSN";
            this.helpProvider.SetShowHelp(this.buttonBrowseDSN, ((bool)(resources.GetObject("buttonBrowseDSN.ShowHelp"))));
            this.buttonBrowseDSN.Click += new System.EventHandler(this.buttonBrowseDSN_Click);
            // 
            // textBoxExternalFile
            // 
            resources.ApplyResources(this.textBoxExternalFile, "textBoxExternalFile");
            this.textBoxExternalFile.Name = "textBoxExternalFile";
            this.helpProvider.SetShowHelp(this.textBoxExternalFile, ((bool)(resources.GetObject("textBoxExternalFile.ShowHelp"))));
            // 
            // collapsiblePanelConfigure
            // 
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(697, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.panelOptions);
            this.collapsiblePanelConfigure.Controls.Add(this.comboBoxTypeOfConfig);
            this.collapsiblePanelConfigure.Controls.Add(this.labelTypeOfConfig);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_OdbcEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(697, 855);
            // 
            // panelOptions
            // 
            resources.ApplyResources(this.panelOptions, "panelOptions");
            this.panelOptions.Controls.Add(this.panelTestConnection);
            this.panelOptions.Controls.Add(this.panelConnectionString);
            this.panelOptions.Controls.Add(this.panelCredentials);
            this.panelOptions.Controls.Add(this.panelDbType);
            this.panelOptions.Controls.Add(this.panelDataUpload);
            this.panelOptions.Controls.Add(this.panelExternalFile);
            this.panelOptions.Controls.Add(this.panelDSN);
            this.panelOptions.Name = "panelOptions";
            // 
            // panelTestConnection
            // 
            this.panelTestConnection.Controls.Add(this.testConnectionControl1);
            resources.ApplyResources(this.panelTestConnection, "panelTestConnection");
            this.panelTestConnection.Name = "panelTestConnection";
            // 
            // panelCredentials
            // 
            this.panelCredentials.Controls.Add(this.groupBoxCredentials);
            resources.ApplyResources(this.panelCredentials, "panelCredentials");
            this.panelCredentials.Name = "panelCredentials";
            // 
            // groupBoxCredentials
            // 
            this.groupBoxCredentials.Controls.Add(this.checkBoxUserCredentials);
            this.groupBoxCredentials.Controls.Add(this.credentialsControl1);
            resources.ApplyResources(this.groupBoxCredentials, "groupBoxCredentials");
            this.groupBoxCredentials.Name = "groupBoxCredentials";
            this.groupBoxCredentials.TabStop = false;
            // 
            // checkBoxUserCredentials
            // 
            resources.ApplyResources(this.checkBoxUserCredentials, "checkBoxUserCredentials");
            this.checkBoxUserCredentials.ForeColor = System.Drawing.Color.RoyalBlue;
            this.checkBoxUserCredentials.Name = "checkBoxUserCredentials";
            this.checkBoxUserCredentials.UseVisualStyleBackColor = true;
            this.checkBoxUserCredentials.CheckedChanged += new System.EventHandler(this.checkBoxUserCredentials_CheckedChanged);
            // 
            // panelDbType
            // 
            this.panelDbType.Controls.Add(this.labelDbType);
            this.panelDbType.Controls.Add(this.comboBoxDbType);
            resources.ApplyResources(this.panelDbType, "panelDbType");
            this.panelDbType.Name = "panelDbType";
            // 
            // panelDataUpload
            // 
            this.panelDataUpload.Controls.Add(this.dataFilesEditControl1);
            this.panelDataUpload.Controls.Add(this.labelUploadInfo);
            this.panelDataUpload.Controls.Add(this.labelDataFiles);
            resources.ApplyResources(this.panelDataUpload, "panelDataUpload");
            this.panelDataUpload.Name = "panelDataUpload";
            // 
            // labelUploadInfo
            // 
            resources.ApplyResources(this.labelUploadInfo, "labelUploadInfo");
            this.labelUploadInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelUploadInfo.Name = "labelUploadInfo";
            // 
            // panelExternalFile
            // 
            this.panelExternalFile.Controls.Add(this.labelExtFileInfo);
            this.panelExternalFile.Controls.Add(this.labelExternalFileOrDB);
            this.panelExternalFile.Controls.Add(this.buttonBrowseFile);
            this.panelExternalFile.Controls.Add(this.textBoxExternalFile);
            resources.ApplyResources(this.panelExternalFile, "panelExternalFile");
            this.panelExternalFile.Name = "panelExternalFile";
            // 
            // labelExtFileInfo
            // 
            resources.ApplyResources(this.labelExtFileInfo, "labelExtFileInfo");
            this.labelExtFileInfo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelExtFileInfo.Name = "labelExtFileInfo";
            // 
            // labelExternalFileOrDB
            // 
            resources.ApplyResources(this.labelExternalFileOrDB, "labelExternalFileOrDB");
            this.labelExternalFileOrDB.Name = "labelExternalFileOrDB";
            // 
            // buttonBrowseFile
            // 
            resources.ApplyResources(this.buttonBrowseFile, "buttonBrowseFile");
            this.buttonBrowseFile.ImageList = this.imageList1;
            this.buttonBrowseFile.Name = "buttonBrowseFile";
            this.buttonBrowseFile.UseVisualStyleBackColor = true;
            this.buttonBrowseFile.Click += new System.EventHandler(this.buttonBrowseFile_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "file.png");
            // 
            // panelDSN
            // 
            this.panelDSN.Controls.Add(this.buttonBrowseDSN);
            this.panelDSN.Controls.Add(this.labelDSN);
            this.panelDSN.Controls.Add(this.textBoxDataSourceName);
            resources.ApplyResources(this.panelDSN, "panelDSN");
            this.panelDSN.Name = "panelDSN";
            // 
            // labelDSN
            // 
            resources.ApplyResources(this.labelDSN, "labelDSN");
            this.labelDSN.Name = "labelDSN";
            // 
            // comboBoxTypeOfConfig
            // 
            resources.ApplyResources(this.comboBoxTypeOfConfig, "comboBoxTypeOfConfig");
            this.comboBoxTypeOfConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTypeOfConfig.FormattingEnabled = true;
            this.comboBoxTypeOfConfig.Items.AddRange(new object[] {
            resources.GetString("comboBoxTypeOfConfig.Items"),
            resources.GetString("comboBoxTypeOfConfig.Items1"),
            resources.GetString("comboBoxTypeOfConfig.Items2"),
            resources.GetString("comboBoxTypeOfConfig.Items3")});
            this.comboBoxTypeOfConfig.Name = "comboBoxTypeOfConfig";
            this.comboBoxTypeOfConfig.SelectedIndexChanged += new System.EventHandler(this.comboBoxTypeOfConfig_SelectedIndexChanged);
            // 
            // labelTypeOfConfig
            // 
            resources.ApplyResources(this.labelTypeOfConfig, "labelTypeOfConfig");
            this.labelTypeOfConfig.Name = "labelTypeOfConfig";
            // 
            // buttonShowTables
            // 
            resources.ApplyResources(this.buttonShowTables, "buttonShowTables");
            this.buttonShowTables.Name = "buttonShowTables";
            this.buttonShowTables.UseVisualStyleBackColor = true;
            this.buttonShowTables.Click += new System.EventHandler(this.buttonShowTables_Click);
            // 
            // dataGridGeometryProperties
            // 
            resources.ApplyResources(this.dataGridGeometryProperties, "dataGridGeometryProperties");
            this.dataGridGeometryProperties.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridGeometryProperties.CaptionVisible = false;
            this.dataGridGeometryProperties.DataMember = "";
            this.dataGridGeometryProperties.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.dataGridGeometryProperties, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dataGridGeometryProperties.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.dataGridGeometryProperties, ((int)(resources.GetObject("dataGridGeometryProperties.IconPadding"))));
            this.dataGridGeometryProperties.Name = "dataGridGeometryProperties";
            // 
            // collapsiblePanelJoin
            // 
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            // 
            // errorProvider
            // 
            resources.ApplyResources(this.errorProvider, "errorProvider");
            this.errorProvider.ContainerControl = this;
            // 
            // collapsiblePanelGeometryProperties
            // 
            resources.ApplyResources(this.collapsiblePanelGeometryProperties, "collapsiblePanelGeometryProperties");
            this.collapsiblePanelGeometryProperties.Controls.Add(this.labelCoordinateSystem);
            this.collapsiblePanelGeometryProperties.Controls.Add(this.buttonShowTables);
            this.collapsiblePanelGeometryProperties.Controls.Add(this.buttonCoordinateSystem);
            this.collapsiblePanelGeometryProperties.Controls.Add(this.textBoxCoordinateSystem);
            this.collapsiblePanelGeometryProperties.Controls.Add(this.dataGridGeometryProperties);
            // 
            // OdbcEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelGeometryProperties);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.OdbcEditor_Load);
            this.Resize += new System.EventHandler(this.OdbcEditor_Resize);
            this.panelConnectionString.ResumeLayout(false);
            this.panelConnectionString.PerformLayout();
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.panelOptions.ResumeLayout(false);
            this.panelTestConnection.ResumeLayout(false);
            this.panelCredentials.ResumeLayout(false);
            this.groupBoxCredentials.ResumeLayout(false);
            this.groupBoxCredentials.PerformLayout();
            this.panelDbType.ResumeLayout(false);
            this.panelDbType.PerformLayout();
            this.panelDataUpload.ResumeLayout(false);
            this.panelDataUpload.PerformLayout();
            this.panelExternalFile.ResumeLayout(false);
            this.panelExternalFile.PerformLayout();
            this.panelDSN.ResumeLayout(false);
            this.panelDSN.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridGeometryProperties)).EndInit();
            this.collapsiblePanelJoin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.collapsiblePanelGeometryProperties.ResumeLayout(false);
            this.collapsiblePanelGeometryProperties.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Every content change of the data files, except those carrying save event args, resets
        /// the geometry grid so the tables are read again on demand.
        /// </summary>
        private void DataFiles_ContentChanged(object sender, EventArgs args)
        {
            if (!(args is Autodesk.MisaLor.Studio.Feature.DataFilesBuffer.SaveEventArgs))
            {
                UpdateDisplayOfGeometryProperties();
            }
        }

        private void OdbcEditor_Resize(object sender, EventArgs e)
        {
            SetControlSizes();
        }

        /// <summary>
        /// Lays out widths from the panel width. Example: width 800, the data source box at x = 150
        /// and no vertical scroll bar give a scroll allowance of 21 and 800 − 150 − 21 − 20 = 609,
        /// which is then capped at MisaLorStudio.MaxTextFieldWidth. Each browse button is then
        /// placed right after its shortened text box.
        /// </summary>
        private void SetControlSizes()
        {
            //Based on the screen size, calculate the controls sizes
            int ScrollWidth = (this.VScroll) ? 38 : 21;
            
            // AutoScrollMinSize keeps the layout from shrinking below the width of the scrolled
            // content.
            int totalWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);
            int openFileWidth = totalWidth - this.textBoxDataSourceName.Location.X - ScrollWidth - 20;

            if (openFileWidth > MisaLorStudio.MaxTextFieldWidth)
                openFileWidth = MisaLorStudio.MaxTextFieldWidth;

            this.comboBoxTypeOfConfig.Width = openFileWidth;
            this.comboBoxDbType.Width = openFileWidth;
            // A text box with a button beside it loses the button width and the spacing.
            this.textBoxDataSourceName.Width = openFileWidth - this.buttonBrowseDSN.Width - MisaLorStudio.BrowseButtonSpacing;
            this.textBoxCoordinateSystem.Width = openFileWidth - this.buttonCoordinateSystem.Width - MisaLorStudio.BrowseButtonSpacing;
            this.textBoxExternalFile.Width = openFileWidth - this.buttonBrowseFile.Width - MisaLorStudio.BrowseButtonSpacing;

            this.buttonBrowseDSN.Location = new System.Drawing.Point(this.textBoxDataSourceName.Right + MisaLorStudio.BrowseButtonSpacing, this.buttonBrowseDSN.Location.Y);
            this.buttonCoordinateSystem.Location = new System.Drawing.Point(this.textBoxCoordinateSystem.Right + MisaLorStudio.BrowseButtonSpacing, this.buttonCoordinateSystem.Location.Y);
            this.buttonBrowseFile.Location = new System.Drawing.Point(this.textBoxExternalFile.Right + MisaLorStudio.BrowseButtonSpacing, this.buttonBrowseFile.Location.Y);

            this.testConnectionControl1.Width = openFileWidth;

            // Test Connection layout
            int containerRightEdge = this.comboBoxTypeOfConfig.Right - this.panelOptions.Left;
            // Controls inside panelOptions are sized to end at the right edge of the type combo,
            // converted to panelOptions coordinates.
            this.textBoxConnectionString.Width = containerRightEdge - this.textBoxConnectionString.Left;
            this.dataFilesEditControl1.Width = containerRightEdge - this.dataFilesEditControl1.Left;
            this.testConnectionControl1.Width = containerRightEdge - this.testConnectionControl1.Left;
            this.groupBoxCredentials.Width = containerRightEdge - this.groupBoxCredentials.Left;
            this.buttonResetConnectionString.Location = new Point(this.textBoxConnectionString.Right - this.buttonResetConnectionString.Width, this.buttonResetConnectionString.Location.Y);

            // Collapsiblepanel layout
            this.collapsiblePanelConfigure.Height = this.panelOptions.Top + this.panelTestConnection.Top + this.panelTestConnection.Height;
        }

        /// <summary>
        /// Register controls.
        /// </summary>
        protected override void RegisterControls()
        {
            // Binds text boxes to commands. The DSN and connection string boxes write feature
            // source properties; the external file box uses SetExternalFilenameCommand, which also
            // regenerates the connection string.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);

            // Connection properties
            handler.RegisterTextBoxControl(this.textBoxDataSourceName, new ConnectionPropertyCommand(FeatureSource, DATASOURCENAME, null, LocalizedStrings.GetString("OdbcEditor.DataSourceNameChange")));
            handler.RegisterTextBoxControl(this.textBoxConnectionString, new ConnectionPropertyCommand(FeatureSource, CONNECTIONSTRING, null, LocalizedStrings.GetString("OdbcEditor.ConnectionStringChange")));

            // OdbcEditor specific properties
            handler.RegisterTextBoxControl(this.textBoxExternalFile, new SetExternalFilenameCommand(this, PROPERTY_EXTERNALFILE, LocalizedStrings.GetString("OdbcEditor.UndoExternalFileChange")));

            // Register credentials control
            credentialsControl1.RegisterControls();

            // Credential dependency
            this.dataFilesEditControl1.Dependency += new DatafilesDependencyHandler(dataFilesEditControl1_Dependency);
            // Both dependency events let a file or credential edit add a connection string update
            // into the same composite command.
            this.credentialsControl1.Dependency += new CredentialsDependencyHandler(credentialsControl1_Dependency);
        }

        /// <summary>
        /// Populate the controls with data from the FeatureSource object. Depends
        /// on the connection object being populated.
        /// 
        /// The connection parameter text boxes are populated, geometry properties
        /// are configured and the UI is updated to enable/disable the controls 
        /// as necessary.
        /// </summary>
        protected void PopulateControls()
        {
            // The connection type must be known first, because ExternalFile, the connection
            // section and UpdateUI all depend on it; the ExternalFile setter already refreshes the
            // UI.
            ++populating;
            try
            {
                // need to be done first as they populate other things
                Connection = DetermineConnectionType();
                if (Connection == ConnectionType.ExternalFileConnection)
                {
                    // Only external file connections take a file name from the connection string;
                    // other types keep the current value.
                    ExternalFile = ExtractFilename(FeatureSource[CONNECTIONSTRING]);
                }

                PopulateConnectionSection();

                UpdateUI();
            }
            finally
            {
                --populating;
            }
        }

        /// <summary>
        /// Populate the controls in the connection section
        /// </summary>
        protected void PopulateConnectionSection()
        {
            // Fills the DSN, connection string, data files and credentials from the feature
            // source; panel visibility is left to UpdateSourceUI.
            ++populating;

            try
            {
                this.textBoxDataSourceName.Text = FeatureSource[DATASOURCENAME];
                this.textBoxConnectionString.Text = FeatureSource[CONNECTIONSTRING];

                dataFilesEditControl1.DataFilesBuffer = FeatureSourceData.DataFiles;
                // Content changes of the data file buffer reach DataFiles_ContentChanged, which
                // resets the geometry grid.
                FeatureSourceData.DataFiles.ContentChanged += new Autodesk.MisaLor.Studio.Feature.DataFilesBuffer.DataFilesBufferChanged(DataFiles_ContentChanged);

                // Note: The remaining controls are set in UpdateUI() depending on the connection type
                credentialsControl1.PopulateControls();
            }
            finally
            {
                --populating;
            }
        }

        /// <summary>
        /// Rewrites the user and password values inside the connection string when its driver is
        /// found in the map. Only parameters already present are replaced; none are added. The
        /// rebuilt string has trimmed names and values and a ';' after every pair, so formatting
        /// alone can make it differ from the stored string and add a command.
        /// </summary>
        private void credentialsControl1_Dependency(CompositeCommand compositeCommand, string usernameParam, string passwordParam)
        {
            string connParams = FeatureSource[CONNECTIONSTRING];
            if (connParams != null)
            {
                // With no matching driver entry the connection string is left untouched.
                OdbcConnectionStringTemplateMapEntry foundEntry = FindMatchingDriverEntry(connParams);
                if (foundEntry != null)
                {
                    // split into param list
                    ArrayList paramList = OdbcEditor.ParseParams(connParams);

                    // alter username and password
                    SubstituteParams(paramList, new string[] { foundEntry.UsernameParam, foundEntry.PasswordParam }, new string[] { usernameParam, passwordParam });

                    // put together to form new connection param list
                    string newConnParams = OdbcEditor.CreateConnectionString(paramList);

                    // if new connection params differ from old params
                    if (newConnParams != connParams)
                    {
                        // issue a command to update the connection param list with the new password
                        compositeCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, CONNECTIONSTRING, newConnParams, null));
                    }
                }
            }
        }

        /// <summary>
        /// Builds a scratch buffer holding what the data files will be after this edit: existing
        /// items are set first, new ones next, and deleted names are removed. The connection string
        /// is regenerated from that buffer, because the real buffer has not changed yet.
        /// </summary>
        private void dataFilesEditControl1_Dependency(CompositeCommand compositeCommand, Autodesk.MisaLor.Studio.Feature.DataFilesBufferItem[] newItems, Autodesk.MisaLor.Studio.Feature.DataFilesBufferItem[] deletedItems)
        {
            // get the updated list of files - need to use the Data Files Buffer and apply the new
            // changes to the files - adding new and removing deleted
            Autodesk.MisaLor.Studio.Feature.DataFilesBuffer buffer = new Autodesk.MisaLor.Studio.Feature.DataFilesBuffer();
            if (this.FeatureSourceData.DataFiles != null && this.FeatureSourceData.DataFiles.Count > 0)
            {
                Autodesk.MisaLor.Studio.Feature.DataFilesBufferItem[] existingItems 
                    = new Autodesk.MisaLor.Studio.Feature.DataFilesBufferItem[this.FeatureSourceData.DataFiles.Count];
                for (int i = 0; i < this.FeatureSourceData.DataFiles.Count; i++)
                {
                    existingItems[i] = this.FeatureSourceData.DataFiles[i];
                }
                buffer.Set(existingItems);
            }
            if (newItems != null && newItems.GetLength(0) > 0)
            {
                buffer.Set(newItems);
            }
            if (deletedItems != null && deletedItems.GetLength(0) > 0)
            {
                string[] deletedNames = new string[deletedItems.GetLength(0)];
                for (int i=0; i < deletedNames.Length; i++)
                {
                    deletedNames[i] = deletedItems[i].Name;
                }
                buffer.Remove(deletedNames);
            }

            // regenerate the connection string
            string connParams = this.GenerateConnectionString(buffer);

            // set the connection string
            if (FeatureSource[CONNECTIONSTRING] != connParams)
            {
                // Added only when the regenerated string differs, so an edit that does not affect
                // the chosen file leaves the string alone.
                compositeCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, CONNECTIONSTRING, connParams, null));
            }
        }

        /// <summary>
        /// Fills the database type list for the current connection type and selects the driver
        /// whose template matches the connection string. A file or managed connection with a known
        /// extension lists only that extension's drivers and leaves out "Other". Otherwise all file
        /// or database templates are listed plus "Other", and DSN or unknown connections list only
        /// "Other".
        /// </summary>
        private void PopulateDbTypes()
        {
            ++populating;
            bool forceUnknown = true;

            try
            {
                comboBoxDbType.Items.Clear();

                // populated drop down list
                // Note: these are fixed regardless of switching databases (but the sets assigned to FileBased/Database
                // are driven by the values chosen in the db typecombo)
                ICollection enumerable = null;
                switch (Connection)
                {
                    case ConnectionType.ExternalFileConnection:
                    case ConnectionType.ManagedConnection:
                        string extension = GetCurrentExtension();
                        if (extension != null && ExtensionDriverMap.ContainsKey(extension))
                        {
                            enumerable = (ArrayList)ExtensionDriverMap[extension];
                            forceUnknown = false;
                        }
                        else
                        {
                            enumerable = FileBasedTemplates.Keys;
                        }                        
                        break;
                    case ConnectionType.DatabaseConnection:
                        enumerable = DatabaseTemplates.Keys;
                        // Changing the index here issues no command, since populating is above
                        // zero.
                        comboBoxTypeOfConfig.SelectedIndex = DATABASE_INDEX;
                        break;
                }

                if (enumerable != null)
                {
                    foreach (string driverType in enumerable)
                    {
                        comboBoxDbType.Items.Add(driverType);
                    }
                }

                // add an other which is always available
                string other = LocalizedStrings.GetString("OdbcEditor.DatabaseTypeOther");
                if (forceUnknown)
                {
                    comboBoxDbType.Items.Add(other);
                }

                // find entry matching the connection string
                string driver = FindDriver(FeatureSource[CONNECTIONSTRING]);
                if (driver != null)
                {
                    // Assigned through the property, so the preference is updated; the setter's
                    // equality check stops a second refresh.
                    DatabaseType = driver;
                    comboBoxDbType.SelectedItem = driver;
                }
                else
                {
                    // With no matching driver the localized "Other" item is selected.
                    comboBoxDbType.SelectedItem = other;
                }
            }
            finally
            {
                --populating;
            }
        }


        /// <summary>
        /// Populate the Geometry Properties control.  
        /// </summary>
        protected void PopulateGeometryProperties()
        {
            // populate the geometry properties grid
            List<Autodesk.MisaLor.Studio.Feature.FeatureClass> featureClasses = config.DefaultFeatureClasses;
            // Rebuilds the grid from the configuration's default feature classes, one row per
            // class. A configuration feature class is matched by Table against the class name, and
            // the last match wins because the search does not stop. Values come from that class
            // when found; otherwise geometry is off and the coordinates are empty. Validation runs
            // at the end.
            dataTableGeometryProperties.Rows.Clear();

            if (featureClasses != null)
            {
                foreach (Autodesk.MisaLor.Studio.Feature.FeatureClass featureClass in featureClasses)
                {
                    OdbcConfig.OFeatureClass oFeatureClass = null;
                    if (FeatureSource.ConfigurationDocument != null)
                    {
                        foreach (OdbcConfig.OFeatureClass oFC in config.OFeatureClasses)
                        {
                            if (oFC.Table == featureClass.Name)
                            {
                                oFeatureClass = oFC;
                            }
                        }
                    }

                    DataRow dataRow = this.dataTableGeometryProperties.NewRow();
                    dataRow[COLUMN_SPECIFYGEOMETRY] = (oFeatureClass != null) ? oFeatureClass.SpecifyGeometry : false;
                    dataRow[COLUMN_TABLE] = featureClass.Name;
                    dataRow[COLUMN_XCOLUMN] = (oFeatureClass != null) ? oFeatureClass.XColumn : String.Empty;
                    dataRow[COLUMN_YCOLUMN] = (oFeatureClass != null) ? oFeatureClass.YColumn : String.Empty;
                    dataRow[COLUMN_ZCOLUMN] = (oFeatureClass != null) ? oFeatureClass.ZColumn : String.Empty;

                    // Key field text comes first from configuration properties marked IsKey, then
                    // from identity properties of the schema class, and finally from a "click to
                    // select" prompt. Example: identity properties ID and CODE give "ID" +
                    // separator + "CODE".
                    string keyFields = GetKeyFieldsDisplayText(oFeatureClass);
                    if (keyFields == null)
                    {
                        //set display to default key fields
                        bool first = true;
                        foreach (Autodesk.MisaLor.Studio.Feature.FeatureProperty property in featureClass.FeatureProperties)
                        {
                            if (property.IsIdentity)
                            {
                                if (!first)
                                {
                                    keyFields += LocalizedStrings.GetString("OdbcEditor.CommaSeparator");
                                }
                                first = false;
                                keyFields += property.Name;
                            }
                        }
                    }
                    if (keyFields == null)
                    {
                        keyFields = LocalizedStrings.GetString("OdbcEditor.ClickToSelect");
                    }
                    dataRow[COLUMN_KEYFIELDS] = keyFields;


                    this.dataTableGeometryProperties.Rows.Add(dataRow);
                }
            }

            this.ValidateFields();
        }

        /// <summary>
        /// Joins the names of key properties with the localized separator. Returns null when the
        /// class is null or has no key, which callers read as a cue to use their fallback;
        /// appending to a null string starts from empty in C#.
        /// </summary>
        private string GetKeyFieldsDisplayText(OdbcConfig.OFeatureClass oFeatureClass)
        {
            string displayText = null;
            if (oFeatureClass != null)
            {
                bool first = true;
                foreach (OdbcConfig.OProperty oProperty in oFeatureClass.Properties)
                {
                    if (oProperty.IsKey)
                    {
                        if (!first)
                        {
                            displayText += LocalizedStrings.GetString("OdbcEditor.CommaSeparator");
                        }
                        first = false;
                        displayText += oProperty.Name;
                    }
                }
            }
            return displayText;
        }

        /// <summary>
        /// Update the display of the geometry properties, ie. removes
        /// the current geometry properties entries and displays the
        /// button which allows retrieval of the FDO values from the data source.
        /// 
        /// Instead of calling GetSchema commands each time, we set a flag
        /// so that it is only issued once after each change to the datafiles.
        /// </summary>
        private void UpdateDisplayOfGeometryProperties()
        {
            // The flag is read by ShowTables and Save, and the emptied table makes ShowTables
            // repopulate.
            config.DefaultFeatureClassesOutOfDate = true;
            this.dataTableGeometryProperties.Clear();
            //show the button to load the tables
            this.buttonShowTables.Visible = true;
        }

        private void buttonShowTables_Click(object sender, EventArgs e)
        {
            ShowTables();
        }

        /// <summary>
        /// Hides the button, refreshes the configuration feature classes, then fills the grid if it
        /// is empty, as it is after UpdateDisplayOfGeometryProperties.
        /// </summary>
        private void ShowTables()
        {
            buttonShowTables.Visible = false;
            //update if out of date, then populate
            config.UpdateOFeatureClasses();

            //populate if no config was loaded
            if (dataTableGeometryProperties.Rows.Count == 0)
            {
                PopulateGeometryProperties();
            }

            labelCoordinateSystem.Enabled 
            = textBoxCoordinateSystem.Enabled 
            = buttonCoordinateSystem.Enabled = !(FeatureSource.ConfigurationDocument == null);
        }

        /// <summary>
        /// Refreshes the whole UI on data changes raised while IgnoreModelEvents is clear; changes
        /// to the configuration document are skipped.
        /// </summary>
        private void FeatureSourceData_FeatureSourceDataChanged(System.EventArgs eventArgs)
        {
            if (!IgnoreModelEvents)
            {
                // Ignore changes of the configuration document
                FeatureSourceData.StringChanged strChanged = eventArgs as FeatureSourceData.StringChanged;
                if (strChanged != null && strChanged.Property == FeatureSourceData.StringChanged.PropertyEnum.ConfigurationDocument)
                    return;

                this.UpdateUI();
            }
        }

        /// <summary>
        /// A changed DSN or connection string repopulates the connection section; a changed user or
        /// password refreshes only the source UI. Every one of these four clears the previous test
        /// result. Any change other than a configuration change also resets the geometry grid.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            if (!IgnoreModelEvents)
            {
                if (arg.ChangeType == FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated)
                {
                    // if a string property has changed check for those of interest and refresh all
                    // values from the FS into the gui
                    NameValuePair info = arg.Data as NameValuePair;
                    switch (info.Name)
                    {
                        case DATASOURCENAME:
                            PopulateConnectionSection();
                            UpdateSourceUI();
                            testConnectionControl1.Clear();
                            break;
                        case CONNECTIONSTRING:
                            PopulateConnectionSection();
                            UpdateSourceUI();
                            testConnectionControl1.Clear();
                            break;
                        case USERID:
                            UpdateSourceUI();
                            testConnectionControl1.Clear();
                            break;
                        case PASSWORD:
                            UpdateSourceUI();
                            testConnectionControl1.Clear();
                            break;
                    }
                }

                if (arg.ChangeType != FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceConfiguration)
                {
                    this.UpdateDisplayOfGeometryProperties();
                }
            }
        }

        private void CheckForErrors()
        {
        }

        /// <summary>
        /// Shows the coordinate system as "code (description)" when set, a localized placeholder
        /// when empty, and nothing when there is no configuration document.
        /// </summary>
        private void SetCoordinateSystemText()
        {
            if (FeatureSource.ConfigurationDocument != null)
            {
                if (config.CoordinateSystem == null || config.CoordinateSystem == string.Empty)
                {
                    this.textBoxCoordinateSystem.Text = LocalizedStrings.GetString("OdbcEditor.EmptyCoordinateSystem");
                }
                else
                {
                    this.textBoxCoordinateSystem.Text = GetCSysNameFromWkt(config.CoordinateSystem);
                }
            }
            else
            {
                this.textBoxCoordinateSystem.Text = string.Empty;
            }
        }

        /// <summary>
        /// Converts the WKT with MapCoordinateSystem and joins its code and description.
        /// </summary>
        private string GetCSysNameFromWkt(string wkt)
        {
            string cSysName = "";
            //convert to CS-Map description
            MapCoordinateSystem cSys = new MapCoordinateSystem(wkt);
            if (cSys != null)
            {
                cSysName = cSys.Code + " (" + cSys.Description + ")";
            }
            return cSysName;
        }

        /// <summary>
        /// Opens the selector prefilled with the current value and issues an undoable change only
        /// when the chosen value differs; config_ConfigChanged updates the text box when the
        /// command runs.
        /// </summary>
        private void buttonCoordinateSystem_Click(object sender, EventArgs e)
        {
            //set the startup value
            if (config.CoordinateSystem != string.Empty)
            {
                // Only the empty string is excluded, so a null coordinate system is also passed to
                // the selector.
                this.coordinateSystemSelector.CoordinateSystem = config.CoordinateSystem;
            }
            //get the new value from the user and configure
            if (coordinateSystemSelector.ShowDialog() == DialogResult.OK)
            {
                string newCoordinateSystem = coordinateSystemSelector.CoordinateSystem;
                if (newCoordinateSystem != config.CoordinateSystem)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(config, PROPERTY_COORDINATESYSTEM, newCoordinateSystem, LocalizedStrings.GetString("OdbcEditor.UndoCoordinateSystem")));
                }
            }
        }

        /// <summary>
        /// Mirrors configuration changes into the grid and the coordinate text by editing rows
        /// directly; commands, undo and redo all arrive here. Row writes raise RowChanged, which
        /// the hosted check box and lists use to update themselves.
        /// </summary>
        private void config_ConfigChanged(OdbcConfig.ConfigChangedEventArgs args)
        {
            OdbcConfig.ConfigChangedEventArgs.ChangedProperty property = args.Property;

            switch (property)
            {
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassSpecifyGeometry:
                    {
                        // Set the check box in the data grid
                        OdbcConfig.OFeatureClass oFeatureClass = args.Source as OdbcConfig.OFeatureClass;

                        // Get the corresponding row in the data grid
                        foreach(DataRow row in dataTableGeometryProperties.Rows)
                        {
                            // Rows are matched by table name, and only the first match is updated.
                            if (oFeatureClass.Table.Equals(row[COLUMN_TABLE] as string))
                            {
                                // update the row - do not call SpecifgGeometryCheckChanged
                                // as this will cause the commands to be re-inserted on the
                                // Command Handler undo/redo stack!
                                row[COLUMN_SPECIFYGEOMETRY] = oFeatureClass.SpecifyGeometry;
                                break; // out of for each loop
                            }
                        }
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassXColumn:
                    {
                        OdbcConfig.OFeatureClass oFeatureClass = args.Source as OdbcConfig.OFeatureClass;
                        foreach (DataRow row in dataTableGeometryProperties.Rows)
                        {
                            if (oFeatureClass.Table.Equals(row[COLUMN_TABLE] as string))
                            {
                                // update the row directly - issuing commands here would
                                // re-insert them on the Command Handler undo/redo stack!
                                row[COLUMN_XCOLUMN] = oFeatureClass.XColumn;
                                break;
                            }
                        }
                        // Coordinate changes can create or remove a duplicate, so validation runs
                        // after each one.
                        this.ValidateFields();
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassYColumn:
                    {
                        OdbcConfig.OFeatureClass oFeatureClass = args.Source as OdbcConfig.OFeatureClass;
                        foreach (DataRow row in dataTableGeometryProperties.Rows)
                        {
                            if (oFeatureClass.Table.Equals(row[COLUMN_TABLE] as string))
                            {
                                row[COLUMN_YCOLUMN] = oFeatureClass.YColumn;
                                break;
                            }
                        }
                        this.ValidateFields();
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassZColumn:
                    {
                        OdbcConfig.OFeatureClass oFeatureClass = args.Source as OdbcConfig.OFeatureClass;
                        foreach (DataRow row in dataTableGeometryProperties.Rows)
                        {
                            if (oFeatureClass.Table.Equals(row[COLUMN_TABLE] as string))
                            {
                                row[COLUMN_ZCOLUMN] = oFeatureClass.ZColumn;
                                break;
                            }
                        }
                        this.ValidateFields();
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.PropertyIsKey:
                    {
                        OdbcConfig.OProperty oProperty = args.Source as OdbcConfig.OProperty;
                        foreach (DataRow row in dataTableGeometryProperties.Rows)
                        {
                            if (oProperty.FeatureClass.Table.Equals(row[COLUMN_TABLE] as string))
                            {
                                // The key text is recomputed from all key properties of the class,
                                // not only the one that changed.
                                string oldValue = row[COLUMN_KEYFIELDS] as string;
                                string newValue = GetKeyFieldsDisplayText(oProperty.FeatureClass);
                                if (newValue == null)
                                {
                                    newValue = LocalizedStrings.GetString("OdbcEditor.ClickToSelect");
                                }
                                row[COLUMN_KEYFIELDS] = newValue;
                                // Validation runs again only when the displayed text changed.
                                if (oldValue != newValue)
                                {
                                    this.ValidateFields();
                                }
                            }
                        }
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.CoordinateSystem:
                    // A null or empty coordinate system shows as empty here, not as the
                    // placeholder that SetCoordinateSystemText uses.
                    if (args.NewValue != null && args.NewValue.ToString() != string.Empty)
                    {
                        this.textBoxCoordinateSystem.Text = GetCSysNameFromWkt(args.NewValue as string);
                    }
                    else
                    {
                        this.textBoxCoordinateSystem.Text = string.Empty;
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.Schema:
                    //this shouldn't happen
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassAdded:
                    //this shouldn't happen
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassRemoved:
                    //this shouldn't happen
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassName:
                    //this shouldn't happen
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassTable:
                    //this shouldn't happen
                    break;
            }
            this.CheckForErrors();
        }

        /// <summary>
        /// Initialize a new FeatureSource according to the preferred connection type.
        /// for DSN:
        ///     empty DSN and no connection string
        /// for the other connection types:
        ///     no DSN and a connection string generated for the preferred driver
        /// </summary>
        /// <param name="featureSource"></param>
        public static void Initialize(FeatureSource featureSource)
        {
            // Enum.Parse throws if the stored preference is not a ConnectionType name. An Unknown
            // value matches no case and leaves the DSN and connection string untouched.
            ConnectionType connectionType = (ConnectionType)Enum.Parse(typeof(ConnectionType), Preference.OdbcEditor.ConnectionType.Value);
            switch (connectionType)
            {
                case ConnectionType.DSNConnection:
                    // empty DSN, no connection string
                    featureSource[DATASOURCENAME] = string.Empty;
                    // The empty but non-null DSN, together with a null connection string, is what
                    // DetermineConnectionType reads as a DSN connection.
                    featureSource[CONNECTIONSTRING] = null;
                    break;
                case ConnectionType.ExternalFileConnection:
                case ConnectionType.ManagedConnection:
                // For a managed connection the feature source's own data files are used; the
                // driver comes from the saved database type preference.
                case ConnectionType.DatabaseConnection:
                    // no DSN
                    featureSource[DATASOURCENAME] = null;

                    // make default connection string
                    string driver = Preference.OdbcEditor.DatabaseType.Value;

                    // set the default connection string
                    featureSource[CONNECTIONSTRING] = OdbcEditor.GenerateConnectionString(featureSource, null, connectionType, driver, null);

                    break;
            }

            // mark as not generating default geometry property
            featureSource[GENERATEDEFAULTGEOMETRYPROPERTY] = "FALSE";
        }

        private void buttonBrowseDSN_Click(object sender, EventArgs e)
        {
            try
            {
                // Asks the site for the provider's possible DSN values; a null result means none
                // are defined, and a message is shown instead.
                string[] dsns = FeatureSourceInfo.GetFdoConnectionPropertyValues(MisaLorStudio.GetInstance().SiteConnection, this.FeatureSource.Provider, DATASOURCENAME, "");
                if (dsns != null)
                {
                    SelectionListDialog selectionListDialog = new SelectionListDialog(LocalizedStrings.GetString("OdbcEditor.SelectionListCaption"), helpProvider.GetHelpKeyword(this));
                    selectionListDialog.SetItems(dsns, this.textBoxDataSourceName.Text);
                    if (selectionListDialog.ShowDialog() == DialogResult.OK)
                    {
                        CommandHandler.FindCommandHandler(this).AddCommand(new ConnectionPropertyCommand(FeatureSource, DATASOURCENAME, selectionListDialog.Result, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeProperty")));
                    }
                    // Choosing a DSN issues an undoable change, and the connection section then
                    // refreshes through FeatureSourceChanged.
                    selectionListDialog.Dispose();
                }
                else
                {
                    MessageBox.Show(this, LocalizedStrings.GetString("OdbcEditor.NoDSNDefined.Message"), LocalizedStrings.GetString("OdbcEditor.NoDSNDefined.Caption"));
                }
            }
            catch (Exception exception)
            {
                FeatureSourceEditor.HandleError(this, exception);
            }
        }

        /// <summary>
        /// Sets one error on the grid. It reports missing keys when a configuration feature class
        /// has no property marked IsKey, and a duplicate column when a class uses the same column
        /// for two of X, Y and Z. If both hold, the duplicate message wins because it is assigned
        /// last; an empty description clears the error icon.
        /// </summary>
        private void ValidateFields()
        {
            if (config.OFeatureClasses != null)
            {
                // assume no error
                string errorDescription = string.Empty;

                // no keys are specified
                bool noKeysSpecified = false;
                foreach (OdbcConfig.OFeatureClass oFeatureClass in config.OFeatureClasses)
                {
                    // The flag stays true only when no property of the class has IsKey set, and
                    // that case raises the error.
                    bool keysSpecified = true;
                    foreach (OdbcConfig.OProperty oProperty in oFeatureClass.Properties)
                    {
                        if (oProperty.IsKey)
                        {
                            keysSpecified = false;
                            break;
                        }
                    }

                    if (keysSpecified)
                    {
                        noKeysSpecified = true;
                        break;
                    }
                }

                if (noKeysSpecified)
                {
                    errorDescription = LocalizedStrings.GetString("OdbcEditor.DefineKeyFields");
                }

                // XColumn, YColumn, ZColumn not the same
                bool sameColumns = false;
                foreach (OdbcConfig.OFeatureClass oFeatureClass in config.OFeatureClasses)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, which serves here
                    // as the uniqueness test. Example: X = "A" and Y = "A" fail on the second Add.
                    Dictionary<string, object> columnNameSet = new Dictionary<string, object>();

                    // read the x, y and possible z column into the set to check uniqueness
                    try
                    {
                        if (oFeatureClass.XColumn != null && oFeatureClass.XColumn != string.Empty)
                        {
                            // if possible add the X column
                            columnNameSet.Add(oFeatureClass.XColumn, null);
                        }
                        if (oFeatureClass.YColumn != null && oFeatureClass.YColumn != string.Empty)
                        {
                            columnNameSet.Add(oFeatureClass.YColumn, null);
                        }
                        if (oFeatureClass.ZColumn != null && oFeatureClass.ZColumn != string.Empty)
                        {
                            columnNameSet.Add(oFeatureClass.ZColumn, null);
                        }
                    }
                    catch (ArgumentException)
                    {
                        // duplicate
                        // wasn't able to add these columns - so they must be the same
                        sameColumns = true;
                        break;
                    }
                }
                if (sameColumns)
                {
                    errorDescription = LocalizedStrings.GetString("OdbcEditor.SameColumnNameUsedToDefineGeometry");
                }
                this.errorProvider.SetError(this.dataGridGeometryProperties, errorDescription);
            }
        }

        private void OdbcEditor_Load(object sender, EventArgs e)
        {
            // load the Odbc configuration and add the handlers
            // we have to do it here because it isn't possible to show a dialog until the form is loaded

            try
            {
                // While this is set, Save does not serialize the configuration.
                isLoading = true;

                // set the editor reference in the Odbc Configuration
                config = new OdbcConfig();
                config.FeatureSource = FeatureSource;
                config.FeatureSourceEditor = FeatureSourceEditor;
                // load the Odbc Configuration
                if (FeatureSourceData.ConfigurationDocument != null)
                {
                    // The feature classes are created before the stored document is deserialized
                    // into them.
                    config.CreateOFeatureClasses();
                    config.Deserialize(FeatureSourceData.ConfigurationDocument);
                }
                // Handlers are attached only after deserialization, so loading the document raises
                // no UI updates.
                config.ConfigChanged += new OdbcConfig.ConfigChangedEventHandler(config_ConfigChanged);

                FeatureSourceData.FeatureSourceDataChanged += new Autodesk.MisaLor.Studio.Feature.FeatureSourceData.FeatureSourceDataChangedEventHandler(FeatureSourceData_FeatureSourceDataChanged);
                FeatureSource.FeatureSourceChanged += new Autodesk.MisaLor.Studio.Feature.FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);

                CheckForErrors();

                // Create the configuration document if the FeatureSource doesn't have one yet
                if (FeatureSource.ConfigurationDocument == null)
                {
                    // The header and the serialized document are set directly, not through a
                    // command, so creating them is not on the undo stack.
                    FeatureSource.ConfigurationDocument = "config";
                    //serialize ODBC configuration data
                    string ODBCConfig = config.Serialize();
                    FeatureSourceData.ConfigurationDocument = ODBCConfig;
                }

                // Populate the controls
                PopulateControls();

                // Sizes are applied again after populating has changed which panels are visible.
                SetControlSizes();
            }
            finally
            {
                isLoading = false;
            }
        }

        /// <summary>
        /// A DSN connection needs a non-empty DSN; every other type, including managed and unknown,
        /// is judged by its connection string.
        /// </summary>
        private bool ConnectionIsPossible()
        {
            bool possible = false;

            switch (Connection)
            {
                case ConnectionType.DSNConnection:
                    string dsn = FeatureSource[DATASOURCENAME];
                    if (dsn != null && dsn.Length > 0)
                    {
                        possible = true;
                    }
                    break;
                case ConnectionType.ExternalFileConnection:
                case ConnectionType.DatabaseConnection:
                default:

                    string connection = FeatureSource[CONNECTIONSTRING];
                    possible = ConnectionStringPossible(connection);
                    break;
            }
            
            return possible;

        }

        /// <summary>
        /// Example: "Driver={Unknown};Dbq=a.mdb;" has the same text before '}' as the default
        /// template, so it is not possible. Any other non-empty string, including one with no '}',
        /// is possible.
        /// </summary>
        private bool ConnectionStringPossible(string connString)
        {
            bool possible = false;
            if (connString != null && connString.Length > 0)
            {
                int pos = connString.IndexOf("}");
                if (pos < 0 || String.Compare(connString, 0, DEFAULT_CONNECTIONSTRING_TEMPLATE, 0, pos) != 0)
                {
                    possible = true;
                }
            }

            return possible;
        }

        /// <summary>
        /// Only user selections act; code that sets the index while populating is ignored.
        /// </summary>
        private void comboBoxTypeOfConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (populating == 0)
            {
                switch (comboBoxTypeOfConfig.SelectedIndex)
                {
                    case DATABASE_INDEX:
                        UpdateConnectionType(ConnectionType.DatabaseConnection);
                        break;
                    case EXTERNAL_FILE_INDEX:
                        UpdateConnectionType(ConnectionType.ExternalFileConnection);
                        break;
                    case MANAGED_INDEX:
                        UpdateConnectionType(ConnectionType.ManagedConnection);
                        break;
                    case DSN_INDEX:
                        UpdateConnectionType(ConnectionType.DSNConnection);
                        break;
                }
            }
        }

        /// <summary>
        /// Both properties must be non-null; an empty string still counts as set.
        /// </summary>
        private bool UsesCredentials()
        {
            return (FeatureSource[USERID] != null && FeatureSource[PASSWORD] != null);
        }

        /// <summary>
        /// Checking the box copies in either the MisaLor login or the user credentials, and
        /// unchecking it clears both. In each case the connection string parameters are updated
        /// inside the same command.
        /// </summary>
        private void checkBoxUserCredentials_CheckedChanged(object sender, EventArgs e)
        {
            // Runs only for user clicks. The UpdateSourceUI call at the end re-reads the feature
            // source, so after a click that issues no command the box shows the stored state.
            if (populating == 0)
            {
                if (!this.checkBoxUserCredentials.Checked)
                {
                    // Unchecking when no credentials are stored issues nothing.
                    if (UsesCredentials())
                    {
                        CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoDisableCredentials"));

                        // set the username and password to null
                        compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, USERID, null, null));
                        compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, PASSWORD, null, null));

                        // update the connection (and file) to reflect this change - composite command is executed inside as well as added to handler
                        this.credentialsControl1_Dependency(compCommand, null, null);
                        CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
                    }
                }
                else
                {
                    string username = FeatureSource[USERID];
                    string password = FeatureSource[PASSWORD];
                    // The credentials control decides which pair is copied in: LoginUSERNAME and
                    // LoginPASSWORD, or UserUSERNAME and UserPASSWORD. A command is issued only
                    // when the stored pair differs.
                    if (this.credentialsControl1.UseMisaLorCredentials)
                    {
                        if (username != LoginUSERNAME || password != LoginPASSWORD)
                        {
                            CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoEnableCredentials"));

                            compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, USERID, LoginUSERNAME, null));
                            compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, PASSWORD, LoginPASSWORD, null));

                            // update the connection (and file) to reflect this change - composite command is executed inside as well as added to handler
                            this.credentialsControl1_Dependency(compCommand, LoginUSERNAME, LoginPASSWORD);
                            CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
                        }
                    }
                    else
                    {
                        if (username != UserUSERNAME || password != UserPASSWORD)
                        {
                            CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoEnableCredentials"));

                            compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, USERID, UserUSERNAME, null));
                            compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, PASSWORD, UserPASSWORD, null));

                            // update the connection (and file) to reflect this change - composite command is executed inside as well as added to handler
                            this.credentialsControl1_Dependency(compCommand, UserUSERNAME, UserPASSWORD);
                            CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
                        }
                    }
                }

                // make sure the ui is up to date
                this.UpdateSourceUI();
            }
        }
        #endregion

        #region Public Static Helper Functions

        /// <summary>
        /// Generate a connection string based on the specified DataFilesBuffer or its own
        /// information.
        /// 
        /// It uses existing settings such as externalfile and datafiles along with connection type,
        /// driver type, connection parameter defaults etc. Where a parameter is not specified it may
        /// use values if appropriate from the featuresource/stored in the editor etc.
        /// </summary>
        /// 
        /// <param name="dataFiles">The data files to use within the connection string</param>
        /// <returns></returns>
        public string GenerateConnectionString(DataFilesBuffer dataFiles)
        {
            // Instance form that uses this editor's connection type, database type and external
            // file.
            return GenerateConnectionString(this.FeatureSource, 
                                            dataFiles, 
                                            this.Connection, 
                                            this.DatabaseType, 
                                            this.ExternalFile);
        }

        /// <summary>
        /// Builds the string in two steps. First it chooses a template and a source and destination
        /// path for the connection type. Then it writes the user, password, file and folder into
        /// the template, or uses the unknown-driver template when none was found. A null user or
        /// password becomes an empty string.
        /// </summary>
        private static string GenerateConnectionString(FeatureSource featureSource, DataFilesBuffer dataFiles, OdbcEditor.ConnectionType connectionType, string driverType, string extFilename)
        {
            string connStr = null;
            string srcPath = "";
            string dstPath = "";

            if (connectionType == ConnectionType.ManagedConnection)
            {
                // A null buffer means the feature source's own data files.
                DataFilesBuffer files = (dataFiles == null) ? featureSource.Data.DataFiles : dataFiles;

                for (int i = 0; i < files.Count; ++i)
                {
                    DataFilesBufferItem dataFile = files[i];
                    try
                    {
                        FileInfo fileInfo = new FileInfo(dataFile.Name);
                        string ext = fileInfo.Extension;
                        ext = ext.Trim(new char[] { '.' });
                        // The first data file whose extension yields a template decides the
                        // driver; files that make FileInfo throw are skipped.
                        connStr = GetConnectionStringTemplate(ext, driverType);
                        if (connStr != null)
                        {
                            // Managed paths are DATAFILEPATH plus the file name, with DATAFILEPATH
                            // as the folder.
                            srcPath = DATAFILEPATH + dataFile.Name;
                            dstPath = DATAFILEPATH;
                            break;
                        }
                    }
                    catch
                    {
                        //ignore filename exceptions
                    }
                }

                // no connection string, i.e. no file based driver to use
                if (connStr == null)
                {
                    // Without a usable template, the first file, or just DATAFILEPATH when there
                    // are no files, becomes the path for the unknown-driver string.
                    if (files.Count > 0)
                    {
                        srcPath = (DATAFILEPATH + files[0].Name);
                        dstPath = DATAFILEPATH;
                    }
                    else
                    {
                        srcPath = dstPath = DATAFILEPATH;
                    }
                }
            }
            else if (connectionType == ConnectionType.ExternalFileConnection)
            {
                // An exception from FileInfo leaves connStr null, so the unknown-driver template
                // is used with the raw path.
                if (extFilename != null && extFilename.Length > 0)
                {
                    srcPath = extFilename;
                    try
                    {
                        FileInfo finfo = new FileInfo(extFilename);
                        // Example: for "%MG_DATA_PATH_ALIAS[Data]%\sub\a.mdb", "]%" follows "Data"
                        // and a backslash comes right after it, so the folder becomes
                        // "%MG_DATA_PATH_ALIAS[Data]%\". With no backslash after the alias the
                        // folder is "%MG_DATA_PATH_ALIAS[Data]%".
                        int srcAlias = srcPath.IndexOf("%MG_DATA_PATH_ALIAS[");
                        if (srcAlias >= 0)
                        {
                            int srcAliasEnd = srcPath.IndexOf("]%", srcAlias);
                            if (srcAliasEnd > srcAlias)
                            {
                                int srcPathPart2 = srcPath.IndexOf("\\", srcAliasEnd);
                                if (srcPathPart2 > srcAliasEnd)
                                {
                                    srcAliasEnd = srcPathPart2 - 1;
                                }
                                dstPath = srcPath.Substring(srcAlias, srcAliasEnd - srcAlias + "]%".Length);
                            }
                        }
                        else
                        {
                            // A plain path uses its directory as the folder.
                            dstPath = finfo.Directory.FullName;
                        }
                        string ext = finfo.Extension;
                        ext = ext.Trim(new char[] { '.' });
                        connStr = GetConnectionStringTemplate(ext, driverType);
                    }
                    catch
                    {
                        //ignore filename exceptions
                    }
                }
                else
                {
                    // With no file chosen, the source and folder are an alias with an empty name.
                    srcPath = dstPath = "%MG_DATA_PATH_ALIAS[]%";
                }
            }
            else if (connectionType == ConnectionType.DatabaseConnection)
            {
                // A database connection uses the template for the named driver, or the unknown
                // template when the name is not a database title, such as the localized "Other".
                if (driverType != null && DatabaseTemplates.ContainsKey(driverType))
                {
                    connStr = (string)DatabaseTemplates[driverType];
                }
            }

            // set the UID and PWD values as appropriate
            string userName = (featureSource[USERID] == null) ? "" : featureSource[USERID];
            string password = (featureSource[PASSWORD] == null) ? "" : featureSource[PASSWORD];
            string retString;
            if (connStr == null)
            {
                // Also reached for DSN and unknown connection types, which set no template and
                // leave the path empty.
                retString = OdbcEditor.GetUnknownDriverConnectionString(srcPath);
            }
            else
            {
                retString = OdbcEditor.MakeConnectionStringSubstitutions(connStr, userName, password, srcPath, dstPath);
            }

            return retString;
        }

        /// <summary>
        /// For a managed connection, returns the extension of the first data file whose extension
        /// is in the map. For an external file, returns that file's extension whether or not it is
        /// in the map; otherwise null. The leading dot is trimmed.
        /// </summary>
        private string GetCurrentExtension()
        {
            string extension = null;
            if (Connection == ConnectionType.ManagedConnection)
            {
                // iterate file based drivers
                DataFilesBuffer files = FeatureSourceData.DataFiles;
                for (int i = 0; i < files.Count; ++i)
                {
                    DataFilesBufferItem dataFile = files[i];
                    try
                    {
                        FileInfo fileInfo = new FileInfo(dataFile.Name);
                        string ext = fileInfo.Extension;
                        ext = ext.Trim(new char[] { '.' });
                        if (ExtensionDriverMap.ContainsKey(ext))
                        {
                            extension = ext;
                            break;
                        }
                    }
                    catch
                    {
                        //ignore filename exceptions
                    }
                }
            }
            else if (Connection == ConnectionType.ExternalFileConnection)
            {
                if (ExternalFile != null && ExternalFile.Length > 0)
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(ExternalFile);
                        extension = fileInfo.Extension;
                        extension = extension.Trim(new char[] { '.' });
                    }
                    catch
                    {
                        //ignore filename exceptions
                    }
                }
            }
            return extension;
        }

        /// <summary>
        /// Resolves a template from an extension. A single driver gives its template; several give
        /// the one titled driverType, or the first listed when none matches. An empty or unknown
        /// extension gives null. Example: "dbf" maps to [A, B]; driverType "B" picks B's template
        /// and a null driverType picks A's.
        /// </summary>
        private static string GetConnectionStringTemplate(string extension, string driverType)
        {
            string connStr = null;
            if (extension != null && extension.Length > 0
                && ExtensionDriverMap.ContainsKey(extension))
            {
                ArrayList driverList = (ArrayList)ExtensionDriverMap[extension];
                if (driverList.Count == 1 && driverList[0] != null && FileBasedTemplates.Contains(driverList[0]))
                {
                    connStr = (string)FileBasedTemplates[(string)driverList[0]];
                }
                else if (driverList.Count > 1)
                {
                    foreach (string driver in driverList)
                    {
                        if (driver == driverType)
                        {
                            connStr = (string)FileBasedTemplates[driver];
                            break;
                        }
                    }
                    // if none of the choices match, choose the first.
                    if (connStr == null)
                    {
                        connStr = (string)FileBasedTemplates[(string)driverList[0]];
                    }
                }
            }
            return connStr;
        }

        /// <summary>
        /// Replaces %FILE% in the default template with the path; for example, "x.mdb" gives
        /// "Driver={Unknown};Dbq=x.mdb;".
        /// </summary>
        private static string GetUnknownDriverConnectionString(string filename)
        {
            string connStr = DEFAULT_CONNECTIONSTRING_TEMPLATE;

            //substitute in the filename for the %FILE%
            connStr = connStr.Replace(FILE_PARAM, filename);

            return connStr;
        }

        /// <summary>
        /// Matches the template back to its map entry to learn the parameter names, parses it,
        /// writes the four values into those parameters and rebuilds it. A template with no
        /// matching entry is returned unchanged, placeholders included.
        /// </summary>
        private static string MakeConnectionStringSubstitutions(string connectionString, string username, string password, string file, string folder)
        {
            string connStr = connectionString;
            OdbcConnectionStringTemplateMapEntry foundEntry = OdbcEditor.FindMatchingDriverEntry(connectionString);

            if (foundEntry != null)
            {
                ArrayList paramList = OdbcEditor.ParseParams(connectionString);

                OdbcEditor.SubstituteParams(paramList,
                    new string[] { foundEntry.UsernameParam,
                                   foundEntry.PasswordParam,
                                   foundEntry.FileParam,
                                   foundEntry.FolderParam },
                    new string[] { username,
                                   password,
                                   file,
                                   folder });

                connStr = OdbcEditor.CreateConnectionString(paramList);
            }
            return connStr;
        }

        /// <summary>
        /// Walks the names at even positions of the flat list and overwrites the following value on
        /// the first matching name; the comparison is exact and case-sensitive. Names not already
        /// in the list are never added, and nothing happens when the two arrays differ in length.
        /// </summary>
        private static void SubstituteParams(ArrayList connParams, string[] paramNames, string[] values)
        {
            if (connParams != null && paramNames != null && values != null && paramNames.Length == values.Length)
            {
                for (int i = 0; i < connParams.Count; i += 2)
                {
                    for (int j = 0; j < paramNames.Length; j++)
                    {
                        if ((string)connParams[i] == paramNames[j])
                        {
                            connParams[i + 1] = values[j];
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// When MisaLorStudio.IsConnectedToPre2008Server is true, only a message is shown and
        /// nothing changes.
        /// </summary>
        private void buttonBrowseFile_Click(object sender, EventArgs e)
        {
            if (MisaLorStudio.IsConnectedToPre2008Server())
            {
                ShowUnsupportedVersionMessage();
                return;
            }

            try
            {
                UnmanagedDataFileSelector fileSelector = new UnmanagedDataFileSelector(MisaLorStudio.GetInstance().SiteExplorer, LocalizedStrings.GetString("OdbcEditor.FileFilter"), string.Empty);
                if (fileSelector.ShowDialog() == DialogResult.OK)
                {
                    // The chosen file is converted to the feature source's unmanaged path form,
                    // and the external file and the regenerated connection string change together
                    // in one composite command.
                    string newFile = UnmanagedDataPath.GetFeatureSourceUnmanagedDataPathForm(fileSelector.FileName);

                    CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoExternalFileChange"));

                    compCommand.AddCommand(new SetPropertyCommand(this, PROPERTY_EXTERNALFILE, newFile, null));
                    // The connection string is built with a null driver type, so an ambiguous
                    // extension uses its first listed driver.
                    compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, CONNECTIONSTRING, OdbcEditor.GenerateConnectionString(FeatureSource, null, this.Connection, null, newFile), null));
                    CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
                }
                fileSelector.Dispose();
            }
            catch (Exception exception)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, exception);
            }
        }

        private void ShowUnsupportedVersionMessage()
        {
            MessageBox.Show(this,
                LocalizedStrings.GetString("UnmanagedDataSelector.UnsupportedVersion.Message"),
                LocalizedStrings.GetString("UnmanagedDataSelector.UnsupportedVersion.Caption"));
        }
        /// <summary>
        /// The order of tests matters. DATAFILEPATH anywhere in the string means managed, even if a
        /// driver also matches. Otherwise a matched driver decides between file and database, an
        /// unmatched string containing the alias marker is external, and any other non-null string
        /// is Unknown. With no connection string, a non-null DSN means a DSN connection.
        /// </summary>
        private OdbcEditor.ConnectionType DetermineConnectionType()
        {
            ConnectionType connType = ConnectionType.Unknown;
            if (FeatureSource[CONNECTIONSTRING] != null)
            {
                string connStr = FeatureSource[CONNECTIONSTRING];
                if (connStr.Contains(DATAFILEPATH))
                {
                    connType = ConnectionType.ManagedConnection;
                }
                else
                {
                    string driver = FindDriver(connStr);
                    if (driver != null)
                    {
                        if (FileBasedTemplates.ContainsKey(driver))
                        {
                            connType = ConnectionType.ExternalFileConnection;
                        }
                        else if (DatabaseTemplates.ContainsKey(driver))
                        {
                            connType = ConnectionType.DatabaseConnection;
                        }
                    }
                    else if (connStr.Contains("%MG_DATA_PATH_ALIAS["))
                    {
                        connType = ConnectionType.ExternalFileConnection;
                    }
                }
            }
            else if (FeatureSource[DATASOURCENAME] != null)
            {
                connType = ConnectionType.DSNConnection;
            }
            return connType;
        }

        /// <summary>
        /// Returns the title of the map entry whose template prefix matches, or null.
        /// </summary>
        private string FindDriver(string connectionString)
        {
            string driver = null;
            OdbcConnectionStringTemplateMapEntry entry = FindMatchingDriverEntry(connectionString);
            if (entry != null)
            {
                driver = entry.Title;
            }

            return driver;
        }

        /// <summary>
        /// A template matches when its text up to its first '}' equals the start of the connection
        /// string, compared case-sensitively. Example: the template "Driver={X Driver};Dbq=%FILE%;"
        /// matches any string starting "Driver={X Driver", whatever follows.
        /// </summary>
        private static OdbcConnectionStringTemplateMapEntry FindMatchingDriverEntry(string connectionString)
        {
            OdbcConnectionStringTemplateMapEntry retEntry = null;
            if (connectionString != null && connectionString.Length > 0)
            {
                foreach (OdbcConnectionStringTemplateMapEntry entry in OdbcEditor.DriverEntryMap.Values)
                {
                    string template = entry.Template;
                    if (template != null)
                    {
                        int endOfTemplateMask = template.IndexOf("}");
                        if (String.Compare(template, 0, connectionString, 0, endOfTemplateMask) == 0)
                        {
                            retEntry = entry;
                            break;
                        }
                    }
                }
            }
            return retEntry;
        }

        /// <summary>
        /// Prefers the value of the driver's file parameter. Otherwise it takes the alias form from
        /// "%MG_DATA_PATH_ALIAS[" up to the next ';' or the end. Example:
        /// "Driver={Y};Dbq=%MG_DATA_PATH_ALIAS[d]%f.x;" for a driver with no file parameter gives
        /// "%MG_DATA_PATH_ALIAS[d]%f.x". Returns "" when neither is found.
        /// </summary>
        private string ExtractFilename(string connectionString)
        {
            // look if a filename is specified anywhere
            string retStr = "";
            if (connectionString != null)
            {
                bool foundParam = false;
                OdbcConnectionStringTemplateMapEntry entry = OdbcEditor.FindMatchingDriverEntry(connectionString);
                if (entry != null && entry.FileParam != null && entry.FileParam.Length > 0)
                {
                    ArrayList parameters = OdbcEditor.ParseParams(connectionString);
                    for (int i = 0; i < parameters.Count; i += 2)
                    {
                        if ((string)parameters[i] == entry.FileParam)
                        {
                            retStr = (string)parameters[i + 1];
                            foundParam = true;
                            break;
                        }
                    }
                }
                if (!foundParam)
                {
                    // If it wasn't there, check for the alias form
                    int start = connectionString.IndexOf("%MG_DATA_PATH_ALIAS[");
                    if (start >= 0)
                    {
                        int end = connectionString.IndexOf(";", start);
                        if (end > start)
                        {
                            retStr = connectionString.Substring(start, end - start);
                        }
                        else
                        {
                            retStr = connectionString.Substring(start);
                        }
                    }
                }
            }
            return retStr;
        }

        /// <summary>
        /// Switches the connection type as one undoable composite: it sets Connection, then resets
        /// the connection string, DSN, data files and external file as the new type needs.
        /// Connection strings are generated now, from the external file and data files as they are
        /// before the composite runs.
        /// </summary>
        private void UpdateConnectionType(ConnectionType connectionType)
        {
            if (this.Connection != connectionType)
            {
                string commandName = LocalizedStrings.GetString("OdbcEditor.UndoConnectionTypeChange");
                CompositeCommand compCommand = new CompositeCommand(commandName);

                compCommand.AddCommand(new SetPropertyCommand(this, PROPERTY_CONNECTION, connectionType, null));
                switch (connectionType)
                {
                    case ConnectionType.ExternalFileConnection:
                        // An external connection keeps the current external file; no driver type
                        // is passed, so an ambiguous extension uses its first driver.
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, CONNECTIONSTRING,
                            OdbcEditor.GenerateConnectionString(this.FeatureSource, null,
                                                                connectionType, null, this.ExternalFile), null));
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, DATASOURCENAME,
                            null, null));
                        compCommand.AddCommand(new ClearDataFilesCommand(FeatureSourceData.DataFiles, null));
                        break;
                    case ConnectionType.DatabaseConnection:
                        // A database connection uses the saved database type preference.
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, CONNECTIONSTRING,
                            OdbcEditor.GenerateConnectionString(this.FeatureSource, null,
                                                                connectionType, Preference.OdbcEditor.DatabaseType.Value, null), null));
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, DATASOURCENAME,
                            null, null));
                        compCommand.AddCommand(new ClearDataFilesCommand(FeatureSourceData.DataFiles, null));
                        compCommand.AddCommand(new SetPropertyCommand(this, PROPERTY_EXTERNALFILE, "", null));
                        break;
                    case ConnectionType.ManagedConnection:
                        // A managed connection keeps the existing data files and builds its string
                        // from them.
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, CONNECTIONSTRING,
                            OdbcEditor.GenerateConnectionString(this.FeatureSource, null,
                                                                connectionType, null, null), null));
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, DATASOURCENAME,
                            null, null));
                        compCommand.AddCommand(new SetPropertyCommand(this, PROPERTY_EXTERNALFILE, "", null));
                        break;
                    case ConnectionType.DSNConnection:
                        // A DSN connection sets an empty DSN and a null connection string, which
                        // DetermineConnectionType reads as a DSN connection.
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, DATASOURCENAME,
                            "", null));
                        compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, CONNECTIONSTRING,
                            null, null));
                        compCommand.AddCommand(new ClearDataFilesCommand(FeatureSourceData.DataFiles, null));
                        compCommand.AddCommand(new SetPropertyCommand(this, PROPERTY_EXTERNALFILE, "", null));
                        break;
                }
                CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
            }
        }

        /// <summary>
        /// Text box command for the external file. Execute records the old connection string, sets
        /// ExternalFile, then regenerates the string from the new file; Undo restores both.
        /// </summary>
        public class SetExternalFilenameCommand : SetPropertyCommand
        {
            OdbcEditor editor;
            string oldConnectionString;

            public SetExternalFilenameCommand(OdbcEditor editor, string property, string description)
                : base(editor, property, description)
            {
                this.editor = editor;
            }

            public override void Execute()
            {
                // The old string is captured on every Execute, so a redo records the value in
                // place at that time.
                this.oldConnectionString = editor.FeatureSource[CONNECTIONSTRING];

                base.Execute();

                string connString = OdbcEditor.GenerateConnectionString(editor.FeatureSource, null, this.editor.Connection, this.editor.DatabaseType, this.editor.ExternalFile);
                editor.FeatureSource[CONNECTIONSTRING] = connString;
            }

            public override void Undo()
            {
                base.Undo();
                editor.FeatureSource[CONNECTIONSTRING] = this.oldConnectionString;
            }
        }

        /// <summary>
        /// Takes a snapshot of the buffer's items at construction. Execute removes those names and
        /// Undo puts the same items back with Set; files added after construction are not in the
        /// snapshot.
        /// </summary>
        public class ClearDataFilesCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private DataFilesBuffer dataFiles;
            private DataFilesBufferItem[] itemsToDelete;

            public ClearDataFilesCommand(DataFilesBuffer dataFiles, string description) : base(description)
            {
                this.dataFiles = dataFiles;

                // A null or empty buffer makes both Execute and Undo do nothing.
                if (dataFiles != null && dataFiles.Count > 0)
                {
                    itemsToDelete = new DataFilesBufferItem[dataFiles.Count];
                    for (int i = 0; i < dataFiles.Count; ++i)
                    {
                        itemsToDelete[i] = dataFiles[i];
                    }
                }
                else
                {
                    itemsToDelete = null;
                }
            }

            public override void Execute()
            {
                base.Execute();

                if (itemsToDelete != null)
                {
                    string[] names = new string[itemsToDelete.Length];
                    for (int i = 0; i < itemsToDelete.Length; ++i)
                    {
                        names[i] = itemsToDelete[i].Name;
                    }
                    dataFiles.Remove(names);
                }
            }

            public override void Undo()
            {
                base.Undo();
                if (itemsToDelete != null)
                {
                    dataFiles.Set(itemsToDelete);
                }
            }
        }

        /// <summary>
        /// Splits a connection string into a flat list: name, value, name, value. A ';' inside
        /// braces or double quotes does not split, and only text ended by ';' forms a segment, so a
        /// final pair without a trailing ';' is dropped. Example: "Driver={A;B};Dbq=c.mdb;Uid=u"
        /// gives [Driver, {A;B}, Dbq, c.mdb].
        /// </summary>
        public static ArrayList ParseParams(string connectionString)
        {
            ArrayList connParams = new ArrayList();

            // normalize and parse all segments
            ArrayList segmentList = new ArrayList();
            int start = 0; // start index of param text
            for (int i = 0; i < connectionString.Length; ++i)
            {
                if (connectionString[i] == '{')
                {
                    // skip everything until close brace
                    i = connectionString.IndexOf('}', i);
                    // An unclosed brace or quote ends the scan, keeping only the segments found
                    // before it.
                    if (i < 0)
                    {
                        // invalid, out
                        break;
                    }
                }
                else if (connectionString[i] == '"')
                {
                    // skip everything until close quote
                    i = connectionString.IndexOf('"', i + 1);
                    if (i < 0)
                    {
                        // invalid, out
                        break;
                    }
                }
                else if (connectionString[i] == ';')
                {
                    string seg = connectionString.Substring(start, i - start);
                    segmentList.Add(seg);
                    start = i + 1; // get ready to start the next param
                }
            }

            // split name from value
            foreach (string seg in segmentList)
            {
                // Splits at the first '=' only, so values may contain '='; segments with no '=' or
                // with an empty name are dropped.
                string[] split = seg.Split(new char[] { '=' }, 2);
                if (split.Length == 2)
                {
                    string name = split[0].Trim();
                    string val = split[1].Trim();

                    if (name.Length > 0)
                    {
                        connParams.Add(name);
                        connParams.Add(val);
                    }
                }
            }

            return connParams;
        }

        /// <summary>
        /// Reverses ParseParams: even positions get '=' and odd ones ';', and nulls become empty.
        /// Example: [Driver, {A}, Dbq, f] gives "Driver={A};Dbq=f;". A list of odd length ends with
        /// "name=".
        /// </summary>
        public static string CreateConnectionString(ArrayList connParams)
        {
            string connString = "";
            for (int i = 0; i < connParams.Count; ++i)
            {
                connString = connString + ((connParams[i] != null) ? connParams[i] : "");
                if (i % 2 == 0)
                {
                    connString += "=";
                }
                else
                {
                    connString += ";";
                }
            }
            return connString;
        }

        /// <summary>
        /// True only when duplicates were loaded and this extension maps to more than one driver.
        /// </summary>
        private bool ExtensionIsAmbiguous(string extension)
        {
            bool ambiguous = false;
            if (extension != null && ContainsDuplicateExtensionEntries
                && ExtensionDriverMap.ContainsKey(extension))
            {
                ArrayList driverList = (ArrayList)ExtensionDriverMap[extension];
                if (driverList != null && driverList.Count > 1)
                {
                    ambiguous = true;
                }
            }
            return ambiguous;
        }

        /// <summary>
        /// A user choice regenerates the connection string for the chosen type and issues it with
        /// the new DatabaseType as one undoable step. Choosing "Other" passes its localized text as
        /// the driver, which names no template: database connections fall back to the unknown
        /// template, and file connections use the extension's first or only driver.
        /// </summary>
        private void comboBoxDbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (populating == 0)
            {
                // update the type and connection strings
                string selectedType = (string)comboBoxDbType.SelectedItem;
                if (this.DatabaseType != selectedType)
                {
                    string connStr = GenerateConnectionString(this.FeatureSource, null,
                                                              this.Connection, selectedType, this.ExternalFile);

                    CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoDatabaseTypeChange"));

                    compCommand.AddCommand(new SetPropertyCommand(this, PROPERTY_DATABASETYPE, selectedType, null));
                    compCommand.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, CONNECTIONSTRING, connStr, null));

                    CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
                }
            }
        }

        /// <summary>
        /// Typing only updates the test control's enabled state; the property itself changes
        /// through the registered text box command.
        /// </summary>
        private void textBoxConnectionString_TextChanged(object sender, EventArgs e)
        {
            if (populating == 0)
            {
                // update if connection string is valid
                this.testConnectionControl1.Enabled = ConnectionStringPossible(this.textBoxConnectionString.Text);
            }
        }

        /// <summary>
        /// Rebuilds the string from the current type, database type and external file, discarding
        /// manual edits, and issues a command only if the result differs.
        /// </summary>
        private void buttonResetConnectionString_Click(object sender, EventArgs e)
        {
            string connStr = GenerateConnectionString(this.FeatureSource, null,
                                                      this.Connection, this.DatabaseType, this.ExternalFile);

            if (this.FeatureSource[CONNECTIONSTRING] != connStr)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                handler.AddCommand(new ConnectionPropertyCommand(this.FeatureSource, CONNECTIONSTRING, connStr, LocalizedStrings.GetString("OdbcEditor.ResetConnectionString")));
            }
        }

        /// <summary>
        /// A click with no selection selects the bracketed text around the click, from '[' to ']'.
        /// It searches back from the click to the last '=' and then to the last '[' after it. A '['
        /// that ends the "%MG_DATA_PATH_ALIAS[" marker is not selected this way, and nothing is
        /// selected when the ']' lies before the click.
        /// </summary>
        private void textBoxConnectionString_Click(Object sender, EventArgs e)
        {
            MouseEventArgs me = e as MouseEventArgs;
            if (me != null && textBoxConnectionString.SelectionLength == 0)
            {
                // find the clicked position
                int pos = textBoxConnectionString.GetCharIndexFromPosition(me.Location);
                string val = textBoxConnectionString.Text;
                // backup until an equals
                int start = LastIndexOf(val, '=', 0, pos);
                if (start < 0)
                {
                    start = 0;
                }
                // back up until a [
                int bracketStart = LastIndexOf(val, '[', start, pos);
                if (bracketStart >= 0 && String.Compare(val, bracketStart + 1 - "%MG_DATA_PATH_ALIAS[".Length, "%MG_DATA_PATH_ALIAS[", 0, "%MG_DATA_PATH_ALIAS[".Length) != 0)
                {
                    int bracketEnd = val.IndexOf(']', bracketStart);
                    if (bracketEnd >= pos)
                    {
                        textBoxConnectionString.SelectionStart = bracketStart;
                        textBoxConnectionString.SelectionLength = bracketEnd - bracketStart + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last index of chr in the range from start up to, but not including, end, or
        /// -1. Example: "A=B=C" with '=', 0 and 5 finds 1, then 3, then nothing in the last
        /// character, and returns 3.
        /// </summary>
        private int LastIndexOf(string str, char chr, int start, int end)
        {
            int last = -1;
            int pos = start;
            do
            {
                pos = str.IndexOf(chr, pos, end - pos);
                if (pos > last)
                {
                    last = pos;
                    pos++;
                }
            } while (pos >= 0);
            return last;
        }
    }
}
