/*
 * Turns one point feature, or one field code, into a single GSI text line in the 8- or
 * 16-character word width chosen at construction. TryGetLine checks the feature and its point
 * number and converts X, Y and an optional height to meters. It then hands them to ConvertToLine,
 * which joins a point number block with one value block per coordinate; TryGetFieldCodeLine builds
 * a code block in the same layout. Both public methods throw for a line identification outside 0
 * to 9999, but report data problems through the error text and a false result. A ConvertException
 * raised while formatting a block is caught and turned into that text.
 */
using System;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Gsi;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Graphic;


namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export.Gsi
{
    /// <summary>
    /// Holds only the word width and unit passed to the constructor, so one instance can format
    /// every line of an export.
    /// </summary>
    class GsiConverter
    {
        /// <summary>
        /// Looked up on the geometry feature first and then on the attribute feature; its value
        /// becomes the point number block.
        /// </summary>
        private const string ATTR_POINTNUMBER = "TB_POINTNUMBER";
        /// <summary>
        /// Read as the height only when the feature class is two-dimensional.
        /// </summary>
        private const string ATTR_Z = "Z";

        /// <summary>
        /// Selects the word width, which drives DoubleFormatString, NumberOfChars and whether the
        /// GSI16 line prefix is written.
        /// </summary>
        private GsiFormatDefinition.GsiFormat format;
        /// <summary>
        /// Selects both the target length unit (GetTopobaseUnit) and the number of decimal places
        /// shifted into each value (GetPrecisition).
        /// </summary>
        private GsiFormatDefinition.MeasurementUnit measurementUnit;

        public GsiConverter(GsiFormatDefinition.GsiFormat format,
            GsiFormatDefinition.MeasurementUnit measurementUnit)
        {
            this.format = format;
            this.measurementUnit = measurementUnit;
        }

        /// <summary>
        /// Tries to convert a point feature to a coordinate line.
        /// Returns false when an error has occured.
        /// </summary>
        /// <param name="geomFeature">input point feature</param>
        /// <param name="attributeFeature">optional "overwriting" attributes e.g. for PointNumber</param>
        /// <param name="lineIdentification">point identification and line identification should be identical.</param>
        /// <param name="line">gsi multimeasurement line</param>
        /// <param name="error">Error text for point with problematic attributes.</param>
        public bool TryGetLine(Feature geomFeature, Feature attributeFeature, int lineIdentification, out string line, out string error)
        {
            // A missing geometry feature is a caller error and throws, unlike data problems, which
            // come back as error text.
            if (null == geomFeature)
            {
                throw new ArgumentNullException("geomFeature");
            }

            // Initialize output parameters
            line = null;
            error = null;
            
            // show attribute feature if available
            string attrFeatureToString = geomFeature.GetStringForUser();

            // When an attribute feature is given, it names the point in every error message
            // instead of the geometry feature.
            if (null != attributeFeature)
            {
                attrFeatureToString = attributeFeature.GetStringForUser();
            }

            // An out-of-range identification throws rather than returning false; the exporter
            // wraps its counter so it stays within four digits.
            if (lineIdentification > 9999
                || lineIdentification < 0)
            {
                throw new ArgumentException(Resources.ErrGsiLineIdentificationValueRange);
            }

            // only point features are alowed
            if (geomFeature.FeatureClass.Type != FeatureClassType.Point)
            {
                error = string.Format(CultureInfo.CurrentCulture, Resources.GsiErrFeatureNotPoint, attrFeatureToString);
                return false;
            }

            // check point number
            if (!geomFeature.Attributes.Contains(ATTR_POINTNUMBER)
                &&
                (null == attributeFeature ||
                !attributeFeature.Attributes.Contains(ATTR_POINTNUMBER)
                ))
            {
                error = string.Format(CultureInfo.CurrentCulture, Resources.GsiErrPointNumberMissing, ATTR_POINTNUMBER, attrFeatureToString);
                return false;
            }


            // A point number attribute that exists but holds DBNull on either feature rejects the
            // point, even if the other feature has a usable value.
            if ((geomFeature.Attributes.Contains(ATTR_POINTNUMBER)
                && geomFeature.Attributes.Get(ATTR_POINTNUMBER).IsDBNull)
                ||
                (null != attributeFeature
                && attributeFeature.Attributes.Contains(ATTR_POINTNUMBER)
                && attributeFeature.Attributes.Get(ATTR_POINTNUMBER).IsDBNull))
            {
                error = string.Format(CultureInfo.CurrentCulture, Resources.GsiErrPointNumberNotSet, ATTR_POINTNUMBER, attrFeatureToString);
                return false;
            }

            
            // Check the Feature for GeometryAttribute
            if ((null == geomFeature.Attributes.Geometry) || (null == geomFeature.Geometry))
            {
                error = string.Format(CultureInfo.CurrentCulture, Resources.GsiErrGeomteryMissing, attrFeatureToString);
                return false;
            }

            // Check geometru parameter for being a point
            Point geometry = geomFeature.Geometry as Point;

            // A geometry of another type fails the cast and gives error text instead of an
            // exception.
            if (null == geometry)
            {
                error = string.Format(CultureInfo.CurrentCulture, Resources.GsiErrGeomNotPoint, attrFeatureToString);
                return false;
            }

            // get the unit policy
            MeasuringUnit regionUnit = geomFeature.FeatureClass.Connection.GetUnit(MeasuringUnitType.Length);


            // definition of unit
            MeasuringUnit ladmGeometryUnit = geomFeature.Attributes.Geometry.Unit.Unit;
            // When the geometry attribute carries no unit, the connection's length unit is
            // assumed, so the coordinates can still be converted.
            if (ladmGeometryUnit == MeasuringUnit.Unknown)
            {
                // use topobase unit system for geometry
                ladmGeometryUnit = regionUnit;
            }
            
            // convert the geometry to correct unit
            double xCoord = Conversion.FromUnitToUnit(geometry.X, ladmGeometryUnit, GetTopobaseUnit(measurementUnit));
            double yCoord = Conversion.FromUnitToUnit(geometry.Y, ladmGeometryUnit, GetTopobaseUnit(measurementUnit));

            // Stays null when a 2D feature has no usable Z attribute; ConvertToLine then writes no
            // height block.
            double? height = null;
            // Two-dimensional classes take the height from the Z attribute; any other dimension
            // count reads Z from the point geometry itself.
            if (geomFeature.FeatureClass.Dimensions == 2)
            {
                if (geomFeature.Attributes.Contains(ATTR_Z)
                    && !geomFeature.Attributes.Get(ATTR_Z).IsDBNull)
                {
                    MeasuringUnit ladmHeightUnit = geomFeature.Attributes.Get(ATTR_Z).Unit.Unit;

                    if (ladmHeightUnit == MeasuringUnit.Unknown)
                    {
                        // use topobase unit system for geometry
                        ladmHeightUnit = regionUnit;
                    }

                    // Converted from the attribute's own unit, falling back to the connection's
                    // unit in the same way as the geometry.
                    height = Conversion.FromUnitToUnit(geomFeature.Attributes.Get(ATTR_Z).ValueDouble, ladmHeightUnit, GetTopobaseUnit(measurementUnit));
                }
            }
            else
            {
                height = Conversion.FromUnitToUnit(geometry.Z, ladmGeometryUnit, GetTopobaseUnit(measurementUnit));
            }


            //pointnumber
            string pointnumber = string.Empty;
            // The geometry feature's point number wins over the attribute feature's; the checks
            // above ensure at least one of them exists and none present is DBNull.
            if (geomFeature.Attributes.Contains(ATTR_POINTNUMBER))
            {
                pointnumber = geomFeature.Attributes.Get(ATTR_POINTNUMBER).ValueString;
            }
            else if (null != attributeFeature && attributeFeature.Attributes.Contains(ATTR_POINTNUMBER))
            {
                pointnumber = attributeFeature.Attributes.Get(ATTR_POINTNUMBER).ValueString;
            }


            // Trimming happens before the length check in CreatePointNumberBlock, so surrounding
            // spaces do not count toward the word width.
            if (!String.IsNullOrEmpty(pointnumber))
            {
                // remove whitespaces at start and end of string
                pointnumber = pointnumber.Trim();
            }

            // Only ConvertException is caught; it covers overlong point numbers, values too wide
            // for the word and line identifications that format to more than four digits.
            try
            {
                //convert to distance line
                //lineIdentification
                line = ConvertToLine(lineIdentification, xCoord, yCoord, height, pointnumber);
            }
            catch (ConvertException ex)
            {
                error = string.Format(CultureInfo.CurrentCulture, Resources.GsiErrConvertFailure, attrFeatureToString, ex.Message);
                return false;
            }

            // successfull converted point and coordinates
            return true;
        }

        /// <summary>
        /// Tries to convert a fieldCode to a coordinate line.
        /// Returns false when an error has occured.
        /// </summary>
        /// <param name="fieldCode">field code to write</param>
        /// <param name="lineIdentification">point identification and line identification should be identical.</param>
        /// <param name="line">gsi multimeasurement line</param>
        /// <param name="error">Error text for fieldCode with problematic attributes.</param>
        public bool TryGetFieldCodeLine(string fieldCode, int lineIdentification, out string line, out string error)
        {
            // Initialize output parameters
            line = null;
            error = null;

            if (lineIdentification > 9999
                || lineIdentification < 0)
            {
                throw new ArgumentException(Resources.ErrGsiLineIdentificationValueRange);
            }

            // convert undefined field code to placeholder which will be accepted by Geosensys GSI Reader
            string convFieldCode = fieldCode;
            // An empty or null code is replaced by the placeholder from GsiFormatDefinition before
            // formatting, and that replacement is also named in any error.
            if (string.IsNullOrEmpty(fieldCode))
            {
                convFieldCode = GsiFormatDefinition.UndefinedFieldCodePlaceHolder;
            }

            // An overlong code surfaces here as error text instead of an exception.
            try
            {
                //convert to line
                //lineIdentification
                line = CreateCodeBlock(convFieldCode, lineIdentification);
            }
            catch (ConvertException ex)
            {
                error = string.Format(CultureInfo.CurrentCulture, Resources.GsiErrFieldCodeWriteFailure, convFieldCode, ex.Message);
                return false;
            }

            // successfull converted field code
            return true;
        }

        #region properties

        private GsiFormatDefinition.GsiFormat Format
        {
            get { return format; }
            set { format = value; }
        }

        private GsiFormatDefinition.MeasurementUnit MeasurementUnit
        {
            get { return measurementUnit; }
            set { measurementUnit = value; }
        }

        /// <summary>
        /// Custom format with one '0' per character: the value is rounded to an integer and
        /// zero-padded to the word width, while extra digits are kept, which CreateValueBlock
        /// detects by length.
        /// </summary>
        private string DoubleFormatString
        {
            get 
            {
                switch (format)
                {
                    case GsiFormatDefinition.GsiFormat.EightChars:
                        return "00000000";

                    case GsiFormatDefinition.GsiFormat.SixteenChars:
                        return "0000000000000000";

                    default:
                        throw new NotImplementedException(); 
                }
            }
        }

        /// <summary>
        /// Word width for value and code blocks; CreatePointNumberBlock repeats the same switch
        /// itself.
        /// </summary>
        private int NumberOfChars
        {
            get 
            {
                switch (format)
                {
                    case GsiFormatDefinition.GsiFormat.EightChars:
                        return 8;

                    case GsiFormatDefinition.GsiFormat.SixteenChars:
                        return 16;

                    default:
                        throw new NotImplementedException();
                }
            }
        }

        #endregion 

        /// <summary>
        /// X arrives as easting and Y as northing. Every value block uses undefined compensation,
        /// automatic method and the converter's unit, and each block ends with the separator, so
        /// the blocks simply concatenate into one line.
        /// </summary>
        private string ConvertToLine(int lineIdentification, double easting, double northing, double? height, string identifier)
        {
            StringBuilder sb = new StringBuilder();
            
            // The point number block comes first and is the only block that carries the line
            // identification.
            sb.Append(CreatePointNumberBlock(lineIdentification, identifier)); 
            sb.Append(CreateValueBlock(GsiFormatDefinition.Identification.Easting, null, GsiFormatDefinition.CompensationInfo.Undefined,
                GsiFormatDefinition.MeasurementMethod.Automatic, measurementUnit, easting));

            sb.Append(CreateValueBlock(GsiFormatDefinition.Identification.Northing, null, GsiFormatDefinition.CompensationInfo.Undefined,
                GsiFormatDefinition.MeasurementMethod.Automatic, measurementUnit, northing));

            if (height.HasValue)
            {
                sb.Append(CreateValueBlock(GsiFormatDefinition.Identification.Height, null, GsiFormatDefinition.CompensationInfo.Undefined,
                    GsiFormatDefinition.MeasurementMethod.Automatic, measurementUnit, height.Value));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The point number is left-padded with '0' to the word width. A point number longer than
        /// the width is reported as a ConvertException.
        /// </summary>
        private string CreatePointNumberBlock(int lineIdentification, string pointNumber)
        {
            //<LineIdentification GSI16>*w81....8....0000029901114000029999+00000000000000000000
            StringBuilder sb = new StringBuilder();

            // GSI 16
            if (format == GsiFormatDefinition.GsiFormat.SixteenChars)
            {
                // Only the 16-character format prefixes the line; 8-character lines start directly
                // with the block code.
                sb.Append(GsiFormatDefinition.LineIdenticationGsi16);
            }
            //w
            sb.Append(GsiFormatDefinition.FixPointCode);

            string lineIdentificationString = GetLineIdentificationString(lineIdentification);
            sb.Append(lineIdentificationString);

            sb.Append(GsiFormatDefinition.ValuePositive);
            // *81.... / *81......

            //GSI 8: 8, GSI 16: 16
            int maxWordIndex;
            switch (format)
            {
                case GsiFormatDefinition.GsiFormat.EightChars:
                    maxWordIndex = 8;
                    break;

                case GsiFormatDefinition.GsiFormat.SixteenChars:
                    maxWordIndex = 16;
                    break;

                default:
                    throw new NotImplementedException();
            }

            if (pointNumber.Length > maxWordIndex)
            {
                throw new ConvertException(Resources.ErrGsiValueTooLarge);
            }
            // Example with width 16: point number "299" gets 16 - 3 = 13 zeros in front, and the
            // digits are appended after them.
            string paddingPointnumber = new string('0', maxWordIndex - pointNumber.Length);
            paddingPointnumber = paddingPointnumber.Insert(paddingPointnumber.Length, pointNumber);

            sb.Append(paddingPointnumber);
            sb.Append(GsiFormatDefinition.Separator);

            // *W8100....8....0000029
            // *W8100....16...
            // *w81....8....0000029901114000029963+00000000102290700002999+00000000501599651
            return sb.ToString();
        }

        /// <summary>
        /// As in the point number block, an overlong field code is reported as a ConvertException,
        /// which becomes an error text for the caller.
        /// </summary>
        private string CreateCodeBlock(string fieldCode, int lineIdentification)
        {
            //<LineIdentification GSI16>*w81....8....0000029901114000029999+00000000000000000000
            StringBuilder sb = new StringBuilder();

            // The length is checked before anything is appended, so an overlong code leaves no
            // partial output.
            int maxWordIndex = NumberOfChars;

            if (fieldCode.Length > maxWordIndex)
            {
                throw new ConvertException(Resources.GsiErrFieldCodeTooLong);
            }

            // GSI 16
            if (format == GsiFormatDefinition.GsiFormat.SixteenChars)
            {
                sb.Append(GsiFormatDefinition.LineIdenticationGsi16);
            }
            //w
            sb.Append(GsiFormatDefinition.CodeBlockCode);

            string lineIdentificationString = GetLineIdentificationString(lineIdentification);
            sb.Append(lineIdentificationString);

            sb.Append(GsiFormatDefinition.ValuePositive);
            // *81.... / *81......

            //GSI 8: 8, GSI 16: 16
            string paddingFieldcode = new string('0', maxWordIndex - fieldCode.Length);
            // Same left padding as for point numbers: width 8 and code "12" give "00000012".
            paddingFieldcode = paddingFieldcode.Insert(paddingFieldcode.Length, fieldCode);

            sb.Append(paddingFieldcode);
            sb.Append(GsiFormatDefinition.Separator);

            return sb.ToString();
        }

        /// <summary>
        /// Builds one measured-value word. It holds the identification, an extension character or
        /// the undefined marker, the compensation, method and unit characters, the sign, then the
        /// scaled magnitude padded to the word width, and finally the separator.
        /// </summary>
        private string CreateValueBlock(
            GsiFormatDefinition.Identification identification,
            char? identificationExtenstion, 
            GsiFormatDefinition.CompensationInfo compensationInfo,
            GsiFormatDefinition.MeasurementMethod measurementMethod,
            GsiFormatDefinition.MeasurementUnit mesaurementUnit,
            double value)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GsiFormatDefinition.GetIdentificationString(identification));

            if (identificationExtenstion.HasValue)
            {
                sb.Append(identificationExtenstion);
            }
            else
            {
                sb.Append(GsiFormatDefinition.UndefinedCodeChar);
            }

            sb.Append(GsiFormatDefinition.GetCompensationInfoChar(compensationInfo));
            sb.Append(GsiFormatDefinition.GetMeasurementMethodChar(measurementMethod));
            // The unit character comes from the parameter, while the scaling below reads the field
            // through GetPrecisition; ConvertToLine passes the field for both, so they agree.
            sb.Append(GsiFormatDefinition.GetMeasurementUnitChar(mesaurementUnit));

            // + / -
            sb.Append(GsiFormatDefinition.GetValueSign(value));

            // 2.11400000 --> 211400000
            value *= (int)Math.Pow(10, GetPrecisition(measurementUnit));

            //maximum 8*0 or 16*0
            string valueString = Math.Abs(value).ToString(DoubleFormatString, CultureInfo.InvariantCulture);

            // The "0" format string rounds to a whole number. Only the magnitude is formatted, as
            // the sign is written above. Any value that exceeds the word width is rejected here.
            // Example at 1/10 mm precision with 8 characters:
            // 12345.6789 m becomes 123456789, which has nine digits and fails.
            if (valueString.Length != NumberOfChars)
            {
                throw new ConvertException(Resources.ErrGsiValueTooLarge);
            }

            // Example at 1/10 mm precision with 16 characters: 2.114 m is scaled by 10^4 to 21140
            // and written as 0000000000021140.
            sb.Append(valueString);
            sb.Append(GsiFormatDefinition.Separator);

            return sb.ToString();
        }

        /// <summary>
        /// The "0000" pattern gives at least four digits; any result of another length, such as
        /// 12345 or -5 as "-0005", raises ConvertException.
        /// </summary>
        private string GetLineIdentificationString(int lineIdentification)
        {
            string lineIdentPattern = "0000";

            string lineIdentificationString = lineIdentification.ToString(lineIdentPattern, CultureInfo.InvariantCulture);

            if (lineIdentificationString.Length != 4)
            {
                throw new ConvertException(Resources.ErrGsiLineIdentificationTooLarge);
            }

            return lineIdentificationString;
        }

        /// <summary>
        /// The three listed units all map to meters and differ only in precision; any other unit
        /// throws NotImplementedException.
        /// </summary>
        private MeasuringUnit GetTopobaseUnit(GsiFormatDefinition.MeasurementUnit measurementUnit)
        {
            switch (measurementUnit)
            {
                case GsiFormatDefinition.MeasurementUnit.MeterMMPrecisition:
                case GsiFormatDefinition.MeasurementUnit.Meter1_10MMPrecisition:
                case GsiFormatDefinition.MeasurementUnit.Meter1_100MMPrecisition:
                    return MeasuringUnit.Meter;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Number of decimal places moved in front of the point before formatting, e.g. 1.23456 m
        /// at precision 5 becomes 123456.
        /// </summary>
        private int GetPrecisition(GsiFormatDefinition.MeasurementUnit measurementUnit)
        {
            switch (measurementUnit)
            {
                case GsiFormatDefinition.MeasurementUnit.MeterMMPrecisition:
                    return 3;

                case GsiFormatDefinition.MeasurementUnit.Meter1_10MMPrecisition:
                    return 4;

                case GsiFormatDefinition.MeasurementUnit.Meter1_100MMPrecisition:
                    return 5;

                default:
                    throw new NotImplementedException();
            }
        }
    }
}
