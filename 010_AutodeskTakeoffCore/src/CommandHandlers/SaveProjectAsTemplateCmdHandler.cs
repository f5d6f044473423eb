using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Command Handler for Save Project As Template: runs the core's command of the same
    /// identifier, which shows the template save dialog and exports the project.
    /// </summary>
    internal class SaveProjectAsTemplateCmdHandler : CmdHandler
    {
        public SaveProjectAsTemplateCmdHandler(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            // Like AddTemplateCmdHandler, the command runs directly rather than being pushed.
            ACommand saveAsTemplateCmd = this.TakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.SaveProjectAsTemplate);
            if (saveAsTemplateCmd != null)
            {
                saveAsTemplateCmd.Execute();
            }
        }
    }
}
