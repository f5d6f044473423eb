/*
 * User control that edits a point width, a point height and a magnification factor through plain
 * text boxes and exposes them as typed properties. Each setter accepts only in-range values,
 * writes them formatted into its text box and remembers them as the last good value. Each getter
 * parses the text back. On unparsable or out-of-range input, a getter falls back to the last good
 * value, or to a default if none was ever set. The Title and label properties only set display
 * texts.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Summary description for ZoomFactorControlWeb.
    /// </summary>
    public partial class ZoomFactorControlWeb : Autodesk.Map.IM.Forms.UserControl
    {
        /// <summary>
        /// The magnification factor must be at least 0, with no upper limit. 2.0 is the fallback
        /// when no valid value has ever been set.
        /// </summary>
        private const double MinMagnificationFactor = 0.0;
        private const double DefaultMagnificationFactor = 2.0;
        /// <summary>
        /// Width and height must lie between 1 and 1,000,000,000, with 400 as the fallback.
        /// </summary>
        private readonly static decimal MinWidthHeight = (decimal)1;
        private readonly static decimal MaxWidthHeight = (decimal)1000000000;
        private readonly static decimal DefaultWidthHeight = (decimal)400;



        /// <summary>
        /// MinValue marks that no valid value has been set yet. The getters test for it to choose
        /// between the last set value and the default.
        /// </summary>
        private decimal initialWidthValue = decimal.MinValue;
        private decimal initialHeightValue = decimal.MinValue;
        private double initialMagnificationValue = double.MinValue;

        #region GeneratedCode
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ZoomFactorControlWeb()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }


        #endregion GeneratedCode

        #region Properties
        /// <summary>
        /// Width of new Points/Markers
        /// </summary>
        public decimal ZoomPointWidth
        {
            get
            {
                try
                {
                    // decimal.Parse uses the current culture and accepts group separators. Text
                    // written by ToString("N0"), such as "1,000" in an English culture, therefore
                    // parses back to 1000.
                    decimal value = decimal.Parse(textDefaultWidth.Text);
                    if (value < MinWidthHeight || value > MaxWidthHeight)
                    {
                        // An out-of-range number is also replaced in the text box, so the box
                        // shows what is returned. Text "0" after a set of 500 shows and returns
                        // 500. With no earlier set, it shows and returns 400.
                        if (initialWidthValue != decimal.MinValue)
                        {
                            textDefaultWidth.Text = initialWidthValue.ToString("N0");
                            value = initialWidthValue;
                        }
                        else
                        {
                            textDefaultWidth.Text = DefaultWidthHeight.ToString("N0");
                            value = DefaultWidthHeight;
                        }
                    }
                    return value;
                }
                catch (OverflowException)
                {
                    // Unparsable or overflowing text returns the fallback but, unlike the range
                    // case, leaves the text box as typed.
                    return initialWidthValue != decimal.MinValue ? initialWidthValue : DefaultWidthHeight;
                }
                catch (FormatException)
                {
                    return initialWidthValue != decimal.MinValue ? initialWidthValue : DefaultWidthHeight;
                }
            }
            set
            {
                if (value >= MinWidthHeight && value <= MaxWidthHeight)
                {
                    // N0 shows no decimals, so 12.6 is displayed as 13, while 12.6 itself is kept
                    // as the last good value.
                    textDefaultWidth.Text = value.ToString("N0");
                    initialWidthValue = value;
                }
            }
        }
        /// <summary>
        /// Height of new Points/Markers
        /// </summary>
        public decimal ZoomPointHeight
        {
            get
            {
                try
                {
                    // Same parsing, range check and fallback as ZoomPointWidth, using the height's
                    // own last good value.
                    decimal value = decimal.Parse(textDefaultHeight.Text);
                    if (value < MinWidthHeight || value > MaxWidthHeight)
                    {
                        if (initialHeightValue != decimal.MinValue)
                        {
                            textDefaultHeight.Text = initialHeightValue.ToString("N0");
                            value = initialHeightValue;
                        }
                        else
                        {
                            textDefaultHeight.Text = DefaultWidthHeight.ToString("N0");
                            value = DefaultWidthHeight;
                        }
                    }
                    return value;
                }
                catch (OverflowException)
                {
                    return initialHeightValue != decimal.MinValue ? initialHeightValue : DefaultWidthHeight;
                }
                catch (FormatException)
                {
                    return initialHeightValue != decimal.MinValue ? initialHeightValue : DefaultWidthHeight;
                }
            }
            set
            {
                // Values outside 1 to 1,000,000,000 are ignored, leaving both the text and the
                // last good value unchanged.
                if (value >= MinWidthHeight && value <= MaxWidthHeight)
                {
                    textDefaultHeight.Text = value.ToString("N0");
                    initialHeightValue = value;
                }
            }
        }
        /// <summary>
        /// The Zoomfactor used to zoom into or out of the map.
        /// </summary>
        public double MagnificationFactor
        {
            get
            {
                try
                {
                    // double.Parse accepts group separators, so N1 output such as "1,234.5" parses
                    // back. The result is rounded to one decimal place: 2.24 becomes 2.2.
                    double value = double.Parse(textMagnificationFactor.Text);
                    value = Math.Round(value, 1);
                    // Only negative numbers count as invalid. Any non-negative value, including 0,
                    // is returned as typed after rounding.
                    if (value < MinMagnificationFactor)
                    {
                        if (initialMagnificationValue != double.MinValue)
                        {
                            textMagnificationFactor.Text = initialMagnificationValue.ToString("N1");
                            value = initialMagnificationValue;
                        }
                        else
                        {
                            textMagnificationFactor.Text = DefaultMagnificationFactor.ToString("N1");
                            value = DefaultMagnificationFactor;
                        }
                    }
                    return value;
                }
                catch (OverflowException)
                {
                    // Unparsable text, or a parse overflow, returns the fallback without rewriting
                    // the text box.
                    return initialMagnificationValue != double.MinValue ? initialMagnificationValue : DefaultMagnificationFactor;
                }
                catch (FormatException)
                {
                    return initialMagnificationValue != double.MinValue ? initialMagnificationValue : DefaultMagnificationFactor;
                }
            }
            set
            {
                // Negative values are ignored, leaving both the text and the last good value as
                // they were.
                if (value >= MinMagnificationFactor)
                {
                    // N1 shows one decimal, so 100/3 is displayed as 33.3 while the unrounded
                    // value is remembered as the fallback.
                    textMagnificationFactor.Text = value.ToString("N1");
                    initialMagnificationValue = value;
                }
            }
        }
        /// <summary>
        /// Sets the title of the main group box.
        /// </summary>
        public string Title { set { groupBoxMain.Text = value; } }
        /// <summary>
        /// Sets the info text for point features.
        /// </summary>
        public string ConfigurationPointText { set { lblInfo.Text = value; } }
        /// <summary>
        /// Sets the info text for linestring features.
        /// </summary>
        public string ConfigurationText { set { lblInfo2.Text = value; } }
        /// <summary>
        /// Sets the length unit text.
        /// </summary>
        public string LengthUnitText { set { lblLengthUnitHeight.Text = lblLengthUnitWidth.Text = value; } }
        #endregion

    }
}
