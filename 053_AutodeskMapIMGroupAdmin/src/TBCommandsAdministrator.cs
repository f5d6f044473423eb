using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Forms.UserControls.TBCommandsContainer
{
    /// <summary>
    /// Lists the commands (functional items) of a document, or of the application when no document
    /// is set, as a checked list: an unchecked command is denied to the selected user group through
    /// a row of the functional item filter list, which the command registry checks before a run.
    /// </summary>
    public class TBCommandsAdministrator : UserControl
    {
        private readonly System.Windows.Forms.CheckedListBox listCommands;
        private Document mDocument;
        private Application mApplication;
        private UserGroup mUserGroup;

        public TBCommandsAdministrator()
        {
            listCommands = new System.Windows.Forms.CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, Sorted = true, Name = "ListCommands" };
            Controls.Add(listCommands);
        }

        internal System.Windows.Forms.CheckedListBox ListCommands => listCommands;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Document Document
        {
            get { return mDocument; }
            set { mDocument = value; listCommands.Items.Clear(); }
        }

        /// <summary>
        /// The application whose connection holds the commands; a document's application when only
        /// the document is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Application Application
        {
            get { return mApplication ?? mDocument?.ApplicationObject; }
            set { mApplication = value; listCommands.Items.Clear(); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserGroup UserGroup
        {
            get { return mUserGroup; }
            set
            {
                // Every assignment reloads the check states from the store, dropping unsaved ones.
                mUserGroup = value;
                RefreshData();
            }
        }

        private FunctionalItemList Items => mDocument != null ? mDocument.Connection.FunctionalItems : Application.Connection.FunctionalItems;

        private FunctionalItemFilterList Filters => mDocument != null ? mDocument.Connection.FunctionalItemFilters : Application.Connection.FunctionalItemFilters;

        private void RefreshData()
        {
            listCommands.Items.Clear();
            if (mUserGroup == null || Items == null || Filters == null)
                return;
            foreach (FunctionalItem item in Items)
            {
                var entry = new CommandEntry(item);
                listCommands.Items.Add(entry, Filters.CheckPermission(item.ID, mUserGroup.ID));
            }
        }

        /// <summary>
        /// Writes the difference between the check states and the store: a filter row is added for
        /// each newly unchecked command and removed for each newly checked one.
        /// </summary>
        public void Save()
        {
            if (mUserGroup == null || Filters == null)
                return;
            for (int i = 0; i < listCommands.Items.Count; i++)
            {
                Guid id = ((CommandEntry)listCommands.Items[i]).Item.ID;
                bool allowed = listCommands.GetItemChecked(i);
                bool stored = Filters.CheckPermission(id, mUserGroup.ID);
                if (allowed && !stored)
                    Filters.Remove(id, mUserGroup.ID);
                else if (!allowed && stored)
                    Filters.Add(id, mUserGroup.ID);
            }
        }

        private sealed class CommandEntry
        {
            public CommandEntry(FunctionalItem item) { Item = item; }

            public FunctionalItem Item { get; }

            public override string ToString() => string.IsNullOrEmpty(Item.CommandLocalName) ? Item.CommandGlobalName : Item.CommandLocalName;
        }
    }
}
