/*
 * A modal picker that lets the user choose one of a dialog's table columns. FieldName fills the
 * list with the table's attribute names other than GEOM, ROWID and empty ones, and skips columns
 * already bound by a database-aware control. If none remain, it asks whether to replace an
 * existing control and, on yes, lists all those names. The OK and Cancel handlers store the choice
 * and hide the form so that ShowDialog returns it. Help relies on the dialog stored by FieldName,
 * so FieldName must run first.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Forms.Designer
{
	internal class AddControl : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.ListBox ListFields;
		internal System.Windows.Forms.Panel Panel1;
		internal System.Windows.Forms.Button ButtonOK;
		internal System.Windows.Forms.Button ButtonHelp;
		internal System.Windows.Forms.Button ButtonCancel;
		
		/// <summary>
		/// Set only by the OK or Cancel handlers and read after ShowDialog returns.
		/// </summary>
		private string mFieldname;
		private Dialog mDialog;
		
		
		
		public AddControl()
		{
			this.HelpRequested += new HelpEventHandler(AddControl_HelpRequested);
			
			
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddControl));
			this.ListFields = new System.Windows.Forms.ListBox();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.ButtonHelp = new System.Windows.Forms.Button();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ListFields
			// 
			resources.ApplyResources(this.ListFields, "ListFields");
			this.ListFields.Name = "ListFields";
			// 
			// Panel1
			// 
			this.Panel1.Controls.Add(this.ButtonHelp);
			this.Panel1.Controls.Add(this.ButtonOK);
			this.Panel1.Controls.Add(this.ButtonCancel);
			resources.ApplyResources(this.Panel1, "Panel1");
			this.Panel1.Name = "Panel1";
			// 
			// ButtonHelp
			// 
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			this.ButtonHelp.Name = "ButtonHelp";
			this.ButtonHelp.UseVisualStyleBackColor = true;
			this.ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
			// 
			// ButtonOK
			// 
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// ButtonCancel
			// 
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// AddControl
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.ListFields);
			this.Controls.Add(this.Panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AddControl";
			this.Panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public string FieldName(Dialog dialog)
		{
			string default_FieldName;
			mDialog = dialog;
			dialog.Document.LocateForm(this, false);
			Text = My.Resources.Resources.SelectField;
			ListFields.Sorted = true;
			ListFields.Items.Clear();
			foreach (Attribute att in dialog.TableDefinition.Attributes)
			{
				if (att.Name != "GEOM" && att.Name != "ROWID" && !string.IsNullOrEmpty(att.Name))
				{
					// Becomes true when any database control already uses this column, which keeps
					// the column out of the list.
					bool setValue = false;
					foreach (DialogControls.Control c in dialog.Controls)
					{
						if (c.SupportsDatabase && c.ColumnName == att.Name)
						{
							setValue = true;
							break;
						}
					}
					if (setValue == false)
					{
						ListFields.Items.Add(att.Name);
					}
				}
			}

			if (ListFields.Items.Count == 0)
			{
				if (MessageBox.Show(My.Resources.Resources.ReplaceExistingControl, My.Resources.Resources.Information, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					Text = My.Resources.Resources.SelectReplacingControl;
					foreach (Attribute att in dialog.TableDefinition.Attributes)
					{
						if (att.Name != "GEOM" && att.Name != "ROWID" && !string.IsNullOrEmpty(att.Name))
						{
							ListFields.Items.Add(att.Name);
						}
					}
					ShowDialog();
					default_FieldName = mFieldname;
				}
				else
				{
					// Declining the replace prompt returns an empty string without showing the
					// form.
					default_FieldName = "";
				}
			}
			else
			{
				ShowDialog();
				default_FieldName = mFieldname;
			}
			return default_FieldName;
		}

		private void ButtonOK_Click(Object sender, EventArgs e)
		{
			// Appending an empty string turns a missing selection into "" instead of null.
			mFieldname = ListFields.SelectedItem + "";
			// Hiding the form ends the modal ShowDialog call in FieldName.
			Hide();
		}

		private void ButtonCancel_Click(Object sender, EventArgs e)
		{
			mFieldname = "";
			Hide();
		}

		private void ButtonHelp_Click(Object sender, EventArgs e)
		{
			ShowHelp();
		}

		private void AddControl_HelpRequested(Object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void ShowHelp()
		{
			// mDialog stays null until FieldName has been called.
			mDialog.ApplicationObject.ShowHelp(My.Resources.Resources.Help_AddControl);
		}
	}
}
