/*
 * Base row control for RuleBasePanel: it holds the data object it stands for in pmDataObject,
 * changes its colors as focus and the mouse move over it, and starts a move drag of that data
 * object. Child controls that subclasses add are wired through ControlAdded. This lets clicks,
 * double-clicks, dragging and hot tracking also work when the pointer is over a child rather than
 * over the row itself. On gaining focus the row registers itself as the parent's SelectedControl.
 * Ordering and moving rows are left to the overridable CompareTo, JumpBeforeItem and
 * JumpBehindItem.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
    internal class RuleBasePanelItem : UserControl, IComparable
    {
        /// <summary>
        /// The object carried by a drag-and-drop move; subclasses expose it as their typed data
        /// property. It is set to null after a completed move, and a null value stops any drag from
        /// starting.
        /// </summary>
        protected object pmDataObject;

        public RuleBasePanelItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// System drag threshold: the pointer must leave a box of this size around the press point
        /// before a drag begins.
        /// </summary>
        private readonly Size mDragSize = SystemInformation.DragSize;
        /// <summary>
        /// Background color assigned from outside, as by the panel's alternating colors; restored
        /// after the highlight, inactive and hot-track colors.
        /// </summary>
        private Color mBackColorOrig = SystemColors.Control;
        /// <summary>
        /// Empty means no press is in progress, so MouseMove will not start a drag.
        /// </summary>
        private Rectangle mDragBoxFromMouseDown = Rectangle.Empty; //mouse down location to start a drag

        /// <summary>
        /// Only the setter is overridden: it records the color as the row's normal color and also
        /// paints both hot-track strips with it. The highlight methods write base.BackColor
        /// directly, so they do not overwrite the recorded color.
        /// </summary>
        public override Color BackColor
        {
            set
            {
                this.mBackColorOrig = value;
                base.BackColor = this.mBackColorOrig;
                this.pnlHotTrackLeft.BackColor = this.mBackColorOrig;
                this.pnlHotTrackRight.BackColor = this.mBackColorOrig;
            }
        }
        /// <summary>
        /// Called by the panel when it regains focus; restores the normal colors.
        /// </summary>
        internal void ClearSelection()
        {
            base.BackColor = this.mBackColorOrig;
            base.ForeColor = SystemColors.ControlText;
        }
        /// <summary>
        /// Called by the panel when it loses focus, so the selected row stays visible in the
        /// inactive colors.
        /// </summary>
        internal void SetInactive()
        {
            base.BackColor = SystemColors.InactiveCaption;
            base.ForeColor = SystemColors.InactiveCaptionText;
        }

        #region events and other GUI things ............

        #region general events
        /// <summary>
        /// Assumes the parent is a RuleBasePanel; selecting this row there raises
        /// SelectedPanelChanged before the highlight is applied.
        /// </summary>
        private void RuleBasePanelItem_Enter(object sender, System.EventArgs e)
        {
            (this.Parent as RuleBasePanel).SelectedControl = this;

            base.BackColor = SystemColors.Highlight;
            base.ForeColor = SystemColors.HighlightText;
        }

        private void RuleBasePanelItem_Leave(object sender, System.EventArgs e)
        {
            base.BackColor = this.mBackColorOrig;
            base.ForeColor = SystemColors.ControlText;
        }
        #endregion

        #region events to take care of the child controls
        /// <summary>
        /// Subclass designer code adds its labels and text boxes after this handler is attached, so
        /// they are wired here. The two hot-track strips are added before it is attached and are
        /// not wired.
        /// </summary>
        private void RuleBasePanelItem_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            Control tmp = e.Control;
            tmp.Click += new System.EventHandler(this.Control_Click);

            //only register the following events if it's no edit field
            // else you get into trouble with direct selection!!
            if (!(tmp is TextBox))
            {
                tmp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RuleBasePanelItem_MouseDown);
                tmp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RuleBasePanelItem_MouseMove);
                tmp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RuleBasePanelItem_MouseUp);
                tmp.DoubleClick += new EventHandler(Control_DoubleClick);         
            }

            tmp.MouseEnter += new System.EventHandler(this.RuleBasePanelItem_MouseEnter);
            tmp.MouseLeave += new System.EventHandler(this.RuleBasePanelItem_MouseLeave);
        }

        /// <summary>
        /// A click on a child focuses the row and is raised as the row's own Click.
        /// </summary>
        private void Control_Click(object sender, System.EventArgs e)
        {
            this.Select();
            this.OnClick(e);
        }

        private void Control_DoubleClick(object sender, System.EventArgs e)
        {
            // raise own double click event
            this.OnDoubleClick(e);
        }
        #endregion

        #region drag and drop
        private void RuleBasePanelItem_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Centres the threshold box on the press point: with a 4 by 4 drag size, a press at
            // (10, 20) gives a box from (8, 18) of size 4 by 4. Coordinates are relative to the
            // control that was pressed.
            this.mDragBoxFromMouseDown = new Rectangle(new Point(e.X - (this.mDragSize.Width /2), e.Y - (this.mDragSize.Height /2)), this.mDragSize);
        }

        private void RuleBasePanelItem_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) //left mouse pressed
            {
                if (this.mDragBoxFromMouseDown != Rectangle.Empty)
                {
                    // The drag starts only once the pointer, with the left button held, has left
                    // the box.
                    if (!this.mDragBoxFromMouseDown.Contains(e.X, e.Y)) //init drag and drop
                    {
                        this.Select();

                        if (this.pmDataObject == null)
                            return;

                        // DoDragDrop blocks until the drop ends and returns the effect the target
                        // accepted.
                        DragDropEffects dropEffect = this.DoDragDrop(this.pmDataObject, DragDropEffects.Move);

                        if (dropEffect == DragDropEffects.Move)
                        {
                            // On an accepted move the row removes itself, which runs the panel's
                            // OnControlRemoved and lays out the remaining rows again.
                            this.Parent.Controls.Remove(this);
                            this.pmDataObject = null;
                        }
                    }
                }
            }
        }

        private void RuleBasePanelItem_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.mDragBoxFromMouseDown = Rectangle.Empty; //mouse up reset the box
        }
        #endregion

        #endregion ......... events and other GUI stuaff

        #region comparing and refreshing
        /// <summary>
        /// Base rows define no order; every comparison says this row comes first. Subclasses
        /// override this for RuleBasePanel's sort.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            return -1;
        }
        #endregion

        #region moving items up and down
        /// <summary>
        /// Called by RuleBasePanel.IncreasePriority with the row above, or with null for the top
        /// row; this base version only shows a not-implemented message.
        /// </summary>
        internal virtual void JumpBeforeItem(RuleBasePanelItem item)
        {
            MessageBox.Show(this, Properties.Resources.NotImplemented, 
                Properties.Resources.NotImplemented, 
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        
        /// <summary>
        /// Called by RuleBasePanel.DecreasePriority with the row below, or with null for the bottom
        /// row; this base version only shows a not-implemented message.
        /// </summary>
        internal virtual void JumpBehindItem(RuleBasePanelItem item)
        {
            MessageBox.Show(this, Properties.Resources.NotImplemented, 
                Properties.Resources.NotImplemented, 
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion


        /// <summary>
        /// Side strips recolored for hot tracking; their normal color follows BackColor.
        /// </summary>
        private Panel pnlHotTrackLeft;
        private Panel pnlHotTrackRight;
        
        #region hot tracking
        private void RuleBasePanelItem_MouseEnter(object sender, System.EventArgs e)
        {
            this.pnlHotTrackLeft.BackColor = SystemColors.HotTrack;
            this.pnlHotTrackRight.BackColor = SystemColors.HotTrack;
        }

        private void RuleBasePanelItem_MouseLeave(object sender, System.EventArgs e)
        {
            this.pnlHotTrackLeft.BackColor = this.mBackColorOrig;
            this.pnlHotTrackRight.BackColor = this.mBackColorOrig;
        }
        #endregion

        private System.ComponentModel.Container components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleBasePanelItem));
            this.pnlHotTrackLeft = new System.Windows.Forms.Panel();
            this.pnlHotTrackRight = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlHotTrackLeft
            // 
            resources.ApplyResources(this.pnlHotTrackLeft, "pnlHotTrackLeft");
            this.pnlHotTrackLeft.Name = "pnlHotTrackLeft";
            // 
            // pnlHotTrackRight
            // 
            resources.ApplyResources(this.pnlHotTrackRight, "pnlHotTrackRight");
            this.pnlHotTrackRight.Name = "pnlHotTrackRight";
            // 
            // RuleBasePanelItem
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlHotTrackLeft);
            this.Controls.Add(this.pnlHotTrackRight);
            this.Name = "RuleBasePanelItem";
            this.Enter += new System.EventHandler(this.RuleBasePanelItem_Enter);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RuleBasePanelItem_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RuleBasePanelItem_MouseMove);
            this.Leave += new System.EventHandler(this.RuleBasePanelItem_Leave);
            this.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.RuleBasePanelItem_ControlAdded);
            this.MouseEnter += new System.EventHandler(this.RuleBasePanelItem_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.RuleBasePanelItem_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RuleBasePanelItem_MouseUp);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
