/*
 * Checks the survey computations that need no database by calling static correction, conversion
 * and grouping members with fixed inputs and comparing the results with values worked out by hand.
 * Angles are passed in gon, and double.MinValue marks a reading that is missing. Each test builds
 * its own values, so no state is shared and the tests can run in any order.
 */
using System;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Xunit;

namespace Autodesk.Map.IM.Modules.Survey.API.Tests
{
    /// <summary>
    /// The survey computations that need no database: tachymeter face and atmosphere corrections,
    /// unit conversion of measure values, and the observation group a measure element falls in.
    /// </summary>
    public class SurveyComputationTests
    {
        private const double Tolerance = 1e-9;

        [Fact]
        public void SecondFaceTachymeterReadingIsTurnedToFirstFaceElevation()
        {
            // The second-face zenith 290 gon becomes 400 − 290 = 110 on the first face, and 100 −
            // 110 gives the expected elevation −10. Hz 250 turns by half a circle to 250 − 200 =
            // 50, and the slope distance comes back unchanged.
            double distance = 123.4, hz = 250, v = 290;
            SurveyCorrections.CorrectTachymeterMeasure(ref distance, SurveyDistanceType.Slope, ref hz, ref v,
                SurveyVerticalAngleType.Zenith, MeasuringUnit.GonClockwise, true);

            Assert.Equal(123.4, distance);
            Assert.Equal(50, hz, 9);
            Assert.Equal(-10, v, 9);
        }

        [Fact]
        public void FirstFaceKeepsHzAndMissingReadingsStayMissing()
        {
            double distance = 10, hz = 250, v = 90;
            SurveyCorrections.CorrectTachymeterMeasure(ref distance, SurveyDistanceType.Slope, ref hz, ref v,
                SurveyVerticalAngleType.Zenith, MeasuringUnit.GonClockwise, false);
            // On the first face Hz is kept, and zenith 90 gives the elevation 100 − 90 = 10.
            Assert.Equal(250, hz, 9);
            Assert.Equal(10, v, 9);

            // Even with the second-face flag set and a nadir angle type, missing readings pass
            // through untouched rather than being turned by 200 gon.
            double missingHz = double.MinValue, missingV = double.MinValue;
            SurveyCorrections.CorrectTachymeterMeasure(ref distance, SurveyDistanceType.Slope, ref missingHz, ref missingV,
                SurveyVerticalAngleType.Nadir, MeasuringUnit.GonClockwise, true);
            Assert.Equal(double.MinValue, missingHz);
            Assert.Equal(double.MinValue, missingV);
        }

        [Fact]
        public void DistanceIsCorrectedForTemperatureAndPressureUnlessAValueIsMissing()
        {
            // At temperature 0 and pressure 1013 the distance is scaled by the ratio of the two
            // factors in the expected value. A missing temperature returns the distance unchanged.
            Assert.Equal(1000 * 1.000281950 / 1.000294335, SurveyCorrections.CorrectDistWithTempAndPress(1000, 0, 1013), 9);
            Assert.Equal(500, SurveyCorrections.CorrectDistWithTempAndPress(500, double.MinValue, 1013));
        }

        [Fact]
        public void ALengthOffsetOnASlopeDistanceWithoutVerticalAngleIsAddedUnreduced()
        {
            // With the vertical angle missing, the offset 1 is added to 100 as it stands, giving
            // 101, with no reduction by an angle.
            Assert.Equal(101, SurveyCorrections.CorrectLengthOffset(100, 1, double.MinValue, MeasuringUnit.GonClockwise, SurveyDistanceType.Slope), 9);
        }

        [Fact]
        public void StandardMeasureValuesAreConvertedByElementType()
        {
            // Standard angles are read as degrees and standard distances as metres, so 90 becomes
            // 100 gon and 1500 becomes 1.5 km. A missing value passes through, while a horizontal
            // angle value of 1 is expected to throw.
            Assert.Equal(100, SurveyConvert.StandardMeasureValueToUnit(90, SurveyMeasureElementType.Azimut, MeasuringUnit.Kilometer, MeasuringUnit.GonClockwise), 9);
            Assert.Equal(1.5, SurveyConvert.StandardMeasureValueToUnit(1500, SurveyMeasureElementType.SlopeDistance, MeasuringUnit.Kilometer, MeasuringUnit.GonClockwise), 9);
            Assert.Equal(double.MinValue, SurveyConvert.StandardMeasureValueToUnit(double.MinValue, SurveyMeasureElementType.HorizontalAngle, MeasuringUnit.Kilometer, MeasuringUnit.GonClockwise));
            Assert.Throws<ArgumentOutOfRangeException>(() =>
                SurveyConvert.StandardMeasureValueToUnit(1, SurveyMeasureElementType.HorizontalAngle, MeasuringUnit.Kilometer, MeasuringUnit.GonClockwise));
        }

        [Fact]
        public void MeasureElementsFallInTheirInstrumentsObservationGroup()
        {
            // SHz falls in the Distance group, and a key built from a measure element equals the
            // key built directly from its group with the same first value. Keys with another first
            // value or element differ, Wz maps to HeightTransformation, and an element with no
            // group, such as HorizontalAngle, throws.
            var distance = new SurveyObservationGroup.Key(7, SurveyMeasureElementType.SHz);
            Assert.Equal(SurveyObservationGroup.SurveyObservationGroupType.Distance, distance.Type);
            Assert.Equal(new SurveyObservationGroup.Key(7, SurveyObservationGroup.SurveyObservationGroupType.Distance), distance);
            Assert.NotEqual(new SurveyObservationGroup.Key(8, SurveyMeasureElementType.S1), distance);
            Assert.Equal(SurveyObservationGroup.SurveyObservationGroupType.HeightTransformation,
                new SurveyObservationGroup.Key(7, SurveyMeasureElementType.Wz).Type);
            Assert.Throws<NotSupportedException>(() => new SurveyObservationGroup.Key(7, SurveyMeasureElementType.HorizontalAngle));
        }
    }
}
