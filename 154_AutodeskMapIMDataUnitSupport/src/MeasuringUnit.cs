/*
 * Defines the measuring units as one integer-backed enumeration, and each member carries a
 * localization key through LRKeyDescription. Values fall into blocks of one thousand by kind of
 * quantity: length at 1xxx, area at 2xxx, angle at 3xxx, temperature at 4xxx, mass at 5xxx, time
 * at 6xxx, volume at 7xxx, and so on up to moment units at 22xxx. In the area block, and for the
 * cubic members of the volume block, the last three digits repeat the matching length code, so a
 * squared or cubed unit is tied to its base length by number. The enum holds no factors or
 * conversion logic; it only fixes names, numbers and keys.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Data.UnitSupport
{
    /// <summary>
    /// Every member has an explicit value, so reordering the lines changes no number. Changing a
    /// number changes which member an existing integer casts to. The underlying type is the default
    /// int, and the largest value, 22004, fits easily.
    /// </summary>
    public enum MeasuringUnit
    {
        /// <summary>
        /// Zero is the default of any enum field and of default(MeasuringUnit), so an unset unit
        /// reads as Unknown rather than as a real unit. Casting an integer that matches no member
        /// gives an unnamed value, not Unknown, so a check for Unknown does not catch it.
        /// </summary>
        [LRKeyDescription("Unknown")] Unknown = 0,
        /// <summary>
        /// Length block. Codes 1001 to 1020 run alphabetically through general length units, and
        /// 1021 to 1057 run alphabetically again through the surveyed families. The suffix after
        /// 1000 is what the area block reuses: Foot is 1006 and SquareFoot is 2006.
        /// </summary>
        [LRKeyDescription("Angstroem")] Angstroem = 1001,
        [LRKeyDescription("AstronomicalUnit")] AstronomicalUnit = 1002,
        [LRKeyDescription("Centimeter")] Centimeter = 1003,
        [LRKeyDescription("Decameter")] Decameter = 1004,
        [LRKeyDescription("Decimeter")] Decimeter = 1005,
        [LRKeyDescription("Foot")] Foot = 1006,
        [LRKeyDescription("Gigameter")] Gigameter = 1007,
        [LRKeyDescription("Hectometer")] Hectometer = 1008,
        [LRKeyDescription("Inch")] Inch = 1009,
        [LRKeyDescription("Kilometer")] Kilometer = 1010,
        [LRKeyDescription("Lightyear")] Lightyear = 1011,
        [LRKeyDescription("Meter")] Meter = 1012,
        [LRKeyDescription("Microfoot")] Microfoot = 1013,
        [LRKeyDescription("Micrometer")] Micrometer = 1014,
        [LRKeyDescription("Mile")] Mile = 1015,
        [LRKeyDescription("Millimeter")] Millimeter = 1016,
        [LRKeyDescription("Millifoot")] Millifoot = 1017,
        [LRKeyDescription("Nanometer")] Nanometer = 1018,
        [LRKeyDescription("Parsec")] Parsec = 1019,
        [LRKeyDescription("Yard")] Yard = 1020,
        /// <summary>
        /// The Benoit, Clarke, Indian, Modified American, Sears and Survey families each use Chain,
        /// Foot, Link, Mile and Yard in that order, so codes step by one inside a family, for
        /// example BenoitChain 1021 through BenoitYard 1025.
        /// </summary>
        [LRKeyDescription("BenoitChain")] BenoitChain = 1021,
        [LRKeyDescription("BenoitFoot")] BenoitFoot = 1022,
        [LRKeyDescription("BenoitLink")] BenoitLink = 1023,
        [LRKeyDescription("BenoitMile")] BenoitMile = 1024,
        [LRKeyDescription("BenoitYard")] BenoitYard = 1025,
        [LRKeyDescription("Chain")] Chain = 1026,
        [LRKeyDescription("ClarkeChain")] ClarkeChain = 1027,
        [LRKeyDescription("ClarkeFoot")] ClarkeFoot = 1028,
        [LRKeyDescription("ClarkeLink")] ClarkeLink = 1029,
        [LRKeyDescription("ClarkeMile")] ClarkeMile = 1030,
        [LRKeyDescription("ClarkeYard")] ClarkeYard = 1031,
        [LRKeyDescription("Fathom")] Fathom = 1032,
        [LRKeyDescription("Furlong")] Furlong = 1033,
        [LRKeyDescription("IndianChain")] IndianChain = 1034,
        [LRKeyDescription("IndianFoot")] IndianFoot = 1035,
        [LRKeyDescription("IndianLink")] IndianLink = 1036,
        [LRKeyDescription("IndianMile")] IndianMile = 1037,
        [LRKeyDescription("IndianYard")] IndianYard = 1038,
        [LRKeyDescription("Link")] Link = 1039,
        [LRKeyDescription("ModifiedAmericanChain")] ModifiedAmericanChain = 1040,
        [LRKeyDescription("ModifiedAmericanFoot")] ModifiedAmericanFoot = 1041,
        [LRKeyDescription("ModifiedAmericanLink")] ModifiedAmericanLink = 1042,
        [LRKeyDescription("ModifiedAmericanMile")] ModifiedAmericanMile = 1043,
        [LRKeyDescription("ModifiedAmericanYard")] ModifiedAmericanYard = 1044,
        [LRKeyDescription("NauticalMile")] NauticalMile = 1045,
        [LRKeyDescription("NauticalMileUK")] NauticalMileUK = 1046,
        [LRKeyDescription("Rod")] Rod = 1047,
        [LRKeyDescription("SearsChain")] SearsChain = 1048,
        [LRKeyDescription("SearsFoot")] SearsFoot = 1049,
        [LRKeyDescription("SearsLink")] SearsLink = 1050,
        [LRKeyDescription("SearsMile")] SearsMile = 1051,
        [LRKeyDescription("SearsYard")] SearsYard = 1052,
        [LRKeyDescription("SurveyChain")] SurveyChain = 1053,
        [LRKeyDescription("SurveyFoot")] SurveyFoot = 1054,
        [LRKeyDescription("SurveyLink")] SurveyLink = 1055,
        [LRKeyDescription("SurveyMile")] SurveyMile = 1056,
        [LRKeyDescription("SurveyYard")] SurveyYard = 1057,
        /// <summary>
        /// Area block: each SquareX member equals X plus 1000 from 2001 to 2057, for example
        /// SquareMeter 2012 for Meter 1012 and SquareSurveyYard 2057 for SurveyYard 1057.
        /// </summary>
        [LRKeyDescription("SquareAngstroem")] SquareAngstroem = 2001,
        [LRKeyDescription("SquareAstronomicalUnit")] SquareAstronomicalUnit = 2002,
        [LRKeyDescription("SquareCentimeter")] SquareCentimeter = 2003,
        [LRKeyDescription("SquareDecameter")] SquareDecameter = 2004,
        [LRKeyDescription("SquareDecimeter")] SquareDecimeter = 2005,
        [LRKeyDescription("SquareFoot")] SquareFoot = 2006,
        [LRKeyDescription("SquareGigameter")] SquareGigameter = 2007,
        [LRKeyDescription("SquareHectometer")] SquareHectometer = 2008,
        [LRKeyDescription("SquareInch")] SquareInch = 2009,
        [LRKeyDescription("SquareKilometer")] SquareKilometer = 2010,
        [LRKeyDescription("SquareLightyear")] SquareLightyear = 2011,
        [LRKeyDescription("SquareMeter")] SquareMeter = 2012,
        [LRKeyDescription("SquareMicrofoot")] SquareMicrofoot = 2013,
        [LRKeyDescription("SquareMicrometer")] SquareMicrometer = 2014,
        [LRKeyDescription("SquareMile")] SquareMile = 2015,
        [LRKeyDescription("SquareMillimeter")] SquareMillimeter = 2016,
        [LRKeyDescription("SquareMillifoot")] SquareMillifoot = 2017,
        [LRKeyDescription("SquareNanometer")] SquareNanometer = 2018,
        [LRKeyDescription("SquareParsec")] SquareParsec = 2019,
        [LRKeyDescription("SquareYard")] SquareYard = 2020,
        [LRKeyDescription("SquareBenoitChain")] SquareBenoitChain = 2021,
        [LRKeyDescription("SquareBenoitFoot")] SquareBenoitFoot = 2022,
        [LRKeyDescription("SquareBenoitLink")] SquareBenoitLink = 2023,
        [LRKeyDescription("SquareBenoitMile")] SquareBenoitMile = 2024,
        [LRKeyDescription("SquareBenoitYard")] SquareBenoitYard = 2025,
        [LRKeyDescription("SquareChain")] SquareChain = 2026,
        [LRKeyDescription("SquareClarkeChain")] SquareClarkeChain = 2027,
        [LRKeyDescription("SquareClarkeFoot")] SquareClarkeFoot = 2028,
        [LRKeyDescription("SquareClarkeLink")] SquareClarkeLink = 2029,
        [LRKeyDescription("SquareClarkeMile")] SquareClarkeMile = 2030,
        [LRKeyDescription("SquareClarkeYard")] SquareClarkeYard = 2031,
        [LRKeyDescription("SquareFathom")] SquareFathom = 2032,
        [LRKeyDescription("SquareFurlong")] SquareFurlong = 2033,
        [LRKeyDescription("SquareIndianChain")] SquareIndianChain = 2034,
        [LRKeyDescription("SquareIndianFoot")] SquareIndianFoot = 2035,
        [LRKeyDescription("SquareIndianLink")] SquareIndianLink = 2036,
        [LRKeyDescription("SquareIndianMile")] SquareIndianMile = 2037,
        [LRKeyDescription("SquareIndianYard")] SquareIndianYard = 2038,
        [LRKeyDescription("SquareLink")] SquareLink = 2039,
        [LRKeyDescription("SquareModifiedAmericanChain")] SquareModifiedAmericanChain = 2040,
        [LRKeyDescription("SquareModifiedAmericanFoot")] SquareModifiedAmericanFoot = 2041,
        [LRKeyDescription("SquareModifiedAmericanLink")] SquareModifiedAmericanLink = 2042,
        [LRKeyDescription("SquareModifiedAmericanMile")] SquareModifiedAmericanMile = 2043,
        [LRKeyDescription("SquareModifiedAmericanYard")] SquareModifiedAmericanYard = 2044,
        [LRKeyDescription("SquareNauticalMile")] SquareNauticalMile = 2045,
        [LRKeyDescription("SquareNauticalMileUK")] SquareNauticalMileUK = 2046,
        [LRKeyDescription("SquareRod")] SquareRod = 2047,
        [LRKeyDescription("SquareSearsChain")] SquareSearsChain = 2048,
        [LRKeyDescription("SquareSearsFoot")] SquareSearsFoot = 2049,
        [LRKeyDescription("SquareSearsLink")] SquareSearsLink = 2050,
        [LRKeyDescription("SquareSearsMile")] SquareSearsMile = 2051,
        [LRKeyDescription("SquareSearsYard")] SquareSearsYard = 2052,
        [LRKeyDescription("SquareSurveyChain")] SquareSurveyChain = 2053,
        [LRKeyDescription("SquareSurveyFoot")] SquareSurveyFoot = 2054,
        [LRKeyDescription("SquareSurveyLink")] SquareSurveyLink = 2055,
        [LRKeyDescription("SquareSurveyMile")] SquareSurveyMile = 2056,
        [LRKeyDescription("SquareSurveyYard")] SquareSurveyYard = 2057,
        /// <summary>
        /// Acre has no length counterpart and sits at 2900, outside the 2001 to 2057 range that
        /// mirrors length codes. AcreFoot at 7900 and the volt-ampere members from 11900 use the
        /// same 900 offset.
        /// </summary>
        [LRKeyDescription("Acre")] Acre = 2900,
        /// <summary>
        /// Are and Hectare reuse 2004 and 2008, the values of SquareDecameter and SquareHectometer;
        /// an are is one square decameter and a hectare one square hectometer. Because each pair is
        /// the same value, equality cannot tell them apart, a switch cannot have separate cases for
        /// them, and Enum.GetName or ToString on 2004 or 2008 may return either name.
        /// </summary>
        [LRKeyDescription("Are")] Are = 2004,
        [LRKeyDescription("Hectare")] Hectare = 2008,
        /// <summary>
        /// Angle block: each unit appears in both rotation senses, with the odd code clockwise and
        /// the following even code counter-clockwise, so direction is part of the unit and not a
        /// separate flag.
        /// </summary>
        [LRKeyDescription("DegreeClockwise")] DegreeClockwise = 3001,
        [LRKeyDescription("DegreeCounterClockwise")] DegreeCounterClockwise = 3002,
        [LRKeyDescription("GonClockwise")] GonClockwise = 3003,
        [LRKeyDescription("GonCounterClockwise")] GonCounterClockwise = 3004,
        [LRKeyDescription("RadianClockwise")] RadianClockwise = 3005,
        [LRKeyDescription("RadianCounterClockwise")] RadianCounterClockwise = 3006,
        /// <summary>
        /// Temperature block, 4001 to 4004. The enum stores no zero point or factor, and Celsius
        /// and Kelvin share a degree size but not a zero, so a single multiplier cannot relate
        /// them.
        /// </summary>
        [LRKeyDescription("Celsius")] Celsius = 4001,
        [LRKeyDescription("Fahrenheit")] Fahrenheit = 4002,
        [LRKeyDescription("Kelvin")] Kelvin = 4003,
        [LRKeyDescription("Rankine")] Rankine = 4004,
        /// <summary>
        /// Mass block, 5001 to 5012, in alphabetical order of member name, so the numbers say
        /// nothing about size: Gram 5003 sits between Grain and Kilogram.
        /// </summary>
        [LRKeyDescription("Dram")] Dram = 5001,
        [LRKeyDescription("Grain")] Grain = 5002,
        [LRKeyDescription("Gram")] Gram = 5003,
        [LRKeyDescription("Kilogram")] Kilogram = 5004,
        [LRKeyDescription("LongHundredweight")] LongHundredweight = 5005,
        [LRKeyDescription("LongTon")] LongTon = 5006,
        [LRKeyDescription("Ounce")] Ounce = 5007,
        [LRKeyDescription("Pound")] Pound = 5008,
        [LRKeyDescription("ShortHundredweight")] ShortHundredweight = 5009,
        [LRKeyDescription("ShortTon")] ShortTon = 5010,
        [LRKeyDescription("Stone")] Stone = 5011,
        [LRKeyDescription("Tonne")] Tonne = 5012,
        /// <summary>
        /// Time block, 6001 to 6008, also alphabetical, so JulianYear, the longest unit here, holds
        /// 6003.
        /// </summary>
        [LRKeyDescription("Day")] Day = 6001,
        [LRKeyDescription("Hour")] Hour = 6002,
        [LRKeyDescription("JulianYear")] JulianYear = 6003,
        /// <summary>
        /// Keys are not always spelled like the members. MicroSecond, MilliSecond and NanoSecond
        /// carry Microsecond, Millisecond and Nanosecond, and further down Gigawatt carries
        /// GigaWatt. A key has to be read from the attribute, not built from the member name.
        /// </summary>
        [LRKeyDescription("Microsecond")] MicroSecond = 6004,
        [LRKeyDescription("Millisecond")] MilliSecond = 6005,
        [LRKeyDescription("Minute")] Minute = 6006,
        [LRKeyDescription("Nanosecond")] NanoSecond = 6007,
        [LRKeyDescription("Second")] Second = 6008,
        /// <summary>
        /// Volume block: the cubic members reuse the length suffix, from CubicCentimeter 7003 for
        /// Centimeter 1003 to CubicYard 7020 for Yard 1020.
        /// </summary>
        [LRKeyDescription("CubicCentimeter")] CubicCentimeter = 7003,
        [LRKeyDescription("CubicFoot")] CubicFoot = 7006,
        [LRKeyDescription("CubicInch")] CubicInch = 7009,
        [LRKeyDescription("CubicMeter")] CubicMeter = 7012,
        [LRKeyDescription("CubicYard")] CubicYard = 7020,
        /// <summary>
        /// Litre takes 7005, the suffix of Decimeter 1005. A litre is one cubic decimeter, so it
        /// occupies that slot and no CubicDecimeter member exists.
        /// </summary>
        [LRKeyDescription("Litre")] Litre = 7005,
        [LRKeyDescription("AcreFoot")] AcreFoot = 7900,
        /// <summary>
        /// GallonUS and GallonUK follow AcreFoot at 7901 and 7902, in the same 900 range used for
        /// units without a length suffix.
        /// </summary>
        [LRKeyDescription("GallonUS")] GallonUS = 7901,
        [LRKeyDescription("GallonUK")] GallonUK = 7902,
        /// <summary>
        /// Electric potential block, 8001 to 8003, alphabetical by member name.
        /// </summary>
        [LRKeyDescription("Kilovolt")] Kilovolt = 8001,
        [LRKeyDescription("Millivolt")] Millivolt = 8002,
        [LRKeyDescription("Volt")] Volt = 8003,
        /// <summary>
        /// Pressure block: 9001 to 9009 run alphabetically, then Psf takes 9011. No member holds
        /// 9010, so casting 9010 yields an unnamed value.
        /// </summary>
        [LRKeyDescription("Bar")] Bar = 9001,
        [LRKeyDescription("Hectopascal")] Hectopascal = 9002,
        [LRKeyDescription("InchMercury")] InchMercury = 9003,
        [LRKeyDescription("Kilopascal")] Kilopascal = 9004,
        [LRKeyDescription("Pascal")] Pascal = 9005,
        [LRKeyDescription("Psi")] Psi = 9006,
        [LRKeyDescription("StandardAtmosphere")] StandardAtmosphere = 9007,
        [LRKeyDescription("TechnicalAtmosphere")] TechnicalAtmosphere = 9008,
        [LRKeyDescription("Torr")] Torr = 9009,
        [LRKeyDescription("Psf")] Psf = 9011,
        /// <summary>
        /// Electric current block, 10001 to 10003, ordered base, milli, kilo rather than
        /// alphabetically.
        /// </summary>
        [LRKeyDescription("Ampere")] Ampere = 10001,
        [LRKeyDescription("MilliAmpere")] MilliAmpere = 10002,
        [LRKeyDescription("KiloAmpere")] KiloAmpere = 10003,
        /// <summary>
        /// Power block: real-power units take 11001 to 11009, and the apparent and reactive power
        /// members start at 11900 in the same block.
        /// </summary>
        [LRKeyDescription("GigaWatt")] Gigawatt = 11001,
        [LRKeyDescription("KiloWatt")] Kilowatt = 11002,
        [LRKeyDescription("MegaWatt")] Megawatt = 11003,
        [LRKeyDescription("MilliWatt")] Milliwatt = 11004,
        [LRKeyDescription("Watt")] Watt = 11005,
        [LRKeyDescription("TonOfRefrigerationInternationalTable")] TonOfRefrigerationInternationalTable = 11006,
        [LRKeyDescription("TonOfRefrigeration59DegreeFahrenheit")] TonOfRefrigeration59DegreeFahrenheit = 11007,
        [LRKeyDescription("HorsepowerElectrical")] HorsepowerElectrical = 11008,
        [LRKeyDescription("HorsepowerMetric")] HorsepowerMetric = 11009,
        /// <summary>
        /// The members from 11900 to 11903 give kilo and base apparent power, each followed by its
        /// reactive counterpart.
        /// </summary>
        [LRKeyDescription("KiloVoltAmpere")] Kilovoltampere = 11900,
        [LRKeyDescription("KiloVoltAmpereReactive")] Kilovoltamperereactive = 11901,
        [LRKeyDescription("VoltAmpere")] Voltampere = 11902,
        [LRKeyDescription("VoltAmpereReactive")] Voltamperereactive = 11903,
        /// <summary>
        /// Energy block, 12001 to 12013: joule and watt-hour units first, then the British thermal
        /// unit and the therm, each in an International Table form followed by a 59 degree
        /// Fahrenheit form.
        /// </summary>
        [LRKeyDescription("GigaJoule")] Gigajoule = 12001,
        [LRKeyDescription("GigaWattHour")] Gigawatthour = 12002,
        [LRKeyDescription("KiloJoule")] Kilojoule = 12003,
        [LRKeyDescription("KiloWattHour")] Kilowatthour = 12004,
        [LRKeyDescription("Joule")] Joule = 12005,
        [LRKeyDescription("MegaJoule")] Megajoule = 12006,
        [LRKeyDescription("MegaWattHour")] Megawatthour = 12007,
        [LRKeyDescription("MilliJoule")] Millijoule = 12008,
        [LRKeyDescription("WattHour")] Watthour = 12009,
        [LRKeyDescription("BritishThermalUnitInternationalTable")] BritishThermalUnitInternationalTable = 12010,
        [LRKeyDescription("BritishThermalUnit59DegreeFahrenheit")] BritishThermalUnit59DegreeFahrenheit = 12011,
        [LRKeyDescription("ThermInternationalTable")] ThermInternationalTable = 12012,
        [LRKeyDescription("Therm59DegreeFahrenheit")] Therm59DegreeFahrenheit = 12013,
        /// <summary>
        /// Resistance block, 13001 to 13005, alphabetical by prefix with the base unit Ohm last.
        /// Conductance at 14001 to 14003 follows the same layout with Siemens last.
        /// </summary>
        [LRKeyDescription("GigaOhm")] Gigaohm = 13001,
        [LRKeyDescription("KiloOhm")] Kiloohm = 13002,
        [LRKeyDescription("MegaOhm")] Megaohm = 13003,
        [LRKeyDescription("MilliOhm")] Milliohm = 13004,
        [LRKeyDescription("Ohm")] Ohm = 13005,
        [LRKeyDescription("KiloSiemens")] Kilosiemens = 14001,
        [LRKeyDescription("MilliSiemens")] Millisiemens = 14002,
        [LRKeyDescription("Siemens")] Siemens = 14003,
        /// <summary>
        /// Electric charge block, 15001 to 15005, mixing ampere-hour and coulomb forms in one
        /// alphabetical run.
        /// </summary>
        [LRKeyDescription("AmpereHour")] Amperehour = 15001,
        [LRKeyDescription("Coulomb")] Coulomb = 15002,
        [LRKeyDescription("KiloCoulomb")] Kilocoulomb = 15003,
        [LRKeyDescription("MilliAmpereHour")] Milliamperehour = 15004,
        [LRKeyDescription("MilliCoulomb")] Millicoulomb = 15005,
        /// <summary>
        /// Capacitance block, 16001 to 16005, with Farad first and then the prefixed forms
        /// alphabetically. Inductance from 17001 follows the same layout with Henry first.
        /// </summary>
        [LRKeyDescription("Farad")] Farad = 16001,
        [LRKeyDescription("MicroFarad")] Microfarad = 16002,
        [LRKeyDescription("MilliFarad")] Millifarad = 16003,
        [LRKeyDescription("NanoFarad")] Nanofarad = 16004,
        [LRKeyDescription("PicoFarad")] Picofarad = 16005,
        [LRKeyDescription("Henry")] Henry = 17001,
        [LRKeyDescription("MicroHenry")] Microhenry = 17002,
        [LRKeyDescription("MilliHenry")] Millihenry = 17003,
        [LRKeyDescription("NanoHenry")] Nanohenry = 17004,
        /// <summary>
        /// Force block, 18001 to 18005, alphabetical by member name.
        /// </summary>
        [LRKeyDescription("Dyne")] Dyne = 18001,
        [LRKeyDescription("Kilopond")] Kilopond = 18002,
        [LRKeyDescription("Newton")] Newton = 18003,
        [LRKeyDescription("PoundForce")] PoundForce = 18004,
        [LRKeyDescription("Poundal")] Poundal = 18005,
        /// <summary>
        /// The blocks from 19001 to 21006 hold quantities per length, and their suffixes do not
        /// follow the length codes: OhmPerMeter is 19005 while Meter is 1012. This block runs
        /// alphabetically, so metric and imperial members are interleaved.
        /// </summary>
        [LRKeyDescription("OhmPer1000Foot")] OhmPer1000Foot = 19001,
        [LRKeyDescription("OhmPer1000Yard")] OhmPer1000Yard = 19002,
        [LRKeyDescription("OhmPerFoot")] OhmPerFoot = 19003,
        [LRKeyDescription("OhmPerKilometer")] OhmPerKilometer = 19004,
        [LRKeyDescription("OhmPerMeter")] OhmPerMeter = 19005,
        [LRKeyDescription("OhmPerMile")] OhmPerMile = 19006,
        /// <summary>
        /// Force per length: the metric members take 20001 and 20002 and the imperial ones 20003 to
        /// 20006. Mass per length from 21001 keeps the same order, so suffixes line up across the
        /// two blocks, as in PoundForcePerFoot 20005 and PoundPerFoot 21005.
        /// </summary>
        [LRKeyDescription("NewtonPerKilometer")] NewtonPerKilometer = 20001,
        [LRKeyDescription("NewtonPerMeter")] NewtonPerMeter = 20002,
        [LRKeyDescription("PoundForcePer1000Foot")] PoundForcePer1000Foot = 20003,
        [LRKeyDescription("PoundForcePer1000Yard")] PoundForcePer1000Yard = 20004,
        [LRKeyDescription("PoundForcePerFoot")] PoundForcePerFoot = 20005,
        [LRKeyDescription("PoundForcePerMile")] PoundForcePerMile = 20006,
        [LRKeyDescription("KilogramPerKilometer")] KilogramPerKilometer = 21001,
        [LRKeyDescription("KilogramPerMeter")] KilogramPerMeter = 21002,
        [LRKeyDescription("PoundPer1000Foot")] PoundPer1000Foot = 21003,
        [LRKeyDescription("PoundPer1000Yard")] PoundPer1000Yard = 21004,
        [LRKeyDescription("PoundPerFoot")] PoundPerFoot = 21005,
        [LRKeyDescription("PoundPerMile")] PoundPerMile = 21006,
        /// <summary>
        /// Moment block, 22001 to 22004. These members share the dimension of the energy units but
        /// are separate values, so NewtonMeter and Joule do not compare equal.
        /// </summary>
        [LRKeyDescription("NewtonMeter")] NewtonMeter = 22001,
        [LRKeyDescription("KilogramForceMeter")] KilogramForceMeter = 22002,
        [LRKeyDescription("FootPoundForce")] FootPoundForce = 22003,
        /// <summary>
        /// InchPoundForce at 22004 holds the highest value in the enum.
        /// </summary>
        [LRKeyDescription("InchPoundForce")] InchPoundForce = 22004
    }
}
