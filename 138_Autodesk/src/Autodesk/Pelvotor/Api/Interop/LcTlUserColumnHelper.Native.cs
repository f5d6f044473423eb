namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    /// <summary>
    /// The member of LcTlUserColumnHelper that no file held: its creator from a native pointer, which
    /// Instance calls.
    /// </summary>
    public partial class LcTlUserColumnHelper
    {
      public static unsafe LcTlUserColumnHelper InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
      {
         if (IntPtr.Zero == handleIn)
         {
            return null;
         }
         var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
         return (LcTlUserColumnHelper)InternalFactory(ref init);
      }
    }
}
