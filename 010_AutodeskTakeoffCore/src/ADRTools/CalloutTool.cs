/*
 * Implements the callout tool as one shared instance that passes contextual-toolbar clicks on to
 * the command layer and lets that layer update the toolbar in return. Button presses go from
 * ContextualToolbarValueChanged into the ContextualToolbarADRCmd command. The ADRSet methods carry
 * state back through the tools manager's FireUpdateUI. init enables the cloud button when the tool
 * starts.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.UI;
using DevExpress.XtraEditors;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class CalloutTool : Tool
    {
        public class Factory:Tool.Factory
        {
            /// <summary>
            /// Cached instance shared by every caller and never reset, so the arguments of the
            /// first GetTool call fix the instance's context for the rest of the process.
            /// </summary>
            private static Tool mTool =null;

            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                    mTool = new CalloutTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
        /// <summary>
        /// Private so that Factory.GetTool is the only way to obtain the tool.
        /// </summary>
        private CalloutTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "CALLOUTTOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        #region ICoreEvents

        public override void init()
        {
            base.init();
            List<ToolbarFormat> controls = new List<ToolbarFormat>();
           
            // Start-up enables only the cloud button, sent as a one-item list through the list
            // overload of FireUpdateUI.
            ToolbarFormat enable = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, ContextualToolbarControlIdentify.bbiCloud, true);
            controls.Add(enable);

            mToolsManager.FireUpdateUI(controls);

        }

        public override void ContextualToolbarValueChanged(ContextualToolbarControlIdentify identify, object value)
        {
            // Every listed button is forwarded unchanged, with its new value, as one
            // ContextualToolbarADRCmd, and any other identifier is ignored. If the core has no
            // command manager, the click is dropped silently.
            switch (identify)
            {
                case ContextualToolbarControlIdentify.bbiNewFolder:
                case ContextualToolbarControlIdentify.bbiEdit:
                case ContextualToolbarControlIdentify.bbiUp:
                case ContextualToolbarControlIdentify.bbiDown:
                case ContextualToolbarControlIdentify.bbiDelete:
                case ContextualToolbarControlIdentify.bbiColor:
                case ContextualToolbarControlIdentify.bbiThickness:
                case ContextualToolbarControlIdentify.bbiCloud:
                case ContextualToolbarControlIdentify.bbiCancel:
                    ITakeoffCommandsManager commdMgr = mTakeoffInstance.TakeoffCore.TakeoffCommandsManager;
                    if (commdMgr != null)
                    {
                        commdMgr.ExcuteCommand(CommandIdentifiers.ContextualToolbarADRCmd, new ContextualToolbarADRCmdContext(identify, value));
                    }
                    break;
                default:
                    break;
            }
        }

        internal override void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            ToolbarFormat enable = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, controlIdentify, enabled);
            mToolsManager.FireUpdateUI(enable);
        }

        internal override void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            // Unlike ADRSetEnable, this sends a SetCheck format carrying the raw value, so the
            // value reaches the control as a check state instead of an enable flag.
            ToolbarFormat enable = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetCheck, controlIdentify, value);
            mToolsManager.FireUpdateUI(enable);
        }

        #endregion
    }

}
