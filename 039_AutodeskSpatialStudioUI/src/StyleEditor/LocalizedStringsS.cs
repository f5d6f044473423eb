/*
 * Looks up localized strings by id from resources named after this class, embedded in the
 * executing assembly.
 */
using System.Resources;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    public class LocalizedStringsS
    {
        /// <summary>
        /// Blocks instantiation, so lookups go through the static method.
        /// </summary>
        private LocalizedStringsS() { }

        private static ResourceManager rm = new ResourceManager(
            typeof(LocalizedStringsS).FullName,
            System.Reflection.Assembly.GetExecutingAssembly());

        public static string GetString(string id) { return rm.GetString(id); }
    }
}
