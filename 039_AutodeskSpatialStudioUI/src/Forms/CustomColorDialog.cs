using System.Windows.Forms;
using System.ComponentModel;


namespace Autodesk.Spatial.Studio.UI.Forms
{
    /// <summary>
    /// Hidden from the designer toolbox; it is built in code wherever a color choice is needed.
    /// </summary>
    [ToolboxItem(false)]
    public class CustomColorDialog : ColorDialog
    {
        private const string CustomColorsRegKey = "CustomColors";

        /// <summary>
        /// Restoring in the constructor means every new dialog opens with the last saved custom
        /// colors without any call from the caller.
        /// </summary>
        public CustomColorDialog()
        {
            //restore custom colors on dialog instantiation
            RestoreCustomColors();
        }

        /// <summary>
        /// Reads the custom colors the user selects while using color dialog from the stored preferences,
        /// so that custom colors persist over sessions/colortables.
        /// </summary>
        public void RestoreCustomColors()
        {
            CustomColors = Preference.CustomColors.Value;
        }

        /// <summary>
        /// Saves the custom colors the user selects while using the color dialog
        /// to the stored preferences, so that the custom colors persist over sessions/colortables.
        /// </summary>
        public void SaveCustomColors()
        {
            // Only persisted when a caller invokes this; colors added in a dialog that is closed
            // without a call are lost.
            Preference.CustomColors.Value = CustomColors;
        }
    }
}
