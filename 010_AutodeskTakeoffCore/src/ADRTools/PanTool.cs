/*
 * Provides a single shared pan tool whose only behaviour is forwarding toolbar updates. The static
 * factory builds it once and reuses it. Its two ADR methods wrap a contextual toolbar control and
 * either an enabled flag or a value in a ToolbarFormat, and pass it to the tools manager's
 * FireUpdateUI.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.ADRTools
{
    class PanTool : Tool
    {
        #region Factory
        new public class Factory : Tool.Factory
        {
            static private Tool mTool;

            static public Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // Only the first call's takeoffInstance and toolsManager are kept; later calls
                // return that same tool even when given different arguments.
                if (mTool == null)
                {
                    mTool = new PanTool(takeoffInstance, toolsManager);
                }
                
                return mTool;
            }
        }
        #endregion Factory

        #region Construktor
        private PanTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "PANTOOL";

            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }
        #endregion Construktor


        #region Public methodes
        public override void init()
        {
            base.init();
        }
        #endregion Public methodes


        #region Internal Methodes
        override internal void ADRSetEnable(ContextualToolbarControlIdentify controlIdentify, bool enabled)
        {
            ToolbarFormat tf = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetEnable, controlIdentify, enabled);
            mToolsManager.FireUpdateUI(tf);
        }

        override internal void ADRSetValue(ContextualToolbarControlIdentify controlIdentify, object value)
        {
            // The value is passed as an object, so its type depends on the target control.
            ToolbarFormat tf = new ToolbarFormat(ToolbarFormat.FormatIdentify.SetValue, controlIdentify, value);
            mToolsManager.FireUpdateUI(tf);
        }
        #endregion Internal Methodes

    }
}
