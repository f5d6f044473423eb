using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
namespace Autodesk.Takeoff.Core.ADRTools
{
    class RectangleZoneTool : CommonAreaTakeoffTool
    {
        /// <summary>
        /// Zones are no entity type in this version: the toolbar shows the area settings, and the
        /// viewer's zone tool makes the drawn shape a zone.
        /// </summary>
        protected override TakeoffEntityType TargetEntityType
        {
            get { return TakeoffEntityType.Area; }
        }
        /// <summary>
        /// The constructor is private so that instances come only from Factory.GetTool.
        /// </summary>
        private RectangleZoneTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            // mIdentify is the fixed key for this tool.
            mIdentify = "RECTANGLEZONETOOL"; mTakeoffInstance = takeoffInstance; mToolsManager = toolsManager;
        }
        public class Factory : Tool.Factory
        {

            private static Tool mTool = null;
            /// <summary>
            /// "new" hides the base Factory.GetTool rather than overriding it. A call made through
            /// the base type reaches the base method, not this one.
            /// </summary>
            public static new Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                // The first call creates the tool and every later call returns that same instance,
                // so the arguments passed after the first call are ignored. The check is not
                // locked, so it relies on callers staying on one thread.
                if (mTool == null)
                {
                    mTool = new RectangleZoneTool(takeoffInstance, toolsManager);
                }
                return mTool;
            }
        }
    }
}
