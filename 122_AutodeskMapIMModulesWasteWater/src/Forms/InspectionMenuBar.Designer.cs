using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    public class InspectionMenuBar : UserControl
    {
        private IContainer components;
        internal CheckBox ButtonPin;
        internal MenuStrip menuStrip;
        internal ToolStripMenuItem sectionToolStripMenuItem;
        internal ToolStripMenuItem damageToolStripMenuItem;
        internal ToolStripMenuItem videoToolStripMenuItem;
        internal ToolStripMenuItem helpToolStripMenuItem;
        internal ToolStripMenuItem miOpenReport;
        internal ToolStripMenuItem miCreatePointDamage;
        internal ToolStripSeparator toolStripSeparator1;
        internal ToolStripMenuItem miAutoZoom;
        internal ToolStripMenuItem miAutoHighlight;
        internal ToolStripMenuItem miCreateLateralDamage;
        internal ToolStripMenuItem miCreateLongitudinalDamage;
        private ToolStripSeparator toolStripSeparator2;
        internal ToolStripMenuItem miPlayPause;
        internal ToolStripMenuItem miStop;
        internal ToolStripMenuItem miFastForward;
        internal ToolStripMenuItem miRewind;
        private ToolStripSeparator toolStripSeparator3;
        internal ToolStripMenuItem miNext;
        internal ToolStripMenuItem miPrevious;
        internal ToolTip toolTip;

        public InspectionMenuBar()
        {
            InitializeComponent();
            this.InitMenuBarImages();
           this.ButtonPin.MouseEnter += new EventHandler(this.ButtonPin_MouseEnter);
        }
        #region Private methods
        private void InitMenuBarImages()
        {
            this.ButtonPin.Image = IconAsImage.ButtonDock;
            this.menuStrip.BackgroundImage = IconAsImage.Empty;
        }
        #endregion
  
        private void ButtonPin_MouseEnter(object sender, EventArgs e)
        {
            this.toolTip.RemoveAll();
            this.toolTip.SetToolTip(this.ButtonPin,Resources.TooltipInspectionEditorFormDockInOut);
        }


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionMenuBar));
            this.ButtonPin = new System.Windows.Forms.CheckBox();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.sectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpenReport = new System.Windows.Forms.ToolStripMenuItem();
            this.damageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miCreatePointDamage = new System.Windows.Forms.ToolStripMenuItem();
            this.miCreateLateralDamage = new System.Windows.Forms.ToolStripMenuItem();
            this.miCreateLongitudinalDamage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miAutoZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.miAutoHighlight = new System.Windows.Forms.ToolStripMenuItem();
            this.videoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miPlayPause = new System.Windows.Forms.ToolStripMenuItem();
            this.miStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miFastForward = new System.Windows.Forms.ToolStripMenuItem();
            this.miRewind = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.miNext = new System.Windows.Forms.ToolStripMenuItem();
            this.miPrevious = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonPin
            // 
            resources.ApplyResources(this.ButtonPin, "ButtonPin");
            this.ButtonPin.BackColor = System.Drawing.SystemColors.Control;
            this.ButtonPin.Checked = true;
            this.ButtonPin.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ButtonPin.Name = "ButtonPin";
            this.ButtonPin.UseVisualStyleBackColor = false;
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sectionToolStripMenuItem,
            this.damageToolStripMenuItem,
            this.videoToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip.Name = "menuStrip";
            // 
            // sectionToolStripMenuItem
            // 
            this.sectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miOpenReport});
            this.sectionToolStripMenuItem.Name = "sectionToolStripMenuItem";
            resources.ApplyResources(this.sectionToolStripMenuItem, "sectionToolStripMenuItem");
            // 
            // miOpenReport
            // 
            this.miOpenReport.Name = "miOpenReport";
            resources.ApplyResources(this.miOpenReport, "miOpenReport");
            // 
            // damageToolStripMenuItem
            // 
            this.damageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreatePointDamage,
            this.miCreateLateralDamage,
            this.miCreateLongitudinalDamage,
            this.toolStripSeparator1,
            this.miAutoZoom,
            this.miAutoHighlight});
            this.damageToolStripMenuItem.Name = "damageToolStripMenuItem";
            resources.ApplyResources(this.damageToolStripMenuItem, "damageToolStripMenuItem");
            // 
            // miCreatePointDamage
            // 
            resources.ApplyResources(this.miCreatePointDamage, "miCreatePointDamage");
            this.miCreatePointDamage.Name = "miCreatePointDamage";
            // 
            // miCreateLateralDamage
            // 
            resources.ApplyResources(this.miCreateLateralDamage, "miCreateLateralDamage");
            this.miCreateLateralDamage.Name = "miCreateLateralDamage";
            // 
            // miCreateLongitudinalDamage
            // 
            resources.ApplyResources(this.miCreateLongitudinalDamage, "miCreateLongitudinalDamage");
            this.miCreateLongitudinalDamage.Name = "miCreateLongitudinalDamage";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // miAutoZoom
            // 
            this.miAutoZoom.CheckOnClick = true;
            this.miAutoZoom.Name = "miAutoZoom";
            resources.ApplyResources(this.miAutoZoom, "miAutoZoom");
            // 
            // miAutoHighlight
            // 
            this.miAutoHighlight.CheckOnClick = true;
            this.miAutoHighlight.Name = "miAutoHighlight";
            resources.ApplyResources(this.miAutoHighlight, "miAutoHighlight");
            // 
            // videoToolStripMenuItem
            // 
            this.videoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miPlayPause,
            this.miStop,
            this.toolStripSeparator2,
            this.miFastForward,
            this.miRewind,
            this.toolStripSeparator3,
            this.miNext,
            this.miPrevious});
            this.videoToolStripMenuItem.Name = "videoToolStripMenuItem";
            resources.ApplyResources(this.videoToolStripMenuItem, "videoToolStripMenuItem");
            // 
            // miPlayPause
            // 
            this.miPlayPause.Name = "miPlayPause";
            resources.ApplyResources(this.miPlayPause, "miPlayPause");
            // 
            // miStop
            // 
            this.miStop.Name = "miStop";
            resources.ApplyResources(this.miStop, "miStop");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // miFastForward
            // 
            this.miFastForward.Name = "miFastForward";
            resources.ApplyResources(this.miFastForward, "miFastForward");
            // 
            // miRewind
            // 
            this.miRewind.Name = "miRewind";
            resources.ApplyResources(this.miRewind, "miRewind");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // miNext
            // 
            this.miNext.Name = "miNext";
            resources.ApplyResources(this.miNext, "miNext");
            // 
            // miPrevious
            // 
            this.miPrevious.Name = "miPrevious";
            resources.ApplyResources(this.miPrevious, "miPrevious");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // InspectionMenuBar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ButtonPin);
            this.Controls.Add(this.menuStrip);
            this.Name = "InspectionMenuBar";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
