/*
 * Public helper whose one method trims a string and strips its leading zeros.
 */
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.Report
{

    public class Tools
    {
        public Tools()
        {
        }

        /// <summary>
        /// " 007 " gives "7", and "000" gives the empty string because stripping continues until
        /// nothing is left.
        /// </summary>
        public string RemoveLeadingZeros(string value)
        {
            value = value.Trim();
            while (value.Length != 0)
            {
                if (Operators.CompareString(Strings.Left(value, 1), "0", false) != 0)
                {
                    break;
                }

                value = Strings.Mid(value, 2);
            }

            return value;
        }
    }
}
