/*
 * Holds a double parsed from a numeric token or passed in directly, and writes it back as
 * invariant-culture text. Negate flips the sign, and Serialize removes any plus sign from the
 * exponent.
 */
using System;
using System.Globalization;
using Antlr.Runtime;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public class RealLiteral : Literal
    {
        #region Constructor
        internal RealLiteral(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException();

            string s = token.Text;
            // Accepts a leading sign, a decimal point and an exponent, always with '.' as the
            // separator whatever the current culture.
            Value = double.Parse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
        }

        public RealLiteral(double value)
        {
            if (double.IsInfinity(value) || double.IsNaN(value))
                throw new System.ArgumentException("Value is infinite or NaN.");

            Value = value;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the database parameter type of this literal.
        /// </summary>
        [Obsolete("Use DataType instead.")]
        public override Autodesk.Map.IM.Data.Provider.ParameterType? Type
        {
            get { return Autodesk.Map.IM.Data.Provider.ParameterType.Number; }
        }

        public override Autodesk.Map.IM.Data.Provider.DbDataType? DataType
        {
            get { return Autodesk.Map.IM.Data.Provider.DbDataType.Double; }
        }
        #endregion

        #region Public Operations
        public override void Negate()
        {
            Value = -(double)Value;
        }

        public override string Serialize()
        {
            string s = ((double)Value).ToString(CultureInfo.InvariantCulture);

            // Large values print with an exponent such as "1E+20", and removing the '+' gives
            // "1E20". A negative exponent such as "1E-05" is kept as is.
            int plus = s.IndexOf('+');
            if (plus >= 0)
                s = s.Substring(0, plus) + s.Substring(plus + 1);

            return s;
        }
        #endregion
    }
}
