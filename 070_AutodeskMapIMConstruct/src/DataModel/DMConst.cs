/*
 * Holds table and column names for the CONSTRUCT feature classes, one nested class per table;
 * CogoUpdatePlugIn.IsCoGoFeatureClass compares feature class names against each _Name.
 */
namespace Autodesk.Map.IM.Construct.DataModel
{
    internal static class DMConst
    {
        internal static class CONSTRUCT
        {
            /// <summary>
            /// That comparison ignores case and applies only when the CoGo data model code is
            /// present and the class is not a polygon.
            /// </summary>
            internal const string _Name = "CONSTRUCT";
            /// <summary>
            /// All four tables use the same primary key name, FID.
            /// </summary>
            internal const string _Pk = "FID";
        }

        internal static class CONSTRUCT_LINES
        {
            internal const string _Name = "CONSTRUCT_LINES";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Length = "LENGTH";

            internal const string DESCRIPTION = "DESCRIPTION";
            /// <summary>
            /// Lines, markers and points each carry FID_PARENT; CONSTRUCT itself does not.
            /// </summary>
            internal const string FID_PARENT = "FID_PARENT";
        }

        internal static class CONSTRUCT_MARKERS
        {
            internal const string _Name = "CONSTRUCT_MARKERS";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string DESCRIPTION = "DESCRIPTION";
            internal const string FID_PARENT = "FID_PARENT";
        }

        internal static class CONSTRUCT_POINTS
        {
            internal const string _Name = "CONSTRUCT_POINTS";
            internal const string _Pk = "FID";
            internal const string _Geometry = "GEOM";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string DESCRIPTION = "DESCRIPTION";
            /// <summary>
            /// This is the only numeric member; the rest are strings.
            /// </summary>
            internal const long _LabelDefId = 700;
            internal const string FID_PARENT = "FID_PARENT";
        }
    }
}
