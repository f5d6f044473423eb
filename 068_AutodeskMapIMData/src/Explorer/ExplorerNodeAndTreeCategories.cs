using System;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.MetaData;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// A node in the tree structure. A root node has no parent.
    /// </summary>
    public class ExplorerNode
    {
        private readonly TreeItem treeItem;
        private readonly IList<ExplorerNode> children;
        private bool expand;

        /// <summary>
        /// Creates a new instance of an explorer node.
        /// </summary>
        /// <param name="treeItem">A treeItem as obtained from the tree explorer</param>
        public ExplorerNode(TreeItem treeItem)
        {
            // The tree item is fixed for the node's lifetime. Only the child list and the flags
            // can change.
            this.treeItem = treeItem;
            // Children start empty and are filled by whoever builds the tree through the Nodes
            // list.
            this.children = new List<ExplorerNode>();
        }

        public IList<ExplorerNode> Nodes
        {
            get { return this.children; }
        }

        public TreeItem Item
        {
            get
            {
                return this.treeItem;
            }
        }

        public bool Expand
        {
            get
            {
                return expand;
            }

            set
            {
                expand = value;
            }
        }

        public bool Checked
        {
            get;
            set;
        }

        /// <summary>
        /// Prints the tree item.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // This throws a NullReferenceException if the node was created with a null tree item.
            return this.Item.ToString();
        }
    }
}

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// Main part of the explorer, a list of all categories existing.
    /// </summary>
    public class TreeCategories : MetaDataList<TreeCategory>
    {
        /// <summary>
        /// The table name of categories.
        /// </summary>
        internal const string TABLE_NAME = "TB_EXPLORER_CATEGORY";

        /// <summary>
        /// Explorer of the categories.
        /// </summary>
        private TreeExplorer _explorer;

        /// <summary>
        /// Connection to use for this category.
        /// </summary>
        private TBConnection _connection;

        /// <summary>
        /// Table associated with this category
        /// </summary>
        private DBTable _table;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeCategories"/> class.
        /// </summary>
        /// <param name="explorer">Explorer of this category</param>
        internal TreeCategories([NotNull] TreeExplorer explorer)
            : base(() => new TreeCategory(explorer))
        {
            // Explorer is dereferenced immediately afterwards for its connection, so null is
            // rejected up front.
            if (explorer == null)
            {
                throw new ArgumentNullException("explorer");
            }

            _explorer = explorer;
            // The connection is captured once here. A later change to the explorer's connection is
            // not seen by this list or by its lazily created table.
            _connection = _explorer.Connection;
            // Re-sorting after every add and update keeps the list ordered, so integer indexes can
            // shift after any change.
            AfterAdd += CategoryChanged;
            AfterUpdate += CategoryChanged;
        }

        #region MetaTable
        /// <summary>
        /// Gets the table associated with this category
        /// </summary>
        [NotNull]
        protected override Map.IM.Data.Table Table
        {
            get
            {
                if (_table == null)
                {
                    // The table is created on first access and then reused for the life of this
                    // list.
                    _table = new DBTable(_connection, TABLE_NAME);
                }

                return _table;
            }
        }
        #endregion MetaTable

        private void CategoryChanged(object sender, MetaTableEventArgs e)
        {
            Sort();
        }

        /// <summary>
        /// Uses name to determine if the category exists
        /// </summary>
        /// <param name="name">Category name</param>
        /// <returns>True if the category exists.</returns>
        public bool Contains(string name)
        {
            ICollection<TreeCategory> categories;
            TryGetWithIndex("NAME", name, out categories);
            // This treats a non-null result from the NAME index as existing and does not check
            // whether the collection holds any items.
            return categories != null;
        }

        /// <summary>
        /// Uses id to determine if the category exists
        /// </summary>
        /// <param name="ID">Category id</param>
        /// <returns>True if the category exists.</returns>
        public bool Contains(long ID)
        {
            // An unknown id yields null from the id indexer, which counts as not found.
            return this[ID] != null;
        }

        /// <summary>
        /// Takes a name and creates a category which will be returned.
        /// </summary>
        /// <param name="name">name of category to return</param>
        /// <returns>new <see cref="TreeCategory"/></returns>
        public TreeCategory Add(string name)
        {
            TreeCategory category = new TreeCategory(_explorer, name);
            // Adding raises AfterAdd, which re-sorts the list, so the new category's int index is
            // not stable.
            Add(category);
            return category;
        }

        /// <summary>
        /// Takes an id and a name and create a category which will be returned.
        /// </summary>
        /// <param name="id">Id of the category to return</param>
        /// <param name="name">name of category to return</param>
        /// <returns>new <see cref="TreeCategory"/></returns>
        public TreeCategory Add(long id, string name)
        {
            TreeCategory category = new TreeCategory(_explorer, id, name);
            Add(category);
            return category;
        }

        #region Indexed properties
        /// <summary>
        /// Gets a category using an index. Do not depend on the index to be the same for consecutive calls to the same element index in the list since sorting might get in the way.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>The category, or null if the index is out of range.</value>
        public TreeCategory this[int index]
        {
            get
            {
                TreeCategory cat;
                // When the index is out of range, TryGetItemByIndex is expected to leave cat null,
                // which matches the documented null result.
                TryGetItemByIndex(index, out cat);
                return cat;
            }
        }

        /// <summary>
        /// Gets a category using its id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <value>The category, or null if none matches.</value>
        public TreeCategory this[long id]
        {
            get
            {
                TreeCategory cat;
                TryGetWithIndex("ID", id, out cat);
                return cat;
            }
        }
        #endregion

        /// <summary>
        /// Comparator for this category.
        /// </summary>
        /// <param name="x">First category in comparison</param>
        /// <param name="y">Second category in comparison</param>
        /// <returns>The compare value.</returns>
        public int Compare(object x, object y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            // Null sorts before any category, so two nulls compare equal and a single null comes
            // first.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            TreeCategory xtemp = x as TreeCategory;
            TreeCategory ytemp = y as TreeCategory;

            // The names are compared ordinally, so case matters and the comparison is
            // culture-independent; "B" sorts before "a". A non-TreeCategory argument becomes null
            // from the cast and throws here.
            return String.Compare(xtemp.Name, ytemp.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Sort the categories
        /// </summary>
        public void Sort()
        {
            // Sorting uses TreeCategory.CompareTo, not the Compare method above.
            SortEntries(delegate(TreeCategory x, TreeCategory y)
            {
                return x.CompareTo(y);
            });
        }
    }
}
