using System;

namespace Autodesk.Map.IM.Data.Util;

/// <summary>
/// Type of a progress bar.
/// </summary>
[Obsolete("Class moved to Autodesk.Map.IM.Forms.Desktop", true)]
public enum TopobaseProgressBarType
{
    /// <summary>
    /// Continuous progress bar.
    /// </summary>
    ContinuousProgressBar = 0,

    /// <summary>
    /// Progress bar.
    /// </summary>
    ProgressBar = 1,

    /// <summary>
    /// Progress bar with text.
    /// </summary>
    ProgressBarWithText = 2,

    /// <summary>
    /// Progress bar with percent.
    /// </summary>
    ProgressBarWithPercent = 3
}
