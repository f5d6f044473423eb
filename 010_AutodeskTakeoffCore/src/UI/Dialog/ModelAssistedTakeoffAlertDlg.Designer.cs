namespace Autodesk.Takeoff.Core.UI.Dialog
{
    partial class ModelAssistedTakeoffAlertDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelAssistedTakeoffAlertDlg));
            this.labelTakeoffComplete = new System.Windows.Forms.Label();
            this.labelResult = new System.Windows.Forms.Label();
            this.labelModel = new System.Windows.Forms.Label();
            this.labelCount = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.checkBoxMessage = new System.Windows.Forms.CheckBox();
            this.labelModelText = new System.Windows.Forms.Label();
            this.labelCountText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelTakeoffComplete
            // 
            resources.ApplyResources(this.labelTakeoffComplete, "labelTakeoffComplete");
            this.labelTakeoffComplete.Name = "labelTakeoffComplete";
            // 
            // labelResult
            // 
            resources.ApplyResources(this.labelResult, "labelResult");
            this.labelResult.Name = "labelResult";
            // 
            // labelModel
            // 
            resources.ApplyResources(this.labelModel, "labelModel");
            this.labelModel.Name = "labelModel";
            // 
            // labelCount
            // 
            resources.ApplyResources(this.labelCount, "labelCount");
            this.labelCount.Name = "labelCount";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // checkBoxMessage
            // 
            resources.ApplyResources(this.checkBoxMessage, "checkBoxMessage");
            this.checkBoxMessage.Name = "checkBoxMessage";
            this.checkBoxMessage.UseVisualStyleBackColor = true;
            // 
            // labelModelText
            // 
            resources.ApplyResources(this.labelModelText, "labelModelText");
            this.labelModelText.Name = "labelModelText";
            // 
            // labelCountText
            // 
            resources.ApplyResources(this.labelCountText, "labelCountText");
            this.labelCountText.Name = "labelCountText";
            // 
            // ModelAssistedTakeoffAlertDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelCountText);
            this.Controls.Add(this.labelModelText);
            this.Controls.Add(this.checkBoxMessage);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.labelModel);
            this.Controls.Add(this.labelResult);
            this.Controls.Add(this.labelTakeoffComplete);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModelAssistedTakeoffAlertDlg";
            this.ShowInTaskbar = false;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ModelAssistedTakeoffAlertDlg_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelTakeoffComplete;
        private System.Windows.Forms.Label labelResult;
        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.CheckBox checkBoxMessage;
        private System.Windows.Forms.Label labelModelText;
        private System.Windows.Forms.Label labelCountText;
    }
}
