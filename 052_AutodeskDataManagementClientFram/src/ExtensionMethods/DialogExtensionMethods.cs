using System;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// Shorthands the dialogs call (in no part; written from the select-folder dialog's calls).
    /// </summary>
    internal static class DialogExtensionMethods
    {
        /// <summary>Shows the error in the framework's error box, under the caption.</summary>
        public static void ShowError(this Exception error, string caption)
        {
            Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(error, caption);
        }

        /// <summary>A copy of the image scaled to the display's resolution.</summary>
        public static Image ScaleImage(this Image image)
        {
            return WindowUtilities.ScaleImage(image);
        }
    }
}
