using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Attributes;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// DoExecute changes nothing, so the setting must already hold the new values when this command
    /// is pushed; Undo and Redo only swap between the two captured states.
    /// </summary>
    [DataOperationAttribute]

    /// <summary>
    /// This command is used to change the setting of drawing unit link with default unit.
    /// User may use this command to determine if link the drawing unit with default unit or not.
    /// </summary>

    public class ModifyDrawingUnitBinding : AUndoableCommand
    {

        /// <summary>
        /// Binding state captured before the switch; Undo writes it back to the setting.
        /// </summary>
        private bool oldStatus = false;
        private bool newStatus = false;

        private ITakeoffProjectSettings setting = null;
        /// <summary>
        /// Drawing unit captured before the switch, restored together with the binding flag so the
        /// two never disagree after Undo.
        /// </summary>
        private Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement beginingDrawingUnit;
        private Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement endingDrawingUnit;

        /// <summary>
        /// Constructor function
        /// </summary>
        /// <param name="takeoffInstance">The takeofff instance</param>
        /// <param name="setting">
        ///     setting represents current project or user setting. It could be the default project setting in Takeoff project,
        ///     or it coulb be user system properties.
        /// </param>
        /// <param name="oldStatus">
        ///     oldStatus shows the binding status before switching. 
        /// </param>
        /// <param name="newStatus">
        ///     newStatus shows the binding status after switching. 
        /// </param>

        public ModifyDrawingUnitBinding
        (
            ITakeoffInstance takeoffInstance, 
            ITakeoffProjectSettings setting,
            bool oldStatus,
            bool newStatus,
            Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement beginingDrawingUnit,
            Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement endingDrawingUnit
        ) 
        : base(takeoffInstance)
        {
            this.setting = setting;
            this.oldStatus = oldStatus;
            this.newStatus = newStatus;
            this.beginingDrawingUnit = beginingDrawingUnit;
            this.endingDrawingUnit = endingDrawingUnit;
        }

        /// <summary>
        /// Implementation of command execution
        /// </summary>
        public override void DoExecute()
        {
        }

        /// <summary>
        /// Undo implementation
        /// </summary>
        public override void Undo()
        {
            // With no setting there is nothing to restore, so Undo and Redo become no-ops rather
            // than throwing.
            if (setting != null)
            {
                setting.DrawingUnitsDefaultCheckBoxChecked = oldStatus;
                setting.DefaultUnitOfDrawingUnit = beginingDrawingUnit;
            }
        }

        /// <summary>
        /// Redo implementation
        /// </summary>
        public override void Redo()
        {
            if (setting != null)
            {
                // Redo writes both the flag and the unit, mirroring Undo in the same order.
                setting.DrawingUnitsDefaultCheckBoxChecked = newStatus;
                setting.DefaultUnitOfDrawingUnit = endingDrawingUnit;
            }
        }
    }
}
