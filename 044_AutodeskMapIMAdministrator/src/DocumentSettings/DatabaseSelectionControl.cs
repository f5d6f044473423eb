/*
 * A user control that lists database types in a drop-down and reports the choice. LoadDatabases
 * fills the list with every connection identifier that supports the given system identifier and
 * keeps a parallel list of those identifiers. Each combo entry wraps one identifier and displays
 * its localized type name. DatabaseSelected is raised with the selected identifier whenever the
 * selection changes, whether by the user, by LoadDatabases or by the ConnectionIdentifier setter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    internal partial class DatabaseSelectionControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Holds the identifiers in the same order as the combo items, so index i in both refers to
        /// the same database type.
        /// </summary>
        private IList<ConnectionIdentifier> databaseTypes;
        #endregion


        #region Constructor

        public DatabaseSelectionControl()
        {
            InitializeComponent();

            databaseTypes = new List<ConnectionIdentifier>();
        }
        #endregion

        public IList<ConnectionIdentifier> LoadDatabases(ConnectionIdentifier tbsysIdentifier)
        {
            databaseTypes.Clear();
            cmbDatabases.Items.Clear();

            foreach (ConnectionIdentifier connectionIdentifier in ConnectionIdentifier.CreateConnectionIdentifiers())
            {
                if (connectionIdentifier.Supports(tbsysIdentifier))
                {
                    cmbDatabases.Items.Add(new ConnectionIdentifierItem(connectionIdentifier));

                    databaseTypes.Add(connectionIdentifier);
                }
            }

            // After Clear the index is -1, so moving it to 0 raises SelectedIndexChanged and thus
            // DatabaseSelected for the first entry; when no identifier is supported the list is
            // empty and this assignment throws.
            cmbDatabases.SelectedIndex = 0;

            return databaseTypes;
        }

        void cmbDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConnectionIdentifierItem currentItem = (ConnectionIdentifierItem)cmbDatabases.SelectedItem;

            OnSelectionChanged(new DatabaseSelectedEventArgs(currentItem.connectionIdentifier));
        }

        #region ConnectionIdentifierItem (used for comboboxes)

        /// <summary>
        /// Wraps an identifier so that the combo box shows its LocalizedConnectionType through
        /// ToString.
        /// </summary>
        private struct ConnectionIdentifierItem
        {
            internal readonly ConnectionIdentifier connectionIdentifier;

            public ConnectionIdentifierItem(ConnectionIdentifier connectionIdentifier)
            {
                this.connectionIdentifier = connectionIdentifier;
            }

            public override string ToString()
            {
                return this.connectionIdentifier.LocalizedConnectionType;
            }
        }
        #endregion

        public IList<ConnectionIdentifier> LoadedDatabases
        {
            get
            {
                return databaseTypes;
            }
        }


        public ConnectionIdentifier ConnectionIdentifier
        {
            get
            {
                return ((ConnectionIdentifierItem)cmbDatabases.SelectedItem).connectionIdentifier;
            }
            set
            {
                // Matches on DatabaseType ignoring case, not on reference; if nothing matches, the
                // selection stays unchanged and no event fires.
                for (int i = 0, size = cmbDatabases.Items.Count; i < size; i++)
                {
                    if (String.Equals(((ConnectionIdentifierItem)cmbDatabases.Items[i]).connectionIdentifier.DatabaseType, value.DatabaseType, StringComparison.OrdinalIgnoreCase))
                    {
                        cmbDatabases.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        protected virtual void OnSelectionChanged(DatabaseSelectedEventArgs eventArgs)
        {
            if (DatabaseSelected != null)
            {
                DatabaseSelected(this, eventArgs);
            }
        }
    }

}
