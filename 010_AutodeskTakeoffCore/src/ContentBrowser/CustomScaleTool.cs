using System;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Core.ContentBrowser
{
    /// <summary>
    /// ICustomScaleTool implementation.
    /// The bridge between TakeoffToolProccessor and CustomScale pages.
    /// </summary>
    class CustomScaleTool : ICustomScaleTool
    {
        // The standard line width 1/4 inch from the beginning
        private const double standardLineWidth = -0.25;

        /// <summary>
        /// Both references are set once by the constructor and never replaced; Enable does nothing
        /// to the viewer when the core is null.
        /// </summary>
        private ITakeoffCore mTakeoffCore;
        private TakeoffToolsProcessor mToolsProcessor;

        /// <summary>
        /// Gets/Sets CustomScaleTool Enable
        /// </summary>
        bool ICustomScaleTool.Enable
        {
            get { return mEnabled; }
            set { InternalSetEnable(value); }
        }

        /// <summary>
        /// Tracks only the last value assigned through Enable, even when the core was null and
        /// nothing else changed.
        /// </summary>
        private bool mEnabled;

        /// <summary>
        /// Ensures the standard width is applied once per enable cycle; cleared again on disable so
        /// the next enable reapplies it.
        /// </summary>
        private bool mIsStandardLineWidth;

        // Used to save the active tool before the custom scale tool has been called.
        // So it can be restored when the custom scale tool is done
        private string mSavedActiveTool = String.Empty;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CustomScaleTool class.
        /// </summary>
        /// <param name="takeoffCore">The taekoff core.</param>
        /// <param name="toolProcessor">The tool processor.</param>
        public CustomScaleTool(ITakeoffCore takeoffCore, TakeoffToolsProcessor toolProcessor)
        {
            this.mTakeoffCore = takeoffCore;
            this.mToolsProcessor = toolProcessor;
        }

        #endregion Constructors

        /// <summary>
        /// Occurs when custom scale is created.
        /// </summary>
        public event EventHandler CustomScaleCreated;

        /// <summary>
        /// Occurs when custom scale is modified.
        /// </summary>
        public event EventHandler CustomScaleModified;

        /// <summary>
        /// Internal Sets ICustomScaleTool Enable
        /// </summary>
        private void InternalSetEnable(bool value)
        {
            // With no core the flag is still stored below, but no tool switch, subscription or
            // width change happens.
            if (mTakeoffCore != null)
            {
                if (value)
                {
                    CompositeViewer viewer = mTakeoffCore.ViewerControl as CompositeViewer;
                    if (viewer != null)
                    {
                        // The tool is remembered only when it is not already CustomScale. Enabling
                        // twice in a row keeps the tool from the first call, so disabling returns
                        // there and not to CustomScale itself.
                        ViewerTool activeViewerTool = viewer.CurrentViewerTool;
                        if (activeViewerTool != ViewerTool.CustomScale)
                        {
                            this.mSavedActiveTool = ToolCommandConverter.EnumToCommandString(activeViewerTool);
                        }

                        // Switch tools only after saving the previous one, otherwise the saved
                        // value would be CustomScale.
                        mTakeoffCore.ChangeActiveTool("CUSTOMSCALE");

                        // Forward the processor's events for as long as the tool is enabled; they
                        // are detached again on disable.
                        mToolsProcessor.CustomScaleCreated -= new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleCreated);
                        mToolsProcessor.CustomScaleModified -= new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleModified);
                        mToolsProcessor.CustomScaleCreated += new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleCreated);
                        mToolsProcessor.CustomScaleModified += new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleModified);

                        // Change the line width standard setting in order to have lines
                        // with standart 1/4 inch line width at the first time any line is drawn in the project.
                        // The usual situation is using the form to input a custom scale.  
                        if (!mIsStandardLineWidth)
                        {
                            // Applied before any line is drawn, so lines drawn with the custom
                            // scale form use the standard width rather than the project default.
                            mTakeoffCore.TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(standardLineWidth);
                            mIsStandardLineWidth = true;
                        }
                    }
                }
                else if ((!value) && (!string.IsNullOrEmpty(mSavedActiveTool)))
                {
                    // Restoring the tool and width happens only when a tool was saved by an earlier
                    // enable; otherwise disabling only detaches the forwarded events.
                    mTakeoffCore.ChangeActiveTool(mSavedActiveTool);
                    mSavedActiveTool = string.Empty;

                    // A new delegate for the same instance method compares equal to the one added,
                    // so this removes the earlier subscription.
                    mToolsProcessor.CustomScaleCreated -= new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleCreated);
                    mToolsProcessor.CustomScaleModified -= new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleModified);

                    // Change back the line width of the ADR to the project default line width setting
                    mTakeoffCore.TakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineWidth(mTakeoffCore.TakeoffInstance.ActiveProject.ProjectSettings.DefaultLineWeight);

                    // Customer scale changes the standart line width we must return exactly to the item settings
                    mIsStandardLineWidth = false;
                }
                else
                {
                    mToolsProcessor.CustomScaleCreated -= new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleCreated);
                    mToolsProcessor.CustomScaleModified -= new EventHandler<TakeoffToolEventArgs>(mToolsProcessor_CustomScaleModified);
                }
            }

            mEnabled = value;
        }

        /// <summary>
        /// Re-raises the processor's event to this tool's subscribers with the original sender and
        /// arguments. The handler is copied to a local first so it cannot become null between the
        /// check and the call.
        /// </summary>
        private void mToolsProcessor_CustomScaleModified(object sender, TakeoffToolEventArgs e)
        {
            EventHandler handler = CustomScaleModified;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void mToolsProcessor_CustomScaleCreated(object sender, TakeoffToolEventArgs e)
        {
            EventHandler handler = CustomScaleCreated;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
