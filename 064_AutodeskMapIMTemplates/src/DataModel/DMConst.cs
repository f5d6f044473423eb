/*
 * Holds the table and column names of the feature group table and of its membership table as
 * nested constant classes. Code such as FeatureGroupList refers to them through a static using.
 */
namespace Autodesk.Map.IM.Templates.DataModel
{
    //
    // Consolidated data model constants helper classes for Templates plug-in
    //

    internal static class DMConst
    {
        // Constants
        internal static class TB_FEATURE_GROUP
        {
            // Field
            internal const string _Geometry = "GEOM";
            /// <summary>
            /// Same table name as FeatureGroupList.FEATURE_CLASS_NAME. _Pk is the column that
            /// membership rows point at through FID_FEATURE_GROUP.
            /// </summary>
            internal const string _Name = "TB_FEATURE_GROUP";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string FID_TEMPLATE = "FID_TEMPLATE";
            internal const string _Orientation = "ORIENTATION";
            internal const string _Pk = "FID";
            internal const string _Quality = "QUALITY";
            internal const string _Z = "Z";
            internal const string IS_MIRROR = "IS_MIRROR";
            internal const string SCALE_FACTOR = "SCALE_FACTOR";
            internal const string USER_FLAG = "USER_FLAG";
        }

        /// <summary>
        /// Each row links one feature, identified by F_CLASS_ID and FID_FEATURE, to a group through
        /// FID_FEATURE_GROUP.
        /// </summary>
        internal static class TB_FEATURE_GROUP_FEATURE
        {
            // Field
            internal const string _Name = "TB_FEATURE_GROUP_FEATURE";
            internal const string DATE_CREATION = "DATE_CREATION";
            internal const string F_CLASS_ID = "F_CLASS_ID";
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string FID_FEATURE_GROUP = "FID_FEATURE_GROUP";
            internal const string FID_TEMPLATE_FEATURE = "FID_TEMPLATE_FEATURE";
            internal const string _Pk = "FID";
            internal const string USER_FLAG = "USER_FLAG";
        }

    }
}
