/*
 * Static helpers for choosing pictures. Select shows PictureForm as a modal dialog and returns the
 * chosen name, or an empty string if the dialog is not confirmed; on OK it also tints the given
 * picture box with MainForm.ControlChangedColor to mark a change. The properties look up tree
 * image indexes by name.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.ImageResources.Tiff;
using System.Windows.Forms;
using PictureBox = System.Windows.Forms.PictureBox;

namespace Autodesk.Map.IM.Explorer.Administrator
{
    public class Picture
    {
        internal static string Select(Autodesk.Map.IM.Forms.Application application, PictureBox pbx,bool isDesktop)
        {
            var selectedPicture = string.Empty;
            using (var pictureForm = new PictureForm(application,isDesktop))
            {
                if (pictureForm.ShowDialog() == DialogResult.OK)
                {
                    selectedPicture = pictureForm.SelectedPicture;
                    // The box is tinted on every OK, even when no item is selected and the
                    // returned name is empty.
                    pbx.BackColor = MainForm.ControlChangedColor;
                }
            }
            return selectedPicture;
        }

        /// <summary>
        /// Each read performs a fresh lookup; no index is cached.
        /// </summary>
        internal static int Statement { get { return TiffImageListProvider.GetImageIndex("Category_STATEMENT"); } }

        internal static int Definition { get { return TiffImageListProvider.GetImageIndex("Category_SYMBOLOGY"); } }

        internal static int Category { get { return TiffImageListProvider.GetImageIndex("Category_CATEGORY"); } }

        internal static int Root { get { return TiffImageListProvider.GetImageIndex("Category_ROOT"); } }
    }
}
