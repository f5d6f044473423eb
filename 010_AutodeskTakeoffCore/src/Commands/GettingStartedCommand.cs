/*
 * Command that is enabled from construction and, when executed, opens help at the welcome guide.
 */
using Autodesk.Takeoff;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    class GettingStartedCommand : ACommand
    {
        public GettingStartedCommand(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = true;
        }

        public override void DoExecute()
        {
            Autodesk.Takeoff.Utilities.Common.HelpUtil.ShowHelp(HelpUtil.eHelpType.WelcomeGuide);
        }
    }
}
