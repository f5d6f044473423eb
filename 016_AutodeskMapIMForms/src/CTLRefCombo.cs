/*
 * A reference-record picker: a green combo box inside a panel that lists the dialog's reference
 * rows and pushes the user's choice back into the dialog. Init must be called first, because the
 * other members read mDialog and the no-reference label it stores. The list is rebuilt from
 * ReferenceRecords each time it drops down, and typing is suppressed so only a pick can change the
 * text. A pick selects the row by name and calls Record.SetReferenceRecord. A context menu item
 * opens a non-modal list of the selected row's attribute values.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.My;

namespace Autodesk.Map.IM.Forms {
	internal class CTLRefCombo : UserControl {
		private IContainer components;

		[AccessedThroughProperty("ctl_Panel")]
		private System.Windows.Forms.Panel _ctl_Panel;
		[AccessedThroughProperty("cbb_List")]
		private System.Windows.Forms.ComboBox _cbb_List;
		private ContextMenuStrip mContextMenu;
		[AccessedThroughProperty("mnu_ShowDefinition")]
		private System.Windows.Forms.ToolStripMenuItem _mnu_ShowDefinition;

		private Dialog mDialog;
		private string mMsgNoReference;

		public CTLRefCombo() {
			Load += new EventHandler(CTLRefCombo_Load);
			mContextMenu = new ContextMenuStrip();
			mnu_ShowDefinition = new System.Windows.Forms.ToolStripMenuItem();
			mMsgNoReference = "";
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal virtual System.Windows.Forms.Panel ctl_Panel {
			get {
				return _ctl_Panel;
			}

			// Synchronized makes the setter lock on the control instance while the field is
			// swapped.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_ctl_Panel = value;
			}
		}

		internal virtual System.Windows.Forms.ComboBox cbb_List {
			get {
				return _cbb_List;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				// The six handlers are detached from the old combo box before they are attached to
				// the new one, so a replaced combo box no longer raises events into this control.
				EventHandler selectedIndexChangedHandler = cbb_List_SelectedIndexChanged;
				KeyEventHandler keyDownEventHandler = cbb_List_KeyDown;
				KeyPressEventHandler keyPressEventHandler = cbb_List_KeyPress;
				KeyEventHandler keyUpEventHandler = cbb_List_KeyUp;
				EventHandler dropDownEventHandler = cbb_List_DropDown;
				MouseEventHandler mouseDownEventHandler = cbb_List_MouseDown;
				System.Windows.Forms.ComboBox comboBox = _cbb_List;
				if (comboBox != null) {
					comboBox.SelectedIndexChanged -= selectedIndexChangedHandler;
					comboBox.KeyDown -= keyDownEventHandler;
					comboBox.KeyPress -= keyPressEventHandler;
					comboBox.KeyUp -= keyUpEventHandler;
					comboBox.DropDown -= dropDownEventHandler;
					comboBox.MouseDown -= mouseDownEventHandler;
				}
				_cbb_List = value;
				comboBox = _cbb_List;
				if (comboBox != null) {
					comboBox.SelectedIndexChanged += selectedIndexChangedHandler;
					comboBox.KeyDown += keyDownEventHandler;
					comboBox.KeyPress += keyPressEventHandler;
					comboBox.KeyUp += keyUpEventHandler;
					comboBox.DropDown += dropDownEventHandler;
					comboBox.MouseDown += mouseDownEventHandler;
				}
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent() {
			this.ctl_Panel = new System.Windows.Forms.Panel();
			this.cbb_List = new System.Windows.Forms.ComboBox();
			this.ctl_Panel.SuspendLayout();
			this.SuspendLayout();

			// ctl_Panel
			this.ctl_Panel.Controls.Add(this.cbb_List);
			this.ctl_Panel.Dock = DockStyle.Top;
			this.ctl_Panel.Location = new Point(0, 0);
			this.ctl_Panel.Name = "ctl_Panel";
			this.ctl_Panel.Size = new Size(152, 20);
			this.ctl_Panel.TabIndex = 1;

			// cbb_List
			this.cbb_List.BackColor = Color.FromArgb(128, 255, 128);
			this.cbb_List.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cbb_List.Location = new Point(-2, -2);
			this.cbb_List.Name = "cbb_List";
			this.cbb_List.Size = new Size(154, 24);
			this.cbb_List.TabIndex = 1;
			this.cbb_List.AutoSize = false;

			// Me
			this.Controls.Add(this.ctl_Panel);
			this.Name = "CTLRefCombo";
			this.Size = new Size(152, 128);
			this.ctl_Panel.ResumeLayout(false);
			this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.PerformAutoScale();
			this.ResumeLayout(false);
		}

		private ToolStripMenuItem mnu_ShowDefinition {
			get {
				return _mnu_ShowDefinition;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler clickEventHandler = mnu_ShowDefinition_Click;
				ToolStripMenuItem item = _mnu_ShowDefinition;
				if (item != null) {
					item.Click -= clickEventHandler;
				}
				_mnu_ShowDefinition = value;
				item = _mnu_ShowDefinition;
				if (item != null) {
					item.Click += clickEventHandler;
				}
			}
		}

		// Initializes the Control
		internal void Init(Dialog dialog) {
			mDialog = dialog;
			// The leading * gives the no-reference entry the same prefix as public references
			// owned by others, which SelectedIndexChanged strips before the lookup.
			mMsgNoReference = "*" + Autodesk.Map.IM.Forms.My.Resources.Resources.sNoReference;
		}

		private Application Application {
			get {
				Application application = mDialog.ApplicationObject;
				return application;
			}
		}

		// Selects the current reference
		internal void ActivateIt() {
			// In Edit mode the selected row is ignored and the combo shows the no-reference text.
			Autodesk.Map.IM.Data.Reference.ReferenceRow record = mDialog.Mode == DialogMode.Edit ? null : mDialog.ReferenceRecords.SelectedRow();
			if (ReferenceEquals(record, null)) {
				cbb_List.Text = mMsgNoReference;
			}
			else {
				cbb_List.Text = record.Name;
			}
		}

		private void RefreshList() {
			
			cbb_List.Items.Clear();
			// The no-reference entry sits at index 0, followed by three passes over the same rows.
			cbb_List.Items.Add(mMsgNoReference);
			string name;

			var rows = mDialog.ReferenceRecords.Rows();
			// Order: non-public owned rows unprefixed, then public owned rows with #, then public
			// rows not owned with *; rows that are neither public nor owned are not listed.
			foreach (Autodesk.Map.IM.Data.Reference.ReferenceRow row in rows) {
				if (!row.IsPublic & row.IsOwner) {
					name = row.Name;
					cbb_List.Items.Add(name);
				}
			}
			foreach (Autodesk.Map.IM.Data.Reference.ReferenceRow row in rows)
			{
				if (row.IsPublic & row.IsOwner) {
					name = row.Name;
					cbb_List.Items.Add("#" + name);
				}
			}
			foreach (Autodesk.Map.IM.Data.Reference.ReferenceRow row in rows)
			{
				if (row.IsPublic & !row.IsOwner) {
					name = row.Name;
					cbb_List.Items.Add("*" + name);
				}
			}

			// The context menu is cleared before the item is added again, so repeated refreshes do
			// not add the same item twice.
			mnu_ShowDefinition.Text = My.Resources.Resources.sShowDefinition;
			mContextMenu.Items.Clear();
			mContextMenu.Items.Add(mnu_ShowDefinition);
			cbb_List.ContextMenuStrip = mContextMenu;
		}

		private void CTLRefCombo_Load(object sender, EventArgs e) {
			// Reapplies the designer geometry scaled for the current DPI. The combo sits 2 units
			// up and left of the panel and is 2 taller, so the panel clips its top and left edges,
			// and the control shrinks to the panel height. At standard DPI this gives a 20-high
			// panel and a 22-high combo.
			cbb_List.Left = ControlHiPPIHelper.ReCalcValueUnderHiPPI(-2);
			cbb_List.Top = ControlHiPPIHelper.ReCalcValueUnderHiPPI(-2);
			ctl_Panel.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
			cbb_List.Height = ctl_Panel.Height + ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			base.Height = ctl_Panel.Height;
		}

		// Updates ReferenceRecords after the selected index changed
		private void cbb_List_SelectedIndexChanged(object sender, EventArgs e) {
			string item = cbb_List.Text;
			// Strips at most one leading # and then at most one leading *; for example #Roads
			// becomes Roads, and the no-reference entry *X becomes X before SelectRow.
			if (Operators.CompareString(Conversions.ToString(item[0]), "#", false) == 0) {
				item = item.Substring(1);
			}
			if (Operators.CompareString(Conversions.ToString(item[0]), "*", false) == 0) {
				item = item.Substring(1);
			}
			mDialog.ReferenceRecords.SelectRow(item);
			// Comes after SelectRow so the new selection is in place before the record is updated.
			mDialog.Record.SetReferenceRecord();
		}

		private void mnu_ShowDefinition_Click(object sender, EventArgs e) {
			// Zeigt die gewählte SAID-Referenz
			ListDialog dlg = new ListDialog(Application);
			dlg.List.Items.Clear();
			dlg.cmb_Cancel.Visible = false;
			// Without a selected row the dialog opens with an empty list and its default caption.
			if (!ReferenceEquals(mDialog.ReferenceRecords.SelectedRow(), null)) {
				dlg.Text = "Ref.Rec.: " + mDialog.ReferenceRecords.SelectedRow().Name;
				if (mDialog.ReferenceRecords.SelectedRow().SetLastValue) {
					dlg.Text = dlg.Text + " (Uses the last Value)";
				}

				Autodesk.Map.IM.Data.Reference.ReferenceRow reference = mDialog.ReferenceRecords.SelectedRow();
				// An attribute whose name matches a dialog control is labelled with that control's
				// caption, and a combo box adds its display text, e.g. Type (TYPE) = Road (3).
				// Attributes with no matching control show as NAME = value.
				foreach (Autodesk.Map.IM.Data.Attribute attr in reference.ReferenceAttributes) {
					string value = attr.Value.ToString();
					DialogControls.Control control = mDialog.Controls.Item(attr.Name);
					if (control is null) {
						dlg.List.Items.Add(attr.Name + " = " + value);
					}
					else {
						if (control is DialogControls.ComboBox) {
							DialogControls.ComboBox ctlComboBox = (DialogControls.ComboBox)control;
							value = ctlComboBox.GetDisplayValue(value) + " (" + value + ")";
						}
						dlg.List.Items.Add(control.Caption + " (" + attr.Name + ") = " + value);
					}
				}
			}
			// Show is non-modal, so the list stays open alongside the form.
			dlg.Show();
		}

		/// <summary>
		/// All three key events are swallowed, so the text changes only by choosing from the list.
		/// </summary>
		private void cbb_List_KeyDown(object sender, KeyEventArgs e) {
			e.Handled = true;
		}

		private void cbb_List_KeyPress(object sender, KeyPressEventArgs e) {
			e.Handled = true;
		}

		private void cbb_List_KeyUp(object sender, KeyEventArgs e) {
			e.Handled = true;
		}

		/// <summary>
		/// Rebuilding on each drop-down keeps the list in step with ReferenceRecords.
		/// </summary>
		private void cbb_List_DropDown(object sender, EventArgs e) {
			RefreshList();
		}

		private void cbb_List_MouseDown(object sender, MouseEventArgs e) {
			// A left click anywhere on the combo opens the list.
			if (e.Button == MouseButtons.Left) {
				cbb_List.DroppedDown = true;
			}
		}
	}
}
