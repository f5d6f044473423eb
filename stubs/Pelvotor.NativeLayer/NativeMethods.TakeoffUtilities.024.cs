// Stands in for the host's take-off table and model-refresh utilities behind part 024's
// LcTkTableUtility and LcTkModelRefreshStatusUtility. The host's take-off database cannot be had:
// no table has a reference column or a formula parent. A model-refresh status is a set of flags
// (changed 1, deleted 2, overridden 4, error 8); the combining functions set, clear and join those
// flags as their names say.
public unsafe partial struct LcTkTableEnumeration
{
    public enum LcTkTableName
    {
        CTNone = -1
    }
}

public unsafe partial struct LcTkModelRefreshStatus
{
    public enum Status
    {
        None = 0,
        Changed = 1,
        Deleted = 2,
        Overridden = 4,
        Error = 8
    }
}

public static unsafe partial class Module1
{
    public static char* cak(LcTkTableEnumeration.LcTkTableName parent, LcTkTableEnumeration.LcTkTableName child) { return s_noName; }
    public static LcTkTableEnumeration.LcTkTableName caj(LcTkTableEnumeration.LcTkTableName table) { return LcTkTableEnumeration.LcTkTableName.CTNone; }
}

public static unsafe partial class NativeMethods
{
    public static LcTkModelRefreshStatus.Status TkModelRefreshStatusCombineOverridden(LcTkModelRefreshStatus.Status current, bool overridden)
    {
        return overridden ? current | LcTkModelRefreshStatus.Status.Overridden : current & ~LcTkModelRefreshStatus.Status.Overridden;
    }

    public static LcTkModelRefreshStatus.Status TkModelRefreshStatusCombineError(LcTkModelRefreshStatus.Status current, bool error)
    {
        return error ? current | LcTkModelRefreshStatus.Status.Error : current & ~LcTkModelRefreshStatus.Status.Error;
    }

    public static LcTkModelRefreshStatus.Status TkModelRefreshStatusCombineChangedOrDeleted(LcTkModelRefreshStatus.Status current, LcTkModelRefreshStatus.Status changedOrDeleted)
    {
        const LcTkModelRefreshStatus.Status changedOrDeletedFlags = LcTkModelRefreshStatus.Status.Changed | LcTkModelRefreshStatus.Status.Deleted;
        return (current & ~changedOrDeletedFlags) | (changedOrDeleted & changedOrDeletedFlags);
    }

    public static LcTkModelRefreshStatus.Status TkModelRefreshStatusSum(LcTkModelRefreshStatus.Status first, LcTkModelRefreshStatus.Status second)
    {
        return first | second;
    }
}
