using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report;

internal partial class ErrorListDialog : Form
{
	// Form overrides dispose to clean up the component list.
	[DebuggerNonUserCode()]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components is not null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	// Required by the Windows Form Designer

	private System.ComponentModel.IContainer components;
	// NOTE: The following procedure is required by the Windows Form Designer
	// It can be modified using the Windows Form Designer.  
	// Do not modify it using the code editor.
	[DebuggerStepThrough()]
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorListDialog));
		Panel1 = new System.Windows.Forms.Panel();
		ButtonHelp = new System.Windows.Forms.Button();
		ButtonOK = new System.Windows.Forms.Button();
		RichTextBox1 = new System.Windows.Forms.RichTextBox();
		Panel1.SuspendLayout();
		SuspendLayout();
		// 
		// Panel1
		// 
		Panel1.Controls.Add(ButtonHelp);
		Panel1.Controls.Add(ButtonOK);
		resources.ApplyResources(Panel1, "Panel1");
		Panel1.Name = "Panel1";
		// 
		// ButtonHelp
		// 
		resources.ApplyResources(ButtonHelp, "ButtonHelp");
		ButtonHelp.Name = "ButtonHelp";
		ButtonHelp.UseVisualStyleBackColor = true;
		// 
		// ButtonOK
		// 
		resources.ApplyResources(ButtonOK, "ButtonOK");
		ButtonOK.DialogResult = DialogResult.OK;
		ButtonOK.Name = "ButtonOK";
		// 
		// RichTextBox1
		// 
		RichTextBox1.BackColor = System.Drawing.Color.White;
		resources.ApplyResources(RichTextBox1, "RichTextBox1");
		RichTextBox1.ForeColor = System.Drawing.Color.Black;
		RichTextBox1.Name = "RichTextBox1";
		// 
		// ErrorListDialog
		// 
		resources.ApplyResources(this, "$this");
		Controls.Add(RichTextBox1);
		Controls.Add(Panel1);
		Name = "ErrorListDialog";
		ShowIcon = false;
		Panel1.ResumeLayout(false);
		ResumeLayout(false);
	}

	internal virtual System.Windows.Forms.Panel Panel1 { get; set; }


	private System.Windows.Forms.Button _ButtonOK;

	internal virtual System.Windows.Forms.Button ButtonOK
	{
		get
		{
			return _ButtonOK;
		}

		set
		{
			EventHandler eventHandler = ButtonOK_Click;
			var context = _ButtonOK;
			if (context is not null)
				context.Click -= eventHandler;
			_ButtonOK = value;
			context = _ButtonOK;
			if (context is not null)
				context.Click += eventHandler;
		}
	}

	private System.Windows.Forms.Button _ButtonHelp;

	internal virtual System.Windows.Forms.Button ButtonHelp
	{
		get
		{
			return _ButtonHelp;
		}

		set
		{
			EventHandler eventHandler = ButtonHelp_Click;
			var context = _ButtonHelp;
			if (context is not null)
				context.Click -= eventHandler;
			_ButtonHelp = value;
			context = _ButtonHelp;
			if (context is not null)
				context.Click += eventHandler;
		}
	}

	internal virtual System.Windows.Forms.RichTextBox RichTextBox1 { get; set; }
}
