/*
 * Keeps the line/arc and multiple/single segment drawing modes of the polyline linear takeoff
 * tool, and applies them to both the contextual toolbar and the instance editor. A toolbar change
 * goes to the editor and is remembered in two flags. UpdateToolProperties later re-enables the
 * four mode buttons, re-checks the remembered choices, pushes them to the editor again and then
 * synchronizes to the focused entity. ADRSetValue updates only the toolbar and the flags, so the
 * editor picks those values up on the next UpdateModesProperties. The nested Factory caches one
 * instance and hands out that same one on every call.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Interop;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class PolylineInputTakeoffTool : CommonLinearTakeoffTool
    {
        /// <summary>
        /// True means straight-line drawing and false means arc drawing. It starts as true, and it
        /// outlives each activation so that UpdateModesProperties can restore the last choice.
        /// </summary>
        private bool mLastLineMode = true;
        /// <summary>
        /// True means multiple segments and false means a single segment; it starts as true and is
        /// restored the same way as mLastLineMode.
        /// </summary>
        private bool mLastSegmentMode = true;
        /// <summary>
        /// Private, so instances come only from Factory.GetTool.
        /// </summary>
        private PolylineInputTakeoffTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "POLYLINEINPUTTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        #region contextual tool bar, ADR tool's value
        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // Base handling runs for every identify, including those the switch below ignores.
            base.ContextualToolbarValueChanged(identify, value);

            switch (identify)
            {
                // Each case sets the editor and its flag together, so the remembered mode always
                // matches what the editor was last told.
                case ContextualToolbarControlIdentify.LinearLineMode:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(true);
                    mLastLineMode = true;
                    break;
                case ContextualToolbarControlIdentify.LinearArcMode:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(false);
                    mLastLineMode = false;
                    break;
                case ContextualToolbarControlIdentify.MultipleSegment:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetSegmentMode(true);
                    mLastSegmentMode = true;
                    break;
                case ContextualToolbarControlIdentify.SingleSegment:
                    mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetSegmentMode(false);
                    mLastSegmentMode = false;
                    break;
                // Other controls have no mode meaning for this tool.
                default:
                    break;
            }
        }

        public override void UpdateToolProperties()
        {
            // The modes are restored on the toolbar and the editor before the selection set's
            // focused entity is synchronized.
            UpdateModesProperties();
            SynchronizeToSelection(this.mTakeoffInstance.TakeoffCore.SelectionSet.FocusedEntity);
        }

        protected void UpdateModesProperties()
        {
            // All six formats are collected so that they go out in one FireUpdateUI call.
            List<ToolbarFormat> formats = new List<ToolbarFormat>();

            ToolbarFormat format;
            // The first four entries enable both button pairs, line/arc and multiple/single.
            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.LinearLineMode, true);

            formats.Add(format);

            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.LinearArcMode, true);

            formats.Add(format);

            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.MultipleSegment, true);

            formats.Add(format);

            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.SingleSegment, true);

            formats.Add(format);

            // Only the remembered button of each pair gets SetValue true; for example,
            // mLastLineMode false checks LinearArcMode.
            ContextualToolbarControlIdentify m1identify =
                (mLastLineMode) ? ContextualToolbarControlIdentify.LinearLineMode :
                ContextualToolbarControlIdentify.LinearArcMode;

            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, m1identify, true);

            formats.Add(format);

            ContextualToolbarControlIdentify m2identify =
              (mLastSegmentMode) ? ContextualToolbarControlIdentify.MultipleSegment :
              ContextualToolbarControlIdentify.SingleSegment;

            format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, m2identify, true);

            formats.Add(format);

            this.mToolsManager.FireUpdateUI(formats);

            // The editor is set straight from the flags rather than relying on toolbar change
            // events to reach ContextualToolbarValueChanged.
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetLineMode(mLastLineMode);
            mTakeoffInstance.TakeoffCore.TakeoffInstanceEditor.SetSegmentMode(mLastSegmentMode);
        }

        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            // The incoming identify is LineMode, but the toolbar control updated is
            // LinearLineMode. The value must be a boxed bool: another type throws
            // InvalidCastException, and null throws NullReferenceException on unboxing.
            if (controlIdentify == ContextualToolbarControlIdentify.LineMode)
            {
                ToolbarFormat format =
                    new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue,
                        ContextualToolbarControlIdentify.LinearLineMode, value);
                this.mToolsManager.FireUpdateUI(format);
                mLastLineMode = (bool)value;
            }
            // Unlike the line case, the MultipleSegment identify is passed to the toolbar
            // unchanged.
            if (controlIdentify == ContextualToolbarControlIdentify.MultipleSegment)
            {
                ToolbarFormat format = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, controlIdentify, value);

                this.mToolsManager.FireUpdateUI(format);
                mLastSegmentMode = (bool)value;
            }
        }
        #endregion

        public class Factory : Tool.Factory
        {
            /// <summary>
            /// Static per Factory class, so the cached tool lasts as long as the process.
            /// </summary>
            static Tool mTool;

            /// <summary>
            /// Return the singleton selected tool();
            /// if failled, returns null.
            /// </summary>
            /// <returns name="IManager">CTool</returns>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // The arguments are used only on the first call; later calls return the cached
                // tool whatever instance or manager they pass.
                if (mTool == null)
                    mTool = new PolylineInputTakeoffTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
