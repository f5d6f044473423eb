/*
 * Edits one string parameter of an application-definition widget whose value is a resource
 * identifier, shown as a label, a text box and a Browse button. Initialize must be called once
 * after construction, with a non-null widget. It resolves the parameter type to a resource type
 * for the browse dialog, fills the text box from the widget's custom content and subscribes to the
 * widget's property changes. Typed edits go through a command registered with the enclosing
 * command handler, while a pick from the dialog adds a command carrying both the old and new
 * values. Change notifications for this parameter refresh the text box, and Dispose removes that
 * subscription.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// A panel for editing a resource-type widget parameter value
    /// </summary>
    public class ApplicationDefinitionResourceParamEditor : UserControl
    {
        private ApplicationDefinitionWidget widget;
        private string paramName;
        private string paramLabel;
        private string description;
        /// <summary>
        /// Null when the parameter type is not a ResourceType name; the Browse button is then
        /// disabled and its click does nothing.
        /// </summary>
        private OpenResourceDialogForm resourceBrowser;

        private Label label;
        private TextBox textBox;
        private Button buttonBrowse;
        private ToolTip toolTip;
        private System.ComponentModel.IContainer components;

        public ApplicationDefinitionResourceParamEditor()
        {
            InitializeComponent();
        }

        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            // A null parameter description is ignored and leaves the editor uninitialized.
            if (parameterInfo != null)
            {
                Initialize(widget, parameterInfo.Name, parameterInfo.Type, parameterInfo.Label, parameterInfo.Description);
            }
        }

        public void Initialize(ApplicationDefinitionWidget widget, string paramName, string paramType, string paramLabel, string description)
        {
            // Enum.IsDefined matches names exactly, so only a type written in the enum's own
            // casing reaches the case-insensitive parse below; any other text disables browsing.
            if (Enum.IsDefined(typeof(ResourceType), paramType))
            {
                ResourceType parameterType = (ResourceType)Enum.Parse(typeof(ResourceType), paramType, true);

                // The filter text comes from the localized string
                // "MisaLorStudio.Filter<ResourceType>".
                string filterTag = "MisaLorStudio.Filter" + parameterType.ToString();
                string filterDesc = LocalizedStrings.GetString(filterTag);
                // The filter limits the dialog to the single parsed resource type.
                string filter = OpenResourceDialogForm.GetFilterString(filterDesc, new ResourceType[] { parameterType });

                resourceBrowser = new OpenResourceDialogForm();
                resourceBrowser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
                resourceBrowser.ResourceType = parameterType;
                resourceBrowser.Filter = filter;
            }
            else
            {
                resourceBrowser = null;
                this.buttonBrowse.Enabled = false;
            }

            this.widget = widget;
            this.paramName = paramName;
            // A null or blank label falls back to the parameter name, so a parameter "MapId" with
            // the label "  " is shown as "MapId".
            this.paramLabel = paramLabel != null && paramLabel.Trim().Length > 0 ? paramLabel : paramName;
            this.description = description;

            this.label.Text = this.paramLabel;
            this.toolTip.SetToolTip(this.label, description);

            // The text box is filled before RegisterControls hooks up the command, and
            // RegisterControls subscribes to widget without a null check, so widget must not be
            // null.
            UpdateControls();
            RegisterControls();
        }

        /// <summary>
        /// Update controls values based on the widget.
        /// </summary>
        private void UpdateControls()
        {
            // When the widget has no custom content, the text box is left as it is. Custom content
            // of another type, or a parameter that is not set, shows an empty box.
            if (paramName != null && this.widget != null && this.widget.CustomContent != null)
            {
                ApplicationDefinitionWidgetCustomContent customContent = this.widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                string paramValue = null;
                if (customContent != null)
                {
                    paramValue = customContent.GetParameter(paramName);
                }
                this.textBox.Text = paramValue != null ? paramValue : "";
            }
        }

        /// <summary>
        /// Register controls with command handlers.
        /// </summary>
        private void RegisterControls()
        {
            // Catch widget PropertyChanged events to update controls
            widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);

            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (cmdHandler != null)
            {
                // Binds the text box to a command that writes the named parameter when the user
                // types. The command's description is the localized change text followed by the
                // parameter label.
                cmdHandler.RegisterTextBoxControl(this.textBox, new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(paramName, widget.CustomContent as ApplicationDefinitionWidgetCustomContent, LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel));
            }
        }

        /// <summary>
        /// Runs for every widget property change, but only a change to this parameter's name
        /// refreshes the text box.
        /// </summary>
        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Are we changing the property we monitor?
            if (paramName == e.Property)
            {
                UpdateControls();
            }
        }

        private void ApplicationDefinitionResourceParamEditor_Resize(object sender, EventArgs e)
        {
            // The text box stretches to the control's right edge less a margin, up to a maximum
            // width. For example, a 400-wide control with the box starting at 100 and a margin of
            // 20 gives 280, unless the cap is smaller.
            int textBoxWidth = this.Width - textBox.Left - MisaLorStudio.TextFieldRightMargin;
            if (textBoxWidth > MisaLorStudio.MaxTextFieldWidth)
                textBoxWidth = MisaLorStudio.MaxTextFieldWidth;

            textBox.Width = textBoxWidth;

            // Reposition button
            this.buttonBrowse.Left = textBox.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (resourceBrowser != null)
            {
                string currentResourceId = textBox.Text;
                // An empty text box leaves the dialog's previous name and folder untouched.
                if (currentResourceId != null && currentResourceId.Length > 0)
                {
                    // The current text is parsed as a resource identifier to preselect its name
                    // and folder. If parsing throws, only the name is cleared and the folder keeps
                    // its last value.
                    try
                    {
                        ResourceInfo currentResourceInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(currentResourceId);
                        resourceBrowser.ResourceName = currentResourceInfo.FullName;
                        resourceBrowser.InitialFolder = currentResourceInfo.FolderName;
                    }
                    catch (Exception)
                    {
                        resourceBrowser.ResourceName = "";
                    }
                }

                DialogResult result = resourceBrowser.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    // The result is built from the chosen name and the dialog's fixed resource
                    // type.
                    ResourceInfo newResourceInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceBrowser.ResourceName, resourceBrowser.ResourceType);
                    if (newResourceInfo != null)
                    {
                        // Add command to modify the meta-data
                        CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                        if (cmdHandler != null)
                        {
                            string oldResourceId = null;
                            ApplicationDefinitionWidgetCustomContent customContent = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                            if (customContent != null)
                            {
                                oldResourceId = customContent.GetParameter(paramName);
                            }

                            // Picking the resource that is already stored adds no command; a real
                            // change passes the old value along with the new one.
                            if (newResourceInfo.FullName != oldResourceId)
                            {
                                cmdHandler.AddCommand(
                                    new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(
                                        paramName,
                                        newResourceInfo.ToString(),
                                        oldResourceId,
                                        widget.CustomContent as ApplicationDefinitionWidgetCustomContent,
                                        LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel
                                        )
                                    );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // A delegate built from the same method and instance compares equal, so this removes
            // the handler added in RegisterControls and the widget no longer holds a reference to
            // this control.
            if (disposing && widget != null)
            {
                widget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionResourceParamEditor));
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
			// ApplicationDefinitionResourceParamEditor
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.buttonBrowse);
			this.Name = "ApplicationDefinitionResourceParamEditor";
			this.Resize += new System.EventHandler(this.ApplicationDefinitionResourceParamEditor_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
