using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// This class displays MapOptions for WebLayout. User can set different options to his preference.
    /// </summary>
    partial class MapOptionFormWeb
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Autodesk.Map.IM.Forms.CheckBox chkVicinity;
        private Autodesk.Map.IM.Forms.TextBox txtVicinity;
        private Autodesk.Map.IM.Map.ZoomFactorControlWeb zoomFactorControlWeb1;
        private Autodesk.Map.IM.Forms.CheckBox chkWebSnap;
        private Autodesk.Map.IM.Forms.TextBox txtSnapRadius;
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapOptionFormWeb));
            this.chkVicinity = new Autodesk.Map.IM.Forms.CheckBox();
            this.txtVicinity = new Autodesk.Map.IM.Forms.TextBox();
            this.zoomFactorControlWeb1 = new Autodesk.Map.IM.Map.ZoomFactorControlWeb();
            this.chkWebSnap = new Autodesk.Map.IM.Forms.CheckBox();
            this.txtSnapRadius = new Autodesk.Map.IM.Forms.TextBox();
            this.SuspendLayout();
            // 
            // chkVicinity
            // 
            resources.ApplyResources(this.chkVicinity, "chkVicinity");
            this.chkVicinity.Name = "chkVicinity";
            this.chkVicinity.Click += new System.EventHandler(this.chkVicinity_Click);
            // 
            // txtVicinity
            // 
            resources.ApplyResources(this.txtVicinity, "txtVicinity");
            this.txtVicinity.Name = "txtVicinity";
            // 
            // zoomFactorControlWeb1
            // 
            resources.ApplyResources(this.zoomFactorControlWeb1, "zoomFactorControlWeb1");
            this.zoomFactorControlWeb1.ContainerName = null;
            this.zoomFactorControlWeb1.LengthUnitText = "";
            this.zoomFactorControlWeb1.MagnificationFactor = 0D;
            this.zoomFactorControlWeb1.Name = "zoomFactorControlWeb1";
            this.zoomFactorControlWeb1.Title = "";
            this.zoomFactorControlWeb1.ZoomPointHeight = ((decimal)(0M));
            this.zoomFactorControlWeb1.ZoomPointWidth = ((decimal)(0M));
            // 
            // chkWebSnap
            // 
            resources.ApplyResources(this.chkWebSnap, "chkWebSnap");
            this.chkWebSnap.Name = "chkWebSnap";
            this.chkWebSnap.Click += new System.EventHandler(this.chkWebSnap_Click);
            // 
            // txtSnapRadius
            // 
            resources.ApplyResources(this.txtSnapRadius, "txtSnapRadius");
            this.txtSnapRadius.Name = "txtSnapRadius";
            // 
            // MapOptionFormWeb
            // 
            resources.ApplyResources(this, "$this");

            this.Controls.Add(this.txtSnapRadius);
            this.Controls.Add(this.chkWebSnap);
            this.Controls.Add(this.zoomFactorControlWeb1);
            this.Controls.Add(this.txtVicinity);
            this.Controls.Add(this.chkVicinity);
            this.Name = "MapOptionFormWeb";
            this.Unload += new Autodesk.Map.IM.Forms.Events.CancelEventHandler(this.MapOptionFormWeb_Unload);
            this.Load += new System.EventHandler(this.MapOptionFormWeb_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

    }
}
