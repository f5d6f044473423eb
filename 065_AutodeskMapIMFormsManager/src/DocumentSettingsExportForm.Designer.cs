using System;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using FileTextBox = Autodesk.Map.IM.Forms.Desktop.Controls.FileTextBox;

	internal class DocumentSettingsExportForm : Autodesk.Map.IM.Forms.Desktop.DocumentForm
	{
		private System.ComponentModel.IContainer components;

		[AccessedThroughProperty("LabelFilename")]
		private System.Windows.Forms.Label _LabelFilename;

		[AccessedThroughProperty("ButtonOK")]
		private System.Windows.Forms.Button _ButtonOK;

		[AccessedThroughProperty("ButtonCancel")]
		private System.Windows.Forms.Button _ButtonCancel;

		[AccessedThroughProperty("ExportFileTextBox")]
		private FileTextBox _ExportFileTextBox;

		[AccessedThroughProperty("CheckMenusBasis")]
		private System.Windows.Forms.CheckBox _CheckMenusBasis;

		[AccessedThroughProperty("CheckMenusSingle")]
		private System.Windows.Forms.CheckBox _CheckMenusSingle;

		[AccessedThroughProperty("CheckToolbars")]
		private System.Windows.Forms.CheckBox _CheckToolbars;

		[AccessedThroughProperty("CheckDialogToolBars")]
		private System.Windows.Forms.CheckBox _CheckDialogToolBars;

		[AccessedThroughProperty("CheckFlyIns")]
		private System.Windows.Forms.CheckBox _CheckFlyIns;

		[AccessedThroughProperty("Button1")]
		private System.Windows.Forms.Button _Button1;

		[AccessedThroughProperty("GroupBox1")]
		private System.Windows.Forms.GroupBox _GroupBox1;

		[AccessedThroughProperty("CheckReports")]
		private System.Windows.Forms.CheckBox _CheckReports;

		internal virtual System.Windows.Forms.Label LabelFilename
		{
			get
			{
				return _LabelFilename;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelFilename = value;
			}
		}

		internal virtual System.Windows.Forms.Button ButtonOK
		{
			get
			{
				return _ButtonOK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = ButtonOK_Click;
				System.Windows.Forms.Button buttonOK = _ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click -= value2;
				}
				_ButtonOK = value;
				buttonOK = _ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click += value2;
				}
			}
		}

		internal virtual System.Windows.Forms.Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = ButtonCancel_Click;
				System.Windows.Forms.Button buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click -= value2;
				}
				_ButtonCancel = value;
				buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click += value2;
				}
			}
		}

		internal virtual FileTextBox ExportFileTextBox
		{
			get
			{
				return _ExportFileTextBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ExportFileTextBox = value;
			}
		}

		internal virtual System.Windows.Forms.CheckBox CheckMenusBasis
		{
			get
			{
				return _CheckMenusBasis;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_CheckMenusBasis = value;
			}
		}

		internal virtual System.Windows.Forms.CheckBox CheckMenusSingle
		{
			get
			{
				return _CheckMenusSingle;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_CheckMenusSingle = value;
			}
		}

		internal virtual System.Windows.Forms.CheckBox CheckToolbars
		{
			get
			{
				return _CheckToolbars;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_CheckToolbars = value;
			}
		}

		internal virtual System.Windows.Forms.CheckBox CheckDialogToolBars
		{
			get
			{
				return _CheckDialogToolBars;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_CheckDialogToolBars = value;
			}
		}

		internal virtual System.Windows.Forms.CheckBox CheckFlyIns
		{
			get
			{
				return _CheckFlyIns;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_CheckFlyIns = value;
			}
		}

		internal virtual System.Windows.Forms.Button Button1
		{
			get
			{
				return _Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = Button1_Click;
				System.Windows.Forms.Button button = _Button1;
				if (button != null)
				{
					button.Click -= value2;
				}
				_Button1 = value;
				button = _Button1;
				if (button != null)
				{
					button.Click += value2;
				}
			}
		}

		internal virtual System.Windows.Forms.GroupBox GroupBox1
		{
			get
			{
				return _GroupBox1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_GroupBox1 = value;
			}
		}

		internal virtual System.Windows.Forms.CheckBox CheckReports
		{
			get
			{
				return _CheckReports;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_CheckReports = value;
			}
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
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.Manager.DocumentSettingsExportForm));
			LabelFilename = new global::System.Windows.Forms.Label();
			ButtonOK = new global::System.Windows.Forms.Button();
			ButtonCancel = new global::System.Windows.Forms.Button();
			ExportFileTextBox = new global::Autodesk.Map.IM.Forms.Desktop.Controls.FileTextBox();
			CheckMenusBasis = new global::System.Windows.Forms.CheckBox();
			CheckMenusSingle = new global::System.Windows.Forms.CheckBox();
			CheckToolbars = new global::System.Windows.Forms.CheckBox();
			CheckDialogToolBars = new global::System.Windows.Forms.CheckBox();
			CheckFlyIns = new global::System.Windows.Forms.CheckBox();
			CheckReports = new global::System.Windows.Forms.CheckBox();
			Button1 = new global::System.Windows.Forms.Button();
			GroupBox1 = new global::System.Windows.Forms.GroupBox();
			GroupBox1.SuspendLayout();
			SuspendLayout();
			componentResourceManager.ApplyResources(LabelFilename, "LabelFilename");
			LabelFilename.Name = "LabelFilename";
			componentResourceManager.ApplyResources(ButtonOK, "ButtonOK");
			ButtonOK.Name = "ButtonOK";
			ButtonCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			componentResourceManager.ApplyResources(ButtonCancel, "ButtonCancel");
			ButtonCancel.Name = "ButtonCancel";
			ExportFileTextBox.Filename = "";
			ExportFileTextBox.Filter = null;
			ExportFileTextBox.FilterIndex = 0;
			ExportFileTextBox.InitialDirectory = null;
			componentResourceManager.ApplyResources(ExportFileTextBox, "ExportFileTextBox");
			ExportFileTextBox.Mode = Autodesk.Map.IM.Forms.FileTextBox.FileTextBoxMode.Save;
			ExportFileTextBox.Name = "ExportFileTextBox";
			CheckMenusBasis.Checked = true;
			CheckMenusBasis.CheckState = global::System.Windows.Forms.CheckState.Checked;
			componentResourceManager.ApplyResources(CheckMenusBasis, "CheckMenusBasis");
			CheckMenusBasis.Name = "CheckMenusBasis";
			CheckMenusSingle.Checked = true;
			CheckMenusSingle.CheckState = global::System.Windows.Forms.CheckState.Checked;
			componentResourceManager.ApplyResources(CheckMenusSingle, "CheckMenusSingle");
			CheckMenusSingle.Name = "CheckMenusSingle";
			CheckToolbars.Checked = true;
			CheckToolbars.CheckState = global::System.Windows.Forms.CheckState.Checked;
			componentResourceManager.ApplyResources(CheckToolbars, "CheckToolbars");
			CheckToolbars.Name = "CheckToolbars";
			CheckDialogToolBars.Checked = true;
			CheckDialogToolBars.CheckState = global::System.Windows.Forms.CheckState.Checked;
			componentResourceManager.ApplyResources(CheckDialogToolBars, "CheckDialogToolBars");
			CheckDialogToolBars.Name = "CheckDialogToolBars";
			CheckFlyIns.Checked = true;
			CheckFlyIns.CheckState = global::System.Windows.Forms.CheckState.Checked;
			componentResourceManager.ApplyResources(CheckFlyIns, "CheckFlyIns");
			CheckFlyIns.Name = "CheckFlyIns";
			CheckReports.Checked = true;
			CheckReports.CheckState = global::System.Windows.Forms.CheckState.Checked;
			componentResourceManager.ApplyResources(CheckReports, "CheckReports");
			CheckReports.Name = "CheckReports";
			componentResourceManager.ApplyResources(Button1, "Button1");
			Button1.Name = "Button1";
			Button1.UseVisualStyleBackColor = true;
			GroupBox1.Controls.Add(CheckMenusBasis);
			GroupBox1.Controls.Add(CheckReports);
			GroupBox1.Controls.Add(CheckMenusSingle);
			GroupBox1.Controls.Add(CheckFlyIns);
			GroupBox1.Controls.Add(CheckToolbars);
			GroupBox1.Controls.Add(CheckDialogToolBars);
			componentResourceManager.ApplyResources(GroupBox1, "GroupBox1");
			GroupBox1.Name = "GroupBox1";
			GroupBox1.TabStop = false;
			AcceptButton = ButtonOK;
			componentResourceManager.ApplyResources(this, "$this");
			CancelButton = ButtonCancel;
			base.Controls.Add(Button1);
			base.Controls.Add(ExportFileTextBox);
			base.Controls.Add(ButtonCancel);
			base.Controls.Add(ButtonOK);
			base.Controls.Add(LabelFilename);
			base.Controls.Add(GroupBox1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DocumentSettingsExportForm";
			base.ShowIcon = false;
			GroupBox1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		public DocumentSettingsExportForm(Document document)
			: base(document)
		{
			base.Load += UserGroupExportForm_Load;
			InitializeComponent();
		}

		private void UserGroupExportForm_Load(object sender, EventArgs e)
		{
			ExportFileTextBox.Control.Desktop.TextBoxReadOnly = true;
			ExportFileTextBox.Text = base.Application.TempDirectory + "Settings.xml";
			ExportFileTextBox.Filter = "*.xml|*.xml|*.*|*.*";
			ExportFileTextBox.InitialDirectory = base.Application.TempDirectory;
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			DocumentSettings documentSettings = new DocumentSettings(Document);
			DocumentSettingsType[] types = null;
			int num = 0;
			if (CheckDialogToolBars.Checked)
			{
				types = (DocumentSettingsType[])Utils.CopyArray(types, new DocumentSettingsType[num + 1]);
				types[num] = DocumentSettingsType.DialogToolbarsAndMenus;
				num = checked(num + 1);
			}
			if (CheckMenusBasis.Checked)
			{
				types = (DocumentSettingsType[])Utils.CopyArray(types, new DocumentSettingsType[num + 1]);
				types[num] = DocumentSettingsType.MenusBasis;
				num = checked(num + 1);
			}
			if (CheckMenusSingle.Checked)
			{
				types = (DocumentSettingsType[])Utils.CopyArray(types, new DocumentSettingsType[num + 1]);
				types[num] = DocumentSettingsType.MenusSingle;
				num = checked(num + 1);
			}
			if (CheckToolbars.Checked)
			{
				types = (DocumentSettingsType[])Utils.CopyArray(types, new DocumentSettingsType[num + 1]);
				types[num] = DocumentSettingsType.Toolbars;
				num = checked(num + 1);
			}
			if (CheckFlyIns.Checked)
			{
				types = (DocumentSettingsType[])Utils.CopyArray(types, new DocumentSettingsType[num + 1]);
				types[num] = DocumentSettingsType.FlyIns;
				num = checked(num + 1);
			}
			if (CheckReports.Checked)
			{
				types = (DocumentSettingsType[])Utils.CopyArray(types, new DocumentSettingsType[num + 1]);
				types[num] = DocumentSettingsType.Reports;
				num = checked(num + 1);
			}
			documentSettings.Save(ExportFileTextBox.Text, types);
			Close();
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			base.Application.ShowHelp(global::Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.help_DocumentSettingsExport);
		}
	}
}
