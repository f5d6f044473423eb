namespace Autodesk.Map.Metadata.Common.Commands
{
    /// <summary>
    /// A command that UI items are bound to through a CommandExecutor. Execute hands the command
    /// to its ExecuteCommandHandler.
    /// </summary>
    public class Command
    {
        public event ExecuteCommandHandler OnExecute;

        public virtual void Execute()
        {
            if (OnExecute != null)
                OnExecute(this);
        }
    }
}
