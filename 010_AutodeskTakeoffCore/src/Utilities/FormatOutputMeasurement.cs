/*
 * Turns a raw measurement into display text: it converts the value to a display unit with
 * UOMTranslator rates and appends the unit name from UOMStringConverter, or builds a
 * feet-and-inches string. A helper maps takeoff entity types to the unit type the formatter needs.
 */
using System;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.Utilities
{
    class FormatOutputMeasurement
    {
        public FormatOutputMeasurement()
        {
        }

        /// <summary>
        /// Linear values asked for in feet and inches are shown as decimal feet instead, and area
        /// values are always shown in feet whatever display unit is passed. The feet-and-inches
        /// branch below is therefore reached only for other unit types.
        /// </summary>
        public static string GetFormatedMeasurement(double dMeasurement, UnitOfMeasurement uom, UnitOfMeasurement displayUnit, UnitType unitType)
        {
            if (unitType == UnitType.Linear)
            {
                if (displayUnit == UnitOfMeasurement.FeetAndInches)
                {
                    displayUnit = UnitOfMeasurement.Feet;
                }
            }

            if (unitType == UnitType.Area)
            {
                displayUnit = UnitOfMeasurement.Feet;
            }

            double dConRate = UOMTranslator.ConversionRate(uom, displayUnit, unitType);
            string strUnit = UOMStringConverter.ConvertUOMToString(displayUnit, unitType, Quantifier.Singular);
            dMeasurement = dMeasurement * dConRate;

            if (displayUnit != UnitOfMeasurement.FeetAndInches)
            {
                // Shows up to three decimals in the current culture with trailing zeros dropped,
                // so 12.34567 becomes 12.346 followed by a space and the unit name.
                return dMeasurement.ToString("##0.###", System.Globalization.CultureInfo.CurrentCulture) + " " + strUnit;
            }
            else
            {
                // The sign is set aside so the whole-feet floor works on the magnitude. With rates
                // of 1 and 12, 2.5 gives 2 feet and a 6-inch remainder, shown as 2' - 6''.
                bool isNegative = (dMeasurement < 0);
                dMeasurement = Math.Abs(dMeasurement);
                double ft = UOMTranslator.ConversionRate(UnitOfMeasurement.FeetAndInches, UnitOfMeasurement.Feet, unitType);
                double inch = UOMTranslator.ConversionRate(UnitOfMeasurement.FeetAndInches, UnitOfMeasurement.Inches, unitType);

                int cFeet = (int)Math.Floor(dMeasurement * ft);
                double cInch = (dMeasurement - (cFeet / ft)) * inch;

                string strFeetInch = String.Empty;
                if (isNegative)
                {
                    cFeet = -cFeet;
                }
                strFeetInch = cFeet + "'";
                // Inches under a thousandth are left off, and the en-us culture keeps a period as
                // the decimal mark.
                if ((int)(cInch * 1000) > 0)  // 3 digits after decimal
                {
                    System.Globalization.CultureInfo en_US = new System.Globalization.CultureInfo("en-us");
                    en_US.NumberFormat.NumberDecimalDigits = 3;
                    string sInch = cInch.ToString(".###", en_US);
                    strFeetInch += " - " + sInch + "''";
                }

                return strFeetInch;

            }
        }

        /// <summary>
        /// Linear and Area map to their own unit types, and every other entity type falls back to
        /// Each.
        /// </summary>
        public static UnitType EntityTypeToUnitType(Common.Data.TakeoffEntityType objType)
        {
            UnitType unit = UnitType.Each;

            switch (objType)
            {
                case TakeoffEntityType.Linear:
                    unit = UnitType.Linear;
                    break;
                case TakeoffEntityType.Area:
                    unit = UnitType.Area;
                    break;
            }
            return unit;
        }

    }
}
