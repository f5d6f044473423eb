using System;

namespace Autodesk.Map.IM.Forms.Interaction;

/// <summary>
/// A long task's progress as the web progress page shows it (ApplicationWeb.CreateProgressBar):
/// the page finds the task under its Guid, asks it for its state (StatusCheck), shows Status and
/// Percentage, posts again after UpdateInterval seconds, and sets Cancel when the user cancels.
/// </summary>
public class ProgressBarTask
{
    private readonly string mGuid;

    public event EventHandler StatusCheck;

    public ProgressBarTask()
    {
        mGuid = Server.AddEvent(this);
    }

    /// <summary>
    /// The key under which the progress page finds this task (its EventGuid).
    /// </summary>
    public string Guid => mGuid;

    public string Status { get; set; } = "";

    /// <summary>
    /// 0 to 100; the page draws 4 pixels a percent.
    /// </summary>
    public int Percentage { get; set; }

    /// <summary>
    /// Seconds between two posts of the progress page.
    /// </summary>
    public int UpdateInterval { get; set; } = 1;

    public bool ShowCancelButton { get; set; } = true;

    /// <summary>
    /// Set when the user cancels on the page; the task reads it and stops.
    /// </summary>
    public bool Cancel { get; set; }

    /// <summary>
    /// Raised on each post of the progress page, so the task can bring Status and Percentage
    /// up to date.
    /// </summary>
    public void OnStatusCheck()
    {
        Server.RaiseEv(StatusCheck, this, EventArgs.Empty);
    }
}
