/*
 * Backout tool for polylines that remembers whether segments are drawn as straight lines or arcs.
 * Toolbar clicks switch the editor mode and record the choice in mLastLineMode.
 * UpdateToolProperties shows both mode buttons, checks the remembered one and reapplies it to the
 * editor before the inherited style synchronisation runs. ADRSetValue carries a mode reported from
 * the drawing side back into the toolbar.
 */
#region Using Directives

using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

#endregion

namespace Autodesk.Takeoff.Core.ADRTools
{
    class PolylineBackoutTool : CommonBackoutTool
    {
        public class Factory : Tool.Factory
        {
            static private Tool mTool;
            /// <summary>
            /// Creates the tool on the first call and returns that same instance afterwards, so the
            /// arguments passed on later calls are ignored.
            /// </summary>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                {
                    mTool = new PolylineBackoutTool(takeoffInstance, toolsManager);
                }
                return mTool;
            }
        }

        /// <summary>
        /// True means straight-line segments and false means arcs. The value persists across
        /// activations of the single instance and starts in line mode.
        /// </summary>
        bool mLastLineMode = true;

        #region protected methods
        /// <summary>
        /// Private, so instances come only from Factory. The fields are assigned here because init
        /// reads mTakeoffInstance.
        /// </summary>
        private PolylineBackoutTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            : base()
        {
            mIdentify = ToolIdentify.PolylineBackoutTool;
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        /// <summary>
        /// process mode changed in contextual toolbar
        /// </summary>
        /// <param name="identify"></param>
        /// <param name="value"></param>
        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // The base class handles the change first; identifiers other than the two mode buttons
            // are ignored here.
            base.ContextualToolbarValueChanged(identify, value);

            switch (identify)
            {
                case ContextualToolbarControlIdentify.PolylineBackoutLineMode:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(true);
                    mLastLineMode = true;
                    break;
                case ContextualToolbarControlIdentify.PolylineBackoutArcMode:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(false);
                    mLastLineMode = false;
                    break;
            }
        }

        /// <summary>
        /// Update tool properties for tool.
        /// </summary>
        public override void UpdateToolProperties()
        {
            UpdateModesProperties();
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }

        /// <summary>
        /// Sends three toolbar formats in one FireUpdateUI call: both buttons set visible, plus a
        /// check on the button for the remembered mode. It then sets the editor to the same mode so
        /// the toolbar and editor agree. For example, if mLastLineMode is false, the arc button is
        /// checked and SetLineMode(false) runs.
        /// </summary>
        protected virtual void UpdateModesProperties()
        {
            List<ToolbarFormat> toolbarFormatList = new List<ToolbarFormat>();
            ToolbarFormat toolbarFormat;
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.PolylineBackoutLineMode, true);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.PolylineBackoutArcMode, true);
            toolbarFormatList.Add(toolbarFormat);

            ContextualToolbarControlIdentify identifyValue = ContextualToolbarControlIdentify.PolylineBackoutLineMode;
            identifyValue = mLastLineMode ? ContextualToolbarControlIdentify.PolylineBackoutLineMode : ContextualToolbarControlIdentify.PolylineBackoutArcMode;

            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetCheck, identifyValue, true);
            toolbarFormatList.Add(toolbarFormat);

            mToolsManager.FireUpdateUI(toolbarFormatList);
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(mLastLineMode);
        }

        /// <summary>
        /// value must be a boxed bool, otherwise the cast throws. Only the toolbar check and the
        /// remembered mode change here; the editor is not called, and other identifiers are
        /// ignored.
        /// </summary>
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            // The incoming id is LineMode, but the toolbar update is sent for
            // PolylineBackoutLineMode.
            if (controlIdentify == ContextualToolbarControlIdentify.LineMode)
            {
                ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetCheck, ContextualToolbarControlIdentify.PolylineBackoutLineMode, value);
                mToolsManager.FireUpdateUI(toolbarFormat);
                mLastLineMode = (bool)(value);
            }
        }
        #endregion
    }
}
