/*
 * Provides a slider paired with a text box for picking a number from a minimum, maximum and
 * increment, along with the property-grid wrapper and converter that edit those three settings.
 * The slider itself counts whole steps from 0; DoubleValue maps a step to minimum + step ×
 * increment, and StepOf maps a number to the nearest step. Moving the slider updates the text and
 * raises ValueChanged, while SetValue and SetDoubleValue move it with settingValue raised, so no
 * event fires. Typed text is parsed on validation and moves the slider, which then behaves as if
 * dragged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// The value a slider moved to, as the number and as the text shown beside it.
    /// </summary>
    public class TrackBarValueEventArgs : EventArgs
    {
        public TrackBarValueEventArgs(double value, string stringValue)
        {
            Value = value;
            StringValue = stringValue;
        }

        public double Value { get; private set; }
        public string StringValue { get; private set; }
    }

    /// <summary>
    /// A slider over the range of the track bar properties, with a text box that shows the value
    /// (or an override text) and takes typed values.
    /// </summary>
    public class TrackBarWithText : UserControl
    {
        private readonly TrackBar trackBar;
        public readonly TextEdit textEdit1;
        private readonly double minimum;
        private readonly double increment;
        /// <summary>
        /// True while code moves the slider, so TrackBar_ValueChanged returns without touching the
        /// text or raising ValueChanged.
        /// </summary>
        private bool settingValue;
        private bool readOnly;
        private ToolTipController toolTipController;
        private string toolTip;

        public TrackBarWithText(TrackBarPropertiesWrapper properties)
            : this(properties.TrackBarProperties)
        {
        }

        public TrackBarWithText(TrackBarProperties properties)
        {
            minimum = properties.MinimumValue;
            // A zero or negative increment falls back to 1, which keeps the step divisions here
            // and in StepOf from dividing by zero.
            increment = properties.ValueIncrement > 0 ? properties.ValueIncrement : 1.0;
            // Example: 0 to 10 by 2.5 gives 4 steps. 0 to 10 by 3 rounds 3.33 to 3 steps, so the
            // top reachable value is 9. A maximum below the minimum gives 0 steps, a slider that
            // cannot move.
            int steps = (int)Math.Max(0, Math.Round((properties.MaximumValue - properties.MinimumValue) / increment));

            trackBar = new TrackBar { Minimum = 0, Maximum = steps, TickStyle = TickStyle.BottomRight, Dock = DockStyle.Fill };
            textEdit1 = new TextEdit { Dock = DockStyle.Right, Width = 70 };
            UseInternalTextEditHandling = true;

            trackBar.ValueChanged += TrackBar_ValueChanged;
            textEdit1.Validating += TextEdit_Validating;
            Controls.Add(trackBar);
            Controls.Add(textEdit1);
            Height = Math.Max(trackBar.PreferredSize.Height, textEdit1.Height);
            // The text starts at the minimum, matching the slider's starting step 0.
            StringValue = FormatValue(minimum);
            textEdit1.Text = StringValue;
        }

        /// <summary>
        /// When false, the owner validates the typed text itself (through textEdit1's Validating).
        /// </summary>
        public bool UseInternalTextEditHandling { get; set; }

        public event EventHandler<TrackBarValueEventArgs> ValueChanged;

        /// <summary>The value as last set or moved to, as the text shown.</summary>
        public string StringValue { get; private set; }

        public double DoubleValue
        {
            // Example: step 3 with minimum 1 and increment 0.5 reads as 2.5.
            get { return minimum + trackBar.Value * increment; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                trackBar.Enabled = !value;
                textEdit1.Properties.ReadOnly = value;
            }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                ApplyToolTip();
            }
        }

        public ToolTipController ToolTipController
        {
            get { return toolTipController; }
            set
            {
                toolTipController = value;
                ApplyToolTip();
            }
        }

        private void ApplyToolTip()
        {
            // The tip goes on the slider only, and only once both a controller and a non-empty
            // text have been set, whichever of the two is set last.
            if (toolTipController != null && !string.IsNullOrEmpty(toolTip))
            {
                toolTipController.SetToolTip(trackBar, toolTip);
            }
        }

        /// <summary>Moves the slider to the value and shows the given text, raising no event.</summary>
        public void SetValue(double value, string text)
        {
            // The flag is cleared in finally so that an exception cannot leave slider events
            // suppressed.
            settingValue = true;
            try
            {
                trackBar.Value = StepOf(value);
                // The text is shown as given, not reformatted, so it can differ from DoubleValue,
                // for example when the value falls between steps.
                StringValue = text;
                textEdit1.Text = text;
            }
            finally
            {
                settingValue = false;
            }
        }

        /// <summary>Shows an override text; the slider stays where it is.</summary>
        public void SetOverrideValue(string text)
        {
            // StringValue can now disagree with DoubleValue until the slider next moves.
            StringValue = text;
            textEdit1.Text = text;
        }

        /// <summary>Moves the slider alone, raising no event.</summary>
        public void SetDoubleValue(double value)
        {
            settingValue = true;
            try
            {
                // StringValue and the text keep what they showed before.
                trackBar.Value = StepOf(value);
            }
            finally
            {
                settingValue = false;
            }
        }

        private int StepOf(double value)
        {
            // Example with minimum 0, increment 2.5 and 4 steps: 6 gives round(2.4) = 2, 20 gives
            // 8 and is clamped to 4, and -5 gives -2 and is clamped to 0.
            int step = (int)Math.Round((value - minimum) / increment);
            return Math.Max(trackBar.Minimum, Math.Min(trackBar.Maximum, step));
        }

        private static string FormatValue(double value)
        {
            // Uses the same culture that TextEdit_Validating parses with, so shown values read
            // back unchanged.
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private void TrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (settingValue)
            {
                return;
            }
            StringValue = FormatValue(DoubleValue);
            textEdit1.Text = StringValue;
            // The local copy keeps a handler removed between the null check and the call from
            // causing a null call.
            EventHandler<TrackBarValueEventArgs> handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new TrackBarValueEventArgs(DoubleValue, StringValue));
            }
        }

        private void TextEdit_Validating(object sender, CancelEventArgs e)
        {
            if (!UseInternalTextEditHandling)
            {
                return;
            }
            double value;
            // Current-culture numbers, exponents included, are accepted. On a 0 to 10 by 2.5
            // slider, typing 7 moves to step 3; that change fires TrackBar_ValueChanged, which
            // rewrites the text as 7.5 and raises ValueChanged. A number that maps to the current
            // step fires nothing, so the typed text stays.
            if (double.TryParse(textEdit1.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                trackBar.Value = StepOf(value);
            }
            else
            {
                // Cancelling keeps focus in the text box until its text parses.
                e.Cancel = true;
            }
        }
    }

    /// <summary>
    /// Property-grid face of a numeric control's track bar settings; it edits the spec's own
    /// TrackBarProperties.
    /// </summary>
    [TypeConverter(typeof(TrackBarPropertiesConverter))]
    [WindowsFormsUtils.GlobalizedType(BaseName = "Autodesk.iLogic.UiBuilder.Resources.UiElementSpecEditViewStrings")]
    public class TrackBarPropertiesWrapper
    {
        public TrackBarPropertiesWrapper(TrackBarProperties trackBarProperties)
        {
            // Holds the spec's own object, so every edit in the grid lands directly on it.
            TrackBarProperties = trackBarProperties;
        }

        [Browsable(false)]
        public TrackBarProperties TrackBarProperties { get; private set; }

        [WindowsFormsUtils.PropertyOrder(1)]
        [WindowsFormsUtils.GlobalizedProperty(CategoryId = "BehaviorCategory")]
        public double MinimumValue
        {
            get { return TrackBarProperties.MinimumValue; }
            set { TrackBarProperties.MinimumValue = value; }
        }

        [WindowsFormsUtils.PropertyOrder(2)]
        [WindowsFormsUtils.GlobalizedProperty(CategoryId = "BehaviorCategory")]
        public double MaximumValue
        {
            get { return TrackBarProperties.MaximumValue; }
            set { TrackBarProperties.MaximumValue = value; }
        }

        [WindowsFormsUtils.PropertyOrder(3)]
        [WindowsFormsUtils.GlobalizedProperty(CategoryId = "BehaviorCategory")]
        public double ValueIncrement
        {
            get { return TrackBarProperties.ValueIncrement; }
            set { TrackBarProperties.ValueIncrement = value; }
        }

        public override string ToString()
        {
            return TrackBarProperties.ToString();
        }
    }

    /// <summary>
    /// Shows track bar settings as their summary text, expandable into the three values.
    /// </summary>
    public class TrackBarPropertiesConverter : WindowsFormsUtils.PropertiesDeluxeTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Null values and other target types go to the base converter.
            if (destinationType == typeof(string) && value != null)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
