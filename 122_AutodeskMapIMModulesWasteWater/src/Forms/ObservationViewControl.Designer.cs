using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class ObservationViewControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem miZoom;
        private System.Windows.Forms.ToolStripMenuItem miHighLight;
        private System.Windows.Forms.ToolStripMenuItem miOpenForm;
        private System.Windows.Forms.ToolStripMenuItem miDelete;
        private System.Windows.Forms.ToolStripMenuItem miFixDamage;

        private System.Windows.Forms.ToolTip toolTip;
        private PointObservationControl pointObservationControlCreateStart;
        private PointObservationControl pointObservationControlCreateEnd;
        private LateralObservationControl lateralObservationControlDemo;
        private LongitudinalObservationControl longitudinalObservationControlCreate;
        private LateralObservationControl lateralObservationControlCreate;
        private System.Windows.Forms.Label lblPosition;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObservationViewControl));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.miHighLight = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpenForm = new System.Windows.Forms.ToolStripMenuItem();
            this.miDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.miFixDamage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblPosition = new System.Windows.Forms.Label();
            this.lateralObservationControlCreate = new Autodesk.Map.IM.Modules.WasteWater.Forms.LateralObservationControl();
            this.longitudinalObservationControlCreate = new Autodesk.Map.IM.Modules.WasteWater.Forms.LongitudinalObservationControl();
            this.lateralObservationControlDemo = new Autodesk.Map.IM.Modules.WasteWater.Forms.LateralObservationControl();
            this.pointObservationControlCreateStart = new Autodesk.Map.IM.Modules.WasteWater.Forms.PointObservationControl();
            this.pointObservationControlCreateEnd = new Autodesk.Map.IM.Modules.WasteWater.Forms.PointObservationControl();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miZoom,
            this.miHighLight,
            this.miOpenForm,
            this.miDelete,
            this.miFixDamage});
            this.contextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // miZoom
            // 
            this.miZoom.Name = "miZoom";
            resources.ApplyResources(this.miZoom, "miZoom");
            // 
            // miHighLight
            // 
            this.miHighLight.Name = "miHighLight";
            resources.ApplyResources(this.miHighLight, "miHighLight");
            // 
            // miOpenForm
            // 
            this.miOpenForm.Name = "miOpenForm";
            resources.ApplyResources(this.miOpenForm, "miOpenForm");
            // 
            // miDelete
            // 
            this.miDelete.Name = "miDelete";
            resources.ApplyResources(this.miDelete, "miDelete");
            // 
            // miFixDamage
            // 
            this.miFixDamage.Name = "miFixDamage";
            resources.ApplyResources(this.miFixDamage, "miFixDamage");
            // 
            // lblPosition
            // 
            resources.ApplyResources(this.lblPosition, "lblPosition");
            this.lblPosition.Name = "lblPosition";
            // 
            // lateralObservationControlCreate
            // 
            resources.ApplyResources(this.lateralObservationControlCreate, "lateralObservationControlCreate");
            this.lateralObservationControlCreate.Name = "lateralObservationControlCreate";
            // 
            // longitudinalObservationControlCreate
            // 
            this.longitudinalObservationControlCreate.Active = false;
            resources.ApplyResources(this.longitudinalObservationControlCreate, "longitudinalObservationControlCreate");
            this.longitudinalObservationControlCreate.Name = "longitudinalObservationControlCreate";
            // 
            // lateralObservationControlDemo
            // 
            resources.ApplyResources(this.lateralObservationControlDemo, "lateralObservationControlDemo");
            this.lateralObservationControlDemo.Name = "lateralObservationControlDemo";
            // 
            // pointObservationControlCreateStart
            // 
            resources.ApplyResources(this.pointObservationControlCreateStart, "pointObservationControlCreateStart");
            this.pointObservationControlCreateStart.Name = "pointObservationControlCreateStart";
            // 
            // pointObservationControlCreateEnd
            // 
            resources.ApplyResources(this.pointObservationControlCreateEnd, "pointObservationControlCreateEnd");
            this.pointObservationControlCreateEnd.Name = "pointObservationControlCreateEnd";
            // 
            // ObservationViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lateralObservationControlCreate);
            this.Controls.Add(this.lblPosition);
            this.Controls.Add(this.longitudinalObservationControlCreate);
            this.Controls.Add(this.lateralObservationControlDemo);
            this.Controls.Add(this.pointObservationControlCreateStart);
            this.Controls.Add(this.pointObservationControlCreateEnd);
            this.DoubleBuffered = true;
            this.Name = "ObservationViewControl";
            this.Load += new System.EventHandler(this.ObservationViewControl_Load);
            this.Resize += new System.EventHandler(this.ObservationViewControl_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ObservationViewControl_Paint);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
