/*
 * A quantity formula is held as text with the names it may use. `SetExpression` and `Calculate`
 * each run the private recursive-descent `Parser` over the text once. When checking, the allowed
 * name lists are given and the value tables are null, so every known name counts as 1.0 and only
 * the structure and names are tested. When calculating, the lists are null and the names are
 * looked up in the value tables. Every parse error is a `FormatException`: `SetExpression` turns
 * it into an error message, and `Calculate` turns it into NaN. Precedence runs from `Sum` through
 * `Product` and `Power` to `Unary` and `Primary`, with `^` grouping from the right.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace Autodesk.Takeoff.Formula
{
    /// <summary>
    /// A quantity formula: numbers, the takeoff value names (Length, Area, ...), quoted object
    /// property references ("Object.Name"), + - * / ^ and parentheses. SetExpression checks a
    /// formula against the names it may use; Calculate works it out from the values given.
    /// </summary>
    public class Formula
    {
        /// <summary>
        /// An untouched `Formula` has an empty expression, so `Calculate` hits "The formula is
        /// empty." and gives NaN.
        /// </summary>
        private string mExpression = string.Empty;
        private ReadOnlyCollection<string> mValueNames = new ReadOnlyCollection<string>(new List<string>());
        private ReadOnlyCollection<string> mObjectPropertyNames = new ReadOnlyCollection<string>(new List<string>());

        public Formula()
        {
        }

        /// <summary>
        /// This constructor does no checking. The object property names stay empty.
        /// </summary>
        public Formula(string expression, ReadOnlyCollection<string> valueNames)
        {
            mExpression = expression ?? string.Empty;
            mValueNames = valueNames ?? mValueNames;
        }

        /// <summary>
        /// Takes the expression when it parses and names only known values and object properties;
        /// otherwise adds the reason to errors, keeps the previous expression and returns false.
        /// </summary>
        public bool SetExpression(string expression, ReadOnlyCollection<string> valueNames, ReadOnlyCollection<string> objectPropertyNames, ref Collection<string> errors)
        {
            // A null collection is replaced, and through `ref` the caller receives the new one.
            if (errors == null)
            {
                errors = new Collection<string>();
            }
            // Check mode: the name lists are given and the tables are null. Because every name
            // evaluates as 1.0, a text such as "Length/(Area-1)" passes even though it divides by
            // zero there. A name list passed as null makes `Lookup` read the null table, so both
            // lists are needed when the formula uses that kind of name.
            Parser parser = new Parser(expression ?? string.Empty, valueNames, objectPropertyNames, null, null);
            try
            {
                parser.Evaluate();
            }
            catch (FormatException e)
            {
                errors.Add(e.Message);
                return false;
            }
            // The stored expression and lists change only after a clean parse, so a rejected
            // formula leaves the previous one in place.
            mExpression = expression ?? string.Empty;
            mValueNames = valueNames;
            mObjectPropertyNames = objectPropertyNames;
            return true;
        }

        /// <summary>
        /// Works the formula out from the named values and object properties. A name without a
        /// value, or a formula that does not parse, gives NaN.
        /// </summary>
        public void Calculate(IDictionary<string, double> values, IDictionary<string, double> objectProperties, out double result)
        {
            // Evaluation mode: the lists are null, so names are read from the tables. A null table
            // becomes empty, and any name then fails with "No value for" and gives NaN.
            Parser parser = new Parser(mExpression, null, null, values ?? new Dictionary<string, double>(), objectProperties ?? new Dictionary<string, double>());
            try
            {
                result = parser.Evaluate();
            }
            catch (FormatException)
            {
                // Only parse and lookup failures become NaN. Arithmetic results pass through
                // unchanged: for example, "Length/0" with Length = 5 gives positive infinity.
                result = double.NaN;
            }
        }

        public override string ToString()
        {
            return mExpression;
        }

        /// <summary>
        /// Recursive descent over the text: checks names against the allowed lists when given,
        /// and evaluates with the value tables when given.
        /// </summary>
        private sealed class Parser
        {
            private readonly string mText;
            private readonly ReadOnlyCollection<string> mValueNames;
            private readonly ReadOnlyCollection<string> mPropertyNames;
            private readonly IDictionary<string, double> mValues;
            private readonly IDictionary<string, double> mProperties;
            /// <summary>
            /// The read position moves only forward and is never reset, so each `Parser` reads its
            /// text once.
            /// </summary>
            private int mPos;

            public Parser(string text, ReadOnlyCollection<string> valueNames, ReadOnlyCollection<string> propertyNames,
                IDictionary<string, double> values, IDictionary<string, double> properties)
            {
                mText = text;
                mValueNames = valueNames;
                mPropertyNames = propertyNames;
                mValues = values;
                mProperties = properties;
            }

            /// <summary>
            /// The whole text must be consumed. For example, "2 3" parses 2, stops at the space,
            /// and then fails with "Unexpected '3' at position 3."
            /// </summary>
            public double Evaluate()
            {
                SkipSpaces();
                if (mPos >= mText.Length)
                {
                    throw new FormatException("The formula is empty.");
                }
                double value = Sum();
                SkipSpaces();
                if (mPos < mText.Length)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, "Unexpected '{0}' at position {1}.", mText[mPos], mPos + 1));
                }
                return value;
            }

            /// <summary>
            /// Left to right: "10-4-3" gives (10-4)-3 = 3.
            /// </summary>
            private double Sum()
            {
                double value = Product();
                while (true)
                {
                    SkipSpaces();
                    if (Take('+'))
                    {
                        value += Product();
                    }
                    else if (Take('-'))
                    {
                        value -= Product();
                    }
                    else
                    {
                        return value;
                    }
                }
            }

            /// <summary>
            /// Left to right as well: "8/4/2" gives 1.
            /// </summary>
            private double Product()
            {
                double value = Power();
                while (true)
                {
                    SkipSpaces();
                    if (Take('*'))
                    {
                        value *= Power();
                    }
                    else if (Take('/'))
                    {
                        value /= Power();
                    }
                    else
                    {
                        return value;
                    }
                }
            }

            /// <summary>
            /// The right side recurses into `Power`, so "2^3^2" gives 2^(3^2) = 512.
            /// </summary>
            private double Power()
            {
                double value = Unary();
                SkipSpaces();
                return Take('^') ? Math.Pow(value, Power()) : value;
            }

            /// <summary>
            /// The sign binds tighter than `^` because `Power` calls `Unary` first. "-2^2" gives
            /// (-2)^2 = 4, and "2^-1" gives 0.5.
            /// </summary>
            private double Unary()
            {
                SkipSpaces();
                if (Take('-'))
                {
                    return -Unary();
                }
                if (Take('+'))
                {
                    return Unary();
                }
                return Primary();
            }

            private double Primary()
            {
                SkipSpaces();
                if (mPos >= mText.Length)
                {
                    throw new FormatException("The formula ends too early.");
                }
                char c = mText[mPos];
                if (Take('('))
                {
                    double value = Sum();
                    SkipSpaces();
                    if (!Take(')'))
                    {
                        throw new FormatException("A closing parenthesis is missing.");
                    }
                    return value;
                }
                // Digits and dots are taken greedily and parsed as one number. ".5" gives 0.5, and
                // "1.2.3" fails as not a number. "1e3" stops before the "e" and fails at position
                // 2.
                if (char.IsDigit(c) || c == '.')
                {
                    int start = mPos;
                    while (mPos < mText.Length && (char.IsDigit(mText[mPos]) || mText[mPos] == '.'))
                    {
                        mPos++;
                    }
                    double number;
                    if (!double.TryParse(mText.Substring(start, mPos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture, "'{0}' is not a number.", mText.Substring(start, mPos - start)));
                    }
                    return number;
                }
                string quote = FormulaCalculator.Instance.ObjectPropertiesQuote;
                // The same quote string both opens and closes a property reference. The closing
                // quote is searched for after the opening one.
                if (string.CompareOrdinal(mText, mPos, quote, 0, quote.Length) == 0)
                {
                    int end = mText.IndexOf(quote, mPos + quote.Length, StringComparison.Ordinal);
                    if (end < 0)
                    {
                        throw new FormatException("A closing quote is missing.");
                    }
                    string reference = mText.Substring(mPos + quote.Length, end - mPos - quote.Length);
                    // The position moves past the closing quote before the prefix check, so error
                    // messages refer to the whole reference.
                    mPos = end + quote.Length;
                    string prefix = FormulaCalculator.Instance.ObjectPropertiesPrefix;
                    // The prefix is matched ignoring case and then removed. What remains is the
                    // property name looked up in the property list or table.
                    if (!reference.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture, "'{0}' is not an object property.", reference));
                    }
                    return Lookup(reference.Substring(prefix.Length), mPropertyNames, mProperties, "object property");
                }
                // A name starts with a letter or underscore and runs through letters, digits and
                // underscores. A space ends it, so "Length Area" fails at the "A".
                if (char.IsLetter(c) || c == '_')
                {
                    int start = mPos;
                    while (mPos < mText.Length && (char.IsLetterOrDigit(mText[mPos]) || mText[mPos] == '_'))
                    {
                        mPos++;
                    }
                    return Lookup(mText.Substring(start, mPos - start), mValueNames, mValues, "value");
                }
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "Unexpected '{0}' at position {1}.", c, mPos + 1));
            }

            private static double Lookup(string name, ReadOnlyCollection<string> allowed, IDictionary<string, double> values, string kind)
            {
                // In check mode a known name, matched ignoring case, stands for 1.0, so checking
                // never depends on real values.
                if (allowed != null)
                {
                    foreach (string candidate in allowed)
                    {
                        if (string.Equals(candidate, name, StringComparison.OrdinalIgnoreCase))
                        {
                            return 1.0;
                        }
                    }
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, "Unknown {0} '{1}'.", kind, name));
                }
                // In evaluation mode the table is scanned ignoring case, and the first matching
                // key in enumeration order supplies the value.
                foreach (KeyValuePair<string, double> pair in values)
                {
                    if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return pair.Value;
                    }
                }
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "No value for {0} '{1}'.", kind, name));
            }

            /// <summary>
            /// The character is consumed only when it matches. Spaces are not skipped here; callers
            /// call `SkipSpaces` first.
            /// </summary>
            private bool Take(char c)
            {
                if (mPos < mText.Length && mText[mPos] == c)
                {
                    mPos++;
                    return true;
                }
                return false;
            }

            private void SkipSpaces()
            {
                while (mPos < mText.Length && char.IsWhiteSpace(mText[mPos]))
                {
                    mPos++;
                }
            }
        }
    }
}
