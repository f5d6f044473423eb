/*
 * Integer-coded enums for tables, formula errors, property-file load results, view panels and snap
 * targets. Every member has an explicit value, so the numbers, not the declaration order, define
 * each member.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public enum LcTkConfigTableEnum
	{
		CTNone = -1,
		ObjectResource = 0,
		StepResource = 1,
		ObjectStep = 2,
		Step = 3,
		Object = 4,
		Item = 5,
		ItemGroup = 6,
		Resource = 7,
		ResourceGroup = 8
	}

	/// <summary>
	/// Fixed table codes start at 256, above every config table code (-1 to 8), so the two sets can
	/// share one enum without collisions.
	/// </summary>
	public enum LcTkFixedTableEnum
	{
		FTNone = 256,
		ColumnVisibility = 257,
		Settings = 258,
		ConfigFile = 259,
		SheetId = 260,
		Markup = 261,
		LockItemVisibility = 262,
		ItemMapRule = 263,
		GlobalMapRule = 264
	}

	public enum LcTkFormulaErrorCode
	{
		eERROR_NONE = 0,
		eERROR_INTERNAL = 1,
		eERROR_FORMULA = 2,
		eERROR_PARAMETER = 3,
		eERROR_FORMULA_DEPENDENCY = 4,
		eERROR_ROLLUP = 5,
		eERROR_TYPE_CONVERT = 6,
		eERROR_VARIABLE = 7,
		eERROR_FUNCTION = 8,
		eERROR_NUMBER = 9,
		eERROR_DIVIDE_BY_ZERO = 10,
		eERROR_INFINITE_VALUE = 11,
		eERROR_NA = 12
	}

	public enum LcTkPropertiesFileLoadResult
	{
		eLOAD_OK = 0,
		eLOAD_FAILED_INVALID_FILE_PATH = 1,
		eLOAD_FAILED_VALIDATE = 2,
		eLOAD_FAILED_IMPORT_FILE = 3,
		eLOAD_FAILED_PARSE_INVALID_NODE = 4,
		eLOAD_FAILED_PARSE_ERROR = 5
	}

	/// <summary>
	/// Holds both the config and the fixed table codes with the same values, so casting a value
	/// from either enum gives the matching member here. SheetId is listed after Markup but still
	/// keeps 260.
	/// </summary>
	public enum LcTkTableEnum
	{
		CTNone = -1,
		ObjectResource = 0,
		StepResource = 1,
		ObjectStep = 2,
		Step = 3,
		Object = 4,
		Item = 5,
		ItemGroup = 6,
		Resource = 7,
		ResourceGroup = 8,
		FTNone = 256,
		ColumnVisibility = 257,
		Settings = 258,
		ConfigFile = 259,
		Markup = 261,
		LockItemVisibility = 262,
		SheetId = 260,
		ItemMapRule = 263,
		GlobalMapRule = 264
	}

	public enum LcTkUtilityViewPanel
	{
		eDetailsView = 0,
		eObjectsView = 1
	}

	public enum SnapModelType
	{
		None = 0,
		Point = 1,
		LineEnd = 2,
		Line = 3,
		TriangleVertex = 4,
		TriangleEdge = 5,
		Triangle = 6
	}
}
