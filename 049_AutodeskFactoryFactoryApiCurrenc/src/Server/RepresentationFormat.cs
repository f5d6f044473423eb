namespace Autodesk.Factory.Server.CoreData.Assets
{
    /// <summary>
    /// The asset server's representation formats, numbered by the server: 4 to 11 are Inventor
    /// formats and 12 to 19 AutoCAD formats (see <see cref="Autodesk.Factory.FactoryApiCurrency.RepresentationFormatExtension"/>).
    /// </summary>
    public enum RepresentationFormat
    {
    }
}
