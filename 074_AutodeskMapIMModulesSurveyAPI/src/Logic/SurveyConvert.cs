/*
 * Converts values between database attributes and survey values, changes survey measures between
 * the standard units (degree, meter) and the units set on a connection, and does basic plane
 * geometry for bearings and distances. Double.MinValue, Int64.MinValue, Int32.MinValue,
 * DateTime.MinValue and null mark "no value": readers return them for DBNull, writers turn them
 * back into DBNull, and the unit and math methods either pass Double.MinValue through or reject
 * it. A typical path reads an attribute with a DBValueToSurvey method, converts it with
 * StandardMeasureValueToUnit using LengthUnit or AngleUnit, and writes it back through a
 * SurveyToDBValue overload.
 */
namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
	using System;

    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.UnitSupport;

	/// <summary>
	/// Holds only static methods and no fields, so calls need no instance and share no state.
	/// </summary>
	public sealed class SurveyConvert
	{
        #region Database Convert

        /// <summary>
        /// Convert a DB Value to double survey Value.
        /// This function doesn't convert inf or -inf double.
        /// <para>double.MinValue,so Database Value is null.</para>
        /// </summary>
        public static Double DBValueToSurveyDouble(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            double result;
            // A DBNull attribute becomes the Double.MinValue sentinel, so a caller cannot tell a
            // null column from one that really stores Double.MinValue.
            if (dbAttribute.IsDBNull)
            {
                return Double.MinValue;
            }
            result = dbAttribute.ValueDouble;
            return result;
        }

        //this function convert double.inf.
        public static Double DBValueToSurveyDoubleIncInf(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            double result;
            if (dbAttribute.IsDBNull)
            {
                return Double.MinValue;
            }
            result = dbAttribute.ValueDouble;
            // Exact equality: only a stored 999999.0 becomes positive infinity; 999998.9 is
            // returned unchanged. This is the inverse of SurveyToDBValueIncInf.
            if (result == 999999d)
            {
                result = Double.PositiveInfinity;
            }
            return result;
        }

        public static Int64 DBValueToSurveyLong(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            if (dbAttribute.IsDBNull)
            {
                // Int64.MinValue stands for null here and is turned back into DBNull by the Int64
                // overload of SurveyToDBValue.
                return Int64.MinValue;
            }
            return dbAttribute.ValueLong;
        }

        public static Int32 DBValueToSurveyInt(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            if (dbAttribute.IsDBNull)
            {
                // Int32.MinValue stands for null and round-trips through the Int32 overload of
                // SurveyToDBValue.
                return Int32.MinValue;
            }
            return dbAttribute.ValueInt;
        }

        public static String DBValueToSurveyString(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            if (dbAttribute.IsDBNull)
            {
                // Null stands for DBNull; note the string writer also stores an empty string as
                // DBNull, so "" written and read back comes out as null.
                return null;
            }
            return dbAttribute.ValueString;
        }

        public static Boolean DBValueToSurveyBool(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            if (dbAttribute.IsDBNull)
            {
                // A null column reads as false, the same as a stored false, so the two cases
                // cannot be told apart after reading.
                return false;
            }
            return dbAttribute.ValueBool;
        }

        public static DateTime DBValueToSurveyDateTime(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            if (dbAttribute.IsDBNull)
            {
                // DateTime.MinValue is the null sentinel and is written back as DBNull by the
                // DateTime overload of SurveyToDBValue.
                return DateTime.MinValue;
            }
            return dbAttribute.ValueDateTime;
        }

        public static Guid? DBValueToSurveyGuid(Autodesk.Map.IM.Data.Attribute dbAttribute)
        {
            if (dbAttribute.IsDBNull)
            {
                // The nullable return lets a null column be kept distinct from any real Guid.
                return null;
            }
            return dbAttribute.ValueGuid;
        }

        public static Object SurveyToDBValue(double surveyValue)
        {
            // Inverse of DBValueToSurveyDouble: the MinValue sentinel goes back to DBNull, any
            // other value, including infinities and NaN, is returned boxed as is.
            if (surveyValue == double.MinValue)
            {
                return DBNull.Value;
            }
            return surveyValue;
        }

        public static Object SurveyToDBValueIncInf(double surveyValue)
        {
            if (surveyValue == double.MinValue)
            {
                return DBNull.Value;
            }
            // Double.IsInfinity is true for both signs, so positive and negative infinity are both
            // stored as 999999d; reading that back with DBValueToSurveyDoubleIncInf yields
            // positive infinity.
            if (Double.IsInfinity(surveyValue))
            {
                return 999999d;
            }
            return surveyValue;
        }

        public static Object SurveyToDBValue(Int64 surveyValue)
        {
            if (surveyValue == Int64.MinValue)
            {
                return DBNull.Value;
            }
            return surveyValue;
        }

        public static Object SurveyToDBValue(Int32 surveyValue)
        {
            if (surveyValue == Int32.MinValue)
            {
                return DBNull.Value;
            }
            return surveyValue;
        }

        public static Object SurveyToDBValue(String surveyValue)
        {
            // Both null and an empty string are stored as DBNull; any other string, even
            // whitespace, is stored as given.
            if ((surveyValue == null) || (surveyValue == String.Empty))
            {
                return DBNull.Value;
            }
            return surveyValue;
        }

        public static Object SurveyToDBValue(DateTime surveyValue)
        {
            if (surveyValue == DateTime.MinValue)
            {
                return DBNull.Value;
            }
            return surveyValue;
        }

        public static Object SurveyToDBValue(Guid? surveyValue)
        {
            if (surveyValue == null)
            {
                return DBNull.Value;
            }
            // A Guid? that has a value is boxed as a plain Guid, so the database receives the
            // Guid, not a nullable wrapper.
            return surveyValue;
        }

        #endregion Database Convert

        #region Measures convert 

        /// <summary>
        /// This function converts the value from the survey standard unit (Degree, Meter) to the defined unit.
        /// </summary>
        public static Double StandardMeasureValueToUnit(Double value, SurveyMeasureElementType measureElementType, MeasuringUnit lengthUnit, MeasuringUnit angleUnit)
        {
            // if the value has the special MinValue then no conversion required
            if (value == Double.MinValue)
            {
                return value;
            }

            Double result = 0;
            // The element type picks the source unit: angle types start in DegreeClockwise and go
            // to angleUnit, length types start in Meter and go to lengthUnit. The initial 0 of
            // result is always overwritten or the method throws.
            switch (measureElementType)
            {
                case SurveyMeasureElementType.Azimut:
                case SurveyMeasureElementType.Convergency:
                case SurveyMeasureElementType.Parallactic:
                case SurveyMeasureElementType.VerticalCircle:
                    result = Conversion.FromUnitToUnit(value, MeasuringUnit.DegreeClockwise, angleUnit);
                    break;
                case SurveyMeasureElementType.X:
                case SurveyMeasureElementType.Y:
                case SurveyMeasureElementType.Z:
                case SurveyMeasureElementType.InstrumentHeight:
                case SurveyMeasureElementType.InstrumentLevelingHeight:
                case SurveyMeasureElementType.TargetHeight:
                case SurveyMeasureElementType.HorizontalDistanceFromStation:
                case SurveyMeasureElementType.InclinedDistance:
                case SurveyMeasureElementType.SlopeDistance:
                case SurveyMeasureElementType.HorizontalStationDistance:
                case SurveyMeasureElementType.VerticalStationDistance:
                    result = Conversion.FromUnitToUnit(value, MeasuringUnit.Meter, lengthUnit);
                    break;
                // These two types are converted as angles from DegreeClockwise, not as lengths,
                // even though they are listed apart from the other angle types.
                case SurveyMeasureElementType.MisclosureBasePoint:
                case SurveyMeasureElementType.StandardDeviation:
                    result = Conversion.FromUnitToUnit(value, MeasuringUnit.DegreeClockwise, angleUnit);
                    break;
                default:
                    // Any element type not listed above, including ones added to the enum later,
                    // throws rather than returning an unconverted value.
                    throw new ArgumentOutOfRangeException("SurveyMeasureElementType", "Convert measure to unit dosn't support this unit.");
            }
            return result;
        }

        /// <summary>
        /// Converts a value from the old unit to the new unit. Among other things this function is required to convert fees from the standard unit to the unit defined by the user.
        /// </summary>
        public static Double FromUnitToUnit(Double value, MeasuringUnit oldUnit, MeasuringUnit newUnit)
        {
            // if the value has the special MinValue then no conversion required
            if (value == Double.MinValue)
            {
                return value;
            }
            // Same as calling Conversion.FromUnitToUnit directly, except that the Double.MinValue
            // sentinel is returned untouched instead of being converted into a meaningless number.
            return Conversion.FromUnitToUnit(value, oldUnit, newUnit);
        }

        #endregion Measures convert 

        #region Math

        /// <summary>
        /// This function calculates the bearing of the first to the second point as angle radian.
        /// </summary>
        public static double CalculateBearing(Double firstPointEasting, Double firstPointNorthing, Double secondPointEasting, Double secondPointNorthing)
        {
            // argument checks
            // validate the passed values
            if (firstPointEasting == Double.MinValue)
            {
                throw new ArgumentNullException("firstPointEasting");
            }
            if (firstPointNorthing == Double.MinValue)
            {
                throw new ArgumentNullException("firstPointNorthing");
            }
            if (secondPointEasting == Double.MinValue)
            {
                throw new ArgumentNullException("secondPointEasting");
            }
            if (secondPointNorthing == Double.MinValue)
            {
                throw new ArgumentNullException("secondPointNorthing");
            }

            // calculate the bearing
            Double dx = secondPointEasting - firstPointEasting;
            Double dy = secondPointNorthing - firstPointNorthing;
            // Atan2 gets (dx, dy) rather than (dy, dx), so the angle is measured from north
            // clockwise toward east. Example: a second point due east gives atan2(1, 0) = PI/2;
            // due west gives -PI/2, which the trim turns into 3*PI/2.
            return SurveyConvert.TrimRadianCircleAngle(Math.Atan2(dx, dy));
        }

        /// <summary>
        /// Calculate the return bearing of the survey POE information
        /// </summary>
        public static Double CalculateReturnBearing(Double bearing)
        {
            // argument checks
            // validate the passed values
            if (bearing == Double.MinValue)
            {
                throw new ArgumentNullException("bearing");
            }
            // The bearing must already lie in [0, 2*PI). Subtracting PI then wrapping gives the
            // opposite direction, e.g. PI/2 becomes -PI/2 and is wrapped to 3*PI/2.
            if ((bearing >= 2 * Math.PI) ||
                (bearing < 0))
            {
                throw new ArgumentException("Bearing must be inside a circle.", "bearing");
            }

            // subtract 180 deg
            return SurveyConvert.TrimRadianCircleAngle(bearing - Math.PI);
        }

        /// <summary>
        /// This function trims an angle in radian between 0 and 2*PI
        /// </summary>
        internal static Double TrimRadianCircleAngle(Double angle)
        {
            if (Double.IsNaN(angle))
            {
                return angle;
            }
            // The sentinel is passed through; wrapping it would turn "no value" into an ordinary
            // angle.
            if (angle == Double.MinValue)
            {
                return angle;
            }
            // Only angles outside [0, 2*PI) are wrapped, e.g. -PI/2 becomes 3*PI/2 and 5*PI/2
            // becomes PI/2.
            if ((angle < 0) ||
                (angle >= 2 * Math.PI))
            {
                return Modulo(angle, 2 * Math.PI);
            }
            return angle;
        }

        /// <summary>
        /// This function calculates the mathematically correct modulo of an double value.
        /// </summary>
        public static double Modulo(double convertValue, double threshold)
        {
            // The C# % operator keeps the sign of the dividend, so -1 % 360 is -1; the steps below
            // shift negative results into [0, threshold), giving 359.
            convertValue %= threshold;
            if (convertValue < 0d)
            {
                convertValue += threshold;
                // A very small negative remainder plus threshold can round to exactly threshold,
                // which lies outside the range, so it is set to 0.
                if (convertValue == threshold)
                {
                    convertValue = 0d;
                }
            }
            return convertValue;
        }

        /// <summary>
        /// This function calculate the distance between two points.
        /// </summary>
        public static double CalculateDistanze(Double E1, Double N1, Double E2, Double N2)
        {
            // argument checks
            // validate the passed values
            if (E1 == Double.MinValue)
            {
                // Each coordinate equal to Double.MinValue is rejected; the exception carries a
                // description rather than a parameter name. The result is the straight-line
                // distance, sqrt((E2-E1)^2 + (N2-N1)^2), e.g. (0,0) to (3,4) gives 5.
                throw new ArgumentNullException("Easting of first point");
            }
            if (N1 == Double.MinValue)
            {
                throw new ArgumentNullException("Northing of first point");
            }
            if (E2 == Double.MinValue)
            {
                throw new ArgumentNullException("Easting of second point");
            }
            if (N2 == Double.MinValue)
            {
                throw new ArgumentNullException("Northing of second point");
            }

            // calculate the distance
            return Math.Pow((Math.Pow(E2 - E1, 2) + Math.Pow(N2 - N1, 2)), 0.5);
        }

        #endregion Math

        #region Unit Methods
        /// <summary>
        /// This function shows the user-defined length unit of a connection.
        /// </summary>
        public static MeasuringUnit LengthUnit(TBConnection connection)
        {
            // argument checks
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // The unit comes from the connection's settings and is returned unchanged, unlike
            // AngleUnit.
            return connection.GetUnit(MeasuringUnitType.Length);
        }

        /// <summary>
        /// This function shows the user-defined angle unit of a connection.
        /// </summary>
        public static MeasuringUnit AngleUnit(TBConnection connection)
        {
            // argument checks
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // The result is only ever DegreeClockwise or GonClockwise: a connection set to degrees
            // keeps degrees, while radians and every other angle unit fall back to gon.
            switch (connection.GetUnit(MeasuringUnitType.Angle))
            {
                case MeasuringUnit.DegreeClockwise:
                    return MeasuringUnit.DegreeClockwise;
                case MeasuringUnit.RadianClockwise:
                case MeasuringUnit.GonClockwise:
                    return MeasuringUnit.GonClockwise;
                default:
                    return MeasuringUnit.GonClockwise;
            }
        }

        /// <summary>
        /// This function shows the user-defined pressure unit of a connection.
        /// </summary>
        public static MeasuringUnit PressureUnit(TBConnection connection)
        {
            // argument checks
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Returned unchanged from the connection's settings; the null check above gives a
            // clear exception instead of a NullReferenceException.
            return connection.GetUnit(MeasuringUnitType.Pressure);
        }

        /// <summary>
        /// This function shows the user-defined temperature unit of a connection.
        /// </summary>
        public static MeasuringUnit TemperatureUnit(TBConnection connection)
        {
            // argument checks
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Returned unchanged from the connection's settings, with the same null check as the
            // other unit methods.
            return connection.GetUnit(MeasuringUnitType.Temperature);
        }
        #endregion Unit Methods

    }
}
