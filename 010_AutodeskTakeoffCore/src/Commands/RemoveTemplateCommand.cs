/*
 * Declares a command whose execution does nothing. Its constructor leaves the base enabled state
 * as it is, and its private helper GotTLPAndTEP always returns true.
 */
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.ProjectSetup;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Core.Commands
{
    class RemoveTemplateCommand : ACommand
    {
        public RemoveTemplateCommand( ITakeoffInstance takeoffInstance )
            : base( takeoffInstance )
        {
        }

        public override void DoExecute()
        {
        }

        private bool GotTLPAndTEP()
        {
            return true;
        }
    }
}
