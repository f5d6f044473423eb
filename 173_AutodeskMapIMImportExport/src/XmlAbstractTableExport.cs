/*
 * Describes the export of one table, named on a given connection, with an optional set of row IDs
 * that limits which rows are exported. A null set means no row filter; the domain export passes it
 * on to the loader as is. Two exports are equal when they name the same table, ignoring case, on
 * an equal connection. Merge relies on that equality to combine the row sets by union, and a null
 * set absorbs any other set.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport
{
    public abstract class XmlAbstractTableExport<T> : XmlAbstractExport<T> where T:StructureNode
    {
        private string tableName;
        /// <summary>
        /// Null when no IDs were given; otherwise duplicate input IDs collapse, so {5, 5, 7} stores
        /// 5 and 7.
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<Int64> rowIds;

        protected XmlAbstractTableExport(TBConnection tbConnection, string tableName) : this(tbConnection, tableName, (IEnumerable<Int64>)null)
        {
        }

        /// <summary>
        /// Wraps the single ID in a one-element array so it goes through the same set-building path
        /// as a list of IDs.
        /// </summary>
        protected XmlAbstractTableExport(TBConnection tbConnection, string tableName, Int64 rowId) : this(tbConnection, tableName, new Int64[] { rowId }) 
        {
        }

        protected XmlAbstractTableExport(TBConnection tbConnection, string tableName, IEnumerable<Int64> rowIds) : base(tbConnection)
        {
            if (null == tableName)
                throw new ArgumentNullException("tableName");
            if (tableName.Length == 0)
                throw new ArgumentException("Parameter must not be an empty string", "tableName");

            this.tableName = tableName;

            if (null != rowIds)
            {
                this.rowIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                foreach (long rowId in rowIds)
                    this.rowIds.Put(rowId);
            }
        }

        public string TableName
        {
            get
            {
                return tableName;
            }
        }

        public ICollection<Int64> RowIDs
        {
            get
            {
                return rowIds;
            }
        }

        protected internal void Merge(XmlAbstractTableExport<T> tableExport)
        {
            if (null == tableExport)
                throw new ArgumentNullException("tableExport");
            // Merging an export with itself returns at once, before the equality check.
            if ((object)this == (object)tableExport)
                return;

            // The != operator compares table name ignoring case and connection, so an export of
            // "tb_x" merges into one of "TB_X" on the same connection.
            if (tableExport != this)
                throw new ArgumentException("Cannot merge 2 XmlTableExport which do not refer to the same table", "tableExport");

            Autodesk.Map.IM.Collections.Generic.HashSet<Int64> otherIds = tableExport.rowIds;
            Merge(otherIds);
         }

        protected internal void Merge(IEnumerable<Int64> newIds)
        {
            // Null means unrestricted, so it absorbs any set: merging null into {1, 2} leaves
            // rowIds null.
            if (null == newIds)
            {
                rowIds = null;
                return;
            }

            // An export that is already unrestricted stays so; otherwise the union is taken, e.g.
            // {1, 2} with {2, 3} gives {1, 2, 3}.
            if (rowIds != null)
            {
                rowIds = Autodesk.Map.IM.Collections.Generic.HashSet<Int64>.Union(EqualityComparers.Int64EqualityComparer.Instance, rowIds, newIds);
            }
        }

        public override bool Equals(XmlAbstractExport<T> other)
        {
            XmlAbstractTableExport<T> otherExport = other as XmlAbstractTableExport<T>;

            // Reference identity short-circuits; otherwise the other export must have the same
            // table name ignoring case and an equal TBConnection, and row IDs play no part.
            return (object)this == (object)otherExport || (null != otherExport && otherExport.tableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase) && otherExport.TBConnection.Equals(TBConnection));
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as XmlAbstractTableExport<T>);
        }

        public override int GetHashCode()
        {
            return tableName.GetHashCode();
        }

        public override Object Clone()
        {
            XmlAbstractTableExport<T> clone = (XmlAbstractTableExport<T>)base.Clone();

            // Gives the copy the set returned by rowIds.Clone() instead of the same instance; a
            // null set stays null.
            if (null != rowIds)
                clone.rowIds = rowIds.Clone();

            return clone;
        }

        public static bool operator ==(XmlAbstractTableExport<T> exportA, XmlAbstractTableExport<T> exportB)
        {
            // Two nulls are equal and one null is not; otherwise Equals decides. The casts to
            // object keep the null checks from calling this operator again.
            return (((object)exportA == null && (object)exportB == null) || ((object)exportA != null && (object)exportB != null && exportA.Equals(exportB)));
        }

        public static bool operator !=(XmlAbstractTableExport<T> exportA, XmlAbstractTableExport<T> exportB)
        {
            return !(exportA == exportB);
        }
    }
}
