using System.Collections;

namespace Autodesk.MisaLor.Studio.UI.Command
{
	/// <summary>
	/// Groups commands so they run and undo as one step.
	/// </summary>
	public class CompositeCommand : Command
	{
		// ---------------- Constructors ---------------

		public CompositeCommand(string description)
			: base(description)
		{
		}		

		public CompositeCommand(Command initialCommand, string description)
			: base(description)
		{
			AddCommand(initialCommand);
		}
		
		// ---------------- Public/Internal methods ---------------

		public void AddCommand(Command command)
		{
			this.commandList.Add(command);
		}
		
		// ---------------- Command implementation ---------------

		public override void Execute()
		{
			base.Execute();
			
			// Marks the list as complete once execution starts.
			frozen = true;		// We're not adding any more commands at this point

			for (int i=0; i<commandList.Count; ++i)
			{
				((Command)commandList[i]).Execute();
			}
		}

		public override void Undo()
		{
            base.Undo();
            
			// Execute in *reverse* order
			for (int i=commandList.Count; i> 0; --i)
			{
				((Command)commandList[i-1]).Undo();
			}
		}

		// ---------------- Public properties ------------------
			
		public override bool Undoable
		{
			// Indicate undoable if all the commands are undoable
			// [To avoid interesting/confusing cases where some commands will undo and other won't]
			get
			{
				// An empty composite reports undoable.
				bool allUndoable = true;

				foreach (Command command in commandList)
				{
					allUndoable = allUndoable && command.Undoable;
				}

				return allUndoable;
			}
		}

		public bool Empty
		{
			get
			{
				return (commandList.Count == 0);
			}
		}

		// ---------------- Internal storage ---------------

		private ArrayList commandList = new ArrayList();
		private bool frozen = false;
	}
}
