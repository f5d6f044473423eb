/*
 * Lists database schemas in a checkable list so the user can pick some, leaving out every schema
 * whose name matches a document of the current connection. RefreshList fills the list when the
 * form loads and again each time the filter check box toggles. It queries either the owners of a
 * FEATURECLASS synonym or all users except system accounts and the connected user. Checking items
 * enables OK through RefreshButtonState.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

    public partial class OracleCheckInForm : ApplicationForm
    {
        /// <summary>
        /// Connection supplied at construction; the second constructor copies it from the
        /// application.
        /// </summary>
        private Connection mSysDbaConnection;

        /// <summary>
        /// Marked obsolete as an error, so any call to this constructor fails to compile.
        /// </summary>
        [Obsolete("Use constructor New(application) instead.", true)]
        public OracleCheckInForm(Connection sysDbaConnection) : base(Forms.Application.Active)
        {
            Load += new System.EventHandler(CheckInForm_Load);
            mSysDbaConnection = sysDbaConnection;
            InitializeComponent();
        }

        public OracleCheckInForm(Application application) : base(application)
        {
            Load += new System.EventHandler(CheckInForm_Load);
            mSysDbaConnection = application.Connection;
            InitializeComponent();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Manager.My.Resources.Resources.help_CheckinForm);
        }

        private void CheckInForm_Load(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void CheckBoxTopobaseOnly_CheckedChanged(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void RefreshList()
        {
            // Document names are upper-cased and trimmed so they compare against owners normalised
            // the same way, since ArrayList.Contains matches exact strings.
            var documentNameList = new System.Collections.ArrayList();
            ListSchemas.Items.Clear();

            {
                var withBlock = Application.Connection;
                foreach (Document document in withBlock.Documents)
                {
                    string documentName = document.Name;
                    documentNameList.Add(documentName.ToUpper().Trim());
                }
            }

            if (CheckBoxTopobaseOnly.Checked)
            {
                // Owners having a synonym named FEATURECLASS in any letter case, sorted by owner;
                // each one that is not already a document is added unchecked.
                using (var command = new Command("select owner from all_synonyms where upper(synonym_name) = 'FEATURECLASS' order by owner", Application.Connection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string owner = reader.GetString(0);
                            owner = owner.Trim().ToUpper();

                            if (!documentNameList.Contains(owner))
                            {
                                ListSchemas.Items.Add((object)owner, false);
                            }
                        }
                    }
                }
            }
            else
            {
                // Assumes an Oracle connection; any other identifier type makes this cast throw
                // InvalidCastException.
                var connectionIdentifier =
                    (ConnectionIdentifier.Oracle)Application.Connection.Identifier;
                // Doubles single quotes so the name fits inside the SQL string literal, e.g.
                // O'Neil becomes O''Neil; a null user name becomes an empty entry in the exclusion
                // list.
                string sourceUserName = (connectionIdentifier.UserName ?? string.Empty).Replace("'", "''");

                using (var command = new Command("select username from all_users where username not in ('SYS', 'SYSTEM', 'MDSYS', 'TBSYS'" +
                       ",'" + sourceUserName + "')" + " order by username", Application.Connection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string owner = reader.GetString(0);
                            owner = owner.Trim().ToUpper();

                            if (!documentNameList.Contains(owner))
                            {
                                ListSchemas.Items.Add( owner, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ItemCheck is raised before the item's new state is applied, so CheckedItems still holds
        /// the earlier set here; the MouseUp handler reads it again once a click has taken effect.
        /// </summary>
        private void ListSchemas_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            RefreshButtonState();
        }

        private void ListSchemas_MouseUp(object sender, MouseEventArgs e)
        {
            RefreshButtonState();
        }

        private void RefreshButtonState()
        {
            // OK is enabled only while at least one schema is checked.
            ButtonOK.Enabled = ListSchemas.CheckedItems.Count > 0;
        }
    }
}
