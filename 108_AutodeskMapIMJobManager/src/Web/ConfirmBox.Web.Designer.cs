namespace Autodesk.Map.IM.JobManager.Web
{
    partial class ConfirmBox
    {
        private System.ComponentModel.IContainer components = null;
        private Autodesk.Map.IM.Forms.Label lblText;
        private Autodesk.Map.IM.Forms.Button button2;
        private Autodesk.Map.IM.Forms.Button button1;
        private Autodesk.Map.IM.Forms.Button button3;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmBox));
            this.lblText = new Autodesk.Map.IM.Forms.Label();
            this.button2 = new Autodesk.Map.IM.Forms.Button();
            this.button1 = new Autodesk.Map.IM.Forms.Button();
            this.button3 = new Autodesk.Map.IM.Forms.Button();
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            // 
            // ConfirmBox
            // 
            this.ContainerName = "button1";
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button3);
            resources.ApplyResources(this, "$this");
        }

        #endregion
    }
}
