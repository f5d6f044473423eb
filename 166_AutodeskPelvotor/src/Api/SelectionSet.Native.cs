using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The items and search of a saved selection set, members of SelectionSet that no file holds.
  /// </summary>
  public partial class SelectionSet
  {
    private unsafe LcOpSelectionSet* NativeSet()
    {
      var set = (LcOpSelectionSet*)NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return set;
    }

    /// <summary>
    /// The items of the set as found in a document's state: its explicit items, or what its search finds there.
    /// </summary>
    private unsafe ModelItemCollection GetSelection(Interop.LcOpState state)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      if (null != (object)state && state.IsDisposed)
      {
        throw new ArgumentException("Argument 'state' has been Disposed", "state");
      }
      LcOpState* nativeState = null == (object)state ? null : state.GetNativePtr();
      LcOpSelection* items = NativeMethods.SelectionSetGetSelection(NativeSet(), nativeState);
      GC.KeepAlive(state);
      return ModelItemCollection.InternalCreator((IntPtr)items, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe ModelItemCollection GetExplicitSelection()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcOpSelection* items = NativeMethods.SelectionSetGetExplicit(NativeSet());
      return ModelItemCollection.InternalCreator((IntPtr)items, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe ModelItemCollection EditExplicitSelection()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcOpSelection* items = NativeMethods.SelectionSetEditExplicit(NativeSet());
      // Writable, and owned by the set it belongs to.
      return ModelItemCollection.InternalCreator((IntPtr)items, NativeHandleOwnership.eMANAGED, this);
    }

    /// <summary>
    /// The search the set is made from, or null for a set of explicit items.
    /// </summary>
    private unsafe Search GetImplicitFindSpec()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcOpFindSpec* spec = NativeMethods.SelectionSetGetFindSpec(NativeSet());
      return Search.InternalCreator((IntPtr)spec, NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}
