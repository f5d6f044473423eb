/*
 * A WinForms options panel that edits the trace direction and the include-stop-features flag held
 * in a TracingOptionsData assigned through Data. Assigning Data subscribes to its PropertyChanged,
 * and OnLoad fills the direction list, copies the data values into the controls and only then
 * hooks the control events. User edits are written straight back into the data object, and any
 * data change notification runs UpdateControls to copy values and enabled states back out. Data
 * must be set before the control loads, because InitializeUI reads it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using System.ComponentModel;
using Autodesk.Map.IM.Data.Doc.Topologies;
using System.Drawing;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    using ComboBox = System.Windows.Forms.ComboBox;
    using GroupBox = System.Windows.Forms.GroupBox;
    using CheckBox = System.Windows.Forms.CheckBox;
    using Label = System.Windows.Forms.Label;
    public class TracingOptionsDesktop : UserControl, ITracingContainerControl
    {
        private AbstractTracingData abstractTracingData = null;

        public TracingOptionsDesktop(bool isThemeSupportable)
        {
            InitializeComponent(isThemeSupportable);
            if (isThemeSupportable)
            {
                // Runs after InitializeComponent so that the child controls the theme is applied
                // to already exist.
                AcMapThemeUtilMgd.AcMapThemeHelper.RefreshForTheme(this);
            }
        }

        public TracingOptionsDesktop()
            : this(false)
        {

        }

        #region Protected Methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handlers are attached only after InitializeUI, so binding the DataSource and
            // assigning SelectedValue there cannot fire them and write values back into the data
            // during setup.
            InitializeUI();

            comboBoxTracingDirection.SelectedIndexChanged += new EventHandler(comboBoxTracingDirection_SelectedIndexChanged);
            comboBoxTracingDirection.DrawItem += new DrawItemEventHandler(comboBoxTracingDirection_DrawItem);
            checkBoxIncludeStopFeatures.CheckedChanged += new EventHandler(checkBoxIncludeStopFeatures_CheckedChanged);
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Yields null when Data is unset or holds another AbstractTracingData subclass, and every
        /// caller then throws a NullReferenceException.
        /// </summary>
        private TracingOptionsData TracingOptionsData => this.Data as TracingOptionsData;

        #endregion

        #region Private Methods

        private void InitializeUI()
        {
            // Each item is a KeyValuePair<Enum, string>, so SelectedValue yields the enum Key and
            // the list shows the Value text; this replaces the DisplayMember set in
            // InitializeComponent.
            comboBoxTracingDirection.DataSource = this.TracingOptionsData.TraceDirections;
            comboBoxTracingDirection.ValueMember = "Key";
            comboBoxTracingDirection.DisplayMember = "Value";
            UpdateControls();
        }

        private void UpdateControls()
        {
            // Matched against the Key of each item, so the direction must be one of the entries in
            // TraceDirections to appear selected.
            comboBoxTracingDirection.SelectedValue = this.TracingOptionsData.TraceDirection;
            checkBoxIncludeStopFeatures.Checked = this.TracingOptionsData.IncludeStopFeatures;
            if (comboBoxTracingDirection.Enabled != this.TracingOptionsData.ComboBoxTraceDirectionEnabled)
            {
                comboBoxTracingDirection.Enabled = this.TracingOptionsData.ComboBoxTraceDirectionEnabled;
            }
            if (checkBoxIncludeStopFeatures.Enabled != this.TracingOptionsData.CheckBoxIncludeStopFeatureEnabled)
            {
                checkBoxIncludeStopFeatures.Enabled = this.TracingOptionsData.CheckBoxIncludeStopFeatureEnabled;
            }
        }
        #endregion

        #region ITracingControl Members

        public string ID { get; set; }

        /// <summary>
        /// Detaches from the previous data object before swapping, so an old object no longer
        /// refreshes this control; null is accepted and leaves the control unsubscribed.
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

        public bool IsTracingControlVisible
        {
            get { return true; }
        }

        public bool IsTracingControlEnabled
        {
            get { return true; }
        }

        #endregion

        #region Event Handlers

        private void comboBoxTracingDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores a null SelectedValue or a value of another type, so that only a real
            // TraceDirection reaches the data.
            if (comboBoxTracingDirection.SelectedValue is NetworkSearchTemplate.TraceDirection)
            {
                this.TracingOptionsData.TraceDirection = (NetworkSearchTemplate.TraceDirection)comboBoxTracingDirection.SelectedValue;
            }
        }

        /// <summary>
        /// Takes effect only when DrawMode is OwnerDrawFixed, which is set only for themed
        /// controls; colours come from the current theme and depend on whether the combo box is
        /// enabled.
        /// </summary>
        void comboBoxTracingDirection_DrawItem(object sender, DrawItemEventArgs e)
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
                // The hover colour is used only for the selected row while the list is open, so
                // the closed box keeps the normal background.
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
                // Items of any other type give null and get the background but no text.
                var item = comboBox.Items[e.Index] as KeyValuePair<Enum, string>?;
                if (item.HasValue)
                {
                    e.Graphics.DrawString(item.Value.Value, e.Font, brush, e.Bounds.X, e.Bounds.Y);
                }
            }

            // draw the focus rectangle (if have any)
            e.DrawFocusRectangle();
        }

        void checkBoxIncludeStopFeatures_CheckedChanged(object sender, EventArgs e)
        {
            this.TracingOptionsData.IncludeStopFeatures = checkBoxIncludeStopFeatures.Checked;
        }

        /// <summary>
        /// Refreshes every control whatever property changed, so the property name is never
        /// inspected.
        /// </summary>
        private void AbstractTracingData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateControls();
        }

        #endregion

        #region Component Designer Generated Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The theme flag picks themed group box and check box classes and turns on owner drawing
        /// for the combo box; the label and combo box are the same in both cases.
        /// </summary>
        private void InitializeComponent(bool isThemeSupportable = false)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingOptionsDesktop));
            if (isThemeSupportable)
            {
                this.groupBoxTracingOptions = new AcMapThemedControls.AcMapThemedGroupBox();
                this.checkBoxIncludeStopFeatures = new AcMapThemedControls.AcmapThemedCheckBox();
            }
            else
            {
                this.groupBoxTracingOptions = new GroupBox();
                this.checkBoxIncludeStopFeatures = new CheckBox();
            }
            this.lblTracingDirection = new Label();
            this.comboBoxTracingDirection = new ComboBox();
            this.groupBoxTracingOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxTracingOptions
            // 
            this.groupBoxTracingOptions.Controls.Add(this.lblTracingDirection);
            this.groupBoxTracingOptions.Controls.Add(this.checkBoxIncludeStopFeatures);
            this.groupBoxTracingOptions.Controls.Add(this.comboBoxTracingDirection);
            resources.ApplyResources(this.groupBoxTracingOptions, "groupBoxTracingOptions");
            this.groupBoxTracingOptions.Name = "groupBoxTracingOptions";
            this.groupBoxTracingOptions.TabStop = false;
            // 
            // lblTracingDirection
            // 
            resources.ApplyResources(this.lblTracingDirection, "lblTracingDirection");
            this.lblTracingDirection.Name = "lblTracingDirection";
            // 
            // checkBoxIncludeStopFeatures
            // 
            resources.ApplyResources(this.checkBoxIncludeStopFeatures, "checkBoxIncludeStopFeatures");
            this.checkBoxIncludeStopFeatures.Name = "checkBoxIncludeStopFeatures";
            this.checkBoxIncludeStopFeatures.UseVisualStyleBackColor = true;
            // 
            // comboBoxTracingDirection
            // 
            resources.ApplyResources(this.comboBoxTracingDirection, "comboBoxTracingDirection");
            this.comboBoxTracingDirection.DisplayMember = "Name";
            this.comboBoxTracingDirection.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTracingDirection.FormattingEnabled = true;
            if (isThemeSupportable)
            {
                this.comboBoxTracingDirection.DrawMode = DrawMode.OwnerDrawFixed;
            }
            this.comboBoxTracingDirection.Name = "comboBoxTracingDirection";
            // 
            // TracingOptionsDesktop
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxTracingOptions);
            this.Name = "TracingOptionsDesktop";
            resources.ApplyResources(this, "$this");
            this.groupBoxTracingOptions.ResumeLayout(false);
            this.groupBoxTracingOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These fields are declared with the base WinForms types so that they can also hold the
        /// themed subclasses.
        /// </summary>
        private GroupBox groupBoxTracingOptions;
        private Label lblTracingDirection;
        private CheckBox checkBoxIncludeStopFeatures;
        private ComboBox comboBoxTracingDirection;
        #endregion
    }
}
