// Stands in for the 3D-model host's native export plug-ins: no native exporter is loaded, so none can export
// or show a dialog, an export answers 'unimplemented' (the fifth status), and a context button is a normal one.
public static unsafe partial class NativeFunctions
{
  public static bool ExportPluginResource_CanExport(LcOpExportPlugin* plugin, uint reason, LcOpState* state) { return false; }
  public static bool ExportPluginResource_Dialog(LcOpExportPlugin* plugin, uint reason, LcOpState* state) { return false; }
  public static int ExportPluginResource_Export(LcOpExportPlugin* plugin, uint reason, LcOpState* state, LcOpProgress* progress, void* data) { return 4; }
  public static void ExportPluginResource_BeginContext(LcOpExportPlugin* plugin, LcOpState* state) { }
  public static int ExportPluginResource_GetContextState(LcOpExportPlugin* plugin, LcOpState* state) { return 0; }
  public static void ExportPluginResource_EndContext(LcOpExportPlugin* plugin, LcOpState* state) { }
}
