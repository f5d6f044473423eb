/*
 * Roots a relation tree at a feature class, taking its connection and name, and exposes the tree
 * building and SQL join traversal that RelationTreeObject implements.
 */
using System.Collections;
using System.Text;

namespace Autodesk.Map.IM.Data.RelationBuilder
{
    public class RelationTree : RelationTreeObject
    {
        public RelationTree(FeatureClass root)
        {
            connection = root.Connection;
            tableName = root.Name;
        }

        public void BuildTree()
        {
            FillChilds(null); // this can be recursive up to the possible depth of the tree
        }

        /// <summary>
        /// Copying the targets into a list keeps the caller's array unchanged. FillChilds removes
        /// each target it reaches, so the returned names are the ones no branch reached.
        /// </summary>
        public string[] BuildTree(string[] tablesToReach)
        {
            ArrayList list = new ArrayList(tablesToReach.Length);
            foreach (string s in tablesToReach)
            {
                list.Add(s);
            }

            FillChilds(list);
            return (string[]) list.ToArray(typeof (string));
        }

        public void TraversForSql(StringBuilder from, StringBuilder where)
        {
            TraverseForSql(from, where);
        }
    }
}
