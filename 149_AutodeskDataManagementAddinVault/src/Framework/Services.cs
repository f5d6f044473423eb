namespace Autodesk.DataManagement.Addin.Framework.Services
{
	/// <summary>
	/// The host system's root, handed out as Entry.SystemRoot. Nothing calls its members yet.
	/// </summary>
	public class Root
	{
	}
}
