/*
 * Binds the text boxes of this control to one command object, so edits go through the command
 * handler as property-setting commands and outside changes to the command refresh the fields. The
 * Command setter drives the cycle: remove the old bindings, fill the fields from the new command,
 * then bind again. Binding also subscribes to the command's PropertyChanged and to the shared
 * image loader's ImageLoaded, so the two preview pictures refresh once an image finishes loading.
 * Resizing stretches the fields up to a maximum width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    [ToolboxItem(false)]
    public partial class WebLayoutCommandProperties : UserControl
    {
        private void RegisterControls() {
            //Make sure we don't register twice
            DeregisterControls();

            // Nothing is bound when command is null; when no CommandHandler is found, the text
            // boxes stay unbound but the two event subscriptions below still happen.
            if (command!=null) {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                if (ch!=null) {
                    // Only the name box gets a converter, so a typed name passes through
                    // EnsureUniqueCommandName before its SetPropertyCommand receives it.
                    ch.RegisterTextBoxControl(this.commandNameTextBox, new SetPropertyCommand(this.command, WebLayoutCommand.PROP_NAME, LocalizedStrings.GetString("WebLayoutCommand.NameDescription")), new CommandHandler.TextBoxConverter(EnsureUniqueCommandName));
                    ch.RegisterTextBoxControl(this.textBoxLabel, new SetPropertyCommand(this.command, WebLayoutCommand.PROP_LABEL, LocalizedStrings.GetString("WebLayoutCommand.LabelChange")));
                    ch.RegisterTextBoxControl(this.imageUrlTextbox, new SetPropertyCommand(this.command, WebLayoutCommand.PROP_IMAGEURL, LocalizedStrings.GetString("WebLayoutCommand.ImageURLDescription")));
                    ch.RegisterTextBoxControl(this.tooltipTextbox, new SetPropertyCommand(this.command, WebLayoutCommand.PROP_TOOLTIP, LocalizedStrings.GetString("WebLayoutCommand.TooltipDescription")));
                    ch.RegisterTextBoxControl(this.textBoxDescription, new SetPropertyCommand(this.command, WebLayoutCommand.PROP_DESCRIPTION, LocalizedStrings.GetString("WebLayoutUIItem.DescriptionChange")));
                    ch.RegisterTextBoxControl(this.textBoxDisabledImageURL, new SetPropertyCommand(this.command, WebLayoutCommand.PROP_DISABLEDIMAGEURL, LocalizedStrings.GetString("WebLayoutUIItem.DisabledImageURLChange")));
                }
                command.PropertyChanged += new ModelObjectPropertyChangeEventHandler(this.CommandChanged);
                WebLayoutImageLoader.GetInstance().ImageLoaded += new EventHandler(WebLayoutCommandProperties_ImageLoaded);
            }
        }

        /// <summary>
        /// Returns the name unchanged when accepted. Example: the command is named "A", the user
        /// types "B" into the box, and another command is already named "B". Then name differs from
        /// command.Name and equals the box text, the loop finds "B", shows the message and throws.
        /// If name equals both command.Name and the box text, no search runs, so the command's own
        /// name is never counted as a duplicate.
        /// </summary>
        private Object EnsureUniqueCommandName(String name) {
            if (!command.Name.Equals(name) || !name.Equals(commandNameTextBox.Text)) {
                if (name.Equals(commandNameTextBox.Text)) {
                    foreach (WebLayoutCommand cmd in WebLayout.CommandSet) {
                        if (cmd.Name.Equals(name)) {
                            String message = String.Format(LocalizedStrings.GetString("WebLayoutCommand.InvalidCommandName"), name);
                            MessageBox.Show(message);
                            throw new Exception();
                        }
                    }
                }
            }
            return name;
        }

        private void DeregisterControls() {
            if (command!=null) {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                if (ch!=null) {
                    ch.DeregisterControl(this.textBoxLabel);
                    ch.DeregisterControl(this.commandNameTextBox);
                    ch.DeregisterControl(this.tooltipTextbox);
                    ch.DeregisterControl(this.imageUrlTextbox);
                    ch.DeregisterControl(this.textBoxDescription);
                    ch.DeregisterControl(this.textBoxDisabledImageURL);
                }
                // Removing with a new delegate instance works because delegate removal matches on
                // target object and method.
                command.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(this.CommandChanged);
                WebLayoutImageLoader.GetInstance().ImageLoaded -= new EventHandler(WebLayoutCommandProperties_ImageLoaded);
            }
        }

        /// <summary>
        /// Any property change on a WebLayoutCommand reloads every field, not just the one that
        /// changed.
        /// </summary>
        private void CommandChanged(object sender, ModelObjectPropertyChangeEventArgs e) {
            if (sender is WebLayoutCommand) {
                UpdateControls();
            }
        }

        /// <summary>
        /// With a null command nothing is written, so the fields keep showing the previous
        /// command's values.
        /// </summary>
        private void UpdateControls() {
            if (command != null)
            {
                this.commandNameTextBox.Text = command.Name;
                this.textBoxLabel.Text = command.Label;
                this.tooltipTextbox.Text = command.Tooltip;
                this.textBoxDescription.Text = command.Description;
                this.imageUrlTextbox.Text = command.ImageURL;
                this.textBoxDisabledImageURL.Text = command.DisabledImageURL;

                //Handle showing state of image On/Off
                this.pictureBoxImageOn.Image = WebLayoutImageLoader.GetInstance().GetImage(command.ImageURL);
                this.pictureBoxImageOff.Image = WebLayoutImageLoader.GetInstance().GetImage(command.DisabledImageURL);
            }
        }

        void OnResize(object sender, EventArgs e)
        {
            // The name box's left edge and the right margin are subtracted from the control's
            // width, and the result is capped at MaxTextFieldWidth; the name, label, tooltip and
            // description boxes and the separator all take this width.
            int newWidth = this.Width - this.commandNameTextBox.Left - MisaLorStudio.TextFieldRightMargin;

            if (newWidth > MisaLorStudio.MaxTextFieldWidth)
                newWidth = MisaLorStudio.MaxTextFieldWidth;

            commandNameTextBox.Width = newWidth;
            textBoxLabel.Width = newWidth;
            tooltipTextbox.Width = newWidth;
            // The image URL box is widened or narrowed by the offset between the picture box's
            // left edge and its own left edge, and the disabled image box copies that width so
            // both URL fields match.
            imageUrlTextbox.Width = newWidth - imageUrlTextbox.Left + pictureBoxImageOn.Left;
            this.textBoxDisabledImageURL.Width = imageUrlTextbox.Width;
            textBoxDescription.Width = newWidth;
            groupBoxSeparator.Width = newWidth;
        }

        void WebLayoutCommandProperties_ImageLoaded(object sender, EventArgs e)
        {
            // Invoke needs a window handle, so events arriving before the handle exists are
            // ignored; Invoke runs UpdateControls on the control's thread and waits for it to
            // finish.
            if (this.IsHandleCreated) {
                this.Invoke(new ImageLoadedCallback(this.UpdateControls));
            }
        }

        /// <summary>
        /// A delegate that we need in order to invoke to the UI thread.
        /// </summary>
        private delegate void ImageLoadedCallback();
    }
}
