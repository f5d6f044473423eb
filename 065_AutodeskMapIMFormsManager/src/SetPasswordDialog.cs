using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Button = System.Windows.Forms.Button;
    using Form = System.Windows.Forms.Form;
    using Document = Autodesk.Map.IM.Data.Sys.Document;
    using Label = System.Windows.Forms.Label;
    using TextBox = System.Windows.Forms.TextBox;

    /// <summary>
    /// Asks for the new password of a workspace document whose schema refused the stored one. On OK the
    /// password is written to the document's entry in the system database (SysConnection), so that the
    /// next check-in opens the schema with it; Password gives it to the caller.
    /// </summary>
    public class SetPasswordDialog : Form
    {
        private readonly Label lblDocument;
        private readonly TextBox txtPassword;
        private readonly TextBox txtConfirm;
        private readonly Button btnOk;
        private readonly Button btnCancel;
        private string documentName;

        public SetPasswordDialog()
        {
            lblDocument = new Label { Dock = DockStyle.Top, Height = 40, Name = "lblDocument" };
            txtPassword = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true, Name = "txtPassword" };
            txtConfirm = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true, Name = "txtConfirm" };
            btnOk = new Button { Dock = DockStyle.Bottom, Text = "OK", Name = "btnOk" };
            btnCancel = new Button { Dock = DockStyle.Bottom, Text = "Cancel", Name = "btnCancel", DialogResult = DialogResult.Cancel };
            btnOk.Click += (sender, e) => Confirm();
            Controls.Add(txtConfirm);
            Controls.Add(txtPassword);
            Controls.Add(lblDocument);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Set Password";
        }

        /// <summary>The system connection whose document entry takes the new password.</summary>
        public SysConnection SysConnection { get; set; }

        /// <summary>The password entered (set once confirmed).</summary>
        public string Password { get; private set; }

        public void SetDocumentName(string name)
        {
            documentName = name;
            lblDocument.Text = name;
        }

        /// <summary>
        /// Takes the entered password when both boxes agree and it is not empty, and stores it with the
        /// document; closes with OK then. Returns whether it was taken.
        /// </summary>
        internal bool Confirm(string password, string confirmation)
        {
            if (string.IsNullOrEmpty(password) || password != confirmation)
            {
                return false;
            }

            Password = password;
            Document document = SysConnection?.Documents[documentName];
            if (document != null && document.ConnectionIdentifier is ConnectionIdentifier.Oracle oracle)
            {
                oracle.Password = password;
                document.ConnectionIdentifier = oracle;
                document.Update();
            }

            DialogResult = DialogResult.OK;
            return true;
        }

        private void Confirm()
        {
            if (!Confirm(txtPassword.Text, txtConfirm.Text))
            {
                txtConfirm.Focus();
            }
        }
    }
}
