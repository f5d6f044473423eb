using System;
using System.Windows.Forms;

namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    /// <summary>
    /// Shows an exception in its own way instead of the common error dialog.
    /// </summary>
    public interface ICustomUIExceptionProvider
    {
        /// <summary>
        /// Returns true when the exception was shown; dlgResult then holds the user's choice.
        /// </summary>
        bool HandleException(Exception ex, ref DialogResult dlgResult);
    }
}
