/*
 * Edits where a web-layout targeted command opens: the task pane, a new window or a named frame.
 * Assigning Command unhooks the previous command, then UpdateControls copies the command's Target
 * and TargetFrame into the combo box and text box and registers them again. Edits go back as
 * SetPropertyCommands through the CommandHandler found for this control. The combo box handler
 * posts a Target change, while the text box is registered with the handler together with a
 * SetPropertyCommand for TargetFrame. Model changes come back through the PropertyChanged
 * subscription, which refreshes the controls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Hidden from the Windows Forms designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutCommandTargetParams : UserControl
    {
        public WebLayoutCommandTargetParams()
        {
            InitializeComponent();
        }

        public WebLayoutTargetedCommand Command
        {
            set
            {
                // The old command must be unhooked before the field changes, because
                // DeregisterControls removes the handler from whatever this.command holds when it
                // is called. Swapping first would leave the old command still calling
                // CommandChanged.
                if (command != value)
                {
                    DeregisterControls();
                    this.command = value;
                    UpdateControls();
                }
            }
            get
            {
                return command;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutCommandTargetParams));
			this.targetInterfaceLabel = new System.Windows.Forms.Label();
			this.textboxSpecifiedFrame = new System.Windows.Forms.TextBox();
			this.targetInterfaceComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// targetInterfaceLabel
			// 
			resources.ApplyResources(this.targetInterfaceLabel, "targetInterfaceLabel");
			this.targetInterfaceLabel.Name = "targetInterfaceLabel";
			// 
			// textboxSpecifiedFrame
			// 
			resources.ApplyResources(this.textboxSpecifiedFrame, "textboxSpecifiedFrame");
			this.textboxSpecifiedFrame.Name = "textboxSpecifiedFrame";
			// 
			// targetInterfaceComboBox
			// 
			resources.ApplyResources(this.targetInterfaceComboBox, "targetInterfaceComboBox");
			this.targetInterfaceComboBox.Items.AddRange(new object[] {
																		 resources.GetString("targetInterfaceComboBox.Items"),
																		 resources.GetString("targetInterfaceComboBox.Items1"),
																		 resources.GetString("targetInterfaceComboBox.Items2")});
			this.targetInterfaceComboBox.Name = "targetInterfaceComboBox";
			this.targetInterfaceComboBox.SelectedIndexChanged += new System.EventHandler(this.targetInterfaceComboBox_SelectedIndexChanged);
			// 
			// WebLayoutCommandTargetParams
			// 
			this.Controls.Add(this.targetInterfaceLabel);
			this.Controls.Add(this.textboxSpecifiedFrame);
			this.Controls.Add(this.targetInterfaceComboBox);
			this.Name = "WebLayoutCommandTargetParams";
			resources.ApplyResources(this, "$this");
			this.Resize += new System.EventHandler(this.WebLayoutCommandTargetParams_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Deregisters first so that repeated calls do not stack PropertyChanged handlers. The text
        /// box is bound only when a CommandHandler is found for this control, but the
        /// PropertyChanged subscription is made either way.
        /// </summary>
        private void RegisterControls()
        {
            DeregisterControls();

            if (this.command != null)
            {
                CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                if (commandHandler != null)
                {
                    commandHandler.RegisterTextBoxControl(this.textboxSpecifiedFrame,
                        new SetPropertyCommand(this.command, WebLayoutTargetedCommand.PROP_TARGETFRAME, LocalizedStrings.GetString("WebLayoutCommand.TargetFrameDescription")));
                }
                this.command.PropertyChanged += new ModelObjectPropertyChangeEventHandler(this.CommandChanged);
            }
        }

        private void DeregisterControls()
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            if (commandHandler != null)
            {
                commandHandler.DeregisterControl(this.textboxSpecifiedFrame);
            }
            if (this.command != null)
            {
                // Removal works with a new delegate instance because delegates over the same
                // method and target compare equal; removing a handler that is not subscribed does
                // nothing.
                this.command.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(this.CommandChanged);
            }
        }

        /// <summary>
        /// Refreshes only when the sender is a WebLayoutCustomCommand; changes raised by any other
        /// sender are ignored.
        /// </summary>
        private void CommandChanged(Object sender, ModelObjectPropertyChangeEventArgs e)
        {
            if (sender is WebLayoutCustomCommand)
            {
                this.UpdateControls();
            }
        }

        // Refresh the controls from the current command's target settings
        void UpdateControls()
        {
            // The text box is detached from the command handler and the command's PropertyChanged
            // is unhooked while the values below are written. RegisterControls at the end attaches
            // both again.
            DeregisterControls();

            bool isSpecifiedFrame = false;
            if (this.command != null)
            {
                // Setting SelectedIndex fires targetInterfaceComboBox_SelectedIndexChanged, which
                // adds a command only when the chosen target differs from command.Target. For the
                // three known targets the index matches, so this refresh adds no command.
                switch (command.Target)
                {
                    case TargetType.TaskPane:
                        this.targetInterfaceComboBox.SelectedIndex = 0;
                        break;
                    case TargetType.NewWindow:
                        this.targetInterfaceComboBox.SelectedIndex = 1;
                        break;
                    case TargetType.SpecifiedFrame:
                        this.targetInterfaceComboBox.SelectedIndex = 2;
                        // The frame text box is filled and enabled only for a SpecifiedFrame
                        // target on an editable command. In every other case it shows an empty
                        // string and is disabled.
                        isSpecifiedFrame = command.IsEditable();
                        break;
                    default:
                        this.targetInterfaceComboBox.SelectedIndex = 1;
                        break;
                }
            }

            this.textboxSpecifiedFrame.Text = isSpecifiedFrame ? this.command.TargetFrame : String.Empty;

            // With no command, both controls end up disabled, but the combo box keeps whatever
            // selection it had.
            this.targetInterfaceComboBox.Enabled = this.command != null && this.command.IsEditable();
            this.textboxSpecifiedFrame.Enabled = isSpecifiedFrame;

            RegisterControls();
        }

        // Handle resizing the text field
        private void WebLayoutCommandTargetParams_Resize(object sender, EventArgs e)
        {
            // The text box ends TextFieldRightMargin short of the panel's right edge, capped at
            // MaxTextFieldWidth past the combo box's left edge. For example, with client width 600,
            // margin 10, max 300 and combo Left 100: 590 is capped to 400, and width is 400 minus
            // the text box's Left.
            int rightSide = this.ClientSize.Width - MisaLorStudio.TextFieldRightMargin;
            if (rightSide - this.targetInterfaceComboBox.Left > MisaLorStudio.MaxTextFieldWidth)
            {
                rightSide = this.targetInterfaceComboBox.Left + MisaLorStudio.MaxTextFieldWidth;
            }
            this.textboxSpecifiedFrame.Width = rightSide - this.textboxSpecifiedFrame.Left;
        }

        /// <summary>
        /// Maps the selected index back to a target. Index 0 and any unexpected index, including -1
        /// when nothing is selected, become TaskPane. A Target change is posted through the command
        /// handler only when it differs from the command's current target, so selections echoed by
        /// UpdateControls record nothing.
        /// </summary>
        private void targetInterfaceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
            TargetType target;
            switch (targetInterfaceComboBox.SelectedIndex)
            {
                case 1:
                    target = TargetType.NewWindow;
                    break;
                case 2:
                    target = TargetType.SpecifiedFrame;
                    break;
                case 0:
                default:
                    target = TargetType.TaskPane;
                    break;
            }
            if (this.command != null && this.command.Target != target)
            {
                commandHandler.AddCommand(new SetPropertyCommand(this.command,
                    WebLayoutTargetedCommand.PROP_TARGET,
                    target, LocalizedStrings.GetString("WebLayoutCommand.TargetDescription")));
            }
        }

        private Label targetInterfaceLabel;
        private ComboBox targetInterfaceComboBox;
        private TextBox textboxSpecifiedFrame;
        private Container components = null;
        private WebLayoutTargetedCommand command = null;

        const int TARGET_TASKPANE = 0;
        const int TARGET_NEWWINDOW = 1;
        const int TARGET_SPECIFIED = 2;
    }
}
