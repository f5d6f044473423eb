/*
 * Manages a model item collection's native selection. The constructor creates and initialises a
 * selection the collection owns, and each path operation converts its item through ItemPtr after
 * the collection's own RuntimeChecks. Writes pass false, so they fail on a disposed or read-only
 * collection; reads pass true and only require that it is not disposed.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// The members of ModelItemCollection that no file holds: a new empty collection, and the adds,
  /// removes, reads and tests of one item path in its native selection (LcOpSelection).
  /// </summary>
  public partial class ModelItemCollection
  {
    /// <summary>
    /// An empty collection that owns its native selection.
    /// </summary>
    public unsafe ModelItemCollection() : this(NewSelection())
    {
      // The base constructor has already stored the new selection, so GetNativePtr is valid here.
      NativeMethods.InitializeSelection(GetNativePtr(), true);
      GC.KeepAlive(this);
    }

    private ModelItemCollection(NativeHandleInit init) : this(ref init)
    {
    }

    private static unsafe NativeHandleInit NewSelection()
    {
      NativeHandleInit init;
      init.NativePtr = NativeMethods.SelectionNew();
      init.Ownership = NativeHandleOwnership.eWRAPPER;
      init.Source = null;
      return init;
    }

    private static unsafe LcOaModelItem* ItemPtr(ModelItem item)
    {
      if (null == item)
      {
        throw new ArgumentNullException("item", "Argument 'item' is null");
      }
      // A disposed item has a zero handle, so it is rejected before its pointer reaches the native
      // selection.
      if (item.IsDisposed)
      {
        throw new ArgumentException("Argument 'item' has been Disposed", "item");
      }
      return item.GetNativePtr();
    }

    internal unsafe void AddPath(ModelItem item)
    {
      // This runs before ItemPtr, so a disposed or read-only collection is reported ahead of a bad
      // item argument.
      RuntimeChecks(false);
      NativeMethods.SelectionAddPath(GetNativePtr(), ItemPtr(item));
      GC.KeepAlive(item); GC.KeepAlive(this);
    }

    internal unsafe bool RemovePath(ModelItem item)
    {
      RuntimeChecks(false);
      bool removed = NativeMethods.SelectionRemovePath(GetNativePtr(), ItemPtr(item));
      GC.KeepAlive(item); GC.KeepAlive(this);
      return removed;
    }

    internal unsafe ModelItem GetPath(int index)
    {
      RuntimeChecks(true);
      // index goes to the native selection without a bounds check here.
      var item = NativeMethods.SelectionGetPath(GetNativePtr(), index);
      GC.KeepAlive(this);
      return ModelItem.InternalCustomCreator((IntPtr)item, this);
    }

    /// <summary>
    /// Whether the item is in this collection.
    /// </summary>
    public unsafe bool IsSelected(ModelItem item)
    {
      RuntimeChecks(true);
      bool selected = NativeMethods.SelectionIsPathSelected(GetNativePtr(), ItemPtr(item));
      GC.KeepAlive(item); GC.KeepAlive(this);
      return selected;
    }

    internal unsafe LcOpSelectPathIt BeginPathContained()
    {
      RuntimeChecks(true);
      var it = NativeMethods.SelectionBeginPathContained(GetNativePtr());
      GC.KeepAlive(this);
      var wrapper = LcOpSelectPathIt.InternalCreator((IntPtr)it, NativeHandleOwnership.eWRAPPER, null);
      // The owned iterator has no source, so the collection's document is copied onto it.
      wrapper.DocumentObject = DocumentObject;
      return wrapper;
    }
  }
}
