/*
 * Parses DATE, TIMESTAMP and other quoted time literals into a DateTime, and writes a DateTime
 * back in one of three text forms. The constructor takes the text between the first single quote
 * and the final character. It chooses a parse pattern by the token's leading keyword and adds any
 * fractional seconds as ticks after parsing. Serialize picks its form from the stored value alone,
 * so a parsed time-only literal comes back as a TIMESTAMP that carries a date.
 */
using System;
using System.Globalization;
using Antlr.Runtime;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public class DateTimeLiteral : Literal
    {
        #region Constructor
        internal DateTimeLiteral(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException();

            string s = token.Text;

            int i = 0;
            // Skips the keyword up to the first character the lexer treats as a single quote; the
            // last character is taken as the closing quote.
            while (!QueryLexer.IsSingleQuote(s[i]))
                i++;

            string format = s.Substring(i + 1, s.Length - i - 2);

            if (s.StartsWith("DATE", StringComparison.OrdinalIgnoreCase))
            {
                Value = DateTime.ParseExact(format, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            else if (s.StartsWith("TIMESTAMP", StringComparison.OrdinalIgnoreCase))
            {
                long tixSub = 0;

                // The first 19 characters hold the date and time, and anything after them is a
                // fraction such as ".5". That parses to 0.5 and adds 5,000,000 ticks, since there
                // are ten million ticks per second. A lone "." fails the length check and is
                // ignored, and the cast truncates digits beyond seven decimal places.
                if (format.Length > 19)
                {
                    string i_sub = format.Substring(19);
                    format = format.Substring(0, 19);
                    
                    if (i_sub.Length > 1)
                    {
                        // i have subtick...
                        decimal sub = decimal.Parse(i_sub, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                        tixSub += (long)(sub * 10000000);
                    }
                }

                DateTime result = DateTime.ParseExact(format, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                if (tixSub != 0)
                {
                    result = result.AddTicks(tixSub);
                }

                Value = result;
            }
            else
            {
                // Any other keyword is parsed as a time of day: "12:30:45.25" splits into
                // "12:30:45" and ".25", which adds 2,500,000 ticks.
                long tixSub = 0;

                if (format.Length > 8)
                {
                    string s_sub = format.Substring(8);
                    format = format.Substring(0, 8);

                    if (s_sub.Length > 1)
                    {
                        // i have subtick...
                        decimal sub = decimal.Parse(s_sub, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                        tixSub += (long)(sub * 10000000);
                    }
                }

                // With a time-only pattern, ParseExact fills in the current date.
                DateTime result = DateTime.ParseExact(format, "HH:mm:ss", CultureInfo.InvariantCulture);
                if (tixSub != 0)
                {
                    result = result.AddTicks(tixSub);
                }

                Value = result;
            }
        }

        public DateTimeLiteral(DateTime value)
        {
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
            get { return Autodesk.Map.IM.Data.Provider.ParameterType.DateTime; }
        }

        public override Autodesk.Map.IM.Data.Provider.DbDataType? DataType
        {
            get { return Autodesk.Map.IM.Data.Provider.DbDataType.DateTime; }
        }
        #endregion

        #region Public Operations
        public override string Serialize()
        {
            DateTime dateTime = (DateTime)Value;

            // Values at midnight are written as a DATE with no time part.
            if (dateTime.TimeOfDay.Ticks == 0)
                return "DATE '" + dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + '\'';

            // A day is a whole number of seconds, so testing all the ticks gives the same result
            // as testing the time of day; whole-second values are written without a fraction.
            if (dateTime.Ticks % 10000000 == 0)
                return "TIMESTAMP '" + dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + '\'';

            // Only milliseconds are written, so a time of 12:30:45.25 becomes "12:30:45.250" and
            // ticks below a millisecond are not carried.
            return "TIMESTAMP '" + dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + '\'';
        }
        #endregion
    }
}
