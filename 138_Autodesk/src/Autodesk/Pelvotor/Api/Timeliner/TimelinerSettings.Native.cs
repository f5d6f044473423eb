/*
 * Turns a native settings pointer into a TimelinerSettings wrapper: a null pointer gives null, and
 * any other pointer goes, with its ownership and parent, to InternalFactory.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
  /// <summary>
  /// Wraps the timeliner's native settings.
  /// </summary>
  public partial class TimelinerSettings
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static new unsafe TimelinerSettings InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (null == handleIn.ToPointer())
      {
        return null;
      }
      var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
      return (TimelinerSettings)InternalFactory(ref init);
    }
  }
}
