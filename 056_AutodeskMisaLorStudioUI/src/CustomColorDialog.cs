/*
 * A ColorDialog whose custom colour slots are loaded from Preference.CustomColors when it is
 * constructed. SaveCustomColors writes the dialog's current custom colours back to that
 * preference, and must be called explicitly after the dialog is used. RestoreCustomColors can also
 * be called again to reload the slots.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI
{
    [ToolboxItem(false)]
    public class CustomColorDialog : ColorDialog
    {
        private const String CustomColorsRegKey = "CustomColors";
        public CustomColorDialog()
            : base()
        {
            // Update the standard color dialog with any custom entries we may have
            RestoreCustomColors();
        }

        public void RestoreCustomColors()
        {
            int[] colors = Preference.CustomColors.Value;

            this.CustomColors = colors;
        }

        public void SaveCustomColors()
        {
            Preference.CustomColors.Value = this.CustomColors;
        }
    }
}
