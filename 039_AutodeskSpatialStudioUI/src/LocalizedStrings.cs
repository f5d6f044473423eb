/*
 * Returns localized text by id from the embedded LocalizedStrings resources, using one static
 * ResourceManager shared by all callers.
 */
using System.Reflection;
using System.Resources;


namespace Autodesk.Spatial.Studio.UI
{
	public class LocalizedStrings
	{
		private static ResourceManager rm = new ResourceManager("Autodesk.Spatial.Studio.UI.LocalizedStrings", Assembly.GetExecutingAssembly());

		private LocalizedStrings()
		{
		}

		public static string GetString(string id)
		{
			return rm.GetString(id);
		}
	}
}
