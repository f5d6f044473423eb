// Stands in for the 3D-model host's native file information (the file-info element, a document's file info and
// its sheets): no file is loaded, so the element holds no file info, a file info has no current sheet and no
// extended properties, and a sheet keeps the id it is given and is converted and loaded as soon as it exists.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static unsafe partial class NativeMethods
{
  static readonly Dictionary<IntPtr, IntPtr> s_sheetIds = new Dictionary<IntPtr, IntPtr>();

  public static void* LcOpFileInfoElement_create() { return null; }
  public static LcUString* LcOpFileInfoElement_getClass() { return null; }
  public static void* LcOpFileInfoElement_edit(LcOpFileInfoElement* element) { return null; }
  public static void* LcOpFileInfoElement_get(LcOpFileInfoElement* element) { return null; }
  public static bool LcOpFileInfoElement_Can_Add_Type(int type) { return false; }
  public static void* LcOpFileInfoElement_getProxyInfo() { return null; }

  public static char* file_info_get_current_sheet_key(LcOpFileInfo* info) { return null; }
  public static void* file_info_get_current_sheet(LcOpFileInfo* info) { return null; }
  public static void* file_info_extended_properties(LcOpFileInfo* info) { return null; }
  public static LcUGuid* file_info_get_source_guid(LcOpFileInfo* info) { return null; }
  public static LcUGuid* file_info_get_version_guid(LcOpFileInfo* info) { return null; }

  public static void sheet_set_key(LcOpSheetInfo* sheet, string key)
  {
    if (s_sheetIds.TryGetValue((IntPtr)sheet, out var old))
    {
      Marshal.FreeHGlobal(old);
    }
    s_sheetIds[(IntPtr)sheet] = Marshal.StringToHGlobalUni(key);
  }

  public static char* sheet_get_key(LcOpSheetInfo* sheet)
  {
    return s_sheetIds.TryGetValue((IntPtr)sheet, out var key) ? (char*)key : null;
  }

  public static int sheet_get_type(LcOpSheetInfo* sheet) { return 0; }
  public static void* sheet_extended_properties(LcOpSheetInfo* sheet) { return null; }
  public static char* sheet_get_image_name(LcOpSheetInfo* sheet) { return null; }
  public static bool sheet_is_loaded(LcOpSheetInfo* sheet) { return true; }
  public static LcUGuid* sheet_get_source_guid(LcOpSheetInfo* sheet) { return null; }
  public static bool sheet_have_model_item(LcOpSheetInfo* sheet, void* item, LcOpKernel* kernel) { return false; }
  public static bool CheckIsConvertedForLoadInterop(LcOpSheetInfo* sheet, LcOpKernel* kernel) { return true; }
  public static bool CheckIsConvertedForSearchInterop(LcOpSheetInfo* sheet, LcOpKernel* kernel) { return true; }
}
