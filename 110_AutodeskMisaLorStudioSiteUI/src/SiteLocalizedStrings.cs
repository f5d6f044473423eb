/*
 * Static lookup of localized strings from the executing assembly's SiteLocalizedStrings resources;
 * the private constructor prevents instances.
 */
namespace Autodesk.MisaLor.Studio.Site.UI {
	using System.Resources;
	using System.Reflection;

	// Localized strings for managed code.
	public class SiteLocalizedStrings {
		private SiteLocalizedStrings () {}

		public static string GetString(string id) {
			// ResourceManager.GetString returns null when no resource matches id, and that null is
			// passed on unchanged.
			string s = rm.GetString(id);
			return s;
		}

		static ResourceManager rm  = new ResourceManager("Autodesk.MisaLor.Studio.Site.UI.SiteLocalizedStrings", Assembly.GetExecutingAssembly());
	}
}
