using System;
using System.Collections;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Marked obsolete as an error, so any code that uses this type fails to compile.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportList", true)]
    public class Viewports : IList
    {
        public const String TABLE_NAME = "TB_VIEWPORT";

        private SysConnection _connection;
        private DBTable _table;
        /// <summary>
        /// Keyed by viewport ID, so index positions follow the ID order, not the NAME order the
        /// rows were read in.
        /// </summary>
        private SortedList _viewports;

        internal Viewports(SysConnection connection)
        {
            _viewports = new SortedList();
            _connection = connection;
            _table = new DBTable(_connection, TABLE_NAME);
        }

        public void Load()
        {
            _viewports.Clear();

            String whereClause = "";
            // Non-admins see public viewports (NULL USER_ID) and their own; admins get every row
            // because the filter is left empty.
            if (!_connection.SelectedUser.IsAdmin)
            {
                whereClause += "USER_ID IS NULL OR USER_ID='" + _connection.SelectedUser.ID.ToString() + "'";
            }
            foreach (Row row in _table.GetRows(true, whereClause, "NAME"))
            {
                Viewport viewport = new Viewport(_connection, row);
                // Assigning by key means a repeated ID replaces the earlier entry instead of
                // throwing.
                _viewports[viewport.ID] = viewport;
            }
        }

        /// <summary>
        /// This method sets the spatial metadata for the Viewports tables. 
        /// By default, the Viewports table created by Map 3D already has the necessary
        /// spatial metadata defined. This method overwrites the default settings.
        /// </summary>
        /// <param name="dimensions">The number of spatial dimensions. Currently, only 2 is supported.</param>
        /// <param name="tolerance"></param>
        /// <param name="coordinateSystem"></param>
        public void SetSpatialMetaData(int dimensions, double tolerance, ICsDescription coordinateSystem)
        {
            Table.SetSpatialMetaData(dimensions, tolerance, coordinateSystem);
        }

        public DBTable Table
        {
            get { return _table; }
        }

        public IEnumerator GetEnumerator()
        {
            return _viewports.Values.GetEnumerator();
        }

        #region IList Members

        void IList.RemoveAt(Int32 index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Deletes the specified viewport. You must be an administrative user to call this method.
        /// </summary>
        /// <param name="index">The viewport to delete.</param>
        public void RemoveAt(Int32 index)
        {
            // An out-of-range index yields null from the indexer, and Remove then fails on it.
            Remove(this[index]);
        }

        void IList.Insert(Int32 index, Object value)
        {
            // A value that is not a Viewport becomes null and fails inside Insert.
            Insert(index, value as Viewport);
        }

        /// <summary>
        /// Inserts a new viewport. You must be an administrative user to insert the viewport.
        /// If the Viewport is inserted successfully, a reference is added to the collection.
        /// The index of the Viewport cannot be specified, it will be inserted in alphabetically
        /// order.
        /// </summary>
        /// <param name="index">The index where to insert the viewport, ignored.</param>
        /// <param name="viewport">The new viewport to be inserted</param>
        /// <returns>True if the statement had to be executed and insert is successfully, false otherwise.</returns>
        public Boolean Insert(Int32 index, Viewport viewport)
        {
            // The index is ignored; position comes from the sorted ID key.
            Row row = viewport.Row;
            if (_table.InsertRow(ref row))
            {
                // The row returned by the insert replaces the viewport's row, so the ID used as
                // key below is the stored one.
                viewport.Reset(row);
                _viewports[viewport.ID] = viewport;
                return true;
            }
            return false;
        }

        void IList.Remove(Object value)
        {
            Remove(value as Viewport);
        }

        /// <summary>
        /// Deletes the specified viewport and any associated view viewport records.
        /// You must be an administrative user to delete the viewport.
        /// </summary>
        /// <param name="viewport">The viewport to delete.</param>
        public void Remove(Viewport viewport)
        {
            // delete all associated view ports first
            while (viewport.DocumentViews.Count > 0)
            {
                // Removes the document views one by one from the front until none are left; the
                // viewport row is deleted only after that.
                viewport.DocumentViews.RemoveAt(0);
            }

            // then delete viewport itself
            if (_table.DeleteRow("ID='" + viewport.ID.ToString() + "'"))
            {
                _viewports.Remove(viewport.ID);
            }
            else
            {
                // A failed delete throws, but the document views deleted above stay deleted.
                throw new ViewportNotFoundException(viewport.Name);
            }
        }

        Boolean IList.Contains(Object value)
        {
            return Contains(value as Viewport);
        }

        /// <summary>
        /// Determines whether the specified viewport is in the collection.
        /// </summary>
        /// <param name="viewport">The viewport to find.</param>
        /// <returns>True if the viewport is in the collection, false otherwise.</returns>
        public Boolean Contains(Viewport viewport)
        {
            return Contains(viewport.ID);
        }

        /// <summary>
        /// Determines whether the viewport with the specified ID is in the collection.
        /// </summary>
        /// <param name="id">The id of the Viewport to find.</param>
        /// <returns>True if the viewport is in the collection, false otherwise.</returns>
        public Boolean Contains(Guid id)
        {
            return _viewports.ContainsKey(id);
        }

        Int32 IList.IndexOf(Object value)
        {
            return IndexOf(value as Viewport);
        }

        /// <summary>
        /// Returns the index of the specified viewport.
        /// </summary>
        /// <param name="viewport">The viewport to find.</param>
        /// <returns>The index of the viewport if found in the collection, -1 otherwise.</returns>
        public Int32 IndexOf(Viewport viewport)
        {
            return IndexOf(viewport.ID);
        }

        /// <summary>
        /// Returns the index of the viewport associated with the specified id.
        /// </summary>
        /// <param name="id">The id of the viewport to find.</param>
        /// <returns>The index of the viewport if found in the collection, -1 otherwise.</returns>
        public Int32 IndexOf(Guid id)
        {
            return _viewports.IndexOfKey(id);
        }

        Int32 IList.Add(Object value)
        {
            return Add(value as Viewport);
        }

        /// <summary>
        /// Creates a new viewport and adds a reference to the collection.
        /// You must be an administrative user to insert the viewport.
        /// If the viewport cannot be added to the collection, null is returned.
        /// </summary>
        /// <param name="name">the name of the new viewport</param>
        /// <param name="geometry">a geometry object, enclosing the new viewport</param>
        /// <param name="userID">the user id NOT from the selected user but the user this viewport will belong to</param>
        /// <returns>the newly created viewport if it had to be added and the database insert is a success, null otherwise.</returns>
        public Viewport Add(String name, Geometry geometry, Guid userID)
        {
            Viewport viewport = new Viewport(_connection, name, geometry, userID);
            // Add returns Count or -1, so success is any value other than -1.
            if (Add(viewport) != -1)
            {
                return viewport;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds a new viewport into the collection.
        /// You must be an administrative user to insert the viewport.
        /// The index of the added viewport cannot be specified, it will be inserted at the end of
        /// the collection.
        /// </summary>
        /// <param name="viewport">The viewport to add.</param>
        /// <returns>The index of the added viewport if added, -1 otherwise.</returns>
        public Int32 Add(Viewport viewport)
        {
            if (Insert(Count, viewport))
            {
                // Returns the new Count, not the index of the added viewport: adding to an empty
                // list returns 1.
                return Count;
            }

            return -1;
        }

        /// <summary>
        /// Clears the ViewportsList, deleting all viewports from the DB.
        /// </summary>
        public void Clear()
        {
            // Runs backwards so removing an entry does not shift the indexes still to visit.
            for (Int32 i = Count - 1; i >= 0; i--)
            {
                Remove(this[i]);
            }
        }

        public Boolean IsReadOnly
        {
            get { return false; }
        }

        Object IList.this[Int32 index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        public Viewport this[Int32 index]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing.
                if (index >= Count || index < 0)
                {
                    return null;
                }
                return _viewports.GetByIndex(index) as Viewport;
            }
        }

        public Viewport this[Guid id]
        {
            get
            {
                // An unknown ID returns null, since SortedList returns null for a missing key.
                return _viewports[id] as Viewport;
            }
        }

        public Boolean IsFixedSize
        {
            get { return false; }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, Int32 index)
        {
            throw new NotSupportedException();
        }

        public Boolean IsSynchronized
        {
            get { throw new NotSupportedException(); }
        }

        public Int32 Count
        {
            get { return _viewports.Count; }
        }

        public Object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        #endregion
    }
}
