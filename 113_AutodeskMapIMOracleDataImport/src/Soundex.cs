using System.Text;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// The Soundex code of a word, with which the domain value auto-link matches captions that
    /// sound alike ("SMITH" and "SMYTHE" both give S530).
    /// </summary>
    internal static class Soundex
    {
        public static string ToSoundexCode(string word)
        {
            StringBuilder code = new StringBuilder();
            char last = '\0';
            foreach (char c in word.ToUpperInvariant())
            {
                if (c < 'A' || c > 'Z')
                    continue;
                char digit = Digit(c);
                if (code.Length == 0)
                {
                    code.Append(c);
                }
                else if (digit != '0' && digit != last)
                {
                    code.Append(digit);
                    if (code.Length == 4)
                        break;
                }
                // H and W do not separate two letters of the same code; vowels do.
                if (c != 'H' && c != 'W')
                    last = digit;
            }
            if (code.Length == 0)
                return "";
            return code.ToString().PadRight(4, '0');
        }

        private static char Digit(char c)
        {
            switch (c)
            {
                case 'B': case 'F': case 'P': case 'V': return '1';
                case 'C': case 'G': case 'J': case 'K': case 'Q': case 'S': case 'X': case 'Z': return '2';
                case 'D': case 'T': return '3';
                case 'L': return '4';
                case 'M': case 'N': return '5';
                case 'R': return '6';
                default: return '0';
            }
        }
    }
}
