using System.IO;

namespace Autodesk.Gis.StylePreview
{
    /// <summary>
    /// What the style preview asks of its host: the symbol definitions, resource data and symbol
    /// libraries that styles name by resource id. The host program hands in its own.
    /// </summary>
    public abstract class IStylePreviewContext
    {
        public abstract MemoryStream GetSymbolDefinition(string resourceId);

        public abstract MemoryStream GetResourceData(string resourceId, string dataName);

        public abstract MemoryStream GetSymbolLibrary(string resourceId);
    }
}
