using System.Reflection;
using System.Resources;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// The style editor's localized texts, from its LocalizedStrings resources.
    /// </summary>
    internal class LocalizedStrings
    {
        private LocalizedStrings()
        {
        }

        private static ResourceManager rm =
            new ResourceManager("Autodesk.Gis.UI.StyleEditor.LocalizedStrings", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Returns the localized string with the given id, or null for an unknown id.
        /// </summary>
        public static string GetString(string id)
        {
            return rm.GetString(id);
        }
    }
}
