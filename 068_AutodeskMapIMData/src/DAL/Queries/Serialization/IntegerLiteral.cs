/*
 * Holds an integer literal as the narrowest boxed type that fits: int, then long, then double. The
 * token constructor chooses the type, the public constructors store an int or long directly, and
 * Negate and Serialize dispatch on whichever type was stored.
 */
using System;
using System.Globalization;
using Antlr.Runtime;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public class IntegerLiteral : Literal
    {
        #region Constructor
        internal IntegerLiteral(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException();

            string s = token.Text;

            long value;
            // "42" stays an int and "3000000000" becomes a long. Text outside long's range, or
            // exactly long.MinValue, falls through to double.Parse, so the token path never stores
            // long.MinValue as a long.
            if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value) && value != long.MinValue)
            {
                if (value >= int.MinValue && value <= int.MaxValue)
                {
                    Value = (int)value;
                }
                else
                {
                    Value = value;
                }
            }
            else
            {
                // Only a sign and digits are allowed here too, so "9223372036854775808" becomes
                // about 9.223372036854776E18.
                Value = double.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            }
        }

        public IntegerLiteral(long value)
        {
            Value = value;
        }

        public IntegerLiteral(int value)
        {
            Value = value;
        }
        #endregion

        #region Public Operations
        /// <summary>
        /// Value may be int, long or double. Negating
        /// int.MinValue wraps.
        /// </summary>
        public override void Negate()
        {
            if (Value is int)
                Value = -(int)Value;
            else if (Value is double)
                Value = -(double)Value;
            else
                Value = -(long)Value;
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
            // Reports Int64 even when Value holds an int or a double.
            get { return Autodesk.Map.IM.Data.Provider.DbDataType.Int64; }
        }
        #endregion

        #region Public Operations

        public override string Serialize()
        {
            // Each branch uses the invariant culture; the "R" format keeps enough digits for the
            // text to parse back to the same double.
            if (Value is int)
                return ((int)Value).ToString(CultureInfo.InvariantCulture);
            else if (Value is double)
                return ((double)Value).ToString("R", CultureInfo.InvariantCulture);
            else
                return ((long)Value).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
