using System.Reflection;

namespace Autodesk.MisaLor.Studio.UI
{
	/// <summary>
	/// Provides access to the localized strings.
	/// The values reside in LocalizedStrings.resx
	/// </summary>
	public class LocalizedStrings
	{
		private LocalizedStrings()
		{
		}

		/// <summary>
		/// One shared ResourceManager is used for all lookups, with names resolved in this
		/// assembly.
		/// </summary>
		static System.Resources.ResourceManager rm = 
			new System.Resources.ResourceManager(
				"Autodesk.MisaLor.Studio.UI.LocalizedStrings",
				Assembly.GetExecutingAssembly()
				);

		/// <summary>
		/// Returns null when the id has no entry.
		/// </summary>
		public static string GetString(string id)
		{
			string s = rm.GetString(id);
			return s;
		}
	}
}
