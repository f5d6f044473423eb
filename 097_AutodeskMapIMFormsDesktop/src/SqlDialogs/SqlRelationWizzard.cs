/*
 * Public front end for the internal relation wizard dialog. The constructor stores the connection
 * and source table, and sets itself as the dialog's Host. ShowDialog fills the tree and opens the
 * dialog modally. Sql then returns whatever text is in the dialog's SQL box.
 */
using System;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;


namespace Autodesk.Map.IM.Forms.Desktop.SqlDialogs
{
    /// <summary>
    /// Create a new instance of the SqlRelationWizzard Class to display a
    /// wizzard dialog.
    /// </summary>
    public class SqlRelationWizzard
    {
        private string mSourceTable;
        private SqlRelationWizzardDialog wizzardForm = new SqlRelationWizzardDialog();
        private Connection mConnection;

        /// <summary>
        /// Raised, with null EventArgs, when the user presses the dialog's Help button or asks for
        /// help with F1.
        /// </summary>
        public event EventHandler RelationWizzardHelpRequested;
        public SqlRelationWizzard(Connection connection, string sourceTableName)
        {
            mConnection = connection;
            mSourceTable = sourceTableName;
            // Without this Host link, ShowHelp in the dialog would throw when it dereferences a
            // null Host.
            wizzardForm.Host = this;
        }

        /// <summary>
        /// If there are no subscribers, the help request is dropped without any effect.
        /// </summary>
        public virtual void OnRelationWizzardHelpRequested()
        {
            if (RelationWizzardHelpRequested != null)
            {
                RelationWizzardHelpRequested(this, null);
            }
        }

        public DialogResult ShowDialog()
        {
            return wizzardForm.Show(mSourceTable, mConnection);
        }

        public string Sql
        {
            get { return wizzardForm.Sql; }
        }
    }
}
