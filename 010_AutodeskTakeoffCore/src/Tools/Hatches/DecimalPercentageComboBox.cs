/*
 * Combo box for entering a non-negative decimal percentage. Keystrokes are filtered as typed, and
 * Enter or leaving the control runs one validation that strips a single trailing percent sign,
 * parses with limited fraction digits, checks the Min/Max range, rounds, and re-appends the sign.
 * Any failure restores the last accepted text, which the Text setter, list selection and
 * successful validation keep current. Decimal separator and percent symbol come from the current
 * culture. The Reset and ShouldSerialize methods follow the designer naming pattern for default
 * values.
 */
namespace Autodesk.Takeoff.Core.Tools.Hatches
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.Utilities.Controls;

    internal class DecimalPercentageComboBox: ComboBox
    {
        private double mMinValue = 0.0;
        private double mMaxValue = 100;
        private bool mNeedErrorProvider = true;
        private string mErrorMsg = "Invalid";
        private bool mNeedPercentSign = true;
        private bool mSignEntered = false;
        /// <summary>
        /// Restore point for every failed validation.
        /// </summary>
        private string mLastCorrectText = string.Empty;
        private bool mCanInputDot = true;
        private double mDefaultValue = 0.0;
        private double mValue = 0;
        /// <summary>
        /// Passed as the allowed fraction digit count to the parser; range 0 to 6.
        /// </summary>
        private byte mDecimalPartLength = 6;
        public DecimalPercentageComboBox()
        {
            this.KeyPress += new KeyPressEventHandler(DigitComboBox_KeyPress);
            this.Validating += new CancelEventHandler(DigitComboBox_Validating);
            this.TextChanged += new EventHandler(DigitComboBox_TextChanged);
            SelectedIndexChanged += new EventHandler(PercentageComboBox_SelectedIndexChanged);
            // Empty menus replace the default edit menu, so text cannot be pasted through it to
            // get past the KeyPress filter.
            ContextMenu = new ContextMenu();
            ContextMenuStrip = new ContextMenuStrip();
        }

        [DefaultValue(true)]
        public bool NeedErrorProvider
        {
            get
            {
                return mNeedErrorProvider;
            }
            set
            {
                mNeedErrorProvider = value;
            }
        }

        public void ResetNeedErrorProvider()
        {
            mNeedErrorProvider = true;
        }

        public bool ShouldSerializeNeedErrorProvider()
        {
            // Serialized only when it differs from the default of true.
            return !mNeedErrorProvider;
        }

        [DefaultValue(true)]
        public bool NeedPercentSign
        {
            get
            {
                return mNeedPercentSign;
            }
            set
            {
                mNeedPercentSign = value;
            }
        }

        public void ResetNeedTrimPercentSign()
        {
            mNeedPercentSign = true;
        }

        public bool ShouldSerializeTrimPercentSign()
        {
            return !mNeedPercentSign;
        }

        [DefaultValue(0.0)]
        public double MinValue
        {
            get
            {
                return mMinValue;
            }
            set
            {
                // Values outside the int range are ignored silently and the old minimum stays.
                if (value <= int.MaxValue && value >= int.MinValue)
                {
                    mMinValue = value;
                }
            }
        }

        public void ResetMinvalue()
        {
            mMinValue = 0.0;
        }

        public bool ShouldSerializeMinValue()
        {
            return mMinValue != 0.0;
        }

        [DefaultValue(0.0)]
        public double DefaultValue
        {
            get
            {
                return mDefaultValue;
            }
            set
            {
                if (value <= int.MaxValue && value >= int.MinValue)
                {
                    mDefaultValue = value;
                    // Repaints the control and its children after the fallback changes.
                    Invalidate(true);
                }
            }
        }

        public void ResetDefaultValue()
        {
            mDefaultValue = 0.0;
        }

        public bool ShouldDefaultValue()
        {
            return mDefaultValue != 0.0;
        }

        [DefaultValue(100.0)]
        public double MaxValue
        {
            get
            {
                return mMaxValue;
            }
            set
            {
                // Same int-range guard as MinValue; the setters do not check Max against Min.
                if (value <= int.MaxValue && value >= int.MinValue)
                {
                    mMaxValue = value;
                }
            }
        }

        public void RestMaxValue()
        {
            mMaxValue = 100.0;
        }

        public bool ShouldSerializeMaxValue()
        {
            return mMaxValue != 100.0;
        }

        [DefaultValue("Invalid")]
        public string ErrorMsg
        {
            get
            {
                return mErrorMsg;
            }
            set
            {
                mErrorMsg = value;
            }
        }

        public void ResetErrorMsg()
        {
            ErrorMsg = "Invalid";
        }

        public bool ShouldSerializeErrorMsg()
        {
            return ErrorMsg != "Invalid";
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Every programmatic assignment becomes the new restore point, including reverts
                // and validated results.
                mLastCorrectText = Text;
            }
        }

        /// <summary>
        /// Gets or Set the maximum length of decimal numbers after the decimal point.
        /// Set 0 means the control can't contain the decimal numbers.If Set the value less than 6,
        /// the maximum length of decimal numbers after the decimal point is the specified value.
        /// The value should be a non-negative integer and less than or equal to 6.
        /// <b>Default = 6</b>
        /// </summary>
        [DefaultValue(6)]
        public byte DecimalPartLength
        {
            get
            {
                return mDecimalPartLength;
            }
            set
            {
                // Values above 6 are ignored; a byte is never below zero.
                if (value <= 6 && value >= 0)
                {
                    mDecimalPartLength = value;
                }
            }
        }


        private void PercentageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                // A picked list entry is taken as correct without going through DoValidate.
                mLastCorrectText = SelectedItem.ToString();
            }
        }

        private void DigitComboBox_TextChanged(object sender, EventArgs e)
        {
            char[] chars = Text.ToCharArray();
            int DotCount = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                // Only the first character of the culture's separator is compared, e.g. '.' or
                // ','.
                if (chars[i] == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0])
                {
                    DotCount++;
                }
            }
            if (DotCount >= 1)
            {
                mCanInputDot = false;
            }
            else
            {
                mCanInputDot = true;
            }
            if (mNeedPercentSign)
            {
                for (int i = 0; i < chars.Length; i++)
                {
                    if (chars[i] == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol.ToCharArray()[0])
                    {
                        // Records that the sign is present; KeyPress then refuses a second one and
                        // DoValidate knows to strip it.
                        mSignEntered = true;
                        return;
                    }
                }
                // Reached only when the sign is required; without it the flag keeps its last
                // value, which DoValidate ignores.
                mSignEntered = false;
            }
        }

        private void DigitComboBox_Validating(object sender, CancelEventArgs e)
        {
            string validatedStirng = string.Empty;
            // Cancelling keeps focus in the control until the text is valid.
            e.Cancel = !DoValidate(out validatedStirng);

            if (!e.Cancel)
            {
                if (Text != validatedStirng)
                {
                    Text = validatedStirng;
                    mLastCorrectText = validatedStirng;
                }
            }
            else
            {
                // Reached on any failure, so the box never keeps invalid text after losing focus.
                RevertLastCorrectValue();
            }
        }

        /// <summary>
        /// Returns true with the text to display, or false after showing an error and restoring the
        /// previous text. E.g., with a percent symbol of "%" and range 0 to 100, "50%" becomes
        /// "50", passes, and is returned as "50%"; "150%" fails the range check and is reverted.
        /// </summary>
        private bool DoValidate(out string handledString)
        {
            string text = Text.Trim();
            handledString = string.Empty;
            if (mSignEntered && mNeedPercentSign)
            {
                // Equal first and last indexes mean exactly one sign, and a non-zero index rejects
                // a leading sign such as "%50".
                if (text.LastIndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol.ToCharArray()[0]) == text.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol.ToCharArray()[0]) && text.IndexOf(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol.ToCharArray()[0]) != 0)
                {
                    // Trim removes the sign only from the ends; a sign between digits stays in the
                    // text for the checks below.
                    text = text.Trim(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol.ToCharArray()[0]);
                }
                else
                {
                    if (mNeedErrorProvider)
                    {
                        ShowErrMsg(ErrorMsg);
                    }

                    return false;
                }
            }

            #region to check whether there is any invalid char
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (IsInvalidChar(chars[i]))
                {
                    if (mNeedErrorProvider)
                    {
                        ShowErrMsg(ErrorMsg);
                    }

                    return false;
                }
            }
            #endregion

            if (text.Length > 0)
            {
                double value = 0.0;
                string validatedString;
                bool validateSuccess = false;
                // The trailing true and the digit limit are forwarded unchanged to
                // InputTextValidater.
                switch (InputTextValidater.TryParseStringToDecimal(text, mDecimalPartLength, true, out validatedString))
                {
                    case ParseStringToDecimalResult.IsOK:
                        // The number is read from the text before it is replaced by the
                        // validator's version.
                        value = double.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
                        text = validatedString;
                        validateSuccess = true;
                        break;

                    // No message here; only the flag is cleared, then the text is reverted below.
                    case ParseStringToDecimalResult.IsNullOrEmpty:
                        validateSuccess = false;
                        break;

                    case ParseStringToDecimalResult.IsNegative:
                        ShowErrMsg(Autodesk.Takeoff.Core.Properties.Resources.STR_DTBNAGTIVEVALUEERRMSG);
                        validateSuccess = false;
                        break;

                    case ParseStringToDecimalResult.IsOverflow:
                        ShowErrMsg(Autodesk.Takeoff.Core.Properties.Resources.STR_DTBOVERFLOWERRMSG);
                        validateSuccess = false;
                        break;

                    case ParseStringToDecimalResult.IsFormatError:
                        ShowErrMsg(Autodesk.Takeoff.Core.Properties.Resources.STR_DTBFORMATERRMSG);
                        validateSuccess = false;
                        break;

                    case ParseStringToDecimalResult.IsArgumentError:
                        ShowErrMsg(Autodesk.Takeoff.Core.Properties.Resources.STR_DTBFORMATERRMSG);
                        validateSuccess = false;
                        break;

                    case ParseStringToDecimalResult.IsDecimalFractionError:
                        // The digit limit is put in front of the resource text, e.g. "6" plus the
                        // message.
                        ShowErrMsg(mDecimalPartLength.ToString(System.Globalization.CultureInfo.CurrentCulture) + Autodesk.Takeoff.Core.Properties.Resources.STR_DTBDECIMALFRACTIONERRMSG);
                        validateSuccess = false;
                        break;

                    default:
                        validateSuccess = false;
                        break;
                }

                if (!validateSuccess)
                {
                    RevertLastCorrectValue();
                    return false;
                }
                else
                {
                    #region to make sure the value is in the right range limited by MaxValue and MinValue

                    // The range is checked before rounding, on the parsed value.
                    if (value < mMinValue || value > mMaxValue)
                    {
                        if (mNeedErrorProvider)
                        {
                            ShowErrMsg(ErrorMsg);
                        }

                        return false;
                    }

                    #endregion

                    #region keep the rounded value with 3-digit fraction

                    value = MathUtilities.Round(value, 3);
                    // The result is rebuilt from the number, so the final text follows the rounded
                    // value, not the typed digits.
                    text = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    #endregion
                }
            }

            if (text.Length == 0)
            {
                // Empty input, whether typed or left after stripping, is replaced by the default,
                // e.g. "0" and then "0%".
                text = mDefaultValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }

            if (mNeedPercentSign)
            {
                text = text + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
            }

            handledString = text;
            return true;
        }

        private void DigitComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A second percent sign is dropped once one is already in the text.
            if (mNeedPercentSign && e.KeyChar == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol.ToCharArray()[0] && mSignEntered)
            {
                e.Handled = true;
                return;
            }
            else if (IsInvalidChar(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            // Enter runs the same validation as losing focus, but focus is not held on failure.
            if (e.KeyChar == '\r')
            {
                string validatedStirng = string.Empty;
                if (DoValidate(out validatedStirng))
                {
                    if (Text != validatedStirng)
                    {
                        Text = validatedStirng;
                        mLastCorrectText = validatedStirng;
                    }
                }
                else
                {
                    RevertLastCorrectValue();
                }
            }
        }

        private void ShowErrMsg(string errMsg)
        {
            // The message box is skipped when errors are silenced, but the text is still restored
            // either way.
            if (mNeedErrorProvider)
            {
                MessageBox.Show(errMsg, Autodesk.Takeoff.Core.Properties.Resources.STR_ALERTBOXTITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            RevertLastCorrectValue();
        }

        /// <summary>
        /// To avoid of inputting much Invalidchar
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private bool IsInvalidChar(char c)
        {
            // Percent symbol and decimal separator are passed as the extra characters the
            // validator treats separately.
            char[] specificChars = new char[] { System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol.ToCharArray()[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0] };
            return InputTextValidater.IsInvalidCharForNumber(c, specificChars);
        }

        private void SaveLastCorrectText()
        {
            bool needErrorProvider = mNeedErrorProvider;
            // Errors are silenced during this validation and the previous setting is put back
            // afterwards.
            mNeedErrorProvider = false;
            string validatedString = string.Empty;
            if (DoValidate(out validatedString))
            {
                mLastCorrectText = validatedString;
            }

            mNeedErrorProvider = needErrorProvider;
        }

        private void RevertLastCorrectValue()
        {
            // Goes through the Text setter, which stores the same value as the restore point
            // again.
            Text = mLastCorrectText;
        }
    }
}
