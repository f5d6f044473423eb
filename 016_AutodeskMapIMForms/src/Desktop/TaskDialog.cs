using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Windows;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Task Dialogs provide modal popup dialogs that display important information to the user, as well as an actions menu customized to that
    /// information.
    /// </summary>
    /// <remarks>This class is wrapped used by Autodesk's <see cref="Autodesk.Windows.TaskDialog"/> to provide a consistent end-user experience.
    /// Any additional parameters that were introduced by the Autodesk.Windows variant are not mapped into this class.</remarks>
    public class TaskDialog
    {
        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="mainInstruction">The message</param>
        /// <remarks>Defaults to <see cref="ProductInfo.CurrentProductName"/> as title and One button to dismiss: <see cref="TaskDialogButtons.Ok"/>. Default Icon is none.</remarks>
        public static TaskDialogResult Show([NotNull] string mainInstruction)
        {
            // The third argument is a string, so this binds to the overload that takes a title; a
            // null additionalInfo means no details section.
            return Show(null, mainInstruction, ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.None, additionalInfo: null);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="parent">Handle to parent Window (or null).</param>
        /// <param name="mainInstruction">The message</param>
        /// <remarks>Defaults to <see cref="ProductInfo.CurrentProductName"/> as title and One button to dismiss: <see cref="TaskDialogButtons.Ok"/>. Default Icon is none.</remarks>
        public static TaskDialogResult Show([CanBeNull] IWin32Window parent, [NotNull] string mainInstruction)
        {
            return Show(parent, mainInstruction, ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.None, additionalInfo: null);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="parent">Handle to parent Window (or null).</param>
        /// <param name="mainInstruction">The message</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <remarks>Uses the <see cref="ProductInfo.CurrentProductName"/> as the dialog title.</remarks>
        public static TaskDialogResult Show(IWin32Window parent, [NotNull] string mainInstruction, TaskDialogButtons commandButtons, TaskDialogIcons icon)
        {
            return Show(parent, mainInstruction, ProductInfo.CurrentProductName, commandButtons, icon, additionalInfo: null);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="parent">Handle to parent Window (or null).</param>
        /// <param name="mainInstruction">The message</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <param name="additionalInfo">Additional information in the dialog summanry area</param>
        /// <remarks>Uses the <see cref="ProductInfo.CurrentProductName"/> as the dialog title.</remarks>
        public static TaskDialogResult Show(IWin32Window parent, [NotNull] string mainInstruction, TaskDialogButtons commandButtons, TaskDialogIcons icon, string additionalInfo, bool showAdditionalInfoInFooterArea = false)
        {
            return Show(parent, mainInstruction, ProductInfo.CurrentProductName, commandButtons, icon, additionalInfo, showAdditionalInfoInFooterArea);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="parent">Handle to parent Window (or null).</param>
        /// <param name="mainInstruction">The message</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <param name="additionalInfo">Additional information in the dialog summary area</param>
        /// <remarks>Uses the <see cref="ProductInfo.CurrentProductName"/> as the dialog title.</remarks>
        public static TaskDialogResult Show(IWin32Window parent, [NotNull] string mainInstruction, TaskDialogButtons commandButtons, TaskDialogIcons icon, [CanBeNull] ICollection<string> additionalInfo, bool showAdditionalInfoInFooterArea = false)
        {
            // Blank entries are skipped and each kept entry ends with a line break. For example,
            // {"a", "", "b"} becomes "a", newline, "b", newline. A null or empty collection gives
            // an empty string, so the final overload shows no details section.
            StringBuilder textBuilder = new StringBuilder();

            // Skip empty values; null references are not allowed in the collection.
            if (additionalInfo != null && additionalInfo.Count > 0)
            {
                foreach (string element in additionalInfo)
                {
                    if (element == null)
                    {
                        // The throw happens before any dialog is shown, so one null entry blocks
                        // the whole dialog, not just that line.
                        throw new ArgumentException("The collection must not contain null references", "additionalInfo");
                    }
                    else if (element.Length == 0)
                    {
                        continue;
                    }
                    else
                    {
                        textBuilder.AppendLine(element);
                    }
                }
            }

            // The product name is passed as the title here, so this overload never lets the caller
            // choose a title.
            return Show(parent, mainInstruction, ProductInfo.CurrentProductName, commandButtons, icon, textBuilder.ToString(), showAdditionalInfoInFooterArea);
        }

        /// <summary>
        /// Shows IM Core Task dialog with a title and no additional information.
        /// </summary>
        public static TaskDialogResult Show(IWin32Window parent, [NotNull] string mainInstruction, [CanBeNull] string title, TaskDialogButtons commandButtons, TaskDialogIcons icon)
        {
            return Show(parent, mainInstruction, title, null, commandButtons, icon, null);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="parent">Handle to parent Window (or null).</param>
        /// <param name="mainInstruction">The message</param>
        /// <param name="title"> The descriptive title of the Task Dialog window.</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <param name="additionalInfo">Additional information in the dialog summanry area</param>
        public static TaskDialogResult Show(IWin32Window parent, [NotNull] string mainInstruction, [CanBeNull] string title, TaskDialogButtons commandButtons, TaskDialogIcons icon, string additionalInfo, bool showAdditionalInfoInFooterArea = false)
        {
            return Show(parent, mainInstruction, title, null, commandButtons, icon, additionalInfo, showAdditionalInfoInFooterArea);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="parent">Handle to parent Window (or null).</param>
        /// <param name="mainInstruction">The message</param>
        /// <param name="title">The descriptive title of the Task Dialog window.</param>
        /// <param name="contentText">The standard content text of the Task Dialog window.</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <param name="additionalInfo">Additional information in the dialog summanry area</param>
        public static TaskDialogResult Show(IWin32Window parent, [NotNull] string mainInstruction, [CanBeNull] string title, [CanBeNull] string contentText, TaskDialogButtons commandButtons, TaskDialogIcons icon, string additionalInfo, bool showAdditionalInfoInFooterArea = false)
        {
            // linkButtons is null on this path, so the returned int comes from the common buttons
            // and is cast back to the enum.
            return (TaskDialogResult)Show(parent, mainInstruction, title, contentText, null, commandButtons, icon, additionalInfo, showAdditionalInfoInFooterArea);
        }

        /// <summary>Shows IM Core Task dialog</summary>
        /// <param name="mainInstruction">The message</param>
        /// <param name="title">The descriptive title of the Task Dialog window.</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <param name="additionalInfo">Additional information in the dialog summanry area</param>
        public static TaskDialogResult Show([NotNull] string mainInstruction, [CanBeNull] string title, TaskDialogButtons commandButtons, TaskDialogIcons icon, string additionalInfo, bool showAdditionalInfoInFooterArea = false)
        {
            return Show(null, mainInstruction, title, commandButtons, icon, additionalInfo, showAdditionalInfoInFooterArea);
        }

        /// <summary>Shows IM Core Task dialog</summary>
        /// <param name="mainInstruction">The message</param>
        /// <param name="title"> The descriptive title of the Task Dialog window.</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        public static TaskDialogResult Show([NotNull] string mainInstruction, [CanBeNull] string title, TaskDialogButtons commandButtons, TaskDialogIcons icon)
        {
            // Passing null contentText explicitly sends this call to the overload that takes
            // content text, with no details and no footer.
            return Show(null, mainInstruction, title, (string)null, commandButtons, icon, additionalInfo: null, showAdditionalInfoInFooterArea: false);
        }

        /// <summary>Shows IM Core Task dialog</summary>
        /// <param name="mainInstruction">The message</param>
        /// <param name="title">The descriptive title of the Task Dialog window.</param>
        /// <param name="contentText">The standard content text of the Task Dialog window.</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        public static TaskDialogResult Show([NotNull] string mainInstruction, [CanBeNull] string title, [CanBeNull] string contentText, TaskDialogButtons commandButtons, TaskDialogIcons icon)
        {
            return Show(null, mainInstruction, title, contentText, commandButtons, icon, additionalInfo: null, showAdditionalInfoInFooterArea: false);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="mainInstruction">The message</param>
        /// <param name="title">The descriptive title of the Task Dialog window.</param>
        /// <param name="contentText">The standard content text of the Task Dialog window.</param>
        /// <param name="linkButtons">A KeyValuePair[key=resulting button id, value=link button text] of urls using the win7-style commandlink</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <param name="additionalInfo">Additional information in the dialog summanry area</param>
        /// <returns>On success, the id of the clink link button. The id of standard buttons on failure.</returns>
        public static int Show([NotNull] string mainInstruction, [CanBeNull] string title, [CanBeNull] string contentText, [CanBeNull] IDictionary<int, string> linkButtons, [CanBeNull] TaskDialogButtons commandButtons, [CanBeNull] TaskDialogIcons icon, [CanBeNull] string additionalInfo, bool showAdditionalInfoInFooterArea = false, [CanBeNull] string verificationHandlerData = null, [CanBeNull] string verificationText = null)
        {
            // Forwards with a null parent, so the dialog has no owner window.
            return Show(null, mainInstruction, title, contentText, linkButtons, commandButtons, icon, additionalInfo, showAdditionalInfoInFooterArea, verificationHandlerData, verificationText);
        }

        /// <summary>
        /// Shows IM Core Task dialog
        /// </summary>
        /// <param name="parent">Handle to parent Window (or null).</param>
        /// <param name="mainInstruction">The message</param>
        /// <param name="title">The descriptive title of the Task Dialog window.</param>
        /// <param name="contentText">The standard content text of the Task Dialog window.</param>
        /// <param name="linkButtons">A KeyValuePair[key=resulting button id, value=link button text] of urls using the win7-style commandlink</param>
        /// <param name="commandButtons">Buttons to show to dismiss the dialog</param>
        /// <param name="icon">Type of icon to feature in the dialog</param>
        /// <param name="additionalInfo">Additional information in the dialog summanry area</param>
        public static int Show([CanBeNull] IWin32Window parent, [NotNull] string mainInstruction, [CanBeNull] string title, [CanBeNull] string contentText, [CanBeNull] IDictionary<int, string> linkButtons, TaskDialogButtons commandButtons, TaskDialogIcons icon, [CanBeNull] string additionalInfo, bool showAdditionalInfoInFooterArea = false, [CanBeNull] string verificationHandlerData = null, [CanBeNull] string verificationText = null)
        {
            // Every overload ends up here, so this is the only place mainInstruction is checked.
            // Both null and empty are rejected before any dialog is built.
            if (mainInstruction == null)
            {
                throw new ArgumentNullException("mainInstruction");
            }
            else if (mainInstruction.Length == 0)
            {
                throw new ArgumentException("Parameter must not be an empty string", "mainInstruction");
            }

            // An empty title is treated like null. Both fall back to the product name, so the
            // window is never shown without a caption.
            if (string.IsNullOrEmpty(title))
            {
                title = ProductInfo.CurrentProductName;
            }

            var dialog = new Autodesk.Windows.TaskDialog();
            dialog.EnableVerificationHandler = false;
            dialog.AllowDialogCancellation = true;
            dialog.WindowTitle = title;
            dialog.MainInstruction = mainInstruction;
            dialog.ContentText = contentText;

            // None leaves CommonButtons untouched, so the dialog's own default button set applies.
            if (commandButtons != TaskDialogButtons.None)
            {
                dialog.CommonButtons = (TaskDialogCommonButtons)commandButtons;
            }

            dialog.MainIcon = (TaskDialogIcon)icon;

            if (linkButtons != null)
            {
                // Command-link style is switched on for any non-null dictionary, even an empty
                // one, which then adds no link buttons.
                dialog.UseCommandLinks = true;
                foreach (KeyValuePair<int, string> entry in linkButtons)
                {
                    var tButton = new TaskDialogButton();
                    // The dictionary key is the id Show returns when this link is clicked, and the
                    // value is its caption.
                    tButton.ButtonId = entry.Key;
                    tButton.ButtonText = entry.Value;
                    dialog.Buttons.Add(tButton);
                }
            }

            // The show and hide captions and the expanded text are only set when there are details
            // to show.
            if (!string.IsNullOrEmpty(additionalInfo))
            {
                dialog.ExpandedControlText = Resources.TaskDialogHideDetails;
                dialog.CollapsedControlText = Resources.TaskDialogShowDetails;
                dialog.ExpandedText = additionalInfo;
                // The flag chooses whether the details appear in the footer area instead of under
                // the content text.
                dialog.ExpandFooterArea = showAdditionalInfoInFooterArea;
            }

            // verificationText is only applied together with non-empty verificationHandlerData. A
            // text passed on its own is ignored.
            if (!string.IsNullOrEmpty(verificationHandlerData))
            {
                dialog.VerificationHandlerData = verificationHandlerData;
                dialog.VerificationText = verificationText;
            }

            // A null parent leaves the dialog without an owner.
            return dialog.Show(parent);
        }
    }
}
