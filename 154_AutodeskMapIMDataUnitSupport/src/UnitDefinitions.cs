/*
 * Holds a fixed static catalogue of measuring units and answers lookups against it: by unit, by
 * unit type, by the single internal unit of each type, and from a length unit to its square area
 * unit. The static constructor builds int-keyed maps and caption-sorted arrays once from the
 * UNIT_DEFS, INTERNAL_UNITS and LENGTHS_AND_AREAS tables, and after that every public method only
 * reads those shared structures. Each internal unit has the value 1 in UNIT_DEFS, and the other
 * units of its type are given relative to it, such as Kilometer at 1000 against Meter at 1. The
 * direction constants are angles in radians counted counterclockwise from east, so NORTH is π/2
 * and SOUTH is 3π/2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Genuine;
using JetBrains.Annotations;
using ICsDescription=Autodesk.Map.IM.Graphic.ICsDescription;

namespace Autodesk.Map.IM.Data.UnitSupport
{
    /// <summary>
    /// Class holding information about all units supported by MisaLors Unit-Support.
    /// </summary>
    public class UnitDefinitions
    {
        #region IDs of uncommon Directions

        /// <summary>
        /// The id for an array of angle measuring units used to define north.
        /// </summary>
        public const double NORTH = Math.PI/2;

        /// <summary>
        /// The id for an array of angle measuring units used to define south.
        /// </summary>
        public const double SOUTH = 3*Math.PI/2;

        /// <summary>
        /// The id for an array of angle measuring units used to define east.
        /// </summary>
        public const double EAST = 0;

        /// <summary>
        /// The id for an array of angle measuring units used to define west.
        /// </summary>
        public const double WEST = Math.PI;

        /// <summary>
        /// The id for an array of angle measuring units used to define north east.
        /// </summary>
        public const double NORTHEAST = Math.PI/4;

        /// <summary>
        /// The id for an array of angle measuring units used to define north west.
        /// </summary>
        public const double NORTHWEST = 3*Math.PI/4;

        /// <summary>
        /// The id for an array of angle measuring units used to define south east.
        /// </summary>
        public const double SOUTHEAST = 7*Math.PI/4;

        /// <summary>
        /// The id for an array of angle measuring units used to define south west.
        /// </summary>
        public const double SOUTHWEST = 5*Math.PI/4;

        #endregion

        #region Arrays

        /// <summary>
        /// An array of all <code>MeasuringUnit</code>s
        /// </summary>
        private static readonly UnitDefinition[] UNIT_DEFS =
        {
            new UnitDefinition(MeasuringUnit.Unknown, MeasuringUnitType.Unknown, 1, string.Empty, Properties.Resources.Unknown),
            new UnitDefinition(MeasuringUnit.Angstroem, MeasuringUnitType.Length, 1.0E-10, null, false, Properties.Resources.AngstroemShortCut, Properties.Resources.Angstroem),
            new UnitDefinition(MeasuringUnit.AstronomicalUnit, MeasuringUnitType.Length, 149597870691D, null, false, Properties.Resources.AstronomicalUnitShortCut, Properties.Resources.AstronomicalUnit),
            new UnitDefinition(MeasuringUnit.BenoitChain, MeasuringUnitType.Length, 20.116782494375872, Properties.Resources.BenoitChainShortCut, Properties.Resources.BenoitChain),
            new UnitDefinition(MeasuringUnit.BenoitFoot, MeasuringUnitType.Length, 0.3047997347632708, Properties.Resources.BenoitFootShortCut, Properties.Resources.BenoitFoot),
            new UnitDefinition(MeasuringUnit.BenoitLink, MeasuringUnitType.Length, 0.20116782494375873, Properties.Resources.BenoitLinkShortCut, Properties.Resources.BenoitLink),
            new UnitDefinition(MeasuringUnit.BenoitMile, MeasuringUnitType.Length, 1609.3425995500697, Properties.Resources.BenoitMileShortCut, Properties.Resources.BenoitMile),
            new UnitDefinition(MeasuringUnit.BenoitYard, MeasuringUnitType.Length, 0.9143992042898124, Properties.Resources.BenoitYardShortCut, Properties.Resources.BenoitYard),
            new UnitDefinition(MeasuringUnit.Chain, MeasuringUnitType.Length, 20.1168, Properties.Resources.ChainShortCut, Properties.Resources.Chain),
            new UnitDefinition(MeasuringUnit.Centimeter, MeasuringUnitType.Length, 0.01, Properties.Resources.CentimeterShortCut, Properties.Resources.Centimeter),
            new UnitDefinition(MeasuringUnit.ClarkeChain, MeasuringUnitType.Length, 20.1166195164, Properties.Resources.ClarkeChainShortCut, Properties.Resources.ClarkeChain),
            new UnitDefinition(MeasuringUnit.ClarkeFoot, MeasuringUnitType.Length, 0.3047972654, Properties.Resources.ClarkeFootShortCut, Properties.Resources.ClarkeFoot),
            new UnitDefinition(MeasuringUnit.ClarkeLink, MeasuringUnitType.Length, 0.201166195164, Properties.Resources.ClarkeLinkShortCut, Properties.Resources.ClarkeLink),
            new UnitDefinition(MeasuringUnit.ClarkeMile, MeasuringUnitType.Length, 1609.329561312, Properties.Resources.ClarkeMileShortCut, Properties.Resources.ClarkeMile),
            new UnitDefinition(MeasuringUnit.ClarkeYard, MeasuringUnitType.Length, 0.9143917962, Properties.Resources.ClarkeYardShortCut, Properties.Resources.ClarkeYard),
            new UnitDefinition(MeasuringUnit.Decameter, MeasuringUnitType.Length, 10, Properties.Resources.DecameterShortCut, Properties.Resources.Decameter),
            new UnitDefinition(MeasuringUnit.Decimeter, MeasuringUnitType.Length, 0.1, Properties.Resources.DecimeterShortCut, Properties.Resources.Decimeter),
            new UnitDefinition(MeasuringUnit.Fathom, MeasuringUnitType.Length, 1.8288, Properties.Resources.FathomShortCut, Properties.Resources.Fathom),
            new UnitDefinition(MeasuringUnit.Foot, MeasuringUnitType.Length, 0.3048, Properties.Resources.FootShortCut, Properties.Resources.Foot),
            new UnitDefinition(MeasuringUnit.Furlong, MeasuringUnitType.Length, 201.168, null, false, Properties.Resources.FurlongShortCut, Properties.Resources.Furlong),
            new UnitDefinition(MeasuringUnit.Gigameter, MeasuringUnitType.Length, 1000000000, null, false, Properties.Resources.GigameterShortCut, Properties.Resources.Gigameter),
            new UnitDefinition(MeasuringUnit.Hectometer, MeasuringUnitType.Length, 100, Properties.Resources.HectometerShortCut, Properties.Resources.Hectometer),
            new UnitDefinition(MeasuringUnit.Inch, MeasuringUnitType.Length, 0.0254, Properties.Resources.InchShortCut, Properties.Resources.Inch),
            new UnitDefinition(MeasuringUnit.IndianChain, MeasuringUnitType.Length, 20.116767934848248, Properties.Resources.IndianChainShortCut, Properties.Resources.IndianChain),
            new UnitDefinition(MeasuringUnit.IndianFoot, MeasuringUnitType.Length, 0.3047995141643674, Properties.Resources.IndianFootShortCut, Properties.Resources.IndianFoot),
            new UnitDefinition(MeasuringUnit.IndianLink, MeasuringUnitType.Length, 0.2011676793484825, Properties.Resources.IndianLinkShortCut, Properties.Resources.IndianLink),
            new UnitDefinition(MeasuringUnit.IndianMile, MeasuringUnitType.Length, 1609.34143478786, Properties.Resources.IndianMileShortCut, Properties.Resources.IndianMile),
            new UnitDefinition(MeasuringUnit.IndianYard, MeasuringUnitType.Length, 0.9143985424931023, Properties.Resources.IndianYardShortCut, Properties.Resources.IndianYard),
            new UnitDefinition(MeasuringUnit.Kilometer, MeasuringUnitType.Length, 1000, Properties.Resources.KilometerShortCut, Properties.Resources.Kilometer),
            new UnitDefinition(MeasuringUnit.Lightyear, MeasuringUnitType.Length, 9460730472580800, null, false, Properties.Resources.LightyearShortCut, Properties.Resources.Lightyear),
            new UnitDefinition(MeasuringUnit.Link, MeasuringUnitType.Length, 0.201168, Properties.Resources.LinkShortCut, Properties.Resources.Link),
            new UnitDefinition(MeasuringUnit.Meter, MeasuringUnitType.Length, 1, Properties.Resources.MeterShortCut, Properties.Resources.Meter),
            new UnitDefinition(MeasuringUnit.Microfoot, MeasuringUnitType.Length, 3.048E-07, null, false, Properties.Resources.MicrofootShortCut, Properties.Resources.Microfoot),
            new UnitDefinition(MeasuringUnit.Micrometer, MeasuringUnitType.Length, 0.000001, null, false, Properties.Resources.MicrometerShortCut, Properties.Resources.Micrometer),
            new UnitDefinition(MeasuringUnit.Mile, MeasuringUnitType.Length, 1609.344, Properties.Resources.MileShortCut, Properties.Resources.Mile),
            new UnitDefinition(MeasuringUnit.Millifoot, MeasuringUnitType.Length, 0.0003048, null, false, Properties.Resources.MillifootShortCut, Properties.Resources.Millifoot),
            new UnitDefinition(MeasuringUnit.Millimeter, MeasuringUnitType.Length, 0.001, Properties.Resources.MillimeterShortCut, Properties.Resources.Millimeter),
            new UnitDefinition(MeasuringUnit.ModifiedAmericanChain, MeasuringUnitType.Length, 20.117608696977392, Properties.Resources.ModifiedAmericanChainShortCut, Properties.Resources.ModifiedAmericanChain),
            new UnitDefinition(MeasuringUnit.ModifiedAmericanFoot, MeasuringUnitType.Length, 0.304812252984506, Properties.Resources.ModifiedAmericanFootShortCut, Properties.Resources.ModifiedAmericanFoot),
            new UnitDefinition(MeasuringUnit.ModifiedAmericanLink, MeasuringUnitType.Length, 0.20117608696977393, Properties.Resources.ModifiedAmericanLinkShortCut, Properties.Resources.ModifiedAmericanLink),
            new UnitDefinition(MeasuringUnit.ModifiedAmericanMile, MeasuringUnitType.Length, 1609.4086957581915, Properties.Resources.ModifiedAmericanMileShortCut, Properties.Resources.ModifiedAmericanMile),
            new UnitDefinition(MeasuringUnit.ModifiedAmericanYard, MeasuringUnitType.Length, 0.914436758953518, Properties.Resources.ModifiedAmericanYardShortCut, Properties.Resources.ModifiedAmericanYard),
            new UnitDefinition(MeasuringUnit.Nanometer, MeasuringUnitType.Length, 1.0E-09, null, false, Properties.Resources.NanometerShortCut, Properties.Resources.Nanometer),
            new UnitDefinition(MeasuringUnit.NauticalMile, MeasuringUnitType.Length, 1852, Properties.Resources.NauticalMileShortCut, Properties.Resources.NauticalMile),
            new UnitDefinition(MeasuringUnit.NauticalMileUK, MeasuringUnitType.Length, 1853.184, Properties.Resources.NauticalMileUKShortCut, Properties.Resources.NauticalMileUK),
            new UnitDefinition(MeasuringUnit.Parsec, MeasuringUnitType.Length, 3.0856775813057E+16, null, false, Properties.Resources.ParsecShortCut, Properties.Resources.Parsec),
            new UnitDefinition(MeasuringUnit.Rod, MeasuringUnitType.Length, 5.0292, Properties.Resources.RodShortCut, Properties.Resources.Rod),
            new UnitDefinition(MeasuringUnit.SearsChain, MeasuringUnitType.Length, 20.116765121552632, Properties.Resources.SearsChainShortCut, Properties.Resources.SearsChain),
            new UnitDefinition(MeasuringUnit.SearsFoot, MeasuringUnitType.Length, 0.30479947153867626, Properties.Resources.SearsFootShortCut, Properties.Resources.SearsFoot),
            new UnitDefinition(MeasuringUnit.SearsLink, MeasuringUnitType.Length, 0.20116765121552632, Properties.Resources.SearsLinkShortCut, Properties.Resources.SearsLink),
            new UnitDefinition(MeasuringUnit.SearsMile, MeasuringUnitType.Length, 1609.3412097242106, Properties.Resources.SearsMileShortCut, Properties.Resources.SearsMile),
            new UnitDefinition(MeasuringUnit.SearsYard, MeasuringUnitType.Length, 0.9143984146160287, Properties.Resources.SearsYardShortCut, Properties.Resources.SearsYard),
            new UnitDefinition(MeasuringUnit.SurveyChain, MeasuringUnitType.Length, 20.116840233680467, Properties.Resources.SurveyChainShortCut, Properties.Resources.SurveyChain),
            new UnitDefinition(MeasuringUnit.SurveyFoot, MeasuringUnitType.Length, 0.3048006096012192, Properties.Resources.SurveyFootShortCut, Properties.Resources.SurveyFoot),
            new UnitDefinition(MeasuringUnit.SurveyLink, MeasuringUnitType.Length, 0.20116840233680466, Properties.Resources.SurveyLinkShortCut, Properties.Resources.SurveyLink),
            new UnitDefinition(MeasuringUnit.SurveyMile, MeasuringUnitType.Length, 1609.3472186944373, Properties.Resources.SurveyMileShortCut, Properties.Resources.SurveyMile),
            new UnitDefinition(MeasuringUnit.SurveyYard, MeasuringUnitType.Length, 0.9144018288036576, Properties.Resources.SurveyYardShortCut, Properties.Resources.SurveyYard),
            new UnitDefinition(MeasuringUnit.Yard, MeasuringUnitType.Length, 0.9144, Properties.Resources.YardShortCut, Properties.Resources.Yard),
            new UnitDefinition(MeasuringUnit.SquareAngstroem, MeasuringUnitType.Area, 1.0E-20, null, false, Properties.Resources.SquareAngstroemShortCut, Properties.Resources.SquareAngstroem),
            new UnitDefinition(MeasuringUnit.SquareAstronomicalUnit, MeasuringUnitType.Area, 2.2379522915281156E+22, null, false, Properties.Resources.SquareAstronomicalUnitShortCut, Properties.Resources.SquareAstronomicalUnit),
            new UnitDefinition(MeasuringUnit.SquareBenoitChain, MeasuringUnitType.Area, 404.68493792602754, Properties.Resources.SquareBenoitChainShortCut, Properties.Resources.SquareBenoitChain),
            new UnitDefinition(MeasuringUnit.SquareBenoitFoot, MeasuringUnitType.Area, 0.09290287831176025, Properties.Resources.SquareBenoitFootShortCut, Properties.Resources.SquareBenoitFoot),
            new UnitDefinition(MeasuringUnit.SquareBenoitLink, MeasuringUnitType.Area, 0.040468493792602755, Properties.Resources.SquareBenoitLinkShortCut, Properties.Resources.SquareBenoitLink),
            new UnitDefinition(MeasuringUnit.SquareBenoitMile, MeasuringUnitType.Area, 2589983.602726576, Properties.Resources.SquareBenoitMileShortCut, Properties.Resources.SquareBenoitMile),
            new UnitDefinition(MeasuringUnit.SquareBenoitYard, MeasuringUnitType.Area, 0.836125904805842, Properties.Resources.SquareBenoitYardShortCut, Properties.Resources.SquareBenoitYard),
            new UnitDefinition(MeasuringUnit.SquareChain, MeasuringUnitType.Area, 404.68564224000005, Properties.Resources.SquareChainShortCut, Properties.Resources.SquareChain),
            new UnitDefinition(MeasuringUnit.SquareCentimeter, MeasuringUnitType.Area, 0.0001, Properties.Resources.SquareCentimeterShortCut, Properties.Resources.SquareCentimeter),
            new UnitDefinition(MeasuringUnit.SquareClarkeChain, MeasuringUnitType.Area, 404.67838076760535, Properties.Resources.SquareClarkeChainShortCut, Properties.Resources.SquareClarkeChain),
            new UnitDefinition(MeasuringUnit.SquareClarkeFoot, MeasuringUnitType.Area, 0.09290137299531805, Properties.Resources.SquareClarkeFootShortCut, Properties.Resources.SquareClarkeFoot),
            new UnitDefinition(MeasuringUnit.SquareClarkeLink, MeasuringUnitType.Area, 0.040467838076760534, Properties.Resources.SquareClarkeLinkShortCut, Properties.Resources.SquareClarkeLink),
            new UnitDefinition(MeasuringUnit.SquareClarkeMile, MeasuringUnitType.Area, 2589941.636912674, Properties.Resources.SquareClarkeMileShortCut, Properties.Resources.SquareClarkeMile),
            new UnitDefinition(MeasuringUnit.SquareClarkeYard, MeasuringUnitType.Area, 0.8361123569578623, Properties.Resources.SquareClarkeYardShortCut, Properties.Resources.SquareClarkeYard),
            new UnitDefinition(MeasuringUnit.SquareDecameter, MeasuringUnitType.Area, 100, Properties.Resources.SquareDecameterShortCut, Properties.Resources.SquareDecameter),
            new UnitDefinition(MeasuringUnit.SquareDecimeter, MeasuringUnitType.Area, 0.01, Properties.Resources.SquareDecimeterShortCut, Properties.Resources.SquareDecimeter),
            new UnitDefinition(MeasuringUnit.SquareFathom, MeasuringUnitType.Area, 3.34450944, Properties.Resources.SquareFathomShortCut, Properties.Resources.SquareFathom),
            new UnitDefinition(MeasuringUnit.SquareFoot, MeasuringUnitType.Area, 0.09290304, Properties.Resources.SquareFootShortCut, Properties.Resources.SquareFoot),
            new UnitDefinition(MeasuringUnit.SquareFurlong, MeasuringUnitType.Area, 40468.564224, null, false, Properties.Resources.SquareFurlongShortCut, Properties.Resources.SquareFurlong),
            new UnitDefinition(MeasuringUnit.SquareGigameter, MeasuringUnitType.Area, 1e+18, null, false, Properties.Resources.SquareGigameterShortCut, Properties.Resources.SquareGigameter),
            new UnitDefinition(MeasuringUnit.SquareHectometer, MeasuringUnitType.Area, 10000, Properties.Resources.SquareHectometerShortCut, Properties.Resources.SquareHectometer),
            new UnitDefinition(MeasuringUnit.SquareInch, MeasuringUnitType.Area, 0.00064516, Properties.Resources.SquareInchShortCut, Properties.Resources.SquareInch),
            new UnitDefinition(MeasuringUnit.SquareIndianChain, MeasuringUnitType.Area, 404.68435214453865, Properties.Resources.SquareIndianChainShortCut, Properties.Resources.SquareIndianChain),
            new UnitDefinition(MeasuringUnit.SquareIndianFoot, MeasuringUnitType.Area, 0.0929027438348344, Properties.Resources.SquareIndianFootShortCut, Properties.Resources.SquareIndianFoot),
            new UnitDefinition(MeasuringUnit.SquareIndianLink, MeasuringUnitType.Area, 0.040468435214453875, Properties.Resources.SquareIndianLinkShortCut, Properties.Resources.SquareIndianLink),
            new UnitDefinition(MeasuringUnit.SquareIndianMile, MeasuringUnitType.Area, 2589979.853725048, Properties.Resources.SquareIndianMileShortCut, Properties.Resources.SquareIndianMile),
            new UnitDefinition(MeasuringUnit.SquareIndianYard, MeasuringUnitType.Area, 0.8361246945135098, Properties.Resources.SquareIndianYardShortCut, Properties.Resources.SquareIndianYard),
            new UnitDefinition(MeasuringUnit.SquareKilometer, MeasuringUnitType.Area, 1000000, Properties.Resources.SquareKilometerShortCut, Properties.Resources.SquareKilometer),
            new UnitDefinition(MeasuringUnit.SquareLightyear, MeasuringUnitType.Area, 8.950542107481893E+31, null, false, Properties.Resources.SquareLightyearShortCut, Properties.Resources.SquareLightyear),
            new UnitDefinition(MeasuringUnit.SquareLink, MeasuringUnitType.Area, 0.040468564224000005, Properties.Resources.SquareLinkShortCut, Properties.Resources.SquareLink),
            new UnitDefinition(MeasuringUnit.SquareMeter, MeasuringUnitType.Area, 1, Properties.Resources.SquareMeterShortCut, Properties.Resources.SquareMeter),
            new UnitDefinition(MeasuringUnit.SquareMicrofoot, MeasuringUnitType.Area, 9.290303999999998E-14, null, false, Properties.Resources.SquareMicrofootShortCut, Properties.Resources.SquareMicrofoot),
            new UnitDefinition(MeasuringUnit.SquareMicrometer, MeasuringUnitType.Area, 1E-12, null, false, Properties.Resources.SquareMicrometerShortCut, Properties.Resources.SquareMicrometer),
            new UnitDefinition(MeasuringUnit.SquareMile, MeasuringUnitType.Area, 2589988.110336, Properties.Resources.SquareMileShortCut, Properties.Resources.SquareMile),
            new UnitDefinition(MeasuringUnit.SquareMillifoot, MeasuringUnitType.Area, 9.290304E-08, null, false, Properties.Resources.SquareMillifootShortCut, Properties.Resources.SquareMillifoot),
            new UnitDefinition(MeasuringUnit.SquareMillimeter, MeasuringUnitType.Area, 1E-06, Properties.Resources.SquareMillimeterShortCut, Properties.Resources.SquareMillimeter),
            new UnitDefinition(MeasuringUnit.SquareModifiedAmericanChain, MeasuringUnitType.Area, 404.7181796847004, Properties.Resources.SquareModifiedAmericanChainShortCut, Properties.Resources.SquareModifiedAmericanChain),
            new UnitDefinition(MeasuringUnit.SquareModifiedAmericanFoot, MeasuringUnitType.Area, 0.09291050956949047, Properties.Resources.SquareModifiedAmericanFootShortCut, Properties.Resources.SquareModifiedAmericanFoot),
            new UnitDefinition(MeasuringUnit.SquareModifiedAmericanLink, MeasuringUnitType.Area, 0.04047181796847005, Properties.Resources.SquareModifiedAmericanLinkShortCut, Properties.Resources.SquareModifiedAmericanLink),
            new UnitDefinition(MeasuringUnit.SquareModifiedAmericanMile, MeasuringUnitType.Area, 2590196.349982083, Properties.Resources.SquareModifiedAmericanMileShortCut, Properties.Resources.SquareModifiedAmericanMile),
            new UnitDefinition(MeasuringUnit.SquareModifiedAmericanYard, MeasuringUnitType.Area, 0.8361945861254143, Properties.Resources.SquareModifiedAmericanYardShortCut, Properties.Resources.SquareModifiedAmericanYard),
            new UnitDefinition(MeasuringUnit.SquareNanometer, MeasuringUnitType.Area, 1E-18, null, false, Properties.Resources.SquareNanometerShortCut, Properties.Resources.SquareNanometer),
            new UnitDefinition(MeasuringUnit.SquareNauticalMile, MeasuringUnitType.Area, 3429904, Properties.Resources.SquareNauticalMileShortCut, Properties.Resources.SquareNauticalMile),
            new UnitDefinition(MeasuringUnit.SquareNauticalMileUK, MeasuringUnitType.Area, 3434290.937856, Properties.Resources.SquareNauticalMileUKShortCut, Properties.Resources.SquareNauticalMileUK),
            new UnitDefinition(MeasuringUnit.SquareParsec, MeasuringUnitType.Area, 9.521406135772595E+32, null, false, Properties.Resources.SquareParsecShortCut, Properties.Resources.SquareParsec),
            new UnitDefinition(MeasuringUnit.SquareRod, MeasuringUnitType.Area, 25.292852640000003, Properties.Resources.SquareRodShortCut, Properties.Resources.SquareRod),
            new UnitDefinition(MeasuringUnit.SquareSearsChain, MeasuringUnitType.Area, 404.68423895571647, Properties.Resources.SquareSearsChainShortCut, Properties.Resources.SquareSearsChain),
            new UnitDefinition(MeasuringUnit.SquareSearsFoot, MeasuringUnitType.Area, 0.09290271785025632, Properties.Resources.SquareSearsFootShortCut, Properties.Resources.SquareSearsFoot),
            new UnitDefinition(MeasuringUnit.SquareSearsLink, MeasuringUnitType.Area, 0.04046842389557165, Properties.Resources.SquareSearsLinkShortCut, Properties.Resources.SquareSearsLink),
            new UnitDefinition(MeasuringUnit.SquareSearsMile, MeasuringUnitType.Area, 2589979.1293165856, Properties.Resources.SquareSearsMileShortCut, Properties.Resources.SquareSearsMile),
            new UnitDefinition(MeasuringUnit.SquareSearsYard, MeasuringUnitType.Area, 0.8361244606523066, Properties.Resources.SquareSearsYardShortCut, Properties.Resources.SquareSearsYard),
            new UnitDefinition(MeasuringUnit.SquareSurveyChain, MeasuringUnitType.Area, 404.6872609874252, Properties.Resources.SquareSurveyChainShortCut, Properties.Resources.SquareSurveyChain),
            new UnitDefinition(MeasuringUnit.SquareSurveyFoot, MeasuringUnitType.Area, 0.09290341161327482, Properties.Resources.SquareSurveyFootShortCut, Properties.Resources.SquareSurveyFoot),
            new UnitDefinition(MeasuringUnit.SquareSurveyLink, MeasuringUnitType.Area, 0.04046872609874252, Properties.Resources.SquareSurveyLinkShortCut, Properties.Resources.SquareSurveyLink),
            new UnitDefinition(MeasuringUnit.SquareSurveyMile, MeasuringUnitType.Area, 2589998.470319521, Properties.Resources.SquareSurveyMileShortCut, Properties.Resources.SquareSurveyMile),
            new UnitDefinition(MeasuringUnit.SquareSurveyYard, MeasuringUnitType.Area, 0.8361307045194736, Properties.Resources.SquareSurveyYardShortCut, Properties.Resources.SquareSurveyYard),
            new UnitDefinition(MeasuringUnit.SquareYard, MeasuringUnitType.Area, 0.83612736, Properties.Resources.SquareYardShortCut, Properties.Resources.SquareYard),
            new UnitDefinition(MeasuringUnit.Acre, MeasuringUnitType.Area, 4046.8564224, Properties.Resources.AcreShortCut, Properties.Resources.Acre),
            new UnitDefinition(MeasuringUnit.DegreeClockwise, MeasuringUnitType.Angle, -0.017453292519943295, new double[] {360}, Properties.Resources.DegreeClockwiseShortCut, Properties.Resources.DegreeClockwise),
            new UnitDefinition(MeasuringUnit.DegreeCounterClockwise, MeasuringUnitType.Angle, 0.017453292519943295, new double[] {360}, Properties.Resources.DegreeCounterClockwiseShortCut, Properties.Resources.DegreeCounterClockwise),
            new UnitDefinition(MeasuringUnit.GonClockwise, MeasuringUnitType.Angle, -0.015707963267948967, new double[] {400}, Properties.Resources.GonClockwiseShortCut, Properties.Resources.GonClockwise),
            new UnitDefinition(MeasuringUnit.GonCounterClockwise, MeasuringUnitType.Angle, 0.015707963267948967, new double[] {400}, Properties.Resources.GonCounterClockwiseShortCut, Properties.Resources.GonCounterClockwise),
            new UnitDefinition(MeasuringUnit.RadianClockwise, MeasuringUnitType.Angle, -1, new double[] {6.283185307179586}, Properties.Resources.RadianClockwiseShortCut, Properties.Resources.RadianClockwise),
            new UnitDefinition(MeasuringUnit.RadianCounterClockwise, MeasuringUnitType.Angle, 1, new double[] {6.283185307179586}, Properties.Resources.RadianCounterClockwiseShortCut, Properties.Resources.RadianCounterClockwise),
            new UnitDefinition(MeasuringUnit.Celsius, MeasuringUnitType.Temperature, 1, new double[] {273.15}, Properties.Resources.CelsiusShortCut, Properties.Resources.Celsius),
            new UnitDefinition(MeasuringUnit.Fahrenheit, MeasuringUnitType.Temperature, 0.5555555555555556, new double[] {255.37222222222223}, Properties.Resources.FahrenheitShortCut, Properties.Resources.Fahrenheit),
            new UnitDefinition(MeasuringUnit.Kelvin, MeasuringUnitType.Temperature, 1, new double[] {0}, Properties.Resources.KelvinShortCut, Properties.Resources.Kelvin),
            new UnitDefinition(MeasuringUnit.Rankine, MeasuringUnitType.Temperature, 0.5555555555555556, new double[] {0}, Properties.Resources.RankineShortCut, Properties.Resources.Rankine),
            new UnitDefinition(MeasuringUnit.Dram, MeasuringUnitType.Mass, 0.001771845195312500, Properties.Resources.DramShortCut, Properties.Resources.Dram),
            new UnitDefinition(MeasuringUnit.Grain, MeasuringUnitType.Mass, 6.479891E-05, Properties.Resources.GrainShortCut, Properties.Resources.Grain),
            new UnitDefinition(MeasuringUnit.Gram, MeasuringUnitType.Mass, 0.001, Properties.Resources.GramShortCut, Properties.Resources.Gram),
            new UnitDefinition(MeasuringUnit.Kilogram, MeasuringUnitType.Mass, 1, Properties.Resources.KilogramShortCut, Properties.Resources.Kilogram),
            new UnitDefinition(MeasuringUnit.LongHundredweight, MeasuringUnitType.Mass, 50.80234544, Properties.Resources.LongHundredweightShortCut, Properties.Resources.LongHundredweight),
            new UnitDefinition(MeasuringUnit.LongTon, MeasuringUnitType.Mass, 1016.0469088, Properties.Resources.LongTonShortCut, Properties.Resources.LongTon),
            new UnitDefinition(MeasuringUnit.Ounce, MeasuringUnitType.Mass, 0.028349523125, Properties.Resources.OunceShortCut, Properties.Resources.Ounce),
            new UnitDefinition(MeasuringUnit.Pound, MeasuringUnitType.Mass, 0.45359237, Properties.Resources.PoundShortCut, Properties.Resources.Pound),
            new UnitDefinition(MeasuringUnit.ShortHundredweight, MeasuringUnitType.Mass, 45.359237, Properties.Resources.ShortHundredweightShortCut, Properties.Resources.ShortHundredweight),
            new UnitDefinition(MeasuringUnit.ShortTon, MeasuringUnitType.Mass, 907.18474, Properties.Resources.ShortTonShortCut, Properties.Resources.ShortTon),
            new UnitDefinition(MeasuringUnit.Stone, MeasuringUnitType.Mass, 6.35029318, Properties.Resources.StoneShortCut, Properties.Resources.Stone),
            new UnitDefinition(MeasuringUnit.Tonne, MeasuringUnitType.Mass, 1000, Properties.Resources.TonneShortCut, Properties.Resources.Tonne),
            new UnitDefinition(MeasuringUnit.Day, MeasuringUnitType.Time, 86400, Properties.Resources.DayShortCut, Properties.Resources.Day),
            new UnitDefinition(MeasuringUnit.Hour, MeasuringUnitType.Time, 3600, Properties.Resources.HourShortCut, Properties.Resources.Hour),
            new UnitDefinition(MeasuringUnit.JulianYear, MeasuringUnitType.Time, 31557600, Properties.Resources.JulianYearShortCut, Properties.Resources.JulianYear),
            new UnitDefinition(MeasuringUnit.MicroSecond, MeasuringUnitType.Time, 0.000001, Properties.Resources.MicroSecondShortCut, Properties.Resources.Microsecond),
            new UnitDefinition(MeasuringUnit.MilliSecond, MeasuringUnitType.Time, 0.001, Properties.Resources.MilliSecondShortCut, Properties.Resources.Millisecond),
            new UnitDefinition(MeasuringUnit.Minute, MeasuringUnitType.Time, 60, Properties.Resources.MinuteShortCut, Properties.Resources.Minute),
            new UnitDefinition(MeasuringUnit.NanoSecond, MeasuringUnitType.Time, 1.0E-09, Properties.Resources.NanoSecondShortCut, Properties.Resources.Nanosecond),
            new UnitDefinition(MeasuringUnit.Second, MeasuringUnitType.Time, 1, Properties.Resources.SecondShortCut, Properties.Resources.Second),
            new UnitDefinition(MeasuringUnit.CubicCentimeter, MeasuringUnitType.Volume, 1.0E-06, Properties.Resources.CubicCentimeterShortCut, Properties.Resources.CubicCentimeter),
            new UnitDefinition(MeasuringUnit.CubicFoot, MeasuringUnitType.Volume, 0.028316846592, Properties.Resources.CubicFootShortCut, Properties.Resources.CubicFoot),
            new UnitDefinition(MeasuringUnit.CubicInch, MeasuringUnitType.Volume, 0.00001638706400, Properties.Resources.CubicInchShortCut, Properties.Resources.CubicInch),
            new UnitDefinition(MeasuringUnit.CubicMeter, MeasuringUnitType.Volume, 1, Properties.Resources.CubicMeterShortCut, Properties.Resources.CubicMeter),
            new UnitDefinition(MeasuringUnit.CubicYard, MeasuringUnitType.Volume, 0.764554857984, Properties.Resources.CubicYardShortCut, Properties.Resources.CubicYard),
            new UnitDefinition(MeasuringUnit.Litre, MeasuringUnitType.Volume, 0.001, Properties.Resources.LitreShortCut, Properties.Resources.Litre),
            new UnitDefinition(MeasuringUnit.AcreFoot, MeasuringUnitType.Volume, 1233.48183754752, Properties.Resources.AcreFootShortCut, Properties.Resources.AcreFoot),
            new UnitDefinition(MeasuringUnit.GallonUS, MeasuringUnitType.Volume, 0.003785411784, Properties.Resources.GallonUSShortCut, Properties.Resources.GallonUS),
            new UnitDefinition(MeasuringUnit.GallonUK, MeasuringUnitType.Volume, 0.00454609, Properties.Resources.GallonUKShortCut, Properties.Resources.GallonUK),
            new UnitDefinition(MeasuringUnit.Kilovolt, MeasuringUnitType.Voltage, 1000, Properties.Resources.KilovoltShortCut, Properties.Resources.Kilovolt),
            new UnitDefinition(MeasuringUnit.Millivolt, MeasuringUnitType.Voltage, 0.001, Properties.Resources.MillivoltShortCut, Properties.Resources.Millivolt),
            new UnitDefinition(MeasuringUnit.Volt, MeasuringUnitType.Voltage, 1, Properties.Resources.VoltShortCut, Properties.Resources.Volt),
            new UnitDefinition(MeasuringUnit.Bar, MeasuringUnitType.Pressure, 100000, Properties.Resources.BarShortCut, Properties.Resources.Bar),
            new UnitDefinition(MeasuringUnit.Hectopascal, MeasuringUnitType.Pressure, 100, Properties.Resources.HectopascalShortCut, Properties.Resources.Hectopascal),
            new UnitDefinition(MeasuringUnit.InchMercury, MeasuringUnitType.Pressure, 3386.3881578947367, Properties.Resources.InchMercuryShortCut, Properties.Resources.InchMercury),
            new UnitDefinition(MeasuringUnit.Kilopascal, MeasuringUnitType.Pressure, 1000, Properties.Resources.KilopascalShortCut, Properties.Resources.Kilopascal),
            new UnitDefinition(MeasuringUnit.Pascal, MeasuringUnitType.Pressure, 1, Properties.Resources.PascalShortCut, Properties.Resources.Pascal),
            new UnitDefinition(MeasuringUnit.Psi, MeasuringUnitType.Pressure, 6894.757293168362, Properties.Resources.PsiShortCut, Properties.Resources.Psi),
            new UnitDefinition(MeasuringUnit.StandardAtmosphere, MeasuringUnitType.Pressure, 101325, Properties.Resources.StandardAtmosphereShortCut, Properties.Resources.StandardAtmosphere),
            new UnitDefinition(MeasuringUnit.TechnicalAtmosphere, MeasuringUnitType.Pressure, 98066.5, Properties.Resources.TechnicalAtmosphereShortCut, Properties.Resources.TechnicalAtmosphere),
            new UnitDefinition(MeasuringUnit.Torr, MeasuringUnitType.Pressure, 133.32236842105263, Properties.Resources.TorrShortCut, Properties.Resources.Torr),
            new UnitDefinition(MeasuringUnit.Psf, MeasuringUnitType.Pressure, 47.880258980335846, Properties.Resources.PsfShortCut, Properties.Resources.Psf),
            new UnitDefinition(MeasuringUnit.Ampere, MeasuringUnitType.Current, 1, Properties.Resources.AmpereShortCut, Properties.Resources.Ampere),
            new UnitDefinition(MeasuringUnit.MilliAmpere, MeasuringUnitType.Current, 0.001, Properties.Resources.MilliAmpereShortCut, Properties.Resources.MilliAmpere),
            new UnitDefinition(MeasuringUnit.KiloAmpere, MeasuringUnitType.Current, 1000, Properties.Resources.KiloAmpereShortCut, Properties.Resources.KiloAmpere),
            new UnitDefinition(MeasuringUnit.Gigawatt, MeasuringUnitType.Power, 1000000000, Properties.Resources.GigaWattShortCut, Properties.Resources.GigaWatt),
            new UnitDefinition(MeasuringUnit.Kilovoltampere, MeasuringUnitType.Power, 1000, Properties.Resources.KiloVoltAmpereShortCut, Properties.Resources.KiloVoltAmpere),
            new UnitDefinition(MeasuringUnit.Kilovoltamperereactive, MeasuringUnitType.Power, 1000, Properties.Resources.KiloVoltAmpereReactiveShortCut, Properties.Resources.KiloVoltAmpereReactive),
            new UnitDefinition(MeasuringUnit.Kilowatt, MeasuringUnitType.Power, 1000, Properties.Resources.KiloWattShortCut, Properties.Resources.KiloWatt),
            new UnitDefinition(MeasuringUnit.Megawatt, MeasuringUnitType.Power, 1000000, Properties.Resources.MegaWattShortCut, Properties.Resources.MegaWatt),
            new UnitDefinition(MeasuringUnit.Milliwatt, MeasuringUnitType.Power, 0.001, Properties.Resources.MilliWattShortCut, Properties.Resources.MilliWatt),
            new UnitDefinition(MeasuringUnit.Voltampere, MeasuringUnitType.Power, 1, Properties.Resources.VoltAmpereShortCut, Properties.Resources.VoltAmpere),
            new UnitDefinition(MeasuringUnit.Voltamperereactive, MeasuringUnitType.Power, 1, Properties.Resources.VoltAmpereReactiveShortCut, Properties.Resources.VoltAmpereReactive),
            new UnitDefinition(MeasuringUnit.Watt, MeasuringUnitType.Power, 1, Properties.Resources.WattShortCut, Properties.Resources.Watt),
            new UnitDefinition(MeasuringUnit.TonOfRefrigerationInternationalTable, MeasuringUnitType.Power, 3516.8528420666667, Properties.Resources.TonOfRefrigerationInternationalTableShortCut, Properties.Resources.TonOfRefrigerationInternationalTable),
            new UnitDefinition(MeasuringUnit.TonOfRefrigeration59DegreeFahrenheit, MeasuringUnitType.Power, 3516.013333333334, Properties.Resources.TonOfRefrigeration59DegreeFahrenheitShortCut, Properties.Resources.TonOfRefrigeration59DegreeFahrenheit),
            new UnitDefinition(MeasuringUnit.HorsepowerElectrical, MeasuringUnitType.Power, 746.0, Properties.Resources.HorsepowerElectricalShortCut, Properties.Resources.HorsepowerElectrical),
            new UnitDefinition(MeasuringUnit.HorsepowerMetric, MeasuringUnitType.Power, 735.49875, Properties.Resources.HorsepowerMetricShortCut, Properties.Resources.HorsepowerMetric),
            new UnitDefinition(MeasuringUnit.Gigajoule, MeasuringUnitType.Energy, 1000000000, Properties.Resources.GigaJouleShortCut, Properties.Resources.GigaJoule),
            new UnitDefinition(MeasuringUnit.Gigawatthour, MeasuringUnitType.Energy, 3600000000000, Properties.Resources.GigaWattHourShortCut, Properties.Resources.GigaWattHour),
            new UnitDefinition(MeasuringUnit.Kilojoule, MeasuringUnitType.Energy, 1000, Properties.Resources.KiloJouleShortCut, Properties.Resources.KiloJoule),
            new UnitDefinition(MeasuringUnit.Kilowatthour, MeasuringUnitType.Energy, 3600000, Properties.Resources.KiloWattHourShortCut, Properties.Resources.KiloWattHour),
            new UnitDefinition(MeasuringUnit.Joule, MeasuringUnitType.Energy, 1, Properties.Resources.JouleShortCut, Properties.Resources.Joule),
            new UnitDefinition(MeasuringUnit.Megajoule, MeasuringUnitType.Energy, 1000000, Properties.Resources.MegaJouleShortCut, Properties.Resources.MegaJoule),
            new UnitDefinition(MeasuringUnit.Megawatthour, MeasuringUnitType.Energy, 3600000000, Properties.Resources.MegaWattHourShortCut, Properties.Resources.MegaWattHour),
            new UnitDefinition(MeasuringUnit.Millijoule, MeasuringUnitType.Energy, 0.001, Properties.Resources.MilliJouleShortCut, Properties.Resources.MilliJoule),
            new UnitDefinition(MeasuringUnit.Watthour, MeasuringUnitType.Energy, 3600, Properties.Resources.WattHourShortCut, Properties.Resources.WattHour),
            new UnitDefinition(MeasuringUnit.BritishThermalUnitInternationalTable, MeasuringUnitType.Energy, 1055.05585262, Properties.Resources.BritishThermalUnitInternationalTableShortCut, Properties.Resources.BritishThermalUnitInternationalTable),
            new UnitDefinition(MeasuringUnit.BritishThermalUnit59DegreeFahrenheit, MeasuringUnitType.Energy, 1054.804, Properties.Resources.BritishThermalUnit59DegreeFahrenheitShortCut, Properties.Resources.BritishThermalUnit59DegreeFahrenheit),
            new UnitDefinition(MeasuringUnit.ThermInternationalTable, MeasuringUnitType.Energy, 105505585.262, Properties.Resources.ThermInternationalTableShortCut, Properties.Resources.ThermInternationalTable),
            new UnitDefinition(MeasuringUnit.Therm59DegreeFahrenheit, MeasuringUnitType.Energy, 105480400, Properties.Resources.Therm59DegreeFahrenheitShortCut, Properties.Resources.Therm59DegreeFahrenheit),
            new UnitDefinition(MeasuringUnit.Gigaohm, MeasuringUnitType.Resistance, 1000000000, Properties.Resources.GigaOhmShortCut, Properties.Resources.GigaOhm),
            new UnitDefinition(MeasuringUnit.Kiloohm, MeasuringUnitType.Resistance, 1000, Properties.Resources.KiloOhmShortCut, Properties.Resources.KiloOhm),
            new UnitDefinition(MeasuringUnit.Megaohm, MeasuringUnitType.Resistance, 1000000, Properties.Resources.MegaOhmShortCut, Properties.Resources.MegaOhm),
            new UnitDefinition(MeasuringUnit.Milliohm, MeasuringUnitType.Resistance, 0.001, Properties.Resources.MilliOhmShortCut, Properties.Resources.MilliOhm),
            new UnitDefinition(MeasuringUnit.Ohm, MeasuringUnitType.Resistance, 1, Properties.Resources.OhmShortCut, Properties.Resources.Ohm),
            new UnitDefinition(MeasuringUnit.Kilosiemens, MeasuringUnitType.Conductivity, 1000, Properties.Resources.KiloSiemensShortCut, Properties.Resources.KiloSiemens),
            new UnitDefinition(MeasuringUnit.Millisiemens, MeasuringUnitType.Conductivity, 0.001, Properties.Resources.MilliSiemensShortCut, Properties.Resources.MilliSiemens),
            new UnitDefinition(MeasuringUnit.Siemens, MeasuringUnitType.Conductivity, 1, Properties.Resources.SiemensShortCut, Properties.Resources.Siemens),
            new UnitDefinition(MeasuringUnit.Amperehour, MeasuringUnitType.Charge, 3600, Properties.Resources.AmpereHourShortCut, Properties.Resources.AmpereHour),
            new UnitDefinition(MeasuringUnit.Coulomb, MeasuringUnitType.Charge, 1, Properties.Resources.CoulombShortCut, Properties.Resources.Coulomb),
            new UnitDefinition(MeasuringUnit.Kilocoulomb, MeasuringUnitType.Charge, 1000, Properties.Resources.KiloCoulombShortCut, Properties.Resources.KiloCoulomb),
            new UnitDefinition(MeasuringUnit.Milliamperehour, MeasuringUnitType.Charge, 3.6, Properties.Resources.MilliAmpereHourShortCut, Properties.Resources.MilliAmpereHour),
            new UnitDefinition(MeasuringUnit.Millicoulomb, MeasuringUnitType.Charge, 0.001, Properties.Resources.MilliCoulombShortCut, Properties.Resources.MilliCoulomb),
            new UnitDefinition(MeasuringUnit.Farad, MeasuringUnitType.Capacitance, 1, Properties.Resources.FaradShortCut, Properties.Resources.Farad),
            new UnitDefinition(MeasuringUnit.Microfarad, MeasuringUnitType.Capacitance, 0.000001, Properties.Resources.MicroFaradShortCut, Properties.Resources.MicroFarad),
            new UnitDefinition(MeasuringUnit.Millifarad, MeasuringUnitType.Capacitance, 0.001, Properties.Resources.MilliFaradShortCut, Properties.Resources.MilliFarad),
            new UnitDefinition(MeasuringUnit.Nanofarad, MeasuringUnitType.Capacitance, 0.000000001, Properties.Resources.NanoFaradShortCut, Properties.Resources.NanoFarad),
            new UnitDefinition(MeasuringUnit.Picofarad, MeasuringUnitType.Capacitance, 0.000000000001, Properties.Resources.PicoFaradShortCut, Properties.Resources.PicoFarad),
            new UnitDefinition(MeasuringUnit.Henry, MeasuringUnitType.Inductance, 1, Properties.Resources.HenryShortCut, Properties.Resources.Henry),
            new UnitDefinition(MeasuringUnit.Microhenry, MeasuringUnitType.Inductance, 0.000001, Properties.Resources.MicroHenryShortCut, Properties.Resources.MicroHenry),
            new UnitDefinition(MeasuringUnit.Millihenry, MeasuringUnitType.Inductance, 0.001, Properties.Resources.MilliHenryShortCut, Properties.Resources.MilliHenry),
            new UnitDefinition(MeasuringUnit.Nanohenry, MeasuringUnitType.Inductance, 0.000000001, Properties.Resources.NanoHenryShortCut, Properties.Resources.NanoHenry),
            new UnitDefinition(MeasuringUnit.Dyne, MeasuringUnitType.Force, 0.00001, Properties.Resources.DyneShortCut, Properties.Resources.Dyne),
            new UnitDefinition(MeasuringUnit.Kilopond, MeasuringUnitType.Force, 9.80665, Properties.Resources.KilopondShortCut, Properties.Resources.Kilopond),
            new UnitDefinition(MeasuringUnit.Newton, MeasuringUnitType.Force, 1, Properties.Resources.NewtonShortCut, Properties.Resources.Newton),
            new UnitDefinition(MeasuringUnit.PoundForce, MeasuringUnitType.Force, 4.448221615260500, Properties.Resources.PoundForceShortCut, Properties.Resources.PoundForce),
            new UnitDefinition(MeasuringUnit.Poundal, MeasuringUnitType.Force, 0.138254954376, Properties.Resources.PoundalShortCut, Properties.Resources.Poundal),
            new UnitDefinition(MeasuringUnit.OhmPer1000Foot, MeasuringUnitType.ResistancePerLength, 0.0032808398950131233, Properties.Resources.OhmPer1000FootShortCut, Properties.Resources.OhmPer1000Foot),
            new UnitDefinition(MeasuringUnit.OhmPer1000Yard, MeasuringUnitType.ResistancePerLength, 0.0010936132983377078, Properties.Resources.OhmPer1000YardShortCut, Properties.Resources.OhmPer1000Yard),
            new UnitDefinition(MeasuringUnit.OhmPerFoot, MeasuringUnitType.ResistancePerLength, 3.28083989501312300, Properties.Resources.OhmPerFootShortCut, Properties.Resources.OhmPerFoot),
            new UnitDefinition(MeasuringUnit.OhmPerKilometer, MeasuringUnitType.ResistancePerLength, 0.001, Properties.Resources.OhmPerKilometerShortCut, Properties.Resources.OhmPerKilometer),
            new UnitDefinition(MeasuringUnit.OhmPerMeter, MeasuringUnitType.ResistancePerLength, 1, Properties.Resources.OhmPerMeterShortCut, Properties.Resources.OhmPerMeter),
            new UnitDefinition(MeasuringUnit.OhmPerMile, MeasuringUnitType.ResistancePerLength, 0.0006213711922373339, Properties.Resources.OhmPerMileShortCut, Properties.Resources.OhmPerMile),
            new UnitDefinition(MeasuringUnit.NewtonPerMeter, MeasuringUnitType.ForcePerLength, 1, Properties.Resources.NewtonPerMeterShortCut, Properties.Resources.NewtonPerMeter),
            new UnitDefinition(MeasuringUnit.PoundForcePerFoot, MeasuringUnitType.ForcePerLength, 14.593902937206362, Properties.Resources.PoundForcePerFootShortCut, Properties.Resources.PoundForcePerFoot),
            new UnitDefinition(MeasuringUnit.NewtonPerKilometer, MeasuringUnitType.ForcePerLength, 0.001, Properties.Resources.NewtonPerKilometerShortCut, Properties.Resources.NewtonPerKilometer),
            new UnitDefinition(MeasuringUnit.PoundForcePer1000Foot, MeasuringUnitType.ForcePerLength, 0.014593902937206363, Properties.Resources.PoundForcePer1000FootShortCut, Properties.Resources.PoundForcePer1000Foot),
            new UnitDefinition(MeasuringUnit.PoundForcePer1000Yard, MeasuringUnitType.ForcePerLength, 0.004864634312402121, Properties.Resources.PoundForcePer1000YardShortCut, Properties.Resources.PoundForcePer1000Yard),
            new UnitDefinition(MeasuringUnit.PoundForcePerMile, MeasuringUnitType.ForcePerLength, 0.0027639967684102962, Properties.Resources.PoundForcePerMileShortCut, Properties.Resources.PoundForcePerMile),
            new UnitDefinition(MeasuringUnit.KilogramPerKilometer, MeasuringUnitType.MassPerLength, 0.001, Properties.Resources.KilogramPerKilometerShortCut, Properties.Resources.KilogramPerKilometer),
            new UnitDefinition(MeasuringUnit.KilogramPerMeter, MeasuringUnitType.MassPerLength, 1, Properties.Resources.KilogramPerMeterShortCut, Properties.Resources.KilogramPerMeter),
            new UnitDefinition(MeasuringUnit.PoundPerFoot, MeasuringUnitType.MassPerLength, 1.4881639435695537, Properties.Resources.PoundPerFootShortCut, Properties.Resources.PoundPerFoot),
            new UnitDefinition(MeasuringUnit.PoundPer1000Foot, MeasuringUnitType.MassPerLength, 0.001488163943569554, Properties.Resources.PoundPer1000FootShortCut, Properties.Resources.PoundPer1000Foot),
            new UnitDefinition(MeasuringUnit.PoundPer1000Yard, MeasuringUnitType.MassPerLength, 0.000496054647856518, Properties.Resources.PoundPer1000YardShortCut, Properties.Resources.PoundPer1000Yard),
            new UnitDefinition(MeasuringUnit.PoundPerMile, MeasuringUnitType.MassPerLength, 0.00028184923173665794, Properties.Resources.PoundPerMileShortCut, Properties.Resources.PoundPerMile),
            new UnitDefinition(MeasuringUnit.NewtonMeter, MeasuringUnitType.Torque, 1, Properties.Resources.NewtonMeterShortCut, Properties.Resources.NewtonMeter),
            new UnitDefinition(MeasuringUnit.KilogramForceMeter, MeasuringUnitType.Torque, 9.80665, Properties.Resources.KilogramForceMeterShortCut, Properties.Resources.KilogramForceMeter),
            new UnitDefinition(MeasuringUnit.FootPoundForce, MeasuringUnitType.Torque, 1.3558179483314003, Properties.Resources.FootPoundForceShortCut, Properties.Resources.FootPoundForce),
            new UnitDefinition(MeasuringUnit.InchPoundForce, MeasuringUnitType.Torque, 0.1129848290276167, Properties.Resources.InchPoundForceShortCut, Properties.Resources.InchPoundForce),
        };

        /// <summary>
        /// Map containing length and corresponding area measuring unit.
        /// </summary>
        private static readonly KeyValuePair<MeasuringUnit, MeasuringUnit>[] LENGTHS_AND_AREAS =
        {
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Angstroem, MeasuringUnit.SquareAngstroem),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.AstronomicalUnit, MeasuringUnit.SquareAstronomicalUnit),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Centimeter, MeasuringUnit.SquareCentimeter),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Decameter, MeasuringUnit.SquareDecameter),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Decimeter, MeasuringUnit.SquareDecimeter),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Foot, MeasuringUnit.SquareFoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Gigameter, MeasuringUnit.SquareGigameter),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Hectometer, MeasuringUnit.SquareHectometer),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Inch, MeasuringUnit.SquareInch),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Kilometer, MeasuringUnit.SquareKilometer),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Lightyear, MeasuringUnit.SquareLightyear),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Meter, MeasuringUnit.SquareMeter),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Microfoot, MeasuringUnit.SquareMicrofoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Micrometer, MeasuringUnit.SquareMicrometer),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Mile, MeasuringUnit.SquareMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Millimeter, MeasuringUnit.SquareMillimeter),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Millifoot, MeasuringUnit.SquareMillifoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Nanometer, MeasuringUnit.SquareNanometer),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Parsec, MeasuringUnit.SquareParsec),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Yard, MeasuringUnit.SquareYard),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.BenoitChain, MeasuringUnit.SquareBenoitChain),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.BenoitFoot, MeasuringUnit.SquareBenoitFoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.BenoitLink, MeasuringUnit.SquareBenoitLink),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.BenoitMile, MeasuringUnit.SquareBenoitMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.BenoitYard, MeasuringUnit.SquareBenoitYard),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Chain, MeasuringUnit.SquareChain),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ClarkeChain, MeasuringUnit.SquareClarkeChain),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ClarkeFoot, MeasuringUnit.SquareClarkeFoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ClarkeLink, MeasuringUnit.SquareClarkeLink),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ClarkeMile, MeasuringUnit.SquareClarkeMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ClarkeYard, MeasuringUnit.SquareClarkeYard),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Fathom, MeasuringUnit.SquareFathom),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Furlong, MeasuringUnit.SquareFurlong),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.IndianChain, MeasuringUnit.SquareIndianChain),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.IndianFoot, MeasuringUnit.SquareIndianFoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.IndianLink, MeasuringUnit.SquareIndianLink),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.IndianMile, MeasuringUnit.SquareIndianMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.IndianYard, MeasuringUnit.SquareIndianYard),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Link, MeasuringUnit.SquareLink),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ModifiedAmericanChain, MeasuringUnit.SquareModifiedAmericanChain),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ModifiedAmericanFoot, MeasuringUnit.SquareModifiedAmericanFoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ModifiedAmericanLink, MeasuringUnit.SquareModifiedAmericanLink),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ModifiedAmericanMile, MeasuringUnit.SquareModifiedAmericanMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.ModifiedAmericanYard, MeasuringUnit.SquareModifiedAmericanYard),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.NauticalMile, MeasuringUnit.SquareNauticalMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.NauticalMileUK, MeasuringUnit.SquareNauticalMileUK),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.Rod, MeasuringUnit.SquareRod),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SearsChain, MeasuringUnit.SquareSearsChain),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SearsFoot, MeasuringUnit.SquareSearsFoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SearsLink, MeasuringUnit.SquareSearsLink),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SearsMile, MeasuringUnit.SquareSearsMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SearsYard, MeasuringUnit.SquareSearsYard),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SurveyChain, MeasuringUnit.SquareSurveyChain),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SurveyFoot, MeasuringUnit.SquareSurveyFoot),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SurveyLink, MeasuringUnit.SquareSurveyLink),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SurveyMile, MeasuringUnit.SquareSurveyMile),
			new KeyValuePair<MeasuringUnit, MeasuringUnit>(MeasuringUnit.SurveyYard, MeasuringUnit.SquareSurveyYard),
        };

        /// <summary>
        /// An array of all condered internal additional types.
        /// </summary>
        private static readonly MeasuringUnit[] INTERNAL_UNITS =
        {
            //Length
            MeasuringUnit.Meter,
            //Area
            MeasuringUnit.SquareMeter,
            //Angle
            MeasuringUnit.RadianCounterClockwise,
            //Temparature
            MeasuringUnit.Kelvin,
            //Mass
            MeasuringUnit.Kilogram,
            //Time
            MeasuringUnit.Second,
            //Volume
            MeasuringUnit.CubicMeter,
            //Voltage
            MeasuringUnit.Volt,
            //Pressure
            MeasuringUnit.Pascal,
            //Current
            MeasuringUnit.Ampere,
            //Power
            MeasuringUnit.Watt,
            //Energy
            MeasuringUnit.Joule,
            //Resistance
            MeasuringUnit.Ohm,
            //Conductance
            MeasuringUnit.Siemens,
            //Charge
            MeasuringUnit.Coulomb,
            //Capacitance
            MeasuringUnit.Farad,
            //Inductance
            MeasuringUnit.Henry,
            //Force
            MeasuringUnit.Newton,
            //Resistance per Length
            MeasuringUnit.OhmPerMeter,
            //Force per Length
            MeasuringUnit.NewtonPerMeter,
            //Mass per Length
            MeasuringUnit.KilogramPerMeter,
            //Torque
            MeasuringUnit.NewtonMeter
        };

        /// <summary>
        /// Map containing the extra measuring units of line and area measurement systems.
        /// </summary>
        [Obsolete("Only used in obsolete methods.", true)]
        private static readonly KeyValuePair<string, MeasuringUnit>[] SRID_LENGTH_UNITS =
        {
			new KeyValuePair<string, MeasuringUnit>("centimeter", MeasuringUnit.Centimeter),
			new KeyValuePair<string, MeasuringUnit>("chain", MeasuringUnit.Chain),
			new KeyValuePair<string, MeasuringUnit>("chain (benoit)", MeasuringUnit.BenoitChain),
			new KeyValuePair<string, MeasuringUnit>("chain (sears)", MeasuringUnit.SearsChain),
			new KeyValuePair<string, MeasuringUnit>("clarke's foot", MeasuringUnit.ClarkeFoot),
			new KeyValuePair<string, MeasuringUnit>("fathom", MeasuringUnit.Fathom),
			new KeyValuePair<string, MeasuringUnit>("foot (international)", MeasuringUnit.Foot),
			new KeyValuePair<string, MeasuringUnit>("inch", MeasuringUnit.Inch),
			new KeyValuePair<string, MeasuringUnit>("indian foot", MeasuringUnit.IndianFoot),
			new KeyValuePair<string, MeasuringUnit>("kilometer", MeasuringUnit.Kilometer),
			new KeyValuePair<string, MeasuringUnit>("link", MeasuringUnit.Link),
			new KeyValuePair<string, MeasuringUnit>("link (benoit)", MeasuringUnit.BenoitLink),
			new KeyValuePair<string, MeasuringUnit>("link (sears)", MeasuringUnit.SearsLink),
			new KeyValuePair<string, MeasuringUnit>("meter", MeasuringUnit.Meter),
			new KeyValuePair<string, MeasuringUnit>("mile", MeasuringUnit.Mile),
			new KeyValuePair<string, MeasuringUnit>("millimeter", MeasuringUnit.Millimeter),
			new KeyValuePair<string, MeasuringUnit>("modified american foot", MeasuringUnit.ModifiedAmericanFoot),
			new KeyValuePair<string, MeasuringUnit>("nautical mile", MeasuringUnit.NauticalMile),
			new KeyValuePair<string, MeasuringUnit>("nautical mile (uk)", MeasuringUnit.NauticalMileUK),
			new KeyValuePair<string, MeasuringUnit>("rod", MeasuringUnit.Rod),
			new KeyValuePair<string, MeasuringUnit>("u.s. foot", MeasuringUnit.SurveyFoot),
			new KeyValuePair<string, MeasuringUnit>("yard", MeasuringUnit.Yard),
			new KeyValuePair<string, MeasuringUnit>("yard (indian)", MeasuringUnit.IndianYard),
			new KeyValuePair<string, MeasuringUnit>("yard (sears)", MeasuringUnit.SearsYard),
		};

        #endregion

        #region Maps

        /// <summary>
        /// A map mapping unit's IDs to types.
        /// </summary>
        private static readonly HashMap<int, UnitDefinition>
            UNIT_TO_DEFINITION;

        /// <summary>
        /// A map mapping unit types to units.
        /// </summary>
        private static readonly HashMap<int, UnitDefinition[]>
            TYPE_TO_DEFINITIONS;

        /// <summary>
        /// A map mapping unit types to units.
        /// </summary>
        private static readonly HashMap<int, UnitDefinition>
            TYPE_TO_INTERNAL;

        /// <summary>
        /// A map mapping lenth unit types to area unit types.
        /// </summary>
        private static readonly HashMap<int, UnitDefinition>
            LENGTH_UNIT_TO_AREA_UNIT;

        #endregion

        #region Collections

        /// <summary>
        /// An array with all UnitDefinitions sorted by their caption.
        /// </summary>
        private static readonly UnitDefinition[]
            SORTED_UNIT_DEFS;

        #endregion

        /// <summary>
        /// Runs once, before the class is first used, and builds every lookup structure from the
        /// static tables. The order of the steps matters. UNIT_TO_DEFINITION must be filled before
        /// the internal-unit loop and before UnitDef is called for the length/area pairs, because
        /// both of them read it. A unit named in LENGTHS_AND_AREAS but missing from UNIT_DEFS makes
        /// UnitDef throw here. An exception that escapes a static constructor surfaces as
        /// TypeInitializationException, and the type then stays unusable for the rest of the
        /// process.
        /// </summary>
        static UnitDefinitions()
        {
            // Keyed by the integer value of each MeasuringUnit and sized to hold the whole table
            // at once. Each unit must appear only once in UNIT_DEFS, because a second entry for
            // the same unit would land on the same key. This map backs UnitDef, IsInternalUnit and
            // the Unknown branch of GetAreaUnitDef, and the rest of the constructor relies on it.
            UNIT_TO_DEFINITION = new HashMap<int, UnitDefinition>(
                UNIT_DEFS.Length,
                Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance
                );

            // Temporary grouping of definitions by the integer value of their MeasuringUnitType.
            // The collecting manipulator gathers every value added under one key into a List, so
            // several units can share a type. The initial capacity uses INTERNAL_UNITS.Length
            // because that table names one unit per type, which is roughly the number of groups;
            // the Unknown type forms one extra group. This grouping exists only inside the
            // constructor and is discarded once the sorted arrays are built.
            MultiHashMap
                <int, UnitDefinition, List<UnitDefinition>>
                typeToDefs = new MultiHashMap
                    <int, UnitDefinition, List<UnitDefinition>>(
                    INTERNAL_UNITS.Length,
                    CollectingListManipulator<UnitDefinition>.Instance
                    );

            // Walks UNIT_DEFS in table order, so before sorting each type's list holds its units
            // in the order they are written above. For Length, that list starts with Angstroem,
            // AstronomicalUnit and BenoitChain. Both maps are filled in this one pass, so every
            // definition is indexed by unit and grouped by type exactly once.
            foreach (UnitDefinition def in UNIT_DEFS)
            {
                // Indexes each definition by its unit for the single-unit lookups. The cast to int
                // matches the map's key type and every later TryGetValue call, which casts the
                // same way.
                UNIT_TO_DEFINITION.Add((int) def.Unit, def);
                // Appends the same definition to the group for its type. The Unknown entry goes
                // into a group of its own under MeasuringUnitType.Unknown, which is why
                // UnitDefs(MeasuringUnitType.Unknown) later succeeds and returns one element
                // instead of throwing.
                typeToDefs.AddValue((int) def.UnitType, def);
            }

            // Final per-type map that holds an exact-size, sorted array for each type found in
            // UNIT_DEFS. Only types that actually occur in the table get a key, so a type with no
            // entries makes UnitDefs(MeasuringUnitType) throw.
            TYPE_TO_DEFINITIONS = new HashMap<int, UnitDefinition[]>(
                INTERNAL_UNITS.Length,
                Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance
                );

            // One comparer instance, the caption comparer nested in UnitDefinition, orders both
            // the per-type arrays and the global sorted array. As a result, a type's units appear
            // in the same relative order in UnitDefs(type) as they do in SortedUnitDefs().
            IComparer<UnitDefinition>
                comparer = new UnitDefinition.DefaultCaptionComparer();

            // Each entry pairs an integer type key with the collection of all definitions
            // collected for that type. The loop runs once per distinct type in UNIT_DEFS,
            // including Unknown.
            foreach (
                KeyValuePair<int, ICollection<UnitDefinition>>
                    kvp in typeToDefs
                )
            {
                // The array is sized from the collected count, so it holds exactly the group's
                // members with no empty slots. Pressure, for example, gets ten elements, from Bar
                // to Psf.
                UnitDefinition[]
                    defs = new UnitDefinition[kvp.Value.Count];
                // Copies the group out of the grouping collection, so the sort below works on a
                // plain array that the final map then keeps.
                kvp.Value.CopyTo(defs, 0);
                // Sorting here, once per type, means every later call to UnitDefs(type) returns an
                // already ordered view and never sorts again.
                Array.Sort(defs, comparer);
                // Stores the sorted array under the same integer type key the grouping used. The
                // temporary typeToDefs is not kept after the constructor finishes.
                TYPE_TO_DEFINITIONS.Add(kvp.Key, defs);
            }

            // A separate copy is sorted so that UNIT_DEFS keeps its written order. UnitDefs()
            // therefore returns the table order starting with Unknown, while SortedUnitDefs()
            // returns caption order.
            SORTED_UNIT_DEFS = new UnitDefinition[UNIT_DEFS.Length];
            UNIT_DEFS.CopyTo(SORTED_UNIT_DEFS, 0);
            // Uses the same comparer as the per-type arrays. The Unknown entry ends up wherever
            // its caption sorts, not necessarily first.
            Array.Sort(SORTED_UNIT_DEFS, comparer);

            // Maps each type to its single internal unit. The capacity is taken from the number of
            // types just built, which is one more than needed, because the Unknown type gets no
            // internal entry.
            TYPE_TO_INTERNAL = new HashMap<int, UnitDefinition>(
                TYPE_TO_DEFINITIONS.Count,
                Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int32EqualityComparer.Instance
                );

            // INTERNAL_UNITS must list at most one unit per type, because the key here is the
            // unit's type, and two internal units of one type would collide on the same key. The
            // comments inside that table are not consulted; the type comes from each unit's own
            // definition.
            foreach (MeasuringUnit internalUnit in INTERNAL_UNITS)
            {
                // Reads the already filled UNIT_TO_DEFINITION, which is why this loop has to run
                // after the first loop. Every unit in INTERNAL_UNITS has an entry in UNIT_DEFS, so
                // each lookup here finds its definition.
                UnitDefinition def = UNIT_TO_DEFINITION[(int) internalUnit];
                // Keyed by the definition's own UnitType, so Kelvin is stored under Temperature
                // and RadianCounterClockwise under Angle. InternalUnitDef and IsInternalUnit read
                // this map, and InternalUnitDefs returns its values.
                TYPE_TO_INTERNAL.Add(
                    (int) def.UnitType,
                    def
                    );
            }

            // Maps the integer value of a length unit to the full definition of its matching area
            // unit, with room for one entry per pair in LENGTHS_AND_AREAS.
            LENGTH_UNIT_TO_AREA_UNIT = new HashMap<int, UnitDefinition>(
                LENGTHS_AND_AREAS.Length
                );

            // Every Length entry of UNIT_DEFS has a pair in LENGTHS_AND_AREAS, so in
            // GetAreaUnitDef only units of other types miss. Acre is an area unit with no length
            // partner and cannot be reached through this map.
            foreach (
                KeyValuePair<MeasuringUnit, MeasuringUnit>
                    lengthAndArea in LENGTHS_AND_AREAS
                )
            {
                // The key of each pair is the length side, and it becomes the map key below.
                MeasuringUnit length = lengthAndArea.Key;
                // UnitDef confirms that the length unit is in UNIT_DEFS and supplies its type for
                // the comparison with Length. If the unit is absent, UnitDef throws
                // ArgumentOutOfRangeException, and type initialisation fails.
                Assure.Equals(
                    MeasuringUnitType.Length,
                    UnitDef(length).UnitType
                    );

                MeasuringUnit area = lengthAndArea.Value;
                // Resolves the area side to its full definition once, here, so GetAreaUnitDef can
                // return it without a second lookup. For example, Foot pairs with SquareFoot,
                // whose value 0.09290304 is 0.3048 squared.
                UnitDefinition areaUnitDef = UnitDef(area);
                // Compares the looked-up type of the area unit with Area, in the same way the
                // length side was compared with Length above.
                Assure.Equals(MeasuringUnitType.Area, areaUnitDef.UnitType);

                // Stored under the length unit's enum value cast to int rather than under its
                // definition, so callers only need the MeasuringUnit to look up the area.
                LENGTH_UNIT_TO_AREA_UNIT.Add((int) length, areaUnitDef);
            }
        }

        /// <summary>
        /// Returns the sorted definitions of all supported <code>UnitDefinition</code>s.
        /// </summary>
        [NotNull]
        public static ICollection<UnitDefinition> SortedUnitDefs()
        {
            // Wraps the shared caption-sorted array in a new ReadOnlyCollection on each call. The
            // array itself is built once in the static constructor and is the same for every
            // caller.
            return new ReadOnlyCollection<UnitDefinition, UnitDefinition[]>(
                SORTED_UNIT_DEFS
                );
        }

        /// <summary>
        /// Returns the <code>UnitDefinitions</code> for a given <code>MeasuringUnit</code>.
        /// </summary>
        /// <param name="unit">The <code>MeasuringUnit</code> to get the definition for.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if no unit definition is available for the given unit.</exception>
        [NotNull]
        public static UnitDefinition UnitDef(MeasuringUnit unit)
        {
            UnitDefinition result;
            // Any enum value not written in UNIT_DEFS misses here, including an integer cast to
            // MeasuringUnit that names no member. It throws with parameter name unit instead of
            // returning null, which is what lets the method carry NotNull.
            if (!UNIT_TO_DEFINITION.TryGetValue((int) unit, out result))
                throw new ArgumentOutOfRangeException("unit");

            // For example, MeasuringUnit.Inch returns the Length definition whose value is 0.0254,
            // and MeasuringUnit.Unknown returns the first table entry.
            return result;
        }

        /// <summary>
        /// Returns all supported <code>UnitDefinition</code>s.
        /// </summary>
        [NotNull]
        public static ICollection<UnitDefinition> UnitDefs()
        {
            // Returns the table in its written order, beginning with the Unknown entry, wrapped so
            // callers get a read-only view of the shared static array.
            return new ReadOnlyCollection<UnitDefinition, UnitDefinition[]>(
                UNIT_DEFS
                );
        }

        /// <summary>
        /// Returns the internal <code>UnitDefinition</code> of each measuring unit type.
        /// </summary>
        public static ICollection<UnitDefinition> InternalUnitDefs()
        {
            // Returns the values collection of the type-to-internal map directly, without a
            // ReadOnlyCollection wrapper. It has one element per entry of INTERNAL_UNITS and no
            // Unknown element. Its order is whatever the map yields, not the order of
            // INTERNAL_UNITS.
            return TYPE_TO_INTERNAL.Values;
        }

        /// <summary>
        /// Returns all <code>UnitDefinition</code> of a given type.
        /// </summary>
        /// <param name="unitType">The <code>MeasuringUnitType</code> to get the definitions for.</param>
        [NotNull]
        public static ICollection<UnitDefinition> UnitDefs(MeasuringUnitType unitType)
        {
            UnitDefinition[] allDefs;
            // Only types present in UNIT_DEFS have a key. MeasuringUnitType.Unknown is one of
            // them, through the Unknown entry, and yields a one-element collection. A type with no
            // units throws with parameter name unitType.
            if (!TYPE_TO_DEFINITIONS.TryGetValue((int) unitType, out allDefs))
                throw new ArgumentOutOfRangeException("unitType");

            // The wrapper exposes the array sorted in the static constructor, so callers see the
            // units of this type in caption order.
            return new ReadOnlyCollection<UnitDefinition, UnitDefinition[]>(
                allDefs
                );
        }

        /// <summary>
        /// Returns the only or MisaLor's internal <code>UnitDefinition</code> for a given type.
        /// </summary>
        /// <param name="unitType">The <code>MeasuringUnitType</code> to get the definition for.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if no unit definition is available for the given unit type.</exception>
        [NotNull]
        public static UnitDefinition InternalUnitDef(MeasuringUnitType unitType)
        {
            // Unknown is answered before the map lookup because INTERNAL_UNITS has no Unknown
            // entry, so TYPE_TO_INTERNAL has no key for it. Returning the Unknown definition keeps
            // the NotNull promise for this type.
            if (unitType == MeasuringUnitType.Unknown)
                return UnitDef(MeasuringUnit.Unknown);

            UnitDefinition result;
            // Every type listed through INTERNAL_UNITS resolves here; for example, Length gives
            // Meter and Angle gives RadianCounterClockwise. Any other type throws with parameter
            // name unitType.
            if (!TYPE_TO_INTERNAL.TryGetValue((int) unitType, out result))
                throw new ArgumentOutOfRangeException("unitType");

            return result;
        }

        /// <summary>
        /// Checks whether a given unit is an internal one.
        /// </summary>
        /// <param name="unit">The unit to check.</param>
        /// <returns>True if the given unit is an internal one or false otherwise.</returns>
        public static bool IsInternalUnit(MeasuringUnit unit)
        {
            UnitDefinition originalDef;
            try
            {
                // UnitDef is called first to learn the unit's type. It throws
                // ArgumentOutOfRangeException for a unit that is not in UNIT_DEFS, and that
                // exception is caught right below.
                originalDef = UnitDef(unit);
            }
            catch (ArgumentOutOfRangeException e)
            {
                // This throwaway exception is built only to borrow the standard message text for
                // parameter unit. The two-argument constructor used next takes a message and an
                // inner exception, so the original lookup failure stays reachable through
                // InnerException.
                ArgumentOutOfRangeException outEx
                    = new ArgumentOutOfRangeException("unit");
                throw new ArgumentOutOfRangeException(
                    outEx.Message, e
                    );
            }

            // Resolves the internal unit of the same type. For Unknown this returns the Unknown
            // definition, so IsInternalUnit(MeasuringUnit.Unknown) is true.
            UnitDefinition
                internalDef = InternalUnitDef(originalDef.UnitType);
            // For example, Kilometer has type Length, whose internal unit is Meter, so the result
            // is false. Meter itself gives true, and so does Kelvin.
            return internalDef.Unit == unit;
        }

        /// <summary>
        /// Returns the area unit <code>UnitDefinition</code> for a given length unit.
        /// </summary>
        /// <param name="lengthUnit">The <code>UnitDefinition</code> to get the area unit definition for.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if no unit definition is available for the length unit the area is required.</exception>
        public static UnitDefinition GetAreaUnitDef(UnitDefinition lengthUnit)
        {
            try
            {
                // Delegates to the enum overload using the definition's unit. A null definition
                // raises NullReferenceException at the member access, and the catch below does not
                // intercept it because it only handles ArgumentOutOfRangeException.
                return GetAreaUnitDef(lengthUnit.Unit);
            }
            catch (ArgumentOutOfRangeException e)
            {
                // Rethrows with the message for parameter lengthUnit and keeps the enum overload's
                // exception as InnerException, so the error names this overload's argument.
                ArgumentOutOfRangeException
                    outEx = new ArgumentOutOfRangeException("lengthUnit");
                throw new ArgumentOutOfRangeException(outEx.Message, e);
            }
        }

        /// <summary>
        /// Returns the area unit <code>UnitDefinition</code> for a given length unit.
        /// </summary>
        /// <param name="lengthUnit">The <code>UnitDefinition</code> to get the area unit definition for.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if no unit definition is available for the length unit the area is required.</exception>
        public static UnitDefinition GetAreaUnitDef(MeasuringUnit lengthUnit)
        {
            // Unknown is handled before the pair map, which has no Unknown key. It returns the
            // entry stored under integer key 0 of UNIT_TO_DEFINITION, so a unit with integer value
            // 0 must be present there.
            if (lengthUnit == MeasuringUnit.Unknown)
                return UNIT_TO_DEFINITION[0];

            UnitDefinition result;
            // A unit that is not a length unit, such as SquareMeter, Acre or Kilogram, misses here
            // and throws. For a length unit, the area definition resolved in the static
            // constructor comes back; for example, Mile gives SquareMile with the value
            // 2589988.110336.
            if (!LENGTH_UNIT_TO_AREA_UNIT.TryGetValue((int) lengthUnit, out result))
                throw new ArgumentOutOfRangeException("lengthUnit");

            return result;
        }

        /// <summary>
        /// Tries to get the length unit of a given coordinate system definition.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system to get the length unit for. This may be null. In that case <code>MeasuringUnit.Unknown</code> is returned.</param>
        [Obsolete("This only works for Oracle coordinate systems.", true)]
        public static MeasuringUnit GetLengthUnitFor([CanBeNull]ICsDescription coordinateSystem)
        {
            // Starts at Unknown, so a null description, a null WKT string, or a WKT with no
            // recognised unit name all return Unknown.
            MeasuringUnit result = MeasuringUnit.Unknown;
            if (coordinateSystem != null)
            {
                string wkt = coordinateSystem.Wkt;
                if (wkt != null)
                {
                    // Captures the quoted name after each UNIT keyword, allowing whitespace around
                    // the opening bracket. For the text UNIT["Meter",1], group 1 is Meter.
                    Regex unitMatcher
                        = new Regex("UNIT\\s*\\[\\s*\"([^\"]+)\"");
                    // Matches are examined in the order they occur in the WKT, and the first name
                    // found in the table wins. A name that is not listed is skipped and the search
                    // moves on to the next UNIT clause.
                    foreach (Match match in unitMatcher.Matches(wkt))
                    {
                        string unitName = match.Groups[1].Value;
                        // Lower-casing with the invariant culture brings the name to the same case
                        // as the table keys. The comparer below also ignores case.
                        unitName = unitName.ToLowerInvariant();

                        // Binary search requires SRID_LENGTH_UNITS to stay sorted ascending under
                        // the same case-insensitive invariant comparison the comparer applies. An
                        // entry placed out of order can make existing names unfindable. The custom
                        // comparer is needed because the array holds pairs while the search value
                        // is a plain string. The reference to the error-level obsolete array
                        // compiles only because this method is itself marked obsolete.
                        int foundPair = Array.BinarySearch(
                            SRID_LENGTH_UNITS,
                            unitName,
                            new StringMeasuringUnitPairComparer()
                            );

                        // A non-negative index means an exact match. On a miss, BinarySearch
                        // returns the bitwise complement of the insertion point, which is
                        // negative, so the loop simply tries the next match.
                        if (0 <= foundPair)
                        {
                            // Takes the unit of the first matched name and stops scanning any
                            // further UNIT clauses.
                            result = SRID_LENGTH_UNITS[foundPair].Value;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A <code>StringMeasuringUnitPairComparer</code> is used to compare strings with <code>KeyValuePair</code>s where the <code>Key</code> is a string and the <code>Value</code> a <code>MeasuringUnit</code>.
        /// </summary>
        private class StringMeasuringUnitPairComparer : IComparer
        {
            /// <seealso cref="IComparer.Compare"/>
            public int Compare(object x, object y)
            {
                // The comparer accepts the table pair and the search string in either argument
                // position. This branch handles the pair as x and the string as y.
                if (x is KeyValuePair<string, MeasuringUnit>)
                {
                    KeyValuePair<string, MeasuringUnit> xPair = (KeyValuePair<string, MeasuringUnit>) x;
                    // If y is not a string, as yields null, and string.Compare orders null before
                    // any non-null key.
                    string yStr = y as string;
                    // Compares the pair's key with the search string under the invariant culture,
                    // ignoring case. The result is negative, zero or positive, as BinarySearch
                    // expects.
                    return string.Compare(
                        xPair.Key,
                        yStr,
                        StringComparison.InvariantCultureIgnoreCase
                        );
                }
                else
                {
                    string xStr = x as string;
                    // The reversed case, where x is the search string and y is the pair. The
                    // direct cast throws InvalidCastException if y is not such a pair.
                    KeyValuePair<string, MeasuringUnit> yPair = (KeyValuePair<string, MeasuringUnit>) y;
                    // The same comparison as the first branch, with the operands swapped, so the
                    // sign flips with the argument order and the two branches stay consistent.
                    return string.Compare(
                        xStr,
                        yPair.Key,
                        StringComparison.InvariantCultureIgnoreCase
                        );
                }
            }
        }
    }
}
