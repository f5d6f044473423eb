// Stands in for the 3D-model host's native error and start-up layer (LcUSysError) that the
// managed API calls into. The host cannot be had: start-up is recorded, nothing else happens.
public unsafe partial struct LcUSysError
{
    private static bool s_initialised;

    public static void Initialise() { s_initialised = true; }

    public static void Terminate() { s_initialised = false; }

    public static bool IsInitialised() { return s_initialised; }

    public static void Abort() { throw new System.InvalidOperationException("The host aborted."); }

    public static void ForceExit(int exit_code) { System.Environment.Exit(exit_code); }

    public static void ForceCleanExit(int exit_code) { System.Environment.Exit(exit_code); }

    public static int GetTraceFlag() { return 0; }

    public static bool ShouldTrace(int level) { return level <= GetTraceFlag(); }

    public static void Delete(LcUSysError* obj) { }

    public static void delete(LcUSysError* obj) { }
}

// The host's native weak reference record.
public unsafe partial struct LcUWeakReferenceHandle
{
    public static void Delete(LcUWeakReferenceHandle* obj) { }

    public static void InternalDelete(LcUWeakReferenceHandle* obj) { }
}
