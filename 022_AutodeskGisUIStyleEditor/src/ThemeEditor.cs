/*
 * A small control holding a theming check box and a label; toggling the box shows the label when
 * checked and hides it when unchecked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
	internal class ThemeEditor : System.Windows.Forms.UserControl
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

		private System.Windows.Forms.CheckBox checkBoxTheming;

		private Label labelDragons;
        
        public ThemeEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Wired to CheckedChanged in InitializeComponent, so the label follows every later change
		/// of the box; before the first change, its visibility is whatever InitializeComponent
		/// left.
		/// </summary>
		private void checkBoxTheming_CheckedChanged(object sender, System.EventArgs e)
		{
			labelDragons.Visible = checkBoxTheming.Checked;
		}
        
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeEditor));
            this.checkBoxTheming = new System.Windows.Forms.CheckBox();
            this.labelDragons = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBoxTheming
            // 
            this.checkBoxTheming.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.checkBoxTheming, "checkBoxTheming");
            this.checkBoxTheming.Name = "checkBoxTheming";
            this.checkBoxTheming.UseVisualStyleBackColor = false;
            this.checkBoxTheming.CheckedChanged += new System.EventHandler(this.checkBoxTheming_CheckedChanged);
            // 
            // labelDragons
            // 
            this.labelDragons.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.labelDragons, "labelDragons");
            this.labelDragons.Name = "labelDragons";
            // 
            // ThemeEditor
            // 
            this.Controls.Add(this.labelDragons);
            this.Controls.Add(this.checkBoxTheming);
            this.Name = "ThemeEditor";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
