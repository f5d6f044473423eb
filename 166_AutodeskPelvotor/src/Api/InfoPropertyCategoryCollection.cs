/*
 * Presents a native vector of category attributes as an indexable, enumerable collection of
 * InfoPropertyCategory. The indexer checks the index against Count before calling SwigGetItem.
 * SwigGetItem runs the runtime checks and turns the native element pointer into an eEXTERNAL
 * category whose parent is this collection. Both enumerator entry points run RuntimeChecks and
 * then build an InfoPropertyCategoryCollectionEnumerator over this instance. Cleanup releases the
 * vector according to ownership, and read-only status comes from ownership too.
 */
namespace Autodesk.Pelvotor.Api
{
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  
  using System.ComponentModel;
  

public partial class InfoPropertyCategoryCollection : NativeHandle, IEnumerable<InfoPropertyCategory>, IEnumerable
{
  /// <summary>
  /// The non-generic enumeration path. IEnumerable.GetEnumerator routes here, so an override of
  /// this method changes non-generic foreach.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IEnumerator InternalGetEnumerator()
  {
    this.RuntimeChecks(true);
    return (IEnumerator) new InfoPropertyCategoryCollectionEnumerator((InfoPropertyCategoryCollection) this);
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return this.InternalGetEnumerator();
  }

  /// <summary>
  /// Repeats the runtime check and builds its own enumerator rather than delegating, so overriding
  /// one enumeration path does not change the other.
  /// </summary>
  public virtual IEnumerator<InfoPropertyCategory> GetEnumerator()
  {
    this.RuntimeChecks(true);
    return (IEnumerator<InfoPropertyCategory>) new InfoPropertyCategoryCollectionEnumerator((InfoPropertyCategoryCollection) this);
  }

  public virtual int Count 
  {
    get
    {
      return this.Size();
    }
  }

  /// <summary>
  /// Count is read again on each access. For example, with Count 3, indices 0 to 2 reach
  /// SwigGetItem, while 3 or -1 throw ArgumentOutOfRangeException.
  /// </summary>
  public virtual InfoPropertyCategory this[int index]
  {
    get
    {
      if (index >= 0 && index < this.Count)
        return this.SwigGetItem(index);
      throw new ArgumentOutOfRangeException("index", (object) index, "Must be >= 0 && < Count");
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
  {
    // Queued release is refused for externally owned vectors. A direct call on an eEXTERNAL vector
    // matches no case in the switch and only clears the handle.
    if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership((NativeHandle) this))
      throw new InvalidOperationException("Internal error: !Api::InfoPropertyCategoryCollection should be supressed for eEXTERNAL");
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
    GC.KeepAlive((object) this);
    
    if (p != (void*) null)
    {
      switch (NativeHandleImpl.GetOwnership((NativeHandle) this))
      {
        // Queued cleanup defers the release through QueueCategoryVectorRelease. Direct cleanup
        // re-reads the handle and deletes the vector only when that pointer is non-null.
        case NativeHandleOwnership.eWRAPPER:
        case NativeHandleOwnership.eREF_COUNTED:
          if (queue)
          {
            void* queuedHandle = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
            GC.KeepAlive((object) this);
            NativeMethods.QueueCategoryVectorRelease((LcOaInfoPropertyCategoryVector*) queuedHandle);
            break;
          }
          LcOaInfoPropertyCategoryVector* categoryVectorPtr = (LcOaInfoPropertyCategoryVector*) (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
          GC.KeepAlive((object) this);
          if (categoryVectorPtr != null)
          {
            NativeMethods.DeleteCategoryVector(categoryVectorPtr, 1U);
            break;
          }
          break;
        // Queued cleanup zeroes the stored weak reference before releasing it. Direct cleanup
        // leaves it to CleanupAnyWeakRef.
        case NativeHandleOwnership.eWEAK_REFERENCE:
          if (queue)
          {
            void* weakReference = (void*) NativeHandleImpl.GetWeakRef((NativeHandle) this);
            if (weakReference != (void*) null)
            {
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
    // The handle is cleared on every path, so the wrapper never points at a vector that may have
    // been freed.
    NativeHandleImpl.SetHandle((NativeHandle) this, new IntPtr((void*) null));
    GC.KeepAlive((object) this);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  protected InfoPropertyCategoryCollection(ref NativeHandleInit init)
    : base(ref init)
  {
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved) 
  {
    InfoPropertyCategoryCollection instance = new InfoPropertyCategoryCollection(ref reserved);
    NativeHandleImpl.GetOwnership((NativeHandle) instance);
    return (NativeHandle) instance;
  }

  /// <summary>
  /// Unlike the category, read-only status here depends on ownership rather than being fixed.
  /// </summary>
  public override bool IsReadOnly 
  {
    [return: MarshalAs(UnmanagedType.U1)]
    get
    {
      return this.InternalIsReadOnlyByOwnership();
    }
  }

  /// <summary>
  /// A null vector pointer returns null, not an empty collection.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static unsafe InfoPropertyCategoryCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent) 
  {
    LcOaInfoPropertyCategoryVector* categoryVectorPtr = (LcOaInfoPropertyCategoryVector*) handleIn.ToPointer();
    if (categoryVectorPtr == null)
      return (InfoPropertyCategoryCollection) null;
    NativeHandleInit init;
    init.NativePtr = (void*) categoryVectorPtr;
    init.Ownership = ownership;
    init.Source = parent;
    InfoPropertyCategoryCollection instance = new InfoPropertyCategoryCollection(ref init);
    NativeHandleImpl.GetOwnership((NativeHandle) instance);
    return instance;
  }

  internal unsafe LcOaInfoPropertyCategoryVector* GetNativePtr()
  {
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
    GC.KeepAlive((object) this);
    return (LcOaInfoPropertyCategoryVector*) p;
  }

  /// <summary>
  /// Does no bounds check itself; the indexer does. A null element pointer yields a null category
  /// through InternalCreator, and items are eEXTERNAL, so direct cleanup of an item frees no
  /// element storage.
  /// </summary>
  internal unsafe InfoPropertyCategory SwigGetItem(int i)
  {
    NativeHandleImpl.RuntimeChecks((NativeHandle) this, true);
    void* p = (void*) (IntPtr) NativeHandleImpl.GetHandle((NativeHandle) this);
    GC.KeepAlive((object) this);
    LcOaExPropertyAttribute* voidPtr = NativeMethods.GetCategoryVectorItem((LcOaInfoPropertyCategoryVector*) p, i);
    GC.KeepAlive((object) i);
    return InfoPropertyCategory.InternalCreator((IntPtr) (void*) voidPtr, NativeHandleOwnership.eEXTERNAL, (NativeHandle) this);
  }
}
}
