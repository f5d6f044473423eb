using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	// the desktop explorer works on the Windows Forms tree (016's Forms.TreeView is the web/desktop dialog control)
	using TreeView = System.Windows.Forms.TreeView;
	using TreeNode = System.Windows.Forms.TreeNode;
  partial class FeatureExplorerUserControl {
    /// <summary> 
    /// 必需的设计器变量。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region 组件设计器生成的代码
    /// <summary>
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent() {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureExplorerUserControl));
      contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
      treeViewFeatures = new IndustryModelTreeView();
      toolStripTop = CreateToolStrip();
      toolStripButtonZoomOnClick = new System.Windows.Forms.ToolStripButton();
      toolStripTop.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuStrip
      // 
      contextMenuStrip.Name = "contextMenuStrip";
      contextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
      this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
      this.contextMenuStrip.ImageScalingSize = this.GetPreferredImageSize();
      // 
      // treeViewFeatures
      // 
      this.treeViewFeatures.ContextMenuStrip = contextMenuStrip;
      resources.ApplyResources(this.treeViewFeatures, "treeViewFeatures");
      this.treeViewFeatures.HideSelection = false;
      this.treeViewFeatures.IsThemeSupportable = this.IsThemeSupportable;
      this.treeViewFeatures.Name = "treeViewFeatures";
      this.treeViewFeatures.ShowNodeToolTips = true;
      this.treeViewFeatures.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewFeatures_NodeMouseDoubleClick);
      this.treeViewFeatures.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFeatures_AfterSelect);
      this.treeViewFeatures.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewFeatures_NodeMouseClick);
      // 
      // toolStripTop
      // 
      this.toolStripTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.toolStripButtonZoomOnClick});
      resources.ApplyResources(this.toolStripTop, "toolStripTop");
      this.toolStripTop.Name = "toolStripTop";
      this.toolStripTop.ImageScalingSize = GetPreferredImageSize();
      this.toolStripTop.AutoSize = true;
      // 
      // toolStripButtonZoomOnClick
      // 
      this.toolStripButtonZoomOnClick.CheckOnClick = true;
      this.toolStripButtonZoomOnClick.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.toolStripButtonZoomOnClick, "toolStripButtonZoomOnClick");
      this.toolStripButtonZoomOnClick.Name = "toolStripButtonZoomOnClick";
      // 
      // this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.treeViewFeatures);
      this.Controls.Add(this.toolStripTop);
      this.Name = "FeatureExplorerUserControl";
      this.Load += new System.EventHandler(this.FeatureExplorerUserControl_Load);
      toolStripTop.ResumeLayout(false);
      toolStripTop.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    private IndustryModelTreeView treeViewFeatures;
    private System.Windows.Forms.ToolStrip toolStripTop;
    private System.Windows.Forms.ToolStripButton toolStripButtonZoomOnClick;
  }
}
