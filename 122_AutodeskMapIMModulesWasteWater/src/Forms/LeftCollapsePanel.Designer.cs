using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    public class LeftCollapsePanel : UserControl
    {

        private IContainer components;
        internal Button btnExpand;
        internal Label LabelCaption;

        public LeftCollapsePanel()
        {
            InitializeComponent();
            this.btnExpand.Image= Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReSizeImageUnderHiPPI(IconAsImage.ExpanderExpand);
        }

        private void LabelCaption_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            g.TranslateTransform(this.LabelCaption.Width, 0);

            g.RotateTransform(90);


            Brush brush = Brushes.White;

            g.DrawString(Resources.LeftCollapsePanelText, this.LabelCaption.Font, brush, 0, 0);

            g.ResetTransform();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeftCollapsePanel));
            this.btnExpand = new System.Windows.Forms.Button();
            this.LabelCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnExpand
            // 
            this.btnExpand.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            resources.ApplyResources(this.btnExpand, "btnExpand");
            this.btnExpand.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            this.btnExpand.FlatAppearance.BorderSize = 0;
            this.btnExpand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            this.btnExpand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.TabStop = false;
            this.btnExpand.UseVisualStyleBackColor = false;
            // 
            // LabelCaption
            // 
            this.LabelCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            resources.ApplyResources(this.LabelCaption, "LabelCaption");
            this.LabelCaption.ForeColor = System.Drawing.SystemColors.Window;
            this.LabelCaption.Name = "LabelCaption";
            this.LabelCaption.Paint += new System.Windows.Forms.PaintEventHandler(this.LabelCaption_Paint);
            // 
            // LeftCollapsePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.LabelCaption);
            this.Controls.Add(this.btnExpand);
            this.Name = "LeftCollapsePanel";
            this.ResumeLayout(false);

        }
    }
}
