/*
 * Panel that edits the URL of one help command. The text box is registered with the command
 * handler found for this control, bound to a SetPropertyCommand on the URL property. The panel
 * also listens for property changes on the command, so the box follows edits made elsewhere, such
 * as undo. Swapping the command always detaches from the old one before attaching to the new one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Edits the URL of a help command; edits go through the command handler so they can be undone.
    /// </summary>
    [ToolboxItem(false)]
    public class WebLayoutHelpCommandParams : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label labelURL;
        private System.Windows.Forms.TextBox textBoxURL;
        private WebLayoutHelpCommand command;

        public WebLayoutHelpCommandParams()
        {
            InitializeComponent();
        }

        public WebLayoutHelpCommand Command
        {
            get { return this.command; }
            set
            {
                // The order here matters. The old command is detached while the field still holds
                // it, the box is filled with the new URL, and only then is it registered, so the
                // handler takes over a box that already shows the command's value.
                if (this.command != value)
                {
                    DeregisterControls();
                    this.command = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        private void RegisterControls()
        {
            // Detaching first keeps the handler registration and the event subscription from being
            // added twice when this runs for a command that is already attached.
            DeregisterControls();
            if (this.command != null)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                if (handler != null)
                {
                    handler.RegisterTextBoxControl(this.textBoxURL,
                        new SetPropertyCommand(this.command, WebLayoutHelpCommand.PROP_URL, LocalizedStrings.GetString("WebLayoutHelpCommand.URLChange")));
                }
                this.command.PropertyChanged += new ModelObjectPropertyChangeEventHandler(CommandChanged);
            }
        }

        private void DeregisterControls()
        {
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                handler.DeregisterControl(this.textBoxURL);
            }
            if (this.command != null)
            {
                // A new delegate for the same method and target compares equal to the one added,
                // so this removes the earlier subscription.
                this.command.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(CommandChanged);
            }
        }

        private void UpdateControls()
        {
            // With no command the box is cleared, so a panel without a command shows no stale URL.
            this.textBoxURL.Text = command != null ? command.URL : string.Empty;
        }

        private void CommandChanged(object sender, ModelObjectPropertyChangeEventArgs e)
        {
            // Any property change of a help command refreshes the box from its URL.
            if (sender is WebLayoutHelpCommand)
            {
                UpdateControls();
            }
        }

        /// <summary>
        /// The label sits above the text box, and the box is anchored left and right so that it
        /// widens with the panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelURL = new System.Windows.Forms.Label();
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.labelURL.AutoSize = true;
            this.labelURL.Location = new System.Drawing.Point(3, 6);
            this.labelURL.Name = "labelURL";
            this.labelURL.Text = LocalizedStrings.GetString("WebLayoutHelpCommandParams.URL");
            this.textBoxURL.Location = new System.Drawing.Point(3, 24);
            this.textBoxURL.Name = "textBoxURL";
            this.textBoxURL.Width = 300;
            this.textBoxURL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.textBoxURL);
            this.Controls.Add(this.labelURL);
            this.Name = "WebLayoutHelpCommandParams";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
