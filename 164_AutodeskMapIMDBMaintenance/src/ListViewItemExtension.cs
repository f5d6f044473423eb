/*
 * Shows an item's status: its third column gets a status text, its image index the status's enum
 * value, and its text color red for Error, light gray for None and black for Successful, Warning
 * and Running. ResetItem reuses ChangeItem with empty text and None.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.DBMaintenance
{
    public static class ListViewItemExtension
    {
        static readonly Color ColorStandard = Color.Black;
        static readonly Color ColorError = Color.Red;
        static readonly Color ColorNotActive = Color.LightGray;

        public static void ChangeItem(this ListViewItem item, string statusText, Status status)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            // Index 2 is the third column, so the item needs at least three sub-items or the
            // indexer throws.
            item.SubItems[2].Text = statusText;
            // The enum's numeric value serves directly as the image list index, so status values
            // and image order must line up.
            item.ImageIndex = (int)status;

            // A status value outside these five cases leaves the previous color in place.
            switch (status)
            {
                case Status.Error:
                    item.ForeColor = ColorError;
                    break;
                case Status.None:
                    item.ForeColor = ColorNotActive;
                    break;
                case Status.Successful:
                case Status.Warning:
                case Status.Running:
                    item.ForeColor = ColorStandard;
                    break;
            }
        }

        /// <summary>
        /// Reset the item by clearing the status and resetting its color
        /// </summary>
        public static void ResetItem(this ListViewItem item)
        {
            ChangeItem(item, string.Empty, Status.None);
        }
    }
}
