/*
 * Translates between the engine's integer linear unit codes and the MeasuringUnit enum in both
 * directions, and asks the engine which kind of unit a code denotes. The two switch tables mirror
 * each other except where one unit has two engine codes, in which case the reverse table picks a
 * single one. Each Try method wraps its plain converter and treats that converter's sentinel,
 * Unknown or 0, as failure. GetUnitCodeType builds a fresh engine factory, catalog and unit
 * information object on every call instead of keeping them.
 */
using Autodesk.Map.IM.CoordinateSystem.API;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
    using Autodesk.Map.IM.Data.UnitSupport;

    internal class UnitCodeConverter : IUnitCodeConverter
    {
        /// <summary>
        /// Example: 19 sets Millimeter and returns true; 3 sets Unknown and returns false.
        /// </summary>
        public bool TryConvertFromLinearLengthUnitCode(int apiSpecificLengthCode, out MeasuringUnit tbLengthUnitCode)
        {
            // An unknown code yields MeasuringUnit.Unknown, so the result is false exactly when
            // the code is not in the table below.
            tbLengthUnitCode = ConvertFromLinearLengthUnitCode(apiSpecificLengthCode);
            return (MeasuringUnit.Unknown != tbLengthUnitCode);
        }

        /// <summary>
        /// The mapping is not one-to-one: codes 48 and 20 both give Decameter, and 14 and 15 both
        /// give NauticalMile. Any code not listed, including 0, gives Unknown.
        /// </summary>
        public MeasuringUnit ConvertFromLinearLengthUnitCode(int apiSpecificLengthCode)
        {
            // Example: 7 gives Centimeter, and converting Centimeter back gives 7 again, so this
            // pair round-trips.
            switch (apiSpecificLengthCode)
            {
                case 7:
                    return MeasuringUnit.Centimeter;

                case 18:
                    return MeasuringUnit.Decimeter;

                case 8:
                    return MeasuringUnit.Kilometer;

                case 1:
                    return MeasuringUnit.Meter;

                case 19:
                    return MeasuringUnit.Millimeter;

                case 48:
                    return MeasuringUnit.Decameter;

                case 20:
                    return MeasuringUnit.Decameter;

                case 21:
                    return MeasuringUnit.Hectometer;

                case 2:
                    return MeasuringUnit.SurveyFoot;

                // The survey units have their own codes (2, 11, 9), separate from the Foot, Mile
                // and Yard cases below (4, 13, 12).
                case 11:
                    return MeasuringUnit.SurveyMile;

                case 9:
                    return MeasuringUnit.SurveyYard;

                case 4:
                    return MeasuringUnit.Foot;

                case 6:
                    return MeasuringUnit.Inch;

                case 13:
                    return MeasuringUnit.Mile;

                case 49:
                    return MeasuringUnit.Chain;

                case 50:
                    return MeasuringUnit.Link;

                case 12:
                    return MeasuringUnit.Yard;

                case 26:
                    return MeasuringUnit.BenoitChain;

                case 30:
                    return MeasuringUnit.BenoitLink;

                case 24:
                    return MeasuringUnit.ClarkeChain;

                case 5:
                    return MeasuringUnit.ClarkeFoot;

                case 28:
                    return MeasuringUnit.ClarkeLink;

                case 43:
                    return MeasuringUnit.IndianFoot;

                case 42:
                    return MeasuringUnit.IndianYard;

                case 14:
                    return MeasuringUnit.NauticalMile;

                case 15:
                    return MeasuringUnit.NauticalMile;

                case 27:
                    return MeasuringUnit.SearsChain;

                case 39:
                    return MeasuringUnit.SearsFoot;

                case 31:
                    return MeasuringUnit.SearsLink;

                case 10:
                    return MeasuringUnit.SearsYard;

                default:
                    return MeasuringUnit.Unknown;
            }
        }

        /// <summary>
        /// Example: Meter sets 1 and returns true; Unknown sets 0 and returns false.
        /// </summary>
        public bool TryConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode, out int apiSpecificLinearLengthUnitCode)
        {
            // 0 is the failure sentinel, so no unit in the table below may map to 0, and none
            // does.
            apiSpecificLinearLengthUnitCode = ConvertToLinearLengthUnitCode(tbLengthUnitCode);
            return (0 != apiSpecificLinearLengthUnitCode);
        }

        /// <summary>
        /// Returns 0 for Unknown and for any unit without an engine code. Callers must treat 0 as
        /// failure, as TryConvertToLinearLengthUnitCode does.
        /// </summary>
        public int ConvertToLinearLengthUnitCode(MeasuringUnit tbLengthUnitCode)
        {
            switch (tbLengthUnitCode)
            {
                case MeasuringUnit.Centimeter:
                    return 7;

                case MeasuringUnit.Decimeter:
                    return 18;

                case MeasuringUnit.Kilometer:
                    return 8;

                case MeasuringUnit.Meter:
                    return 1;

                case MeasuringUnit.Millimeter:
                    return 19;

                // Decameter maps to 48, so a value read from code 20 is written back as 48, not
                // 20.
                case MeasuringUnit.Decameter:
                    return 48;

                case MeasuringUnit.Hectometer:
                    return 21;

                case MeasuringUnit.Foot:
                    return 4;

                case MeasuringUnit.Mile:
                    return 13;

                case MeasuringUnit.Inch:
                    return 6;

                case MeasuringUnit.Chain:
                    return 49;

                case MeasuringUnit.Link:
                    return 50;

                case MeasuringUnit.Yard:
                    return 12;

                case MeasuringUnit.SurveyFoot:
                    return 2;

                case MeasuringUnit.SurveyMile:
                    return 11;

                case MeasuringUnit.SurveyYard:
                    return 9;

                case MeasuringUnit.BenoitChain:
                    return 26;

                case MeasuringUnit.BenoitLink:
                    return 30;

                case MeasuringUnit.ClarkeChain:
                    return 24;

                case MeasuringUnit.ClarkeFoot:
                    return 5;

                case MeasuringUnit.ClarkeLink:
                    return 28;

                case MeasuringUnit.IndianFoot:
                    return 43;

                case MeasuringUnit.IndianYard:
                    return 42;

                // NauticalMile maps to 15, so a value read from code 14 is written back as 15.
                case MeasuringUnit.NauticalMile:
                    return 15;

                case MeasuringUnit.SearsChain:
                    return 27;

                case MeasuringUnit.SearsFoot:
                    return 39;

                case MeasuringUnit.SearsLink:
                    return 31;

                case MeasuringUnit.SearsYard:
                    return 10;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Accepts any engine unit code, not only linear ones, and classifies it by querying the
        /// engine's unit information rather than the tables above.
        /// </summary>
        public MeasuringUnitType GetUnitCodeType(int apiSpecificUnitCode)
        {
            // Each engine object is wrapped in MisaLorDisposable so the using blocks dispose them
            // in reverse order, unit information, then catalog, then factory, even if GetUnitType
            // throws.
            using (var factory = new MisaLorDisposable<MgCoordinateSystemFactory>(new MgCoordinateSystemFactory()))
            using (var catalog = new MisaLorDisposable<MgCoordinateSystemCatalog>(factory.Target.GetCatalog()))
            using (var unitInfo = new MisaLorDisposable<MgCoordinateSystemUnitInformation>(catalog.Target.GetUnitInformation()))
            {
                // An engine error from GetUnitType is not caught and reaches the caller after the
                // wrappers are disposed.
                int unitType = unitInfo.Target.GetUnitType(apiSpecificUnitCode);

                switch (unitType)
                {
                    case 1:
                        return MeasuringUnitType.Angle;

                    case 2:
                        return MeasuringUnitType.Length;

                    // Any type number other than 1 or 2 is reported as Unknown rather than raising
                    // an error.
                    case 0:
                    default:
                        return MeasuringUnitType.Unknown;
                }
            }
        }
    }
}
