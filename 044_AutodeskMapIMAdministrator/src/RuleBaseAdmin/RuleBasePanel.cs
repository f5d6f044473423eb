/*
 * Hosts RuleBasePanelItem rows in one vertical column and keeps them ordered, colored and focused.
 * Each added or removed row updates mSortedControlList. PositionControls then sorts that list
 * through the rows' CompareTo, stacks the rows top to bottom with alternating background colors
 * and matching tab order, and gives focus back to the selected row. Selection is shared with the
 * rows: a row's Enter handler writes SelectedControl, which raises SelectedPanelChanged.
 * IncreasePriority and DecreasePriority hand the move to the row's JumpBeforeItem or
 * JumpBehindItem and then lay the rows out again.
 */
using System;
using System.ComponentModel;
using System.Collections; //for ArrayList
using System.Windows.Forms;
using System.Drawing;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
    internal class RuleBasePanel : Panel
    {
        /// <summary>
        /// Carries the newly selected row to SelectedPanelChanged handlers; the row is null when
        /// the selection was cleared because the selected row was removed.
        /// </summary>
        internal class SelectedPanelEventArgs : System.EventArgs
        {
            private RuleBasePanelItem mPanel;

            internal SelectedPanelEventArgs (RuleBasePanelItem aPanel)
            {
                mPanel = aPanel;
            }
            internal RuleBasePanelItem Panel
            {
                get { return mPanel; }
            }
        }
        internal delegate void SelectedPanelChangedHandler(object sender, SelectedPanelEventArgs e);
        internal event SelectedPanelChangedHandler SelectedPanelChanged;

        private void OnSelectedPanelChanged(SelectedPanelEventArgs e)
        {
            if (SelectedPanelChanged != null)
            {
                SelectedPanelChanged(this, e);
            }
        }

        /// <summary>
        /// Set by a row when it gains focus and cleared when the selected row is removed; every set
        /// raises SelectedPanelChanged, even when the value has not changed.
        /// </summary>
        internal RuleBasePanelItem SelectedControl
        {
            get { return mSelectedPanelItem; }
            set
            {
                mSelectedPanelItem = value;
                OnSelectedPanelChanged(new SelectedPanelEventArgs(mSelectedPanelItem));
            }
        }

        private RuleBasePanelItem mSelectedPanelItem;

        /// <summary>
        /// Rows in display order, kept apart from Controls because PositionControls sorts this list
        /// and uses each index for position, color and tab order.
        /// </summary>
        private ArrayList mSortedControlList = new ArrayList();
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Children are expected to be RuleBasePanelItem rows; for any other control the
            // as-cast gives null.
            RuleBasePanelItem panelItem = e.Control as RuleBasePanelItem;

            // Rows span the panel's client width and stretch with it, since the anchor includes
            // both Left and Right.
            panelItem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelItem.Width = this.ClientSize.Width;
            this.mSortedControlList.Add(panelItem);

            base.OnControlAdded(e);
            this.PositionControls();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            RuleBasePanelItem panelItem = e.Control as RuleBasePanelItem;

            // Clearing the selection here keeps SelectedControl from pointing at a row that is no
            // longer in the panel, and raises SelectedPanelChanged with a null row.
            this.mSortedControlList.Remove(panelItem);
            if (panelItem == this.SelectedControl)
                this.SelectedControl = null;

            base.OnControlRemoved(e);
            this.PositionControls();
        }

        /// <summary>
        /// When focus returns to the panel, the remembered row goes back from the inactive colors
        /// to its own background color.
        /// </summary>
        private void RuleBasePanel_Enter(object sender, System.EventArgs e)
        {
            if (this.mSelectedPanelItem != null)
            {
                this.mSelectedPanelItem.ClearSelection();
            }
        }

        /// <summary>
        /// Leaves the remembered row drawn in the inactive-caption colors while focus is elsewhere.
        /// </summary>
        private void RuleBasePanel_Leave(object sender, System.EventArgs e)
        {
            if (this.mSelectedPanelItem != null)
            {
                this.mSelectedPanelItem.SetInactive();
            }
        }

        internal void PositionControls()
        {
            // ArrayList.Sort orders by the rows' own CompareTo, so the order depends on the
            // subclass; the base row returns -1 for every comparison.
            this.mSortedControlList.Sort();

            //loop through the list of controls
            // filling them in 1 row alternating through the colors
            for (int i = 0, count = this.mSortedControlList.Count; i < count; ++i)
            {
                RuleBasePanelItem tmp = this.mSortedControlList[i] as RuleBasePanelItem;

                //color
                if (i % 2 == 1)
                    tmp.BackColor = SystemColors.ControlLightLight;
                else
                    tmp.BackColor = SystemColors.Control;
                tmp.ForeColor = SystemColors.ControlText;

                // Rows are placed back to back with no gap, using each row's own height times its
                // index. AutoScrollPosition.Y is zero or negative, so with rows 40 high and the
                // panel scrolled 30 down, row 2 lands at 80 - 30 = 50.
                int posY = tmp.Height * i;
                posY += this.AutoScrollPosition.Y;
                tmp.Location = new Point(0, posY);

                //tabindex
                tmp.TabIndex = i;
            }

            // Selecting the panel and then the row puts focus back on the selected row after it
            // may have moved.
            if (this.mSelectedPanelItem != null)
            {
                this.Select();
                this.mSelectedPanelItem.Select();
            }
        }

        /// <summary>
        /// Moves a row up: the first row gets JumpBeforeItem(null), and any other row is passed the
        /// row above it. A row not in the panel is ignored.
        /// </summary>
        internal void IncreasePriority(RuleBasePanelItem item)
        {
            int index = this.mSortedControlList.IndexOf(item);
            if (index == -1)
                return;

            if (index == 0)
            {
                item.JumpBeforeItem(null);
            }
            else
            {
                RuleBasePanelItem tmp = this.mSortedControlList[index - 1] as RuleBasePanelItem;
                item.JumpBeforeItem(tmp);
            }

            // The new position comes from re-sorting, not from the list index, so a move shows
            // only if the jump changes what CompareTo compares.
            this.PositionControls();
        }

        /// <summary>
        /// Mirror of IncreasePriority: the last row gets JumpBehindItem(null), and any other row is
        /// passed the row below it.
        /// </summary>
        internal void DecreasePriority(RuleBasePanelItem item)
        {
            int index = this.mSortedControlList.IndexOf(item);
            if (index == -1)
                return;

            if (index == this.mSortedControlList.Count - 1)
            {
                item.JumpBehindItem(null);
            }
            else
            {
                RuleBasePanelItem tmp = this.mSortedControlList[index + 1] as RuleBasePanelItem;
                item.JumpBehindItem(tmp);
            }

            this.PositionControls();
        }

        private Container components;

        public RuleBasePanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Enter += new System.EventHandler(this.RuleBasePanel_Enter);
            this.Leave += new System.EventHandler(this.RuleBasePanel_Leave);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
