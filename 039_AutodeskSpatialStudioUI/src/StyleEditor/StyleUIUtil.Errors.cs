using System;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// The error messages of the style editors (the rest of StyleUIUtil, in StyleUIUtil.cs, needs
    /// the CAD host's drawing and window API).
    /// </summary>
    public partial class StyleUIUtil
    {
        /// <summary>
        /// Shows only the exception message; the stack trace is not displayed.
        /// </summary>
        public static void HandleError(Exception e)
        {
            HandleError(e.Message);
        }

        public static void HandleError(String errorMessage)
        {
            MessageBox.Show(errorMessage,
                            LocalizedStringsS.GetString("GridLayer.ErrorMessageCaption"));
        }
    }
}
