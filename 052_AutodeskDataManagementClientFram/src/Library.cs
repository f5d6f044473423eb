using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using FormForms = Autodesk.DataManagement.Client.Framework.Forms;
using ApiForms = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms
{
    /// <summary>
    /// Entry points for the Vault dialogs (login, logout, folder and entity
    /// selection, copy design, file acquisition) and the shared form services.
    /// </summary>
    public static partial class Library
    {
        /// <summary>
        /// Each service is created on first use and then shared for the process; Lazy's default
        /// mode makes first creation thread-safe.
        /// </summary>
        static readonly Lazy<IVaultApplicationConfigurationManager> m_appConfigService =
            new Lazy<IVaultApplicationConfigurationManager>(() => new VaultApplicationConfigurationManager());

        static readonly Lazy<IDistributedConfigurationService> m_distributedConfigurationService =
            new Lazy<IDistributedConfigurationService>(() => new DistributedConfigurationService());

        static bool m_copyDesignDialogExists;

        /// <summary>
        /// Initialization entry point of the library. Performs no work.
        /// </summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// Allows it to set a particular CultureInfo independently of the OS-
        /// language.
        /// </summary>
        /// <param name="info">the CultureInfo, e.g. new CultureInfo("fr-FR")</param>
        public static void SetCulture(CultureInfo info)
        {
            // Resources, the current UI thread, and both related libraries are given the culture
            // so all dialog text matches. Only the calling thread's UI culture changes.
            Resource.Culture = info;
            System.Threading.Thread.CurrentThread.CurrentUICulture = info;
            ApiForms.SetCulture(info);
            Vault.Library.SetCulture(info);
        }

        /// <summary>
        /// Gets the singleton application configuration manager.
        /// </summary>
        public static IVaultApplicationConfigurationManager VaultAppConfig { get { return m_appConfigService.Value; } }

        /// <summary>
        /// Gets the singleton DistributedConfigurationService implementation.
        /// </summary>
        public static IDistributedConfigurationService DistributedConfigService { get { return m_distributedConfigurationService.Value; } }

        /// <summary>
        /// Sent whenever the Logout Dialog is closed.
        /// </summary>
        public static event EventHandler LogoutDialogClosed = delegate { };

        /// <summary>
        /// Sent whenever the Logout Dialog is shown.
        /// </summary>
        public static event EventHandler LogoutDialogShown = delegate { };

        /// <summary>
        /// Sent whenever the Login Dialog is closed.
        /// </summary>
        public static event EventHandler LoginDialogClosed = delegate { };

        /// <summary>
        /// Sent whenever the Login Dialog is shown.
        /// </summary>
        public static event EventHandler LoginDialogShown = delegate { };

        /// <summary>
        /// Sent whenever the Login Dialog OK button is clicked.
        /// </summary>
        public static event EventHandler LoginDialog_OKButtonClicked = delegate { };

        /// <summary>
        /// Sent whenever the GetAndCheckoutFiles Dialog is shown.
        /// </summary>
        public static event EventHandler GetCheckoutDialog_Shown = delegate { };

        /// <summary>
        /// Sent whenever the GetAndCheckoutFiles Dialog OK button is clicked.
        /// </summary>
        public static event EventHandler GetCheckoutDialog_OKButtonClicked = delegate { };

        /// <summary>
        /// Indicates that the Copy Design dialog is closed.
        /// </summary>
        public static event EventHandler CopyDesignDialogClosed = delegate { };

        /// <summary>
        /// Indicates whether the Copy Design dialog is open.
        /// </summary>
        public static bool CopyDesignDialogExists { get { return m_copyDesignDialogExists; } }

        #region Login Methods

        /// <summary>
        /// Displays the Login dialog and returns the resulting Connection.
        /// </summary>
        /// <param name="settings">The settings for the login process.</param>
        public static Connection Login(LoginSettings settings)
        {
            LogInResult u = Login2(settings);
            if (u != null) { return u.Connection; }
            return null;
        }

        /// <summary>
        /// Displays the Login dialog and returns the resulting Connection information.
        /// </summary>
        /// <param name="settings">The settings for the login operation.</param>
        public static LogInResult Login2(LoginSettings settings)
        {
            LoginViewModel v = new LoginViewModel(settings);
            // This mode means "log in automatically or do nothing": with no auto-login the dialog
            // is never shown and null is returned. Otherwise it becomes the plain
            // restore-and-execute mode before the dialog is built.
            if (v.AutoLoginMode == LoginSettings.AutoLoginModeValues.RestoreAndExecuteOrDoNothing)
            {
                if (!v.AutoLogin) { return null; }
                else { v.AutoLoginMode = LoginSettings.AutoLoginModeValues.RestoreAndExecute; }
            }
            using (LoginDialog d = new LoginDialog(v))
            {
                Control c = null;
                // Only a Windows Forms parent is resolved to a Control; for other parent kinds, or
                // a handle with no Control, the dialog is shown with no owner.
                if (settings != null &&
                    settings.OptionsWindow.ParentAlgorithm == FormForms.Settings.WindowSettings.ParentType.WindowsFormsControl)
                {
                    c = Control.FromHandle(settings.OptionsWindow.ParentWindowHandle);
                }
                d.FormClosed += LoginDlg_Closed;
                d.Shown += LoginDlg_Shown;
                d.OKButtonClicked += LoginDlg_OKButtonClicked;
                // Handlers are detached afterwards because the library events are static; this
                // keeps the forwarders from holding the dialog.
                d.ShowDialog(c);
                d.FormClosed -= LoginDlg_Closed;
                d.Shown -= LoginDlg_Shown;
                d.OKButtonClicked -= LoginDlg_OKButtonClicked;
            }
            // The copy design configuration prompt is registered only after a successful login.
            if (v.LogInResult != null)
            {
                Vault.Forms.Models.CopyDesignDistributedConfigurationConnector.RegisterCopyDesignClientConfigurationPrompt();
            }
            return v.LogInResult;
        }

        #endregion Login Methods

        #region Logout Methods

        /// <summary>
        /// Displays the Logout dialog with an option to re-login.
        /// </summary>
        /// <param name="conn">Existing Vault Connection</param>
        /// <param name="logoutSettings">Log out settings.</param>
        /// <param name="reloginSettings">The log-in settings if re-login is requested</param>
        public static Connection Logout(
            Connection conn, LogoutSettings logoutSettings = null, LoginSettings reloginSettings = null)
        {
            LogInResult u = Logout2(conn, logoutSettings, reloginSettings);
            if (u != null) { return u.Connection; }
            return null;
        }

        /// <summary>
        /// Displays the Logout dialog with an option to re-login.
        /// </summary>
        /// <param name="conn">Existing Vault Connection</param>
        /// <param name="logoutSettings">Optional. Log out settings.</param>
        /// <param name="reloginSettings">Optional. The relogin settings if
        ///     re-login is requested</param>
        public static LogInResult Logout2(
            Connection conn, LogoutSettings logoutSettings = null, LoginSettings reloginSettings = null)
        {
            LogInResult result = null;
            LogoutViewModel v = new LogoutViewModel(conn, logoutSettings);
            // The connection is logged out before the dialog appears; cancelling the dialog still
            // leaves the user logged out and returns null.
            v.LogOut();
            using (LogoutDialog d = new LogoutDialog(v))
            {
                d.FormClosed += LogoutDlg_Closed;
                d.Shown += LogoutDlg_Shown;
                if (d.ShowDialog() == DialogResult.OK)
                {
                    // Re-login runs while the logout dialog is still open, nested inside its using
                    // block.
                    result = Login2(reloginSettings); // blocking call
                }
                d.FormClosed -= LogoutDlg_Closed;
                d.Shown -= LogoutDlg_Shown;
            }
            return result;
        }

        static void LogoutDlg_Closed(object sender, EventArgs e)
        {
            LogoutDialogClosed(sender, e); // proxy
        }

        static void LogoutDlg_Shown(object sender, EventArgs e)
        {
            LogoutDialogShown(sender, e); // proxy
        }

        static void LoginDlg_Closed(object sender, EventArgs e)
        {
            LoginDialogClosed(sender, e); // proxy
        }

        static void LoginDlg_Shown(object sender, EventArgs e)
        {
            LoginDialogShown(sender, e); // proxy
        }

        static void LoginDlg_OKButtonClicked(object sender, EventArgs e)
        {
            LoginDialog_OKButtonClicked(sender, e); // proxy
        }

        static void GetAndCheckoutFilesDlg_Shown(object sender, EventArgs e)
        {
            GetCheckoutDialog_Shown(sender, e); // proxy
        }

        static void GetAndCheckoutFilesDlg_OKButtonClicked(object sender, EventArgs e)
        {
            GetCheckoutDialog_OKButtonClicked(sender, e); // proxy
        }

        #endregion Logout Methods




        #region File Acquisition Methods

        /// <summary>
        /// Downloads and optionally checks out the given files from Vault,
        /// showing the Get and Checkout dialog for interactive settings and
        /// the progress of the operation.
        /// </summary>
        /// <param name="settings">The settings for the Get and Optional
        ///   Checkout dialog.</param>
        public static AcquireFilesResults AcquireFiles(ProgressAcquireFilesSettings settings)
        {
            // Stays the cancelled result unless a download completes, so declining the prompt,
            // closing the dialog without OK, or an expected error all return it.
            var res = AcquireFilesResults.CancelledResult;
            var si = settings as InteractiveAcquireFileSettings;
            try
            {
                if (si != null)
                {
                    if (string.IsNullOrEmpty(settings.Caption))
                    {
                        settings.Caption = Resource.DefaultAcquireProgressCaption;
                    }
                    // Vault status updating is switched on before the dialog opens, so the dialog
                    // starts from true; after OK it is recomputed from the local path.
                    if (settings.OptionsResolution.UpdateReferencesModel != null)
                    {
                        settings.OptionsResolution.UpdateReferencesModel.UpdateVaultStatus = true;
                    }
                    Dialogs.GetAndCheckoutFilesDialog.ViewModel v = new Dialogs.GetAndCheckoutFilesDialog.ViewModel(si);
                    // ensure the user consents to download the root folder
                    if (settings.Model.GetInitialEntitiesToAcquire().Any(
                        entity => entity.EntityClass.Id.Equals("FLDR") && entity.EntityName.Equals("$")) &&
                        FormForms.Library.GetAnswer(Vault.Forms.Currency.Prompts.GetRootFolderWarning)
                            != PromptAnswer.Yes)
                    {
                        return res;
                    }
                    using (Dialogs.GetAndCheckoutFilesDialog d = new Dialogs.GetAndCheckoutFilesDialog(v))
                    {
                        d.Shown += GetAndCheckoutFilesDlg_Shown;
                        d.OKButtonClicked += GetAndCheckoutFilesDlg_OKButtonClicked;
                        d.Text = settings.Caption;
                        if (d.ShowDialog() == DialogResult.OK)
                        {
                            if (settings.OptionsResolution.UpdateReferencesModel != null)
                            {
                                // Without a local path the vault status is always updated; with
                                // one, the value the user left in the dialog stands.
                                settings.OptionsResolution.UpdateReferencesModel.UpdateVaultStatus =
                                    settings.LocalPath == null || settings.OptionsResolution.UpdateReferencesModel.UpdateVaultStatus;
                                // Target file paths are forced to update only when a local path
                                // was given.
                                settings.OptionsResolution.UpdateReferencesModel.ForceUpdateOfTargetFilePaths =
                                    settings.LocalPath != null;
                            }
                            // Blocks on the task result; a faulted download surfaces here as an
                            // AggregateException, caught below. The modal progress view has
                            // already run until the task finished.
                            res = downloadFiles(settings, true).Result;
                        }
                        d.Shown -= GetAndCheckoutFilesDlg_Shown;
                        d.OKButtonClicked -= GetAndCheckoutFilesDlg_OKButtonClicked;
                    }
                }
                else
                {
                    res = downloadFiles(settings, true).Result;
                }
            }
            catch (AggregateException agEx)
            {
                // Unexpected errors are rethrown from here; expected ones are shown and the
                // cancelled result is returned.
                downloadFiles_AggregateExceptionHandling(agEx, settings);
            }
            return res;
        }

        /// <summary>
        /// Asynchronously downloads and optionally checks out the given files
        /// from Vault, showing a non-modal progress view.
        /// </summary>
        /// <param name="settings">The settings for the Get and Optional
        ///   Checkout operation.</param>
        /// <returns>Task containing the results of the acquisition</returns>
        public static Task<AcquireFilesResults> AcquireFilesAsync(ProgressAcquireFilesSettings settings)
        {
            // The continuation runs whether the task succeeded, faulted or was cancelled, turning
            // cancellation and expected errors into the cancelled result, so the returned task
            // faults only for unexpected errors.
            return downloadFiles(settings, false).ContinueWith(t => downloadFiles_Continuation(t, settings));
        }

        static AcquireFilesResults downloadFiles_Continuation(Task<AcquireFilesResults> downloadFilesTask,
                                                              ProgressAcquireFilesSettings settings)
        {
            if (downloadFilesTask.IsCanceled)
            {
                return AcquireFilesResults.CancelledResult;
            }

            var agEx = downloadFilesTask.Exception;
            if (agEx != null)
            {
                downloadFiles_AggregateExceptionHandling(agEx, settings);
                return AcquireFilesResults.CancelledResult;
            }
            // Reached only for a completed task, so reading Result does not block.
            return downloadFilesTask.Result;
        }

        static void downloadFiles_AggregateExceptionHandling(AggregateException agEx,
                                                             ProgressAcquireFilesSettings settings)
        {
            // Only the first inner exception is inspected or reported; any others in the aggregate
            // are dropped.
            Exception firstInnerException = agEx.InnerExceptions.First();
            if (!Autodesk.DataManagement.Client.Framework.Library.ExceptionParser
                .IsExpected(firstInnerException))
            {
                // Rethrowing the inner exception here resets its stack trace to this method.
                throw firstInnerException;
            }
            else
            {
                ShowErrorOnUIThread(firstInnerException, settings);
            }
        }

        static void ShowErrorOnUIThread(Exception firstInnerException, ProgressAcquireFilesSettings settings)
        {
            // The async path reaches this from a task continuation, which may run off the UI
            // thread, so the call re-enters itself through the main thread dispatcher.
            if (Autodesk.DataManagement.Client.Framework.Library.MainThreadDispatcherInvokeRequired)
            {
                Autodesk.DataManagement.Client.Framework.Library.MainThreadDispatcher.Invoke(
                    new MethodInvoker(() => ShowErrorOnUIThread(firstInnerException, settings)));
            }
            else
            {
                FormForms.Library.ShowError(firstInnerException, settings.Caption);
            }
        }

        static Task<AcquireFilesResults> downloadFiles(ProgressAcquireFilesSettings settings, bool modalProgress)
        {
            // if the extensibility model has not yet been assigned a progress reporter
            // create a UI progress view
            FormForms.Interfaces.IProgressView progressView = null;
            // A progress handler supplied by the caller is kept, and then no view is created or
            // shown; the caller owns reporting. A view created here is stored in the settings, so
            // a later call with the same settings reuses it as the handler and shows nothing.
            if (settings.OptionsExtensibility.ProgressHandler == null)
            {
                progressView = FormForms.Library.GetProgressView(settings.Caption);
                settings.OptionsExtensibility.ProgressHandler = progressView;
            }
            // acquire the files as an asynchronous task
            var downloadFilesTask = settings.VaultConnection.FileManager.AcquireFilesAsync(settings);
            if (progressView != null)
            {
                if (modalProgress)
                {
                    // The modal view blocks until the task ends, which is why the blocking path
                    // can read Result right after.
                    progressView.ShowDialog(downloadFilesTask,
                                            settings.OptionsThreading.CancellationToken);
                }
                else
                {
                    progressView.Show(downloadFilesTask,
                                      settings.OptionsThreading.CancellationToken,
                                      settings.Parent);
                }
            }
            return downloadFilesTask;
        }

        #endregion File Acquisition Methods
    }
}
