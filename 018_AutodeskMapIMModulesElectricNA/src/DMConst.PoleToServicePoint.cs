/*
 * Holds the table and column names of electric network tables as string constants, with one nested
 * static class per table, so code can refer to DMConst.EL_POLE._Name or
 * DMConst.EL_SERVICE_POINT.FID_CIRCUIT instead of literal text. Every class except the _TBD ones
 * sets _Pk to FID. Classes with a _Geometry member also carry placement or length columns and,
 * except EL_SEGMENT_BORDER, a numeric _LabelDefId. Each model class repeats some of its parent
 * table's column names and adds MODEL_NAME, while the _TBD classes hold only a table name. Nothing
 * here runs or keeps state, so there is no call order to respect.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA
{
	internal static partial class DMConst
	{
		/// <summary>
		/// Members with an underscore prefix are named differently from their values (_Pk is FID
		/// and _Geometry is GEOM). Each uppercase member below has a value equal to its own name.
		/// Because these are const fields, each value is copied into every use site at compile
		/// time, so a change reaches callers only when that code is rebuilt.
		/// </summary>
		internal static class EL_POLE
		{
			//Table name
			#region Table
			internal const string _Name = "EL_POLE";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			/// <summary>
			/// Every _Geometry in this file is GEOM, but each class keeps its own copy, so changing
			/// the geometry column for one table means editing only that class.
			/// </summary>
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			/// <summary>
			/// _Orientation, _Quality and _Z appear together in the pole, recloser, regulator,
			/// riser, sectionalizer, bank and service point classes, while EL_SEGMENT and
			/// EL_SEGMENT_BORDER declare _Length instead.
			/// </summary>
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			/// <summary>
			/// This is the only non-string member, typed long. The values run from 839 here up by
			/// one per class to 847 in EL_SERVICE_POINT, and EL_SEGMENT uses 863, so the ids do not
			/// run on without gaps and cannot be derived by counting classes.
			/// </summary>
			internal const long _LabelDefId = 839;

			/// <summary>
			/// The uppercase column constants are sorted by name. That makes it easy to set a class
			/// beside its model class and see which names they share.
			/// </summary>
			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			/// <summary>
			/// These five FID_CONTACT_ names also appear in the three bank classes and in
			/// EL_SEGMENT. The recloser, regulator, riser, sectionalizer and service point classes
			/// have none of them.
			/// </summary>
			internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
			internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
			internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
			internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
			internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
			/// <summary>
			/// FID_EXTENDED_TEMPLATE is declared only here and in EL_POLE_MODEL. FID_TEMPLATE is
			/// also declared in EL_SEGMENT and EL_SEGMENT_MODEL.
			/// </summary>
			internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string FID_TEMPLATE = "FID_TEMPLATE";
			/// <summary>
			/// HOR and VER are declared by no other class in this file. The segment conductor and
			/// duct classes use OFFSET_HOR and OFFSET_VER, which are different strings.
			/// </summary>
			internal const string HOR = "HOR";
			internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_POLE_TYPE = "ID_POLE_TYPE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			/// <summary>
			/// USER_FLAG appears in every class that has a _Geometry member, including
			/// EL_SEGMENT_BORDER. It is absent from the model classes and from the conductor and
			/// duct classes.
			/// </summary>
			internal const string USER_FLAG = "USER_FLAG";
			/// <summary>
			/// VALUE appears here, in the bank, regulator, riser, sectionalizer and segment classes
			/// and in most model classes. EL_RECLOSER, EL_RECLOSER_MODEL and EL_SERVICE_POINT do
			/// not declare it.
			/// </summary>
			internal const string VALUE = "VALUE";
			internal const string VER = "VER";

			#endregion

		}


		/// <summary>
		/// This class has no _Geometry or _LabelDefId. It pairs FID_POLE with FID_CONDUCTOR, which
		/// use the same FID naming as the primary key, and adds POSITION_NUMBER.
		/// EL_SEGMENT_CONDUCTOR has the same pattern with FID_SEGMENT in place of FID_POLE.
		/// </summary>
		internal static class EL_POLE_CONDUCTOR
		{
			//Table name
			#region Table
			internal const string _Name = "EL_POLE_CONDUCTOR";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			/// <summary>
			/// DATE_CREATION recurs in many classes, but each declaration is a separate constant.
			/// Editing this one leaves DMConst.EL_POLE.DATE_CREATION unchanged.
			/// </summary>
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
			internal const string FID_POLE = "FID_POLE";
			internal const string POSITION_NUMBER = "POSITION_NUMBER";
			#endregion

		}


		/// <summary>
		/// Every column here except MODEL_NAME is also declared in EL_POLE with the same constant
		/// name and value. A rename of one of those pole columns therefore needs the same edit in
		/// this class.
		/// </summary>
		internal static class EL_POLE_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_POLE_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			internal const string FID_EXTENDED_TEMPLATE = "FID_EXTENDED_TEMPLATE";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string FID_TEMPLATE = "FID_TEMPLATE";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_POLE_TYPE = "ID_POLE_TYPE";
			/// <summary>
			/// MODEL_NAME is the column that each model class in this file adds to the names it
			/// shares with its parent table.
			/// </summary>
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// The _TBD classes declare only _Name, with no _Pk, geometry or columns, so a reference
		/// such as EL_POLE_TYPE_TBD._Pk will not compile. The POLE_TYPE stem of this table name
		/// matches the ID_POLE_TYPE column of EL_POLE and EL_POLE_MODEL.
		/// </summary>
		internal static class EL_POLE_TYPE_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_POLE_TYPE_TBD";
			#endregion
		}


		internal static class EL_POWER_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_POWER_TBD";
			#endregion
		}


		/// <summary>
		/// Unlike EL_POLE, this class declares FID_CIRCUIT, FID_STRUCTURE, FID_EXTERNAL_STRUCTURE
		/// and ID_ columns such as ID_PHASE, ID_VOLTAGE and ID_STATE, which recur in the regulator,
		/// riser, sectionalizer and service point classes. It declares none of the FID_CONTACT_
		/// columns.
		/// </summary>
		internal static class EL_RECLOSER
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RECLOSER";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 840;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string FID_CIRCUIT = "FID_CIRCUIT";
			internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string FID_STRUCTURE = "FID_STRUCTURE";
			internal const string ID_CURRENT = "ID_CURRENT";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
			internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
			internal const string ID_PHASE = "ID_PHASE";
			internal const string ID_RECLOSER_TYPE = "ID_RECLOSER_TYPE";
			internal const string ID_STATE = "ID_STATE";
			internal const string ID_VOLTAGE = "ID_VOLTAGE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			/// <summary>
			/// OPER_TO_LOCKOUT is declared only in EL_RECLOSER and EL_RECLOSER_MODEL.
			/// </summary>
			internal const string OPER_TO_LOCKOUT = "OPER_TO_LOCKOUT";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";
			/// <summary>
			/// WEIGHT also appears only in the recloser and recloser model classes, so renaming it
			/// touches just those two.
			/// </summary>
			internal const string WEIGHT = "WEIGHT";

			#endregion

		}


		/// <summary>
		/// The three bank classes share EL_POLE's contact, dimension and disposition columns rather
		/// than the circuit and structure columns of EL_RECLOSER. Apart from its type column, this
		/// class has the same column list as EL_REGULATOR_BANK and EL_SECTIONALIZER_BANK.
		/// </summary>
		internal static class EL_RECLOSER_BANK
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RECLOSER_BANK";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 841;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
			internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
			internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
			internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
			internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			/// <summary>
			/// This column uses the short RECLO stem, which also appears in EL_RECLOSER_BANK_MODEL
			/// and in the EL_RECLO_BANK_TYPE_TBD table name. A search for the longer RECLOSER
			/// spelling will not find it.
			/// </summary>
			internal const string ID_RECLO_BANK_TYPE = "ID_RECLO_BANK_TYPE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// This class lists the bank's dimension, manufacturer, material, type and VALUE names plus
		/// MODEL_NAME, and each of them except MODEL_NAME matches a constant in EL_RECLOSER_BANK.
		/// </summary>
		internal static class EL_RECLOSER_BANK_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RECLOSER_BANK_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_RECLO_BANK_TYPE = "ID_RECLO_BANK_TYPE";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// There are no date or geometry names here. Every name other than MODEL_NAME also exists
		/// in EL_RECLOSER, including OPER_TO_LOCKOUT and WEIGHT.
		/// </summary>
		internal static class EL_RECLOSER_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RECLOSER_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_RECLOSER_TYPE = "ID_RECLOSER_TYPE";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string OPER_TO_LOCKOUT = "OPER_TO_LOCKOUT";
			internal const string WEIGHT = "WEIGHT";

			#endregion

		}


		internal static class EL_RECLOSER_TYPE_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RECLOSER_TYPE_TBD";
			#endregion
		}


		internal static class EL_RECLO_BANK_TYPE_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RECLO_BANK_TYPE_TBD";
			#endregion
		}


		/// <summary>
		/// Compared with EL_RECLOSER, this class adds CYCLES_COUNT, ID_LOAD_CURRENT, IMPEDANCE,
		/// OIL_CAPACITY and VALUE. It lacks OPER_TO_LOCKOUT and WEIGHT and uses ID_REGULATOR_TYPE
		/// as its type column.
		/// </summary>
		internal static class EL_REGULATOR
		{
			//Table name
			#region Table
			internal const string _Name = "EL_REGULATOR";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 842;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			/// <summary>
			/// EL_SECTIONALIZER also declares CYCLES_COUNT, but neither model class does, so the
			/// name has no counterpart in a model class.
			/// </summary>
			internal const string CYCLES_COUNT = "CYCLES_COUNT";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string FID_CIRCUIT = "FID_CIRCUIT";
			internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string FID_STRUCTURE = "FID_STRUCTURE";
			internal const string ID_CURRENT = "ID_CURRENT";
			internal const string ID_LOAD_CURRENT = "ID_LOAD_CURRENT";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
			internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
			internal const string ID_PHASE = "ID_PHASE";
			internal const string ID_REGULATOR_TYPE = "ID_REGULATOR_TYPE";
			internal const string ID_STATE = "ID_STATE";
			internal const string ID_VOLTAGE = "ID_VOLTAGE";
			internal const string IMPEDANCE = "IMPEDANCE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string OIL_CAPACITY = "OIL_CAPACITY";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// The column list equals EL_RECLOSER_BANK's except that the type column is
		/// ID_REGUL_BANK_TYPE, using the REGUL stem of EL_REGUL_BANK_TYPE_TBD.
		/// </summary>
		internal static class EL_REGULATOR_BANK
		{
			//Table name
			#region Table
			internal const string _Name = "EL_REGULATOR_BANK";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 843;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
			internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
			internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
			internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
			internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_REGUL_BANK_TYPE = "ID_REGUL_BANK_TYPE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// This class has the same shape as EL_RECLOSER_BANK_MODEL, with ID_REGUL_BANK_TYPE as the
		/// type column.
		/// </summary>
		internal static class EL_REGULATOR_BANK_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_REGULATOR_BANK_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_REGUL_BANK_TYPE = "ID_REGUL_BANK_TYPE";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// This class repeats the regulator's ID_LOAD_CURRENT, IMPEDANCE and OIL_CAPACITY names, so
		/// renaming any of those columns touches both this class and EL_REGULATOR.
		/// </summary>
		internal static class EL_REGULATOR_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_REGULATOR_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_LOAD_CURRENT = "ID_LOAD_CURRENT";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_REGULATOR_TYPE = "ID_REGULATOR_TYPE";
			internal const string IMPEDANCE = "IMPEDANCE";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string OIL_CAPACITY = "OIL_CAPACITY";
			internal const string VALUE = "VALUE";

			#endregion

		}


		internal static class EL_REGULATOR_TYPE_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_REGULATOR_TYPE_TBD";
			#endregion
		}


		internal static class EL_REGUL_BANK_TYPE_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_REGUL_BANK_TYPE_TBD";
			#endregion
		}


		/// <summary>
		/// The columns match EL_RECLOSER's, minus OPER_TO_LOCKOUT and WEIGHT and plus VALUE, with
		/// ID_RISER_TYPE as the type column.
		/// </summary>
		internal static class EL_RISER
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RISER";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 844;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string FID_CIRCUIT = "FID_CIRCUIT";
			internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string FID_STRUCTURE = "FID_STRUCTURE";
			internal const string ID_CURRENT = "ID_CURRENT";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
			internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
			internal const string ID_PHASE = "ID_PHASE";
			internal const string ID_RISER_TYPE = "ID_RISER_TYPE";
			internal const string ID_STATE = "ID_STATE";
			internal const string ID_VOLTAGE = "ID_VOLTAGE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// Each name here except MODEL_NAME also appears in EL_RISER.
		/// </summary>
		internal static class EL_RISER_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RISER_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_RISER_TYPE = "ID_RISER_TYPE";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string VALUE = "VALUE";

			#endregion

		}


		internal static class EL_RISER_TYPE_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_RISER_TYPE_TBD";
			#endregion
		}


		/// <summary>
		/// Besides the circuit, structure, phase, voltage and state columns shared with the other
		/// device classes, this class adds CYCLES_COUNT, ID_CURRENT and four further current
		/// columns, all of which are repeated in EL_SECTIONALIZER_MODEL.
		/// </summary>
		internal static class EL_SECTIONALIZER
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SECTIONALIZER";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 845;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string CYCLES_COUNT = "CYCLES_COUNT";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string FID_CIRCUIT = "FID_CIRCUIT";
			internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string FID_STRUCTURE = "FID_STRUCTURE";
			internal const string ID_CONTINUOUS_CURRENT = "ID_CONTINUOUS_CURRENT";
			internal const string ID_CURRENT = "ID_CURRENT";
			/// <summary>
			/// The 10S name sorts before 1S because the list is ordered character by character:
			/// after ID_FAULT_CURRENT_1 the digit 0 of 10S comes before the letter S.
			/// </summary>
			internal const string ID_FAULT_CURRENT_10S = "ID_FAULT_CURRENT_10S";
			internal const string ID_FAULT_CURRENT_1S = "ID_FAULT_CURRENT_1S";
			internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
			internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
			internal const string ID_PHASE = "ID_PHASE";
			internal const string ID_STATE = "ID_STATE";
			internal const string ID_VOLTAGE = "ID_VOLTAGE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// The column list is the shared bank list, with ID_SECTIONALIZER_BANK_TYPE as the type
		/// column, and the label id is 846.
		/// </summary>
		internal static class EL_SECTIONALIZER_BANK
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SECTIONALIZER_BANK";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 846;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
			internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
			internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
			internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
			internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_SECTIONALIZER_BANK_TYPE = "ID_SECTIONALIZER_BANK_TYPE";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// This class holds the four extra current columns of EL_SECTIONALIZER plus
		/// FID_MANUFACTURER, ID_MATERIAL, MODEL_NAME and VALUE, and has no ..._TYPE column, the
		/// same as its parent.
		/// </summary>
		internal static class EL_SECTIONALIZER_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SECTIONALIZER_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_CONTINUOUS_CURRENT = "ID_CONTINUOUS_CURRENT";
			internal const string ID_FAULT_CURRENT_10S = "ID_FAULT_CURRENT_10S";
			internal const string ID_FAULT_CURRENT_1S = "ID_FAULT_CURRENT_1S";
			internal const string ID_INTERRUPT_CURRENT = "ID_INTERRUPT_CURRENT";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// The type column uses the shortened SECT stem, which it shares with the
		/// EL_SECT_BANK_TYPE_TBD table name.
		/// </summary>
		internal static class EL_SECT_BANK_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SECT_BANK_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string DIMENSION_1 = "DIMENSION_1";
			internal const string DIMENSION_2 = "DIMENSION_2";
			internal const string DIMENSION_3 = "DIMENSION_3";
			internal const string FID_MANUFACTURER = "FID_MANUFACTURER";
			internal const string ID_MATERIAL = "ID_MATERIAL";
			internal const string ID_SECT_BANK_TYPE = "ID_SECT_BANK_TYPE";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string VALUE = "VALUE";

			#endregion

		}


		internal static class EL_SECT_BANK_TYPE_TBD
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SECT_BANK_TYPE_TBD";
			#endregion
		}


		/// <summary>
		/// This class declares _Length instead of _Orientation, _Quality and _Z, and keeps the five
		/// contact columns. FID_LOCATION, FID_PATHWAY, ID_ACCURACY, ID_LAYING_TYPE, LOCATION and
		/// WIDTH appear in no other class in this file.
		/// </summary>
		internal static class EL_SEGMENT
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SEGMENT";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Length = "LENGTH";
			internal const long _LabelDefId = 863;

			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string FID_CONTACT_CONCESSIONAIRE = "FID_CONTACT_CONCESSIONAIRE";
			internal const string FID_CONTACT_INSTALLER = "FID_CONTACT_INSTALLER";
			internal const string FID_CONTACT_MAINTENANCE = "FID_CONTACT_MAINTENANCE";
			internal const string FID_CONTACT_OPERATOR = "FID_CONTACT_OPERATOR";
			internal const string FID_CONTACT_OWNER = "FID_CONTACT_OWNER";
			internal const string FID_LOCATION = "FID_LOCATION";
			internal const string FID_PATHWAY = "FID_PATHWAY";
			internal const string FID_TEMPLATE = "FID_TEMPLATE";
			internal const string ID_ACCURACY = "ID_ACCURACY";
			internal const string ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
			internal const string ID_LAYING_TYPE = "ID_LAYING_TYPE";
			internal const string ID_STATE = "ID_STATE";
			/// <summary>
			/// LOCATION and FID_LOCATION are separate columns whose names differ only by the FID_
			/// prefix, so take care to pick the intended constant.
			/// </summary>
			internal const string LOCATION = "LOCATION";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string USER_FLAG = "USER_FLAG";
			internal const string VALUE = "VALUE";
			internal const string WIDTH = "WIDTH";

			#endregion

		}


		/// <summary>
		/// This class has GEOM and LENGTH like EL_SEGMENT but no _LabelDefId. It refers back to a
		/// segment through FID_SEGMENT.
		/// </summary>
		internal static class EL_SEGMENT_BORDER
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SEGMENT_BORDER";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Length = "LENGTH";

			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string FID_SEGMENT = "FID_SEGMENT";
			internal const string USER_FLAG = "USER_FLAG";

			#endregion

		}


		/// <summary>
		/// This class pairs FID_SEGMENT with FID_CONDUCTOR and adds OFFSET_HOR and OFFSET_VER to
		/// the POSITION_NUMBER that EL_POLE_CONDUCTOR also has.
		/// </summary>
		internal static class EL_SEGMENT_CONDUCTOR
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SEGMENT_CONDUCTOR";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string FID_CONDUCTOR = "FID_CONDUCTOR";
			internal const string FID_SEGMENT = "FID_SEGMENT";
			internal const string OFFSET_HOR = "OFFSET_HOR";
			internal const string OFFSET_VER = "OFFSET_VER";
			internal const string POSITION_NUMBER = "POSITION_NUMBER";
			#endregion

		}


		/// <summary>
		/// The columns are those of EL_SEGMENT_CONDUCTOR, with FID_DUCT in place of FID_CONDUCTOR.
		/// </summary>
		internal static class EL_SEGMENT_DUCT
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SEGMENT_DUCT";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string FID_DUCT = "FID_DUCT";
			internal const string FID_SEGMENT = "FID_SEGMENT";
			internal const string OFFSET_HOR = "OFFSET_HOR";
			internal const string OFFSET_VER = "OFFSET_VER";
			internal const string POSITION_NUMBER = "POSITION_NUMBER";
			#endregion

		}


		/// <summary>
		/// This is the smallest model class: FID_TEMPLATE and VALUE, both also declared in
		/// EL_SEGMENT, plus MODEL_NAME.
		/// </summary>
		internal static class EL_SEGMENT_MODEL
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SEGMENT_MODEL";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion


			#region Columns

			internal const string FID_TEMPLATE = "FID_TEMPLATE";
			internal const string MODEL_NAME = "MODEL_NAME";
			internal const string VALUE = "VALUE";

			#endregion

		}


		/// <summary>
		/// This class shares the circuit, structure, current, phase, voltage and state columns of
		/// the device classes, but has no manufacturer, material, VALUE or ..._TYPE column.
		/// </summary>
		internal static class EL_SERVICE_POINT
		{
			//Table name
			#region Table
			internal const string _Name = "EL_SERVICE_POINT";
			#endregion

			// PK
			#region Primary keys
			internal const string _Pk = "FID";
			#endregion

			#region Geometry
			internal const string _Geometry = "GEOM";
			#endregion

			#region Columns
			internal const string _Orientation = "ORIENTATION";
			internal const string _Quality = "QUALITY";
			internal const string _Z = "Z";
			internal const long _LabelDefId = 847;

			/// <summary>
			/// ACTUAL_DEMAND, ACTUAL_KVAR, BILLED_CONSUMPTION, CONSUMPTION, LOAD_FACTOR and
			/// PEAK_DEMAND are declared only in this class.
			/// </summary>
			internal const string ACTUAL_DEMAND = "ACTUAL_DEMAND";
			internal const string ACTUAL_KVAR = "ACTUAL_KVAR";
			internal const string BILLED_CONSUMPTION = "BILLED_CONSUMPTION";
			internal const string CADASTRAL_INFO = "CADASTRAL_INFO";
			internal const string CONSUMPTION = "CONSUMPTION";
			internal const string DATE_ACQUIRED = "DATE_ACQUIRED";
			internal const string DATE_CREATION = "DATE_CREATION";
			internal const string DATE_INSTALLATION = "DATE_INSTALLATION";
			internal const string DATE_STARTUP = "DATE_STARTUP";
			internal const string FID_CIRCUIT = "FID_CIRCUIT";
			internal const string FID_EXTERNAL_STRUCTURE = "FID_EXTERNAL_STRUCTURE";
			internal const string FID_STRUCTURE = "FID_STRUCTURE";
			internal const string ID_CURRENT = "ID_CURRENT";
			internal const string ID_NOMINAL_VOLTAGE = "ID_NOMINAL_VOLTAGE";
			internal const string ID_NORMAL_STATE = "ID_NORMAL_STATE";
			internal const string ID_PHASE = "ID_PHASE";
			internal const string ID_STATE = "ID_STATE";
			internal const string ID_VOLTAGE = "ID_VOLTAGE";
			internal const string LOAD_FACTOR = "LOAD_FACTOR";
			internal const string NAME_NUMBER = "NAME_NUMBER";
			internal const string NARRATIVE = "NARRATIVE";
			internal const string PEAK_DEMAND = "PEAK_DEMAND";
			internal const string SERIAL_NUMBER = "SERIAL_NUMBER";
			internal const string USER_FLAG = "USER_FLAG";

			#endregion
		}
	}
}
