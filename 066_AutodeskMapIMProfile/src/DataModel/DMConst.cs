/*
 * Holds the table and column names of the profile data model as string constants, one nested
 * static class per table, so code that reads or writes those tables can use a member instead of a
 * literal. Each nested class gives the table name in _Name and its key column in _Pk, followed by
 * its attribute columns. The three _TPL classes repeat the column sets of the definition, detail
 * and sub-detail classes under other table names. Being const, every value is embedded in the
 * calling code at compile time.
 */
using System;

namespace Autodesk.Map.IM.Profile.DataModel
{
    #region Table Name And Column Name

    /// <summary>
    /// A top-level class with no access modifier is internal, so the public nested classes are
    /// reachable only inside this assembly. Every member is const, so nothing here holds state or
    /// needs initialising.
    /// </summary>
    static class DMConst
    {
        /// <summary>
        /// Profile table: unlike the definition, detail and sub-detail tables, it is keyed by FID
        /// and carries a GEOM geometry column.
        /// </summary>
        public static class TB_PROFILE
        {
            /// <summary>
            /// In every nested class _Name holds the same text as the class name, so the class name
            /// can be read as the table name.
            /// </summary>
            public const String _Name = "TB_PROFILE";
            /// <summary>
            /// Key column names differ between tables (FID here and in the axis table, ID in the
            /// definition, detail and sub-detail tables), so key lookups must take the name from
            /// _Pk of the table in hand.
            /// </summary>
            public const String _Pk = "FID";
            public const String _Geometry = "GEOM";
            public const String _Orientation = "ORIENTATION";
            public const String _Quality = "QUALITY";
            public const String _Z = "Z";

            /// <summary>
            /// DISTANCE_ORIGIN, SCALE_FACTOR_HEIGHT, SCALE_FACTOR_LENGTH, USER_ID and Z_ORIGIN also
            /// appear in TB_PROFILE_DEFINITION with the same strings, but they are separate
            /// constants, so renaming one leaves the other unchanged.
            /// </summary>
            public const string DISTANCE_ORIGIN = "DISTANCE_ORIGIN";
            /// <summary>
            /// This column name holds a definition id, yet the definition table's own key column is
            /// ID, not PROFILE_DEFINITION_ID.
            /// </summary>
            public const string PROFILE_DEFINITION_ID = "PROFILE_DEFINITION_ID";
            public const string PROFILE_TITLE = "PROFILE_TITLE";
            public const string SCALE_FACTOR_HEIGHT = "SCALE_FACTOR_HEIGHT";
            public const string SCALE_FACTOR_LENGTH = "SCALE_FACTOR_LENGTH";
            public const string USER_ID = "USER_ID";
            public const string Z_ORIGIN = "Z_ORIGIN";
        }

        /// <summary>
        /// Axis table, keyed by FID with a GEOM column like TB_PROFILE, plus a LENGTH column.
        /// </summary>
        public static class TB_PROFILE_AXIS
        {
            public const String _Name = "TB_PROFILE_AXIS";
            public const String _Pk = "FID";
            public const String _Geometry = "GEOM";
            public const String _Length = "LENGTH";

            public const string AUTO_CREATED = "AUTO_CREATED";
            /// <summary>
            /// Only the column name is declared here; nothing in this class ties it to TB_PROFILE
            /// or its FID key.
            /// </summary>
            public const string FID_PROFILE = "FID_PROFILE";
        }

        /// <summary>
        /// Definition table, keyed by ID and without geometry; its seven columns besides the key
        /// match TB_PRO_DEFINITION_TPL one for one.
        /// </summary>
        public static class TB_PROFILE_DEFINITION
        {
            public const String _Name = "TB_PROFILE_DEFINITION";
            public const String _Pk = "ID";

            public const string ACTIVE = "ACTIVE";
            public const string DEFINITION_TITLE = "DEFINITION_TITLE";
            public const string DISTANCE_ORIGIN = "DISTANCE_ORIGIN";
            public const string SCALE_FACTOR_HEIGHT = "SCALE_FACTOR_HEIGHT";
            public const string SCALE_FACTOR_LENGTH = "SCALE_FACTOR_LENGTH";
            public const string USER_ID = "USER_ID";
            public const string Z_ORIGIN = "Z_ORIGIN";
        }

        /// <summary>
        /// Detail table keyed by ID; its column list matches TB_PRO_DETAIL_TPL member for member,
        /// so adding or renaming a column here leaves the template class out of step unless it is
        /// changed too.
        /// </summary>
        public static class TB_PROFILE_DETAIL
        {
            public const String _Name = "TB_PROFILE_DETAIL";
            public const String _Pk = "ID";

            public const string DETAIL_TITLE = "DETAIL_TITLE";
            public const string DISTANCE_ATTRIBUTE = "DISTANCE_ATTRIBUTE";
            public const string F_CLASS_NAME_MAIN = "F_CLASS_NAME_MAIN";
            public const string F_CLASS_NAME_PROFILE = "F_CLASS_NAME_PROFILE";
            public const string FEAT_CONN_LINE_ATTR_1 = "FEAT_CONN_LINE_ATTR_1";
            public const string FEAT_CONN_LINE_F_CLASS_NAME = "FEAT_CONN_LINE_F_CLASS_NAME";
            public const string FEAT_CONN_LINE_VALUE_1 = "FEAT_CONN_LINE_VALUE_1";
            /// <summary>
            /// The LOCAL_EASTING and LOCAL_NORTHING columns come in two numbered pairs, each
            /// easting with an _ADD_WIDTH companion and each northing with an _ADD_HEIGHT
            /// companion; the same eight names recur in the sub-detail and both template detail
            /// classes.
            /// </summary>
            public const string LOCAL_EASTING_1 = "LOCAL_EASTING_1";
            public const string LOCAL_EASTING_1_ADD_WIDTH = "LOCAL_EASTING_1_ADD_WIDTH";
            public const string LOCAL_EASTING_2 = "LOCAL_EASTING_2";
            public const string LOCAL_EASTING_2_ADD_WIDTH = "LOCAL_EASTING_2_ADD_WIDTH";
            public const string LOCAL_NORTHING_1 = "LOCAL_NORTHING_1";
            public const string LOCAL_NORTHING_1_ADD_HEIGHT = "LOCAL_NORTHING_1_ADD_HEIGHT";
            public const string LOCAL_NORTHING_2 = "LOCAL_NORTHING_2";
            public const string LOCAL_NORTHING_2_ADD_HEIGHT = "LOCAL_NORTHING_2_ADD_HEIGHT";
            public const string POLYGON_NEXT_PT_F_CLASS_NAME = "POLYGON_NEXT_PT_F_CLASS_NAME";
            public const string POLYGON_NEXT_PT_HEIGHT = "POLYGON_NEXT_PT_HEIGHT";
            public const string POLYGON_NEXT_PT_WHERE_CLAUSE = "POLYGON_NEXT_PT_WHERE_CLAUSE";
            public const string PROFILE_DEFINITION_ID = "PROFILE_DEFINITION_ID";
            public const string REPEATED_DISTANCE = "REPEATED_DISTANCE";
            public const string REPEATED_ELEVATION = "REPEATED_ELEVATION";
            public const string SELECT_STATEMENT_GEOM_MAIN = "SELECT_STATEMENT_GEOM_MAIN";
            /// <summary>
            /// SET_ATTRIBUTE_n and SET_VALUE_n run from 1 to 5 and share their suffix number, for
            /// example SET_ATTRIBUTE_3 with SET_VALUE_3; the sub-detail tables define only the
            /// first pair.
            /// </summary>
            public const string SET_ATTRIBUTE_1 = "SET_ATTRIBUTE_1";
            public const string SET_ATTRIBUTE_2 = "SET_ATTRIBUTE_2";
            public const string SET_ATTRIBUTE_3 = "SET_ATTRIBUTE_3";
            public const string SET_ATTRIBUTE_4 = "SET_ATTRIBUTE_4";
            public const string SET_ATTRIBUTE_5 = "SET_ATTRIBUTE_5";
            public const string SET_VALUE_1 = "SET_VALUE_1";
            public const string SET_VALUE_2 = "SET_VALUE_2";
            public const string SET_VALUE_3 = "SET_VALUE_3";
            public const string SET_VALUE_4 = "SET_VALUE_4";
            public const string SET_VALUE_5 = "SET_VALUE_5";
            public const string USER_ID = "USER_ID";
            public const string VERT_CONN_LINE_ATTR_1 = "VERT_CONN_LINE_ATTR_1";
            public const string VERT_CONN_LINE_F_CLASS_NAME = "VERT_CONN_LINE_F_CLASS_NAME";
            public const string VERT_CONN_LINE_ORIGIN_OFFSET = "VERT_CONN_LINE_ORIGIN_OFFSET";
            public const string VERT_CONN_LINE_VALUE_1 = "VERT_CONN_LINE_VALUE_1";
            public const string WHERE_CLAUSE_MAIN = "WHERE_CLAUSE_MAIN";
        }

        /// <summary>
        /// Sub-detail table keyed by ID; PROFILE_DETAIL_ID names a column for a detail id, while
        /// the detail table's own key column is ID.
        /// </summary>
        public static class TB_PROFILE_SUB_DETAIL
        {
            public const String _Name = "TB_PROFILE_SUB_DETAIL";
            public const String _Pk = "ID";

            public const string F_CLASS_NAME_PROFILE = "F_CLASS_NAME_PROFILE";
            public const string LABEL_DEF_ID = "LABEL_DEF_ID";
            public const string LOCAL_EASTING_1 = "LOCAL_EASTING_1";
            public const string LOCAL_EASTING_1_ADD_WIDTH = "LOCAL_EASTING_1_ADD_WIDTH";
            public const string LOCAL_EASTING_2 = "LOCAL_EASTING_2";
            public const string LOCAL_EASTING_2_ADD_WIDTH = "LOCAL_EASTING_2_ADD_WIDTH";
            public const string LOCAL_NORTHING_1 = "LOCAL_NORTHING_1";
            public const string LOCAL_NORTHING_1_ADD_HEIGHT = "LOCAL_NORTHING_1_ADD_HEIGHT";
            public const string LOCAL_NORTHING_2 = "LOCAL_NORTHING_2";
            public const string LOCAL_NORTHING_2_ADD_HEIGHT = "LOCAL_NORTHING_2_ADD_HEIGHT";
            public const string PROFILE_DETAIL_ID = "PROFILE_DETAIL_ID";
            public const string SET_ATTRIBUTE_1 = "SET_ATTRIBUTE_1";
            public const string SET_VALUE_1 = "SET_VALUE_1";
            public const string SUB_DETAIL_TITLE = "SUB_DETAIL_TITLE";
            public const string USER_ID = "USER_ID";
        }

        /// <summary>
        /// Template counterpart of TB_PROFILE_DEFINITION with the same column strings; only _Name
        /// tells the two apart at run time.
        /// </summary>
        public static class TB_PRO_DEFINITION_TPL
        {
            public const String _Name = "TB_PRO_DEFINITION_TPL";
            public const String _Pk = "ID";

            public const string ACTIVE = "ACTIVE";
            public const string DEFINITION_TITLE = "DEFINITION_TITLE";
            public const string DISTANCE_ORIGIN = "DISTANCE_ORIGIN";
            public const string SCALE_FACTOR_HEIGHT = "SCALE_FACTOR_HEIGHT";
            public const string SCALE_FACTOR_LENGTH = "SCALE_FACTOR_LENGTH";
            public const string USER_ID = "USER_ID";
            public const string Z_ORIGIN = "Z_ORIGIN";
        }

        /// <summary>
        /// Template counterpart of TB_PROFILE_DETAIL with identical column strings, so switching
        /// between the two classes changes only the table name used.
        /// </summary>
        public static class TB_PRO_DETAIL_TPL
        {
            public const String _Name = "TB_PRO_DETAIL_TPL";
            public const String _Pk = "ID";

            public const string DETAIL_TITLE = "DETAIL_TITLE";
            public const string DISTANCE_ATTRIBUTE = "DISTANCE_ATTRIBUTE";
            public const string F_CLASS_NAME_MAIN = "F_CLASS_NAME_MAIN";
            public const string F_CLASS_NAME_PROFILE = "F_CLASS_NAME_PROFILE";
            public const string FEAT_CONN_LINE_ATTR_1 = "FEAT_CONN_LINE_ATTR_1";
            public const string FEAT_CONN_LINE_F_CLASS_NAME = "FEAT_CONN_LINE_F_CLASS_NAME";
            public const string FEAT_CONN_LINE_VALUE_1 = "FEAT_CONN_LINE_VALUE_1";
            public const string LOCAL_EASTING_1 = "LOCAL_EASTING_1";
            public const string LOCAL_EASTING_1_ADD_WIDTH = "LOCAL_EASTING_1_ADD_WIDTH";
            public const string LOCAL_EASTING_2 = "LOCAL_EASTING_2";
            public const string LOCAL_EASTING_2_ADD_WIDTH = "LOCAL_EASTING_2_ADD_WIDTH";
            public const string LOCAL_NORTHING_1 = "LOCAL_NORTHING_1";
            public const string LOCAL_NORTHING_1_ADD_HEIGHT = "LOCAL_NORTHING_1_ADD_HEIGHT";
            public const string LOCAL_NORTHING_2 = "LOCAL_NORTHING_2";
            public const string LOCAL_NORTHING_2_ADD_HEIGHT = "LOCAL_NORTHING_2_ADD_HEIGHT";
            public const string POLYGON_NEXT_PT_F_CLASS_NAME = "POLYGON_NEXT_PT_F_CLASS_NAME";
            public const string POLYGON_NEXT_PT_HEIGHT = "POLYGON_NEXT_PT_HEIGHT";
            public const string POLYGON_NEXT_PT_WHERE_CLAUSE = "POLYGON_NEXT_PT_WHERE_CLAUSE";
            public const string PROFILE_DEFINITION_ID = "PROFILE_DEFINITION_ID";
            public const string REPEATED_DISTANCE = "REPEATED_DISTANCE";
            public const string REPEATED_ELEVATION = "REPEATED_ELEVATION";
            public const string SELECT_STATEMENT_GEOM_MAIN = "SELECT_STATEMENT_GEOM_MAIN";
            public const string SET_ATTRIBUTE_1 = "SET_ATTRIBUTE_1";
            public const string SET_ATTRIBUTE_2 = "SET_ATTRIBUTE_2";
            public const string SET_ATTRIBUTE_3 = "SET_ATTRIBUTE_3";
            public const string SET_ATTRIBUTE_4 = "SET_ATTRIBUTE_4";
            public const string SET_ATTRIBUTE_5 = "SET_ATTRIBUTE_5";
            public const string SET_VALUE_1 = "SET_VALUE_1";
            public const string SET_VALUE_2 = "SET_VALUE_2";
            public const string SET_VALUE_3 = "SET_VALUE_3";
            public const string SET_VALUE_4 = "SET_VALUE_4";
            public const string SET_VALUE_5 = "SET_VALUE_5";
            public const string USER_ID = "USER_ID";
            public const string VERT_CONN_LINE_ATTR_1 = "VERT_CONN_LINE_ATTR_1";
            public const string VERT_CONN_LINE_F_CLASS_NAME = "VERT_CONN_LINE_F_CLASS_NAME";
            public const string VERT_CONN_LINE_ORIGIN_OFFSET = "VERT_CONN_LINE_ORIGIN_OFFSET";
            public const string VERT_CONN_LINE_VALUE_1 = "VERT_CONN_LINE_VALUE_1";
            public const string WHERE_CLAUSE_MAIN = "WHERE_CLAUSE_MAIN";
        }

        /// <summary>
        /// Template counterpart of TB_PROFILE_SUB_DETAIL, again differing only in _Name.
        /// </summary>
        public static class TB_PRO_SUB_DETAIL_TPL
        {
            public const String _Name = "TB_PRO_SUB_DETAIL_TPL";
            public const String _Pk = "ID";

            public const string F_CLASS_NAME_PROFILE = "F_CLASS_NAME_PROFILE";
            public const string LABEL_DEF_ID = "LABEL_DEF_ID";
            public const string LOCAL_EASTING_1 = "LOCAL_EASTING_1";
            public const string LOCAL_EASTING_1_ADD_WIDTH = "LOCAL_EASTING_1_ADD_WIDTH";
            public const string LOCAL_EASTING_2 = "LOCAL_EASTING_2";
            public const string LOCAL_EASTING_2_ADD_WIDTH = "LOCAL_EASTING_2_ADD_WIDTH";
            public const string LOCAL_NORTHING_1 = "LOCAL_NORTHING_1";
            public const string LOCAL_NORTHING_1_ADD_HEIGHT = "LOCAL_NORTHING_1_ADD_HEIGHT";
            public const string LOCAL_NORTHING_2 = "LOCAL_NORTHING_2";
            public const string LOCAL_NORTHING_2_ADD_HEIGHT = "LOCAL_NORTHING_2_ADD_HEIGHT";
            public const string PROFILE_DETAIL_ID = "PROFILE_DETAIL_ID";
            public const string SET_ATTRIBUTE_1 = "SET_ATTRIBUTE_1";
            public const string SET_VALUE_1 = "SET_VALUE_1";
            public const string SUB_DETAIL_TITLE = "SUB_DETAIL_TITLE";
            public const string USER_ID = "USER_ID";
        }
    }
    #endregion Table Name And Column Name
}
