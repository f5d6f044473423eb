using System;
using System.ComponentModel;
using Autodesk.Map.IM.Modules.WasteWater.API;
using System.Windows.Forms;
using Autodesk.Map.IM.Modules.WasteWater.Forms;
using Autodesk.Map.IM.Map;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class SideViewControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem miZoom;
        private ToolStripMenuItem miOpenForm;
        private ToolStripMenuItem miDelete;
        private ToolStripMenuItem miFixDamage;
        private ToolStripMenuItem mihighLight;
        private SideViewArrowControl sideViewArrowControl1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.refreshTimer.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SideViewControl));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.mihighLight = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpenForm = new System.Windows.Forms.ToolStripMenuItem();
            this.miDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.miFixDamage = new System.Windows.Forms.ToolStripMenuItem();
            this.sideViewArrowControl1 = new SideViewArrowControl();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miZoom,
            this.mihighLight,
            this.miOpenForm,
            this.miDelete,
            this.miFixDamage});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // miZoom
            // 
            this.miZoom.Name = "miZoom";
            resources.ApplyResources(this.miZoom, "miZoom");
            // 
            // mihighLight
            // 
            this.mihighLight.Name = "mihighLight";
            resources.ApplyResources(this.mihighLight, "mihighLight");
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
            // sideViewArrowControl1
            // 
            resources.ApplyResources(this.sideViewArrowControl1, "sideViewArrowControl1");
            this.sideViewArrowControl1.Name = "sideViewArrowControl1";
            this.sideViewArrowControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sideViewArrowControl1_MouseDown);
            this.sideViewArrowControl1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.sideViewArrowControl1_MouseMove);
            this.sideViewArrowControl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sideViewArrowControl1_MouseUp);
            // 
            // SideViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.sideViewArrowControl1);
            this.DoubleBuffered = true;
            this.Name = "SideViewControl";
            this.Load += new System.EventHandler(this.SideViewControl_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
   
    }
}
