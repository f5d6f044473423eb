/*
 * Opens the user manual through HelpUtil when executed; the command is enabled from construction
 * and holds no state.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    class HelpProductCommand : ACommand
        {
        public HelpProductCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
		{
            base.Enabled = true;
		}

		public override void DoExecute()
		{
            HelpUtil.ShowHelp( HelpUtil.eHelpType.UserManual );
		}
    }
}
