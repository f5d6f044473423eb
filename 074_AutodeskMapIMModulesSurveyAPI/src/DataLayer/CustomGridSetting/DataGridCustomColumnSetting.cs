/*
 * Keeps the stored display settings of one grid column (width, decimal places, and length, angle
 * and optional data units) and moves them between these fields and a row of the settings table. A
 * setting is either built from values, with no row and in the New state, or read from an existing
 * row, in the Persistent state. The StateObject base decides on Save whether Insert, Update or
 * Delete runs, and Insert and Update write the fields back through SetAttributesToRow.
 * int.MinValue stands for a missing database value in both directions, and Clone copies the values
 * into a fresh New setting that has no row.
 */
using System;
using Autodesk.Map.IM.Data;
using D = Autodesk.Map.IM.Data;
using Logic = Autodesk.Map.IM.Modules.Survey.API.Logic;
using U = Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using System.Globalization;
using Autodesk.Map.IM.Data.UnitSupport;

using ModuleResources = Autodesk.Map.IM.Modules.Survey.API.Properties.Resources;


namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer.CustomGridSetting
{
    /// <summary>
    /// Each instance is tied to at most one row of dbTable, held in dbRow.
    /// </summary>
    public class DataGridCustomColumnSetting : U.StateObject, ICloneable
    {
        #region Fields

        /// <summary>
        /// Table the row is inserted into or deleted from; for a loaded setting it is the row's own
        /// table.
        /// </summary>
        private DBTable dbTable;
        /// <summary>
        /// Null for a setting built from values until Insert creates its row; for a loaded setting
        /// it is that row.
        /// </summary>
        private D.Row dbRow;

        private int gridID;
        private String columnDataPropertyName;
        /// <summary>
        /// int.MinValue here means no decimal places were given, which Format turns into an empty
        /// string.
        /// </summary>
        private int decimalPlaces;
        private int width;
        private MeasuringUnit unitLength;
        private MeasuringUnit unitAngle;
        /// <summary>
        /// Null marks an ordinary column setting; a value ties the setting to one instrument unit
        /// and is stored in UNITDATA.
        /// </summary>
        private MeasuringUnit? unitData;

        #region Column names

        public const string ColId = "ID";
        public const string ColIdGrid = "ID_GRID";
        public const string ColColumnName = "COLUMNNAME";
        public const string ColDecimalplaces = "DECIMALPLACES";
        public const string ColWidth = "WIDTH";
        public const string ColUnitLength = "UNITLENGTH";
        public const string ColUnitAngle = "UNITANGLE";
        public const string ColUnitData = "UNITDATA";
        #endregion Column names
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Builds an unsaved setting in the New state with no row. unitData stays null, so the
        /// result is an ordinary column setting until a caller sets UnitData. A table and a
        /// non-empty property name are required, and the grid id must not be negative.
        /// </summary>
        internal DataGridCustomColumnSetting(DBTable dbTable, int gridID, string columnDataPropertyName,
            int decimalPlaces, int width, MeasuringUnit unitLength, MeasuringUnit unitAngle)
        {
            if ((this.dbTable = dbTable) == null)
                throw new ArgumentNullException("dbTable");
            if ((this.columnDataPropertyName = columnDataPropertyName) == null || columnDataPropertyName == String.Empty)
                throw new ArgumentNullException("columnDataPropertyName");
            if ((this.gridID = gridID) < 0)
                throw new ArgumentNullException("gridID");

            State = U.State.New;

            this.decimalPlaces = decimalPlaces;
            this.width = width;
            this.unitLength = unitLength;
            this.unitAngle = unitAngle;
        }

        /// <summary>
        /// Wraps an existing row: the table is taken from the row, and LoadAttributesFromRow reads
        /// every field, failing if the row's ID_GRID differs from gridID.
        /// </summary>
        internal DataGridCustomColumnSetting(int gridID, D.Row settingRow)
        {
            if ((this.gridID = gridID) < 0)
                throw new ArgumentNullException("gridID");

            if ((this.dbRow = settingRow) == null)
                throw new ArgumentNullException("settingRow");

            State = U.State.Persistent;

            dbTable = (DBTable)settingRow.Table;
            if (dbTable == null)
                throw new ArgumentNullException("settingRow");

            LoadAttributesFromRow();
        }

        #endregion Constructors

        #region Properties

        public int DataGridID
        {
            get { return gridID; }
        }

        public string ColumnDataPropertyName
        {
            get { return columnDataPropertyName; }
        }

        public int Width
        {
            get { return width; }
            set
            {
                // Negative values are rejected before SetModified runs, so a failed set leaves
                // both the value and the state unchanged.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();
                SetModified();
                width = value;
            }
        }

        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException();
                SetModified();
                decimalPlaces = value;
            }
        }

        /// <summary>
        /// Builds a numeric format string: decimalPlaces 3 gives "N3", while the int.MinValue
        /// marker gives an empty string.
        /// </summary>
        public string Format
        {
            get
            {
                if (decimalPlaces == int.MinValue)
                    return String.Empty;
                return "N" + Convert.ToString(decimalPlaces, CultureInfo.InvariantCulture);
            }
        }

        public MeasuringUnit UnitLength
        {
            get { return unitLength; }
            set
            {
                SetModified();
                unitLength = value;
            }
        }

        public MeasuringUnit UnitAngle
        {
            get { return unitAngle; }
            set
            {
                SetModified();
                unitAngle = value;
            }
        }

        public MeasuringUnit? UnitData
        {
            get { return unitData; }
            set
            {
                SetModified();
                unitData = value;
            }
        }

        /// <summary>
        /// True while the setting is still in the New state, built from values rather than loaded
        /// from a row; Save keeps it true after saving.
        /// </summary>
        public bool IsDefault
        {
            get { return State == U.State.New; }
        }
        #endregion Properties

        #region Methods

        #region overrides

        /// <summary>
        /// Reads each field from dbRow through SurveyConvert. ID_GRID must match gridID and
        /// COLUMNNAME must be present, otherwise CustomGridSettingException is thrown.
        /// </summary>
        private void LoadAttributesFromRow()
        {
            int tempInt = Logic.SurveyConvert.DBValueToSurveyInt(dbRow.Attributes[ColIdGrid]);
            if (tempInt != gridID)
                throw new CustomGridSettingException(String.Format(ModuleResources.LoadValueNullFromTableIsNotAcceptable,
                    dbRow.Table.Name, ColIdGrid));

            columnDataPropertyName = Logic.SurveyConvert.DBValueToSurveyString(dbRow.Attributes[ColColumnName]);
            if (columnDataPropertyName == null)
                throw new CustomGridSettingException(String.Format(ModuleResources.LoadValueNullFromTableIsNotAcceptable,
                    dbRow.Table.Name, ColColumnName));

            decimalPlaces = Logic.SurveyConvert.DBValueToSurveyInt(dbRow.Attributes[ColDecimalplaces]);
            width = Logic.SurveyConvert.DBValueToSurveyInt(dbRow.Attributes[ColWidth]);

            // A missing width falls back to 100.
            if (width == int.MinValue)
                width = 100;

            // A missing unit loads as default(MeasuringUnit), which SetAttributesToRow writes back
            // as the same int.MinValue marker, so a round trip keeps it missing.
            tempInt = Logic.SurveyConvert.DBValueToSurveyInt(dbRow.Attributes[ColUnitLength]);
            if (tempInt != int.MinValue)                
                unitLength = (MeasuringUnit)tempInt;
            else
                unitLength = default(MeasuringUnit);

            tempInt = Logic.SurveyConvert.DBValueToSurveyInt(dbRow.Attributes[ColUnitAngle]);
            if (tempInt != int.MinValue)
                unitAngle = (MeasuringUnit)tempInt;
            else
                unitAngle = default(MeasuringUnit);

            // Unlike the other units, a missing UNITDATA becomes null, marking the ordinary
            // setting rather than one stored for an instrument unit.
            tempInt = Logic.SurveyConvert.DBValueToSurveyInt(dbRow.Attributes[ColUnitData]);
            if (tempInt != int.MinValue)
                unitData = (MeasuringUnit)tempInt;
            else
                unitData = null;
        }

        /// <summary>
        /// Copies every field into dbRow, so dbRow must already exist; Insert creates it first. The
        /// int.MinValue marker is written for default units and for a null data unit, mirroring
        /// LoadAttributesFromRow.
        /// </summary>
        private void SetAttributesToRow()
        {
            dbRow.Attributes[ColIdGrid].Value = Logic.SurveyConvert.SurveyToDBValue(gridID);
            dbRow.Attributes[ColColumnName].Value = Logic.SurveyConvert.SurveyToDBValue(columnDataPropertyName);
            dbRow.Attributes[ColDecimalplaces].Value = Logic.SurveyConvert.SurveyToDBValue(decimalPlaces);
            dbRow.Attributes[ColWidth].Value = Logic.SurveyConvert.SurveyToDBValue(width);

            if (unitLength != default(MeasuringUnit))
                dbRow.Attributes[ColUnitLength].Value = Logic.SurveyConvert.SurveyToDBValue((int)unitLength);
            else
                dbRow.Attributes[ColUnitLength].Value = Logic.SurveyConvert.SurveyToDBValue(int.MinValue);

            if (unitAngle != default(MeasuringUnit))
                dbRow.Attributes[ColUnitAngle].Value = Logic.SurveyConvert.SurveyToDBValue((int)unitAngle);
            else
                dbRow.Attributes[ColUnitAngle].Value = Logic.SurveyConvert.SurveyToDBValue(int.MinValue);

            if (unitData != null)
                dbRow.Attributes[ColUnitData].Value = Logic.SurveyConvert.SurveyToDBValue((int)unitData);
            else
                dbRow.Attributes[ColUnitData].Value = Logic.SurveyConvert.SurveyToDBValue(int.MinValue);
        }

        /// <summary>
        /// Remembers whether the setting was New before base.Save runs and restores that state
        /// afterwards, so a default setting still reports IsDefault after a save.
        /// </summary>
        public override void Save()
        {
            bool wasNew = IsDefault;
            base.Save();
            if (wasNew)
                State = U.State.New;
        }

        protected override void Delete()
        {
            dbTable.DeleteRow(dbRow);
        }

        /// <summary>
        /// Writes nothing while the setting is still New. Otherwise it creates a row in dbTable,
        /// fills it and inserts it; a setting that already has a row is rejected with
        /// UnexpectedException.
        /// </summary>
        protected override void Insert()
        {
            if (IsDefault)
                return;
            if (dbTable == null)
                throw new Autodesk.Map.IM.Modules.Survey.API.Exceptions.UnexpectedException(
                    ModuleResources.DatabaseTableIsNull);
            if (dbRow != null)
                throw new Autodesk.Map.IM.Modules.Survey.API.Exceptions.UnexpectedException(
                    ModuleResources.DatabaseRowIsNull);

            dbRow = dbTable.CreateRow();
            SetAttributesToRow();
            dbTable.InsertRow(ref dbRow, false);
        }

        /// <summary>
        /// Writes the current fields into the existing row and updates that row in the table.
        /// </summary>
        protected override void Update()
        {
            SetAttributesToRow();
            dbTable.UpdateRow(ref dbRow, false, false);
        }
        #endregion overrides
        #region interfaces
        /// <summary>
        /// The copy shares dbTable but has no row and starts in the New state. unitData is copied
        /// separately because the constructor doesn't take it. SetInstrumentUnit uses this to
        /// derive instrument-unit settings from a column's original setting.
        /// </summary>
        public object Clone()
        {
            DataGridCustomColumnSetting columnSetting = new DataGridCustomColumnSetting(dbTable, gridID,
                columnDataPropertyName, decimalPlaces, width, unitLength, unitAngle);
            columnSetting.unitData = unitData;
            return columnSetting;
        }

        #endregion interfaces
        #endregion Methods
    }
}
