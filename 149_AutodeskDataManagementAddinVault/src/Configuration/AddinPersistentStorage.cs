using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace Autodesk.DataManagement.Addin.Vault.Configuration
{
	/// <summary>
	/// The add-in UI's settings store: the host system's preferences.
	/// </summary>
	public class AddinPersistentStorage : IPersistentStorage
	{
		public AddinPersistentStorage(IApplicationPreferencesService preferences)
		{
			Preferences = preferences;
		}

		public IApplicationPreferencesService Preferences { get; private set; }
	}
}
