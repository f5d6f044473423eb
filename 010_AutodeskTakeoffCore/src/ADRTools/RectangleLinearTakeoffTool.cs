/*
 * Rectangle tool for linear takeoff that remembers whether the rectangle is recorded as a single
 * segment or as multiple segments. Toolbar clicks set the editor's segment mode and store it in
 * mLastSegmentMode. UpdateToolProperties shows both buttons, checks the remembered one and
 * reapplies it to the editor, then synchronises styles to the selection. ADRSetValue mirrors a
 * single-segment value from the drawing side into the toolbar.
 */
#region Using Directives

using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;

#endregion

namespace Autodesk.Takeoff.Core.ADRTools
{
    class RectangleLinearTakeoffTool : CommonLinearTakeoffTool
    {
        public class Factory : Tool.Factory
        {
            static private Tool mTool;
            /// <summary>
            /// Lazily builds the single instance; arguments passed after the first call are
            /// ignored.
            /// </summary>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                {
                    mTool = new RectangleLinearTakeoffTool(takeoffInstance, toolsManager);
                }
                return mTool;
            }
        }

        /// <summary>
        /// After the base handling, the two segment buttons switch the editor mode and record it;
        /// any other identifier is ignored.
        /// </summary>
        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            base.ContextualToolbarValueChanged(identify, value);

            switch (identify)
            {
                case ContextualToolbarControlIdentify.SingleSegment:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetSegmentMode(true);
                    mLastSegmentMode = true;
                    break;
                case ContextualToolbarControlIdentify.MultipleSegment:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetSegmentMode(false);
                    mLastSegmentMode =false;
                    break;
            }
        }

        public override void UpdateToolProperties()
        {
            UpdateModesProperties();
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }

        /// <summary>
        /// Forwards the same identifier it receives, which must be SingleSegment. value must be a
        /// boxed bool or the cast throws, and the editor itself is left unchanged.
        /// </summary>
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            if (controlIdentify == ContextualToolbarControlIdentify.SingleSegment)
            {
                ToolbarFormat toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetCheck, controlIdentify, value);
                mToolsManager.FireUpdateUI(toolbarFormat);
                mLastSegmentMode = (bool)(value);
            }
        }

        /// <summary>
        /// True means single segment and false means multiple segments. It starts as single and
        /// persists across activations.
        /// </summary>
        bool mLastSegmentMode = true;

        private RectangleLinearTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            : base()
        {
            mIdentify = ToolIdentify.RectangleLinearTakeoffTool;
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        /// <summary>
        /// Shows both segment buttons, checks the one matching mLastSegmentMode and then pushes
        /// that mode to the editor. For example, if it is false, MultipleSegment is checked and
        /// SetSegmentMode(false) runs.
        /// </summary>
        private void UpdateModesProperties()
        {
            List<ToolbarFormat> toolbarFormatList = new List<ToolbarFormat>();
            ToolbarFormat toolbarFormat;
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.SingleSegment, true);
            toolbarFormatList.Add(toolbarFormat);
            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.MultipleSegment, true);
            toolbarFormatList.Add(toolbarFormat);

            ContextualToolbarControlIdentify identifyValue = ContextualToolbarControlIdentify.SingleSegment;
            identifyValue = mLastSegmentMode ? ContextualToolbarControlIdentify.SingleSegment : ContextualToolbarControlIdentify.MultipleSegment;

            toolbarFormat = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetCheck, identifyValue, true);
            toolbarFormatList.Add(toolbarFormat);

            mToolsManager.FireUpdateUI(toolbarFormatList);
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetSegmentMode(mLastSegmentMode  );
        }
    }
}
