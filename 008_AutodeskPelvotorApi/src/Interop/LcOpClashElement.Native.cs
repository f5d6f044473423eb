using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The two custom highlight colours that every clash element shares, members of LcOpClashElement
  /// that no file holds.
  /// </summary>
  public partial class LcOpClashElement
  {
    private static unsafe Autodesk.Pelvotor.Api.Color GetCustomHighlightColorObject1()
    {
      return Autodesk.Pelvotor.Api.Color.InternalCreator((IntPtr)NativeFunctions.LcOpClashElement_GetCustomHighlightColor(1), NativeHandleOwnership.eEXTERNAL, null);
    }

    private static unsafe Autodesk.Pelvotor.Api.Color GetCustomHighlightColorObject2()
    {
      return Autodesk.Pelvotor.Api.Color.InternalCreator((IntPtr)NativeFunctions.LcOpClashElement_GetCustomHighlightColor(2), NativeHandleOwnership.eEXTERNAL, null);
    }
  }
}
