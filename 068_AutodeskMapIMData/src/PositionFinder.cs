using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Manages the <see cref="PositionFinderEntry"/>s.
    /// </summary>
    public class PositionFinder : Autodesk.Map.IM.Data.MetaData.MetaDataList<PositionFinderEntry>
    {
        #region Members

        private Table _table;
        private readonly TBConnection _tbConnection;

        /// <summary>
        /// The underlying table's name.
        /// </summary>
        public const string TABLE_NAME = "TB_POSITION_FINDER";

        #endregion

        #region constructor

        /// <summary>
        /// The factory lambda captures connection, so the null check below also protects entries
        /// the base creates later.
        /// </summary>
        internal PositionFinder([NotNull] TBConnection connection)
            : base(() => new PositionFinderEntry(connection))
        {
            // Runs after the base constructor, which receives the factory before connection is
            // validated.
            if (connection == null) throw new ArgumentNullException("connection");
            _tbConnection = connection;
            
        }

        #endregion

        #region protected overrides

        /// <summary>
        /// inheritDoc
        /// </summary>
        protected override void LoadEntries(List<PositionFinderEntry> entries, Autodesk.Map.IM.Data.MetaData.MetaDataInformation info, int primaryKeyIndex, bool incremental)
        {
            base.LoadEntries(entries, info, primaryKeyIndex, incremental);
            // Sorting after every load, incremental or full, keeps the entries ordered by
            // PositionFinderEntry.CompareTo, so index-based access reflects that order.
            Sort();
        }

        #endregion

        /// <summary>
        /// <inheritDoc/>
        /// </summary>
        public new void Sort()
        {
            // Hides the base Sort with new, so calls through a base-typed reference do not reach
            // this ordering.
            SortEntries((x, y) => x.CompareTo(y));
        }

        /// <inheritDoc />
        [NotNull]
        protected override Table Table
        {
            // The table is created lazily on first access and cached, so every later call shares
            // the same DBTable instance.
            get { return _table ?? (_table = new DBTable(_tbConnection, TABLE_NAME)); }
        }

        [NotNull]
        internal Table DBTable => Table;

        /// <summary>
        /// returns true if an entry with the given name exists.
        /// </summary>
        public bool Contains(string name)
        {
            // A name with no matching entry leaves the out value null, which is what makes this
            // false.
            return this[name] != null;
        }

        /// <summary>
        /// returns true if an entry with the given ID exists.
        /// </summary>
        public bool Contains(long ID)
        {
            // Looks up by ID first and then checks membership of the result, so an unknown ID
            // passes null to Contains.
            return Contains(this[ID]);
        }

        /// <summary>
        /// Adds a new <see cref="PositionFinderEntry"/> to the <see cref="PositionFinder"/>.
        /// </summary>
        /// <param name="name">Name of PositionFinderEntry.</param>
        /// <returns></returns>
        public PositionFinderEntry Add(string name)
        {
            // The entry is created with the list's own connection, so callers cannot attach an
            // entry bound to another connection.
            var result = new PositionFinderEntry(_tbConnection, name);
            Add(result);
            return result;
        }

        /// <summary>
        /// Adds a new <see cref="PositionFinderEntry"/> to the <see cref="PositionFinder"/>.
        /// </summary>
        /// <param name="id">ID of PositionFinderEntry.</param>
        /// <param name="name">Name of PositionFinderEntry.</param>
        /// <returns></returns>
        public PositionFinderEntry Add(long id, string name)
        {
            var result = new PositionFinderEntry(_tbConnection, id, name);
            Add(result);
            return result;
        }

        /// <summary>
        /// Returns the entry with the specified PositionFinderEntry name.
        /// </summary>
        /// <param name="name">PositionFinderEntry name.</param>
        public PositionFinderEntry this[string name]
        {
            get
            {
                PositionFinderEntry entry;
                // Uses the NAME index; the lookup result is ignored and entry stays null when
                // nothing matches.
                TryGetWithIndex("NAME", name, out entry);
                return entry;
            }
        }
        
        /// <summary>
        /// Returns the entry with the specified index number.
        /// </summary>
        /// <param name="index">IndexNumber of PositionFinderEntry.</param>
        public PositionFinderEntry this[int index]
        {
            get
            {
                PositionFinderEntry entry;
                // index is a position in the current sorted order, not an ID; this overload is
                // picked for int arguments, so an ID must be passed as long to reach the ID
                // indexer.
                TryGetItemByIndex(index, out entry);
                return entry;
            }
        }

        /// <summary>
        /// Returns the entry with the specified ID number.
        /// </summary>
        /// <param name="id">ID of PositionFinderEntry.</param>
        public PositionFinderEntry this[long id]
        {
            get
            {
                PositionFinderEntry entry;
                // Uses the ID index; returns null when no entry has this ID.
                TryGetWithIndex("ID", id, out entry);
                return entry; 
            }
        }

        public int Compare(object x, object y)
        {
            // Nulls sort first: two nulls are equal, and a single null is smaller than any value.
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            var px = x as PositionFinderEntry;
            var py = y as PositionFinderEntry;
            // Ordinal comparison is case-sensitive and culture-independent, so ordering by name
            // stays the same on every machine.
            return String.Compare(px.Name, py.Name, StringComparison.Ordinal);
        }
    }
}
