using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// A text box that filters keystrokes to digits, backspace and, when allowed, the current
    /// culture's separators and negative sign.
    /// </summary>
    public class NumericBox : TextBox
    {
        #region Variables

        NumberFormatInfo mNumberFormatInfo;
        bool mAllowNegativeValues = true;
        bool mAllowDecimalValues = true;

        #endregion

        /// <summary>
        /// The constructor will set the values  of mNumberFormatInfo to CurrentCulture
        /// </summary>
        public NumericBox()
        {
            // Captured once, so a culture change after construction is not picked up.
            mNumberFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
        }

        /// <summary>
        /// Resricts the user from entering inavlid values
        /// </summary>
        /// <param name="e">The KeyPressEventArg that will be icaught when this event occurs</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // KeyPress subscribers run first. This filter only ever sets Handled to true, so it
            // never re-admits a key they rejected.
            base.OnKeyPress(e);
            string SingleCharacter = e.KeyChar.ToString();

            if (char.IsDigit(e.KeyChar))
            {
                return;
            }

            // The group separator is accepted or refused together with the decimal separator.
            if ((SingleCharacter.Equals(mNumberFormatInfo.NumberDecimalSeparator)) || (SingleCharacter.Equals(mNumberFormatInfo.NumberGroupSeparator)))
            {
                if (AllowDecimalValues == false)
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (SingleCharacter.Equals(mNumberFormatInfo.NegativeSign))
            {
                if (AllowNegativeValues == false)
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.KeyChar.ToString() != "\b") //Allow backspace
            {
                e.Handled = true;
            }
        }

        #region Properties

        /// <summary>
        /// A bool value that if true allows the negative values
        /// This property is optional and has been defaulted 'true'
        /// </summary>
        [DefaultValue(true), Description("If true allows the negative values")]
        public bool AllowNegativeValues
        {
            get { return mAllowNegativeValues; }
            set { mAllowNegativeValues = value; }
        }

        /// <summary>
        /// A bool value that if true allows the entry of decimal values
        /// This property is optional and has been defaulted 'true'
        /// </summary>
        [DefaultValue(true), Description("If true allows the entry of decimal values")]
        public bool AllowDecimalValues
        {
            get { return mAllowDecimalValues; }
            set { mAllowDecimalValues = value; }
        }

        #endregion
    }

}
