/*
 * Checks, before the update runs, that the entered user name and password belong to an
 * administrator of the selected documents. InitUI renames the Next button to Update and prefills
 * the user name last saved in settings. Validation stores the password in the data object and logs
 * in on the system connection of the first non-module document that has one. On success it saves
 * the name for later prefills; on failure it sets a single error. CleanUpUI restores the Next
 * caption.
 */
using System.Collections.Generic;
using Autodesk.IndustryModelSetup.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Util;
using JetBrains.Annotations;
using System.Windows.Controls;
using Exception = System.Exception;

namespace Autodesk.IndustryModelSetup.Wizard.Pages
{
    /// <summary>
    /// Interaction logic for VerifyUserPermissionsPage.xaml
    /// </summary>
    public partial class VerifyUserPermissionsPage
    {
        public VerifyUserPermissionsPage()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Throws InvalidOperationException when DataContext is not a
        /// ServerAdministratorDataObject, which includes a null DataContext.
        /// </summary>
        private ServerAdministratorDataObject DataObject
        {
            get
            {
                if (!(DataContext is ServerAdministratorDataObject))
                {
                    throw new System.InvalidOperationException("DataContext is of wrong type");
                }

                return DataContext as ServerAdministratorDataObject;
            }
        }

        public override void InitUI()
        {
            // adjust button text
            Controller.RenameButton("NextButton", Properties.Resources.ButtonUpdate);

            // The stored value is converted to a string, and only a non-empty value replaces the
            // user name already in the data object.
            string lastUsedTopobaseUser = new StandaloneSettingManager<User>().Get("LastUsedTopobaseUser").ToString();
            if (!string.IsNullOrEmpty(lastUsedTopobaseUser))
                DataObject.TopobaseUserName = lastUsedTopobaseUser;

        }

        protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
        {
            // An empty name yields a single error and returns before the password is read or any
            // connection is touched.
            if (string.IsNullOrEmpty(DataObject.TopobaseUserName))
            {
                validationErrors = new List<string>
            {
                Properties.Resources.MessageLoginDeniedNoUserSpecified
            };

                return;
            }

            DataObject.TopobaseUserPassword = PasswordBox.Password;
            // Every path inside the try returns, so only the first non-module document with a connection is checked.
            // If the list holds only modules, no check is made and no error is added.
            foreach (DocumentInfo info in DataObject.SystemDocuments)
            {
                if (info.GetType().Equals(typeof(ModuleInfo))) continue;
                // Documents whose system connection is null are skipped; a closed connection is
                // opened before the login attempt.
                var connection = info.TbConnection.TBSysConnection;
                if (connection == null) continue;
                if (!connection.IsOpen)
                    connection.Open();
                try
                {
                    // The user is selected and meta tables loaded before IsAdmin is read from
                    // SelectedUser.
                    connection.SetSelectedUser(DataObject.TopobaseUserName, DataObject.TopobaseUserPassword);
                    connection.LoadMetaTables();

                    // A non-admin user gets one error naming them; an admin's name is saved, so
                    // the next InitUI prefills it.
                    if (!connection.SelectedUser.IsAdmin)
                    {
                        validationErrors = new List<string>
                    {
                        string.Format(Properties.Resources.MessageLoginDeniedUserNotAdmin, DataObject.TopobaseUserName)
                    };
                    }
                    else
                    {
                        // save last used username
                        new StandaloneSettingManager<User>().Set("LastUsedTopobaseUser", DataObject.TopobaseUserName);
                    }

                    return;
                }
                catch (InvalidUsernameException)
                {
                    validationErrors = new List<string>
                {
                    string.Format(Properties.Resources.MessageLoginDeniedUsername, DataObject.TopobaseUserName)
                };
                    return;
                }
                catch (InvalidPasswordException)
                {
                    validationErrors = new List<string>
                {
                    string.Format(Properties.Resources.MessageLoginDeniedPassword, DataObject.TopobaseUserName)
                };
                    return;
                }
            }
        }

        /// <summary>
        /// Restores the Next caption changed in InitUI so later pages show the default text.
        /// </summary>
        public override void CleanUpUI()
        {
            // reset button to default
            Controller.RenameButton("NextButton", Properties.Resources.ButtonNext);
        }
    }
}
