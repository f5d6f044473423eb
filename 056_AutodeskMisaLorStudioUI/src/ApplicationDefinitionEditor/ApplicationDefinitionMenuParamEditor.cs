/*
 * Edits one named custom parameter of a widget. A label and tooltip show the parameter's label and
 * description, a text box shows its current value, and a Browse button opens a component browser
 * for choosing a container. Initialize must run before the control is used: it builds the browser,
 * stores the widget and names, fills the text box, subscribes to the widget and registers the text
 * box with the command handler. Edits reach the widget's custom content only through
 * SetWidgetCustomParameterCommand objects handed to the command handler, and widget property
 * changes for this parameter flow back into the text box.
 */
namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;

    using Autodesk.Gis.ObjectModels.ApplicationDefinition;
    using Autodesk.MisaLor.Studio.Site.Comm;
    using Autodesk.MisaLor.Studio.UI.Command;

    public class ApplicationDefinitionMenuParamEditor : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Set by Initialize, where widget must be non-null because RegisterControls subscribes to
        /// its PropertyChanged event without a check.
        /// </summary>
        private ApplicationDefinitionWidget widget;
        private string paramName;
        private string paramLabel;
        private string description;
        private ApplicationDefinitionComponentBrowser menuBrowser;

        #endregion

        #region Constructors

        public ApplicationDefinitionMenuParamEditor()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            // A null parameterInfo leaves the control uninitialized, with no browser and no
            // subscription.
            if(parameterInfo != null)
                Initialize(widget, parameterInfo.Name, parameterInfo.Label, parameterInfo.Description);
        }

        public void Initialize(ApplicationDefinitionWidget widget, string paramName, string paramLabel, string description)
        {
            // Create the dialog used to browse for things to choose as a source
            this.menuBrowser = new ApplicationDefinitionComponentBrowser(
                ApplicationDefinitionEditor.GetApplicationDefinition(this),
                CommandHandler.FindCommandHandler(this),
                false,
                false,
                false,
                true,
                false,
                ApplicationDefinitionComponentListControl.TypeFilter.NotContainable);
            // The selection from this browser is later cast to ApplicationDefinitionContainer, and
            // buttonBrowse_Click ignores anything else.
            this.menuBrowser.ContainerFilter = "ContextMenu";

            this.widget = widget;
            this.paramName = paramName;
            // A null or whitespace-only label falls back to the parameter name, so a label of "  "
            // with name "Menu" displays "Menu".
            this.paramLabel = (paramLabel != null && paramLabel.Trim().Length > 0) ? paramLabel : paramName;
            this.description = description;

            this.label.Text = this.paramLabel;
            this.toolTip.SetToolTip(this.label, this.description);

            UpdateControls();
            RegisterControls();
        }

        private void UpdateControls()
        {
            // Without a name, a widget or custom content, the text box keeps whatever text it had.
            if (paramName != null && this.widget != null && this.widget.CustomContent != null)
            {
                ApplicationDefinitionWidgetCustomContent content = this.widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                string paramValue = null;
                if (content != null)
                    paramValue = content.GetParameter(paramName);

                // A parameter that is not set shows as an empty box rather than null.
                this.textBox.Text = (paramValue != null) ? paramValue : "";
            }
        }

        private void RegisterControls()
        {
            // Listen for widget property changes, to update controls
            this.widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(this.widget_PropertyChanged);

            // Register controls with command handler
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            // With no command handler found, the text box is not registered, but the
            // PropertyChanged subscription above still applies.
            if (commandHandler != null)
            {
                ApplicationDefinitionCommands.SetWidgetCustomParameterCommand textCommand;
                textCommand = new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(
                    this.paramName,
                    this.widget.CustomContent as ApplicationDefinitionWidgetCustomContent,
                    LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + this.paramLabel);
                // The command's description is the localized change text with the display label
                // appended.
                commandHandler.RegisterTextBoxControl(this.textBox, textCommand);
            }
        }

        private void widget_PropertyChanged(object sender,
            ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Changes to other properties are ignored; only the property whose name equals
            // paramName refreshes the box.
            if (this.paramName == e.Property)
                UpdateControls();
        }

        #endregion

        #region EventHandlers

        private void ApplicationDefinitionMenuParamEditor_Resize(object sender, EventArgs e)
        {
            // "Browse" button should always be in the fixed location, so
            // adjust the width of the text field to fit the dialog size

            int size = this.Width - this.textBox.Left - MisaLorStudio.TextFieldRightMargin;

            // Don't let it get too wide
            if (size > MisaLorStudio.MaxTextFieldWidth)
                size = MisaLorStudio.MaxTextFieldWidth;

            // The width is the space left before the right margin, then capped: for example, Width
            // 400 with textBox.Left 100 gives 300 minus TextFieldRightMargin, at most
            // MaxTextFieldWidth.
            this.textBox.Width = size;
            // The button follows the text box's new right edge, so it moves whenever the width
            // changes.
            this.buttonBrowse.Left = this.textBox.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // menuBrowser is null until Initialize runs, so the button does nothing before then,
            // and a cancelled dialog also changes nothing.
            if (this.menuBrowser != null && this.menuBrowser.ShowDialog(this) == DialogResult.OK)
            {
                ApplicationDefinitionContainer newContainer =
                    this.menuBrowser.SelectedControl as ApplicationDefinitionContainer;

                if (newContainer != null)
                {
                    ApplicationDefinitionWidgetCustomContent content =
                        this.widget.CustomContent as ApplicationDefinitionWidgetCustomContent;

                    if (content != null)
                    {
                        string mapName = content.GetParameter(paramName);
                        // Choosing the container already stored in the parameter adds no command.
                        if (newContainer != null &&
                            newContainer.Name != mapName)
                        {
                            CommandHandler commandHandler;

                            commandHandler = CommandHandler.FindCommandHandler(this);
                            // The command receives the new container name and the previous value,
                            // together with the custom content it applies to.
                            commandHandler.AddCommand(
                                new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(
                                    this.paramName,
                                    newContainer.Name,
                                    mapName,
                                    this.widget.CustomContent as ApplicationDefinitionWidgetCustomContent,
                                    LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + this.paramLabel));
                        }
                    }
                }
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Detaching the handler stops the widget's event from holding this control and calling
            // UpdateControls after disposal.
            if (disposing && widget != null)
            {
                widget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(this.widget_PropertyChanged);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionMenuParamEditor));
            this.label = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // textBox
            // 
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.Name = "textBox";
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // ApplicationDefinitionMenuParamEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.buttonBrowse);
            this.Name = "ApplicationDefinitionMenuParamEditor";
            this.Resize += new System.EventHandler(this.ApplicationDefinitionMenuParamEditor_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.ToolTip toolTip;

        #endregion
    }
}
