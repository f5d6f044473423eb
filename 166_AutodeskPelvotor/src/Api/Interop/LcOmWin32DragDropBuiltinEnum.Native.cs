using System;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The member of LcOmWin32DragDropBuiltinEnum that no file holds: the name of the clipboard format the host registers.
  /// </summary>
  public partial class LcOmWin32DragDropBuiltinEnum
  {
    private static unsafe void GetFormatString(out string value)
    {
      char* name = NativeMethods.DragDropBuiltinFormatString();
      value = null == name ? null : new string(name);
    }
  }
}
