/*
 * Links one group to one tree definition with a priority, stored as a row of
 * TB_EXPLORER_GROUP_DEF. Related objects are resolved through the owning explorer by the stored
 * IDs. Item lists load lazily and stay cached until SetItemsNull or SetParentItemsNull drops them.
 * Parent and child group defs are the entries of the parent group or child groups that share this
 * entry's definition ID, which is how items are carried down the group tree. Entries compare by
 * descending priority.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Explorer
{
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_DEF_ID, typeof(long), HasIndex = true, IndexIsUnique = false)]
    [Field(ATTR_GROUP_ID, typeof(long), HasIndex = true, IndexIsUnique = false)]
    [Field(ATTR_PRIORITY, typeof(int))]
    public class TreeGroupDef : MetaDataEntry, IComparable<TreeGroupDef>
    {
        #region Fields

        private TreeExplorer _explorer;
        internal const string ATTR_ID = "ID";
        internal const string ATTR_DEF_ID = "DEF_ID";
        internal const string ATTR_GROUP_ID = "GROUP_ID";
        internal const string ATTR_PRIORITY = "PRIORITY";
        /// <summary>
        /// Cached item lists: Items and NotPrivateItems differ only in the boolean passed to
        /// TreeItems, while _parentItems holds a copy of the parent def's Items.
        /// </summary>
        private TreeItems? _items;
        private TreeItems? _itemsNP;
        private TreeItems? _parentItems;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor for <see cref="TreeGroupDef"/> object.
        /// </summary>
        internal TreeGroupDef(TreeExplorer explorer)
        {
            _explorer = explorer ?? throw new ArgumentNullException(nameof(explorer));
        }

        public TreeGroupDef(TreeExplorer explorer, long groupID, long defID, int priority)
            : this(explorer)
        {
            _explorer = explorer;
            GroupID = groupID;
            DefinitionID = defID;
            Priority = priority;
        }
        #endregion Constructor

        #region Properties

        public long ID => GetValueType<long>(ATTR_ID, -1);

        [AttributeValidationRule("TB_EXPLORER_GROUP_DEF", "DEF_ID")]
        public long DefinitionID
        {
            get => GetValueType<long>(ATTR_DEF_ID, -1);
            set => this[ATTR_DEF_ID] = value;
        }

        [AttributeValidationRule("TB_EXPLORER_GROUP_DEF", "GROUP_ID")]
        public long GroupID
        {
            get => GetValueType<long>(ATTR_GROUP_ID, -1);
            set => this[ATTR_GROUP_ID] = value;
        }

        [AttributeValidationRule("TB_EXPLORER_GROUP_DEF", "PRIORITY")]
        public int Priority
        {
            get => GetValueType<int>(ATTR_PRIORITY, 0);
            set => this[ATTR_PRIORITY] = value;
        }

        /// <summary>
        /// Returns null when no definition matches DefinitionID, including the -1 fallback.
        /// </summary>
        public TreeDefinition? Definition => _explorer.Definitions[DefinitionID];

        public TreeGroup? Group => _explorer.Groups[GroupID];

        public TreeItems Items 
        {
            get
            {
                if(_items == null)
                {
                    _items = new TreeItems(_explorer, this, true);
                    _items.LoadItems();
                }
                return _items;
            }
        }

        public TreeItems NotPrivateItems
        {
            get
            {
                if(_itemsNP == null)
                {
                    _itemsNP = new TreeItems(_explorer, this, false);
                    _itemsNP.LoadItems();
                }
                return _itemsNP;
            }
        }

        public TreeGroupDef? ParentGroupDef
        {
            get
            {
                // Needs a parent group, and Definition is assumed to resolve. The result is the
                // first entry of the parent group that uses the same definition ID.
                if(Group != null && Group.ParentGroup != null)
                {
                    foreach(TreeGroupDef def in Group.ParentGroup.GroupDefs)
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        if(def.DefinitionID.Equals(Definition!.ID))
                        {
                            return def;
                        }
                    }
                }
                return null;
            }
        }

        public TreeItems ParentItems
        {
            get
            {
                // Built once: LoadParentItems copies the parent def's Items into it. It stays
                // empty for a root group, or when no parent entry shares the definition, until
                // SetParentItemsNull is called.
                if(_parentItems == null)
                {
                    _parentItems = new TreeItems(_explorer);
                    LoadParentItems(ParentGroupDef);
                }
                return _parentItems;
            }
        }

        /// <summary>
        /// Collects the entries that use this entry's definition across all direct child groups;
        /// one child group can add several.
        /// </summary>
        public ICollection<TreeGroupDef> ChildGroupDefs
        {
            get
            {
                ICollection<TreeGroupDef> result = new List<TreeGroupDef>();
                if(Group != null)
                {
                    foreach (TreeGroup grp in Group.ChildGroups)
                    {
                        foreach (TreeGroupDef def in grp.GroupDefs)
                        {
                            // ReSharper disable once PossibleNullReferenceException
                            if (def.DefinitionID.Equals(Definition!.ID))
                            {
                                result.Add(def);
                            }
                        }
                    }
                }
                return result;
            }
        }


        public TreeExplorer Explorer => _explorer;
        #endregion Properties

        /// <summary>
        /// Drops both cached lists so that the next read of Items or NotPrivateItems loads them
        /// again.
        /// </summary>
        public void SetItemsNull()
        {
            _items = null;
            _itemsNP = null;
        }

        public void SetParentItemsNull()
        {
            _parentItems = null;
        }
        protected internal override void OnDeleting()
        {
            // Clears the items with deleteFromDb set to false, before the base deletion runs.
            Items.Clear(deleteFromDb: false);
            base.OnDeleting();
        }

        private void LoadParentItems(TreeGroupDef? parentGroupDef)
        {
            if (parentGroupDef != null)
            {
                // Reading parentGroupDef.Items can trigger that def's own lazy load.
                _parentItems!.AddRangeSimple(parentGroupDef.Items);
            }
        }

        public void Reset()
        {
            if(Collection is TreeGroupDefs defs)
            {
                defs.ReloadValues(this);
            }
        }

        /// <summary>
        /// The comparison is reversed to give descending priority: with priorities 5 and 1, the
        /// entry with 5 sorts first. A null other sorts before this entry.
        /// </summary>
        public int CompareTo(TreeGroupDef? other)
        {
            if (other == null)
            {
                return 1;
            }
            return other.Priority.CompareTo(Priority);
        }
    }
}
