// Stands in for the 3D-model host's native plug-in database (LcOpDB) and option registry (LcOpRegistry): the
// native layer registers no plug-ins or exchange packages of its own (the managed plug-ins are found through
// Application.Plugins), runs in the first control mode, and loads, saves and applies no global options.
public static unsafe partial class NativeFunctions
{
  public static int LcOpDB_Static_GetNumExchangePackages() { return 0; }
  public static LcOpExchangePackage* LcOpDB_Static_GetExchangePackage(int index) { return null; }
  public static int LcOpDB_Static_GetNumPlugins() { return 0; }
  public static LcOpPlugin* LcOpDB_Static_GetPlugin(int index) { return null; }
  public static int LcOpDB_Static_GetControlMode() { return 0; }
  public static void LcOpDB_Static_ActivateStateWatcherPlugins() { }
  public static void LcOpDB_Static_AppInitialising() { }
  public static void LcOpDB_Static_AppTerminating() { }
  public static void LcOpDB_Static_DeactivateStateWatcherPlugins() { }
  public static void LcOpDB_InternalRelease(LcOpDB* db) { }

  public static void LcOpRegistry_Static_LoadGlobalOptions() { }
  public static void LcOpRegistry_Static_SaveGlobalOptions() { }
  public static void LcOpRegistry_Static_InitApplyGlobalOptions() { }
  public static void LcOpRegistry_InternalRelease(LcOpRegistry* registry) { }
}
