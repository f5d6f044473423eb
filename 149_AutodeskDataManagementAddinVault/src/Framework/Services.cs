namespace Autodesk.DataManagement.Addin.Framework.Services
{
	/// <summary>
	/// The host system's root, handed out as Entry.SystemRoot. Nothing calls its members yet.
	/// </summary>
	public class Root
	{
	}

	/// <summary>
	/// Handles a system event of the host; the answer tells whether the add-in took it.
	/// </summary>
	public delegate bool SystemEventHandler(Vault.Services.Root root, Currency.IDocument doc, Currency.IFile file);

	/// <summary>
	/// The host's system events, handed to the add-in by the host.
	/// </summary>
	public interface IEventDispatcher
	{
		event SystemEventHandler SystemStarted;
	}
}
