namespace Autodesk.IndustryModelSetup.Wizard.Pages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.Contracts;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Input;
    using Autodesk.Map.IM.Config;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Sys;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Util;
    using Autodesk.Map.IM.DataModel;
    using Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.ExceptionDialog;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Forms.WpfControls;
    using Autodesk.Map.IM.Tools.Logging;

    using JetBrains.Annotations;

    /// <summary>
    /// Interaction logic for ManageMapMainUserPage.xaml
    /// </summary>
    public partial class ManageMapMainUserPage
    {
        /// <summary>The log property.</summary>
        public static readonly DependencyProperty LogProperty = DependencyProperty.Register("Log", typeof(ILogger), MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>The log file placeholder key admin user identifier.</summary>
        private const string logFilePlaceholderAdminUserIdentifier = "ADMIN_USER_IDENTIFIER";

        /// <summary>The log file placeholder key system user identifier.</summary>
        private const string logFilePlaceholderSystemUserIdentifier = "SYSTEM_USER_IDENTIFER";

        /// <summary>The log file placeholder key main user identifier.</summary>
        private const string logFilePlaceholderMainUserIdentifier = "MAIN_USER_IDENTIFER";

        /// <summary>The log file placeholder key start time.</summary>
        private const string logFilePlaceholderStartTime = "TASK_START_TIME";

        /// <summary>The log file placeholder key end time.</summary>
        private const string logFilePlaceholderEndTime = "TASK_END_TIME";

        /// <summary>The log file placeholder key detail entries.</summary>
        private const string logFilePlaceholderDetailEntries = "DETAIL_ENTRIES";

        /// <summary>The log file placeholder key error entries.</summary>
        private const string logFilePlaceholderErrorEntries = "ERROR_ENTRIES";

        #region Fields

        /// <summary>The account unlock successful.</summary>
        private bool accountUnlockSuccessful;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageMapMainUserPage"/> class.
        /// </summary>
        public ManageMapMainUserPage()
        {
            this.InitializeComponent();
            // The View Log button's DataTrigger binds through ElementName=_this, so this name must
            // be registered before any binding resolves; without it the trigger cannot find the
            // page and the button stays enabled even when Log is null.
            this.RegisterName("_this", this);
        }

        #endregion

        #region Public Properties

        /// <summary>Gets the data object.</summary>
        public ServerAdministratorDataObject DataObject => (ServerAdministratorDataObject)this.DataContext;

        /// <inheritdoc />
        [NotNull]
        public override string LogFileName => Properties.Resources.MainUpdateLogFileName;

        /// <inheritdoc />
        [NotNull]
        public override string LogFileTemplate => Properties.Resources.MainUpdateLogTemplate;

        #endregion

        #region Properties

        /// <summary>The log.</summary>
        [CanBeNull]
        private MainUserUpdateLogger Log
        {
            get
            {
                // Throws InvalidCastException if LogProperty ever holds an ILogger that is not a
                // MainUserUpdateLogger; only CreateTopobaseMainUserBackgroundJob sets it, and
                // always with that type.
                return (MainUserUpdateLogger)this.GetValue(ManageMapMainUserPage.LogProperty);
            }

            set
            {
                this.SetValue(ManageMapMainUserPage.LogProperty, value);
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void CleanUpUI()
        {
            this.ConnectionIdentifierControl.RemoveEventHandler();
            this.ConnectionIdentifierControl.ConnectionPropertyUpdate -= this.ConnectionIdentifierControl_ConnectionPropertyUpdate;
            this.ConnectionIdentifierControl.Loaded -= this.GenericConnectionIdentifierControl_Loaded;
            this.ConnectionIdentifierControl.LastUsedUserUpdate -= this.SetLastUsedUser;
        }

        /// <inheritdoc />
        public override void InitUI()
        {
            this.DataObject.PropertyChanged += this.DataObject_PropertyChanged;

            this.ConnectionIdentifierControl.ConnectionPropertyUpdate += this.ConnectionIdentifierControl_ConnectionPropertyUpdate;
            this.ConnectionIdentifierControl.Loaded += this.GenericConnectionIdentifierControl_Loaded;
            this.ConnectionIdentifierControl.LastUsedUserUpdate += this.SetLastUsedUser;

            // A null list leaves both buttons enabled here, while DataObject_PropertyChanged
            // disables them for null. The two checks differ on that case.
            if (this.DataObject.AvailableMainUsers != null && this.DataObject.AvailableMainUsers.Count == 0)
            {
                this.btn_delete.IsEnabled = false;
                this.btn_unlock.IsEnabled = false;
            }
        }

        /// <summary>
        /// Stores the last used main user in the user settings.
        /// </summary>
        /// <param name="sender">Event</param>
        /// <param name="e">Event arguments</param>
        private void SetLastUsedUser(object sender, GenericUserControls.LastUsedUserEventArgs e)
        {
            // In this case the LastUsedUser connection identifier couldn't be created.Do not save it
            if (!string.IsNullOrEmpty(e.LastUsedUser.SafeConnectionString))
            {
                // Only a non-empty connection string is stored, so an identifier that could not be
                // built never replaces the previously remembered user.
                StandaloneSettingManager<User> settingManager = new StandaloneSettingManager<User>();
                settingManager.Set(@"LastUsedMainUser", e.LastUsedUser.SafeConnectionString);
            }
        }

        /// <summary>
        /// Called when a property of the data object changeed.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event Arguments</param>
        private void DataObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.DataObject.AvailableMainUsers == null || this.DataObject.AvailableMainUsers.Count == 0)
            {
                this.btn_delete.IsEnabled = false;
                this.btn_unlock.IsEnabled = false;
            }
            else
            {
                this.btn_delete.IsEnabled = true;
                this.btn_unlock.IsEnabled = true;
            }

            // Runs after the list-based enable above and overrides it for the unlock button.
            // Unlock is offered only when the selected main user is locked, even if users are
            // available.
            if (string.Equals("MainConnectionIdentifier", e.PropertyName))
            {
                this.btn_unlock.IsEnabled = this.DataObject.DatabaseInformation
                                                .DatabaseUserIsLocked(this.DataObject.AdminConnection, this.DataObject.MainConnectionIdentifier);
            }
        }

        /// <summary>Handles the Click event of the BtnCreate control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnCreate_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            if (this.DataObject.SystemConnectionIdentifier != null)
            {
                // A new identifier of the same database type, based on the system user's server,
                // so the new main user is created on that server.
                var connectionIdentifier = ConnectionIdentifier.Create(this.DataObject.SystemConnectionIdentifier.DatabaseType);
                connectionIdentifier.SetServerIdentificator(this.DataObject.SystemConnectionIdentifier);
                IDatabaseSettings databaseSettings = connectionIdentifier.GetDatabaseSettings(this.DataObject.AdminConnection);
                GenericUserControls.GenericCreateUserWindow createUserWindow = new GenericUserControls.GenericCreateUserWindow(connectionIdentifier, databaseSettings, this.DataObject.AdminConnection);
                createUserWindow.Title = Properties.Resources.CreateNewMainUser;
                createUserWindow.ShowDialog();

                // DialogResult is a nullable bool; only an explicit false aborts, so a null result
                // carries on with creation.
                if (createUserWindow.DialogResult == false)
                {
                    /* User aborted */
                    return;
                }

                // The wait cursor is set only after the input dialog closes, and the finally below
                // always restores it.
                this.Cursor = Cursors.Wait;

                ObjectContainer createOk = new ObjectContainer();
                try
                {
                    var job = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(this.CreateTopobaseMainUserBackgroundJob);
                    var statusform = new StatusForm<object>(job) { Text = Properties.Resources.TopobaseInstallationProcessStatus, Status = Properties.Resources.TopobaseInstallationProcessStatus };
                    statusform.Type = ProgressBarType.ContinuousProgressBar;
                    statusform.SetParameters(createUserWindow.SelectedConnectionIdentifier, createUserWindow.DatabaseSettings, this.DataObject.AdminConnection, this.DataObject.SystemConnectionIdentifier, createOk);
                    statusform.ShowDialog();
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                    this.Focus();
                }

                // The unboxing cast is valid only because the background job always writes a bool
                // into createOk.O before doing anything else.
                if ((bool)createOk.O == false)
                {
                    TaskDialog.Show(
                        string.Format(Properties.Resources.CouldNotCreateUser0, createUserWindow.SelectedConnectionIdentifier.SafeConnectionString),
                        ProductInfo.CurrentProductName,
                        TaskDialogButtons.OK,
                        TaskDialogIcons.Error);
                }

                // Runs whether or not creation reported success; the list is only extended when
                // the industry model is actually found for the new identifier.
                if (DataModelFactory.GetInstance(connectionIdentifier.DatabaseType).CreateDatabaseInformation().IndustryModelExists(this.DataObject.AdminConnection, connectionIdentifier))
                {
                    if (this.DataObject.AvailableMainUsers != null)
                    {
                        this.DataObject.AvailableMainUsers.Add(connectionIdentifier);
                        // With exactly one entry, the list was empty before this add, so the combo
                        // box has to be rebuilt before its first item can be selected.
                        if (this.DataObject.AvailableMainUsers.Count == 1)
                        {
                            this.ConnectionIdentifierControl.RebuildControl();
                            this.ConnectionIdentifierControl.SetUserComboBoxIndex(0); // Index
                        }
                        else
                        {
                            this.ConnectionIdentifierControl.SetUserComboBoxCurrentUser(this.DataObject.MainConnectionIdentifier);
                        }
                    }
                }
            }
        }

        /// <summary>Handles the Click event of the BtnViewLog control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnViewLog_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            try
            {
                if (this.Log == null)
                {
                    // Reaching this point means the DataTrigger binding failed; the exception is
                    // shown by the catch below rather than crashing the page.
                    throw new InvalidOperationException("The button view log should only be enabled when there is a log available.");
                }

                // The template is reset before the placeholders are filled, so each view starts
                // from fresh placeholders instead of values left from a previous view.
                this.InitializeLogFileTemplate();

                this.SetLogFilePlaceholderValue(logFilePlaceholderAdminUserIdentifier, this.Log.AdminConnectionString);
                this.SetLogFilePlaceholderValue(logFilePlaceholderSystemUserIdentifier, this.Log.SystemConnectionString);
                this.SetLogFilePlaceholderValue(logFilePlaceholderMainUserIdentifier, this.Log.MainConnectionString);

                this.SetLogFilePlaceholderValue(logFilePlaceholderStartTime, this.Log.StartTime.ToLongTimeString());
                this.SetLogFilePlaceholderValue(logFilePlaceholderEndTime, this.Log.EndTime.ToLongTimeString());

                StringBuilder logAllEntries = new StringBuilder();
                StringBuilder logErrorEntries = new StringBuilder();

                // Each entry is written once into the detail section; error entries are also
                // copied into the error section, so they appear in both.
                foreach (KeyValuePair<LogLevel, string> entry in this.Log.AllRawMessageEntries)
                {
                    logAllEntries.AppendLine(entry.Value);
                    if (entry.Key == LogLevel.Error)
                    {
                        logErrorEntries.AppendLine(entry.Value);
                    }
                }

                this.SetLogFilePlaceholderValue(logFilePlaceholderDetailEntries, logAllEntries.ToString());
                this.SetLogFilePlaceholderValue(logFilePlaceholderErrorEntries, logErrorEntries.ToString());

                // The file is written only after every placeholder above has been set.
                this.InitializeLogFile(null);

                ViewLogCommand.Execute(null, this);
            }
            catch (Exception exception)
            {
                Dialog.ShowExceptionDialog(exception, true, false);
            }
        }

        /// <summary>Handles the Click event of the BtnUnlock control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnUnlock_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            // Starts as true, and the background job overwrites it with the result of UnlockUser.
            // If the job throws before that assignment, the flag is still true and the success
            // dialog is shown.
            this.accountUnlockSuccessful = true;

            try
            {
                var job = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(this.UnlockMainUserBackgroundJob);
                var statusform = new StatusForm<object>(job)
                {
                    Text = Properties.Resources.SpatialUnlockProcessTitle,
                    Status = Properties.Resources.SpatialUnlockProcessStatus,
                    Type = default(ProgressBarType)
                };
                statusform.SetParameters(this.DataObject.MainConnectionIdentifier, this.DataObject.AdminConnection);
                statusform.ShowDialog();

                if (this.accountUnlockSuccessful)
                {
                     TaskDialog.Show(
                         Properties.Resources.TopobaseUserUnlockProcessSuccessful,
                         ProductInfo.CurrentProductName,
                         TaskDialogButtons.OK,
                         TaskDialogIcons.Information);
                }
            }
            finally
            {
                // Re-queries the lock state after the attempt whether it succeeded or failed, so
                // the button stays enabled only while the user is still locked.
                this.btn_unlock.IsEnabled = this.DataObject.DatabaseInformation.DatabaseUserIsLocked(this.DataObject.AdminConnection, this.DataObject.MainConnectionIdentifier);
                this.Cursor = Cursors.Arrow;
                this.Focus();
            }
        }

        /// <summary>Handles the Click event of the BtnDelete control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnDelete_Click([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            // Shown as the expanded text of the dialog; the short connection string goes into the
            // main instruction line below.
            string firstLine =
                this.DataObject.MainConnectionIdentifier.SafeConnectionString + Environment.NewLine + Environment.NewLine + Properties.Resources.ThisActionCannotBeRolledBack;
            string secondLine = Properties.Resources.TopobaseServerAdministratorDelete + this.DataObject.MainConnectionIdentifier.ShortConnectionString;
            if (TaskDialog.Show(
                    this.GetWin32Window(),
                    Properties.Resources.DoYouReallyWantToDeleteThisTopobaseMainUser,
                    secondLine,
                    firstLine,
                    TaskDialogButtons.YesNo,
                    TaskDialogIcons.Warning,
                    null,
                    false) == TaskDialogResult.Yes)
            {
                this.DropTopobaseMainUserProcess();
                // Removed from the list even if the background deletion reported failure; the
                // failure is only shown in the job's own dialog.
                this.DataObject.AvailableMainUsers.Remove(this.DataObject.MainConnectionIdentifier);
            }
        }

        /// <summary>Handles the Loaded event of the GenericConnectionIdentifierControl control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void GenericConnectionIdentifierControl_Loaded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            this.ConnectionIdentifierControl.ConnectionIdentifier = this.DataObject.MainConnectionIdentifier;
            this.ConnectionIdentifierControl.BuildGenericUI();

            StandaloneSettingManager<User> settingManager = new StandaloneSettingManager<User>();
            // Assumes Get returns a non-null object for this key; ToString would throw on null.
            string lastUsedUser = settingManager.Get("LastUsedMainUser").ToString();

            // Check if the LastUsedUser connection identifier is available in the user combo box. If so, select it
            if (!string.IsNullOrEmpty(lastUsedUser))
            {
                this.ConnectionIdentifierControl.SetUserComboBoxLastUser(lastUsedUser);
            }
            else
            {
                this.ConnectionIdentifierControl.SetUserComboBoxIndex(0); // Index
            }
        }

        /// <summary>Handles the ConnectionPropertyUpdate event of the GenericConnectionIdentifierControl control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ConnectionIdentifierControl_ConnectionPropertyUpdate([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Setting MainConnectionIdentifier raises PropertyChanged on the data object, and
            // DataObject_PropertyChanged then queries the lock state again.
            this.DataObject.MainConnectionIdentifier = this.ConnectionIdentifierControl.ConnectionIdentifier;
            this.btn_unlock.IsEnabled = this.DataObject.DatabaseInformation
                                            .DatabaseUserIsLocked(this.DataObject.AdminConnection, this.DataObject.MainConnectionIdentifier);
        }

        /// <summary>The create topobase user background job.</summary>
        /// <param name="status">The status.</param>
        /// <param name="parameters">The parameters.</param>
        private void CreateTopobaseMainUserBackgroundJob([NotNull] IStatusDisplay status, [NotNull] object[] parameters)
        {
            // The order of these indexes must match the SetParameters call in BtnCreate_Click:
            // identifier, settings, admin connection, system identifier, result container.
            ConnectionIdentifier connectionIdentifier = (ConnectionIdentifier)parameters[0];
            IDatabaseSettings databaseSettings = (IDatabaseSettings)parameters[1];
            Connection adminConnection = (Connection)parameters[2];
            ConnectionIdentifier systemConnectionIdentifier = (ConnectionIdentifier)parameters[3];
            ObjectContainer createOk = (ObjectContainer)parameters[4];
            // Starts as false so that a throw before CreateMainUser returns still reads as failure
            // on the UI thread, where createOk.O is unboxed to bool.
            createOk.O = false;

            MainUserUpdateLogger log = new MainUserUpdateLogger
            {
                AdminConnectionString = adminConnection.Identifier?.SafeConnectionString ?? "-",
                SystemConnectionString = systemConnectionIdentifier.SafeConnectionString,
                MainConnectionString = connectionIdentifier.SafeConnectionString,
                StartTime = DateTime.Now
            };

            try
            {
                var dataModelHandler = DataModelFactory.GetInstance(connectionIdentifier).CreateDataModelHandler();
                createOk.O = dataModelHandler.CreateMainUser(adminConnection, systemConnectionIdentifier, connectionIdentifier, databaseSettings, status, log);
            }
            catch (DatabaseException)
            {
                // do not create any error message. The main installation is handling it out.
            }
            finally
            {
                log.EndTime = DateTime.Now;
                GenericDelegate showLogActionMethd = () =>
                {
                    // Log is a dependency property, so it may only be set on the UI thread; the
                    // job runs on a background thread and hands the value over through the
                    // dispatcher. Setting it makes Log non-null, which enables the View Log button
                    // through its DataTrigger.
                    this.Log = log;
                };
                // Runs in finally, so a log is published even when CreateMainUser threw a
                // DatabaseException; the button then shows a partial log of the failed run.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, showLogActionMethd);
            }
        }

        /// <summary>Method executed by the <see cref="BackgroundJob{T}"/> of the <see cref="StatusForm{T}"/> to unlock a main user.</summary>
        /// <param name="status">
        ///     The <see cref="BackgroundJob{T}"/> uses this object and gives it to this method as a parameter.
        ///     You can use that object to set the Status Text and Progress Minimum, Maximum and Value.
        /// </param>
        /// <param name="parameters">
        ///     This array is given that the actionDelegate of <see cref="BackgroundJob{T}"/>.
        ///     In this array should all needed parameters be in. So a list of this parameters needs to be hardcoded in each specific method.
        /// </param>
        private void UnlockMainUserBackgroundJob([NotNull] IStatusDisplay status, [CanBeNull] object[] parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            // Order matches the SetParameters call in BtnUnlock_Click: main identifier, then admin
            // connection.
            ConnectionIdentifier connectionIdentifier = (ConnectionIdentifier)parameters[0];
            Connection connection = (Connection)parameters[1];

            string messageText;
            var dataModelHandler = DataModelFactory.GetInstance(connectionIdentifier.DatabaseType).CreateDataModelHandler();
            // Written from the background thread; BtnUnlock_Click reads it only after ShowDialog
            // returns, that is after the job has finished.
            this.accountUnlockSuccessful = dataModelHandler.UnlockUser(connection, connectionIdentifier, status, out messageText);
        }

        /// <summary>Handles the DropTopobaseMainUserProcess event.</summary>
        private void DropTopobaseMainUserProcess()
        {
            this.Cursor = Cursors.Wait;

            try
            {
                var job = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(DropTopobaseMainUserBackgroundJob);
                var statusForm = new StatusForm<object>(job)
                    {
                        Text = Properties.Resources.TopobaseDeleteTBMainProcessTitle,
                        Status = Properties.Resources.TopobaseDeleteProcessStatus,
                        Type = default(ProgressBarType)
                    };
                statusForm.SetParameters(this.DataObject.MainConnectionIdentifier, this.DataObject.AdminConnection);
                statusForm.ShowDialog();
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
                this.Focus();
            }
        }

        /// <summary>The drop topobase user background job.</summary>
        /// <param name="status">The status.</param>
        /// <param name="parameters">The parameters.</param>
        private static void DropTopobaseMainUserBackgroundJob([NotNull] IStatusDisplay status, [CanBeNull] object[] parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // Order matches the SetParameters call in DropTopobaseMainUserProcess: main
            // identifier, then admin connection.
            ConnectionIdentifier connectionIdentifier = (ConnectionIdentifier)parameters[0];
            Connection adminConnection = (Connection)parameters[1];

            string messageText;
            // The factory is chosen from the admin connection here, while create and unlock choose
            // it from the user's identifier or database type.
            var dataModelHandler = DataModelFactory.GetInstance(adminConnection).CreateDataModelHandler();
            bool deletionOk = dataModelHandler.DeleteSystemUser(adminConnection, connectionIdentifier, status, out messageText);
            if (!deletionOk)
            {
                // Shown from within the background job; messageText may be null, and an empty
                // string is used instead.
                TaskDialog.Show(
                    Properties.Resources.DeletionFailed,
                    ProductInfo.CurrentProductName,
                    messageText ?? string.Empty,
                    TaskDialogButtons.OK,
                    TaskDialogIcons.Error);
            }
        }

        #endregion

        #region Nested Types

        /// <summary>The logger collecting the messages of a main user creation.</summary>
        private class MainUserUpdateLogger : DefaultLogger
        {
            /// <summary>Gets or sets the admin connection string.</summary>
            internal string AdminConnectionString { get; set; }

            /// <summary>Gets or sets the system connection string.</summary>
            internal string SystemConnectionString { get; set; }

            /// <summary>Gets or sets the main connection string.</summary>
            internal string MainConnectionString { get; set; }

            /// <summary>Gets or sets the start time.</summary>
            internal DateTime StartTime { get; set; }

            /// <summary>Gets or sets the end time.</summary>
            internal DateTime EndTime { get; set; }
        }

        #endregion
    }
}
