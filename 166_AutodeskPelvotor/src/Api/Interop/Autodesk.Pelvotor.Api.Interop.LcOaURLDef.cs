/*
 * Wraps a native definition that holds a name and an address, both stored as pointers to
 * null-terminated UTF-16 text at the start of the native object. Creation, ownership and teardown
 * follow the same pattern as the other handle wrappers. InternalCreator returns null for a zero
 * pointer, and InternalCleanup deletes, destroys, releases or leaves the native object by
 * ownership before zeroing the handle. GetName and GetURL each run RuntimeChecks, then read a
 * pointer at a fixed position and copy the text into a new managed string.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public unsafe class LcOaURLDef : NativeHandle
  {
    /// <summary>
    /// Queued cleanup of an external handle throws. Owned objects are deleted when queued and
    /// destroyed otherwise, weak references are released or cleaned up, and external objects are
    /// left alone.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !" +
                                            "Api::Interop::" +
                                            "LcOaURLDef should be supressed for eEXTERNAL");
      }

      global::LcOaURLDef* thisPtr = ((global::LcOaURLDef*)NativeHandleImpl.GetHandle(this));
      if (thisPtr != null)
      {
        switch (NativeHandleImpl.GetOwnership(this))
        {
        case NativeHandleOwnership.eEXTERNAL:
          break;
        case NativeHandleOwnership.eOWNED:
          if (queue)
          {
            Internal_ApiNative.NativeCalls.DeleteURLDef(((global::LcOaURLDef*)NativeHandleImpl.GetHandle(this)));
          }
          else
          {
            Internal_ApiNative.NativeCalls.DestroyURLDef(((global::LcOaURLDef*)NativeHandleImpl.GetHandle(this)), 1u);
          }
          break;
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            LcUWeakReferenceHandle* weakRefPtr = ((LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this));
            if (weakRefPtr != null)
            {
              // Cleared first, so no released reference stays stored in the wrapper.
              NativeHandleImpl.SetWeakRef(this, 0);
              Internal_ApiNative.NativeCalls.ReleaseWeakReference(weakRefPtr);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
          break;
        }
      }
         
      // Zeroed in all cases, so a second cleanup finds null and makes no native call.
      IntPtr tmpPtr = new IntPtr(0);
      NativeHandleImpl.SetHandle(this, tmpPtr);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification="By design")]
    protected LcOaURLDef(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification="By design")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOaURLDef newObj = new LcOaURLDef(ref reserved);
      NativeHandleOwnership tmpOwner = NativeHandleImpl.GetOwnership(newObj);

      return newObj;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaURLDef
      InternalCreator(IntPtr handleIn,
                      NativeHandleOwnership ownership,
                      NativeHandle parent)
    {
      LcOaURLDef newObj;
      global::LcOaURLDef* nativePtr = ((global::LcOaURLDef*)handleIn.ToPointer());
      // A zero pointer returns null rather than a wrapper.
      if (nativePtr == null) return null;
      
      NativeHandleInit init;
      init.NativePtr = ((void*)nativePtr);
      init.Ownership = ownership;
      init.Source    = parent;
      newObj = new LcOaURLDef(ref init);
      NativeHandleOwnership tmpOwner = NativeHandleImpl.GetOwnership(newObj);

      return newObj;
    }
    
    /// <summary>
    /// Skips RuntimeChecks and gives a null pointer after cleanup.
    /// </summary>
    internal unsafe global::LcOaURLDef*
      GetNativePtr()
    {
      global::LcOaURLDef* thisPtr = ((global::LcOaURLDef*)NativeHandleImpl.GetHandle(this));
            return thisPtr;
    }

    /// <summary>
    /// Always false for this type.
    /// </summary>
    public unsafe override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
       
        return false;
      }
    }
    
    /// <summary>
    /// The name pointer is the first pointer-sized field. Its text is copied, so the returned
    /// string stays valid after this object is cleaned up.
    /// </summary>
    public unsafe string GetName()
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      return new string(((char*)(*((IntPtr*)((global::LcOaURLDef*)thisPtr)))));
    }

    public unsafe string GetURL()
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      // The address pointer sits one pointer width in, after the name pointer; the string is copied
      // up to its terminating null character.
      return new string(((char*)(*((IntPtr*)((byte*)((global::LcOaURLDef*)thisPtr) + IntPtr.Size)))));
    }
  }
}
