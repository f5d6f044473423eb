/*
 * Hosts a tree view from the Autodesk.Map.IM.Forms namespace inside a UserControl and forwards its
 * NodeClicked and SelectedNodeSet events to this control's own subscribers. Assigning the private
 * mControl property moves both internal subscriptions from the old inner tree to the new one, and
 * the constructor does this before docking the inner Desktop. Unlike the picture combo box
 * wrapper, the forwarded events keep the inner control's sender. SelectedNodeSet, Nodes and
 * CheckBoxes read and write the inner tree directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Desktop.Controls;

[ToolboxBitmap(typeof(ComboBox), "TreeView.bmp")]
public class TreeView : UserControl
{
    private IContainer components;

    [AccessedThroughProperty("mControl")]
    private Autodesk.Map.IM.Forms.TreeView _mControl;

    private TreeNodeEventHandler NodeClickedEvent;

    private EventHandler SelectedNodeSetEvent;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }

    /// <summary>
    /// Both handlers are detached from the previous tree before both are attached to the new one,
    /// so a replaced tree stops raising events here; null on either side skips that step.
    /// </summary>
    private Autodesk.Map.IM.Forms.TreeView mControl
    {
        get
        {
            return _mControl;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // Newly built delegates for the same method and target compare equal to the ones
            // attached earlier, so the -= calls below still remove them.
            TreeNodeEventHandler nodeClickedHandler = mControl_NodeClicked;
            EventHandler selectedNodeSetHandler = mControl_SelectedNodeSet;
            if (_mControl != null)
            {
                _mControl.NodeClicked -= nodeClickedHandler;
                _mControl.SelectedNodeSet -= selectedNodeSetHandler;
            }
            _mControl = value;
            if (_mControl != null)
            {
                _mControl.NodeClicked += nodeClickedHandler;
                _mControl.SelectedNodeSet += selectedNodeSetHandler;
            }
        }
    }

    /// <summary>
    /// Each accessor reads the handler list, builds a combined or reduced copy, and stores it only
    /// if the field is still unchanged; otherwise it loops with the value another thread wrote.
    /// </summary>
    public event TreeNodeEventHandler NodeClicked
    {
        add
        {
            TreeNodeEventHandler treeNodeEventHandler = this.NodeClickedEvent;
            TreeNodeEventHandler oldEvent;
            do
            {
                oldEvent = treeNodeEventHandler;
                TreeNodeEventHandler newEvent = (TreeNodeEventHandler)Delegate.Combine(oldEvent, value);
                treeNodeEventHandler = Interlocked.CompareExchange(ref this.NodeClickedEvent, newEvent, oldEvent);
            }
            while (treeNodeEventHandler != oldEvent);
        }
        remove
        {
            TreeNodeEventHandler treeNodeEventHandler = this.NodeClickedEvent;
            TreeNodeEventHandler oldEvent;
            do
            {
                oldEvent = treeNodeEventHandler;
                // Removing a handler that was never added leaves the list as it is; removing the
                // only handler stores null.
                TreeNodeEventHandler newEvent = (TreeNodeEventHandler)Delegate.Remove(oldEvent, value);
                treeNodeEventHandler = Interlocked.CompareExchange(ref this.NodeClickedEvent, newEvent, oldEvent);
            }
            while (treeNodeEventHandler != oldEvent);
        }
    }

    /// <summary>
    /// This uses the same compare-exchange retry loop as NodeClicked, but over a plain EventHandler
    /// list.
    /// </summary>
    public event EventHandler SelectedNodeSet
    {
        add
        {
            EventHandler eventHandler = this.SelectedNodeSetEvent;
            EventHandler oldEvent;
            do
            {
                oldEvent = eventHandler;
                EventHandler newEvent = (EventHandler)Delegate.Combine(oldEvent, value);
                eventHandler = Interlocked.CompareExchange(ref this.SelectedNodeSetEvent, newEvent, oldEvent);
            }
            while (eventHandler != oldEvent);
        }
        remove
        {
            EventHandler eventHandler = this.SelectedNodeSetEvent;
            EventHandler oldEvent;
            do
            {
                oldEvent = eventHandler;
                EventHandler newEvent = (EventHandler)Delegate.Remove(oldEvent, value);
                eventHandler = Interlocked.CompareExchange(ref this.SelectedNodeSetEvent, newEvent, oldEvent);
            }
            while (eventHandler != oldEvent);
        }
    }

    public TreeView()
    {
        // Assigning through the property subscribes this control to the new tree's events before
        // the tree is shown.
        mControl = new Autodesk.Map.IM.Forms.TreeView();
        InitializeComponent();
        base.Controls.Add(mControl.Desktop);
        mControl.Desktop.Dock = DockStyle.Fill;
    }

    public Autodesk.Map.IM.Forms.TreeView Control
    {
        get
        {
            Autodesk.Map.IM.Forms.TreeView result = mControl;
            return result;
        }
    }

    public TreeNode SelectedNode
    {
        get
        {
            TreeNode selectedNode = mControl.SelectedNode;
            return selectedNode;
        }
        set
        {
            // The value goes straight to the inner tree; any SelectedNodeSet it raises comes back
            // through mControl_SelectedNodeSet.
            mControl.SelectedNode = value;
        }
    }

    public TreeNodes Nodes
    {
        get
        {
            TreeNodes nodes = mControl.Nodes;
            return nodes;
        }
    }

    public bool CheckBoxes
    {
        get
        {
            bool checkBoxes = mControl.CheckBoxes;
            return checkBoxes;
        }
        set
        {
            mControl.CheckBoxes = value;
        }
    }

    public override void Refresh()
    {
        mControl.Refresh();
        base.Refresh();
    }

    /// <summary>
    /// The handler field is copied before the null check, so a concurrent remove cannot clear it in
    /// between. GetObjectValue copies a boxed value type and returns any other object as is, so
    /// listeners get the inner tree's sender rather than this wrapper.
    /// </summary>
    private void mControl_NodeClicked(object sender, TreeNodeEventArgs e)
    {
        TreeNodeEventHandler nodeClickedEvent = this.NodeClickedEvent;
        nodeClickedEvent?.Invoke(RuntimeHelpers.GetObjectValue(sender), e);
    }

    /// <summary>
    /// Forwards the inner tree's SelectedNodeSet to this control's subscribers, using the same
    /// copy-then-invoke pattern and unchanged sender as mControl_NodeClicked.
    /// </summary>
    private void mControl_SelectedNodeSet(object sender, EventArgs e)
    {
        EventHandler selectedNodeSetEvent = this.SelectedNodeSetEvent;
        selectedNodeSetEvent?.Invoke(RuntimeHelpers.GetObjectValue(sender), e);
    }
}
