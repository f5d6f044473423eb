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
    // The copy-design dialog entry points, moved here unchanged from Library.cs (the dialog's main
    // part is CopyDesignDialog.Main.cs).
    public static partial class Library
    {
        #region Copy Design Dialog

        /// <summary>
        /// Displays the Copy Design dialog, or passes the entities to the
        /// Copy Design dialog that is already open.
        /// </summary>
        /// <param name="settings">The settings for the Copy Design dialog.</param>
        /// <param name="entities">Optional. If passed a preselected entity list.</param>
        /// <param name="showInTaskBar">
        /// Optional. True (default) makes the dialog appear in the Windows
        /// taskbar.
        /// </param>
        /// <param name="isModal">Optional. When true, the dialog will be modal and block.</param>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public static void CopyDesign(CopyDesignSettings settings, List<IEntity> entities = null,
                                      bool showInTaskBar = true, bool isModal = false)
        {
            // Only one Copy Design dialog is meant to exist; a second call feeds the open one
            // instead of creating another.
            Dialogs.CopyDesignDialog existingDlg = CopyDesignDialog.Instance;
            if (existingDlg != null)
            {
                // The open dialog works on historical versions; no entities can be added.
                if (existingDlg.IsHistoricalMode)
                {
                    FormForms.Library.ShowError(Resource.CopyDesignHistoricalVersionWarningMessage,
                                           Resource.CopyDesignHistoricalVersionWarningTitle);
                    return;
                }

                // Revision settings can't be applied to a dialog that already holds added
                // entities, so the call is refused with the historical version warning.
                if (settings != null && settings.RevisionSettings != null &&
                    existingDlg.HasAddedEntity())
                {
                    FormForms.Library.ShowError(Resource.CopyDesignHistoricalVersionWarningMessage,
                                           Resource.CopyDesignHistoricalVersionWarningTitle);
                    return;
                }

                if (settings != null)
                {
                    // Null revision settings are passed through too, clearing any the open dialog
                    // held.
                    existingDlg.SetRevisionSettings(settings.RevisionSettings);
                }

                existingDlg.AddEntities(entities);
                existingDlg.Focus();
            }
            else
            {
                Dialogs.CopyDesignDialog d = new Dialogs.CopyDesignDialog(settings, entities, showInTaskBar);
                if (isModal)
                {
                    // The flag is set before the modal call because ShowDialog blocks; the Closed
                    // handler clears it and raises the event.
                    m_copyDesignDialogExists = true;
                    d.FormClosed += CopyDesignDlgClosed;
                    d.ShowDialog();
                    d.Dispose();
                }
                // Preselected entities are shown in a non-modal dialog.
                else if (entities != null)
                {
                    // A non-modal dialog outlives this call and is not disposed here; the Closed
                    // handler tracks when it goes away.
                    d.Show();
                    m_copyDesignDialogExists = true;
                    d.FormClosed += CopyDesignDlgClosed;
                }
                else
                {
                    // With neither a modal request nor entities the dialog is still shown modally,
                    // but the exists flag is never set and no close event is raised.
                    d.ShowDialog();
                    d.Dispose();
                }
            }
        }

        /// <summary>
        /// Brings the Copy Design dialog to the front.
        /// </summary>
        public static void FocusCopyDesignDialog()
        {
            // Throws if no Copy Design dialog is open.
            Form form = Application.OpenForms.OfType<Dialogs.CopyDesignDialog>().First();
            // Activating a minimized form does not restore it, so the window state is reset first.
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }

            form.Activate();
            form.BringToFront();
        }

        #endregion Copy Design Dialog

        static void CopyDesignDlgClosed(object sender, FormClosedEventArgs e)
        {
            // The flag clears and the event fires only when no Copy Design dialog is left open.
            if (Application.OpenForms.OfType<Dialogs.CopyDesignDialog>().Count() == 0)
            {
                m_copyDesignDialogExists = false;
                CopyDesignDialogClosed(sender, e);
            }
        }
    }
}
