/*
 * Dialog control whose design-time view gets a single-line border and which, when added to a
 * dialog, creates its own entry in the dialog's data-document control list under a freshly
 * generated GUID name and adopts that entry's ID.
 */
using System;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	public class UserControl : Control
	{
		public UserControl ()
		{
		}
		
		protected override void OnTBDesignTimeInit (EventArgs e)
		{
			base.OnTBDesignTimeInit(e);

			((System.Windows.Forms.TextBoxBase) DesignTimeControl).BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		}

		internal override void AddDatabaseEntry ()
		{
			Autodesk.Map.IM.Data.Doc.Forms.UserControl dbControl = new Autodesk.Map.IM.Data.Doc.Forms.UserControl(this.Dialog.DataDocFormsDialog);
			dbControl.Name = System.Guid.NewGuid().ToString();
			this.Dialog.DataDocFormsDialog.Controls.Add(dbControl);

			this.mDataDocFormsControl = dbControl;
			this.Id = dbControl.ID;
		}
	}
}
