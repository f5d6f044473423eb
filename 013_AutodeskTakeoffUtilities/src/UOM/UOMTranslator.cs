using System;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>
    /// Conversion rates between units of measurement: a value in one unit times the rate gives the
    /// value in the other unit. Time units convert through the project's working calendar.
    /// </summary>
    public static class UOMTranslator
    {
        private static double msHoursPerDay = 8.0;
        private static double msDaysPerWeek = 5.0;
        private static double msWeeksPerMonth = 4.0;

        public static double HoursPerDay
        {
            get { return msHoursPerDay; }
            set { msHoursPerDay = value; }
        }

        public static double DaysPerWeek
        {
            get { return msDaysPerWeek; }
            set { msDaysPerWeek = value; }
        }

        public static double WeeksPerMonth
        {
            get { return msWeeksPerMonth; }
            set { msWeeksPerMonth = value; }
        }

        /// <summary>
        /// Rate between two units; lengths are taken as linear.
        /// </summary>
        public static double ConversionRate(UnitOfMeasurement from, UnitOfMeasurement to)
        {
            return ConversionRate(from, to, UnitType.Linear);
        }

        /// <summary>
        /// Rate between two units for values of the given type: area rates are the square and
        /// volume rates the cube of the linear rate. Units of different kinds, or without a size,
        /// convert at 1.
        /// </summary>
        public static double ConversionRate(UnitOfMeasurement from, UnitOfMeasurement to, UnitType unitType)
        {
            if (from == to)
            {
                return 1.0;
            }

            double fromSize = UnitSize(from);
            double toSize = UnitSize(to);
            if (double.IsNaN(fromSize) || double.IsNaN(toSize) || Kind(from) != Kind(to))
            {
                return 1.0;
            }

            double rate = fromSize / toSize;
            if (Kind(from) == UnitType.Linear)
            {
                if (unitType == UnitType.Area)
                {
                    return rate * rate;
                }
                if (unitType == UnitType.Volume)
                {
                    return rate * rate * rate;
                }
            }
            return rate;
        }

        private static UnitType Kind(UnitOfMeasurement unit)
        {
            if (unit > UnitOfMeasurement.Undefined && unit <= UnitOfMeasurement.MeasureUnitEnd)
            {
                return UnitType.Linear;
            }
            if ((unit > UnitOfMeasurement.TimeUnitStart && unit <= UnitOfMeasurement.TimeUnitEnd) || unit == UnitOfMeasurement.Minute)
            {
                return UnitType.Time;
            }
            if (unit > UnitOfMeasurement.WeightUnitStart && unit <= UnitOfMeasurement.WeightUnitEnd)
            {
                return UnitType.Weight;
            }
            return unit == UnitOfMeasurement.Each ? UnitType.Each : UnitType.Underfinded;
        }

        /// <summary>
        /// Size of one unit in metres, hours or kilograms; NaN for units without a size.
        /// </summary>
        private static double UnitSize(UnitOfMeasurement unit)
        {
            switch (unit)
            {
                case UnitOfMeasurement.Inches: return 0.0254;
                case UnitOfMeasurement.Feet:
                case UnitOfMeasurement.FeetAndInches: return 0.3048;
                case UnitOfMeasurement.Yards: return 0.9144;
                case UnitOfMeasurement.Miles: return 1609.344;
                case UnitOfMeasurement.Millimeters: return 0.001;
                case UnitOfMeasurement.Centimeters: return 0.01;
                case UnitOfMeasurement.Decimeters: return 0.1;
                case UnitOfMeasurement.Meters: return 1.0;
                case UnitOfMeasurement.Kilometers: return 1000.0;
                case UnitOfMeasurement.Points: return 0.0254 / 72.0;
                case UnitOfMeasurement.Twips: return 0.0254 / 1440.0;
                case UnitOfMeasurement.Each: return 1.0;
                case UnitOfMeasurement.Minute: return 1.0 / 60.0;
                case UnitOfMeasurement.Hour: return 1.0;
                case UnitOfMeasurement.Day: return msHoursPerDay;
                case UnitOfMeasurement.Week: return msHoursPerDay * msDaysPerWeek;
                case UnitOfMeasurement.Month: return msHoursPerDay * msDaysPerWeek * msWeeksPerMonth;
                case UnitOfMeasurement.Tonne: return 907.18474;
                case UnitOfMeasurement.Kilogram: return 1.0;
                case UnitOfMeasurement.Pound: return 0.45359237;
                case UnitOfMeasurement.MetricTonne: return 1000.0;
                default: return double.NaN;
            }
        }
    }
}
