using System;
using System.Globalization;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>
    /// This class parses an input string of form "<num> <UOM>" and provdes two functions
    /// 1 - Value() - returns the numeric value of the input string
    /// 2 - UOM() - return the UOM string in the input string
    /// Values should conform to color schema validation rules
    /// </summary>
    public sealed class ValueParser
    {
        /// <summary>
        /// Results are held in static fields, so each Parse overwrites the previous result. Read
        /// Value and UOM before the next call.
        /// </summary>
        private static double mValue;
        private static string mUOM;
        private static string mValueString;
        
        
        private ValueParser() 
        { 
            Reset();
        }

        /// <summary>
        /// NaN in Value marks a failed or absent parse. UOM stays null in that case.
        /// </summary>
        public static void Reset()
        {
            ValueParser.mUOM = null;
            ValueParser.mValue = Double.NaN;
            ValueParser.mValueString = null;
        }
        
        public static double Value
        {
            get { return ValueParser.mValue; }
         }

        public static string UOM
        {
            get { return ValueParser.mUOM; }
        }

        /// <summary>
        /// Parses imput string of format "<number> [UOM]"
        /// Sets 
        /// 
        /// mValue  to numeric value of number described in the input string 
        /// and
        /// 
        /// mUOM    to the UOM in the input string - Trimmed of leading and trailing spaces
        /// </summary>
        /// <param name="inputString">Input string to be parsed</param>
        public static void Parse(string inputString)
        {
                      
            Reset();

            // A plain number returns here with UOM left null. Double.TryParse uses the current
            // culture.
            if (Double.TryParse(inputString, out mValue))
            {
                return;
            }
            
            mValue = Double.NaN;
            if (inputString == null) { return; }

            //Handle background color unset
            if (String.IsNullOrEmpty(inputString.Trim()))
            {
                mValue = 0.00;
                return;
            }

            string tInputString = inputString.Trim();
            
            //Catch invalid input of non-digit and non-symbol as LHS
            //Symbols include "$", "/" among others
            if ( !Char.IsDigit(tInputString[0]) && !Char.IsSymbol(tInputString[0]) )
            {
                Reset();
                return;
            }

            //Validation loop:
            //Check characters in input string for invalid conditions:
            //
            // 1 - Non-alphanumeric chars 
            // 2 - More than one '/' char (denotes numerator/denomerator)
            // Accept input strings with any number of whitespaces
            // Allow '.', ',', and '/' chars
            int iNewLineCount = 0;
            // Any character outside letters, digits, whitespace, symbols, '.', ',' and '/' stops
            // the parse with Value still NaN.
            for (int i = 0; i < tInputString.Length; ++i)
            {
                if ( !Char.IsLetterOrDigit(tInputString[i]) && !Char.IsWhiteSpace(tInputString[i]) && !Char.IsSymbol(tInputString[i]) && 
                tInputString[i] != '.' && tInputString[i] != ',' && tInputString[i] != '/' )
                {
                    return;
                }
                if (tInputString[i] == '/') ++iNewLineCount;
            }

            if(iNewLineCount > 1) return;
    
            int iBeginUOM = -1; //Start position of UOM in string
            
            //Determine whether a digit exists within the LHS
            //Catches input strings that begin with blank spaces then numbers 
            if (Char.IsDigit(tInputString[0]))
            {
                //Parse the value and the UOM
                for (int tLast = tInputString.Length - 1; tLast > -1; tLast--)
                {
                    if (Char.IsDigit(tInputString[tLast]))
                    {
                        iBeginUOM = tLast;
                        break;
                    }
                }
                                
                if (iBeginUOM == -1)
                {
                    return;
                }
                
                
                mValueString = tInputString.Substring(0, iBeginUOM + 1).Trim();
                mUOM = tInputString.Substring(iBeginUOM + 1).Trim();
            }
            else //LHS non-digit - Symbols allowed
            {
                // For symbol-first input, the unit is everything before the first digit.
                for (int i = 0; i < tInputString.Length; ++i)
                {
                    if (Char.IsDigit(tInputString[i]))
                    {
                        iBeginUOM = i;
                        break;
                    }
                }

                if (iBeginUOM == -1)
                {
                    return;
                }

                mValueString = tInputString.Substring((iBeginUOM)).Trim();
                mUOM = tInputString.Substring(0, iBeginUOM).Trim();
            }
            


            // Validation
            // Only support mValue strings containing digits, at most one "."
            // Accept "," char anywhere within value string
            int iCountDecimals = 0;

            // Check mValue substring
            for (int i = 0; i < mValueString.Length; ++i)
            {
                // The value part may hold only digits, '.' and ','. Any '/' here causes a reset,
                // so fractions are rejected.
                if (!Char.IsDigit(mValueString[i]) && (mValueString[i] != '.') && (mValueString[i] != ','))
                {
                    Reset();
                    return;
                }
                if (mValueString[i] == '.') iCountDecimals ++;
            }
            
            // Only permit up to one decimal
            if (iCountDecimals > 1) 
            {
                Reset();
                return;
            }

            // mUOM substring only permits symbols and non-digits
            for (int i = 0; i < mUOM.Length; ++i)
            {
                if (Char.IsDigit(mUOM[i])) 
                {
                    Reset();
                    return;
                }
            }

            //Remove ',' chars from LHS string - rest of DWF value LOD depend on it
            while(mValueString.Contains(","))
            {
                mValueString = mValueString.Remove(mValueString.IndexOf(","),1);
            }

            mValue = Double.Parse(mValueString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds to two decimals through the current culture, for example 3.14159 becomes 3.14.
        /// The result is still a double, not an integer.
        /// </summary>
        public static double Double2Int(double value) 
        {
            return Double.Parse(value.ToString("0.00", CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Rounds to three decimals rather than truncating, for example 3.14159 becomes 3.142.
        /// </summary>
        public static double Intercept3DecimalDigits(double value) 
        {
            return Double.Parse(value.ToString("0.000", CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Rounds the quotient up for non-negative values, for example 7 and 2 give 4. A divisor of
        /// zero throws DivideByZeroException.
        /// </summary>
        public static int Divise(int value, int divisor) 
        {
            if(value % divisor != 0) 
            {
                return (int)(value / divisor) + 1;
            }
            return value / divisor;
        }
    }
}
