/*
 * Forwards a delete-instances request to the composite viewer, which carries out the deletion;
 * with any other kind of viewer control nothing happens. The command starts disabled, and
 * DoExecute carries DataOperationAttribute.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Interop;
    using Autodesk.Takeoff.Utilities.Attributes;

    internal class DeleteInstancesCommand : ACommand
    {
        public DeleteInstancesCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = false;
        }

        [DataOperationAttribute]
        public override void DoExecute()
        {
            CompositeViewer viewer = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;

            if (viewer != null)
            {
                viewer.ExecuteViewerCommand(CompositeViewer.ViewerCommand.DeleteInstances);
            }
        }
    }
}
