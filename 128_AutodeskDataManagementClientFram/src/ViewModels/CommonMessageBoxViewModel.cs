/*
 * Holds a common message box's content and turns its ButtonConfiguration into concrete buttons,
 * their captions, the default and cancel buttons, and the DialogResult each button yields. The
 * bool-flag constructor derives an icon configuration from the button layout and the error flag,
 * then chains to the main constructor. The main constructor resolves that icon configuration to an
 * image from ImageResources. CopyToClipboard builds a plain-text picture of the box from the
 * title, message, custom content, extended text and button captions, using the same button list
 * and caption lookup as the other methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Image = System.Drawing.Image;

namespace Autodesk.DataManagement.Client.Framework.Forms.ViewModels
{
    internal class CommonMessageBoxViewModel
    {
        public CommonMessageBoxViewModel(string message, string title, ButtonConfiguration buttonType, IconConfiguration iconConfiguration)
        {
            Message = message;
            // A null or empty title falls back to the default error title resource, even when the
            // box is not reporting an error.
            Title = string.IsNullOrEmpty(title) ? Resource.DefaultErrorTitle : title;
            ButtonConfiguration = buttonType;
            // CopyToClipboard appends the copy caption only when a caller later sets this to true.
            SupportsCopy = false;
            // Runs after the other properties are set; on a new instance Image is still null, so
            // the icon lookup always takes effect here.
            setImageFromIconConfiguration(iconConfiguration);
        }

        /// <summary>
        /// This overload lets callers pass an error flag instead of an icon; the static helper runs
        /// in the constructor initializer, before any instance state exists.
        /// </summary>
        public CommonMessageBoxViewModel(string message, string title, ButtonConfiguration buttonType, bool isError)
            : this(message, title, buttonType, getIconConfigurationFromButtonType(buttonType, isError))
        {
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public ButtonConfiguration ButtonConfiguration { get; set; }
        public bool SupportsCopy { get; set; }
        public string ExtendedText { get; set; }
        public bool HasExtendedText { get { return !string.IsNullOrEmpty(ExtendedText); } }
        public Control CustomContent { get; set; }
        public Image Image { get; set; }

        public string HelpTopic { get; set; }
        public string HelpTopicId { get; set; }
        public Action HelpDelegate { get; set; }
        /// <summary>
        /// Only HelpTopic decides whether the help link shows; HelpTopicId and HelpDelegate have no
        /// effect on this value.
        /// </summary>
        public bool ShowHelpLink { get { return !String.IsNullOrWhiteSpace(HelpTopic); } }

        /// <summary>
        /// Builds a new list in display order on each call; None, Ok and any unlisted value all
        /// produce a single OK button, so the list is never empty.
        /// </summary>
        public List<CommonMessageBoxButton> GetButtonsBasedOnConfiguration()
        {
            List<CommonMessageBoxButton> buttons = new List<CommonMessageBoxButton>();
            switch (ButtonConfiguration)
            {
                case ButtonConfiguration.Abort:
                    buttons.Add(CommonMessageBoxButton.Abort);
                    break;
                case ButtonConfiguration.None:
                case ButtonConfiguration.Ok:
                default:
                    buttons.Add(CommonMessageBoxButton.OK);
                    break;
                case ButtonConfiguration.OkCancel:
                    buttons.Add(CommonMessageBoxButton.OK);
                    buttons.Add(CommonMessageBoxButton.Cancel);
                    break;
                case ButtonConfiguration.RetryCancel:
                    buttons.Add(CommonMessageBoxButton.Retry);
                    buttons.Add(CommonMessageBoxButton.Cancel);
                    break;
                case ButtonConfiguration.SkipAll:
                    buttons.Add(CommonMessageBoxButton.SkipAll);
                    buttons.Add(CommonMessageBoxButton.Skip);
                    buttons.Add(CommonMessageBoxButton.Cancel);
                    break;
                case ButtonConfiguration.YesNoCancel:
                    buttons.Add(CommonMessageBoxButton.Yes);
                    buttons.Add(CommonMessageBoxButton.No);
                    buttons.Add(CommonMessageBoxButton.Cancel);
                    break;
                case ButtonConfiguration.YesNo:
                    buttons.Add(CommonMessageBoxButton.Yes);
                    buttons.Add(CommonMessageBoxButton.No);
                    break;
                case ButtonConfiguration.ContinueCancel:
                    buttons.Add(CommonMessageBoxButton.Continue);
                    buttons.Add(CommonMessageBoxButton.Cancel);
                    break;
            }
            return buttons;
        }

        /// <summary>
        /// Maps a button to its caption from Resource; any button value without its own case falls
        /// to the default label and gets the OK caption.
        /// </summary>
        public string GetButtonText(CommonMessageBoxButton btn)
        {
            string btnTextString = string.Empty;
            switch (btn)
            {
                case CommonMessageBoxButton.Abort:
                    btnTextString = Resource.AbortButtonText;
                    break;
                case CommonMessageBoxButton.Cancel:
                    btnTextString = Resource.CancelButtonText;
                    break;
                case CommonMessageBoxButton.No:
                    btnTextString = Resource.NoButtonText;
                    break;
                default:
                case CommonMessageBoxButton.OK:
                    btnTextString = Resource.OKButtonText;
                    break;
                case CommonMessageBoxButton.Retry:
                    btnTextString = Resource.RetryButtonText;
                    break;
                case CommonMessageBoxButton.Skip:
                    btnTextString = Resource.SkipButtonText;
                    break;
                case CommonMessageBoxButton.SkipAll:
                    btnTextString = Resource.SkipAllButtonText;
                    break;
                case CommonMessageBoxButton.Yes:
                    btnTextString = Resource.YesButtonText;
                    break;
                case CommonMessageBoxButton.Continue:
                    btnTextString = Resource.ContinueButtonText;
                    break;
            }
            return btnTextString;
        }

        /// <summary>
        /// Any configuration not listed in this switch keeps the initial OK value.
        /// </summary>
        public CommonMessageBoxButton GetDefaultButton()
        {
            CommonMessageBoxButton defaultBtn = CommonMessageBoxButton.OK;
            switch (ButtonConfiguration)
            {
                case ButtonConfiguration.RetryCancel:
                    defaultBtn = CommonMessageBoxButton.Retry;
                    break;
                case ButtonConfiguration.SkipAll:
                    defaultBtn = CommonMessageBoxButton.Skip;
                    break;
                case ButtonConfiguration.YesNoCancel:
                    defaultBtn = CommonMessageBoxButton.Yes;
                    break;
                case ButtonConfiguration.YesNo:
                    defaultBtn = CommonMessageBoxButton.Yes;
                    break;
                case ButtonConfiguration.Ok:
                case ButtonConfiguration.OkCancel:
                case ButtonConfiguration.None:
                case ButtonConfiguration.Abort:
                case ButtonConfiguration.ContinueCancel:
                    defaultBtn = CommonMessageBoxButton.OK;
                    break;
            }
            return defaultBtn;
        }

        /// <summary>
        /// Picks the button that stands for dismissal: Cancel wherever the layout includes one, No
        /// for YesNo, and OK for the rest, including any unlisted configuration.
        /// </summary>
        public CommonMessageBoxButton GetCancelButton()
        {
            CommonMessageBoxButton cancelBtn = CommonMessageBoxButton.OK;
            switch (ButtonConfiguration)
            {
                case ButtonConfiguration.SkipAll:
                case ButtonConfiguration.OkCancel:
                case ButtonConfiguration.YesNoCancel:
                case ButtonConfiguration.RetryCancel:
                case ButtonConfiguration.ContinueCancel:
                    cancelBtn = CommonMessageBoxButton.Cancel;
                    break;
                case ButtonConfiguration.YesNo:
                    cancelBtn = CommonMessageBoxButton.No;
                    break;
                case ButtonConfiguration.Ok:
                case ButtonConfiguration.None:
                case ButtonConfiguration.Abort:
                    cancelBtn = CommonMessageBoxButton.OK;
                    break;
            }
            return cancelBtn;
        }

        /// <summary>
        /// Several buttons map onto results with other names: SkipAll gives Abort, Skip gives
        /// Ignore and Continue gives Yes. Callers must read the result with this mapping in mind,
        /// and any unlisted button gives OK.
        /// </summary>
        public DialogResult GetDialogResult(CommonMessageBoxButton btnCode)
        {
            DialogResult dResult = DialogResult.OK;

            switch (btnCode)
            {
                case CommonMessageBoxButton.SkipAll:
                case CommonMessageBoxButton.Abort:
                    dResult = DialogResult.Abort;
                    break;
                case CommonMessageBoxButton.Cancel:
                    dResult = DialogResult.Cancel;
                    break;
                case CommonMessageBoxButton.No:
                    dResult = DialogResult.No;
                    break;
                default:
                case CommonMessageBoxButton.OK:
                    dResult = DialogResult.OK;
                    break;
                case CommonMessageBoxButton.Retry:
                    dResult = DialogResult.Retry;
                    break;
                case CommonMessageBoxButton.Skip:
                    dResult = DialogResult.Ignore;
                    break;
                case CommonMessageBoxButton.Yes:
                    dResult = DialogResult.Yes;
                    break;
                case CommonMessageBoxButton.Continue:
                    dResult = DialogResult.Yes;
                    break;
            }

            return dResult;
        }

        /// <summary>
        /// Frames the text with dash lines, each line ending in CRLF. For example, title "Error",
        /// message "Failed" and OkCancel give: dashes, "Error", dashes, "Failed", dashes, then the
        /// OK and Cancel captions three spaces apart, then dashes.
        /// </summary>
        public void CopyToClipboard()
        {
            string dash = @"--------------------" + "\r\n";
            string clipboardText = dash + Title + "\r\n" + dash;
            if (!string.IsNullOrEmpty(Message))
                clipboardText += Message + "\r\n";
            if (CustomContent != null)
            {
                // Custom content adds text only when the control implements IClipboardProvider;
                // any other control is left out without notice.
                IClipboardProvider clipboardProvider = CustomContent as IClipboardProvider;
                if (clipboardProvider != null)
                    clipboardText += clipboardProvider.GetClipboardText() + "\r\n";
            }
            // The extra leading line break leaves a blank line between the message or custom
            // content and the extended text.
            if (!string.IsNullOrEmpty(ExtendedText))
                clipboardText += "\r\n" + ExtendedText + "\r\n";
            clipboardText += dash;
            List<CommonMessageBoxButton> btns = GetButtonsBasedOnConfiguration();
            for (int i = 0; i < btns.Count; i++)
            {
                if (i > 0)
                    clipboardText += "   ";
                string btnText = GetButtonText(btns[i]);
                clipboardText += btnText;
            }
            if (SupportsCopy)
                clipboardText += "   " + Resource.CopyButtonClipboardText;
            clipboardText += "\r\n" + dash;

            // Setting the clipboard throws ExternalException when the clipboard cannot be opened,
            // for example while another process holds it. That exception is swallowed, so the copy
            // is simply lost.
            try
            {
                System.Windows.Forms.Clipboard.SetDataObject(clipboardText);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // no exception is desired - the possibility of the clipboard being accessed by another application is very small and in such cases
                // the failure to write to the clipboard is the most expected behavior
            }

        }

        /// <summary>
        /// The question layouts win over the error flag. For example, YesNo with isError true still
        /// gets Question, while Ok gets Error when the flag is true and Infromation when it is
        /// false.
        /// </summary>
        private static IconConfiguration getIconConfigurationFromButtonType(ButtonConfiguration buttonType, bool isError)
        {
            if (buttonType == ButtonConfiguration.YesNo ||
                buttonType == ButtonConfiguration.YesNoCancel ||
                buttonType == ButtonConfiguration.ContinueCancel)
                return IconConfiguration.Question;

            if (isError)
                return IconConfiguration.Error;

            return IconConfiguration.Infromation;
        }

        private void setImageFromIconConfiguration(IconConfiguration iconConfiguration)
        {
            // An image that is already set is kept; an icon configuration with no case of its own
            // also leaves Image unchanged.
            if (Image != null)
                return;

            switch (iconConfiguration)
            {
                default:
                    return;

                case IconConfiguration.Error:                    
                    Image = ImageResources.GetImage(ImageResources.ImageIds32.Error);
                    return;

                case IconConfiguration.Infromation:                                       
                    Image = ImageResources.GetImage(ImageResources.ImageIds32.Information);
                    return;
                
                case IconConfiguration.Warning:                    
                    Image = ImageResources.GetImage(ImageResources.ImageIds32.Warning);
                    return;

                case IconConfiguration.Question:                    
                   Image = ImageResources.GetImage(ImageResources.ImageIds32.Question);
                    return;
            }
        }
    }
}
