using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Forms.Dialogs
{
    /// <summary>
    /// Gives a dialog the common behavior: its size and place are kept in the preferences under
    /// the persistence key, it opens over the parent its window settings name, and its help button
    /// shows help for it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class CommonDialogBehaviorAdapter
    {
        /// <summary>
        /// Checks of a dialog's setup reported while it is built.
        /// </summary>
        [Flags]
        public enum Diagnostics
        {
            None = 0,
            MissingCancelButton = 1,
            All = MissingCancelButton
        }

        internal const string CATEGORY = "DialogBounds";

        private readonly Form m_dialog;
        private readonly string m_persistenceKey;
        private readonly WindowSettings m_windowSettings;

        /// <summary>
        /// An adapter with no persistence key: the dialog's bounds are not kept and its name is the help id.
        /// </summary>
        public CommonDialogBehaviorAdapter(Form dlg, Control helpButton, WindowSettings windowSettings = null)
            : this(dlg, helpButton, null, windowSettings)
        {
        }

        public CommonDialogBehaviorAdapter(Form dlg, Control helpButton, string persistenceKey, WindowSettings windowSettings = null)
        {
            if (dlg == null)
            {
                throw new ArgumentNullException("dlg");
            }

            m_dialog = dlg;
            m_persistenceKey = persistenceKey;
            m_windowSettings = windowSettings ?? new WindowSettings();
            SuppressDiagnostics = Diagnostics.All;

            if (helpButton != null)
            {
                helpButton.Click += helpButton_Click;
            }

            m_dialog.Load += dialog_Load;
            m_dialog.FormClosed += dialog_FormClosed;
        }

        /// <summary>
        /// The checks that are not reported.
        /// </summary>
        public Diagnostics SuppressDiagnostics { get; set; }

        /// <summary>
        /// Replays a recorded action, the name of the dialog result it ended with: OK clicks the
        /// dialog's accept button, Cancel its cancel button, any other result closes it with that
        /// result.
        /// </summary>
        public void PerformAction(string action)
        {
            DialogResult result;
            if (!Enum.TryParse(action, out result))
            {
                throw new ArgumentException("action");
            }
            if (result == DialogResult.OK && m_dialog.AcceptButton != null)
            {
                m_dialog.AcceptButton.PerformClick();
            }
            else if (result == DialogResult.Cancel && m_dialog.CancelButton != null)
            {
                m_dialog.CancelButton.PerformClick();
            }
            else
            {
                m_dialog.DialogResult = result;
            }
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            var helpProvider = Library.ApplicationConfiguration.CustomHelpProvider;
            string helpId = string.IsNullOrEmpty(m_persistenceKey) ? m_dialog.Name : m_persistenceKey;
            if (helpProvider != null && helpProvider.CanShowHelp(helpId, null))
            {
                helpProvider.ShowHelp(helpId, null);
            }
        }

        private void dialog_Load(object sender, EventArgs e)
        {
            if (m_windowSettings.ParentAlgorithm != WindowSettings.ParentType.NoParent)
            {
                m_dialog.StartPosition = FormStartPosition.CenterParent;
            }

            if ((SuppressDiagnostics & Diagnostics.MissingCancelButton) == 0 && m_dialog.CancelButton == null)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Dialog '{0}' has no cancel button.", m_dialog.Name));
            }

            if (string.IsNullOrEmpty(m_persistenceKey))
            {
                return;
            }

            string stored = Library.ApplicationPreferences.Get(CATEGORY, m_persistenceKey, string.Empty);
            if (string.IsNullOrEmpty(stored))
            {
                return;
            }

            try
            {
                Rectangle bounds = (Rectangle)new RectangleConverter().ConvertFromInvariantString(stored);
                if (SystemInformation.VirtualScreen.IntersectsWith(bounds))
                {
                    m_dialog.StartPosition = FormStartPosition.Manual;
                    m_dialog.Bounds = bounds;
                }
            }
            catch (Exception)
            {
                // A stored value that is no rectangle is ignored.
            }
        }

        private void dialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (string.IsNullOrEmpty(m_persistenceKey) || m_dialog.WindowState != FormWindowState.Normal)
            {
                return;
            }

            Library.ApplicationPreferences.Set(CATEGORY, m_persistenceKey,
                new RectangleConverter().ConvertToInvariantString(m_dialog.Bounds));
        }
    }
}
