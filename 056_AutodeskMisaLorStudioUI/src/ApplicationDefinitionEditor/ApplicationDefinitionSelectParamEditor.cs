/*
 * Edits one named custom parameter of an application-definition widget through a drop-down list of
 * the parameter's allowed values. Initialize stores the widget and the parameter description,
 * fills the list with each allowed value's display label and selects the widget's current value.
 * Values are stored by allowed-value Name but shown by label (Label, or Name when Label is empty),
 * and GetValueFromLabel and GetLabelFromValue translate between the two. A user's pick becomes a
 * SetWidgetCustomParameterCommand on the command handler found for this control, and the widget's
 * PropertyChanged moves the selection back when the parameter changes elsewhere.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.UI.Command;
using static Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionSelectParamEditor : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ComboBox comboBox;
        private System.Windows.Forms.Label label;

        private ApplicationDefinitionWidget widget;
        private ApplicationDefinitionWidgetParameterType parameterInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Initialize subscribed to the widget, so the handler is removed here to stop the
            // widget from calling into a disposed control.
            if (disposing && widget != null)
            {
                widget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionSelectParamEditor));
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            resources.ApplyResources(this.comboBox, "comboBox");
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Name = "comboBox";
            this.comboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Controls.Add(this.comboBox);
            this.Name = "ApplicationDefinitionSelectParamEditor";
            this.Resize += new System.EventHandler(this.ApplicationDefinitionSelectParamEditor_Resize);
            this.ResumeLayout(false);

        }

        public ApplicationDefinitionSelectParamEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call once after construction; parameterInfo and widget are dereferenced without null
        /// checks. An allowed value whose label and name are both empty gets no list entry.
        /// </summary>
        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            this.widget = widget;
            this.parameterInfo = parameterInfo;
            if (this.parameterInfo.Label != null && this.parameterInfo.Label.Length > 0)
                label.Text = parameterInfo.Label;
            else
                label.Text = parameterInfo.Name;
            if (this.parameterInfo.AllowedValue != null) {
                foreach (AllowedValueType av in this.parameterInfo.AllowedValue) {
                    string name = GetLabel(av);
                    if (name != null && name.Length > 0)
                        comboBox.Items.Add(name);
                }
            }
            UpdateControls();
            this.widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);
        }

        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Only a change to this editor's own parameter name moves the selection.
            if (parameterInfo != null && parameterInfo.Name == e.Property) 
            {
                comboBox.Text = GetLabelFromValue((string)e.NewValue);
            }
        }

        /// <summary>
        /// Returns the Name of the first allowed value whose display label equals valueLabel, or an
        /// empty string if none matches; for an allowed value with Name "L" and Label "Left",
        /// "Left" yields "L".
        /// </summary>
        private string GetValueFromLabel(string valueLabel)
        {
            string valueName = "";
            if (parameterInfo.AllowedValue != null) {
                foreach (AllowedValueType av in this.parameterInfo.AllowedValue) {
                    string name = GetLabel(av);
                    if (name == valueLabel) {
                        valueName = av.Name;
                        break;
                    }
                }
            }
            return valueName;
        }

        /// <summary>
        /// Reverse of GetValueFromLabel: the display label of the first allowed value named value,
        /// or an empty string if none matches.
        /// </summary>
        private string GetLabelFromValue(string value)
        {
            string valueLabel = "";
            if (parameterInfo.AllowedValue != null) {
                foreach (AllowedValueType av in this.parameterInfo.AllowedValue) {
                    if (av.Name == value) {
                        valueLabel = GetLabel(av);
                        break;
                    }
                }
            }
            return valueLabel;
        }

        /// <summary>
        /// Label wins unless it is null or empty, then Name; a null allowed value gives an empty
        /// string.
        /// </summary>
        private string GetLabel(AllowedValueType allowedValue)
        {
            string name = "";
            if (allowedValue != null) {
                name = allowedValue.Label;
                if (name == null || name.Length == 0)
                    name = allowedValue.Name;
            }
            return name;
        }

        /// <summary>
        /// Shows the current value only when the widget's custom content is an
        /// ApplicationDefinitionWidgetCustomContent, the type that provides GetParameter.
        /// </summary>
        private void UpdateControls() {
            if (parameterInfo != null && widget != null && widget.CustomContent != null) {
                ApplicationDefinitionWidgetCustomContent customContentInternal = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                if (customContentInternal != null)
                    comboBox.Text = GetLabelFromValue(customContentInternal.GetParameter(parameterInfo.Name));
            }
        }

        private void comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            ApplicationDefinitionWidgetCustomContent customContentInternal = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
            if (ch != null && customContentInternal != null) {
                string newValue = GetValueFromLabel(comboBox.Text);
                string oldValue = customContentInternal.GetParameter(parameterInfo.Name);
                // Setting comboBox.Text from the widget can raise this handler too; the comparison
                // keeps such echoes and unchanged picks from adding a command. The command
                // description is the localized prefix followed by the label text.
                if (oldValue != newValue)
                    ch.AddCommand(new SetWidgetCustomParameterCommand(parameterInfo.Name, newValue, oldValue, customContentInternal, LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + label.Text));
            }
        }

        private void ApplicationDefinitionSelectParamEditor_Resize(object sender, EventArgs e)
        {
            // Stretches the list to the right edge less TextFieldRightMargin, capped at
            // MaxTextFieldWidth.
            int ws = this.Width - this.comboBox.Left - MisaLorStudio.TextFieldRightMargin;
            if (ws > MisaLorStudio.MaxTextFieldWidth)
                ws = MisaLorStudio.MaxTextFieldWidth;
            this.comboBox.Width = ws;
        }
    }
}
