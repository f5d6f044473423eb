using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// Area tool that draws either open lines or closed shapes and keeps the chosen mode across
    /// activations.
    /// </summary>
    internal class PolylineAreaTakeoffTool : CommonAreaTakeoffTool
    {
        public class Factory : Tool.Factory
        {
            /// <summary>
            /// One instance is shared, so the mode in mLastLineMode survives when the tool is
            /// fetched again.
            /// </summary>
            private static Tool mTool;

            /// <summary>
            /// Builds the tool on the first call only; later calls return that first tool and
            /// ignore the arguments passed then.
            /// </summary>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                {
                    mTool = new PolylineAreaTakeoffTool(takeoffInstance, toolsManager);
                }
                return mTool;
            }
        }

        /// <summary>
        /// The mode is remembered here because the editor's own line mode is overwritten whenever
        /// the tool properties are refreshed.
        /// </summary>
        private bool mLastLineMode = true;

        private PolylineAreaTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "POLYLINEAREATAKEOFFTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            base.ContextualToolbarValueChanged(identify, value);
            switch (identify)
            {
                case ContextualToolbarControlIdentify.LINEMODE_BUTTON:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(true);
                    mLastLineMode = true;
                    break;
                case ContextualToolbarControlIdentify.POLYGONMODE_BUTTON:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(false);
                    mLastLineMode = false;
                    break;
            }
        }

        /// <summary>
        /// Shows and checks the mode buttons before synchronising to the focused entity.
        /// </summary>
        public override void UpdateToolProperties()
        {
            UpdateModesProperties();
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }

        private void UpdateModesProperties()
        {
            List<ToolbarFormat> formats = new List<ToolbarFormat>();
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.CONTROL_VISIBLE, ContextualToolbarControlIdentify.LINEMODE_BUTTON, true);
            formats.Add(format);
            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.CONTROL_VISIBLE, ContextualToolbarControlIdentify.POLYGONMODE_BUTTON, true);
            formats.Add(format);

            ContextualToolbarControlIdentify identify = mLastLineMode ? ContextualToolbarControlIdentify.LINEMODE_BUTTON :
                ContextualToolbarControlIdentify.POLYGONMODE_BUTTON;
            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.CONTROL_CHECKED, identify, true);
            formats.Add(format);

            mToolsManager.FireUpdateUI(formats);
            // Pushes the remembered mode back into the editor, so a mode chosen earlier is
            // restored when the tool is reactivated.
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(mLastLineMode);
        }

        /// <summary>
        /// Only LINEMODE is handled; other identifiers do nothing. Value must be a bool, or the
        /// cast throws.
        /// </summary>
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            if (controlIdentify == ContextualToolbarControlIdentify.LINEMODE)
            {
                ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.CONTROL_CHECKED, ContextualToolbarControlIdentify.LINEMODE_BUTTON, value);
                mToolsManager.FireUpdateUI(format);

                // This only updates the button and the remembered mode; the editor gets the new
                // mode at the next properties refresh.
                mLastLineMode = (bool)value;
                return;
            }
        }

    }
}
