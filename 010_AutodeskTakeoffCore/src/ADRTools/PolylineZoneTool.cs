using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// Reuses the area takeoff drawing behaviour, but the shapes it creates become Zone entities,
    /// not area takeoffs.
    /// </summary>
    internal class PolylineZoneTool: CommonAreaTakeoffTool
    {
        /// <summary>
        /// Zones are no entity type in this version: the toolbar shows the area settings, and the
        /// viewer's zone tool makes the drawn shape a zone.
        /// </summary>
        protected override TakeoffEntityType TargetEntityType 
        {
            get { return TakeoffEntityType.Area; }
        }

        private PolylineZoneTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
        {
            mIdentify = "POLYLINEZONETOOL";
            mTakeoffInstance = takeoffInstance;
            mToolsManager = toolsManager;
        }

        public class Factory : Tool.Factory
        {
            static Tool mTool;

            /// <summary>
            /// Return the singleton selected tool();
            /// if failled, returns null.
            /// </summary>
            /// <returns name="IManager">CTool</returns>
            public static Tool GetTool(ITakeoffInstance takeoffInstance, ToolsManager toolsManager)
            {
                if (mTool == null)
                    mTool = new PolylineZoneTool(takeoffInstance, toolsManager);
                return mTool;
            }
        }
    }
}
