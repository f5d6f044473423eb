namespace Autodesk.iLogic.UiBuilderCore.Data
{
    /// <summary>A width and a height, each with its own units.</summary>
    public class SizeWithUnits
    {
        public DimensionWithUnits Width { get; set; } = new DimensionWithUnits();
        public DimensionWithUnits Height { get; set; } = new DimensionWithUnits();

        /// <summary>Neither a width nor a height set.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsEmpty => (Width == null || Width.Value == 0) && (Height == null || Height.Value == 0);
    }
}
