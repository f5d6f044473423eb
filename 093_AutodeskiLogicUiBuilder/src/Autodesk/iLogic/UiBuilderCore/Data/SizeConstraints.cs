namespace Autodesk.iLogic.UiBuilderCore.Data
{
    /// <summary>
    /// The smallest and largest size of a form element; a zero dimension leaves that side free.
    /// </summary>
    public class SizeConstraints
    {
        public SizeWithUnits MinimumSize { get; set; } = new SizeWithUnits();
        public SizeWithUnits MaximumSize { get; set; } = new SizeWithUnits();

        /// <summary>No minimum and no maximum set.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsEmpty => (MinimumSize == null || MinimumSize.IsEmpty) && (MaximumSize == null || MaximumSize.IsEmpty);
    }
}
