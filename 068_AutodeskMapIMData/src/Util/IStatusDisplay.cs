namespace Autodesk.Map.IM.Data.Util;

/// <summary>
/// Interface for a progress display.  The progress display displays the progress of a long running task.
/// </summary>
public interface IStatusDisplay
{
    /// <summary>
    /// Must indicate how often elements on the display are updated.
    /// E.g. every 10 steps a progress bar is updated and is out of date for
    /// the remaining steps till the next update.
    /// </summary>
    int UpdateInterval { get; set; }

    /// <summary>
    /// The minimum step value.
    /// </summary>
    int Minimum { get; set; }

    /// <summary>
    /// The maximum step value.
    /// </summary>
    int Maximum { get; set; }

    /// <summary>
    /// The current step value.
    /// </summary>
    int Value { get; set; }

    /// <summary>
    /// The status message.
    /// </summary>
    string Status { get; set; }

    /// <summary>
    /// Gets a value indicating whether a cancel request was made by a user.
    /// </summary>
    bool CancelRequested { get; }

    /// <summary>
    /// Performs one step in a progress display.  Corresponds directory to the PerformStep.
    /// Should honour the UpdateInterval which should never display updated values if represented by 0.
    /// </summary>
    void PerformStep();

    /// <summary>
    /// Indicates whether a cancel request was made.
    /// </summary>
    /// <returns>True if a cancel request was made; otherwise false.</returns>
    bool IsCancelRequested();

    /// <summary>
    /// Requests a cancel action.
    /// </summary>
    void RequestCancel();

    /// <summary>
    /// Resets the canel request flag.
    /// </summary>
    void ResetCancelRequest();
}
