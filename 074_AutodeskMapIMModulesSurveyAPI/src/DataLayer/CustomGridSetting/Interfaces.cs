using Autodesk.Map.IM.Data.UnitSupport;


namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer.CustomGridSetting
{
    /// <summary>Contains all information that the GridCustomSettingManager needs
    /// to save and restore the state of a DataGridView.</summary>
    public interface IDataGridCustomSetting
    {
        /// <summary>
        /// Redeclared so implementers supply a hash over the settings the manager compares.
        /// </summary>
        int GetHashCode();

        int ColumnCount { get; }
        string[] ColumnDataPropertyNames { get; }
        string[] ColumnFormats { get; }
        int[] ColumnWidths { get; }
    }//IDataGridCustomSetting

    public enum GridColumnUnitType
    {
        /// <summary>Default: the cell contains property (doube) the unit is automatically determined:
        /// UnitType will  be set</summary>
        Default,
        /// <summary>The cell does not contain a property (double) or is of type
        /// InstrumentLengthUnit or InstrumentAngleUnit to be set manually.</summary>
        NoUnit,
        LengthUnit,
        AngleUnit,
        /// <summary>
        /// For columns whose value may be a length or an angle.
        /// </summary>
        LengthOrAngleUnit,   //such as LineGap or HumanClosure
        InstrumentLengthUnit,
        InstrumentAngleUnit,
        Percentage
    }//GridColumnUnitType
}//namespace
