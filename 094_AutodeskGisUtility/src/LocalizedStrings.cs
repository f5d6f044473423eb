using System.Reflection;
using System.Resources;

namespace Autodesk.Gis.Utility
{
	/// <summary>
    /// Provides convenient access to localized strings.
	/// </summary>
    class LocalizedStrings
    {
        private LocalizedStrings()
		{
		}

        /// <summary>
        /// Created once for the class. The base name must match the embedded resource, or every
        /// call fails at first lookup.
        /// </summary>
        private static ResourceManager rm =
            new ResourceManager("Autodesk.Gis.Utility.LocalizedStrings", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Returns the localized string with the given id.
        /// </summary>
        /// <param name="id">resource identifier</param>
        /// <returns>string</returns>
        public static string GetString(string id)
        {
            // Uses the current UI culture and returns null for an unknown id.
            return rm.GetString(id);
        }
    }
}
