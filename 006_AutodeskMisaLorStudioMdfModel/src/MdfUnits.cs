namespace Autodesk.MisaLor.Studio.MdfModel
{
    /// <summary>Whether symbol sizes are in map units or on the device (paper or screen).</summary>
    public enum MdfSizeContext
    {
        MapUnits,
        DeviceUnits
    }

    /// <summary>Length units; the values are the native unit codes.</summary>
    public enum MdfLengthUnit
    {
        Millimeters,
        Centimeters,
        Meters,
        Kilometers,
        Inches,
        Feet,
        Yards,
        Miles,
        Points
    }
}
