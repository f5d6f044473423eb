using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    using Exception = System.Exception;
    ///<summary>
    /// Implements the general corrections useful when processing measures from survey tools.
    ///</summary>
    public abstract class SurveyCorrections
    {
        ///<summary>
        /// Corrects a tachymeter measure, distance, horizontal angle, vertical angle.
        ///</summary>
        ///<param name="distance"></param>
        ///<param name="distanceType"></param>
        ///<param name="hzAngle"></param>
        ///<param name="vAngle"></param>
        ///<param name="vAngleType"></param>
        ///<param name="angleUnit"></param>
        ///<param name="secondFace"></param>
        public static void CorrectTachymeterMeasure(ref double distance, SurveyDistanceType distanceType,
                                                    ref double hzAngle, ref double vAngle,
                                                    SurveyVerticalAngleType vAngleType,
                                                    MeasuringUnit angleUnit, bool secondFace)
        {
            // The corrections are made on locals and written back to the ref parameters only at
            // the end, after every conversion has succeeded.
            var newDistance = distance;
            var newHzAngle = hzAngle;
            var newvAngle = vAngle;

            // double.MinValue marks a missing reading. A missing horizontal angle is passed
            // through untouched.
            if (newHzAngle != double.MinValue)
            {
                if (secondFace)
                {
                    // Face conversion works in radians, so the angle goes to radians, is
                    // reflected, and goes back to the caller's unit.
                    newHzAngle = Conversion.FromUnitToUnit(newHzAngle, angleUnit, MeasuringUnit.RadianClockwise);
                    newHzAngle = ConvertHzAngleToFirstFace(newHzAngle);
                    newHzAngle = Conversion.FromUnitToUnit(newHzAngle, MeasuringUnit.RadianClockwise, angleUnit);
                }
            }

            if (newvAngle != double.MinValue)
            {
                // The vertical angle is always normalised to elevation above the horizon, not only
                // on second face, so Zenith and Nadir readings come back in Vertical form.
                newvAngle = Conversion.FromUnitToUnit(newvAngle, angleUnit, MeasuringUnit.RadianClockwise);

                if (secondFace)
                {
                    newvAngle = ConvertVAngleToFirstFace(newvAngle, vAngleType);
                }
                newvAngle = ConvertToHorizontalBasedVAngle(newvAngle, vAngleType);

                newvAngle = Conversion.FromUnitToUnit(newvAngle, MeasuringUnit.RadianClockwise, angleUnit);
            }

            // Distance is returned unchanged; distanceType is not used in this method.
            distance = newDistance;
            hzAngle = newHzAngle;
            vAngle = newvAngle;
        }

        ///<summary>
        /// Implements the Korrektion für Temperatur und Luftdruck <i>KT,P</i> as defined in [KHA-II], page 76.
        /// The corrections are in micrometer.
        /// The assumed wavelength is 780 nm.
        ///</summary>
        ///<param name="distance">The measured distance in meter.</param>
        ///<param name="temperature">The temperature in degree Celsius.</param>
        ///<param name="pressure">The measured pressure in hectopascal (100 pascal).</param>
        public static double CorrectDistWithTempAndPress(double distance, double temperature, double pressure)
        {
            try
            {
                // A missing value in any input returns the distance unchanged rather than
                // producing a meaningless product.
                if (pressure == double.MinValue ||
                    temperature == double.MinValue ||
                    distance == double.MinValue)
                    return distance;

                const double k1 = 1.000281950;
                const double k2 = 0.000294335;
                const double k3 = 0.003660860;
                const double k5 = 1013;

                // At 0 °C and 1013 hPa the factor is 1.000281950 / 1.000294335, which is about
                // 0.9999876. That shortens 1000 m by about 12 mm.
                var kTP = k1 / (k2 / ((1 + k3 * temperature) * k5 / pressure) + 1);
                return distance * kTP;
            }
            catch (Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;
                throw new SurveyCorrectionException(Resources.FailedCorrectingDistanceDueToTemperatureAndPressure, ex);
            }
        }

        /// <summary>
        /// The result is the elevation angle in radians. For example, a zenith angle of π/2 - 0.1
        /// gives 0.1, and a nadir angle of π/2 + 0.1 also gives 0.1.
        /// </summary>
        protected static double ConvertToHorizontalBasedVAngle(double vAngle, SurveyVerticalAngleType type)
        {
            try
            {
                switch (type)
                {
                    case SurveyVerticalAngleType.Vertical:
                        return vAngle;
                    case SurveyVerticalAngleType.Zenith:
                        return Math.PI / 2 - vAngle;
                    case SurveyVerticalAngleType.Nadir:
                        // The switch falls through to the throw for any enum value it does not
                        // handle.
                        return -Math.PI / 2 + vAngle;
                }
                throw new ArgumentException("Illegal height type.");
            }
            catch (Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;
                throw new SurveyCorrectionException(Resources.FailedConvertingVerticalAngleToHorizontalBasedVerticalAngle, ex);
            }
        }

        protected static double ConvertHzAngleToFirstFace(double hzAngle)
        {
            // The second face reads 180° off, so subtracting π and wrapping gives the first-face
            // reading. For example, 3.5 rad becomes about 0.358 rad.
            var secondHz = hzAngle - Math.PI;
            return SurveyConvert.TrimRadianCircleAngle(secondHz);
        }

        protected static double ConvertVAngleToFirstFace(double vAngle, SurveyVerticalAngleType vAngleType)
        {
            if (vAngleType == SurveyVerticalAngleType.Zenith)
                return SurveyConvert.TrimRadianCircleAngle(2 * Math.PI - vAngle);
            if (vAngleType == SurveyVerticalAngleType.Vertical)
                return SurveyConvert.TrimRadianCircleAngle(-vAngle);
            if (vAngleType == SurveyVerticalAngleType.Nadir)
                return SurveyConvert.TrimRadianCircleAngle(2 * Math.PI - vAngle);
            throw new NotSupportedException();
        }

        /// <summary>
        /// Implements the Korrektion for length difference, measured horizontal distance and target pold.
        /// All numbers (distance and lengthOffset) must be in system units i.e. meter.
        /// The input numbers (distance, lengthOffset) should be in meters i.e. system units due to inconsistensies in
        /// the old code.
        /// </summary>
        /// <param name="distance">Distance.</param>
        /// <param name="lengthOffset">Length offset.</param>
        /// <param name="vAngle">V angle.</param>
        /// <param name="angleUnit">Angle unit.</param>
        /// <param name="type">Distance type.</param>
        /// <returns>Corrected distance.</returns>
        public static double CorrectLengthOffset(double distance, double lengthOffset, double vAngle, MeasuringUnit angleUnit, SurveyDistanceType type)
        {
            // double.MinValue is treated as a missing argument and raises ArgumentNullException,
            // which is reported before the try block can wrap it.
            if (lengthOffset == double.MinValue)
                throw new ArgumentNullException("lengthOffset");
            try
            {
                // A missing vAngle (double.MinValue) is not converted, so the marker stays intact
                // for the check below.
                if (vAngle != double.MinValue)
                    vAngle = Conversion.FromUnitToUnit(vAngle, angleUnit, MeasuringUnit.RadianClockwise);

                if (type == SurveyDistanceType.Horizontal)
                    return distance + lengthOffset;
                if (type == SurveyDistanceType.Slope)
                {
                    if (vAngle != double.MinValue)
                    {
                        lengthOffset = lengthOffset / Math.Cos(vAngle);
                        return distance + lengthOffset;
                        // LO_horiz = LO_slope / cos(vAngle)
                    }
                    return  distance + lengthOffset;
                    // Meh! We cannot compensate lengthOffset in a slope distance without vAngle (without vAngle):(
                }
                // Any other distance type is rejected. It gets wrapped again by the catch below,
                // because a SurveyException is not counted as critical.
                throw new SurveyCorrectionException(Resources.NoPossibleLengthOffsetCorrection);
            }
            catch (Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;
                throw new SurveyCorrectionException(Resources.FailedCorrectingLengthOffset, ex);
            }
        }

        ///<summary>
        /// Corrects a horizotal angle based on a cross offset
        /// <remarks>This correction is not standard but can be used where
        /// the target when displaced from a line must be corrected to that line.
        /// </remarks>
        ///</summary>
        ///<param name="distance">The horizontal distance</param>
        ///<param name="hzAngle">The angle to be corrected</param>
        ///<param name="angleUnit"></param>
        ///<param name="crossOffset">the offset from the orginal target pop</param>
        public static void CorrectCrossOffset(ref double distance, ref double hzAngle, MeasuringUnit angleUnit,
                                              double crossOffset)
        {
            if (crossOffset == double.MinValue)
                throw new ArgumentNullException("crossOffset");
            try
            {
                if (hzAngle != double.MinValue && distance != double.MinValue)
                {
                    // The turn is atan(offset/distance). For example, an offset of 1 m at 100 m
                    // turns the angle by about 0.0100 rad. A positive offset adds and a negative
                    // offset subtracts.
                    var hzAngleInRad = Conversion.FromUnitToUnit(hzAngle, angleUnit, MeasuringUnit.RadianClockwise);
                    //Dont take distance correct since, corrected distance is the hypothenuse of right triangle
                    //sina = crossOffset / distance 

                    if(crossOffset > 0)
                        hzAngleInRad += Math.Atan(crossOffset / distance);
                    else
                        hzAngleInRad -= Math.Atan(-crossOffset / distance);
                        
                    hzAngleInRad = TrimRadianCircleAngle(hzAngleInRad);
                    hzAngle = Conversion.FromUnitToUnit(hzAngleInRad, MeasuringUnit.RadianClockwise, angleUnit);
                }
                // The distance becomes the hypotenuse, for example √(100² + 1²) ≈ 100.005 m. This
                // happens after the angle step, which needs the original distance.
                if (distance != double.MinValue)
                    distance = Math.Sqrt(Math.Pow(distance, 2) + Math.Pow(crossOffset, 2));
            }
            catch (Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;
                throw new SurveyCorrectionException(Resources.FailedCorrectingCrossOffset, ex);
            }


        }

        /// <summary>
        /// NaN and the double.MinValue marker are passed through, so wrapping does not turn a
        /// missing value into a real angle.
        /// </summary>
        internal static double TrimRadianCircleAngle( double angle )
        {
          if (double.IsNaN(angle)) return angle;
          if (angle == double.MinValue) return angle;

          return SurveyConvert.TrimRadianCircleAngle(angle);
        }

        #region Nested type: SurveyCorrectionException

        ///<summary>
        /// Represents an exception thrown when a failure in survey correction happens.
        ///</summary>
        public class SurveyCorrectionException : SurveyException
        {
            ///<summary>
            /// Initializes a new instance.
            ///</summary>
            public SurveyCorrectionException()
            {
            }

            ///<summary>
            /// Initializes a new instance with the given message.
            ///</summary>
            ///<param name="message">The messge describing the underlying exception.</param>
            public SurveyCorrectionException(string message)
                : base(message)
            {
            }

            ///<summary>
            /// Initializes a new instance with the given message and inner exception.
            ///</summary>
            ///<param name="message">The message describing the underlying exception.</param>
            ///<param name="innerException">The inner exception generating the exception.</param>
            public SurveyCorrectionException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        #endregion
    }
}
