/*
 * A caption bar that takes its help namespace from SiteExplorer.HelpNamespace on its Load event.
 * Any value set earlier, such as the null the logon form's designer code assigns, is replaced once
 * the control loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Summary description for SiteCaptionBar.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class SiteCaptionBar : Autodesk.Gis.Forms.CaptionBar
    {
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing) 
                if (components != null)
                    components.Dispose();
            
			base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SiteCaptionBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SiteCaptionBar";
            this.Load += new System.EventHandler(this.SiteCaptionBar_Load);
            this.ResumeLayout(false);

        }

        public SiteCaptionBar()
        {
            InitializeComponent(); 
        }

        private void SiteCaptionBar_Load(object sender, System.EventArgs e)
        {
            // Load runs after the hosting form's constructor has run InitializeComponent, so this
            // assignment is the one that stays.
            this.HelpNamespace = SiteExplorer.HelpNamespace;
        }
     
    }
}
