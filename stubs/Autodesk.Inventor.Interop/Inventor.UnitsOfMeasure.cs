// Stands in for the parametric CAD host's COM API (namespace Inventor): units and parameter
// collections. Plain interfaces implemented by the host program.
using System.Collections;

namespace Inventor
{
    /// <summary>
    /// The members here take values from zero in declaration order, unlike Inventor, whose members
    /// carry their own fixed values, so a number from the host need not match these members.
    /// </summary>
    public enum UnitsTypeEnum
    {
        kBooleanUnits,
        kCentimeterLengthUnits,
        kDatabaseAngleUnits,
        kDatabaseLengthUnits,
        kDatabaseMassUnits,
        kDatabaseTimeUnits,
        kDefaultDisplayAngleUnits,
        kDefaultDisplayLengthUnits,
        kDegreeAngleUnits,
        kDegreeCelsiusTemperatureUnits,
        kDegreeFahrenheitTemperatureUnits,
        kFootLengthUnits,
        kFormulaItemNameTextUnits,
        kGradAngleUnits,
        kGramMassUnits,
        kHourTimeUnits,
        kInchLengthUnits,
        kKelvinTemperatureUnits,
        kKilogramMassUnits,
        kLbMassMassUnits,
        kMeterLengthUnits,
        kMileLengthUnits,
        kMillimeterLengthUnits,
        kMinuteTimeUnits,
        kOunceMassUnits,
        kRadianAngleUnits,
        kSecondTimeUnits,
        kTextUnits,
        kUnitlessUnits,
    }

    public partial interface UnitsOfMeasure
    {
    }

    public partial interface Parameters : IEnumerable
    {
        int Count { get; }
    }

    public partial interface PartFeature
    {
        string Name { get; set; }
    }

    public partial interface ObjectCollection : IEnumerable
    {
        int Count { get; }
        object this[int Index] { get; }
    }

    public partial interface MassProperties
    {
    }

    public partial interface DocumentDescriptor
    {
    }

    public partial interface ComponentDefinition
    {
    }
}
