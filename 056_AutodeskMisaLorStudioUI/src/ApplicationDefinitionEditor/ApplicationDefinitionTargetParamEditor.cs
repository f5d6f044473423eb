/*
 * Edits one widget parameter that says where a command's output goes: a task pane, a named frame,
 * or a new window. Initialize stores the widget and parameter and sets the label. UpdateControls
 * then reads the stored value, either from a custom-content parameter bag or through a reflected
 * string property of the same name, and picks the matching combo entry. RegisterControls binds the
 * text box to an undoable command and subscribes to events so the controls refresh when this
 * parameter or any TaskPane widget changes. Choosing a combo entry writes the new value through
 * the CommandHandler. Dispose removes the event subscriptions.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site.Comm;
using Autodesk.MisaLor.Studio.UI.Command;
using System.Reflection;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionTargetParamEditor : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ComboBox comboBoxTargetType;

        /// <summary>
        /// The widget whose CustomContent holds the parameter. RegisterControls subscribes to its
        /// PropertyChanged, and Dispose unsubscribes.
        /// </summary>
        private ApplicationDefinitionWidget widget;
        private string paramName;
        private string paramLabel;
        private string description;

        private ApplicationDefinitionComponentBrowser menuBrowser;
        /// <summary>
        /// The editor whose ApplicationDefinition events were subscribed, kept so Dispose detaches
        /// from that same editor. It stays null when RegisterControls finds no editor or
        /// definition.
        /// </summary>
        private ApplicationDefinitionEditor registeredEditor;

        public ApplicationDefinitionTargetParamEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null parameterInfo leaves the control uninitialized, with no label, values or event
        /// subscriptions.
        /// </summary>
        public void Initialize(ApplicationDefinitionWidget widget, ApplicationDefinitionWidgetParameterType parameterInfo)
        {
            if (parameterInfo != null)
                Initialize(widget, parameterInfo.Name, parameterInfo.Label, parameterInfo.Description);
        }

        public void Initialize(ApplicationDefinitionWidget widget, string paramName, string paramLabel, string description)
        {
            //Initialize parameter browser
            //(CommandHandler must be initialized, at this point as there is no call to InitCommandHandler for the browser)
            this.menuBrowser = new ApplicationDefinitionComponentBrowser(ApplicationDefinitionEditor.GetApplicationDefinition(this),
                                                                            CommandHandler.FindCommandHandler(this),
                                                                        false, false, false, true, false,
                                                                        ApplicationDefinitionComponentListControl.TypeFilter.NotContainable);
            this.menuBrowser.ContainerFilter = "ContextMenu";

            this.widget = widget;
            this.paramName = paramName;
            // A null or whitespace-only label falls back to the parameter name. For example, label
            // "  " with name "Target" shows "Target".
            this.paramLabel = (paramLabel == null || paramLabel.Trim().Length == 0) ? paramName : paramLabel;
            this.description = description;

            label.Text = this.paramLabel;
            toolTip.SetToolTip(label, this.description);

            UpdateControls();
            RegisterControls();
        }   //  Initialize()


        private void UpdateControls()
        {
            // Without a parameter name, widget or custom content there is nothing to read, so the
            // controls keep their previous state.
            if (paramName != null && widget != null && widget.CustomContent != null)
            {
                UpdateComboBox();
                textBox.Text = GetCurrentTarget();
            }
        }   //  UpdateControls()

        private void UpdateControlAvailability()
        {
            // The combo text is compared with the localized string, so the displayed text is what
            // identifies the choice. The text box is shown only for the named-frame choice.
            if (comboBoxTargetType.Text == LocalizedStrings.GetString("ApplicationDefinition.TargetSpecifiedFrame"))
                textBox.Visible = true;
            else
                textBox.Visible = false;
        }   //  UpdateControlAvailability()


        /// <summary>
        /// The parameter can be stored in two ways. With the custom-content type it comes from
        /// GetParameter; otherwise it comes from a property of CustomContent named exactly
        /// paramName. A missing property, a non-string value or a null value all give "", so the
        /// result is never null.
        /// </summary>
        private string GetCurrentTarget()
        {
            string s = null;
            ApplicationDefinitionWidgetCustomContent custom = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
            if (custom != null)
            {
                s = custom.GetParameter(paramName);
            }
            else
            {
                PropertyInfo info = widget.CustomContent.GetType().GetProperty(paramName);
                if (info != null)
                    s = info.GetValue(widget.CustomContent, null) as string;
            }

            if (s == null)
                s = "";

            return s;
        }   //  GetCurrentTarget()

        private void UpdateComboBox()
        {
            // The stored value is read before the items are rebuilt, because the selection below
            // depends on it.
            string s = GetCurrentTarget();

            comboBoxTargetType.Items.Clear();
            string taskPaneId = GetTaskPaneId();
            // The task pane option appears only when GetTaskPaneId found a TaskPane widget whose
            // name is one of the template's panel ids.
            if (taskPaneId != null && taskPaneId.Length > 0)
                comboBoxTargetType.Items.Add(LocalizedStrings.GetString("ApplicationDefinition.TargetTaskPane"));
            comboBoxTargetType.Items.Add(LocalizedStrings.GetString("ApplicationDefinition.TargetSpecifiedFrame"));
            comboBoxTargetType.Items.Add(LocalizedStrings.GetString("ApplicationDefinition.TargetNewWindow"));

            // The checks run in order: a value equal to the task pane id, then a blank value (new
            // window), then anything else (named frame). For example, with pane id "TaskPane1",
            // the value "TaskPane1" selects task pane, "" selects new window, and "myFrame"
            // selects named frame and shows the text box.
            if (s == taskPaneId)
                comboBoxTargetType.SelectedItem = LocalizedStrings.GetString("ApplicationDefinition.TargetTaskPane");
            else if (s == null || s.Trim().Length == 0)
                comboBoxTargetType.SelectedItem = LocalizedStrings.GetString("ApplicationDefinition.TargetNewWindow");
            else
                comboBoxTargetType.SelectedItem = LocalizedStrings.GetString("ApplicationDefinition.TargetSpecifiedFrame");

            UpdateControlAvailability();
        }   //  UpdateComboBox()


        private void RegisterControls()
        {
            ApplicationDefinitionWidget appDefWidget = widget;
            // Removed again in Dispose.
            appDefWidget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);

            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                ApplicationDefinitionWidgetCustomContent custom = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                if (custom != null)
                {
                    handler.RegisterTextBoxControl(this.textBox, new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(paramName,
                                                                    custom,
                                                                    LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel));
                }
                else
                {
                    // For content without a parameter bag, the command sets the property named
                    // paramName, the same property GetCurrentTarget reads.
                    handler.RegisterTextBoxControl(this.textBox, new SetPropertyCommand(widget.CustomContent, paramName,
                                                                    LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel));
                }
            }

            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);
            if (editor != null && editor.ApplicationDefinition != null)
            {
                // The task pane id depends on other widgets, so the control listens to the whole
                // application definition. Adding, removing or renaming a TaskPane widget can
                // change both the combo items and the selection.
                editor.ApplicationDefinition.ChildCollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(ApplicationDefinition_ChildCollectionChanged);
                editor.ApplicationDefinition.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(ApplicationDefinition_PropertyChanged);
                registeredEditor = editor;
            }
        }   //  RegisterControls()

        private void ApplicationDefinition_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Only name changes matter, because a TaskPane widget's name is the value stored as
            // the target.
            if (e.Property == ApplicationDefinitionComponent.PROP_NAME)
            {
                ApplicationDefinitionWidget w = sender as ApplicationDefinitionWidget;
                if (w != null && w.Type == "TaskPane")
                {
                    UpdateControls();
                }
            }
        }

        private void ApplicationDefinition_ChildCollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            ApplicationDefinitionWidget w = e.AffectedObject as ApplicationDefinitionWidget;
            if (w != null && w.Type == "TaskPane")
            {
                UpdateControls();
            }
        }


        private void widget_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Other property changes on the widget are ignored. Only a change to this parameter
            // re-reads the value.
            if (paramName == e.Property)
                UpdateControls();
        }   //  widget_PropertyChanged()

        private void ApplicationDefinitionTargetParamEditor_Resize(object sender, EventArgs e)
        {
            // The text box stretches to the control's right margin, but its right edge may sit at
            // most MaxTextFieldWidth past the combo box's left edge. Example: Width 400,
            // textBox.Left 150, margin 10 gives 240. With combo Left 100 and a max of 200,
            // 150+240-100=290 exceeds 200, so the width becomes 200-150+100=150.
            int width = Width - this.textBox.Left - MisaLorStudio.TextFieldRightMargin;
            if (((this.textBox.Left + width) - (this.comboBoxTargetType.Left)) > MisaLorStudio.MaxTextFieldWidth)
                width = MisaLorStudio.MaxTextFieldWidth - this.textBox.Left + this.comboBoxTargetType.Left;
            textBox.Width = width;
        }   //  ApplicationDefinitionTargetParamEditor_Resize()


        /// <summary>
        /// Returns null when there is no editor, no definition or no match. If several TaskPane
        /// widgets are template panels, the last one in the collection wins.
        /// </summary>
        private string GetTaskPaneId()
        {
            string taskPaneId = null;

            ApplicationDefinitionEditor editor = ApplicationDefinitionEditor.GetEditor(this);
            if (editor != null && editor.ApplicationDefinition != null)
            {
                ArrayList panelIds = ApplicationDefinitionResourceManager.GetInstance().GetTemplatePanelIds(editor.ApplicationDefinition.TemplateUrl, false);

                ApplicationDefinitionWidgetCollection widgets = editor.ApplicationDefinition.WidgetSet.Widgets;
                foreach (ApplicationDefinitionWidget widget in widgets)
                {
                    if (widget.Type == "TaskPane" && panelIds.Contains(widget.Name))
                        taskPaneId = widget.Name;
                }
            }
            return taskPaneId;
        }   //  GetTaskPaneId()

        /// <summary>
        /// Turns the committed choice into a stored value: task pane gives the pane id, named frame
        /// gives the text box text, and new window gives "". A null pane id also ends up as "".
        /// </summary>
        private void comboBoxTargetType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string target = null;
            string targetType = this.comboBoxTargetType.Text;
            if (targetType == LocalizedStrings.GetString("ApplicationDefinition.TargetTaskPane"))
            {
                target = GetTaskPaneId();
            }
            else if (targetType == LocalizedStrings.GetString("ApplicationDefinition.TargetSpecifiedFrame"))
            {
                target = this.textBox.Text;
                // A blank frame name falls back to the default frame name. So does a name equal to
                // the task pane id, which UpdateComboBox would otherwise read back as the task
                // pane choice.
                if (target == null || target.Trim().Length == 0 || target == GetTaskPaneId())
                {
                    target = LocalizedStrings.GetString("ApplicationDefinition.DefaultTargetFrame");
                }
            }
            else
            {
                target = "";
            }

            if (target == null)
                target = "";

            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                ApplicationDefinitionWidgetCustomContent custom = widget.CustomContent as ApplicationDefinitionWidgetCustomContent;
                if (custom != null)
                {
                    string oldvalue = custom.GetParameter(paramName);
                    // For the parameter bag, no command is added when the value is unchanged. The
                    // old value is passed to the command along with the new one.
                    if (oldvalue != target)
                    {
                        handler.AddCommand(new ApplicationDefinitionCommands.SetWidgetCustomParameterCommand(paramName, target, oldvalue,
                                                                    custom,
                                                                    LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel));
                    }
                }
                else
                {
                    // The reflected-property path adds a command on every commit, even when the
                    // value has not changed.
                    handler.AddCommand(new SetPropertyCommand(widget.CustomContent, paramName, target,
                                                                    LocalizedStrings.GetString("ApplicationDefinition.ChangeParameter") + paramLabel));
                }
            }

            // Run last so the text box shows or hides to match the new choice.
            UpdateControlAvailability();
        }   //  comboBoxTargetType_SelectionChangeCommitted()

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Detaching stops the widget and definition from calling into a disposed control.
                // A new delegate for the same method and target compares equal to the one that was
                // added, so this removes it.
                if (widget != null)
                    widget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(widget_PropertyChanged);
                if (registeredEditor != null && registeredEditor.ApplicationDefinition != null)
                {
                    registeredEditor.ApplicationDefinition.ChildCollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(ApplicationDefinition_ChildCollectionChanged);
                    registeredEditor.ApplicationDefinition.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(ApplicationDefinition_PropertyChanged);
                }
                registeredEditor = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionTargetParamEditor));
            this.label = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxTargetType = new System.Windows.Forms.ComboBox();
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
            // comboBoxTargetType
            // 
            this.comboBoxTargetType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTargetType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTargetType, "comboBoxTargetType");
            this.comboBoxTargetType.Name = "comboBoxTargetType";
            this.comboBoxTargetType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxTargetType_SelectionChangeCommitted);
            // 
            // ApplicationDefinitionTargetParamEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxTargetType);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.label);
            this.Name = "ApplicationDefinitionTargetParamEditor";
            this.Resize += new System.EventHandler(this.ApplicationDefinitionTargetParamEditor_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }   //  class
}
