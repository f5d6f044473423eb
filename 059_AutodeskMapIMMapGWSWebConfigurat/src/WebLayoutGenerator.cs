/*
 * Reads a template file and fills its format placeholders with the map definition ID and the
 * initial view block.
 */
using System.IO;

namespace Autodesk.Map.IM.Map.GWS.WebConfiguration
{
    public static class WebLayoutGenerator
    {
        public static string GenerateBasicWebLayout(string path, string mapDefinitionUrl, string initialViewConfig)
        {
            return string.Format(File.ReadAllText(path), mapDefinitionUrl, initialViewConfig);
        }
    }
}
