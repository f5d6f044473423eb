using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;


namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Creates a folder immediately; the context argument is not read.
    /// </summary>
    class NewFolderCmdHandler: CmdHandler
    {
        public NewFolderCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Overrided by derived classes to handle a command exceution
        /// </summary>
        /// <param name="context"></param>
        public override void OnCommand(CmdContext context)
        {
            // Executed directly instead of pushed, so this handler itself records nothing for
            // undo.
            ACommand cmd = new NewFolderCommand(this.TakeoffInstance);
            cmd.Execute();
        }
    }
}
