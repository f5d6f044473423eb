using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Command Handler for Add Template.
    /// </summary>
    internal class AddTemplateCmdHandler : CmdHandler
    {
        #region constructors

        /// <summary>
        /// Only constructor for this handler.
        /// All handler need to use this one.
        /// </summary>
        /// <param name="takeoffInstance">The running TakeoffInstance.</param>
        public AddTemplateCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {}
        #endregion
        
        #region Overriden methods

        /// <summary>
        /// Handles on command.
        /// </summary>
        /// <param name="context"><see cref="CmdContext"/>.</param>
        public override void OnCommand(CmdContext context)
        {
            // Unlike the other handlers, this runs the command directly instead of pushing it, so
            // it does not pass through the command service.
            ACommand addTemplateCmd = new AddTemplateCommand(this.TakeoffInstance);
            addTemplateCmd.Execute();
        }

        #endregion
        
    }
}
