/*
 * Color dialog whose custom color slots are loaded from a stored preference when it is
 * constructed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Autodesk.Spatial.Studio.UI
{
    [ToolboxItem(false)]
    public class CustomColorDialog : ColorDialog
	{
        private const string CustomColorsRegKey = "CustomColors";
        
        public CustomColorDialog()
		{
            RestoreCustomColors();
		}

		public void RestoreCustomColors()
		{
            this.CustomColors = Preference.CustomColors.Value;
		}
		/// <summary>
		/// Edits to the custom slots persist only if this is called.
		/// </summary>
		public void SaveCustomColors()
		{
            Preference.CustomColors.Value = this.CustomColors;
		}
	}
}
