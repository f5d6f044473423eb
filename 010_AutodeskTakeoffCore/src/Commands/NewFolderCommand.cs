/*
 * Asks the main form's content browser to create a new folder; it starts disabled, and the
 * documents palette command enables it while shown.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    class NewFolderCommand : ACommand
    {
        public NewFolderCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
        {
            base.Enabled = false;
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffForm.HContentBrowser.CreateNewFolder();
        }
    }
}
