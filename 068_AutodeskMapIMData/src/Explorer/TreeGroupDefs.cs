/*
 * Holds the explorer's group definition entries, backed by TB_EXPLORER_GROUP_DEF, and sorts them
 * again by descending priority after every add or update. Lookups use the indexes declared on
 * TreeGroupDef, by ID, DEF_ID and GROUP_ID. The lookup for one group returns a fresh list ordered
 * by priority. Removing by definition deletes every entry linked to that definition.
 */
using Autodesk.Map.IM.Data.MetaData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Data.Explorer
{
    public class TreeGroupDefs : MetaDataList<TreeGroupDef>
    {
        internal const string TABLE_NAME = "TB_EXPLORER_GROUP_DEF";

        private readonly TreeExplorer _explorer;
        private readonly TBConnection _connection;
        /// <summary>
        /// Created on the first read of Table, for the explorer's connection.
        /// </summary>
        private DBTable? _table;

        internal TreeGroupDefs(TreeExplorer explorer) : base(() => new TreeGroupDef(explorer))
        {
            _explorer = explorer;
            _connection = _explorer.Connection;
            // Sorting after each add and update keeps the positional order by priority, which the
            // int indexer relies on.
            AfterAdd += TreeGroupChanged;
            AfterUpdate += TreeGroupChanged;
        }

        public void Sort()
        {
            SortEntries((x, y) => x.CompareTo(y));
        }

        protected override Table Table
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToNullCoalescingAssignment
                if (_table == null)
                {
                    _table = new DBTable(_connection, TABLE_NAME);
                }
                return _table;
            }
        }
        private void TreeGroupChanged(object? sender, MetaTableEventArgs e)
        {
            Sort();
        }

        public void Remove(TreeDefinition definition)
        {
            // Goes backwards so that removing an entry does not cause the next one to be skipped.
            for (int i = Count - 1; i >= 0; i--)
            {
                TreeGroupDef grpDef = this[i];
                if (grpDef.DefinitionID.Equals(definition.ID))
                {
                    _explorer.GroupDefs.Remove(grpDef);
                }
            }
        }

        public bool Contains(TreeDefinition definition)
        {
            // A linear scan by definition ID; a null definition gives false.
            if(definition != null)
            {
                foreach (TreeGroupDef def in this)
                {
                    if(def.DefinitionID.Equals(definition.ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool Contains(long ID)
        {
            return this[ID]!= null;
        }

        public TreeGroupDef? Add(TreeGroup treeGroup, TreeDefinition definition, int priority)
        {
            // If either argument is null, it returns null and adds nothing. Otherwise the new
            // entry is added, which also sorts the list again through AfterAdd.
            if (treeGroup != null && definition != null)
            {
                TreeGroupDef def = new(
                    _explorer, 
                    treeGroup.ID, 
                    definition.ID, 
                    priority);
                Add(def);
                return def;
            }
            return null;
        }

        public TreeGroupDef? this[int index]
        {
            get
            {
                // Gives positional access; the order is the one left by the last Sort.
                TryGetItemByIndex(index, out TreeGroupDef? result);
                return result;
            }
        }

        public TreeGroupDef? this[long id]
        {
            get
            {
                TryGetWithIndex("ID", id, out TreeGroupDef? result);
                return result;
            }
        }

        public TreeGroupDef? this[TreeDefinition definition]
        {
            get
            {
                // Several entries can share a definition, so only the first from the index is
                // returned, or null if there is none.
                TryGetWithIndex("DEF_ID", definition.ID, out ICollection<TreeGroupDef>? result);
                return result?.FirstOrDefault();
            }
        }

        public ICollection<TreeGroupDef> this[TreeGroup treeGroup]
        {
            get
            {
                ICollection<TreeGroupDef>? result = null;
                // Copies the index result and sorts it with TreeGroupDef.CompareTo, so the highest
                // priority comes first: priorities 1 and 3 become 3 and 1. If no entry exists, an
                // empty list is returned.
                TryGetWithIndex("GROUP_ID", treeGroup.ID, out result);
                if (result != null)
                {
                    List<TreeGroupDef> ordered = 
                        result.ToList();
                    ordered.Sort();
                    return ordered;
                }
                return new List<TreeGroupDef>();
            }
        }

        /// <summary>
        /// Null arguments sort before non-null ones. Non-null arguments are cast to TreeGroupDef
        /// and ordered by descending priority, the same order as CompareTo.
        /// </summary>
        public int Compare(object? x, object? y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            TreeGroupDef groupDefX = (x as TreeGroupDef)!;
            TreeGroupDef groupDefY = (y as TreeGroupDef)!;
            if(groupDefX.Priority > groupDefY.Priority)
            {
                return -1;  // Here the order is descending
            }
            if(groupDefX.Priority < groupDefY.Priority)
            {
                return 1;   // Here the order is descending
            }
            return 0;
        }
    }
}
