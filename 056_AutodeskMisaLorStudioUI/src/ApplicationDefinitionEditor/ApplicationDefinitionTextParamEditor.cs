/*
 * Edits one text parameter of a widget's custom content through a label and a text box. Initialize
 * must run before anything else: it stores the widget and the parameter description, fills the
 * label and tooltip, loads the current value, then subscribes to the widget and hands the text box
 * to the command handler so typed changes become SetWidgetCustomParameterCommand actions. Widget
 * property events whose name matches the parameter push the new value back into the text box, and
 * the subscription is removed in Dispose.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;
using static Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionCommands;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public partial class ApplicationDefinitionTextParamEditor : UserControl
    {
        ApplicationDefinitionWidget widget;
        ApplicationDefinitionWidgetParameterType parameterInfo;

        public ApplicationDefinitionTextParamEditor()
        {
            InitializeComponent();
        }

        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            this.widget = widget;
            this.parameterInfo = parameterInfo;
            // A null or empty label falls back to the parameter's name.
            if (this.parameterInfo.Label != null && this.parameterInfo.Label.Length > 0)
            {
                this.label.Text = parameterInfo.Label;
            }
            else
            {
                this.label.Text = parameterInfo.Name;
            }

            this.toolTip.SetToolTip(this.label, parameterInfo.Description);

            UpdateControls();
            RegisterControls();
        }

        private void UpdateControls()
        {
            if (null != parameterInfo && null != widget && null != widget.CustomContent)
            {
                Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionWidgetCustomContent cc = widget.CustomContent as Autodesk.Gis.ObjectModels.ApplicationDefinition.ApplicationDefinitionWidgetCustomContent;
                string paramVal = null;
                if (null != cc)
                {
                    paramVal = cc.GetParameter(parameterInfo.Name);
                }
                // The text box is only written when the custom content is of the expected type and
                // holds this parameter; otherwise it keeps its current text.
                if (null != paramVal)
                {
                    this.textBox.Text = paramVal;
                }
            }
        }

        private void RegisterControls()
        {
            // Register to get changes in the widget
            widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);

            Command.CommandHandler cmdHandler = Command.CommandHandler.FindCommandHandler(this);
            // When no handler is found from this control, edits in the text box are not registered
            // as commands; the command description is the localized prefix followed by the label
            // text chosen in Initialize.
            if (null != cmdHandler)
            {
                cmdHandler.RegisterTextBoxControl(this.textBox, new SetWidgetCustomParameterCommand(parameterInfo.Name, widget.CustomContent as ApplicationDefinitionWidgetCustomContent, LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter")+label.Text));
            }
        }

        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Parameter changes arrive with the parameter name as the property, and the new value
            // is cast to string.
            if (parameterInfo != null && parameterInfo.Name == e.Property) {
                textBox.Text = (string)e.NewValue;
            }
        }

        private void ApplicationDefinitionTextParamEditor_Resize(object sender, EventArgs e)
        {
            // Fits the box to the right edge minus a margin and caps it at the maximum width; for
            // example, a control 400 wide with the box at left 120 gives 280 less the margin,
            // unless that exceeds the maximum.
            int newWidth = this.Width - this.textBox.Left - MisaLorStudio.TextFieldRightMargin;
            if (newWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                newWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            this.textBox.Width = newWidth;
        }
    }
}
