namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A document open in the host; wrappers record the document they belong to.
    /// </summary>
    public partial class Document
    {
    }
}
