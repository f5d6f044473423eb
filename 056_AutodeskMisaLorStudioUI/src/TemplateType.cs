/*
 * Symbol template kinds: none, vector, raster or font.
 */
namespace Autodesk.MisaLor.Studio.UI
{
    public enum TemplateType
    {
        None,
        VectorSymbol,
        RasterSymbol,
        FontSymbol
    }
}
