/*
 * Maps each unit of measurement, paired with a unit type and a quantifier, to three string forms
 * and back: a UI string from the project's Resources class, a DWF string and a constant system
 * string. The static constructor fills one private dictionary once, keying each row by an integer
 * packed from the three enum values, and after that the table is only read. Enum-to-string
 * conversions are direct key lookups that return string.Empty on a miss. String-to-enum
 * conversions scan every row and return the unit and type of the first row whose compared strings
 * match. Those scans differ in which string forms they compare, whether case is ignored, and which
 * unit type they report when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>
    /// Every member is static and the class holds no instance state, so callers use it only through
    /// its static conversion methods.
    /// </summary>
    public class UOMStringConverter
    {
        /// <summary>
        /// One table row: the enum triple it is keyed by plus its three string forms. The fields
        /// are public and writable, but rows are built only by AddToUomMap during initialization
        /// and are not changed afterwards.
        /// </summary>
        private class UOMStruct
        {
            /// <summary>
            /// Returned by every string-to-enum method when this row is the first match.
            /// </summary>
            public UnitOfMeasurement UOM;
            /// <summary>
            /// Returned through the out parameter of the string-to-enum methods. Together with UOM
            /// and Quantifier it forms the dictionary key.
            /// </summary>
            public UnitType Type;
            /// <summary>
            /// Part of the key only. No string-to-enum method returns it, so a Singular row and a
            /// Complex row of the same unit give identical results.
            /// </summary>
            public Quantifier Quantifier;
            /// <summary>
            /// Resource string for display. It is compared by all four string-to-enum methods, so a
            /// UI string is accepted wherever the other forms are.
            /// </summary>
            public string UOMStringForUI;
            /// <summary>
            /// Constant string from UOMConstantStrings. It is compared by ConvertStringToUOM,
            /// ConvertConstantStringToUOM and ConvertStringToUOMForSys, and returned by
            /// ConvertUOMToStringForSys.
            /// </summary>
            public string UOMStringForSys;
            /// <summary>
            /// DWF code for this row. It is string.Empty for every Time and Weight row, so those
            /// units have no DWF form.
            /// </summary>
            public string UOMStringForDWF;

            /// <summary>
            /// The parameter order is UI, DWF, Sys, which differs from the field order above.
            /// Callers must pass the strings in that order or rows get their forms swapped;
            /// AddToUomMap forwards its arguments in this matching order.
            /// </summary>
            public UOMStruct(UnitOfMeasurement uom, UnitType type, Quantifier quantifier, 
                string uomStrUI, string uomStrDWF, string uomStrSys)
            {
                this.UOM=uom;
                this.Type=type;
                this.Quantifier=quantifier;
                this.UOMStringForUI=uomStrUI;
                this.UOMStringForDWF=uomStrDWF;
                this.UOMStringForSys=uomStrSys;
            }
        }

        /// <summary>
        /// The single shared table, keyed by KeyToMap. It is written only inside InitializeStruct
        /// and only read by the public methods.
        /// </summary>
        private static Dictionary<int, UOMStruct> msUomData;

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so the table
        /// is full before any conversion executes.
        /// </summary>
        static UOMStringConverter()
        {
            InitializeStruct();
        }

        /// <summary>
        /// Builds a fresh dictionary and adds 86 rows, 43 per quantifier. Each key must be unique:
        /// Dictionary.Add throws ArgumentException on a duplicate, and because this runs inside the
        /// static constructor, the exception surfaces as TypeInitializationException and leaves the
        /// whole class unusable.
        /// </summary>
        private static void InitializeStruct()
        {
            msUomData=new Dictionary<int, UOMStruct>();

            // Linear Singular rows. The arguments are unit, type, quantifier, then the UI resource
            // string, the DWF string and the constant string, in the order AddToUomMap expects.
            AddToUomMap(UnitOfMeasurement.Inches, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_INCH, UOMDWFStrings.LINEAR_INCH, UOMConstantStrings.LINEAR_INCH);
            AddToUomMap(UnitOfMeasurement.Feet, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_FOOT, UOMDWFStrings.LINEAR_FOOT, UOMConstantStrings.LINEAR_FOOT);
            AddToUomMap(UnitOfMeasurement.Yards, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_YARD, UOMDWFStrings.LINEAR_YARD, UOMConstantStrings.LINEAR_YARD);
            AddToUomMap(UnitOfMeasurement.Miles, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_MILE, UOMDWFStrings.LINEAR_MILE, UOMConstantStrings.LINEAR_MILE);

            // Metric linear units follow the imperial ones. Registration order only matters for
            // which row a string scan reaches first.
            AddToUomMap(UnitOfMeasurement.Millimeters, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_MILLIMETER, UOMDWFStrings.LINEAR_MILLIMETER, UOMConstantStrings.LINEAR_MILLIMETER);
            AddToUomMap(UnitOfMeasurement.Centimeters, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_CENTERMETER, UOMDWFStrings.LINEAR_CENTERMETER, UOMConstantStrings.LINEAR_CENTERMETER);
            AddToUomMap(UnitOfMeasurement.Meters, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_METER, UOMDWFStrings.LINEAR_METER, UOMConstantStrings.LINEAR_METER);
            AddToUomMap(UnitOfMeasurement.Kilometers, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_KILOMETER, UOMDWFStrings.LINEAR_KILOMETER, UOMConstantStrings.LINEAR_KILOMETER);

            // Points and twips use the same row layout as the other linear units.
            AddToUomMap(UnitOfMeasurement.Points, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_POINT, UOMDWFStrings.LINEAR_POINT, UOMConstantStrings.LINEAR_POINT);
            AddToUomMap(UnitOfMeasurement.Twips, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_TWIP, UOMDWFStrings.LINEAR_TWIP, UOMConstantStrings.LINEAR_TWIP);

            AddToUomMap(UnitOfMeasurement.Decimeters, UnitType.Linear, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_DECIMETER, UOMDWFStrings.LINEAR_DECIMETER, UOMConstantStrings.LINEAR_DECIMETER);

            // Area rows reuse the same UnitOfMeasurement values as the linear rows. Only the
            // UnitType part of the key keeps, for example, Feet/Linear and Feet/Area apart.
            AddToUomMap(UnitOfMeasurement.Inches, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_INCH, UOMDWFStrings.AREA_INCH, UOMConstantStrings.AREA_INCH);
            AddToUomMap(UnitOfMeasurement.Feet, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_FOOT, UOMDWFStrings.AREA_FOOT, UOMConstantStrings.AREA_FOOT);
            AddToUomMap(UnitOfMeasurement.Yards, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_YARD, UOMDWFStrings.AREA_YARD, UOMConstantStrings.AREA_YARD);
            AddToUomMap(UnitOfMeasurement.Miles, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_MILE, UOMDWFStrings.AREA_MILE, UOMConstantStrings.AREA_MILE);

            AddToUomMap(UnitOfMeasurement.Millimeters, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_MILLIMETER, UOMDWFStrings.AREA_MILLIMETER, UOMConstantStrings.AREA_MILLIMETER);
            AddToUomMap(UnitOfMeasurement.Centimeters, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_CENTERMETER, UOMDWFStrings.AREA_CENTERMETER, UOMConstantStrings.AREA_CENTERMETER);
            AddToUomMap(UnitOfMeasurement.Meters, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_METER, UOMDWFStrings.AREA_METER, UOMConstantStrings.AREA_METER);
            AddToUomMap(UnitOfMeasurement.Kilometers, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_KILOMETER, UOMDWFStrings.AREA_KILOMETER, UOMConstantStrings.AREA_KILOMETER);

            AddToUomMap(UnitOfMeasurement.Points, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_POINT, UOMDWFStrings.AREA_POINT, UOMConstantStrings.AREA_POINT);
            AddToUomMap(UnitOfMeasurement.Twips, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_TWIP, UOMDWFStrings.AREA_TWIP, UOMConstantStrings.AREA_TWIP);

            AddToUomMap(UnitOfMeasurement.Decimeters, UnitType.Area, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_DECIMETER, UOMDWFStrings.AREA_DECIMETER, UOMConstantStrings.AREA_DECIMETER);

            // Volume rows, again distinguished from the linear and area rows by UnitType alone.
            AddToUomMap(UnitOfMeasurement.Inches, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_INCH, UOMDWFStrings.VOLUME_INCH, UOMConstantStrings.VOLUME_INCH);
            AddToUomMap(UnitOfMeasurement.Feet, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_FOOT, UOMDWFStrings.VOLUME_FOOT, UOMConstantStrings.VOLUME_FOOT);
            AddToUomMap(UnitOfMeasurement.Yards, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_YARD, UOMDWFStrings.VOLUME_YARD, UOMConstantStrings.VOLUME_YARD);
            AddToUomMap(UnitOfMeasurement.Miles, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_MILE, UOMDWFStrings.VOLUME_MILE, UOMConstantStrings.VOLUME_MILE);

            AddToUomMap(UnitOfMeasurement.Millimeters, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_MILLIMETER, UOMDWFStrings.VOLUME_MILLIMETER, UOMConstantStrings.VOLUME_MILLIMETER);
            AddToUomMap(UnitOfMeasurement.Centimeters, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_CENTERMETER, UOMDWFStrings.VOLUME_CENTERMETER, UOMConstantStrings.VOLUME_CENTERMETER);
            AddToUomMap(UnitOfMeasurement.Meters, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_METER, UOMDWFStrings.VOLUME_METER, UOMConstantStrings.VOLUME_METER);
            AddToUomMap(UnitOfMeasurement.Kilometers, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_KILOMETER, UOMDWFStrings.VOLUME_KILOMETER, UOMConstantStrings.VOLUME_KILOMETER);

            AddToUomMap(UnitOfMeasurement.Points, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_POINT, UOMDWFStrings.VOLUME_POINT, UOMConstantStrings.VOLUME_POINT);
            AddToUomMap(UnitOfMeasurement.Twips, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_TWIP, UOMDWFStrings.VOLUME_TWIP, UOMConstantStrings.VOLUME_TWIP);

            AddToUomMap(UnitOfMeasurement.Decimeters, UnitType.Volume, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_DECIMETER, UOMDWFStrings.VOLUME_DECIMETER, UOMConstantStrings.VOLUME_DECIMETER);

            // Time rows pass string.Empty as the DWF form. ConvertUOMToDWFString therefore returns
            // an empty string for them, and ConvertDWFStringToUOM can reach them only through
            // their UI string.
            AddToUomMap(UnitOfMeasurement.Month, UnitType.Time, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_MONTH, string.Empty, UOMConstantStrings.TIME_MONTH);
            AddToUomMap(UnitOfMeasurement.Week, UnitType.Time, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_WEEK, string.Empty, UOMConstantStrings.TIME_WEEK);
            AddToUomMap(UnitOfMeasurement.Day, UnitType.Time, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_DAY, string.Empty, UOMConstantStrings.TIME_DAY);
            AddToUomMap(UnitOfMeasurement.Hour, UnitType.Time, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_HOUR, string.Empty, UOMConstantStrings.TIME_HOUR);
            AddToUomMap(UnitOfMeasurement.Minute, UnitType.Time, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_MINUTE, string.Empty, UOMConstantStrings.TIME_MINUTE);

            // Weight rows also have no DWF form, for the same reason as the time rows.
            AddToUomMap(UnitOfMeasurement.Tonne, UnitType.Weight, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_TONNE, string.Empty, UOMConstantStrings.WEIGHT_TONNE);
            AddToUomMap(UnitOfMeasurement.Pound, UnitType.Weight, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_POUND, string.Empty, UOMConstantStrings.WEIGHT_POUND);
            AddToUomMap(UnitOfMeasurement.Kilogram, UnitType.Weight, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_KILOGRAM, string.Empty, UOMConstantStrings.WEIGHT_KILOGRAM);
            AddToUomMap(UnitOfMeasurement.MetricTonne, UnitType.Weight, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_METRICTONNE, string.Empty, UOMConstantStrings.WEIGHT_METRICTONNE);

            // The Each row uses Each both as the unit and as the type.
            AddToUomMap(UnitOfMeasurement.Each, UnitType.Each, Quantifier.Singular, Autodesk.Takeoff.Utilities.Properties.Resources.STR_EACH, UOMDWFStrings.EACH, UOMConstantStrings.EACH);

            // Complex rows mirror the Singular rows one for one, using the _COMPLEX strings.
            // Because unit and type are the same as in the Singular rows, a string scan gives the
            // same result whichever quantifier row matches.
            AddToUomMap(UnitOfMeasurement.Inches, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_INCH_COMPLEX, UOMDWFStrings.LINEAR_INCH_COMPLEX, UOMConstantStrings.LINEAR_INCH_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Feet, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_FOOT_COMPLEX, UOMDWFStrings.LINEAR_FOOT_COMPLEX, UOMConstantStrings.LINEAR_FOOT_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Yards, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_YARD_COMPLEX, UOMDWFStrings.LINEAR_YARD_COMPLEX, UOMConstantStrings.LINEAR_YARD_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Miles, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_MILE_COMPLEX, UOMDWFStrings.LINEAR_MILE_COMPLEX, UOMConstantStrings.LINEAR_MILE_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Millimeters, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_MILLIMETER_COMPLEX, UOMDWFStrings.LINEAR_MILLIMETER_COMPLEX, UOMConstantStrings.LINEAR_MILLIMETER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Centimeters, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_CENTERMETER_COMPLEX, UOMDWFStrings.LINEAR_CENTERMETER_COMPLEX, UOMConstantStrings.LINEAR_CENTERMETER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Meters, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_METER_COMPLEX, UOMDWFStrings.LINEAR_METER_COMPLEX, UOMConstantStrings.LINEAR_METER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Kilometers, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_KILOMETER_COMPLEX, UOMDWFStrings.LINEAR_KILOMETER_COMPLEX, UOMConstantStrings.LINEAR_KILOMETER_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Points, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_POINT_COMPLEX, UOMDWFStrings.LINEAR_POINT_COMPLEX, UOMConstantStrings.LINEAR_POINT_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Twips, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_TWIP_COMPLEX, UOMDWFStrings.LINEAR_TWIP_COMPLEX, UOMConstantStrings.LINEAR_TWIP_COMPLEX);

            // The Complex decimeter rows close each unit type group, in the same position as in
            // the Singular block.
            AddToUomMap(UnitOfMeasurement.Decimeters, UnitType.Linear, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_LINEAR_DECIMETER_COMPLEX, UOMDWFStrings.LINEAR_DECIMETER_COMPLEX, UOMConstantStrings.LINEAR_DECIMETER_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Inches, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_INCH_COMPLEX, UOMDWFStrings.AREA_INCH_COMPLEX, UOMConstantStrings.AREA_INCH_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Feet, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_FOOT_COMPLEX, UOMDWFStrings.AREA_FOOT_COMPLEX, UOMConstantStrings.AREA_FOOT_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Yards, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_YARD_COMPLEX, UOMDWFStrings.AREA_YARD_COMPLEX, UOMConstantStrings.AREA_YARD_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Miles, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_MILE_COMPLEX, UOMDWFStrings.AREA_MILE_COMPLEX, UOMConstantStrings.AREA_MILE_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Millimeters, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_MILLIMETER_COMPLEX, UOMDWFStrings.AREA_MILLIMETER_COMPLEX, UOMConstantStrings.AREA_MILLIMETER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Centimeters, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_CENTERMETER_COMPLEX, UOMDWFStrings.AREA_CENTERMETER_COMPLEX, UOMConstantStrings.AREA_CENTERMETER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Meters, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_METER_COMPLEX, UOMDWFStrings.AREA_METER_COMPLEX, UOMConstantStrings.AREA_METER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Kilometers, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_KILOMETER_COMPLEX, UOMDWFStrings.AREA_KILOMETER_COMPLEX, UOMConstantStrings.AREA_KILOMETER_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Points, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_POINT_COMPLEX, UOMDWFStrings.AREA_POINT_COMPLEX, UOMConstantStrings.AREA_POINT_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Twips, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_TWIP_COMPLEX, UOMDWFStrings.AREA_TWIP_COMPLEX, UOMConstantStrings.AREA_TWIP_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Decimeters, UnitType.Area, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_AREA_DECIMETER_COMPLEX, UOMDWFStrings.AREA_DECIMETER_COMPLEX, UOMConstantStrings.AREA_DECIMETER_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Inches, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_INCH_COMPLEX, UOMDWFStrings.VOLUME_INCH_COMPLEX, UOMConstantStrings.VOLUME_INCH_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Feet, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_FOOT_COMPLEX, UOMDWFStrings.VOLUME_FOOT_COMPLEX, UOMConstantStrings.VOLUME_FOOT_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Yards, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_YARD_COMPLEX, UOMDWFStrings.VOLUME_YARD_COMPLEX, UOMConstantStrings.VOLUME_YARD_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Miles, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_MILE_COMPLEX, UOMDWFStrings.VOLUME_MILE_COMPLEX, UOMConstantStrings.VOLUME_MILE_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Millimeters, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_MILLIMETER_COMPLEX, UOMDWFStrings.VOLUME_MILLIMETER_COMPLEX, UOMConstantStrings.VOLUME_MILLIMETER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Centimeters, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_CENTERMETER_COMPLEX, UOMDWFStrings.VOLUME_CENTERMETER_COMPLEX, UOMConstantStrings.VOLUME_CENTERMETER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Meters, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_METER_COMPLEX, UOMDWFStrings.VOLUME_METER_COMPLEX, UOMConstantStrings.VOLUME_METER_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Kilometers, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_KILOMETER_COMPLEX, UOMDWFStrings.VOLUME_KILOMETER_COMPLEX, UOMConstantStrings.VOLUME_KILOMETER_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Points, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_POINT_COMPLEX, UOMDWFStrings.VOLUME_POINT_COMPLEX, UOMConstantStrings.VOLUME_POINT_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Twips, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_TWIP_COMPLEX, UOMDWFStrings.VOLUME_TWIP_COMPLEX, UOMConstantStrings.VOLUME_TWIP_COMPLEX);

            AddToUomMap(UnitOfMeasurement.Decimeters, UnitType.Volume, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_VOLUME_DECIMETER_COMPLEX, UOMDWFStrings.VOLUME_DECIMETER_COMPLEX, UOMConstantStrings.VOLUME_DECIMETER_COMPLEX);

            // Complex time rows, which also have empty DWF strings.
            AddToUomMap(UnitOfMeasurement.Month, UnitType.Time, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_MONTH_COMPLEX, string.Empty, UOMConstantStrings.TIME_MONTH_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Week, UnitType.Time, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_WEEK_COMPLEX, string.Empty, UOMConstantStrings.TIME_WEEK_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Day, UnitType.Time, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_DAY_COMPLEX, string.Empty, UOMConstantStrings.TIME_DAY_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Hour, UnitType.Time, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_HOUR_COMPLEX, string.Empty, UOMConstantStrings.TIME_HOUR_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Minute, UnitType.Time, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_TIME_MINUTE_COMPLEX, string.Empty, UOMConstantStrings.TIME_MINUTE_COMPLEX);

            // Complex weight rows, which also have empty DWF strings.
            AddToUomMap(UnitOfMeasurement.Tonne, UnitType.Weight, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_TONNE_COMPLEX, string.Empty, UOMConstantStrings.WEIGHT_TONNE_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Pound, UnitType.Weight, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_POUND_COMPLEX, string.Empty, UOMConstantStrings.WEIGHT_POUND_COMPLEX);
            AddToUomMap(UnitOfMeasurement.Kilogram, UnitType.Weight, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_KILOGRAM_COMPLEX, string.Empty, UOMConstantStrings.WEIGHT_KILOGRAM_COMPLEX);
            AddToUomMap(UnitOfMeasurement.MetricTonne, UnitType.Weight, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_WEIGHT_METRICTONNE_COMPLEX, string.Empty, UOMConstantStrings.WEIGHT_METRICTONNE_COMPLEX);

            // The Complex Each row reuses exactly the Singular Each strings. A string scan may
            // match either Each row and returns Each/Each in both cases, while the forward lookups
            // return the same strings for both quantifiers.
            AddToUomMap(UnitOfMeasurement.Each, UnitType.Each, Quantifier.Complex, Autodesk.Takeoff.Utilities.Properties.Resources.STR_EACH, UOMDWFStrings.EACH, UOMConstantStrings.EACH);
        }

        /// <summary>
        /// Packs the key and stores one row. A repeated unit/type/quantifier triple throws here, as
        /// described for InitializeStruct.
        /// </summary>
        private static void AddToUomMap(UnitOfMeasurement uom, UnitType type, Quantifier quantifier, string uomStrUI, string uomStrDWF, string uomStrSys)
        {
            msUomData.Add(KeyToMap(uom, type, quantifier), new UOMStruct(uom, type, quantifier, uomStrUI, uomStrDWF, uomStrSys));
        }

        /// <summary>
        /// Packs the three enum values as decimal digits: unit times 100, plus type times 10, plus
        /// quantifier. For instance, underlying values 3, 2 and 1 give 300 + 20 + 1 = 321. Keys
        /// stay distinct only while the type and quantifier values each stay between 0 and 9.
        /// Otherwise the digits overlap; for example, type 1 with quantifier 10 adds the same 20 as
        /// type 2 with quantifier 0.
        /// </summary>
        private static int KeyToMap(UnitOfMeasurement uom, UnitType type, Quantifier quantifier)
        {
            int result=0;
            result+=(int)uom*100;
            result+=(int)type*10;
            result+=(int)quantifier;
            return result;
        }

        /// <summary>
        /// Converting from DWF string or DWF UI string to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">DWF string</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertDWFStringToUOM(string uomStr)
        {
            // The initial value is discarded, because the callee must assign an out argument. This
            // overload simply drops the unit type.
            UnitType temp=UnitType.Linear;
            return ConvertDWFStringToUOM(uomStr, out temp);
        }

        /// <summary>
        /// Converting from DWF string or DWF UI string to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">DWF string</param>
        /// <param name="uomType">Unit type</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertDWFStringToUOM(string uomStr, out UnitType uomType)
        {
            // Assigned first so that the early return for empty input and the no-match return both
            // report Underfinded. This differs from the other string scans, which report Linear
            // when nothing matches.
            uomType=UnitType.Underfinded;

            // The same guard opens every public conversion. It throws ArgumentException if the
            // shared table is null.
            if (msUomData==null)
                throw new ArgumentException();

            // This early return is needed and not just a shortcut. Without it, an empty string
            // would equal the empty DWF string of the first Time or Weight row the scan reached,
            // and that unit would be returned instead of Undefined.
            if (string.IsNullOrEmpty(uomStr))
                return UnitOfMeasurement.Undefined;

            // Compares each row's DWF and UI strings with ordinal, case-sensitive equality and
            // returns the first row that matches in Values enumeration order. For example, "ft"
            // would not match a row whose string is "FT".
            foreach (UOMStruct uom in msUomData.Values)
            {
                if (uom.UOMStringForDWF==uomStr || uom.UOMStringForUI==uomStr)
                {
                    uomType=uom.Type;
                    return uom.UOM;
                }
            }

            return UnitOfMeasurement.Undefined;
        }

        /// <summary>
        /// Converting from UI string to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">UI string</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertStringToUOM(string uomStr)
        {
            // The initial value is discarded because the callee always assigns the out argument.
            UnitType temp=UnitType.Linear;
            return ConvertStringToUOM(uomStr, out temp);
        }

        /// <summary>
        /// Converting UI string to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">DWF UI string</param>
        /// <param name="uomType">Unit type</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertStringToUOM(string uomStr, out UnitType uomType)
        {
            // uomType is not set up front here, so each return path below assigns it itself.
            if (msUomData==null)
                throw new ArgumentException();

            if (string.IsNullOrEmpty(uomStr))
            {
                uomType=UnitType.Underfinded;
                return UnitOfMeasurement.Undefined;
            }

            // Case-insensitive scan that tries each row's UI string, then its Sys string, and
            // returns on the first hit. Row strings that are null or empty are skipped, so an
            // empty form never matches.
            foreach (UOMStruct uom in msUomData.Values)
            {
                // ToUpper uses the current culture, so the comparison follows that culture's
                // casing rules rather than invariant ones.
                if (!string.IsNullOrEmpty(uom.UOMStringForUI) && uom.UOMStringForUI.ToUpper()==uomStr.ToUpper())
                {
                    uomType=uom.Type;
                    return uom.UOM;
                }
                else if (!string.IsNullOrEmpty(uom.UOMStringForSys) && uom.UOMStringForSys.ToUpper()==uomStr.ToUpper())
                {
                    uomType=uom.Type;
                    return uom.UOM;
                }
            }

            //special handling for Each conversions
            if (uomStr.Length>=3 && uomStr.Substring(0, 3).ToUpper()=="EA/")
            {
                // Reached only when no row matched. Any input starting with "EA/" in any case,
                // such as "ea/box", is treated as Each. The Length >= 3 test before the Substring
                // call keeps input like "ea" from throwing ArgumentOutOfRangeException.
                uomType=UnitType.Each;
                return UnitOfMeasurement.Each;
            }

            // On no match this reports Linear together with Undefined. Callers should test the
            // returned unit, not the type, to detect failure.
            uomType=UnitType.Linear;
            return UnitOfMeasurement.Undefined;
        }

        /// <summary>
        /// Converting from Constant string to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">Constant string without spaces</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertConstantStringToUOM(string uomStr)
        {
            // The initial value is discarded because the callee always assigns the out argument.
            UnitType temp=UnitType.Linear;
            return ConvertConstantStringToUOM(uomStr, out temp);
        }

        /// <summary>
        /// Converting Constant string to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">Constant string without spaces</param>
        /// <param name="uomType">Unit type</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertConstantStringToUOM(string uomStr, out UnitType uomType)
        {
            // Guard on the shared table, the same as in the other conversions.
            if (msUomData==null)
                throw new ArgumentException();

            // Null or empty input returns Undefined with type Underfinded before any row is
            // examined.
            if (string.IsNullOrEmpty(uomStr))
            {
                uomType=UnitType.Underfinded;
                return UnitOfMeasurement.Undefined;
            }

            // Exact ordinal comparison against each row's Sys string or UI string, with no case
            // folding and no prefix fallback. The first row that matches in Values order wins.
            foreach (UOMStruct uom in msUomData.Values)
            {
                if (uom.UOMStringForSys==uomStr || uom.UOMStringForUI==uomStr)
                {
                    uomType=uom.Type;
                    return uom.UOM;
                }
            }

            // On no match this reports Linear with Undefined, the same as ConvertStringToUOM.
            uomType=UnitType.Linear;
            return UnitOfMeasurement.Undefined;
        }

        /// <summary>
        /// Converting from UI string for system to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">UI string for system</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertStringToUOMForSys(string uomStr)
        {
            // The initial value is discarded because the callee always assigns the out argument.
            UnitType temp=UnitType.Linear;
            return ConvertStringToUOMForSys(uomStr, out temp);
        }

        /// <summary>
        /// Converting UI string for system to Unit of Measurement
        /// </summary>
        /// <param name="uomStr">UI string for system</param>
        /// <param name="uomType">Unit type</param>
        /// <returns>UnitOfMeasurement</returns>
        public static UnitOfMeasurement ConvertStringToUOMForSys(string uomStr, out UnitType uomType)
        {
            if (msUomData==null)
                throw new ArgumentException();

            // Null or empty input returns Undefined with type Underfinded before the scan.
            if (string.IsNullOrEmpty(uomStr))
            {
                uomType=UnitType.Underfinded;
                return UnitOfMeasurement.Undefined;
            }

            // Compares Sys and UI strings case-insensitively using ToLowerInvariant, which does
            // not depend on the current culture. ToLowerInvariant is called on the row strings
            // directly, so every row's Sys and UI strings must be non-null for the scan to
            // complete.
            foreach (UOMStruct uom in msUomData.Values)
            {
                if (uom.UOMStringForSys.ToLowerInvariant()==uomStr.ToLowerInvariant() || uom.UOMStringForUI.ToLowerInvariant()==uomStr.ToLowerInvariant())
                {
                    uomType=uom.Type;
                    return uom.UOM;
                }
            }

            // On no match this reports Linear with Undefined, the same as the other non-DWF scans.
            uomType=UnitType.Linear;
            return UnitOfMeasurement.Undefined;
        }

        /// <summary>
        /// Converting from Unit of Measurement to UI string
        /// </summary>
        /// <param name="uom">Unit of measurement</param>
        /// <param name="type">Unit type</param>
        /// <param name="quantifier">Quantifier</param>
        /// <returns>Unit of measurement string</returns>
        public static string ConvertUOMToDWFString(UnitOfMeasurement uom, UnitType type, Quantifier quantifier)
        {
            // Guard on the shared table, the same as in the string-to-enum methods.
            if (msUomData==null)
                throw new ArgumentException();

            // The initial null is overwritten by TryGetValue, which always assigns its out
            // argument.
            UOMStruct result=null;
            // Returns the DWF code of the row.
            if (msUomData.TryGetValue(KeyToMap(uom, type, quantifier), out result))
                return result.UOMStringForDWF;

            // Returned when no row has this triple. The same empty string also comes back for
            // existing Time and Weight rows, so an empty result cannot tell a missing row from a
            // row with no DWF form.
            return string.Empty;
        }

        /// <summary>
        /// Converting from Unit of Measurement to UI string
        /// </summary>
        /// <param name="uom">Unit of measurement</param>
        /// <param name="type">Unit type</param>
        /// <param name="quantifier">Quantifier</param>
        /// <returns>Unit of measurement string</returns>
        public static string ConvertUOMToString(UnitOfMeasurement uom, UnitType type, Quantifier quantifier)
        {
            // Guard on the shared table.
            if (msUomData==null)
                throw new ArgumentException();

            UOMStruct result=null;
            // A single key lookup built by KeyToMap. The quantifier must match exactly, so
            // Singular and Complex return their own UI strings, except for Each, whose two rows
            // share one string.
            if (msUomData.TryGetValue(KeyToMap(uom, type, quantifier), out result))
                return result.UOMStringForUI;

            // Returned when no row has this unit/type/quantifier triple.
            return string.Empty;
        }

        /// <summary>
        /// Converting from Unit of Measurement to UI string for system
        /// </summary>
        /// <param name="uom">Unit of measurement</param>
        /// <param name="type">Unit type</param>
        /// <param name="quantifier">Quantifier</param>
        /// <returns>Unit of measurement string for system</returns>
        public static string ConvertUOMToStringForSys(UnitOfMeasurement uom, UnitType type, Quantifier quantifier)
        {
            // Guard on the shared table.
            if (msUomData==null)
                throw new ArgumentException();

            UOMStruct result=null;
            // Key lookup that returns the row's constant string. ConvertStringToUOM,
            // ConvertConstantStringToUOM and ConvertStringToUOMForSys all accept this string, so
            // it can be turned back into the same unit and type.
            if (msUomData.TryGetValue(KeyToMap(uom, type, quantifier), out result))
                return result.UOMStringForSys;

            // Returned when no row has this triple.
            return string.Empty;
        }
    }
}
