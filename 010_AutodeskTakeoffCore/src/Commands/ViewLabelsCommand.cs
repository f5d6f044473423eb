/*
 * Shows or hides takeoff labels in a CompositeViewer by flipping the command's Checked state, and
 * keeps that state in the takeoff settings. DoExecute toggles, SaveSettings stores Checked, and
 * ApplySettings calls Execute when the stored setting is true.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// takeoff ViewLabelsCommand
    /// </summary>
    internal class ViewLabelsCommand : ACommand
    {
        /// <summary>
        /// ViewLabelsCommand constructor
        /// </summary>
        /// <param name="takeoffInstance"></param>
        public ViewLabelsCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        /// <summary>
        /// Execute ViewLabelsCommand
        /// </summary>
        public override void DoExecute()
        {
            CompositeViewer controller = TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (controller != null)
            {
                // Checked mirrors label visibility: each call flips both, and nothing happens if
                // the viewer is not a CompositeViewer.
                if (Checked)
                {
                    // Hide the labels
                    controller.TakeoffLabelsVisible = false;
                    Checked = false;
                }
                else
                {
                    // Show the labels
                    controller.TakeoffLabelsVisible = true;
                    Checked = true;
                }
            }
        }

        public override void ApplySettings()
        {
            // Execute is called only when the saved setting is true, so with the default unchecked
            // state the labels become visible.
            if ((bool)TakeoffInstance.TakeoffSettings.ViewLabelsChecked)
            {
                Execute();
            }

            base.ApplySettings();
        }

        public override void SaveSettings()
        {
            // Checked is saved so that ApplySettings can restore visibility later.
            TakeoffInstance.TakeoffSettings.ViewLabelsChecked = Checked;
            base.SaveSettings();
        }
    }
}
