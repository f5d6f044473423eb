/*
 * Gathers survey table and column names as public string constants, each set to exactly its own
 * identifier, so that callers can name a table or column without repeating a literal.
 */
namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// The names of the survey tables and columns that the row wrappers map.
    /// </summary>
    public static class SurveyDataDictionary
    {
        public const string ACTIVE = "ACTIVE";
        /// <summary>
        /// FID_ columns hold the FID of a row in another table. SurveySession's attributes spell
        /// FID_FILE, FID_OPERATOR and FID_PROJECT as literals rather than through these constants,
        /// so the two must be kept in step.
        /// </summary>
        public const string FID_FILE = "FID_FILE";
        public const string FID_FROM_FIELD_POINT = "FID_FROM_FIELD_POINT";
        public const string FID_NETPLAN_LINE = "FID_NETPLAN_LINE";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_PROJECT = "FID_PROJECT";
        public const string FID_TO_FIELD_POINT = "FID_TO_FIELD_POINT";
        public const string FROM_E = "FROM_E";
        public const string FROM_FIELD_CODE = "FROM_FIELD_CODE";
        public const string FROM_IDENTIFIER = "FROM_IDENTIFIER";
        public const string FROM_N = "FROM_N";
        public const string FS = "FS";
        public const string ID_FROM_TYPE = "ID_FROM_TYPE";
        public const string ID_TO_TYPE = "ID_TO_TYPE";
        public const string OBSERVATION_MEAS = "OBSERVATION_MEAS";
        /// <summary>
        /// The TB_SUR_ names are tables, like TB_SUR_SESSION in SurveySession; the others are
        /// columns.
        /// </summary>
        public const string TB_SUR_CALC_PROJECT = "TB_SUR_CALC_PROJECT";
        public const string TB_SUR_CONTROL_DISTANCE = "TB_SUR_CONTROL_DISTANCE";
        public const string TO_E = "TO_E";
        public const string TO_FIELD_CODE = "TO_FIELD_CODE";
        public const string TO_IDENTIFIER = "TO_IDENTIFIER";
        public const string TO_N = "TO_N";
    }
}
