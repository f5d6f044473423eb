/*
 * Command that is disabled in its constructor and whose execution step performs no action.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class LockInstancesCommand : ACommand
    {
        #region Constructors
        public LockInstancesCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance) { Enabled = false; }
        #endregion

        public override void DoExecute()
        {
        }
    }
}
