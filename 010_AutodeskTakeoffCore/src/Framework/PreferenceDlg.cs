/*
 * The constructor builds the dialog and fills it from the settings right away. The text boxes get
 * UserName and Company. Each entry of Alerts becomes a child node under one "Alerts" parent, and
 * the node's Tag carries the shown flag. Closing with OK walks the same Alerts table in the other
 * direction, so reading and writing stay paired for each alert. Adding an alert to the list
 * therefore takes one new entry in Alerts and nothing else.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Framework.UI;
using Autodesk.Takeoff.Utilities.Controls;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.Core.Framework
{
    /// <summary>
    /// The user's preferences, as the local settings hold them: the user name and company, and which alerts with a
    /// "show this again" choice are shown (a show/hide check per alert in a PreferencesTreeList). OK stores them and
    /// saves the local settings; Cancel leaves them as they were.
    /// </summary>
    public class PreferenceDlg : BaseDlg
    {
        /// <summary>
        /// An alert the user can turn off from its own dialog: its name in the list, and how it is read from and
        /// written to the settings (the "...Invisible" setting runs in the opposite sense).
        /// </summary>
        private struct AlertSetting
        {
            public string Name;
            /// <summary>
            /// Both delegates speak in "shown" terms, so the inverted setting flips in each
            /// direction. If TLPAlertTakeoffObjectConflictDlgInvisible is true, IsShown gives
            /// false. If that alert is left unchecked on close, SetShown(false) writes Invisible =
            /// true.
            /// </summary>
            public Func<ITakeoffSettings, bool> IsShown;
            public Action<ITakeoffSettings, bool> SetShown;

            public AlertSetting(string name, Func<ITakeoffSettings, bool> isShown, Action<ITakeoffSettings, bool> setShown)
            {
                Name = name;
                IsShown = isShown;
                SetShown = setShown;
            }
        }

        /// <summary>
        /// Entries are appended to the list in this order. Each Name is used twice: as the node's
        /// text and as the value passed to mAlertList.Checked on close. The two uses must keep the
        /// same string.
        /// </summary>
        private static readonly AlertSetting[] Alerts = new AlertSetting[]
        {
            new AlertSetting("Deleting instances", s => s.ShowAlertForDeletingInstance, (s, v) => s.ShowAlertForDeletingInstance = v),
            new AlertSetting("Item and object type conflict", s => !s.TLPAlertTakeoffObjectConflictDlgInvisible, (s, v) => s.TLPAlertTakeoffObjectConflictDlgInvisible = !v),
            new AlertSetting("Creating an item from a selection", s => s.ShowAlertForCreateObjectFromSelection, (s, v) => s.ShowAlertForCreateObjectFromSelection = v),
            new AlertSetting("Assigning an item with manual objects", s => s.ShowAlertAssignedItemWithManualObjectDlg, (s, v) => s.ShowAlertAssignedItemWithManualObjectDlg = v),
            new AlertSetting("Removing assemblies on assignment", s => s.ShowAlertRemoveAssembliesWhenAssignedDlg, (s, v) => s.ShowAlertRemoveAssembliesWhenAssignedDlg = v),
            new AlertSetting("Removing an assignment only", s => s.ShowAlertRemoveAssignRelationshipOnlyDlg, (s, v) => s.ShowAlertRemoveAssignRelationshipOnlyDlg = v),
            new AlertSetting("Unlocking an item from a catalog", s => s.ShowAlertUnlockEntityFromCatalogDlg, (s, v) => s.ShowAlertUnlockEntityFromCatalogDlg = v),
            new AlertSetting("Redefining an assembly or component", s => s.ShowAlertForRedefiningAssemblyOrComponent, (s, v) => s.ShowAlertForRedefiningAssemblyOrComponent = v),
            new AlertSetting("Redefining an item with manual objects", s => s.ShowAlertForRedefiningItemContainManualObject, (s, v) => s.ShowAlertForRedefiningItemContainManualObject = v),
        };

        /// <summary>
        /// The same settings object is read in the constructor and written in OnFormClosed, and
        /// nothing is copied in between.
        /// </summary>
        private readonly ITakeoffSettings mSettings;
        private readonly TextBox mTextBoxUserName = new TextBox();
        private readonly TextBox mTextBoxCompany = new TextBox();
        private readonly PreferencesTreeList mAlertList = new PreferencesTreeList();

        public PreferenceDlg(ITakeoffInstance takeoffInstance)
        {
            mSettings = takeoffInstance.TakeoffSettings;
            ClientSize = new Size(360, 380);
            Text = "Preferences";

            Controls.Add(new Label { Text = "User name", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Company", Location = new Point(12, 43), AutoSize = true });
            Controls.Add(new Label { Text = "Alerts shown", Location = new Point(12, 75), AutoSize = true });
            mTextBoxUserName.SetBounds(110, 12, 238, 20);
            mTextBoxCompany.SetBounds(110, 40, 238, 20);
            mAlertList.SetBounds(12, 95, 336, 240);
            // This single visible column displays the one value that each AppendNode call passes,
            // which is the node's name.
            mAlertList.Columns.Add().Visible = true;
            Controls.AddRange(new Control[] { mTextBoxUserName, mTextBoxCompany, mAlertList });

            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 345) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 345) };
            Controls.AddRange(new Control[] { okButton, cancelButton });
            // Enter and Esc close the dialog with the button's DialogResult, which OnFormClosed
            // then checks.
            AcceptButton = okButton;
            CancelButton = cancelButton;

            mTextBoxUserName.Text = mSettings.UserName;
            mTextBoxCompany.Text = mSettings.Company;
            // The parent starts out checked and is ANDed with each alert's state. It stays checked
            // only when every alert is shown, so one hidden alert leaves it unchecked.
            bool allShown = true;
            TreeListNode alertsNode = mAlertList.AppendNode(new object[] { "Alerts" }, null);
            foreach (AlertSetting alert in Alerts)
            {
                bool shown = alert.IsShown(mSettings);
                allShown &= shown;
                // Tag carries the alert's stored state into PreferencesTreeList, where it becomes
                // the node's starting check.
                mAlertList.AppendNode(new object[] { alert.Name }, alertsNode).Tag = new PreferencesTreeList.NodeExtraProperties { Show = shown };
            }
            alertsNode.Tag = new PreferencesTreeList.NodeExtraProperties { Show = allShown };
            // The parent is expanded so the alerts are visible without a click.
            alertsNode.ExpandAll();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any close other than OK, including the window's close box, writes nothing.
            if (DialogResult == DialogResult.OK)
            {
                mSettings.UserName = mTextBoxUserName.Text;
                mSettings.Company = mTextBoxCompany.Text;
                foreach (AlertSetting alert in Alerts)
                {
                    bool shown;
                    // A setting is written only when Checked reports a value for that name.
                    // Otherwise it keeps its stored value.
                    if (mAlertList.Checked(alert.Name, out shown))
                    {
                        alert.SetShown(mSettings, shown);
                    }
                }
                // Saving happens once, after every value has been set.
                mSettings.SaveLocalSettings();
            }
            base.OnFormClosed(e);
        }
    }
}
