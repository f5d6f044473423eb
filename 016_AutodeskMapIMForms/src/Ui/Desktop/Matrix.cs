/*
 * Lays out a forms-library matrix as a grid of read-only text boxes. An auto-scrolling outer panel
 * holds an inner panel. On ReDraw, the inner panel gets one left-docked panel per column with a
 * 1-pixel silver separator after it, and each column gets its cells' text boxes stacked top-down
 * with a 1-pixel silver label under each. Column panels are cached by 1-based column index, and
 * the owner's text-box-to-cell table marks cells already placed, so a repeat ReDraw resizes
 * existing columns and adds only new cells. Scroll-bar visibility is forced through the Win32
 * ShowScrollBar call, and the row height can be rescaled for high DPI.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.ExceptionDialog;

using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class Matrix : System.Windows.Forms.UserControl, Ui.Interfaces.IControl, Ui.Interfaces.IMatrix
    {
        private Autodesk.Map.IM.Forms.Matrix mOwner;
        private System.Windows.Forms.Panel mPanelOutter;
        private System.Windows.Forms.Panel mPanelInner;
        private Forms.Menu mContextMenu;
        /// <summary>
        /// Maps a 1-based column index to the column panel made for it, so later redraws reuse
        /// panels instead of stacking new ones.
        /// </summary>
        private Hashtable mColumnPanels;
        /// <summary>
        /// Stores the last requested scroll-bar mode. The setter also applies it to the outer panel
        /// right away.
        /// </summary>
        private ScrollBars mScrollBars;

        /// <summary>
        /// Win32 ShowScrollBar. As the ScrollBars setter uses it, wBar 0 is the horizontal bar and
        /// 1 the vertical bar of the given window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowScrollBar", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        internal Matrix(Autodesk.Map.IM.Forms.Matrix owner) : base()
        {
            mContextMenu = new Forms.Menu();
            mColumnPanels = new Hashtable();
            mScrollBars = ScrollBars.Both;

            mOwner = owner;
            // Init must run after the owner is stored and before any ReDraw, because ReDraw and
            // the other members use the panels Init creates.
            Init();
        }

        #region IControl Members

        Control Interfaces.IControl.Owner
        {
            get
            {
                return mOwner;
            }
        }
        #endregion

        #region Utility Routines
        /// <summary>
        /// Builds the two panels. The outer panel fills the control and scrolls. The inner panel is
        /// sized by ReDraw to the whole grid, so the outer panel shows scroll bars when the grid is
        /// larger than the visible area.
        /// </summary>
        private void Init()
        {
            mPanelOutter = new System.Windows.Forms.Panel();
            mPanelInner = new System.Windows.Forms.Panel();

            this.mPanelOutter.AutoScroll = true;
            this.mPanelOutter.BorderStyle = BorderStyle.FixedSingle;
            this.mPanelOutter.Controls.Add(mPanelInner);
            this.mPanelOutter.Dock = DockStyle.Fill;
            this.mPanelOutter.Location = new Point(0, 0);
            this.mPanelOutter.Size = new Size(504, 368);
            this.mPanelOutter.TabIndex = 0;

            this.mPanelInner.Location = new Point(0, 0);
            this.mPanelInner.Size = new Size(320, 280);
            this.mPanelInner.TabIndex = 0;

            this.Controls.Add(mPanelOutter);

            this.Size = new Size(504, 368);
        }
        #endregion

        public BorderStyle BorderStyle
        {
            get
            {
                return mPanelOutter.BorderStyle;
            }
            set
            {
                mPanelOutter.BorderStyle = value;
            }
        }

        /// <summary>
        /// Returns null while the control is in design mode, even when a menu has been stored.
        /// </summary>
        public Forms.Menu ContextMenu
        {
            get
            {
                Forms.Menu functionReturnValue;
                if (!base.DesignMode)
                {
                    functionReturnValue = mContextMenu;
                }
                else
                {
                    functionReturnValue = null;
                }
                return functionReturnValue;
            }
            // The inner panel gets a fresh ContextMenuStrip built from the new menu. Cell text
            // boxes get their strips only when ReDraw first places them, so cells already placed
            // keep the strip built from the earlier menu.
            set
            {
                mContextMenu = value;
                mPanelInner.ContextMenuStrip = mContextMenu.CreateContextMenuStrip();
            }
        }
        #region IMatrix Members

        /// <summary>
        /// Each row takes RowHeight plus 1 pixel for the separator label under it. With RowHeight
        /// 20 and 5 rows, the inner panel and each column are 105 pixels tall. The inner width is
        /// the sum of the column widths plus 1 pixel per separator, so widths 100 and 50 give 152.
        /// </summary>
        public void ReDraw()
        {
            int i;
            int j;
            System.Windows.Forms.Panel columnPanel;
            System.Windows.Forms.Label columnSeperator;
            Autodesk.Map.IM.Forms.MatrixCell cell;
            System.Windows.Forms.TextBox txt;
            System.Windows.Forms.Label lbl;
            int totalcellWidth;


            // This local shadows the control's own Height property. Inside ReDraw, Height means
            // the owner's row height.
            int Height = mOwner.RowHeight;
            // The owner's table maps each text box already placed in the grid to its cell. Cells
            // found in it are skipped, which keeps a repeat ReDraw from adding a cell twice.
            var myHashTable = mOwner.ListTextBoxMatrixColumn();
            totalcellWidth = 0;

            // The outer panel is hidden while controls are added and resized, so the intermediate
            // layouts are not shown. It is made visible again at the end.
            mPanelOutter.Visible = false;
            //Size the Inner Panel
            mPanelInner.Height = mOwner.RowCount * (Height + 1);
            {
                var withBlock = mOwner;
                //Create the Columns
                for (i = 1; i <= withBlock.ColCount; i++)
                {
                    // Column indexes start at 1 and run to ColCount inclusive. They match the keys
                    // used in mColumnPanels and in the owner's indexer and Cell calls.
                    if (mColumnPanels.ContainsKey(i))
                    {
                        columnPanel = (System.Windows.Forms.Panel)mColumnPanels[i];
                    }
                    else
                    {
                        columnPanel = new System.Windows.Forms.Panel();
                        mColumnPanels.Add(i, columnPanel);

                        mPanelInner.Controls.Add(columnPanel);
                        // BringToFront puts the newest left-docked control at the front of the
                        // z-order. WinForms docks that control last, so each new column lands to
                        // the right of the earlier ones, with its separator docked just after it.
                        columnPanel.Dock = DockStyle.Left;
                        columnPanel.BringToFront();

                        // The separator is created only together with a new column panel, so each
                        // column has exactly one separator no matter how often ReDraw runs.
                        columnSeperator = new System.Windows.Forms.Label();
                        mPanelInner.Controls.Add(columnSeperator);
                        columnSeperator.Dock = DockStyle.Left;
                        columnSeperator.BringToFront();
                        columnSeperator.ForeColor = Color.Silver;
                        columnSeperator.BackColor = Color.Silver;
                        columnSeperator.Width = 1;
                    }
                    // The owner's indexer gives the width of column i. It is applied on every
                    // ReDraw, so width changes take effect for cached columns too.
                    columnPanel.Width = withBlock[i];
                    totalcellWidth = totalcellWidth + columnPanel.Width + 1;

                    //Size the column panel
                    columnPanel.Height = mOwner.RowCount * (Height + 1);

                    //Create the Cells
                    for (j = 1; j <= withBlock.RowCount; j++)
                    {
                        // Cell takes the row first and the column second, both 1-based.
                        cell = withBlock.Cell(j, i);
                        
                        if (!myHashTable.ContainsKey(cell.Desktop.TextBox))
                        {
                            txt = cell.Desktop.TextBox;
                            columnPanel.Controls.Add(txt);
                            // Docking to Top and then calling BringToFront stacks each new text
                            // box below those already in the column. Its 1-pixel label is added
                            // right after, so it sits under the text box as a row line.
                            txt.Dock = DockStyle.Top;
                            txt.BringToFront();
                            txt.Multiline = true;
                            // Multiline is set before the height, because a single-line TextBox
                            // sizes its height from its font rather than from the value given.
                            txt.Height = Height;
                            txt.BorderStyle = BorderStyle.None;
                            txt.AcceptsTab = true;
                            // Each cell gets its own ContextMenuStrip built from the current menu
                            // when the cell is first placed.
                            txt.ContextMenuStrip = mContextMenu.CreateContextMenuStrip();
                            myHashTable.Add(txt, cell);

                            lbl = cell.Desktop.Label;
                            columnPanel.Controls.Add(lbl);
                            lbl.Dock = DockStyle.Top;
                            lbl.BringToFront();
                            lbl.Height = 1;
                            lbl.BackColor = Color.Silver;
                        }
                    }
                }
            }
            // The inner width is set after all columns are sized. The outer auto-scroll panel then
            // shows a horizontal scroll bar if the total is wider than the panel.
            mPanelInner.Width = totalcellWidth;
            mPanelOutter.Visible = true;
        }

        public ScrollBars ScrollBars
        {
            get
            {
                return mScrollBars;
            }
            set
            {
                mScrollBars = value;
                // Reading mPanelOutter.Handle creates the panel's window if it does not exist yet.
                // Scroll-bar visibility is then forced per bar, on top of whatever AutoScroll
                // decides.
                switch (value)
                {
                    case ScrollBars.Both:
                        {
                            ShowScrollBar(mPanelOutter.Handle, 0, true);
                            ShowScrollBar(mPanelOutter.Handle, 1, true);
                            break;
                        }

                    case ScrollBars.Horizontal:
                        {
                            ShowScrollBar(mPanelOutter.Handle, 0, true);
                            ShowScrollBar(mPanelOutter.Handle, 1, false);
                            break;
                        }

                    case ScrollBars.Vertical:
                        {
                            ShowScrollBar(mPanelOutter.Handle, 0, false);
                            ShowScrollBar(mPanelOutter.Handle, 1, true);
                            break;
                        }

                    case ScrollBars.None:
                        {
                            ShowScrollBar(mPanelOutter.Handle, 0, false);
                            ShowScrollBar(mPanelOutter.Handle, 1, false);

                            break;
                        }
                }
            }
        }
        #endregion

        #region IMatrixItems Members
        /// <summary>
        /// Reads and writes the outer panel's AutoScroll rather than the user control's own,
        /// because the outer panel is what scrolls the grid.
        /// </summary>
        public override bool AutoScroll
        {
            get
            {
                bool functionReturnValue = mPanelOutter.AutoScroll;
                return functionReturnValue;
            }
            set
            {
                mPanelOutter.AutoScroll = value;
            }
        }
        #endregion

        #region ILayout Members

        /// <summary>
        /// Under high DPI this overwrites the owner's RowHeight with a rescaled value, so later
        /// ReDraw calls use the scaled height. Without high DPI the row height is left unchanged.
        /// </summary>
        protected void ReLayoutUnderHiPPI()
        {
            if (ControlHiPPIHelper.IsHiPPI)
                this.mOwner.RowHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(mOwner.RowHeight);
        }

        /// <summary>
        /// The explicit ILayout implementation delegates to the protected method, so it is
        /// reachable through the interface and by derived classes.
        /// </summary>
        void Autodesk.Map.IM.Forms.Ui.Interfaces.ILayout.ReLayoutUnderHiPPI()
        {
            ReLayoutUnderHiPPI();
        }

        #endregion
    }
}
