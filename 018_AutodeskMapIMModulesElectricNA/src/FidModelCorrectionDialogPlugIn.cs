using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using System;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    /// <summary>
    /// Dialog plug-in that repoints the FID_TEMPLATE combo box at TB_TEMPLATE by ID, listing
    /// NAME_NUMBER, for any feature class carrying that attribute.
    /// </summary>
    public class FidModelCorrectionDialogPlugIn : DialogPlugIn
    {
        private const string FID_TEMPLATE = @"FID_TEMPLATE";

        public FidModelCorrectionDialogPlugIn()
        {
            // Only PreLoad is hooked here; Load is subscribed later, so dialogs for other feature
            // classes are never touched.
            base.PreLoad += FidModelCorrectionDialogPlugIn_PreLoad;
        }

        private void FidModelCorrectionDialogPlugIn_PreLoad(object sender, EventArgs e)
        {
            // If this, for some reason should be undefined, exit.
            if (this.Dialog.FeatureClass == null)
            {
                return;
            }

            // Only apply logic to the relevant feature classes...
            if (!IsRelatedToElectricExplorerFidTemplate(this.Dialog.FeatureClass))
            {
                return;
            }

            // Subscribe to the load event of the control.
            base.Load += FidModelCorrectionDialogPlugIn_Load;
        }

        private void FidModelCorrectionDialogPlugIn_Load(object sender, EventArgs e)
        {
            // The control may be absent or not a combo box; then nothing is changed.
            Autodesk.Map.IM.Forms.DialogControls.Control control = this.Dialog.Controls.Item(FID_TEMPLATE);
            if (control is Autodesk.Map.IM.Forms.DialogControls.ComboBox comboBoxControl)
            {
                // Set to use combo box from TB_TEMPLATE, as owner ID may not be valid in the export file.
                if (!comboBoxControl.DetailFieldName.Equals(@"ID", StringComparison.InvariantCultureIgnoreCase))
                {
                    comboBoxControl.DetailFieldName = @"ID";
                }
                // Make sure the name displayed is the NAME_NUMBER and not NAME.
                if (!comboBoxControl.DetailFieldName.Equals(@"NAME_NUMBER", StringComparison.InvariantCultureIgnoreCase))
                {
                    // This test reads DetailFieldName, which was just forced to ID, so it always
                    // passes and the list and order are always reset to NAME_NUMBER.
                    comboBoxControl.DetailList = @"NAME_NUMBER";
                    comboBoxControl.DetailOrderBy = @"NAME_NUMBER";
                }
                if (!comboBoxControl.DetailTable.Equals(@"TB_TEMPLATE", StringComparison.InvariantCultureIgnoreCase))
                {
                    comboBoxControl.DetailTable = @"TB_TEMPLATE";
                }
            }
        }

        public override bool LicenseAvailable()
        {
            return base.LicenseAvailable();
        }

        /// <summary>
        /// A class counts as relevant whenever it has a FID_TEMPLATE attribute; no class-name check
        /// is made.
        /// </summary>
        private bool IsRelatedToElectricExplorerFidTemplate(FeatureClass featureClass)
        {
            if (!featureClass.Attributes.Contains(FID_TEMPLATE))
            {
                return false;
            }

            // FID_TEMPLATE is in any of the relevant EL feature classes.
            return true;
        }
    }
}
