/*
 * Translates string tool tokens into ViewerTool values and into shared Tool instances. The static
 * constructor fills the token table once. GetIdentify searches that table backwards from a
 * ViewerTool to its token. GetTool does both lookups at once: it sets viewerTool from the table
 * and returns the cached tool of the matching factory from its switch. Several tokens share one
 * tool instance (all stamps, all callouts, all shapes, and some linear, area and backout tokens),
 * so the ViewerTool output is what tells them apart. CUSTOMSCALE maps to a ViewerTool but to no
 * Tool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Core.ADRTools
{
    internal class ToolFactory
    {
        /// <summary>
        /// The tokens are those the commands hand to ChangeActiveTool, and the viewer tools those of
        /// ToolCommandConverter. Every key here must also be a case in GetTool for the token to yield a tool; the two
        /// lists are kept in step by hand.
        /// </summary>
        static Dictionary<string, ViewerTool> mToolTokenToToolMap ;

        /// <summary>
        /// A static constructor runs once before first use. Dictionary.Add throws ArgumentException
        /// on a repeated key, so a duplicate token here would make the type fail to initialize.
        /// </summary>
        static ToolFactory()
        {
            mToolTokenToToolMap = new Dictionary<string, ViewerTool>();
            mToolTokenToToolMap.Add("SELECT", ViewerTool.Select);
            mToolTokenToToolMap.Add("PAN", ViewerTool.Pan);
            mToolTokenToToolMap.Add("ZOOM", ViewerTool.Zoom);
            // Tokens are separate strings from the tools' own mIdentify values: ZOOMRECT yields
            // ZoomRectTool, whose identify is ZOOMRECTTOOL.
            mToolTokenToToolMap.Add("ZOOMRECT", ViewerTool.ZoomWindow);
            mToolTokenToToolMap.Add("ORBIT", ViewerTool.Orbit);
            mToolTokenToToolMap.Add("TURNTABLE", ViewerTool.Turntable);
            //Models TakeOff Tool
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFPOLYLINELINEAR", ViewerTool.TakeoffPolyLineLinear);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFONECLICKLINEAR", ViewerTool.TakeoffOneClickLinear);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFPOLYLINEAREA", ViewerTool.TakeoffPolyLineArea);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFPOLYLINEBACKOUT", ViewerTool.TakeoffPolylineBackOut);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFRECTANGLELINEAR", ViewerTool.TakeoffRectangleLinear);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFRECTANGLEAREA", ViewerTool.TakeoffRectangleArea);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFRECTANGLEBACKOUT", ViewerTool.TakeoffRectangleBackOut);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFARCBACKOUT", ViewerTool.TakeoffArcBackOut);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCIRCLELINEAR", ViewerTool.TakeoffCircleLinear);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCIRCLEAREA", ViewerTool.TakeoffCircleArea);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCIRCLEBACKOUT", ViewerTool.TakeoffCircleBackOut);
            // This token has no TOKEN_ prefix, unlike its neighbours. Lookups use the default
            // ordinal, case-sensitive comparer, so callers must pass the exact spelling.
            mToolTokenToToolMap.Add("TAKEOFFCOUNT", ViewerTool.TakeoffCount);
            mToolTokenToToolMap.Add("TOKEN_TAKEOFFCOUNTBACKOUT", ViewerTool.TakeoffCountBackOut);

            //Shape Tool
            mToolTokenToToolMap.Add("SHAPELINE", ViewerTool.ShapeLine);
            mToolTokenToToolMap.Add("SHAPEPOLYLINE", ViewerTool.ShapePolyLine);
            mToolTokenToToolMap.Add("SHAPERECTANGLE", ViewerTool.ShapeRectangle);
            mToolTokenToToolMap.Add("SHAPEELLIPSE", ViewerTool.ShapeEllipse);
            mToolTokenToToolMap.Add("SHAPEFREEHAND", ViewerTool.ShapeFreehand);
            //Text Tool
            mToolTokenToToolMap.Add("TEXTTOOL", ViewerTool.TextTool);

            mToolTokenToToolMap.Add("CALLOUT1", ViewerTool.ShapeCallOut1);
            mToolTokenToToolMap.Add("CALLOUT2", ViewerTool.ShapeCallOut2);
            mToolTokenToToolMap.Add("CALLOUT3", ViewerTool.ShapeCallOut3);

            mToolTokenToToolMap.Add("CALLOUT4", ViewerTool.ShapeCallOut4);
            mToolTokenToToolMap.Add("CALLOUT5", ViewerTool.ShapeCallOut5);
            mToolTokenToToolMap.Add("CALLOUT6", ViewerTool.ShapeCallOut6);


            mToolTokenToToolMap.Add("CALLOUT7", ViewerTool.ShapeCallOut7);
            mToolTokenToToolMap.Add("CALLOUT8", ViewerTool.ShapeCallOut8);
            mToolTokenToToolMap.Add("CALLOUT9", ViewerTool.ShapeCallOut9);

            //Stamp Tool
            mToolTokenToToolMap.Add("STAMP1", ViewerTool.ShapeStamp1);
            mToolTokenToToolMap.Add("STAMP2", ViewerTool.ShapeStamp2);
            mToolTokenToToolMap.Add("STAMP3", ViewerTool.ShapeStamp3);
            mToolTokenToToolMap.Add("STAMP4", ViewerTool.ShapeStamp4);
            mToolTokenToToolMap.Add("STAMP5", ViewerTool.ShapeStamp5);
            mToolTokenToToolMap.Add("STAMP6", ViewerTool.ShapeStamp6);
            mToolTokenToToolMap.Add("STAMP7", ViewerTool.ShapeStamp7);

            //Auto takeoff
            mToolTokenToToolMap.Add("TOKEN_SEARCHTAKEOFF", ViewerTool.SearchTakeoff);
            mToolTokenToToolMap.Add("TOKEN_SINGLECLICKAUTOTAKEOFF", ViewerTool.SingleClickAutoTakeoff);

            //New ModelTakeoffTool;
            mToolTokenToToolMap.Add("MODELTAKEOFFTOOL", ViewerTool.ModelTakeoffTool);


            // Mapped to a viewer tool, but GetTool returns null for this token.
            mToolTokenToToolMap.Add("CUSTOMSCALE", ViewerTool.CustomScale);


            //Zone tool
            mToolTokenToToolMap.Add("TOKEN_POLYLINEZONE", ViewerTool.ZoneTakeOffPolylineArea);
            // Zone tokens map to the ZoneTakeOff viewer tools; GetTool returns the zone tool
            // classes for them.
            mToolTokenToToolMap.Add("TOKEN_RECTANGLEZONE", ViewerTool.ZoneTakeOffRectangleArea);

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
        /// <summary>
        /// The token of a viewer tool (the first one that maps to it), or null.
        /// </summary>
        internal static string GetIdentify(ViewerTool viewerTool)
        {
            // Linear scan of the table. Each ViewerTool in the table has exactly one token, so the
            // first match is the only match.
            foreach (KeyValuePair<string, ViewerTool> pair in mToolTokenToToolMap)
            {
                if (pair.Value == viewerTool)
                {
                    return pair.Key;
                }
            }
            // Reached for any ViewerTool value that has no entry in the table.
            return null;
        }

        internal static Tool GetTool(string identify, int index, ITakeoffInstance takeoffInstance, ToolsManager toolsManager, out ViewerTool viewerTool)
        {
            // An unknown token leaves viewerTool at default(ViewerTool), and the switch still
            // runs. A null identify makes TryGetValue throw ArgumentNullException.
            mToolTokenToToolMap.TryGetValue(identify, out viewerTool);
            switch (identify)
            {
                case "SELECT":
                    return SelectTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "PAN":
                    return PanTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "TOKEN_SEARCHTAKEOFF":
                    return SearchTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "TOKEN_SINGLECLICKAUTOTAKEOFF":
                    return SingleClickAutoTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "MODELTAKEOFFTOOL":
                    return ModelTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                //Stamp Tool
                case "STAMP1":
                // All seven stamp tokens return the same StampTool instance; only viewerTool tells
                // them apart.
                case "STAMP2":
                case "STAMP3":
                case "STAMP4":
                case "STAMP5":
                case "STAMP6":
                case "STAMP7":
                    return StampTool.Factory.GetTool(takeoffInstance, toolsManager);

                //Markup Tool;
                case "CALLOUT1":
                // All nine callout tokens share one CalloutTool instance.
                case "CALLOUT2":
                case "CALLOUT3":
                case "CALLOUT4":
                case "CALLOUT5":
                case "CALLOUT6":
                case "CALLOUT7":
                case "CALLOUT8":
                case "CALLOUT9":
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

                // All five shape tokens resolve to the same LineShapeTool instance.
                case "SHAPEELLIPSE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPEFREEHAND":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPELINE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPEPOLYLINE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "SHAPERECTANGLE":
                    return LineShapeTool.Factory.GetTool(takeoffInstance, toolsManager);

                //Models TakeOff Tool
                //Linear:
                case "TOKEN_TAKEOFFONECLICKLINEAR":
                    // One-click and circle linear share LinearTakeoffTool, while polyline linear
                    // gets PolylineInputTakeoffTool with its line/arc and segment modes.
                    return LinearTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFPOLYLINELINEAR":
                    return PolylineInputTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFRECTANGLELINEAR":
                    return RectangleLinearTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFCIRCLELINEAR":
                    return LinearTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                //Area:
                case "TOKEN_TAKEOFFPOLYLINEAREA":
                    return PolylineAreaTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFRECTANGLEAREA":
                    // Rectangle and circle area share AreaTakeoffTool; polyline area has its own
                    // tool.
                    return AreaTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFCIRCLEAREA":
                    return AreaTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "TAKEOFFCOUNT":
                    return CountTakeoffTool.Factory.GetTool(takeoffInstance, toolsManager);
                //Backout:
                case "TOKEN_TAKEOFFPOLYLINEBACKOUT":
                    return PolylineBackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                // Rectangle, arc, circle and count backouts all share BackoutTool; polyline
                // backout has its own tool.
                case "TOKEN_TAKEOFFRECTANGLEBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFARCBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFCIRCLEBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_TAKEOFFCOUNTBACKOUT":
                    return BackoutTool.Factory.GetTool(takeoffInstance, toolsManager);

                case "CUSTOMSCALE":
                    // The caller still receives ViewerTool.CustomScale through viewerTool, but
                    // gets no Tool.
                    return null;

                case "TOKEN_POLYLINEZONE":
                    return PolylineZoneTool.Factory.GetTool(takeoffInstance, toolsManager);
                case "TOKEN_RECTANGLEZONE":
                    return RectangleZoneTool.Factory.GetTool(takeoffInstance, toolsManager);
                // Unknown tokens fall through and return null.
                default: break;
            }
            return null;
        }
    }
}
