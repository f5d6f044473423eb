/*
 * Shows a login dialog that hosts a ConnectionControl in login mode, seeded from the caller's
 * connection identifier. Once the dialog closes, the caller reads the edited connection back
 * through Identifier.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

    public partial class LoginForm : ApplicationForm
    {

        #region ctor

        public LoginForm(Application application, ref ConnectionIdentifier connectionIdentifier)
            : base(application)
        {
            // Must run first, because it creates ConnectionControl1, which the next lines
            // configure.
            InitializeComponent();

            ConnectionControl1.SettingsDiskTheme = "MANAGER";
            ConnectionControl1.Usage = ConnectionControl.UsageMode.Login;
            ConnectionControl1.Create(connectionIdentifier);
        }

        #endregion

        #region eventos

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
			HelpUtility.ShowDesktopHelp(this, Manager.My.Resources.Resources.help_SysDbaLoginForm);
        }

        #endregion

        #region propiedades

        /// <summary>
        /// Builds a fresh identifier from the control's current entries on each read, so it
        /// reflects whatever the user last typed.
        /// </summary>
        public ConnectionIdentifier Identifier => ConnectionControl1.CreateConnectionIdentifier();

        #endregion

    }
}
