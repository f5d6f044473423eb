/*
 * Builds a tree of tables linked by relations and turns it into SQL joins. Each node follows its
 * table's relations to their parent tables and adds one child per table not seen yet. Branches
 * that reach none of the wanted tables are pruned. TraverseForSql then appends a table to FROM and
 * an outer-join condition to WHERE for each kept node. Building must come first, because traversal
 * only walks the children list.
 */
using System.Collections;
using System.Text;

namespace Autodesk.Map.IM.Data.RelationBuilder
{
    public abstract class RelationTreeObject
    {
        protected TBConnection connection;
        protected string tableName;

        protected void AddChild(RelationTreeElement child)
        {
            children.Add(child);
        }

        /// <summary>
        /// Returns true when this node's table was a target or any kept descendant reached one. A
        /// null list counts every node as wanted, so nothing is pruned.
        /// </summary>
        protected bool FillChilds(ArrayList tablesToReach) // fills the object (in recursive fashion) with children if necessary
        {
            bool addBranch = false;
            if (tablesToReach == null)
            {
                addBranch = true;
            }
            else
            {
                if (tablesToReach.Contains(tableName))
                {
                    // remove from list
                    tablesToReach.Remove(tableName);
                    addBranch = true;
                }
            }

            // Once all targets are found, this node stops expanding but still reports whether it
            // was itself a target.
            if (tablesToReach != null && tablesToReach.Count == 0)
                return addBranch;

            // find all tables to which this one has relations
            if (!passedTables.Contains(tableName))
                passedTables.Add(tableName);
            foreach (Relation relation in connection.Relations[tableName, false, true])
            {
                // passedTables is shared by the whole tree, so each table appears only once
                // and cycles are not followed again.
                if (!passedTables.Contains(relation.ParentTableName))
                {
                    passedTables.Add(relation.ParentTableName);
                    // The relation's parent table becomes the child node, built with isChild
                    // false.
                    RelationTreeElement child = new RelationTreeElement(connection, this, relation.ParentTableName, relation, false);
                    child.passedTables = passedTables;
                    AddChild(child);
                }
            }

            // now go all the way down the tree (recursively)
            for (int i = children.Count - 1; i >= 0; i--)
            {
                // Walking backwards lets RemoveAt drop a child without shifting the indexes still
                // to visit. Example: if A has children [B, C] and only B is wanted, C at index 1
                // is visited first, returns false and is removed.
                RelationTreeElement child = (RelationTreeElement) children[i];
                bool b = child.FillChilds(tablesToReach);
                if (!b)
                {
                    // remove it, it is not necessary
                    children.RemoveAt(i);
                }
                else
                {
                    addBranch = true;
                }
            }
            return addBranch;
        }

        protected void TraverseForSql(StringBuilder from, StringBuilder where)
        {
            // process children
            foreach (RelationTreeElement child in children)
            {
                // ' and ' is added only when WHERE already holds text, so the caller may pass in
                // earlier conditions.
                if (where.Length > 0)
                {
                    where.Append(" and ");
                }

                Relation relation = child.RelationTo;
                if (child.IsChild == false)
                {
                    // Example: a relation from PIPE.OWNER_ID to OWNER.ID adds ', OWNER ' to FROM
                    // and ' PIPE.OWNER_ID = OWNER.ID (+) ' to WHERE, making OWNER the outer-joined
                    // side.
                    from.Append(string.Format(", {0} ", relation.ParentTableName));
                    where.Append(string.Format(" {0}.{1} = {2}.{3} (+) ",
                        relation.ChildTableName, relation.ChildColumnName,
                        relation.ParentTableName, relation.ParentColumnName));
                }
                else
                {
                    from.Append(string.Format(", {0} ", relation.ChildTableName));
                    where.Append(string.Format(" {0}.{1} = {2}.{3} (+) ",
                        relation.ParentTableName, relation.ParentColumnName,
                        relation.ChildTableName, relation.ChildColumnName));
                }
            }

            // process grandchildren
            foreach (RelationTreeElement child in children)
            {
                // A node writes all its own children before descending, so the table each join
                // refers to is already listed.
                child.TraverseForSql(from, where);
            }
        }

        protected RelationTreeObject()
        {
        }

        /// <summary>
        /// Kept child nodes. FillChilds adds to this list and prunes from it.
        /// </summary>
        protected ArrayList children = new ArrayList();
        /// <summary>
        /// Tables already placed in the tree. The root's list is handed to each child it creates.
        /// </summary>
        protected ArrayList passedTables = new ArrayList();
    }
}
