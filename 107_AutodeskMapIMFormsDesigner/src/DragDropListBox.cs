/*
 * Designer half of a user control that hosts one list view shown as a single headerless column,
 * with full-row selection and ascending sort. The constructor runs InitializeComponent, which
 * creates that list view through the ctl_ListView setter. The setter attaches the double-click,
 * drag-enter and item-drag handlers from DragDropListBox_Methods.cs, so the item methods there can
 * rely on the list view already existing.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
    [DesignerGenerated()]
    internal partial class DragDropListBox : UserControl
    {
        private System.ComponentModel.IContainer components;

        public DragDropListBox()
        {
            base.Resize += new EventHandler(DragDropListBox_Resize);
            // Creates ctl_ListView through its property setter, and that assignment is what wires
            // the three list view handlers.
            InitializeComponent();
        }

        //UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on the explicit Dispose path, not from the
            // finalizer, before the base class disposes the controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.  
        // Do not modify it using the code editor.
        internal virtual ListView ctl_ListView
        {
            get
            {
                return _ctl_ListView;
            }

            // Synchronized locks on this instance, so two concurrent assignments cannot interleave
            // their detach and attach steps.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Each handler delegate is built once so the same instance is removed from the old
                // list view and added to the new one; replacing the list view moves the
                // subscriptions instead of doubling them, and assigning null only detaches them.
                EventHandler value_DoubleClick = ctl_ListView_DoubleClick;
                DragEventHandler value_DragEnter = ctl_ListView_DragEnter;
                ItemDragEventHandler value_ItemDrag = ctl_ListView_ItemDrag;
                if (_ctl_ListView != null)
                {
                    _ctl_ListView.DoubleClick -= value_DoubleClick;
                    _ctl_ListView.DragEnter -= value_DragEnter;
                    _ctl_ListView.ItemDrag -= value_ItemDrag;
                }

                _ctl_ListView = value;
                if (_ctl_ListView != null)
                {
                    _ctl_ListView.DoubleClick += value_DoubleClick;
                    _ctl_ListView.DragEnter += value_DragEnter;
                    _ctl_ListView.ItemDrag += value_ItemDrag;
                }
            }
        }

        internal virtual ColumnHeader ColumnHeader1
        {
            get
            {
                return _ColumnHeader1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ColumnHeader1 = value;
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DragDropListBox));
            this.ctl_ListView = new System.Windows.Forms.ListView();
            this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // ctl_ListView
            // 
            this.ctl_ListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctl_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ColumnHeader1 });
            resources.ApplyResources(this.ctl_ListView, "ctl_ListView");
            this.ctl_ListView.FullRowSelect = true;
            this.ctl_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ctl_ListView.Name = "ctl_ListView";
            this.ctl_ListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ctl_ListView.UseCompatibleStateImageBehavior = false;
            this.ctl_ListView.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeader1
            // 
            resources.ApplyResources(this.ColumnHeader1, "ColumnHeader1");
            // 
            // DragDropListBox
            // 
            this.Controls.Add(this.ctl_ListView);
            this.Name = "DragDropListBox";
            this.ResumeLayout(false);
        }

        private ListView _ctl_ListView;

        private ColumnHeader _ColumnHeader1;
    }
}
