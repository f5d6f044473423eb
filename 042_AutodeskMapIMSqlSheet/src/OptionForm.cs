/*
 * Modal options dialog that shows one PropertyGrid above an OK and a Cancel button, each of which
 * closes the dialog with its own DialogResult.
 */
#region Using directives

using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.ImageResources.Desktop;

#endregion

namespace Autodesk.Map.IM.SqlSheet
{
	internal class OptionForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private Panel panel1;
        private Button buttonCancel;
        private Button buttonOK;
        /// <summary>
        /// Public so code outside the form can set the object the grid edits and read it after the
        /// dialog closes.
        /// </summary>
        public PropertyGrid propertyGridMain;

        public OptionForm()
		{
			InitializeComponent();

			Icon = Icons.GetWindowIcon(IconNames.GeneralCommandDropDownIcon);
		}
        #region Windows Form-Designer generated code
        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.propertyGridMain = new System.Windows.Forms.PropertyGrid();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // propertyGridMain
            // 
            resources.ApplyResources(this.propertyGridMain, "propertyGridMain");
            this.propertyGridMain.Name = "propertyGridMain";
            // 
            // OptionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.propertyGridMain);
            this.Controls.Add(this.panel1);
            this.Name = "OptionForm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

	}
}
