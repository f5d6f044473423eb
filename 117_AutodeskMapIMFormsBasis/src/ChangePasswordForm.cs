/*
 * Lets a user change a password stored in the TB_USER table. The OK handler validates the entered
 * fields, then ChangePassword encrypts the old and new values and updates the matching row.
 * Non-admin users may only change their own password. A successful update closes and disposes the
 * form; a failed one leaves it open with a message.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Util;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Basis {
    public partial class ChangePasswordForm : ApplicationForm {
        /// <summary>
        /// Because the Obsolete attribute has its error flag set to true, any call to this
        /// constructor fails to compile; it only forwards Application.Active to the other
        /// constructor.
        /// </summary>
        [Obsolete("Use constructor New(application) instead.", true)]
        public ChangePasswordForm() : this(Application.Active) {
        }

        public ChangePasswordForm(Application application) : base(application) {
            // The Load handler is attached before InitializeComponent, and the high-DPI relayout
            // runs last, once all controls exist.
            Load += ChangePasswordForm_Load;
            InitializeComponent();
            ReLayoutUnderHiPPI();
        }

        private void ChangePasswordForm_Load(object sender, EventArgs e) {
            // Outside IMEditor the underlying WinForms text boxes get a '*' mask directly, in
            // addition to the PasswordStyle set in InitializeComponent.
            if (Product.IMEditor != ProductInfo.CurrentlyRunning) {
                ((System.Windows.Forms.TextBox)Txt_NewPassword.Desktop).PasswordChar   = '*';
                ((System.Windows.Forms.TextBox)Txt_OldPassword.Desktop).PasswordChar   = '*';
                ((System.Windows.Forms.TextBox)Txt_ReEnterPassword.Desktop).PasswordChar = '*';
            }
        }

        private void cmb_OK_Click(object sender, EventArgs e) {
            string username = Txt_Username.Text.ToUpper();
            string oldpw    = Txt_OldPassword.Text;
            string newpw    = Txt_NewPassword.Text;
            string repw     = Txt_ReEnterPassword.Text;

            // Checks run in this order and stop at the first failure. Username and new password
            // are tested after trimming, but new and re-entered passwords are compared untrimmed,
            // so 'abc ' and 'abc' are rejected as different.
            if (Operators.CompareString(username.Trim(), "", false) == 0) {
                Application.MessageBox(My.Resources.Resources.PleaseEnterUsername);
            } else if (Operators.CompareString(newpw.Trim(), "", false) == 0) {
                Application.MessageBox(My.Resources.Resources.PleaseEnterNewPassword);
            } else if (!Application.User.IsAdmin
                       && Operators.CompareString(Application.Username.ToUpper().Trim(),
                                                  username.ToUpper().Trim(),
                                                  false) != 0) {
                Application.MessageBox(My.Resources.Resources.YouCanOnlyChangeYourOwnPassword);
            } else if (Operators.CompareString(newpw, repw, false) != 0) {
                Application.MessageBox(My.Resources.Resources.PasswordReEnterIsWrong);
            } else {
                // An empty old password is replaced by the uppercased username before the update.
                if (Operators.CompareString(oldpw, "", false) == 0) {
                    oldpw = username;
                }

                if (ChangePassword(username, oldpw, newpw)) {
                    Application.MessageBox(My.Resources.Resources.PasswordChanged);
                    Close();
                    Dispose();
                } else {
                    Application.MessageBox(My.Resources.Resources.PasswordNotAllowed);
                }
            }
        }

        private bool ChangePassword(string UserName, string PasswordOld, string PasswordNew) {
            // Both passwords are trimmed before encryption, so surrounding spaces in the new
            // password are not stored.
            PasswordOld = Cryptography.Encrypt(PasswordOld.Trim());
            PasswordNew = Cryptography.Encrypt(PasswordNew.Trim());

            var rw = new RecordWriter((Connection)Application.Connection, "TB_USER");
            rw.Clear();
            rw.WriteKey("password", PasswordOld);
            rw.WriteKey("username", UserName.Trim().ToUpper());

            rw.Write("password", PasswordNew);

            long count = 0;
            // Update reports in count how many rows it changed; only exactly 1 counts as success,
            // so 0 or several both return false.
            rw.Update(ref count);
            return count == 1L;
        }

        private void cmb_Cancel_Click(object sender, EventArgs e) {
            Close();
            Dispose();
        }

        private void ButtonHelp_Click(object sender, EventArgs e) {
            Application.ShowHelp(My.Resources.Resources.help_ChangePasswordForm);
        }
    }
}
