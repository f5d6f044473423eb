/*
 * Stores tree definitions and keeps their list ordered. TreeDefinition holds an ID, a unique name
 * and a priority, and TreeDefinitions is its list backed by a lazily created DBTable. After an
 * update or an insert, the entry re-sorts the list so that higher Priority comes first and ties
 * fall back to a case-insensitive name order. Before a definition is deleted, it removes all of
 * its statement links from the explorer's DefStmts. New definitions draw an ID from the connection
 * when given -1, and a duplicate ID throws IMException.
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
    /// NAME has a unique index normalized to invariant uppercase, so this[string] and
    /// Contains(string) match a single definition.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_PRIORITY, typeof(int))]
    public class TreeDefinition : MetaDataEntry, IComparable<TreeDefinition>
    {
        #region Constants
        internal const string ATTR_ID = "ID";
        internal const string ATTR_NAME = "NAME";
        internal const string ATTR_PRIORITY = "PRIORITY";
        #endregion

        #region Fields
        private TreeExplorer _explorer;
        #endregion

        #region Constructors
        /// <summary>
        /// Used by the list factory in TreeDefinitions to create blank entries bound to the same
        /// explorer.
        /// </summary>
        internal TreeDefinition([NotNull] TreeExplorer explorer)
        {
            if (explorer == null)
            {
                throw new ArgumentNullException("explorer");
            }
            this._explorer = explorer;
        }

        public TreeDefinition(TreeExplorer explorer, string name)
            : this(explorer, -1, name)
        { }

        /// <summary>
        /// Chaining to this(explorer) runs the null check before _explorer is used. An id of -1
        /// asks for a freshly allocated ID.
        /// </summary>
        public TreeDefinition(TreeExplorer explorer, long id, string name)
            : this(explorer)
        {
            if (id == -1)
            {
                id = Convert.ToInt64(_explorer.Connection.GetNextID(TreeDefinitions.TABLE_NAME, ATTR_ID, Provider.Connection.UseIDGreaterThan10000.True));
            }
            // Rejects any ID the explorer's Definitions already holds, whether it was passed in or
            // allocated.
            if (_explorer.Definitions.Contains(id))
            {
                throw new IMException(IMExceptionType.ExplorerDefinitionIDAlreadyExists, id.ToString());
            }
            SetReadOnlyValue(ATTR_ID, id);
            this.Name = name;
        }
        #endregion

        #region Element properties
        public long ID => GetValueType(ATTR_ID, -1L);

        [AttributeValidationRule(TreeDefinitions.TABLE_NAME, ATTR_NAME)]
        public string Name
        {
            get => GetObject<string>(ATTR_NAME);
            set => this[ATTR_NAME] = value;
        }

        [AttributeValidationRule(TreeDefinitions.TABLE_NAME, ATTR_PRIORITY)]
        public int Priority
        {
            // Reads 0 when no priority is stored.
            get => GetValueType(ATTR_PRIORITY, 0);
            set => this[ATTR_PRIORITY] = value;
        }

        /// <summary>
        /// Each read returns a new sorted copy from DefStmts, so changing it does not change the
        /// stored links.
        /// </summary>
        public ICollection<TreeDefStmt> Statements => _explorer.DefStmts[this];

        public TBConnection Connection => _explorer.Connection;
        #endregion

        #region methods
        /// <summary>
        /// A change to Priority or Name can move the entry, so the explorer's whole list is
        /// re-sorted.
        /// </summary>
        protected internal override void OnUpdated()
        {
            _explorer.Definitions.Sort();
        }

        /// <summary>
        /// Collection must be a TreeDefinitions list here; the direct cast throws otherwise.
        /// </summary>
        protected internal override void OnInserted()
        {
            ((TreeDefinitions)Collection).Sort();
        }

        /// <summary>
        /// Walks DefStmts backwards so that removals do not shift the indexes still to be visited.
        /// Every link whose DefinitionID equals this ID is removed before the definition itself.
        /// </summary>
        protected internal override void OnDeleting()
        {
            for (var i = _explorer.DefStmts.Count - 1; i >= 0; i--)
            {
                var tds = _explorer.DefStmts[i];
                if (tds.DefinitionID == this.ID)
                {
                    _explorer.DefStmts.Remove(tds);
                }
            }
        }
        #endregion

        #region public static methods
        /// <summary>
        /// Tries the standard name, then the numbered variant for 2 through 999. Returns an empty
        /// string when all of those names are taken.
        /// </summary>
        public static string GetNewName(TreeExplorer explorer)
        {
            var name = Resources.TreeDefinitionStandardName;
            if (!explorer.Definitions.Contains(name))
            {
                return name;
            }
            for (var i = 2; i < 1000; i++)
            {
                name = string.Format(CultureInfo.CurrentCulture, Resources.TreeDefinitionStandardNameAdditional, i);
                if (!explorer.Definitions.Contains(name))
                {
                    return name;
                }
            }
            return string.Empty;
        }
        #endregion

        public void Reset()
        {
            if (Collection is TreeDefinitions treeDefinitions)
            {
                treeDefinitions.ReloadValues(this);
            }
        }

        /// <summary>
        /// Priorities are compared in reverse so that higher sorts first. If this entry has 5 and
        /// other has 10, 10.CompareTo(5) is 1 and this entry sorts after. Equal priorities fall
        /// back to comparing Name with InvariantCultureIgnoreCase.
        /// </summary>
        public int CompareTo(TreeDefinition other)
        {
            if (other == null)
            {
                return 1;
            }
            return Priority == other.Priority ? String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase) : other.Priority.CompareTo(Priority);
        }
    }

    public class TreeDefinitions : MetaDataList<TreeDefinition>
    {
        #region Constants
        internal const string TABLE_NAME = "TB_EXPLORER_DEF";
        #endregion

        #region Fields
        private TreeExplorer _explorer;
        private TBConnection _tbConnection;
        private DBTable _table;
        #endregion

        #region Constructors
        internal TreeDefinitions([NotNull] TreeExplorer explorer)
            : base(() => new TreeDefinition(explorer))
        {
            if (explorer == null)
            {
                throw new ArgumentNullException(nameof(explorer));
            }
            this._explorer = explorer;
            _tbConnection = _explorer.Connection;
        }
        #endregion

        #region methods
        /// <summary>
        /// Sorts the stored entries in place with CompareTo. OnUpdated and OnInserted call this.
        /// </summary>
        public void Sort()
        {
            SortEntries((x, y) => x.CompareTo(y));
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
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Uses the normalized NAME index, so the match follows that normalizer rather than exact
        /// casing.
        /// </summary>
        public bool Contains(string name)
        {
            return this[name] != null;
        }
        public bool Contains(long ID)
        {
            return this[ID] != null;
        }
        /// <summary>
        /// The constructor allocates the ID and checks it for duplicates before the definition is
        /// added.
        /// </summary>
        public TreeDefinition Add(string name)
        {
            var definition = new TreeDefinition(_explorer, name);
            this.Add(definition);
            return definition;
        }
        /// <summary>
        /// Throws IMException if a definition with this id already exists, and in that case nothing
        /// is added.
        /// </summary>
        public TreeDefinition Add(long id, string name)
        {
            var definition = new TreeDefinition(_explorer, id, name);
            this.Add(definition);
            return definition;
        }
        #endregion

        #region Indexers
        public TreeDefinition this[int index]
        {
            get
            {
                TryGetItemByIndex(index, out TreeDefinition item);
                return item;
            }
        }

        public TreeDefinition this[long id]
        {
            get
            {
                TryGetWithIndex(TreeDefinition.ATTR_ID, id, out TreeDefinition item);
                return item;
            }
        }

        public TreeDefinition this[string name]
        {
            get
            {
                TryGetWithIndex(TreeDefinition.ATTR_NAME, name, out TreeDefinition item);
                return item;
            }
        }
        #endregion

        /// <summary>
        /// Orders by higher Priority first and breaks ties with an ordinal Name comparison. When
        /// only one argument is null, the null one sorts first.
        /// </summary>
        public int Compare(object x, object y)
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
            var defX = x as TreeDefinition;
            var defY = y as TreeDefinition;
            if (defX.Priority > defY.Priority)
            {
                return -1;
            }
            if (defX.Priority < defY.Priority)
            {
                return 1;
            }
            return string.Compare(defX.Name, defY.Name, StringComparison.Ordinal);
        }
    }
}
