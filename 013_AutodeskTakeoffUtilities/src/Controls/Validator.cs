/*
 * Attaches a pluggable validation strategy to any WinForms control. A Validator subscribes its own
 * handlers to a control's KeyPress and Validating events and forwards each event to its current
 * AValidationVisitor. DecimalVisitor and IntVisitor drop disallowed keys while typing, then on
 * Validating parse the whole text through InputTextValidater. They then either rewrite the text to
 * the normalized value or the default, or cancel the event and show a localized message. Because
 * the handlers use the event sender, one Validator can serve several controls at once.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;


using Autodesk.Takeoff.Utilities.Properties;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// 验证器，验证器的核心是访问者
    /// </summary>
    public class Validator
    {
        /// <summary>
        /// The handlers read this field on every event, so replacing the visitor changes behaviour
        /// for controls that are already attached.
        /// </summary>
        AValidationVisitor mValidateVisitor;

        public Validator(AValidationVisitor validationVisitor)
        {
            // The setter ignores null, so a null visitor passed here is never stored.
            this.ValidationVisitor = validationVisitor;
        }

        /// <summary>
        /// 每个验证器使用独立的验证访问者，这样就可以不需要使用dynamic cast
        /// </summary>
        public AValidationVisitor ValidationVisitor
        { get { return mValidateVisitor; } set { if (mValidateVisitor != value && value!=null) mValidateVisitor = value; } }

        /// <summary>
        /// 是否显示验证失败的消息提示
        /// </summary>
        public bool ShowErrMsgBox
        {
            // The flag lives on the visitor, so validators that share one visitor also share this
            // setting.
            set { mValidateVisitor.ShowErrMsgBox = value; }
            get { return mValidateVisitor.ShowErrMsgBox; }
        }

        public void ApplyTo(Control control)
        {
            if (control != null)
            {
                // Calling ApplyTo twice on one control subscribes the handlers twice, so each
                // event is handled twice; each ReleaseFrom call removes one pair.
                control.KeyPress += control_KeyPress;
                control.Validating += control_Validating;
            }
        }

        public void ReleaseFrom(Control control)
        {
            if (control != null)
            {
                control.KeyPress -= control_KeyPress;
                control.Validating -= control_Validating;
            }
        }

        void control_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
           // The sender is the control that raised the event, which lets one Validator work for
           // every control it is applied to.
           mValidateVisitor.Validating((Control)sender, e);
        }

        void control_KeyPress(object sender, KeyPressEventArgs e)
        {
            mValidateVisitor.KeyPress((Control)sender, e);
        }
    }

    /// <summary>
    /// 数据验证逻辑接口
    /// </summary>
    public abstract class AValidationVisitor
    {
        /// <summary>
        /// Defaults to true, so failures show a message box unless this is turned off.
        /// </summary>
        bool mShowErrMsg = true;

        public bool ShowErrMsgBox
        {
            get { return mShowErrMsg; }
            set { mShowErrMsg = value; }
        }

        public abstract void KeyPress(Control control, KeyPressEventArgs e);

        public abstract void Validating(Control control, System.ComponentModel.CancelEventArgs e);

        /// <summary>
        /// Subclasses may override this to report failures another way; the base version is a no-op
        /// when the flag is off.
        /// </summary>
        public virtual void ShowErrMsg(string errMsg)
        {
            if (mShowErrMsg)
            {
                MessageBox.Show(errMsg, Autodesk.Takeoff.Utilities.Properties.Resources.STR_ALERTBOXTITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }

    /// <summary>
    /// 小数验证访问者
    /// </summary>
    public class DecimalVisitor : AValidationVisitor
    {
        /// <summary>
        /// mDecimalPartLength is the maximum number of digits allowed after the separator; it goes
        /// to TryParseStringToDecimal and into the fraction error message.
        /// </summary>
        byte mDecimalPartLength;
        double mDefaultValue;
        double mMax, mMin;
        bool mOnlyPositive;

        public DecimalVisitor(double defaultValue, byte decimalPartLength, bool onlyPositive, double min, double max)
        {
            mOnlyPositive = onlyPositive;
            mMin = min;
            mMax = max;
            mDefaultValue = defaultValue;
            mDecimalPartLength = decimalPartLength;
        }

        public DecimalVisitor(double defaultValue, byte decimalPartLength, bool onlyPositive)
        {
            mOnlyPositive = onlyPositive;
            // Without explicit bounds, the full double range is used.
            mMax = Double.MaxValue;
            mMin = Double.MinValue;
            mDefaultValue = defaultValue;
            mDecimalPartLength = decimalPartLength;
        }

        /// <summary>
        /// 默认值，输入为空时使用该默认值
        /// </summary>
        public double DefaultValue
        { get { return mDefaultValue; } set { mDefaultValue = value; } }

        public double MaxValue
        { get { return mMax; } set { mMax = value; } }

        public double MinValue
        { get { return mMin; } set { mMin = value; } }

        /// <summary>
        /// true表示当前输入框中的值是非负数
        /// </summary>
        public bool OnlyPositive
        { get { return mOnlyPositive; } set { mOnlyPositive = value; } }


        /// <summary>
        /// 检查实时输入(不失去焦点)的数据是否当前合法(并不表示最终)
        /// </summary>
        /// <param name="control"></param>
        /// <param name="e"></param>
        public override void KeyPress(Control control, KeyPressEventArgs e)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            bool allowDecimalPoint = false; // true: allow a decimal point(.)

            // Counts occurrences of the first character of the current culture's decimal separator
            // ('.' in en-US, ',' in de-DE) across the whole text, regardless of caret position or
            // selection.
            char[] strArray = control.Text.ToCharArray(); // keep the text into a array.
            int numberDec = 0; // record the num of decimal point.
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i] == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0])
                {
                    numberDec++;
                }
            }

            // At most one separator may be typed: for "3.1" the count is 1, so another '.' is
            // refused.
            if (numberDec >= 1)
            {
                allowDecimalPoint = false;
            }
            else
            {
                allowDecimalPoint = true;
            }

            // The separator characters are passed as extra allowed characters; any key the shared
            // check rejects is dropped by marking it handled.
            if (InputTextValidater.IsInvalidCharForNumber(e.KeyChar, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()))
            {
                e.Handled = true;
            }

            //Additional processing.
            else if ((e.KeyChar == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0]) && (allowDecimalPoint == false))
            {
                e.Handled = true;
            }
        }

        public override void Validating(Control control, System.ComponentModel.CancelEventArgs e)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            string validDataString;

            // KeyPress only checks single characters, so the complete text is judged here against
            // the digit limit, the sign rule and the bounds; on success validDataString holds the
            // normalized text.
            ParseStringToDecimalResult result = InputTextValidater.TryParseStringToDecimal(
                control.Text, this.mDecimalPartLength, this.mOnlyPositive, this.mMin, this.mMax, out validDataString);

            switch(result)
            {
                case ParseStringToDecimalResult.IsOK:
                    control.Text = validDataString;
                    // On success the control's text is replaced with the normalized form.
                    e.Cancel = false;
                    break;
                case ParseStringToDecimalResult.IsNullOrEmpty:
                    // Empty input is not an error: the default value is written, formatted for the
                    // current culture.
                    e.Cancel = false;
                    control.Text = mDefaultValue.ToString(CultureInfo.CurrentCulture);
                    break;
                case ParseStringToDecimalResult.IsNegative:
                    // Setting Cancel keeps focus in the control until the text is valid; the
                    // message appears only when ShowErrMsgBox is true.
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNAGTIVEVALUEERRMSG);
                    break;
                case ParseStringToDecimalResult.IsOverflow:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBOVERFLOWERRMSG);
                    break;
                case ParseStringToDecimalResult.IsFormatError:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBFORMATERRMSG);
                    break;
                // Argument errors reuse the format-error message.
                case ParseStringToDecimalResult.IsArgumentError:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBFORMATERRMSG);
                    break;
                case ParseStringToDecimalResult.IsNotInRange:
                    e.Cancel = true;
                    // The range message is assembled from resource pieces around the bounds; for
                    // example, min 0 and max 10 give BEGIN + "0" + AND + "10" + END.
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNOTINRANGEERRMSG_BEGIN +
                        this.mMin.ToString(CultureInfo.CurrentCulture) +
                        Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNOTINRANGEERRMSG_AND +
                        this.mMax.ToString(CultureInfo.CurrentCulture) +
                        Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNOTINRANGEERRMSG_END);
                    break;
                case ParseStringToDecimalResult.IsDecimalFractionError:
                    e.Cancel = true;
                    // The allowed digit count is placed in front of the message; for example, 2
                    // gives "2" followed by the resource text.
                    this.ShowErrMsg(mDecimalPartLength.ToString(CultureInfo.CurrentCulture) +
                        Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBDECIMALFRACTIONERRMSG);
                    break;
                default:
                    // Any other result also blocks leaving the control, but shows no message.
                    e.Cancel = true;
                    break;
            }
        }
    }

    /// <summary>
    /// 整数验证访问者
    /// </summary>
    public class IntVisitor : AValidationVisitor
    {
        /// <summary>
        /// 默认值
        /// </summary>
        int mDefaultValue;
        /// <summary>
        /// These inclusive bounds are passed to TryParseStringToInt along with mOnlyPositive.
        /// </summary>
        int mMax, mMin;
        /// <summary>
        /// 表示当前访问者验证的值是否只是非负数
        /// </summary>
        bool mOnlyPositive;
        public IntVisitor(int defaultValue, bool onlyPositive, int min, int max)
        {
            mOnlyPositive = onlyPositive;
            mMax = max;
            mMin = min;
            mDefaultValue = defaultValue;
        }

        public IntVisitor(int defaultValue, bool onlyPositive)
        {
            mOnlyPositive = onlyPositive;
            // Without explicit bounds, the full int range is used.
            mMax = Int32.MaxValue;
            mMin = Int32.MinValue;
            mDefaultValue = defaultValue;
        }

        /// <summary>
        /// 默认值，输入为空时使用该默认值
        /// </summary>
        public int DefaultValue
        { get { return mDefaultValue; } set { mDefaultValue = value; } }

        public int MaxValue
        { get { return mMax; } set { mMax = value; } }

        public int MinValue
        { get { return mMin; } set { mMin = value; } }

        public bool OnlyPositive
        { get { return mOnlyPositive; } set { mOnlyPositive = value; } }

        /// <summary>
        /// 检查实时输入(不失去焦点)的数据是否当前合法(并不表示最终)
        /// </summary>
        /// <param name="control"></param>
        /// <param name="e"></param>
        public override void KeyPress(Control control, KeyPressEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // No extra allowed characters are passed, unlike the decimal and combo-box callers, so
            // no separator or suffix character is added to the accepted set.
            if (InputTextValidater.IsInvalidCharForNumber(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        public override void Validating(Control control, System.ComponentModel.CancelEventArgs e)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            string validDataString;

            // Follows the same flow as the decimal visitor, but has no fraction-length case.
            ParseStringToIntResult result = InputTextValidater.TryParseStringToInt(
                control.Text, this.mOnlyPositive, this.mMin, this.mMax, out validDataString);

            switch (result)
            {
                case ParseStringToIntResult.IsOK:
                    control.Text = validDataString;
                    e.Cancel = false;
                    break;
                case ParseStringToIntResult.IsNullOrEmpty:
                    e.Cancel = false;
                    control.Text = mDefaultValue.ToString(CultureInfo.CurrentCulture);
                    break;
                case ParseStringToIntResult.IsNegative:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNAGTIVEVALUEERRMSG);
                    break;
                case ParseStringToIntResult.IsOverflow:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBOVERFLOWERRMSG);
                    break;
                case ParseStringToIntResult.IsFormatError:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBFORMATERRMSG);
                    break;
                case ParseStringToIntResult.IsArgumentError:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBFORMATERRMSG);
                    break;
                case ParseStringToIntResult.IsNotInRange:
                    e.Cancel = true;
                    this.ShowErrMsg(Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNOTINRANGEERRMSG_BEGIN +
                        this.mMin.ToString(CultureInfo.CurrentCulture) +
                        Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNOTINRANGEERRMSG_AND +
                        this.mMax.ToString(CultureInfo.CurrentCulture) +
                        Autodesk.Takeoff.Utilities.Properties.Resources.STR_DTBNOTINRANGEERRMSG_END);
                    break;
                default:
                    // Unhandled results block leaving the control without any message.
                    e.Cancel = true;
                    break;
            }
        }
    }
}
