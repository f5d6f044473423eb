using System.Data;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API
{
    /// <summary>
    /// The survey constants.
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// The value (6.283185307179586) for a full circle in radians.
        /// </summary>
        public const double FULLCIRCLE = 2.0 * System.Math.PI;

        /// <summary>
        /// The internal angle unit
        /// </summary>
        public const MeasuringUnit InternalAngleUnit = MeasuringUnit.RadianClockwise;

        /// <summary>
        /// Max value in database for double values such as date times
        /// </summary>
        public const double DBPositiveInfinity = 999999.0;

        /// <summary>
        /// Represents the mininum double value. Used, for example, for default null or meaningless values
        /// </summary>
        public const double NullDouble = double.MinValue;

        /// <summary>
        /// Represents the mininum value of number positive or negative. Used, for example, for default null or meaningless values
        /// </summary>
        public const int NullInt = int.MinValue;

        /// <summary>
        /// Represents the mininum value of number positive or negative. Used, for example, for default null or meaningless values
        /// </summary>
        public const long NullLong = long.MinValue;

        /// <summary>
        /// Constants for the tape instrument, used in control distance
        /// </summary>
        internal class InstrumentDefaultTape
        {
            /// <summary>
            /// The additional error in the internal length unit
            /// </summary>
            internal const double ParameterA = 0.010;

            /// <summary>
            /// Get the additional error in the unit for the data dictionary
            /// </summary>
            /// <param name="connection">The open database connection</param>
            /// <returns>The additional error in the unit for the data dictionary</returns>
            /// @precondition connection != null
            /// @precondition connection is open
            internal static double GetParameterA(TBConnection connection)
            {
                // A closed connection is rejected the same way as a null one, so callers see
                // ArgumentNullException in both cases, not InvalidOperationException.
                if (null == connection || connection.State != ConnectionState.Open)
                {
                    throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
                }

                // ParameterA is held in the internal length unit; this converts it to the length
                // unit the connection reports. If that unit is the internal one, 0.010 comes back
                // unchanged.
                return Conversion.FromInternalUnit(ParameterA, connection.GetUnit(MeasuringUnitType.Length));
            }

            /// <summary>
            /// Get the unit to use for the distance in the data dictionary
            /// </summary>
            /// <param name="connection">The open database connection</param>
            /// <returns>The unit to use for the distance in the data dictionary</returns>
            /// @precondition connection != null
            /// @precondition connection is open
            internal static MeasuringUnit GetDistanceUnit(TBConnection connection)
            {
                // Same guard as GetParameterA, so both methods fail alike on a null or not-open
                // connection.
                if (null == connection || connection.State != ConnectionState.Open)
                {
                    throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
                }

                // Taken from the connection each call, so the unit follows the data dictionary of
                // whatever connection is passed in.
                return connection.GetUnit(MeasuringUnitType.Length);
            }

            /// <summary>
            /// The name of the control instrument
            /// </summary>
            internal static string Name = Resources.InstrumentNameDefaultTape;

            /// <summary>
            /// The commentary to the control instrument
            /// </summary>
            internal static string Commentary = Resources.InstrumentCommentaryDefaultInstrumentUsedForControlDistances;
        }
    }
}
