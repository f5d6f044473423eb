namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Utilities.Attributes;

    /// <summary>
    /// The Save command: the open project is saved to its file, and the window title loses its
    /// unsaved mark.
    /// </summary>
    internal class SaveCommand : ACommand
    {
        public SaveCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            this.Enabled = true;
        }

        [DataOperation]
        public override void DoExecute()
        {
            if (this.TakeoffInstance.ActiveProject != null)
            {
                this.TakeoffInstance.ActiveProject.Save(false);
                this.TakeoffInstance.TakeoffCore.ResetFormTitle();
            }
        }
    }
}
