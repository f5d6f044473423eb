/*
 * Extends the DevExpress tree-list column with a one-level parent/child grouping. Assigning Parent
 * registers the column in the parent's child list. A parent then derives its visibility, paint
 * state and screen bounds from its children, looked up in the owning tree list's view info.
 * ChildColumns stays null until the first child is added, so every reader checks for null. A
 * column with no children falls back to its own entry in the view info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList.Columns;
using System.Collections.ObjectModel;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils.Drawing;
using Autodesk.Takeoff.Utilities.Collection;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    /// <summary>
    /// TakeoffTreeListColumn extends DevExpress.XtraTreeList.Columns.TreeListColumn
    /// and adds child column functions.
    /// </summary>
    public class TakeoffTreeListColumn : TreeListColumn
    {
        /// <summary>
        /// Set only through Parent. The child list is created lazily by AddChild, and null means no
        /// child was ever added.
        /// </summary>
        private TakeoffTreeListColumn mParent;
        private List<TakeoffTreeListColumn> mChildrenColumns;
        /// <summary>
        /// Tree list given at construction. State and Bounds use it to find ColumnInfo entries, and
        /// fall back to the first child's tree list when it is null.
        /// </summary>
        private TreeList mTreeList;
        private bool mIsTakeoffObjectExtraPropertyDataColumn;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="treelist"></param>
        public TakeoffTreeListColumn(TreeList treelist)
        {            
            mTreeList = treelist;
            mIsTakeoffObjectExtraPropertyDataColumn = false;
        }

        /// <summary>
        /// Read Only Children Column
        /// </summary>
        public ReadOnlyCollection<TakeoffTreeListColumn> ChildColumns
        {
            // Returns a read-only wrapper over the live list rather than an empty collection, so
            // callers can tell "no children" by null.
            get
            {
                if (mChildrenColumns != null)
                {
                    return mChildrenColumns.AsReadOnly();
                }
                return null;
            }
        }

        /// <summary>
        /// Add child column of this column
        /// </summary>
        /// <param name="index"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        protected bool AddChild(int index, TakeoffTreeListColumn col)
        {
            if (mChildrenColumns == null)
            {
                mChildrenColumns = new List<TakeoffTreeListColumn>();
            }

            // Only inserts inside the current range. Index equal to Count is rejected, so with 2
            // children, indexes 0 and 1 insert and 2 returns false. With no children every call
            // returns false, though the list is still created.
            if (index >= 0 && index < mChildrenColumns.Count)
            {
                mChildrenColumns.Insert(index, col);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Add child column of this column
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        protected bool AddChild(TakeoffTreeListColumn col)
        {
            if (mChildrenColumns == null)
            {
                mChildrenColumns = new List<TakeoffTreeListColumn>();
            }

            // Duplicates are not checked, so adding the same column twice lists it twice.
            mChildrenColumns.Add(col);

            return true;
        }

        /// <summary>
        /// check column is child column of the parent
        /// </summary>
        /// <param name="parentCol"></param>
        /// <returns></returns>
        public bool IsChild(TakeoffTreeListColumn parentCol)
        {
            // Checks membership in parentCol's child list by reference, independent of this
            // column's own mParent field.
            if (parentCol != null)
            {
                ReadOnlyCollection<TakeoffTreeListColumn> childColumns = parentCol.ChildColumns;
                if (childColumns != null)
                {
                    return childColumns.Contains(this);
                }
            }
            return false;
        }

        /// <summary>
        /// get child column by fieldname
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public TakeoffTreeListColumn GetChild(String fieldName)
        {
            ReadOnlyCollection<TakeoffTreeListColumn> childColumns = ChildColumns;
            if (childColumns != null)
            {
                foreach (TakeoffTreeListColumn col in childColumns)
                {
                    // Returns the first child whose FieldName matches exactly (ordinal,
                    // case-sensitive). Returns null when none matches or there are no children.
                    if (col.FieldName == fieldName)
                    {
                        return col;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// get treelist
        /// </summary>
        public TreeList TreeList { get { return mTreeList; } }

        /// <summary>
        /// get or set parent
        /// </summary>
        public TakeoffTreeListColumn Parent
        {
            get { return mParent; }
            set
            {
                // The new parent gains this column as a child. Any previous parent's list is left
                // as it was, so reassigning can leave the column listed under both.
                mParent = value;
                mParent.AddChild(this);
            }
        }

        /// <summary>
        /// Set the column edit of the children columns
        /// </summary>
        /// <param name="aEditor"></param>
        public void SetChildrenColumnEdit(RepositoryItem aEditor)
        {
            // Call only on a column that has children: ChildColumns is null otherwise.
            foreach (TakeoffTreeListColumn column in ChildColumns)
            {
                column.ColumnEdit = aEditor;
            }
        }

        /// <summary>
        /// set or get Visible 
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // The children are read before base.Visible is set. Each child's own Visible
                // setter runs, so visibility cascades through nested children as well.
                ReadOnlyCollection<TakeoffTreeListColumn> childColumns = ChildColumns;
                base.Visible = value;

                if (childColumns != null)
                {
                    foreach (TakeoffTreeListColumn col in childColumns)
                    {
                        col.Visible = value;
                    }
                }

            }

        }

        /// <summary>
        /// Get state
        /// </summary>
        public ObjectState State
        {
            get
            {
                ReadOnlyCollection<TakeoffTreeListColumn> children = ChildColumns;
                if (children != null)
                {
                    // A parent's state is the bitwise OR of all its children's states, starting
                    // from Normal. A group thus shows hot or pressed when any child does.
                    ObjectState state = ObjectState.Normal;
                    foreach (TakeoffTreeListColumn col in children)
                    {
                        state = state | col.State;
                    }
                    return state;

                }
                else
                {
                    TreeList treeList = TreeList == null ? mChildrenColumns[0].TreeList : TreeList;
                    if (treeList != null)
                    {
                        // Without children, the state comes from this column's own entry in the
                        // tree list's view info, and Normal is used when there is no entry.
                        ColumnInfo info = treeList.ViewInfo.ColumnsInfo[this];
                        if (info != null)
                        {
                            return info.State;
                        }
                    }
                }
                return ObjectState.Normal;
            }
        }

        /// <summary>
        /// Get Bounds
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                TreeList tl = TreeList;
                Rectangle bounds = Rectangle.Empty;

                // For a parent, the bounds are the union of every child that has a ColumnInfo
                // entry. Children with no entry are skipped, and Rectangle.Empty is returned when
                // none has one.
                if (mChildrenColumns != null && mChildrenColumns.Count > 0)
                {
                    if (tl == null)
                    {
                        tl = mChildrenColumns[0].TreeList;
                    }

                    if (tl != null)
                    {
                        foreach (TakeoffTreeListColumn child in mChildrenColumns)
                        {
                            ColumnInfo info = tl.ViewInfo.ColumnsInfo[child];
                            if (info != null)
                            {
                                // The first found rectangle seeds the result, and later ones widen
                                // it. For example, children at x 0 width 50 and x 50 width 80 give
                                // x 0 width 130.
                                if (bounds.IsEmpty)
                                {
                                    Rectangle rect = info.Bounds;
                                    bounds = info.Bounds;
                                }
                                else
                                {
                                    Rectangle rect = info.Bounds;
                                    bounds = Rectangle.Union(bounds, info.Bounds);
                                }

                            }
                        }
                    }
                }
                else if (tl != null)
                {
                    // Uses the entry for this column in ColumnsInfo; with no entry, the result is Rectangle.Empty.
                    ColumnInfo info = tl.ViewInfo.ColumnsInfo[this];
                    if (info != null)
                    {
                        bounds = info.Bounds;
                    }
                }

                return bounds;
            }
        }

        /// <summary>
        /// If this property is a TakeoffObjectGeometricData, and this column is a property column.
        /// </summary>
        internal bool IsTakeoffObjectExtraPropertyDataColumn
        {
            get
            {
                // False unless set, since the constructor clears it.
                return mIsTakeoffObjectExtraPropertyDataColumn;
            }
            set
            {
                this.mIsTakeoffObjectExtraPropertyDataColumn=value;
            }
        }
    }

}
