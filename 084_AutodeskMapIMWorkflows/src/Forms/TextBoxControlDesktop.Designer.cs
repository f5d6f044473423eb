namespace Autodesk.Map.IM.Workflows.Forms
{
    partial class TextBoxControlDesktop
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ErrorProvider _errorProvider = new System.Windows.Forms.ErrorProvider();

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unregister();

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextBoxControlDesktop));
            this._lblTitle = new System.Windows.Forms.Label();
            this.textBoxValue = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblUnit = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblTitle
            // 
            resources.ApplyResources(this._lblTitle, "_lblTitle");
            this.tableLayoutPanel1.SetColumnSpan(this._lblTitle, 2);
            this._lblTitle.Name = "_lblTitle";
            // 
            // textBoxValue
            // 
            resources.ApplyResources(this.textBoxValue, "textBoxValue");
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxValue.TextChanged += new System.EventHandler(this.textBoxValue_TextChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.textBoxValue, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._lblTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblUnit, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            //lblUnit
            //
            resources.ApplyResources(this.lblUnit, "lblUnit");
            this.lblUnit.Name = "lblUnit";
            // 
            // TextBoxControlDesktop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TextBoxControlDesktop";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.TextBoxControlDesktop_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label _lblTitle;
        private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedTextBox textBoxValue;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private TextBoxData _data;
        private System.Windows.Forms.Label lblUnit;
    }
}
