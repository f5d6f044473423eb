/*
 * Builds a small tool window with four editable drop-down lists, for the source and target key and
 * caption columns, plus a Help button. The lists are internal fields that the caller fills and
 * reads, and the window stores nothing itself. A user close is turned into a hide, so the same
 * instance and its list contents survive between showings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// The domain settings window of the configuration window: the key and caption columns of the
    /// selected source and target lookup tables. The configuration window fills and stores the
    /// lists; closing the window only hides it, so it can be shown again.
    /// </summary>
    internal class DomainSettingsForm : Form
    {
        /// <summary>
        /// Kept only so that the Help button can open the help page.
        /// </summary>
        private readonly Autodesk.Map.IM.Forms.Application _Application;

        internal ComboBox listSourceKeyColumn;
        internal ComboBox listSourceCaptionColumn;
        internal ComboBox listTargetKeyColumn;
        internal ComboBox listTargetCaptionColumn;

        public DomainSettingsForm(Autodesk.Map.IM.Forms.Application application)
        {
            _Application = application;
            Text = "Domain settings";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(420, 170);
            // The window does not get its own taskbar button.
            ShowInTaskbar = false;
            // Each row index moves the label and list down 30 pixels. Row 3 puts the list at y
            // 100, above the Help button at 135.
            listSourceKeyColumn = AddList("Source key column", 0);
            listSourceCaptionColumn = AddList("Source caption column", 1);
            listTargetKeyColumn = AddList("Target key column", 2);
            listTargetCaptionColumn = AddList("Target caption column", 3);
            Button help = new Button { Text = "Help", Location = new Point(330, 135), Size = new Size(80, 25) };
            help.Click += (sender, e) => _Application.ShowHelp(Properties.Resources.help_DomainSettings);
            Controls.Add(help);
            Load += (sender, e) => Icon = Icons.GetWindowIcon(Properties.Resources.TopobaseAdminIconName);
        }

        private ComboBox AddList(string caption, int row)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, 13 + row * 30), Size = new Size(150, 20) });
            // DropDown style lets the user type a column name that is not among the list's items.
            ComboBox list = new ComboBox { Location = new Point(170, 10 + row * 30), Size = new Size(240, 21), DropDownStyle = ComboBoxStyle.DropDown };
            Controls.Add(list);
            return list;
        }

        /// <summary>
        /// Only a close started by the user is cancelled and turned into a hide. Other close
        /// reasons, such as Windows shutting down or the application exiting, pass through and
        /// really close the form.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            // The base call still raises FormClosing, and handlers see Cancel already set for a
            // user close.
            base.OnFormClosing(e);
        }
    }
}
