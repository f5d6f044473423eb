namespace Autodesk.Map.IM.Modules.WasteWater
{
    /// <summary>
    /// The section, cover and manhole values that the section computation can derive from the
    /// others; each has its own ordered list of formulas (<see cref="ComputeSectionAttributePriority"/>).
    /// </summary>
    public enum ComputeSectionAttribute
    {
        CoverStartZ,
        CoverEndZ,
        ManholeStartBottomElevation,
        ManholeEndBottomElevation,
        ManholeEndDepth,
        ManholeStartDepth,
        SectionStartZ,
        SectionEndZ,
        SectionFallHeight,
        SectionInputDepth,
        SectionInputStep,
        SectionInputZ,
        SectionOutputDepth,
        SectionOutputZ,
        SectionPipeLength,
        SectionPipeSlope,
        SectionTotalLength,
        SectionTotalSlope
    }
}
