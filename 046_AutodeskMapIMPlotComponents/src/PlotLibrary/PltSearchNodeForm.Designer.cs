namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    partial class PltSearchNodeForm
    {
        private System.Windows.Forms.TextBox tbxSearchText;
        private System.Windows.Forms.Button btnSearchNext;
        private System.Windows.Forms.Button btnAbort;
        private System.Windows.Forms.Label lblSearchFor;
        private System.Windows.Forms.CheckBox cbxCaseSensitive;
        private System.Windows.Forms.CheckBox cbxBeginSearchOnTop;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltSearchNodeForm));
            this.tbxSearchText = new System.Windows.Forms.TextBox();
            this.btnSearchNext = new System.Windows.Forms.Button();
            this.btnAbort = new System.Windows.Forms.Button();
            this.lblSearchFor = new System.Windows.Forms.Label();
            this.cbxCaseSensitive = new System.Windows.Forms.CheckBox();
            this.cbxBeginSearchOnTop = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // tbxSearchText
            // 
            resources.ApplyResources(this.tbxSearchText, "tbxSearchText");
            this.tbxSearchText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbxSearchText.HideSelection = false;
            this.tbxSearchText.Name = "tbxSearchText";
            this.tbxSearchText.TextChanged += new System.EventHandler(this.HandleSearchTextChanged);
            // 
            // btnSearchNext
            // 
            resources.ApplyResources(this.btnSearchNext, "btnSearchNext");
            this.btnSearchNext.Name = "btnSearchNext";
            this.btnSearchNext.Click += new System.EventHandler(this.HandleSearchNextClick);
            // 
            // btnAbort
            // 
            resources.ApplyResources(this.btnAbort, "btnAbort");
            this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAbort.Name = "btnAbort";
            // 
            // lblSearchFor
            // 
            resources.ApplyResources(this.lblSearchFor, "lblSearchFor");
            this.lblSearchFor.Name = "lblSearchFor";
            // 
            // cbxCaseSensitive
            // 
            resources.ApplyResources(this.cbxCaseSensitive, "cbxCaseSensitive");
            this.cbxCaseSensitive.Name = "cbxCaseSensitive";
            // 
            // cbxBeginSearchOnTop
            // 
            resources.ApplyResources(this.cbxBeginSearchOnTop, "cbxBeginSearchOnTop");
            this.cbxBeginSearchOnTop.Name = "cbxBeginSearchOnTop";
            this.cbxBeginSearchOnTop.CheckedChanged += new System.EventHandler(this.HandleSearchOnTopChanged);
            // 
            // PltSearchNodeForm
            // 
            this.AcceptButton = this.btnSearchNext;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnAbort;
            this.Controls.Add(this.cbxBeginSearchOnTop);
            this.Controls.Add(this.cbxCaseSensitive);
            this.Controls.Add(this.btnAbort);
            this.Controls.Add(this.btnSearchNext);
            this.Controls.Add(this.tbxSearchText);
            this.Controls.Add(this.lblSearchFor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PltSearchNodeForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
