/*
 * Shows the four text properties of one flyout item in stacked text boxes and keeps them tied to
 * it. Assigning Flyout unhooks the previous item, fills the boxes from the new one, then binds
 * each box to a property-setting command through the command handler found for this control and
 * listens for the item's changes, which refill every box. A null flyout leaves the boxes empty and
 * unbound.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Property panel of a flyout menu of a container (label, tooltip, image URL and image class),
    /// in the shape of ApplicationDefinitionUiWidgetProperties: the boxes are bound to the flyout
    /// through undoable commands and follow its changes.
    /// </summary>
    [ToolboxItem(false)]
    public class ApplicationDefinitionFlyoutProperties : UserControl
    {
        private ApplicationDefinition applicationDefinition;
        private ApplicationDefinitionFlyoutItem flyout;
        private readonly TextBox textBoxLabel = new TextBox();
        private readonly TextBox tooltipTextbox = new TextBox();
        private readonly TextBox imageUrlTextbox = new TextBox();
        private readonly TextBox textBoxImageClass = new TextBox();

        public ApplicationDefinitionFlyoutProperties()
        {
            // The two arrays pair by index, so a box added to one needs its name at the same place
            // in the other.
            TextBox[] boxes = { textBoxLabel, tooltipTextbox, imageUrlTextbox, textBoxImageClass };
            string[] names = { "textBoxLabel", "tooltipTextbox", "imageUrlTextbox", "textBoxImageClass" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Name = names[i];
                // Rows are 26 pixels apart from y = 4, so the fourth box (i = 3) sits at y = 82;
                // the right anchor widens the boxes with the panel.
                boxes[i].Location = new Point(4, 4 + i * 26);
                boxes[i].Width = 280;
                boxes[i].Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                Controls.Add(boxes[i]);
            }
        }

        /// <summary>The definition the flyout belongs to.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public ApplicationDefinition ApplicationDefinition
        {
            get { return applicationDefinition; }
            set { applicationDefinition = value; }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public ApplicationDefinitionFlyoutItem Flyout
        {
            get { return flyout; }
            set
            {
                // Assigning the same flyout again does nothing, so its change handler is not added
                // a second time.
                if (flyout != value)
                {
                    // Deregistering must run before the field changes, because it unsubscribes
                    // from the flyout held at that moment.
                    DeregisterControls();
                    flyout = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        private void RegisterControls()
        {
            if (flyout == null)
                return;
            // Without a command handler in reach the boxes stay unbound, yet the subscription
            // below still lets the flyout's changes refresh them.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                // Each box gets its own command naming the flyout property it writes and a
                // localized description of the change.
                handler.RegisterTextBoxControl(textBoxLabel, new SetPropertyCommand(flyout, ApplicationDefinitionFlyoutItem.PROP_LABEL, LocalizedStrings.GetString("ApplicationDefinition.LabelChange")));
                handler.RegisterTextBoxControl(tooltipTextbox, new SetPropertyCommand(flyout, ApplicationDefinitionFlyoutItem.PROP_TOOLTIP, LocalizedStrings.GetString("ApplicationDefinition.TooltipChange")));
                handler.RegisterTextBoxControl(imageUrlTextbox, new SetPropertyCommand(flyout, ApplicationDefinitionFlyoutItem.PROP_IMAGEURL, LocalizedStrings.GetString("ApplicationDefinition.ImageUrlChange")));
                handler.RegisterTextBoxControl(textBoxImageClass, new SetPropertyCommand(flyout, ApplicationDefinitionFlyoutItem.PROP_IMAGECLASS, LocalizedStrings.GetString("ApplicationDefinition.ImageClassChange")));
            }
            flyout.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(FlyoutChanged);
        }

        private void DeregisterControls()
        {
            if (flyout == null)
                return;
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
            {
                handler.DeregisterControl(textBoxLabel);
                handler.DeregisterControl(tooltipTextbox);
                handler.DeregisterControl(imageUrlTextbox);
                handler.DeregisterControl(textBoxImageClass);
            }
            // A new delegate instance still removes the one added in RegisterControls, since
            // delegates compare equal by target and method.
            flyout.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(FlyoutChanged);
        }

        private void FlyoutChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Whatever property changed, all four boxes are reloaded.
            UpdateControls();
        }

        private void UpdateControls()
        {
            // A null flyout blanks every box.
            textBoxLabel.Text = flyout == null ? "" : flyout.Label;
            tooltipTextbox.Text = flyout == null ? "" : flyout.Tooltip;
            imageUrlTextbox.Text = flyout == null ? "" : flyout.ImageUrl;
            textBoxImageClass.Text = flyout == null ? "" : flyout.ImageClass;
        }
    }
}
