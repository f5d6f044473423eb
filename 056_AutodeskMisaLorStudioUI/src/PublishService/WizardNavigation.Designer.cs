namespace Autodesk.MisaLor.Studio.UI.PublishService
{
    partial class WizardNavigation
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList imageListNavigate;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardNavigation));
            this.imageListNavigate = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageListNavigate
            // 
            this.imageListNavigate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListNavigate.ImageStream")));
            this.imageListNavigate.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListNavigate.Images.SetKeyName(0, "Arrow.ico");
            // 
            // WizardNavigation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardNavigation";
            this.Size = new System.Drawing.Size(238, 102);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
