using System;

namespace Autodesk.Map.IM.Forms.Interaction;

/// <summary>
/// A long task's progress as the web progress page shows it (ApplicationWeb.CreateProgressBar):
/// the page finds the task under its Guid, asks it for its state (StatusCheck), shows Status and
/// Percentage, posts again after UpdateInterval seconds, and sets Cancel when the user cancels.
/// </summary>
public class ProgressBarTask : Autodesk.Map.IM.Data.Util.IStatusDisplay
{
    private readonly string mGuid;

    public event EventHandler StatusCheck;

    /// <summary>
    /// The work itself: raised by <see cref="Run"/>; the handler steps Value up to Max and calls Done.
    /// </summary>
    public event EventHandler Execute;

    private long mMax = 100;
    private long mValue;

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
    public bool Cancel
    {
        get => mCancel;
        set
        {
            mCancel = value;
            if (value)
                Canceled?.Invoke(this, EventArgs.Empty);
        }
    }

    private bool mCancel;

    /// <summary>
    /// Raised when the user cancels on the page (171's progress bar waits there for its worker).
    /// </summary>
    public event EventHandler Canceled;

    /// <summary>
    /// Raised on each post of the progress page, so the task can bring Status and Percentage
    /// up to date.
    /// </summary>
    public void OnStatusCheck()
    {
        Server.RaiseEv(StatusCheck, this, EventArgs.Empty);
    }
    /// <summary>The step count that stands for 100 percent.</summary>
    public long Max
    {
        get => mMax;
        set { mMax = value; Value = mValue; }
    }

    /// <summary>The steps done so far; Percentage follows it.</summary>
    public long Value
    {
        get => mValue;
        set
        {
            mValue = value;
            Percentage = mMax <= 0 ? 0 : (int)Math.Min(100, Math.Max(0, value * 100 / mMax));
        }
    }

    /// <summary>True once the task called Done.</summary>
    public bool IsDone { get; private set; }

    /// <summary>Runs the task: raises Execute.</summary>
    public void Run()
    {
        IsDone = false;
        Execute?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Ends the task: the bar stands full.</summary>
    public void Done()
    {
        IsDone = true;
        Percentage = 100;
    }

    int Autodesk.Map.IM.Data.Util.IStatusDisplay.Minimum { get; set; }

    int Autodesk.Map.IM.Data.Util.IStatusDisplay.Maximum
    {
        get => (int)Max;
        set => Max = value;
    }

    int Autodesk.Map.IM.Data.Util.IStatusDisplay.Value
    {
        get => (int)Value;
        set => Value = value;
    }

    bool Autodesk.Map.IM.Data.Util.IStatusDisplay.CancelRequested => Cancel;

    void Autodesk.Map.IM.Data.Util.IStatusDisplay.PerformStep() => Value = mValue + 1;

    bool Autodesk.Map.IM.Data.Util.IStatusDisplay.IsCancelRequested() => Cancel;

    void Autodesk.Map.IM.Data.Util.IStatusDisplay.RequestCancel() => Cancel = true;

    void Autodesk.Map.IM.Data.Util.IStatusDisplay.ResetCancelRequest() => Cancel = false;
}
