/*
 * Contract for a page reached through a tree node of a TreeView. It has lifecycle callbacks for
 * load, first activation, reset, closing, unload and node clicks, plus a desktop control, texts
 * and help settings.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.Interfaces;

public interface IOptionPage
{
    /// <summary>
    /// Each callback has the (sender, args) shape, so it can be attached directly as an event
    /// handler.
    /// </summary>
    void OnLoad(object sender, EventArgs e);
    void OnClosing(object sender, Events.CancelEventArgs e);
    void OnUnload(object sender, Events.CancelEventArgs e);
    void OnActivatedFirstTime(object sender, EventArgs e);
    void OnReset(object sender, EventArgs e);
    void OnTreeNodeClicked(object sender, TreeNodeEventArgs e);
    bool ShowReopenHint { get; }
    System.Windows.Forms.Control Desktop { get; }
    string Text { get; set; }
    string MenuItemText { get; set; }
    TreeNode TreeNode { get; set; }
    TreeView Tree { get; set; }
    string HelpFilename { get; set; }
    string HelpContext { get; set; }
    string HelpUrl { get; set; }
}
