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

    /// <summary>
    /// The host looks for a plugin's file in its language folders; this stand-in has no language
    /// folders and finds the file only where the plugin put it.
    /// </summary>
    public static bool impl_FindLocalisedFile(string dir, string file, char** localised)
    {
        if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(file)) return false;
        string path = System.IO.Path.Combine(dir, file);
        if (!System.IO.File.Exists(path)) return false;
        *localised = Pin(path);
        return true;
    }

    /// <summary>The running program's language: no language folders are there, so every resource is in it.</summary>
    public static bool impl_DetermineLocaleTag(string resourceName, char** tag)
    {
        *tag = Pin(System.Globalization.CultureInfo.CurrentUICulture.Name);
        return true;
    }

    public static void InternalDelete(LcUResource* obj) { }

    public static void global__op_delete(LcUResource* obj, int flags) { }

    private static char* Pin(string s)
    {
        return (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(s);
    }
}
