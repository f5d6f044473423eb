/*
 * Runs a login dialog that collects an authentication type, credentials, a server and a database
 * into a LoginViewModel through data binding, and then calls the view model's Authenticate in the
 * background. The constructor picks the starting authentication type and subscribes to view model
 * events. Load posts the rest of the setup to run later: binding, filling the server list,
 * focusing the first empty field and, if asked, starting an automatic login through the OK
 * handler. OK starts an authentication run that is tracked in m_authenticateTasks and disables the
 * inputs, saving their earlier Enabled states. When a run ends, it hands the exception to a
 * registered provider, shows the first field error, or sets DialogResult to OK. Cancel and user
 * closes cancel the token and the view model, and hold the dialog open with DialogResult None
 * until every tracked run has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.Automation;
using Autodesk.DataManagement.Client.Framework.Internal.TaskExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using DevExpress.XtraEditors;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    /// <summary>
    /// Also implements IAutomatable, so the dialog's inputs, final action and connection outcome
    /// can be written to and replayed from an AutomationManager under the "VDF.Login" namespace.
    /// </summary>
    internal class LoginDialog : ThemedXtraForm, IAutomatable
    {
        #region auto fields

        /// <summary>
        /// Owns the error provider and binding source created in InitializeComponent; Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel loginStatusLabel;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private CheckEdit autoLoginCheckbox;
        private LabelControl userNameLabel;
        private LabelControl passwordLabel;
        private LabelControl serverLabel;
        private LabelControl databaseLabel;
        private TextEdit userNameTextBox;
        private TextEdit passwordTextBox;
        private ComboBoxEdit serverComboBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private SimpleButton expandCollapseButton;
        private SimpleButton okButton;
        private SimpleButton helpButton;
        private SimpleButton cancelButton;
        private System.Windows.Forms.Panel databasePanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ComboBoxEdit databaseCombobox;
        private SimpleButton selectDatabaseButton;
        private ComboBoxEdit loginTypeComboBox;
        private LabelControl loginTypeLabel;

        #endregion

        /// <summary>
        /// Authentication runs that have not finished yet. AuthenticateAndCleanupAsync adds each
        /// run before awaiting it and removes it afterwards however it ended, so the closing path
        /// can wait on whatever is left. A set is used because a cancelled run can still be pending
        /// when OK starts another.
        /// </summary>
        private readonly HashSet<Task> m_authenticateTasks = new HashSet<Task>();

        /// <summary>
        /// Maps each control that is switched off during authentication to its Enabled value from
        /// just before that. Load registers the keys, DisableControlsForAuthenticate fills in the
        /// values, and RestoreDisabledControlsAfterBackgroundOperation writes them back. Keys must
        /// exist before the first OK, because disabling only walks the existing keys.
        /// </summary>
        private Dictionary<Control, bool> m_disabledControlsDuringThread =
            new Dictionary<Control, bool>();

        /// <summary>
        /// Set to the current time when an automatic login is started from Load; otherwise it stays
        /// DateTime.MinValue.
        /// </summary>
        private DateTime m_autoLoginStart = DateTime.MinValue;

        private LoginViewModel m_viewModel;
        private Panel panel2;
        private PictureBox pictureBox1;
        private LabelControl label1;
        /// <summary>
        /// Built in the constructor with the help button and window settings; Replay passes the
        /// recorded action string to its PerformAction.
        /// </summary>
        private CommonDialogBehaviorAdapter m_behaviorAdaptor;
        /// <summary>
        /// A new source is created for each authentication run, so OnUserCancel cancels only the
        /// most recently started run.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>
        /// Becomes true on the first pass through the delayed-close path; later passes only reset
        /// DialogResult to None and return, so waits are not stacked.
        /// </summary>
        private bool m_formClosing = false;

        /// <summary>
        /// Raised after OK has started authentication; the empty delegate lets it be invoked
        /// without a null check.
        /// </summary>
        public event EventHandler OKButtonClicked = delegate { };

        #region IAutomatable

        /// <summary>
        /// Record writes and Replay reads these same keys, so renaming one makes existing
        /// recordings unreadable.
        /// </summary>
        private const string NAMESPACE = "VDF.Login";
        private const string ACTION = "Action";
        private const string LOGIN_TYPE = "Type";
        private const string USER_NAME = "Username";
        private const string PASSWORD = "Password";
        private const string SERVER = "Server";
        private const string VAULT = "Vault";
        private const string AUTO_LOGIN = "AutoLogin";
        private const string SUCCEEDED = "Succeeded";
        private const string IS_READONLY = "IsReadOnly";
        private const string IS_ANONYMOUS = "IsAnonymous";
        private const string IS_WINAUTHN = "IsWindowsAuthentication";

        public string Namespace
        {
            get { return NAMESPACE; }
        }

        public string Version
        {
            get { return "1.0.0"; }
        }

        /// <summary>
        /// Restores the inputs first and then performs the recorded action. The login type is
        /// matched by comparing each item's AuthType.ToString() with the stored string, so a stored
        /// "Standard" selects the Standard item; if nothing matches, the current selection is left
        /// unchanged.
        /// </summary>
        public void Replay(AutomationManager automation)
        {
            RecordHelper record = new RecordHelper(automation, this.Namespace);
            record.GetVersion();

            var loginTypeString = record.RetrieveString(LOGIN_TYPE);
            foreach (LoginViewModel.AuthenticationType item in this.loginTypeComboBox.Properties.Items)
            {
                if (item.AuthType.ToString() == loginTypeString)
                {
                    this.loginTypeComboBox.SelectedItem = item;
                    break;
                }
            }
            this.userNameTextBox.Text = record.RetrieveString(USER_NAME);
            this.passwordTextBox.Text = record.RetrieveString(PASSWORD);
            this.serverComboBox.Text = record.RetrieveString(SERVER);
            this.databaseCombobox.Text = record.RetrieveString(VAULT);
            this.autoLoginCheckbox.Checked = record.RetrieveBool(AUTO_LOGIN);

            // The action runs last so that every field is filled before, for example, OK starts
            // authentication.
            m_behaviorAdaptor.PerformAction(record.RetrieveString(ACTION));
        }

        /// <summary>
        /// Writes the current inputs, with DialogResult as the action. The cast expects a selected
        /// login type, which the constructor always sets.
        /// </summary>
        public void Record(AutomationManager automation)
        {
            RecordHelper record = new RecordHelper(automation, this.Namespace);
            record.AddInput(LOGIN_TYPE, (this.loginTypeComboBox.SelectedItem as LoginViewModel.AuthenticationType).AuthType);
            record.AddInput(USER_NAME, this.userNameTextBox.Text);
            record.AddInput(PASSWORD, this.passwordTextBox.Text);
            record.AddInput(SERVER, this.serverComboBox.Text);
            record.AddInput(VAULT, this.databaseCombobox.Text);
            record.AddInput(AUTO_LOGIN, this.autoLoginCheckbox.Checked);
            record.AddInput(ACTION, this.DialogResult);
        }

        /// <summary>
        /// With no connected Connection, only Succeeded = false is written; otherwise the server,
        /// user, database and connection flags follow.
        /// </summary>
        public void GatherResult(AutomationManager automation)
        {
            RecordHelper record = new RecordHelper(automation, this.Namespace);
            bool connected = m_viewModel.Connection != null && m_viewModel.Connection.IsConnected;
            record.AddOutput(SUCCEEDED, connected);
            if (!connected)
                return;

            Connection connection = m_viewModel.Connection;
            record.AddOutput(SERVER, connection.Server);
            record.AddOutput(USER_NAME, connection.UserName);
            record.AddOutput(VAULT, connection.Vault);
            record.AddOutput(IS_ANONYMOUS, connection.IsAnonymousConnection);
            record.AddOutput(IS_READONLY, connection.IsReadOnly);
            record.AddOutput(IS_WINAUTHN, connection.IsWindowsAuthenticatedConnection);
        }

        #endregion

        public LoginDialog(LoginViewModel viewModel)
        {
            InitializeComponent();

            m_viewModel = viewModel;

            // A null or empty caption keeps the form's own title.
            if (!String.IsNullOrEmpty(m_viewModel.DialogCaption))
                this.Text = m_viewModel.DialogCaption;

            loginTypeComboBox.Properties.Items.AddRange(m_viewModel.AuthenticationTypes);
            // For this combination, an enabled auto login is switched off after an error is shown,
            // and the type is changed to Standard before the combo box selection below.
            if (m_viewModel.SelectedAuthenticationType == LoginViewModel.AuthenticationType.EAuthenticationType.AutodeskId && Library.IsDarkSkyEnabled)
            {
                if (m_viewModel.AutoLogin)
                {
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(Resource.JalranixIdAutoLoginErrorMessage, Resource.JalranixIdAutoLoginErrorTitle);
                    m_viewModel.AutoLogin = false;
                }
                // After we display this message, prioritize displaying the closest standard login dialog.
                m_viewModel.SelectedAuthenticationType = LoginViewModel.AuthenticationType.EAuthenticationType.Standard;
            }
            // Single throws unless exactly one entry matches, so AuthenticationTypes must list the
            // selected type exactly once. This runs before the SelectedIndexChanged handler is
            // attached at the end, so it neither writes back to the view model nor rearranges the
            // layout.
            loginTypeComboBox.SelectedItem = m_viewModel.AuthenticationTypes.Where(x => x.AuthType == m_viewModel.SelectedAuthenticationType).Single();

            m_behaviorAdaptor = new CommonDialogBehaviorAdapter(this, helpButton, viewModel.WindowSettings);

            // Only ServerName changes are acted on (see viewModel_PropertyChanged); they refill
            // the database list.
            m_viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
            m_viewModel.ConnectionStateChanged +=
                new EventHandler<LoginViewModel.ConnectionStateChangedEventArgs>(
                    m_viewModel_ConnectionStateChanged);

            //Hide the "How can I..." button if there is no support for help topics, and this is not designed to go anywhere.
            if (Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider == null || !Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider.CanShowHelp(HelpIds.LoginDialog, viewModel.HelpContext))
                helpButton.Hide();

            //Set the buttons to the same size, based on the larger of the sizes
            resizeActionButtons();

            // Focus and selection handlers are attached after the initial selection, so that
            // selection does not trigger them.
            databaseCombobox.GotFocus += new EventHandler(databaseCombobox_GotFocus);
            userNameTextBox.GotFocus += new EventHandler(TextBox_GotFocus);
            passwordTextBox.GotFocus += new EventHandler(TextBox_GotFocus);
            loginTypeComboBox.SelectedIndexChanged += new EventHandler(loginTypeComboBox_SelectedIndexChanged);

            // Non-default themes get a themed progress image instead of the one set in
            // InitializeComponent.
            if (!WinFormsTheme.Instance.IsDefault)
                loginStatusLabel.Image = ImageResources.GetProgressCircle();
        }

        /// <summary>
        /// BeginInvoke queues the body on the UI thread to run after this Load handler returns, so
        /// the form is fully created before bindings, focus and a possible automatic login happen.
        /// </summary>
        private void Login_Load(object sender, EventArgs e)
        {
            BeginInvoke((MethodInvoker)delegate()
            {
                m_viewModel.Owner = this;
                // Until this point, bindingSource only knows the view model type; assigning the
                // instance connects every binding to live values.
                bindingSource.DataSource = m_viewModel;

                #region m_disableControlsDuringThread

                // These keys fix which controls authentication disables; the false values are
                // placeholders that are overwritten on each disable.
                m_disabledControlsDuringThread[userNameTextBox] = false;
                m_disabledControlsDuringThread[passwordTextBox] = false;
                m_disabledControlsDuringThread[databaseCombobox] = false;
                m_disabledControlsDuringThread[serverComboBox] = false;
                m_disabledControlsDuringThread[loginTypeComboBox] = false;
                m_disabledControlsDuringThread[autoLoginCheckbox] = false;
                m_disabledControlsDuringThread[selectDatabaseButton] = false;
                m_disabledControlsDuringThread[okButton] = false;

                #endregion

                // The layout is only changed here when the view model asks for the collapsed
                // state.
                if (!m_viewModel.Expanded)
                    setExpandedState(false);

                // The names are read before the combo boxes are filled, because changing the
                // server combo's selection or text can push new text into the view model through
                // the two-way binding.
                string serverName = m_viewModel.ServerName;
                string databaseName = m_viewModel.DatabaseName;

                foreach (CommonLoginHistory.Server server in m_viewModel.Servers)
                    serverComboBox.Properties.Items.Add(server);
                // SingleOrDefault throws if two history servers have the same name when case is
                // ignored.
                serverComboBox.SelectedItem = m_viewModel.Servers
                    .Where(x => String.Equals(x.Name, serverName, StringComparison.InvariantCultureIgnoreCase))
                    .SingleOrDefault();        //don't set the server name if the viewmodel didn't get a valid one from preset or remember password settings
                if (serverComboBox.SelectedItem == null)
                {   //there may be a request for a server name other than those in the viewmodel's property, and thus the combo box
                    serverComboBox.Text = serverName;
                }
                databaseCombobox.Text = databaseName;

                //In order of prerequisites, select the TextBox or ComboBox that still needs a value and is not read only.
                Control focusControl = null;
                // Example: with a user name filled and the password empty, the password box gets
                // focus. If every field has text, the first visible, enabled field gets focus.
                foreach (Control control in new Control[] { userNameTextBox, passwordTextBox, serverComboBox, databaseCombobox })
                {
                    bool readOnly = false;
                    //Does the control have a ReadOnly property that can be true?
                    if (control is TextBox)
                        readOnly = (control as TextBox).ReadOnly;
                    //Does the control have its typical observable properties set correctly?
                    if (!control.Visible || !control.Enabled || readOnly)
                    //If it is not, don't consider it for focus
                        continue;
                    //Set the first control with usable properties to be the focus control
                    if (focusControl == null)
                        focusControl = control;
                    //If the selected focus control still needs a value, use it for focus, and stop looking.
                    if (String.IsNullOrEmpty(control.Text))
                    {
                        focusControl = control;
                        break;
                    }
                }

                //Don't make the window smaller than the preset image when collapsed.
                //Re-assigning the image based on the current DPI since the bitmap was originally stretched.
                this.MinimumSize = new Size(pictureBox1.Image.Width, 0);
                // Sizes the picture and banner panel to the image's own pixel size, so the banner
                // is not stretched.
                pictureBox1.Height = pictureBox1.Image.Height;
                pictureBox1.Width = pictureBox1.Image.Width;
                panel2.Height = pictureBox1.Height;

                if (focusControl != null)
                    focusControl.Focus();

                // An automatic login happens only in RestoreAndExecute mode, and it goes through
                // the same OK handler as a click.
                if (m_viewModel.AutoLogin &&
                    m_viewModel.AutoLoginMode == LoginSettings.AutoLoginModeValues.RestoreAndExecute)
                {
                    m_autoLoginStart = DateTime.Now;
                    okButton_Click(okButton, EventArgs.Empty);
                }
            });
        }

        private void expandCollapseButton_Click(object sender, EventArgs e)
        {
            setExpandedState(!m_viewModel.Expanded);
        }

        /// <summary>
        /// Browses databases on the current server. A browse error is attached to ServerName along
        /// with its help map; otherwise DatabaseName is set, and the binding shows it in the combo
        /// box.
        /// </summary>
        private void selectDatabaseButton_Click(object sender, EventArgs e)
        {
            SelectDatabaseDialog.UIViewModel viewModel =
                new SelectDatabaseDialog.UIViewModel(
                    m_viewModel.ServerName);
            using (SelectDatabaseDialog dlg = new SelectDatabaseDialog(viewModel))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    if (viewModel.HasError)
                    {
                        m_viewModel.SetPropertyError("ServerName", viewModel.ErrorMessage);
                        m_viewModel.ErrorsWithHelpIDs = viewModel.ErrorMessagesWithHelp;
                    }
                    else
                    {

                        m_viewModel.DatabaseName = viewModel.SelectedDatabase;
                    }

                }
            }
        }

        /// <summary>
        /// Reloads the database list without selecting its text; other property changes are
        /// ignored.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ServerName")
            {
                loadVaultsComboBox(false);
            }
        }

        /// <summary>
        /// A DoNotCancel state disables Cancel until restoreControlsAfterAuthenticate enables it
        /// again.
        /// </summary>
        private void m_viewModel_ConnectionStateChanged(object sender, LoginViewModel.ConnectionStateChangedEventArgs e)
        {
            if (e.DoNotCancel)
                cancelButton.Enabled = false;

            loginStatusLabel.Text = e.StateDescription;
        }

        /// <summary>
        /// Refills the list each time the field gets focus and selects all its text, so typing
        /// replaces the current name.
        /// </summary>
        private void databaseCombobox_GotFocus(object sender, EventArgs e)
        {
            loadVaultsComboBox(true);
        }

        /// <summary>
        /// Shared by both credential boxes; the caret is hidden only when the editor is read-only.
        /// </summary>
        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            HideCaret((TextEdit)sender);
        }

        /// <summary>
        /// Stores the new type and reapplies the current expanded state, so a collapsed dialog
        /// shows the fields for the new type.
        /// </summary>
        private void loginTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_viewModel.SelectedAuthenticationType = (loginTypeComboBox.SelectedItem as LoginViewModel.AuthenticationType).AuthType;
            setExpandedState(m_viewModel.Expanded);
        }

        /// <summary>
        /// Old errors are cleared and the error provider is refreshed before a new run starts, so
        /// stale icons do not stay next to fields that are now valid.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            m_viewModel.ClearAllPropertyErrors();
            errorProvider.UpdateBinding();

            AuthenticateAndCleanupAsync();
            AdjustControlsDuringAuthenticate();

            OKButtonClicked(sender, e);
        }

        /// <summary>
        /// async void lets the click handler return right away. Faults and cancellation are
        /// swallowed, so the run is always removed from the set afterwards.
        /// </summary>
        private async void AuthenticateAndCleanupAsync()
        {
            Task authenticateTask = AuthenticateAsync();
            m_authenticateTasks.Add(authenticateTask);
            await authenticateTask.IgnoreFaultAndCancellation();
            cleanupAuthenticateTask(authenticateTask);
        }

        /// <summary>
        /// WithCancellation lets the await end as soon as the token is cancelled.
        /// ThrowIfCancellationRequested then skips authenticateCompleted, so a cancelled run never
        /// shows errors or closes the dialog. The form's handle is passed to the view model as the
        /// window handle.
        /// </summary>
        private async Task AuthenticateAsync()
        {
            m_cancellationTokenSource = new CancellationTokenSource();
            CancellationToken ct = m_cancellationTokenSource.Token;
            await m_viewModel.Authenticate(ct, this.Handle).WithCancellation(ct);
            ct.ThrowIfCancellationRequested();
            authenticateCompleted();
        }

        private void AdjustControlsDuringAuthenticate()
        {
            loginStatusLabel.Visible = true;
            DisableControlsForAuthenticate();
        }

        /// <summary>
        /// The keys are copied first because writing through the indexer while enumerating Keys
        /// directly can throw. Controls that were already disabled are recorded as false and stay
        /// disabled after a restore.
        /// </summary>
        private void DisableControlsForAuthenticate()
        {
            foreach (Control control in new List<Control>(m_disabledControlsDuringThread.Keys))
            {
                m_disabledControlsDuringThread[control] = control.Enabled;
                control.Enabled = false;
            }
        }

        /// <summary>
        /// While closing, Cancel is disabled as well, so the user cannot trigger the close path
        /// again.
        /// </summary>
        private void DisableControlsForDialogClosing()
        {
            cancelButton.Enabled = false;
            DisableControlsForAuthenticate();
        }

        /// <summary>
        /// A disabled OK button means authentication is running. Cancel then stops that run,
        /// re-enables the inputs and keeps the dialog open by overriding the button's
        /// DialogResult.Cancel with None. Otherwise, the click goes to the closing path.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (!cancelButton.Enabled)
                return;

            if (!okButton.Enabled)
            {
                OnUserCancel();
                restoreControlsAfterAuthenticate();
                this.DialogResult = DialogResult.None;
                return;
            }
            DelayCloseDialogUntilLastAuthenticateTaskIsCompletedAsync();
        }

        /// <summary>
        /// On the first call, it cancels any work. If runs are still pending, it disables all
        /// inputs, saves DialogResult, sets it to None so the form stays open, waits for every run,
        /// and then puts the saved result back, which ends the modal dialog. With nothing pending,
        /// the result is left unchanged and the close goes ahead.
        /// </summary>
        private async void DelayCloseDialogUntilLastAuthenticateTaskIsCompletedAsync()
        {
            if (this.m_formClosing)
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            this.m_formClosing = true;
            OnUserCancel();
            //Delay user experience through FormClosing.
            //DevExpress stores DialogResult from Cancel button handler and reuses it in Form.OnClosing funtion, 
            //so we set DialogResult to None to prevent dialog closing
            if (m_authenticateTasks.Any())
            {
                DisableControlsForDialogClosing();
                DialogResult dlgResult = this.DialogResult;
                this.DialogResult = DialogResult.None;
                await Task.WhenAll(m_authenticateTasks.ToArray()).IgnoreFaultAndCancellation();
                this.DialogResult = dlgResult;
            }
        }

        /// <summary>
        /// Does nothing when no custom help provider is configured.
        /// </summary>
        private void helpButton_Click(object sender, EventArgs e)
        {
            if (Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider == null)
                return;
            Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider.ShowHelp(HelpIds.LoginDialog, m_viewModel.HelpContext);
        }

        /// <summary>
        /// Only closes started by the user go through the waiting path; other close reasons are
        /// left alone.
        /// </summary>
        private void LoginDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                DelayCloseDialogUntilLastAuthenticateTaskIsCompletedAsync();
            }
        }

        /// <summary>
        /// Hides the caret of the window whose native handle is passed in.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        internal static extern bool HideCaret(IntPtr hWnd);

        #region OnUserCancel

        /// <summary>
        /// The token is cancelled first so the awaiting run stops, then the view model's own Cancel
        /// is called. The source is null until the first OK.
        /// </summary>
        private void OnUserCancel()
        {
            //Cancel background operation.
            if (m_cancellationTokenSource != null)
                m_cancellationTokenSource.Cancel();

            m_viewModel.Cancel();
        }

        #endregion

        #region resizeActionButtons

        /// <summary>
        /// Every button gets the full preferred size of whichever button wants the widest one,
        /// starting from OK's current size so that none shrinks. Example: preferred widths 75, 90
        /// and 80 give all three the 90-wide size. A hidden help button still counts.
        /// </summary>
        private void resizeActionButtons()
        {
            Control[] actions = new Control[] { okButton, cancelButton, helpButton };
            Size bestSize = okButton.Size;
            foreach (Control action in actions)
            {
                //Determine which size each button wants, without affecting the controls' layout.
                Size preferredSize = action.GetPreferredSize(action.Size);
                if (preferredSize.Width > bestSize.Width)
                    bestSize = preferredSize;
            }
            foreach (Control action in actions)
                action.Size = bestSize;
        }

        #endregion

        #region loadVaultsComboBox

        /// <summary>
        /// Clears the items and then looks up the server, first as a selected history entry and
        /// then by a selected string compared without case. An unknown server leaves the list empty
        /// but keeps the typed text.
        /// </summary>
        private void loadVaultsComboBox(bool selectText)
        {
            databaseCombobox.Properties.Items.Clear();
            //Find the server by text the user entered.
            CommonLoginHistory.Server server = (serverComboBox.SelectedItem as CommonLoginHistory.Server);
            //If the server wasn't typed exactly right, find it by the text in the control, like a preset value would.
            if (server == null)
            {   
                object item = serverComboBox.SelectedItem;
                string serverName = (item as string);
                if (serverName != null)
                    server = m_viewModel.Servers
                        .Where(x => String.Equals(x.Name, serverName, StringComparison.InvariantCultureIgnoreCase))
                        .SingleOrDefault();
            }
            //Populate Database dropdown if we know the server.
            if (server != null)
            {
                foreach (string vault in server.Vaults)
                {
                    databaseCombobox.Properties.Items.Add(vault);
                }
            }
            if (selectText)
            {
                databaseCombobox.Select(0, databaseCombobox.Text.Length);
            }
        }

        #endregion

        #region authenticateCompleted

        /// <summary>
        /// Runs inside the authentication task, before that task is removed from
        /// m_authenticateTasks. It chooses one of three outcomes: a registered provider handles the
        /// exception, a field error is shown, or the dialog closes with OK.
        /// </summary>
        private void authenticateCompleted()
        {
            ICustomUIExceptionProvider provider = null;
            //If there's an exception, get a provider to handle it.
            if (m_viewModel.LoginException != null)
                provider = Autodesk.DataManagement.Client.Framework.Forms.Library.CustomUIExceptionRegistration.GetProvider(m_viewModel.LoginException);
            if (provider != null)
            {	//If there's a provider, let it handle the exception, and if it wants us to close the dialog, do so.
                // The result returned through the provider is not used. Controls are restored only
                // for error code "327"; for any other code, this method leaves them as they are.
                DialogResult result = DialogResult.None;
                provider.HandleException(m_viewModel.LoginException, ref result);
                if (Autodesk.DataManagement.Client.Framework.Library.ExceptionParser.GetErrorCode(m_viewModel.LoginException) == "327")
                    restoreControlsAfterAuthenticate();
                return;
            }
            //Detect errors for the fields that show them.
            Control[] controls = new Control[]{
					userNameTextBox,
					serverComboBox,
					databaseCombobox,
                    loginTypeComboBox};
            Control errorControl = null;
            string errorMessage = null;
            string errorCodeHelpID = null;
            foreach (Control control in controls)
            {
                errorMessage = errorProvider.GetError(control);
                if (!string.IsNullOrEmpty(errorMessage))
                {	//Fields with errors should display a dialog box with said error.
                    m_viewModel.ErrorsWithHelpIDs.TryGetValue(errorMessage, out errorCodeHelpID);
                    errorMessage = errorMessage.Trim(new char[] { '\r', '\n' });
                    errorControl = control;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(errorMessage))
            {
                // Error code "304" also puts the UserDisabledTooltip text on both credential
                // boxes.
                if (Autodesk.DataManagement.Client.Framework.Library.ExceptionParser.GetErrorCode(m_viewModel.LoginException) == "304")
                {
                    errorProvider.SetError(userNameTextBox, Resource.UserDisabledTooltip);
                    errorProvider.SetError(passwordTextBox, Resource.UserDisabledTooltip);
                }

                if (errorCodeHelpID != null)
                {
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(errorMessage, null, Resource.HowCanI, errorCodeHelpID);
                }
                else
                {
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(errorMessage, null);
                }
                if (errorControl != null)
                    errorControl.Focus();
            }
            else if (!m_viewModel.HasErrors)
            {	//A null error means no error.  Just close the window if there are no errors at all.
                //DevExpress handles OK button click event and set DialogResult to OK automatically.(See function BaseButton.DoClickCore)
                this.DialogResult = DialogResult.OK;
                DelayCloseDialogUntilLastAuthenticateTaskIsCompletedAsync();
                return;
            }
            // Reached after a shown field error, or when the view model has errors that no field
            // displays.
            restoreControlsAfterAuthenticate();
        }

        #endregion

        /// <summary>
        /// Called once for each run after it ends, whether it succeeded, failed or was cancelled.
        /// </summary>
        private void cleanupAuthenticateTask(Task t)
        {
            m_authenticateTasks.Remove(t);
        }

        /// <summary>
        /// Re-enables Cancel as well, since a DoNotCancel state or the closing path may have turned
        /// it off.
        /// </summary>
        private void restoreControlsAfterAuthenticate()
        {
            RestoreDisabledControlsAfterBackgroundOperation();
            loginStatusLabel.Visible = false;
            cancelButton.Enabled = true;
        }

        #region restoreDisabledControlsAfterBackgroundOperation

        /// <summary>
        /// Writes back the Enabled values saved by the last disable.
        /// </summary>
        private void RestoreDisabledControlsAfterBackgroundOperation()
        {
            foreach (Control control in m_disabledControlsDuringThread.Keys)
            {
                control.Enabled = m_disabledControlsDuringThread[control];
            }
        }

        #endregion

        /// <summary>
        /// Expanded shows all eight controls. Collapsed shows only the selected type's alternate
        /// set: Standard keeps user name and password, WinAuth keeps server and database, and
        /// Anonymous keeps only the server.
        /// </summary>
        private void setExpandedState(bool expanded)
        {
            Control[] defaultControls = new Control[]{
                    userNameLabel,
                    userNameTextBox,
                    passwordLabel,
                    passwordTextBox,
                    serverLabel,
                    serverComboBox,
                    databaseLabel,
                    databasePanel};
            Control[] alternateControls = null;
            if (m_viewModel.SelectedAuthenticationType == LoginViewModel.AuthenticationType.EAuthenticationType.WinAuth ||
                (m_viewModel.SelectedAuthenticationType == LoginViewModel.AuthenticationType.EAuthenticationType.AutodeskId && !Library.IsDarkSkyEnabled))
            {
                alternateControls = new Control[]
                {
                    serverLabel,
                    serverComboBox,
                    databaseLabel,
                    databasePanel
                };
            }
            else if (m_viewModel.SelectedAuthenticationType == LoginViewModel.AuthenticationType.EAuthenticationType.Standard)
            {
                alternateControls = new Control[]
                {
                    userNameLabel,
                    userNameTextBox,
                    passwordLabel,
                    passwordTextBox
                };
            }
            else if (m_viewModel.SelectedAuthenticationType == LoginViewModel.AuthenticationType.EAuthenticationType.Anonymous)
            {
                alternateControls = new Control[]
                {
                    serverLabel,
                    serverComboBox
                };
            }

            m_viewModel.Expanded = expanded;
            expandCollapseButton.Text = (m_viewModel.Expanded ? Resource.CollapseButtonText : Resource.ExpandButtonText);
            foreach (Control control in defaultControls)
                control.Visible = m_viewModel.Expanded || alternateControls.Contains(control);
            // The auto-login checkbox appears only when the dialog is expanded and AutoLoginMode
            // is not zero.
            autoLoginCheckbox.Visible = m_viewModel.Expanded && m_viewModel.AutoLoginMode != 0;
        }

        /// <summary>
        /// Acts only on read-only editors whose inner mask box is visible and has a native handle.
        /// </summary>
        private void HideCaret(TextEdit textEdit)
        {
            if (IsMaskBoxAvailable(textEdit) && textEdit.ReadOnly)
            {
                HideCaret(textEdit.MaskBox.Handle);
            }
        }

        private bool IsMaskBoxAvailable(TextEdit editor)
        {
            return editor.MaskBox != null && editor.MaskBox.Visible && editor.MaskBox.IsHandleCreated;
        }

        /// <summary>
        /// components owns the error provider and binding source created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout and bindings. Text fields update the view model as they change, and
        /// several controls bind Enabled to CanEnterCredentials. OK is the AcceptButton, so Enter
        /// triggers okButton_Click, and Cancel carries DialogResult.Cancel and is the CancelButton,
        /// so Escape triggers it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginDialog));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.loginStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.userNameTextBox = new DevExpress.XtraEditors.TextEdit();
            this.passwordTextBox = new DevExpress.XtraEditors.TextEdit();
            this.serverComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.databaseCombobox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.loginTypeComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.autoLoginCheckbox = new DevExpress.XtraEditors.CheckEdit();
            this.userNameLabel = new DevExpress.XtraEditors.LabelControl();
            this.passwordLabel = new DevExpress.XtraEditors.LabelControl();
            this.serverLabel = new DevExpress.XtraEditors.LabelControl();
            this.databaseLabel = new DevExpress.XtraEditors.LabelControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.expandCollapseButton = new DevExpress.XtraEditors.SimpleButton();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.helpButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.databasePanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.selectDatabaseButton = new DevExpress.XtraEditors.SimpleButton();
            this.loginTypeLabel = new DevExpress.XtraEditors.LabelControl();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userNameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.passwordTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.databaseCombobox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.loginTypeComboBox.Properties)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoLoginCheckbox.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.databasePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loginStatusLabel,
            this.statusLabel});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.SizingGrip = false;
            // 
            // loginStatusLabel
            // 
            this.loginStatusLabel.Image = Resource.progressCircle;
            this.loginStatusLabel.Name = "loginStatusLabel";
            resources.ApplyResources(this.loginStatusLabel, "loginStatusLabel");
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            resources.ApplyResources(this.statusLabel, "statusLabel");
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataSource = this.bindingSource;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(LoginViewModel);
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "UserName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.userNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSource, "CanEnterCredentials", true));
            this.userNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("ReadOnly", this.bindingSource, "AreCredentialsReadOnly", true));
            resources.ApplyResources(this.userNameTextBox, "userNameTextBox");
            this.errorProvider.SetIconPadding(this.userNameTextBox, ((int)(resources.GetObject("userNameTextBox.IconPadding"))));
            this.userNameTextBox.Name = "userNameTextBox";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Password", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.passwordTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSource, "CanEnterCredentials", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.passwordTextBox.DataBindings.Add(new System.Windows.Forms.Binding("ReadOnly", this.bindingSource, "AreCredentialsReadOnly", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            resources.ApplyResources(this.passwordTextBox, "passwordTextBox");
            this.errorProvider.SetIconPadding(this.passwordTextBox, ((int)(resources.GetObject("passwordTextBox.IconPadding"))));
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Properties.UseSystemPasswordChar = true;
            // 
            // serverComboBox
            // 
            this.serverComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ServerName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.serverComboBox, "serverComboBox");
            this.errorProvider.SetIconPadding(this.serverComboBox, ((int)(resources.GetObject("serverComboBox.IconPadding"))));
            this.serverComboBox.Name = "serverComboBox";
            this.serverComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("serverComboBox.Properties.Buttons"))))});
            // 
            // databaseCombobox
            // 
            resources.ApplyResources(this.databaseCombobox, "databaseCombobox");
            this.databaseCombobox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "DatabaseName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconPadding(this.databaseCombobox, ((int)(resources.GetObject("databaseCombobox.IconPadding"))));
            this.databaseCombobox.Name = "databaseCombobox";
            this.databaseCombobox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("databaseCombobox.Properties.Buttons"))))});
            // 
            // loginTypeComboBox
            // 
            resources.ApplyResources(this.loginTypeComboBox, "loginTypeComboBox");
            this.errorProvider.SetIconPadding(this.loginTypeComboBox, ((int)(resources.GetObject("loginTypeComboBox.IconPadding"))));
            this.loginTypeComboBox.Name = "loginTypeComboBox";
            this.loginTypeComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.loginTypeComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("loginTypeComboBox.Properties.Buttons"))))});
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImage = Resource.LoginBannerBackgroundTile;
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = Resource.LoginBannerLeft;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.autoLoginCheckbox, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.userNameLabel, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.passwordLabel, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.serverLabel, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.databaseLabel, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.userNameTextBox, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.passwordTextBox, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.serverComboBox, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.panel1, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.databasePanel, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.loginTypeComboBox, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.loginTypeLabel, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // autoLoginCheckbox
            // 
            this.autoLoginCheckbox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource, "AutoLogin", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.autoLoginCheckbox.DataBindings.Add(new System.Windows.Forms.Binding("Visible", this.bindingSource, "ShowAutoLogin", true));
            resources.ApplyResources(this.autoLoginCheckbox, "autoLoginCheckbox");
            this.autoLoginCheckbox.Name = "autoLoginCheckbox";
            this.autoLoginCheckbox.Properties.Caption = resources.GetString("autoLoginCheckbox.Properties.Caption");
            // 
            // userNameLabel
            // 
            this.userNameLabel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSource, "CanEnterCredentials", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            resources.ApplyResources(this.userNameLabel, "userNameLabel");
            this.userNameLabel.Name = "userNameLabel";
            // 
            // passwordLabel
            // 
            this.passwordLabel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSource, "CanEnterCredentials", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // serverLabel
            // 
            resources.ApplyResources(this.serverLabel, "serverLabel");
            this.serverLabel.Name = "serverLabel";
            // 
            // databaseLabel
            // 
            this.databaseLabel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSource, "CanEnterCredentials", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            resources.ApplyResources(this.databaseLabel, "databaseLabel");
            this.databaseLabel.Name = "databaseLabel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.tableLayoutPanel.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.expandCollapseButton, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.okButton, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.helpButton, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.cancelButton, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // expandCollapseButton
            // 
            resources.ApplyResources(this.expandCollapseButton, "expandCollapseButton");
            this.expandCollapseButton.Name = "expandCollapseButton";
            this.expandCollapseButton.Click += new System.EventHandler(this.expandCollapseButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // databasePanel
            // 
            resources.ApplyResources(this.databasePanel, "databasePanel");
            this.databasePanel.Controls.Add(this.tableLayoutPanel1);
            this.databasePanel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSource, "CanEnterCredentials", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.databasePanel.Name = "databasePanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.databaseCombobox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.selectDatabaseButton, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // selectDatabaseButton
            // 
            resources.ApplyResources(this.selectDatabaseButton, "selectDatabaseButton");
            this.selectDatabaseButton.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.bindingSource, "CanBrowseForDatabases", true));
            this.selectDatabaseButton.Name = "selectDatabaseButton";
            this.selectDatabaseButton.Click += new System.EventHandler(this.selectDatabaseButton_Click);
            // 
            // loginTypeLabel
            // 
            resources.ApplyResources(this.loginTypeLabel, "loginTypeLabel");
            this.loginTypeLabel.Name = "loginTypeLabel";
            // 
            // LoginDialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDialog";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoginDialog_FormClosing);
            this.Load += new System.EventHandler(this.Login_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userNameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.passwordTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.databaseCombobox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.loginTypeComboBox.Properties)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoLoginCheckbox.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.databasePanel.ResumeLayout(false);
            this.databasePanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
