using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
  public partial class ClashTestFolder
  {
    /// <summary>
    /// A new, empty folder of clash tests, owned by this wrapper.
    /// </summary>
    public ClashTestFolder() : this(ref NewRecord())
    {
    }

    private static unsafe ref NativeHandleInit NewRecord()
    {
      var init = new NativeHandleInit[1];
      init[0].NativePtr = NativeMethods.ClashTestFolderNew();
      init[0].Ownership = NativeHandleOwnership.eWRAPPER;
      return ref init[0];
    }

    private static readonly System.Collections.Generic.Dictionary<IntPtr, WeakReference> s_wrappers = new System.Collections.Generic.Dictionary<IntPtr, WeakReference>();

    /// <summary>
    /// Wraps a native clash test folder, or gives null for a null pointer. A folder keeps one wrapper
    /// while it is in use, so that the tests' root read twice is the same object, as
    /// DocumentClashTests compares it.
    /// </summary>
    public static new unsafe ClashTestFolder InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (null == handleIn.ToPointer())
      {
        return null;
      }
      lock (s_wrappers)
      {
        WeakReference known;
        ClashTestFolder folder;
        if (s_wrappers.TryGetValue(handleIn, out known) && null != (folder = known.Target as ClashTestFolder) && !folder.IsDisposed)
        {
          return folder;
        }
        var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
        folder = (ClashTestFolder)InternalFactory(ref init);
        s_wrappers[handleIn] = new WeakReference(folder);
        return folder;
      }
    }
  }
}
