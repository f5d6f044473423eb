using System.Drawing;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.Fdo
{
    public static class FdoUtil
    {
        /// <summary>
        /// Shows the studio's colour dialog opened on the given colour. Returns the chosen colour,
        /// or Color.Transparent when the dialog is cancelled; the custom colours are kept on OK.
        /// </summary>
        public static Color ShowColorDialog(Color color)
        {
            using (CustomColorDialog dialog = new CustomColorDialog())
            {
                dialog.Color = color;
                dialog.FullOpen = true;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return Color.Transparent;
                dialog.SaveCustomColors();
                return dialog.Color;
            }
        }

        /// <summary>
        /// The folder of the style ramps (colour palette files, *.pf) that the theming editors offer: "StyleRamps"
        /// beside the program. Null when there is none, and the editors then offer no palette.
        /// </summary>
        public static string GetStyleRampPath()
        {
            string path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "StyleRamps");
            return System.IO.Directory.Exists(path) ? path : null;
        }
    }
}
