/*
 * Hosts a toolbar control from the Autodesk.Map.IM.Forms namespace inside a UserControl, created
 * with a false constructor argument. Its Desktop control is added as a child and docked to fill.
 * Toolbar forwards to the inner control but ignores null assignments. Refresh updates the inner
 * control before redrawing this one.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Desktop.Controls;

[ToolboxBitmap(typeof(ComboBox), "ToolBarControl.bmp")]
public class ToolBarControl : UserControl
{
    [AccessedThroughProperty("mControl")]
    private Autodesk.Map.IM.Forms.ToolBarControl _mControl;

    private IContainer components;

    /// <summary>
    /// The setter is synchronized on this instance, so assignments from different threads are
    /// serialized; reads are not locked.
    /// </summary>
    private Autodesk.Map.IM.Forms.ToolBarControl mControl
    {
        get
        {
            return _mControl;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _mControl = value;
        }
    }

    public ToolBarControl()
    {
        // The inner control must exist before its Desktop is read on the next lines.
        mControl = new Autodesk.Map.IM.Forms.ToolBarControl(false);
        InitializeComponent();
        base.Controls.Add(mControl.Desktop);
        mControl.Desktop.Dock = DockStyle.Fill;
    }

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

    public Autodesk.Map.IM.Forms.ToolBarControl Control
    {
        get
        {
            Autodesk.Map.IM.Forms.ToolBarControl result = mControl;
            return result;
        }
    }

    /// <summary>
    /// Hidden from the designer's property grid; assigned in code only.
    /// </summary>
    [Browsable(false)]
    public ToolBar Toolbar
    {
        get
        {
            ToolBar toolbar = mControl.Toolbar;
            return toolbar;
        }
        set
        {
            // Assigning null does nothing, so the inner control keeps whatever toolbar it already
            // held.
            if (value != null)
            {
                mControl.Toolbar = value;
            }
        }
    }

    public override void Refresh()
    {
        // The inner control is refreshed first, then base.Refresh repaints this control.
        mControl.Refresh();
        base.Refresh();
    }
}
