/*
 * A settings control for the active document point-number layer: it shows that layer's standard
 * prefix in a text box and hosts a nested increment-size/exception-prefix control. The constructor
 * fills the text box from the layer and initializes the nested control with the same manage layer.
 * Prefix edits are checked when the text box is validated or when a caller invokes
 * ValidateContent; valid text is written back to the layer, invalid text only gets an error icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Layer;
using Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Util;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator
{
    /// <summary>
    /// A user control for document type point number.
    /// </summary>
    public partial class AdvancedSettingsDocumentPointNumberType : UserControl
    {
        #region Fields

        private readonly PointNumberManageLayer pointNumberManageLayer;
        /// <summary>
        /// Applied as the text box MaxLength in the constructor, so typed prefixes stop at 15
        /// characters.
        /// </summary>
        private const int textBoxStandardPrefixMaxLenght = 15;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointNumberManageLayer">A <c>PointNumberManageLayer</c> object that contains the active document point number layer.</param>
        /// <exception cref="ArgumentNullException">When the parameter is null</exception>
        public AdvancedSettingsDocumentPointNumberType(PointNumberManageLayer pointNumberManageLayer)
        {
            if (pointNumberManageLayer == null)
                throw new ArgumentNullException("pointNumberManageLayer");

            // Must be assigned before the text box is filled below, because the PNDocumentLayer
            // property reads through this field.
            this.pointNumberManageLayer = pointNumberManageLayer;

            InitializeComponent();

            // Runs after InitializeComponent, which is where the error provider is created.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProviderDocumentType);

            textBoxStandardPrefix.MaxLength = textBoxStandardPrefixMaxLenght;
            // Reading the prefix throws InvalidOperationException if the active layer is not a
            // document layer, so construction fails in that case.
            textBoxStandardPrefix.Text = PNDocumentLayer.Prefix;

            advancedSettingsIncrementSizeExceptionPrefix.Initialize(this.pointNumberManageLayer);
        }

        #endregion

        #region Events Handlers

        private void AdvancedSettingsDocumentPointNumberType_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            // Fixed position (10, 20) and the designer width are both rescaled for the current
            // DPI.
            Location = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(new Point(10, 20));
            Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(Width);
        }

        private PointNumberLayer PointNumberLayer
        {
            get { return pointNumberManageLayer.PointNumberLayer; }
        }

        private PNDocumentLayer PNDocumentLayer
        {
            get
            {
                PointNumberLayerBase pointNumberLayerBase = PointNumberLayer.ActiveLayer;
                // A failed cast yields null, which is turned into the exception below rather than
                // returned.
                PNDocumentLayer pnDocumentLayer = pointNumberLayerBase as PNDocumentLayer;

                if (pnDocumentLayer == null)
                    throw new InvalidOperationException("Active point number layer variable 'pnDocumentLayer' is null");

                return pnDocumentLayer;
            }
        }

        private void textBoxStandardPrefix_Validated(object sender, EventArgs e)
        {
            ValidateStandardPrefix();
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Validates this control's prefix first, then delegates to the nested control.
        /// </summary>
        public void ValidateContent()
        {
            ValidateStandardPrefix();

            if (advancedSettingsIncrementSizeExceptionPrefix != null)
                advancedSettingsIncrementSizeExceptionPrefix.ValidateContent();
        }

        private void ValidateStandardPrefix()
        {
            string errorMessage;

            if (PointNumberHelper.IsStringValidationSucceeded(textBoxStandardPrefix.Text, out errorMessage))
            {
                errorProviderDocumentType.SetError(textBoxStandardPrefix, null);
                
                // Invalid text never reaches the layer; valid text is written only when it differs
                // from the stored prefix.
                if (PNDocumentLayer.Prefix != textBoxStandardPrefix.Text)
                    PNDocumentLayer.Prefix = textBoxStandardPrefix.Text;
            }
            else
                errorProviderDocumentType.SetError(textBoxStandardPrefix, errorMessage);
        }

        #endregion
    }
}
