/*
 * Dialog plug-in that rewires the FID_TEMPLATE combo box to look up rows in TB_TEMPLATE, for
 * feature classes that carry an FID_TEMPLATE attribute. The PreLoad handler decides whether the
 * dialog qualifies and only then subscribes the Load handler. Dialogs without the attribute never
 * have their controls touched.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using log4net;
using Autodesk.Map.IM.Forms.DialogControls;
using FeatureClass = Autodesk.Map.IM.Data.FeatureClass;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
	public class FidModelCorrectionDialogPlugIn : DialogPlugIn
	{
		private const string FID_TEMPLATE = "FID_TEMPLATE";
		public FidModelCorrectionDialogPlugIn()
		{
			// Only PreLoad is hooked here; Load is subscribed later, per dialog, once the dialog's
			// feature class is known.
			PreLoad += FidModelCorrectionDialogPlugIn_PreLoad;
		}

		private void FidModelCorrectionDialogPlugIn_PreLoad(object sender, EventArgs e)
		{
			if(Dialog.FeatureClass == null) return;
			if(!IsRelatedToElectricExplorerFidTemplate(Dialog.FeatureClass)) return;
			this.Load += FidModelCorrectionDialogPlugIn_Load;
		}

		private void FidModelCorrectionDialogPlugIn_Load(object sender, EventArgs e)
		{
			// If the control is absent or is not a ComboBox, the pattern match fails and the
			// dialog is left as designed.
			Autodesk.Map.IM.Forms.DialogControls.Control control = Dialog.Controls.Item(FID_TEMPLATE);
			if(control is Autodesk.Map.IM.Forms.DialogControls.ComboBox comboBox)
			{
				if(!comboBox.DetailFieldName.Equals("ID", StringComparison.InvariantCultureIgnoreCase))
				{
					comboBox.DetailFieldName = "ID";
				}
				if (!comboBox.DetailFieldName.Equals("NAME_NUMBER", StringComparison.InvariantCultureIgnoreCase))
				{
					comboBox.DetailList = "NAME_NUMBER";
					comboBox.DetailOrderBy = "NAME_NUMBER";
				}
				// The table is reassigned only when it differs, ignoring case, so a combo box
				// already set to tb_template keeps its value.
				if(!comboBox.DetailTable.Equals("TB_TEMPLATE", StringComparison.InvariantCultureIgnoreCase))
				{
					comboBox.DetailTable = "TB_TEMPLATE";
				}
			}
		}

		public override bool LicenseAvailable()
		{
			return base.LicenseAvailable();
		}

		/// <summary>
		/// Checks if a feature class has the template attribute
		/// </summary>
		/// <param name="featureClass"></param>
		/// <returns>True if featureClass has the FID_TEMPLATE attribute, otherwise false</returns>
		private bool IsRelatedToElectricExplorerFidTemplate(FeatureClass featureClass)
		{
			if(!featureClass.Attributes.Contains(FID_TEMPLATE))
				return false;
			return true;
		}
	}
}
