namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The spreadsheet engine that rules use to read and write workbooks, numbered from 1 as the
    /// automation API's setter takes them.
    /// </summary>
    public enum ExcelEngine
    {
        ExcelCOM = 1,
        LibXL = 2,
        LibreCalc = 3,
    }
}
