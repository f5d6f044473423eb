using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// A customizable control for selecting a template.
    /// </summary>
    public class PltSelectTemplateControl : UserControl, IPltUiControllable
    {
        /// <summary>
        /// Holds the unscaled size as set. The getter returns it unchanged, while the combo box
        /// gets it through SetControlSizeScaled together with currentScaleFactor.
        /// </summary>
        private Size logicalComboBoxSize;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private IContainer components;

        /// <summary>
        /// Necessary for the designer.
        /// </summary>
        /// <exclude/>
        private Label lblTemplateHeading;

        /// <summary>
        /// Combo box holding the templates.
        /// </summary>
        internal ComboBox cbxTemplates;

        /// <summary>
        /// Stays (1,1) until ScaleControl sees a real scale, e.g. 1.5 when the 96-DPI design is
        /// shown at 144 DPI.
        /// </summary>
        private SizeF currentScaleFactor = new SizeF(1, 1);

        /// <summary>
        /// Default constructor, that initializes the control.
        /// </summary>
        public PltSelectTemplateControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the size of the combo box for selecting the template.
        /// </summary>
        [Category("Appearance, Accessibility"), Description("The size of the combo box for the templates."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Size ComboBoxSize
        {
            get
            {
                return this.logicalComboBoxSize;
            }
            set
            {
                this.logicalComboBoxSize = value;
                // An empty size means no override, and the combo box keeps its size from
                // resources.
                if (!this.logicalComboBoxSize.IsEmpty)
                {
                    this.cbxTemplates.SetControlSizeScaled(this.logicalComboBoxSize, this.currentScaleFactor);
                }
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // A (1,1) pass is ignored so it cannot overwrite a factor stored earlier. A new
            // non-identity factor replaces the stored one; it is not multiplied in.
            if (factor.Height == 1 && factor.Width == 1)
            {
                return;
            }
            this.currentScaleFactor = factor;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        /// <exclude/>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// <exclude />
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltSelectTemplateControl));
            this.cbxTemplates = new System.Windows.Forms.ComboBox();
            this.lblTemplateHeading = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbxTemplates
            // 
            this.cbxTemplates.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTemplates.FormattingEnabled = true;
            resources.ApplyResources(this.cbxTemplates, "cbxTemplates");
            this.cbxTemplates.Name = "cbxTemplates";
            // 
            // lblTemplateHeading
            // 
            resources.ApplyResources(this.lblTemplateHeading, "lblTemplateHeading");
            this.lblTemplateHeading.Name = "lblTemplateHeading";
            // 
            // PltSelectTemplateControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblTemplateHeading);
            this.Controls.Add(this.cbxTemplates);
            this.Name = "PltSelectTemplateControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region IPltUiControllable Members

        /// <summary>
        /// Explicit members forward to the inherited Control members, so handlers added or removed
        /// through IPltUiControllable are the control's own Load and Resize handlers.
        /// </summary>
        event EventHandler IPltUiControllable.Load
        {
            add
            {
                this.Load += value;
            }

            remove
            {
                this.Load -= value;
            }
        }

        event EventHandler IPltUiControllable.Resize
        {
            add
            {
                this.Resize += value;
            }

            remove
            {
                this.Resize -= value;
            }
        }

        bool IPltUiControllable.IsDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }

        bool IPltUiControllable.IsHandleCreated
        {
            get
            {
                return this.IsHandleCreated;
            }
        }

        /// <summary>
        /// Setting Visible through the interface changes the control itself; no separate state is
        /// kept.
        /// </summary>
        bool IPltUiControllable.Visible
        {
            get
            {
                return this.Visible;
            }

            set
            {
                this.Visible = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Event argument for the event raised when a template has been selected.
    /// </summary>
    public class TemplateSelectedEventArgs : EventArgs
    {
        private IPlotTemplate selectedTemplate;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateSelectedEventArgs"/> class, associating it with a specified template.
        /// </summary>
        /// <param name="selectedTemplate">The newly selected template, or null if there is no selection.</param>
        public TemplateSelectedEventArgs(IPlotTemplate selectedTemplate)
        {
            // Null is allowed and means no template is selected.
            this.selectedTemplate = selectedTemplate;
        }

        /// <summary>
        /// Gets the newly selected template, or null if there is no selection.
        /// </summary>
        public IPlotTemplate Template
        {
            get
            {
                return this.selectedTemplate;
            }
        }
    }

    /// <summary>
    /// Event argument for the event raised while a template is being selected.
    /// </summary>
    public class TemplateSelectingEventArgs : CancelEventArgs
    {
        private IPlotTemplate selectedTemplate;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateSelectingEventArgs"/> class, associating it with a specified template.
        /// </summary>
        /// <param name="selectedTemplate">The newly selected template, or null if there is no selection.</param>
        public TemplateSelectingEventArgs(IPlotTemplate selectedTemplate)
            : base(false)
        {
            // base(false) starts Cancel as false; a handler sets it to true to ask that the
            // selection be cancelled.
            this.selectedTemplate = selectedTemplate;
        }

        /// <summary>
        /// Gets the newly selected template, or null if there is no selection.
        /// </summary>
        public IPlotTemplate SelectedTemplate
        {
            get
            {
                return this.selectedTemplate;
            }
        }
    }
}
