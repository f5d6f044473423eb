namespace Autodesk.DataManagement.Addin.Vault.Configuration
{
	/// <summary>
	/// The theme the host shows; commands keep one icon per theme.
	/// </summary>
	public enum UITheme
	{
		Default,
		Light,
		Dark
	}
}
