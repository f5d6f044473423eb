using Autodesk.Map.IM.Modules.Common;

namespace Autodesk.Map.IM.Modules.WasteWater.API;

/// <summary>
/// Data Model constant definitions for C# command implementations
/// </summary>
public static partial class DMConst
{
    #region Feature Classes

    /// <summary>
    /// Data model constants for WW_MANHOLE_CLASSIFICATION
    /// </summary>
    public static class WW_MANHOLE_CLASSIFICATION
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MANHOLE_CLASSIFICATION";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// Each value here is the literal column name in the table given by _Name, so changing a
        /// string points every reader and writer at a different column. Because these are const
        /// fields, the compiler copies the value into every calling assembly, so a changed value
        /// only reaches callers once they are recompiled.
        /// </summary>
        public const string ADDITIONALPOINTS = "ADDITIONALPOINTS";
        public const string AUTHORITATIVEDAMAGE = "AUTHORITATIVEDAMAGE";
        public const string AUTHORITATIVEQUANTIFICATION = "AUTHORITATIVEQUANTIFICATION";
        /// <summary>
        /// These short names are used exactly as they stand in the table. Callers must match them
        /// letter for letter, including case.
        /// </summary>
        public const string BPB = "BPB";
        public const string BPD = "BPD";
        public const string BPS = "BPS";
        /// <summary>
        /// The same column name also appears in WW_MANHOLE_OBSERVE. Each constant belongs to its
        /// own nested class, so the class name in a reference is what picks the table.
        /// </summary>
        public const string CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";
        public const string CLASSAUTOMATIC = "CLASSAUTOMATIC";
        public const string CLASSIFICATOR_NAME = "CLASSIFICATOR_NAME";
        public const string CLASSMANUAL = "CLASSMANUAL";
        public const string DATE_CLASSIFICATION = "DATE_CLASSIFICATION";
        public const string DATE_EVALUATION = "DATE_EVALUATION";
        public const string DATE_PREEVALUATION = "DATE_PREEVALUATION";
        /// <summary>
        /// This column name is spelled the same way in WW_MANHOLE_OBSERVE. Code that joins the two
        /// tables can use either constant, because both hold the same string.
        /// </summary>
        public const string FID_INSPECTION = "FID_INSPECTION";
        /// <summary>
        /// The same column name appears in the computation, observe and rehabilitation tables. Each
        /// copy is an independent constant, so renaming one leaves the others unchanged.
        /// </summary>
        public const string FID_MANHOLE = "FID_MANHOLE";
        public const string ID_EVAL_PROCEDURE = "ID_EVAL_PROCEDURE";
        public const string ID_PREEVALUATION = "ID_PREEVALUATION";
        public const string IS_CONE_OK = "IS_CONE_OK";
        public const string IS_SAFE_TO_OPERATE = "IS_SAFE_TO_OPERATE";
        /// <summary>
        /// The MAX-prefixed names and the Z-prefixed names below are separate columns. No value
        /// here is derived from another, and each is read and written on its own.
        /// </summary>
        public const string MAXHKB = "MAXHKB";
        public const string MAXHKD = "MAXHKD";
        public const string MAXHKS = "MAXHKS";
        public const string NUMBERFINAL = "NUMBERFINAL";
        public const string NUMBERPRELIMINARY = "NUMBERPRELIMINARY";
        public const string PREEVALUATOR = "PREEVALUATOR";
        public const string PRIORITY = "PRIORITY";
        public const string REHABILITATION_NECESSITY = "REHABILITATION_NECESSITY";
        public const string ZKB = "ZKB";
        public const string ZKD = "ZKD";
        public const string ZKS = "ZKS";
        public const string ZPB = "ZPB";
        public const string ZPD = "ZPD";
        public const string ZPS = "ZPS";
    }

    /// <summary>
    /// Data model constants for WW_MANHOLE_COMPUTATION
    /// </summary>
    public static class WW_MANHOLE_COMPUTATION
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MANHOLE_COMPUTATION";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The members of this class are ordered alphabetically, not by position in the table. Code
        /// that relies on column order must not use the order of these constants.
        /// </summary>
        public const string ACCUMULATION_AMOUNT = "ACCUMULATION_AMOUNT";
        public const string ACCUMULATION_DURATION = "ACCUMULATION_DURATION";
        public const string ACCUMULATION_FREQUENCY = "ACCUMULATION_FREQUENCY";
        public const string FID_CALCULATION = "FID_CALCULATION";
        public const string FID_MANHOLE = "FID_MANHOLE";
        public const string FID_TARGET_VALUES = "FID_TARGET_VALUES";
        public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string ID_UTIL_PARAMETERS = "ID_UTIL_PARAMETERS";
        /// <summary>
        /// The automatic and manual class columns are separate names. A caller that writes one does
        /// not affect the other through this class.
        /// </summary>
        public const string MANHOLE_CLASS_AUTO = "MANHOLE_CLASS_AUTO";
        public const string MANHOLE_CLASS_MANUAL = "MANHOLE_CLASS_MANUAL";
        public const string MAX_WATER_LEVEL = "MAX_WATER_LEVEL";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string OVERFLOW_AMOUNT = "OVERFLOW_AMOUNT";
        public const string OVERFLOW_FREQUENCY = "OVERFLOW_FREQUENCY";
    }

    /// <summary>
    /// Data model constants for WW_MANHOLE_MODEL
    /// </summary>
    public static class WW_MANHOLE_MODEL
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MANHOLE_MODEL";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// This table has no geometry constants. Code that draws or locates features cannot take
        /// _Geometry from this class.
        /// </summary>
        public const string DEPTH = "DEPTH";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ID_MANHOLE_SHAPE = "ID_MANHOLE_SHAPE";
        public const string ID_MANHOLE_TYPE = "ID_MANHOLE_TYPE";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string MODEL_NAME = "MODEL_NAME";
    }

    /// <summary>
    /// Data model constants for WW_MANHOLE_OBSERVE
    /// </summary>
    public static class WW_MANHOLE_OBSERVE
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MANHOLE_OBSERVE";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The feature class geometry property
        /// </summary>
        public const string _Geometry = "GEOM";

        /// <summary>
        /// The feature class orientation property
        /// </summary>
        public const string _Orientation = "ORIENTATION";

        /// <summary>
        /// The feature class quality property
        /// </summary>
        public const string _Quality = "QUALITY";

        /// <summary>
        /// The feature class Z property
        /// </summary>
        public const string _Z = "Z";

        /// <summary>
        /// The feature class length property
        /// </summary>
        public const string _Length = "LENGTH";

        /// <summary>
        /// The feature class area property
        /// </summary>
        public const string _Area = "AREA";

        /// <summary>
        /// The numbered names such as CHARACTERIZATION1 and CHARACTERIZATION2 are distinct columns.
        /// No index arithmetic on a suffix maps to them, so each one has to be named explicitly.
        /// </summary>
        public const string CHARACTERIZATION1 = "CHARACTERIZATION1";
        public const string CHARACTERIZATION2 = "CHARACTERIZATION2";
        /// <summary>
        /// This string matches the constant of the same name in WW_MANHOLE_CLASSIFICATION. It is
        /// declared again here so that callers qualify it by this table.
        /// </summary>
        public const string CLASS_VALUES_WRITE_PROTECTED = "CLASS_VALUES_WRITE_PROTECTED";
        public const string DAMAGE_NUMBER = "DAMAGE_NUMBER";
        public const string DATE_PREEVALUATION = "DATE_PREEVALUATION";
        public const string FID_INSPECTION = "FID_INSPECTION";
        public const string FID_MANHOLE = "FID_MANHOLE";
        public const string FID_MANHOLE_REHABILITATION = "FID_MANHOLE_REHABILITATION";
        public const string FRAME = "FRAME";
        public const string ID_DAK_CLEAN_UP = "ID_DAK_CLEAN_UP";
        public const string ID_DAL_CLEAN_UP = "ID_DAL_CLEAN_UP";
        public const string ID_MANHOLE_AREA = "ID_MANHOLE_AREA";
        public const string ID_PHOTO_MEDIUM = "ID_PHOTO_MEDIUM";
        public const string ID_PREEVALUATION = "ID_PREEVALUATION";
        public const string ID_PROC_RESTRUCTURING_N = "ID_PROC_RESTRUCTURING_N";
        public const string ID_SECTION_DAMAGE = "ID_SECTION_DAMAGE";
        public const string ID_STRUCTURAL_PART = "ID_STRUCTURAL_PART";
        public const string IGNORED_ERRORS = "IGNORED_ERRORS";
        public const string IS_CONNECTION = "IS_CONNECTION";
        /// <summary>
        /// This is a column name only. Which row counts as latest is decided by whatever writes the
        /// column, not by this class.
        /// </summary>
        public const string IS_LATEST = "IS_LATEST";
        public const string LONG_TEXT = "LONG_TEXT";
        public const string MAXSKEAUTO = "MAXSKEAUTO";
        public const string MAXSZEAUTO = "MAXSZEAUTO";
        public const string NARRATIVE = "NARRATIVE";
        public const string OBSERVATION_CODE = "OBSERVATION_CODE";
        /// <summary>
        /// PICTURE_1 through PICTURE_5 are five fixed columns. A sixth picture would need a new
        /// constant and a matching column in the table.
        /// </summary>
        public const string PICTURE_1 = "PICTURE_1";
        public const string PICTURE_2 = "PICTURE_2";
        public const string PICTURE_3 = "PICTURE_3";
        public const string PICTURE_4 = "PICTURE_4";
        public const string PICTURE_5 = "PICTURE_5";
        public const string PICTURE_NAME = "PICTURE_NAME";
        /// <summary>
        /// POSITIONFROM and POSITIONTO are also declared in WW_MANHOLE_REHABILITATION with the same
        /// strings.
        /// </summary>
        public const string POSITIONFROM = "POSITIONFROM";
        public const string POSITIONTO = "POSITIONTO";
        public const string PREEVALUATOR = "PREEVALUATOR";
        /// <summary>
        /// Each quantification has a numeric and a text column. The two are stored separately, so
        /// writing one does not fill the other.
        /// </summary>
        public const string QUANTIFICATION_1_NUMERIC = "QUANTIFICATION_1_NUMERIC";
        public const string QUANTIFICATION_1_TEXT = "QUANTIFICATION_1_TEXT";
        public const string QUANTIFICATION_2_NUMERIC = "QUANTIFICATION_2_NUMERIC";
        public const string QUANTIFICATION_2_TEXT = "QUANTIFICATION_2_TEXT";
        public const string REHABILITATION_DESIGNATION = "REHABILITATION_DESIGNATION";
        /// <summary>
        /// The names from here down are kept exactly as the table spells them. Their letters are
        /// not expanded anywhere in this class.
        /// </summary>
        public const string SKBEAUTO = "SKBEAUTO";
        public const string SKBVAUTO = "SKBVAUTO";
        public const string SKBVMANU = "SKBVMANU";
        public const string SKDEAUTO = "SKDEAUTO";
        public const string SKDVAUTO = "SKDVAUTO";
        public const string SKDVMANU = "SKDVMANU";
        public const string SKSEAUTO = "SKSEAUTO";
        public const string SKSVAUTO = "SKSVAUTO";
        public const string SKSVMANU = "SKSVMANU";
        public const string STANDARD_ANNOTATION_DWA = "STANDARD_ANNOTATION_DWA";
        public const string STATUS_RESTRUCTURING = "STATUS_RESTRUCTURING";
        public const string SZBEAUTO = "SZBEAUTO";
        public const string SZBVAUTO = "SZBVAUTO";
        public const string SZDEAUTO = "SZDEAUTO";
        public const string SZDVAUTO = "SZDVAUTO";
        public const string SZSEAUTO = "SZSEAUTO";
        public const string SZSVAUTO = "SZSVAUTO";
        public const string TIMECODE = "TIMECODE";
        public const string VERTICALPOSITION = "VERTICALPOSITION";
        public const string VIDEO_COUNTER = "VIDEO_COUNTER";
    }

    /// <summary>
    /// Data model constants for WW_MANHOLE_REHABILITATION
    /// </summary>
    public static class WW_MANHOLE_REHABILITATION
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MANHOLE_REHABILITATION";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// These strings must match the table's spelling exactly, even where two related names are
        /// spelled differently from each other. A lookup by a corrected spelling would miss the
        /// column.
        /// </summary>
        public const string CHEMICALRESISTANCE = "CHEMICALRESISTANCE";
        public const string CLEAR_WIDTH_1 = "CLEAR_WIDTH_1";
        public const string CLEAR_WIDTH_2 = "CLEAR_WIDTH_2";
        public const string DATE_ACCEPTANCE = "DATE_ACCEPTANCE";
        public const string DATE_COMPLETION = "DATE_COMPLETION";
        public const string DATE_STARTUP = "DATE_STARTUP";
        /// <summary>
        /// The start and end stationing columns are spelled differently from each other. Callers
        /// must use these constants rather than build one name from the other.
        /// </summary>
        public const string END_STATIONNING = "END_STATIONNING";
        public const string FID_CONTRACT = "FID_CONTRACT";
        public const string FID_MANHOLE = "FID_MANHOLE";
        public const string FLEXIBLEE_MODULE = "FLEXIBLEE_MODULE";
        public const string FLEXURAL_STRENGTH = "FLEXURAL_STRENGTH";
        public const string ID_DOC_DIRECTION = "ID_DOC_DIRECTION";
        public const string ID_LOAD = "ID_LOAD";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string ID_MATERIAL_BOND_1 = "ID_MATERIAL_BOND_1";
        public const string ID_MATERIAL_BOND_2 = "ID_MATERIAL_BOND_2";
        public const string ID_PROFILE = "ID_PROFILE";
        public const string ID_REHABILITATION_SCOPE = "ID_REHABILITATION_SCOPE";
        public const string ID_REHABILITATION_TYPE = "ID_REHABILITATION_TYPE";
        public const string ID_SITE_PART = "ID_SITE_PART";
        public const string ID_WATER_PERMEABILITY = "ID_WATER_PERMEABILITY";
        public const string IS_LEAKAGE_TEST = "IS_LEAKAGE_TEST";
        public const string MATERIAL_STRENGTH = "MATERIAL_STRENGTH";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string NARRATIVE_POSITION = "NARRATIVE_POSITION";
        public const string POSITIONFROM = "POSITIONFROM";
        public const string POSITIONTO = "POSITIONTO";
        public const string REHABILITATION_PERIOD = "REHABILITATION_PERIOD";
        public const string RING_RIGIDITY = "RING_RIGIDITY";
        public const string START_STATIONING = "START_STATIONING";
        public const string WALL_THICKNESS = "WALL_THICKNESS";
        public const string WARRANTY_END = "WARRANTY_END";
    }

    /// <summary>
    /// Data model constants for WW_MANUFACTURER
    /// </summary>
    public static class WW_MANUFACTURER
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MANUFACTURER";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// This class is referenced by the FID_MANUFACTURER constants in several other classes only
        /// by convention in their names. Nothing in this file ties the two together.
        /// </summary>
        public const string COMPANY = "COMPANY";
        public const string COMPANY_2 = "COMPANY_2";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string NARRATIVE = "NARRATIVE";
        public const string USER_FLAG = "USER_FLAG";
    }

    /// <summary>
    /// Data model constants for WW_MARKER
    /// </summary>
    public static class WW_MARKER
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MARKER";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The feature class geometry property
        /// </summary>
        public const string _Geometry = "GEOM";

        /// <summary>
        /// The feature class orientation property
        /// </summary>
        public const string _Orientation = "ORIENTATION";

        /// <summary>
        /// The feature class quality property
        /// </summary>
        public const string _Quality = "QUALITY";

        /// <summary>
        /// The feature class Z property
        /// </summary>
        public const string _Z = "Z";

        /// <summary>
        /// This table declares _Geometry, _Orientation, _Quality and _Z but not _Length or _Area,
        /// unlike WW_MANHOLE_OBSERVE.
        /// </summary>
        public const string DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DATE_STARTUP = "DATE_STARTUP";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_FEATURE = "FID_FEATURE";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string GROUND_ELEVATION = "GROUND_ELEVATION";
        public const string HOUSE = "HOUSE";
        public const string HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";
        public const string ID_ACCURACY = "ID_ACCURACY";
        public const string ID_CONDITION = "ID_CONDITION";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_FOUNDATION = "ID_FOUNDATION";
        public const string ID_FUNCTION = "ID_FUNCTION";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string ID_POLE_MATERIAL = "ID_POLE_MATERIAL";
        public const string ID_ROCK_CONDITION = "ID_ROCK_CONDITION";
        public const string ID_SIGN_MATERIAL = "ID_SIGN_MATERIAL";
        public const string ID_SOIL_CONDITION = "ID_SOIL_CONDITION";
        public const string LOCATION = "LOCATION";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string POLE_DEPTH = "POLE_DEPTH";
        public const string POLE_HEIGHT = "POLE_HEIGHT";
        public const string SIGN_HEIGHT = "SIGN_HEIGHT";
        public const string SIGN_TEXT = "SIGN_TEXT";
        public const string SIGN_WIDTH = "SIGN_WIDTH";
        public const string USER_FLAG = "USER_FLAG";
        /// <summary>
        /// VALUE is also a column in WW_MARKER_MODEL. Each constant is qualified by its own class.
        /// </summary>
        public const string VALUE = "VALUE";
    }

    /// <summary>
    /// Data model constants for WW_MARKER_FUNCTION_TBD
    /// </summary>
    public static class WW_MARKER_FUNCTION_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MARKER_FUNCTION_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MARKER_MODEL
    /// </summary>
    public static class WW_MARKER_MODEL
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MARKER_MODEL";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The model table repeats some column names of WW_MARKER, such as SIGN_HEIGHT and
        /// SIGN_WIDTH. These are separate constants that happen to hold equal strings.
        /// </summary>
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string MODEL_NAME = "MODEL_NAME";
        public const string SIGN_HEIGHT = "SIGN_HEIGHT";
        public const string SIGN_WIDTH = "SIGN_WIDTH";
        public const string VALUE = "VALUE";
    }

    /// <summary>
    /// Data model constants for WW_MARKER_POLE_MAT_TBD
    /// </summary>
    public static class WW_MARKER_POLE_MAT_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MARKER_POLE_MAT_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MARKER_ROCK_COND_TBD
    /// </summary>
    public static class WW_MARKER_ROCK_COND_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MARKER_ROCK_COND_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MARKER_TYPE_TBD
    /// </summary>
    public static class WW_MARKER_TYPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MARKER_TYPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MASTERDATA_COLLECTION
    /// </summary>
    public static class WW_MASTERDATA_COLLECTION
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MASTERDATA_COLLECTION";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// DESCRIPTION and NARRATIVE are two different columns in this table.
        /// </summary>
        public const string DESCRIPTION = "DESCRIPTION";
        public const string FID_IMPORT = "FID_IMPORT";
        public const string ID_MASTERDATA = "ID_MASTERDATA";
        /// <summary>
        /// The IS_-prefixed names are column names only. The values they hold, and how they are
        /// interpreted, are not fixed here.
        /// </summary>
        public const string IS_CONSTRUCTIONTECHNIQUE = "IS_CONSTRUCTIONTECHNIQUE";
        public const string IS_GEOMETRY = "IS_GEOMETRY";
        public const string IS_OUTERFIELD = "IS_OUTERFIELD";
        public const string IS_REHABILITATION = "IS_REHABILITATION";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
    }

    /// <summary>
    /// Data model constants for WW_MASTERDATA_TBD
    /// </summary>
    public static class WW_MASTERDATA_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MASTERDATA_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MATERIAL_BOND_TBD
    /// </summary>
    public static class WW_MATERIAL_BOND_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MATERIAL_BOND_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MATERIAL_ORIGIN_TBD
    /// </summary>
    public static class WW_MATERIAL_ORIGIN_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MATERIAL_ORIGIN_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MATERIAL_TBD
    /// </summary>
    public static class WW_MATERIAL_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MATERIAL_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MEASURING
    /// </summary>
    public static class WW_MEASURING
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MEASURING";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// This table declares no geometry constants, unlike WW_MEASURING_STATION, whose FID it
        /// names in FID_MEASURING_STATION.
        /// </summary>
        public const string DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string FID_MEASURING_STATION = "FID_MEASURING_STATION";
        public const string ID_MEASURING_TYPE = "ID_MEASURING_TYPE";
        public const string MEASURED_UNIT = "MEASURED_UNIT";
        public const string MEASURED_VALUE = "MEASURED_VALUE";
        public const string NARRATIVE = "NARRATIVE";
    }

    /// <summary>
    /// Data model constants for WW_MEASURING_STATION
    /// </summary>
    public static class WW_MEASURING_STATION
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MEASURING_STATION";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The feature class geometry property
        /// </summary>
        public const string _Geometry = "GEOM";

        /// <summary>
        /// The feature class orientation property
        /// </summary>
        public const string _Orientation = "ORIENTATION";

        /// <summary>
        /// The feature class quality property
        /// </summary>
        public const string _Quality = "QUALITY";

        /// <summary>
        /// The feature class Z property
        /// </summary>
        public const string _Z = "Z";

        /// <summary>
        /// The filter columns START_FILTER, END_FILTER and DEPTH_FILTER are independent names. No
        /// relation between their values is enforced by this class.
        /// </summary>
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DEPTH_FILTER = "DEPTH_FILTER";
        public const string DIAMETER = "DIAMETER";
        public const string ELEVATION_EDGE = "ELEVATION_EDGE";
        public const string END_FILTER = "END_FILTER";
        public const string FID_OPERATING_COLLECTION = "FID_OPERATING_COLLECTION";
        public const string ID_ACCURACY = "ID_ACCURACY";
        public const string ID_CYCLE = "ID_CYCLE";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string OUTERFIELD_DESCRIPTION = "OUTERFIELD_DESCRIPTION";
        public const string SOIL_CHARACTERISTIC = "SOIL_CHARACTERISTIC";
        public const string START_FILTER = "START_FILTER";
    }

    /// <summary>
    /// Data model constants for WW_MEASURING_TYPE_TBD
    /// </summary>
    public static class WW_MEASURING_TYPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MEASURING_TYPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_METER
    /// </summary>
    public static class WW_METER
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_METER";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// WW_METER declares no geometry constants, so spatial code cannot take column names for it
        /// from this class.
        /// </summary>
        public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string ID_METER_TYPE = "ID_METER_TYPE";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string USER_FLAG = "USER_FLAG";
    }

    /// <summary>
    /// Data model constants for WW_METER_MODEL
    /// </summary>
    public static class WW_METER_MODEL
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_METER_MODEL";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The model table shares DIMENSION_1, DIMENSION_2 and ID_METER_TYPE with WW_METER as equal
        /// strings in separate constants.
        /// </summary>
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ID_METER_TYPE = "ID_METER_TYPE";
        public const string MODEL_NAME = "MODEL_NAME";
    }

    /// <summary>
    /// Data model constants for WW_METER_TYPE_TBD
    /// </summary>
    public static class WW_METER_TYPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_METER_TYPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_METHOD_KF_TBD
    /// </summary>
    public static class WW_METHOD_KF_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_METHOD_KF_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_ACCESSIBILITY_TBD
    /// </summary>
    public static class WW_MHOLE_ACCESSIBILITY_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_ACCESSIBILITY_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_ACCESS_AID_TBD
    /// </summary>
    public static class WW_MHOLE_ACCESS_AID_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_ACCESS_AID_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_FUNCTION_TBD
    /// </summary>
    public static class WW_MHOLE_FUNCTION_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_FUNCTION_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_INF_TBD
    /// </summary>
    public static class WW_MHOLE_INF_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_INF_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_LAYING_TYPE_TBD
    /// </summary>
    public static class WW_MHOLE_LAYING_TYPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_LAYING_TYPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_LOWER_SHAPE_TBD
    /// </summary>
    public static class WW_MHOLE_LOWER_SHAPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_LOWER_SHAPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_OWNERSHIP_TBD
    /// </summary>
    public static class WW_MHOLE_OWNERSHIP_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_OWNERSHIP_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_SHAPE_TBD
    /// </summary>
    public static class WW_MHOLE_SHAPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_SHAPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_TRAFFIC_STATE_TBD
    /// </summary>
    public static class WW_MHOLE_TRAFFIC_STATE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_TRAFFIC_STATE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_TYPE_TBD
    /// </summary>
    public static class WW_MHOLE_TYPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_TYPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MHOLE_UTILISATION_TBD
    /// </summary>
    public static class WW_MHOLE_UTILISATION_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MHOLE_UTILISATION_TBD";
    }

    /// <summary>
    /// Data model constants for WW_MISC_PLANT
    /// </summary>
    public static class WW_MISC_PLANT
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MISC_PLANT";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// NAME_NUMBER and NAME_NUMBER_1 are two different columns. Code that reads one does not
        /// get the other.
        /// </summary>
        public const string DEPTH = "DEPTH";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FID_SITE = "FID_SITE";
        public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string INPUT_ELEVATION = "INPUT_ELEVATION";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        /// <summary>
        /// This spelling must be kept as it is, because it is the column name the table uses.
        /// </summary>
        public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
    }

    /// <summary>
    /// Data model constants for WW_MODELRAIN_TYPE_TBD
    /// </summary>
    public static class WW_MODELRAIN_TYPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_MODELRAIN_TYPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_NEUTRALIZATION_AGENT_TBD
    /// </summary>
    public static class WW_NEUTRALIZATION_AGENT_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_NEUTRALIZATION_AGENT_TBD";
    }

    /// <summary>
    /// Data model constants for WW_NEUTRALIZER
    /// </summary>
    public static class WW_NEUTRALIZER
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_NEUTRALIZER";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// Many of these names recur in WW_OIL_WATER_SEP with equal strings. A shared helper could
        /// pass either class's constant and get the same column name.
        /// </summary>
        public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string CAPACITY = "CAPACITY";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DEPTH = "DEPTH";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string FID_SITE = "FID_SITE";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string ID_NEUTRALIZATION_AGENT = "ID_NEUTRALIZATION_AGENT";
        public const string ID_TYPE_NEUTRALIZER = "ID_TYPE_NEUTRALIZER";
        public const string INPUT_ELEVATION = "INPUT_ELEVATION";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string NARRATIVE = "NARRATIVE";
        public const string NEUTRALIZER_AGENT = "NEUTRALIZER_AGENT";
        public const string NR_PIPES = "NR_PIPES";
        public const string OUTFLOW = "OUTFLOW";
        public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
        public const string PHVALUE = "PHVALUE";
        public const string REACTANT_QUANTITY = "REACTANT_QUANTITY";
        public const string USER_FLAG = "USER_FLAG";
    }

    /// <summary>
    /// Data model constants for WW_NEUTRALIZER_TYPE_TBD
    /// </summary>
    public static class WW_NEUTRALIZER_TYPE_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_NEUTRALIZER_TYPE_TBD";
    }

    /// <summary>
    /// Data model constants for WW_OIL_WATER_SEP
    /// </summary>
    public static class WW_OIL_WATER_SEP
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_OIL_WATER_SEP";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The members are alphabetical, so related columns such as the elevations are spread out
        /// through the list.
        /// </summary>
        public const string ALARMSYSTEMCOMMENTS = "ALARMSYSTEMCOMMENTS";
        public const string AREA = "AREA";
        public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string CAPACITY = "CAPACITY";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DEPTH = "DEPTH";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string FID_SITE = "FID_SITE";
        public const string FLOW_CAPACITY = "FLOW_CAPACITY";
        public const string ID_ALARM_SYSTEM = "ID_ALARM_SYSTEM";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string ID_SEPARATOR_TYPE = "ID_SEPARATOR_TYPE";
        /// <summary>
        /// INPUT_ELEVATION, INPUT_ELEVATION_1 and INPUT_ELEVATION_2 are three separate columns. The
        /// suffix is part of the name, not an index.
        /// </summary>
        public const string INPUT_ELEVATION = "INPUT_ELEVATION";
        public const string INPUT_ELEVATION_1 = "INPUT_ELEVATION_1";
        public const string INPUT_ELEVATION_2 = "INPUT_ELEVATION_2";
        public const string IS_CLOSEOFF = "IS_CLOSEOFF";
        public const string LAYERTHICKNESS = "LAYERTHICKNESS";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string NARRATIVE = "NARRATIVE";
        public const string NOMINAL_SIZE = "NOMINAL_SIZE";
        /// <summary>
        /// Both this name and OUTPUT_ELEVATION below are declared. They are different strings, so
        /// each one maps to its own column, and a caller has to choose one explicitly.
        /// </summary>
        public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
        public const string OUTPUT_ELEVATION = "OUTPUT_ELEVATION";
        public const string SEP_CODE = "SEP_CODE";
        public const string SEP_PROCESS_NAME = "SEP_PROCESS_NAME";
        public const string SEP_VOLUME = "SEP_VOLUME";
        public const string TEMP_OPTIM = "TEMP_OPTIM";
        public const string USER_FLAG = "USER_FLAG";
    }

    /// <summary>
    /// Data model constants for WW_OPERATING_COLLECTION
    /// </summary>
    public static class WW_OPERATING_COLLECTION
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_OPERATING_COLLECTION";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// This table's FID is the value named by FID_OPERATING_COLLECTION in WW_MEASURING_STATION
        /// only by naming convention. Nothing here enforces that link.
        /// </summary>
        public const string DESCRIPTION = "DESCRIPTION";
        public const string FID_IMPORT = "FID_IMPORT";
        public const string IS_OBSERVATION = "IS_OBSERVATION";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
    }

    /// <summary>
    /// Data model constants for WW_OTHER_CONSTR_TBD
    /// </summary>
    public static class WW_OTHER_CONSTR_TBD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_OTHER_CONSTR_TBD";
    }

    /// <summary>
    /// Data model constants for WW_OUTERFIELD
    /// </summary>
    public static class WW_OUTERFIELD
    {
        /// <summary>
        /// The feature class name
        /// </summary>
        public const string _Name = "WW_OUTERFIELD";

        /// <summary>
        /// Primary key
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// The feature class geometry property
        /// </summary>
        public const string _Geometry = "GEOM";

        /// <summary>
        /// The feature class orientation property
        /// </summary>
        public const string _Orientation = "ORIENTATION";

        /// <summary>
        /// The feature class quality property
        /// </summary>
        public const string _Quality = "QUALITY";

        /// <summary>
        /// The feature class Z property
        /// </summary>
        public const string _Z = "Z";

        /// <summary>
        /// These strings are kept exactly as the table spells them. A caller must not translate or
        /// normalize them, or the column lookup fails.
        /// </summary>
        public const string DATE_HIGHWASSER = "DATE_HIGHWASSER";
        public const string EXPLANATION = "EXPLANATION";
        /// <summary>
        /// The name points at WW_MASTERDATA_COLLECTION by convention only. This class does not
        /// check that link.
        /// </summary>
        public const string FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";
        public const string ID_INCLINATION = "ID_INCLINATION";
        public const string ID_POINT_ATTRIBUTE = "ID_POINT_ATTRIBUTE";
        public const string ID_UTILIZATION = "ID_UTILIZATION";
        public const string ID_WATER_PROT_AREA = "ID_WATER_PROT_AREA";
        public const string MAX_HIGHWASSER = "MAX_HIGHWASSER";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string QTYGKFVALUE = "QTYGKFVALUE";
        public const string QTYSOILTYPE = "QTYSOILTYPE";
    }
    #endregion
}
