using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Manager.My.Resources;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Manager;

// WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
using Button = System.Windows.Forms.Button;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

[DesignerGenerated]
public class DumpExportForm : ApplicationForm {
	private System.ComponentModel.IContainer components;

	[AccessedThroughProperty("ButtonExport")]
	private Button _ButtonExport;

	[AccessedThroughProperty("ButtonCancel")]
	private Button _ButtonCancel;

	[AccessedThroughProperty("LabelOutputPath")]
	private Label _LabelOutputPath;

	[AccessedThroughProperty("GroupBoxParameter")]
	private GroupBox _GroupBoxParameter;

	[AccessedThroughProperty("TextArguments")]
	private TextBox _TextArguments;

	[AccessedThroughProperty("TextExecutable")]
	private TextBox _TextExecutable;

	[AccessedThroughProperty("LabelArguments")]
	private Label _LabelArguments;

	[AccessedThroughProperty("LabelExecutable")]
	private Label _LabelExecutable;

	[AccessedThroughProperty("Button1")]
	private Button _Button1;

	[AccessedThroughProperty("DirectoryText")]
	private TextBox _DirectoryText;

	[AccessedThroughProperty("ButtonOutDir")]
	private Button _ButtonOutDir;

	[AccessedThroughProperty("ButtonExpExe")]
	private Button _ButtonExpExe;

	[Obsolete("Use constructor New(application) instead.", true)]
	public DumpExportForm()
		: this(global::Autodesk.Map.IM.Forms.Application.Active) {
	}

	public DumpExportForm(Application application)
		: base(application) {
		base.Load += DumpExportForm_Load;
		base.Closing += DumpExportForm_Closing;
		InitializeComponent();
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	internal virtual Button ButtonExport {
		get {
			return _ButtonExport;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_ButtonExport = value;
		}
	}

	internal virtual Button ButtonCancel {
		get {
			return _ButtonCancel;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			EventHandler value2 = ButtonCancel_Click;
			Button buttonCancel = _ButtonCancel;
			if (buttonCancel != null) {
				buttonCancel.Click -= value2;
			}
			_ButtonCancel = value;
			buttonCancel = _ButtonCancel;
			if (buttonCancel != null) {
				buttonCancel.Click += value2;
			}
		}
	}

	internal virtual Label LabelOutputPath {
		get {
			return _LabelOutputPath;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_LabelOutputPath = value;
		}
	}

	internal virtual GroupBox GroupBoxParameter {
		get {
			return _GroupBoxParameter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_GroupBoxParameter = value;
		}
	}

	internal virtual TextBox TextArguments {
		get {
			return _TextArguments;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_TextArguments = value;
		}
	}

	internal virtual TextBox TextExecutable {
		get {
			return _TextExecutable;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_TextExecutable = value;
		}
	}

	internal virtual Label LabelArguments {
		get {
			return _LabelArguments;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_LabelArguments = value;
		}
	}

	internal virtual Label LabelExecutable {
		get {
			return _LabelExecutable;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_LabelExecutable = value;
		}
	}

	internal virtual Button Button1 {
		get {
			return _Button1;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			EventHandler value2 = Button1_Click;
			Button button = _Button1;
			if (button != null) {
				button.Click -= value2;
			}
			_Button1 = value;
			button = _Button1;
			if (button != null) {
				button.Click += value2;
			}
		}
	}

	internal virtual TextBox DirectoryText {
		get {
			return _DirectoryText;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			_DirectoryText = value;
		}
	}

	internal virtual Button ButtonOutDir {
		get {
			return _ButtonOutDir;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			EventHandler value2 = ButtonOutDir_Click;
			Button buttonOutDir = _ButtonOutDir;
			if (buttonOutDir != null) {
				buttonOutDir.Click -= value2;
			}
			_ButtonOutDir = value;
			buttonOutDir = _ButtonOutDir;
			if (buttonOutDir != null) {
				buttonOutDir.Click += value2;
			}
		}
	}

	internal virtual Button ButtonExpExe {
		get {
			return _ButtonExpExe;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set {
			EventHandler value2 = ButtonExpExe_Click;
			Button buttonExpExe = _ButtonExpExe;
			if (buttonExpExe != null) {
				buttonExpExe.Click -= value2;
			}
			_ButtonExpExe = value;
			buttonExpExe = _ButtonExpExe;
			if (buttonExpExe != null) {
				buttonExpExe.Click += value2;
			}
		}
	}

	[DebuggerStepThrough]
	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DumpExportForm));
		ButtonExport = new System.Windows.Forms.Button();
		ButtonCancel = new System.Windows.Forms.Button();
		LabelOutputPath = new System.Windows.Forms.Label();
		GroupBoxParameter = new System.Windows.Forms.GroupBox();
		ButtonExpExe = new System.Windows.Forms.Button();
		TextArguments = new System.Windows.Forms.TextBox();
		TextExecutable = new System.Windows.Forms.TextBox();
		LabelArguments = new System.Windows.Forms.Label();
		LabelExecutable = new System.Windows.Forms.Label();
		Button1 = new System.Windows.Forms.Button();
		DirectoryText = new System.Windows.Forms.TextBox();
		ButtonOutDir = new System.Windows.Forms.Button();
		GroupBoxParameter.SuspendLayout();
		SuspendLayout();
		ButtonExport.DialogResult = System.Windows.Forms.DialogResult.OK;
		resources.ApplyResources(ButtonExport, "ButtonExport");
		ButtonExport.Name = "ButtonExport";
		ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		resources.ApplyResources(ButtonCancel, "ButtonCancel");
		ButtonCancel.Name = "ButtonCancel";
		resources.ApplyResources(LabelOutputPath, "LabelOutputPath");
		LabelOutputPath.Name = "LabelOutputPath";
		GroupBoxParameter.Controls.Add(ButtonExpExe);
		GroupBoxParameter.Controls.Add(TextArguments);
		GroupBoxParameter.Controls.Add(TextExecutable);
		GroupBoxParameter.Controls.Add(LabelArguments);
		GroupBoxParameter.Controls.Add(LabelExecutable);
		resources.ApplyResources(GroupBoxParameter, "GroupBoxParameter");
		GroupBoxParameter.Name = "GroupBoxParameter";
		GroupBoxParameter.TabStop = false;
		resources.ApplyResources(ButtonExpExe, "ButtonExpExe");
		ButtonExpExe.Name = "ButtonExpExe";
		resources.ApplyResources(TextArguments, "TextArguments");
		TextArguments.Name = "TextArguments";
		resources.ApplyResources(TextExecutable, "TextExecutable");
		TextExecutable.Name = "TextExecutable";
		resources.ApplyResources(LabelArguments, "LabelArguments");
		LabelArguments.Name = "LabelArguments";
		resources.ApplyResources(LabelExecutable, "LabelExecutable");
		LabelExecutable.Name = "LabelExecutable";
		resources.ApplyResources(Button1, "Button1");
		Button1.Name = "Button1";
		Button1.UseVisualStyleBackColor = true;
		resources.ApplyResources(DirectoryText, "DirectoryText");
		DirectoryText.Name = "DirectoryText";
		DirectoryText.ReadOnly = true;
		resources.ApplyResources(ButtonOutDir, "ButtonOutDir");
		ButtonOutDir.Name = "ButtonOutDir";
		base.AcceptButton = ButtonExport;
		resources.ApplyResources(this, "$this");
		base.CancelButton = ButtonCancel;
		base.Controls.Add(ButtonOutDir);
		base.Controls.Add(DirectoryText);
		base.Controls.Add(Button1);
		base.Controls.Add(GroupBoxParameter);
		base.Controls.Add(LabelOutputPath);
		base.Controls.Add(ButtonCancel);
		base.Controls.Add(ButtonExport);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "DumpExportForm";
		base.ShowIcon = false;
		GroupBoxParameter.ResumeLayout(false);
		GroupBoxParameter.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}

	private void DumpExportForm_Load(object sender, EventArgs e) {
		DirectoryText.Text = base.Application.Settings.ReadString("MANAGEMENT", "LAST_EXPORT_DIRECTORY", Dependency.CurrentUser);
		if (Operators.CompareString(DirectoryText.Text, "", false) == 0) {
			DirectoryText.Text = base.Application.TempDirectory;
		}
		TextExecutable.Text = base.Application.Settings.ReadString("MANAGEMENT", "LAST_EXPORT_EXECUTABLE", Dependency.CurrentUser);
		TextArguments.Text = base.Application.Settings.ReadString("MANAGEMENT", "LAST_EXPORT_ARGUMENTS", Dependency.CurrentUser);
		if (Operators.CompareString(TextExecutable.Text, "", false) == 0) {
			TextExecutable.Text = OracleHomeDirectory() + "\\bin\\exp.exe";
		}
	}

	private void ButtonExpExe_Click(object sender, EventArgs e) {
		OpenFileDialog openFileDialog = new OpenFileDialog();
		openFileDialog.Multiselect = false;
		openFileDialog.Filter = global::Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.sExecutables + " (exp.exe)|exp.exe;";
		openFileDialog.InitialDirectory = OracleHomeDirectory() + "\\bin\\";
		openFileDialog.FileName = "exp.exe";
		if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
			TextExecutable.Text = openFileDialog.FileName;
		}
	}

	private string OracleHomeDirectory() {
		string result = string.Empty;
		try {
			System.IO.DirectoryInfo oracleHome = DatabaseInfo.GetOracleHomeDirectory();
			if (oracleHome != null) {
				result = oracleHome.FullName;
			}
		} catch (System.Exception ex) {
			ProjectData.SetProjectError(ex);
			ProjectData.ClearProjectError();
		}
		return result;
	}

	private void DumpExportForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
		base.Application.Settings.Write("MANAGEMENT", "LAST_EXPORT_DIRECTORY", Dependency.CurrentUser, DirectoryText.Text);
		base.Application.Settings.Write("MANAGEMENT", "LAST_EXPORT_EXECUTABLE", Dependency.CurrentUser, TextExecutable.Text);
		base.Application.Settings.Write("MANAGEMENT", "LAST_EXPORT_ARGUMENTS", Dependency.CurrentUser, TextArguments.Text);
	}

	private void ButtonCancel_Click(object sender, EventArgs e) {
	}

	private void Button1_Click(object sender, EventArgs e) {
		base.Application.ShowHelp(global::Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.help_DialogExportForm);
	}

	private void ButtonOutDir_Click(object sender, EventArgs e) {
		FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
		folderBrowserDialog.Description = global::Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ExportDumpSelectFolderDescription;
		if (System.IO.Directory.Exists(DirectoryText.Text)) {
			folderBrowserDialog.SelectedPath = DirectoryText.Text;
		}
		if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
			DirectoryText.Text = folderBrowserDialog.SelectedPath;
		}
	}
}
