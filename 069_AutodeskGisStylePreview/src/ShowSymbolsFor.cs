namespace Autodesk.Gis.StylePreview
{
    /// <summary>
    /// Which symbols of a style the preview shows: the feature symbols, the labels, or both.
    /// </summary>
    public enum ShowSymbolsFor
    {
        Features = 1,
        LabelsOnly = 2,
        Style = Features | LabelsOnly,
        AllSymbols = Style,
        LabelSymbolsOnly = LabelsOnly
    }

    /// <summary>
    /// The kind of object a preview draws: one rule, stroke or symbol, or a type style whose
    /// rules are drawn side by side.
    /// </summary>
    internal enum PreviewType
    {
        Rule,
        Stroke,
        Symbol,
        FTS,
        CTS,
        ATS,
        PTS,
        LTS
    }
}
