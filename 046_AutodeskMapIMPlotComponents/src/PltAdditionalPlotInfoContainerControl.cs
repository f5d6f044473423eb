/*
 * Hosts a PltAdditionalPlotInfoControl in the content area of an expandable panel whose title area
 * holds a separator line. The designer code builds both parts, then the constructor sets the
 * expander images. The inner control, the expanded state and the input width are exposed as
 * pass-through properties. The IPltUiControllable members are implemented explicitly and forward
 * to this UserControl's own events and properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// A control, that wraps a <see cref="PltAdditionalPlotInfoControl"/> inside an expandable panel.
    /// </summary>
    public class PltAdditionalPlotInfoContainerControl : UserControl, IPltUiControllable
    {
        private System.ComponentModel.IContainer components;
        private PltAdditionalPlotInfoControl additionalPlotInfoControl;
        private PltSeparatorLine pltSeparatorLine1;
        /// <summary>
        /// Internal so other types in the assembly can reach the panel directly; its PanelContent
        /// holds the info control and its PanelTitle the separator.
        /// </summary>
        internal Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel expandablePanel;

        /// <summary>
        /// Creates a new basic plot info container control.
        /// </summary>
        public PltAdditionalPlotInfoContainerControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the panel is only created there.
            this.expandablePanel.ExpandImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ExpanderExpand;
            this.expandablePanel.CollapseImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ExpanderCollapse;
        }

        /// <summary>
        /// Returns the <see cref="PltAdditionalPlotInfoControl"/> wrapped by this instance.
        /// </summary>
        /// <value>The additional plot info control.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PltAdditionalPlotInfoControl AdditionalPlotInfoControl
        {
            get { return this.additionalPlotInfoControl; }
        }

        /// <summary>
        /// Gets or sets the expanded state.
        /// </summary>
        /// <value><c>true</c> if expanded; otherwise, <c>false</c>.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Expanded
        {
            get { return this.expandablePanel.Expanded; }
            set { this.expandablePanel.Expanded = value; }
        }

        /// <summary>
        /// Gets or sets the size of the input control (e.g. text boxes).
        /// </summary>
        /// <value>The size of the input control.</value>
        public System.Drawing.Size InputControlsWidth
        {
            // Despite the name, this is a full Size, handed straight to the inner control; the
            // designer starts it at 130 by 20.
            get { return this.AdditionalPlotInfoControl.InputControlsWidth; }
            set { this.AdditionalPlotInfoControl.InputControlsWidth = value; }
        }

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

        /// <summary>
        /// Layout is suspended on the content, title, panel and this control before setup, and
        /// resumed in the same order afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltAdditionalPlotInfoContainerControl));
            this.expandablePanel = new Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel();
            this.additionalPlotInfoControl = new PltAdditionalPlotInfoControl();
            this.pltSeparatorLine1 = new PltSeparatorLine();
            this.expandablePanel.PanelContent.SuspendLayout();
            this.expandablePanel.PanelTitle.SuspendLayout();
            this.expandablePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // expandablePanel
            // 
            resources.ApplyResources(this.expandablePanel, "expandablePanel");
            this.expandablePanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.expandablePanel.Name = "expandablePanel";
            // 
            // expandablePanel.PanelContent
            // 
            resources.ApplyResources(this.expandablePanel.PanelContent, "expandablePanel.PanelContent");
            this.expandablePanel.PanelContent.Controls.Add(this.additionalPlotInfoControl);
            this.expandablePanel.PanelContent.Name = "PanelContent";
            // 
            // expandablePanel.PanelTitle
            // 
            resources.ApplyResources(this.expandablePanel.PanelTitle, "expandablePanel.PanelTitle");
            this.expandablePanel.PanelTitle.Controls.Add(this.pltSeparatorLine1);
            this.expandablePanel.PanelTitle.Name = "PanelTitle";
            // 
            // additionalPlotInfoControl
            // 
            resources.ApplyResources(this.additionalPlotInfoControl, "additionalPlotInfoControl");
            this.additionalPlotInfoControl.InputControlsWidth = new System.Drawing.Size(130, 20);
            this.additionalPlotInfoControl.Name = "additionalPlotInfoControl";
            // 
            // pltSeparatorLine1
            // 
            resources.ApplyResources(this.pltSeparatorLine1, "pltSeparatorLine1");
            this.pltSeparatorLine1.HeadingLineVisible = true;
            this.pltSeparatorLine1.LineColor = System.Drawing.SystemColors.ActiveBorder;
            this.pltSeparatorLine1.Name = "pltSeparatorLine1";
            // 
            // PltAdditionalPlotInfoContainerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.expandablePanel);
            this.Name = "PltAdditionalPlotInfoContainerControl";
            this.expandablePanel.PanelContent.ResumeLayout(false);
            this.expandablePanel.PanelContent.PerformLayout();
            this.expandablePanel.PanelTitle.ResumeLayout(false);
            this.expandablePanel.PanelTitle.PerformLayout();
            this.expandablePanel.ResumeLayout(false);
            this.expandablePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region IPltUiControllable Members

        /// <summary>
        /// Handlers added through the interface are attached to the control's own Load event, so
        /// they fire on the normal WinForms load.
        /// </summary>
        event EventHandler IPltUiControllable.Load
        {
            add { this.Load += value; }
            remove { this.Load -= value; }
        }

        event EventHandler IPltUiControllable.Resize
        {
            add { this.Resize += value; }
            remove { this.Resize -= value; }
        }


        /// <summary>
        /// Reads go straight to the Control members of the same name.
        /// </summary>
        bool IPltUiControllable.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        bool IPltUiControllable.IsHandleCreated
        {
            get { return this.IsHandleCreated; }
        }

        bool IPltUiControllable.Visible
        {
            get { return this.Visible; }
            // Setting this shows or hides the whole container, panel and inner control included.
            set { this.Visible = value; }
        }

        #endregion
    }
}
