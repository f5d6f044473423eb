namespace Autodesk.iLogic.UiBuilderCore.Data
{
    /// <summary>A width and a height, each with its own units.</summary>
    public class SizeWithUnits
    {
        public DimensionWithUnits Width { get; set; } = new DimensionWithUnits();
        public DimensionWithUnits Height { get; set; } = new DimensionWithUnits();
    }
}
