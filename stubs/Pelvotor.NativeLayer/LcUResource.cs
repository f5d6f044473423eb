// Stands in for the 3D-model host's native resource layer (install folders, localised strings).
// The host's folders and string tables cannot be had: the folders are the running program's,
// and no string is found.
public unsafe partial struct LcUResource
{
    public enum SearchDir
    {
    }

    private static bool s_initialised;

    public static void impl_Initialise() { s_initialised = true; }

    public static void impl_Terminate() { s_initialised = false; }

    public static bool impl_IsInitialised() { return s_initialised; }

    public static char* impl_GetInstallDir() { return Pin(System.AppDomain.CurrentDomain.BaseDirectory); }

    public static char* impl_GetAppDir() { return Pin(System.AppDomain.CurrentDomain.BaseDirectory); }

    public static char* impl_GetDataSearchDir(SearchDir which) { return Pin(System.AppDomain.CurrentDomain.BaseDirectory); }

    /// <summary>Returns null: the host's string tables are not there.</summary>
    public static char* impl_FindString(string id) { return null; }

    public static void InternalDelete(LcUResource* obj) { }

    public static void global__op_delete(LcUResource* obj, int flags) { }

    private static char* Pin(string s)
    {
        return (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(s);
    }
}
