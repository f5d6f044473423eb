namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection
{
    partial class FeatureSelectionExplorerControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.featureExplorerUserControl = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl(this.IsThemeSupportable);
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // featureExplorerUserControl
            // 
            this.featureExplorerUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.featureExplorerUserControl.Controller = null;
            this.featureExplorerUserControl.Location = new System.Drawing.Point(3, 3);
            this.featureExplorerUserControl.Name = "featureExplorerUserControl";
            this.featureExplorerUserControl.ShowZoomOnClickButton = true;
            this.featureExplorerUserControl.Size = new System.Drawing.Size(344, 294);
            this.featureExplorerUserControl.TabIndex = 0;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.featureExplorerUserControl, 0, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(350, 300);
            this.tableLayoutPanel.TabIndex = 1;
            // 
            // FeatureSelectionExplorerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "FeatureSelectionExplorerControl";
            this.Size = new System.Drawing.Size(350, 300);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerUserControl featureExplorerUserControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    }
}
