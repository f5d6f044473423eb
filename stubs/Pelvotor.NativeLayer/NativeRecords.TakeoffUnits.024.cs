// Stands in for the host's take-off unit records behind part 024's LcTkUnit, LcTkUnitGroup and
// LcTkUnitSystem wrappers, and the unit functions they call. The records' enumerations keep the
// take-off unit enumerations' values, value for value: a unit holds its group in the bits above
// its low twelve (metre 0x2001 is a length, 0x2000). The group and system functions work from
// those values; the time factors and display formats are kept as set. The model's linear units
// are numbered by the host, and no file names them: converting one answers no unit.
public unsafe partial struct LcTkUnitGroup
{
    public enum UnitGroup
    {
        None = 0,
        Any = 307200
    }
}

public unsafe partial struct LcTkUnitSystem
{
    public enum UnitSystem
    {
        None = 0,
        Imperial = 1,
        Metric = 2,
        All = 3
    }
}

public unsafe partial struct LcTkUnit
{
    public enum Units
    {
        Unspecified = 0,
        Meter = 8193, Centimeter = 8205, Millimeter = 8206, Kilometer = 8201, Micrometer = 8207,
        Feet = 8215, Inch = 8214, Yard = 8221, Mile = 8225, Mil = 8245, MicroInch = 8232,
        SquareMeter = 12289, SquareCentimeter = 12299, SquareMillimeter = 12300, SquareKilometer = 12297, SquareMicrometer = 12320,
        SquareFeet = 12291, SquareInch = 12290, SquareYard = 12292, SquareMile = 12298, SquareMil = 12333, SquareMicroInch = 12339,
        CubicMeter = 16408, CubicCentimeter = 16386, CubicMillimeter = 16420, CubicKilometer = 16481, CubicMicrometer = 16480,
        CubicFeet = 16406, CubicInch = 16407, CubicYard = 16409, CubicMile = 16449, CubicMil = 16447, CubicMicroInch = 16479,
        Gallon = 16399,
        Kilogram = 20481, Gram = 20482, MetricTon = 20508,
        Pound = 20502, Ounce = 20505, Ton = 20509
    }
}

public static unsafe partial class Module1
{
    private const int UnitGroupMask = ~0xFFF;

    private static readonly System.Collections.Generic.HashSet<LcTkUnit.Units> s_metricUnits = new System.Collections.Generic.HashSet<LcTkUnit.Units>
    {
        LcTkUnit.Units.Meter, LcTkUnit.Units.Centimeter, LcTkUnit.Units.Millimeter, LcTkUnit.Units.Kilometer, LcTkUnit.Units.Micrometer,
        LcTkUnit.Units.SquareMeter, LcTkUnit.Units.SquareCentimeter, LcTkUnit.Units.SquareMillimeter, LcTkUnit.Units.SquareKilometer, LcTkUnit.Units.SquareMicrometer,
        LcTkUnit.Units.CubicMeter, LcTkUnit.Units.CubicCentimeter, LcTkUnit.Units.CubicMillimeter, LcTkUnit.Units.CubicKilometer, LcTkUnit.Units.CubicMicrometer,
        LcTkUnit.Units.Kilogram, LcTkUnit.Units.Gram, LcTkUnit.Units.MetricTon
    };

    private static readonly System.Collections.Generic.HashSet<LcTkUnit.Units> s_imperialUnits = new System.Collections.Generic.HashSet<LcTkUnit.Units>
    {
        LcTkUnit.Units.Feet, LcTkUnit.Units.Inch, LcTkUnit.Units.Yard, LcTkUnit.Units.Mile, LcTkUnit.Units.Mil, LcTkUnit.Units.MicroInch,
        LcTkUnit.Units.SquareFeet, LcTkUnit.Units.SquareInch, LcTkUnit.Units.SquareYard, LcTkUnit.Units.SquareMile, LcTkUnit.Units.SquareMil, LcTkUnit.Units.SquareMicroInch,
        LcTkUnit.Units.CubicFeet, LcTkUnit.Units.CubicInch, LcTkUnit.Units.CubicYard, LcTkUnit.Units.CubicMile, LcTkUnit.Units.CubicMil, LcTkUnit.Units.CubicMicroInch,
        LcTkUnit.Units.Gallon, LcTkUnit.Units.Pound, LcTkUnit.Units.Ounce, LcTkUnit.Units.Ton
    };

    private static char* s_currencySymbol;

    private static double[] s_takeoffTimeFactors = { 24, 7, 4, 12 };
    private static System.Enum[] s_takeoffDisplayFormats;

    public static void cif(double dayToHour, double weekToDay, double monthToWeek, double yearToMonth)
    {
        s_takeoffTimeFactors = new[] { dayToHour, weekToDay, monthToWeek, yearToMonth };
    }

    public static void cie(System.Enum linearFormat, System.Enum angularFormat)
    {
        s_takeoffDisplayFormats = new[] { linearFormat, angularFormat };
    }

    public static LcTkUnitGroup.UnitGroup chv(LcTkUnit.Units unit)
    {
        return (LcTkUnitGroup.UnitGroup)((int)unit & UnitGroupMask);
    }

    public static LcTkUnitSystem.UnitSystem chu(LcTkUnit.Units unit)
    {
        if (unit == LcTkUnit.Units.Unspecified)
        {
            return LcTkUnitSystem.UnitSystem.None;
        }

        if (s_metricUnits.Contains(unit))
        {
            return LcTkUnitSystem.UnitSystem.Metric;
        }

        return s_imperialUnits.Contains(unit) ? LcTkUnitSystem.UnitSystem.Imperial : LcTkUnitSystem.UnitSystem.All;
    }

    public static char* chs()
    {
        if (s_currencySymbol == null)
        {
            s_currencySymbol = (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(
                System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol).ToPointer();
        }

        return s_currencySymbol;
    }

    public static bool chr(LcTkUnitGroup.UnitGroup group, LcTkUnit.Units unit)
    {
        return group == LcTkUnitGroup.UnitGroup.Any ? unit != LcTkUnit.Units.Unspecified : chv(unit) == group;
    }

    public static LcTkUnit.Units chq(System.Enum linearUnits, LcTkUnitGroup.UnitGroup group)
    {
        return LcTkUnit.Units.Unspecified;
    }
}
