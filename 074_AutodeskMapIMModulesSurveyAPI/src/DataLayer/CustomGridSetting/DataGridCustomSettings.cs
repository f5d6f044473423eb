/*
 * Caches one DataGridCustomSetting per grid id, loading it from the TB_SUR_DATAGRID_SETTING table
 * on the first request. It reloads a setting when the requesting grid object's hash code differs
 * from the one the setting was built for. Loading pairs each grid column's data property name with
 * its stored row whose UNITDATA is null, or else creates a New setting from the grid's own format
 * and width. Rows with UNITDATA set are gathered by column name as instrument-unit settings. Save
 * passes through every cached grid setting, and each of those saves its column settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;

using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;

using D = Autodesk.Map.IM.Data;
using M = Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using System.Globalization;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer.CustomGridSetting
{
    public class DataGridCustomSettings
    {
        #region Fields
        TBConnection connection;
        Dictionary<int, DataGridCustomSetting> dataGridCustomSetting;
        /// <summary>
        /// Created on the first load and reused afterwards.
        /// </summary>
        DBTable settingsTable;

        #region Columns names and types
        public const string TableName = "TB_SUR_DATAGRID_SETTING";
        #endregion Columns names and types
        #endregion Fields

        #region Constructors
        /// <summary>
        /// The connection must be open at construction; at each load it supplies the database's
        /// default length and angle units.
        /// </summary>
        public DataGridCustomSettings(TBConnection connection)
        {
            if ((this.connection = connection) == null || connection.State != System.Data.ConnectionState.Open)
                throw new ArgumentNullException("connection",
                    Resources.NullTBSurveyUserForConnecting);

            dataGridCustomSetting = new Dictionary<int, DataGridCustomSetting>();
        }

        #endregion Constructors

        #region Properties

        #endregion Properties

        #region Methods

        /// <summary>
        /// A grid id seen before returns its cached setting, unless the grid's GetHashCode differs
        /// from the stored one. In that case the setting is rebuilt and replaces the cache entry,
        /// and any unsaved changes in the old one are dropped.
        /// </summary>
        public DataGridCustomSetting GetDataGridCustomSetting(int gridID, IDataGridCustomSetting dataGrid)
        {
            if (gridID < 0)
                throw new ArgumentNullException("gridID");
            if (dataGrid == null)
                throw new ArgumentNullException("dataGrid");

            DataGridCustomSetting result = null;
            if (!dataGridCustomSetting.ContainsKey(gridID))
            {
                result = LoadDataGridCustomSetting(gridID, dataGrid);
                dataGridCustomSetting.Add(gridID, result);
            }
            else
            {
                result = dataGridCustomSetting[gridID];
                if (result.DataGridHashCode != null &&
                    dataGrid.GetHashCode() != (int)result.DataGridHashCode)
                {
                    result = LoadDataGridCustomSetting(gridID, dataGrid);
                    dataGridCustomSetting[gridID] = result;
                }
            }
            return result;
        }

        public void Save()
        {
            foreach (DataGridCustomSetting gridSetting in dataGridCustomSetting.Values)
            {
                gridSetting.Save();
            }
        }

        #region Private methods
        private DataGridCustomSetting LoadDataGridCustomSetting(int gridID, IDataGridCustomSetting dataGrid)
        {
            // The table existence check runs only once, when the table object is first created.
            if (settingsTable == null)
            {
                settingsTable = new DBTable(connection, TableName);
                if (!settingsTable.Exists())
                    throw new UnexpectedException(
                        string.Format(Resources.TableDoesntExistsInTheDatabase, TableName));
            }

            // Rows with a null UNITDATA are the ordinary per-column settings; instrument-unit rows
            // are loaded separately below.
            Rows rows = settingsTable.GetRows(String.Format("ID_GRID = {0} and UNITDATA is NULL", gridID));
            Dictionary<string, Row> currentColumns = new Dictionary<string, Row>(rows.Count);
            foreach (Row row in rows)
            {
                String columnName = SurveyConvert.DBValueToSurveyString(row.Attributes["COLUMNNAME"]);
                if (columnName == null || columnName == string.Empty)
                    throw new CustomGridSettingException(String.Format(Resources.LoadValueNullFromTableIsNotAcceptable,
                        TableName, DataGridCustomColumnSetting.ColColumnName));
                // Dictionary.Add throws if two such rows share a column name for the same grid.
                currentColumns.Add(columnName, row);
            }

            DataGridCustomColumnSetting[] result = new DataGridCustomColumnSetting[dataGrid.ColumnCount];

            MeasuringUnit defaultLength = connection.GetUnit(MeasuringUnitType.Length);
            MeasuringUnit defaultAngle = connection.GetUnit(MeasuringUnitType.Angle);

            string[] columnProperties = dataGrid.ColumnDataPropertyNames;
            string[] formats = dataGrid.ColumnFormats;
            int[] widths = dataGrid.ColumnWidths;
            int columnCount = dataGrid.ColumnCount;

            // The grid's three per-column arrays must each match its ColumnCount, because they are
            // read by the same index.
            if (columnProperties == null || columnProperties.Length != columnCount)
                throw new CustomGridSettingException(string.Format(Resources.ColumnCountDoesNotRelatedToTheProperty,
                    "ColumnDataPropertyNames"));
            if (formats == null || formats.Length != columnCount)
                throw new CustomGridSettingException(string.Format(Resources.ColumnCountDoesNotRelatedToTheProperty,
                    "ColumnFormats"));
            if (widths == null || widths.Length != columnCount)
                throw new CustomGridSettingException(string.Format(Resources.ColumnCountDoesNotRelatedToTheProperty,
                    "ColumnWidths"));

            for (int i = 0; i < columnCount; i++)
            {
                string columnProperty = columnProperties[i];
                // Columns without a property name get no setting and stay null in the result.
                if (columnProperty != null && columnProperty != string.Empty)
                {
                    DataGridCustomColumnSetting columnSetting = null;
                    if (currentColumns.ContainsKey(columnProperty))
                    {
                        columnSetting = new DataGridCustomColumnSetting(gridID,
                            currentColumns[columnProperty]);
                    }
                    else
                    {
                        // Takes the digits after the first character of the grid format, so "N2"
                        // gives 2. An empty format, or one whose remainder isn't an integer such
                        // as "C", leaves int.MinValue because the conversion exception is
                        // swallowed.
                        string format = formats[i];
                        int formatInt = int.MinValue;
                        if (!string.IsNullOrEmpty(format))
                        {
                            try
                            {
                                formatInt = Convert.ToInt32(format.Substring(1), CultureInfo.InvariantCulture);
                            }
                            catch { }
                        }

                        // New settings start from the connection's default units and stay in the
                        // New state.
                        columnSetting = new DataGridCustomColumnSetting(settingsTable, gridID, columnProperty,
                            formatInt, widths[i], defaultLength, defaultAngle);
                    }
                    result[i] = columnSetting;
                }
            }

            //Load column settings stored for specific instrument units.
            Rows instrUnitRows = settingsTable.GetRows(String.Format("ID_GRID = {0} and UNITDATA is not NULL", gridID));
            // MultiHash lets one column name hold several settings, one per stored data unit.
            MultiHash instrUnitColumnSettings = new MultiHash();
            foreach (Row row in instrUnitRows)
            {
                String columnName = SurveyConvert.DBValueToSurveyString(row.Attributes["COLUMNNAME"]);
                if (columnName == null || columnName == string.Empty)
                    throw new CustomGridSettingException(String.Format(Resources.LoadValueNullFromTableIsNotAcceptable,
                        TableName, DataGridCustomColumnSetting.ColColumnName));
                instrUnitColumnSettings.Add(columnName, new DataGridCustomColumnSetting(gridID, row));
            }

            // The grid's hash code is stored with the result so that GetDataGridCustomSetting can
            // detect a different grid object later.
            return new DataGridCustomSetting(gridID, dataGrid.GetHashCode(), result, defaultLength, defaultAngle,
                instrUnitColumnSettings);
        }
        #endregion Private methods
        #endregion Methods
    }
}
