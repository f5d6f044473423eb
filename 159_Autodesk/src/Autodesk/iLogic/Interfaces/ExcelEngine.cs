namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The spreadsheet engine that rules use to read and write workbooks.
    /// </summary>
    public enum ExcelEngine
    {
        ExcelCOM,
        LibXL,
        LibreCalc,
    }
}
