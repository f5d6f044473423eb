/*
 * Holds the fixed characters and codes for GSI coordinate records and maps the nested enums to
 * their field codes. Each Get method is a switch that returns the matching constant and throws
 * NotImplementedException for any value not listed, such as an integer cast to the enum. Public
 * static properties give read-only access to private constants, and the enum mappings read the
 * other constants. No state is kept, so the methods can be called in any order.
 */
using System;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Gsi
{
    public class GsiFormatDefinition
    {
        public static string UndefinedFieldCodePlaceHolder { get { return FIELD_CODE_UNDEFINED; } }
        private const string FIELD_CODE_UNDEFINED = "UNDEF";

        public static char UndefinedCodeChar { get { return UNDEFINED_CODE; } }
        private const char UNDEFINED_CODE = '.';

        public static char LineIdenticationGsi16 { get { return INDICATOR_SIXTEEN_CHARS_FORMAT; } }
        private const char INDICATOR_SIXTEEN_CHARS_FORMAT = '*';

        public static string FixPointCode { get { return FIX_POINT_CODE; } }
        private const string FIX_POINT_CODE = "11";

        public static string CodeBlockCode { get { return CODE_BLOCK_CODE; } }
        private const string CODE_BLOCK_CODE = "41";

        public static char ValuePositive { get { return VALUE_POSITIVE; } }
        private const char VALUE_POSITIVE = '+';

        public static char ValueNegative { get { return VALUE_NEGATIVE; } }
        private const char VALUE_NEGATIVE = '-';

        public static char Separator { get { return SEPARATOR; } }
        private const char SEPARATOR = ' ';

        private const char POINT_NUMBER_POSITIVE = '+';

        private const char AUTOHIGHTINDEXMONITORINGHORIZONOFF_CODE = '0';
        private const char AUTOHIGHTINDEXMONITORINGHORIZONON_CODE = '3';

        private const char MEASURING_METHOD_AUTOMATIC = '0';
        private const char MEASURING_METHOD_MANUAL = '1';
        private const char MEASURING_METHOD_HZCORRECTIONON = '2';
        private const char MEASURING_METHOD_HZCORRECTIONOFF = '3';

        private const char MEAS_UNIT_METERMMPRECISITION = '0';
        private const char MEAS_UNIT_METER1_10MMPRECISITION = '6';
        private const char MEAS_UNIT_METER1_100MMPRECISITION = '8';

        private const string EASTING_CODE = "81";
        private const string NORTHING_CODE = "82";
        private const string HEIGHT_CODE = "83";

        /// <summary>
        /// The enum numbers equal the codes the mapping returns, so Identification.Easting is 81 as
        /// an integer and "81" from GetIdentificationString. Changing one without the other makes
        /// the two disagree.
        /// </summary>
        public enum Identification
        {
            Easting = 81,
            Northing = 82,
            Height = 83
        }

        /// <summary>
        /// Undefined (-1) maps to the shared '.' character, not a digit. The two defined states map
        /// to '0' and '3', the same as their enum numbers. Any other value throws.
        /// </summary>
        public static char GetCompensationInfoChar(CompensationInfo compensationInfo)
        {
            switch (compensationInfo)
            {
                case CompensationInfo.Undefined:
                    return UndefinedCodeChar;
                case CompensationInfo.AutoHightIndexMonitoringHorizonOff:
                    return AUTOHIGHTINDEXMONITORINGHORIZONOFF_CODE;
                case CompensationInfo.AutoHightIndexMonitoringHorizonOn:
                    return AUTOHIGHTINDEXMONITORINGHORIZONON_CODE;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Each enum value returns the digit of its own number, for example Manual (1) gives '1'
        /// and HzCorrectionOff (3) gives '3'.
        /// </summary>
        public static char GetMeasurementMethodChar(MeasurementMethod measurementMethod)
        {
            switch (measurementMethod)
            {
                case MeasurementMethod.Automatic:
                    return MEASURING_METHOD_AUTOMATIC;
                case MeasurementMethod.Manual:
                    return MEASURING_METHOD_MANUAL;
                case MeasurementMethod.HzCorrectionOn:
                    return MEASURING_METHOD_HZCORRECTIONON;
                case MeasurementMethod.HzCorrectionOff:
                    return MEASURING_METHOD_HZCORRECTIONOFF;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The unit digits are not consecutive (0, 6, 8), and each one equals its enum number. For
        /// example, Meter1_10MMPrecisition (6) gives '6'. A cast value such as 7 falls to the
        /// default and throws.
        /// </summary>
        public static char GetMeasurementUnitChar(MeasurementUnit measurementUnit)
        {
            switch (measurementUnit)
            {
                case MeasurementUnit.MeterMMPrecisition:
                    return MEAS_UNIT_METERMMPRECISITION;
                case MeasurementUnit.Meter1_10MMPrecisition:
                    return MEAS_UNIT_METER1_10MMPRECISITION;
                case MeasurementUnit.Meter1_100MMPrecisition:
                    return MEAS_UNIT_METER1_100MMPRECISITION;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns the two-character code as a string, unlike the single-character mappings above.
        /// </summary>
        public static string GetIdentificationString(Identification identification)
        {
            switch (identification)
            {
                case Identification.Easting:
                    return EASTING_CODE;
                case Identification.Northing:
                    return NORTHING_CODE;
                case Identification.Height:
                    return HEIGHT_CODE;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Zero counts as positive, so 0.0 gives '+' and -0.5 gives '-'. Negative zero also gives
        /// '+' because -0.0 &gt;= 0 is true. NaN fails the comparison and gives '-'.
        /// </summary>
        public static char GetValueSign(double value)
        {
            if (value >= 0)
            {
                return VALUE_POSITIVE;
            }
            else
            {
                return VALUE_NEGATIVE;
            }
        }

        /// <summary>
        /// Only the two format variants exist, numbered 0 and 1. No method in this class maps them
        /// to a character.
        /// </summary>
        public enum GsiFormat
        {
            EightChars = 0,

            SixteenChars = 1
        }

        public enum MeasurementMethod
        {
            Automatic = 0,
            Manual = 1,
            HzCorrectionOn = 2,
            HzCorrectionOff = 3
        }

        /// <summary>
        /// Undefined is -1, outside the digit values, so it cannot be mistaken for a real
        /// compensation code.
        /// </summary>
        public enum CompensationInfo
        {
            Undefined = -1,
            AutoHightIndexMonitoringHorizonOff = 0,
            AutoHightIndexMonitoringHorizonOn = 3

        }
        public enum MeasurementUnit
        {
            MeterMMPrecisition = 0,
            Meter1_10MMPrecisition = 6,
            Meter1_100MMPrecisition = 8
        }
    }
}
