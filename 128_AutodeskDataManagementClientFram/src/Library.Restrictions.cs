using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    public static partial class Library
    {
        /// <summary>
        /// Shows the restrictions the settings gathered; Yes means that the user chose to go on
        /// with what is not restricted.
        /// </summary>
        public static DialogResult ShowRestrictions(ShowRestrictionsSettings settings)
        {
            using (var dialog = new Dialogs.RestrictionsDialog(settings))
            {
                return dialog.ShowDialog();
            }
        }
    }
}
