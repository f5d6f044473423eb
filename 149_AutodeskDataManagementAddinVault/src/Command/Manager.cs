using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
	/// <summary>
	/// The command manager of one connection (Entry.CmdManager): holds the add-in's commands by
	/// their id, registers their prompts and runs them.
	/// </summary>
	public class Manager
	{
		readonly Dictionary<Id, Impl> m_commands = new Dictionary<Id, Impl>();

		/// <summary>
		/// Adds the command in place of one of the same id, and registers its prompts.
		/// </summary>
		public void Add(Impl command, DataController ctrl)
		{
			Impl old;
			if (m_commands.TryGetValue(command.Id, out old))
				old.UnregisterIVPrompts(ctrl);
			m_commands[command.Id] = command;
			command.RegisterIVPrompts(ctrl);
		}

		public Impl Get(Id id)
		{
			Impl command;
			return m_commands.TryGetValue(id, out command) ? command : null;
		}

		/// <summary>
		/// Runs the command of the id; fails when there is none.
		/// </summary>
		public Result Execute(Id id, ExecutionParam param)
		{
			Impl command = Get(id);
			return command == null ? new Result(false) : command.Execute(param);
		}
	}
}
