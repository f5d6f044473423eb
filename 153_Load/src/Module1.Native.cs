// The drawing engine's native functions stand in stubs/RealDwg.NativeLayer (the engine cannot be
// had); the module's own code calls them unqualified, the load procedure through Module1.
global using static RealDwgNative;

internal partial class Module1
{
    internal static unsafe char* mpolygonDbxPath
    {
        get { return RealDwgNative.mpolygonDbxPath; }
    }

    internal static void acdbPlatformInit()
    {
        RealDwgNative.acdbPlatformInit();
    }

    internal static unsafe bool acrxLoadModule(char* moduleName, bool printIt, bool asCmd)
    {
        return RealDwgNative.acrxLoadModule(moduleName, printIt, asCmd);
    }

    internal static unsafe HostAppServices* acdbHostApplicationServices()
    {
        return RealDwgNative.acdbHostApplicationServices();
    }

    internal static unsafe void setWorkingDatabase(HostAppServices* services, AcDbDatabase* database)
    {
        RealDwgNative.setWorkingDatabase(services, database);
    }

    internal static unsafe Acad.ErrorStatus acdbResolveCurrentXRefs(AcDbDatabase* database, bool useThreadEngine, bool doNewOnly)
    {
        return RealDwgNative.acdbResolveCurrentXRefs(database, useThreadEngine, doNewOnly);
    }

    internal static unsafe void acdbReleaseHostDwg(AcDbDatabase* database)
    {
        RealDwgNative.acdbReleaseHostDwg(database);
    }
}
