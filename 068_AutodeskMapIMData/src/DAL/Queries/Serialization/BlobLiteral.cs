/*
 * Converts a hex binary literal token into a byte array, and writes a byte array back out as hex
 * text with a 0x prefix. The token constructor picks one of two layouts by whether the second
 * character is a quote, then pairs hex digits through HexDigitValue. Serialize splits each byte
 * into two nibbles through HexDigitChar. Value always holds a non-null byte[], which Serialize
 * casts without a check.
 */
using System;
using System.Text;
using Antlr.Runtime;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public class BlobLiteral : Literal
    {
        #region Constructor
        internal BlobLiteral(IToken token)
        {
            if (token == null)
                throw new ArgumentNullException();

            string s = token.Text;
            byte[] value;
            
            // Need to check here that token is exactly X'' and not something like X""'
            if (s[1] == '\'')
            {
                // Quoted layout: the digits sit between index 2 and the closing quote, so Length -
                // 3 digits give half as many bytes. A seven-character token holds four digits,
                // read at q = 2 and q = 4, and gives two bytes.
                value = new byte[(s.Length - 3) >> 1];

                int k = 0;
                for (int q = 2, r = s.Length - 2; q <= r; q += 2)
                {
                    value[k++] = (byte)((HexDigitValue(s[q]) << 4) + HexDigitValue(s[q + 1]));
                }
            }
            else
            {
                // Unquoted layout: the digits run from index 2 to the last character, so a
                // six-character token also gives two bytes.
                value = new byte[(s.Length - 2) >> 1];

                int k = 0;
                for (int q = 2, r = s.Length - 1; q <= r; q += 2)
                {
                    value[k++] = (byte)((HexDigitValue(s[q]) << 4) + HexDigitValue(s[q + 1]));
                }
            }

            Value = value;
        }

        public BlobLiteral(byte[] value)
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
            get { return Autodesk.Map.IM.Data.Provider.ParameterType.Binary; }
        }

        public override Autodesk.Map.IM.Data.Provider.DbDataType? DataType
        {
            get { return Autodesk.Map.IM.Data.Provider.DbDataType.BLOB; }
        }

        #endregion

        #region Public Operations

        public override string Serialize()
        {
            byte[] bytes = (byte[])Value;
            
            // The capacity is only a size hint; the text needs two characters per byte plus the
            // prefix.
            StringBuilder sb = new StringBuilder(bytes.Length << 3);
            sb.Append("0x");
            
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];

                // The high nibble is written first, so {0x1F, 0xA0} serializes to "0x1FA0".
                sb.Append(HexDigitChar(b >> 4));
                sb.Append(HexDigitChar(b & 0xF));
            }

            return sb.ToString();
        }
        #endregion

        #region Private Static Operations
        /// <summary>
        /// Anything up to '9' counts as a decimal digit, anything up to 'Z' as an uppercase letter,
        /// and the rest as a lowercase letter, so 'F' and 'f' both give 15.
        /// </summary>
        private static int HexDigitValue(char c)
        {
            if (c <= '9')
            {
                return c - '0';
            }
            else if (c <= 'Z')
            {
                return c - 'A' + 10;
            }
            else
            {
                return c - 'a' + 10;
            }
        }

        /// <summary>
        /// Maps 0-9 to '0'-'9' and 10-15 to 'A'-'F', always in uppercase.
        /// </summary>
        private static char HexDigitChar(int value)
        {
            if (value < 10)
            {
                return (char)('0' + value);
            }
            else
            {
                return (char)('A' + (value - 10));
            }
        }
        #endregion
    }
}
