using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Map.IM.Map.PromptResults
{
    /// <summary>
    /// This enumeration identifies the status of a map related prompt.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float")]
    [SuppressMessage("Microsoft.Design", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum MapPromptStatus
    {
        /// <summary>
        /// The prompt returned a keyword value.  The result is indeterminate.
        /// </summary>
        Keyword = -5005,
        /// <summary>
        /// The prompt was canceled.
        /// </summary>
        Cancel = -5002,
        /// <summary>
        /// The prompt failed.
        /// </summary>
        Error = -5001,
        /// <summary>
        /// The prompt status is pending.
        /// </summary>
        None = 5000,
        /// <summary>
        /// The prompt is allowing an optional mouse pick selection.  This is
        /// used in processing input ahead of the receipt of the mouse input.
        /// </summary>
        Modeless = 5027,
        /// <summary>
        /// The prompt is not one of the Ads prompt types.  Custom input
        /// such as when database queries are allowed during a prompt to
        /// determine the status of prompt.  
        /// </summary>
        Other = 5028,
        /// <summary>
        /// The prompt succeeded.  A valid value is returned.
        /// </summary>
        OK = 5100,
        /// <summary>
        /// Another command is busy so the command cannot be started.
        /// </summary>
        Blocked = -5009,
        /// <summary>
        /// Attempt to use a program that is not running.
        /// </summary>
        ArxNotLoaded = -5010,
        /// <summary>
        /// There is not a current document.
        /// </summary>
        NoDocument = int.MaxValue - 1,
        /// <summary>
        /// The status value has not been defined.
        /// </summary>
        Undefined = int.MaxValue

    }
}
