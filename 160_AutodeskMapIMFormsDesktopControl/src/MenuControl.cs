/*
 * Hosts a menu control from the Autodesk.Map.IM.Forms namespace inside a Windows Forms UserControl
 * so it can be placed on a form. The constructor creates the inner control, adds its Desktop
 * control as this control's only child and docks it to fill the whole area. Menu passes straight
 * through to the inner control, and Refresh refreshes the inner control before repainting this
 * one.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Desktop.Controls;

[ToolboxBitmap(typeof(ComboBox), "MenuControl.bmp")]
public class MenuControl : UserControl
{
    [AccessedThroughProperty("mControl")]
    private Autodesk.Map.IM.Forms.MenuControl _mControl;

    private IContainer components;

    /// <summary>
    /// The setter is synchronized on this instance, so concurrent assignments run one at a time;
    /// the getter takes no lock.
    /// </summary>
    private Autodesk.Map.IM.Forms.MenuControl mControl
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

    public MenuControl()
    {
        // The inner control must exist before the Desktop lines below read its Desktop property,
        // so this assignment has to come first.
        mControl = new Autodesk.Map.IM.Forms.MenuControl();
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

    public Autodesk.Map.IM.Forms.MenuControl Control
    {
        get
        {
            Autodesk.Map.IM.Forms.MenuControl result = mControl;
            return result;
        }
    }

    /// <summary>
    /// Hidden from the designer's property grid, so the menu can only be assigned in code.
    /// </summary>
    [Browsable(false)]
    public Menu Menu
    {
        get
        {
            Menu result = mControl.Menu;
            return result;
        }
        set
        {
            mControl.Menu = value;
        }
    }

    /// <summary>
    /// The inner control is refreshed first, then this control is invalidated and redrawn.
    /// </summary>
    public override void Refresh()
    {
        mControl.Refresh();
        base.Refresh();
    }
}
