using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using DevExpress.XtraEditors;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    /// <summary>
    /// Lists the vaults of a server for the login dialog to pick one. When the server cannot list
    /// them, the dialog closes at once with OK and its view model holds the error, which the login
    /// dialog puts on its server field.
    /// </summary>
    internal class SelectDatabaseDialog : ThemedXtraForm
    {
        /// <summary>The server asked, the vaults it gave, and the one chosen.</summary>
        internal class UIViewModel
        {
            public UIViewModel(string serverName)
            {
                ServerName = serverName;
                Databases = new List<string>();
                ErrorMessagesWithHelp = new Dictionary<string, string>();
            }

            public string ServerName { get; private set; }

            public List<string> Databases { get; private set; }

            public string SelectedDatabase { get; set; }

            public bool HasError { get { return !string.IsNullOrEmpty(ErrorMessage); } }

            public string ErrorMessage { get; private set; }

            public Dictionary<string, string> ErrorMessagesWithHelp { get; private set; }

            /// <summary>Asks the server for its vaults through the connection manager.</summary>
            public void LoadDatabases()
            {
                GetAvailableVaultsResult result = Vault.Library.ConnectionManager.GetAvailableVaults(ServerName);
                Databases.Clear();
                if (!result.Success)
                {
                    ErrorMessage = result.ErrorMessage;
                    ErrorMessagesWithHelp = result.ErrorMessagesWithHelp;
                    return;
                }
                ErrorMessage = null;
                Databases.AddRange(result.Vaults);
            }
        }

        private readonly UIViewModel m_viewModel;
        private readonly ListBox m_databaseList = new ListBox();
        private readonly SimpleButton m_okButton = new SimpleButton();
        private readonly SimpleButton m_cancelButton = new SimpleButton();

        public SelectDatabaseDialog(UIViewModel viewModel)
        {
            m_viewModel = viewModel;
            Text = viewModel.ServerName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 240);

            m_databaseList.Name = "m_databaseList";
            m_databaseList.Dock = DockStyle.Fill;
            m_databaseList.DoubleClick += okButton_Click;
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            m_cancelButton.Text = "Cancel";
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_okButton.Name = "m_okButton";
            m_okButton.Text = "OK";
            m_okButton.Click += okButton_Click;
            buttons.Controls.Add(m_cancelButton);
            buttons.Controls.Add(m_okButton);
            Controls.Add(m_databaseList);
            Controls.Add(buttons);
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_viewModel.LoadDatabases();
            if (m_viewModel.HasError)
            {
                // Closed once the dialog runs, from its message loop.
                BeginInvoke((MethodInvoker)(() => DialogResult = DialogResult.OK));
                return;
            }
            m_databaseList.Items.AddRange(m_viewModel.Databases.ToArray());
            if (m_databaseList.Items.Count > 0)
                m_databaseList.SelectedIndex = 0;
        }

        /// <summary>OK with no vault chosen keeps the dialog open.</summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (m_databaseList.SelectedItem == null)
                return;
            m_viewModel.SelectedDatabase = (string)m_databaseList.SelectedItem;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
