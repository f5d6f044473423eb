/*
 * A dialog showing a message label and a read-only error text box. The buttons are chosen at
 * construction: Yes and No, or OK alone. Each button sets DialogResult and closes the form. btn2
 * gets focus in both layouts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Desktop
{
	public class LockFeaturesConfirmBox : Form
	{
		/// <summary>
		/// With YesNo, btn1 is Yes and btn2 is No. With Ok, btn1 is hidden and btn2 acts as OK.
		/// </summary>
		public enum Buttons
		{
			YesNo,
			Ok
		}

		private IContainer components;

		private Label lblMessage;

		private TextBox tbxErrorMessage;

		private Button btn1;

		private Button btn2;

		public string Message
		{
			get
			{
				return lblMessage.Text;
			}
			set
			{
				lblMessage.Text = value;
			}
		}

		public string ErrorMessage
		{
			get
			{
				return tbxErrorMessage.Text;
			}
			set
			{
				tbxErrorMessage.Text = value;
				// After new error text is set, the selection is cleared and focus moves to btn2,
				// so the text box does not open with its content highlighted.
				tbxErrorMessage.SelectedText = string.Empty;
				tbxErrorMessage.SelectionLength = 0;
				btn2.Focus();
			}
		}

		public LockFeaturesConfirmBox(Buttons buttons)
		{
			InitializeComponent();
			switch (buttons)
			{
			case Buttons.YesNo:
				btn1.Text = Properties.Resources.ButtonYes;
				btn1.Click += this.btnYes_Click;
				btn2.Text = Properties.Resources.ButtonNo;
				btn2.Click += this.btnNo_Click;
				break;
			case Buttons.Ok:
				btn1.Visible = false;
				btn2.Text = Properties.Resources.ButtonOk;
				btn2.Click += this.btnOk_Click;
				break;
			}
			base.Load += this.LockFeaturesConfirmBox_Load;
		}

		/// <summary>
		/// At load, the selection is cleared again and btn2 is selected, so the dialog opens with
		/// focus on No or OK.
		/// </summary>
		private void LockFeaturesConfirmBox_Load(object sender, EventArgs e)
		{
			tbxErrorMessage.SelectionLength = 0;
			btn2.Select();
		}

		private void btnYes_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Yes;
			Close();
		}

		private void btnNo_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.No;
			Close();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LockFeaturesConfirmBox));
			lblMessage = new System.Windows.Forms.Label();
			tbxErrorMessage = new System.Windows.Forms.TextBox();
			btn1 = new System.Windows.Forms.Button();
			btn2 = new System.Windows.Forms.Button();
			SuspendLayout();
			resources.ApplyResources(lblMessage, "lblMessage");
			lblMessage.Name = "lblMessage";
			resources.ApplyResources(tbxErrorMessage, "tbxErrorMessage");
			tbxErrorMessage.Name = "tbxErrorMessage";
			tbxErrorMessage.ReadOnly = true;
			resources.ApplyResources(btn1, "btn1");
			btn1.Name = "btn1";
			btn1.UseVisualStyleBackColor = true;
			resources.ApplyResources(btn2, "btn2");
			btn2.Name = "btn2";
			btn2.UseVisualStyleBackColor = true;
			resources.ApplyResources(this, "$this");
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.Controls.Add(btn2);
			base.Controls.Add(btn1);
			base.Controls.Add(tbxErrorMessage);
			base.Controls.Add(lblMessage);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "LockFeaturesConfirmBox";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
