namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    /// <summary>
    /// How the lines of a text are justified. A style holds it as the quoted name, such as
    /// 'Left'; FromAlignment follows the text's horizontal alignment.
    /// </summary>
    public enum Justification
    {
        Left,
        Center,
        Right,
        Justified,
        FromAlignment
    }
}
