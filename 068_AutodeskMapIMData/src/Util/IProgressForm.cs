using System;

namespace Autodesk.Map.IM.Data.Util;

/// <summary>
/// Base class of IProgressForm interface.
/// </summary>
[Obsolete("Use IStatusDisplay instead")]
public interface IProgressForm
{
    /// <summary>
    /// Increase progress bar.
    /// </summary>
    /// <param name="status">Message displayed with ProgressBar instance.</param>
    [Obsolete("Use IStatusDisplay.Status = status; IStatusDisplay.PerformStep(); instead.")]
    void PerformStep(string status);

    /// <summary>
    /// Shows the ProgressBar instance.
    /// </summary>
    void Show();
        
    /// <summary>
    /// Closes the PorgressBar instance.
    /// </summary>
    void Close();

    /// <summary>
    /// Hide the ProgressBar instance;
    /// </summary>
    void Hide();
}
