using Autodesk.Map.IM.Exception;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data.UnitSupport
{
    /// <summary>
    /// Provides services to convert between the units.
    /// </summary>
    public class Conversion
    {
        /// <summary>
        /// Converts given value in the given old unit to the internal unit.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="oldUnit">The old (existing) unit that will be converted to
        /// the internal one.</param>
        /// <returns>The converted value in the internal unit.</returns>
        /// <seealso cref="UnitDefinitions"/>
        public static double ToInternalUnit(double value, MeasuringUnit oldUnit)
        {
            // UnitDef is looked up per call. The shorter overloads only resolve the enum and
            // delegate to the UnitDefinition version.
            var oldUnitDef = UnitDefinitions.UnitDef(oldUnit);
            return ToInternalUnit(value, oldUnitDef, out UnitDefinition _);
        }
        /// <summary>
        /// Converts given value in the given old unit to the internal unit.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="oldUnit">The old (existing) unit that will be converted to
        /// the internal one.</param>
        /// <returns>The converted value in the internal unit.</returns>
        /// <seealso cref="UnitDefinitions"/>
        public static double ToInternalUnit(double value, MeasuringUnit oldUnit, out MeasuringUnit newUnit)
        {
            // The resolved internal unit is reported back as an enum so callers can label the
            // result.
            var oldUnitDef = UnitDefinitions.UnitDef(oldUnit);
            double result = ToInternalUnit(value, oldUnitDef, out UnitDefinition newUnitDef);
            newUnit = newUnitDef.Unit;
            return result;
        }

        /// <summary>
        /// Converts given value in the given old unit to the internal unit.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="oldUnitDef">The old (existing) unit definition that will be converted to
        /// the internal one.</param>
        /// <returns>The converted value in the internal unit.</returns>
        public static double ToInternalUnit(double value, UnitDefinition oldUnitDef)
        {
            return ToInternalUnit(value, oldUnitDef, out UnitDefinition _);
        }
        /// <summary>
        /// Converts given value in the given old unit to the internal unit.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="oldUnitDef">The old (existing) unit definition that will be converted to
        /// the internal one.</param>
        /// <param name="newUnitDef">The new unit definition.</param>
        /// <returns>The converted value in the internal unit.</returns>
        public static double ToInternalUnit(double value, UnitDefinition oldUnitDef, out UnitDefinition newUnitDef)
        {
            if (oldUnitDef == null) {
                throw new ArgumentNullException(nameof(oldUnitDef));
            }

            // newUnitDef is assigned before any early return, so the out parameter is always set
            // for the caller.
            newUnitDef = UnitDefinitions.InternalUnitDef(oldUnitDef.UnitType);
            // The internal unit is returned unchanged, so its Factor and secondary table are never
            // read on this path.
            if (oldUnitDef.Unit == newUnitDef.Unit)
                return value;

            // Temperature is affine rather than purely proportional, so secondary value 0 is added
            // as an offset after scaling. For example, with a factor of 2 and an offset of 10, the
            // value 5 becomes 20 internally.
            if (oldUnitDef.UnitType == MeasuringUnitType.Temperature)
                return (value * oldUnitDef.Factor + oldUnitDef.SecondaryValue(0));

            return value * oldUnitDef.Factor;
        }

        public static double FromInternalUnit(double value, MeasuringUnit newUnit)
        {
            var newUnitDef = UnitDefinitions.UnitDef(newUnit);
            return FromInternalUnit(value, newUnitDef);
        }
        public static double FromInternalUnit(double value, UnitDefinition newUnitDef)
        {
            if (newUnitDef == null) {
                throw new ArgumentNullException(nameof(newUnitDef));
            }
            // Values already in the internal unit pass through untouched, which avoids rounding
            // from dividing by the factor.
            if (newUnitDef.Unit == UnitDefinitions.InternalUnitDef(newUnitDef.UnitType).Unit)
                return value;

            // This is the exact inverse of the temperature branch in ToInternalUnit: subtract the
            // offset first, then divide. With a factor of 2 and an offset of 10, the value 20
            // becomes back (20 - 10) / 2 = 5. Swapping the order would not round-trip.
            if (newUnitDef.UnitType == MeasuringUnitType.Temperature)
                return (value - newUnitDef.SecondaryValue(0)) / newUnitDef.Factor;

            return value / newUnitDef.Factor;
        }

        /// <summary>
        /// Converts the given value from one unit to an other (e.g. from
        /// MillimeterBetweenPoints to KilometerBetweenSegments )
        /// </summary>
        /// <param name="value">The value to convert (in the old unit)</param>
        /// <param name="oldUnit">The old unit.</param>
        /// <param name="newUnit">The new unit.</param>
        public static double FromUnitToUnit(double value, MeasuringUnit oldUnit, MeasuringUnit newUnit)
        {
            // Equal enum values skip the lookup and the arithmetic, so the value comes back
            // bit-for-bit identical.
            if (oldUnit == newUnit)
                return value;

            var oldUnitDef = UnitDefinitions.UnitDef(oldUnit);
            var newUnitDef = UnitDefinitions.UnitDef(newUnit);
            return FromUnitToUnit(value, oldUnitDef, newUnitDef);
        }
        /// <summary>
        /// Converts the given value from one unit to an other (e.g. from
        /// MillimeterBetweenPoints to KilometerBetweenSegments )
        /// </summary>
        /// <param name="value">The value to convert (in the old unit)</param>
        /// <param name="oldUnitDef">The old unit definition.</param>
        /// <param name="newUnitDef">The new unit definition.</param>
        /// <exception cref="ArgumentException">
        /// The <see cref="UnitDefinition.UnitType"/> of the new unit definition
        /// has to be the same than the old one.
        /// </exception>
        public static double FromUnitToUnit(double value, UnitDefinition oldUnitDef, UnitDefinition newUnitDef)
        {
            if (oldUnitDef == null) {
                throw new ArgumentNullException(nameof(oldUnitDef));
            }
            if (newUnitDef == null) {
                throw new ArgumentNullException(nameof(newUnitDef));
            }
            // in detail if oldUnitDef == newUnitDef return the value without rounding error
            if (Object.ReferenceEquals(oldUnitDef, newUnitDef))
                return value;

            // A mismatched type is rejected before any arithmetic. Converting through the internal
            // unit only makes sense within one MeasuringUnitType.
            if (oldUnitDef.UnitType != newUnitDef.UnitType) {
                throw new ArgumentException("The UnitType of the new unit definition" +
                    " has to be the same than the old one.", nameof(newUnitDef));
            }
            // The value goes through the internal unit as a pivot, so any two units of one type
            // convert using only their own factors. This costs two roundings unless the
            // definitions are the same instance.
            var originalValue = ToInternalUnit(value, oldUnitDef);
            var result = FromInternalUnit(originalValue, newUnitDef);
            return result;
        }

        /// <summary>
        /// Converts the given angle to an azimuth orientation.
        /// </summary>
        /// <param name="angle">The angle to convert.</param>
        /// <param name="azimuthUnit">The <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>
        /// unit to use.</param>
        /// <param name="zeroAngle">The angle to add to <paramref name="angle"/> to get
        /// the zero azimuth.</param>
        /// <returns>The angle as an azimuth orientation.</returns>
        public static double ToAzimuth(double angle, MeasuringUnit azimuthUnit, double zeroAngle)
        {
            var unit = UnitDefinitions.UnitDef(azimuthUnit);
            // The unit type is checked before any arithmetic, so a non-angle unit fails here
            // rather than in NormalizeAzimuth.
            if (unit.UnitType != MeasuringUnitType.Angle)
                throw new ArgumentException("Unit is not of type Angle.", nameof(azimuthUnit));

            // The zero angle is subtracted while still in the internal unit, before scaling. This
            // means zeroAngle must be given in the internal unit, not in azimuthUnit.
            var result = angle - zeroAngle;
            result = FromInternalUnit(result, unit);
            return NormalizeAzimuth(result, unit);
        }

        /// <summary>
        /// Converts the given orientation to an angle.
        /// </summary>
        /// <param name="azimuth">The orientation to convert.</param>
        /// <param name="azimuthUnit">The <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>
        /// unit to use.</param>
        /// <param name="zeroAngle">The angle to subtract from <paramref name="azimuth"/> to get
        /// the internal angle.</param>
        /// <returns>The azimuth orientation as an angle.</returns>
        public static double FromAzimuth(double azimuth, MeasuringUnit azimuthUnit, double zeroAngle)
        {
            var unit = UnitDefinitions.UnitDef(azimuthUnit);
            if (unit.UnitType != MeasuringUnitType.Angle)
                throw new ArgumentException("Unit is not of type Angle.", nameof(azimuthUnit));

            // The reverse order of ToAzimuth applies here: scale to the internal unit first, then
            // add the zero angle, which is also in the internal unit.
            var angle = ToInternalUnit(azimuth, azimuthUnit);
            angle += zeroAngle;
            // This wraps into [0, 2π) directly in the internal unit, so the result is not
            // expressed in azimuthUnit. The branch skips the % when the angle is already in range.
            // For example, -π/2 % 2π = -π/2, which becomes 3π/2.
            if (angle < 0 || angle >= 2 * Math.PI) {
                angle %= 2 * Math.PI;
                if (angle < 0)
                    angle += 2 * Math.PI;
            }
            return angle;
        }
        /// <summary>
        /// Converts the given azimuthal orientation from one unit to a second one.
        /// Each azimuthal orientation is estimated by adding the zero angle to the value
        /// represented by the azimuth unit (<see cref="MeasuringUnit.MeasuringUnitType.Angle"/>).
        /// </summary>
        /// <param name="azimuth">The orientation to convert.</param>
        /// <param name="oldAzimuthUnit">The old  <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>
        /// unit to use.</param>
        /// <param name="oldZeroAngle">The zero angle of the old azimuthal orientation.</param>
        /// <param name="newAzimuthUnit">The new  <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>
        /// unit to use.</param>
        /// <param name="newZeroAngle">The new zero angle.</param>
        /// <returns>The azimuth orientation in the new unit.</returns>
        [DelegationMethod]
        public static double BetweenAzimuths(double azimuth,
            MeasuringUnit oldAzimuthUnit, double oldZeroAngle,
            MeasuringUnit newAzimuthUnit, double newZeroAngle)
        {
            // Both units are validated up front, so nothing is computed when either one is not an
            // angle.
            var oldUnit = UnitDefinitions.UnitDef(oldAzimuthUnit);
            if (oldUnit.UnitType != MeasuringUnitType.Angle)
                throw new ArgumentException("Unit is not of type Angle.", nameof(oldAzimuthUnit));
            var newUnit = UnitDefinitions.UnitDef(newAzimuthUnit);
            if (newUnit.UnitType != MeasuringUnitType.Angle)
                throw new ArgumentException("Unit is not of type Angle.", nameof(newAzimuthUnit));

            var angle = ToInternalUnit(azimuth, oldUnit);
            // Both zero angles are applied in the internal unit, so one conversion each way is
            // enough. Normalizing afterwards in the new unit keeps the result inside one turn of
            // that unit.
            angle = angle + oldZeroAngle - newZeroAngle;
            angle = FromInternalUnit(angle, newUnit);
            return NormalizeAzimuth(angle, newUnit);
        }

        /// <summary>
        /// Normalizes the given azimuthal orienation to
        /// obey the condition 0 &lt;= azimuth &lt; <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>.
        /// </summary>
        /// <param name="azimuth">The azimuthal orientation to normalize.</param>
        /// <param name="azimuthUnit">The <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>
        /// unit to use.</param>
        /// <returns>The azimuthal orientation (in <paramref name="azimuthUnit"/>) that obeys the condition
        /// 0 &lt;= azimuth &lt; <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>.</returns>
        [DelegationMethod]
        public static double NormalizeAzimuth(double azimuth, MeasuringUnit azimuthUnit)
        {
            // The enum is resolved here, and the null and type checks happen in the UnitDefinition
            // overload.
            var azimuthUnitDef = UnitDefinitions.UnitDef(azimuthUnit);
            return NormalizeAzimuth(azimuth, azimuthUnitDef);
        }

        /// <summary>
        /// Normalizes the given azimuthal orienation to
        /// obey the condition 0 &lt;= azimuth &lt; <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>.
        /// </summary>
        /// <param name="azimuth">The azimuthal orientation to normalize.</param>
        /// <param name="azimuthUnitDef">The <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>
        /// unit definition to use.</param>
        /// <returns>The azimuthal orientation (in <paramref name="azimuthUnitDef"/>) that obeys the condition
        /// 0 &lt;= azimuth &lt; <see cref="MeasuringUnit.MeasuringUnitType.Angle"/>.</returns>
        public static double NormalizeAzimuth(double azimuth, UnitDefinition azimuthUnitDef)
        {
            if (azimuthUnitDef == null) {
                throw new ArgumentNullException(nameof(azimuthUnitDef));
            }
            // A full turn exists only for angles, so other types are rejected instead of being
            // wrapped by an unrelated secondary value.
            if (azimuthUnitDef.UnitType != MeasuringUnitType.Angle)
                throw new ArgumentException("Unit is not of type Angle.", nameof(azimuthUnitDef));

            // For angle units, secondary value 0 is the size of a full turn in that unit. An angle
            // definition without a secondary table makes SecondaryValue throw
            // InvalidOperationException.
            double magnitude = azimuthUnitDef.SecondaryValue(0);
            // The C# % operator keeps the sign of the dividend, so negative input stays negative
            // and needs one shift up. For example, with a magnitude of 360, -30 % 360 = -30, and
            // -30 + 360 = 330. The result lies in [0, magnitude).
            double result = azimuth % magnitude;
            if (result < 0)
                result += magnitude;
            return result;
        }

        /// <summary>
        /// Checks if the given values are equal or within the tolerance subject
        /// to rounding errors.
        /// </summary>
        /// <param name="valueOne">The first value to check.</param>
        /// <param name="valueTwo">The second value to check.</param>
        /// <param name="tolerance">The tolerance to use. This should be a
        /// non negative number.</param>
        /// <param name="unit">The measuring unit to use.</param>
        /// <returns>true if the given values are equal or within the tolerance, otherwise false.</returns>
        public static bool AreInTolerance(double valueOne,
            double valueTwo,
            double tolerance,
            MeasuringUnit unit)
        {
            // This only resolves the enum. The angle wrap-around handling lives in the
            // UnitDefinition overload.
            var unitDef = UnitDefinitions.UnitDef(unit);
            return AreInTolerance(valueOne,
            valueTwo,
            tolerance,
            unitDef);
        }

        /// <summary>
        /// Checks if the given values are equal or within the tolerance subject
        /// to rounding errors.
        /// </summary>
        /// <param name="valueOne">The first value to check.</param>
        /// <param name="valueTwo">The second value to check.</param>
        /// <param name="tolerance">The tolerance to use. This should be a
        /// non negative number.</param>
        /// <param name="unitDef">The measuring unit definition to use.</param>
        /// <returns>true if the given values are equal or within the tolerance, otherwise false.</returns>
        public static bool AreInTolerance(double valueOne,
            double valueTwo,
            double tolerance,
            UnitDefinition unitDef)
        {
            // This null check comes first, because the angle branch reads unitDef.UnitType and
            // SecondaryValue.
            if (unitDef == null) {
                throw new ArgumentNullException(nameof(unitDef));
            }
            double difference;
            // Angle values are normalized into one turn first, so values a whole turn apart, like
            // 370 and 10 in a 360 unit, are treated as equal.
            if (unitDef.UnitType == MeasuringUnitType.Angle) {
                valueOne = NormalizeAzimuth(valueOne, unitDef);
                valueTwo = NormalizeAzimuth(valueTwo, unitDef);
                double magnitude = unitDef.SecondaryValue(0);
                difference = Math.Abs(valueOne - valueTwo);
                // Angles wrap around, so the shorter way round the circle is used. For example,
                // with a magnitude of 360, the values 350 and 10 give a raw difference of 340,
                // which becomes 360 - 340 = 20.
                if (difference > 0.5 * magnitude)
                    difference = magnitude - difference;
            }
            else {
                // The sign is irrelevant here, because the difference is squared below.
                difference = valueOne - valueTwo;
            }
            // Squaring both sides compares magnitudes without Math.Abs, so a negative tolerance
            // acts like its positive value. Any NaN input makes the comparison false.
            return difference * difference <= tolerance * tolerance;
        }
    }

    /// <summary>
    /// Represents an angular orientation in math. The <see cref="MathOrientation"/>
    /// is comparable to an azimuthal orientation (<see cref="Conversion.ToAzimuth"/>), but without
    /// a kind of zero degree upwards direction, the direction (counter-) clockwise
    /// and the resolution in radians.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Orientation: {Value}, IsDelta: {IsDelta}, IsEmpty: {IsEmpty}")]
    public struct MathOrientation
    {

        /// <summary>
        /// Represents an empty orientation, which usually means that no orientation
        /// is available.
        /// </summary>
        public static MathOrientation Empty = new MathOrientation(false);

        /// <summary>
        /// This value can be used as an alternative to address
        /// <see cref="MeasuringUnit.RadianCounterClockwise"/>. 
        /// </summary>
        public static MeasuringUnit MeasuringUnit = MeasuringUnit.RadianCounterClockwise;

        /// <summary>
        /// Represents a predefined reference direction (zero angle) of orientation of 0 degree. 
        /// </summary>
        public static MathOrientation ReferenceDirection = new MathOrientation(0.0, false);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "performance reasons")]
        private readonly double value;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "performance reasons")]
        private readonly bool isDelta;
        /// <summary>
        /// This flag is inverted on purpose: default(MathOrientation) has isNotEmpty false and
        /// therefore reports IsEmpty, just like Empty.
        /// </summary>
        private bool isNotEmpty;

        /// <summary>
        /// Gets the orientation value in rad.
        /// </summary>
        /// <seealso cref="Measuring.Angle"/>
        public double Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets a value indicating whether this orientation is a delta orientation.
        /// A delta orientation is a count of orientation direction steps instead
        /// of a counter-clockwise angle of rotation.
        /// </summary>
        public bool IsDelta
        {
            get { return isDelta; }
        }

        /// <summary>
        /// Gets a value indicating whether this orientation is empty. In other words,
        /// no orientation is available.
        /// </summary>
        public bool IsEmpty
        {
            get { return !isNotEmpty; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MathOrientation"/> class.
        /// </summary>
        private MathOrientation(bool isNotEmpty)
        {
            this.isNotEmpty = isNotEmpty;
            // The empty orientation stores NaN, so any arithmetic on Value of an empty instance
            // yields NaN instead of a plausible angle.
            value = double.NaN;
            isDelta = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MathOrientation"/> class.
        /// </summary>
        /// <param name="orientation">The orientation to store in rad.</param>
        /// <param name="isDelta">
        /// Indicates whether the orientation should be considered
        /// as a delta orientation (this means that the orientation
        /// is a count of orientation direction steps instead of an angle of
        /// rotation) in rad.</param>
        public MathOrientation(double orientation, bool isDelta = false)
        {
            // Only absolute orientations are wrapped into [0, 2π). A delta keeps its raw value, so
            // steps beyond one turn or below zero are preserved.
            if (!isDelta)
                value = Conversion.NormalizeAzimuth(orientation, MeasuringUnit.RadianCounterClockwise);
            else
                value = orientation;

            this.isDelta = isDelta;
            this.isNotEmpty = true;
        }

        /// <summary>
        /// Reverses the orientation (in other words, adds 180 to
        /// the angle after it was normalized.
        /// </summary>
        /// <returns>The reversed value.</returns>
        public MathOrientation Reverse()
        {
            // Adding π before construction relies on the constructor to wrap absolute
            // orientations, so 3π/2 + π ends as π/2. A delta is not wrapped, and the result stays
            // at Value + π.
            var newOrientation = Value + Math.PI;
            return new MathOrientation(newOrientation, IsDelta);
        }
    }

    /// <summary>
    /// Represents a measuring unit.
    /// </summary>
    /// <threadsafety static="true" instance="true"/>
    public sealed class UnitDefinition : IEquatable<UnitDefinition>
    {
        private readonly MeasuringUnit _unit;
        private readonly MeasuringUnitType _unitType;
        private readonly string _defaultSymbol;
        private readonly string _defaultCaption;
        private readonly double _factor;
        private readonly double[] _secondary;
        private readonly bool _visible;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitDefinition"/> class.
        /// </summary>
        /// <param name="unit">Specifies the measuring unit.</param>
        /// <param name="unitType">Specifies the type of measuring.</param>
        /// <param name="factor">Indicates the factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        /// <param name="defaultSymbol">Specifies the symbol description for
        /// this unit representation in the registry.</param>
        /// <param name="defaultCaption">Specifies the caption description for
        /// this unit representation in the registry.</param>
        public UnitDefinition(MeasuringUnit unit,
            MeasuringUnitType unitType,
            double factor, string defaultSymbol, string defaultCaption)
            : this(unit, unitType, factor, null, true, defaultSymbol, defaultCaption)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitDefinition"/> class.
        /// </summary>
        /// <param name="unit">Specifies the measuring unit.</param>
        /// <param name="unitType">Specifies the type of measuring.</param>
        /// <param name="factor">Indicates the factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        /// <param name="secondary">Indicates the secondary factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        /// <param name="defaultSymbol">Specifies the symbol description for
        /// this uunit representation in the registry.</param>
        /// <param name="defaultCaption">Specifies the caption description for
        /// this unit representation in the registry.</param>
        public UnitDefinition(MeasuringUnit unit,
        MeasuringUnitType unitType,
        double factor, double[] secondary, string defaultSymbol, string defaultCaption)
        : this(unit, unitType, factor, secondary, true, defaultSymbol, defaultCaption)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitDefinition"/> class.
        /// </summary>
        /// <param name="unit">Specifies the measuring unit.</param>
        /// <param name="unitType">Specifies the type of measuring.</param>
        /// <param name="factor">Indicates the factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        public UnitDefinition(MeasuringUnit unit,
            MeasuringUnitType unitType,
            double factor)
            : this(unit, unitType, factor, null, false, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitDefinition"/> class.
        /// </summary>
        /// <param name="unit">Specifies the measuring unit.</param>
        /// <param name="unitType">Specifies the type of measuring.</param>
        /// <param name="factor">Indicates the factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        /// <param name="secondary">Indicates the secondary factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        public UnitDefinition(MeasuringUnit unit,
            MeasuringUnitType unitType,
            double factor, double[] secondary)
            : this(unit, unitType, factor, secondary, false, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitDefinition"/> class.
        /// </summary>
        /// <param name="unit">Specifies the measuring unit.</param>
        /// <param name="unitType">Specifies the type of measuring.</param>
        /// <param name="factor">Indicates the factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        /// <param name="secondary">Indicates the secondary factor that determines the relationship to the
        /// internal unit for the measuring unit type.</param>
        /// <param name="isVisible"><value>true</value> if this unit is intended to be visible for any user.</param>
        /// <param name="defaultSymbol">Specifies the symbol description for
        /// this unit representation in the registry.</param>
        /// <param name="defaultCaption">Specifies the caption description for
        /// this unit representation in the registry.</param>
        public UnitDefinition(MeasuringUnit unit,
            MeasuringUnitType unitType,
            double factor, double[] secondary,
            bool isVisible,
            string defaultSymbol,
            string defaultCaption)
        {
            _unit = unit;
            _unitType = unitType;
            _factor = factor;
            // The array is stored by reference, not copied, so a caller that changes it afterwards
            // changes this definition.
            _secondary = secondary;
            _visible = isVisible;
            _defaultSymbol = defaultSymbol;
            _defaultCaption = defaultCaption;
        }

        /// <summary>
        /// Gets the measuring unit.
        /// </summary>
        /// <seealso cref="MeasuringUnit"/>
        public MeasuringUnit Unit
        {
            get { return _unit; }
        }

        /// <summary>
        /// Gets the measuring unit type.
        /// </summary>
        /// <seealso cref="MeasuringUnitType" />
        public MeasuringUnitType UnitType
        {
            get { return _unitType; }
        }

        /// <summary>
        /// Gets a value indicating whether the unit is intended to be visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _visible;
            }
        }

        /// <summary>
        /// Gets the default symbol that is defined by the source, typically the
        /// symbol that is defined by US measuring international treaties.
        /// </summary>
        public string DefaultSymbol
        {
            get
            {
                return _defaultSymbol;
            }
        }

        /// <summary>
        /// Gets the default caption that is defined by the source, typically the
        /// name of the unit that is defined by US measuring international treaties.
        /// </summary>
        public string DefaultCaption
        {
            get
            {
                return _defaultCaption;
            }
        }

        /// <summary>
        /// Gets the factor.
        /// </summary>
        public double Factor
        {
            get { return _factor; }
        }

        /// <summary>
        /// Gets the factor at specified index of secondary table.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="index"/> is larger than the number of 
        /// secondary factors.
        /// </exception>
        /// <returns>
        /// The secondary factor at specified index.
        /// </returns>
        public double SecondaryValue(int index)
        {
            // Definitions built without a secondary table fail here rather than returning a
            // default value. Temperature and angle conversions depend on index 0 being present.
            if (_secondary == null)
            {
                throw new InvalidOperationException("No secondary index is supported");
            }

            // Only the upper bound is checked. A negative index falls through to the array access,
            // which throws IndexOutOfRangeException instead.
            if (_secondary.Length <= index)
                throw new ArgumentOutOfRangeException(nameof(index), index, "The index is too high for the secondary value.");
            return _secondary[index];
        }

        /// <summary>
        /// Gets a value indicating whether this instance represents
        /// the internal unit for its <see cref="UnitType"/>.
        /// </summary>
        public bool IsInternalUnit
        {
            get
            {
                return UnitDefinitions.IsInternalUnit(_unit);
            }
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses only the unit, matching Equals, so definitions that differ in factor
            // or captions still collide and compare equal.
            return _unit.GetHashCode();
        }

        /// <summary>
        /// Returns a value indicating whether this instance is
        /// equal to a specific object.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns>
        /// <see langword="true"/> if obj is an instance of
        /// <see cref="UnitDefinition"/> and equals the value of this instance;
        /// otherwise, <see langword="false" />.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The as cast gives null for other types and for null, so both return false without
            // throwing.
            var def = obj as UnitDefinition;
            return def != null && Equals(def);
        }

        /// <summary>
        /// Indicates whether this instance is equal to the given unit definition.
        /// </summary>
        /// <param name="def">The unit definition to compare with this instance.</param>
        /// <returns><value>true</value> if <paramref name="def"/> has the same
        /// <see cref="Unit"/> than this instance.</returns>
        public bool Equals(UnitDefinition def)
        {
            // Equality is decided by Unit alone. Factor, secondary values, visibility and captions
            // are ignored.
            return def != null && def._unit == _unit;
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> formatted string.
        /// </returns>
        public override string ToString()
        {
            // This can return null for definitions built without a caption.
            return DefaultCaption;
        }

        /// <summary>
        /// Comparer class for the <see cref="UnitDefinition.DefaultCaption" /> property.
        /// </summary>
        public class DefaultCaptionComparer : IComparer<UnitDefinition>
        {
            /// <summary>
            /// Compares two objects and returns a value indicating
            /// whether one is less than, equal to, or greater than the other.
            /// </summary>
            /// <param name="x">The first object to compare.</param>
            /// <param name="y">The second object to compare.</param>
            /// <returns>
            /// A signed integer that indicates the relative values of the
            /// <paramref name="x"/> and <paramref name="y"/>.
            /// </returns>
            public int Compare(UnitDefinition x, UnitDefinition y)
            {
                // Null entries are rejected instead of being ordered, so a list containing null
                // cannot be sorted with this comparer.
                if (x == null || y == null) {
                    throw new ArgumentNullException();
                }

                // Unit value 0 always sorts before every other unit, whatever its caption. Two
                // such units compare equal.
                if (x.Unit == 0) {
                    if (y.Unit != 0)
                        return -1;
                    else
                        return 0;
                }
                else if (y.Unit == 0)
                    return 1;
                // The comparison ignores case and uses the current culture, so the order can
                // change with the thread culture. Null captions sort before non-null ones.
                return string.Compare(x.DefaultCaption, y.DefaultCaption, true, System.Globalization.CultureInfo.CurrentCulture);
            }
        }
    }
}
