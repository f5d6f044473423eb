namespace Autodesk.Gis.UI.StyleEditor
{
    partial class GeometrySwitcher
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometrySwitcher));
            this.groupBoxEditors = new System.Windows.Forms.GroupBox();
            this.panelEditors = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.radioButtonPolygon = new System.Windows.Forms.RadioButton();
            this.radioButtonLine = new System.Windows.Forms.RadioButton();
            this.radioButtonPoint = new System.Windows.Forms.RadioButton();
            this.labelTypes = new System.Windows.Forms.Label();
            this.groupBoxEditors.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxEditors
            // 
            resources.ApplyResources(this.groupBoxEditors, "groupBoxEditors");
            this.groupBoxEditors.Controls.Add(this.panelEditors);
            this.groupBoxEditors.Controls.Add(this.panelButtons);
            this.groupBoxEditors.Name = "groupBoxEditors";
            this.groupBoxEditors.TabStop = false;
            // 
            // panelEditors
            // 
            resources.ApplyResources(this.panelEditors, "panelEditors");
            this.panelEditors.Name = "panelEditors";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.radioButtonPolygon);
            this.panelButtons.Controls.Add(this.radioButtonLine);
            this.panelButtons.Controls.Add(this.radioButtonPoint);
            this.panelButtons.Controls.Add(this.labelTypes);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // radioButtonPolygon
            // 
            resources.ApplyResources(this.radioButtonPolygon, "radioButtonPolygon");
            this.radioButtonPolygon.Name = "radioButtonPolygon";
            this.radioButtonPolygon.TabStop = true;
            this.radioButtonPolygon.UseVisualStyleBackColor = true;
            this.radioButtonPolygon.Click += new System.EventHandler(this.radioButtonPolygon_Click);
            // 
            // radioButtonLine
            // 
            resources.ApplyResources(this.radioButtonLine, "radioButtonLine");
            this.radioButtonLine.Name = "radioButtonLine";
            this.radioButtonLine.TabStop = true;
            this.radioButtonLine.UseVisualStyleBackColor = true;
            this.radioButtonLine.Click += new System.EventHandler(this.radioButtonLine_Click);
            // 
            // radioButtonPoint
            // 
            resources.ApplyResources(this.radioButtonPoint, "radioButtonPoint");
            this.radioButtonPoint.Name = "radioButtonPoint";
            this.radioButtonPoint.TabStop = true;
            this.radioButtonPoint.UseVisualStyleBackColor = true;
            this.radioButtonPoint.Click += new System.EventHandler(this.radioButtonPoint_Click);
            // 
            // labelTypes
            // 
            resources.ApplyResources(this.labelTypes, "labelTypes");
            this.labelTypes.Name = "labelTypes";
            // 
            // GeometrySwitcher
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBoxEditors);
            this.MinimumSize = new System.Drawing.Size(320, 0);
            this.Name = "GeometrySwitcher";
            this.groupBoxEditors.ResumeLayout(false);
            this.groupBoxEditors.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxEditors;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Label labelTypes;
        private System.Windows.Forms.Panel panelEditors;
        private System.Windows.Forms.RadioButton radioButtonPolygon;
        private System.Windows.Forms.RadioButton radioButtonLine;
        private System.Windows.Forms.RadioButton radioButtonPoint;

    }
}
