/*
 * Wraps a native property-attribute pointer as a read-only category that exposes a display name
 * and a collection of data properties. Each read runs NativeHandleImpl.RuntimeChecks, fetches the
 * raw handle and calls into NativeMethods. GC.KeepAlive after each handle fetch keeps the wrapper
 * reachable while its raw pointer is in use. Equality and hashing are built from the native
 * attribute rather than from object identity, and InternalCleanup releases the handle according to
 * its recorded ownership before clearing it.
 */
namespace Autodesk.Pelvotor.Api
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  
  using System.ComponentModel;
  

public class InfoPropertyCategory : NativeHandle
{
  /// <summary>
  /// A disposed wrapper hashes to 0. Otherwise the hash is the XOR of the property collection
  /// wrapper's hash and the display name's string hash, so it costs two native calls and one new
  /// collection wrapper.
  /// </summary>
  public override int GetHashCode()
  {
    if (this.IsDisposed)
      return 0;
    int hash = ((NativeHandle) this.GetProperties()).GetHashCode();
    string displayName = this.GetDisplayName();
    hash = hash ^ displayName.GetHashCode();
    GC.KeepAlive((object) this);
    return hash;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]

  protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
  {
    // Queued release is refused for eEXTERNAL handles, which this wrapper does not own. A direct,
    // non-queued call gets past this check, matches no case in the switch, and only clears the
    // handle.
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership((NativeHandle) this))
      throw new InvalidOperationException("Internal error: !Api::InfoPropertyCategory should be supressed for eEXTERNAL");
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
    GC.KeepAlive((object) this);
    
    if (p != (void*) null)
    {
      // For owned or ref-counted handles, queued cleanup defers the release and direct cleanup
      // releases at once. Weak references drop their weak handle. Any other ownership releases
      // nothing.
      switch (NativeHandleImpl.GetOwnership((NativeHandle) this))
      {
        case NativeHandleOwnership.eWRAPPER:
        case NativeHandleOwnership.eREF_COUNTED:
          if (queue)
          {
            void* queuedHandle = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
            GC.KeepAlive((object) this);
            NativeMethods.QueuePropertyAttributeRelease((LcOaExPropertyAttribute*) queuedHandle);
            break;
          }
          void* ownedHandle = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
          GC.KeepAlive((object) this);
          NativeMethods.ReleaseBase((LcOaBase*) ownedHandle);
          break;
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            void* weakReference = (void*) NativeHandleImpl.GetWeakRef((NativeHandle) this);
            if (weakReference != (void*) null)
            {
              // The stored weak reference is zeroed before it is released, so the wrapper never
              // keeps a handle that has already been freed.
              NativeHandleImpl.SetWeakRef((NativeHandle) this, 0L);
              NativeMethods.ReleaseWeakReferenceHandle((LcUWeakReferenceHandle*) weakReference);
              break;
            }
            break;
          }
          NativeHandleImpl.CleanupAnyWeakRef((NativeHandle) this);
          break;
      }
    }
    // The handle is cleared on every path, including when it was already null, so later reads see
    // a null pointer.
    NativeHandleImpl.SetHandle((NativeHandle) this, new IntPtr((void*) null));
    GC.KeepAlive((object) this);
  }

  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected InfoPropertyCategory(ref NativeHandleInit init)
    : base(ref init)
  {
  }

  /// <summary>
  /// Builds a wrapper from an init the caller has already filled in. The result of the ownership
  /// lookup is discarded.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved) 
  {
    InfoPropertyCategory instance = new InfoPropertyCategory(ref reserved);
    NativeHandleImpl.GetOwnership((NativeHandle) instance);
    return (NativeHandle) instance;
  }

  /// <summary>
  /// Always reports read-only, whatever the ownership.
  /// </summary>
  public override bool IsReadOnly 
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return true;
    }
  }

  /// <summary>
  /// A null native pointer returns null, not an empty wrapper. The parent is stored as the init's
  /// Source.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe InfoPropertyCategory InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
  {
    LcOaExPropertyAttribute* voidPtr = (LcOaExPropertyAttribute*) handleIn.ToPointer();
    if (voidPtr == null)
      return (InfoPropertyCategory) null;
    NativeHandleInit init;
    init.NativePtr = (void*) voidPtr;
    init.Ownership = ownership;
    init.Source = parent;
    InfoPropertyCategory instance = new InfoPropertyCategory(ref init);
    NativeHandleImpl.GetOwnership((NativeHandle) instance);
    return instance;
  }

  /// <summary>
  /// Returns false for null, for a non-category object, or when either side is disposed. Returns
  /// true for the same object or the same native pointer. Otherwise the native comparison decides,
  /// so two wrappers over different pointers can still be equal.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe override bool Equals(object obj)
  {
    if (null == obj)
      return false;
    InfoPropertyCategory infoPropertyCategory = obj as InfoPropertyCategory;
    if ((object) infoPropertyCategory == null || this.IsDisposed)
      return false;
    if (infoPropertyCategory.IsDisposed)
    {
      GC.KeepAlive((object) this);
      return false;
    }
    if (object.ReferenceEquals((object) this, (object) infoPropertyCategory))
      return true;
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) infoPropertyCategory);
    if ((nint) this.GetNativePtr() == (nint) p)
      return true;
    // Both pointers are passed as LcOaPropertyAttribute* for the native comparison.
    bool equal = NativeMethods.PropertyAttributesEqual((LcOaPropertyAttribute*) this.GetNativePtr(), (LcOaPropertyAttribute*) p);
    GC.KeepAlive((object) this);
    return equal;
  }

  internal unsafe LcOaExPropertyAttribute* GetNativePtr()
  {
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
    GC.KeepAlive((object) this);
    return (LcOaExPropertyAttribute*) p;
  }

  /// <summary>
  /// Creates a new collection wrapper on each call. It is marked eEXTERNAL with this category as
  /// its parent, so direct cleanup of that collection frees no native storage.
  /// </summary>
  private unsafe DataPropertyCollection GetProperties()
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
    GC.KeepAlive((object) this);
    return DataPropertyCollection.InternalCreator((IntPtr) (void*) NativeMethods.GetCategoryProperties((LcOaExPropertyAttribute*) p), NativeHandleOwnership.eEXTERNAL, (NativeHandle) this);
  }

  public DataPropertyCollection Properties 
  {
    get
    {
      return this.GetProperties();
    }
  }

  private unsafe string GetDisplayName()
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
    GC.KeepAlive((object) this);
    // The string(char*) constructor copies characters up to the first null char. The KeepAlive
    // after it keeps the wrapper alive until the copy is done.
    string displayName = new string((char*) NativeMethods.GetCategoryDisplayName((LcOaExPropertyAttribute*) p));
    GC.KeepAlive((object) this);
    return displayName;
  }

  public string DisplayName 
  {
    get
    {
      return this.GetDisplayName();
    }
  }
}
}
