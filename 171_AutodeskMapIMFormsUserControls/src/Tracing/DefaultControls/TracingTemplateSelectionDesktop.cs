using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using System.Drawing;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    using ComboBox = System.Windows.Forms.ComboBox;
    /// <summary>
    /// Lets the user pick the active network search template from
    /// TracingTemplateSelectionData.NetworkSearchTemplates, which holds only active templates
    /// sorted by ordinal name comparison. OnLoad binds that list and selects the template already
    /// stored in the container data, or else the first entry, which it then stores. Committed user
    /// choices are written to SelectedNetworkSearchTemplate, and each data PropertyChanged moves
    /// the combo box back to the stored template and may disable the whole control. Data must be
    /// assigned before load, and reading the selection goes through the controller's
    /// TracingContainerData, which throws InvalidOperationException when the controller or
    /// container is missing. Reading IsTracingControlEnabled can itself change the stored
    /// selection.
    /// </summary>
    public class TracingTemplateSelectionDesktop : UserControl, ITracingContainerControl
    {

        #region Private Instance Variables

        private AbstractTracingData abstractTracingData = null;
        #endregion


        #region Constructors

        public TracingTemplateSelectionDesktop(bool isThemeSupportable)
        {
            InitializeComponent(isThemeSupportable);
        }

        public TracingTemplateSelectionDesktop()
            : this(false)
        {

        }
        #endregion

        #region Protected Methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Runs on load rather than when Data is set, so a Data assigned later is not bound
            // until the next load.
            InitializeUI();
        }
        #endregion

        #region Private Properties

        private TracingTemplateSelectionData TracingTemplateSelectionData => this.Data as TracingTemplateSelectionData;

        #endregion

        #region Private Methods

        private void InitializeUI()
        {
            // When the topology is null, NetworkSearchTemplates is null and the combo box stays
            // empty; otherwise it is the cached filtered list, built once.
            this.comboBoxTracingTemplates.DataSource = TracingTemplateSelectionData.NetworkSearchTemplates;
            comboBoxTracingTemplates.DisplayMember = "Name";
            if (TracingTemplateSelectionData.SelectedNetworkSearchTemplate != null )
            {
                comboBoxTracingTemplates.SelectedItem = TracingTemplateSelectionData.SelectedNetworkSearchTemplate;
            }
            else if (comboBoxTracingTemplates.Items.Count > 0) // Just select first template, by default
            {
                // Ordinal sorting puts "Zeta" before "alpha", so for templates named "alpha" and
                // "Zeta" the default first pick is "Zeta".
                comboBoxTracingTemplates.SelectedIndex = 0;
                // set Data.SelectedNetworkSearchTemplate to selected Template, because in some cases, after OnConnectionComplete combobox selected first item but didn't fire SelectionChangeCommitted event.
                TracingTemplateSelectionData.SelectedNetworkSearchTemplate = (NetworkSearchTemplate)comboBoxTracingTemplates.SelectedItem;
            }
        }
        #endregion

        #region ITracingControl Members

        public string ID { get; set; }

        /// <summary>
        /// Unlike the web variant, assignment only swaps the subscription; the list is bound in
        /// OnLoad.
        /// </summary>
        public AbstractTracingData Data
        {
            get { return abstractTracingData; }
            set
            {
                if (abstractTracingData != null)
                    abstractTracingData.PropertyChanged -= AbstractTracingData_PropertyChanged;

                abstractTracingData = value;

                if (abstractTracingData != null)
                    abstractTracingData.PropertyChanged += AbstractTracingData_PropertyChanged;
            }
        }

        /// <summary>
        /// This property is used to determine the visibility of the Tracing Filter control. It is visible by default, but control writers are,
        /// welcome to set this property to <strong>false</strong> if tracing filter should not be displayed for this specific tracing control.
        /// </summary>
        public bool IsTracingControlVisible
        {
            get
            {
                // With no data of the expected type this reports visible; otherwise it passes on
                // the data's flag.
                return TracingTemplateSelectionData==null?true:TracingTemplateSelectionData.IsTracingControlVisible;
            }
        }

        /// <summary>
        /// This property is used to determine if Tracing Filter control is enabled or not. It is enabled by default, but control writers are,
        /// welcome to set this property to <strong>false</strong> if tracing filter should remain disabled for this specific tracing control.
        /// </summary>
        public bool IsTracingControlEnabled
        {
            get
            {
                // Has a side effect: with exactly one template it stores that template as the
                // selection and reports disabled, since there is nothing to choose. With none it
                // reports disabled, and with a null list or no data it reports enabled. For
                // example, a topology whose only active template is "Main" gets "Main" selected
                // and a disabled picker.
                if (TracingTemplateSelectionData != null && TracingTemplateSelectionData.NetworkSearchTemplates != null)
                {
                    if (TracingTemplateSelectionData.NetworkSearchTemplates.Count == 1)
                    {
                        TracingTemplateSelectionData.SelectedNetworkSearchTemplate =
                            TracingTemplateSelectionData.NetworkSearchTemplates[0];
                        return false;
                    }
                    if (TracingTemplateSelectionData.NetworkSearchTemplates.Count == 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Fires only when DrawMode is OwnerDrawFixed, which InitializeComponent sets just for
        /// themed controls; each item is a NetworkSearchTemplate and its Name is drawn.
        /// </summary>
        private void comboBoxTracingTemplates_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }
            if (e.Index < 0)
            {
                return; // if no items
            }
            // background
            e.DrawBackground();
            var backgroundColor = comboBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
            var textColor = comboBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
            using (SolidBrush brush = new SolidBrush(backgroundColor))
            {
                if (comboBox.DroppedDown) // for opened
                {
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) // highlighted items
                    {
                        brush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
                    }
                }
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            // draw text
            using (SolidBrush brush = new SolidBrush(textColor))
            {
                var item = comboBox.Items[e.Index] as NetworkSearchTemplate;
                if (item != null)
                {
                    e.Graphics.DrawString(item.Name, e.Font, brush, e.Bounds.X, e.Bounds.Y);
                }
            }

            // draw the focus rectangle (if have any)
            e.DrawFocusRectangle();
        }

        private void comboBoxTracingTemplates_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // SelectionChangeCommitted fires for user choices and not for SelectedItem or
            // SelectedIndex assignments in code, which is why InitializeUI stores its default pick
            // itself.
            NetworkSearchTemplate selectedNetworkSearchTemplate = (NetworkSearchTemplate)comboBoxTracingTemplates.SelectedItem;
            if (selectedNetworkSearchTemplate != null && TracingTemplateSelectionData != null)
            {
                TracingTemplateSelectionData.SelectedNetworkSearchTemplate = selectedNetworkSearchTemplate;
            }
        }

        private void AbstractTracingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Data may be unset or of another subclass, and then the as cast gives null.
            if (this.TracingTemplateSelectionData == null)
            {
                return; // we haven't loaded the control yet
            }
            // Keeps the combo box in step with the selection stored elsewhere, for example by
            // IsTracingControlEnabled picking the single template.
            this.comboBoxTracingTemplates.SelectedItem = this.TracingTemplateSelectionData.SelectedNetworkSearchTemplate;
            // Reads the data's own flag, not this control's count-based IsTracingControlEnabled,
            // and this handler only ever disables the control, never enables it again.
            if (!TracingTemplateSelectionData.IsTracingControlEnabled)
            {
                Enabled = false;
            }
        }

        #endregion

        #region Component Designer Generated Code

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(bool isThemeSupportable = false)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingTemplateSelectionDesktop));
            if (isThemeSupportable)
            {
                this.lblTracingTemplate = new AcMapThemedControls.AcMapThemedLabel();
            }
            else
            {
                this.lblTracingTemplate = new System.Windows.Forms.Label();
            }
            this.comboBoxTracingTemplates = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblTracingTemplate
            // 
            resources.ApplyResources(this.lblTracingTemplate, "lblTracingTemplate");
            this.lblTracingTemplate.Name = "lblTracingTemplate";
            // 
            // comboBoxTracingTemplates
            // 
            resources.ApplyResources(this.comboBoxTracingTemplates, "comboBoxTracingTemplates");
            this.comboBoxTracingTemplates.DisplayMember = "Name";
            this.comboBoxTracingTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            if (isThemeSupportable)
            {
                this.comboBoxTracingTemplates.DrawMode = DrawMode.OwnerDrawFixed;
            }
            this.comboBoxTracingTemplates.FormattingEnabled = true;
            this.comboBoxTracingTemplates.Name = "comboBoxTracingTemplates";
            this.comboBoxTracingTemplates.DrawItem += new DrawItemEventHandler(comboBoxTracingTemplates_DrawItem);
            this.comboBoxTracingTemplates.SelectionChangeCommitted += new System.EventHandler(this.comboBoxTracingTemplates_SelectionChangeCommitted);
            // 
            // TracingTemplateSelectionDesktop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTracingTemplate);
            this.Controls.Add(this.comboBoxTracingTemplates);
            this.Name = "TracingTemplateSelectionDesktop";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Typed as the base Label so that it can also hold the themed label created when theming
        /// is on.
        /// </summary>
        private System.Windows.Forms.Label lblTracingTemplate;
        private System.Windows.Forms.ComboBox comboBoxTracingTemplates;
        #endregion
    }
}
