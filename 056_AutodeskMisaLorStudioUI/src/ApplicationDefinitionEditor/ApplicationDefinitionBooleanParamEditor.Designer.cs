namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    partial class ApplicationDefinitionBooleanParamEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && widget != null)
            {
                widget.PropertyChanged -= widget_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionBooleanParamEditor));
            this.checkBox = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // checkBox
            // 
            resources.ApplyResources(this.checkBox, "checkBox");
            this.checkBox.Name = "checkBox";
            this.checkBox.UseVisualStyleBackColor = true;
            this.checkBox.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // ApplicationDefinitionBooleanParamEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox);
            this.Name = "ApplicationDefinitionBooleanParamEditor";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBox;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
