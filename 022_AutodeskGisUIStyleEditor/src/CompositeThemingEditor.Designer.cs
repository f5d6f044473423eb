namespace Autodesk.Gis.UI.StyleEditor
{
    partial class CompositeThemingEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompositeThemingEditor));
            this.panelOkCancel = new System.Windows.Forms.Panel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.styleAndLabelSwitcher = new ThemingStyleAndLabelSwitcher();
            this.panelOkCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOkCancel
            // 
            resources.ApplyResources(this.panelOkCancel, "panelOkCancel");
            this.panelOkCancel.Controls.Add(this.buttonHelp);
            this.panelOkCancel.Controls.Add(this.buttonOK);
            this.panelOkCancel.Controls.Add(this.buttonCancel);
            this.panelOkCancel.Name = "panelOkCancel";
            this.panelOkCancel.TabStop = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.formClosed_EventHandler);
            // 
            // styleAndLabelSwitcher
            // 
            resources.ApplyResources(this.styleAndLabelSwitcher, "styleAndLabelSwitcher");
            this.styleAndLabelSwitcher.MinimumSize = new System.Drawing.Size(300, 0);
            this.styleAndLabelSwitcher.Name = "styleAndLabelSwitcher";
            // 
            // CompositeThemingEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelOkCancel);
            this.Controls.Add(this.styleAndLabelSwitcher);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompositeThemingEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelOkCancel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelOkCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private ThemingStyleAndLabelSwitcher styleAndLabelSwitcher;
    }
}
