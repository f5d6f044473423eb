/*
 * Stacks ExpandablePage instances vertically inside an auto-scrolling panel that fills the
 * control, and keeps its own list of the pages added.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


namespace Autodesk.Map.Metadata.Common.UI
{
    // control to contain ExpandablePage
    public class ExpandableTabControl : UserControl
    {
        private List<ExpandablePage> _expandablePageList;
        public ExpandableTabControl()
        {
            InitializeComponent();
            _expandablePageList = new List<ExpandablePage>();
        }


        public void AddPage(ExpandablePage page)
        {
            //Persist the pages
            _expandablePageList.Add(page);

            // Docking every page to the top stacks them with no gaps, so a page that collapses
            // pulls the pages below it up. WinForms docks the last control in the collection
            // first, so each newly added page appears above the earlier ones.
            page.Dock = DockStyle.Top;  //order in the top
            _layoutPanel.Controls.Add(page);

        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        #endregion

        // the Panel including the expandablepages
        private Panel _layoutPanel;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._layoutPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
           
            // 
            // _layoutPanel
            // 
            this._layoutPanel.AutoScroll = true;
            this._layoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._layoutPanel.Location = new System.Drawing.Point(0, 0);
            this._layoutPanel.Name = "_layoutPanel";
            this._layoutPanel.Size = new System.Drawing.Size(419, 441);
            this._layoutPanel.TabIndex = 1;
            // 
            // ExpandableTabControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this._layoutPanel);
            this.Name = "ExpandableTabControl";
            this.Size = new System.Drawing.Size(419, 441);
            this.ResumeLayout(false);
        }
    }
}
