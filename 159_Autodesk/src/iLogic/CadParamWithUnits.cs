/*
 * Wraps an Inventor Parameter and converts its numeric Value between Inventor's database units,
 * the document's display units and the parameter's own units, and turns values back into
 * assignment expressions. The units string is read once at construction. The Is* classifiers match
 * it against known strings and store the first match in one shared field, so later calls of any
 * classifier only compare that cached enum. Value conversions try unitless, length, angle, mass
 * and time in that order, then fall back to splitting a compound unit string into database and
 * display forms. Static helpers build multiplier, divisor and addition numbers for converting a
 * unit string to display units, using a lookup table for temperatures. Inch, cm, mm and foot
 * conversions go through decimal arithmetic, and UnitsConversionNumbers can render a conversion as
 * a VB expression.
 */
using System;
using System.Text;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace iLogic
{
    /// <summary>Wrapper for Inventor.Parameter object</summary>
    public class CadParamWithUnits
    {
        /// <summary>
        /// Supplies Value, Expression and Units; its Value is read as a double in database units by
        /// every conversion method.
        /// </summary>
        private readonly Parameter m_param;
        /// <summary>
        /// Captured once in the constructor; later changes to the parameter's units are not seen by
        /// this object.
        /// </summary>
        private readonly string m_unitsStr;
        /// <summary>
        /// Shared cache for all Is* methods: it holds UnitsUnknown until one of them matches
        /// m_unitsStr, and after that each Is* method answers by comparing this value alone.
        /// </summary>
        private UnitsTypeEnum m_units;

        /// <summary>
        /// Sentinel meaning the units string has not yet been matched; it is only compared against,
        /// never passed to UnitsOfMeasure.
        /// </summary>
        private const UnitsTypeEnum UnitsUnknown = (UnitsTypeEnum)11345;

        /// <summary>Initialize the class</summary>
        /// <param name="param">Inventor.Parameter object</param>
        public CadParamWithUnits(Parameter param)
        {
            m_param = param;
            m_unitsStr = m_param.Units;
            // Starting unresolved lets the first Is* call do the string matching lazily.
            m_units = UnitsUnknown;
        }

        public bool IsUnitless()
        {
            // Once any classifier has cached a type, this one only compares, so a parameter cached
            // as length returns false here without re-reading the string.
            if (m_units != UnitsUnknown)
                return m_units == UnitsTypeEnum.kUnitlessUnits;
            // When nothing matches, m_units stays UnitsUnknown and the string is compared again on
            // the next call.
            if (m_unitsStr == "ul" || m_unitsStr == "oE") // oE to support Inventor 10
            {
                m_units = UnitsTypeEnum.kUnitlessUnits;
                return true;
            }
            return false;
        }

        public bool IsBoolean()
        {
            if (m_units != UnitsUnknown)
                return m_units == UnitsTypeEnum.kBooleanUnits;
            if (m_unitsStr == "Boolean")
            {
                m_units = UnitsTypeEnum.kBooleanUnits;
                return true;
            }
            return false;
        }

        public bool IsString()
        {
            if (m_units != UnitsUnknown)
                return m_units == UnitsTypeEnum.kTextUnits;
            if (m_unitsStr == "Text")
            {
                m_units = UnitsTypeEnum.kTextUnits;
                return true;
            }
            return false;
        }

        public bool IsLength(ref UnitsTypeEnum units)
        {
            if (m_units != UnitsUnknown)
            {
                units = m_units;
                // Relies on the length members of UnitsTypeEnum lying in one contiguous numeric
                // range between these two bounds.
                return m_units >= UnitsTypeEnum.kDefaultDisplayLengthUnits
                    && m_units <= UnitsTypeEnum.kMileLengthUnits;
            }
            // Only inch, mm, cm, m and foot spellings are recognised here; other length strings
            // fall through to the compound-unit path of the callers.
            string un = m_unitsStr;
            if (IsInchString(un))
            {
                m_units = UnitsTypeEnum.kInchLengthUnits;
                units = m_units;
                return true;
            }
            if (IsMmString(un))
            {
                m_units = UnitsTypeEnum.kMillimeterLengthUnits;
                units = m_units;
                return true;
            }
            if (IsCmString(un))
            {
                m_units = UnitsTypeEnum.kCentimeterLengthUnits;
                units = m_units;
                return true;
            }
            if (un == "m")
            {
                m_units = UnitsTypeEnum.kMeterLengthUnits;
                units = m_units;
                return true;
            }
            if (IsFootString(un))
            {
                m_units = UnitsTypeEnum.kFootLengthUnits;
                units = m_units;
                return true;
            }

            // On no match the ref argument receives UnitsUnknown, so callers must check the return
            // value before using it.
            units = m_units;
            return false;
        }

        public bool IsAngle(ref UnitsTypeEnum units)
        {
            if (m_units != UnitsUnknown)
            {
                units = m_units;
                // kDefaultDisplayAngleUnits is accepted from the cache but is never set by the
                // string matching below.
                return m_units == UnitsTypeEnum.kDegreeAngleUnits
                    || m_units == UnitsTypeEnum.kRadianAngleUnits
                    || m_units == UnitsTypeEnum.kGradAngleUnits
                    || m_units == UnitsTypeEnum.kDefaultDisplayAngleUnits;
            }
            string un = m_unitsStr;
            if (un == "deg")
            {
                m_units = UnitsTypeEnum.kDegreeAngleUnits;
                units = m_units;
                return true;
            }
            if (un == "rad")
            {
                m_units = UnitsTypeEnum.kRadianAngleUnits;
                units = m_units;
                return true;
            }
            if (un == "grad")
            {
                m_units = UnitsTypeEnum.kGradAngleUnits;
                units = m_units;
                return true;
            }
            units = m_units;
            return false;
        }

        public bool IsMass(ref UnitsTypeEnum units)
        {
            if (m_units != UnitsUnknown)
            {
                units = m_units;
                return m_units == UnitsTypeEnum.kLbMassMassUnits
                    || m_units == UnitsTypeEnum.kOunceMassUnits
                    || m_units == UnitsTypeEnum.kKilogramMassUnits
                    || m_units == UnitsTypeEnum.kGramMassUnits;
            }
            string un = m_unitsStr;
            if (un == "lbmass")
            {
                m_units = UnitsTypeEnum.kLbMassMassUnits;
                units = m_units;
                return true;
            }
            if (un == "ouncemass")
            {
                m_units = UnitsTypeEnum.kOunceMassUnits;
                units = m_units;
                return true;
            }
            if (un == "kg")
            {
                m_units = UnitsTypeEnum.kKilogramMassUnits;
                units = m_units;
                return true;
            }
            if (un == "g")
            {
                m_units = UnitsTypeEnum.kGramMassUnits;
                units = m_units;
                return true;
            }

            units = m_units;
            return false;
        }

        public bool IsTime(ref UnitsTypeEnum units)
        {
            if (m_units != UnitsUnknown)
            {
                units = m_units;
                return m_units == UnitsTypeEnum.kSecondTimeUnits
                    || m_units == UnitsTypeEnum.kHourTimeUnits
                    || m_units == UnitsTypeEnum.kMinuteTimeUnits;
            }
            string un = m_unitsStr;
            if (un == "s")
            {
                m_units = UnitsTypeEnum.kSecondTimeUnits;
                units = m_units;
                return true;
            }
            if (un == "min")
            {
                m_units = UnitsTypeEnum.kMinuteTimeUnits;
                units = m_units;
                return true;
            }
            if (un == "hr")
            {
                m_units = UnitsTypeEnum.kHourTimeUnits;
                units = m_units;
                return true;
            }
            units = m_units;
            return false;
        }

        /// <summary>
        /// Returns the value in the document's display units, not the parameter's own units; for
        /// example, a Value of 2.54 (cm) in an inch document gives 1 even if the parameter itself
        /// is in mm.
        /// </summary>
        public double ValueInScript(Document rootDoc)
        {
            double rVal = 0;
            UnitsTypeEnum units = 0;
            // Text and Boolean parameters have no numeric value here, so 0 is returned without
            // reading Value.
            if (IsString() || IsBoolean())
                return 0;
            if (IsUnitless())
                rVal = (double)m_param.Value;
            else
            {
                UnitsOfMeasure uom = rootDoc.UnitsOfMeasure;
                // The units set through the ref argument are unused; only the document's
                // LengthUnits decide the target.
                if (IsLength(ref units))
                    rVal = BetterUomConvertUnits(uom, (double)m_param.Value, UnitsTypeEnum.kDatabaseLengthUnits, uom.LengthUnits);
                else if (IsAngle(ref units))
                    rVal = uom.ConvertUnits((double)m_param.Value, UnitsTypeEnum.kDatabaseAngleUnits, uom.AngleUnits);
                else if (IsMass(ref units))
                    rVal = uom.ConvertUnits((double)m_param.Value, UnitsTypeEnum.kDatabaseMassUnits, uom.MassUnits);
                else if (IsTime(ref units))
                    rVal = uom.ConvertUnits((double)m_param.Value, UnitsTypeEnum.kDatabaseTimeUnits, uom.TimeUnits);
                else
                {
                    // Compound units such as a length over time are turned into database units,
                    // each base unit is swapped for the document's display unit, and the value is
                    // converted between those two strings.
                    string dbUnits = DatabaseUnitsFromUnit(uom, m_unitsStr);
                    string displayUnits = DisplayUnitsFromDbUnits(dbUnits, uom);
                    rVal = BetterUomConvertUnits(uom, (double)m_param.Value, dbUnits, displayUnits);
                }
            }
            return rVal;
        }

        /// <summary>
        /// Same conversion as ConvertToItsOwnUnits applied to the current Value, after the same
        /// Text and Boolean guard.
        /// </summary>
        public double ValueInItsOwnUnits(Document rootDoc)
        {
            if (IsString() || IsBoolean())
                return 0;
            return ConvertToItsOwnUnits((double)m_param.Value, rootDoc);
        }

        /// <summary>
        /// Converts a value given in database units into the parameter's own units; for a parameter
        /// in "mm", rVal 2.54 (cm) gives 25.4.
        /// </summary>
        public double ConvertToItsOwnUnits(double rVal, Document rootDoc)
        {
            double valueToReturn = 0;
            UnitsTypeEnum units = 0;
            if (IsString() || IsBoolean())
                return 0;
            if (!IsUnitless())
            {
                // Here the units found by the classifier are the target, which is what separates
                // this method from ValueInScript.
                if (IsLength(ref units))
                    valueToReturn = BetterUomConvertUnits(rootDoc.UnitsOfMeasure, rVal, UnitsTypeEnum.kDatabaseLengthUnits, units);
                else if (IsAngle(ref units))
                    valueToReturn = rootDoc.UnitsOfMeasure.ConvertUnits(rVal, UnitsTypeEnum.kDatabaseAngleUnits, units);
                else if (IsMass(ref units))
                    valueToReturn = rootDoc.UnitsOfMeasure.ConvertUnits(rVal, UnitsTypeEnum.kDatabaseMassUnits, units);
                else if (IsTime(ref units))
                    valueToReturn = rootDoc.UnitsOfMeasure.ConvertUnits(rVal, UnitsTypeEnum.kDatabaseTimeUnits, units);
                else
                {
                    UnitsOfMeasure uom = rootDoc.UnitsOfMeasure;
                    string dbUnitStr = DatabaseUnitsFromUnit(uom, m_unitsStr);
                    try
                    {
                        // The parameter's own unit string is the target; if UnitsOfMeasure rejects
                        // it with either exception type below, rVal is returned unconverted.
                        valueToReturn = BetterUomConvertUnits(uom, rVal, dbUnitStr, m_unitsStr);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        valueToReturn = rVal;
                    }
                    catch (ArgumentException)
                    {
                        valueToReturn = rVal;
                    }
                }
            }
            else
                valueToReturn = rVal;
            return valueToReturn;
        }

        /// <summary>
        /// Inverse of ValueInScript: takes a value in the document's display units and returns it
        /// in database units, ready to compare with Value.
        /// </summary>
        public double ValueFromScript(double varValue, Document rootDoc)
        {
            UnitsTypeEnum units = 0;
            if (!IsUnitless())
            {
                UnitsOfMeasure uom = rootDoc.UnitsOfMeasure;
                if (IsLength(ref units))
                    varValue = BetterUomConvertUnits(uom, varValue, uom.LengthUnits, UnitsTypeEnum.kDatabaseLengthUnits);
                else if (IsAngle(ref units))
                    varValue = uom.ConvertUnits(varValue, uom.AngleUnits, UnitsTypeEnum.kDatabaseAngleUnits);
                else if (IsMass(ref units))
                    varValue = uom.ConvertUnits(varValue, uom.MassUnits, UnitsTypeEnum.kDatabaseMassUnits);
                else if (IsTime(ref units))
                    varValue = uom.ConvertUnits(varValue, uom.TimeUnits, UnitsTypeEnum.kDatabaseTimeUnits);
                else
                {
                    string dbUnits = DatabaseUnitsFromUnit(uom, m_unitsStr);
                    string displayUnits = DisplayUnitsFromDbUnits(dbUnits, uom);
                    // Uses ConvertUnits directly rather than BetterUomConvertUnits, so compound
                    // units do not get the decimal inch, cm, mm and foot shortcuts.
                    varValue = uom.ConvertUnits(varValue, displayUnits, dbUnits);
                }
            }
            return varValue;
        }

        /// <summary>
        /// Builds an expression string such as the number followed by a space and m_unitsStr; for
        /// example, varValue 2.54 (cm) on an "in" parameter yields 1 followed by " in".
        /// </summary>
        public string CadAssignmentExpression(double varValue, Document rootDoc)
        {
            double valueToStore = ConvertToItsOwnUnits(varValue, rootDoc);
            string retval = null;
            // A NaN result, for example from a failed conversion, is written as "0" so the
            // expression stays a valid number.
            if (double.IsNaN(valueToStore))
                retval = "0";
            else
                retval = DoubleUtil.ToStringNET4(valueToStore);
            return retval + " " + m_unitsStr;
        }

        public double EvaluateInItsOwnUnits(string expression, Document doc, Parameters invParams)
        {
            try
            {
                // GetValueFromExpression evaluates the expression against m_unitsStr and returns
                // database units, which are then converted back to the parameter's own units.
                double valInDbUnits = (double)invParams.GetValueFromExpression(expression, m_unitsStr);
                return ConvertToItsOwnUnits(valInDbUnits, doc);
            }
            catch
            {
            }
            // Any exception from evaluation or conversion is swallowed and reported as 0, so
            // callers cannot tell a failure from a real zero.
            return 0;
        }

        /// <summary>
        /// Each entry gives to = from × Multiplier + AdditionTerm; for example, 100 °C gives 100 ×
        /// 1.8 + 32 = 212 °F. Reverse pairs are derived in TemperatureConversionNumbers instead of
        /// being listed.
        /// </summary>
        private static readonly System.Collections.Generic.List<UnitsConverter> TemperatureConverters
            = new System.Collections.Generic.List<UnitsConverter>()
            {
                new UnitsConverter(UnitsTypeEnum.kDegreeCelsiusTemperatureUnits,
                    UnitsTypeEnum.kDegreeFahrenheitTemperatureUnits, 1.8, 32.0),
                new UnitsConverter(UnitsTypeEnum.kDegreeCelsiusTemperatureUnits, UnitsTypeEnum.kKelvinTemperatureUnits,
                    1.0, 273.15),
                new UnitsConverter(UnitsTypeEnum.kDegreeFahrenheitTemperatureUnits,
                    UnitsTypeEnum.kKelvinTemperatureUnits, 5.0 / 9.0, 255.3722222222222)
            };

        /// <summary>
        /// Prefixes "ul" to a unit string that starts with '/' ("/in" becomes "ul/in") and maps an
        /// empty string to "ul"; a one-character string, even "/", is returned unchanged.
        /// </summary>
        public static string NoLeadingSlashInUnit(string unitStr)
        {
            if (unitStr.Length > 1)
            {
                if (unitStr[0] == '/') // probably "/in" in 12.0 or ??? in 12.1
                    return "ul" + unitStr;
            }
            else if (unitStr.Length == 0)
                return "ul";
            return unitStr;
        }

        public static string DatabaseUnitsFromUnit(UnitsOfMeasure uom, string unitsStr)
        {
            // These four strings are returned unchanged without calling UnitsOfMeasure.
            if (unitsStr == "cd" || unitsStr == "lm" || unitsStr == "lx" || unitsStr == "mole")
                return unitsStr;
            return NoLeadingSlashInUnit(uom.GetDatabaseUnitsFromExpression("1.0", unitsStr));

            /* Sadly, in 11.[01] GetDatabaseUnitsFromExpression("1.0", "ul") returns "ul" but in 12.0 it returns "/in" even when the base units
             are kInchLengthUnits and "ul" is wanted and expected.  This was "fixed" in 12.1, and so in 12.1 "ul" is returned. */
        }

        /// <summary>
        /// Walks the string one position past its end, using a trailing space as sentinel to flush
        /// the last unit name. Characters for which IsValidInUnitName is true collect into a name;
        /// every other character ends the name, which is mapped through
        /// DisplayUnitFromSingleDbUnit, and is then copied as is. For example, if '/' is a
        /// separator, "cm/s" maps "cm", copies "/", then maps "s" at the sentinel.
        /// </summary>
        public static string DisplayUnitsFromDbUnits(string dbUnits, UnitsOfMeasure uom)
        {
            StringBuilder retval = new StringBuilder();
            StringBuilder unitBuilder = new StringBuilder();
            int unitsLength = dbUnits.Length;
            for (int iDb = 0; iDb <= unitsLength; ++iDb)
            {
                char c;
                if (iDb == unitsLength)
                    c = ' ';
                else
                    c = dbUnits[iDb];
                if (VbParseState.IsValidInUnitName(c))
                {
                    unitBuilder.Append(c);
                    continue;
                }
                if (unitBuilder.Length > 0)
                {
                    retval.Append(DisplayUnitFromSingleDbUnit(unitBuilder.ToString(), uom));
                    // The builder is only replaced before the end; at the sentinel the loop is
                    // about to finish anyway.
                    if (iDb < unitsLength)
                        unitBuilder = new StringBuilder();
                }
                // The sentinel space itself is never written to the result.
                if (iDb < unitsLength)
                    retval.Append(c);
            }
            return retval.ToString();
        }

        public static string DisplayUnitFromSingleDbUnit(string dbUnit, UnitsOfMeasure uom)
        {
            // Only the four database base units (cm, rad, kg, s) are swapped for the document's
            // current length, angle, mass and time units; any other unit is kept as given.
            UnitsTypeEnum typeOfUnit = uom.GetTypeFromString(dbUnit);
            switch (typeOfUnit)
            {
                case UnitsTypeEnum.kCentimeterLengthUnits:
                    return uom.GetStringFromType(uom.LengthUnits);
                case UnitsTypeEnum.kRadianAngleUnits:
                    return uom.GetStringFromType(uom.AngleUnits);
                case UnitsTypeEnum.kKilogramMassUnits:
                    return uom.GetStringFromType(uom.MassUnits);
                case UnitsTypeEnum.kSecondTimeUnits:
                    return uom.GetStringFromType(uom.TimeUnits);
                case UnitsTypeEnum.kFormulaItemNameTextUnits:
                    return uom.GetStringFromType(typeOfUnit); // kFormulaItemNameTextUnits is built in
                default:
                    return dbUnit;
            }
        }

        /// <summary>
        /// Returns only the Multiplier; for the mm-to-inch case that value is 1 because the factor
        /// is carried in Divisor, and any AdditionTerm is not passed on either.
        /// </summary>
        public static double MultiplierOfUnitsToDisplayUnits(string unitsStr, UnitsOfMeasure uom, ref int iErr)
        {
            return UnitsConverterToDisplayUnits(unitsStr, uom, out iErr).Multiplier;
        }

        /// <summary>
        /// iErr is 0 on success and -1 when the units are not recognised, in which case the
        /// identity conversion is returned; exceptions other than ArgumentException propagate.
        /// </summary>
        internal static UnitsConversionNumbers UnitsConverterToDisplayUnits(string unitsStr, UnitsOfMeasure uom, out int iErr)
        {
            iErr = 0;
            // Trailing spaces are ignored; a blank or all-space string counts as unitless.
            int lenWithoutEndSpaces = StringUtil.LengthWithoutEndSpaces(unitsStr);
            if (lenWithoutEndSpaces == 0)
                return IdenticalUnitsConversion;
            unitsStr = unitsStr.Substring(0, lenWithoutEndSpaces);
            if (unitsStr == "ul")
                return IdenticalUnitsConversion;
            // These shortcuts skip UnitsOfMeasure when the unit already equals the document's
            // display unit.
            if (unitsStr == "in" && uom.LengthUnits == UnitsTypeEnum.kInchLengthUnits)
                return IdenticalUnitsConversion;
            if (unitsStr == "mm" && uom.LengthUnits == UnitsTypeEnum.kMillimeterLengthUnits)
                return IdenticalUnitsConversion;
            if (unitsStr == "deg" && uom.AngleUnits == UnitsTypeEnum.kDegreeAngleUnits)
                return IdenticalUnitsConversion;
            try
            {
                string dbUnits = DatabaseUnitsFromUnit(uom, unitsStr);
                string displayUnits = DisplayUnitsFromDbUnits(dbUnits, uom);
                // Temperatures need an addition term as well as a factor, so they use the table
                // rather than converting 1.
                if (IsTemperatureUnit(dbUnits, uom))
                    return TemperatureConversionNumbers(unitsStr, displayUnits, uom);
                // Expressing mm to inch as a division by 25.4 keeps the factor exact instead of
                // using the inexact 1/25.4.
                if (IsMmString(unitsStr) && IsInchString(displayUnits)) // display Mm, COV might differ than database cm
                    return new UnitsConversionNumbers(25.4, /*isDivisor*/ true);
                else
                    return new UnitsConversionNumbers(BetterUomConvertUnits(uom, 1, unitsStr, displayUnits));
            }
            catch (ArgumentException)
            {
                // unrecognized units such as "full_circle".  The COM implementation raises an
                // 'unimplemented function' exception.  iErr reports the failure to the caller.
                iErr = -1;
            }
            return IdenticalUnitsConversion;
        }

        /// <summary>
        /// Default numbers: multiplier 1, divisor 0, addition 0, which GetConversionExpression
        /// renders as the bare number.
        /// </summary>
        private static readonly UnitsConversionNumbers IdenticalUnitsConversion = new UnitsConversionNumbers();

        private static bool IsTemperatureUnit(string unit, UnitsOfMeasure uom)
        {
            // A unit counts as temperature when UnitsOfMeasure finds "1 unit" compatible with one
            // Kelvin.
            return uom.CompatibleUnits("1 K", UnitsTypeEnum.kKelvinTemperatureUnits, "1 " + unit, unit);
        }

        private static UnitsConversionNumbers TemperatureConversionNumbers(
            string fromUnits, string toUnits, UnitsOfMeasure uom)
        {
            UnitsTypeEnum typeFromUnits = uom.GetTypeFromString(fromUnits);
            UnitsTypeEnum typeToUnits = uom.GetTypeFromString(toUnits);
            // Identical types need no conversion, so the identity numbers are returned before the
            // table is searched.
            if (typeFromUnits == typeToUnits)
                return IdenticalUnitsConversion;
            foreach (UnitsConverter converter in TemperatureConverters)
            {
                if (converter.FromUnits == typeFromUnits && converter.ToUnits == typeToUnits)
                    return new UnitsConversionNumbers(converter.Multiplier, converter.AdditionTerm);
                // The reverse direction inverts y = m·x + a into x = y/m − a/m; for °F to °C this
                // gives 212/1.8 − 32/1.8 = 100.
                if (converter.ToUnits == typeFromUnits && converter.FromUnits == typeToUnits)
                    return new UnitsConversionNumbers(1 / converter.Multiplier, -converter.AdditionTerm / converter.Multiplier);
            }
            // The ArgumentException is caught in UnitsConverterToDisplayUnits and turned into iErr
            // = -1.
            throw new ArgumentException("unrecognized temperature unit(s)");
        }

        public static double BetterUomConvertUnits(
            UnitsOfMeasure uom, double rVal, object inputUnitsSpecifier, object outputUnitsSpecifier)
        {
            // NaN and infinities cannot be cast to decimal, so they bypass the exact paths below.
            if (double.IsNaN(rVal) || double.IsInfinity(rVal))
                return uom.ConvertUnits(rVal, inputUnitsSpecifier, outputUnitsSpecifier);
            // The decimal paths use exact factors; for example, 1 in gives 2.54 cm. IsCm also
            // accepts kDatabaseLengthUnits, so database-to-inch conversions take these paths as
            // well.
            if (IsInch(inputUnitsSpecifier) && IsCm(outputUnitsSpecifier))
                return (double)((decimal)rVal * 2.54m); // inch and centimeter conversion thus exact, though in bin, not dec.
            if (IsCm(inputUnitsSpecifier) && IsInch(outputUnitsSpecifier))
                return (double)((decimal)rVal / 2.54m); // inch and centimeter conversion thus exact, though in bin, not dec.
            if (IsMm(inputUnitsSpecifier) && IsCm(outputUnitsSpecifier))
                return (double)((decimal)rVal * (decimal)0.1);  // mm <-> cm: 1mm = 1/10 cm  - exact
            if (IsCm(inputUnitsSpecifier) && IsMm(outputUnitsSpecifier))
                return (double)((decimal)rVal * (decimal)10);  // mm <-> cm: 1mm = 1/10 cm  - exact
            if (IsFoot(inputUnitsSpecifier) && IsCm(outputUnitsSpecifier))
                return (double)((decimal)rVal * 30.48m); // foot and centimeter conversion thus exact, though in bin, not dec.
            if (IsCm(inputUnitsSpecifier) && IsFoot(outputUnitsSpecifier))
                return (double)((decimal)rVal / 30.48m); // foot and centimeter conversion thus exact, though in bin, not dec.
            return uom.ConvertUnits(rVal, inputUnitsSpecifier, outputUnitsSpecifier);
        }

        /// <summary>
        /// Comparisons are exact and case-sensitive; the list includes localized spellings.
        /// </summary>
        public static bool IsInchString(string s)
        {
            return s == "in" || s == "inch" || s == "zoll" || s == "po" || s == "pol";
        }
        public static bool IsMmString(string s)
        {
            return s == "mm" || s == "millimeter" || s == "мм"; // for Russian versions of Inventor
        }
        public static bool IsCmString(string s)
        {
            return s == "cm" || s == "centimeter" || s == "см";
        }
        public static bool IsFootString(string s)
        {
            return s == "ft" || s == "foot" || s == "фт" || s == "pé";
        }
        public static bool IsInch(object unitsSpec)
        {
            // A units specifier is either a string, which is matched by spelling, or is otherwise
            // unboxed as a UnitsTypeEnum.
            string s = unitsSpec as string;
            if (s != null)
                return IsInchString(s);
            UnitsTypeEnum uts = (UnitsTypeEnum)unitsSpec;
            return uts == UnitsTypeEnum.kInchLengthUnits;
        }
        public static bool IsFoot(object unitsSpec)
        {
            string s = unitsSpec as string;
            if (s != null)
                return IsFootString(s);
            UnitsTypeEnum uts = (UnitsTypeEnum)unitsSpec;
            return uts == UnitsTypeEnum.kFootLengthUnits;
        }
        public static bool IsCm(object oUnitsSpec)
        {
            string s = oUnitsSpec as string;
            if (s != null)
                return IsCmString(s);
            UnitsTypeEnum unitsSpec = (UnitsTypeEnum)oUnitsSpec;
            return unitsSpec == UnitsTypeEnum.kDatabaseLengthUnits
                || unitsSpec == UnitsTypeEnum.kCentimeterLengthUnits;
        }
        public static bool IsMm(object oUnitsSpec)
        {
            string s = oUnitsSpec as string;
            if (s != null)
                return IsMmString(s);
            UnitsTypeEnum unitsSpec = (UnitsTypeEnum)oUnitsSpec;
            return unitsSpec == UnitsTypeEnum.kMillimeterLengthUnits;
        }
    }

    /// <summary>Conversions between sets of units with multipliers, divisors and addition terms</summary>
    internal class UnitsConversionNumbers
    {
        internal double Multiplier { get; }
        internal double Divisor { get; }
        internal double AdditionTerm { get; }
        /// <summary>
        /// The three Has* properties use a tolerance of 1e-10. A Divisor of 0, the default, means
        /// that no divisor is used.
        /// </summary>
        internal bool HasMultiplier { get { return Math.Abs(Multiplier - 1.0) > 0.0000000001; } }
        internal bool HasDivisor { get { return Math.Abs(Divisor) > 0.0000000001; } }
        internal bool HasAddition { get { return Math.Abs(AdditionTerm) > 0.0000000001; } }
        internal UnitsConversionNumbers(double multiplier = 1, double additionTerm = 0)
        {
            Multiplier = multiplier;
            AdditionTerm = additionTerm;
        }
        /// <summary>
        /// When isDivisor is true, Multiplier is set to 1 so that HasMultiplier stays false.
        /// </summary>
        internal UnitsConversionNumbers(double number, bool isDivisor)
        {
            if (isDivisor)
            {
                Divisor = number;
                Multiplier = 1;
            }
            else
                Multiplier = number;
        }
        /// <summary>produce expression for this conversion - no expressions CStr'ed</summary>
        /// <param name="numberStr">number to be converted</param>
        /// <returns>the CDbl(CDec(number)[/*number...][+/-CDec(number)) expression</returns>
        internal string GetConversionExpression(string numberStr)
        {
            // Produces a VB expression. A divisor takes precedence over a multiplier, and a
            // negative addition term is written as a minus with its magnitude. For example, °C to
            // °F gives the form CDbl(CDec(x)*CDec(1.8)+CDec(32)).
            bool hasMultiplier = HasMultiplier;
            bool hasAddition = HasAddition;
            bool hasDivisor = HasDivisor;
            // Identity conversions return the input text unchanged, so no wrapping functions are
            // added.
            if (!hasMultiplier && !hasAddition && !hasDivisor) return numberStr;
            StringBuilder retVal = new StringBuilder();
            retVal.Append($"CDbl(CDec({numberStr})");
            if (hasDivisor)
                retVal.Append($"/CDec({ConvInvariant.CStrDot(Divisor)})");
            else if (hasMultiplier)
                retVal.Append($"*CDec({ConvInvariant.CStrDot(Multiplier)})");
            if (hasAddition)
            {
                if (AdditionTerm > 0.0)
                    retVal.Append($"+CDec({ConvInvariant.CStrDot(AdditionTerm)})");
                else
                    retVal.Append($"-CDec({ConvInvariant.CStrDot(-AdditionTerm)})");
            }
            retVal.Append(")");
            return retVal.ToString();
        }
    }

    /// <summary>
    /// Adds the from-unit and to-unit pair used to look up rows in TemperatureConverters; the
    /// conversion numbers always describe the from-to-to direction.
    /// </summary>
    internal class UnitsConverter : UnitsConversionNumbers
    {
        internal UnitsTypeEnum FromUnits { get; }
        internal UnitsTypeEnum ToUnits { get; }
        internal UnitsConverter(UnitsTypeEnum fromUnits, UnitsTypeEnum toUnits, double multiplier = 1, double additionTerm = 0)
            : base(multiplier, additionTerm)
        {
            FromUnits = fromUnits;
            ToUnits = toUnits;
        }
    }
}
