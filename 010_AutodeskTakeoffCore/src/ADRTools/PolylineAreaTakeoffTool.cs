/*
 * A single shared polyline area tool that remembers whether area outlines are drawn as straight
 * lines or arcs, and keeps the takeoff editor and the contextual toolbar in step with that choice.
 * Toolbar clicks update the editor and the remembered mode at once. UpdateToolProperties shows
 * both mode buttons, checks the remembered one, reapplies the mode to the editor and then syncs to
 * the focused entity. ADRSetValue changes the remembered mode without calling the editor, so the
 * editor only catches up on the next UpdateToolProperties.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class PolylineAreaTakeoffTool : CommonAreaTakeoffTool
    {
        public class Factory : Tool.Factory
        {
            /// <summary>
            /// One instance per process: the first GetTool call creates it, and later calls return
            /// it and ignore their arguments.
            /// </summary>
            private static Tool mTool;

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
        /// true means line mode and false means arc mode; because the tool is shared, the choice
        /// persists across activations.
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
            // Only the two area mode buttons change the mode; any other identifier is left to the
            // base handling above.
            switch (identify)
            {
                case ContextualToolbarControlIdentify.AreaLineMode:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(true);
                    mLastLineMode = true;
                    break;
                case ContextualToolbarControlIdentify.AreaArcMode:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(false);
                    mLastLineMode = false;
                    break;
            }
        }

        public override void UpdateToolProperties()
        {
            UpdateModesProperties();
            SynchronizeToSelection(mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }

        private void UpdateModesProperties()
        {
            List<ToolbarFormat> formats = new List<ToolbarFormat>();
            ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.AreaLineMode, true);
            formats.Add(format);
            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetVisible, ContextualToolbarControlIdentify.AreaArcMode, true);
            formats.Add(format);

            // Only the remembered mode's button is checked, so the toolbar reflects mLastLineMode
            // rather than the editor's current state.
            ContextualToolbarControlIdentify identify = mLastLineMode ? ContextualToolbarControlIdentify.AreaLineMode :
                ContextualToolbarControlIdentify.AreaArcMode;
            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetCheck, identify, true);
            formats.Add(format);

            mToolsManager.FireUpdateUI(formats);
            // Reapplies the remembered mode, so a value stored earlier by ADRSetValue reaches the
            // editor here.
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(mLastLineMode);
        }

        /// <summary>
        /// Only LineMode is handled; other identifiers do nothing. Value must be a bool, or the
        /// cast throws.
        /// </summary>
        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            if (controlIdentify == ContextualToolbarControlIdentify.LineMode)
            {
                // The value object is passed to the toolbar unchanged as the check state of the
                // AreaLineMode button.
                ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetCheck, ContextualToolbarControlIdentify.AreaLineMode, value);
                mToolsManager.FireUpdateUI(format);

                // The editor is not told here; the new mode is applied by the next
                // UpdateModesProperties call.
                mLastLineMode = (bool)value;
                return;
            }
        }

    }
}
