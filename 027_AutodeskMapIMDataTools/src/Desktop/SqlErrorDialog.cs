/*
 * Windows Forms dialog that shows text in a borderless white-on-black text box above a panel
 * holding one button, which closes the dialog with DialogResult.OK. Sizes, positions and captions
 * come from the embedded resources that InitializeComponent applies to each control and to the
 * form.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Data.Tools.Desktop
{
	[System.Obsolete("Use class Autodesk.Map.IM.Forms.Desktop.SqlDialogs.SqlErrorDialog instead")]
	internal class SqlErrorDialog : Form
	{
		private IContainer components;
		private Button _Button1;

		internal virtual Button Button1
		{
			get
			{
				return this._Button1;
			}
			// Synchronized locks the dialog instance, so concurrent assignments of the button are
			// serialized.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Button1 = value;
			}
		}

		private Panel _Panel1;

		internal virtual Panel Panel1
		{
			get
			{
				return this._Panel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Panel1 = value;
			}
		}

		private TextBox _TextError;

		internal virtual TextBox TextError
		{
			get
			{
				return this._TextError;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._TextError = value;
			}
		}
		/// <summary>
		/// The component container is disposed only on explicit disposal (disposing true); the base
		/// form is released in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((this.components != null))
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		public SqlErrorDialog() : base()
		{
			this.InitializeComponent();
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlErrorDialog));
			this.TextError = new System.Windows.Forms.TextBox();
			this.Button1 = new System.Windows.Forms.Button();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();
			//
			//TextError
			//
			this.TextError.BackColor = System.Drawing.Color.Black;
			this.TextError.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.TextError, "TextError");
			this.TextError.ForeColor = System.Drawing.Color.White;
			this.TextError.Name = "TextError";
			//
			//Button1
			//
			this.Button1.BackColor = System.Drawing.SystemColors.Control;
			this.Button1.DialogResult = System.Windows.Forms.DialogResult.OK;

			resources.ApplyResources(this.Button1, "Button1");
			this.Button1.Name = "Button1";
			this.Button1.UseVisualStyleBackColor = false;
			//
			//Panel1
			//
			this.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.Panel1.Controls.Add(this.Button1);
			resources.ApplyResources(this.Panel1, "Panel1");
			this.Panel1.Name = "Panel1";
			//
			//SqlErrorDialog
			//
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.TextError);
			this.Controls.Add(this.Panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SqlErrorDialog";
			this.Panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
