/*
 * Binds a Dialog's record set to a virtual grid. The grid asks for cell values through ReadData,
 * and the handler moves the record cursor to each requested row and copies each column control's
 * GridValue. Init builds the columns once from the dialog's grid-ordered controls, and later calls
 * only update the row count. Choosing a row in the grid moves the record, while Refresh and
 * RefreshAll move the grid to the record's index with noRefresh set. Selected (bookmarked) rows
 * become a key filter string or a key list.
 */
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.GridControl;
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace Autodesk.Map.IM.Forms
{
    internal class DialogGrid
    {
        /// <summary>
        /// Grid is not set by either constructor and must be assigned before Init is called.
        /// </summary>
        public Dialog Dialog;
        public GridControl.Grid Grid;
        /// <summary>
        /// While true, Grid_RowChange leaves Dialog.Record where it is, so row changes that Refresh
        /// and RefreshAll make from code are not echoed back to the record.
        /// </summary>
        bool noRefresh;
        /// <summary>
        /// Record index saved at BeginReadData, so EndReadData can return the cursor after ReadData
        /// has moved it row by row.
        /// </summary>
        long oldRow;
        /// <summary>
        /// False until the columns have been built; once true, Init only resyncs the row count.
        /// </summary>
        bool mFirstInit;
        public DialogGrid(Dialog dialogValue)
        {
            Dialog = dialogValue;
        }

        /// <summary>
        /// Clearing the flag makes the next Init clear and rebuild every column.
        /// </summary>
        public void RefreshLayout()
        {
            mFirstInit = false;
            Init();
        }

        public void Init()
        {
            // Each handler is removed before it is added, so repeated Init calls leave one
            // subscription per event.
            Grid.BeginReadData -= new GridControl.Grid.BeginReadDataEventHandler(Grid_BeginReadData);
            Grid.BeginReadData += new GridControl.Grid.BeginReadDataEventHandler(Grid_BeginReadData);
            Grid.EndReadData -= new GridControl.Grid.EndReadDataEventHandler(Grid_EndReadData);
            Grid.EndReadData += new GridControl.Grid.EndReadDataEventHandler(Grid_EndReadData);
            Grid.ReadData -= new GridControl.Grid.ReadDataEventHandler(Grid_ReadData);
            Grid.ReadData += new GridControl.Grid.ReadDataEventHandler(Grid_ReadData);
            // On a later call, the existing columns and their widths are kept and only the row
            // count follows the record set.
            if (mFirstInit)
            {
                Grid.Rows = Dialog.Record.Count;
            }
            else
            {
                mFirstInit = true;
                Grid.Columns.Clear();
                Grid.RowMarkers = true;
                Grid.BookMarkAllText = Resources.sBookmarkUnbookmarkAllRecords;
                Grid.FitColumnsText = Resources.sFitColumnsToContent;
                // Controls are visited in GetGridOrderList order, so that order becomes the column
                // order. A column is made only for a grid-capable, visible, not-hidden control
                // whose tab page group is not suspended.
                foreach (DialogControls.Control c in Dialog.Controls.GetGridOrderList().Values)
                {
                    if (c.SupportsGrid && c.IsVisible && !c.HideAtGrid && Conversions.ToBoolean(Operators.NotObject(Dialog.IsTabPageGroupSuspended(c))))
                    {
                        var g = new GridControl.GridColumn();
                        if (c.SupportsCaption)
                        {
                            g.Caption = c.Caption;
                        }
                        else
                        {
                            // Controls without caption support get an empty header.
                            g.Caption = "";
                        }

                        g.Name = c.Name;
                        g.Control = c.Container;
                        g.DialogControl = c;
                        g.Width = c.ColWidth;
                        if (c.AlignRight)
                        {
                            g.Format.Alignment = StringAlignment.Far;
                        }
                        else
                        {
                            g.Format.Alignment = StringAlignment.Near;
                        }

                        // Extra width for in-cell buttons: a TextBox gets 0, or 40 with file
                        // selection. A ComboBox starts at 20 and adds 20 each for the fid and
                        // highlight buttons, so a ComboBox with both buttons has 60.
                        if (c is DialogControls.TextBox)
                        {
                            var m = (DialogControls.TextBox)c;
                            g.ExtendedWidth = 0;
                            if (m.FileSelection)
                            {
                                g.ExtendedWidth = checked(g.ExtendedWidth + 40);
                            }
                        }

                        if (c is DialogControls.ComboBox)
                        {
                            var o = (DialogControls.ComboBox)c;
                            g.ExtendedWidth = 20;
                            if (o.FidButton)
                            {
                                g.ExtendedWidth = checked(g.ExtendedWidth + 20);
                            }

                            if (o.HighlightButton)
                            {
                                g.ExtendedWidth = checked(g.ExtendedWidth + 20);
                            }
                        }

                        Grid.Columns.Add(g);
                    }
                }

                // Called only after all columns are added, with the current record count as the
                // row count.
                Grid.Init(Dialog.Record.Count);
            }

            // These handlers are attached on every Init, in both the first-build branch and the
            // resync branch.
            Grid.RowChanging -= new GridControl.Grid.RowChangingEventHandler(Grid_RowChange);
            Grid.RowChanging += new GridControl.Grid.RowChangingEventHandler(Grid_RowChange);
            Grid.ColumnWidthChanged -= new GridControl.Grid.ColumnWidthChangedEventHandler(Grid_ColumnWidthChanged);
            Grid.ColumnWidthChanged += new GridControl.Grid.ColumnWidthChangedEventHandler(Grid_ColumnWidthChanged);
            Grid.HeaderClicked -= new GridControl.Grid.HeaderClickedEventHandler(Grid_HeaderClicked);
            Grid.HeaderClicked += new GridControl.Grid.HeaderClickedEventHandler(Grid_HeaderClicked);
            Grid.ControlsShowed -= new GridControl.Grid.ControlsShowedEventHandler(Grid_ControlsShowed);
            Grid.ControlsShowed += new GridControl.Grid.ControlsShowedEventHandler(Grid_ControlsShowed);
            // In filter (search) mode the grid is read-only; every other mode allows editing.
            var h = Dialog.Mode;
            switch (h)
            {
                case DialogMode.Filter:
                    {
                        Grid.EditMode = false;
                        break;
                    }

                default:
                    {
                        Grid.EditMode = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Does nothing when the dialog has no active control.
        /// </summary>
        private void Grid_ControlsShowed()
        {
            DialogControls.Control c = Dialog.Controls.ActiveControl;
            if (c is object)
            {
                c.TBOnControlActivate();
            }
        }

        /// <summary>
        /// Passes the header click on to the column's own dialog control.
        /// </summary>
        private void Grid_HeaderClicked(GridColumn Column)
        {
            Column.DialogControl.TBOnGridHeaderClicked();
        }

        /// <summary>
        /// Copies every column width back to its control's ColWidth, so a later rebuild through
        /// RefreshLayout restores the widths the user set.
        /// </summary>
        private void Grid_ColumnWidthChanged()
        {
            foreach (GridColumn c in Grid.Columns)
            {
                DialogControls.Control n = c.DialogControl;
                if (n.SupportsGrid)
                {
                    n.ColWidth = c.Width;
                }
            }
        }

        /// <summary>
        /// A row picked in the grid moves the record cursor unless noRefresh is set.
        /// </summary>
        private void Grid_RowChange(long Row)
        {
            if (!noRefresh)
            {
                Dialog.Record.MoveTo(Row);
            }
        }

        /// <summary>
        /// Moves the grid to the record's index only when they differ, then redraws just the
        /// current row.
        /// </summary>
        public void Refresh()
        {
            if (Grid.Row != Dialog.Record.Index)
            {
                noRefresh = true;
                Grid.Row = Dialog.Record.Index;
                noRefresh = false;
            }

            Grid.RefreshRow();
        }

        public void RefreshAll()
        {
            // noRefresh stays set across the whole redraw and the repositioning, so RowChanging
            // raised during either one is ignored.
            noRefresh = true;
            Grid.RefreshAll();
            if (Grid.Row != Dialog.Record.Index)
            {
                Grid.Row = Dialog.Record.Index;
            }

            noRefresh = false;
        }

        /// <summary>
        /// Opens a read bracket: the current record index is saved before the grid requests rows.
        /// </summary>
        private void Grid_BeginReadData()
        {
            oldRow = Dialog.Record.Index;
        }

        /// <summary>
        /// Restores the cursor with a full MoveTo only if reading moved it. For example, with the
        /// record at 5, reading rows 0 to 9 leaves it at 9, and this moves it back to 5.
        /// </summary>
        private void Grid_EndReadData()
        {
            if (oldRow != Dialog.Record.Index)
            {
                Dialog.Record.MoveTo(oldRow);
            }
        }

        private void Grid_ReadData(long Row, GridColumns Columns)
        {
            // The cursor moves with MoveSilentTo rather than MoveTo, and each column then takes
            // its control's GridValue for that row.
            Dialog.Record.MoveSilentTo(Row);
            foreach (GridColumn n in Columns)
            {
                DialogControls.Control c = n.DialogControl;
                n.Value = c.GridValue;
            }
        }

        /// <summary>
        /// Joins one key condition per selected row with OR. Numeric keys are unquoted, and text
        /// keys are quoted with embedded single quotes doubled. For key column ID and keys 3 and 7,
        /// the string builds as " OR ID=3 OR ID=7" and is returned as "ID=3 OR ID=7". No selection
        /// gives "".
        /// </summary>
        public string BookmarkFilter
        {
            get
            {
                string result;
                string filter = "";
                var keyColumn = Dialog.Record.KeyColumnName;
                foreach (object itemKey in Grid.SelectedRows.Keys)
                {
                    long currentRow = Conversions.ToLong(itemKey);
                    if (Dialog.Record.NumericKeyColumn)
                    {
                        filter = filter + " OR " + keyColumn + "=" + Dialog.Record.Key(currentRow);
                    }
                    else
                    {
                        filter = filter + " OR " + keyColumn + "='" + Strings.Replace(Conversions.ToString(Dialog.Record.Key(currentRow)), "'", "''") + "'";
                    }
                }

                // A CompareString result above zero against "" holds for any non-empty string.
                if (Operators.CompareString(filter, "", false) > 0)
                {
                    // Mid is 1-based, so starting at 5 drops the leading four characters " OR ".
                    filter = Strings.Mid(filter, 5);
                }

                result = filter;
                return result;
            }
        }

        /// <summary>
        /// Returns the key value of each selected row, in SelectedRows key order, or an empty list
        /// when nothing is selected. Dictionary keys are row numbers, converted to long before the
        /// lookup.
        /// </summary>
        public ArrayList BookmarkKeys
        {
            get
            {
                ArrayList result;
                var listKeys = new ArrayList();
                listKeys.Clear();
                foreach (object itemKey in Grid.SelectedRows.Keys)
                {
                    long key = Conversions.ToLong(itemKey);
                    listKeys.Add(Dialog.Record.Key(key));
                }

                result = listKeys;
                return result;
            }
        }

        public DialogGrid()
        {
        }

        /// <summary>
        /// Detaches all seven handlers that Init attaches, and does nothing when Grid is null.
        /// </summary>
        internal void RemoveEventHandlers()
        {
            if (Grid is not null)
            {
                Grid.BeginReadData -= new GridControl.Grid.BeginReadDataEventHandler(Grid_BeginReadData);
                Grid.EndReadData -= new GridControl.Grid.EndReadDataEventHandler(Grid_EndReadData);
                Grid.ReadData -= new GridControl.Grid.ReadDataEventHandler(Grid_ReadData);
                Grid.RowChanging -= new GridControl.Grid.RowChangingEventHandler(Grid_RowChange);
                Grid.ColumnWidthChanged -= new GridControl.Grid.ColumnWidthChangedEventHandler(Grid_ColumnWidthChanged);
                Grid.HeaderClicked -= new GridControl.Grid.HeaderClickedEventHandler(Grid_HeaderClicked);
                Grid.ControlsShowed -= new GridControl.Grid.ControlsShowedEventHandler(Grid_ControlsShowed);
            }
        }
    }
}
