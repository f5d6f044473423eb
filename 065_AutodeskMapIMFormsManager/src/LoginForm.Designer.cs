using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Button = System.Windows.Forms.Button;
    using Label = System.Windows.Forms.Label;
    using Panel = System.Windows.Forms.Panel;
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class LoginForm : ApplicationForm
	{
		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components is not null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		[AccessedThroughProperty("ButtonHelp")]
		private Button _ButtonHelp;
		[AccessedThroughProperty("ButtonCancel")]
		private Button _ButtonCancel;
		[AccessedThroughProperty("ButtonOk")]
		private Button _ButtonOk;
		[AccessedThroughProperty("ConnectionControl1")]
		private ConnectionControl _ConnectionControl1;
		[AccessedThroughProperty("TableLayoutPanel1")]
		private TableLayoutPanel _TableLayoutPanel1;
		[AccessedThroughProperty("Panel1")]
		private Panel _Panel1;
		[AccessedThroughProperty("LabelInfo")]
		private Label _LabelInfo;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			ButtonHelp = new Button();
			ButtonCancel = new Button();
			ButtonOk = new Button();
			ConnectionControl1 = new ConnectionControl();
			TableLayoutPanel1 = new TableLayoutPanel();
			Panel1 = new Panel();
			LabelInfo = new Label();
			TableLayoutPanel1.SuspendLayout();
			Panel1.SuspendLayout();
			SuspendLayout();
			// 
			// ButtonHelp
			// 
			ButtonHelp.ImeMode = ImeMode.NoControl;
			ButtonHelp.Location = new System.Drawing.Point(205, 4);
			ButtonHelp.Name = "ButtonHelp";
			ButtonHelp.Size = new System.Drawing.Size(75, 23);
			ButtonHelp.TabIndex = 8;
			ButtonHelp.Text = "Help";
			ButtonHelp.UseVisualStyleBackColor = true;
			// 
			// ButtonCancel
			// 
			ButtonCancel.DialogResult = DialogResult.Cancel;
			ButtonCancel.ImeMode = ImeMode.NoControl;
			ButtonCancel.Location = new System.Drawing.Point(124, 4);
			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.Size = new System.Drawing.Size(75, 23);
			ButtonCancel.TabIndex = 7;
			ButtonCancel.Text = "Cancel";
			// 
			// ButtonOk
			// 
			ButtonOk.DialogResult = DialogResult.OK;
			ButtonOk.ImeMode = ImeMode.NoControl;
			ButtonOk.Location = new System.Drawing.Point(43, 4);
			ButtonOk.Name = "ButtonOk";
			ButtonOk.Size = new System.Drawing.Size(75, 23);
			ButtonOk.TabIndex = 6;
			ButtonOk.Text = "Login";
			// 
			// ConnectionControl1
			// 
			ConnectionControl1.AutoSize = true;
			ConnectionControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ConnectionControl1.Dock = DockStyle.Fill;
			ConnectionControl1.Location = new System.Drawing.Point(3, 33);
			ConnectionControl1.MinimumSize = new System.Drawing.Size(200, 20);
			ConnectionControl1.Name = "ConnectionControl1";
			ConnectionControl1.Size = new System.Drawing.Size(278, 71);
			ConnectionControl1.TabIndex = 9;
			// 
			// TableLayoutPanel1
			// 
			TableLayoutPanel1.AutoSize = true;
			TableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel1.ColumnCount = 1;
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f));
			TableLayoutPanel1.Controls.Add(ConnectionControl1, 0, 1);
			TableLayoutPanel1.Controls.Add(Panel1, 0, 2);
			TableLayoutPanel1.Controls.Add(LabelInfo, 0, 0);
			TableLayoutPanel1.Dock = DockStyle.Fill;
			TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			TableLayoutPanel1.Name = "TableLayoutPanel1";
			TableLayoutPanel1.RowCount = 3;
			TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30.0f));
			TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100.0f));
			TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30.0f));
			TableLayoutPanel1.Size = new System.Drawing.Size(284, 137);
			TableLayoutPanel1.TabIndex = 10;
			// 
			// Panel1
			// 
			Panel1.Controls.Add(ButtonOk);
			Panel1.Controls.Add(ButtonHelp);
			Panel1.Controls.Add(ButtonCancel);
			Panel1.Dock = DockStyle.Fill;
			Panel1.Location = new System.Drawing.Point(0, 107);
			Panel1.Margin = new Padding(0);
			Panel1.Name = "Panel1";
			Panel1.Size = new System.Drawing.Size(284, 30);
			Panel1.TabIndex = 10;
			// 
			// LabelInfo
			// 
			LabelInfo.Dock = DockStyle.Fill;
			LabelInfo.ForeColor = System.Drawing.Color.Black;
			LabelInfo.ImeMode = ImeMode.NoControl;
			LabelInfo.Location = new System.Drawing.Point(9, 9);
			LabelInfo.Margin = new Padding(9, 9, 3, 0);
			LabelInfo.Name = "LabelInfo";
			LabelInfo.Size = new System.Drawing.Size(272, 21);
			LabelInfo.TabIndex = 11;
			LabelInfo.Text = "Login with a User that has DBA priveleges";
			// 
			// LoginForm
			// 
			AcceptButton = ButtonOk;
			AutoScaleDimensions = new System.Drawing.SizeF(96.0f, 96.0f);
			AutoScaleMode = AutoScaleMode.Dpi;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			CancelButton = ButtonCancel;
			ClientSize = new System.Drawing.Size(284, 137);
			Controls.Add(TableLayoutPanel1);
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new System.Drawing.Size(300, 175);
			Name = "LoginForm";
			ShowIcon = false;
			Text = "Login";
      TableLayoutPanel1.ResumeLayout(false);
      TableLayoutPanel1.PerformLayout();
      Panel1.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
		}

		internal virtual Button ButtonHelp
		{
			get
			{
				return _ButtonHelp;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				var evHandler = new EventHandler(ButtonHelp_Click);
				var argbutton = _ButtonHelp;
				if (argbutton is not null)
				{
					argbutton.Click -= evHandler;
				}

				_ButtonHelp = value;
				argbutton = _ButtonHelp;
				if (argbutton is not null)
				{
					argbutton.Click += evHandler;
				}
			}
		}

		internal virtual Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ButtonCancel = value;
			}
		}

		internal virtual Button ButtonOk
		{
			get
			{
				return _ButtonOk;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ButtonOk = value;
			}
		}

		internal virtual ConnectionControl ConnectionControl1
		{
			get
			{
				return _ConnectionControl1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ConnectionControl1 = value;
			}
		}

		internal virtual TableLayoutPanel TableLayoutPanel1
		{
			get
			{
				return _TableLayoutPanel1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TableLayoutPanel1 = value;
			}
		}

		internal virtual Panel Panel1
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

	  internal virtual Label LabelInfo
	  {
	    get
	    {
	      return _LabelInfo;
	    }

	    [MethodImpl(MethodImplOptions.Synchronized)]
	    set
	    {
	      _LabelInfo = value;
	    }
	  }
	}
}
