/*
 * Converts between quoted query string text and a plain string. The token constructor drops the
 * outer quotes and turns each doubled quote into one. Serialize adds outer quotes and doubles
 * every quote inside, so parsing Serialize's output gives back the original string.
 */
using System;
using System.Text;
using Antlr.Runtime;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public class StringLiteral : Literal
    {
        #region Constructor
        internal StringLiteral(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException();

            string s = token.Text;

            StringBuilder sb = new StringBuilder();
            // Walks only the characters between the first and last. On a quote it skips the next
            // character, its pair, and appends a single quote, so the token 'it''s' yields it's.
            for (int i = 1, n = s.Length - 2; i <= n; i++)
            {
                char c = s[i];

                if (QueryLexer.IsSingleQuote(c))
                    i++;

                sb.Append(c);
            }

            Value = sb.ToString();
        }

        public StringLiteral(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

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
            get { return Autodesk.Map.IM.Data.Provider.ParameterType.String; }
        }

        public override Autodesk.Map.IM.Data.Provider.DbDataType? DataType
        {
            get { return Autodesk.Map.IM.Data.Provider.DbDataType.String; }
        }
        #endregion

        #region Public Operations

        public override string Serialize()
        {
            string s = (string)Value;

            // Two extra slots cover the outer quotes; the builder grows if the text contains
            // quotes.
            StringBuilder sb = new StringBuilder(s.Length + 2);
            sb.Append('\'');

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                sb.Append(c);
                
                // Each character the lexer counts as a single quote is written twice, so it's
                // becomes 'it''s'.
                if (QueryLexer.IsSingleQuote(c))
                    sb.Append(c);
            }

            sb.Append('\'');

            return sb.ToString();
        }
        #endregion
    }
}
