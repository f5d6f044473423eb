/*
 * Provides input checks. IsWeb is true when the process is not running in user-interactive mode.
 * ValidateNonNegativeIntegerValue reads a whole number from a TextBox, turns bad or negative input
 * into 0, and can write the result back into the box.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Net.NetworkInformation;

namespace Autodesk.Map.IM.Forms.Report.Utils
{
    public class Validation
    {
        public static bool IsWeb
        {
            get { return !Environment.UserInteractive; }
        }

        public static int ValidateNonNegativeIntegerValue(TextBox textControl)
        {
            return ValidateNonNegativeIntegerValue(textControl, true);
        }
        public static int ValidateNonNegativeIntegerValue(TextBox textControl, bool replaceTextValue)
        {
            int functionReturnValue;
            if (textControl is not null)
            {
                bool errorOccured = false;
                try
                {
                    // Conversion.Val reads the leading numeric part of the text, so "12abc" gives
                    // 12 and "abc" gives 0; Math.Round rounds halves to even, so "2.5" gives 2 and
                    // "7.6" gives 8; values outside the int range overflow and become 0.
                    functionReturnValue = checked((int)System.Math.Round(Conversion.Val(textControl.Text)));
                }
                catch (OverflowException oe)
                {
                    functionReturnValue = 0;
                    errorOccured = true;
                }
                catch (FormatException fe)
                {
                    functionReturnValue = 0;
                    errorOccured = true;
                }
                if (functionReturnValue < 0)
                {
                    functionReturnValue = 0;
                    errorOccured = true;
                }
                // The text is rewritten when the input was invalid or negative, for example "-3"
                // becomes "0". It is also rewritten whenever replaceTextValue is true, which is
                // what the one-argument overload passes.
                if (errorOccured || replaceTextValue)
                {
                    // Change the value of the textbox
                    textControl.Text = Conversions.ToString(functionReturnValue);
                }
            }
            else
            {
                throw new ArgumentNullException("textControl");
            }
            return functionReturnValue;
        }
    }
}
