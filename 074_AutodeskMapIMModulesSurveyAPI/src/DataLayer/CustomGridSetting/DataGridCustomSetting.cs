/*
 * Holds the column settings for one data grid, indexed like the grid's columns, together with
 * tooltip, unit type and unit event handler arrays that callers fill per column. When
 * SetInstrumentUnit is given a length unit and an angle unit, each column whose unit type is an
 * instrument unit is swapped for a setting stored for that unit in instrUnitColumnSettings. If no
 * such setting exists, one is created by cloning the column's original setting. Passing null for
 * both units swaps the originals back in from defaultColumns. Save writes the settings now in
 * columns and every instrument-unit setting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Provider;

using Autodesk.Map.IM.Collections;

using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;

using AMIMData = Autodesk.Map.IM.Data;
using M = Autodesk.Map.IM.Collections;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer.CustomGridSetting
{
    public class DataGridCustomSetting
    {
        #region Fields
        int gridID;
        /// <summary>
        /// Hash code of the grid object these settings were built for; DataGridCustomSettings
        /// reloads when a grid with a different hash code asks for the same id.
        /// </summary>
        int? gridHashCode;
        MeasuringUnit defaultLength;
        MeasuringUnit defaultAngle;
        /// <summary>
        /// The two instrument units are either both null or both set, as SetInstrumentUnit
        /// requires.
        /// </summary>
        MeasuringUnit? instrumentLengthUnit;
        MeasuringUnit? instrumentAngleUnit;
        /// <summary>
        /// Cache for IsInstrumentColumns; it stays null until the first read.
        /// </summary>
        bool? containsInstrumentColumns;
        /// <summary>
        /// Entries are null for grid columns that have no data property name.
        /// </summary>
        DataGridCustomColumnSetting[] columns;
        string[] toolTipText;
        GridColumnUnitType[] columnUnitType;
        DataGridCustomUnitTypeEventHandler[] unitTypeEventHandler;
        /// <summary>
        /// Instrument-unit settings keyed by column property name; one name can hold several, one
        /// per data unit.
        /// </summary>
        MultiHash instrUnitColumnSettings;
        /// <summary>
        /// Original setting of each instrument-unit column, recorded on its first swap so later
        /// swaps and resets can return to it.
        /// </summary>
        DataGridCustomColumnSetting[] defaultColumns;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates the three parallel arrays empty, with one slot per column. gridID and
        /// gridHashCode must not be negative, and columns and instrUnitColumnSettings must not be
        /// null.
        /// </summary>
        internal DataGridCustomSetting(int gridID, int gridHashCode,
            DataGridCustomColumnSetting[] columns, MeasuringUnit defaultLength,
            MeasuringUnit defaultAngle, MultiHash instrUnitColumnSettings)
        {
            if ((this.gridID = gridID) < 0)
                throw new ArgumentNullException("gridID");
            if ((this.gridHashCode = gridHashCode) < 0)
                throw new ArgumentNullException("gridID");
            if ((this.columns = columns) == null)
                throw new ArgumentNullException("columns");
            if ((this.instrUnitColumnSettings = instrUnitColumnSettings) == null)
                throw new ArgumentNullException("instrUnitColumnSettings");

            this.defaultLength = defaultLength;
            this.defaultAngle = defaultAngle;

            toolTipText = new string[columns.Length];
            columnUnitType = new GridColumnUnitType[columns.Length];
            unitTypeEventHandler = new DataGridCustomUnitTypeEventHandler[columns.Length];
            defaultColumns = new DataGridCustomColumnSetting[columns.Length];
        }
        #endregion Constructors

        #region Properties

        public DataGridCustomColumnSetting this[int columnIndex]
        {
            get { return columns[columnIndex]; }
        }

        /// <summary>
        /// Looks up by the grid column's Index, so the grid's column order must match the order
        /// used when the settings were loaded.
        /// </summary>
        public DataGridCustomColumnSetting this[DataGridViewColumn gridColumn]
        {
            get { return this[gridColumn.Index]; }
        }

        public MeasuringUnit DefaultLength
        {
            get { return defaultLength; }
        }

        public MeasuringUnit DefaultAngle
        {
            get { return defaultAngle; }
        }

        public int ColumnCount
        {
            get { return columns.Length; }
        }

        public string[] ToolTipText
        {
            get { return toolTipText; }
        }

        public GridColumnUnitType[] ColumnUnitType
        {
            get { return columnUnitType; }
        }

        public DataGridCustomUnitTypeEventHandler[] UnitTypeEventHandler
        {
            get { return unitTypeEventHandler; }
        }

        public MeasuringUnit? InstrumentLengthUnit
        {
            get { return instrumentLengthUnit; }
        }

        public MeasuringUnit? InstrumentAngleUnit
        {
            get { return instrumentAngleUnit; }
        }

        public bool IsInstrumentUnit
        {
            get { return instrumentLengthUnit != null; }
        }

        /// <summary>
        /// Scans ColumnUnitType on the first read for an instrument length or angle column and
        /// caches the answer; later changes to the array don't change it.
        /// </summary>
        public bool IsInstrumentColumns
        {
            get
            {
                if (containsInstrumentColumns == null)
                {
                    foreach (GridColumnUnitType type in ColumnUnitType)
                    {
                        if (type == GridColumnUnitType.InstrumentLengthUnit ||
                            type == GridColumnUnitType.InstrumentAngleUnit)
                        {
                            containsInstrumentColumns = true;
                            break;
                        }
                    }
                    if (containsInstrumentColumns == null)
                        containsInstrumentColumns = false;
                }
                return (bool)containsInstrumentColumns;
            }
        }

        public int? DataGridHashCode
        {
            get { return gridHashCode; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// False for an index out of range, and for a column that got no setting because it has no
        /// data property name.
        /// </summary>
        public bool Contains(int columnIndex)
        {
            return columns.Length > columnIndex && columnIndex >= 0
                && columns[columnIndex] != null;
        }

        /// <summary>
        /// Skips null entries. Settings in the multi-hash are saved whether or not a column
        /// currently uses them.
        /// </summary>
        public void Save()
        {
            foreach (DataGridCustomColumnSetting columnSetting in columns)
                if (columnSetting != null)
                    columnSetting.Save();

            foreach (object item in instrUnitColumnSettings.Values)
            {
                DataGridCustomColumnSetting columnSetting = (DataGridCustomColumnSetting)item;
                if (columnSetting != null)
                    columnSetting.Save();
            }
        }

        /// <summary>
        /// Rejects a call with only one unit set, and returns at once if both units equal the
        /// current ones.
        /// </summary>
        public void SetInstrumentUnit(MeasuringUnit? instrumentLengthUnit,
            MeasuringUnit? instrumentAngleUnit)
        {
            if ((instrumentLengthUnit == null && instrumentAngleUnit != null) ||
                (instrumentLengthUnit != null && instrumentAngleUnit == null))
                    throw new ArgumentException("Length and angle unit must be both null or not.");

            if (this.instrumentLengthUnit == instrumentLengthUnit && this.instrumentAngleUnit == instrumentAngleUnit)
            {
                return;
            }

            this.instrumentLengthUnit = instrumentLengthUnit;
            this.instrumentAngleUnit = instrumentAngleUnit;

            if (instrumentLengthUnit != null)
            {
                for (int i = 0; i < columnUnitType.Length; i++)
                {
                    GridColumnUnitType type = columnUnitType[i];
                    if (type == GridColumnUnitType.InstrumentLengthUnit 
                        || type == GridColumnUnitType.InstrumentAngleUnit)
                    {
                        DataGridCustomColumnSetting defaultColumnSetting = columns[i];
                        
                        // Only the first swap records the original, so switching from one
                        // instrument unit to another never stores an instrument setting as the
                        // default.
                        if (defaultColumns[i] == null)
                            defaultColumns[i] = defaultColumnSetting;

                        DataGridCustomColumnSetting columnSetting = null;
                        ICollection collection = instrUnitColumnSettings[defaultColumnSetting.ColumnDataPropertyName];
                        // Example: with length unit L and angle unit A, an instrument-angle column
                        // looks for a stored setting of its property name whose UnitData is A. If
                        // there is none, its original is cloned and given UnitData A, UnitLength L
                        // and UnitAngle A, then added to the multi-hash so the next switch to A
                        // reuses it.
                        MeasuringUnit? unitData = type == GridColumnUnitType.InstrumentLengthUnit
                            ? this.instrumentLengthUnit : this.instrumentAngleUnit;

                        foreach (DataGridCustomColumnSetting cs in collection)
                        {
                            if (cs.UnitData == unitData)
                            {
                                columnSetting = cs;
                                break;
                            }
                        }

                        if (columnSetting == null)
                        {
                            columnSetting = (DataGridCustomColumnSetting)defaultColumns[i].Clone();
                            columnSetting.UnitData = unitData;
                            columnSetting.UnitLength = (MeasuringUnit)this.instrumentLengthUnit;
                            columnSetting.UnitAngle = (MeasuringUnit)this.instrumentAngleUnit;
                            instrUnitColumnSettings.Add(columnSetting.ColumnDataPropertyName, columnSetting);
                        }

                        columns[i] = columnSetting;
                    }
                }
            }
            else
            {
                // Resetting puts the recorded originals back for every instrument-unit column.
                for (int i = 0; i < columnUnitType.Length; i++)
                {
                    GridColumnUnitType type = columnUnitType[i];
                    if (type == GridColumnUnitType.InstrumentLengthUnit ||
                        type == GridColumnUnitType.InstrumentAngleUnit)
                    {
                        columns[i] = defaultColumns[i];
                    }
                }
            }
        }

        /// <summary>
        /// Same as SetInstrumentUnit with both units null.
        /// </summary>
        public void ResetInstrumentUnit()
        {
            SetInstrumentUnit(null, null);
        }
        #endregion Methods
    }
}
