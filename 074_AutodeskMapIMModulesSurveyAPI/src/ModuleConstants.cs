namespace Autodesk.Map.IM.Modules.Survey.API
{
    /// <summary>
    /// The survey topic constants.
    /// </summary>
    public class SurveyTopic
    {
        /// <summary>
        /// The TB survey topic which includes items in presentation
        /// </summary>
        public const string TB_SURVEY = "TB SURVEY";

        /// <summary>
        /// The TB survey system topic
        /// </summary>
        public const string TB_SURVEY_SYSTEM = "TB SURVEY SYSTEM";
    }

    /// <summary>
    /// The survey feature class constants.
    /// </summary>
    public class SurveyFeatureClasses
    {
        /// <summary>
        /// The TB_SUR_CALC_POINT.
        /// </summary>
        public const string TB_SUR_CALC_POINT = "TB_SUR_CALC_POINT";

        /// <summary>
        /// The TB_SUR_CALC_PROJECT.
        /// </summary>
        public const string TB_SUR_CALC_PROJECT = "TB_SUR_CALC_PROJECT";

        /// <summary>
        /// The TB_SUR_FC_SETTING.
        /// </summary>
        public const string TB_SUR_FC_SETTING = "TB_SUR_FC_SETTING";

        /// <summary>
        /// The TB_SUR_FIELD_CODE.
        /// </summary>
        public const string TB_SUR_FIELD_CODE = "TB_SUR_FIELD_CODE";

        /// <summary>
        /// The TB_SUR_FIELD_POINT.
        /// </summary>
        public const string TB_SUR_FIELD_POINT = "TB_SUR_FIELD_POINT";

        /// <summary>
        /// The TB_SUR_FILE.
        /// </summary>
        public const string TB_SUR_FILE = "TB_SUR_FILE";

        /// <summary>
        /// The TB_SUR_INSTRUMENT.
        /// </summary>
        public const string TB_SUR_INSTRUMENT = "TB_SUR_INSTRUMENT";

        /// <summary>
        /// The TB_SUR_MEASURE.
        /// </summary>
        public const string TB_SUR_MEASURE = "TB_SUR_MEASURE";

        /// <summary>
        /// The TB_SUR_MEASURE_ELEMENT.
        /// </summary>
        public const string TB_SUR_MEASURE_ELEMENT = "TB_SUR_MEASURE_ELEMENT";

        /// <summary>
        /// The TB_SUR_OPERATOR.
        /// </summary>
        public const string TB_SUR_OPERATOR = "TB_SUR_OPERATOR";

        /// <summary>
        /// The TB_SUR_PROJECT.
        /// </summary>
        public const string TB_SUR_PROJECT = "TB_SUR_PROJECT";

        /// <summary>
        /// The TB_SUR_PROJECT_GROUP.
        /// </summary>
        public const string TB_SUR_PROJECT_GROUP = "TB_SUR_PROJECT_GROUP";

        /// <summary>
        /// The TB_SUR_RELIABILITY_RECT.
        /// </summary>
        public const string TB_SUR_RELIABILITY_RECT = "TB_SUR_RELIABILITY_RECT";

        /// <summary>
        /// The TB_SUR_ACCURACY_ELL.
        /// </summary>
        public const string TB_SUR_ACCURACY_ELL = "TB_SUR_ACCURACY_ELL";

        /// <summary>
        /// The TB_SUR_SESSION.
        /// </summary>
        public const string TB_SUR_SESSION = "TB_SUR_SESSION";

        /// <summary>
        /// The TB_SUR_DISTRIBUTED.
        /// </summary>
        public const string TB_SUR_DISTRIBUTED = "TB_SUR_DISTRIBUTED";

        /// <summary>
        /// The TB_SUR_POINT_DISTR.
        /// </summary>
        public const string TB_SUR_POINT_DISTR = "TB_SUR_POINT_DISTR";

        /// <summary>
        /// The TB_SUR_PD_SETTINGS.
        /// </summary>
        public const string TB_SUR_PD_SETTINGS = "TB_SUR_PD_SETTINGS";

        /// <summary>
        /// The TB_SUR_FIELD_CODE_LIST.
        /// </summary>
        public const string TB_SUR_FIELD_CODE_LIST = "TB_SUR_FIELD_CODE_LIST";

        /// <summary>
        /// The TB_SUR_SETTING.
        /// </summary>
        public const string TB_SUR_SETTING = "TB_SUR_SETTING";

        /// <summary>
        /// The TB_SUR_DATAGRID_SETTING.
        /// </summary>
        public const string TB_SUR_DATAGRID_SETTING = "TB_SUR_DATAGRID_SETTING";

        /// <summary>
        /// The TB_SUR_NETPLAN_LINE.
        /// </summary>
        public const string TB_SUR_NETPLAN_LINE = "TB_SUR_NETPLAN_LINE";

        /// <summary>
        /// The TB_SUR_NETPLAN_LINE_L.
        /// </summary>
        public const string TB_SUR_NETPLAN_LINE_L = "TB_SUR_NETPLAN_LINE_L";

        /// <summary>
        /// The TB_SUR_NETPLAN_POINT.
        /// </summary>
        public const string TB_SUR_NETPLAN_POINT = "TB_SUR_NETPLAN_POINT";

        /// <summary>
        /// The TB_SUR_MESSAGE.
        /// </summary>
        public const string TB_SUR_MESSAGE = "TB_SUR_MESSAGE";

        /// <summary>
        /// The TB_SUR_MESSAGE_ELEMENT.
        /// </summary>
        public const string TB_SUR_MESSAGE_ELEMENT = "TB_SUR_MESSAGE_ELEMENT";

        /// <summary>
        /// The TB_SUR_OBSERVATIONGROUP.
        /// </summary>
        public const string TB_SUR_OBSERVATIONGROUP = "TB_SUR_OBSERVATIONGROUP";

        /// <summary>
        /// The TB_SUR_BASEPOINT.
        /// </summary>
        public const string TB_SUR_BASEPOINT = "TB_SUR_BASEPOINT";

        /// <summary>
        /// The TB_SUR_DETAILPOINT.
        /// </summary>
        public const string TB_SUR_DETAILPOINT = "TB_SUR_DETAILPOINT";

        /// <summary>
        /// The TB_SUR_CONTROL_DISTANCE.
        /// </summary>
        public const string TB_SUR_CONTROL_DISTANCE = "TB_SUR_CONTROL_DISTANCE";

        /// <summary>
        /// Feature class names from survey module.
        /// </summary>
        private static readonly Collections.Generic.HashSet<string> featureClassNames = new Collections.Generic.HashSet<string>
        {
            SurveyFeatureClasses.TB_SUR_CALC_POINT,
            SurveyFeatureClasses.TB_SUR_CALC_PROJECT,
            SurveyFeatureClasses.TB_SUR_FC_SETTING,
            SurveyFeatureClasses.TB_SUR_FIELD_CODE,
            SurveyFeatureClasses.TB_SUR_FIELD_POINT,
            SurveyFeatureClasses.TB_SUR_FILE,
            SurveyFeatureClasses.TB_SUR_INSTRUMENT,
            SurveyFeatureClasses.TB_SUR_MEASURE,
            SurveyFeatureClasses.TB_SUR_MEASURE_ELEMENT,
            SurveyFeatureClasses.TB_SUR_OPERATOR,
            SurveyFeatureClasses.TB_SUR_PROJECT,
            SurveyFeatureClasses.TB_SUR_PROJECT_GROUP,
            SurveyFeatureClasses.TB_SUR_RELIABILITY_RECT,
            SurveyFeatureClasses.TB_SUR_ACCURACY_ELL,
            SurveyFeatureClasses.TB_SUR_SESSION,
            SurveyFeatureClasses.TB_SUR_DISTRIBUTED,
            SurveyFeatureClasses.TB_SUR_POINT_DISTR,
            SurveyFeatureClasses.TB_SUR_PD_SETTINGS,
            SurveyFeatureClasses.TB_SUR_FIELD_CODE_LIST,
            SurveyFeatureClasses.TB_SUR_SETTING,
            SurveyFeatureClasses.TB_SUR_DATAGRID_SETTING,
            SurveyFeatureClasses.TB_SUR_NETPLAN_LINE,
            SurveyFeatureClasses.TB_SUR_NETPLAN_LINE_L,
            SurveyFeatureClasses.TB_SUR_NETPLAN_POINT,
            SurveyFeatureClasses.TB_SUR_MESSAGE,
            SurveyFeatureClasses.TB_SUR_MESSAGE_ELEMENT,
            SurveyFeatureClasses.TB_SUR_OBSERVATIONGROUP,
            SurveyFeatureClasses.TB_SUR_BASEPOINT,
            SurveyFeatureClasses.TB_SUR_DETAILPOINT,
            SurveyFeatureClasses.TB_SUR_CONTROL_DISTANCE,
        };

        /// <summary>
        /// Gets the feature class names from survey module.
        /// </summary>
        /// <value>The feature class names.</value>
        public static Collections.Generic.HashSet<string> FeatureClassNames
        {
            // The same set instance is returned every time and is writable, so anything added or
            // removed by a caller changes the result for every later caller.
            get { return featureClassNames; }
        }
    }

    /// <summary>
    /// The survey domain constants.
    /// </summary>
    internal class SurveyDomains
    {
        /// <summary>
        /// The TB_SUR_DISTANCE_TYPE.
        /// </summary>
        public const string TB_SUR_DISTANCE_TYPE = "TB_SUR_DISTANCE_TYPE_TBD";

        /// <summary>
        /// The TB_SUR_HEIGHT_TYPE.
        /// </summary>
        public const string TB_SUR_HEIGHT_TYPE = "TB_SUR_HEIGHT_TYPE_TBD";

        /// <summary>
        /// The TB_SUR_INSTRUMENT_TYPE.
        /// </summary>
        public const string TB_SUR_INSTRUMENT_TYPE = "TB_SUR_INSTR_TYPE_TBD";

        /// <summary>
        /// The TB_SUR_MEASURE_SUB_TYPE.
        /// </summary>
        public const string TB_SUR_MEASURE_SUB_TYPE = "TB_SUR_MEAS_SUB_TYPE_TBD";

        /// <summary>
        /// The TB_SUR_POINT_TYPE.
        /// </summary>
        public const string TB_SUR_POINT_TYPE = "TB_SUR_POINT_TYPE_TBD";
    }

    /// <summary>
    /// The survey view constants.
    /// </summary>
    internal class SurveyViews
    {
        /// <summary>
        /// The TB_SUR_V_ACCURACY_ELL.
        /// </summary>
        public const string TB_SUR_V_ACCURACY_ELL = "TB_SUR_V_ACCURACY_ELL";

        /// <summary>
        /// The TB_SUR_V_FIELD_POINT.
        /// </summary>
        public const string TB_SUR_V_FIELD_POINT = "TB_SUR_V_FIELD_POINT";

        /// <summary>
        /// The TB_SUR_V_NETPLAN_LINE.
        /// </summary>
        public const string TB_SUR_V_NETPLAN_LINE = "TB_SUR_V_NETPLAN_LINE";

        /// <summary>
        /// The TB_SUR_V_NETPLAN_POINT.
        /// </summary>
        public const string TB_SUR_V_NETPLAN_POINT = "TB_SUR_V_NETPLAN_POINT";

        /// <summary>
        /// The TB_SUR_V_RELIABILITY_RECT.
        /// </summary>
        public const string TB_SUR_V_RELIABILITY_RECT = "TB_SUR_V_RELIABILITY_RECT";
    }

    /// <summary>
    /// Constant module name
    /// </summary>
    public class ModuleConstants
    {
        /// <summary>
        /// The name of the module in the geodatabase.
        /// </summary>
        public const string ModuleNameSystem = "TB_SURVEY";

        /// <summary>
        /// The name of the module for user to see.
        /// </summary>
        public const string ModuleNameUser = "TB Survey";
    }
}
