namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.UI;

/// <summary>
/// Enumeration for the Export options
/// </summary>
public enum ExportType
{
    /// <summary>
    /// Option to generate a report
    /// </summary>
    GenerateReport = 0,

    /// <summary>
    /// Option to export into a coordinate file
    /// </summary>
    ExportIntoFile = 1
}
