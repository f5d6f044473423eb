/*
 * Maps viewer tool command strings to ViewerTool values and back, using two static dictionaries
 * filled once by the static constructor. The forward and reverse maps are built separately from
 * matching pairs, so a tool that is added or renamed needs an entry in both for round trips to
 * work. CommandStringToEnum and EnumToCommandString only read the maps. EnumToCommandString falls
 * back to "SELECT" for a tool with no entry, while CommandStringToEnum returns whatever
 * TryGetValue leaves on a miss.
 */
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Common
{
    public class ToolCommandConverter
    {
        /// <summary>
        /// Keys use the default string comparer, so matching is exact and case-sensitive: "select"
        /// or "Select" is not found.
        /// </summary>
        private static Dictionary<string, ViewerTool> mStringToEnumMap;
        /// <summary>
        /// Holds the same 50 pairs as the forward map, keyed the other way.
        /// </summary>
        private static Dictionary<ViewerTool, string> mEnumToStringMap;

        /// <summary>
        /// Runs once, before the first use of either lookup. Dictionary.Add throws
        /// ArgumentException on a repeated key, and an exception here surfaces as
        /// TypeInitializationException and leaves the class unusable afterwards, so each string and
        /// each tool may appear at most once in each map.
        /// </summary>
        static ToolCommandConverter()
        {
            mStringToEnumMap = new Dictionary<string, ViewerTool>();
            mEnumToStringMap = new Dictionary<ViewerTool, string>();

            // Navigation tools; ZOOMRECT is the command string for ZoomWindow, so a string need
            // not match its enum name.
            mStringToEnumMap.Add("SELECT", ViewerTool.Select);
            mStringToEnumMap.Add("PAN", ViewerTool.Pan);
            mStringToEnumMap.Add("ZOOM", ViewerTool.Zoom);
            mStringToEnumMap.Add("ZOOMRECT", ViewerTool.ZoomWindow);
            mStringToEnumMap.Add("ORBIT", ViewerTool.Orbit);
            mStringToEnumMap.Add("TURNTABLE", ViewerTool.Turntable);

            // Takeoff drawing tools. Most strings carry the TOKEN_ prefix, but TakeoffCount uses
            // "TAKEOFFCOUNT" without it, while its back-out uses "TOKEN_TAKEOFFCOUNTBACKOUT";
            // since lookup is exact, callers must send these strings verbatim.
            mStringToEnumMap.Add("TOKEN_TAKEOFFPOLYLINELINEAR", ViewerTool.TakeoffPolyLineLinear);
            mStringToEnumMap.Add("TOKEN_TAKEOFFONECLICKLINEAR", ViewerTool.TakeoffOneClickLinear);
            mStringToEnumMap.Add("TOKEN_TAKEOFFPOLYLINEAREA", ViewerTool.TakeoffPolyLineArea);
            mStringToEnumMap.Add("TOKEN_TAKEOFFPOLYLINEBACKOUT", ViewerTool.TakeoffPolylineBackOut);
            mStringToEnumMap.Add("TOKEN_TAKEOFFRECTANGLELINEAR", ViewerTool.TakeoffRectangleLinear);
            mStringToEnumMap.Add("TOKEN_TAKEOFFRECTANGLEAREA", ViewerTool.TakeoffRectangleArea);
            mStringToEnumMap.Add("TOKEN_TAKEOFFRECTANGLEBACKOUT", ViewerTool.TakeoffRectangleBackOut);
            mStringToEnumMap.Add("TOKEN_TAKEOFFARCBACKOUT", ViewerTool.TakeoffArcBackOut);
            mStringToEnumMap.Add("TOKEN_TAKEOFFCIRCLELINEAR", ViewerTool.TakeoffCircleLinear);
            mStringToEnumMap.Add("TOKEN_TAKEOFFCIRCLEAREA", ViewerTool.TakeoffCircleArea);
            mStringToEnumMap.Add("TOKEN_TAKEOFFCIRCLEBACKOUT", ViewerTool.TakeoffCircleBackOut);
            mStringToEnumMap.Add("TAKEOFFCOUNT", ViewerTool.TakeoffCount);
            mStringToEnumMap.Add("TOKEN_TAKEOFFCOUNTBACKOUT", ViewerTool.TakeoffCountBackOut);

            // Each shape string is SHAPE plus the enum suffix in upper case, e.g. ShapePolyLine
            // becomes SHAPEPOLYLINE.
            mStringToEnumMap.Add("SHAPELINE", ViewerTool.ShapeLine);
            mStringToEnumMap.Add("SHAPEPOLYLINE", ViewerTool.ShapePolyLine);
            mStringToEnumMap.Add("SHAPERECTANGLE", ViewerTool.ShapeRectangle);
            mStringToEnumMap.Add("SHAPEELLIPSE", ViewerTool.ShapeEllipse);
            mStringToEnumMap.Add("SHAPEFREEHAND", ViewerTool.ShapeFreehand);

            // Search, single-click automatic and model takeoff tools.
            mStringToEnumMap.Add("TOKEN_SEARCHTAKEOFF", ViewerTool.SearchTakeoff);
            mStringToEnumMap.Add("TOKEN_SINGLECLICKAUTOTAKEOFF", ViewerTool.SingleClickAutoTakeoff);
            mStringToEnumMap.Add("MODELTAKEOFFTOOL", ViewerTool.ModelTakeoffTool);

            //Polyline zone
            mStringToEnumMap.Add("TOKEN_POLYLINEZONE", ViewerTool.ZoneTakeOffPolylineArea);

            //Rectangle zone 
            mStringToEnumMap.Add("TOKEN_RECTANGLEZONE", ViewerTool.ZoneTakeOffRectangleArea); 


            mStringToEnumMap.Add("TEXTTOOL", ViewerTool.TextTool);

            // Callout and stamp strings drop the Shape prefix, so ShapeCallOut3 maps to CALLOUT3.
            // The map covers callouts 1 to 9 and stamps 1 to 7.
            mStringToEnumMap.Add("CALLOUT1", ViewerTool.ShapeCallOut1);
            mStringToEnumMap.Add("CALLOUT2", ViewerTool.ShapeCallOut2);
            mStringToEnumMap.Add("CALLOUT3", ViewerTool.ShapeCallOut3);
            mStringToEnumMap.Add("CALLOUT4", ViewerTool.ShapeCallOut4);
            mStringToEnumMap.Add("CALLOUT5", ViewerTool.ShapeCallOut5);
            mStringToEnumMap.Add("CALLOUT6", ViewerTool.ShapeCallOut6);
            mStringToEnumMap.Add("CALLOUT7", ViewerTool.ShapeCallOut7);
            mStringToEnumMap.Add("CALLOUT8", ViewerTool.ShapeCallOut8);
            mStringToEnumMap.Add("CALLOUT9", ViewerTool.ShapeCallOut9);

            
            mStringToEnumMap.Add("STAMP1", ViewerTool.ShapeStamp1);
            mStringToEnumMap.Add("STAMP2", ViewerTool.ShapeStamp2);
            mStringToEnumMap.Add("STAMP3", ViewerTool.ShapeStamp3);
            mStringToEnumMap.Add("STAMP4", ViewerTool.ShapeStamp4);
            mStringToEnumMap.Add("STAMP5", ViewerTool.ShapeStamp5);
            mStringToEnumMap.Add("STAMP6", ViewerTool.ShapeStamp6);
            mStringToEnumMap.Add("STAMP7", ViewerTool.ShapeStamp7);


            mStringToEnumMap.Add("DIMENSIONLENGTH", ViewerTool.DimensionLength);
            mStringToEnumMap.Add("DIMENSIONPOLYLINE", ViewerTool.DimensionPolyline);
            mStringToEnumMap.Add("DIMENSIONAREA", ViewerTool.DimensionArea);

            mStringToEnumMap.Add("CUSTOMSCALE", ViewerTool.CustomScale);

            // Reverse entries are listed in a different order from the forward ones, which does
            // not matter for dictionary lookup; what matters is that each pair here mirrors one
            // above.
            mEnumToStringMap.Add(ViewerTool.Select, "SELECT");
            mEnumToStringMap.Add(ViewerTool.Pan, "PAN");
            mEnumToStringMap.Add(ViewerTool.Zoom, "ZOOM");
            mEnumToStringMap.Add(ViewerTool.ZoomWindow, "ZOOMRECT");
            mEnumToStringMap.Add(ViewerTool.Orbit, "ORBIT");
            mEnumToStringMap.Add(ViewerTool.Turntable, "TURNTABLE");

            mEnumToStringMap.Add(ViewerTool.TakeoffPolyLineLinear, "TOKEN_TAKEOFFPOLYLINELINEAR");
            mEnumToStringMap.Add(ViewerTool.TakeoffOneClickLinear, "TOKEN_TAKEOFFONECLICKLINEAR");
            mEnumToStringMap.Add(ViewerTool.TakeoffPolyLineArea, "TOKEN_TAKEOFFPOLYLINEAREA");
            mEnumToStringMap.Add(ViewerTool.TakeoffPolylineBackOut, "TOKEN_TAKEOFFPOLYLINEBACKOUT");
            mEnumToStringMap.Add(ViewerTool.TakeoffRectangleLinear, "TOKEN_TAKEOFFRECTANGLELINEAR");
            mEnumToStringMap.Add(ViewerTool.TakeoffRectangleArea, "TOKEN_TAKEOFFRECTANGLEAREA");
            mEnumToStringMap.Add(ViewerTool.TakeoffRectangleBackOut, "TOKEN_TAKEOFFRECTANGLEBACKOUT");
            mEnumToStringMap.Add(ViewerTool.TakeoffArcBackOut, "TOKEN_TAKEOFFARCBACKOUT");
            mEnumToStringMap.Add(ViewerTool.TakeoffCircleLinear, "TOKEN_TAKEOFFCIRCLELINEAR");
            mEnumToStringMap.Add(ViewerTool.TakeoffCircleArea, "TOKEN_TAKEOFFCIRCLEAREA");
            mEnumToStringMap.Add(ViewerTool.TakeoffCircleBackOut, "TOKEN_TAKEOFFCIRCLEBACKOUT");
            mEnumToStringMap.Add(ViewerTool.TakeoffCount, "TAKEOFFCOUNT");
            mEnumToStringMap.Add(ViewerTool.TakeoffCountBackOut, "TOKEN_TAKEOFFCOUNTBACKOUT");

            mEnumToStringMap.Add(ViewerTool.ShapeLine, "SHAPELINE");
            mEnumToStringMap.Add(ViewerTool.ShapePolyLine, "SHAPEPOLYLINE");
            mEnumToStringMap.Add(ViewerTool.ShapeRectangle, "SHAPERECTANGLE");
            mEnumToStringMap.Add(ViewerTool.ShapeEllipse, "SHAPEELLIPSE");
            mEnumToStringMap.Add(ViewerTool.ShapeFreehand, "SHAPEFREEHAND");

            mEnumToStringMap.Add(ViewerTool.TextTool, "TEXTTOOL");
            
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut1, "CALLOUT1");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut2, "CALLOUT2");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut3, "CALLOUT3");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut4, "CALLOUT4");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut5, "CALLOUT5");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut6, "CALLOUT6");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut7, "CALLOUT7");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut8, "CALLOUT8");
            mEnumToStringMap.Add(ViewerTool.ShapeCallOut9, "CALLOUT9");

            mEnumToStringMap.Add(ViewerTool.ShapeStamp1, "STAMP1");
            mEnumToStringMap.Add(ViewerTool.ShapeStamp2, "STAMP2");
            mEnumToStringMap.Add(ViewerTool.ShapeStamp3, "STAMP3");
            mEnumToStringMap.Add(ViewerTool.ShapeStamp4, "STAMP4");
            mEnumToStringMap.Add(ViewerTool.ShapeStamp5, "STAMP5");
            mEnumToStringMap.Add(ViewerTool.ShapeStamp6, "STAMP6");
            mEnumToStringMap.Add(ViewerTool.ShapeStamp7, "STAMP7");

            mEnumToStringMap.Add(ViewerTool.DimensionLength, "DIMENSIONLENGTH");
            mEnumToStringMap.Add(ViewerTool.DimensionPolyline, "DIMENSIONPOLYLINE");
            mEnumToStringMap.Add(ViewerTool.DimensionArea, "DIMENSIONAREA");

            mEnumToStringMap.Add(ViewerTool.SearchTakeoff, "TOKEN_SEARCHTAKEOFF");
            mEnumToStringMap.Add(ViewerTool.SingleClickAutoTakeoff, "TOKEN_SINGLECLICKAUTOTAKEOFF");
            mEnumToStringMap.Add(ViewerTool.ModelTakeoffTool, "MODELTAKEOFFTOOL");

            mEnumToStringMap.Add(ViewerTool.CustomScale, "CUSTOMSCALE");

            //Polyline zone
            mEnumToStringMap.Add(ViewerTool.ZoneTakeOffPolylineArea, "TOKEN_POLYLINEZONE");

            //Rectangle zone
            mEnumToStringMap.Add(ViewerTool.ZoneTakeOffRectangleArea, "TOKEN_RECTANGLEZONE"); 
        }

        /// <summary>
        /// Looks up a command string; e.g. "PAN" returns ViewerTool.Pan. On a miss TryGetValue
        /// writes default(ViewerTool) into retVal, replacing the Select assigned below, so an
        /// unknown string returns the enum's zero value. A null argument makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public static ViewerTool CommandStringToEnum(string str)
        {
            ViewerTool retVal = ViewerTool.Select;

            mStringToEnumMap.TryGetValue(str, out retVal);

            return retVal;
        }

        /// <summary>
        /// Looks up a tool's command string; e.g. ViewerTool.Orbit returns "ORBIT".
        /// </summary>
        public static string EnumToCommandString(ViewerTool tool)
        {
            string result = "SELECT";

            // On a miss TryGetValue sets result to null, so the fallback is assigned again here;
            // any tool without an entry yields "SELECT", the same string as ViewerTool.Select.
            if (!mEnumToStringMap.TryGetValue(tool, out result))
            {
                result = "SELECT";
            }

            return result;
        }
    }
}
