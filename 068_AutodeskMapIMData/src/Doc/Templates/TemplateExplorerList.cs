/*
 * Keeps TB_TEMPLATE_EXPLORER rows as TemplateExplorer entries for one connection, with incremental
 * loading turned on. Rows can be found by position, by feature class ID or by template. Both
 * grouped lookups go through the base class's non-unique indexes. When nothing matches they return
 * a new empty list rather than null, so callers can enumerate the result directly. Two permission
 * checks ask the table whether the current user holds select rights, or insert, update and delete
 * rights, and report the reason through an out string.
 */
using System;
using System.Text;
using System.Collections.Generic;

using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Doc.Templates
{
    public class TemplateExplorerList : MetaDataList<TemplateExplorer>
    {
        #region Constructor

        /// <summary>
        /// The connection is stored as given and also used to build the DBTable behind the Table
        /// override.
        /// </summary>
        public TemplateExplorerList(TBConnection connection)
            : base(delegate() { return new TemplateExplorer(); })
        {
            this.connection = connection;
            table = new DBTable(connection, TABLE_NAME);
        }
        #endregion

        #region Constant Properties

        public const string TABLE_NAME = "TB_TEMPLATE_EXPLORER";
        #endregion

        #region File Properties

        private TBConnection connection;

        private DBTable table;

        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }

        public TemplateExplorer this[int index]
        {
            [Autodesk.Map.IM.Exception.DelegationMethodAttribute]
            get { return GetItemByIndex(index); }
        }

        /// <summary>
        /// Returns every explorer row for the feature class. With no match, a fresh empty List is
        /// returned, so adding to it does not change this collection.
        /// </summary>
        public ICollection<TemplateExplorer> this[long fcId]
        {
            get
            {
                ICollection<TemplateExplorer> templates;
                if (!this.TryGetWithIndex("F_CLASS_ID", fcId, out templates))
                {
                    templates = new List<TemplateExplorer>();
                }
                return templates;
            }
        }

        /// <summary>
        /// Dereferences template to get its ID for the ID_TEMPLATE index, so a null template throws
        /// before any lookup.
        /// </summary>
        public ICollection<TemplateExplorer> this[Template template]
        {
            get
            {
                ICollection<TemplateExplorer> templates;
                if (!this.TryGetWithIndex("ID_TEMPLATE", template.ID, out templates))
                {
                    templates = new List<TemplateExplorer>();
                }
                return templates;
            }
        }

        #endregion

        #region Methods from MetaDataList<TemplateExplorer>

        protected override Table Table
        {
            get
            {
                return table;
            }
        }
        #endregion

        /// <summary>
        /// Turns on the base class's incremental loading for this list.
        /// </summary>
        protected override bool LoadIncrementally
        {
            get { return true; }
        }

        #region Methods

        /// <summary>
        /// Only the explorer table is checked. The out string is null on success and holds the
        /// table's message on failure.
        /// </summary>
        public bool IsSelectOperationAllowed(out string errorMessages)
        {
            bool allowed = true;
            StringBuilder sb = null;
            string message;

            // When IsDatabaseOperationAllowed returns false, its message becomes the text of
            // errorMessages.
            if (!this.Table.IsDatabaseOperationAllowed(PrivilegeType.Select, out message))
            {
                allowed = false;
                AppendMessage(ref sb, message);
            }

            // With a single check, sb is non-null exactly when allowed is false, so sb.ToString()
            // below cannot hit null.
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

        public bool IsInsertUpdateDelereOperationAllowed(out string errorMessages)
        {
            bool allowed = true;
            StringBuilder sb = null;
            string message;

            // All three privileges are checked in one call, and one message string comes back for
            // the whole set.
            PrivilegeType[] types =
               new PrivilegeType[]{PrivilegeType.Insert, 
                                               PrivilegeType.Update,
                                               PrivilegeType.Delete};
            if (!this.Table.IsDatabaseOperationAllowed(types, out message))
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
        /// Creates the builder on first use and puts a line break before each later message. Two
        /// failures therefore read as two lines, with no break before the first or after the last.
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
