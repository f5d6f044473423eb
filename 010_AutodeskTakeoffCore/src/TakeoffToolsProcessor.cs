/*
 * Connects the viewer's takeoff-tool mediator to the takeoff core. The constructor subscribes to
 * the mediator's events, but only when a composite viewer is supplied. The handlers then forward
 * measurement and tool-entering notifications to this processor's own subscribers, switch the
 * documents control and global keyboard blocking on and off, and pass grouped tool commands to the
 * core's command manager. Two private helpers read the drawing unit of the activated section and
 * issue modify commands for area and linear measurements.
 */
namespace Autodesk.Takeoff.Core
{
    using System;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Documents;
    using Autodesk.Takeoff.Common.Measurements;
    using Autodesk.Takeoff.Core.CommandHandlers;
    using Autodesk.Takeoff.Interop;
    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.Utilities.Types;
    using Autodesk.Takeoff.Utilities.UOM;
    using Geometry.Geometry2D;

    internal class TakeoffToolsProcessor
    {
        /// <summary>
        /// Supplies the mediator and the current section reference used when building modify
        /// commands.
        /// </summary>
        private CompositeViewer mCompositeViewer;
        /// <summary>
        /// Stays null when the processor is built without a composite viewer.
        /// </summary>
        private TakeoffToolsMediator mInteropMediator;
        private ITakeoffCore mTakeoffCore;
        public event EventHandler<TakeoffToolEventArgs> CustomScaleCreated;

        public event EventHandler<TakeoffToolEventArgs> CustomScaleModified;

        public event EventHandler<TakeoffToolEventArgs> MeasurementCreated;

        public event EventHandler<TakeoffToolEventArgs> MeasurementModified;

        public event EventHandler<ToolEnteringEventArgs> ToolEntering;

        /// <summary>
        /// With a null viewer, only the core is stored and no mediator handlers are attached, so
        /// none of the events below are ever raised.
        /// </summary>
        public TakeoffToolsProcessor(CompositeViewer compositeViewer, ITakeoffCore core)
        {
            this.mCompositeViewer = compositeViewer;
            this.mTakeoffCore = core;
            if (this.mCompositeViewer != null)
            {
                this.mInteropMediator = this.mCompositeViewer.TakeoffToolsMediator;
                this.mInteropMediator.OnMeasurementCreated += new EventHandler<TakeoffToolEventArgs>(this.mMediator_OnMeasurementCreated);
                this.mInteropMediator.OnMeasurementModified += new EventHandler<TakeoffToolEventArgs>(this.mMediator_OnMeasurementModified);
                this.mInteropMediator.OnMeasurementDeleted += new EventHandler<TakeoffToolEventArgs>(this.mMediator_OnMeasurementDeleted);
                this.mInteropMediator.OnToolsCommands += new EventHandler<GroupCommandEventArgs>(this.mMediator_OnToolsCommands);
                this.mInteropMediator.OnToolEntering += new EventHandler<ToolEnteringEventArgs>(this.mMediator_OnToolEntering);
                this.mInteropMediator.TextStartEdit += new EventHandler(this.mInteropMediator_TextStartEdit);
                this.mInteropMediator.TextEndEdit += new EventHandler(this.mInteropMediator_TextEndEdit);
            }
        }

        /// <summary>
        /// Sets keyboard blocking while the mediator reports a text edit in progress; only the
        /// matching end-edit handler clears it again.
        /// </summary>
        private void mInteropMediator_TextStartEdit(object sender, EventArgs e)
        {
            this.mTakeoffCore.TakeoffInstance.BlockGlobalKeyboardEvents = true;
        }

        private void mInteropMediator_TextEndEdit(object sender, EventArgs e)
        {
            this.mTakeoffCore.TakeoffInstance.BlockGlobalKeyboardEvents = false;
        }

        /// <summary>
        /// Disables the documents control when a measurement is created; only the delete handler
        /// re-enables it. A custom scale raises MeasurementCreated first and then
        /// CustomScaleCreated, both with the mediator's original sender.
        /// </summary>
        private void mMediator_OnMeasurementCreated(object sender, TakeoffToolEventArgs e)
        {
            this.mTakeoffCore.TakeoffInstance.TakeoffForm.DocumentsControl.Enabled = false;
            if (this.MeasurementCreated != null)
            {
                this.MeasurementCreated(sender, e);
            }
            if ((e.TakeoffToolData.Type == TakeoffType.CustomScaleType) && (this.CustomScaleCreated != null))
            {
                this.CustomScaleCreated(sender, e);
            }
        }

        /// <summary>
        /// Mirrors the creation handler, including the custom-scale double raise, but leaves the
        /// documents control unchanged.
        /// </summary>
        private void mMediator_OnMeasurementModified(object sender, TakeoffToolEventArgs e)
        {
            if (this.MeasurementModified != null)
            {
                this.MeasurementModified(sender, e);
            }
            if ((e.TakeoffToolData.Type == TakeoffType.CustomScaleType) && (this.CustomScaleModified != null))
            {
                this.CustomScaleModified(sender, e);
            }
        }

        private void mMediator_OnMeasurementDeleted(object sender, TakeoffToolEventArgs e)
        {
            this.mTakeoffCore.TakeoffInstance.TakeoffForm.DocumentsControl.Enabled = true;
        }

        /// <summary>
        /// Re-raises with this processor as the sender instead of the mediator's sender.
        /// </summary>
        private void mMediator_OnToolEntering(object sender, ToolEnteringEventArgs e)
        {
            if (this.ToolEntering != null)
            {
                this.ToolEntering(this, e);
            }
        }

        /// <summary>
        /// Wraps the mediator's group command arguments in a canvas context and runs the canvas
        /// tools handler.
        /// </summary>
        private void mMediator_OnToolsCommands(object sender, GroupCommandEventArgs e)
        {
            this.mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CanvasToolsHandler, new CanvasContext(e));
        }

        /// <summary>
        /// Returns Undefined when no section is activated or when the activated section is not a
        /// sheet section.
        /// </summary>
        private UnitOfMeasurement GetCurrentSectionUOM()
        {
            ISheetSection activatedSection = this.mTakeoffCore.TakeoffInstance.ActiveProject.DocumentManager.ActivatedSection as ISheetSection;
            if (activatedSection != null)
            {
                return activatedSection.DrawingUnit;
            }
            return UnitOfMeasurement.Undefined;
        }

        private AUndoableCommand HandleUnknownCommand(ACommandParam commandParam)
        {
            return null;
        }

        /// <summary>
        /// Acts only when tool data is present and its type is area or linear; other types do
        /// nothing. The measurement is converted to double and the modify command is executed at
        /// once through the command manager, so this method returns null in every case.
        /// </summary>
        private AUndoableCommand HandleModifyCommand(ACommandParam commandParam)
        {
            AUndoableCommand command = null;
            TakeoffToolData toolData = commandParam.ToolData;
            if (toolData != null)
            {
                string currentSectionHref = this.mCompositeViewer.CurrentSectionHref;
                int id = toolData.Id;
                UnitOfMeasurement unit = toolData.Unit;
                double measurement = (double) toolData.Measurement;
                if ((toolData.Type == TakeoffType.AreaType) || (toolData.Type == TakeoffType.LinearType))
                {
                    this.mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.ModifyObjectCmd, new ModifyObjectContext(currentSectionHref, id, measurement, unit));
                }
            }
            return command;
        }
    }
}
