using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Core.ADRTools
{
    /// <summary>
    /// Maps toolbar command tokens to viewer tools and hands out the tool object that handles each
    /// token.
    /// </summary>
    internal class ToolFactory
    {
        /// <summary>
        /// Every key here must also be a case in GetTool for the token to yield a tool; the two
        /// lists are kept in step by hand.
        /// </summary>
        static Dictionary<string, ViewerTool> mToolTokenToToolMap ;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so a token added twice makes the static
        /// constructor fail and leaves the type unusable.
        /// </summary>
        static ToolFactory()
        {
            mToolTokenToToolMap = new Dictionary<string, ViewerTool>();
            mToolTokenToToolMap.Add("SELECT", ViewerTool.VTOOL_SELECT);
            mToolTokenToToolMap.Add("PAN", ViewerTool.VTOOL_PAN);
            mToolTokenToToolMap.Add("ZOOM", ViewerTool.VTOOL_ZOOM);
            mToolTokenToToolMap.Add("ZOOMRECT", ViewerTool.VTOOL_ZOOM_RECT);
            mToolTokenToToolMap.Add("ORBIT", ViewerTool.VTOOL_ORBIT);
            mToolTokenToToolMap.Add("TURNTABLE", ViewerTool.VTOOL_TURNTABLE);
            //Models TakeOff Tool
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFPOLYLINELINEAR", ViewerTool.VTOOL_TAKEOFFPOLYLINELINEAR);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFONECLICKLINEAR", ViewerTool.VTOOL_TAKEOFFONECLICKLINEAR);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFPOLYLINEAREA", ViewerTool.VTOOL_TAKEOFFPOLYLINEAREA);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFPOLYLINEBACKOUT", ViewerTool.VTOOL_TAKEOFFPOLYLINEBACKOUT);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFRECTANGLELINEAR", ViewerTool.VTOOL_TAKEOFFRECTANGLELINEAR);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFRECTANGLEAREA", ViewerTool.VTOOL_TAKEOFFRECTANGLEAREA);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFRECTANGLEBACKOUT", ViewerTool.VTOOL_TAKEOFFRECTANGLEBACKOUT);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFARCBACKOUT", ViewerTool.VTOOL_TAKEOFFARCBACKOUT);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCIRCLELINEAR", ViewerTool.VTOOL_TAKEOFFCIRCLELINEAR);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCIRCLEAREA", ViewerTool.VTOOL_TAKEOFFCIRCLEAREA);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCIRCLEBACKOUT", ViewerTool.VTOOL_TAKEOFFCIRCLEBACKOUT);
            mToolTokenToToolMap.Add("TAKEOFFCOUNT", ViewerTool.VTOOL_TAKEOFFCOUNT);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCOUNTBACKOUT", ViewerTool.VTOOL_TAKEOFFCOUNTBACKOUT);

            //Shape Tool
            mToolTokenToToolMap.Add("SHAPETOOLS_LINE", ViewerTool.VTOOL_LINE);
            mToolTokenToToolMap.Add("SHAPETOOLS_POLYLINE", ViewerTool.VTOOL_POLYLINE);
            mToolTokenToToolMap.Add("SHAPETOOLS_RECTANGLE", ViewerTool.VTOOL_RECTANGLE);
            mToolTokenToToolMap.Add("SHAPETOOLS_ELLIPSE", ViewerTool.VTOOL_ELLIPSE);
            mToolTokenToToolMap.Add("SHAPETOOLS_FREEHAND", ViewerTool.VTOOL_FREEHAND);
            //Text Tool
            mToolTokenToToolMap.Add("TEXTTOOL", ViewerTool.VTOOL_TEXT);

            mToolTokenToToolMap.Add("MARKUPTOOLS_RECT", ViewerTool.VTOOL_MARKUPTOOLS_RECT);
            mToolTokenToToolMap.Add("MARKUPTOOLS_CIRCLE", ViewerTool.VTOOL_MARKUPTOOLS_CIRCLE);
            mToolTokenToToolMap.Add("MARKUPTOOLS_TRI", ViewerTool.VTOOL_MARKUPTOOLS_TRI);

            mToolTokenToToolMap.Add("MARKUPTOOLS_RECT_CLOUD", ViewerTool.VTOOL_MARKUPTOOLS_RECT_CLOUD);
            mToolTokenToToolMap.Add("MARKUPTOOLS_CIRCLE_CLOUD", ViewerTool.VTOOL_MARKUPTOOLS_CIRCLE_CLOUD);
            mToolTokenToToolMap.Add("MARKUPTOOLS_TRI_CLOUD", ViewerTool.VTOOL_MARKUPTOOLS_TRI_CLOUD);


            mToolTokenToToolMap.Add("MARKUPTOOLS_RECT_POLYCLOUD", ViewerTool.VTOOL_MARKUPTOOLS_RECT_POLYCLOUD);
            mToolTokenToToolMap.Add("MARKUPTOOLS_CIRCLE_POLYCLOUD", ViewerTool.VTOOL_MARKUPTOOLS_CIRCLE_POLYCLOUD);
            mToolTokenToToolMap.Add("MARKUPTOOLS_TRI_POLYCLOUD", ViewerTool.VTOOL_MARKUPTOOLS_TRI_POLYCLOUD);

            //Stamp Tool
            mToolTokenToToolMap.Add("STAMPTOOLS_APPROVED", ViewerTool.VTOOL_STAMPTOOLS_APPROVED);
            mToolTokenToToolMap.Add("STAMPTOOLS_FINAL", ViewerTool.VTOOL_STAMPTOOLS_FINAL);
            mToolTokenToToolMap.Add("STAMPTOOLS_FORREVIEW", ViewerTool.VTOOL_STAMPTOOLS_FORREVIEW);
            mToolTokenToToolMap.Add("STAMPTOOLS_NOTFORCONSTRUCTION", ViewerTool.VTOOL_STAMPTOOLS_NOTFORCONSTRUCTION);
            mToolTokenToToolMap.Add("STAMPTOOLS_NOTTOSCALE", ViewerTool.VTOOL_STAMPTOOLS_NOTTOSCALE);
            mToolTokenToToolMap.Add("STAMPTOOLS_PRELIMINARY", ViewerTool.VTOOL_STAMPTOOLS_PRELIMINARY);
            mToolTokenToToolMap.Add("STAMPTOOLS_REJECTED", ViewerTool.VTOOL_STAMPTOOLS_REJECTED);

            //Auto takeoff
            mToolTokenToToolMap.Add("TOKEN_SEARCHTAKEOFF", ViewerTool.VTOOL_SEARCHTAKEOFF);
            mToolTokenToToolMap.Add("TOKEN_SINGLECLICKAUTOTAKEOFF", ViewerTool.VTOOL_SINGLECLICKAUTOTAKEOFF);

            //New ModelTakeoffTool;
            mToolTokenToToolMap.Add("MODELTAKEOFFTOOL", ViewerTool.VTOOL_MODELTAKEOFFTOOL);


            mToolTokenToToolMap.Add("CUSTOMSCALETOOL", ViewerTool.VTOOL_CUSTOMSCALE);


            //Zone tool
            mToolTokenToToolMap.Add("TOKEN_POLYLINEZONE", ViewerTool.VTOOL_POLYLINEZONE);
            mToolTokenToToolMap.Add("TOKEN_RECTANGLEZONE", ViewerTool.VTOOL_RECTANGLEZONE);

        }

        /// <summary>
        /// Return the CTool according to the identify; 
        /// if failled, returns null.
        /// </summary>
        /// <param name="identify"></param>
        /// <param name="index"></param>
        /// <param name="takeoffInstance"></param>
        /// <param name="toolsManager"></param>
        /// <param name="viewerTool"></param>
        /// <returns></returns>
        internal static Tool GetTool(string identify, int index, ITakeoffInstance takeoffInstance, ToolsManager toolsManager, out ViewerTool viewerTool)
        {
            // The TryGetValue result is ignored: an unknown token leaves viewerTool at its default
            // value, and the switch then returns null.
            mToolTokenToToolMap.TryGetValue(identify, out viewerTool);
            // Matching is exact and case-sensitive, so a token must be spelled exactly as in the
            // map above.
            switch (identify)
            {
                case "SELECT":
                    return SelectTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "PAN":
                    return PanTool.Factory.GetTool(takeoffInstance, toolsManager);

                // Each case returns the singleton held by that tool's Factory, so the arguments
                // are used only on the first request and later calls get the same instance.
                case "TOKEN_SEARCHTAKEOFF":
                    return SearchTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "TOKEN_SINGLECLICKAUTOTAKEOFF":
                    return SingleClickAutoTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "MODELTAKEOFFTOOL":
                    return ModelTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                //Stamp Tool
                case "STAMPTOOLS_APPROVED":
                case "STAMPTOOLS_FINAL":
                case "STAMPTOOLS_FORREVIEW":
                case "STAMPTOOLS_NOTFORCONSTRUCTION":
                case "STAMPTOOLS_NOTTOSCALE":
                case "STAMPTOOLS_PRELIMINARY":
                case "STAMPTOOLS_REJECTED":
                    return StampTool.Factory.GetTool(takeoffInstance, toolsManager);

                //Markup Tool;
                case "MARKUPTOOLS_RECT":
                case "MARKUPTOOLS_CIRCLE":
                case "MARKUPTOOLS_TRI":
                case "MARKUPTOOLS_RECT_CLOUD":
                case "MARKUPTOOLS_CIRCLE_CLOUD":
                case "MARKUPTOOLS_TRI_CLOUD":
                case "MARKUPTOOLS_RECT_POLYCLOUD":
                case "MARKUPTOOLS_CIRCLE_POLYCLOUD":
                case "MARKUPTOOLS_TRI_POLYCLOUD":
                    return CalloutTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "TEXTTOOL":
                    return TextTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "ZOOM":
                     return ZoomTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "ZOOMRECT":
                    return ZoomRectTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TURNTABLE":
                    return TurntableTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "ORBIT":
                    return OrbitTool.Factory.GetTool(takeoffInstance, toolsManager);

                // The five shape tokens share a single LineShapeTool instance.
                case "SHAPETOOLS_ELLIPSE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPETOOLS_FREEHAND":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPETOOLS_LINE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPETOOLS_POLYLINE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPETOOLS_RECTANGLE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);

                //Models TakeOff Tool
                //Linear:
                case "TOKEN_TAKEOFFONECLICKLINEAR":
                    return LinearTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFPOLYLINELINEAR":
                    return PolylineInputTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFRECTANGLELINEAR":
                    return RectangleLinearTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                // Circle linear shares the one-click linear tool rather than having its own.
                case "TOKEN_TAKEOFFCIRCLELINEAR":
                    return LinearTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                //Area:
                case "TOKEN_TAKEOFFPOLYLINEAREA":
                    return PolylineAreaTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                // Rectangle and circle area share AreaTakeoffTool, while polyline area has its own
                // tool.
                case "TOKEN_TAKEOFFRECTANGLEAREA":
                    return AreaTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFCIRCLEAREA":
                    return AreaTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "TAKEOFFCOUNT":
                    return CountTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                //Backout:
                case "TOKEN_TAKEOFFPOLYLINEBACKOUT":
                    return PolylineBackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                // Rectangle, arc, circle and count backouts all share one BackoutTool instance.
                case "TOKEN_TAKEOFFRECTANGLEBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFARCBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFCIRCLEBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFCOUNTBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);

                // The custom scale token maps to a ViewerTool but has no Tool object, so callers
                // get null with viewerTool still set.
                case "CUSTOMSCALETOOL":
                    return null;

                case "TOKEN_POLYLINEZONE":
                    return PolylineZoneTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_RECTANGLEZONE":
                    return RectangleZoneTool.Factory.GetTool(takeoffInstance, toolsManager);
                default: break;
            }
            // Reached for any token that is not listed; viewerTool then holds its default value.
            return null;
        }
    }
}
