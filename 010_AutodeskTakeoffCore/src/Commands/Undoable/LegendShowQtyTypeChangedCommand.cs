namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Legend;
    using Autodesk.Takeoff.Interop;

    /// <summary>
    /// Legend show quantity type changed command.
    /// </summary>
    internal class LegendShowQtyTypeChangedCommand : AUndoableCommand
    {
        /// <summary>
        /// Old value.
        /// </summary>
        private ShowQuantityType mOldValue;

        /// <summary>
        /// New value.
        /// </summary>
        private ShowQuantityType mNewValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendShowQtyTypeChangedCommand"/> class.
        /// </summary>
        /// <param name="takeoffInstance">Takeoff instance.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        public LegendShowQtyTypeChangedCommand(ITakeoffInstance takeoffInstance, int oldValue, int newValue) 
            : base(takeoffInstance)
        {
            // Plain int casts; values outside ShowQuantityType are kept as they are and passed
            // back as ints to the viewer.
            mOldValue = (ShowQuantityType)oldValue;
            mNewValue = (ShowQuantityType)newValue;
        }

        /// <summary>
        /// Do command.
        /// </summary>
        public override void DoExecute()
        {
            SetLegendShowQuantityType(mNewValue);
        }

        /// <summary>
        /// Undo a command.
        /// </summary>
        public override void Undo()
        {
            SetLegendShowQuantityType(mOldValue);
        }

        /// <summary>
        /// Redo a command.
        /// </summary>
        public override void Redo()
        {
            // Redo runs the command again, so it sets the new value just as the first execution
            // did.
            Execute();
        }

        /// <summary>
        /// Set legend quantity type.
        /// </summary>
        /// <param name="qtyType">Quantity type.</param>
        private void SetLegendShowQuantityType(ShowQuantityType qtyType)
        {
            // Only a CompositeViewer has a legend; with any other viewer, or none, the command
            // does nothing.
            CompositeViewer compositeViewer = this.mTakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (compositeViewer != null)
            {
                compositeViewer.SetLegendShowQuantities((int)qtyType);
            }
        }
    }
}
