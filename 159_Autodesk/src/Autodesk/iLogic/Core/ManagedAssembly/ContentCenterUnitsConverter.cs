/*
 * Holds the values read from Content Center documents and compares or converts expressions whose
 * units may differ. ValueWithUnits carries either text with optional units or a boolean.
 * ContentCenterUnitsConverter treats a trailing word that starts with a letter as the unit. It
 * evaluates both sides through the document's UnitsOfMeasure, so "1 in" can match or be written
 * into a parameter kept in "mm".
 */
using System;
using System.Linq;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedAssembly
{
    /// <summary>
    /// Each constructor fills one kind of value. The string-only constructor leaves Units null, and
    /// IsBoolean is true only for the bool constructor.
    /// </summary>
    internal class ValueWithUnits
    {
        internal string StringValue { get; }
        internal string Units { get; }
        internal bool? BoolValue { get; }

        internal ValueWithUnits(string value, string units)
        {
            StringValue = value;
            Units = units;
        }

        internal ValueWithUnits(string value)
        {
            StringValue = value;
        }

        internal ValueWithUnits(bool value)
        {
            BoolValue = value;
        }

        internal bool IsBoolean => BoolValue.HasValue;

        /// <summary>
        /// Returns a boxed bool for boolean values and the string otherwise, which may be null.
        /// </summary>
        public object ToPlainObject()
        {
            if (IsBoolean)
                return BoolValue.Value;
            return StringValue;
        }
        /// <summary>
        /// Only booleans map to 1 or 0; every text value gives 0, whatever its content.
        /// </summary>
        public int ToInteger()
        {
            if (IsBoolean)
                return BoolValue.Value ? 1 : 0;
            return 0;
        }
        public override string ToString()
        {
            if (IsBoolean) return BoolValue.Value.ToString();
            return StringValue;
        }
    }

    internal class ContentCenterUnitsConverter
    {
        /// <summary>
        /// Compares numerically only when the other expression has its own unit word that differs
        /// from the parameter's units, ignoring case. Both sides are evaluated to database values
        /// and must agree within 1e-6; for example, "25.4 mm" against "1 in" is true. In every
        /// other case it returns false, because the caller's string checks cover those.
        /// </summary>
        internal static bool ExpressionEquals(string expressionInDoc, string otherExp, string units, Document doc)
        {
            var unitsOfMeasure = doc.UnitsOfMeasure;
            string otherUnits = ParseExpression(otherExp).units;

            if (!string.IsNullOrEmpty(otherUnits) && !string.Equals(units, otherUnits, StringComparison.OrdinalIgnoreCase))
            {
                double otherValue = unitsOfMeasure.GetValueFromExpression(otherExp, otherUnits);
                double valueInDoc = unitsOfMeasure.GetValueFromExpression(expressionInDoc, units);
                return Math.Abs(otherValue - valueInDoc) <= 1e-06;
            }

            return false;
        }

        /// <summary>
        /// When the other expression names another unit, its value is converted into the
        /// parameter's units, rounded to 7 decimals and written as "value units": "1 in" with units
        /// "mm" gives "25.4 mm". Otherwise the expression is returned as given.
        /// </summary>
        internal static string ConvertExpressionUnitsIfNecessary(string otherExp, string units, Document doc)
        {
            var unitsOfMeasure = doc.UnitsOfMeasure;
            string otherUnits = ParseExpression(otherExp).units;

            if (!string.IsNullOrEmpty(otherUnits) && !string.Equals(units, otherUnits, StringComparison.OrdinalIgnoreCase))
            {
                double exprVal = unitsOfMeasure.GetValueFromExpression(otherExp, otherUnits);
                string exprDbUnits = unitsOfMeasure.GetDatabaseUnitsFromExpression(otherExp, otherUnits);
                double convertedExprVal = unitsOfMeasure.ConvertUnits(exprVal, exprDbUnits, units);
                return string.Format("{0} {1}", Math.Round(convertedExprVal, 7), units);
            }

            return otherExp;
        }

        /// <summary>
        /// Trims, splits on single spaces and takes the last part as the unit when it starts with a
        /// letter: "1 in" gives ("1", "in"), "10" gives ("10", ""), and "2 * 3" gives no unit
        /// because "3" is not a letter.
        /// </summary>
        private static (string expression, string units) ParseExpression(string expression)
        {
            expression = expression.Trim();
            var parts = expression.Split(' ');

            if (parts.Length > 1)
            {
                string units = parts.Last();
                if (char.IsLetter(units[0]))
                {
                    //--- Handle it when the expression is in the form of 1 in-us.
                    var expArr = parts.Take(parts.Length - 1);
                    expression = string.Join(" ", expArr);
                    return (expression, units);
                }
            }

            //--- No unit type.
            return (expression, string.Empty);
        }
    }
}
