namespace Autodesk.Map.IM.Data.Jobs3;

/// <summary>
/// Type of a job perimeter.
/// </summary>
public enum PerimeterType : long
{
    /// <summary>
    /// Default perimeter.
    /// </summary>
    Default = 1L,

    /// <summary>
    /// Buffered perimeter.
    /// </summary>
    Buffered = 2L,

    /// <summary>
    /// Perimeter written by an FME import (the Oracle intersection (096) takes one without a
    /// topology before the default perimeter).
    /// </summary>
    Perimeter_FME = 3L
}
