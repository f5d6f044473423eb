using System;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The member of LcOmWin32DataObjectEnum that no file holds: the name of the clipboard format the host registers.
  /// </summary>
  public partial class LcOmWin32DataObjectEnum
  {
    private static unsafe void GetBuiltInFormatString(out string value)
    {
      char* name = NativeMethods.DataObjectBuiltInFormatString();
      value = null == name ? null : new string(name);
    }
  }
}
