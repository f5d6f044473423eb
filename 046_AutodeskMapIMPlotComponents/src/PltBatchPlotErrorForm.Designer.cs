using System.ComponentModel;
using System.Drawing;
using Autodesk.Map.IM.Plot.Components.Properties;

namespace Autodesk.Map.IM.Plot.Components
{
	partial class PltBatchPlotErrorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltBatchPlotErrorForm));
			this.txtErrorItems = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtErrorItems
			// 
			resources.ApplyResources(this.txtErrorItems, "txtErrorItems");
			this.txtErrorItems.Name = "txtErrorItems";
			this.txtErrorItems.ReadOnly = true;
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// PltBatchPlotErrorForm
			// 
			this.AcceptButton = this.button1;
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.button1);
			this.Controls.Add(this.txtErrorItems);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PltBatchPlotErrorForm";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.PltBatchPlotErrorForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
