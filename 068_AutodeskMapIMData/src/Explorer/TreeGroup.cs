/*
 * Keeps one named explorer group as a metadata entry with a unique ID, a uniquely indexed name and
 * an indexed GROUP_ID that points at its parent group, so the groups form a tree. Navigation goes
 * through the owning explorer's shared collections: the parent is found by GroupID in Groups,
 * children through the GROUP_ID index, and definitions through GroupDefs. Insert and delete hooks
 * keep the explorer's group view list and group definitions in step with the group's lifetime, and
 * deleting a group first detaches its children. Where clauses and visible feature classes are
 * gathered from the items of the group's definitions.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Connection = Autodesk.Map.IM.Data.Provider.Connection;
using Command = Autodesk.Map.IM.Data.Provider.Command;
using DataReader = Autodesk.Map.IM.Data.Provider.DataReader;

namespace Autodesk.Map.IM.Data.Explorer
{
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_GROUP_ID, typeof(long), HasIndex = true, IndexIsUnique = false)]
    public class TreeGroup : MetaDataEntry, IComparable<TreeGroup>
    {
        #region Fields

        /// <summary>
        /// The group holds no direct links to related objects, so every navigation property
        /// resolves through this explorer's collections.
        /// </summary>
        private readonly TreeExplorer _explorer;
        internal const string ATTR_ID = "ID";
        internal const string ATTR_NAME = "NAME";
        internal const string ATTR_GROUP_ID = "GROUP_ID";

        /// <summary>
        /// Created and loaded on the first read of UserGroups, then cached for the lifetime of this
        /// object.
        /// </summary>
        private TreeGroupUserGroups? _userGroups;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor for <see cref="TreeGroup"/>
        /// </summary>
        internal TreeGroup(TreeExplorer explorer)
        {
            _explorer = explorer;
        }

        public TreeGroup(TreeExplorer explorer, string name)
            : this(explorer)
        {
            Name = name;
        }
        #endregion Constructor

        #region Properties

        /// <summary>
        /// -1 is returned while no ID is stored, for example before an insert assigns one.
        /// </summary>
        public long ID => GetValueType<long>(ATTR_ID, -1);

        [AttributeValidationRule("TB_EXPLORER_GROUP", "NAME")]
        public string Name
        {
            get => GetObject<string>(ATTR_NAME)!;
            set => this[ATTR_NAME] = value;
        }

        public TreeGroupUserGroups? UserGroups
        {
            get
            {
                if(_userGroups == null)
                {
                    _userGroups = new TreeGroupUserGroups(this);
                    _userGroups.Load();
                }
                return _userGroups;
            }
        }

        public long GroupID
        {
            get => GetValueType<long>(ATTR_GROUP_ID, -1);
            set => this[ATTR_GROUP_ID] = value;
        }

        /// <summary>
        /// Looks the parent up by GroupID, which is -1 for a root group.
        /// </summary>
        public TreeGroup? ParentGroup => _explorer.Groups[GroupID];

        public ICollection<TreeGroupDef> GroupDefs => _explorer.GroupDefs[this]!;

        /// <summary>
        /// -1 is the getter's fallback when GROUP_ID is unset, so a root group, or a child detached
        /// in OnDeleting, reports false.
        /// </summary>
        public bool HasParentGroup => !GroupID.Equals(-1);
        

        public ICollection<TreeGroup> ChildGroups
        {
            get
            {
                ICollection<TreeGroup>? result;
                // TryGetWithIndex leaves result null when no group has this ID as its parent, so
                // an empty list is returned instead.
                _explorer.Groups.TryGetWithIndex(ATTR_GROUP_ID, ID, out result);
                return result ?? new List<TreeGroup>();
            }
        }

        public TBConnection Connection => _explorer.Connection;

        #endregion Properties

        public IList<FeatureClass> VisibleFeatureClasses
        {
            get
            {
                List<FeatureClass>result = new();
                // Removes duplicates by feature class ID across all definitions, since Put is used
                // as an add-if-new test: a class visible in two definitions appears once, in the
                // order it was first seen.
                Autodesk.Map.IM.Collections.Generic.HashSet<long> tested = new(EqualityComparers.Int64EqualityComparer.Instance);
                foreach (TreeGroupDef def in GroupDefs)
                {
                    foreach (FeatureClass featureClass in def.Items.VisibleFeatureClasses)
                    {
                        if (tested.Put(featureClass.ID))
                        {
                            result.Add(featureClass);
                        }
                    }
                }
                return result;
            }
        }

        #region Overrides

        /// <summary>
        /// Orders by name, ignoring case, in the invariant culture; a null other makes this
        /// instance compare greater.
        /// </summary>
        public int CompareTo(TreeGroup? other)
        {
            if (other == null) { return 1; }
            return String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion Overrides

        #region Methods

        /// <summary>
        /// Walks upward from child through ParentGroup until a GroupID equals this ID or a root is
        /// reached. For the chain A above B above C, A.IsParentOf(C) checks C's parent B, then B's
        /// parent A. If a parent cannot be found in Groups, the walk ends with false.
        /// </summary>
        public bool IsParentOf(TreeGroup child)
        {
            if (child.HasParentGroup)
            {
                if (child.GroupID == ID)
                {
                    return true;
                }
                return child.ParentGroup != null && IsParentOf(child.ParentGroup);
            }
            return false;
        }

        /// <summary>
        /// Searches depth-first downward from parent through ChildGroups and matches by ID at any
        /// depth, querying the GROUP_ID index once for each group it visits.
        /// </summary>
        public bool IsChildOf(TreeGroup parent)
        {
            foreach (TreeGroup child in parent.ChildGroups)
            {
                if (child.ID == ID)
                {
                    return true;
                }
                if (IsChildOf(child))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keys each clause by the connection's safe connection string, then "_", then the item
        /// name, so an item named X gives connectionString_X. When several rows share a name, the
        /// first row read wins.
        /// </summary>
        public Hashtable GetWhereClauses()
        {
            Hashtable result = new();
            string connectionName = Connection.Identifier.SafeConnectionString;
            long myId = ID;
            // This node type value is matched in the pipe-separated NODETYPES column, either as
            // the first entry or as a middle entry with a pipe on each side.
            long featureNodeType = 2;
            string command = "select NAME, WHERECLAUSE from TB_EXPLORER_ITEM where WHERECLAUSE is not null and NAME is not null and group_def_id " +
                             "in (select id from TB_EXPLORER_GROUP_DEF where group_id = " + myId.ToString() + ")" +
                             " and (nodetypes like '" + featureNodeType.ToString() + "|%' or nodetypes like '%|" + featureNodeType.ToString() + "|%')" +
                             " and(user_id is null or user_id = '" +
                             Connection.TBSysConnection.SelectedUser!.ID.ToString() + "')";
            // Rows with no user ID apply to everyone; otherwise only rows for the selected user
            // are read, so SelectedUser must be set before this runs.
            using (Command cmd = new(command, Connection))
            {
                using(DataReader reader = cmd.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        string clauseName = reader.GetString(0);
                        string clause = reader.GetString(1);
                        string safeName = connectionName + "_" + clauseName;
                        if(!result.Contains(safeName))
                        {
                            result.Add(safeName, clause);
                        }
                    }
                }
            }
            return result;
        }
        #endregion Methods

        /// <summary>
        /// Runs after the insert, once the ID exists, and adds a view for that ID to the explorer's
        /// group view list.
        /// </summary>
        protected internal override void OnInserted()
        {
            _explorer.GroupViewList.Add(new TreeGroupView(_explorer.Connection, ID));
        }

        protected internal override void OnDeleting()
        {
            // Child groups are detached, so none keeps a GROUP_ID pointing at the deleted group.
            // ToList copies them first, since the update moves them in the GROUP_ID index.
            foreach (TreeGroup child in ChildGroups.ToList())
            {
                child[ATTR_GROUP_ID] = null;
                child.Update();
            }
            // Goes backwards so that RemoveAt does not shift entries that are still to be checked.
            for (int i = _explorer.GroupDefs.Count - 1; i >= 0; i--)
            {
                TreeGroupDef grpDef = _explorer.GroupDefs[i];
                if (grpDef.GroupID == ID)
                {
                    _explorer.GroupDefs.RemoveAt(i);
                }
            }

            // ToList takes a snapshot of the views because Remove changes the list being
            // enumerated.
            foreach(TreeGroupView view in _explorer.GroupViewList[ID].ToList())
            {
                _explorer.GroupViewList.Remove(view);
            }
        }

        /// <summary>
        /// Tries the standard name first, then the numbered format with 2 through 999. If every
        /// name is taken it returns an empty string, which callers must handle.
        /// </summary>
        public static string GetNewName(TreeExplorer explorer)
        {
            string result = Resources.TreeGroupStandardName;
            if (!explorer.Groups.Contains(result))
            {
                return result;
            }

            for (int i = 2; i < 1000; i++)
            {
                result = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.TreeGroupStandardNameAdditional,
                    i);
                if (!explorer.Groups.Contains(result))
                {
                    return result;
                }
            }
            return string.Empty;
        }

        public void Reset()
        {
            // Reloads only when the entry belongs to a TreeGroups collection; otherwise nothing
            // happens.
            if(Collection is TreeGroups groups)
            {
                groups.ReloadValues(this);
            }
        }
    }
}
