/*
 * Edits two settings of the active point-number layer, the increment size and the exception
 * prefix, and writes valid changes back to it. Initialize must be called before anything touches
 * the layer: it stores the manage layer, subscribes to its PropertyChanged, sets input lengths and
 * fills both boxes from the active layer. The increment size is checked in one routine reached
 * from three places: the box losing focus, ValidateContent from the hosting page, and a
 * range-maximum or group change on the manage layer. Failures are shown through the error provider
 * rather than thrown; the prefix is copied back unchecked whenever its box is validated.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Util;
using Autodesk.Map.IM.BaseFeatureRules.Properties;
using Autodesk.Map.IM.Forms;
using Convert=System.Convert;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator 
{
    /// <summary>
    /// Class AdvancedSettingsIncrementSizeExceptionPrefix.
    /// </summary>
    public partial class AdvancedSettingsIncrementSizeExceptionPrefix : UserControl
    {
        #region Fields

        /// <summary>
        /// The pointnumber manage layer
        /// </summary>
        private PointNumberManageLayer pointNumberManageLayer;

        /// <summary>
        /// The textbox increment size max lenght 
        /// </summary>
        private const int textBoxIncrementSizeMaxLenght = 2;

        /// <summary>
        /// The textbox exception prefix max lenght
        /// </summary>
        private const int textBoxExceptionPrefixMaxLenght = 15;

        /// <summary>
        /// The textbox increment minimum range.
        /// </summary>
        private const int textBoxIncrementMinRange = 1;

        /// <summary>
        /// The textbox increment maximum range.
        /// </summary>
        private const int textBoxIncrementMaxRange = 10;

        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettingsIncrementSizeExceptionPrefix"/> class.
        /// </summary>
        public AdvancedSettingsIncrementSizeExceptionPrefix()
        {
            InitializeComponent();
            // The provider is passed by ref so the helper may replace the field's instance with
            // one whose icon suits the current DPI; it must follow InitializeComponent, which
            // creates the provider.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProviderIncrementException);
        }

        /// <summary>
        /// Initializes the specified point number manage layer.
        /// </summary>
        /// <param name="pointNumberManageLayer">The point number manage layer.</param>
        /// <exception cref="System.ArgumentNullException">pointNumberManageLayer</exception>
        public void Initialize(PointNumberManageLayer pointNumberManageLayer)
        {
            if (pointNumberManageLayer == null)
                throw new ArgumentNullException("pointNumberManageLayer");

            this.pointNumberManageLayer = pointNumberManageLayer;
            // This subscription lets a changed range maximum or group re-run the increment check
            // without user input.
            this.pointNumberManageLayer.PropertyChanged += PointNumberManageLayer_PropertyChanged;
            // MaxLength only limits typing to two characters; the numeric range 1 to 10 is
            // enforced separately in ValidateIncrementSize.
            this.textBoxIncrementSize.MaxLength = textBoxIncrementSizeMaxLenght;
            this.textBoxExceptionPrefix.MaxLength = textBoxExceptionPrefixMaxLenght;
            // The active layer is read without a null check here, so it must exist when Initialize
            // is called.
            this.textBoxIncrementSize.Text = this.PointNumberLayer.ActiveLayer.IncrementSize.ToString();
            this.textBoxExceptionPrefix.Text = this.PointNumberLayer.ActiveLayer.ExceptionPrefix;
        }

        /// <summary>
        /// Validates the content of some controls if valid.
        /// </summary>
        public void ValidateContent()
        {
            this.ValidateIncrementSize();
        }


        private void ValidateIncrementSize()
        {
            long incrementSize;
            string error;
            // First check: the text must parse to a number between 1 and 10. For example "12" fits
            // the two-character limit but fails here and the helper's message is shown; "5" passes
            // with incrementSize 5.
            if (PointNumberHelper.IsNumberValidationSucceeded(textBoxIncrementSize.Text, textBoxIncrementMinRange, textBoxIncrementMaxRange, out incrementSize, out error))
            {
                // Second check asks the manage layer whether the size fits its current range
                // maximum, which is why a RangeMaximum change triggers revalidation.
                if (this.pointNumberManageLayer.ValidateIncrementSizeRangeMax(Convert.ToInt32(incrementSize)))
                {
                    // Passing null clears any earlier error icon on the box.
                    errorProviderIncrementException.SetError(textBoxIncrementSize, null);
                    // The layer is only written when the value actually differs, so revalidation
                    // with unchanged text leaves it untouched.
                    if (this.PointNumberLayer.ActiveLayer != null && this.PointNumberLayer.ActiveLayer.IncrementSize != incrementSize)
                    {
                        this.PointNumberLayer.ActiveLayer.IncrementSize = Convert.ToInt32(incrementSize);
                    }
                }
                else
                {
                    errorProviderIncrementException.SetError(textBoxIncrementSize, Resources.IncrementMaxValueExceedsNumberOfDigitsOfIncrementSize);
                }
            }
            else
            {
                errorProviderIncrementException.SetError(textBoxIncrementSize, error);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException if Initialize has not been called yet.
        /// </summary>
        private PointNumberLayer PointNumberLayer
        {
            get
            {
                if (this.pointNumberManageLayer == null)
                {
                    throw new InvalidOperationException("The point number manager layer is null.");
                }
                return this.pointNumberManageLayer.PointNumberLayer;
            }
        }

        private void textBoxIncrementSize_Validated(object sender, EventArgs e)
        {
            this.ValidateIncrementSize();
        }

        private void textBoxExceptionPrefix_Validated(object sender, EventArgs e)
        {
            // Copies the text as typed, including an empty string; the active layer must not be
            // null here.
            if (this.PointNumberLayer.ActiveLayer.ExceptionPrefix != textBoxExceptionPrefix.Text)
            {
                this.PointNumberLayer.ActiveLayer.ExceptionPrefix = textBoxExceptionPrefix.Text;
            }
        }

        private void PointNumberManageLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names are ignored.
            if (e.PropertyName == "RangeMaximum" || e.PropertyName == "GroupChanged")
            {
                this.ValidateIncrementSize();
            }
        }
    }
}
