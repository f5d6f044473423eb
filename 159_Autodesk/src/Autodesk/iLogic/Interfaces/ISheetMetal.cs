namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// SheetMetal in rule code: the active sheet-metal style and the flat pattern's extents.
    /// </summary>
    public interface ISheetMetal
    {
        string GetActiveStyle();
        void SetActiveStyle(string styleName, double kFactor);
        double ActiveKFactor { get; set; }
        double FlatExtentsLength { get; }
        double FlatExtentsWidth { get; }
        double FlatExtentsArea { get; }
    }
}
