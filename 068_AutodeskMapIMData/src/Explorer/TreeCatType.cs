/*
 * Holds the rows that tie a tree category to a node type. Each TreeCatType stores a category ID
 * and a type name. It resolves both through the explorer's Categories and NodeTypes lists, so it
 * holds no object references of its own. TreeCatTypes is the list of these rows, backed by a
 * lazily created DBTable. It can be searched by position, by ID through a unique index, or by type
 * name through a non-unique index. Reset hands the entry back to its owning list to reload its
 * stored values.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// ID has a unique index and is read-only, so this[long] yields at most one entry. TYPE_NAME
    /// has a non-unique index run through InvariantCultureUppercaseNormalizer, so this[string] can
    /// return several rows.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_CATEGORY_ID, typeof(long))]
    [Field(ATTR_TYPE_NAME, typeof(string), HasIndex = true, IndexIsUnique = false, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    public class TreeCatType : MetaDataEntry
    {
        private TreeExplorer _explorer;
        #region Constants
        internal const string ATTR_ID = "ID";
        internal const string ATTR_CATEGORY_ID = "CATEGORY_ID";
        internal const string ATTR_TYPE_NAME = "TYPE_NAME";
        #endregion

        #region Constructors
        /// <summary>
        /// Used by the list factory in TreeCatTypes to create blank entries bound to the same
        /// explorer.
        /// </summary>
        internal TreeCatType([NotNull] TreeExplorer explorer)
        {
            if (explorer == null)
            {
                throw new System.ArgumentNullException(nameof(explorer));
            }
            this._explorer = explorer;
        }

        /// <summary>
        /// Only CategoryID and TypeName are set here; ID is not assigned by this constructor.
        /// </summary>
        public TreeCatType([NotNull] TreeExplorer explorer, long categoryID, string typeName)
            : this(explorer)
        {
            CategoryID = categoryID;
            TypeName = typeName;
        }
        #endregion

        #region Element properties
        /// <summary>
        /// Reads -1 when no ID value is stored.
        /// </summary>
        public long ID => GetValueType(ATTR_ID, -1L);

        [AttributeValidationRule(TreeCatTypes.TABLE_NAME, ATTR_CATEGORY_ID)]
        public long CategoryID
        {
            get => GetValueType(ATTR_CATEGORY_ID, -1L);
            set => this[ATTR_CATEGORY_ID] = value;
        }

        [AttributeValidationRule(TreeCatTypes.TABLE_NAME, ATTR_TYPE_NAME)]
        public string TypeName
        {
            get => GetObject<string>(ATTR_TYPE_NAME);
            set => this[ATTR_TYPE_NAME] = value;
        }

        public TreeCategory Category => _explorer.Categories[CategoryID];
        /// <summary>
        /// Looks the node type up by name in the explorer, so the result follows whatever TypeName
        /// currently holds.
        /// </summary>
        public TreeNodeType NodeType => _explorer.NodeTypes[TypeName];

        /// <summary>
        /// Does nothing unless the entry belongs to a TreeCatTypes list.
        /// </summary>
        public void Reset()
        {
            if (Collection is TreeCatTypes types)
            {
                types.ReloadValues(this);
            }
        }
        #endregion
    }

    public class TreeCatTypes : MetaDataList<TreeCatType>
    {
        #region Constants
        internal const string TABLE_NAME = "TB_EXPLORER_CAT_TYPE";
        #endregion

        #region Fields
        private TreeExplorer _explorer;
        private TBConnection _connection;
        private DBTable _table;
        #endregion

        #region Constructors
        internal TreeCatTypes(TreeExplorer explorer)
            : base(() => new TreeCatType(explorer))
        {
            this._explorer = explorer;
            // The connection is captured here and used only when Table is first read.
            _connection = _explorer.Connection;
        }
        #endregion

        #region Overrides
        [NotNull]
        protected override Table Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DBTable(_connection, TABLE_NAME);
                }
                return _table;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Removes every row whose TYPE_NAME matches nodeType.Name. When nothing matches, the
        /// string indexer returns an empty list and the loop does nothing.
        /// </summary>
        public void Remove(TreeNodeType nodeType)
        {
            foreach (var type in this[nodeType.Name])
            {
                Remove(type);
            }
        }

        /// <summary>
        /// Finds the entry through the ID index first, then asks the base list whether it holds
        /// that entry.
        /// </summary>
        public bool Contains(long ID)
        {
            return Contains(this[ID]);
        }
        #endregion

        #region Indexers
        public TreeCatType this[int index]
        {
            get
            {
                TryGetItemByIndex(index, out TreeCatType item);
                return item;
            }
        }

        public TreeCatType this[long id]
        {
            get
            {
                TryGetWithIndex(TreeCatType.ATTR_ID, id, out TreeCatType item);
                return item;
            }
        }

        public ICollection<TreeCatType> this[string typeName]
        {
            get
            {
                TryGetWithIndex(TreeCatType.ATTR_TYPE_NAME, typeName, out ICollection<TreeCatType> item);
                // Never returns null, so callers can loop over the result without a check.
                return item ?? new List<TreeCatType>();
            }
        }
        #endregion
    }
}
