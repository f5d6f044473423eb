namespace Autodesk.MisaLor.Studio.UI.Command
{
	/// <summary>
	/// A command that changes nothing itself: recorded in a command handler's history (as the load
	/// procedure editor does after a run), it marks a change point that can be undone and redone.
	/// </summary>
	public class UndoableCommand : Command
	{
		public UndoableCommand(string description) : base(description)
		{
		}
	}
}
