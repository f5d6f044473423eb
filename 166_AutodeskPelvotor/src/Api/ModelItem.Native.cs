/*
 * Reads a model item's native tree links, identity, geometry, transform and name, and starts its
 * path-link iterators. Tree neighbours go through Related, which wraps each native item without
 * taking ownership and with this item as source. Owned results such as transforms and iterators
 * are wrapped with eWRAPPER and no source.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    using Autodesk.Pelvotor.Api.Interop;

  /// <summary>
  /// The members of ModelItem that read its native item (LcOaModelItem) and no file holds: its
  /// place in the tree, its instance identity, its model, geometry, transform and name, and the
  /// iterators its collections walk with.
  /// </summary>
  public partial class ModelItem
  {
    private unsafe ModelItem Related(LcOaModelItem* item)
    {
      // Related is called after the native lookup, so this item stays alive across it. The
      // neighbour wrapper borrows the native item (eEXTERNAL) and takes this item as its source.
      GC.KeepAlive(this);
      return InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe ModelItem GetParent()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return Related(NativeMethods.ModelItemGetParent(GetNativePtr()));
    }

    internal unsafe ModelItem GetFirstChild()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return Related(NativeMethods.ModelItemGetFirstChild(GetNativePtr()));
    }

    internal unsafe ModelItem GetNextSibling()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return Related(NativeMethods.ModelItemGetNextSibling(GetNativePtr()));
    }

    internal unsafe ModelItem GetNextInstance()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      return Related(NativeMethods.ModelItemGetNextInstance(GetNativePtr()));
    }

    private unsafe int GetInstanceHashCode()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int hash = NativeMethods.ModelItemGetInstanceHashCode(GetNativePtr());
      GC.KeepAlive(this);
      return hash;
    }

    private unsafe Guid GetInstanceGuid()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      Guid guid;
      // The native side writes the GUID straight into this stack variable through its address.
      NativeMethods.ModelItemGetInstanceGuid(GetNativePtr(), &guid);
      GC.KeepAlive(this);
      return guid;
    }

    private unsafe bool GetHasModel()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // This calls the native item directly instead of going through NativeMethods; the result is
      // true when the returned pointer is non-null.
      bool has = null != GetNativePtr()->GetModelNoGeometry();
      GC.KeepAlive(this);
      return has;
    }

    private unsafe bool GetHasGeometry()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool has = null != GetNativePtr()->GetGeometry();
      GC.KeepAlive(this);
      return has;
    }

    private unsafe Transform3D GetTransform()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var transform = NativeMethods.ModelItemGetTransform(GetNativePtr());
      GC.KeepAlive(this);
      return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eWRAPPER, null);
    }

    private unsafe string GetUserNameW()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* name = NativeMethods.ModelItemGetUserName(GetNativePtr());
      GC.KeepAlive(this);
      // A null native name gives an empty string, never null.
      return null == name ? string.Empty : new string(name);
    }

    internal unsafe LcOaPathLinkIt GetPathLinkBegin()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var it = NativeMethods.ModelItemPathLinkBegin(GetNativePtr());
      GC.KeepAlive(this);
      var wrapper = LcOaPathLinkIt.InternalCreator((IntPtr)it, NativeHandleOwnership.eWRAPPER, null);
      // The owned iterator has no source to derive a document from, so this item's document is
      // copied onto it; the null check covers a null wrapper.
      if (null != wrapper) wrapper.DocumentObject = DocumentObject;
      return wrapper;
    }

    internal unsafe LcOaPathLinkGuidIt GetPathLinkNodeGuidBegin(Guid guid)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The GUID is passed by the address of this method's own copy of the parameter.
      var it = NativeMethods.ModelItemPathLinkGuidBegin(GetNativePtr(), &guid);
      GC.KeepAlive(this);
      var wrapper = LcOaPathLinkGuidIt.InternalCreator((IntPtr)it, NativeHandleOwnership.eWRAPPER, null);
      if (null != wrapper) wrapper.DocumentObject = DocumentObject;
      return wrapper;
    }
  }
}
