/*
 * Wraps native font metrics in a managed handle whose release always goes through reference
 * counting. InternalCleanup drops weak references and leaves externally owned objects alone. For
 * wrapper or ref-counted ownership it unrefs the native object on both the queued and the direct
 * path, and it never deletes it outright. It then zeroes the handle. IsReadOnly comes from the
 * ownership check and is not fixed. InternalCreator wraps a raw pointer through InternalFactory,
 * and GetNativePtr turns the stored handle back into the native metrics type.
 */
namespace Autodesk.Pelvotor.Api
{
  using System;

  /// <summary>
  /// This class contains information about the metrics of a text font.
  /// </summary>
  public partial class TextFontMetrics : NativeHandle
  {
    #region Internal Members

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
    {
    // A queued cleanup must never reach an externally owned handle. If it does, this throws before
    // native memory is touched.
    if( queue && 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == 
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this) )
        throw new System.InvalidOperationException(
            "Internal error: !Api::TextFontMetrics should be supressed for eEXTERNAL");
      void* ptr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // With a null handle no release is attempted, but the handle is still zeroed below.
      if (null != ptr)
      {
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership own =
          Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
        switch (own)
        {
          // eEXTERNAL and any ownership not listed fall here, and nothing is freed.
          default:
            break;
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE :
          {
            if( queue )
            {
              LcUWeakReferenceHandle *weakref = 
                (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
              if (null != weakref)
              {
                // The stored weak reference is cleared before it is deleted, so the handle never
                // keeps a pointer to freed memory.
                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0 );
                NativeMethods.DeleteWeakReference(weakref);
              }
            }
            else
            {
              Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
          break;
          
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER :
          case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED :
          // Queued cleanup drops one reference. The other path drops one reference as well.
          if( queue )
          {
            void *rcPtr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeMethods.LcOglFontMetrics_unref( (LcOglFontMetrics*)rcPtr  ); 
          }
          else
          {
            // Unlike TextExtents2D and TextFontInfo, a direct cleanup of an eWRAPPER handle unrefs
            // here as well, with no typed delete.
            void *thisPtr = (void*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // One reference is dropped, so other holders of the object stay valid.
            NativeMethods.LcOglFontMetrics_unref( (LcOglFontMetrics*)thisPtr );
            
          }
          break;
        }
      }
      System.IntPtr zero = new System.IntPtr(0);
      // The handle is zeroed after every branch, so a later cleanup finds null and skips the
      // release.
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, zero);
      GC.KeepAlive(this);
    }

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected TextFontMetrics(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Test determining if this object is mutable or not.
    /// </summary>
    /// <returns>True if object disposed or platform ownership indicates read-only use.</returns>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Here the read-only status follows ownership, whereas TextExtents2D and TextFontInfo
        // always report true.
        return InternalIsReadOnlyByOwnership();
      }
    }

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    static public unsafe TextFontMetrics InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOglFontMetrics *ptr = (LcOglFontMetrics*)handleIn.ToPointer();
      // A null native pointer gives a null wrapper.
      if (ptr == null)
        return null;
        
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
      reserved.NativePtr = ptr;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      
      // Creation goes through InternalFactory, and its NativeHandle result is cast back to this
      // type.
      return (TextFontMetrics)InternalFactory(ref reserved);
    }

    /// <exclude />
    internal unsafe global::LcOglFontMetrics *GetNativePtr()
    {
      global::LcOglFontMetrics *ptr;
      System.IntPtr p = 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      // Reinterprets the stored handle as the native metrics type without any check. A zeroed
      // handle yields a null pointer.
      ptr = (global::LcOglFontMetrics*)(void*)p;
      GC.KeepAlive(this);
      return ptr;
    } //  |------->  GetNativePtr

    #endregion
  }

}
