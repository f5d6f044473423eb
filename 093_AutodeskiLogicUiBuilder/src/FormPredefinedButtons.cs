namespace Autodesk.iLogic.UiBuilder
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.iLogic.CommonUI;
    using Autodesk.iLogic.CommonUI.UI;
    using Autodesk.iLogic.UiBuilderCore;
    using DevExpress.XtraEditors;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Utils;

    /// <summary>
    /// Static class to get the iLogic predefined button name, as a public string, from the internal enum.
    /// </summary>
    public static class FormPredefinedButtonsName
    {
        /// <summary>
        /// Get the iLogic command name, given the command enum value
        /// </summary>
        /// <param name="buttons">The command enum value</param>
        /// <returns>The string version of the command name.</returns>
        public static string GetName(FormPredefinedButtonsEnum buttons)
        {
            // Looks up the resource string keyed by the enum member name; returns null if no
            // resource has that key.
            return Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.ResourceManager.GetString(buttons.ToString());
        }

        /// <summary>
        /// Returns the enum value corresponding to the iLogic predefined button name.
        /// </summary>
        /// <param name="name">The string value for the button name, from Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.</param>
        /// <returns>The matching enum value, or None if the name is not recognized.</returns>
        public static FormPredefinedButtonsEnum GetEnumValue(string name)
        {
            // Compares against localized resource strings, so the name must match the current UI
            // culture's text exactly.
            if (name == Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.OkCancel)
            {
                return FormPredefinedButtonsEnum.OkCancel;
            }

            if (name == Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.OkCancelApply)
            {
                return FormPredefinedButtonsEnum.OkCancelApply;
            }

            if (name == Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Done)
            {
                return FormPredefinedButtonsEnum.Done;
            }

            // Any unrecognized name, including null, maps to None.
            return FormPredefinedButtonsEnum.None;
        }
    }

    /// <summary>
    /// Constructs and adds the iLogicLib predefined buttons row to an iLogic form.
    /// </summary>
    class FormPredefinedButtons
    {
        private LayoutControl layoutControl;
        private FormImplementation formSpec;
        private PredefinedButtonControlHandlers eventHandlers;

        // Name and tag of predefined button control. Used to detect if children already added to iLogicForm is one of these.
        const string OkButtonTag = "OkButton";
        /// <summary>
        /// These tags also serve as the button item names, with a suffix added, and IsButtonTag
        /// relies on them.
        /// </summary>
        const string CancelButtonTag = "CancelButton";
        const string ApplyButtonTag = "ApplyButton";
        const string DoneButtonTag = "DoneButton";

        private SimpleButton okButton;
        private SimpleButton applyButton;
        private SimpleButton cancelButton;

        /// <summary>
        /// Last state shown, so repeated calls with the same state do nothing.
        /// </summary>
        private bool valuesChanged;
        private bool changedStatusShown;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="layoutControl">The form layout control.</param>
        /// <param name="formSpec">The form specification for the form.</param>
        /// <param name="eventHandlers">Object with a property for each of the possible form button click event handlers for iLogic predefined buttons.</param>
        internal FormPredefinedButtons(LayoutControl layoutControl, FormImplementation formSpec, PredefinedButtonControlHandlers eventHandlers)
        {
            this.layoutControl = layoutControl;
            this.formSpec = formSpec;
            this.eventHandlers = eventHandlers;
        }

        internal static bool IsButtonTag(string tag)
        {
            return (
                tag == OkButtonTag ||
                tag == CancelButtonTag ||
                tag == ApplyButtonTag ||
                tag == DoneButtonTag);
        }

        /// <summary>
        /// Unchanged values mean OK reads Close, Cancel and Apply are disabled, and Escape maps to
        /// the OK/Close button; once there are changes, Escape maps to Cancel.
        /// </summary>
        internal void ShowChangedStatus(bool changed, DynamicForm form)
        {
            // Skips the work only after a first call; the first call always applies, even for
            // false.
            if ((changed == valuesChanged) && changedStatusShown)
            {
                return;
            }

            if (cancelButton != null)
            {
                cancelButton.Enabled = changed;
            }

            if (okButton != null)
            {
                okButton.Text = changed ? Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Ok : Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Close;
                // Show the OK image to highlight the default action when there are user changes.
                okButton.Image = changed && !formSpec.IsDefaultThemeActive ? Autodesk.iLogic.CommonUI.Resources.CommonLightImages.NGxGlyphOk : null;
            }

            if (applyButton != null)
            {
                applyButton.Enabled = changed;
            }

            // The Escape mapping is only set when both OK and Cancel exist, so a form with only
            // Done never gets a CancelButton from here.
            if (form != null && cancelButton != null && okButton != null)
            {
                if (changed)
                {
                    form.CancelButton = cancelButton;
                }
                else
                {
                    form.CancelButton = okButton;
                }
            }

            valuesChanged = changed;
            changedStatusShown = true;
        }

        internal void AddButtons()
        {
            // With None, no buttons or spacers are added and ShowChangedStatus is never called.
            if (formSpec.PredefinedButtons == FormPredefinedButtonsEnum.None)
            {
                return;
            }

            LayoutControlGroup layoutGroup = layoutControl.Root;
            EmptySpaceItem emptySpace = new EmptySpaceItem();
            // The first spacer has zero minimum size so it can shrink fully; the buttons are then
            // chained to the right of the second spacer.
            emptySpace.MinSize = System.Drawing.Size.Empty;
            layoutGroup.AddItem(emptySpace);
            EmptySpaceItem nextEmptySpace = new EmptySpaceItem();
            layoutGroup.AddItem(nextEmptySpace);

            if (formSpec.PredefinedButtons == FormPredefinedButtonsEnum.Done)
            {
                LayoutControlItem doneButtonItem = AddButton(DoneButtonTag, Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Done, DoneButtonTag, eventHandlers.DoneButtonClick, null);
                // Each PlaceButton returns the trailing spacer so the next button is placed to its
                // right, keeping the order OK, Cancel, Apply.
                nextEmptySpace = PlaceButton(layoutGroup, nextEmptySpace, doneButtonItem);
            }

            if ((formSpec.PredefinedButtons == FormPredefinedButtonsEnum.OkCancel) ||
                (formSpec.PredefinedButtons == FormPredefinedButtonsEnum.OkCancelApply))
            {
                LayoutControlItem okButtonItem = AddButton(OkButtonTag, Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Ok, OkButtonTag, eventHandlers.OkButtonClick, Autodesk.iLogic.CommonUI.Resources.CommonLightImages.NGxGlyphOk);
                nextEmptySpace = PlaceButton(layoutGroup, nextEmptySpace, okButtonItem);
                okButton = okButtonItem.Control as SimpleButton;

                // Example: if OK measures 20 and Close 35, the width is max(20 + 16, 35) + 8 = 44,
                // so the button doesn't resize when its text switches between OK and Close; the
                // extra 16 leaves room for the OK image.
                if (!formSpec.IsDefaultThemeActive)
                {
                    // Make the OK button wide enough for both the OK and Close texts.
                    int okWidth = TextRenderer.MeasureText(Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Ok, okButton.Font).Width + 16;
                    int cancelWidth = TextRenderer.MeasureText(Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Close, okButton.Font).Width;
                    int widthToFit = Math.Max(okWidth, cancelWidth) + 8;
                    Size minSize = okButton.MinimumSize;
                    minSize.Width = Math.Max(widthToFit, minSize.Width);
                    okButton.MinimumSize = minSize;
                }

                LayoutControlItem cancelButtonItem = AddButton(CancelButtonTag, Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Cancel, CancelButtonTag, eventHandlers.CancelButtonClick, Autodesk.iLogic.CommonUI.Resources.CommonLightImages.NGxGlyphCancel);
                nextEmptySpace = PlaceButton(layoutGroup, nextEmptySpace, cancelButtonItem);
                cancelButton = cancelButtonItem.Control as SimpleButton;
            }

            if (formSpec.PredefinedButtons == FormPredefinedButtonsEnum.OkCancelApply)
            {
                LayoutControlItem applyButtonItem = AddButton(ApplyButtonTag, Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames.Apply, ApplyButtonTag, eventHandlers.ApplyButtonClick, Autodesk.iLogic.CommonUI.Resources.CommonLightImages.NGxGlyphApply);
                nextEmptySpace = PlaceButton(layoutGroup, nextEmptySpace, applyButtonItem);
                applyButton = applyButtonItem.Control as SimpleButton;
            }

            // Set initial button state.
            ShowChangedStatus(false, layoutControl.FindForm() as DynamicForm);
        }

        private LayoutControlItem AddButton(string name, string text, string tag, EventHandler clickHandler, Image image)
        {
            LayoutControlItem buttonItem = new LayoutControlItem();

            // The suffix marks the item as a predefined button; the button control gets the same
            // name.
            buttonItem.Name = name + "_iLogicPredefined";

            SimpleButton button;
            if (formSpec.IsDefaultThemeActive)
            {
                // Themed buttons take the theme's defaults and get no image; the image is only
                // used with the non-default theme.
                button = new CommonButton();
                WinFormsTheme.SetDefaultValues(button);
            }
            else
            {
                button = new SimpleButton();
            }
            button.Name = buttonItem.Name;
            button.Text = text;
            if (!formSpec.IsDefaultThemeActive)
            {
                button.Image = image;
            }
            // A null handler leaves the button with no click action other than its key press
            // handler.
            if (clickHandler != null)
            {
                button.Click += clickHandler;
            }
            button.KeyPress += ButtonControl.ButtonOnKeyPress;
            buttonItem.Control = button;

            buttonItem.Tag = tag;
            buttonItem.TextVisible = false;
                        
            LayoutControlExtensions.SetDefaultiLogicOptions(buttonItem);

            // Set the font, if specified.
            if (formSpec.FontForChildren != null)
            {
                LayoutControlAppearance.SetFont(buttonItem, button, formSpec.FontForChildren);
            }

            return buttonItem;
        }

        /// <summary>
        /// Place the new button item in the layout, next to the given empty space item, followed by a new empty space item.
        /// </summary>
        /// <param name="layoutGroup">The containing group for the button layout controls.</param>
        /// <param name="emptySpace">The empty space after the previous button or spacer.</param>
        /// <param name="buttonItem">The current button to place in the layout.</param>
        /// <returns>The new empty space item placed after the button.</returns>
        private static EmptySpaceItem PlaceButton(LayoutControlGroup layoutGroup, EmptySpaceItem emptySpace, LayoutControlItem buttonItem)
        {
            // Each button sits between two spacers; the spacer on its right is returned so the
            // next button goes after it.
            layoutGroup.AddItem(buttonItem, emptySpace, InsertType.Right); // Insert button after the previous empty space item.
            EmptySpaceItem nextEmptySpace = new EmptySpaceItem();
            layoutGroup.AddItem(nextEmptySpace, buttonItem, InsertType.Right); // Another empty space item after the button.
            return nextEmptySpace;
        }
    }

    /// <summary>
    /// An object with a property for each of the possible form button click event handlers
    /// for iLogic predefined buttons.
    /// </summary>
    public class PredefinedButtonControlHandlers
    {
        /// <summary>Called when the user presses the OK button, when it is present.</summary>
        public EventHandler OkButtonClick { get; set; }

        /// <summary>Called when the user presses the Cancel button, when it is present.</summary>
        public EventHandler CancelButtonClick { get; set; }

        /// <summary>Called when the user presses the Apply button, when it is present.</summary>
        public EventHandler ApplyButtonClick { get; set; }

        /// <summary>Called when the user presses the Done button, when it is present.</summary>
        public EventHandler DoneButtonClick { get; set; }
    }
}
