/*
 * Edits the name of one application definition component through a single text box. Setting
 * Control unhooks the previous component and copies the new component's name into the box. It then
 * ties the box to the command handler found for this control, so a typed name is applied through a
 * SetPropertyCommand, and subscribes to the component's PropertyChanged event so outside changes
 * refresh the box. Before a name is applied, EnsureUniqueCommandName looks it up in
 * ApplicationDefinition, so that property should hold the definition that owns the component.
 * Resizing stretches the text box up to a shared maximum width.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    [ToolboxItem(true)]
    public class ApplicationDefinitionComponentProperties : UserControl
    {
        /// <summary>
        /// Only EnsureUniqueCommandName reads this, to look up a typed name; setting it does not
        /// refresh or re-register anything.
        /// </summary>
        private ApplicationDefinition _applicationDefinition;
        /// <summary>
        /// The component being edited; while it is non-null, the text box registration and the
        /// PropertyChanged subscription refer to it.
        /// </summary>
        private ApplicationDefinitionComponent _control;
        private System.Windows.Forms.Label controlNameLabel;
        private System.Windows.Forms.TextBox controlNameTextBox;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;

        public ApplicationDefinitionComponentProperties()
        {
            InitializeComponent();
        }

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
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionComponentProperties));
            this.controlNameLabel = new System.Windows.Forms.Label();
            this.controlNameTextBox = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // controlNameLabel
            // 
            resources.ApplyResources(this.controlNameLabel, "controlNameLabel");
            this.controlNameLabel.Name = "controlNameLabel";
            this.toolTip.SetToolTip(this.controlNameLabel, resources.GetString("controlNameLabel.ToolTip"));
            // 
            // controlNameTextBox
            // 
            resources.ApplyResources(this.controlNameTextBox, "controlNameTextBox");
            this.controlNameTextBox.Name = "controlNameTextBox";
            // 
            // ApplicationDefinitionComponentProperties
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.controlNameTextBox);
            this.Controls.Add(this.controlNameLabel);
            this.Name = "ApplicationDefinitionComponentProperties";
            this.Resize += new System.EventHandler(this.OnResize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public ApplicationDefinition ApplicationDefinition
        {
            get
            {
                return _applicationDefinition;
            }
            set
            {
                if (_applicationDefinition != value)
                {
                    _applicationDefinition = value;
                }
            }
        }

        public ApplicationDefinitionComponent Control
        {
            get
            {
                return _control;
            }
            // Order matters: DeregisterControls has to run while _control still holds the old
            // component, or that component's handler and the text box registration would stay
            // attached. Assigning the same instance does nothing.
            set
            {
                if (_control != value)
                {
                    DeregisterControls();

                    _control = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        /// <summary>
        /// Deregisters first so that a repeated call does not leave a second registration or
        /// subscription. If no command handler is found for this control, the text box is not tied
        /// to commands, but the PropertyChanged subscription is still made.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();

            if (_control != null)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                if (commandHandler != null)
                {
                    commandHandler.RegisterTextBoxControl(controlNameTextBox,
                        new SetPropertyCommand(_control, ApplicationDefinitionComponent.PROP_NAME, LocalizedStrings.GetString("ApplicationDefinition.NameChange")),
                        new CommandHandler.TextBoxConverter(EnsureUniqueCommandName));
                }

                _control.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(ControlChanged);
            }
        }

        /// <summary>
        /// The command handler calls this converter before setting the name property, and the
        /// returned object is the value used. A name equal to both the component's name and the box
        /// text passes unchanged. A name equal to the box text that GetControlFromId finds in the
        /// definition shows a localized message and throws instead of returning. Any other value is
        /// returned as it is, without a lookup.
        /// </summary>
        private object EnsureUniqueCommandName(string name)
        {
            // Jump out early if the text box still holds the component's current name:
            if (_control.Name == name && name == controlNameTextBox.Text)
            {
                return name;
            }

            // A name typed in the text box must not be used by another component:
            if (name == controlNameTextBox.Text && _applicationDefinition.GetControlFromId(name) != null)
            {
                string message = String.Format(LocalizedStrings.GetString("ApplicationDefinition.InvalidCommandName"), name);
                MessageBox.Show(message);
                throw new Exception();
            }
            return name;
        }

        /// <summary>
        /// Undoes RegisterControls for the current _control; with no component it does nothing.
        /// </summary>
        private void DeregisterControls()
        {
            if (_control != null)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                if (commandHandler != null)
                {
                    commandHandler.DeregisterControl(this.controlNameTextBox);
                }
                _control.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(ControlChanged);
            }
        }

        /// <summary>
        /// Any property change raised by the component refreshes the box, not only a change of
        /// name.
        /// </summary>
        void ControlChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (sender is ApplicationDefinitionComponent)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// With no component the box keeps its last text.
        /// </summary>
        private void UpdateControls()
        {
            // Map the control data to the UI: 
            if (_control != null)
            {
                this.controlNameTextBox.Text = _control.Name;
            }
        }
        /// <summary>
        /// The box runs from its left edge to the right margin, capped at the shared maximum. For
        /// example, with a width of 300, a box left of 80 and a margin of 10 the box gets 210
        /// pixels, or the maximum if that is smaller.
        /// </summary>
        private void OnResize(object sender, System.EventArgs e)
        {
            int maxTextBoxWidth = this.Width - controlNameTextBox.Left - MisaLorStudio.TextFieldRightMargin;
            if (maxTextBoxWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                maxTextBoxWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            this.controlNameTextBox.Width = maxTextBoxWidth;
        }
    }
}
