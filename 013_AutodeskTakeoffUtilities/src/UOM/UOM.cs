using System;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>
    /// Unit Of Measurement. 
    /// Comes from OMNIDATA C_WM_UOM.h
    /// and Omni\Builder\WM\Src\WM_UOM.h
    /// </summary>
    public enum UnitOfMeasurement
    {
        /// <summary>
        /// As Published units
        /// </summary>
        AsPublished = -1,

        /// <summary>
        /// Measure unit start
        /// </summary>
        MeasureUnitStart = -1,

        /// <summary>
        /// Undefine UOM
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Inch(es)
        /// </summary>
        Inches = 1,

        /// <summary>
        /// foot or feet
        /// </summary>
        Feet = 2,

        /// <summary>
        /// Feet and Inches (feet-inches)
        /// </summary>
        FeetAndInches = 3,

        /// <summary>
        /// yard(s)
        /// </summary>
        Yards = 4,

        /// <summary>
        /// mile(s)
        /// </summary>
        Miles = 5,

        /// <summary>
        /// millimeter(s)
        /// </summary>
        Millimeters = 6,

        /// <summary>
        /// centimeter(s)
        /// </summary>
        Centimeters = 7,

        /// <summary>
        /// meter(s)
        /// </summary>
        Meters = 8,

        /// <summary>
        /// kilometer(s)
        /// </summary>
        Kilometers = 9,
        
        /// <summary>
        /// point(s)
        /// </summary>
        Points = 10,

        /// <summary>
        /// twip(s) (commonly used in printers). 1/20 of a point.
        /// </summary>
        Twips = 11,

        /// <summary>
        /// decimeters
        /// </summary>
        Decimeters = 12,
        
        /// <summary>
        /// Measure unit end
        /// </summary>
        MeasureUnitEnd = 12,

        /// <summary>
        /// each unit start
        /// </summary>
        EachUnitStart = 12,

        /// <summary>
        /// Each count
        /// </summary>
        Each = 13,

        /// <summary>
        /// each unit end
        /// </summary>
        EachUnitEnd = 13,

        /// <summary>
        /// Time unit start
        /// </summary>
        TimeUnitStart = 13,

        /// <summary>
        /// Hours
        /// </summary>
        Hour = 14,

        /// <summary>
        /// Days
        /// </summary>
        Day = 15,

        /// <summary>
        /// Week
        /// </summary>
        Week = 16,

        /// <summary>
        /// Month
        /// </summary>
        Month = 17,

        /// <summary>
        /// Time unit end
        /// </summary>
        TimeUnitEnd = 17,

        /// <summary>
        /// Weight unit start
        /// </summary>
        WeightUnitStart = 17,

        /// <summary>
        /// Tonne
        /// </summary>
        Tonne = 18,

        /// <summary>
        /// kilogram
        /// </summary>
        Kilogram = 19,

        /// <summary>
        /// Pounds
        /// </summary>
        Pound = 20,

        /// <summary>
        /// Metric ton (tonne)
        /// </summary>
        MetricTonne = 21,

        /// <summary>
        /// Weight unit end
        /// </summary>
        WeightUnitEnd = 21,

        /// <summary>
        /// Minute(s)
        /// </summary>
        Minute = 22,
    }

    /// <summary>
    /// Enumerated Media UnitOfMeasurement.
    /// </summary>
    public enum UnitSystem
    {
        /// <summary>
        /// The unit is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The unit system is imperial.
        /// </summary>
        Imperial = 0,

        /// <summary>
        /// The unit system  is metric.
        /// </summary>
        Metric = 1
    }

    /// <summary>
    /// Unit types.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Underfinded. 
        /// </summary>
        Underfinded = 0,

        /// <summary>
        /// Quantity type can be counted in "Each" unit
        /// </summary>
        Each = 1,

        /// <summary>
        /// Quantity type can be counted in "Linear" unit
        /// </summary>
        Linear = 2,

        /// <summary>
        /// Quantity type can be counted in "Area" unit
        /// </summary>
        Area = 3,

        /// <summary>
        /// Quantity type can be counted in "Volume" unit
        /// </summary>
        Volume = 4,

        /// <summary>
        /// Quantity type involves a "Time" unit
        /// </summary>
        Time = 5,

        /// <summary>
        /// Quantity type involves a "Weight" unit
        /// </summary>
        Weight = 6
    }

    /// <summary>
    /// WM_UnitQuantifier enum
    /// </summary>
    public enum Quantifier
    {
        /// <summary>
        /// Singular, Single quantifier of UOM, Ex: UOM is defined as "inch(s)" and expressed as unit '1'
        /// </summary>
        Singular = 0,

        /// <summary>
        /// Complex, UOM contains product of Seperate UOMs. Ex: UOM is defined as "inch(es) inch(es)", and expressed as unit '2'
        /// </summary>
        Complex = 1
    }
}
