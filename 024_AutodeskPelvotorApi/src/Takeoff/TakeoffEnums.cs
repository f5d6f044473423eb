/*
 * Enums for takeoff configuration files, database error codes, markup kinds, refresh status flags,
 * table selections and units of measure. The Flags enums give each member its own bit, so values
 * combine with bitwise OR. Each TakeoffUnits value is built on a TakeoffUnitGroup code.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Takeoff
{
	public enum ConfigurationFileType
	{
		None = 0,
		Full = 1,
		ItemResources = 2,
		Items = 3,
		ItemSteps = 4
	}

	/// <summary>
	/// Every error other than None sits in a block that starts at 4096.
	/// </summary>
	public enum DatabaseOperationErrorCode
	{
		None = 0,
		UserError = 4096,
		ModifyValueNotAllowed = 4097,
		InsertNotAllowed = 4098,
		ModifyParentIdNotAllowed = 4099,
		CopyPasteNotAllowed = 4100,
		CutPasteNotAllowed = 4101,
		ConstraintsFailed = 4102,
		CalculationBeingCanceled = 4103,
		ModifyIdNotAllowed = 4104,
		Unknown = 4105
	}

	public enum MarkupType
	{
		None = -1,
		PolyLine = 0,
		ClosedPolyLine = 1,
		Polygon = 2,
		PolygonBackOut = 3,
		/// <summary>
		/// Count is 4, the number of markup kinds with values 0 through 3, and is not a kind
		/// itself.
		/// </summary>
		Count = 4
	}

	[Flags]
	public enum ModelRefreshPropertyStatus
	{
		None = 0,
		ValueChanged = 1,
		UnitChanged = 2
	}

	[Flags]
	public enum ModelRefreshStatus
	{
		None = 0,
		Changed = 1,
		Deleted = 2,
		Overridden = 4,
		Error = 8
	}

	public enum Purpose
	{
		None = 0,
		Calculation = 1,
		Rollup = 2,
		Input = 3
	}

	[Flags]
	[SuppressMessage("Microsoft.Naming", "CA1714:FlagsEnumsShouldHavePluralNames")]
	public enum TakeoffTableType
	{
		None = 0,
		ResourceGroups = 1,
		Resources = 2,
		ItemGroups = 4,
		Items = 8,
		Steps = 16,
		StepResources = 32,
		Objects = 64,
		ObjectSteps = 128,
		ObjectResources = 256
	}

	public enum TakeoffUnitGroup
	{
		None = 0,
		Dimensionless = 4096,
		Length = 8192,
		Area = 12288,
		Volume = 16384,
		Angle = 32768,
		Time = 180224,
		Currency = 303104,
		Any = 307200,
		Weight = 20480
	}

	public enum TakeoffUnitSystem
	{
		None = 0,
		Imperial = 1,
		Metric = 2,
		All = 3
	}

	public enum TakeoffUnits
	{
		Unspecified = 0,
		/// <summary>
		/// UnitLess and Count share the value 4097. They compare equal, and converting that value
		/// to a name yields only one of the two.
		/// </summary>
		UnitLess = 4097,
		Count = 4097,
		Currency = 303105,
		Second = 180225,
		Minute = 180246,
		Hour = 180247,
		Day = 180248,
		Week = 180249,
		Month = 180251,
		Year = 180254,
		/// <summary>
		/// Each unit is its group's code plus a small offset. For example, Meter 8193 is Length
		/// 8192 + 1, and SquareMeter 12289 is Area 12288 + 1.
		/// </summary>
		Meter = 8193,
		Centimeter = 8205,
		Millimeter = 8206,
		Feet = 8215,
		Inch = 8214,
		Yard = 8221,
		Mile = 8225,
		Kilometer = 8201,
		Micrometer = 8207,
		Mil = 8245,
		MicroInch = 8232,
		SquareMeter = 12289,
		SquareCentimeter = 12299,
		SquareMillimeter = 12300,
		SquareFeet = 12291,
		SquareInch = 12290,
		SquareYard = 12292,
		SquareMile = 12298,
		SquareKilometer = 12297,
		SquareMicrometer = 12320,
		SquareMil = 12333,
		SquareMicroInch = 12339,
		CubicMeter = 16408,
		CubicCentimeter = 16386,
		CubicMillimeter = 16420,
		CubicFeet = 16406,
		CubicInch = 16407,
		CubicYard = 16409,
		CubicMile = 16449,
		CubicMil = 16447,
		CubicKilometer = 16481,
		CubicMicroInch = 16479,
		CubicMicrometer = 16480,
		Gallon = 16399,
		Radian = 32769,
		Degree = 32770,
		Kilogram = 20481,
		Gram = 20482,
		Pound = 20502,
		Ounce = 20505,
		MetricTon = 20508,
		Ton = 20509
	}

	public enum VariableType
	{
		Undefined = 0,
		String = 1,
		Number = 2,
		Bool = 3
	}
}
