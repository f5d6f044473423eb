/*
 * Sorts viewer tools into groups with static checks: takeoff drawing tools, tools for 3D only,
 * tools common to all views, and rich-section tools. Each check is a switch that returns true for
 * its listed members and false for any other tool. SearchTakeoff and SingleClickAutoTakeoff appear
 * in both the common and the rich-section groups.
 */
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Utilities.Common
{
    public class ToolUtilities
    {
        /// <summary>
        /// The private constructor blocks instances, so callers use the static methods.
        /// </summary>
        private ToolUtilities(){}

        /// <summary>
        /// True for the thirteen one-click, polyline, rectangle, circle and arc tools in their
        /// linear, area and backout forms.
        /// </summary>
        public static bool IsTakeoffTool(ViewerTool tool) 
        {
            ViewerTool viewerTool = (ViewerTool)tool;
            switch(viewerTool) 
            {
                case ViewerTool.TakeoffOneClickLinear:
                case ViewerTool.TakeoffPolylineLinear:
                case ViewerTool.TakeoffPolylineArea:
                case ViewerTool.TakeoffPolylineBackout:
                case ViewerTool.TakeoffRectangleLinear:
                case ViewerTool.TakeoffRectangleArea:
                case ViewerTool.TakeoffRectangleBackout:
                case ViewerTool.TakeoffCircleLinear:
                case ViewerTool.TakeoffCircleArea:
                case ViewerTool.TakeoffCircleBackout:
                case ViewerTool.TakeoffArcLinear:
                case ViewerTool.TakeoffArcArea:
                case ViewerTool.TakeoffArcBackout:
                    return true;
                default:
                    return false; 
            }
        }

        /// <summary>
        /// True only for Orbit, Turntable and ModelTakeoff.
        /// </summary>
        public static bool Is3DOnlyTool(ViewerTool tool) 
        {
            ViewerTool viewerTool = (ViewerTool)tool;
            switch(viewerTool) 
            {
                case( ViewerTool.Orbit):
                case( ViewerTool.Turntable):
                case( ViewerTool.ModelTakeoff):
                    return true;
                
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for selection, pan, the two zoom tools and the two automatic takeoff tools.
        /// </summary>
        public static bool IsCommonTool(ViewerTool tool)
        {
            ViewerTool viewerTool = (ViewerTool)tool;
            switch(viewerTool) 
            {
                case( ViewerTool.Selector):
                case( ViewerTool.Pan):
                case( ViewerTool.Zoom):
                case( ViewerTool.ZoomRect):
                case( ViewerTool.SearchTakeoff):
                case( ViewerTool.SingleClickAutoTakeoff):
                    return true;
                
                default:
                    return false;
            }
        }
  
        /// <summary>
        /// Every tool this accepts also passes IsCommonTool.
        /// </summary>
        public static bool IsRichSectionTool(ViewerTool tool) 
        {
            ViewerTool viewerTool = (ViewerTool)tool;
            switch (viewerTool)
            {
                case (ViewerTool.SearchTakeoff):
                case (ViewerTool.SingleClickAutoTakeoff):
                    return true;
                
                default:
                    return false;
            }
        }
    }
}
