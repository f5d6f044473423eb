/*
 * A modal Yes/No dialog confirming removal of an expression; IsAnnotation shows one of its two
 * message labels and hides the other, and KeepNagging reports whether the "not again" box is
 * unticked, so the caller can stop asking.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
	public class DeleteExpression : Form
	{
		private System.ComponentModel.IContainer components;
		private Label labelNonAnnotation;
		private Button buttonYes;
		private Button buttonNo;
		private CheckBox checkBoxNotAgain;
		private Label labelAnnotation;

		public DeleteExpression()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		public bool IsAnnotation
		{
			set
			{
				this.labelAnnotation.Visible = value;
				this.labelNonAnnotation.Visible = !value;
			}
		}

		public bool KeepNagging
		{
			get
			{
				return !this.checkBoxNotAgain.Checked;
			}
		}

		/// <summary>
		/// DialogResult is set after Close; for a form shown with ShowDialog, that value is what
		/// the call returns.
		/// </summary>
		private void buttonYes_Click(object sender, EventArgs e)
		{
			this.Close();

			this.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// The designer also gives this button DialogResult.Cancel, which the form receives before
		/// this handler replaces it with No; callers only test for Yes.
		/// </summary>
		private void buttonNo_Click(object sender, EventArgs e)
		{
			this.Close();
			
			this.DialogResult = DialogResult.No;
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteExpression));
			this.labelNonAnnotation = new System.Windows.Forms.Label();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.checkBoxNotAgain = new System.Windows.Forms.CheckBox();
			this.labelAnnotation = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelNonAnnotation
			// 
			resources.ApplyResources(this.labelNonAnnotation, "labelNonAnnotation");
			this.labelNonAnnotation.Name = "labelNonAnnotation";
			// 
			// buttonYes
			// 
			resources.ApplyResources(this.buttonYes, "buttonYes");
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.UseVisualStyleBackColor = true;
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonNo, "buttonNo");
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.UseVisualStyleBackColor = true;
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// checkBoxNotAgain
			// 
			resources.ApplyResources(this.checkBoxNotAgain, "checkBoxNotAgain");
			this.checkBoxNotAgain.Name = "checkBoxNotAgain";
			this.checkBoxNotAgain.UseVisualStyleBackColor = true;
			// 
			// labelAnnotation
			// 
			resources.ApplyResources(this.labelAnnotation, "labelAnnotation");
			this.labelAnnotation.Name = "labelAnnotation";
			// 
			// DeleteExpression
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ControlBox = false;
			this.Controls.Add(this.labelAnnotation);
			this.Controls.Add(this.checkBoxNotAgain);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.labelNonAnnotation);
			this.Name = "DeleteExpression";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
