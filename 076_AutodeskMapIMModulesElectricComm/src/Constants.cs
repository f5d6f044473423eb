/*
 * Collects the string and numeric constants the electric module shares: table and column names
 * grouped per table in nested classes, a display-model file extension, setting keys with their
 * defaults and limits, a fetcher name and feature container names. Each table class holds its
 * table name in _Name next to its column names. Nothing here runs; every value is a compile-time
 * constant, so another assembly using the public constants of the public classes keeps the old
 * value until it is rebuilt.
 */
namespace Autodesk.Map.IM.Modules.Electric.Common
{
    #region DM_Constants

    /// <summary>
    /// Interface to the database/display model attributes
    /// </summary>
    internal class DMConst
    {
        /// <summary>
        /// EL_SEGMENT_MODEL and EL_DUCT_MODEL use the same column names, FID_TEMPLATE and
        /// MODEL_NAME, so code can read either table with one set of column strings.
        /// </summary>
        public class EL_SEGMENT_MODEL
        {
            public const string _Name = "EL_SEGMENT_MODEL";
            public const string FID_TEMPLATE = "FID_TEMPLATE";
            public const string MODEL_NAME = "MODEL_NAME";
        }

        public class EL_SEGMENT_TBL
        {
            public const string _Name = "EL_SEGMENT_TBL";
            public const string FID_PARENT = "FID_PARENT";
            public const string LABEL_DEF_ID = "LABEL_DEF_ID";
            public const string LABEL_TEXT = "LABEL_TEXT";
        }

        public class EL_DUCT_MODEL
        {
            public const string _Name = "EL_DUCT_MODEL";
            public const string FID_TEMPLATE = "FID_TEMPLATE";
            public const string MODEL_NAME = "MODEL_NAME";
        }

        /// <summary>
        /// These classes carry only a table name and no column names.
        /// </summary>
        public class EL_PHASE_TBD
        {
            public const string _Name = "EL_PHASE_TBD";
        }

        public class EL_STATE_TBD
        {
            public const string _Name = "EL_STATE_TBD";
        }

        public class EL_VOLTAGE_TBD
        {
            public const string _Name = "EL_VOLTAGE_TBD";
        }

        public class EL_OBSERVATION
        {
            public const string _Name = "EL_OBSERVATION";
            public const string FID_FEATURE = "FID_FEATURE";
        }

        /// <summary>
        /// Its members are internal while sibling classes use public. Because DMConst is itself
        /// internal, both are reachable only inside this assembly.
        /// </summary>
        public class EL_MAINTENANCE
        {
            internal const string _Name = "EL_MAINTENANCE";
            /// <summary>
            /// _Pk names the key column, FID.
            /// </summary>
            internal const string _Pk = "FID";
            internal const string COST = "COST";
            internal const string FID_CONTACT = "FID_CONTACT";
            internal const string FID_FEATURE = "FID_FEATURE";
            internal const string FID_OBSERVATION = "FID_OBSERVATION";
            internal const string ID_MAINTENANCE_TYPE = "ID_MAINTENANCE_TYPE";
            internal const string MAINTENANCE_DATE = "MAINTENANCE_DATE";
            internal const string MAINTENANCE_NEXT_DATE = "MAINTENANCE_NEXT_DATE";
            internal const string MAINTENANCE_PERIOD = "MAINTENANCE_PERIOD";
            internal const string NAME_NUMBER = "NAME_NUMBER";
            internal const string NARRATIVE = "NARRATIVE";
            internal const string USER_FLAG = "USER_FLAG";
        }
        public class EL_MARKER
        {
            public const string _Name = "EL_MARKER";
            public const string FID_FEATURE = "FID_FEATURE";
        }

        public class EL_TRANSFORMER
        {
            public const string _Name = "EL_TRANSFORMER";
        }
    }
    #endregion Electric_DM_Constants

    #region DisplayModel Constants
    internal class DisplayModelConst
    {
        /// <summary>
        /// The value includes the leading dot, so it can be appended straight to a file name
        /// without adding a separator.
        /// </summary>
        public const string DISPLAYMODELEXTENSION = ".tbdm";
    }
    #endregion DisplayModel Constants

    #region SETTINGS_Constants

    /// <summary>
    /// Electric Settings Constants.
    /// </summary>
    internal class SETTINGSConst
    {
        /// <summary>
        /// SettingsThema and SETTINGS_THEME hold different strings, so one cannot stand in for the
        /// other.
        /// </summary>
        internal const string SettingsThema = "Autodesk.Map.IM.Modules.Electric.Common";
        #region Constants

        //config file sections
        public const string SETTINGS_THEME = "ElectricExplorer";
        //settings:
        public const string AUTO_HIGHLIGHT = "Auto_Highlight";
        public const string AUTO_ZOOM = "Auto_Zoom";
        public const string LAST_USED_FEATURES = "Last_Used_Features";
        public const string PAUSE_BETWEEN_SNAPPOINTS = "Pause_Between_Snappoints";
        public const string SHOW_FORM = "Show_Form";
        public const string SELECTED_PROFILE_NAME = "Selected_Profile_Name";
        public const string AUTO_CREATE_CROSSSECTION = "Auto_Create_CrossSection";
        public const string AUTO_CREATE_CONFIRM = "Auto_Create_Confirm";
        public const string AUTO_CREATE_CONFIRM_THRESHOLD = "Auto_Create_Confirm_Threshold";
        /// <summary>
        /// Constant names and stored key strings do not always match. DEFAULT_CS_SCALE_FACTOR holds
        /// "Default_Scale_Factor" and POSITION_NUMBER_TEXT holds "Position_Number_Text_Option", so
        /// trace stored settings by value.
        /// </summary>
        public const string DEFAULT_CS_SCALE_FACTOR = "Default_Scale_Factor";
        public const string AUTO_MIRROR_CROSSSECTION = "Auto_Mirror_CrossSection";
        public const string CROSS_SECTION_OFFSET = "CrossSection_Offset";
        public const string POSITION_NUMBER_TEXT = "Position_Number_Text_Option";

        //default values
        public const long DEFAULT_PAUSE_BETWEEN_SNAPPOINTS = 400;
        /// <summary>
        /// The defaults are typed long, except the scale factor, which is a double of 1.
        /// </summary>
        public const long DEFAULT_LAST_USED_FEATURES = 5;
        public const double DEFAULT_CS_SCALE_FACTOR_VALUE = 1d;
        /// <summary>
        /// Both upper bounds are 1000000000, which fits in an int as well as a long.
        /// </summary>
        public const long MAX_CS_SCALE_FACTOR_VALUE = 1000000000;
        public const long MAX_CS_OFFSET_VALUE = 1000000000;

        public const string POST_CONTAINER_NAME = "_Container_Settings";

        public const string FIND_FEEDER_TYPE = "Find_Feeder_Type";

        #endregion Constants

    }
    #endregion SETTINGS_Constants

    public class FeatureItemFetcherUniqueName
    {
        /// <summary>
        /// The fetcher name is public and constant, so other assemblies compile this exact string
        /// into their own code.
        /// </summary>
        public const string Name = "ElectricFeatureFetcher";
    }

    public class FeatureContainerNames
    {
        /// <summary>
        /// The container names are plain literal strings. A code change to any of them must be
        /// matched in every place that looks a container up by name.
        /// </summary>
        public const string Segment = "Segment";
        public const string Duct = "Duct";
        public const string Pole = "Pole";
        public const string Tower = "Tower";
        public const string Conductor = "Conductor";
        public const string Devices = "Devices";
        public const string Structural = "Structural";
        public const string Fiber = "Fiber";
        public const string Circuit = "Circuit";
    }
}
