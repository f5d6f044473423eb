/*
 * Enumerations shared across the survey module: measure element codes, point calculation kinds,
 * measure, instrument, session and distance types, vertical angle kinds, transformation parameter
 * choices, control distance results and point types. Most carry explicit values that their remarks
 * mark as database values, so the number of a member, not its name, is what gets stored, and that
 * number must stay fixed. Each member has an LRKeyDescription key from the localization namespace
 * for its display text. Several enums reuse each other's numbers, as the member comments point
 * out.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.Survey.API
{
    /// <remarks> Fields are database values.</remarks>
    public enum SurveyMeasureElementType : long
    {
        /// <summary>
        /// Codes run without gaps from 1 to 57, so a new code takes 58. Renumbering would change
        /// the meaning of values already held in the database. There is no member 0, so an unset
        /// field of this type holds a value that names no member.
        /// </summary>
        [LRKeyDescription("HorizontalAngle")]        
        HorizontalAngle = 1,
        [LRKeyDescription("SlopeDistance")]        
        SlopeDistance = 2,
        [LRKeyDescription("Bearing")]        
        Bearing = 3,
        [LRKeyDescription("HorizontalDistance")]        
        HorizontalDistance = 4,
        [LRKeyDescription("VerticalAngle")]        
        VerticalAngle = 5,
        [LRKeyDescription("TransformationEastingCoordinate")]        
        TransformationEastingCoordinate = 6,
        [LRKeyDescription("TransformationNorthingCoordinate")]        
        TransformationNorthingCoordinate = 7,
        [LRKeyDescription("TransformationHeightAboveSea")]        
        TransformationHeightAboveSea = 8,
        [LRKeyDescription("HeightDifference")]        
        HeightDifference = 9,
        [LRKeyDescription("EastingCoordinate")]        
        EastingCoordinate = 10,
        [LRKeyDescription("NorthingCoordinate")]        
        NorthingCoordinate = 11,
        [LRKeyDescription("HeightAboveSea")]        
        HeightAboveSea = 12,
        //acquisition length
        [LRKeyDescription("HorizontalDistanceAtTargetPointHeight")]        
        HorizontalDistanceAtTargetPointHeight = 13,
        //measured angle
        [LRKeyDescription("ZenithAngle")]        
        ZenithAngle = 14,
        //measured angle
        [LRKeyDescription("NadirAngle")]        
        NadirAngle = 15,
        [LRKeyDescription("Direction")]
        Direction = 16,
        /// <summary>
        /// The members from S1 to dHt continue the sequence with codes 17 to 26.
        /// </summary>
        [LRKeyDescription("S1")]
        S1 = 17,
        [LRKeyDescription("S2")]
        S2 = 18,
        [LRKeyDescription("SHz")]
        SHz = 19,
        [LRKeyDescription("V1")]
        V1 = 20,
        [LRKeyDescription("V2")]
        V2 = 21,
        [LRKeyDescription("OldV2")]
        OldV2 = 22,
        [LRKeyDescription("Wx")]
        Wx = 23,
        [LRKeyDescription("Wy")]
        Wy = 24,
        [LRKeyDescription("Wz")]
        Wz = 25,
        [LRKeyDescription("dHt")]
        dHt = 26,
        [LRKeyDescription("Easting")]
        Easting = 27,
        [LRKeyDescription("Northing")]
        Northing = 28,
        [LRKeyDescription("Height")]
        Height = 29,
        [LRKeyDescription("Azimut")]
        Azimut = 30,
        [LRKeyDescription("Convergency")]
        Convergency = 31,
        [LRKeyDescription("Parallactic")]
        Parallactic = 32,
        [LRKeyDescription("VerticalCircle")]
        VerticalCircle = 33,
        /// <summary>
        /// X, Y and Z take 34, 35 and 36. They are separate from EastingCoordinate,
        /// NorthingCoordinate and HeightAboveSea at 10 to 12, and from Easting, Northing and Height
        /// at 27 to 29.
        /// </summary>
        [LRKeyDescription("X")]
        X = 34,
        [LRKeyDescription("Y")]
        Y = 35,
        [LRKeyDescription("Z")]
        Z = 36,
        [LRKeyDescription("InstrumentHeight")]
        InstrumentHeight = 37,
        [LRKeyDescription("InstrumentLevelingHeight")]
        InstrumentLevelingHeight = 38,
        [LRKeyDescription("TargetHeight")]
        TargetHeight = 39,
        [LRKeyDescription("HorizontalDistanceFromStation")]
        HorizontalDistanceFromStation = 40,
        [LRKeyDescription("InclinedDistance")]
        InclinedDistance = 41,
        [LRKeyDescription("HorizontalStationDistance")]
        HorizontalStationDistance = 42,
        [LRKeyDescription("VerticalStationDistance")]
        VerticalStationDistance = 43,
        [LRKeyDescription("MisclosureBasePoint")]
        MisclosureBasePoint = 44,
        [LRKeyDescription("StandardDeviation")]
        StandardDeviation = 45,
        [LRKeyDescription("DirectionBackSideTachymetry")]
        DirectionBackSideTachymetry = 46,
        [LRKeyDescription("DirectionObservation")]
        DirectionObservation = 47,
        [LRKeyDescription("DirectionForeSight")]
        DirectionForeSight = 48,
        [LRKeyDescription("PolarPointTachometry")]
        PolarPointTachometry = 49,
        [LRKeyDescription("GPSObservation")]
        GPSObservation = 50,
        [LRKeyDescription("TwoLevelObservationTachometry")]
        TwoLevelObservationTachometry = 51,
        [LRKeyDescription("Distance")]
        Distance = 52,
        [LRKeyDescription("WaterPassLevelObservation")]
        WaterPassLevelObservation = 53,
        [LRKeyDescription("HeightDifferenceTachometry")]
        HeightDifferenceTachometry = 54,
        [LRKeyDescription("Tacheometry")]
        Tacheometry = 55,
        [LRKeyDescription("DirectionObservationGeodimeter")]
        DirectionObservationGeodimeter = 56,
        [LRKeyDescription("DirectionBackSight")]
        DirectionBackSight = 57
    }

    /// <remarks>Default equals normal measurement for first point</remarks>
    public enum PointCalcType
    {
        /// <summary>
        /// New is 0 and therefore the default of an unset PointCalcType.
        /// SurveyTachymeterStation.Create still sets PlaniType and AltiType to New explicitly.
        /// </summary>
        [LRKeyDescription("New")]
        New = 0,
        [LRKeyDescription("Fixpoint")]
        Fixpoint = 1,
        [LRKeyDescription("MoveableFixpoint")]
        MoveableFixpoint = 2,
        //only for import, if coordinates are missing
        //no coordinates can be calculated in this case = no measurements for the point
        [LRKeyDescription("None")]
        None = 3
    }

    /// <remarks>Default equals normal measurement for first point</remarks>
    public enum SurveyMeasureType : long
    {
        /// <summary>
        /// Codes 1 to 5 match SurveySessionType member for member, but 6 and 7 differ, so only that
        /// range can be carried between the two by number.
        /// </summary>
        [LRKeyDescription("Tachymeter")]
        Tachymeter = 1,
        [LRKeyDescription("GPS")]
        GPS = 2,
        [LRKeyDescription("Digitize")]
        Digitize = 3,
        [LRKeyDescription("Levelling")]
        Levelling = 4,
        [LRKeyDescription("ControlDistance")]
        ControlDistance = 5,
        [LRKeyDescription("TopobasePoint")]
        TopobasePoint = 6,
        [LRKeyDescription("MoveablePoint")]
        MoveablePoint = 7
    }

    /// <remarks>Fields are database values. For other objects: SurveyPointType</remarks>
    public enum SurveyMeasureSubType : long
    {
        /// <summary>
        /// Codes run from 1 to 6 with no 0, so an unset value names no sub type.
        /// </summary>
        [LRKeyDescription("FirstHousetop")]
        FirstHousetop = 1,
        [LRKeyDescription("SecondHousetop")]
        SecondHousetop = 2,
        [LRKeyDescription("FirstManhole")]
        FirstManhole = 3,
        [LRKeyDescription("SecondManhole")]
        SecondManhole = 4,
        [LRKeyDescription("SecondFaceMeasurement")]
        SecondFaceMeasurement = 5,
        [LRKeyDescription("NormalMeasurement")]
        NormalMeasurement = 6
    }

    /// <remarks>Fields are database values.</remarks>
    public enum SurveyDistanceType : long
    {
        /// <summary>
        /// Slope, Horizontal and NoReduction reuse the SurveyMeasureElementType codes 2, 4 and 13
        /// of SlopeDistance, HorizontalDistance and HorizontalDistanceAtTargetPointHeight.
        /// </summary>
        [LRKeyDescription("Slope")]
        Slope = 2,
        [LRKeyDescription("Horizontal")]
        Horizontal = 4,
        [LRKeyDescription("NoReduction")]
        NoReduction = 13
    }

    /// <remarks>Fields are database values.</remarks>
    public enum SurveyInstrumentType : long
    {
        /// <summary>
        /// Tachymeter and GPS share 1 and 2 with SurveySessionType. Digitizer (4) and Levelling (5)
        /// sit one above Digitize (3) and Levelling (4) there, so the numbers of these kinds cannot
        /// be cast from one enum to the other.
        /// </summary>
        [LRKeyDescription("Tachymeter")]
        Tachymeter = 1,
        [LRKeyDescription("GPS")]
        GPS = 2,
        [LRKeyDescription("Tape")]
        Tape = 3,
        [LRKeyDescription("Digitizer")]
        Digitizer = 4,
        [LRKeyDescription("Levelling")]
        Levelling = 5
    }

    /// <remarks>Fields are database values. In base of the enum are all file types.
    /// For other objects: SurveySessionType and MeasurementType</remarks>
    public enum SurveySessionType : long
    {
        /// <summary>
        /// SurveyTachymeterStation accepts only sessions of type Tachymeter and throws
        /// NoTachoSessionException for any other value.
        /// </summary>
        [LRKeyDescription("Tachymeter")]
        Tachymeter = 1,
        [LRKeyDescription("GPS")]
        GPS = 2,
        [LRKeyDescription("Digitize")]
        Digitize = 3,
        [LRKeyDescription("Levelling")]
        Levelling = 4,
        [LRKeyDescription("ControlDistance")]
        ControlDistance = 5,
        //only as instrument file type!!!
        [LRKeyDescription("TBFixpointSession")]
        TBFixpointSession = 6
    }

    /// <summary>
    /// A plain int enum without the database remark, where No = 0 is the default of an unset value.
    /// </summary>
    public enum SurveyTransCalcPara
    {		
        [LRKeyDescription("No")]
        No = 0,
        [LRKeyDescription("New")]
        New = 1,
        [LRKeyDescription("Previous")]
        Previous = 2
    }

    /// <remarks>Fields are database values.</remarks>
    public enum SurveyVerticalAngleType : long
    {
        /// <summary>
        /// Declared out of numeric order, the values equal ZenithAngle 14, NadirAngle 15 and
        /// VerticalAngle 5 in SurveyMeasureElementType.
        /// </summary>
        [LRKeyDescription("Zenith")]
        Zenith = 14,
        [LRKeyDescription("Nadir")]
        Nadir = 15,
        [LRKeyDescription("Vertical")]
        Vertical = 5
    }
    
    public enum SurveyControlDistanceResultType
    {
        /// <summary>
        /// None is 0, so an unset result reads as None rather than Undefine, which holds 5.
        /// </summary>
        [LRKeyDescription("CDTypeNone")]
        None = 0,
        [LRKeyDescription("CDTypeSuccessful")]
        Successful = 1,
        /// <summary>Not enough points found to calculate</summary>
        [LRKeyDescription("CDTypeNotSuccessfulGeometry")]
        NotSuccessfulGeometry = 2,
        [LRKeyDescription("CDTypeNotSuccessful")]
        NotSuccessful = 3,
        [LRKeyDescription("CDTypeNok")]
        Nok = 4,
        /// <summary>No result set yet</summary>
        [LRKeyDescription("CDTypeUndefine")]
        Undefine = 5
    }

    public enum SurveyPointType
    {
        /// <summary>
        /// No member is 0. SurveyTachymeterStation.Create defaults a new field point to BasePoint,
        /// and SurveyTachymeterMeasures switches Active only for DetailPoint measures.
        /// </summary>
        [LRKeyDescription("BasePoint")]
        BasePoint = 1,
        [LRKeyDescription("DetailPoint")]
        DetailPoint = 2
    }

}
