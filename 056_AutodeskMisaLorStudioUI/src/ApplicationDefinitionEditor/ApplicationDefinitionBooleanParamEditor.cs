/*
 * Provides a check box editor for one boolean custom parameter of an application definition
 * widget. Initialize stores the widget and parameter, labels the box with the parameter's Label
 * (or its Name when Label is null or empty), sets the tooltip and loads the stored value. It then
 * subscribes to the widget's PropertyChanged, so outside changes to this parameter re-tick the
 * box. A change made in the box is queued as a command through the nearest CommandHandler instead
 * of being written to the widget here.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;

using OSGeo.MisaLor;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public partial class ApplicationDefinitionBooleanParamEditor : UserControl
    {
        #region Fields

        const string VALUE_TRUE = "true";
        const string VALUE_FALSE = "false";

        ApplicationDefinitionWidget widget;
        ApplicationDefinitionWidgetParameterType parameterInfo;

        #endregion

        public ApplicationDefinitionBooleanParamEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the box can change, because the CheckedChanged handler reads
        /// this.widget.
        /// </summary>
        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            this.widget = widget;
            this.parameterInfo = parameterInfo;

            // set the label and tooltip
            if (this.parameterInfo.Label != null && this.parameterInfo.Label.Length > 0)
            {
                checkBox.Text = parameterInfo.Label;
            }
            else
            {
                checkBox.Text = parameterInfo.Name;
            }

            toolTip.SetToolTip(this.checkBox, parameterInfo.Description);

            // Setting Checked here raises CheckedChanged, but the stored value already matches the
            // box, so no command is queued.
            UpdateControls();

            // need to know when a parameter is changed to update the checkbox's value
            this.widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);

        }

        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // handle property change for a widget's custom parameter
            if (this.parameterInfo != null && this.parameterInfo.Name == e.Property)
            {
                // The new value is cast to string, and anything other than a case-insensitive
                // "true", including null, unticks the box.
                this.checkBox.Checked = GetAsBool((string)e.NewValue);
            }
        }

        private void UpdateControls()
        {
            if (this.parameterInfo != null && this.widget != null && this.widget.CustomContent != null)
            {
                this.checkBox.Checked = GetCurrentValue();
            }
        }

        private bool GetCurrentValue()
        {
            ApplicationDefinitionWidgetCustomContent customContent = this.widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
            string sValue = null;
            if (customContent != null)
            {
                // A null result, for example when there is no custom content, reads as false.
                sValue = customContent.GetParameter(this.parameterInfo.Name);
            }

            return GetAsBool(sValue);
        }

        private string GetAsText(bool value)
        {
            // MGOS says booleans can be either false, False, true or True, 
            // so always use the lowercase version regardless what the starting text was
            if (value == false)
            {
                // Reading accepts any casing, but writing always emits lowercase, so a stored
                // "True" comes back as "true" once it is toggled.
                return VALUE_FALSE;
            }
            else
            {
                return VALUE_TRUE;
            }
        }

        private bool GetAsBool(string text)
        {
            // For example, "True" and "TRUE" give true, while null, "", "1" and "yes" give false.
            return (text != null && String.Compare(text, VALUE_TRUE, true) == 0);
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            ApplicationDefinitionWidgetCustomContent customContent = this.widget.CustomContent as ApplicationDefinitionWidgetCustomContent;

            // update custom widget's content
            if (customContent != null)
            {
                bool bOldValue = GetCurrentValue();
                // Sets made from UpdateControls or widget_PropertyChanged also raise
                // CheckedChanged, and this comparison keeps them from queuing a duplicate command.
                if (bOldValue != this.checkBox.Checked)
                {
                    // Add change to command queue
                    CommandHandler handler = CommandHandler.FindCommandHandler(this);

                    if (handler != null)
                    {
                        // The command carries both the new and the previous value as lowercase
                        // text, and its description is the localized prefix followed by the box's
                        // label.
                        handler.AddCommand(new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(
                            this.parameterInfo.Name,
                            GetAsText(this.checkBox.Checked),
                            GetAsText(bOldValue),
                            customContent,
                            LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + this.checkBox.Text));
                    }
                }
            }
        }
    }
}
