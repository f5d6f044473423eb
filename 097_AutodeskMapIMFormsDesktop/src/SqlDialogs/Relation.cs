/*
 * Describes links between tables and turns them into SQL filter fragments. Each Relation joins a
 * parent table column to a child table column. Relations loads every row of the TB_RELATIONS table
 * once, when it is constructed, and the wizard tree then walks that list whenever a node is
 * expanded. AddInfo writes one nested "where … in (select … from …" step for a single relation. It
 * leaves the bracket open, and SqlRelationWizzardTree.GetSql adds one ")" per relation at the end.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms.Desktop.SqlDialogs
{
    /// <summary>
    /// One parent-column to child-column link. Every name is upper-cased and trimmed, so the
    /// case-sensitive == comparisons made elsewhere against these names only match upper-case text.
    /// </summary>
    internal class Relation
    {
        private string mParentTableName;
        private string mParentColumnName;
        private string mChildTableName;
        private string mChildColumnName;


        /// <summary>
        /// For example, " tb_pipe " is stored as "TB_PIPE". A null argument throws a
        /// NullReferenceException from ToUpper.
        /// </summary>
        public Relation(string parentTableName, string parentColumnName, string childTableName, string childColumnName)
        {
            this.mParentTableName = parentTableName.ToUpper().Trim();
            this.mParentColumnName = parentColumnName.ToUpper().Trim();
            this.mChildTableName = childTableName.ToUpper().Trim();
            this.mChildColumnName = childColumnName.ToUpper().Trim();
        }

        public string ParentTableName
        {
            get { return mParentTableName;}
        }

        public string ParentColumnName
        {
            get { return mParentColumnName; }
        }

        public string ChildTableName
        {
            get { return mChildTableName; }
        }

        public string ChildColumnName
        {
            get { return mChildColumnName; }
        }

        /// <summary>
        /// The table argument is the table whose rows are being filtered. If it is the parent, the
        /// parent column is tested against the child column's values; otherwise the test is
        /// reversed. For example, with parent A.ID, child B.A_ID and table "B", the output is "
        /// where A_ID in (select ID from A", with names quoted by sqlBuilder.
        /// </summary>
        public void AddInfo(ref System.Text.StringBuilder strBuilder, ref ISchemaInfo schemaInfo, ref ISqlBuilder sqlBuilder, string table)
        {
            ITable colTable = schemaInfo.GetTable(table);
            ITable childTable = schemaInfo.GetTable(ChildTableName);
            ITable parentTable = schemaInfo.GetTable(ParentTableName);
            strBuilder.Append(" where ");

            // This is an exact string match, so the text passed in must already be upper-case to
            // select the parent branch.
            if (ParentTableName == table)
            {
                sqlBuilder.AppendAttributeName(strBuilder, parentTable.GetAttribute(ParentColumnName));
                strBuilder.Append(" in (select ");
                sqlBuilder.AppendAttributeName(strBuilder, childTable.GetAttribute(ChildColumnName));
                strBuilder.Append(" from ");
                sqlBuilder.AppendTableName(strBuilder, childTable);
            }
            else
            {
                sqlBuilder.AppendAttributeName(strBuilder, childTable.GetAttribute(ChildColumnName));
                strBuilder.Append(" in (select ");
                sqlBuilder.AppendAttributeName(strBuilder, parentTable.GetAttribute(ParentColumnName));
                strBuilder.Append(" from ");
                sqlBuilder.AppendTableName(strBuilder, parentTable);
            }
        }

    }

    /// <summary>
    /// A list of all relations, read from the database once and then only enumerated.
    /// </summary>
    internal class Relations : IEnumerable
    {
        private List<Relation> mItems = new List<Relation>();
        public Relations(Connection connection)
        {
            // If TB_RELATIONS is missing, the collection stays empty, and expanding a tree node
            // finds no linked tables.
            if (connection.ExistsTable("TB_RELATIONS"))
            {
                DBTable relationsDbTable = new DBTable(connection, "TB_RELATIONS");
                foreach (Row relationsRow in relationsDbTable.GetRows())
                {
                  // Each row becomes one Relation. Duplicate rows are kept as separate entries.
                  Relation relation = new Relation(relationsRow.Attributes["PARENT_TABLE_NAME"].ValueString,
                                                   relationsRow.Attributes["PARENT_COLUMN_NAME"].ValueString,
                                                   relationsRow.Attributes["CHILD_TABLE_NAME"].ValueString, 
                                                   relationsRow.Attributes["CHILD_COLUMN_NAME"].ValueString);
                  mItems.Add(relation);
                }
            }
        }

        /// <summary>
        /// Relations come out in the order GetRows returned them, and that order decides the order
        /// of child nodes in the tree.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
