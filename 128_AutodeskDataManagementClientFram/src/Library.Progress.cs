using System.Globalization;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    public static partial class Library
    {
        /// <summary>
        /// Sets the culture of this library's strings and of the base framework's, so that both
        /// layers show one language.
        /// </summary>
        public static void SetCulture(CultureInfo info)
        {
            Resource.Culture = info;
            Framework.Library.SetCulture(info);
        }

        /// <summary>
        /// A new progress window with the given caption, not yet shown: it reports the progress
        /// handed to it and closes itself when the task it is shown for ends.
        /// </summary>
        public static IProgressView GetProgressView(string caption)
        {
            return new Dialogs.ProgressDialog(caption);
        }
    }
}
