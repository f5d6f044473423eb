/*
 * Wraps a native path-link set, letting managed code test membership, empty the set and add links
 * either in bulk from a path-link vector or one at a time from a model item. Construction through
 * InternalCreator or InternalFactory and teardown through InternalCleanup follow the ownership
 * mode handed in. Owned objects are deleted or destroyed, weak references are released and
 * external pointers are left alone, with the handle zeroed at the end. Each public operation first
 * runs RuntimeChecks on this wrapper and validates its argument. It then passes raw native
 * pointers to the matching native call.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public unsafe class LcOaPathLinkSet : NativeHandle
  {
    /// <summary>
    /// Queued cleanup of an eEXTERNAL handle throws. Owned objects are deleted when queued and
    /// destroyed otherwise, and weak references are released or cleaned up. The handle is zeroed
    /// last.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !" +
                                            "Api::Interop::" +
                                            "LcOaPathLinkSet should be supressed for eEXTERNAL");
      }

      global::LcOaPathLinkSet* thisPtr = ((global::LcOaPathLinkSet*)NativeHandleImpl.GetHandle(this));
      if (thisPtr != null)
      {
        switch (NativeHandleImpl.GetOwnership(this))
        {
        case NativeHandleOwnership.eEXTERNAL:
          break;
        case NativeHandleOwnership.eOWNED:
          if (queue)
          {
            Internal_ApiNative.NativeCalls.DeletePathLinkSet(((global::LcOaPathLinkSet*)NativeHandleImpl.GetHandle(this)));
          }
          else
          {
            Internal_ApiNative.NativeCalls.DestroyPathLinkSet(((global::LcOaPathLinkSet*)NativeHandleImpl.GetHandle(this)), 1u);
          }
          break;
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            LcUWeakReferenceHandle* weakRefPtr = ((LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this));
            if (weakRefPtr != null)
            {
              // Cleared before release, so the wrapper never keeps a pointer to a released
              // reference.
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
         
      // Zeroing the handle in every branch makes a repeated cleanup find null and skip the switch.
      IntPtr tmpPtr = new IntPtr(0);
      NativeHandleImpl.SetHandle(this, tmpPtr);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification="By design")]
    protected LcOaPathLinkSet(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification="By design")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOaPathLinkSet newObj = new LcOaPathLinkSet(ref reserved);
      NativeHandleOwnership tmpOwner = NativeHandleImpl.GetOwnership(newObj);

      return newObj;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaPathLinkSet
      InternalCreator(IntPtr handleIn,
                      NativeHandleOwnership ownership,
                      NativeHandle parent)
    {
      LcOaPathLinkSet newObj;
      global::LcOaPathLinkSet* nativePtr = ((global::LcOaPathLinkSet*)handleIn.ToPointer());
      // A zero pointer gives null instead of a wrapper.
      if (nativePtr == null) return null;
      
      NativeHandleInit init;
      init.NativePtr = ((void*)nativePtr);
      init.Ownership = ownership;
      init.Source    = parent;
      newObj = new LcOaPathLinkSet(ref init);
      NativeHandleOwnership tmpOwner = NativeHandleImpl.GetOwnership(newObj);

      return newObj;
    }
    
    /// <summary>
    /// Skips RuntimeChecks and returns a null pointer once cleanup has zeroed the handle.
    /// </summary>
    internal unsafe global::LcOaPathLinkSet*
      GetNativePtr()
    {
      global::LcOaPathLinkSet* thisPtr = ((global::LcOaPathLinkSet*)NativeHandleImpl.GetHandle(this));
            return thisPtr;
    }
    
    public unsafe override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
       
        return false;
      }
    }

    /// <summary>
    /// The link's own handle is not passed on. Instead, the pointer stored four bytes into the
    /// link's native object is read and handed to the native membership test.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Contains(ModelItem link)
    {
      NativeHandleImpl.RuntimeChecks(this,true);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)link)
      {
        throw new ArgumentNullException("link", "Argument 'link' is null");
      }
      else if (((null != (NativeHandle)link)) && (link.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'link' has been Disposed",
                          "link");
      }
      LcOaPathLink* pathLinkPtr = ((LcOaPathLink*)(*((IntPtr*)((byte*)((void*)NativeHandleImpl.GetHandle(link)) + 4))));
      bool contains;
        // The native byte result maps to bool: 0 gives false, and any other value, such as 1 or
        // 255, gives true.
        byte nativeContains = Internal_ApiNative.NativeCalls.PathLinkSetContains((((global::LcOaPathLinkSet*)thisPtr)), ((LcOaPathLink*)pathLinkPtr));
        int containsValue;
        if (0 == nativeContains)
        {
          containsValue = 0;
        }
        else
        {
          containsValue = 1;
        }
              contains = 0 != containsValue;
      return contains;
    }

    /// <summary>
    /// Empties the set in native code, with KeepAlive holding the wrapper until the call returns.
    /// </summary>
    public unsafe void Clear()
    {
      NativeHandleImpl.RuntimeChecks(this,false);
              Internal_ApiNative.NativeCalls.PathLinkSetClear(((global::LcOaPathLinkSet*)NativeHandleImpl.GetHandle(this)));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Adds the links held in the vector through one native call. A null or disposed vector throws
    /// before native code is reached.
    /// </summary>
    public unsafe void Add(LcOaPathLinkVector links)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)links)
      {
        throw new ArgumentNullException("links", "Argument 'links' is null");
      }
      else if (((null != (NativeHandle)links)) && (links.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'links' has been Disposed",
                          "links");
      }
      global::LcOaPathLinkVector* linksPtr = ((global::LcOaPathLinkVector*)NativeHandleImpl.GetHandle(links));
              Internal_ApiNative.NativeCalls.PathLinkSetAdd((((global::LcOaPathLinkSet*)thisPtr)), ((global::LcOaPathLinkVector*)linksPtr));
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads the pointer four bytes into the link's native handle and passes it to the same native
    /// add that the vector overload uses. A null or disposed link throws first.
    /// </summary>
    public unsafe void Add(ModelItem link)
    {
      NativeHandleImpl.RuntimeChecks(this,false);
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      if (null == (NativeHandle)link)
      {
        throw new ArgumentNullException("link", "Argument 'link' is null");
      }
      else if (((null != (NativeHandle)link)) && (link.IsDisposed))
      {
        throw new ArgumentException(
                          "Argument 'link' has been Disposed",
                          "link");
      }
      LcOaPathLinkHandle* linkPtr = ((LcOaPathLinkHandle*)NativeHandleImpl.GetHandle(link));
              Internal_ApiNative.NativeCalls.PathLinkSetAdd((((global::LcOaPathLinkSet*)thisPtr)), ((global::LcOaPathLinkVector*)(*((IntPtr*)((byte*)((LcOaPathLinkHandle*)linkPtr) + 4)))));
      GC.KeepAlive(this);
    }
  }
}
