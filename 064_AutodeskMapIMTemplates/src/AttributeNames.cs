namespace Autodesk.Map.IM.Templates
{
    /// <summary>
    /// Static class to hold all attribute names
    /// </summary>
    internal static class AttributeNames
    {
        /// <summary>
        /// Attribute names are kept in one place so every reader and writer of template attributes
        /// uses the same text. The fields are static but not readonly, so any code in the assembly
        /// can reassign them, and later lookups then use the new name.
        /// </summary>
        internal static string ATTR_ORIENTATION = "ORIENTATION";

        /// <summary>
        /// Label feature class
        /// </summary>
        internal static class LabelFeatureClass
        {
            /// <summary>
            /// label definition id
            /// </summary>
            internal static string ATTR_LABEL_DEF_ID = "LABEL_DEF_ID";
            /// <summary>
            /// parent featureid
            /// </summary>
            internal static string ATTR_FID_PARENT = "FID_PARENT";
        }

        /// <summary>
        /// logical toplogy conncetivitity class
        /// </summary>
        internal static class LogicalToplogyConnectivtyClass
        {
            /// <summary>
            /// from featureid
            /// </summary>
            internal static string ATTR_FID_FROM = "FID_FROM";
            /// <summary>
            /// to featureid
            /// </summary>
            internal static string ATTR_FID_TO = "FID_TO";
        }
    }
}
