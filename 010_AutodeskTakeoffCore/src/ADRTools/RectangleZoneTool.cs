using DevExpress.XtraTreeList;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.Navigation;
using Autodesk.Takeoff.Core.Utils;
using Autodesk.Takeoff.Core.Dialogs.ToolDialogs;
using Autodesk.Takeoff.Core.Visualization;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Helpers;
using Autodesk.Takeoff.Common.General;
using Autodesk.Takeoff.Common.Enums;
using Autodesk.Takeoff.Common.Commands;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Styles;
using Autodesk.Takeoff.Common.Interfaces;

using Autodesk.Takeoff.Common.Dialogs;
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Core.Calculate;



using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Core.DataModel;
using Autodesk.Takeoff.Core.BackupAndRestore;
using Autodesk.Takeoff.Core.Database;
using Autodesk.Takeoff.Core.Database.ADODB;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Branding;
namespace Autodesk.Takeoff.Core.ADRTools
{
    class RectangleZoneTool : CommonAreaTakeoffTool
    {
        /// <summary>
        /// Zones drawn with this tool are stored as ADRRectangle entities.
        /// </summary>
        protected override TakeoffEntityType TargetEntityType
        {
            get { return TakeoffEntityType.ADRRectangle; }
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
