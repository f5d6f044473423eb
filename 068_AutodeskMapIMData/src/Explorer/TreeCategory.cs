/*
 * Models explorer categories as a tree. CATEGORY_ID holds the parent's ID, and ChildCategories
 * finds children through the non-unique CATEGORY_ID index of the owning list. Node types reach a
 * category through the explorer's CatTypes. Every category subscribes to that list's AfterAdd and
 * AfterRemove events, which clear its cached AllNodeTypes and reload NodeTypes. When a new
 * category is given ID -1, it draws an ID from the connection, and a duplicate ID throws
 * IMException. GetNewName picks the first free default name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// The CATEGORY_ID index is what ChildCategories searches. The NAME index is normalized to
    /// invariant uppercase.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_CATEGORY_ID, typeof(long), HasIndex = true, IndexIsUnique = false)]
    [Field(ATTR_DESKTOP_ICON, typeof(string))]
    [Field(ATTR_EXPANDED, typeof(int))]
    [Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = false, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_WEB_ICON, typeof(string))]
    public class TreeCategory : MetaDataEntry, IComparable<TreeCategory>
    {
        private TreeExplorer _explorer;
        /// <summary>
        /// Both node-type caches are built on first access and kept in step by CatTypeChanged.
        /// </summary>
        private TreeNodeTypes _nodeTypes;
        private TreeNodeTypes _allNodeTypes;

        #region Constants
        internal const string ATTR_ID = "ID";
        internal const string ATTR_CATEGORY_ID = "CATEGORY_ID";
        internal const string ATTR_DESKTOP_ICON = "DESKTOP_ICON";
        internal const string ATTR_EXPANDED = "EXPANDED";
        internal const string ATTR_NAME = "NAME";
        internal const string ATTR_WEB_ICON = "WEB_ICON";
        #endregion

        #region Constructors
        internal TreeCategory([NotNull] TreeExplorer explorer)
        {
            if (explorer == null)
            {
                throw new ArgumentNullException(nameof(explorer));
            }
            this._explorer = explorer;
            // Through these handlers the CatTypes list holds a reference to this category, and any
            // add or remove in it reaches every subscribed category.
            _explorer.CatTypes.AfterAdd += CatTypeChanged;
            _explorer.CatTypes.AfterRemove += CatTypeChanged;
        }

        public TreeCategory(TreeExplorer explorer, string name)
            : this(explorer, -1, name)
        {
        }

        /// <summary>
        /// The explorer is used at once, so it must not be null. An id of -1 asks for a freshly
        /// allocated ID.
        /// </summary>
        public TreeCategory(TreeExplorer explorer, long id, string name)
        {
            _explorer = explorer;
            if (id == -1)
            {
                // The next ID comes from the connection for TB_EXPLORER_CATEGORY.ID, using the
                // flag option shown.
                id = Convert.ToInt64(_explorer.Connection.GetNextID("TB_EXPLORER_CATEGORY", ATTR_ID, Connection.UseIDGreaterThan10000.True));
            }
            // For example, passing id 5 when the explorer already holds a category with ID 5
            // throws ExplorerCategoryIDAlreadyExists carrying "5".
            if (_explorer.Categories.Contains(id))
            {
                throw new IMException(IMExceptionType.ExplorerCategoryIDAlreadyExists, id.ToString());
            }
            // ID is a read-only field, so it can only be written through SetReadOnlyValue.
            SetReadOnlyValue(ATTR_ID, id);
            Name = name;
            _explorer.CatTypes.AfterAdd += CatTypeChanged;
            _explorer.CatTypes.AfterRemove += CatTypeChanged;
        }
        #endregion

        #region Element properties
        public long ID => GetValueType(ATTR_ID, -1L);

        [AttributeValidationRule("TB_EXPLORER_CATEGORY", ATTR_NAME)]
        public string Name
        {
            get => GetObject<string>(ATTR_NAME);
            set => this[ATTR_NAME] = value;
        }

        [AttributeValidationRule("TB_EXPLORER_CATEGORY", ATTR_EXPANDED)]
        public bool Expanded
        {
            // EXPANDED is stored as an int. Any nonzero value reads as true, and a missing value
            // counts as 0, which is false.
            get => GetValueType(ATTR_EXPANDED, 0) != 0;
            set => this[ATTR_EXPANDED] = value ? 1 : 0;
        }

        [AttributeValidationRule("TB_EXPLORER_CATEGORY", ATTR_DESKTOP_ICON)]
        public string DesktopIcon
        {
            get => GetObject<string>(ATTR_DESKTOP_ICON);
            set => this[ATTR_DESKTOP_ICON] = value;
        }

        [AttributeValidationRule("TB_EXPLORER_CATEGORY", ATTR_WEB_ICON)]
        public string WebIcon
        {
            get => GetObject<string>(ATTR_WEB_ICON);
            set => this[ATTR_WEB_ICON] = value;
        }

        [AttributeValidationRule("TB_EXPLORER_CATEGORY", ATTR_CATEGORY_ID)]
        public long CategoryID
        {
            get => GetValueType(ATTR_CATEGORY_ID, -1L);
            set => this[ATTR_CATEGORY_ID] = value;
        }

        /// <summary>
        /// Returns the categories in the same list whose CATEGORY_ID equals this ID. The result is
        /// an empty list when the entry is not in a TreeCategories list or has no children.
        /// </summary>
        public ICollection<TreeCategory> ChildCategories
        {
            get
            {
                ICollection<TreeCategory> childCategories = null;
                if (Collection is TreeCategories treeCategories)
                {
                    treeCategories.TryGetWithIndex(ATTR_CATEGORY_ID, ID, out childCategories);
                }
                return childCategories ?? new List<TreeCategory>();
            }
        }

        public TreeCategory ParentCategory => _explorer.Categories[CategoryID];
        /// <summary>
        /// True only when the explorer's lookup of CategoryID finds a category. CategoryID reads -1
        /// when it is unset.
        /// </summary>
        public bool HasParentCategory => ParentCategory != null;

        /// <summary>
        /// Climbs from child through its ancestors. With A the parent of B and B the parent of C,
        /// A.IsParentOf(C) first sees that C's CategoryID is B's ID, not A's. It then recurses to
        /// B, whose CategoryID equals A's ID, and returns true.
        /// </summary>
        public bool IsParentOf(TreeCategory child)
        {
            if (child.HasParentCategory)
            {
                if (child.CategoryID == ID)
                {
                    return true;
                }
                return IsParentOf(child.ParentCategory);
            }
            return false;
        }

        /// <summary>
        /// Searches downward, depth first, through parent's children and their children for an
        /// entry with this ID.
        /// </summary>
        public bool IsChildOf(TreeCategory parent)
        {
            foreach (var category in parent.ChildCategories)
            {
                if (category.ID == ID)
                {
                    return true;
                }
                if (IsChildOf(category))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Created on first access, limited to this category and loaded once. After that, only
        /// CatTypeChanged reloads it.
        /// </summary>
        public TreeNodeTypes NodeTypes
        {
            get
            {
                if (_nodeTypes == null)
                {
                    _nodeTypes = new TreeNodeTypes(_explorer, this);
                    _nodeTypes.LoadNodeTypes();
                }
                return _nodeTypes;
            }
        }

        /// <summary>
        /// Combines this category's node types with each one's ParentNodeTypes. The result stays
        /// cached until a cat type is added or removed.
        /// </summary>
        public TreeNodeTypes AllNodeTypes
        {
            get
            {
                if (_allNodeTypes == null)
                {
                    _allNodeTypes = new TreeNodeTypes(_explorer);
                    foreach (TreeNodeType nodeType in NodeTypes)
                    {
                        _allNodeTypes.AddSimple(nodeType);
                        _allNodeTypes.AddRangeSimple(nodeType.ParentNodeTypes);
                    }
                }
                return _allNodeTypes;
            }
        }

        public void Reset()
        {
            if (Collection is TreeCategories treeCategories)
            {
                treeCategories.ReloadValues(this);
            }
        }
        #endregion

        #region public static methods
        /// <summary>
        /// Tries the plain standard name first, then the numbered variant for 2 through 999.
        /// Returns an empty string if every one of those names is taken.
        /// </summary>
        public static string GetNewName(TreeExplorer explorer)
        {
            var name = Resources.TreeCategoryStandardName;
            if (!explorer.Categories.Contains(name))
            {
                return name;
            }
            for (var i = 2; i < 1000; i++)
            {
                name = string.Format(CultureInfo.CurrentCulture, Resources.TreeCategoryStandardNameAdditional, i);
                if (!explorer.Categories.Contains(name))
                {
                    return name;
                }
            }
            return string.Empty;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Runs for changes to any cat type, not only this category's. It drops the AllNodeTypes
        /// cache so the next read rebuilds it, and reloads NodeTypes only if that list has already
        /// been created.
        /// </summary>
        private void CatTypeChanged(object sender, MetaDataList<TreeCatType>.MetaTableEventArgs e)
        {
            if (_allNodeTypes != null)
            {
                _allNodeTypes = null;
            }
            _nodeTypes?.LoadNodeTypes();
        }

        /// <summary>
        /// Orders by Name with ordinal comparison. A null other sorts before this entry.
        /// </summary>
        public int CompareTo(TreeCategory other)
        {
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.Ordinal);
        }
        #endregion
    }
}
