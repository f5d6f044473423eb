/*
 * Wraps the shared increment-size and exception-prefix editor for the group point-number type and
 * passes it the manage layer supplied at construction. Construction order matters: the layer is
 * checked and stored, InitializeComponent creates the child editor, and only then is the child
 * initialized with the layer. When loaded at run time the control places itself at a fixed offset
 * and rescales its width for the current DPI. Validation requests are forwarded to the child
 * editor.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator
{
    public partial class AdvancedSettingsGroupPointNumberType : UserControl
    {
        #region Fields


        
        private readonly PointNumberManageLayer pointNumberManageLayer;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedSettingsGroupPointNumberType"/> class.
        /// </summary>
        /// <param name="pointNumberManageLayer">The point number manager layer.</param>
        /// <exception cref="System.ArgumentNullException">pointNumberManagerLayer</exception>
        public AdvancedSettingsGroupPointNumberType(PointNumberManageLayer pointNumberManageLayer)
        {
            if (pointNumberManageLayer == null)
                throw new ArgumentNullException("pointNumberManageLayer");

            this.pointNumberManageLayer = pointNumberManageLayer;

            // Must run before the next line because it creates the child editor that Initialize is
            // called on.
            InitializeComponent();
            this.advancedSettingsIncrementSizeExceptionPrefix.Initialize(this.pointNumberManageLayer);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }        
            base.Dispose(disposing);
        }       
        
        
        //Handles load event of AdvancedSettingsGroupPointNumberType control.
        private void AdvancedSettingsGroupPointNumberType_Load(object sender, EventArgs e)
        {
            // At design time the helper is not called, so the designer shows the unscaled layout.
            if (DesignMode)
            {
                return;
            }

            // The fixed point (10, 20) overrides the resource location and is scaled for DPI; the
            // width is scaled from whatever it is at load time.
            Location = ControlHiPPIHelper.ReCalcPositionUnderHiPPI((new System.Drawing.Point(10, 20)));
            Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(Width);


            
        }

       
        /// <summary>
        /// Validates the content of some controls if valid.
        /// </summary>
        public void ValidateContent()
        {
            // Skips validation if the child was never created.
            if (this.advancedSettingsIncrementSizeExceptionPrefix != null)
            {
                this.advancedSettingsIncrementSizeExceptionPrefix.ValidateContent();
            }           
        }

    }
}
