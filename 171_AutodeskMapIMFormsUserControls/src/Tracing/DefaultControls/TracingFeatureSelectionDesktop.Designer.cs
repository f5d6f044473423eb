namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    public partial class  TracingFeatureSelectionDesktop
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


        private void InitializeComponentImp(bool isThemeSupportable)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingFeatureSelectionDesktop));
            if (isThemeSupportable)
            {
                groupStartStopFeatures = new AcMapThemedControls.AcMapThemedGroupBox();
                tsBasic = new AcMapThemedControls.AcMapThemedToolStrip();
                tsAdvanced = new AcMapThemedControls.AcMapThemedToolStrip();
                collapsibleGroupBoxDesktop = new AcMapThemedControls.AcMapThemedCollapsibleGroupBox();
            }
            else
            {
                groupStartStopFeatures = new System.Windows.Forms.GroupBox();
                tsBasic = new System.Windows.Forms.ToolStrip();
                tsAdvanced = new System.Windows.Forms.ToolStrip();
                collapsibleGroupBoxDesktop = new CollapsibleGroupBox.CollapsibleGroupBoxDesktop();
            }
            lvStartStopFeatures = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            btnStartFeature = new System.Windows.Forms.ToolStripButton();
            btnStopFeature = new System.Windows.Forms.ToolStripButton();
            btnEndFeature = new System.Windows.Forms.ToolStripButton();
            btnZoom = new System.Windows.Forms.ToolStripButton();
            btnHighlight = new System.Windows.Forms.ToolStripButton();
            btnRemove = new System.Windows.Forms.ToolStripButton();
            groupStartStopFeatures.SuspendLayout();
            tsBasic.SuspendLayout();
            tsAdvanced.SuspendLayout();
            SuspendLayout();
            // 
            // groupStartStopFeatures
            // 
            groupStartStopFeatures.Controls.Add(lvStartStopFeatures);
            groupStartStopFeatures.Controls.Add(tsBasic);
            groupStartStopFeatures.Controls.Add(tsAdvanced);
            groupStartStopFeatures.Controls.Add(collapsibleGroupBoxDesktop);
            resources.ApplyResources(groupStartStopFeatures, "groupStartStopFeatures");
            groupStartStopFeatures.Name = "groupStartStopFeatures";
            groupStartStopFeatures.TabStop = false;
            // 
            // lvStartStopFeatures
            // 
            lvStartStopFeatures.AllowColumnReorder = true;
            resources.ApplyResources(lvStartStopFeatures, "lvStartStopFeatures");
            lvStartStopFeatures.AutoArrange = false;
            lvStartStopFeatures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1 });
            if (isThemeSupportable)
            {
                lvStartStopFeatures.BorderStyle = System.Windows.Forms.BorderStyle.None;
                lvStartStopFeatures.OwnerDraw = true;
            }
            lvStartStopFeatures.GridLines = true;
            lvStartStopFeatures.FullRowSelect = true;
            lvStartStopFeatures.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            lvStartStopFeatures.HideSelection = false;
            lvStartStopFeatures.Name = "lvStartStopFeatures";
            lvStartStopFeatures.ShowGroups = false;
            lvStartStopFeatures.UseCompatibleStateImageBehavior = false;
            lvStartStopFeatures.View = System.Windows.Forms.View.Tile;
            lvStartStopFeatures.DrawItem += lvStartStopFeatures_DrawItem;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(columnHeader1, "columnHeader1");
            // 
            // tsBasic
            // 
            resources.ApplyResources(tsBasic, "tsBasic");
            tsBasic.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            if (!isThemeSupportable)
            {
                tsBasic.Renderer = new AcMapThemedControls.AcMapToolStripNoBorderRenderer();
            }
            tsBasic.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnStartFeature, btnStopFeature, btnEndFeature });
            tsBasic.Name = "tsBasic";
            tsBasic.AutoSize = true;
            // 
            // btnStartFeature
            // 
            btnStartFeature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnStartFeature, "btnStartFeature");
            btnStartFeature.Name = "btnStartFeature";
            btnStartFeature.Click += btnStartFeature_Click;
            // 
            // btnStopFeature
            // 
            btnStopFeature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnStopFeature, "btnStopFeature");
            btnStopFeature.Name = "btnStopFeature";
            btnStopFeature.Click += btnStopFeature_Click;
            // 
            // btnEndFeature
            // 
            btnEndFeature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnEndFeature, "btnEndFeature");
            btnEndFeature.Name = "btnEndFeature";
            btnEndFeature.Click += btnEndFeature_Click;
            // 
            // tsAdvanced
            // 
            resources.ApplyResources(tsAdvanced, "tsAdvanced");
            tsAdvanced.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            if (!isThemeSupportable)
            {
                tsAdvanced.Renderer = new AcMapThemedControls.AcMapToolStripNoBorderRenderer();
            }
            tsAdvanced.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnZoom, btnHighlight, btnRemove });
            tsAdvanced.Name = "tsAdvanced";
            tsAdvanced.AutoSize = true;
            // 
            // btnZoom
            // 
            btnZoom.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            btnZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnZoom, "btnZoom");
            btnZoom.Name = "btnZoom";
            btnZoom.Click += btnZoom_Click;
            // 
            // btnHighlight
            // 
            btnHighlight.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            btnHighlight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnHighlight, "btnHighlight");
            btnHighlight.Name = "btnHighlight";
            btnHighlight.Click += btnHighlight_Click;
            // 
            // btnRemove
            // 
            btnRemove.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            btnRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnRemove, "btnRemove");
            btnRemove.Name = "btnRemove";
            btnRemove.Click += btnRemove_Click;
            // 
            // collapsibleGroupBoxDesktop
            // 
            resources.ApplyResources(collapsibleGroupBoxDesktop, "collapsibleGroupBoxDesktop");
            collapsibleGroupBoxDesktop.Name = "collapsibleGroupBoxDesktop";
            collapsibleGroupBoxDesktop.TabStop = false;
            // 
            // Add theme supported images
            AddImagesResources(isThemeSupportable);
            // 
            // TracingFeatureSelectionDesktop
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(groupStartStopFeatures);
            Name = "TracingFeatureSelectionDesktop";
            resources.ApplyResources(this, "$this");
            groupStartStopFeatures.ResumeLayout(false);
            tsBasic.ResumeLayout(false);
            tsBasic.PerformLayout();
            tsAdvanced.ResumeLayout(false);
            tsAdvanced.PerformLayout();
            ResumeLayout(false);
        }

        private void InitializeComponent(bool isThemeSupportable = false)
        {
            InitializeComponentImp(isThemeSupportable);
        }

        private System.Windows.Forms.GroupBox groupStartStopFeatures;
        private System.Windows.Forms.ListView lvStartStopFeatures;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStrip tsBasic;
        private System.Windows.Forms.ToolStripButton btnStartFeature;
        private System.Windows.Forms.ToolStripButton btnStopFeature;
        private System.Windows.Forms.ToolStripButton btnEndFeature;
        private System.Windows.Forms.ToolStrip tsAdvanced;
        private System.Windows.Forms.ToolStripButton btnRemove;
        private System.Windows.Forms.ToolStripButton btnHighlight;
        private System.Windows.Forms.ToolStripButton btnZoom;
        private CollapsibleGroupBox.CollapsibleGroupBoxDesktop collapsibleGroupBoxDesktop;
    }
}
