/*
 * Wraps native saved views and reads from them the anonymous view and the redline list, both left
 * owned by the saved view. It also gives the state's reads of what a saved view keeps: whether
 * hide and material attributes are saved, the hidden items, and the material overrides. The state
 * methods hand native code the state, the view and a result holder. A material read fills an
 * LcOpMaterialOverrideVec, which the caller walks with Size and ItemAt, reading each
 * LcOpMaterialOverride for colour and transparency.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of SavedViewpoint that reach its native saved view, which no file holds.
  /// </summary>
  public partial class SavedViewpoint
  {
    /// <summary>
    /// Wraps a native saved view, or gives null for a null pointer.
    /// </summary>
    public static new unsafe SavedViewpoint InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // A zero handle yields null rather than a wrapper around nothing.
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      // The factory's result is cast to SavedViewpoint, so it must build that type or the cast
      // throws.
      return (SavedViewpoint)InternalFactory(ref init);
    }

    private unsafe Viewpoint GetAnonView()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      LcOpAnonView* view = NativeMethods.SavedViewpointGetAnonView((global::LcOpView*)GetHandle());
      GC.KeepAlive(this);
      // The view is wrapped as external with this saved viewpoint as its source, so it stays owned
      // by the native saved view rather than by the returned wrapper.
      return Viewpoint.InternalCreator((IntPtr)view, NativeHandleOwnership.eEXTERNAL, this);
    }

    private unsafe Interop.LcOpRedlineList GetRedlines()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* redlines = NativeMethods.SavedViewpointGetRedlines((global::LcOpView*)GetHandle());
      GC.KeepAlive(this);
      return Interop.LcOpRedlineList.InternalCreator((IntPtr)redlines, NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The saved-view attribute reads of the state (the kernel's, in the state's shape) that SavedViewpoint calls.
  /// </summary>
  public partial class LcOpState
  {
    public unsafe void GetViewSavedAttributeStatus(SavedViewpoint view, ref bool saveHide, ref bool saveMaterial)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // Stack locals give the native call fixed addresses to write to; their values are copied
      // into the ref parameters once the call returns.
      bool hide = false, material = false;
      NativeMethods.StateGetViewSavedAttributeStatus((global::LcOpState*)GetHandle(), (global::LcOpView*)NativeHandleImpl.GetHandle(view), &hide, &material);
      saveHide = hide;
      saveMaterial = material;
      // Both the view and the state are kept reachable, since raw pointers to both were handed to
      // native code.
      GC.KeepAlive(view);
      GC.KeepAlive(this);
    }

    public unsafe void GetViewSavedAttibuteHidden(SavedViewpoint view, ModelItemCollection selection)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The method returns nothing, so any result comes back only through the selection passed in.
      NativeMethods.StateGetViewSavedAttributeHidden((global::LcOpState*)GetHandle(), (global::LcOpView*)NativeHandleImpl.GetHandle(view),
        (global::LcOpSelection*)NativeHandleImpl.GetHandle(selection));
      GC.KeepAlive(view);
      GC.KeepAlive(selection);
      GC.KeepAlive(this);
    }

    public unsafe void GetViewSavedAttibuteMaterial(SavedViewpoint view, LcOpMaterialOverrideVec results)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      NativeMethods.StateGetViewSavedAttributeMaterial((global::LcOpState*)GetHandle(), (global::LcOpView*)NativeHandleImpl.GetHandle(view),
        (global::ii*)NativeHandleImpl.GetHandle(results));
      GC.KeepAlive(view);
      GC.KeepAlive(results);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// The vector's own native list and its reads, which no file holds.
  /// </summary>
  public partial class LcOpMaterialOverrideVec
  {
    public unsafe LcOpMaterialOverrideVec() : base(null)
    {
      // The new vector is owned by this wrapper and has no source; it can serve as the results
      // argument of GetViewSavedAttibuteMaterial.
      InternalInit(NativeMethods.MaterialOverrideVecNew(), NativeHandleOwnership.eWRAPPER, null);
    }

    public unsafe int Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int size = NativeMethods.MaterialOverrideVecSize((global::ii*)GetHandle());
      GC.KeepAlive(this);
      return size;
    }

    public unsafe LcOpMaterialOverride ItemAt(int index)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var item = NativeMethods.MaterialOverrideVecItemAt((global::ii*)GetHandle(), index);
      GC.KeepAlive(this);
      // Items are wrapped as external with the vector as source, so they stay owned by the vector
      // rather than by the returned wrapper.
      return LcOpMaterialOverride.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// The colour and transparency reads of an override, which no file holds.
  /// </summary>
  public partial class LcOpMaterialOverride
  {
    public unsafe Color GetColor()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var color = NativeMethods.LcOpMaterialOverrideGetColor((global::LcOpMaterialOverride*)GetHandle());
      GC.KeepAlive(this);
      // The colour stays owned by the override; the returned Color looks at it through this
      // override.
      return Color.InternalCreator((IntPtr)color, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe bool HasTransparency()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool result = NativeMethods.LcOpMaterialOverrideHasTransparency((global::LcOpMaterialOverride*)GetHandle());
      GC.KeepAlive(this);
      return result;
    }

    public unsafe double GetTransparency()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      double result = NativeMethods.LcOpMaterialOverrideGetTransparency((global::LcOpMaterialOverride*)GetHandle());
      GC.KeepAlive(this);
      return result;
    }
  }
}
