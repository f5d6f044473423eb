namespace Autodesk.DataManagement.Addin.UI.Currency
{
	/// <summary>
	/// The store the add-in UI keeps its settings in.
	/// </summary>
	public interface IPersistentStorage
	{
	}

	/// <summary>
	/// What the add-in UI takes from its application: the dialogs' title, font and icon, the help
	/// file, the window that owns the dialogs and the settings store.
	/// </summary>
	public interface IApplicationPreferences
	{
		string DialogTitle { get; }
		string HelpNamespace { get; }
		IPersistentStorage PersistentStorage { get; }
		nint MainWindow { get; }
		System.Drawing.Font AppFont { get; }
		System.Drawing.Icon AppIcon { get; }
	}
}
