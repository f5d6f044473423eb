/*
 * Supplies compile-time string constants that name feature classes and their attributes, with one
 * nested static class per feature class inside the partial DMConst. Each nested class returns its
 * own identifier through _Name, and every class that also declares _Pk maps it to "FID".
 * Underscore members such as _Geometry, _Orientation, _Quality, _Z, _Length and _Area map to fixed
 * upper-case texts, while each plain member's value repeats its identifier. The _TBD classes
 * supply only _Name, and each _MODEL class repeats names from its matching base class and adds
 * MODEL_NAME. Nothing here holds state or runs code: callers read these values, and because they
 * are const, each value is compiled into the code that reads it.
 */
namespace Autodesk.Map.IM.Modules.Gas
{
	static partial class DMConst
	{
	    /// <summary>
	    /// Topology name string, separate from Topology_GA, which is declared next to
	    /// GA_ACCURACY_TBD. Both are members of the same DMConst, so declaring either name a second
	    /// time in any declaration of the class is a compile error rather than an override. As a
	    /// const, a changed value only reaches callers that are recompiled against it.
	    /// </summary>
	    public const  string Topology_GA_C = "GA_C";

        #region Feature

        #region 'GA_ANODE' - Normal Feature Class
        /// <summary>
        /// Anode attribute names. This class has the _Geometry, _Orientation, _Quality and _Z
        /// group; every class here that declares _Orientation declares the other three as well.
        /// Plain members hold their own identifiers as text, so DMConst.GA_ANODE.FID_PIPE yields
        /// "FID_PIPE". Only the underscore members map to different text, for example _Pk to "FID".
        /// </summary>
        public static class GA_ANODE
        {
            /// <summary>
            /// Matches the nested class identifier exactly, as every _Name in the file does. A
            /// class renamed without its _Name string would report a name that no longer matches
            /// its own identifier, so keep the two in step.
            /// </summary>
            public const  string _Name              = "GA_ANODE";
            /// <summary>
            /// Every _Pk in the file holds "FID". No class declares a member named FID, so code
            /// that needs the key column name has to read _Pk.
            /// </summary>
            public const  string _Pk                = "FID";
            /// <summary>
            /// Holds "GEOM" in each class that declares _Geometry. This is shorter than the member
            /// name, which is why callers should use the member rather than spell the text
            /// themselves.
            /// </summary>
            public const  string _Geometry          = "GEOM";
            /// <summary>
            /// Holds "ORIENTATION". It appears only in classes that also declare _Geometry,
            /// _Quality and _Z.
            /// </summary>
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            /// <summary>
            /// Single-letter value "Z", the same text in every class that declares _Z. String
            /// matching on it is case-sensitive under ordinal comparison, so "z" would not match.
            /// </summary>
            public const  string _Z                 = "Z";
            public const  string CADASTRAL_INFO     =	"CADASTRAL_INFO";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            /// <summary>
            /// The five FID_CONTACT_ members recur with identical values across many classes.
            /// Because equal string literals are interned, DMConst.GA_ANODE.FID_CONTACT_OWNER and
            /// DMConst.GA_PIPE.FID_CONTACT_OWNER produce the same string instance.
            /// </summary>
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            /// <summary>
            /// Attribute name that also appears in GA_CASING and GA_DAMAGE; each of those classes
            /// reaches it under the same text "FID_PIPE".
            /// </summary>
            public const  string FID_PIPE           =	"FID_PIPE";
            public const  string FID_SITE           =	"FID_SITE";
            public const  string GROUND_ELEVATION   =	"GROUND_ELEVATION";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FOUNDATION_TYPE 	 = 	"ID_FOUNDATION_TYPE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_LAYING_TYPE	 = 	"ID_LAYING_TYPE";
            public const  string ID_MARKER_TYPE 	 = 	"ID_MARKER_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string PRESSURE_OPERATING =	"PRESSURE_OPERATING";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
            /// <summary>
            /// WEIGHT is declared by this class alone among all the classes here.
            /// </summary>
            public const  string WEIGHT             =	"WEIGHT";
       }
        #endregion

        #region 'GA_ANODE_FUNCTION_TBD' - 
        /// <summary>
        /// Holds only _Name, like every _TBD class in the file. No _Pk or attribute constant exists
        /// on it, so the class name is the only string it can supply.
        /// </summary>
        public static class GA_ANODE_FUNCTION_TBD
        {
            public const  string _Name              = "GA_ANODE_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_ANODE_MATERIAL_TBD' - 
        /// <summary>
        /// Name-only holder. Its value differs from GA_ANODE_FUNCTION_TBD only in the middle word,
        /// so callers must pick the exact member they need.
        /// </summary>
        public static class GA_ANODE_MATERIAL_TBD
        {
            public const  string _Name              = "GA_ANODE_MATERIAL_TBD";
        }
        #endregion

        #region 'GA_ANODE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_ANODE. FID_MANUFACTURER, ID_MATERIAL and VALUE also appear in
        /// GA_ANODE with the same text; MODEL_NAME is the only member GA_ANODE lacks. As in every
        /// _MODEL class here, no geometry member is declared.
        /// </summary>
        public static class GA_ANODE_MODEL
        {
            public const  string _Name              = "GA_ANODE_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            /// <summary>
            /// MODEL_NAME appears only in the _MODEL classes. In each of them it is the single name
            /// that the matching base class does not also declare.
            /// </summary>
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_ANODE_STATION' - Normal Feature Class
        /// <summary>
        /// Anode station attribute names, carrying the same _Geometry/_Orientation/_Quality/_Z
        /// group as GA_ANODE. Unlike GA_ANODE, it declares no FID_LOCATION, FID_MANUFACTURER or
        /// VALUE. It adds ID_ANODE_STATION_TYPE, ID_ELECTRIC_CABLE_TYPE, ID_INSULATION_TYPE and
        /// NUMBER_TERMINAL_QTY, which no other class here declares.
        /// </summary>
        public static class GA_ANODE_STATION
        {
            public const  string _Name              = "GA_ANODE_STATION";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string CADASTRAL_INFO     =	"CADASTRAL_INFO";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_ANODE_STATION_TYPE	 = 	"ID_ANODE_STATION_TYPE";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_ELECTRIC_CABLE_TYPE	 = 	"ID_ELECTRIC_CABLE_TYPE";
            public const  string ID_INSULATION_TYPE	 = 	"ID_INSULATION_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            /// <summary>
            /// NUMBER_TERMINAL_QTY puts the QTY suffix after the descriptive words. Callers have to
            /// use this exact text, since no other class offers a variant spelling.
            /// </summary>
            public const  string NUMBER_TERMINAL_QTY	 = 	"NUMBER_TERMINAL_QTY";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_ANODE_STATION_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder whose text matches the ID_ANODE_STATION_TYPE member of GA_ANODE_STATION
        /// apart from the GA_ prefix and _TBD suffix. The code itself declares no link between the
        /// two.
        /// </summary>
        public static class GA_ANODE_STATION_TYPE_TBD
        {
            public const  string _Name              = "GA_ANODE_STATION_TYPE_TBD";
        }
        #endregion

        #region 'GA_ARMATURE' - Normal Feature Class
        /// <summary>
        /// Armature attribute names with no geometry member: nothing in this class names a GEOM,
        /// LENGTH or AREA column. DIMENSION_1 and DIMENSION_2 come as a pair, as they do in every
        /// class here that declares either one. FID_PRESSUREZONE and ID_TYPE are also present.
        /// </summary>
        public static class GA_ARMATURE
        {
            public const  string _Name              = "GA_ARMATURE";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            /// <summary>
            /// DIMENSION_1 and DIMENSION_2 are separate strings. GA_FACILITY uses a singular
            /// DIMENSION instead, which matches neither of these.
            /// </summary>
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            /// <summary>
            /// ID_TYPE is shared text across several classes, including GA_DAMAGE, GA_LIGHT,
            /// GA_PUMP, GA_SITE and GA_VALVE. Qualify it with the class to make clear which feature
            /// class a lookup targets.
            /// </summary>
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_ARMATURE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_ARMATURE. Its DIMENSION_1, DIMENSION_2, FID_MANUFACTURER,
        /// ID_MATERIAL and VALUE all appear in GA_ARMATURE with identical text, and MODEL_NAME is
        /// the one addition.
        /// </summary>
        public static class GA_ARMATURE_MODEL
        {
            public const  string _Name              = "GA_ARMATURE_MODEL";
            public const  string _Pk                = "FID";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_ARMATURE_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder; GA_ARMATURE refers to its type through the generic ID_TYPE member, not
        /// an ID_ARMATURE_TYPE member.
        /// </summary>
        public static class GA_ARMATURE_TYPE_TBD
        {
            public const  string _Name              = "GA_ARMATURE_TYPE_TBD";
        }
        #endregion

        #region 'GA_BLOW_OFF_VALVE' - Normal Feature Class
        /// <summary>
        /// Blow-off valve attribute names, without geometry members. INLET_PRESSURE and
        /// OUTLET_PRESSURE also appear in GA_REGULATOR, GA_SHUT_OFF_VALVE and GA_VALVE with the
        /// same text, so a helper that reads both pressures can take its column names from any of
        /// these classes.
        /// </summary>
        public static class GA_BLOW_OFF_VALVE
        {
            public const  string _Name              = "GA_BLOW_OFF_VALVE";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            /// <summary>
            /// Paired with OUTLET_PRESSURE further down; every class here that declares one
            /// declares the other.
            /// </summary>
            public const  string INLET_PRESSURE     =	"INLET_PRESSURE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string OUTLET_PRESSURE    =	"OUTLET_PRESSURE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_BLOW_OFF_VALVE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_BLOW_OFF_VALVE, with the four names most model classes share:
        /// FID_MANUFACTURER, ID_MATERIAL and VALUE, which are also in the base class, plus
        /// MODEL_NAME.
        /// </summary>
        public static class GA_BLOW_OFF_VALVE_MODEL
        {
            public const  string _Name              = "GA_BLOW_OFF_VALVE_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_CASING' - Normal Feature Class
        /// <summary>
        /// Casing attribute names, combining _Geometry with _Area rather than the orientation group
        /// or _Length; no class here declares both _Area and _Length. It records only DATE_CREATION
        /// among the date names and declares no ID_CONDITION or ID_DISPOSITION_STATE, unlike most
        /// equipment classes here.
        /// </summary>
        public static class GA_CASING
        {
            public const  string _Name              = "GA_CASING";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            /// <summary>
            /// Holds "AREA". It appears only in classes that also declare _Geometry and never
            /// together with _Orientation.
            /// </summary>
            public const  string _Area              = "AREA";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            /// <summary>
            /// Same text as GA_ANODE.FID_PIPE and GA_DAMAGE.FID_PIPE.
            /// </summary>
            public const  string FID_PIPE           =	"FID_PIPE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_CASING_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_CASING, declaring the common four names. Three of them, all
        /// except MODEL_NAME, are also in GA_CASING.
        /// </summary>
        public static class GA_CASING_MODEL
        {
            public const  string _Name              = "GA_CASING_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_CATHODIC_PROTECTION_TBD' - 
        /// <summary>
        /// Name-only holder. GA_PIPE's ID_CATHODIC_PROTECTION member shares its middle words, but
        /// no constant here connects the two.
        /// </summary>
        public static class GA_CATHODIC_PROTECTION_TBD
        {
            public const  string _Name              = "GA_CATHODIC_PROTECTION_TBD";
        }
        #endregion

        #region 'GA_COATING_TBD' - 
        /// <summary>
        /// Name-only holder. GA_PIPE has two members containing COATING, ID_COATING_INSIDE and
        /// ID_COATING_OUTSIDE, while this class supplies a single name.
        /// </summary>
        public static class GA_COATING_TBD
        {
            public const  string _Name              = "GA_COATING_TBD";
        }
        #endregion

        #region 'GA_CONDITION_TBD' - 
        /// <summary>
        /// Name-only holder. ID_CONDITION appears in many classes here, but those members carry no
        /// reference to this class.
        /// </summary>
        public static class GA_CONDITION_TBD
        {
            public const  string _Name              = "GA_CONDITION_TBD";
        }
        #endregion

        #region 'GA_CONNECTION_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder; the related-looking ID_CONNECTION_TYPE member is declared by GA_PIPE
        /// alone.
        /// </summary>
        public static class GA_CONNECTION_TYPE_TBD
        {
            public const  string _Name              = "GA_CONNECTION_TYPE_TBD";
        }
        #endregion

        #region 'GA_CONTACT' - Normal Feature Class
        /// <summary>
        /// Contact record attribute names: personal, address, phone and banking fields, with no
        /// geometry and no FID_ member apart from the "FID" value of _Pk. DATE_CHANGED appears in
        /// this class alone. COMPANY and COMPANY_2 are also declared by GA_MANUFACTURER with the
        /// same text.
        /// </summary>
        public static class GA_CONTACT
        {
            public const  string _Name              = "GA_CONTACT";
            public const  string _Pk                = "FID";
            /// <summary>
            /// ACTIVE is declared only here. Its type and permitted values are not expressed in
            /// this constant, which names the attribute and nothing more.
            /// </summary>
            public const  string ACTIVE             =	"ACTIVE";
            public const  string BANK       =	"BANK";
            public const  string BANK_ACCOUNT_ID    =	"BANK_ACCOUNT_ID";
            public const  string BANK_CODE          =	"BANK_CODE";
            public const  string BIRTH_DATE 	 = 	"BIRTH_DATE";
            public const  string BIRTH_NAME 	 = 	"BIRTH_NAME";
            public const  string BIRTH_PLACE 	 = 	"BIRTH_PLACE";
            public const  string CITY       =	"CITY";
            public const  string COMPANY    =	"COMPANY";
            public const  string COMPANY_2  =	"COMPANY_2";
            public const  string DATE_CHANGED       =	"DATE_CHANGED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DIRECT_DIALING     =	"DIRECT_DIALING";
            public const  string EMAIL      =	"EMAIL";
            public const  string FAX                =	"FAX";
            public const  string FIRST_NAME 	 = 	"FIRST_NAME";
            /// <summary>
            /// HOUSE has the same text here as in the equipment classes, such as GA_ANODE and
            /// GA_FILL, that also declare it.
            /// </summary>
            public const  string HOUSE      =	"HOUSE";
            public const  string INTERNET   =	"INTERNET";
            public const  string JOB_DESCRIPTION    =	"JOB_DESCRIPTION";
            /// <summary>
            /// NAME differs from NAME_NUMBER, which most equipment classes use. GA_CONTACT,
            /// GA_LOCATION, GA_METERAREA, GA_PRESSUREZONE and GA_SUPPLYZONE declare NAME.
            /// </summary>
            public const  string NAME               =	"NAME";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string PERSONAL_ID        =	"PERSONAL_ID";
            public const  string PHONE_MOBILE 	 = 	"PHONE_MOBILE";
            public const  string PHONE_OFFICE       =	"PHONE_OFFICE";
            public const  string PHONE_PRIVATE      =	"PHONE_PRIVATE";
            public const  string POSTAL_CODE        =	"POSTAL_CODE";
            public const  string STREET     =	"STREET";
            public const  string USER_FLAG  =	"USER_FLAG";
       }
        #endregion

        #region 'GA_COOLING_METHOD_TBD' - 
        /// <summary>
        /// Name-only holder. Its words match GA_PUMP's ID_COOLING_METHOD member apart from the
        /// GA_/ID_ prefixes and the _TBD suffix.
        /// </summary>
        public static class GA_COOLING_METHOD_TBD
        {
            public const  string _Name              = "GA_COOLING_METHOD_TBD";
        }
        #endregion

        #region 'GA_C_CABLE' - Normal Feature Class
        /// <summary>
        /// Cable attribute names without geometry members, despite the class carrying FID_LOCATION
        /// and GROUND_ELEVATION. CABLE_LENGTH is a plain attribute distinct from the _Length member
        /// of line classes: its text is "CABLE_LENGTH", not "LENGTH".
        /// </summary>
        public static class GA_C_CABLE
        {
            public const  string _Name              = "GA_C_CABLE";
            public const  string _Pk                = "FID";
            /// <summary>
            /// Declared only here. It is not the same string as any _Length value, so swapping the
            /// two would target a different attribute.
            /// </summary>
            public const  string CABLE_LENGTH       =	"CABLE_LENGTH";
            public const  string CERTIFICATE        =	"CERTIFICATE";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string GROUND_ELEVATION   =	"GROUND_ELEVATION";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FOUNDATION_TYPE 	 = 	"ID_FOUNDATION_TYPE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_LAYING_TYPE	 = 	"ID_LAYING_TYPE";
            public const  string ID_MARKER_TYPE 	 = 	"ID_MARKER_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
            /// <summary>
            /// WIDTH appears only in this class and GA_C_CABLE_MODEL.
            /// </summary>
            public const  string WIDTH              =	"WIDTH";
       }
        #endregion

        #region 'GA_C_CABLE_FUNCTION_TBD' - 
        /// <summary>
        /// One of three similar name-only holders: GA_C_CABLE_FUNCTION_TBD,
        /// GA_C_CABLE_P_FUNCTION_TBD and GA_C_CAB_FUNCTION_TBD. The strings differ, so each call
        /// site must use the exact one it means.
        /// </summary>
        public static class GA_C_CABLE_FUNCTION_TBD
        {
            public const  string _Name              = "GA_C_CABLE_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_C_CABLE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_C_CABLE. CERTIFICATE, FID_MANUFACTURER, ID_MATERIAL, VALUE and
        /// WIDTH match GA_C_CABLE's members, and MODEL_NAME is added. CABLE_LENGTH is not carried
        /// over.
        /// </summary>
        public static class GA_C_CABLE_MODEL
        {
            public const  string _Name              = "GA_C_CABLE_MODEL";
            public const  string _Pk                = "FID";
            public const  string CERTIFICATE        =	"CERTIFICATE";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
            public const  string WIDTH              =	"WIDTH";
       }
        #endregion

        #region 'GA_C_CABLE_POINT' - Normal Feature Class
        /// <summary>
        /// Cable point attribute names. Despite the name, it declares no _Geometry or orientation
        /// group. It also has no FID_MANUFACTURER, ID_MATERIAL or VALUE. It does add ID_TYPE and
        /// PRESSURE_OPERATING, which GA_C_CABLE lacks.
        /// </summary>
        public static class GA_C_CABLE_POINT
        {
            public const  string _Name              = "GA_C_CABLE_POINT";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string GROUND_ELEVATION   =	"GROUND_ELEVATION";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FOUNDATION_TYPE 	 = 	"ID_FOUNDATION_TYPE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_LAYING_TYPE	 = 	"ID_LAYING_TYPE";
            public const  string ID_MARKER_TYPE 	 = 	"ID_MARKER_TYPE";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string PRESSURE_OPERATING =	"PRESSURE_OPERATING";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_C_CABLE_POINT_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder tied by text to the ID_TYPE usage of GA_C_CABLE_POINT. The code itself
        /// does not declare that link.
        /// </summary>
        public static class GA_C_CABLE_POINT_TYPE_TBD
        {
            public const  string _Name              = "GA_C_CABLE_POINT_TYPE_TBD";
        }
        #endregion

        #region 'GA_C_CABLE_P_FUNCTION_TBD' - 
        /// <summary>
        /// Name-only holder; "P_FUNCTION" here is a distinct string from the FUNCTION holders on
        /// either side, so keep it exact.
        /// </summary>
        public static class GA_C_CABLE_P_FUNCTION_TBD
        {
            public const  string _Name              = "GA_C_CABLE_P_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_C_CAB_FUNCTION_TBD' - 
        /// <summary>
        /// Name-only holder whose text is shorter than GA_C_CABLE_FUNCTION_TBD's. The two are
        /// different strings and cannot be used in place of each other.
        /// </summary>
        public static class GA_C_CAB_FUNCTION_TBD
        {
            public const  string _Name              = "GA_C_CAB_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_C_CONTROL_CABINET' - Normal Feature Class
        /// <summary>
        /// Control cabinet attribute names, with the _Geometry/_Orientation/_Quality/_Z group and
        /// CERTIFICATE. Its model counterpart uses the shortened identifier GA_C_CONTROL_CAB_MODEL,
        /// so the base name plus "_MODEL" does not find it.
        /// </summary>
        public static class GA_C_CONTROL_CABINET
        {
            public const  string _Name              = "GA_C_CONTROL_CABINET";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string CERTIFICATE        =	"CERTIFICATE";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string GROUND_ELEVATION   =	"GROUND_ELEVATION";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FOUNDATION_TYPE 	 = 	"ID_FOUNDATION_TYPE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_LAYING_TYPE	 = 	"ID_LAYING_TYPE";
            public const  string ID_MARKER_TYPE 	 = 	"ID_MARKER_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string PRESSURE_OPERATING =	"PRESSURE_OPERATING";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_C_CONTROL_CAB_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_C_CONTROL_CABINET. It declares CERTIFICATE, FID_MANUFACTURER,
        /// MODEL_NAME and VALUE but, unlike every other _MODEL class here, no ID_MATERIAL; the base
        /// class has none either.
        /// </summary>
        public static class GA_C_CONTROL_CAB_MODEL
        {
            public const  string _Name              = "GA_C_CONTROL_CAB_MODEL";
            public const  string _Pk                = "FID";
            public const  string CERTIFICATE        =	"CERTIFICATE";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_C_LINE' - Normal Feature Class
        /// <summary>
        /// Line holder whose member names match GA_LINE exactly apart from _Name: _Geometry,
        /// _Length, F_CLASS_ID_ATTR, FID_ATTR and UTILITY_INFO. Code written against one can switch
        /// to the other by changing only the class qualifier.
        /// </summary>
        public static class GA_C_LINE
        {
            public const  string _Name              = "GA_C_LINE";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            /// <summary>
            /// Holds "LENGTH". It appears only in classes that also declare _Geometry and never
            /// together with _Area or _Orientation.
            /// </summary>
            public const  string _Length            = "LENGTH";
            /// <summary>
            /// F_CLASS_ID_ATTR and FID_ATTR occur together in exactly four classes: GA_C_LINE,
            /// GA_C_POINT, GA_LINE and GA_POINT. Under ordinal comparison "FID_ATTR" sorts before
            /// "F_CLASS_ID_ATTR", because 'I' precedes '_'.
            /// </summary>
            public const  string F_CLASS_ID_ATTR    = "F_CLASS_ID_ATTR";
            public const  string FID_ATTR           =	"FID_ATTR";
            /// <summary>
            /// UTILITY_INFO is declared only here and in GA_LINE.
            /// </summary>
            public const  string UTILITY_INFO       =	"UTILITY_INFO";
       }
        #endregion

        #region 'GA_C_POINT' - Normal Feature Class
        /// <summary>
        /// Point holder mirroring GA_POINT, with the same geometry group, F_CLASS_ID_ATTR, FID_ATTR
        /// and FID_SITE. It adds FID_CONTROL_CABINET, which GA_POINT does not declare.
        /// </summary>
        public static class GA_C_POINT
        {
            public const  string _Name              = "GA_C_POINT";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string F_CLASS_ID_ATTR    = "F_CLASS_ID_ATTR";
            public const  string FID_ATTR           =	"FID_ATTR";
            /// <summary>
            /// Declared in this class alone. Its text mirrors the GA_C_CONTROL_CABINET identifier
            /// with an FID_ prefix.
            /// </summary>
            public const  string FID_CONTROL_CABINET        =	"FID_CONTROL_CABINET";
            public const  string FID_SITE           =	"FID_SITE";
       }
        #endregion

        #region 'GA_DAMAGE' - Normal Feature Class
        /// <summary>
        /// Damage record names with the full point geometry group and FID_PIPE. DATE_INQUIRY,
        /// DATE_REPAIR, ID_REASON and ID_TRIGGER appear only here. It has DATE_CREATION but none of
        /// DATE_ACQUIRED, DATE_INSTALLATION or DATE_STARTUP.
        /// </summary>
        public static class GA_DAMAGE
        {
            public const  string _Name              = "GA_DAMAGE";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INQUIRY       =	"DATE_INQUIRY";
            public const  string DATE_REPAIR        =	"DATE_REPAIR";
            public const  string FID_PIPE           =	"FID_PIPE";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_REASON  =	"ID_REASON";
            public const  string ID_TRIGGER         =	"ID_TRIGGER";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_DAMAGE_REASON_TBD' - 
        /// <summary>
        /// Name-only holder; its text matches GA_DAMAGE's ID_REASON member apart from the prefix
        /// and suffix.
        /// </summary>
        public static class GA_DAMAGE_REASON_TBD
        {
            public const  string _Name              = "GA_DAMAGE_REASON_TBD";
        }
        #endregion

        #region 'GA_DAMAGE_TRIGGER_TBD' - 
        /// <summary>
        /// Name-only holder matching GA_DAMAGE's ID_TRIGGER member by text.
        /// </summary>
        public static class GA_DAMAGE_TRIGGER_TBD
        {
            public const  string _Name              = "GA_DAMAGE_TRIGGER_TBD";
        }
        #endregion

        #region 'GA_DAMAGE_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. GA_DAMAGE refers to type through the generic ID_TYPE member, which
        /// several other classes share.
        /// </summary>
        public static class GA_DAMAGE_TYPE_TBD
        {
            public const  string _Name              = "GA_DAMAGE_TYPE_TBD";
        }
        #endregion

        #region 'GA_DETAIL_LINE_PRO' - Normal Feature Class
        /// <summary>
        /// Line holder pairing _Geometry and _Length with FID_PROFILE, like GA_LINE_PRO but without
        /// FID_PARENT.
        /// </summary>
        public static class GA_DETAIL_LINE_PRO
        {
            public const  string _Name              = "GA_DETAIL_LINE_PRO";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Length            = "LENGTH";
            /// <summary>
            /// FID_PROFILE appears in the four _PRO classes: GA_DETAIL_LINE_PRO,
            /// GA_DETAIL_POINT_PRO, GA_LINE_PRO and GA_TERRAIN_POINT_PRO.
            /// </summary>
            public const  string FID_PROFILE        =	"FID_PROFILE";
       }
        #endregion

        #region 'GA_DETAIL_POINT_PRO' - Normal Feature Class
        /// <summary>
        /// Point holder with the geometry group, FID_PROFILE and NAME_NUMBER. It is the only _PRO
        /// class that declares NAME_NUMBER.
        /// </summary>
        public static class GA_DETAIL_POINT_PRO
        {
            public const  string _Name              = "GA_DETAIL_POINT_PRO";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string FID_PROFILE        =	"FID_PROFILE";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
       }
        #endregion

        #region 'GA_DISPOSITION_STATE_TBD' - 
        /// <summary>
        /// Name-only holder. ID_DISPOSITION_STATE recurs in most equipment classes with the same
        /// text, but no constant links it here.
        /// </summary>
        public static class GA_DISPOSITION_STATE_TBD
        {
            public const  string _Name              = "GA_DISPOSITION_STATE_TBD";
        }
        #endregion

        #region 'GA_ELECTRIC_CABLE_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_ANODE_STATION's ID_ELECTRIC_CABLE_TYPE member.
        /// </summary>
        public static class GA_ELECTRIC_CABLE_TYPE_TBD
        {
            public const  string _Name              = "GA_ELECTRIC_CABLE_TYPE_TBD";
        }
        #endregion

        #region 'GA_EQUIPMENT' - Normal Feature Class
        /// <summary>
        /// Equipment record names: FID_FACILITY plus dates, ID_DISPOSITION_STATE, ID_TYPE,
        /// NARRATIVE and USER_FLAG. There is no geometry and no FID_CONTACT_ group, which makes it
        /// one of the smaller attribute sets here.
        /// </summary>
        public static class GA_EQUIPMENT
        {
            public const  string _Name              = "GA_EQUIPMENT";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            /// <summary>
            /// FID_FACILITY is also declared by GA_FACILITY_LINE, GA_FACILITY_POINT and
            /// GA_FACILITY_POLYGON, all with the same text.
            /// </summary>
            public const  string FID_FACILITY       =	"FID_FACILITY";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_EQUIPMENT_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder tied by text to GA_EQUIPMENT's ID_TYPE usage only through its name; the
        /// code declares no link.
        /// </summary>
        public static class GA_EQUIPMENT_TYPE_TBD
        {
            public const  string _Name              = "GA_EQUIPMENT_TYPE_TBD";
        }
        #endregion

        #region 'GA_FACILITY' - Normal Feature Class
        /// <summary>
        /// Facility attribute names, with no geometry member of its own. The GA_FACILITY_LINE,
        /// GA_FACILITY_POINT and GA_FACILITY_POLYGON classes each pair a geometry with
        /// FID_FACILITY. It adds ACCESS_MONITORING, DATA_TRANSMISSION, FID_STRUCTURE,
        /// ID_OWNERSHIP_TYPE and POWER_SUPPLY_DESC.
        /// </summary>
        public static class GA_FACILITY
        {
            public const  string _Name              = "GA_FACILITY";
            public const  string _Pk                = "FID";
            public const  string ACCESS_MONITORING  =	"ACCESS_MONITORING";
            public const  string CADASTRAL_INFO     =	"CADASTRAL_INFO";
            public const  string DATA_TRANSMISSION  =	"DATA_TRANSMISSION";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            /// <summary>
            /// Singular DIMENSION, unlike the DIMENSION_1/DIMENSION_2 pair in GA_ARMATURE,
            /// GA_FITTING and others; "DIMENSION" matches neither of those strings.
            /// </summary>
            public const  string DIMENSION  =	"DIMENSION";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            /// <summary>
            /// FID_STRUCTURE is declared only in this class. Its text matches the GA_STRUCTURE
            /// identifier with an FID_ prefix.
            /// </summary>
            public const  string FID_STRUCTURE      =	"FID_STRUCTURE";
            public const  string GROUND_ELEVATION   =	"GROUND_ELEVATION";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FOUNDATION_TYPE 	 = 	"ID_FOUNDATION_TYPE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_LAYING_TYPE	 = 	"ID_LAYING_TYPE";
            public const  string ID_MARKER_TYPE 	 = 	"ID_MARKER_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_OWNERSHIP_TYPE  =	"ID_OWNERSHIP_TYPE";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            /// <summary>
            /// POWER_SUPPLY_DESC is also in GA_STRUCTURE, and it is a different string from
            /// GA_PUMP's POWER_SUPPLY.
            /// </summary>
            public const  string POWER_SUPPLY_DESC  =	"POWER_SUPPLY_DESC";
            public const  string PRESSURE_OPERATING =	"PRESSURE_OPERATING";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FACILITY_FUNCTION_TBD' - 
        /// <summary>
        /// Name-only holder. GA_FACILITY uses ID_FUNCTION, the same member name several other
        /// classes declare.
        /// </summary>
        public static class GA_FACILITY_FUNCTION_TBD
        {
            public const  string _Name              = "GA_FACILITY_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_FACILITY_LINE' - Normal Feature Class
        /// <summary>
        /// Line holder linking to GA_FACILITY's records only through the FID_FACILITY attribute
        /// name. Its _Geometry and _Length values are the same "GEOM" and "LENGTH" used by every
        /// line class here.
        /// </summary>
        public static class GA_FACILITY_LINE
        {
            public const  string _Name              = "GA_FACILITY_LINE";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Length            = "LENGTH";
            public const  string FID_FACILITY       =	"FID_FACILITY";
       }
        #endregion

        #region 'GA_FACILITY_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_FACILITY. FID_MANUFACTURER, ID_MATERIAL and VALUE are shared
        /// with the base class, and MODEL_NAME is added.
        /// </summary>
        public static class GA_FACILITY_MODEL
        {
            public const  string _Name              = "GA_FACILITY_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FACILITY_POINT' - Normal Feature Class
        /// <summary>
        /// Point holder with the four-member geometry group and FID_FACILITY. It is one of three
        /// geometry classes carrying that attribute name.
        /// </summary>
        public static class GA_FACILITY_POINT
        {
            public const  string _Name              = "GA_FACILITY_POINT";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string FID_FACILITY       =	"FID_FACILITY";
       }
        #endregion

        #region 'GA_FACILITY_POLYGON' - Normal Feature Class
        /// <summary>
        /// Polygon holder pairing _Geometry and _Area with FID_FACILITY, the same shape as
        /// GA_SITE_POLYGON with FID_SITE.
        /// </summary>
        public static class GA_FACILITY_POLYGON
        {
            public const  string _Name              = "GA_FACILITY_POLYGON";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Area              = "AREA";
            public const  string FID_FACILITY       =	"FID_FACILITY";
       }
        #endregion

        #region 'GA_FACILITY_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder; GA_FACILITY refers to type through ID_TYPE, shared text with other
        /// classes.
        /// </summary>
        public static class GA_FACILITY_TYPE_TBD
        {
            public const  string _Name              = "GA_FACILITY_TYPE_TBD";
        }
        #endregion

        #region 'GA_FILL' - Normal Feature Class
        /// <summary>
        /// Fill attribute names without geometry. ID_FILL_TYPE, PRESSURE_RESIDUAL,
        /// STATIC_PRESSURE_HEAD and STORAGE_CAPACITY are declared only here. It also carries
        /// ID_VALVE_TYPE, which GA_FILL_MODEL repeats.
        /// </summary>
        public static class GA_FILL
        {
            public const  string _Name              = "GA_FILL";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FILL_TYPE       =	"ID_FILL_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            /// <summary>
            /// ID_VALVE_TYPE appears only in GA_FILL and GA_FILL_MODEL. GA_VALVE itself uses
            /// ID_TYPE instead.
            /// </summary>
            public const  string ID_VALVE_TYPE      =	"ID_VALVE_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string PRESSURE_RESIDUAL  =	"PRESSURE_RESIDUAL";
            public const  string STATIC_PRESSURE_HEAD	 = 	"STATIC_PRESSURE_HEAD";
            public const  string STORAGE_CAPACITY   =	"STORAGE_CAPACITY";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FILL_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_FILL. FID_MANUFACTURER, ID_MATERIAL, ID_VALVE_TYPE and VALUE
        /// match the base class, and MODEL_NAME is added. ID_FILL_TYPE is not repeated.
        /// </summary>
        public static class GA_FILL_MODEL
        {
            public const  string _Name              = "GA_FILL_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_VALVE_TYPE      =	"ID_VALVE_TYPE";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FILL_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder whose text matches GA_FILL's ID_FILL_TYPE member apart from the prefix
        /// and suffix.
        /// </summary>
        public static class GA_FILL_TYPE_TBD
        {
            public const  string _Name              = "GA_FILL_TYPE_TBD";
        }
        #endregion

        #region 'GA_FILTER' - Normal Feature Class
        /// <summary>
        /// Filter attribute names with the widely shared equipment set: dates, the five
        /// FID_CONTACT_ members, FID_LOCATION, FID_MANUFACTURER, FID_PRESSUREZONE, the ID_ group,
        /// SERIAL_NUMBER and VALUE. No attribute name here is unique to this class.
        /// </summary>
        public static class GA_FILTER
        {
            public const  string _Name              = "GA_FILTER";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FILTER_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_FILTER, declaring the common four names. All but MODEL_NAME also
        /// appear in GA_FILTER.
        /// </summary>
        public static class GA_FILTER_MODEL
        {
            public const  string _Name              = "GA_FILTER_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FITTING' - Normal Feature Class
        /// <summary>
        /// Fitting attribute names with the DIMENSION_1/DIMENSION_2 pair and ID_FITTING_TYPE.
        /// Unlike GA_FILTER, it declares no SERIAL_NUMBER.
        /// </summary>
        public static class GA_FITTING
        {
            public const  string _Name              = "GA_FITTING";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            /// <summary>
            /// ID_FITTING_TYPE is declared only here. GA_FITTING_MODEL does not repeat it.
            /// </summary>
            public const  string ID_FITTING_TYPE    =	"ID_FITTING_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FITTING_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_FITTING. DIMENSION_1, DIMENSION_2, FID_MANUFACTURER, ID_MATERIAL
        /// and VALUE match the base class, and MODEL_NAME is added.
        /// </summary>
        public static class GA_FITTING_MODEL
        {
            public const  string _Name              = "GA_FITTING_MODEL";
            public const  string _Pk                = "FID";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_FITTING_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_FITTING's ID_FITTING_TYPE member.
        /// </summary>
        public static class GA_FITTING_TYPE_TBD
        {
            public const  string _Name              = "GA_FITTING_TYPE_TBD";
        }
        #endregion

        #region 'GA_FOUNDATION_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. ID_FOUNDATION_TYPE appears in GA_ANODE, GA_C_CABLE, GA_C_CABLE_POINT,
        /// GA_C_CONTROL_CABINET, GA_FACILITY and GA_SITE.
        /// </summary>
        public static class GA_FOUNDATION_TYPE_TBD
        {
            public const  string _Name              = "GA_FOUNDATION_TYPE_TBD";
        }
        #endregion

        #region 'GA_FUEL_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. ID_FUEL_TYPE is declared by GA_PIPE and GA_SOURCE.
        /// </summary>
        public static class GA_FUEL_TYPE_TBD
        {
            public const  string _Name              = "GA_FUEL_TYPE_TBD";
        }
        #endregion

        #region 'GA_HOUSE_CONNECTOR' - Normal Feature Class
        /// <summary>
        /// House connector attribute names. It has no FID_MANUFACTURER, ID_MATERIAL, SERIAL_NUMBER
        /// or VALUE, so it has no model-style attributes. HOUSE and HOUSE_SUPPLEMENT are present,
        /// as in several point-related classes.
        /// </summary>
        public static class GA_HOUSE_CONNECTOR
        {
            public const  string _Name              = "GA_HOUSE_CONNECTOR";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_INSULATION_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_ANODE_STATION's ID_INSULATION_TYPE member.
        /// </summary>
        public static class GA_INSULATION_TYPE_TBD
        {
            public const  string _Name              = "GA_INSULATION_TYPE_TBD";
        }
        #endregion

        #region 'GA_LAYING_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. ID_LAYING_TYPE recurs in GA_ANODE, GA_C_CABLE, GA_C_CABLE_POINT,
        /// GA_C_CONTROL_CABINET, GA_FACILITY, GA_PIPE and GA_SITE.
        /// </summary>
        public static class GA_LAYING_TYPE_TBD
        {
            public const  string _Name              = "GA_LAYING_TYPE_TBD";
        }
        #endregion

        #region 'GA_LIGHT' - Normal Feature Class
        /// <summary>
        /// Light attribute names. It declares both ID_LIGHT_TYPE and the generic ID_TYPE, which are
        /// separate strings and so name separate attributes. USE_RATE appears in this class alone.
        /// </summary>
        public static class GA_LIGHT
        {
            public const  string _Name              = "GA_LIGHT";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            /// <summary>
            /// ID_LIGHT_TYPE appears only here and in GA_LIGHT_MODEL. Replacing it with ID_TYPE
            /// would name the other attribute this class also declares.
            /// </summary>
            public const  string ID_LIGHT_TYPE      =	"ID_LIGHT_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USE_RATE   =	"USE_RATE";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_LIGHT_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_LIGHT. It carries both ID_LIGHT_TYPE and ID_TYPE plus
        /// DIMENSION_1, DIMENSION_2, FID_MANUFACTURER, ID_MATERIAL and VALUE, all matching the base
        /// class, and adds MODEL_NAME.
        /// </summary>
        public static class GA_LIGHT_MODEL
        {
            public const  string _Name              = "GA_LIGHT_MODEL";
            public const  string _Pk                = "FID";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_LIGHT_TYPE      =	"ID_LIGHT_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_LIGHT_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, the ID_LIGHT_TYPE member of GA_LIGHT and
        /// GA_LIGHT_MODEL.
        /// </summary>
        public static class GA_LIGHT_TYPE_TBD
        {
            public const  string _Name              = "GA_LIGHT_TYPE_TBD";
        }
        #endregion

        #region 'GA_LINE' - Normal Feature Class
        /// <summary>
        /// Line holder whose member names are identical to GA_C_LINE's apart from _Name, so both
        /// share "GEOM", "LENGTH", "F_CLASS_ID_ATTR", "FID_ATTR" and "UTILITY_INFO".
        /// </summary>
        public static class GA_LINE
        {
            public const  string _Name              = "GA_LINE";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Length            = "LENGTH";
            public const  string F_CLASS_ID_ATTR    = "F_CLASS_ID_ATTR";
            public const  string FID_ATTR           =	"FID_ATTR";
            public const  string UTILITY_INFO       =	"UTILITY_INFO";
       }
        #endregion

        #region 'GA_LINE_PRO' - Normal Feature Class
        /// <summary>
        /// Line holder with _Geometry, _Length, FID_PARENT and FID_PROFILE. GA_TERRAIN_POINT_PRO is
        /// the only other class declaring FID_PARENT.
        /// </summary>
        public static class GA_LINE_PRO
        {
            public const  string _Name              = "GA_LINE_PRO";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Length            = "LENGTH";
            /// <summary>
            /// FID_PARENT appears only here and in GA_TERRAIN_POINT_PRO, with the same text in
            /// both.
            /// </summary>
            public const  string FID_PARENT         =	"FID_PARENT";
            public const  string FID_PROFILE        =	"FID_PROFILE";
       }
        #endregion

        #region 'GA_LOCATION' - Normal Feature Class
        /// <summary>
        /// Location record names: NAME, NAME_NUMBER, NARRATIVE and USER_FLAG, with no geometry and
        /// no date members. FID_LOCATION elsewhere has the same stem, but the code declares no link
        /// to this class.
        /// </summary>
        public static class GA_LOCATION
        {
            public const  string _Name              = "GA_LOCATION";
            public const  string _Pk                = "FID";
            public const  string NAME       =	"NAME";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_MAINTENANCE' - Normal Feature Class
        /// <summary>
        /// Maintenance record names keyed to another feature through FID_FEATURE. It also declares
        /// MAINTENANCE_DATE, MAINTENANCE_NEXT_DATE, MAINTENANCE_PERIOD and ID_MAINTENANCE_TYPE,
        /// none of which any other class here declares.
        /// </summary>
        public static class GA_MAINTENANCE
        {
            public const  string _Name              = "GA_MAINTENANCE";
            public const  string _Pk                = "FID";
            /// <summary>
            /// FID_FEATURE appears in this class and GA_MARKER. Its text does not say which feature
            /// class it refers to.
            /// </summary>
            public const  string FID_FEATURE        =	"FID_FEATURE";
            public const  string ID_MAINTENANCE_TYPE	 = 	"ID_MAINTENANCE_TYPE";
            public const  string MAINTENANCE_DATE   =	"MAINTENANCE_DATE";
            public const  string MAINTENANCE_NEXT_DATE	 = 	"MAINTENANCE_NEXT_DATE";
            public const  string MAINTENANCE_PERIOD 	 = 	"MAINTENANCE_PERIOD";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_MAINTENANCE_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_MAINTENANCE's ID_MAINTENANCE_TYPE member.
        /// </summary>
        public static class GA_MAINTENANCE_TYPE_TBD
        {
            public const  string _Name              = "GA_MAINTENANCE_TYPE_TBD";
        }
        #endregion

        #region 'GA_MANUFACTURER' - Normal Feature Class
        /// <summary>
        /// Manufacturer record names: COMPANY, COMPANY_2, DATE_CREATION, NARRATIVE and USER_FLAG.
        /// The FID_MANUFACTURER members elsewhere share its stem, but nothing in this code connects
        /// them.
        /// </summary>
        public static class GA_MANUFACTURER
        {
            public const  string _Name              = "GA_MANUFACTURER";
            public const  string _Pk                = "FID";
            public const  string COMPANY    =	"COMPANY";
            public const  string COMPANY_2  =	"COMPANY_2";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_MARKER' - Normal Feature Class
        /// <summary>
        /// Marker attribute names with the point geometry group. FID_FEATURE comes in here
        /// alongside pole and sign measurements. ID_POLE_MATERIAL, ID_ROCK_CONDITION,
        /// ID_SOIL_CONDITION, POLE_DEPTH, POLE_HEIGHT, SIGN_HEIGHT, SIGN_TEXT and SIGN_WIDTH are
        /// declared only by this class and, for some of them, GA_MARKER_MODEL.
        /// </summary>
        public static class GA_MARKER
        {
            public const  string _Name              = "GA_MARKER";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_FEATURE        =	"FID_FEATURE";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            /// <summary>
            /// ID_POLE_MATERIAL is separate from ID_MATERIAL, which this class also declares. The
            /// two strings name different attributes.
            /// </summary>
            public const  string ID_POLE_MATERIAL   =	"ID_POLE_MATERIAL";
            public const  string ID_ROCK_CONDITION  =	"ID_ROCK_CONDITION";
            public const  string ID_SOIL_CONDITION  =	"ID_SOIL_CONDITION";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string POLE_DEPTH 	 = 	"POLE_DEPTH";
            public const  string POLE_HEIGHT        =	"POLE_HEIGHT";
            public const  string SIGN_HEIGHT        =	"SIGN_HEIGHT";
            public const  string SIGN_TEXT  =	"SIGN_TEXT";
            public const  string SIGN_WIDTH         =	"SIGN_WIDTH";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_MARKER_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_MARKER. FID_MANUFACTURER, ID_MATERIAL, ID_POLE_MATERIAL,
        /// SIGN_HEIGHT, SIGN_WIDTH and VALUE all match the base class, and MODEL_NAME is added.
        /// Pole depth and height, SIGN_TEXT and the soil and rock members are not repeated.
        /// </summary>
        public static class GA_MARKER_MODEL
        {
            public const  string _Name              = "GA_MARKER_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_POLE_MATERIAL   =	"ID_POLE_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string SIGN_HEIGHT        =	"SIGN_HEIGHT";
            public const  string SIGN_WIDTH         =	"SIGN_WIDTH";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_MARKER_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. ID_MARKER_TYPE appears in equipment classes such as GA_ANODE and
        /// GA_PIPE, but not in GA_MARKER itself.
        /// </summary>
        public static class GA_MARKER_TYPE_TBD
        {
            public const  string _Name              = "GA_MARKER_TYPE_TBD";
        }
        #endregion

        #region 'GA_MATERIAL_TBD' - 
        /// <summary>
        /// Name-only holder. ID_MATERIAL is one of the most widely repeated attribute names here,
        /// but no constant ties it to this class.
        /// </summary>
        public static class GA_MATERIAL_TBD
        {
            public const  string _Name              = "GA_MATERIAL_TBD";
        }
        #endregion

        #region 'GA_METER' - Normal Feature Class
        /// <summary>
        /// Meter attribute names. CAPACITY is also in GA_RESERVOIR and GA_TANK, and the plain
        /// PRESSURE attribute is also in GA_PRESSUREZONE. ID_METER_TYPE is shared only with
        /// GA_METER_MODEL.
        /// </summary>
        public static class GA_METER
        {
            public const  string _Name              = "GA_METER";
            public const  string _Pk                = "FID";
            public const  string CAPACITY   =	"CAPACITY";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_METER_TYPE      =	"ID_METER_TYPE";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            /// <summary>
            /// "PRESSURE" is a different string from PRESSURE_OPERATING, INLET_PRESSURE and the
            /// other pressure names, so each identifies its own attribute.
            /// </summary>
            public const  string PRESSURE   =	"PRESSURE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_METERAREA' - Normal Feature Class
        /// <summary>
        /// Area holder with _Geometry and _Area plus NAME. Its identifier has no underscore between
        /// METER and AREA, unlike GA_METER_MODEL, so the text is "GA_METERAREA".
        /// </summary>
        public static class GA_METERAREA
        {
            public const  string _Name              = "GA_METERAREA";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Area              = "AREA";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string NAME       =	"NAME";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_METER_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_METER. DIMENSION_1, DIMENSION_2, FID_MANUFACTURER, ID_MATERIAL,
        /// ID_METER_TYPE and VALUE match the base class, and MODEL_NAME is added. CAPACITY and
        /// PRESSURE are not repeated.
        /// </summary>
        public static class GA_METER_MODEL
        {
            public const  string _Name              = "GA_METER_MODEL";
            public const  string _Pk                = "FID";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_METER_TYPE      =	"ID_METER_TYPE";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_METER_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, the ID_METER_TYPE member of GA_METER and
        /// GA_METER_MODEL.
        /// </summary>
        public static class GA_METER_TYPE_TBD
        {
            public const  string _Name              = "GA_METER_TYPE_TBD";
        }
        #endregion

        #region 'GA_ODOUR_EQUIPMENT' - Normal Feature Class
        /// <summary>
        /// Odour equipment attribute names with the same set as GA_FILTER: dates, contacts,
        /// location, manufacturer, pressure zone, the ID_ group, SERIAL_NUMBER and VALUE.
        /// </summary>
        public static class GA_ODOUR_EQUIPMENT
        {
            public const  string _Name              = "GA_ODOUR_EQUIPMENT";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_ODOUR_EQUIPMENT_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_ODOUR_EQUIPMENT, declaring the common four names. All but
        /// MODEL_NAME also appear in the base class.
        /// </summary>
        public static class GA_ODOUR_EQUIPMENT_MODEL
        {
            public const  string _Name              = "GA_ODOUR_EQUIPMENT_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_OWNERSHIP_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. ID_OWNERSHIP_TYPE appears in GA_FACILITY, GA_PIPE, GA_SITE and
        /// GA_STRUCTURE.
        /// </summary>
        public static class GA_OWNERSHIP_TYPE_TBD
        {
            public const  string _Name              = "GA_OWNERSHIP_TYPE_TBD";
        }
        #endregion

        #region 'GA_PIG_LAUNCH' - Normal Feature Class
        /// <summary>
        /// Pig launch attribute names using the same equipment set as GA_FILTER and
        /// GA_ODOUR_EQUIPMENT, with no attribute unique to this class.
        /// </summary>
        public static class GA_PIG_LAUNCH
        {
            public const  string _Name              = "GA_PIG_LAUNCH";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_PIG_LAUNCH_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_PIG_LAUNCH, declaring the common four names. FID_MANUFACTURER,
        /// ID_MATERIAL and VALUE also appear in the base class.
        /// </summary>
        public static class GA_PIG_LAUNCH_MODEL
        {
            public const  string _Name              = "GA_PIG_LAUNCH_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_PIPE' - Normal Feature Class
        /// <summary>
        /// Pipe attribute names, the largest set here and without any geometry member. It adds
        /// three diameters, inside and outside coatings, ID_CATHODIC_PROTECTION,
        /// ID_CONNECTION_TYPE, ID_FUEL_TYPE, ID_LOCATION_TYPE, ID_PIPE_TYPE, ID_RENOVATION,
        /// ISOLATION, PIPE_LENGTH, PRESSURE_MAX, SLOPE_MEASURED and THICKNESS.
        /// </summary>
        public static class GA_PIPE
        {
            public const  string _Name              = "GA_PIPE";
            public const  string _Pk                = "FID";
            public const  string CADASTRAL_INFO     =	"CADASTRAL_INFO";
            public const  string CERTIFICATE        =	"CERTIFICATE";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            /// <summary>
            /// DIAMETER_INSIDE, DIAMETER_NOMINAL and DIAMETER_OUTSIDE appear only here and in
            /// GA_PIPE_MODEL, each with the same text.
            /// </summary>
            public const  string DIAMETER_INSIDE    =	"DIAMETER_INSIDE";
            public const  string DIAMETER_NOMINAL   =	"DIAMETER_NOMINAL";
            public const  string DIAMETER_OUTSIDE   =	"DIAMETER_OUTSIDE";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            /// <summary>
            /// FID_SUPPLYZONE is declared only by this class, while FID_PRESSUREZONE just above
            /// appears in many. The two are different strings.
            /// </summary>
            public const  string FID_SUPPLYZONE     =	"FID_SUPPLYZONE";
            public const  string GROUND_ELEVATION   =	"GROUND_ELEVATION";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CATHODIC_PROTECTION     =	"ID_CATHODIC_PROTECTION";
            public const  string ID_COATING_INSIDE  =	"ID_COATING_INSIDE";
            public const  string ID_COATING_OUTSIDE =	"ID_COATING_OUTSIDE";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_CONNECTION_TYPE 	 = 	"ID_CONNECTION_TYPE";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FUEL_TYPE       =	"ID_FUEL_TYPE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_LAYING_TYPE	 = 	"ID_LAYING_TYPE";
            public const  string ID_LOCATION_TYPE   =	"ID_LOCATION_TYPE";
            public const  string ID_MARKER_TYPE 	 = 	"ID_MARKER_TYPE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_OWNERSHIP_TYPE  =	"ID_OWNERSHIP_TYPE";
            public const  string ID_PIPE_TYPE       =	"ID_PIPE_TYPE";
            public const  string ID_RENOVATION      =	"ID_RENOVATION";
            public const  string ISOLATION          =	"ISOLATION";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            /// <summary>
            /// PIPE_LENGTH is a plain attribute, distinct from the "LENGTH" value of the _Length
            /// members in line classes.
            /// </summary>
            public const  string PIPE_LENGTH        =	"PIPE_LENGTH";
            public const  string PRESSURE_MAX       =	"PRESSURE_MAX";
            public const  string PRESSURE_OPERATING =	"PRESSURE_OPERATING";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string SLOPE_MEASURED     =	"SLOPE_MEASURED";
            public const  string THICKNESS  =	"THICKNESS";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_PIPE_FUNCTION_TBD' - 
        /// <summary>
        /// Name-only holder tied by text to GA_PIPE's ID_FUNCTION usage through its name only.
        /// </summary>
        public static class GA_PIPE_FUNCTION_TBD
        {
            public const  string _Name              = "GA_PIPE_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_PIPE_LOCATION_TBD' - 
        /// <summary>
        /// Name-only holder. GA_PIPE's matching-looking member is ID_LOCATION_TYPE, whose text
        /// differs in word order.
        /// </summary>
        public static class GA_PIPE_LOCATION_TBD
        {
            public const  string _Name              = "GA_PIPE_LOCATION_TBD";
        }
        #endregion

        #region 'GA_PIPE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_PIPE and the largest _MODEL class. CERTIFICATE, the three
        /// diameters, both coatings, FID_MANUFACTURER, ID_MATERIAL, ID_PIPE_TYPE, PRESSURE_MAX,
        /// THICKNESS and VALUE match the base class, and MODEL_NAME is the only addition.
        /// </summary>
        public static class GA_PIPE_MODEL
        {
            public const  string _Name              = "GA_PIPE_MODEL";
            public const  string _Pk                = "FID";
            public const  string CERTIFICATE        =	"CERTIFICATE";
            public const  string DIAMETER_INSIDE    =	"DIAMETER_INSIDE";
            public const  string DIAMETER_NOMINAL   =	"DIAMETER_NOMINAL";
            public const  string DIAMETER_OUTSIDE   =	"DIAMETER_OUTSIDE";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_COATING_INSIDE  =	"ID_COATING_INSIDE";
            public const  string ID_COATING_OUTSIDE =	"ID_COATING_OUTSIDE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_PIPE_TYPE       =	"ID_PIPE_TYPE";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string PRESSURE_MAX       =	"PRESSURE_MAX";
            public const  string THICKNESS  =	"THICKNESS";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_PIPE_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, the ID_PIPE_TYPE member of GA_PIPE and
        /// GA_PIPE_MODEL.
        /// </summary>
        public static class GA_PIPE_TYPE_TBD
        {
            public const  string _Name              = "GA_PIPE_TYPE_TBD";
        }
        #endregion

        #region 'GA_POINT' - Normal Feature Class
        /// <summary>
        /// Point holder with the geometry group, F_CLASS_ID_ATTR, FID_ATTR and FID_SITE. GA_C_POINT
        /// has the same members plus FID_CONTROL_CABINET.
        /// </summary>
        public static class GA_POINT
        {
            public const  string _Name              = "GA_POINT";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string F_CLASS_ID_ATTR    = "F_CLASS_ID_ATTR";
            public const  string FID_ATTR           =	"FID_ATTR";
            public const  string FID_SITE           =	"FID_SITE";
       }
        #endregion

        #region 'GA_POLE_MATERIAL_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, the ID_POLE_MATERIAL member of GA_MARKER and
        /// GA_MARKER_MODEL.
        /// </summary>
        public static class GA_POLE_MATERIAL_TBD
        {
            public const  string _Name              = "GA_POLE_MATERIAL_TBD";
        }
        #endregion

        #region 'GA_PRESSUREZONE' - Normal Feature Class
        /// <summary>
        /// Area holder with _Geometry, _Area, NAME and a plain PRESSURE attribute. FID_PRESSUREZONE
        /// recurs in many equipment classes, but the code declares no link between them and this
        /// class.
        /// </summary>
        public static class GA_PRESSUREZONE
        {
            public const  string _Name              = "GA_PRESSUREZONE";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Area              = "AREA";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string NAME       =	"NAME";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string PRESSURE   =	"PRESSURE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_PUMP' - Normal Feature Class
        /// <summary>
        /// Pump attribute names. FLOW_RATE, ID_COOLING_METHOD, OUTFLOW_VOLUME and POWER_SUPPLY
        /// appear only here, and PRIMING_METHOD is shared with GA_PUMP_MODEL. It also has
        /// DIMENSION_1, DIMENSION_2 and ID_TYPE.
        /// </summary>
        public static class GA_PUMP
        {
            public const  string _Name              = "GA_PUMP";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string FLOW_RATE  =	"FLOW_RATE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_COOLING_METHOD  =	"ID_COOLING_METHOD";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string OUTFLOW_VOLUME     =	"OUTFLOW_VOLUME";
            /// <summary>
            /// "POWER_SUPPLY" differs from the POWER_SUPPLY_DESC used by GA_FACILITY and
            /// GA_STRUCTURE; code reading one will not match the other.
            /// </summary>
            public const  string POWER_SUPPLY       =	"POWER_SUPPLY";
            public const  string PRIMING_METHOD     =	"PRIMING_METHOD";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_PUMP_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_PUMP. DIMENSION_1, DIMENSION_2, FID_MANUFACTURER, ID_MATERIAL,
        /// ID_TYPE, PRIMING_METHOD and VALUE match the base class, and MODEL_NAME is added.
        /// FLOW_RATE and the other operating values are not repeated.
        /// </summary>
        public static class GA_PUMP_MODEL
        {
            public const  string _Name              = "GA_PUMP_MODEL";
            public const  string _Pk                = "FID";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string PRIMING_METHOD     =	"PRIMING_METHOD";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_PUMP_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. GA_PUMP and GA_PUMP_MODEL refer to type through the generic ID_TYPE
        /// member.
        /// </summary>
        public static class GA_PUMP_TYPE_TBD
        {
            public const  string _Name              = "GA_PUMP_TYPE_TBD";
        }
        #endregion

        #region 'GA_REGULATOR' - Normal Feature Class
        /// <summary>
        /// Regulator attribute names with the inlet and outlet pressure pair shared with
        /// GA_BLOW_OFF_VALVE, GA_SHUT_OFF_VALVE and GA_VALVE. The rest is the common equipment set.
        /// </summary>
        public static class GA_REGULATOR
        {
            public const  string _Name              = "GA_REGULATOR";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string INLET_PRESSURE     =	"INLET_PRESSURE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string OUTLET_PRESSURE    =	"OUTLET_PRESSURE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_REGULATOR_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_REGULATOR, declaring the common four names. All but MODEL_NAME
        /// appear in the base class.
        /// </summary>
        public static class GA_REGULATOR_MODEL
        {
            public const  string _Name              = "GA_REGULATOR_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_RENOVATION_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_PIPE's ID_RENOVATION member.
        /// </summary>
        public static class GA_RENOVATION_TBD
        {
            public const  string _Name              = "GA_RENOVATION_TBD";
        }
        #endregion

        #region 'GA_RESERVOIR' - Normal Feature Class
        /// <summary>
        /// Reservoir attribute names with CAPACITY. It has no FID_MANUFACTURER, ID_MATERIAL,
        /// SERIAL_NUMBER or VALUE, so, like GA_HOUSE_CONNECTOR, it lacks the attributes the _MODEL
        /// classes repeat.
        /// </summary>
        public static class GA_RESERVOIR
        {
            public const  string _Name              = "GA_RESERVOIR";
            public const  string _Pk                = "FID";
            public const  string CAPACITY   =	"CAPACITY";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_ROCK_CONDITION_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_MARKER's ID_ROCK_CONDITION member.
        /// </summary>
        public static class GA_ROCK_CONDITION_TBD
        {
            public const  string _Name              = "GA_ROCK_CONDITION_TBD";
        }
        #endregion

        #region 'GA_SAMPLE' - Normal Feature Class
        /// <summary>
        /// Sample attribute names using the common equipment set, without SERIAL_NUMBER, which
        /// GA_FILTER and GA_PIG_LAUNCH do declare.
        /// </summary>
        public static class GA_SAMPLE
        {
            public const  string _Name              = "GA_SAMPLE";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_SAMPLE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_SAMPLE, declaring the common four names. FID_MANUFACTURER,
        /// ID_MATERIAL and VALUE also appear in the base class.
        /// </summary>
        public static class GA_SAMPLE_MODEL
        {
            public const  string _Name              = "GA_SAMPLE_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_SHUT_OFF_VALVE' - Normal Feature Class
        /// <summary>
        /// Shut-off valve attribute names, with the same members as GA_BLOW_OFF_VALVE apart from
        /// _Name, including INLET_PRESSURE and OUTLET_PRESSURE.
        /// </summary>
        public static class GA_SHUT_OFF_VALVE
        {
            public const  string _Name              = "GA_SHUT_OFF_VALVE";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string INLET_PRESSURE     =	"INLET_PRESSURE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string OUTLET_PRESSURE    =	"OUTLET_PRESSURE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_SHUT_OFF_VALVE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_SHUT_OFF_VALVE, declaring the common four names. All but
        /// MODEL_NAME appear in the base class.
        /// </summary>
        public static class GA_SHUT_OFF_VALVE_MODEL
        {
            public const  string _Name              = "GA_SHUT_OFF_VALVE_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_SIPHON' - Normal Feature Class
        /// <summary>
        /// Siphon attribute names using the common equipment set without SERIAL_NUMBER, the same
        /// shape as GA_SAMPLE.
        /// </summary>
        public static class GA_SIPHON
        {
            public const  string _Name              = "GA_SIPHON";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_SIPHON_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_SIPHON, declaring the common four names. FID_MANUFACTURER,
        /// ID_MATERIAL and VALUE also appear in the base class.
        /// </summary>
        public static class GA_SIPHON_MODEL
        {
            public const  string _Name              = "GA_SIPHON_MODEL";
            public const  string _Pk                = "FID";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_SITE' - Normal Feature Class
        /// <summary>
        /// Site attribute names, with no geometry member of its own. GA_SITE_LINE, GA_SITE_POINT
        /// and GA_SITE_POLYGON each pair a geometry with FID_SITE. ID_SITE_CONDITION, SERVICE,
        /// SITE_DEPTH, SITE_LENGTH and SITE_WIDTH appear only here. There is no FID_MANUFACTURER or
        /// VALUE.
        /// </summary>
        public static class GA_SITE
        {
            public const  string _Name              = "GA_SITE";
            public const  string _Pk                = "FID";
            public const  string DATA_TRANSMISSION  =	"DATA_TRANSMISSION";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string GROUND_ELEVATION   =	"GROUND_ELEVATION";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FOUNDATION_TYPE 	 = 	"ID_FOUNDATION_TYPE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_LAYING_TYPE	 = 	"ID_LAYING_TYPE";
            public const  string ID_MARKER_TYPE 	 = 	"ID_MARKER_TYPE";
            public const  string ID_OWNERSHIP_TYPE  =	"ID_OWNERSHIP_TYPE";
            public const  string ID_SITE_CONDITION  =	"ID_SITE_CONDITION";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string PRESSURE_OPERATING =	"PRESSURE_OPERATING";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            /// <summary>
            /// SERVICE is declared in this class alone.
            /// </summary>
            public const  string SERVICE    =	"SERVICE";
            public const  string SITE_DEPTH         =	"SITE_DEPTH";
            /// <summary>
            /// SITE_LENGTH is a plain attribute, distinct from the "LENGTH" value of _Length in
            /// line classes such as GA_SITE_LINE.
            /// </summary>
            public const  string SITE_LENGTH        =	"SITE_LENGTH";
            public const  string SITE_WIDTH         =	"SITE_WIDTH";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_SITE_CONDITION_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_SITE's ID_SITE_CONDITION member.
        /// </summary>
        public static class GA_SITE_CONDITION_TBD
        {
            public const  string _Name              = "GA_SITE_CONDITION_TBD";
        }
        #endregion

        #region 'GA_SITE_FUNCTION_TBD' - 
        /// <summary>
        /// Name-only holder. GA_SITE uses ID_FUNCTION, the member name shared with several other
        /// classes.
        /// </summary>
        public static class GA_SITE_FUNCTION_TBD
        {
            public const  string _Name              = "GA_SITE_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_SITE_LINE' - Normal Feature Class
        /// <summary>
        /// Line holder with _Geometry, _Length and FID_SITE.
        /// </summary>
        public static class GA_SITE_LINE
        {
            public const  string _Name              = "GA_SITE_LINE";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Length            = "LENGTH";
            public const  string FID_SITE           =	"FID_SITE";
       }
        #endregion

        #region 'GA_SITE_POINT' - Normal Feature Class
        /// <summary>
        /// Point holder with the geometry group and FID_SITE. Unlike GA_POINT and GA_C_POINT, it
        /// has no F_CLASS_ID_ATTR or FID_ATTR.
        /// </summary>
        public static class GA_SITE_POINT
        {
            public const  string _Name              = "GA_SITE_POINT";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string FID_SITE           =	"FID_SITE";
       }
        #endregion

        #region 'GA_SITE_POLYGON' - Normal Feature Class
        /// <summary>
        /// Polygon holder with _Geometry, _Area and FID_SITE, mirroring GA_FACILITY_POLYGON with a
        /// different link attribute.
        /// </summary>
        public static class GA_SITE_POLYGON
        {
            public const  string _Name              = "GA_SITE_POLYGON";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Area              = "AREA";
            public const  string FID_SITE           =	"FID_SITE";
       }
        #endregion

        #region 'GA_SITE_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder. GA_SITE refers to type through the generic ID_TYPE member.
        /// </summary>
        public static class GA_SITE_TYPE_TBD
        {
            public const  string _Name              = "GA_SITE_TYPE_TBD";
        }
        #endregion

        #region 'GA_SOIL_CONDITION_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, GA_MARKER's ID_SOIL_CONDITION member.
        /// </summary>
        public static class GA_SOIL_CONDITION_TBD
        {
            public const  string _Name              = "GA_SOIL_CONDITION_TBD";
        }
        #endregion

        #region 'GA_SOURCE' - Normal Feature Class
        /// <summary>
        /// Source attribute names with ID_FUEL_TYPE, shared with GA_PIPE. Like GA_RESERVOIR, it has
        /// no FID_MANUFACTURER, ID_MATERIAL, SERIAL_NUMBER or VALUE.
        /// </summary>
        public static class GA_SOURCE
        {
            public const  string _Name              = "GA_SOURCE";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FUEL_TYPE       =	"ID_FUEL_TYPE";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_STATE_TBD' - 
        /// <summary>
        /// Name-only holder. ID_STATE appears in many equipment classes and is a different string
        /// from ID_DISPOSITION_STATE.
        /// </summary>
        public static class GA_STATE_TBD
        {
            public const  string _Name              = "GA_STATE_TBD";
        }
        #endregion

        #region 'GA_STRUCTURE' - Normal Feature Class
        /// <summary>
        /// Structure attribute names, with no geometry and no FID_CONTACT_ members. It carries
        /// ACCESS_MONITORING, DATA_TRANSMISSION and POWER_SUPPLY_DESC, which GA_FACILITY also
        /// declares. NARRATIVE_LOCATION appears only here.
        /// </summary>
        public static class GA_STRUCTURE
        {
            public const  string _Name              = "GA_STRUCTURE";
            public const  string _Pk                = "FID";
            public const  string ACCESS_MONITORING  =	"ACCESS_MONITORING";
            public const  string CADASTRAL_INFO     =	"CADASTRAL_INFO";
            public const  string DATA_TRANSMISSION  =	"DATA_TRANSMISSION";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string HOUSE              =	"HOUSE";
            public const  string HOUSE_SUPPLEMENT   =	"HOUSE_SUPPLEMENT";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_OWNERSHIP_TYPE  =	"ID_OWNERSHIP_TYPE";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            /// <summary>
            /// NARRATIVE_LOCATION is a separate string from both NARRATIVE and LOCATION, which are
            /// declared by many classes.
            /// </summary>
            public const  string NARRATIVE_LOCATION 	 = 	"NARRATIVE_LOCATION";
            public const  string POWER_SUPPLY_DESC  =	"POWER_SUPPLY_DESC";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_SUPPLYZONE' - Normal Feature Class
        /// <summary>
        /// Area holder with _Geometry, _Area and NAME, the same members as GA_METERAREA apart from
        /// _Name.
        /// </summary>
        public static class GA_SUPPLYZONE
        {
            public const  string _Name              = "GA_SUPPLYZONE";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Area              = "AREA";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string NAME       =	"NAME";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string USER_FLAG          =	"USER_FLAG";
       }
        #endregion

        #region 'GA_TANK' - Normal Feature Class
        /// <summary>
        /// Tank attribute names with CAPACITY, the DIMENSION pair and ID_TANK_TYPE. Its pressure
        /// names are NORMAL_PRESSURE and OPERATING_PRESSURE; the latter reverses the word order of
        /// the PRESSURE_OPERATING used by GA_ANODE, GA_PIPE and others, so the two strings do not
        /// match.
        /// </summary>
        public static class GA_TANK
        {
            public const  string _Name              = "GA_TANK";
            public const  string _Pk                = "FID";
            public const  string CAPACITY   =	"CAPACITY";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string ID_TANK_TYPE       =	"ID_TANK_TYPE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string NORMAL_PRESSURE    =	"NORMAL_PRESSURE";
            /// <summary>
            /// "OPERATING_PRESSURE" and "PRESSURE_OPERATING" are different strings, so code reading
            /// one attribute name across classes will not find this one under the other spelling.
            /// </summary>
            public const  string OPERATING_PRESSURE 	 = 	"OPERATING_PRESSURE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_TANK_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_TANK. CAPACITY, DIMENSION_1, DIMENSION_2, FID_MANUFACTURER,
        /// ID_MATERIAL, ID_TANK_TYPE and VALUE match the base class, and MODEL_NAME is added. The
        /// two pressure names are not repeated.
        /// </summary>
        public static class GA_TANK_MODEL
        {
            public const  string _Name              = "GA_TANK_MODEL";
            public const  string _Pk                = "FID";
            public const  string CAPACITY   =	"CAPACITY";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_TANK_TYPE       =	"ID_TANK_TYPE";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_TANK_TYPE_TBD' - 
        /// <summary>
        /// Name-only holder matching, by text, the ID_TANK_TYPE member of GA_TANK and
        /// GA_TANK_MODEL.
        /// </summary>
        public static class GA_TANK_TYPE_TBD
        {
            public const  string _Name              = "GA_TANK_TYPE_TBD";
        }
        #endregion

        #region 'GA_TERRAIN_POINT' - Normal Feature Class
        /// <summary>
        /// Point holder made only of underscore members: _Name, _Pk and the
        /// _Geometry/_Orientation/_Quality/_Z group. It has no plain attribute, so every string it
        /// offers is shared with other point classes except _Name.
        /// </summary>
        public static class GA_TERRAIN_POINT
        {
            public const  string _Name              = "GA_TERRAIN_POINT";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
       }
        #endregion

        #region 'GA_TERRAIN_POINT_PRO' - Normal Feature Class
        /// <summary>
        /// Point holder with the geometry group, FID_PARENT and FID_PROFILE, the point-side match
        /// of GA_LINE_PRO.
        /// </summary>
        public static class GA_TERRAIN_POINT_PRO
        {
            public const  string _Name              = "GA_TERRAIN_POINT_PRO";
            public const  string _Pk                = "FID";
            public const  string _Geometry          = "GEOM";
            public const  string _Orientation       = "ORIENTATION";
            public const  string _Quality           = "QUALITY";
            public const  string _Z                 = "Z";
            public const  string FID_PARENT         =	"FID_PARENT";
            public const  string FID_PROFILE        =	"FID_PROFILE";
       }
        #endregion

        #region 'GA_VALVE' - Normal Feature Class
        /// <summary>
        /// Valve attribute names with the DIMENSION pair, ID_FUNCTION, ID_TYPE and the inlet and
        /// outlet pressure pair. It has the largest member set of the four classes that declare
        /// INLET_PRESSURE.
        /// </summary>
        public static class GA_VALVE
        {
            public const  string _Name              = "GA_VALVE";
            public const  string _Pk                = "FID";
            public const  string DATE_ACQUIRED      =	"DATE_ACQUIRED";
            public const  string DATE_CREATION      =	"DATE_CREATION";
            public const  string DATE_INSTALLATION  =	"DATE_INSTALLATION";
            public const  string DATE_STARTUP       =	"DATE_STARTUP";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_CONTACT_CONCESSIONAIRE	= 	"FID_CONTACT_CONCESSIONAIRE";
            public const  string FID_CONTACT_INSTALLER	= 	"FID_CONTACT_INSTALLER";
            public const  string FID_CONTACT_MAINTENANCE	= 	"FID_CONTACT_MAINTENANCE";
            public const  string FID_CONTACT_OPERATOR	= 	"FID_CONTACT_OPERATOR";
            public const  string FID_CONTACT_OWNER	    = 	"FID_CONTACT_OWNER";
            public const  string FID_LOCATION       =	"FID_LOCATION";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string FID_PRESSUREZONE   =	"FID_PRESSUREZONE";
            public const  string ID_ACCURACY        =	"ID_ACCURACY";
            public const  string ID_CONDITION       =	"ID_CONDITION";
            public const  string ID_DISPOSITION_STATE	 = 	"ID_DISPOSITION_STATE";
            public const  string ID_FUNCTION 	 = 	"ID_FUNCTION";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_STATE 	 = 	"ID_STATE";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string INLET_PRESSURE     =	"INLET_PRESSURE";
            public const  string LOCATION   =	"LOCATION";
            public const  string NAME_NUMBER        =	"NAME_NUMBER";
            public const  string NARRATIVE          =	"NARRATIVE";
            public const  string OUTLET_PRESSURE    =	"OUTLET_PRESSURE";
            public const  string SERIAL_NUMBER      =	"SERIAL_NUMBER";
            public const  string USER_FLAG          =	"USER_FLAG";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_VALVE_FUNCTION_TBD' - 
        /// <summary>
        /// Name-only holder tied by text to GA_VALVE's ID_FUNCTION usage through its name only.
        /// </summary>
        public static class GA_VALVE_FUNCTION_TBD
        {
            public const  string _Name              = "GA_VALVE_FUNCTION_TBD";
        }
        #endregion

        #region 'GA_VALVE_MODEL' - Normal Feature Class
        /// <summary>
        /// Model counterpart of GA_VALVE. DIMENSION_1, DIMENSION_2, FID_MANUFACTURER, ID_MATERIAL,
        /// ID_TYPE and VALUE match the base class, and MODEL_NAME is added. The pressure pair and
        /// ID_FUNCTION are not repeated.
        /// </summary>
        public static class GA_VALVE_MODEL
        {
            public const  string _Name              = "GA_VALVE_MODEL";
            public const  string _Pk                = "FID";
            public const  string DIMENSION_1        =	"DIMENSION_1";
            public const  string DIMENSION_2        =	"DIMENSION_2";
            public const  string FID_MANUFACTURER   =	"FID_MANUFACTURER";
            public const  string ID_MATERIAL        =	"ID_MATERIAL";
            public const  string ID_TYPE    =	"ID_TYPE";
            public const  string MODEL_NAME	 = 	"MODEL_NAME";
            public const  string VALUE              =	"VALUE";
       }
        #endregion

        #region 'GA_VALVE_TYPE_TBD' - 
        /// <summary>
        /// Last name-only holder. GA_VALVE refers to type through ID_TYPE, while the separate
        /// ID_VALVE_TYPE member appears only in GA_FILL and GA_FILL_MODEL.
        /// </summary>
        public static class GA_VALVE_TYPE_TBD
        {
            public const  string _Name              = "GA_VALVE_TYPE_TBD";
        }
        #endregion

        #endregion
    }
}
