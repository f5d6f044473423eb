using System;
using System.Drawing;
using System.Globalization;

namespace Autodesk.MisaLor.Studio.UI
{
	/// <summary>
	/// Static helpers that turn colours, booleans and numbers into the text stored in MisaLor
	/// properties and back.
	/// </summary>
	public class Conversion  
	{   
        public Conversion () { }

        #region General Functions
        /// <summary>
        /// Convert a string value to a color for MisaLor property.
        /// </summary>
        /// <param name="str">A string value.</param>
        /// <returns>return a color. Color return could be Color.Empty which is an void color</returns>
        /// <example>
        /// <code>
        /// using Autodesk.MisaLor.Studio.UI;
        /// Color result = Conversion.StringToColor(str);
        /// </code>
        /// </example>
        public static Color StringToColor(string str)
        {
            try{
                if (string.IsNullOrEmpty(str)) return Color.Empty;

                //create color from ARGB
                int intColor = Int32.Parse(str, System.Globalization.NumberStyles.HexNumber);
                int A;
                // Six digits carry no alpha, so they count as opaque: "FF0000" gives A=255, R=255,
                // G=0, B=0.
                if (str.Length < 8)
                    A = 255;
                else
                    A = (int)((intColor & 0xFF000000) >> 24);

                int R = ((intColor & 0x00FF0000) >> 16);
                int G = ((intColor & 0x0000FF00) >> 8);
                int B = ((intColor & 0x000000FF));

                // "00FFFFFF" maps to Color.Transparent, so it matches the named colour rather than
                // an unnamed ARGB value.
                if (A == 0 && R == 255 && G == 255 && B == 255)
                {
                    return Color.Transparent;
                }
                else
                {
                    return Color.FromArgb(A, R, G, B);
                }

            }catch(Exception){
                //nullify color property		 
                return Color.Empty;
            }
        }
        #endregion

        #region Color Conversion
        /// <summary>
        /// Convert a Color to string value for MisaLor property.
        /// </summary>
        /// <param name="c">A Color to convert.</param>
        /// <returns>return a string value of color value. The return string could be empty</returns>
        /// <example>
        /// <code>
        /// using Autodesk.MisaLor.Studio.UI;
        /// string result = Conversion.ColorToString(color);
        /// </code>
        /// </example>
        public static string ColorToString(Color c)
        {
            //nullify color property
            string strCopy = "";
            if (c != Color.Empty)
            {
                int intColor = c.ToArgb();

				// "X" prints negative ARGB values as all eight two's-complement digits (opaque red
				// gives "FFFF0000"). Small values are left-padded below, so alpha 0 black becomes
				// "00000000".
				string strHex = intColor.ToString("X");
				if (strHex.Length > 1 && strHex.Substring(0, 2) == "0x")
					strHex = strHex.Substring(2, strHex.Length - 2);
				while (strHex.Length < 8)
					strHex = "0" + strHex;

                strCopy = strHex;
            }
            return strCopy;
        }
        #endregion

        /// <summary>
        /// String to Bool conversion method.
        /// </summary>
        /// <param name="s">boolean string-value which will be converted</param>
        /// <returns>Converted boolean value</returns>
        public static bool StringToBool(string s)
        {
            // Lowering with the invariant culture keeps "TRUE" matching in every locale. Any text
            // other than "true" gives false, and null throws.
            return (s.ToLower(CultureInfo.InvariantCulture).CompareTo("true") == 0);
        }

		/// <summary>
        /// Bool to string conversion method.
		/// </summary>
		public static string BoolToString(bool s)
		{
			if (s == true)
				return "true";
			return "false";
		}

		public static string DoubleToLocaleSpecificString(double doubleVal)
		{
			// Always six decimals with the user's separators: 1234.5 gives "1,234.500000" under
			// en-US.
			return doubleVal.ToString("N6", NumberFormatInfo.CurrentInfo);
		}

		public static double LocaleSpecificStringToDouble(string stringVal)
		{
			return double.Parse(stringVal, NumberFormatInfo.CurrentInfo);
		}

		public static string IntegerToLocaleSpecificString(int intVal)
		{
			return intVal.ToString("N0", NumberFormatInfo.CurrentInfo);
		}

		public static int LocaleSpecificStringToInteger(string stringVal)
		{
			return int.Parse(stringVal, NumberStyles.Integer | NumberStyles.AllowThousands, NumberFormatInfo.CurrentInfo);
		}
		/// <summary>
		/// The invariant forms are the ones to use for stored values, so they read back the same
		/// under any user locale.
		/// </summary>
		public static string DoubleToLocaleIndependentString(double doubleVal)
		{
			return doubleVal.ToString(NumberFormatInfo.InvariantInfo);
		}

		public static double LocaleIndependentStringToDouble(string stringVal)
		{
			return double.Parse(stringVal, NumberFormatInfo.InvariantInfo);
		}

		public static string IntegerToLocaleIndependentString(int intVal)
		{
			return intVal.ToString(NumberFormatInfo.InvariantInfo);
		}

		public static int LocaleIndependentStringToInteger(string stringVal)
		{
			return int.Parse(stringVal, NumberFormatInfo.InvariantInfo);
		}

    }
}
