namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms
{
    partial class TraceDesktop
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TraceDesktop));
            this.lblPhaseToTrace = new System.Windows.Forms.Label();
            this.lblDirectionToTrace = new System.Windows.Forms.Label();
            this.cbxPhasesToTrace = new System.Windows.Forms.ComboBox();
            this.cbxDirections = new System.Windows.Forms.ComboBox();
            this.checkIncludeStopFeatures = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcmapThemedCheckBox();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.groupTrace = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
            this.groupTrace.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPhaseToTrace
            // 
            resources.ApplyResources(this.lblPhaseToTrace, "lblPhaseToTrace");
            this.lblPhaseToTrace.AutoEllipsis = true;
            this.lblPhaseToTrace.Name = "lblPhaseToTrace";
            // 
            // lblDirectionToTrace
            // 
            resources.ApplyResources(this.lblDirectionToTrace, "lblDirectionToTrace");
            this.lblDirectionToTrace.AutoEllipsis = true;
            this.lblDirectionToTrace.Name = "lblDirectionToTrace";
            // 
            // cbxPhasesToTrace
            // 
            resources.ApplyResources(this.cbxPhasesToTrace, "cbxPhasesToTrace");
            this.cbxPhasesToTrace.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor;
            this.cbxPhasesToTrace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPhasesToTrace.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxPhasesToTrace.FormattingEnabled = true;
            this.cbxPhasesToTrace.Name = "cbxPhasesToTrace";
            this.cbxPhasesToTrace.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbx_DrawItem);
            this.cbxPhasesToTrace.SelectedIndexChanged += new System.EventHandler(this.cbxPhasesToTrace_SelectedIndexChanged);
            // 
            // cbxDirections
            // 
            resources.ApplyResources(this.cbxDirections, "cbxDirections");
            this.cbxDirections.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor;
            this.cbxDirections.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDirections.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxDirections.FormattingEnabled = true;
            this.cbxDirections.Name = "cbxDirections";
            this.cbxDirections.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbx_DrawItem);
            this.cbxDirections.SelectedIndexChanged += new System.EventHandler(this.cbxDirections_SelectedIndexChanged);
            // 
            // checkIncludeStopFeatures
            // 
            resources.ApplyResources(this.checkIncludeStopFeatures, "checkIncludeStopFeatures");
            this.checkIncludeStopFeatures.AutoEllipsis = true;
            this.checkIncludeStopFeatures.Name = "checkIncludeStopFeatures";
            this.checkIncludeStopFeatures.UseVisualStyleBackColor = true;
            this.checkIncludeStopFeatures.CheckedChanged += new System.EventHandler(this.checkIncludeStopFeatures_CheckedChanged);
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "start.ico");
            this.imgList.Images.SetKeyName(1, "stop.ico");
            // 
            // groupTrace
            // 
            this.groupTrace.Controls.Add(this.lblPhaseToTrace);
            this.groupTrace.Controls.Add(this.cbxPhasesToTrace);
            this.groupTrace.Controls.Add(this.lblDirectionToTrace);
            this.groupTrace.Controls.Add(this.checkIncludeStopFeatures);
            this.groupTrace.Controls.Add(this.cbxDirections);
            resources.ApplyResources(this.groupTrace, "groupTrace");
            this.groupTrace.MinimumSize = new System.Drawing.Size(0, 153);
            this.groupTrace.Name = "groupTrace";
            this.groupTrace.TabStop = false;
            // 
            // TraceDesktop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupTrace);
            this.MaximumSize = new System.Drawing.Size(0, 169);
            this.MinimumSize = new System.Drawing.Size(152, 169);
            this.Name = "TraceDesktop";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.TraceDesktop_Load);
            this.groupTrace.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblPhaseToTrace;
        private System.Windows.Forms.Label lblDirectionToTrace;
        private System.Windows.Forms.ComboBox cbxPhasesToTrace;
        private System.Windows.Forms.ComboBox cbxDirections;
        private System.Windows.Forms.CheckBox checkIncludeStopFeatures;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.GroupBox groupTrace;
    }
}
