using System.Resources;
using System.Reflection;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    /// <summary>
    /// A simple class to lookup translated resources by key
    /// in the Application Definition Exchange library
    /// </summary>
    public class ApplicationDefinitionLocalizedStrings
    {
        private ApplicationDefinitionLocalizedStrings()
        {
        }

        public static string GetString(string id)
        {
            // Returns null for an unknown id; the lookup uses the current UI culture.
            return rm.GetString(id);
        }

        /// <summary>
        /// The base name must match the embedded resource name in this assembly, or every lookup
        /// fails.
        /// </summary>
        private static ResourceManager rm = new ResourceManager("Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionLocalizedStrings", Assembly.GetExecutingAssembly());
    }
}
