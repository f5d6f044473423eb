// Stands in for the 3D-model host's native auto-save: it keeps how often saving has been disabled and saves
// ignored, and whether an auto-save is under way. An auto-save may be asked for while it is not disabled and
// none is under way, and may begin while saves are not ignored.
namespace Autodesk.Pelvotor.Api.Interop
{
  public static unsafe partial class Lowlevel
  {
    static int s_autoSaveDisabled;
    static int s_savesIgnored;
    static bool s_autoSaving;

    public static void Unreferenced(global::LcOpAutoSave* autoSave) { }

    public static bool LcOpAutoSaveStaticRequestAutoSave() { return s_autoSaveDisabled == 0 && !s_autoSaving; }
    public static void LcOpAutoSaveStaticBeginDisableAutoSave() { s_autoSaveDisabled++; }
    public static void LcOpAutoSaveStaticEndDisableAutoSave() { if (s_autoSaveDisabled > 0) s_autoSaveDisabled--; }
    public static void LcOpAutoSaveStaticBeginIgnoreSaves() { s_savesIgnored++; }
    public static void LcOpAutoSaveStaticEndIgnoreSaves() { if (s_savesIgnored > 0) s_savesIgnored--; }

    public static bool LcOpAutoSaveStaticNotifyAutoSaveBegin()
    {
      if (s_savesIgnored > 0 || s_autoSaving)
      {
        return false;
      }
      s_autoSaving = true;
      return true;
    }

    public static void LcOpAutoSaveStaticNotifyAutoSaveComplete(bool successful) { s_autoSaving = false; }
    public static void LcOpAutoSaveStaticNotifyAutoRecoverComplete(bool successful) { s_autoSaving = false; }

    public static void LcOpAutoSaveStaticResetAutoSaveState()
    {
      s_autoSaveDisabled = 0;
      s_savesIgnored = 0;
      s_autoSaving = false;
    }
  }
}
