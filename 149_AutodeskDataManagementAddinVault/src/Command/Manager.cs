namespace Autodesk.DataManagement.Addin.Vault.Command
{
	/// <summary>
	/// The command manager of one connection (Entry.CmdManager). The commands that run through it
	/// (check out, get latest, get revision) are not built yet, so nothing calls its members.
	/// </summary>
	public class Manager
	{
	}
}
