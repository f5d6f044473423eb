using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.Update.Xml;
using System;

namespace Autodesk.Map.IM.ImportExport
{

    /// <summary>
    /// A wrapper class containing all necessary information to create a <see cref="Data.Relation"/>.
    /// </summary>
    public class XmlRelation
    {
        private TableHandler tableHandler;
        private string parentTableName;
        private string parentColumnName;
        private string childTableName;
        private string childColumnName;
        private string deleteChild;
        private bool createChild;
        private bool active;

        private long xmlKey;

        private Relation matchingRelation;
        private bool relationLookedUp;

        /// <summary>
        /// Reads one TB_RELATIONS row from the exchange file. All listed cells are required;
        /// DELETE_CHILD must be a valid relation type.
        /// </summary>
        internal XmlRelation(RowNode xmlRelationRow, TableHandler tableHandler)
        {

            this.parentTableName = Convert.ToString(tableHandler.GetRequiredRowAttribute(xmlRelationRow, "PARENT_TABLE_NAME", true).Value);
            this.parentColumnName = Convert.ToString(tableHandler.GetRequiredRowAttribute(xmlRelationRow, "PARENT_COLUMN_NAME", true).Value);

            this.childTableName = Convert.ToString(tableHandler.GetRequiredRowAttribute(xmlRelationRow, "CHILD_TABLE_NAME", true).Value);
            this.childColumnName = Convert.ToString(tableHandler.GetRequiredRowAttribute(xmlRelationRow, "CHILD_COLUMN_NAME", true).Value);

            string tmpDeleteChild = Convert.ToString(tableHandler.GetRequiredRowAttribute(xmlRelationRow, "DELETE_CHILD", true).Value);
            // An empty or unknown delete strategy is rejected here, so DeleteChild always holds a
            // valid, upper-cased type.
            if (String.IsNullOrEmpty(tmpDeleteChild) || !Data.RelationType.IsValidRelationType(tmpDeleteChild, true))
            {
                throw new InvalidAttributeValueException("TB_RELATIONS", "DELETE_CHILD");
            }
            // Upper-cased after validation so the value has one spelling whatever the case in the
            // file.
            this.deleteChild = tmpDeleteChild.ToUpperInvariant();

            this.createChild = Convert.ToBoolean(tableHandler.GetRequiredRowAttribute(xmlRelationRow, "CREATE_CHILD", true).Value);
            this.active = Convert.ToBoolean(tableHandler.GetRequiredRowAttribute(xmlRelationRow, "ACTIVE", true).Value);

            this.xmlKey = tableHandler.GetCellAsKey(xmlRelationRow, "ID");
            // Kept so GetMatchingRelation can reach the target connection later.
            this.tableHandler = tableHandler;
        }

        /// <summary>
        /// Gets the table name of the parent entity of this relation.
        /// </summary>
        public string ParentTableName
        {
            get
            {
                return this.parentTableName;
            }
        }

        /// <summary>
        /// Gets the column name of the parent entity of this relation.
        /// </summary>
        public string ParentColumnName
        {
            get
            {
                return this.parentColumnName;
            }
        }

        /// <summary>
        /// Gets the table name of the child entity of this relation.
        /// </summary>
        public string ChildTableName
        {
            get
            {
                return this.childTableName;
            }
        }

        /// <summary>
        /// Gets the column name of the child entity of this relation.
        /// </summary>
        public string ChildColumnName
        {
            get
            {
                return this.childColumnName;
            }
        }

        /// <summary>
        /// Gets the strategy of how to handle parent-child relationship if the parent entity gets deleted.
        /// </summary>
        public string DeleteChild
        {
            get
            {
                return this.deleteChild;
            }
        }

        /// <summary>
        /// Gets whether a child entity must be created for a new parent entity following this relation.
        /// </summary>
        public bool CreateChild
        {
            get
            {
                return this.createChild;
            }
        }

        /// <summary>
        /// Gets whether this relation should be active.
        /// </summary>
        public bool Active
        {
            get
            {
                return this.active;
            }
        }

        /// <summary>
        /// Gets the xml key of this row, as it was read in <see cref="RelationHandler.ReadRelations"/>. The
        /// string representation of this value will be also used as node name of the
        /// <see cref="RowNode"/> instance of the TB_RELATIONS table.
        /// </summary>
        public long XmlKey
        {
            get
            {
                return this.xmlKey;
            }
        }

        /// <summary>
        /// Gets the matching <see cref="Data.Relation" /> instance from the database of the
        /// <see cref="TableHandler.TBConnection" /> instance passed to
        /// <see cref="RelationHandler.ReadRelations" />
        /// </summary>        
        /// <returns>
        /// An instance or <code>null</code>, if no such <see cref="Data.Relation "/> instance was stored in the database.
        /// </returns>
        public Relation GetMatchingRelation()
        {
            // The lookup is cached after the first call, including a null result, so a relation
            // created afterwards is not seen by this instance.
            if (this.relationLookedUp)
            {
                return matchingRelation;
            }

            TBConnection tbConnection = this.tableHandler.TBConnection;
            // The match is by child table, child column, parent table and parent column, not by
            // the key from the file.
            Relation relation = tbConnection.Relations[ChildTableName, ChildColumnName, ParentTableName, ParentColumnName];
            relationLookedUp = true;
            this.matchingRelation = relation;
            return this.matchingRelation;
        }
    }
}
