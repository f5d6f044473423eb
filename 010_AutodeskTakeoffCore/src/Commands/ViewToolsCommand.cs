/*
 * Toggles the tool palette's visibility with Checked kept in step, and carries that state across
 * sessions through the ViewToolsChecked setting.
 */
namespace Autodesk.Takeoff.Core.Commands
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;

    internal class ViewToolsCommand : ACommand
    {
        public ViewToolsCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void DoExecute()
        {
            if (!Checked)
            {
                TakeoffInstance.TakeoffForm.ToolPaletteVisible = true;
                Checked = true;
            }
            else
            {
                TakeoffInstance.TakeoffForm.ToolPaletteVisible = false;
                Checked = false;
            }
        }

        public override void ApplySettings()
        {
            if (TakeoffInstance.TakeoffSettings.ViewToolsChecked)
            {
                // A saved false does nothing here; a saved true runs the command, and its
                // DoExecute flips the current state instead of setting it.
                this.Execute();
            }

            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            TakeoffInstance.TakeoffSettings.ViewToolsChecked = this.Checked;

            base.SaveSettings();
        }
    }
}
