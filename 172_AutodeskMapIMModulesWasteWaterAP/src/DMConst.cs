/*
 * Defines only compile-time string constants and no behavior. DMConst carries Topology_WW plus one
 * nested static class per name beginning with "WW_". Each nested class holds that name in _Name
 * and, for most of them, further field identifiers. Outside the underscore-prefixed members, every
 * constant's value is its own identifier spelled the same way, so DMConst.WW_BASIN.CAPACITY yields
 * "CAPACITY". Underscore members hold fixed roles shared across classes, such as _Pk being "FID"
 * wherever it appears. Being const, each value is copied into referencing assemblies when they
 * compile, so an edit here reaches those callers only after they are rebuilt.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  [System.CLSCompliant(false)]
  public static partial class DMConst
  {
    /// <summary>
    /// Declared directly on DMConst rather than in a nested class. Its value "WW" matches the
    /// prefix before the first underscore in every nested class name and _Name value below, though
    /// no code derives one from the other.
    /// </summary>
    public const string Topology_WW = "WW";

    /// <summary>
    /// The _TBD classes, this one included, declare only _Name, with no _Pk and no field constants.
    /// Code that reaches for a key or field name on one of them has nothing to bind to and fails at
    /// compile time rather than at run time.
    /// </summary>
    public static class WW_ACCURACY_TBD
    {
        /// <summary>
        /// _Name repeats the enclosing class identifier exactly, as it does in every nested class
        /// here. A public member whose name starts with an underscore is not CLS-compliant, and the
        /// CLSCompliant(false) on DMConst keeps the compiler from flagging each such member when
        /// the assembly claims compliance.
        /// </summary>
        public const string _Name = "WW_ACCURACY_TBD";
    }

    /// <summary>
    /// Its field set contains every field constant of WW_COALESCENCE_SEP and adds CAPACITY,
    /// IS_PUMP, OUTFLOW and SEP_VOLUME. Because the shared strings are equal, the shared names give
    /// the same value whichever of the two classes is used to reach them.
    /// </summary>
    public static class WW_ACC_BASIN
    {
        /// <summary>
        /// Because _Name is a compile-time constant, it can serve as a case label in a switch over
        /// strings or as an attribute argument, which a static readonly field could not.
        /// </summary>
        public const string _Name = "WW_ACC_BASIN";
        /// <summary>
        /// _Pk is "FID" in every class that declares it. The FID_-prefixed members such as FID_SITE
        /// are separate ordinary constants whose values only begin with the same three letters.
        /// </summary>
        public const string _Pk = "FID";

        /// <summary>
        /// From here on, each constant's value is identical to its identifier. Editing a value
        /// without renaming its member would leave an identifier that no longer reads as its
        /// content, and the compiler would not report it.
        /// </summary>
        public const string CAPACITY = "CAPACITY";
        public const string DEPTH = "DEPTH";
        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FID_SITE = "FID_SITE";
        public const string ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string INPUT_ELEVATION = "INPUT_ELEVATION";
        public const string IS_PUMP = "IS_PUMP";
        public const string NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// NAME_NUMBER and NAME_NUMBER_1 are distinct strings. A prefix match on "NAME_NUMBER"
        /// would also hit "NAME_NUMBER_1", while an exact comparison keeps them apart.
        /// </summary>
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string OUTFLOW = "OUTFLOW";
        public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
        public const string SEP_VOLUME = "SEP_VOLUME";
    }

    public static class WW_ADDEDMATERIAL_TYPE_TBD
    {
        public const string _Name = "WW_ADDEDMATERIAL_TYPE_TBD";
    }

    /// <summary>
    /// With WW_CASING, one of the two classes that declare _Geometry as "GEOM" together with _Area
    /// as "AREA", and that have no _Orientation, _Quality or _Z.
    /// </summary>
    public static class WW_ADMIN_AREA
    {
        public const string _Name = "WW_ADMIN_AREA";
        public const string _Pk = "FID";
        public const string _Geometry = "GEOM";
        public const string _Area = "AREA";

        public const string CO_CONNECT = "CO_CONNECT";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DESIGN_TREAT_CAP = "DESIGN_TREAT_CAP";
        public const string ID_OWNERSHIP = "ID_OWNERSHIP";
        /// <summary>
        /// NAME_NUMBER occurs with the same value in many classes here, so the string alone does
        /// not reveal which class it came from. Referencing it through its class, as
        /// DMConst.WW_ADMIN_AREA.NAME_NUMBER, is the only place that association exists.
        /// </summary>
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string POPULATION_SERVED = "POPULATION_SERVED";
        public const string RE_CONNECT = "RE_CONNECT";
        public const string USER_FLAG = "USER_FLAG";
    }

    public static class WW_ALARM_SYSTEM_TBD
    {
        public const string _Name = "WW_ALARM_SYSTEM_TBD";
    }

    public static class WW_AMBIENT_AIR_TBD
    {
        public const string _Name = "WW_AMBIENT_AIR_TBD";
    }

    public static class WW_ANALYSIS_TYPE_TBD
    {
        public const string _Name = "WW_ANALYSIS_TYPE_TBD";
    }

    /// <summary>
    /// One of three classes, with WW_ANODE_TEST_STATION and WW_COVER, that declare the set
    /// _Geometry, _Orientation, _Quality and _Z. None of the three declares _Area.
    /// </summary>
    public static class WW_ANODE
    {
        public const string _Name = "WW_ANODE";
        public const string _Pk = "FID";
        public const string _Geometry = "GEOM";
        public const string _Orientation = "ORIENTATION";
        public const string _Quality = "QUALITY";
        /// <summary>
        /// _Z holds the single letter "Z". Like the other underscore members, its value differs
        /// from its identifier, and underscore members are the only constants here where that is
        /// so.
        /// </summary>
        public const string _Z = "Z";

        public const string ANODE_WEIGHT = "ANODE_WEIGHT";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DATE_INSPECTED = "DATE_INSPECTED";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string FID_SECTION = "FID_SECTION";
        public const string ID_ANODE_MATERIAL = "ID_ANODE_MATERIAL";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string USER_FLAG = "USER_FLAG";
    }

    public static class WW_ANODE_MATERIAL_TBD
    {
        public const string _Name = "WW_ANODE_MATERIAL_TBD";
    }

    /// <summary>
    /// Has every underscore member of WW_ANODE and the same FID_CONCESSIONAIRE to FID_OWNER group.
    /// It lacks FID_SECTION, which WW_ANODE declares.
    /// </summary>
    public static class WW_ANODE_TEST_STATION
    {
        public const string _Name = "WW_ANODE_TEST_STATION";
        public const string _Pk = "FID";
        public const string _Geometry = "GEOM";
        public const string _Orientation = "ORIENTATION";
        public const string _Quality = "QUALITY";
        public const string _Z = "Z";

        public const string DATE_CREATION = "DATE_CREATION";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string ID_INSULATION_TYPE = "ID_INSULATION_TYPE";
        public const string ID_TYPE = "ID_TYPE";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string NO_TERMINAL = "NO_TERMINAL";
        public const string USER_FLAG = "USER_FLAG";
        public const string WIRE_SIZE = "WIRE_SIZE";
        public const string WIRE_TYPE = "WIRE_TYPE";
    }

    /// <summary>
    /// A separate class from WW_ANODE_TEST_STATION above, with a different _Name value. Picking the
    /// wrong one of the pair yields a different string, even though the two identifiers differ only
    /// by the _TBD suffix.
    /// </summary>
    public static class WW_ANODE_TEST_STATION_TBD
    {
        public const string _Name = "WW_ANODE_TEST_STATION_TBD";
    }

    public static class WW_ARRANGEMENT_TBD
    {
        public const string _Name = "WW_ARRANGEMENT_TBD";
    }

    public static class WW_BACKWATER_FREQUENCY_TBD
    {
        public const string _Name = "WW_BACKWATER_FREQUENCY_TBD";
    }

    public static class WW_BAK_CLEAN_UP_TBD
    {
        public const string _Name = "WW_BAK_CLEAN_UP_TBD";
    }

    public static class WW_BAL_CLEAN_UP_TBD
    {
        public const string _Name = "WW_BAL_CLEAN_UP_TBD";
    }

    public static class WW_BANK_PROTECTION_TBD
    {
        public const string _Name = "WW_BANK_PROTECTION_TBD";
    }

    /// <summary>
    /// Shares ADDRESSOFMANUFACTURER, IS_HANDOVER, LISA_GUID, MANUFACTURER_TYPE, SEQUENCEID,
    /// UFIS_CONSTRUCTIONNUMBER, ID_DISPOSITION_STATE and ID_HYDRAULIC_FUNCTION with WW_DISCHARGE.
    /// Those strings are therefore the same whichever class is used to reach them.
    /// </summary>
    public static class WW_BASIN
    {
        public const string _Name = "WW_BASIN";
        public const string _Pk = "FID";

        public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
        public const string CAPACITY = "CAPACITY";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FILTERLAYER = "FILTERLAYER";
        public const string FOOTPRINT = "FOOTPRINT";
        public const string ID_ARRANGEMENT = "ID_ARRANGEMENT";
        /// <summary>
        /// ID_BASIN_DESIGN through ID_BASIN_VERSION repeat the middle words of WW_BASIN_DESIGN_TBD
        /// through WW_BASIN_VERSION_TBD below. Nothing in DMConst links a field constant to a _TBD
        /// class, so any such pairing rests on spelling alone.
        /// </summary>
        public const string ID_BASIN_DESIGN = "ID_BASIN_DESIGN";
        public const string ID_BASIN_FUNCTION = "ID_BASIN_FUNCTION";
        public const string ID_BASIN_SHAPE = "ID_BASIN_SHAPE";
        public const string ID_BASIN_TYPE = "ID_BASIN_TYPE";
        public const string ID_BASIN_VERSION = "ID_BASIN_VERSION";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_FILTER_MATERIAL = "ID_FILTER_MATERIAL";
        public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        public const string ID_PLANTING = "ID_PLANTING";
        public const string IS_HANDOVER = "IS_HANDOVER";
        public const string LISA_GUID = "LISA_GUID";
        public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string NARRATIVE = "NARRATIVE";
        /// <summary>
        /// These values run their words together without underscores and must be used exactly as
        /// written; "NUMBER_OF_CHAMBERS", for example, would be a different string.
        /// </summary>
        public const string NUMBEROFCHAMBERS = "NUMBEROFCHAMBERS";
        public const string NUMBEROFINLETS = "NUMBEROFINLETS";
        public const string NUMBEROFOUTLETS = "NUMBEROFOUTLETS";
        public const string SEQUENCEID = "SEQUENCEID";
        public const string SITE_DEPTH = "SITE_DEPTH";
        public const string SITE_LENGTH = "SITE_LENGTH";
        public const string SITE_WIDTH = "SITE_WIDTH";
        public const string SLOPEINCLINATION = "SLOPEINCLINATION";
        public const string SPACE_ABOVE_GROUND = "SPACE_ABOVE_GROUND";
        public const string SPACE_BELOW_GROUND = "SPACE_BELOW_GROUND";
        public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
    }

    public static class WW_BASIN_DESIGN_TBD
    {
        public const string _Name = "WW_BASIN_DESIGN_TBD";
    }

    public static class WW_BASIN_FUNCTION_TBD
    {
        public const string _Name = "WW_BASIN_FUNCTION_TBD";
    }

    public static class WW_BASIN_SHAPE_TBD
    {
        public const string _Name = "WW_BASIN_SHAPE_TBD";
    }

    public static class WW_BASIN_TYPE_TBD
    {
        public const string _Name = "WW_BASIN_TYPE_TBD";
    }

    public static class WW_BASIN_VERSION_TBD
    {
        public const string _Name = "WW_BASIN_VERSION_TBD";
    }

    public static class WW_BOUNDARY_CONDITION_TBD
    {
        public const string _Name = "WW_BOUNDARY_CONDITION_TBD";
    }

    /// <summary>
    /// Holds the simulation span as four separate field names, SIMULATION_YEARS, SIMULATION_DAYS,
    /// SIMULATION_HOURS and SIMULATION_MINUTES, rather than one combined value. DATE_CALCULATION is
    /// a further, separate field.
    /// </summary>
    public static class WW_CALCULATION
    {
        public const string _Name = "WW_CALCULATION";
        public const string _Pk = "FID";

        public const string AINFALL_HEAD_OF_WATER_FREQU = "AINFALL_HEAD_OF_WATER_FREQU";
        public const string CALCULATION_MODEL = "CALCULATION_MODEL";
        public const string DATE_CALCULATION = "DATE_CALCULATION";
        /// <summary>
        /// FID_DISCHARGER_COLLECTIVE reuses the name of WW_DISCHARGER_COLLECTIVE without its WW_
        /// prefix, just as FID_CALCULATION in WW_DISCHARGE_COMPUTATION does for WW_CALCULATION. The
        /// link exists only in the spelling.
        /// </summary>
        public const string FID_DISCHARGER_COLLECTIVE = "FID_DISCHARGER_COLLECTIVE";
        public const string FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        public const string FID_PROCEDURE = "FID_PROCEDURE";
        public const string ID_CALCULATION_PROCEDURE = "ID_CALCULATION_PROCEDURE";
        /// <summary>
        /// ID_CALCULATION_PROCEDURE_GEN is distinct from ID_CALCULATION_PROCEDURE. The _TBD class
        /// with the nearest name, WW_CALCULATION_PROC_GEN_TBD, uses the shortened PROC, so pairing
        /// by spelling does not hold here.
        /// </summary>
        public const string ID_CALCULATION_PROCEDURE_GEN = "ID_CALCULATION_PROCEDURE_GEN";
        public const string ID_FREQUENCY_TYPE = "ID_FREQUENCY_TYPE";
        public const string ID_RESULTS_TYPE = "ID_RESULTS_TYPE";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NAME_RESPONSIBLE = "NAME_RESPONSIBLE";
        public const string NARRATIVE = "NARRATIVE";
        public const string SIMULATION_DAYS = "SIMULATION_DAYS";
        public const string SIMULATION_HOURS = "SIMULATION_HOURS";
        public const string SIMULATION_MINUTES = "SIMULATION_MINUTES";
        public const string SIMULATION_YEARS = "SIMULATION_YEARS";
    }

    public static class WW_CALCULATION_PROCEDURE_TBD
    {
        public const string _Name = "WW_CALCULATION_PROCEDURE_TBD";
    }

    public static class WW_CALCULATION_PROC_GEN_TBD
    {
        public const string _Name = "WW_CALCULATION_PROC_GEN_TBD";
    }

    public static class WW_CANCELLATION_REASON_TBD
    {
        public const string _Name = "WW_CANCELLATION_REASON_TBD";
    }

    /// <summary>
    /// The largest class here, declaring _Geometry and _Area. Every field constant of
    /// WW_CASING_MODEL also occurs in it with an equal value.
    /// </summary>
    public static class WW_CASING
    {
        public const string _Name = "WW_CASING";
        public const string _Pk = "FID";
        public const string _Geometry = "GEOM";
        public const string _Area = "AREA";

        public const string CADASTRAL_INFO = "CADASTRAL_INFO";
        public const string CASING_LENGTH = "CASING_LENGTH";
        public const string CERTIFICATE = "CERTIFICATE";
        public const string CROSSED_OBJECT = "CROSSED_OBJECT";
        public const string DATE_ACQUIRED = "DATE_ACQUIRED";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string DATE_STARTUP = "DATE_STARTUP";
        public const string DIAMETER_INSIDE = "DIAMETER_INSIDE";
        public const string DIAMETER_NOMINAL = "DIAMETER_NOMINAL";
        public const string DIAMETER_OUTSIDE = "DIAMETER_OUTSIDE";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string FID_SECTION = "FID_SECTION";
        public const string GROUND_ELEVATION = "GROUND_ELEVATION";
        public const string HOUSE = "HOUSE";
        public const string HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";
        public const string HYDRAULIC_FRICTION = "HYDRAULIC_FRICTION";
        public const string ID_ACCURACY = "ID_ACCURACY";
        public const string ID_COATING_INSIDE = "ID_COATING_INSIDE";
        public const string ID_COATING_OUTSIDE = "ID_COATING_OUTSIDE";
        public const string ID_CONDITION = "ID_CONDITION";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_FOUNDATION_TYPE = "ID_FOUNDATION_TYPE";
        public const string ID_LAYING_TYPE = "ID_LAYING_TYPE";
        public const string ID_LOCATION = "ID_LOCATION";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string LOCATION = "LOCATION";
        public const string MODEL_NUMBER = "MODEL_NUMBER";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string PRESSURE_MAX = "PRESSURE_MAX";
        public const string SERIAL_NUMBER = "SERIAL_NUMBER";
        public const string THICKNESS = "THICKNESS";
        public const string USER_FLAG = "USER_FLAG";
        public const string VALUE = "VALUE";
    }

    /// <summary>
    /// Holds CERTIFICATE through VALUE, a subset of WW_CASING's field names with the same strings,
    /// plus its own _Name and _Pk. It declares no _Geometry or _Area.
    /// </summary>
    public static class WW_CASING_MODEL
    {
        public const string _Name = "WW_CASING_MODEL";
        public const string _Pk = "FID";

        public const string CERTIFICATE = "CERTIFICATE";
        public const string DIAMETER_INSIDE = "DIAMETER_INSIDE";
        public const string DIAMETER_NOMINAL = "DIAMETER_NOMINAL";
        public const string DIAMETER_OUTSIDE = "DIAMETER_OUTSIDE";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string HYDRAULIC_FRICTION = "HYDRAULIC_FRICTION";
        public const string ID_COATING_INSIDE = "ID_COATING_INSIDE";
        public const string ID_COATING_OUTSIDE = "ID_COATING_OUTSIDE";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string MODEL_NUMBER = "MODEL_NUMBER";
        public const string PRESSURE_MAX = "PRESSURE_MAX";
        public const string THICKNESS = "THICKNESS";
        public const string VALUE = "VALUE";
    }

    public static class WW_CATHODIC_PROTECTION_TBD
    {
        public const string _Name = "WW_CATHODIC_PROTECTION_TBD";
    }

    public static class WW_CHANNEL_SHAPE_TBD
    {
        public const string _Name = "WW_CHANNEL_SHAPE_TBD";
    }

    public static class WW_CLEANER_INTERVENTION_TBD
    {
        public const string _Name = "WW_CLEANER_INTERVENTION_TBD";
    }

    /// <summary>
    /// Its field constants are a strict subset of WW_ACC_BASIN's, with equal values. Removing one
    /// here leaves the same string still reachable through WW_ACC_BASIN.
    /// </summary>
    public static class WW_COALESCENCE_SEP
    {
        public const string _Name = "WW_COALESCENCE_SEP";
        public const string _Pk = "FID";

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
        public const string OUTPOUT_ELEVATION = "OUTPOUT_ELEVATION";
    }

    public static class WW_COATING_TBD
    {
        public const string _Name = "WW_COATING_TBD";
    }

    public static class WW_COATING_TYPE_TBD
    {
        public const string _Name = "WW_COATING_TYPE_TBD";
    }

    public static class WW_CODING_SYSTEM_TBD
    {
        public const string _Name = "WW_CODING_SYSTEM_TBD";
    }

    /// <summary>
    /// Declares only _Name, _Pk and two FID_-prefixed constants. FID_HYDRAULIC_COLLECTION also
    /// appears in WW_CALCULATION, and FID_MASTERDATA_COLLECTION appears in WW_CONTRACT, with equal
    /// strings.
    /// </summary>
    public static class WW_COMPUTED_NET
    {
        public const string _Name = "WW_COMPUTED_NET";
        public const string _Pk = "FID";

        public const string FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        public const string FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";
    }

    public static class WW_CONDITION_TBD
    {
        public const string _Name = "WW_CONDITION_TBD";
    }

    public static class WW_CONNECTION_EDGE_TYPE_TBD
    {
        public const string _Name = "WW_CONNECTION_EDGE_TYPE_TBD";
    }

    public static class WW_CONNECTION_TYPE_TBD
    {
        public const string _Name = "WW_CONNECTION_TYPE_TBD";
    }

    /// <summary>
    /// Uses LENGTH, WIDTH and HEIGHT as plain single-word names alongside NR_STRUCTURAL_PARTS. It
    /// has a _Pk but no geometry member.
    /// </summary>
    public static class WW_CONSTRUCTION_PART
    {
        public const string _Name = "WW_CONSTRUCTION_PART";
        public const string _Pk = "FID";

        public const string FID_MANHOLE = "FID_MANHOLE";
        public const string HEIGHT = "HEIGHT";
        public const string ID_CONSTRUCTION_SHAPE = "ID_CONSTRUCTION_SHAPE";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string ID_STRUCTURAL_PART = "ID_STRUCTURAL_PART";
        public const string LENGTH = "LENGTH";
        public const string NARRATIVE = "NARRATIVE";
        public const string NR_STRUCTURAL_PARTS = "NR_STRUCTURAL_PARTS";
        public const string WIDTH = "WIDTH";
    }

    public static class WW_CONSTRUCTION_SHAPE_TBD
    {
        public const string _Name = "WW_CONSTRUCTION_SHAPE_TBD";
    }

    public static class WW_CONSTR_PROFILE_TBD
    {
        public const string _Name = "WW_CONSTR_PROFILE_TBD";
    }

    /// <summary>
    /// Has _Name and _Pk but no other underscore role. DATE_CREATED and DATE_CHANGED here differ
    /// from the DATE_CREATION used by several other classes, so the strings are not
    /// interchangeable.
    /// </summary>
    public static class WW_CONTACT
    {
        public const string _Name = "WW_CONTACT";
        public const string _Pk = "FID";

        public const string ACTIVE = "ACTIVE";
        public const string BANK = "BANK";
        public const string BANK_ACCOUNT_ID = "BANK_ACCOUNT_ID";
        public const string BANK_CODE = "BANK_CODE";
        public const string BIRTH_DATE = "BIRTH_DATE";
        public const string BIRTH_NAME = "BIRTH_NAME";
        public const string BIRTH_PLACE = "BIRTH_PLACE";
        public const string CITY = "CITY";
        public const string COMPANY = "COMPANY";
        public const string COMPANY_2 = "COMPANY_2";
        public const string DATE_CHANGED = "DATE_CHANGED";
        public const string DATE_CREATED = "DATE_CREATED";
        public const string DIRECT_DIALING = "DIRECT_DIALING";
        public const string EMAIL = "EMAIL";
        public const string FAX = "FAX";
        public const string FIRST_NAME = "FIRST_NAME";
        public const string HOUSE = "HOUSE";
        public const string INTERNET = "INTERNET";
        public const string JOB_DESCRIPTION = "JOB_DESCRIPTION";
        public const string NAME = "NAME";
        public const string NARRATIVE = "NARRATIVE";
        public const string PERSONAL_ID = "PERSONAL_ID";
        public const string PHONE_MOBILE = "PHONE_MOBILE";
        public const string PHONE_OFFICE = "PHONE_OFFICE";
        public const string PHONE_PRIVATE = "PHONE_PRIVATE";
        public const string POSTAL_CODE = "POSTAL_CODE";
        public const string STREET = "STREET";
        public const string USER_FLAG = "USER_FLAG";
    }

    public static class WW_CONTINUUM_TYPE_TBD
    {
        public const string _Name = "WW_CONTINUUM_TYPE_TBD";
    }

    /// <summary>
    /// IDCONTRACT, written without an underscore, is a different string from the ID_CONTRACT_REHAB,
    /// ID_CONTRACT_STATUS and ID_CONTRACT_TYPE constants beside it.
    /// </summary>
    public static class WW_CONTRACT
    {
        public const string _Name = "WW_CONTRACT";
        public const string _Pk = "FID";

        public const string CONSTRUCTION_LEADER_NAME = "CONSTRUCTION_LEADER_NAME";
        public const string CONTRACT_NUMBER = "CONTRACT_NUMBER";
        public const string CONTRACTOR = "CONTRACTOR";
        public const string DATE_CONTRACT = "DATE_CONTRACT";
        public const string DATE_END_INSPECTION = "DATE_END_INSPECTION";
        public const string DESCRIPTION = "DESCRIPTION";
        public const string EVALUATORNAME = "EVALUATORNAME";
        public const string FID_INSPECTION_COLLECTION = "FID_INSPECTION_COLLECTION";
        public const string FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";
        public const string ID_CODING_SYSTEM = "ID_CODING_SYSTEM";
        public const string ID_CONTRACT_REHAB = "ID_CONTRACT_REHAB";
        public const string ID_CONTRACT_STATUS = "ID_CONTRACT_STATUS";
        public const string ID_CONTRACT_TYPE = "ID_CONTRACT_TYPE";
        public const string ID_INSPECTION_PURPOSE = "ID_INSPECTION_PURPOSE";
        public const string IDCONTRACT = "IDCONTRACT";
        public const string INSPECTION_SITE = "INSPECTION_SITE";
        public const string OBJECTSUPPORT = "OBJECTSUPPORT";
        public const string ORDERER = "ORDERER";
        public const string QUALITYCONTROL = "QUALITYCONTROL";
        public const string SITESUPERVISION = "SITESUPERVISION";
        public const string SYSTEMNAME = "SYSTEMNAME";
        public const string VERSION = "VERSION";
    }

    public static class WW_CONTRACT_REHAB_TBD
    {
        public const string _Name = "WW_CONTRACT_REHAB_TBD";
    }

    public static class WW_CONTRACT_STATUS_TBD
    {
        public const string _Name = "WW_CONTRACT_STATUS_TBD";
    }

    public static class WW_CONTRACT_TYPE_TBD
    {
        public const string _Name = "WW_CONTRACT_TYPE_TBD";
    }

    public static class WW_COOLING_METHOD_TBD
    {
        public const string _Name = "WW_COOLING_METHOD_TBD";
    }

    /// <summary>
    /// Declares the same four underscore roles as WW_ANODE and keeps FID_FEATURE_1 and
    /// FID_FEATURE_2 as two separate names. Every field constant of WW_COVER_MODEL except
    /// MODEL_NAME also occurs here.
    /// </summary>
    public static class WW_COVER
    {
        public const string _Name = "WW_COVER";
        public const string _Pk = "FID";
        public const string _Geometry = "GEOM";
        public const string _Orientation = "ORIENTATION";
        public const string _Quality = "QUALITY";
        public const string _Z = "Z";

        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_FEATURE_1 = "FID_FEATURE_1";
        public const string FID_FEATURE_2 = "FID_FEATURE_2";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string HEIGHT_SUPPORT_RINGS = "HEIGHT_SUPPORT_RINGS";
        public const string ID_ACCURACY = "ID_ACCURACY";
        public const string ID_AERATION = "ID_AERATION";
        public const string ID_COVER_SHAPE = "ID_COVER_SHAPE";
        public const string ID_COVER_TYPE = "ID_COVER_TYPE";
        /// <summary>
        /// ID_ACCURACY and ID_HEIGHT_ACCURACY are separate names. WW_CASING declares only
        /// ID_ACCURACY.
        /// </summary>
        public const string ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";
        public const string ID_LOAD_CLASS = "ID_LOAD_CLASS";
        public const string ID_LOCK = "ID_LOCK";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string IS_DIRTTRAP = "IS_DIRTTRAP";
        public const string LOAD_LIMIT = "LOAD_LIMIT";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
        public const string NUMBER_SUPPORT_RINGS = "NUMBER_SUPPORT_RINGS";
        public const string USER_FLAG = "USER_FLAG";
    }

    public static class WW_COVER_AER_TBD
    {
        public const string _Name = "WW_COVER_AER_TBD";
    }

    public static class WW_COVER_LOAD_TBD
    {
        public const string _Name = "WW_COVER_LOAD_TBD";
    }

    public static class WW_COVER_LOCK_TBD
    {
        public const string _Name = "WW_COVER_LOCK_TBD";
    }

    public static class WW_COVER_MAT_TBD
    {
        public const string _Name = "WW_COVER_MAT_TBD";
    }

    /// <summary>
    /// MODEL_NAME exists only in this class, while WW_CASING_MODEL uses MODEL_NUMBER. The two model
    /// classes therefore name their model identifier through differently spelled fields.
    /// </summary>
    public static class WW_COVER_MODEL
    {
        public const string _Name = "WW_COVER_MODEL";
        public const string _Pk = "FID";

        public const string DIMENSION_1 = "DIMENSION_1";
        public const string DIMENSION_2 = "DIMENSION_2";
        public const string FID_MANUFACTURER = "FID_MANUFACTURER";
        public const string ID_AERATION = "ID_AERATION";
        public const string ID_COVER_SHAPE = "ID_COVER_SHAPE";
        public const string ID_COVER_TYPE = "ID_COVER_TYPE";
        public const string ID_LOAD_CLASS = "ID_LOAD_CLASS";
        public const string ID_MATERIAL = "ID_MATERIAL";
        public const string LOAD_LIMIT = "LOAD_LIMIT";
        public const string MODEL_NAME = "MODEL_NAME";
    }

    public static class WW_COVER_SHAPE_TBD
    {
        public const string _Name = "WW_COVER_SHAPE_TBD";
    }

    public static class WW_COVER_TYPE_TBD
    {
        public const string _Name = "WW_COVER_TYPE_TBD";
    }

    public static class WW_CYCLE_TBD
    {
        public const string _Name = "WW_CYCLE_TBD";
    }

    public static class WW_DAK_CLEAN_UP_TBD
    {
        public const string _Name = "WW_DAK_CLEAN_UP_TBD";
    }

    public static class WW_DAL_CLEAN_UP_TBD
    {
        public const string _Name = "WW_DAL_CLEAN_UP_TBD";
    }

    public static class WW_DATA_ORIGIN_TBD
    {
        public const string _Name = "WW_DATA_ORIGIN_TBD";
    }

    public static class WW_DATA_STATUS_TBD
    {
        public const string _Name = "WW_DATA_STATUS_TBD";
    }

    /// <summary>
    /// The only class without _Geometry that declares FID_CONCESSIONAIRE, FID_INSTALLER,
    /// FID_MAINTENANCE, FID_OPERATOR and FID_OWNER, names that WW_ANODE, WW_ANODE_TEST_STATION,
    /// WW_CASING and WW_COVER also declare with equal values.
    /// </summary>
    public static class WW_DISCHARGE
    {
        public const string _Name = "WW_DISCHARGE";
        public const string _Pk = "FID";

        public const string ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
        public const string BOTTOM_ELEVATION = "BOTTOM_ELEVATION";
        public const string DATE_CREATION = "DATE_CREATION";
        public const string FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";
        public const string FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        public const string FID_INSTALLER = "FID_INSTALLER";
        public const string FID_LOCATION = "FID_LOCATION";
        public const string FID_MAINTENANCE = "FID_MAINTENANCE";
        public const string FID_OPERATOR = "FID_OPERATOR";
        public const string FID_OWNER = "FID_OWNER";
        public const string ID_DISCHARGE_CREST = "ID_DISCHARGE_CREST";
        public const string ID_DISCHARGE_FUNCTION = "ID_DISCHARGE_FUNCTION";
        public const string ID_DISCHARGE_TYPE = "ID_DISCHARGE_TYPE";
        public const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        public const string ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        public const string ID_OWNERSHIP = "ID_OWNERSHIP";
        public const string IS_HANDOVER = "IS_HANDOVER";
        public const string LENGTH_THRESHOLD = "LENGTH_THRESHOLD";
        public const string LISA_GUID = "LISA_GUID";
        public const string MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
        /// <summary>
        /// MAX_THRESHOLD_ELEVATION and MIN_THRESHOLD_ELEVATION are two independent names. Nothing
        /// here relates them or enforces any order between the values they label.
        /// </summary>
        public const string MAX_THRESHOLD_ELEVATION = "MAX_THRESHOLD_ELEVATION";
        public const string MIN_THRESHOLD_ELEVATION = "MIN_THRESHOLD_ELEVATION";
        public const string MOVING_SPEED = "MOVING_SPEED";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NAME_NUMBER_1 = "NAME_NUMBER_1";
        public const string NARRATIVE = "NARRATIVE";
        public const string SEQUENCEID = "SEQUENCEID";
        public const string UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
        public const string USER_FLAG = "USER_FLAG";
        public const string WIDTH_OPENING = "WIDTH_OPENING";
    }

    /// <summary>
    /// Declares only FID_LOAD and NAME_NUMBER beyond its key. Its name differs from WW_DISCHARGE
    /// and the WW_DISCHARGE_ classes by the inserted R, so near-identical identifiers must be
    /// picked with care.
    /// </summary>
    public static class WW_DISCHARGER_COLLECTIVE
    {
        public const string _Name = "WW_DISCHARGER_COLLECTIVE";
        public const string _Pk = "FID";

        public const string FID_LOAD = "FID_LOAD";
        public const string NAME_NUMBER = "NAME_NUMBER";
    }

    /// <summary>
    /// FID_CALCULATION and FID_DISCHARGE match WW_CALCULATION and WW_DISCHARGE once the WW_ prefix
    /// is dropped. CAPACITY here is the same string as CAPACITY in WW_BASIN and WW_ACC_BASIN.
    /// </summary>
    public static class WW_DISCHARGE_COMPUTATION
    {
        public const string _Name = "WW_DISCHARGE_COMPUTATION";
        public const string _Pk = "FID";

        public const string CAPACITY = "CAPACITY";
        public const string FID_CALCULATION = "FID_CALCULATION";
        public const string FID_DISCHARGE = "FID_DISCHARGE";
        public const string FID_TARGET_VALUES = "FID_TARGET_VALUES";
        public const string ID_HYD_OBJECT_TYPE = "ID_HYD_OBJECT_TYPE";
        public const string MAX_OVERFALL = "MAX_OVERFALL";
        public const string NAME_NUMBER = "NAME_NUMBER";
        public const string NARRATIVE = "NARRATIVE";
    }

    public static class WW_DISCHARGE_CREST_TBD
    {
        public const string _Name = "WW_DISCHARGE_CREST_TBD";
    }

    public static class WW_DISCHARGE_FUNCTION_TBD
    {
        public const string _Name = "WW_DISCHARGE_FUNCTION_TBD";
    }

    public static class WW_DISCHARGE_TYPE_TBD
    {
        public const string _Name = "WW_DISCHARGE_TYPE_TBD";
    }

    /// <summary>
    /// Last nested class in this declaration. Because DMConst is partial, more nested classes can
    /// be added in another declaration of it within the same assembly, and reusing a name already
    /// declared here would fail to compile.
    /// </summary>
    public static class WW_DISPOSAL_FUNCTION_TBD
    {
        public const string _Name = "WW_DISPOSAL_FUNCTION_TBD";
    }
  }
}
