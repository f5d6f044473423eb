/*
 * Collects a new folder's name and, when the folder entity class supports categories, its
 * category, then creates the folder under the settings' parent folder. Every server call goes
 * through a CreateFolderViewModel, which the settings may replace with their own subclass, so its
 * virtual members decide categories, validation and creation. On OK the name is validated first,
 * and only an accepted, adjusted name reaches CreateFolder. Either failure writes its reason into
 * the error label and leaves the dialog open. The caller reads NewFolder once the dialog returns
 * OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using DevExpress.XtraEditors;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    /// <summary>
    /// Asks for the name, and where the vault has folder categories the category, of a new folder
    /// under the settings' parent folder, and creates it through its view model on OK.
    /// </summary>
    internal class CreateFolderDialog : ThemedXtraForm
    {
        /// <summary>
        /// Validates the name and creates the folder on the server. The settings may hand in
        /// another view model (OptionsExtensibility.ViewModel), which then takes its place.
        /// </summary>
        internal class CreateFolderViewModel
        {
            /// <summary>
            /// The settings supply the connection, parent folder and folder type, and every member
            /// reads them when it is called.
            /// </summary>
            protected CreateVaultFolderSettings m_settings;

            public CreateFolderViewModel(CreateVaultFolderSettings settings)
            {
                m_settings = settings;
            }

            public virtual bool SupportsCategories
            {
                // When the folder class has no categories, the dialog builds no category row and
                // folders are created with a null category.
                get { return m_settings.VaultConnection.ConfigurationManager.GetEntityClass("FLDR").SupportsCategories; }
            }

            /// <summary>The folder categories offered, the default first.</summary>
            public virtual IEnumerable<EntityCategory> GetCategories()
            {
                return m_settings.VaultConnection.CategoryManager.GetAvailableCategories("FLDR")
                    .OrderByDescending(c => c.IsDefault);
            }

            public virtual Folder CreateFolder(string folderName, EntityCategory category)
            {
                // The folder type only sets the library flag; the category is passed on as given,
                // null included.
                return m_settings.VaultConnection.FolderManager.CreateFolder(m_settings.ParentFolder, folderName,
                    m_settings.FolderType == CreateVaultFolderSettings.FolderTypeToCreate.Library, category);
            }

            /// <summary>
            /// Checks the name against the vault's folder name rules; the adjusted name is the one
            /// the folder gets (trimmed).
            /// </summary>
            public virtual ValidateNameErrorCode ValidateFolderName(string folderName, out string adjustedName, out string errorMessage)
            {
                var folderManager = m_settings.VaultConnection.FolderManager;
                ValidateNameErrorCode code = folderManager.ValidateFolderName(folderName, out adjustedName);
                switch (code)
                {
                    case ValidateNameErrorCode.None:
                        errorMessage = null;
                        break;
                    case ValidateNameErrorCode.InvalidChar:
                        // The message lists the invalid characters, separated by spaces.
                        errorMessage = string.Format(Resource.createFolderBadCharInNameError,
                            string.Join(" ", folderManager.InvalidFolderCharacters));
                        break;
                    case ValidateNameErrorCode.NameIsNotUnique:
                        errorMessage = string.Format(Resource.FolderExistsErrorMessage, adjustedName);
                        break;
                    // Any code other than the three named ones gets the empty-name message.
                    default:
                        errorMessage = Resource.createFolderEmptyNameError;
                        break;
                }
                return code;
            }
        }

        private readonly CreateFolderViewModel m_viewModel;
        private readonly TextEdit m_nameTextEdit = new TextEdit();
        private readonly ComboBoxEdit m_categoryComboBox = new ComboBoxEdit();
        private readonly Label m_errorLabel = new Label();
        private readonly SimpleButton m_okButton = new SimpleButton();
        private readonly SimpleButton m_cancelButton = new SimpleButton();

        public CreateFolderDialog(CreateVaultFolderSettings settings)
        {
            // A view model from the settings replaces the built-in one entirely, so its overrides
            // drive the whole dialog.
            m_viewModel = settings.OptionsExtensibility.ViewModel ?? new CreateFolderViewModel(settings);

            // A non-empty caption from the settings wins; otherwise the folder type picks the
            // library or normal caption.
            Text = !string.IsNullOrEmpty(settings.Caption) ? settings.Caption
                : settings.FolderType == CreateVaultFolderSettings.FolderTypeToCreate.Library
                    ? Resource.NewLibraryFolderCaption : Resource.NewFolderCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 150);

            // The rows hold the name, the optional category, the error text and the buttons; row 1
            // stays empty without categories.
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(new Label { Text = "Name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            m_nameTextEdit.Name = "m_nameTextEdit";
            m_nameTextEdit.Dock = DockStyle.Fill;
            m_nameTextEdit.Text = settings.InitialFolderName ?? string.Empty;
            table.Controls.Add(m_nameTextEdit, 1, 0);

            if (m_viewModel.SupportsCategories)
            {
                table.Controls.Add(new Label { Text = "Category:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
                m_categoryComboBox.Name = "m_categoryComboBox";
                m_categoryComboBox.Dock = DockStyle.Fill;
                // The category can only be picked from the list, not typed.
                m_categoryComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                m_categoryComboBox.Properties.Items.AddRange(m_viewModel.GetCategories().Cast<object>().ToArray());
                // With no categories SelectedIndex stays unset, so SelectedItem is null and the
                // folder gets no category.
                if (m_categoryComboBox.Properties.Items.Count > 0)
                {
                    m_categoryComboBox.SelectedIndex = 0;
                }
                table.Controls.Add(m_categoryComboBox, 1, 1);
            }

            m_errorLabel.Name = "m_errorLabel";
            m_errorLabel.AutoSize = true;
            m_errorLabel.ForeColor = System.Drawing.Color.Red;
            table.Controls.Add(m_errorLabel, 1, 2);

            // Right-to-left flow puts Cancel, added first, at the right edge and OK to its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            m_cancelButton.Text = "Cancel";
            // Cancel closes the form through its DialogResult alone; OK has none, so only
            // okButton_Click decides whether the form closes.
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_okButton.Name = "m_okButton";
            m_okButton.Text = "OK";
            m_okButton.Click += okButton_Click;
            buttons.Controls.Add(m_cancelButton);
            buttons.Controls.Add(m_okButton);
            table.Controls.Add(buttons, 0, 3);
            table.SetColumnSpan(buttons, 2);

            Controls.Add(table);
            // Enter runs okButton_Click, and Escape cancels.
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
        }

        /// <summary>The folder created, or null until OK has created one.</summary>
        public Folder NewFolder { get; private set; }

        /// <summary>
        /// An invalid name, or a folder the server refuses, keeps the dialog open with the reason
        /// shown; a created folder closes it with OK.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            string adjustedName;
            string errorMessage;
            // A failed check keeps NewFolder unchanged and the dialog open with the message shown.
            if (m_viewModel.ValidateFolderName(m_nameTextEdit.Text, out adjustedName, out errorMessage) != ValidateNameErrorCode.None)
            {
                m_errorLabel.Text = errorMessage;
                return;
            }
            try
            {
                // The adjusted name from validation, not the raw text, is sent; the cast yields
                // null when no category was shown or chosen.
                NewFolder = m_viewModel.CreateFolder(adjustedName, m_categoryComboBox.SelectedItem as EntityCategory);
            }
            catch (Exception ex)
            {
                // The server's reason is shown in place of the validation text, and NewFolder
                // stays unset because the assignment never completed.
                m_errorLabel.Text = Framework.Library.ExceptionParser.GetMessage(ex);
                return;
            }
            // OK is set only after a folder exists, so a caller that sees OK can rely on
            // NewFolder.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
