// Stands in for the 3D-model host's error log (LcUError). The host cannot be had: messages logged
// or posted to it go nowhere.
public unsafe partial struct LcUError
{
    public static void LogWideString(char* message) { }

    public static void PostWideString(int severity, char* message) { }
}
