using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Properties;

namespace Autodesk.Takeoff.Utilities.Controls
{
	/// <summary>
	/// Provides a message box for reporting error.
	/// </summary>
	/// <remarks>
	/// <para>Provides a message box used to gorup the error message as 1. Not Found 2. Property read/write error.</para>
	/// </remarks>
	/// <pseudocode>
	/// 1. Define a message box using the logic for an error message group.<br/>
	/// </pseudocode>
	public sealed class ErrMsgReporter
	{
        /// <summary>
        /// This class has only static members, so no instance is ever created.
        /// </summary>
        private ErrMsgReporter()
        {
        }

        /// <summary>   
        /// Show the error msg box.
        /// </summary>   
        /// <param name="errMsg">The error message string to be displayed.</param>   
        /// <returns>return the DialogResult revieved from message box show method.</returns>   
        public static DialogResult ShowExcliamMsgBox(string errMsg)
	    {
            DialogResult rst = DialogResult.None;
            // The flag is false while the modal box is open. Callers can read CanShowExcliamMsgBox
            // to avoid stacking a second box, for example from focus or validation events that
            // fire during the dialog.
            msCanShowExcliamMsgBox = false;
            // The call blocks until the user closes the box. The title comes from the localized
            // resources.
            rst = MessageBox.Show(errMsg, Resources.STR_ALERTBOXTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            msCanShowExcliamMsgBox = true;
            return rst;
	    }

        /// <summary>   
        /// Gets or sets a value indicating if the error msg box can be shown.
        /// </summary>   
        public static bool CanShowExcliamMsgBox 
        {
            get { return msCanShowExcliamMsgBox; }
            set { msCanShowExcliamMsgBox = value; }
        }
        private static bool msCanShowExcliamMsgBox = true;
    }
}
