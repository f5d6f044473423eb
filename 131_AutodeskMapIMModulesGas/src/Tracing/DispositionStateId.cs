/*
 * Disposition state codes for tracing, fixed as explicit integers.
 */
namespace Autodesk.Map.IM.Modules.Gas.Tracing
{
    public enum DispositionStateId
    {
        Unknown = 1,
        IncompleteOrUnfinished = 2,
        AbandonedInPlace = 3,
        Permanent = 4,
        Temporary = 5,
        Proposed = 6,
        Buried = 7,
        InServiceAndBeingUsed = 8,
        PermanentlyRetired = 9,
        Natural = 10,
        Spare = 11,
        /// <summary>
        /// Other and TBD sit at 10000 and 10001, far above the contiguous 1 to 11 range.
        /// </summary>
        Other = 10000,
        TBD = 10001
    }
}
