/*
 * Shows the entities an acquire will get and lets the user edit the local folder and the
 * update-vault-status option, writing both back into an InteractiveAcquireFileSettings only when
 * OK succeeds. The nested ViewModel copies the settings' values when it is built, and the form
 * fills its controls from it. On OK the form copies the control values back into the view model
 * and calls Apply. If Apply throws, the message appears in the red label and the dialog stays
 * open; otherwise it closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using DevExpress.XtraEditors;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    /// <summary>
    /// The Get and Checkout dialog of Library.AcquireFiles: lists the entities to acquire, lets the
    /// user change the local folder (where the settings allow it) and whether the vault status of
    /// the references is updated, and closes with OK once the choices are applied to the settings.
    /// </summary>
    internal class GetAndCheckoutFilesDialog : ThemedXtraForm
    {
        /// <summary>The dialog's state over the interactive acquire settings it edits.</summary>
        internal class ViewModel
        {
            public ViewModel(InteractiveAcquireFileSettings settings)
            {
                Settings = settings;
                // A null folder becomes an empty string, which Apply treats as "keep the settings'
                // own folder", so an unset folder is not written back as a new one.
                LocalPath = settings.LocalPath != null ? settings.LocalPath.FullPath : string.Empty;
                var references = settings.OptionsResolution.UpdateReferencesModel;
                // With no UpdateReferencesModel the flag starts false; CanUpdateVaultStatus is
                // then false too, so the checkbox is hidden and Apply never writes the flag.
                UpdateVaultStatus = references != null && references.UpdateVaultStatus;
            }

            public InteractiveAcquireFileSettings Settings { get; }

            /// <summary>
            /// Evaluated again on each read; the constructor reads it once to fill the list, and a
            /// null Model gives an empty list rather than throwing.
            /// </summary>
            public IEnumerable<string> EntityNames =>
                Settings.Model == null ? Enumerable.Empty<string>()
                    : Settings.Model.GetInitialEntitiesToAcquire().Select(entity => entity.EntityName);

            public bool CanChangeLocalPath => Settings.AllowLocalPathChanges;

            public bool CanUpdateVaultStatus => Settings.OptionsResolution.UpdateReferencesModel != null;

            public string LocalPath { get; set; }

            public bool UpdateVaultStatus { get; set; }

            /// <summary>
            /// Writes the choices into the settings; an empty folder keeps the settings' own, and a
            /// malformed one throws (the settings reject it).
            /// </summary>
            public void Apply()
            {
                // A read-only folder is never written, even if its text changed, and a
                // whitespace-only entry leaves the settings' folder as it was.
                if (CanChangeLocalPath && !string.IsNullOrWhiteSpace(LocalPath))
                {
                    // If this throws, the exception goes to okButton_Click, and the vault status
                    // step below is not reached for that attempt.
                    Settings.LocalPath = new FolderPathAbsolute(LocalPath);
                }
                if (CanUpdateVaultStatus)
                {
                    Settings.OptionsResolution.UpdateReferencesModel.UpdateVaultStatus = UpdateVaultStatus;
                }
            }
        }

        readonly ViewModel m_viewModel;
        /// <summary>
        /// IntegralHeight false lets the docked list take the row's exact height instead of
        /// snapping to whole items.
        /// </summary>
        readonly ListBox m_entities = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        readonly TextEdit m_localPath = new TextEdit { Dock = DockStyle.Fill };
        readonly CheckEdit m_updateVaultStatus = new CheckEdit { AutoSize = true };
        /// <summary>
        /// Empty until an Apply fails; Error reads this text.
        /// </summary>
        readonly Label m_errorLabel = new Label { AutoSize = true, ForeColor = System.Drawing.Color.Red };
        readonly SimpleButton m_okButton = new SimpleButton();
        readonly SimpleButton m_cancelButton = new SimpleButton();

        public event EventHandler OKButtonClicked = delegate { };

        public GetAndCheckoutFilesDialog(ViewModel viewModel)
        {
            m_viewModel = viewModel;
            Text = viewModel.Settings.Caption ?? string.Empty;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(480, 320);

            // Rows are: 0 entity list, 1 local folder, 2 checkbox, 3 error text, 4 buttons; only
            // row 0 gets a percent style, so the list takes the spare height.
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            // AddRange takes object[], hence the Cast before ToArray.
            m_entities.Items.AddRange(viewModel.EntityNames.Cast<object>().ToArray());
            table.Controls.Add(m_entities, 0, 0);
            table.SetColumnSpan(m_entities, 2);

            table.Controls.Add(new Label { Text = Resource.ColumnNameLocalPath + ":", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            m_localPath.Text = viewModel.LocalPath;
            // Read-only rather than disabled, so the folder stays readable when it may not change.
            m_localPath.Properties.ReadOnly = !viewModel.CanChangeLocalPath;
            table.Controls.Add(m_localPath, 1, 1);

            m_updateVaultStatus.Text = "Update vault status of references";
            m_updateVaultStatus.Checked = viewModel.UpdateVaultStatus;
            m_updateVaultStatus.Visible = viewModel.CanUpdateVaultStatus;
            table.Controls.Add(m_updateVaultStatus, 1, 2);
            table.Controls.Add(m_errorLabel, 1, 3);

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            m_cancelButton.Text = "Cancel";
            // Cancel closes through its DialogResult alone, so the settings are left untouched.
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_okButton.Name = "m_okButton";
            m_okButton.Text = "OK";
            // OK has no DialogResult of its own, so the form stays open until okButton_Click sets
            // one; Enter reaches the same handler through AcceptButton.
            m_okButton.Click += okButton_Click;
            buttons.Controls.Add(m_cancelButton);
            buttons.Controls.Add(m_okButton);
            table.Controls.Add(buttons, 0, 4);
            table.SetColumnSpan(buttons, 2);

            Controls.Add(table);
            AcceptButton = m_okButton;
            CancelButton = m_cancelButton;
        }

        /// <summary>
        /// The items were added from strings, so the Cast back to string holds.
        /// </summary>
        internal IEnumerable<string> ListedEntities => m_entities.Items.Cast<string>();

        internal TextEdit LocalPathEdit => m_localPath;

        internal CheckEdit UpdateVaultStatusCheck => m_updateVaultStatus;

        internal string Error => m_errorLabel.Text;

        /// <summary>
        /// A folder the settings reject keeps the dialog open with the reason shown.
        /// </summary>
        internal void okButton_Click(object sender, EventArgs e)
        {
            // Raised before the values are copied, and raised even when Apply then fails.
            OKButtonClicked(sender, e);
            m_viewModel.LocalPath = m_localPath.Text;
            m_viewModel.UpdateVaultStatus = m_updateVaultStatus.Checked;
            try
            {
                m_viewModel.Apply();
            }
            catch (Exception ex)
            {
                m_errorLabel.Text = ex.Message;
                return;
            }
            // Clears an error left by an earlier failed attempt before closing.
            m_errorLabel.Text = string.Empty;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
