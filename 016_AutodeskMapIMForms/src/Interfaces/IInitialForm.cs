/*
 * Contract for the main form: login to an Application, logout, and menu and toolbar refresh. It
 * gives access to its File, Enterprise and Help menus and its main tool strip, and raises Loaded
 * and tool-strip click events.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Interfaces;

public interface IInitialForm
{
    public delegate void LoadedEventHandler(object sender, EventArgs e);

    public delegate void MainToolStripClickEventHandler(object sender, ToolStripItemClickedEventArgs e);

    bool Login(Application Application);
    void LogOut();
    void RefreshMenuAndToolbar();
    ToolStripMenuItem MenuFile { get; }
    ToolStripMenuItem MenuEnterprise { get; }
    ToolStripMenuItem MenuHelp { get; }
    ToolStrip MainToolStrip { get; }
    string Title { get; set; }

    event MainToolStripClickEventHandler MainToolStripClick;
    event LoadedEventHandler Loaded;

    #region Control Members

    /// <summary>
    /// These repeat Control's members so callers on other threads can test InvokeRequired and
    /// marshal work onto the form's thread.
    /// </summary>
    bool InvokeRequired { get; }
    IAsyncResult BeginInvoke(Delegate method);
    object Invoke(Delegate method);
    object Invoke(Delegate method, params object[] args);

    #endregion Control Members
}
