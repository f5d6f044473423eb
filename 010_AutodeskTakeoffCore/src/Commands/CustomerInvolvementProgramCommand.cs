/*
 * Shows the CIP dialog when executed. The command is enabled from construction, and its DoExecute
 * carries the DataOperation attribute.
 */
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    class CustomerInvolvementProgramCommand : ACommand
    {
        public CustomerInvolvementProgramCommand( ITakeoffInstance takeoffInstance )
            : base( takeoffInstance )
        {
            base.Enabled = true;
        }

        [DataOperation]
		public override void DoExecute()
		{
            CIP.DisplayCIPDialog();
        }
    }
}
