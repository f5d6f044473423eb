namespace Autodesk.Map.IM.Data.UnitSupport
{
    /// <summary>
    /// The physical quantity that a measuring unit measures. The values are stored as integers
    /// (attribute settings), in the order of <see cref="UnitTypeDefinitions"/>; 0 is no quantity.
    /// </summary>
    public enum MeasuringUnitType
    {
        Unknown = 0,
        Length,
        Area,
        Angle,
        Temperature,
        Mass,
        Time,
        Volume,
        Voltage,
        Pressure,
        Current,
        Power,
        Energy,
        Resistance,
        Conductivity,
        Charge,
        Capacitance,
        Inductance,
        Force,
        ResistancePerLength,
        ForcePerLength,
        MassPerLength,
        Torque
    }
}
