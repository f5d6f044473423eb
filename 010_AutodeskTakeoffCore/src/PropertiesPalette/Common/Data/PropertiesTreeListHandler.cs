/*
 * Changes how a tree list reacts to mouse gestures on column headers by replacing two of its
 * interaction states. Clicking a header that has no caption sorts the first captioned sibling
 * under the same parent instead. Double-clicking the sizing edge of such a captionless column also
 * best-fits its first other sibling. Every other state falls back to the base handler.
 */
using System;
using System.Collections.ObjectModel;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Columns;

using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Control;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    class PropertiesTreeListHandler : TreeListHandler
    {
        public PropertiesTreeListHandler(PropertiesTreeList  treelist)
            : base(treelist)
        {
        }

        /// <summary>
        /// The tree list asks the handler for a state object whenever its interaction state
        /// changes. Only ColumnPressed and ColumnSizing get the custom classes below.
        /// </summary>
        protected override TreeListControlState CreateState(TreeListState state)
        {
            if (state == TreeListState.ColumnPressed)
                return new PropertiesColumnPressedState(this);

            if (state == TreeListState.ColumnSizing)
            {
                return new PropertiesColumnSizingState(this);

            }

            return base.CreateState(state);
        }

        public class PropertiesColumnPressedState : TreeListHandler.ColumnPressedState
        {
            public PropertiesColumnPressedState(TreeListHandler handler)
                : base(handler)
            { }

            public override void MouseUp(MouseEventArgs e, TreeListHitTest ht)
            {
                // Sorting happens only when the mouse is released over a column header. Any other
                // release just returns to the regular state.
                if (ht.HitInfoType == HitInfoType.Column && ht.Column != null)
                {
                    TakeoffTreeListColumn column = ht.Column as TakeoffTreeListColumn;
                    // For a captionless column, the children of its parent are searched in order,
                    // and the first one with a caption becomes the sort target. If none has a
                    // caption, the clicked column itself is sorted.
                    if (String.IsNullOrEmpty(column.Caption) && column.Parent != null)
                    {
                        ReadOnlyCollection<TakeoffTreeListColumn> childColumns = column.Parent.ChildColumns;
                        if (childColumns != null)
                        {
                            foreach (TakeoffTreeListColumn c in childColumns)
                            {
                                if (!String.IsNullOrEmpty(c.Caption))
                                {
                                    column = c;
                                    break;
                                }
                            }
                        }
                    }
                    // For example, if a parent's children are ["", "Name"], clicking the empty
                    // header sorts "Name".
                    SetSortOrder(column);
                }
                // Leaves the pressed state whether or not a sort happened, so later mouse input is
                // handled normally.
                SetState(Regular);
            }
        }

        public class PropertiesColumnSizingState : TreeListHandler.ColumnSizingState
        {
            public PropertiesColumnSizingState(TreeListHandler handler)
                    : base(handler)
            { }

            public override void DoubleClick(Point pt, TreeListHitTest ht)
            {
                // The base sizing behaviour runs first. The extra best-fit below is applied on top
                // of it.
                base.DoubleClick(pt, ht);

                if (ht.HitInfoType == HitInfoType.ColumnEdge)
                {
                    TakeoffTreeListColumn column = ht.Column as TakeoffTreeListColumn;
                    // Only a captionless column with a parent triggers the sibling best-fit.
                    if (column != null && String.IsNullOrEmpty(column.Caption) && column != null && column.Parent != null)
                    {
                        TakeoffTreeListColumn sizedColumn = null;
                        ReadOnlyCollection<TakeoffTreeListColumn> childColumns = column.Parent.ChildColumns;
                        // Picks the first child that is not the double-clicked column. A parent
                        // with no other children leaves sizedColumn null, and then nothing more is
                        // resized.
                        foreach (TakeoffTreeListColumn c in childColumns)
                        {
                            if (c != column)
                            {
                                sizedColumn = c;
                                break;
                            }
                        }

                        if (sizedColumn != null)
                            sizedColumn.BestFit();
                    }
                }
            }
        }
    }
}
