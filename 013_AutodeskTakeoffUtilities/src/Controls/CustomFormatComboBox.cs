/*
 * Keeps the combo box's text as a whole number within MinValue..MaxValue, optionally followed by
 * the Sign suffix. Keystrokes are filtered through InputTextValidater while typing, and the full
 * text is checked by IsValidData only when the control validates. mOldValue holds the last
 * accepted text and mNewValue the text being checked. A failed or emptied entry reverts to
 * mOldValue. Picking a list item or setting Value updates both fields directly, with no range
 * check.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using Autodesk.Takeoff.Utilities.Properties;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// 自定义格式的ComboBox控件,去掉了默认的选择、键入时自动滚动等功能
    /// 支持A##格式
    /// </summary>
    public class CustomFormatComboBox : System.Windows.Forms.ComboBox
    {
        /// <summary>
        /// With mMaxValue at 100, the default accepted range is 0 to 100 inclusive until MinValue
        /// or MaxValue is set.
        /// </summary>
        int mMinValue = 0;
        /// <summary>
        /// 用户输入的值不匹配格式时，是否需要弹出提示信息，默认为true
        /// </summary>
        public bool NeedErrorProvider
        {
            get { return mNeedErrorProvider; }
            set { mNeedErrorProvider = value; }
        }
        bool mNeedErrorProvider = true;

        /// <summary>
        /// 提示信息
        /// </summary>
        public string ErrorMsg
        {
            set { mErrorMsg = value; }
            get { return mErrorMsg; }
        }
        string mErrorMsg = string.Empty;


        public int MinValue
        {
            get { return this.mMinValue; }
            set { this.mMinValue = value; }
        }

        public int MaxValue
        {
            get { return mMaxValue; }
            set { mMaxValue = value; }
        }
        int mMaxValue = 100;
        /// <summary>
        /// Value reads mNewValue, not Text, so typed text only counts once Validating has copied it
        /// here.
        /// </summary>
        string mOldValue = string.Empty;
        string mNewValue = string.Empty;

        /// <summary>
        /// 数字部分后面要跟的字符
        /// </summary>
        public string Sign
        {
            get { return mSign; }
            set { mSign = value; }
        }
        string mSign = string.Empty;


        public int Value
        {
            get
            {
                int val = 0;
                //remove mSign
                string strValue = string.Empty;

                // With no Sign the whole text is read; otherwise the number is read only when the
                // text ends in Sign and Sign occurs once; with
                // Sign "%", "25%" gives 25. Any other text, or text that does not parse, gives 0.
                if (!(string.IsNullOrEmpty(mSign)) && !(string.IsNullOrEmpty(mNewValue)) && mNewValue.EndsWith(mSign)
                    && (mNewValue.LastIndexOf(mSign) == mNewValue.IndexOf(mSign)))
                {
                    strValue = mNewValue.Substring(0, mNewValue.Length - mSign.Length);
                }
                else if (string.IsNullOrEmpty(mSign))
                {
                    strValue = mNewValue;
                }

                if (!string.IsNullOrEmpty(strValue))
                {
                    int.TryParse(strValue, out val);
                }

                return val;
            }
            set
            {
                // For example, 25 with Sign "%" writes "25%"; storing it in both fields makes the
                // next Validating see no change, so it is not rechecked.
                this.Text = value + mSign;

                this.mOldValue = this.Text;
                this.mNewValue = this.Text;
            }
        }

        public CustomFormatComboBox()
        {
            this.KeyPress += new KeyPressEventHandler(CustomFormatComboBox_KeyPress);
            this.Validating += new CancelEventHandler(CustomFormatComboBox_Validating);

            // A list item is taken as accepted text without IsValidData, so list entries are not
            // range-checked.
            this.SelectedIndexChanged += new EventHandler(CustomFormatComboBox_SelectedIndexChanged);

            //Disable the context menu
            this.ContextMenu = new ContextMenu();
            this.ContextMenuStrip = new ContextMenuStrip();
        }

        void CustomFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the selection is cleared; the stored values are then kept.
            if (null != SelectedItem)
            {
                mOldValue = SelectedItem.ToString();
                mNewValue = SelectedItem.ToString();
            }
        }

        void CustomFormatComboBox_Validating(object sender, CancelEventArgs e)
        {
            // Empty text is not reported as an error: it silently reverts to the last accepted
            // text.
            if (string.IsNullOrEmpty(Text))
            {
                Text = this.mOldValue;
                return;
            }

            mNewValue = Text;

            //Validates the new value.
            if (mNewValue != mOldValue)
            {
                if (IsValidData(mNewValue))
                {
                    // Text that passed IsValidData has Sign at most once and only at the end, so
                    // this only adds a missing suffix, e.g. "25" becomes "25%".
                    if (!string.IsNullOrEmpty(mSign) && !mNewValue.Contains(mSign))
                    {
                        mNewValue += mSign;
                    }

                    mOldValue = mNewValue;
                    Text = mNewValue;
                }
                else
                {
                    // e.Cancel is never set, so focus still leaves the control; the bad entry is
                    // undone by restoring mOldValue instead.
                    if (mNeedErrorProvider)
                    {
                        ErrMsgReporter.ShowExcliamMsgBox(this.ErrorMsg);
                    }

                    Text = this.mOldValue;
                    mNewValue = mOldValue;
                }

            }//which means remains the same value.
        }

        void CustomFormatComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.IsInvalidChar(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        bool IsValidData(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            
            //仅最后一个字符为mSign时才是有效，否则直接当成不合法处理
            if (!string.IsNullOrEmpty(mSign) && text.EndsWith(mSign))
            {
                if (text.LastIndexOf(mSign) == text.IndexOf(mSign))
                {
                    //去除掉最后的mSign
                    text = text.Substring(0, text.Length - mSign.Length);
                }
                else
                {
                    return false;
                }
            }

            //1. Convert the string to int
            int newValue = 0;
            try
            {
                // Text that is not a plain integer for the current culture, such as "1.5", throws
                // here and is reported as invalid rather than propagated.
                newValue = int.Parse(text, CultureInfo.CurrentCulture);
            }
            catch (Exception )
            {
                return false;
            }

            //Compare the value.
            if (newValue < mMinValue || newValue > mMaxValue)
            {
                return false;
            }

            return true;
        }

        bool IsInvalidChar(char c)
        {
            // The characters of Sign are passed as extra allowed characters; with an empty Sign
            // the array is empty.
            return InputTextValidater.IsInvalidCharForNumber(c, mSign.ToCharArray());
        }
    }
}
