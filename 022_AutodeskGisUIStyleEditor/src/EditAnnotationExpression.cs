/*
 * A modal Yes/No dialog confirming the edit of an annotation expression, with a "not again" box
 * whose unticked state KeepNagging returns; Enter triggers Yes through AcceptButton and Escape
 * triggers No through CancelButton.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Gis.UI.StyleEditor
{
	public class EditAnnotationExpression : Form
	{
		private System.ComponentModel.IContainer components;
		private CheckBox checkBoxNotAgain;
		private Button buttonNo;
		private Button buttonYes;
		private Label label1;

		public EditAnnotationExpression()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		public bool KeepNagging
		{
			get
			{
				return !this.checkBoxNotAgain.Checked;
			}
		}

		/// <summary>
		/// Setting DialogResult after Close supplies the value that ShowDialog returns.
		/// </summary>
		private void buttonYes_Click(object sender, EventArgs e)
		{
			this.Close();

			this.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// Replaces the Cancel result set by the designer with No; callers only test for Yes.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditAnnotationExpression));
			this.checkBoxNotAgain = new System.Windows.Forms.CheckBox();
			this.buttonNo = new System.Windows.Forms.Button();
			this.buttonYes = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// checkBoxNotAgain
			// 
			resources.ApplyResources(this.checkBoxNotAgain, "checkBoxNotAgain");
			this.checkBoxNotAgain.Name = "checkBoxNotAgain";
			this.checkBoxNotAgain.UseVisualStyleBackColor = true;
			// 
			// buttonNo
			// 
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonNo, "buttonNo");
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.UseVisualStyleBackColor = true;
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// buttonYes
			// 
			resources.ApplyResources(this.buttonYes, "buttonYes");
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.UseVisualStyleBackColor = true;
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// EditAnnotationExpression
			// 
			this.AcceptButton = this.buttonYes;
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.buttonNo;
			this.ControlBox = false;
			this.Controls.Add(this.checkBoxNotAgain);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.label1);
			this.Name = "EditAnnotationExpression";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
