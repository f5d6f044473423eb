using System ;

namespace Autodesk.MisaLor.Studio.UI.Command
{
	/// <summary>
	/// Base for all concrete commands.
	/// </summary>
	public abstract class Command : ICloneable
	{
		/// <summary>
		/// The description for this command
		/// </summary>
		private string description;



		/// <summary>
		/// Guards the execute and undo pair: a command alternates between Execute and Undo and
		/// never runs either twice in a row.
		/// </summary>
		private bool executed;
				
		/// <summary>
		/// Constructs a new command object given the command's description
		/// </summary>
		/// <param name="description">The command's description</param>
		public Command(string description) 
		{
			this.description = description;
		}

		/// <summary>
		/// Only used for serialization
		/// </summary>
		public Command() : this(null) 
		{
		}
			
		/// <summary>
		/// Execute the command. The default implementation simply throws an exception
		/// first if the command has already been executed. Otherwise, it marks the
		/// command as executed so the command cannot be executed again.
		/// </summary>
		/// <exception cref="InvalidOperationException">Thrown when the command has already been executed</exception>
		public virtual void Execute() 
		{
			// A second Execute throws; execute a Clone instead to repeat the command.
			if (Executed)
				throw new InvalidOperationException("Command has alread been executed");
			Executed = true;
		}
		
		/// <summary>
		/// Returns whether this command can be undone. Some command classes may
		/// not want to implement the ability to undo them. For example, a Delete Node
		/// command is not undable since it does not know which nodes were connected 
		/// to the inputs and outputs selected for deletion, even if those nodes will
		/// be deleted as a result of this command. This is because the Network is
		/// responsible for configuration its own connections.
		/// </summary>
		/// <returns></returns>
		public virtual bool Undoable 
		{
			get { return true; }
		}
		
		/// <summary>
		/// Undo the command. Derived classes should first call this method
		/// which will throw an exception if Undo is not supported, or if the
		/// command has not been executed yet. Otherwise, the executed flag
		/// will be reset so that the command can then be executed again.
		/// </summary>
		/// <exception cref="InvalidOperationException">Thrown when the command cannot be undone</exception>
		/// <exception cref="InvalidOperationException">Thrown when the command has not been executed</exception>

		public virtual void Undo() 
		{
			// Subclasses that return false from Undoable make every Undo call throw.
			if (!Undoable)
				throw new InvalidOperationException("Command is not undoable");
			if (!Executed)
				throw new InvalidOperationException("Command has not been executed.");

			// Clearing the flag allows the command to be executed again after undo, which is how
			// redo reuses it.
			Executed = false;
		}

		/// <summary>
		/// Gets or sets this command's description
		/// </summary>
		public string Description 	
		{
			get { return description; }
			set { description = value; }
		}
		
		/// <summary>
		/// Gets or sets the flag indicating whether this command has been executed.
		/// This flag is used to make sure the command is executed in execute command and reset
		/// after calling undo. That is, you can't undo a command that has not beenc
		/// executed and you can't execute a command that has already been executed.
		/// </summary>
		internal bool Executed 
		{
			get { return executed; }
			set { executed = value; }
		}


		/// <summary>
		/// Clones this command object setting the executed field to false
		/// regardles of its value. This is so that if you execute a command
		/// and try to execute it again it will throw an exception because
		/// you should be executing a clone rather than the original
		/// </summary>
		/// <returns>A clone of this command</returns>
		public virtual object Clone() 
		{
			// MemberwiseClone is shallow, so the clone shares referenced collections and items
			// with the original.
			Command clone = this.MemberwiseClone() as Command;
			clone.Executed = false;
			return clone;
		}
	}
}
