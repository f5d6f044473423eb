// Stands in for the 3D-model host's native views, unit preferences, OpenGL viewer info and Win32 redline
// tool: a view has no clip planes to give or take; the unit and display-format preferences are the first of
// each kind; the viewer info is constructed in place and holds nothing; the redline tool is initialised
// between Initialise and Terminate.
public static unsafe partial class NativeFunctions
{
  public static bool wex(LcVwView* view, LcOaClipPlaneSet* planes) { return false; }
  public static bool wev(LcVwView* view, LcOaClipPlaneSet* planes) { return false; }

  public static int tbn() { return 0; }
  public static int tbm() { return 0; }
  public static int tbj() { return 0; }
  public static int tbi() { return 0; }

  public static T* dww<T>(T* memory) where T : unmanaged { return memory; }
}

public static unsafe partial class NativeMethods
{
  static bool s_redlineToolInitialised;

  public static void Api_Interop_LcOmWin32RedlineTool_Initialise() { s_redlineToolInitialised = true; }
  public static void Api_Interop_LcOmWin32RedlineTool_Terminate() { s_redlineToolInitialised = false; }
  public static bool Api_Interop_LcOmWin32RedlineTool_IsInitialised() { return s_redlineToolInitialised; }
}
