// Stands in for the host's native records and functions behind the managed model items, progress,
// groups, nodes and property categories. The host cannot be had: every function does nothing and
// returns the default value (nothing found, no record).
public unsafe partial struct LcOaExGroup
{
}

public unsafe partial struct LcOaGroup
{
}

public static unsafe partial class NativeFunctions
{
    public static void tdg(LcOaGroup* group) { }
    public static void tdh(LcOaNode* node) { }
}

public static unsafe partial class NativeMethods
{
    public static LcOaPropertyVector* PropertyVectorNew() { return default; }
}

public static unsafe partial class NativeMethods
{
    public static bool ProgressIsCanceled(LcOpProgress* progress) { return default; }
    public static char* ProgressGetWorkingFilename(LcOpProgress* progress) { return default; }
    public static void ProgressSetWorkingFilename(LcOpProgress* progress, char* name) { }
}
