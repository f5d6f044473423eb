/*
 * A tree node below the root that keeps the relation linking it to its parent and which end of
 * that relation it stands for.
 */
namespace Autodesk.Map.IM.Data.RelationBuilder
{
    public class RelationTreeElement : RelationTreeObject
    {
        protected RelationTreeObject parent;
        protected Relation relation;
        /// <summary>
        /// When false, TraverseForSql treats this node's table as the relation's parent table; when
        /// true, as its child table.
        /// </summary>
        protected bool isChild;

        internal bool IsChild
        {
            get { return isChild; }
        }

        internal Relation RelationTo
        {
            get { return relation; }
        }

        internal RelationTreeElement(TBConnection conn, RelationTreeObject parent,
            string tableName, Relation relation, bool isChild)
        {
            connection = conn;
            this.tableName = tableName;
            this.parent = parent; // used to go back up the tree
            this.relation = relation;
            this.isChild = isChild;
        }
    }
}
