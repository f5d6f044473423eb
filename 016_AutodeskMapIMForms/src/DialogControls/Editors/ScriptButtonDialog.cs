/*
 * A modal form for editing a ScriptButton's script code. Init must run before the form is shown.
 * It stores the button and its owning Dialog, points the code box at a scripting base type and at
 * assemblies in the application's bin directory, and loads either the button's code or a starter
 * stub. OK, Check and Test each copy the text into the button's ScriptCode; Check and Test then
 * build the script class from it, and Test also runs Button_Click on the button. Cancel closes
 * without copying, but does not undo what Check or Test already wrote.
 */
using global::Autodesk.Map.IM.Config;
using global::Autodesk.Map.IM.Forms.Desktop.Scripting;
using global::Autodesk.Map.IM.Forms.My.Resources;
using global::Autodesk.Map.IM.ImageResources.Desktop;
using global::Microsoft.VisualBasic;
using global::Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

[DesignerGenerated]
internal class ScriptButtonDialog : Form
{
	private IContainer components;

	[AccessedThroughProperty("cmb_OK")]
	private System.Windows.Forms.Button _cmb_OK;

	[AccessedThroughProperty("cmb_Cancel")]
	private System.Windows.Forms.Button _cmb_Cancel;

	[AccessedThroughProperty("TextFormula")]
	private VbCodeTextBox _TextFormula;

	[AccessedThroughProperty("ButtonCheck")]
	private System.Windows.Forms.Button _ButtonCheck;

	[AccessedThroughProperty("ButtonTest")]
	private System.Windows.Forms.Button _ButtonTest;

	[AccessedThroughProperty("ButtonClear")]
	private System.Windows.Forms.Button _ButtonClear;

	[AccessedThroughProperty("Panel1")]
	private System.Windows.Forms.Panel _Panel1;

	[AccessedThroughProperty("Panel4")]
	private System.Windows.Forms.Panel _Panel4;

	[AccessedThroughProperty("ButtonHelp")]
	private System.Windows.Forms.Button _ButtonHelp;

	[AccessedThroughProperty("ButtonCreateTemplate")]
	private System.Windows.Forms.Button _ButtonCreateTemplate;

	/// <summary>
	/// Owning dialog of the edited button, set by Init; ShowHelp needs it, so help works only after
	/// Init.
	/// </summary>
	private Dialog mDialog;

	private DataTable mAllSysTables = new DataTable();

	private DataTable mAllFields;

	/// <summary>
	/// The button being edited; every handler reads and writes its ScriptCode.
	/// </summary>
	private ScriptButton mCtrlItem;

	/// <summary>
	/// Each wired control property moves its Click (or Load) handler from the old control to the
	/// new one, so reassigning a control never leaves a handler on both or on neither.
	/// </summary>
	internal virtual System.Windows.Forms.Button cmb_OK
	{
		get
		{
			return _cmb_OK;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = cmb_OK_Click;
			System.Windows.Forms.Button button = _cmb_OK;
			if (button != null)
			{
				button.Click -= handler;
			}
			_cmb_OK = value;
			button = _cmb_OK;
			if (button != null)
			{
				button.Click += handler;
			}
		}
	}

	internal virtual System.Windows.Forms.Button cmb_Cancel
	{
		get
		{
			return _cmb_Cancel;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = cmb_Cancel_Click;
			System.Windows.Forms.Button button = _cmb_Cancel;
			if (button != null)
			{
				button.Click -= handler;
			}
			_cmb_Cancel = value;
			button = _cmb_Cancel;
			if (button != null)
			{
				button.Click += handler;
			}
		}
	}

	internal virtual VbCodeTextBox TextFormula
	{
		get
		{
			return _TextFormula;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = TextFormula_Load;
			VbCodeTextBox vbCodeTextBox = _TextFormula;
			if (vbCodeTextBox != null)
			{
				vbCodeTextBox.Load -= handler;
			}
			_TextFormula = value;
			vbCodeTextBox = _TextFormula;
			if (vbCodeTextBox != null)
			{
				vbCodeTextBox.Load += handler;
			}
		}
	}

	internal virtual System.Windows.Forms.Button ButtonCheck
	{
		get
		{
			return _ButtonCheck;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonCheck_Click;
			System.Windows.Forms.Button button = _ButtonCheck;
			if (button != null)
			{
				button.Click -= handler;
			}
			_ButtonCheck = value;
			button = _ButtonCheck;
			if (button != null)
			{
				button.Click += handler;
			}
		}
	}

	internal virtual System.Windows.Forms.Button ButtonTest
	{
		get
		{
			return _ButtonTest;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonTest_Click;
			System.Windows.Forms.Button button = _ButtonTest;
			if (button != null)
			{
				button.Click -= handler;
			}
			_ButtonTest = value;
			button = _ButtonTest;
			if (button != null)
			{
				button.Click += handler;
			}
		}
	}

	internal virtual System.Windows.Forms.Button ButtonClear
	{
		get
		{
			return _ButtonClear;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonClear_Click;
			System.Windows.Forms.Button button = _ButtonClear;
			if (button != null)
			{
				button.Click -= handler;
			}
			_ButtonClear = value;
			button = _ButtonClear;
			if (button != null)
			{
				button.Click += handler;
			}
		}
	}

	/// <summary>
	/// Panels carry no handlers, so their setters only store the value.
	/// </summary>
	internal virtual System.Windows.Forms.Panel Panel1
	{
		get
		{
			return _Panel1;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_Panel1 = value;
		}
	}

	internal virtual System.Windows.Forms.Panel Panel4
	{
		get
		{
			return _Panel4;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_Panel4 = value;
		}
	}

	internal virtual System.Windows.Forms.Button ButtonHelp
	{
		get
		{
			return _ButtonHelp;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonHelp_Click;
			System.Windows.Forms.Button button = _ButtonHelp;
			if (button != null)
			{
				button.Click -= handler;
			}
			_ButtonHelp = value;
			button = _ButtonHelp;
			if (button != null)
			{
				button.Click += handler;
			}
		}
	}

	internal virtual System.Windows.Forms.Button ButtonCreateTemplate
	{
		get
		{
			return _ButtonCreateTemplate;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = ButtonCreateTemplate_Click;
			System.Windows.Forms.Button button = _ButtonCreateTemplate;
			if (button != null)
			{
				button.Click -= handler;
			}
			_ButtonCreateTemplate = value;
			button = _ButtonCreateTemplate;
			if (button != null)
			{
				button.Click += handler;
			}
		}
	}

	/// <summary>
	/// Disposes the designer container only on an explicit dispose, then lets Form release its own
	/// resources.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Assigning through the control properties wires each handler as the control is created.
	/// ApplyResources looks settings up by control name, so a renamed control needs matching
	/// resource keys. Layout stays suspended until every child has been added.
	/// </summary>
	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptButtonDialog));
		cmb_OK = new System.Windows.Forms.Button();
		cmb_Cancel = new System.Windows.Forms.Button();
		TextFormula = new Autodesk.Map.IM.Forms.Desktop.Scripting.VbCodeTextBox();
		ButtonCheck = new System.Windows.Forms.Button();
		ButtonTest = new System.Windows.Forms.Button();
		ButtonClear = new System.Windows.Forms.Button();
		Panel1 = new System.Windows.Forms.Panel();
		ButtonHelp = new System.Windows.Forms.Button();
		Panel4 = new System.Windows.Forms.Panel();
		ButtonCreateTemplate = new System.Windows.Forms.Button();
		Panel1.SuspendLayout();
		Panel4.SuspendLayout();
		SuspendLayout();
		cmb_OK.BackColor = System.Drawing.SystemColors.Control;
		resources.ApplyResources(cmb_OK, "cmb_OK");
		cmb_OK.Name = "cmb_OK";
		cmb_OK.UseVisualStyleBackColor = true;
		cmb_Cancel.BackColor = System.Drawing.SystemColors.Control;
		resources.ApplyResources(cmb_Cancel, "cmb_Cancel");
		cmb_Cancel.Name = "cmb_Cancel";
		cmb_Cancel.UseVisualStyleBackColor = true;
		resources.ApplyResources(TextFormula, "TextFormula");
		TextFormula.MeType = "";
		TextFormula.Name = "TextFormula";
		ButtonCheck.BackColor = System.Drawing.SystemColors.Control;
		resources.ApplyResources(ButtonCheck, "ButtonCheck");
		ButtonCheck.Name = "ButtonCheck";
		ButtonCheck.UseVisualStyleBackColor = true;
		ButtonTest.BackColor = System.Drawing.SystemColors.Control;
		resources.ApplyResources(ButtonTest, "ButtonTest");
		ButtonTest.Name = "ButtonTest";
		ButtonTest.UseVisualStyleBackColor = true;
		ButtonClear.BackColor = System.Drawing.SystemColors.Control;
		resources.ApplyResources(ButtonClear, "ButtonClear");
		ButtonClear.Name = "ButtonClear";
		ButtonClear.UseVisualStyleBackColor = true;
		Panel1.Controls.Add(ButtonHelp);
		Panel1.Controls.Add(cmb_OK);
		Panel1.Controls.Add(cmb_Cancel);
		resources.ApplyResources(Panel1, "Panel1");
		Panel1.Name = "Panel1";
		resources.ApplyResources(ButtonHelp, "ButtonHelp");
		ButtonHelp.Name = "ButtonHelp";
		ButtonHelp.UseVisualStyleBackColor = true;
		Panel4.Controls.Add(ButtonCreateTemplate);
		Panel4.Controls.Add(ButtonClear);
		Panel4.Controls.Add(ButtonCheck);
		Panel4.Controls.Add(ButtonTest);
		resources.ApplyResources(Panel4, "Panel4");
		Panel4.Name = "Panel4";
		resources.ApplyResources(ButtonCreateTemplate, "ButtonCreateTemplate");
		ButtonCreateTemplate.Name = "ButtonCreateTemplate";
		ButtonCreateTemplate.UseVisualStyleBackColor = true;
		resources.ApplyResources(this, "$this");
		BackColor = System.Drawing.SystemColors.Control;
		base.Controls.Add(TextFormula);
		base.Controls.Add(Panel4);
		base.Controls.Add(Panel1);
		base.MinimizeBox = false;
		base.Name = "ScriptButtonDialog";
		Panel1.ResumeLayout(false);
		Panel4.ResumeLayout(false);
		ResumeLayout(false);
	}

	/// <summary>
	/// Called on each showing, so the text is reloaded from the button every time, and an edited
	/// ScriptCode from an earlier OK reappears.
	/// </summary>
	public void Init(ScriptButton value)
	{
		mCtrlItem = value;
		mDialog = mCtrlItem.Dialog;
		// Hands this form to the owning document's LocateForm before it is shown.
		mDialog.Document.LocateForm(this, false);
		// The code box's base type: scripts are written as members of this type, hence the
		// Overrides in the stub.
		TextFormula.MeType = "Autodesk.Map.IM.Forms.DialogControls.Scripting.FormulaScripting";
		// Paths are plain concatenations, so BinDirectory must already end with a separator.
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Forms.dll");
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Data.dll");
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Data.Tools.dll");
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Map.dll");
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Graphic.dll");
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Settings.dll");
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Util.dll");
		TextFormula.AddReference(mDialog.ApplicationObject.BinDirectory + "Autodesk.Map.IM.Exception.dll");
		// VB string comparison treats null as empty, so a null or empty script both get the stub
		// and any other text is loaded as is.
		if (Operators.CompareString(mCtrlItem.ScriptCode, "", TextCompare: false) == 0)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Public Overrides Sub Button_Click()\r\n");
			stringBuilder.Append("\r\n");
			stringBuilder.Append("   Me.Application.MessageBox(\"Hey Ho\")\r\n");
			stringBuilder.Append("\r\n");
			stringBuilder.Append("End Sub\r\n");
			TextFormula.Text = stringBuilder.ToString();
		}
		else
		{
			TextFormula.Text = mCtrlItem.ScriptCode;
		}
	}

	/// <summary>
	/// ScriptButtonEditor treats only an OK result as acceptance, so the code is copied back only
	/// on this path.
	/// </summary>
	private void cmb_OK_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.OK;
		mCtrlItem.ScriptCode = TextFormula.Text;
		Close();
	}

	private void cmb_Cancel_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
		Close();
	}

	/// <summary>
	/// CreateButtonScriptingClass is given the button and not the text, so the current text must
	/// reach ScriptCode first. In test mode it only builds the class and does not run it.
	/// </summary>
	private void ButtonCheck_Click(object sender, EventArgs e)
	{
		mCtrlItem.ScriptCode = TextFormula.Text;
		Tools.CreateButtonScriptingClass(mCtrlItem, testMode: true);
	}

	/// <summary>
	/// A test needs at least one record in the dialog; with zero records it only shows a notice and
	/// changes nothing.
	/// </summary>
	private void ButtonTest_Click(object sender, EventArgs e)
	{
		if (mCtrlItem.Dialog.Record.Count == 0L)
		{
			Microsoft.VisualBasic.Interaction.MsgBox(Resources.SorryCanNotTestNoRecord, MsgBoxStyle.Information, Resources.Information);
			return;
		}
		mCtrlItem.ScriptCode = TextFormula.Text;
		// This build sits outside the try below, so an error while building is not turned into the
		// failure message.
		Tools.CreateButtonScriptingClass(mCtrlItem, testMode: false);
		try
		{
			// The freshly built class gets the button as its Control before Button_Click runs, so
			// the script acts on this control.
			mCtrlItem.ScriptClass.Control = mCtrlItem;
			mCtrlItem.ScriptClass.Button_Click();
			Microsoft.VisualBasic.Interaction.MsgBox(Resources.TestOk, MsgBoxStyle.Information, Resources.Information);
		}
		catch (System.Exception ex)
		{
			// Any exception from the script becomes a single generic failure message; the VB error
			// state is set and then cleared around it.
			ProjectData.SetProjectError(ex);
			Microsoft.VisualBasic.Interaction.MsgBox(Resources.TestFailed, MsgBoxStyle.Information, Resources.Information);
			ProjectData.ClearProjectError();
		}
	}

	private void ButtonClear_Click(object sender, EventArgs e)
	{
		TextFormula.Text = "";
	}

	/// <summary>
	/// Refuses to overwrite typed code; the user must clear the box first. The stub matches the one
	/// Init loads for an empty script.
	/// </summary>
	private void ButtonCreateTemplate_Click(object sender, EventArgs e)
	{
		if (Operators.CompareString(TextFormula.Text, "", TextCompare: false) != 0)
		{
			Microsoft.VisualBasic.Interaction.MsgBox(Resources.ClearTheExistingCodeFirst);
			return;
		}
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("Public Overrides Sub Button_Click()\r\n");
		stringBuilder.Append("\r\n");
		stringBuilder.Append("   Me.Application.MessageBox(\"Hey Ho\")\r\n");
		stringBuilder.Append("\r\n");
		stringBuilder.Append("End Sub\r\n");
		TextFormula.Text = stringBuilder.ToString();
	}

	private void ButtonHelp_Click(object sender, EventArgs e)
	{
		ShowHelp();
	}

	/// <summary>
	/// F1 (HelpRequested) and the Help button share one path.
	/// </summary>
	private void ScriptButtonDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		ShowHelp();
	}

	private void ShowHelp()
	{
		mDialog.ApplicationObject.ShowHelp(Resources.Help_ScriptButtonDialog);
	}

	private void TextFormula_Load(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// HelpRequested is subscribed before the controls exist. The icon follows the product
	/// currently running, and any product not listed gets the same icon as the first case.
	/// </summary>
	public ScriptButtonDialog()
	{
		HelpRequested += ScriptButtonDialog_HelpRequested;
		InitializeComponent();
		switch (ProductInfo.CurrentlyRunning)
		{
		case Product.VIM_Infrastructure_Manager:
			base.Icon = Icons.GetIcon(IconNames.Icon_Logo_UM_16Pixel);
			break;
		case Product.VIM_Network_Manager:
			base.Icon = Icons.GetIcon(IconNames.Icon_Logo_NM_16Pixel);
			break;
		case Product.VIM_Facility_Manager:
			base.Icon = Icons.GetIcon(IconNames.Icon_Logo_FM_16Pixel);
			break;
		case Product.VIM_Telecom_Manager:
			base.Icon = Icons.GetIcon(IconNames.Icon_Logo_TM_16Pixel);
			break;
		case Product.VIM_Roxen_Project_Manager:
			base.Icon = Icons.GetIcon(IconNames.Icon_Logo_RM_16Pixel);
			break;
		case Product.VIM_FibreMan:
			base.Icon = Icons.GetIcon(IconNames.Icon_Logo_FI_16Pixel);
			break;
		default:
			base.Icon = Icons.GetIcon(IconNames.Icon_Logo_UM_16Pixel);
			break;
		}
	}
}
