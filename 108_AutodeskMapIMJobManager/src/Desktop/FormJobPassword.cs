/*
 * Asks for the password of the transition between two given job states, labelled with their names
 * as "from -> to". The form only collects the text: OK and Cancel close the modal dialog with
 * their DialogResult, and the caller reads Password afterwards.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.JobManager.Properties;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    /// <summary>
    /// Asks for the password of a password-protected transition between two job states; the caller
    /// checks it with JobStateTransition.CheckPassword.
    /// </summary>
    internal class FormJobPassword : DocumentForm
    {
        private readonly Label lblTransition = new Label();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        internal FormJobPassword(Autodesk.Map.IM.Forms.Document doc, JobState fromState, JobState toState)
            : base(doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            if (fromState == null)
                throw new ArgumentNullException("fromState");
            if (toState == null)
                throw new ArgumentNullException("toState");

            Text = Resources.statePassword;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 100);

            lblTransition.SetBounds(10, 8, 300, 20);
            lblTransition.Text = string.Format(CultureInfo.CurrentCulture, "{0} -> {1}", fromState.Name, toState.Name);
            txtPassword.SetBounds(10, 32, 300, 20);
            // The input is shown masked, but Password still returns the plain text typed.
            txtPassword.UseSystemPasswordChar = true;

            btnOk.SetBounds(155, 66, 75, 23);
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnCancel.SetBounds(236, 66, 75, 23);
            // Falls back to the literal text when the resource lookup returns null.
            btnCancel.Text = Resources.ButtonTextCancel ?? "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { lblTransition, txtPassword, btnOk, btnCancel });
            // Enter and Esc trigger OK and Cancel, so the dialog can be confirmed or dismissed
            // from the keyboard.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>The password as entered.</summary>
        internal string Password
        {
            // The text is kept after Cancel too, so only the dialog result tells whether it was
            // confirmed.
            get { return txtPassword.Text; }
        }
    }
}
