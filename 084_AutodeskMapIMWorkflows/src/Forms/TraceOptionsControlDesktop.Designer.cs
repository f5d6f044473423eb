using System.ComponentModel;

namespace Autodesk.Map.IM.Workflows.Forms
{
    partial class TraceOptionsControlDesktop
    {
        private IContainer components = null;

        private System.Windows.Forms.Label lblTracingTemplate;
        private System.Windows.Forms.Label lblDirectionToTrace;
        private System.Windows.Forms.ComboBox cbxTracingTemplate;
        private System.Windows.Forms.ComboBox cbxDirections;
        private System.Windows.Forms.CheckBox checkIncludeStopFeatures;
        private System.Windows.Forms.GroupBox groupTrace;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceOptionsControlDesktop));
            this.lblTracingTemplate = new System.Windows.Forms.Label();
            this.lblDirectionToTrace = new System.Windows.Forms.Label();
            this.cbxTracingTemplate = new System.Windows.Forms.ComboBox();
            this.cbxDirections = new System.Windows.Forms.ComboBox();
            this.checkIncludeStopFeatures = new System.Windows.Forms.CheckBox();
            this.groupTrace = new System.Windows.Forms.GroupBox();
            this.groupTrace.SuspendLayout();
            this.SuspendLayout();

            //
            // lblTracingTemplate
            //
            resources.ApplyResources(this.lblTracingTemplate, "lblTracingTemplate");
            this.lblTracingTemplate.Name = "lblTracingTemplate";
            //
            // lblDirectionToTrace
            //
            resources.ApplyResources(this.lblDirectionToTrace, "lblDirectionToTrace");
            this.lblDirectionToTrace.Name = "lblDirectionToTrace";
            //
            // cbxTracingTemplate
            //
            resources.ApplyResources(this.cbxTracingTemplate, "cbxTracingTemplate");
            this.cbxTracingTemplate.DisplayMember = "Name";       
            this.cbxTracingTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTracingTemplate.FormattingEnabled = true;
            this.cbxTracingTemplate.Name = "cbxTracingTemplate";
            //
            // cbxDirections
            //
            resources.ApplyResources(this.cbxDirections, "cbxDirections");
            this.cbxDirections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDirections.FormattingEnabled = true;
            this.cbxDirections.Name = "cbxDirections";
            //
            // checkIncludeStopFeatures
            //
            resources.ApplyResources(this.checkIncludeStopFeatures, "checkIncludeStopFeatures");
            this.checkIncludeStopFeatures.Name = "checkIncludeStopFeatures";
            this.checkIncludeStopFeatures.UseVisualStyleBackColor = true;
            //
            // groupTrace
            //            
            resources.ApplyResources(this.groupTrace, "groupTrace");
            this.groupTrace.Controls.Add(this.lblTracingTemplate);
            this.groupTrace.Controls.Add(this.cbxTracingTemplate);
            this.groupTrace.Controls.Add(this.lblDirectionToTrace);
            this.groupTrace.Controls.Add(this.checkIncludeStopFeatures);
            this.groupTrace.Controls.Add(this.cbxDirections);
            this.groupTrace.Name = "groupTrace";
            this.groupTrace.TabStop = false;
            //
            // TraceOptionsControlDesktop
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupTrace);
            this.Name = "TraceOptionsControlDesktop";
            this.Load += new System.EventHandler(this.TraceDesktop_Load);
            this.groupTrace.ResumeLayout(false);
            this.groupTrace.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
