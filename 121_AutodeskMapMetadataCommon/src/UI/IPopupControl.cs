namespace Autodesk.Map.Metadata.Common.UI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Popup that hosts an InnerControl. Result is one of OK, CANCEL or ABORT.
    /// </summary>
    public interface IPopupControl
    {
        event EventHandler Closing;
        
        /// <summary>
        /// Gets the embedded control in the popup control.
        /// </summary>
        Control InnerControl { get; }

        /// <summary>
        /// Gets the popup result.
        /// </summary>
        PopupResult Result { get; }
    }
}
