/*
 * Option set merge flags; eMERGE_KEEP_LOCK shares 0 with eMERGE_KEEP_DEFAULT, so both are the
 * absence of their bits.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUOptionSetMergeFlag : int
    {
        eMERGE_KEEP_DEFAULT = 0,
        eMERGE_UPDATE_DEFAULT = 1,
        eMERGE_COPY_DEFAULT = 2,
        eMERGE_KEEP_LOCK = 0,
        eMERGE_COPY_LOCK = 4,
        eMERGE_APPLY_DEST_UNLOCKED = 8,
        eMERGE_APPLY_SRC_LOCKED = 16,
        /// <summary>
        /// 6 is eMERGE_COPY_DEFAULT (2) | eMERGE_COPY_LOCK (4).
        /// </summary>
        eMERGE_COPY = 6,
    }
}
