using Autodesk.Map.IM.Tools.Localization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    /// <summary>
    /// Different result types that might occur when a connect/load operation has been terminated.
    /// </summary>
    public enum TaskResult
    {
        /// <summary>
        /// Values are explicit; keep them stable when adding members.
        /// </summary>
        [LRKeyDescription("Succeed")]
        Success = 0,

        [LRKeyDescription("Failed")]
        Failed = 1,

        [LRKeyDescription("SucceedWithWarning")]
        SucceedWithWarning = 2,

        /// <summary>
        /// Cancelled is separate from Failed, so a stop by the user is not reported as an error.
        /// </summary>
        [LRKeyDescription("Cancelled")]
        Cancelled = 3,
    }
}
