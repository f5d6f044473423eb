/*
 * Keeps the TB_TEMPLATE rows of one connection as Template entries. Alongside them it creates the
 * DBTable objects for the feature and relation tables. Each template's TemplateFeatureList and
 * TemplateRelationList borrows those tables through the internal table properties. Templates can
 * be found by position, by unique ID or by name. The two permission checks test the template,
 * feature and relation tables in turn and collect every failing table's message into one text.
 * They report success only when all three tables pass.
 */
using System;
using System.Text;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    public class TemplateList : MetaDataList<Template>
    {
        #region Constructor

        /// <summary>
        /// Rejects a null connection before any table is built; all three DBTables share that
        /// connection.
        /// </summary>
        public TemplateList(TBConnection connection)
            : base(delegate() { return new Template(); })
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
            this.table = new DBTable(connection, TemplateList.TABLE_NAME);
            this.templateFeatureTable = new DBTable(connection, TemplateFeatureList.TABLE_NAME);
            this.templateRelationTable = new DBTable(connection, TemplateRelationList.TABLE_NAME);
        }
        #endregion

        #region Constant Properties

        public const string TABLE_NAME = "TB_TEMPLATE";
        #endregion

        #region File Properties

        private TBConnection connection;

        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }

        public Template this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        public Template this[long ID]
        {
            get
            {
                Template template;
                // Returns null when no template has this ID.
                return this.TryGetWithIndex("ID", ID, out template) ? template : null;
            }
        }

        /// <summary>
        /// Scans all templates with an exact, case-sensitive string comparison, and the first match
        /// wins, so with duplicate names later ones are never returned. A null name throws
        /// ArgumentNullException instead of being compared.
        /// </summary>
        public Template this[string templateName]
        {
            get
            {
                if (templateName == null)
                {
                    throw new ArgumentNullException("templateName");
                }
                foreach (Template template in this)
                {
                    if (template.Name.Equals(templateName))
                    {
                        return template;
                    }
                }
                return null;
            }
        }

        private DBTable table;

        protected override Table Table
        {
            get
            {
                return table;
            }
        }

        /// <summary>
        /// Created here rather than by the per-template lists, so every template's feature list
        /// reads from this same table object.
        /// </summary>
        private DBTable templateFeatureTable;

        internal Table TemplateFeatureTable
        {
            get
            {
                return templateFeatureTable;
            }
        }

        /// <summary>
        /// Shared in the same way by every TemplateRelationList.
        /// </summary>
        private DBTable templateRelationTable;

        internal Table TemplateRelationTable
        {
            get
            {
                return templateRelationTable;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether user is permitted to select from template table and its related tables.
        /// </summary>
        /// <param name="errorMessages">When method returns, contains a user friendly error message if one is available.</param>
        /// <returns>True if all privileges are granted. Otherwise, false.</returns>
        public bool IsSelectOperationAllowed(out string errorMessages)
        {
            // allowed stays true only if all three checks pass. A failure appends its message
            // without stopping the remaining checks. For example, if the feature and relation
            // tables are denied, errorMessages holds two lines: the feature table's message, then
            // the relation table's.
            bool allowed = true;
            StringBuilder sb = null;
            string message;

            if (!this.Table.IsDatabaseOperationAllowed(PrivilegeType.Select, out message))
            {
                allowed = false;
                AppendMessage(ref sb, message);
            }

            if (!TemplateFeatureTable.IsDatabaseOperationAllowed (PrivilegeType.Select, out message))
            {
                allowed = false;
                AppendMessage (ref sb, message);
            }

            if (!TemplateRelationTable.IsDatabaseOperationAllowed (PrivilegeType.Select, out message))
            {
                allowed = false;
                AppendMessage (ref sb, message);
            }

            // When allowed is false, at least one AppendMessage call has run, so sb is not null
            // here.
            if (allowed)
            {
                errorMessages = null;
                return true;
            }
            else
            {
                errorMessages = sb.ToString();
                return false;
            }
        }

        /// <summary>
        /// Determines whether user is permitted to insert, update, and delete from template and related tables.
        /// </summary>
        /// <param name="errorMessages">When method returns, contains a user friendly error message if one is available.</param>
        /// <returns>True if all privileges are granted. Otherwise, false.</returns>
        public bool IsInsertUpdateDelereOperationAllowed(out string errorMessages)
        {
            bool allowed = true;
            StringBuilder sb = null;
            string message;

            // The same three privileges are checked against each table, giving at most one message
            // per failing table.
            PrivilegeType[] types =
               new PrivilegeType[]{PrivilegeType.Insert, 
                                               PrivilegeType.Update,
                                               PrivilegeType.Delete};
            if (!this.Table.IsDatabaseOperationAllowed(types, out message))
            {
                allowed = false;
                AppendMessage(ref sb, message);
            }

            if (!TemplateFeatureTable.IsDatabaseOperationAllowed(types, out message))
            {
                allowed = false;
                AppendMessage(ref sb, message);
            }

            if (!TemplateRelationTable.IsDatabaseOperationAllowed(types, out message))
            {
                allowed = false;
                AppendMessage(ref sb, message);
            }

            if (allowed)
            {
                errorMessages = null;
                return true;
            }
            else
            {
                errorMessages = sb.ToString();
                return false;
            }
        }

        /// <summary>
        /// Separates messages with a line break placed before each message after the first, adding
        /// none before the first or after the last.
        /// </summary>
        private static void AppendMessage(ref StringBuilder sb, string message)
        {
            if (sb == null)
            {
                sb = new StringBuilder();
            }
            else
            {
                sb.AppendLine();
            }
            sb.Append(message);
        }
        #endregion
    }
}
