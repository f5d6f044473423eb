namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    /// <summary>
    /// Horizontal alignment of a text against its insertion point. A style holds it as the quoted
    /// name, such as 'Center'.
    /// </summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}
