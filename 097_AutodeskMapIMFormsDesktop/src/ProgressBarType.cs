/*
 * Four progress bar styles; ContinuousProgressBar, declared first, is the zero default.
 */
namespace Autodesk.Map.IM.Forms.Desktop
{
    public enum ProgressBarType
    {
        ContinuousProgressBar,
        ProgressBar,
        ProgressBarWithText,
        ProgressBarWithPercent,
    }
}
