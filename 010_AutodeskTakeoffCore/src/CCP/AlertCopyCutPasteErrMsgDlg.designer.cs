namespace Autodesk.Takeoff.Core.CCP
{
    partial class AlertCopyCutPasteErrMsgDlg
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertCopyCutPasteErrMsgDlg));
            this.mLabel = new System.Windows.Forms.Label();
            this.mSymbolList = new System.Windows.Forms.ImageList(this.components);
            this.mLabelExclaim = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mLabel
            // 
            resources.ApplyResources(this.mLabel, "mLabel");
            this.mLabel.Name = "mLabel";
            // 
            // mSymbolList
            // 
            this.mSymbolList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mSymbolList.ImageStream")));
            this.mSymbolList.TransparentColor = System.Drawing.Color.White;
            this.mSymbolList.Images.SetKeyName(0, "Symbol.bmp");
            // 
            // mLabelExclaim
            // 
            this.mLabelExclaim.Image = global::Autodesk.Takeoff.Core.Properties.Resources.Exclamation;
            resources.ApplyResources(this.mLabelExclaim, "mLabelExclaim");
            this.mLabelExclaim.Name = "mLabelExclaim";
            // 
            // AlertCopyCutPasteErrMsgDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mLabelExclaim);
            this.Controls.Add(this.mLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertCopyCutPasteErrMsgDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label mLabel;
        private System.Windows.Forms.ImageList mSymbolList;
        private System.Windows.Forms.Label mLabelExclaim;
    }
}
