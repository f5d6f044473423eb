/*
 * Edits an ODBC feature source in a Windows Forms panel. The connection section writes the data
 * source name or connection string, plus credentials, to the feature source through undoable
 * commands. A grid lists one row per table with its key fields, a geometry flag and X, Y and Z
 * column choices. On Load an OdbcConfig model is built, filled from the stored configuration
 * document when there is one, and subscribed to, so model changes flow back into the grid through
 * config_ConfigChanged. Grid edits go through nested column classes that call
 * SpecifyGeometryCheckChanged or ColumnChanged, which bundle SetPropertyCommand,
 * AddPropertyCommand and RemovePropertyCommand into one CompositeCommand for the command handler,
 * and Save serializes the model back into the configuration document unless loading is still under
 * way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using OSGeo.FDO.Connections;

using Autodesk.MisaLor.Studio.UI.Command;

using Autodesk.Gis.Forms;
using System.Globalization;
using OSGeo.FDO.Schema;
using Autodesk.Gis.UI.ExpressionEditor;
using System.Diagnostics;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.CoordinateSystems;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// This class presents the ODBC feature source editor.
    /// </summary>
    public class OdbcEditor_old : CustomEditorBase
    {
        // Names of data types that this editor understands. Ultimately should be
        // replaced by FDO-supplied defines.
        private const string DATASOURCENAME = "DataSourceName";
        /// <summary>
        /// Parameter keys read and written on the feature source through its indexer and through
        /// ConnectionPropertyCommand; USERID and PASSWORD are also handed to the credentials
        /// control in the constructor.
        /// </summary>
        private const string USERID = "UserId";
        private const string PASSWORD = "Password";
        private const string CONNECTIONSTRING = "ConnectionString";
        private const string SCHEMAFILE = "SchemaFile";
        /// <summary>
        /// Property name given to SetPropertyCommand on the feature source, so that a configuration
        /// document is attached inside the same undo step as the edit that needs it.
        /// </summary>
        private const string CONFIGURATION = "ConfigurationDocument";
        /// <summary>
        /// Written as the string FALSE by Initialize for each new feature source.
        /// </summary>
        private const string GENERATEDEFAULTGEOMETRYPROPERTY = "GenerateDefaultGeometryProperty";

        // Strings for commands
        private const string PROPERTY_FEATURECLASS_SPECIFYGEOMETRY = "SpecifyGeometry";
        /// <summary>
        /// XColumn and YColumn equal COLUMN_XCOLUMN and COLUMN_YCOLUMN, which lets ColumnChanged
        /// compare a grid column's MappingName directly with these property names.
        /// </summary>
        private const string PROPERTY_FEATURECLASS_XPOSITION = "XColumn";
        private const string PROPERTY_FEATURECLASS_YPOSITION = "YColumn";
        private const string PROPERTY_FEATURECLASS_ZPOSITION = "ZColumn";
        /// <summary>
        /// PROPERTY_PROPERTY_ISKEY is set on OProperty objects, PROPERTY_GEOMETRYPROPERTYNAME on
        /// OFeatureClass objects and PROPERTY_COORDINATESYSTEM on the OdbcConfig model itself.
        /// </summary>
        private const string PROPERTY_PROPERTY_ISKEY = "IsKey";
        private const string PROPERTY_GEOMETRYPROPERTYNAME = "GeometryPropertyName";
        private const string PROPERTY_COORDINATESYSTEM = "CoordinateSystem";

        // Column names for specify geometry data grid
        private const string GEOMETRYPROPERTIES = "GeometryProperties";
        /// <summary>
        /// Each grid column name is both a DataTable column and the MappingName of a column style,
        /// so the table and the styles must use the same strings.
        /// </summary>
        private const string COLUMN_SPECIFYGEOMETRY = "SpecifyGeometry";
        private const string COLUMN_TABLE = "Table";
        private const string COLUMN_KEYFIELDS = "KeyFields";
        private const string COLUMN_XCOLUMN = "XColumn";
        private const string COLUMN_YCOLUMN = "YColumn";
        private const string COLUMN_ZCOLUMN = "ZColumn";



        private System.Windows.Forms.TextBox textBoxDataSourceName;
        private System.Windows.Forms.TextBox textBoxConnectionString;
        private StudioCaptionBar captionBarSpecifyDataFiles;
        private System.Windows.Forms.Label labelDataFiles;
        private System.Windows.Forms.Panel panelDataFiles;
        private StudioCaptionBar captionBarDefineGeometryProperties;
        private Label labelCoordinateSystem;
        private TextBox textBoxCoordinateSystem;
        private Button buttonCoordinateSystem;
        private StudioCaptionBar captionBarTestConnection;
        private IContainer components;
        private DataFilesEditControl dataFilesEditControl1;
        /// <summary>
        /// Created in the constructor rather than by the designer, and disposed by hand in Dispose.
        /// The same instance is reused on every click of the coordinate system button.
        /// </summary>
        private Autodesk.MisaLor.Studio.UI.CoordSys.CoordinateSystemSelector coordinateSystemSelector;

        /// <summary>
        /// Model of the configuration document. It is assigned only in OdbcEditor_Load, and the
        /// nested grid column classes reach it through their editor reference.
        /// </summary>
        private OdbcConfig config;

        /// <summary>
        /// Bound to the USERID and PASSWORD parameters in the constructor, and disabled by
        /// UpdateSourceUI while the connection-string option is selected.
        /// </summary>
        private CredentialsControl credentialsControl1;
        private TestConnectionControl testConnectionControl1;
        /// <summary>
        /// The two radio buttons choose how the feature source connects. Their CheckedChanged
        /// handlers rewrite all the connection parameters as one undoable step.
        /// </summary>
        private RadioButton radioButtonDataSourceName;
        private RadioButton radioButtonConnectionString;
        private Button buttonBrowseDSN;
        private Panel panelConfigureDBConnection;
        private HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelConfigure;
        private CollapsiblePanel collapsiblePanelJoin;
        private DataGrid dataGridGeometryProperties;
        /// <summary>
        /// Backs the geometry grid. PopulateGeometryProperties builds its rows and
        /// UpdateDisplayOfGeometryProperties clears them. The check box and coordinate columns
        /// listen to its RowChanged event to refresh their overlaid editors.
        /// </summary>
        private DataTable dataTableGeometryProperties;
        private JoinControl_old joinControl;
        /// <summary>
        /// Shows the message that ValidateFields sets on the grid; setting an empty string removes
        /// the icon.
        /// </summary>
        private ErrorProvider errorProvider;
        /// <summary>
        /// Made visible whenever the grid is cleared as out of date, and hidden again when
        /// ShowTables rebuilds the rows.
        /// </summary>
        private Button buttonShowTables;

        // Indicates that populating controls is in progress
        private bool populating = false;

        // True if loading the UI in the OdbcEditor_Load method
        private bool isLoading = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="featureSourceEditor">The feature source editor</param>
        public OdbcEditor_old(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Initialize the DataGrid (changing it in the InitializeComponent method
            // fails silently when using the .Net 2.0 runtime).
            InitializeGeomtryPropertiesDataGrid();

            // Create UI objects.
            coordinateSystemSelector = new Autodesk.MisaLor.Studio.UI.CoordSys.CoordinateSystemSelector();

            // Initialize the credentials control
            credentialsControl1.SetContext(this, USERID, PASSWORD);

            // Intialize the test connection control
            testConnectionControl1.SetContext(this);

            // Set the help namespace.
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

            // Link the join control with the feature source it is editing.
            joinControl.SetFeatureSource(this.FeatureSource);
        }

        /// <summary>
        /// Builds the six-column table behind the geometry grid and a table style whose column
        /// styles are the custom classes defined below. Styles are added in display order: table
        /// name, key fields, the geometry check box, then X, Y and Z. The view forbids adding and
        /// deleting rows, so rows change only through PopulateGeometryProperties and the clears in
        /// UpdateDisplayOfGeometryProperties.
        /// </summary>
        private void InitializeGeomtryPropertiesDataGrid()
        {
            // Create the data table for the data grid and its columns.
            dataTableGeometryProperties = new DataTable(GEOMETRYPROPERTIES);
            // Column types matter: the nested column classes cast the SpecifyGeometry cell
            // straight to bool and read the other cells as strings.
            DataColumn col = new DataColumn(COLUMN_TABLE, typeof(string));
            dataTableGeometryProperties.Columns.Add(col);
            DataColumn col1 = new DataColumn(COLUMN_KEYFIELDS, typeof(string));
            dataTableGeometryProperties.Columns.Add(col1);
            DataColumn col2 = new DataColumn(COLUMN_SPECIFYGEOMETRY, typeof(bool));
            dataTableGeometryProperties.Columns.Add(col2);
            DataColumn col3 = new DataColumn(COLUMN_XCOLUMN, typeof(string));
            dataTableGeometryProperties.Columns.Add(col3);
            DataColumn col4 = new DataColumn(COLUMN_YCOLUMN, typeof(string));
            dataTableGeometryProperties.Columns.Add(col4);
            DataColumn col5 = new DataColumn(COLUMN_ZCOLUMN, typeof(string));
            dataTableGeometryProperties.Columns.Add(col5);
            dataTableGeometryProperties.DefaultView.AllowNew = false;
            dataTableGeometryProperties.DefaultView.AllowDelete = false;

            // Set the data source.
            dataGridGeometryProperties.DataSource = dataTableGeometryProperties;

            // Create the table style.
            DataGridTableStyle tableStyle = new DataGridTableStyle();
            // Must equal the DataTable name given above, or the DataGrid does not apply this
            // style. With sorting off, grid row numbers stay equal to DataTable row indexes, which
            // every column class relies on.
            tableStyle.MappingName = GEOMETRYPROPERTIES;
            tableStyle.AllowSorting = false;

            // Create the columns.
            tableStyle.GridColumnStyles.Add(new DataGridTableColumn());
            // The key fields, check box and coordinate columns receive the editor so they can
            // reach its config model, data table and grid.
            tableStyle.GridColumnStyles.Add(new DataGridKeyFieldsColumn(this));
            tableStyle.GridColumnStyles.Add(new DataGridSpecifyGeometryColumn(this));
            tableStyle.GridColumnStyles.Add(new DataGridCoordinateColumn(LocalizedStrings.GetString("OdbcEditor.XColumn"), COLUMN_XCOLUMN, this));
            tableStyle.GridColumnStyles.Add(new DataGridCoordinateColumn(LocalizedStrings.GetString("OdbcEditor.YColumn"), COLUMN_YCOLUMN, this));
            tableStyle.GridColumnStyles.Add(new DataGridCoordinateColumn(LocalizedStrings.GetString("OdbcEditor.ZColumn"), COLUMN_ZCOLUMN, this));

            dataGridGeometryProperties.TableStyles.Add(tableStyle);

        }


        /// <summary>
        /// Turns the new check-box value in the given row into one undoable CompositeCommand.
        /// Checking picks default X and Y columns, names the geometry property Geometry, removes
        /// the properties that map those two columns, and sets the default coordinate system when
        /// none is set. Unchecking clears each non-empty X, Y or Z column and turns those columns
        /// back into feature properties. The row's SpecifyGeometry cell must already hold the new
        /// value; checkBox_CheckedChanged writes it before calling here.
        /// </summary>
        private void SpecifyGeometryCheckChanged(int row)
        {
            // Looked up before any command is built so that the finished composite can be pushed
            // at the end.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoSpecifyGeometry"));

            // There is no config document when being created from scratch.
            // We create one here.
            if (FeatureSource.ConfigurationDocument == null)
            {
                // Attaching the configuration document inside the same composite lets a single
                // undo take it back together with the geometry change.
                compCommand.AddCommand(new SetPropertyCommand(FeatureSource, CONFIGURATION, "config", String.Empty));
            }

            // The grid row number indexes the DataTable directly, which holds because sorting is
            // switched off in the table style.
            DataRow row1 = dataTableGeometryProperties.Rows[row];

            // Get the state of the check box.
            bool specifyGeometry = (bool)(row1[COLUMN_SPECIFYGEOMETRY]);

            if (specifyGeometry)
            {
                // Find the corresponding OFeatureClass.
                string table = row1[COLUMN_TABLE] as string;
                // Null when the model has no class for this table. In that case no command for the
                // class is queued.
                OdbcConfig.OFeatureClass oFeatureClass = GetFeatureClass(table);
                if (oFeatureClass != null)
                {
                    // Set the specify geometry flag, then choose a default combination of columns
                    // for the coordinates, if these columns are not already defined.
                    compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_FEATURECLASS_SPECIFYGEOMETRY, specifyGeometry, String.Empty));

                    // X is chosen first with no exclusion, and its result is then passed as
                    // doNotUse so that the Y fallback skips it. Example: columns ID, LON, LAT give
                    // X = LON and Y = LAT. Columns A, B give X = A and, skipping A, Y = B.
                    string xColumn = GetDefaultGeometryColumn(oFeatureClass, null, true);
                    string yColumn = GetDefaultGeometryColumn(oFeatureClass, xColumn, false);

                    compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_FEATURECLASS_XPOSITION, xColumn, String.Empty));
                    compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_FEATURECLASS_YPOSITION, yColumn, String.Empty));
                    // The geometry property name is set to the fixed value Geometry.
                    compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_GEOMETRYPROPERTYNAME, "Geometry", String.Empty));

                    // The chosen coordinate columns stop being ordinary attribute properties. Each
                    // call queues nothing when no property maps the column.
                    RemovePropertyFromFeatureClass(xColumn, oFeatureClass, compCommand);
                    RemovePropertyFromFeatureClass(yColumn, oFeatureClass, compCommand);

                    // If there is no coordinate system currently defined, we select the default (what
                    // ever that is).
                    if (config.CoordinateSystem == null || config.CoordinateSystem == String.Empty)
                    {
                        // Only an empty coordinate system is replaced, so an existing choice
                        // survives switching the flag on and off.
                        compCommand.AddCommand(new SetPropertyCommand(config, PROPERTY_COORDINATESYSTEM, Preference.DefaultCoordinateSystem.Value, String.Empty));
                    }
                }
            }
            else
            {
                // Unchecking only touches the model when the feature source already has a
                // configuration document.
                if (FeatureSource.ConfigurationDocument != null)
                {
                    OdbcConfig.OFeatureClass oFeatureClass = GetFeatureClass(row1[COLUMN_TABLE] as string);
                    if (oFeatureClass != null)
                    {
                        compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_FEATURECLASS_SPECIFYGEOMETRY, specifyGeometry, String.Empty));
                        // The previous coordinate columns are read from the grid row, which
                        // config_ConfigChanged keeps in step with the model.
                        string xColumn = row1[COLUMN_XCOLUMN] as string;
                        string yColumn = row1[COLUMN_YCOLUMN] as string;
                        string zColumn = row1[COLUMN_ZCOLUMN] as string;
                        if (xColumn != null && xColumn != string.Empty)
                        {
                            // Each non-empty coordinate slot is cleared, and its column is given
                            // back as a feature property unless a property already maps it.
                            compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_FEATURECLASS_XPOSITION, string.Empty, String.Empty));
                            AddPropertyToFeatureClass(xColumn, oFeatureClass, compCommand);
                        }
                        if (yColumn != null && yColumn != string.Empty)
                        {
                            compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_FEATURECLASS_YPOSITION, string.Empty, String.Empty));
                            AddPropertyToFeatureClass(yColumn, oFeatureClass, compCommand);
                        }
                        if (zColumn != null && zColumn != string.Empty)
                        {
                            compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, PROPERTY_FEATURECLASS_ZPOSITION, string.Empty, String.Empty));
                            AddPropertyToFeatureClass(zColumn, oFeatureClass, compCommand);
                        }
                    }
                }
            }
            // A composite holding no commands is not pushed, so no empty step appears in the undo
            // history.
            if (!compCommand.Empty)
            {
                handler.AddCommand(compCommand);
            }
        }

        /// <summary>
        /// Queues an AddPropertyCommand for the column unless some property of the class already
        /// maps it. The match is on the property's Column, not its Name. Nothing changes until the
        /// command handler runs the composite.
        /// </summary>
        private void AddPropertyToFeatureClass(string column, OdbcConfig.OFeatureClass featureClass, CompositeCommand compCommand)
        {
            OdbcConfig.OProperty found = null;
            foreach (OdbcConfig.OProperty ofeatureProperty in featureClass.Properties)
            {
                if (ofeatureProperty.Column == column)
                {
                    found = ofeatureProperty;
                    break;
                }
            }
            // found == null indicates that there is no feature property corresponding to that column.
            // We should convert that column into a feature property.
            if (found == null)
            {
                compCommand.AddCommand(new AddPropertyCommand(featureClass, column));
            }
        }

        /// <summary>
        /// Queues a RemovePropertyCommand for the first property whose Column equals the given
        /// column, or nothing when no property maps it. The command records the property's index
        /// when it is built, so undo restores the property at that index.
        /// </summary>
        private void RemovePropertyFromFeatureClass(string column, OdbcConfig.OFeatureClass featureClass, CompositeCommand compCommand)
        {
            OdbcConfig.OProperty found = null;
            foreach (OdbcConfig.OProperty ofeatureProperty in featureClass.Properties)
            {
                if(ofeatureProperty.Column == column)
                {
                    found = ofeatureProperty;
                    break;
                }
            }
            // found = null indicates that there is no feature property corresponding to that column.
            // No remove command is needed in that case.
            if (found != null)
            {
                compCommand.AddCommand(new RemovePropertyCommand(found));
            }

        }

        /// <summary>
        /// Picks a default column that may be used for either the X or Y column of the geometry. The
        /// parameter doNotUse can contain a column that must not be returned, for example a column
        /// selected previously for the X coordinate must not be used for the Y coordinate.
        /// </summary>
        private string GetDefaultGeometryColumn(OdbcConfig.OFeatureClass featureClass, string doNotUse, bool forX)
        {
            // If there is at least one column containing X or Y, it is returned. Otherwise,
            // we select whatever the first column is.
            // When this method is called for the Y coordinate, we don't select the same column
            // used for the X coordinate.
            // If forX equals false, we get the column used for the Y coordinate.
            string foundPreferredColumn = null;
            // Candidate columns come from the config model for the class's table. The second
            // argument is true here and in every other call to GetDefaultColumns in this editor.
            string[] columns = config.GetDefaultColumns(featureClass.Table, true);
            // Find the preferred column.
            foreach (string column in columns)
            {
                // Every column is checked and no break is taken, so when several names match, the
                // last one in the list is returned.
                if (IsPreferredColumn(column, forX))
                {
                    foundPreferredColumn = column;
                }
            }
            // If no preferred column has been found, take the first one that isn't the one we have previously
            // selected for the X column, if there is one.
            if (foundPreferredColumn == null)
            {
                // Fallback: the first column that differs from doNotUse. With an empty list, or a
                // list holding only doNotUse, the method returns null.
                foreach (string column in columns)
                {
                    if (column != doNotUse)
                    {
                        foundPreferredColumn = column;
                        break;
                    }
                }
            }
            return foundPreferredColumn;
        }

        /// <summary>
        /// Decides whether the column represents the X or Y coordinates.
        /// </summary>
        private bool IsPreferredColumn(string name, bool forX)
        {
            bool result = false;
            // Upper-casing with the invariant culture makes the match case-insensitive and
            // independent of the user's locale, so lon, Lon and LON all qualify for X.
            string upper = name.ToUpper(CultureInfo.InvariantCulture);
            if (forX)
            {
                // Only whole names match. X, LON, LONG and LONGITUDE qualify for X, while a column
                // named LONG_DEG does not.
                result = upper.Equals("X") || upper.Equals("LON") || upper.Equals("LONG") || upper.Equals("LONGITUDE");
            }
            else
            {
                // Y, LAT and LATITUDE qualify for Y. The two name sets share no entry, so X and Y
                // never pick the same preferred column.
                result = (upper.Equals("Y") || upper.Equals("LAT") || upper.Equals("LATITUDE"));
            }
            return result;
        }

        /// <summary>
        /// Finds the OFeatureClass corresponding to the passed in table name.
        /// </summary>
        protected OdbcConfig.OFeatureClass GetFeatureClass(string table)
        {
            // Linear search that returns the first model class whose Table equals the given name,
            // or null when none does.
            OdbcConfig.OFeatureClass featureClass = null;
            foreach (OdbcConfig.OFeatureClass oClass in config.OFeatureClasses)
            {
                if (oClass.Table == table)
                {
                    featureClass = oClass;
                    break;
                }
            }
            return featureClass;
        }

        /// <summary>
        /// Handles a new pick in an X, Y or Z combo box for the given row, where geomPart is the
        /// grid column's MappingName. The old column becomes a feature property again unless
        /// another coordinate of the class still uses it. The class's coordinate property is then
        /// set to the new column, and any property mapping the new column is removed, all as one
        /// undoable composite. Example: X goes from LON to EASTING while Y is LAT. LON gets a
        /// property back, XColumn becomes EASTING, and the property mapping EASTING is removed.
        /// </summary>
        private void ColumnChanged(int row, string geomPart, string newColumn)
        {
            OdbcConfig.OFeatureClass oFeatureClass = null;

            DataRow row1 = dataTableGeometryProperties.Rows[row];
            string table = row1[COLUMN_TABLE] as string;

            // Find the corresponding OFeatureClass.
            foreach (OdbcConfig.OFeatureClass oClass in config.OFeatureClasses)
            {
                // Same search as GetFeatureClass, done inline with Equals on the row's table name.
                if (table.Equals(oClass.Table))
                {
                    oFeatureClass = oClass;
                    break;
                }
            }

            // Read from the grid row before any model change, so it is the value being replaced.
            string oldColumn = (row1[geomPart] as string);
            // Any geomPart other than the X and Y names falls through to the Z undo text and the Z
            // property name.
            string undoText = geomPart.Equals(PROPERTY_FEATURECLASS_XPOSITION) ?
                LocalizedStrings.GetString("OdbcEditor.UndoXPosition") :
                (geomPart.Equals(PROPERTY_FEATURECLASS_YPOSITION) ?
                LocalizedStrings.GetString("OdbcEditor.UndoYPosition") :
                LocalizedStrings.GetString("OdbcEditor.UndoZPosition"));
            string propertyName = geomPart.Equals(PROPERTY_FEATURECLASS_XPOSITION) ? PROPERTY_FEATURECLASS_XPOSITION :
                (geomPart.Equals(PROPERTY_FEATURECLASS_YPOSITION) ? PROPERTY_FEATURECLASS_YPOSITION : PROPERTY_FEATURECLASS_ZPOSITION);
            // Create the undo commands.
            CompositeCommand compCommand = new CompositeCommand(undoText);
            // IsUsedByGeometry skips the slot being edited, so an old column that Y or Z still
            // points at does not come back as a property.
            if (oldColumn != null && oldColumn != String.Empty  && !IsUsedByGeometry(oFeatureClass, oldColumn, propertyName))
            {
                AddPropertyToFeatureClass(oldColumn, oFeatureClass, compCommand);
            }
            compCommand.AddCommand(new SetPropertyCommand(oFeatureClass, propertyName, newColumn, undoText));
            // An empty new column, which only the Z list offers, removes nothing.
            if (newColumn != null && newColumn != String.Empty)
            {
                RemovePropertyFromFeatureClass(newColumn, oFeatureClass, compCommand);
            }
            CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
        }

        /// <summary>
        /// Reports whether the column is held by any of the class's X, Y or Z slots other than the
        /// one named by ignoreThisCoord. Example: with X and Y both LON, ignoring XColumn, Y still
        /// matches and the result is true.
        /// </summary>
        private bool IsUsedByGeometry(OdbcConfig.OFeatureClass oFeatureClass, string propertyName, string ignoreThisCoord)
        {
            bool isUsedByGeometry = false;
            if (ignoreThisCoord != PROPERTY_FEATURECLASS_XPOSITION && oFeatureClass.XColumn == propertyName)
            {
                isUsedByGeometry = true;
            }
            if (ignoreThisCoord != PROPERTY_FEATURECLASS_YPOSITION && oFeatureClass.YColumn == propertyName)
            {
                isUsedByGeometry = true;
            }
            if (ignoreThisCoord != PROPERTY_FEATURECLASS_ZPOSITION && oFeatureClass.ZColumn == propertyName)
            {
                isUsedByGeometry = true;
            }
            return isUsedByGeometry;
        }

        /// <summary>
        /// Reflects model changes in the UI so that they are immediately visible.
        /// </summary>
        private void config_ConfigChanged(OdbcConfig.ConfigChangedEventArgs args)
        {
            // Each coordinate case copies the new model value into the grid row with the same
            // table name, stopping at the first such row, and then re-validates.
            switch (args.Property)
            {
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassSpecifyGeometry:
                    OdbcConfig.OFeatureClass featureClass = args.Source as OdbcConfig.OFeatureClass;
                    foreach (DataRow row in dataTableGeometryProperties.Rows)
                    {
                        if (featureClass.Table.Equals(row[COLUMN_TABLE] as string))
                        {
                            // Writing into the row raises RowChanged, which the check box column
                            // uses to refresh its overlaid editor.
                            row[COLUMN_SPECIFYGEOMETRY] = featureClass.SpecifyGeometry;
                            break;
                        }
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassXColumn:
                    featureClass = args.Source as OdbcConfig.OFeatureClass;
                    foreach (DataRow row in dataTableGeometryProperties.Rows)
                    {
                        if (featureClass.Table.Equals(row[COLUMN_TABLE] as string))
                        {
                            // The coordinate combo boxes listen to RowChanged as well, so this
                            // write refreshes an open combo box without going back through
                            // ColumnChanged.
                            row[COLUMN_XCOLUMN] = featureClass.XColumn;
                            break;
                        }
                    }
                    ValidateFields();
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassYColumn:
                    featureClass = args.Source as OdbcConfig.OFeatureClass;
                    foreach (DataRow row in dataTableGeometryProperties.Rows)
                    {
                        if (featureClass.Table.Equals(row[COLUMN_TABLE] as string))
                        {
                            row[COLUMN_YCOLUMN] = featureClass.YColumn;
                            break;
                        }
                    }
                    ValidateFields();
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassZColumn:
                    featureClass = args.Source as OdbcConfig.OFeatureClass;
                    foreach (DataRow row in dataTableGeometryProperties.Rows)
                    {
                        if (featureClass.Table.Equals(row[COLUMN_TABLE] as string))
                        {
                            row[COLUMN_ZCOLUMN] = featureClass.ZColumn;
                            break;
                        }
                    }
                    ValidateFields();
                    break;
                // A key change rebuilds the key display text from the model for the property's
                // class. Validation runs only when that text actually changes.
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.PropertyIsKey:
                    OdbcConfig.OProperty oProperty = args.Source as OdbcConfig.OProperty;
                    foreach (DataRow row in dataTableGeometryProperties.Rows)
                    {
                        if (oProperty.FeatureClass.Table.Equals(row[COLUMN_TABLE] as string))
                        {
                            string oldDisplayString = row[COLUMN_KEYFIELDS] as string;
                            string keyFieldsDisplayString = GetKeyFieldsDisplayText(oProperty.FeatureClass);
                            if (keyFieldsDisplayString == null)
                            {
                                // A class with no key property yields null text, so the
                                // click-to-select prompt is shown instead.
                                keyFieldsDisplayString = LocalizedStrings.GetString("OdbcEditor.ClickToSelect");
                            }
                            row[COLUMN_KEYFIELDS] = keyFieldsDisplayString;
                            if (oldDisplayString != keyFieldsDisplayString)
                            {
                                ValidateFields();
                            }
                        }
                    }
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.CoordinateSystem:
                    // Shows the code and description from GetCSysNameFromWkt, or clears the box
                    // when the new value is null or empty.
                    if (args.NewValue != null && args.NewValue.ToString() != String.Empty)
                    {
                        textBoxCoordinateSystem.Text = GetCSysNameFromWkt(args.NewValue as string);
                    }
                    else
                    {
                        textBoxCoordinateSystem.Text = String.Empty;
                    }
                    break;
                // These change types need no grid update here, but they still reach the shared
                // refresh below the switch.
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.Schema:
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassAdded:
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassRemoved:
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassName:
                    break;
                case OdbcConfig.ConfigChangedEventArgs.ChangedProperty.FeatureClassTable:
                    break;
            }
            // Runs after every change type, including those the switch passes over.
            CheckForErrors();
            UpdateSourceUI();
        }

        /// <summary>
        /// Enables either the connection string box or the data source name box, browse button and
        /// credentials, according to the connection-string radio button. It reads only the radio
        /// button, not the model.
        /// </summary>
        public void UpdateSourceUI()
        {
            bool useConnectionState = radioButtonConnectionString.Checked;
            this.textBoxConnectionString.Enabled = useConnectionState;
            this.textBoxDataSourceName.Enabled = !useConnectionState;
            this.buttonBrowseDSN.Enabled = !useConnectionState;
            this.credentialsControl1.Enabled = !useConnectionState;
        }

        /// <summary>
        /// The coordinate system label, box and button are enabled only when the feature source has
        /// a configuration document.
        /// </summary>
        public void UpdateGeometryUI()
        {
            textBoxCoordinateSystem.Enabled = labelCoordinateSystem.Enabled = buttonCoordinateSystem.Enabled = FeatureSource.ConfigurationDocument != null;
        }

        /// <summary>
        /// Calls the base save, then writes the serialized model into the feature source data, or
        /// null when the feature source has no configuration document. IgnoreModelEvents is raised
        /// around the write so this editor's own change handlers skip the echo, and the finally
        /// block resets it even when serialization throws. Nothing is written while OdbcEditor_Load
        /// is still building the model.
        /// </summary>
        public override void Save(Autodesk.MisaLor.Studio.Site.ResourceInfo destination)
        {
            base.Save(destination);
            // Only update the config document if model has finished loading.
            if (!isLoading)
            {
                try
                {
                    IgnoreModelEvents = true;
                    if (FeatureSource.ConfigurationDocument != null)
                    {
                        // Update config doc.
                        string configDoc = config.Serialize();
                        FeatureSourceData.ConfigurationDocument = configDoc;
                    }
                    else
                    {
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
        /// Disposes the UI elements we have built for the editor.
        /// </summary>
        /// <param name="disposing">true if disposing, false otherwise</param>
        protected override void Dispose(bool disposing)
        {
            // The selector is created in code rather than by the designer, so it is disposed here
            // by hand, on an explicit Dispose only.
            if (disposing && coordinateSystemSelector != null)
            {
                coordinateSystemSelector.Dispose();
                // Clearing the field makes a second Dispose call skip the selector.
                coordinateSystemSelector = null;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OdbcEditor_old));
            this.textBoxDataSourceName = new System.Windows.Forms.TextBox();
            this.textBoxConnectionString = new System.Windows.Forms.TextBox();
            this.captionBarSpecifyDataFiles = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.panelDataFiles = new System.Windows.Forms.Panel();
            this.dataFilesEditControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.DataFilesEditControl();
            this.captionBarDefineGeometryProperties = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.labelCoordinateSystem = new System.Windows.Forms.Label();
            this.textBoxCoordinateSystem = new System.Windows.Forms.TextBox();
            this.buttonCoordinateSystem = new System.Windows.Forms.Button();
            this.captionBarTestConnection = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.credentialsControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.CredentialsControl();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.panelConfigureDBConnection = new System.Windows.Forms.Panel();
            this.buttonBrowseDSN = new System.Windows.Forms.Button();
            this.radioButtonConnectionString = new System.Windows.Forms.RadioButton();
            this.radioButtonDataSourceName = new System.Windows.Forms.RadioButton();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.buttonShowTables = new System.Windows.Forms.Button();
            this.dataGridGeometryProperties = new System.Windows.Forms.DataGrid();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl_old();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelDataFiles.SuspendLayout();
            this.panelConfigureDBConnection.SuspendLayout();
            this.collapsiblePanelConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridGeometryProperties)).BeginInit();
            this.collapsiblePanelJoin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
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
            // 
            // captionBarSpecifyDataFiles
            // 
            resources.ApplyResources(this.captionBarSpecifyDataFiles, "captionBarSpecifyDataFiles");
            this.captionBarSpecifyDataFiles.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarSpecifyDataFiles.HelpButtonVisible = true;
            this.captionBarSpecifyDataFiles.HelpKeyword = "HelpID_FeatureSourceEditors_OdbcEditor.htm";
            this.captionBarSpecifyDataFiles.HelpNamespace = Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.captionBarSpecifyDataFiles.Name = "captionBarSpecifyDataFiles";
            this.helpProvider.SetShowHelp(this.captionBarSpecifyDataFiles, ((bool)(resources.GetObject("captionBarSpecifyDataFiles.ShowHelp"))));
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
            // captionBarDefineGeometryProperties
            // 
            resources.ApplyResources(this.captionBarDefineGeometryProperties, "captionBarDefineGeometryProperties");
            this.captionBarDefineGeometryProperties.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarDefineGeometryProperties.HelpButtonVisible = true;
            this.captionBarDefineGeometryProperties.HelpKeyword = "HelpID_FeatureSourceEditors_OdbcEditor.htm";
            this.captionBarDefineGeometryProperties.HelpNamespace = Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.captionBarDefineGeometryProperties.Name = "captionBarDefineGeometryProperties";
            this.helpProvider.SetShowHelp(this.captionBarDefineGeometryProperties, ((bool)(resources.GetObject("captionBarDefineGeometryProperties.ShowHelp"))));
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
            // captionBarTestConnection
            // 
            resources.ApplyResources(this.captionBarTestConnection, "captionBarTestConnection");
            this.captionBarTestConnection.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarTestConnection.HelpButtonVisible = true;
            this.captionBarTestConnection.HelpKeyword = "HelpID_FeatureSourceEditors_OdbcEditor.htm";
            this.captionBarTestConnection.HelpNamespace = Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.captionBarTestConnection.Name = "captionBarTestConnection";
            this.helpProvider.SetShowHelp(this.captionBarTestConnection, ((bool)(resources.GetObject("captionBarTestConnection.ShowHelp"))));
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
            // panelConfigureDBConnection
            // 
            resources.ApplyResources(this.panelConfigureDBConnection, "panelConfigureDBConnection");
            this.panelConfigureDBConnection.Controls.Add(this.buttonBrowseDSN);
            this.panelConfigureDBConnection.Controls.Add(this.radioButtonConnectionString);
            this.panelConfigureDBConnection.Controls.Add(this.radioButtonDataSourceName);
            this.panelConfigureDBConnection.Controls.Add(this.textBoxDataSourceName);
            this.panelConfigureDBConnection.Controls.Add(this.credentialsControl1);
            this.panelConfigureDBConnection.Controls.Add(this.textBoxConnectionString);
            this.panelConfigureDBConnection.Name = "panelConfigureDBConnection";
            this.helpProvider.SetShowHelp(this.panelConfigureDBConnection, ((bool)(resources.GetObject("panelConfigureDBConnection.ShowHelp"))));
            // 
            // buttonBrowseDSN
            // 
            resources.ApplyResources(this.buttonBrowseDSN, "buttonBrowseDSN");
            this.buttonBrowseDSN.Name = "buttonBrowseDSN";
            this.helpProvider.SetShowHelp(this.buttonBrowseDSN, ((bool)(resources.GetObject("buttonBrowseDSN.ShowHelp"))));
            this.buttonBrowseDSN.Click += new System.EventHandler(this.buttonBrowseDSN_Click);
            // 
            // radioButtonConnectionString
            // 
            resources.ApplyResources(this.radioButtonConnectionString, "radioButtonConnectionString");
            this.radioButtonConnectionString.Name = "radioButtonConnectionString";
            this.helpProvider.SetShowHelp(this.radioButtonConnectionString, ((bool)(resources.GetObject("radioButtonConnectionString.ShowHelp"))));
            this.radioButtonConnectionString.CheckedChanged += new System.EventHandler(this.radioButtonConnectionString_CheckedChanged);
            // 
            // radioButtonDataSourceName
            // 
            this.radioButtonDataSourceName.Checked = true;
            resources.ApplyResources(this.radioButtonDataSourceName, "radioButtonDataSourceName");
            this.radioButtonDataSourceName.Name = "radioButtonDataSourceName";
            this.helpProvider.SetShowHelp(this.radioButtonDataSourceName, ((bool)(resources.GetObject("radioButtonDataSourceName.ShowHelp"))));
            this.radioButtonDataSourceName.TabStop = true;
            this.radioButtonDataSourceName.CheckedChanged += new System.EventHandler(this.radioButtonDataSourceName_CheckedChanged);
            // 
            // collapsiblePanelConfigure
            // 
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(664, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.buttonShowTables);
            this.collapsiblePanelConfigure.Controls.Add(this.dataGridGeometryProperties);
            this.collapsiblePanelConfigure.Controls.Add(this.panelConfigureDBConnection);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.captionBarTestConnection);
            this.collapsiblePanelConfigure.Controls.Add(this.buttonCoordinateSystem);
            this.collapsiblePanelConfigure.Controls.Add(this.textBoxCoordinateSystem);
            this.collapsiblePanelConfigure.Controls.Add(this.labelCoordinateSystem);
            this.collapsiblePanelConfigure.Controls.Add(this.captionBarDefineGeometryProperties);
            this.collapsiblePanelConfigure.Controls.Add(this.panelDataFiles);
            this.collapsiblePanelConfigure.Controls.Add(this.labelDataFiles);
            this.collapsiblePanelConfigure.Controls.Add(this.captionBarSpecifyDataFiles);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_OdbcEditor.htm";
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(664, 949);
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
            // OdbcEditor_old
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.OdbcEditor_Load);
            this.Resize += new System.EventHandler(this.OdbcEditor_Resize);
            this.panelDataFiles.ResumeLayout(false);
            this.panelConfigureDBConnection.ResumeLayout(false);
            this.panelConfigureDBConnection.PerformLayout();
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridGeometryProperties)).EndInit();
            this.collapsiblePanelJoin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Stretches the data source name and coordinate system boxes to the control's width,
        /// capped at MisaLorStudio.MaxTextFieldWidth, then moves both browse buttons just past
        /// their right edge. Example: with Width 700, no vertical scroll bar (21), the box at X 120
        /// and a right margin of 10, the width is 700 - 120 - 31 = 549 before the cap.
        /// </summary>
        private void OdbcEditor_Resize(object sender, EventArgs e)
        {
             //If there is a vertical scroll bar, reduce the width of the text boxes accordingly.
            int vBarWidth = this.VScroll ? 38 : 21;
            // Taking the larger of Width and AutoScrollMinSize keeps the boxes from shrinking
            // below the scrollable width when the control is narrower than that.
            int myWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width); //Larger of the width, or the MinW.
            int tbdNewW = myWidth - textBoxDataSourceName.Location.X - (MisaLorStudio.TextFieldRightMargin + vBarWidth);
            if (tbdNewW > MisaLorStudio.MaxTextFieldWidth) tbdNewW = MisaLorStudio.MaxTextFieldWidth;
            // Both text boxes share one width, so both buttons can share one left edge.
            textBoxDataSourceName.Width = textBoxCoordinateSystem.Width = tbdNewW;

            //Re-position the two browse buttons.
            Point cspoint = textBoxCoordinateSystem.Location;
            // Both buttons are placed from the coordinate system box's right edge, so the data
            // source name box must start at the same X for its button to line up.
            int buttexLeft = cspoint.X + textBoxCoordinateSystem.Width + MisaLorStudio.BrowseButtonSpacing;
            buttonBrowseDSN.Location = new Point(buttexLeft, buttonBrowseDSN.Location.Y);
            buttonCoordinateSystem.Location = new Point(buttexLeft, buttonCoordinateSystem.Location.Y);

            //The test connection control takes the width of the connection string text box.
            testConnectionControl1.Width = textBoxConnectionString.Bounds.Right - textBoxConnectionString.Bounds.Left;
        }

        /// <summary>
        /// Binds each connection text box to a ConnectionPropertyCommand through the command
        /// handler, so typed edits become undoable changes to the named parameter. The credentials
        /// control then binds its own boxes.
        /// </summary>
        protected override void RegisterControls()
        {
            // Set up commands for the text boxes.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            handler.RegisterTextBoxControl(textBoxDataSourceName,
                new ConnectionPropertyCommand(FeatureSource,
                "DataSourceName", null, LocalizedStrings.GetString("OdbcEditor.DataSourceNameChange")));
            handler.RegisterTextBoxControl(textBoxConnectionString,
                new ConnectionPropertyCommand(FeatureSource,
                "ConnectionString", null, LocalizedStrings.GetString("OdbcEditor.ConnectionStringChange")));
            this.credentialsControl1.RegisterControls();
        }

        /// <summary>
        /// Puts document data into the UI controls.
        /// </summary>
        protected void PopulateControls()
        {

            // Populate the connection section controls.
            PopulateConnectionSection();

            // The geometry list is also part of the  connection section, but we want
            // to populate it separately from the connection section
            PopulateGeometryProperties();

            // Update UI elements.
            UpdateUI();
        }

        /// <summary>
        /// Get actual values from the resource document and put them in the UI's data section widgets.
        /// </summary>
        protected void PopulateConnectionSection()
        {
            // Suppress events until we are finished.
            populating = true;

            // Put the data section values into the UI.
            textBoxDataSourceName.Text = FeatureSource[DATASOURCENAME];
            // The indexer can return null, as the checks below expect, and a null Text shows as an
            // empty box.
            textBoxConnectionString.Text = FeatureSource[CONNECTIONSTRING];
            dataFilesEditControl1.DataFilesBuffer = FeatureSourceData.DataFiles;
            // Edits to the data files go to DataFiles_ContentChanged, which marks the table list
            // as out of date.
            FeatureSourceData.DataFiles.ContentChanged += new Autodesk.MisaLor.Studio.Feature.DataFilesBuffer.DataFilesBufferChanged(DataFiles_ContentChanged);

            // Populate the credentials control.
            credentialsControl1.PopulateControls();

            // Set the radio buttons correctly.
            if(FeatureSource[CONNECTIONSTRING] != null)
            {
                // A connection string takes precedence when both parameters are present, and when
                // neither is set the radio buttons are left as they are. The populating flag stops
                // these assignments from turning into commands in the CheckedChanged handlers.
                radioButtonConnectionString.Checked = true;
                radioButtonDataSourceName.Checked = false;
            }
            else if (FeatureSource[DATASOURCENAME] != null)
            {
                radioButtonConnectionString.Checked = false;
                radioButtonDataSourceName.Checked = true;
            }

            populating = false;
        }

        /// <summary>
        /// Save notifications from the data files buffer are ignored. Every other content change
        /// clears the table grid and shows the button that reloads it.
        /// </summary>
        private void DataFiles_ContentChanged(object sender, EventArgs args)
        {
            if (args is Autodesk.MisaLor.Studio.Feature.DataFilesBuffer.SaveEventArgs)
            {
                return;
            }
            else
            {
                UpdateDisplayOfGeometryProperties();
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch with one row per default feature class of the model, then
        /// re-validates. Geometry settings and keys come from the matching config class when a
        /// configuration document exists. Without a match, a row shows an unchecked flag and empty
        /// coordinates. When the model has no default class list (null), the grid stays empty.
        /// </summary>
        protected void PopulateGeometryProperties()
        {
            List<Autodesk.MisaLor.Studio.Feature.FeatureClass> defaultFeatureClasses = config.DefaultFeatureClasses;

            // Clear the data table. We are going to set it up from scratch.
            dataTableGeometryProperties.Rows.Clear();

            if (defaultFeatureClasses != null)
            {
                foreach (Autodesk.MisaLor.Studio.Feature.FeatureClass defaultFeatureClass in defaultFeatureClasses)
                {
                    // We are only interested in the properties that are already in
                    // the configuration document.
                    OdbcConfig.OFeatureClass oFeatureClass = null;

                    if (FeatureSource.ConfigurationDocument != null)
                    {
                        // Find the OFeatureClass with the same name as defaultFeatureClass.
                        foreach (OdbcConfig.OFeatureClass oFeatureClass1 in config.OFeatureClasses)
                        {
                            // No break is taken, so if two config classes share a table name the
                            // last one is used.
                            if (oFeatureClass1.Table == defaultFeatureClass.Name)
                            {
                                oFeatureClass = oFeatureClass1;
                            }
                        }
                    }
                    // Add one row to the data table for each default feature class.
                    DataRow row = dataTableGeometryProperties.NewRow();
                    row[COLUMN_SPECIFYGEOMETRY] = oFeatureClass != null ? oFeatureClass.SpecifyGeometry : false;
                    row[COLUMN_TABLE] = defaultFeatureClass.Name;
                    row[COLUMN_XCOLUMN] = oFeatureClass != null ? oFeatureClass.XColumn : String.Empty;
                    row[COLUMN_YCOLUMN] = oFeatureClass != null ? oFeatureClass.YColumn : String.Empty;
                    row[COLUMN_ZCOLUMN] = oFeatureClass != null ? oFeatureClass.ZColumn : String.Empty;

                    // If there is already a key set up in the config document, then display that key, otherwise
                    // all identity properties of the default feature class.
                    string keys = GetKeyFieldsDisplayText(oFeatureClass);
                    // Keys marked in the configuration document take precedence. Only when none
                    // are marked does the row list the identity properties of the default class,
                    // joined with the localized separator. Example: identity properties ID and
                    // SUBID give ID, then the separator, then SUBID.
                    if (keys == null)
                    {
                        bool first = true;
                        foreach (Autodesk.MisaLor.Studio.Feature.FeatureProperty property in defaultFeatureClass.FeatureProperties)
                        {
                            if (property.IsIdentity == true)
                            {
                                if (!first)
                                {
                                    // keys starts out null, and C# string concatenation treats
                                    // null as empty, so the first name needs no special case.
                                    keys += LocalizedStrings.GetString("OdbcEditor.CommaSeparator");
                                }
                                first = false;
                                keys += property.Name;
                            }
                        }
                    }
                    // Still null when there are neither marked keys nor identity properties.
                    if (keys == null)
                    {
                        keys = LocalizedStrings.GetString("OdbcEditor.ClickToSelect");
                    }
                    row[COLUMN_KEYFIELDS] = keys;
                    dataTableGeometryProperties.Rows.Add(row);
                }
            }
            ValidateFields();
        }

        /// <summary>
        /// Joins the names of the class's key properties in property order with the localized
        /// separator. Returns null when the class is null or has no key, and callers turn that into
        /// the click-to-select prompt.
        /// </summary>
        private string GetKeyFieldsDisplayText(OdbcConfig.OFeatureClass oFeatureClass)
        {
            string result = null;
            if (oFeatureClass != null)
            {
                bool first = true;
                foreach (OdbcConfig.OProperty oProperty in oFeatureClass.Properties)
                {
                    if (oProperty.IsKey == true)
                    {
                        if (!first)
                        {
                            result += LocalizedStrings.GetString("OdbcEditor.CommaSeparator");
                        }
                        first = false;
                        result += oProperty.Name;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Marks the model's default classes as out of date and empties the grid without reloading
        /// it. Rows come back only when ShowTables runs, either from the button or from
        /// OdbcEditor_Load.
        /// </summary>
        private void UpdateDisplayOfGeometryProperties()
        {
            this.config.DefaultFeatureClassesOutOfDate = true;
            this.dataTableGeometryProperties.Clear();
            this.buttonShowTables.Visible = true;
        }

        private void buttonShowTables_Click(object sender, EventArgs e)
        {
            ShowTables();
        }

        /// <summary>
        /// Hides the button and asks the model to update its feature classes. It refills the grid
        /// only when the grid is empty, so a grid that still holds rows is not rebuilt. The
        /// coordinate system controls then follow the same configuration-document rule as
        /// UpdateGeometryUI.
        /// </summary>
        private void ShowTables()
        {
            this.buttonShowTables.Visible = false;
            // The model update runs first, so PopulateGeometryProperties reads the model after it.
            config.UpdateOFeatureClasses();
            if (dataTableGeometryProperties.Rows.Count == 0)
            {
                PopulateGeometryProperties();
            }
            this.labelCoordinateSystem.Enabled =  this.textBoxCoordinateSystem.Enabled =  this.buttonCoordinateSystem.Enabled = FeatureSource.ConfigurationDocument != null;
        }

        /// <summary>
        /// Refreshes the UI for outside changes to the feature source data, and skips changes made
        /// while IgnoreModelEvents is set. A change of the configuration document string returns
        /// early, which also covers the write in OdbcEditor_Load that happens without
        /// IgnoreModelEvents.
        /// </summary>
        private void FeatureSourceData_FeatureSourceDataChanged(EventArgs eventArgs)
        {
            if (!this.IgnoreModelEvents)
            {
                // Changes of the configuration document don't require a UI update.
                Autodesk.MisaLor.Studio.Feature.FeatureSourceData.StringChanged stringEvent = eventArgs as Autodesk.MisaLor.Studio.Feature.FeatureSourceData.StringChanged;
                if (stringEvent != null)
                {
                    switch (stringEvent.Property)
                    {
                        case Autodesk.MisaLor.Studio.Feature.FeatureSourceData.StringChanged.PropertyEnum.ConfigurationDocument:
                            return;
                    }
                }
                UpdateUI();
            }
        }

        /// <summary>
        /// Handles changes to the feature source made outside this editor. Credential changes are
        /// left to the credentials control, and a data source name or connection string change
        /// repopulates the connection section. Any change other than a save, including those, then
        /// clears the table grid as out of date.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(object source, Autodesk.MisaLor.Studio.Feature.FeatureSourceEventArgs arg)
        {
            // If the change comes from this editor, ignore it.
            if (!this.IgnoreModelEvents)
            {
                if (arg.ChangeType == Autodesk.MisaLor.Studio.Feature.FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated)
                {
                    Autodesk.MisaLor.Studio.Feature.NameValuePair pair = arg.Data as Autodesk.MisaLor.Studio.Feature.NameValuePair;
                    // pair is read only for ParameterUpdated events. Credential changes are handled
                    // by the credentials control itself.
                    switch (pair.Name)
                    {
                        case USERID:
                        case PASSWORD:
                            break;
                        // Repopulating resets the text boxes and radio buttons under the
                        // populating flag, so it issues no new commands.
                        case DATASOURCENAME:
                        case CONNECTIONSTRING:
                            PopulateConnectionSection();
                            UpdateSourceUI();
                            break;
                    }
                }
                if (arg.ChangeType != Autodesk.MisaLor.Studio.Feature.FeatureSourceEventArgs.ChangeTypeEnum.Saved)
                {
                    UpdateDisplayOfGeometryProperties();
                }
            }
        }

        //
        // Refreshes the UI elements from the model.
        //
        protected void UpdateUI()
        {
            SetCoordinateSystemText();
            UpdateSourceUI();
            UpdateGeometryUI();
            // Leaves the grid empty with the show-tables button visible, so callers that need rows
            // must run ShowTables afterwards.
            UpdateDisplayOfGeometryProperties();
        }

        private void CheckForErrors()
        {
        }

        /// <summary>
        /// Shows the localized empty-coordinate-system text when the model has none, the code and
        /// description otherwise, and nothing when the feature source has no configuration
        /// document.
        /// </summary>
        private void SetCoordinateSystemText()
        {
            if (FeatureSource.ConfigurationDocument != null)
            {
                textBoxCoordinateSystem.Text = config.CoordinateSystem == null || config.CoordinateSystem == "" ?
                    LocalizedStrings.GetString("OdbcEditor.EmptyCoordinateSystem") : GetCSysNameFromWkt(config.CoordinateSystem);
            }
            else
            {
                textBoxCoordinateSystem.Text = string.Empty;
            }
        }

        /// <summary>
        /// Builds the display text as the code followed by the description in parentheses, from a
        /// MapCoordinateSystem made from the WKT. Example: code ABC and description Sample show as
        /// ABC (Sample).
        /// </summary>
        private string GetCSysNameFromWkt(string wkt)
        {
            string result = "";
            MapCoordinateSystem cs = new MapCoordinateSystem(wkt);
            if (null != cs)
            {
                result = cs.Code + " (" + cs.Description + ")";
            }
            return result;
        }

        /// <summary>
        /// Shows the selector and pushes an undoable SetPropertyCommand on the model only when the
        /// dialog returns OK with a value that differs from the current one. config_ConfigChanged
        /// then updates the text box.
        /// </summary>
        private void buttonCoordinateSystem_Click(object sender, EventArgs e)
        {
            // An empty current value is not passed in, so the shared selector keeps whatever it
            // held from its last use.
            if (config.CoordinateSystem != string.Empty)
            {
                coordinateSystemSelector.CoordinateSystem = config.CoordinateSystem;
            }

            if (coordinateSystemSelector.ShowDialog() == DialogResult.OK)
            {
                string coordSys = coordinateSystemSelector.CoordinateSystem;
                if (coordSys != config.CoordinateSystem)
                {
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new SetPropertyCommand(config, PROPERTY_COORDINATESYSTEM, coordSys, LocalizedStrings.GetString("OdbcEditor.UndoCoordinateSystem")));
                }
            }
        }

        /// <summary>
        /// Initializes the specified FeatureSource.
        /// </summary>
        /// <param name="featureSource">feature source object to be initialized</param>
        public static void Initialize(Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource)
        {
            // Prepares a new feature source for a data source name connection: an empty name, the
            // LoginUSERNAME and LoginPASSWORD values, and GenerateDefaultGeometryProperty set to
            // FALSE. No connection string is written, so PopulateConnectionSection selects the
            // data source name button.
            featureSource[DATASOURCENAME] = String.Empty;
            featureSource[USERID] = LoginUSERNAME;
            featureSource[PASSWORD] = LoginPASSWORD;
            featureSource[GENERATEDEFAULTGEOMETRYPROPERTY] = "FALSE";
        }
        #region UI event handlers

        //
        // Switch to a connection through a data source name with default credentials.
        //
        private void radioButtonDataSourceName_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while populating, and also for the button being unchecked, because a change
            // of selection fires CheckedChanged on both buttons. The composite sets an empty data
            // source name, the login values and a null connection string, so one undo restores all
            // four parameters.
            if (!populating && radioButtonDataSourceName.Checked)
            {
                CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoCheckDSN"));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, DATASOURCENAME, "", null));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, USERID, LoginUSERNAME, null));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, PASSWORD, LoginPASSWORD, null));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, CONNECTIONSTRING, null, null));
                CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
                // Runs after the command so that the enabled controls follow the new selection.
                UpdateSourceUI();
            }
        }

        //
        // Switch to a connection through a connection string.
        //
        private void radioButtonConnectionString_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of the data source name handler: it sets an empty connection string and null
            // for the name and both credentials, in one composite.
            if (!populating && radioButtonConnectionString.Checked)
            {
                CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoCheckConnectionString"));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, CONNECTIONSTRING, "", null));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, DATASOURCENAME, null, null));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, USERID, null, null));
                compCommand.AddCommand(new ConnectionPropertyCommand(FeatureSource, PASSWORD, null, null));
                CommandHandler.FindCommandHandler(this).AddCommand(compCommand);
                UpdateSourceUI();
            }
        }

        //
        // Browse for the data source name
        //
        private void buttonBrowseDSN_Click(System.Object sender, System.EventArgs e)
        {
            // Asks the site connection for the provider's possible DataSourceName values, lets the
            // user pick one with the current name preselected, and pushes a
            // ConnectionPropertyCommand for the result on OK. Any exception from the query or the
            // dialog goes to FeatureSourceEditor.HandleError.
            try
            {
                // Obtain the possible values of the connection property named "DataSourceName".
                string[] dsnNames = FeatureSourceInfo.GetFdoConnectionPropertyValues(MisaLorStudio.GetInstance().SiteConnection, FeatureSource.Provider, "DataSourceName", "");

                // Make a selection dialog, show it, convert its results, 
                // and save the new value if it differs from the old value
                SelectionListDialog dsnListForm = new SelectionListDialog(LocalizedStrings.GetString("OdbcEditor.SelectionListCaption"), helpProvider.GetHelpKeyword(this));
                dsnListForm.SetItems(dsnNames, textBoxDataSourceName.Text);
                if (DialogResult.OK == dsnListForm.ShowDialog())
                {
                    // Save the new value if it is different from the original
                    CommandHandler.FindCommandHandler(this).AddCommand(
                        new ConnectionPropertyCommand(FeatureSource,
                        "DataSourceName", dsnListForm.Result, LocalizedStrings.GetString("GenericFeatureResourceEditor.ChangeProperty")));
                }
                dsnListForm.Dispose();
            }
            catch (Exception x)
            {
                FeatureSourceEditor.HandleError(this, x);
            }
        }
        #endregion UI event handlers

        /// <summary>
        /// Sets one error message on the grid from two checks over every config class. The first
        /// check flags a class with no key property. The second flags a class whose X, Y and Z
        /// repeat a non-empty column. When both apply, the repeated-column message replaces the key
        /// message, and when neither applies, the empty string clears the error. Nothing is set
        /// when the model has no class list.
        /// </summary>
        private void ValidateFields()
        {
            if(config.OFeatureClasses != null)
            {
                string error = string.Empty;
                bool noKeyDefined = false;
                foreach(OdbcConfig.OFeatureClass oFeatureClass in config.OFeatureClasses)
                {
                    bool allKeysNotSet = true;
                    foreach(OdbcConfig.OProperty oProperty in oFeatureClass.Properties)
                    {
                        if(oProperty.IsKey)
                        {
                            allKeysNotSet = false;
                            break;
                        }
                    }
                    if(allKeysNotSet)
                    {
                        noKeyDefined = true;
                        // One class without a key is enough, so the scan stops at the first.
                        break;
                    }
                }

                if(noKeyDefined == true)
                {
                    error = LocalizedStrings.GetString("OdbcEditor.DefineKeyFields");
                }

                bool foundSameNamesInGeometry = false;
                foreach (OdbcConfig.OFeatureClass oFeatureClass in config.OFeatureClasses)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, which is how a
                    // repeated coordinate column is detected. Example: X = LON, Y = LAT, Z = LON
                    // throws on the third Add.
                    Dictionary<string, object> aDict = new Dictionary<string, object>();         
                    try
                    {
                        if (oFeatureClass.XColumn != null && oFeatureClass.XColumn != string.Empty)
                        {
                            aDict.Add(oFeatureClass.XColumn, null);
                        }
                        if (oFeatureClass.YColumn != null && oFeatureClass.YColumn != string.Empty)
                        {
                            aDict.Add(oFeatureClass.YColumn, null);
                        }
                        if (oFeatureClass.ZColumn != null && oFeatureClass.ZColumn != string.Empty)
                        {
                            aDict.Add(oFeatureClass.ZColumn, null);
                        }
                    }
                    catch (ArgumentException)
                    {
                        foundSameNamesInGeometry = true;
                        break;
                    }
                }

                if (foundSameNamesInGeometry)
                {
                    error = LocalizedStrings.GetString("OdbcEditor.SameColumnNameUsedToDefineGeometry");
                }
                errorProvider.SetError(this.dataGridGeometryProperties, error);
            }
        }

        /// <summary>
        /// Builds the OdbcConfig model for this feature source, fills it from the stored
        /// configuration document when there is one, and hooks the model, data and feature source
        /// events before the UI is filled. For a feature source without a configuration document,
        /// it attaches one and writes the serialized model straight away. isLoading stays true
        /// throughout, so Save does not serialize a partial model, and the finally block resets it
        /// on failure too.
        /// </summary>
        private void OdbcEditor_Load(object sender, EventArgs e)
        {
            try
            {
                isLoading = true;
                config = new OdbcConfig();
                config.FeatureSource = FeatureSource;
                config.FeatureSourceEditor = this.FeatureSourceEditor;
                config.CreateOFeatureClasses();
                if (FeatureSourceData.ConfigurationDocument != null)
                {
                    config.Deserialize(FeatureSourceData.ConfigurationDocument);
                }
                // Register with the config document to make sure we update
                // the UI when it changes.
                config.ConfigChanged += new OdbcConfig.ConfigChangedEventHandler(config_ConfigChanged);

                // Register with the model to update the UI when it changes outside the UI.
                FeatureSourceData.FeatureSourceDataChanged += new Autodesk.MisaLor.Studio.Feature.FeatureSourceData.FeatureSourceDataChangedEventHandler(FeatureSourceData_FeatureSourceDataChanged);
                FeatureSource.FeatureSourceChanged += new Autodesk.MisaLor.Studio.Feature.FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);

                CheckForErrors();
                // This is a new document, there is no configuration document yet. We
                // create one here.
                if (FeatureSource.ConfigurationDocument == null)
                {
                    // The name and serialized document are written directly rather than as
                    // commands, so attaching them is not an undo step.
                    FeatureSource.ConfigurationDocument = "config";
                    string configDoc = config.Serialize();
                    FeatureSourceData.ConfigurationDocument = configDoc;
                    config.UpdateOFeatureClasses();
                }


                // PopulateControls ends by clearing the grid through UpdateUI, so ShowTables
                // follows to load the rows.
                PopulateControls();
                ShowTables();
            }
            finally
            {
                isLoading = false;
            }
        }


        /// <summary>
        /// This class implements the UI for altering whether the geometry property
        /// for a feature class is to be defined using the columns data value.
        /// </summary>
        class DataGridSpecifyGeometryColumn : DataGridBoolColumn
        {
            /// <summary>
            /// A single check box is laid over whichever cell is being edited, and currentEditRow
            /// records that row for the change handlers.
            /// </summary>
            private CheckBox checkBox;
            private int currentEditRow;
            private DataTable dataTable;
            private OdbcEditor_old odbcEditor;
            /// <summary>
            /// Set while code changes checkBox.Checked, so that checkBox_CheckedChanged does not
            /// treat the change as a user click.
            /// </summary>
            private bool ignoreCheckChanged;

            /// <summary>
            /// The row in which editing is taking place.
            /// </summary>
            public int CurrentEditRow
            {
                get { return currentEditRow; }
                set { currentEditRow = value; }
            }

            /// <summary>
            /// The check box is parented to the grid and kept hidden until Edit shows it. The
            /// column subscribes to the table's RowChanged so that model-driven changes reach the
            /// visible box.
            /// </summary>
            public DataGridSpecifyGeometryColumn(OdbcEditor_old odbcEditor)
            {
                this.odbcEditor = odbcEditor;
                this.dataTable = odbcEditor.dataTableGeometryProperties;

                this.HeaderText = LocalizedStrings.GetString("OdbcEditor.SpecifyGeometry");
                this.MappingName = COLUMN_SPECIFYGEOMETRY;
                this.ReadOnly = false;
                checkBox = new CheckBox();
                checkBox.Parent = odbcEditor.dataGridGeometryProperties;
                checkBox.Visible = false;
                checkBox.BackColor = System.Drawing.SystemColors.Highlight;
                checkBox.CheckAlign = ContentAlignment.MiddleCenter;
                checkBox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
                this.NullText = "";
                this.ignoreCheckChanged = false;
                this.Width = 60;

                this.dataTable.RowChanged += new DataRowChangeEventHandler(dataTable_RowChanged);
            }

            /// <summary>
            /// Mirrors only plain changes to the row being edited. The cell is cast straight to
            /// bool, which relies on PopulateGeometryProperties always storing a bool there.
            /// </summary>
            private void dataTable_RowChanged(object sender, DataRowChangeEventArgs e)
            {
                // Update the value of the check box when data in the cell changes.
                if (e.Action == DataRowAction.Change && e.Row == dataTable.Rows[CurrentEditRow])
                {
                    bool value = (bool)e.Row[COLUMN_SPECIFYGEOMETRY];
                    if (value != checkBox.Checked)
                    {
                        ignoreCheckChanged = true;
                        checkBox.Checked = value;
                        ignoreCheckChanged = false;
                    }
                }
            }

            /// <summary>
            /// A user check first requires at least two candidate columns in the table. Otherwise a
            /// message is shown and the box is unchecked again without touching the row. An
            /// accepted change writes the bool into the row before calling
            /// SpecifyGeometryCheckChanged, which reads it from there. Unchecking is always
            /// accepted. Example: a table with only an ID column is refused, while one with ID and
            /// VALUE is accepted.
            /// </summary>
            private void checkBox_CheckedChanged(object sender, EventArgs e)
            {
                if (!ignoreCheckChanged)
                {
                    bool ok = true;
                    if (checkBox.Checked)
                    {
                        string table = dataTable.Rows[CurrentEditRow][COLUMN_TABLE] as string;
                        if (this.odbcEditor.config.GetDefaultColumns(table, true).Length < 2)
                        {
                            MessageBox.Show(this.odbcEditor.ParentForm, LocalizedStrings.GetString("OdbcEditor.NotEnoughColumnsForGeometry"));
                            // The flag keeps this reset from re-entering the handler.
                            ignoreCheckChanged = true;
                            checkBox.Checked = false;
                            ignoreCheckChanged = false;
                            ok = false;
                        }
                    }
                    if (ok)
                    {
                        dataTable.Rows[CurrentEditRow][COLUMN_SPECIFYGEOMETRY] = checkBox.Checked;
                        odbcEditor.SpecifyGeometryCheckChanged(CurrentEditRow);
                    }
                }
            }

            /// <summary>
            /// Moves the shared check box over the cell, makes it visible and sets it from the row
            /// without firing the change handler. The base editing behaviour is not called.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                CurrentEditRow = rowNum;
                checkBox.Bounds = bounds;
                checkBox.Visible = true;
                bool value = (bool)dataTable.Rows[rowNum][COLUMN_SPECIFYGEOMETRY];
                ignoreCheckChanged = true;
                checkBox.Checked = value;
                ignoreCheckChanged = false;
            }

            /// <summary>
            /// Hides the box and records the row before the base commit runs.
            /// </summary>
            protected override bool Commit(CurrencyManager dataSource, int rowNum)
            {
                CurrentEditRow = rowNum;
                checkBox.Visible = false;
                return base.Commit(dataSource, rowNum);
            }
        }

        /// <summary>
        /// Undoable command that appends to a feature class a new property mapped to one column,
        /// with the column string also used as the property name. The OProperty is made once in the
        /// constructor, so every redo adds the same object and undo removes exactly that object.
        /// </summary>
        class AddPropertyCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private OdbcConfig.OFeatureClass featureClass;
            private OdbcConfig.OProperty property ;

            /// <summary>
            /// The undo text is empty here because the CompositeCommand holding this command
            /// carries the text.
            /// </summary>
            public AddPropertyCommand(OdbcConfig.OFeatureClass featureClass, string property)
                : base(string.Empty)
            {
                this.featureClass = featureClass;
                // We only create the OProperty here so that we can keep the same
                // object for the undo/redo operations.
                OdbcConfig.OProperty oProperty = featureClass.CreateProperty();
                oProperty.Column = oProperty.Name = property;
                this.property = oProperty;
            }

            public override void Execute()
            {
                base.Execute();
                // Appended at the end, using the property count at the time Execute runs.
                featureClass.AddProperty(property, featureClass.Properties.Count);
            }
            public override void Undo()
            {
                base.Undo();
                featureClass.RemoveProperty(property);
            }
        }

        /// <summary>
        /// Undoable removal of one property from its own feature class. Undo puts the same object
        /// back at the index it had when the command was constructed.
        /// </summary>
        class RemovePropertyCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private OdbcConfig.OFeatureClass featureClass;
            private OdbcConfig.OProperty property;
            private int position;

            public RemovePropertyCommand(OdbcConfig.OProperty property)
                : base(LocalizedStrings.GetString("OdbcEditor.UndoRemoveProperty"))
            {
                this.property = property;
                this.featureClass = this.property.FeatureClass;
                // The index is taken in the constructor, so it reflects the property list as it
                // was when the command was built, not when Execute runs.
                this.position = featureClass.Properties.IndexOf(this.property);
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
        /// The class that implements the table column in the geometry
        /// properties table. The table name column is readonly.
        /// </summary>
        class DataGridTableColumn : DataGridTextBoxColumn
        {
            /// <summary>
            /// Read-only text column for the table name, 150 pixels wide.
            /// </summary>
            public DataGridTableColumn()
            {
                this.ReadOnly = true;
                this.HeaderText = LocalizedStrings.GetString("OdbcEditor.Table");
                this.Width = 150;
                this.MappingName = COLUMN_TABLE;
            }

            /// <summary>
            /// An empty Edit keeps the grid from opening a text box in these cells.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                // Do nothing, the cells are read-only.
            }

        }

        /// <summary>
        /// The class that implements the keys column in the geometry
        /// properties table. The cells can be edited by selecting from a list.
        /// </summary>
        class DataGridKeyFieldsColumn : DataGridTextBoxColumn
        {
            private OdbcEditor_old editor;
            /// <summary>
            /// Read-only text column whose cells open a key selector dialog instead of a text box.
            /// </summary>
            public DataGridKeyFieldsColumn(OdbcEditor_old editor)
            {
                this.ReadOnly = true;
                this.HeaderText = LocalizedStrings.GetString("OdbcEditor.KeyFields");
                this.Width = 150;
                this.MappingName = COLUMN_KEYFIELDS;
                this.editor = editor;
            }

            /// <summary>
            /// Opens OdbcKeyFieldsSelector for the row's class only when config.HasKey returns
            /// false for the table; otherwise a click does nothing. On OK, each property whose
            /// chosen key flag differs from its current one gets a SetPropertyCommand in one
            /// composite, preceded by attaching a configuration document when none exists. No
            /// command is pushed when nothing changed.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                string table = (string)editor.dataTableGeometryProperties.Rows[rowNum][COLUMN_TABLE];
                if (table != null && !editor.config.HasKey(table))
                {
                    OdbcConfig.OFeatureClass oFeatureClass = null;
                    foreach (OdbcConfig.OFeatureClass oClass in editor.config.OFeatureClasses)
                    {
                        if (oClass.Table == table)
                        {
                            oFeatureClass = oClass;
                            break;
                        }
                    }
                    OdbcKeyFieldsSelector keySelector = new OdbcKeyFieldsSelector();
                    keySelector.SetFeatureClass(oFeatureClass);

                    if (keySelector.ShowDialog(this.editor.ParentForm) == DialogResult.OK)
                    {
                        Dictionary<OdbcConfig.OProperty, bool> dict = keySelector.GetResults();
                        // Ok was hit, apply the changes made by the key selector to the property.
                        // Changing "Key" from true to false, must be done through a command.
                        bool valuesHaveChanged = false;
                        // A first pass only looks for differences, so a dialog closed with OK but
                        // no change adds no undo step.
                        foreach (OdbcConfig.OProperty oFeatureProperty in dict.Keys)
                        {
                            if (oFeatureProperty.IsKey != dict[oFeatureProperty])
                            {
                                valuesHaveChanged = true;
                            }
                        }
                        if (valuesHaveChanged)
                        {
                            CompositeCommand compCommand = new CompositeCommand(LocalizedStrings.GetString("OdbcEditor.UndoKeySpecification"));
                            if (editor.FeatureSource.ConfigurationDocument == null)
                            {
                                compCommand.AddCommand(new SetPropertyCommand(editor.FeatureSource, CONFIGURATION, "config", String.Empty));
                            }

                            foreach (OdbcConfig.OProperty oFeatureProperty in dict.Keys)
                            {
                                if (oFeatureProperty.IsKey != dict[oFeatureProperty])
                                {
                                    compCommand.AddCommand(new SetPropertyCommand(oFeatureProperty, PROPERTY_PROPERTY_ISKEY, dict[oFeatureProperty], string.Empty));
                                }
                            }

                            CommandHandler.FindCommandHandler(editor).AddCommand(compCommand);
                        }
                    }
                }
            }

            /// <summary>
            /// Draws the text in the normal window text colour when HasKey is false for the table,
            /// the same case in which Edit opens the selector, and in gray otherwise. The
            /// background is always the window colour, and the brushes passed in are not used.
            /// </summary>
            protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
            {
                string table = (string)editor.dataTableGeometryProperties.Rows[rowNum][COLUMN_TABLE];
                Brush textBrush = SystemBrushes.GrayText;
                if (table != null && !editor.config.HasKey(table))
                {
                    textBrush = SystemBrushes.WindowText;
                }
                string text = (string)GetColumnValueAtRow(source, rowNum);
                PaintText(g, bounds, text, SystemBrushes.Window, textBrush, false);
            }
        }


        /// <summary>
        /// The class that implements one of the coordinate columns in the geometry
        /// properties table. The cells can be edited through a combo box.
        /// </summary>
        class DataGridCoordinateColumn : DataGridTextBoxColumn
        {
            /// <summary>
            /// One hidden drop-down list per coordinate column is laid over the edited cell.
            /// currentEditRow and ignoreComboBoxChange play the same parts as in the check box
            /// column.
            /// </summary>
            private ComboBox comboBox;
            private int currentEditRow;
            private OdbcEditor_old odbcEditor;
            private bool ignoreComboBoxChange;

            /// <summary>
            /// The row in which editing is taking place.
            /// </summary>
            public int CurrentEditRow
            {
                get { return currentEditRow; }
                set { currentEditRow = value; }
            }

            /// <summary>
            /// mappingName must be one of the X, Y or Z column names, because ColumnChanged maps it
            /// to the matching feature class property. The DropDownList style limits the user to
            /// the listed columns.
            /// </summary>
            public DataGridCoordinateColumn(string headerText, string mappingName, OdbcEditor_old odbcEditor)
            {
                this.HeaderText = headerText;
                this.MappingName = mappingName;
                this.ReadOnly = false;
                this.Width = 150;
                this.odbcEditor = odbcEditor;
                this.ignoreComboBoxChange = false;
                comboBox = new ComboBox();
                comboBox.Parent = odbcEditor.dataGridGeometryProperties;
                comboBox.Visible = false;
                comboBox.SelectionChangeCommitted += new EventHandler(comboBox_SelectionChangeCommitted);
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                this.NullText = "";

                this.odbcEditor.dataTableGeometryProperties.RowChanged += new DataRowChangeEventHandler(dataTableGeometryProperties_RowChanged);
            }



            /// <summary>
            /// Mirrors model-driven changes of this column into the open combo box, with the flag
            /// keeping the selection handler quiet while Text is set.
            /// </summary>
            private void dataTableGeometryProperties_RowChanged(object sender, DataRowChangeEventArgs e)
            {
                // Update the value of the combo box when data in the cell changes.
                if (e.Action == DataRowAction.Change && e.Row == odbcEditor.dataTableGeometryProperties.Rows[CurrentEditRow])
                {
                    string value = e.Row[this.MappingName] as string;
                    if (value != comboBox.Text)
                    {
                        ignoreComboBoxChange = true;
                        comboBox.Text = value;
                        ignoreComboBoxChange = false;
                    }
                }
            }

            /// <summary>
            /// SelectionChangeCommitted fires for picks the user makes, and each pick goes to
            /// ColumnChanged with this column's mapping name.
            /// </summary>
            private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
            {
                // Don't handle when this is caused by updating the UI due to an model change.
                if (!ignoreComboBoxChange)
                {
                    odbcEditor.ColumnChanged(CurrentEditRow, this.MappingName, comboBox.Text);
                }
            }

            /// <summary>
            /// Shows the combo box only when the row's geometry flag is set and the table has at
            /// least two candidate columns; otherwise the cell stays closed. The Z list starts with
            /// an empty entry so that Z can be cleared, while X and Y must always name a column.
            /// The row's current value is preselected.
            /// </summary>
            protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
            {
                OdbcConfig config = odbcEditor.config;
                string[] options = null;

                DataRow row = odbcEditor.dataTableGeometryProperties.Rows[rowNum];
                bool specifyGeometry = (bool)row[COLUMN_SPECIFYGEOMETRY];
                if (specifyGeometry)
                {
                    string table = row[COLUMN_TABLE] as string;
                    options = config.GetDefaultColumns(table, true);
                }
                if (options != null && options.Length >= 2)
                {
                    ignoreComboBoxChange = true;
                    comboBox.Items.Clear();
                    if (this.MappingName == COLUMN_ZCOLUMN)
                    {
                        comboBox.Items.Add(string.Empty);
                    }
                    foreach (string option in options)
                    {
                        comboBox.Items.Add(option);
                    }

                    // CurrentEditRow changes only when the box is actually shown, so the row
                    // handlers keep following the last row that was opened.
                    CurrentEditRow = rowNum;
                    string text = row[this.MappingName] as string;
                    comboBox.SelectedItem = text;
                    comboBox.Bounds = bounds;
                    comboBox.Visible = true;
                    ignoreComboBoxChange = false;
                    
                }
            }

            /// <summary>
            /// Hides the combo box. The model has already been changed by ColumnChanged when the
            /// pick was made, and config_ConfigChanged wrote the value back to the row.
            /// </summary>
            protected override bool Commit(CurrencyManager dataSource, int rowNum)
            {
                CurrentEditRow = rowNum;
                comboBox.Visible=false;
                return base.Commit(dataSource, rowNum);
            }


        }

    }
}
