namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The GoExcel object of a rule: reads cells of a spreadsheet through the spreadsheet cache.
    /// </summary>
    public interface IGoExcel
    {
    }
}
