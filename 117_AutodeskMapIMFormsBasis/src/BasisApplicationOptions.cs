/*
 * Options page for the application's common settings. It shows the report, data, log and temp
 * directories in read-only text boxes that change only through their folder-browse buttons, plus
 * two check boxes (reload last-used dialogs, reopen last workspace) that are usable only in
 * enterprise mode. The Load handler fills the controls from the application and its settings store
 * while mInit is set, so the change handlers ignore those assignments. The Unload handler writes
 * the values back unless the unload was cancelled. Changes to the temp or log directory or to
 * either check box set mChanged, which makes Unload call ActivateReopenHint.
 */
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Basis.My.Resources;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Basis;

// The designer's controls are the WinForms ones, which Forms.Button/CheckBox/GroupBox/Label/TextBox hide here.
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;

/// <summary>
/// Relies on the base page's Load and Unload events and its Application property for every read and
/// write of settings.
/// </summary>
public class BasisApplicationOptions : ApplicationOptionPage
{
	/// <summary>
	/// Disposed in Dispose only when non-null.
	/// </summary>
	private IContainer components = null;

	[AccessedThroughProperty("ButtonReport")]
	private Button _ButtonReport;

	[AccessedThroughProperty("LabelReportRootDirectory")]
	private Label _LabelReportRootDirectory;

	[AccessedThroughProperty("TextReportRootDirectory")]
	private TextBox _TextReportRootDirectory;

	[AccessedThroughProperty("chk_LoadLastUsedDialogs")]
	private CheckBox _chk_LoadLastUsedDialogs;

	[AccessedThroughProperty("TextTempDir")]
	private TextBox _TextTempDir;

	[AccessedThroughProperty("TextLogDir")]
	private TextBox _TextLogDir;

	[AccessedThroughProperty("TextDataDir")]
	private TextBox _TextDataDir;

	[AccessedThroughProperty("Label1")]
	private Label _Label1;

	[AccessedThroughProperty("Label2")]
	private Label _Label2;

	[AccessedThroughProperty("Label3")]
	private Label _Label3;

	[AccessedThroughProperty("ButtonTempDir")]
	private Button _ButtonTempDir;

	[AccessedThroughProperty("ButtonLogDir")]
	private Button _ButtonLogDir;

	[AccessedThroughProperty("ButtonDataDir")]
	private Button _ButtonDataDir;

	[AccessedThroughProperty("GroupBoxMain")]
	private GroupBox _GroupBoxMain;

	[AccessedThroughProperty("LabelDescription")]
	private Label _LabelDescription;

	[AccessedThroughProperty("Chk_RememberLastWorkspace")]
	private CheckBox _Chk_RememberLastWorkspace;

	/// <summary>
	/// Set by Changed after loading has finished. Nothing here resets it, so once true it stays
	/// true for this page instance.
	/// </summary>
	private bool mChanged;

	/// <summary>
	/// True only while the Load handler copies stored values into the controls, so Changed can tell
	/// loading from user edits.
	/// </summary>
	private bool mInit;

	internal virtual Button ButtonReport
	{
		get
		{
			return _ButtonReport;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Each control property with handlers works the same way: detach the handler from the
			// old control, store the new one, then attach. Replacing a control therefore never
			// leaves the handler on the old control or subscribes it twice. InitializeComponent's
			// assignments go through these setters, which is how every handler gets wired.
			EventHandler handler = ButtonReport_Click;
			Button buttonReport = _ButtonReport;
			if (buttonReport != null)
			{
				buttonReport.Click -= handler;
			}
			_ButtonReport = value;
			buttonReport = _ButtonReport;
			if (buttonReport != null)
			{
				buttonReport.Click += handler;
			}
		}
	}

	internal virtual Label LabelReportRootDirectory
	{
		get
		{
			return _LabelReportRootDirectory;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_LabelReportRootDirectory = value;
		}
	}

	internal virtual TextBox TextReportRootDirectory
	{
		get
		{
			return _TextReportRootDirectory;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = TextReportRootDirectory_TextChanged;
			TextBox textReportRootDirectory = _TextReportRootDirectory;
			if (textReportRootDirectory != null)
			{
				textReportRootDirectory.TextChanged -= handler;
			}
			_TextReportRootDirectory = value;
			textReportRootDirectory = _TextReportRootDirectory;
			if (textReportRootDirectory != null)
			{
				textReportRootDirectory.TextChanged += handler;
			}
		}
	}

	internal virtual CheckBox chk_LoadLastUsedDialogs
	{
		get
		{
			return _chk_LoadLastUsedDialogs;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = chk_LoadLastUsedDialogs_CheckedChanged;
			CheckBox chk_LoadLastUsedDialogs = _chk_LoadLastUsedDialogs;
			if (chk_LoadLastUsedDialogs != null)
			{
				chk_LoadLastUsedDialogs.CheckedChanged -= handler;
			}
			_chk_LoadLastUsedDialogs = value;
			chk_LoadLastUsedDialogs = _chk_LoadLastUsedDialogs;
			if (chk_LoadLastUsedDialogs != null)
			{
				chk_LoadLastUsedDialogs.CheckedChanged += handler;
			}
		}
	}

	internal virtual TextBox TextTempDir
	{
		get
		{
			return _TextTempDir;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = TextTempDir_TextChanged;
			TextBox textTempDir = _TextTempDir;
			if (textTempDir != null)
			{
				textTempDir.TextChanged -= handler;
			}
			_TextTempDir = value;
			textTempDir = _TextTempDir;
			if (textTempDir != null)
			{
				textTempDir.TextChanged += handler;
			}
		}
	}

	internal virtual TextBox TextLogDir
	{
		get
		{
			return _TextLogDir;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = TextLogDir_TextChanged;
			TextBox textLogDir = _TextLogDir;
			if (textLogDir != null)
			{
				textLogDir.TextChanged -= handler;
			}
			_TextLogDir = value;
			textLogDir = _TextLogDir;
			if (textLogDir != null)
			{
				textLogDir.TextChanged += handler;
			}
		}
	}

	internal virtual TextBox TextDataDir
	{
		get
		{
			return _TextDataDir;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = TextDataDir_TextChanged;
			TextBox textDataDir = _TextDataDir;
			if (textDataDir != null)
			{
				textDataDir.TextChanged -= handler;
			}
			_TextDataDir = value;
			textDataDir = _TextDataDir;
			if (textDataDir != null)
			{
				textDataDir.TextChanged += handler;
			}
		}
	}

	internal virtual Label Label1
	{
		get
		{
			return _Label1;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_Label1 = value;
		}
	}

	internal virtual Label Label2
	{
		get
		{
			return _Label2;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_Label2 = value;
		}
	}

	internal virtual Label Label3
	{
		get
		{
			return _Label3;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_Label3 = value;
		}
	}

	internal virtual Button ButtonTempDir
	{
		get
		{
			return _ButtonTempDir;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonTempDir_Click;
			Button buttonTempDir = _ButtonTempDir;
			if (buttonTempDir != null)
			{
				buttonTempDir.Click -= handler;
			}
			_ButtonTempDir = value;
			buttonTempDir = _ButtonTempDir;
			if (buttonTempDir != null)
			{
				buttonTempDir.Click += handler;
			}
		}
	}

	internal virtual Button ButtonLogDir
	{
		get
		{
			return _ButtonLogDir;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonLogDir_Click;
			Button buttonLogDir = _ButtonLogDir;
			if (buttonLogDir != null)
			{
				buttonLogDir.Click -= handler;
			}
			_ButtonLogDir = value;
			buttonLogDir = _ButtonLogDir;
			if (buttonLogDir != null)
			{
				buttonLogDir.Click += handler;
			}
		}
	}

	internal virtual Button ButtonDataDir
	{
		get
		{
			return _ButtonDataDir;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonDataDir_Click;
			Button buttonDataDir = _ButtonDataDir;
			if (buttonDataDir != null)
			{
				buttonDataDir.Click -= handler;
			}
			_ButtonDataDir = value;
			buttonDataDir = _ButtonDataDir;
			if (buttonDataDir != null)
			{
				buttonDataDir.Click += handler;
			}
		}
	}

	internal virtual GroupBox GroupBoxMain
	{
		get
		{
			return _GroupBoxMain;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_GroupBoxMain = value;
		}
	}

	internal virtual Label LabelDescription
	{
		get
		{
			return _LabelDescription;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_LabelDescription = value;
		}
	}

	internal virtual CheckBox Chk_RememberLastWorkspace
	{
		get
		{
			return _Chk_RememberLastWorkspace;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// This check box needs two handlers. Click writes the default workspace setting at
			// once, while CheckedChanged only marks the page as changed.
			EventHandler clickHandler = Chk_RememberLastWorkspace_Click;
			EventHandler checkedChangedHandler = Chk_RememberLastWorkspace_CheckedChanged;
			CheckBox chk_RememberLastWorkspace = _Chk_RememberLastWorkspace;
			if (chk_RememberLastWorkspace != null)
			{
				chk_RememberLastWorkspace.Click -= clickHandler;
				chk_RememberLastWorkspace.CheckedChanged -= checkedChangedHandler;
			}
			_Chk_RememberLastWorkspace = value;
			chk_RememberLastWorkspace = _Chk_RememberLastWorkspace;
			if (chk_RememberLastWorkspace != null)
			{
				chk_RememberLastWorkspace.Click += clickHandler;
				chk_RememberLastWorkspace.CheckedChanged += checkedChangedHandler;
			}
		}
	}

	/// <summary>
	/// Load and Unload are subscribed before InitializeComponent builds the controls.
	/// </summary>
	public BasisApplicationOptions()
	{
		base.Load += BasisApplicationOptions_Load;
		base.Unload += BasisApplicationOptions_Unload;
		mInit = false;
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

	[DebuggerStepThrough]
    private void InitializeComponent()
    {
	    ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasisApplicationOptions));
	    this.ButtonReport = new System.Windows.Forms.Button();
	    this.LabelReportRootDirectory = new System.Windows.Forms.Label();
	    this.TextReportRootDirectory = new System.Windows.Forms.TextBox();
	    this.chk_LoadLastUsedDialogs = new System.Windows.Forms.CheckBox();
	    this.TextTempDir = new System.Windows.Forms.TextBox();
	    this.TextLogDir = new System.Windows.Forms.TextBox();
	    this.TextDataDir = new System.Windows.Forms.TextBox();
	    this.ButtonTempDir = new System.Windows.Forms.Button();
	    this.ButtonLogDir = new System.Windows.Forms.Button();
	    this.ButtonDataDir = new System.Windows.Forms.Button();
	    this.Label1 = new System.Windows.Forms.Label();
	    this.Label2 = new System.Windows.Forms.Label();
	    this.Label3 = new System.Windows.Forms.Label();
	    this.Chk_RememberLastWorkspace = new System.Windows.Forms.CheckBox();
	    this.GroupBoxMain = new System.Windows.Forms.GroupBox();
	    this.LabelDescription = new System.Windows.Forms.Label();
	    this.GroupBoxMain.SuspendLayout();
	    this.SuspendLayout();
	    // ButtonReport
	    resources.ApplyResources(this.ButtonReport, "ButtonReport");
	    this.ButtonReport.Name = "ButtonReport";
	    // LabelReportRootDirectory
	    resources.ApplyResources(this.LabelReportRootDirectory, "LabelReportRootDirectory");
	    this.LabelReportRootDirectory.Name = "LabelReportRootDirectory";
	    // TextReportRootDirectory
	    resources.ApplyResources(this.TextReportRootDirectory, "TextReportRootDirectory");
	    this.TextReportRootDirectory.Name = "TextReportRootDirectory";
	    this.TextReportRootDirectory.ReadOnly = true;
	    // chk_LoadLastUsedDialogs
	    resources.ApplyResources(this.chk_LoadLastUsedDialogs, "chk_LoadLastUsedDialogs");
	    this.chk_LoadLastUsedDialogs.Name = "chk_LoadLastUsedDialogs";
	    // TextTempDir
	    resources.ApplyResources(this.TextTempDir, "TextTempDir");
	    this.TextTempDir.Name = "TextTempDir";
	    this.TextTempDir.ReadOnly = true;
	    // TextLogDir
	    resources.ApplyResources(this.TextLogDir, "TextLogDir");
	    this.TextLogDir.Name = "TextLogDir";
	    this.TextLogDir.ReadOnly = true;
	    // TextDataDir
	    resources.ApplyResources(this.TextDataDir, "TextDataDir");
	    this.TextDataDir.Name = "TextDataDir";
	    this.TextDataDir.ReadOnly = true;
	    // ButtonTempDir
	    resources.ApplyResources(this.ButtonTempDir, "ButtonTempDir");
	    this.ButtonTempDir.Name = "ButtonTempDir";
	    // ButtonLogDir
	    resources.ApplyResources(this.ButtonLogDir, "ButtonLogDir");
	    this.ButtonLogDir.Name = "ButtonLogDir";
	    // ButtonDataDir
	    resources.ApplyResources(this.ButtonDataDir, "ButtonDataDir");
	    this.ButtonDataDir.Name = "ButtonDataDir";
	    // Label1
	    resources.ApplyResources(this.Label1, "Label1");
	    this.Label1.Name = "Label1";
	    // Label2
	    resources.ApplyResources(this.Label2, "Label2");
	    this.Label2.Name = "Label2";
	    // Label3
	    resources.ApplyResources(this.Label3, "Label3");
	    this.Label3.Name = "Label3";
	    // Chk_RememberLastWorkspace
	    resources.ApplyResources(this.Chk_RememberLastWorkspace, "Chk_RememberLastWorkspace");
	    this.Chk_RememberLastWorkspace.Name = "Chk_RememberLastWorkspace";
	    // GroupBoxMain
	    this.GroupBoxMain.Controls.Add(this.LabelDescription);
	    this.GroupBoxMain.Controls.Add(this.Chk_RememberLastWorkspace);
	    this.GroupBoxMain.Controls.Add(this.Label3);
	    this.GroupBoxMain.Controls.Add(this.Label2);
	    this.GroupBoxMain.Controls.Add(this.Label1);
	    this.GroupBoxMain.Controls.Add(this.ButtonDataDir);
	    this.GroupBoxMain.Controls.Add(this.ButtonLogDir);
	    this.GroupBoxMain.Controls.Add(this.ButtonTempDir);
	    this.GroupBoxMain.Controls.Add(this.TextDataDir);
	    this.GroupBoxMain.Controls.Add(this.TextLogDir);
	    this.GroupBoxMain.Controls.Add(this.TextTempDir);
	    this.GroupBoxMain.Controls.Add(this.ButtonReport);
	    this.GroupBoxMain.Controls.Add(this.LabelReportRootDirectory);
	    this.GroupBoxMain.Controls.Add(this.TextReportRootDirectory);
	    this.GroupBoxMain.Controls.Add(this.chk_LoadLastUsedDialogs);
	    resources.ApplyResources(this.GroupBoxMain, "GroupBoxMain");
	    this.GroupBoxMain.Name = "GroupBoxMain";
	    this.GroupBoxMain.TabStop = false;
	    // LabelDescription
	    resources.ApplyResources(this.LabelDescription, "LabelDescription");
	    this.LabelDescription.Name = "LabelDescription";
	    // BasisApplicationOptions
	    this.Controls.Add(this.GroupBoxMain);
	    this.MinimumSize = new System.Drawing.Size(480, 332);
	    this.Name = "BasisApplicationOptions";
	    resources.ApplyResources(this, "$this");
	    this.GroupBoxMain.ResumeLayout(false);
	    this.GroupBoxMain.PerformLayout();
	    this.ResumeLayout(false);
	    AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
	    AutoScaleMode = AutoScaleMode.Dpi;
	    PerformLayout();
    }

    private void BasisApplicationOptions_Load(object sender, EventArgs e)
	{
		// Raised before the controls are filled, so the TextChanged and CheckedChanged events
		// fired below do not set mChanged.
		mInit = true;
		Text = Resources.sCommon;
		GroupBoxMain.Text = Text;
		HelpContext = Resources.help_BasisApplicationOptions;
		// Outside enterprise mode both check boxes are forced unchecked and disabled. Unload later
		// saves those unchecked values as false.
		if (base.Application.Connection.EnterpriseMode)
		{
			chk_LoadLastUsedDialogs.Checked = base.Application.Desktop.LoadLastUsedDialogs;
			chk_LoadLastUsedDialogs.Enabled = true;
			// Reads the per-user flag, falling back to false when it has not been stored.
			Chk_RememberLastWorkspace.Checked = base.Application.Settings.ReadBoolean("MANAGEMENT", "OPEN_LAST_WORKSPACE", Dependency.CurrentUser, false);
			Chk_RememberLastWorkspace.Enabled = true;
		}
		else
		{
			chk_LoadLastUsedDialogs.Checked = false;
			chk_LoadLastUsedDialogs.Enabled = false;
			Chk_RememberLastWorkspace.Checked = false;
			Chk_RememberLastWorkspace.Enabled = false;
		}
		TextReportRootDirectory.Text = base.Application.ReportDirectory;
		TextDataDir.Text = base.Application.DataDirectory;
		TextLogDir.Text = base.Application.LogDirectory;
		TextTempDir.Text = base.Application.TempDirectory;
		// Cleared again so that later edits by the user count as changes.
		mInit = false;
	}

	private void BasisApplicationOptions_Unload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
	{
		// A cancelled unload discards all edits made on this page, except the default workspace
		// already written by the check box's Click handler.
		if (!e.Cancel)
		{
			base.Application.Desktop.LoadLastUsedDialogs = chk_LoadLastUsedDialogs.Checked;
			base.Application.ReportDirectory = TextReportRootDirectory.Text;
			base.Application.DataDirectory = TextDataDir.Text;
			base.Application.LogDirectory = TextLogDir.Text;
			base.Application.TempDirectory = TextTempDir.Text;
			// Stored per user under the same section and key that Load reads, so the box shows
			// this value next time.
			base.Application.Settings.Write("MANAGEMENT", "OPEN_LAST_WORKSPACE", Dependency.CurrentUser, Chk_RememberLastWorkspace.Checked);
			// Only temp, log and the two check boxes feed mChanged. Changing just the report or
			// data directory saves the new path without showing the reopen hint.
			if (mChanged)
			{
				ActivateReopenHint();
			}
		}
	}

	private void ButtonTempDir_Click(object sender, EventArgs e)
	{
		SetDirectory(TextTempDir);
	}

	private void ButtonReport_Click(object sender, EventArgs e)
	{
		SetDirectory(TextReportRootDirectory);
	}

	/// <summary>
	/// Shared by all four browse buttons; the text box passed in is the only one changed. On cancel
	/// the text stays as it was.
	/// </summary>
	private void SetDirectory(TextBox textBox)
	{
		FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
		if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
		{
			textBox.Text = folderBrowserDialog.SelectedPath;
			// Makes the path end with a backslash. For example, "C:\Temp" becomes "C:\Temp\",
			// while a drive root such as "C:\" already ends with one and is left alone. The text
			// is set twice in that case, so the box's TextChanged handler runs twice.
			if (Operators.CompareString(Strings.Right(textBox.Text, 1), "\\", TextCompare: false) != 0)
			{
				textBox.Text += "\\";
			}
		}
	}

	private void ButtonLogDir_Click(object sender, EventArgs e)
	{
		SetDirectory(TextLogDir);
	}

	private void ButtonDataDir_Click(object sender, EventArgs e)
	{
		SetDirectory(TextDataDir);
	}

	/// <summary>
	/// Runs on every click, separately from Unload.
	/// </summary>
	private void Chk_RememberLastWorkspace_Click(object sender, EventArgs e)
	{
		// Checked with an open workspace: stores that workspace's ID as the per-user default.
		// Checked with no workspace: writes nothing. Unchecked: clears the default to an empty
		// string.
		if (Chk_RememberLastWorkspace.Checked)
		{
			if (base.Application.Workspace != null)
			{
				base.Application.Settings.Write("MANAGEMENT", "DEFAULT_WORKSPACE", Dependency.CurrentUser, base.Application.Workspace.ID.ToString());
			}
		}
		else
		{
			base.Application.Settings.Write("MANAGEMENT", "DEFAULT_WORKSPACE", Dependency.CurrentUser, "");
		}
	}

	private void chk_LoadLastUsedDialogs_CheckedChanged(object sender, EventArgs e)
	{
		Changed();
	}

	private void Chk_RememberLastWorkspace_CheckedChanged(object sender, EventArgs e)
	{
		Changed();
	}

	/// <summary>
	/// Left empty, so report directory edits never mark the page as changed.
	/// </summary>
	private void TextReportRootDirectory_TextChanged(object sender, EventArgs e)
	{
	}

	private void TextTempDir_TextChanged(object sender, EventArgs e)
	{
		Changed();
	}

	private void TextLogDir_TextChanged(object sender, EventArgs e)
	{
		Changed();
	}

	/// <summary>
	/// Left empty like the report handler, so data directory edits do not trigger the reopen hint.
	/// </summary>
	private void TextDataDir_TextChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Every change handler funnels through here, so suppression during loading is decided in one
	/// place.
	/// </summary>
	private void Changed()
	{
		if (!mInit)
		{
			mChanged = true;
		}
	}
}
