namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    partial class CoordinateSystemLibraryForm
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
            this.hostPanel = new System.Windows.Forms.Panel();
            this.csControlHost = new System.Windows.Forms.Integration.ElementHost();
            this.hostPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // hostPanel
            // 
            this.hostPanel.AutoSize = true;
            this.hostPanel.Controls.Add(this.csControlHost);
            this.hostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hostPanel.Location = new System.Drawing.Point(0, 0);
            this.hostPanel.Name = "hostPanel";
            this.hostPanel.Size = new System.Drawing.Size(1008, 730);
            this.hostPanel.TabIndex = 0;
            // 
            // csControlHost
            // 
            this.csControlHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.csControlHost.Location = new System.Drawing.Point(0, 0);
            this.csControlHost.Name = "csControlHost";
            this.csControlHost.Size = new System.Drawing.Size(1008, 730);
            this.csControlHost.TabIndex = 0;
            this.csControlHost.Text = "elementHost1";
            this.csControlHost.Child = null;
            // 
            // CoordinateSystemLibraryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.hostPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "CoordinateSystemLibraryForm";
            this.Text = "CoordinateSystemLibraryForm";
            this.Load += new System.EventHandler(this.CoordinateSystemLibraryForm_Load);
            this.hostPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel hostPanel;
        private System.Windows.Forms.Integration.ElementHost csControlHost;
    }
}
