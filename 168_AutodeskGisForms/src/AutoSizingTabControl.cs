/*
 * A tab control that sets its own height to fit the selected page's contents. It recomputes that
 * height when the selection changes, when a page is added, when a control joins or leaves a page,
 * or when a control on the selected page resizes. Adding a page hooks its events and its
 * children's Resize events, and removing the page unhooks them.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Gis.Forms;

public class AutoSizingTabControl : TabControl
{
    private int tabControlHeight;
    private System.ComponentModel.IContainer components;

    public AutoSizingTabControl()
    {
        InitializeComponent();
        // The height outside the page area, plus the margins and the tab header height, is
        // measured once here.
        tabControlHeight = Height - DisplayRectangle.Height + Margin.Top + Margin.Bottom + ItemSize.Height;
        SetHeightForCurrentTab();
    }

    private void SetHeightForCurrentTab()
    {
        if (SelectedTab != null)
        {
            // The heights of every direct child of the selected page are added up as if the
            // children were stacked: a base of 30, children of 40 and 60 and padding of 6 give
            // 136.
            int num = tabControlHeight;
            foreach (Control control in SelectedTab.Controls)
                num += control.Height;
            Height = num + SelectedTab.Padding.Size.Height;
        }
    }

    private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
        SetHeightForCurrentTab();
    }

    private void AutoSizingTabControl_PageAdded(object sender, ControlEventArgs e)
    {
        var control = e.Control as TabPage;
        control.ControlAdded += ControlAddedToPage;
        control.ControlRemoved += ControlRemovedFromPage;
        foreach (Control child in control.Controls)
            child.Resize += control_Resize;
        SetHeightForCurrentTab();
    }

    private void ControlAddedToPage(object sender, ControlEventArgs e)
    {
        e.Control.Resize += control_Resize;
        SetHeightForCurrentTab();
    }

    private void ControlRemovedFromPage(object sender, ControlEventArgs e)
    {
        e.Control.Resize -= control_Resize;
        SetHeightForCurrentTab();
    }

    private void control_Resize(object sender, EventArgs e)
    {
        if ((sender as Control).Parent == SelectedTab)
            SetHeightForCurrentTab();
    }

    private void AutoSizingTabControl_PageRemoved(object sender, ControlEventArgs e)
    {
        var control = e.Control as TabPage;
        control.ControlAdded -= ControlAddedToPage;
        control.ControlRemoved -= ControlRemovedFromPage;
        foreach (Control child in control.Controls)
            child.Resize -= control_Resize;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.ControlRemoved += new ControlEventHandler(this.AutoSizingTabControl_PageRemoved);
        this.ControlAdded += new ControlEventHandler(this.AutoSizingTabControl_PageAdded);
        this.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
        this.ResumeLayout(false);
    }
}
