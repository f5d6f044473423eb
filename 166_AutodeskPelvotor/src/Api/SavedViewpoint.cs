/*
 * Wraps a native saved view and reports, through one native status call that fills a visibility
 * flag and an appearance flag by reference, whether the view stores visibility or appearance
 * overrides. GetVisibilityOverrides and GetAppearanceOverrides read the matching flag first and
 * return null when it is false; otherwise they have the document state fill a native container and
 * convert it into managed override objects. InternalFactory builds the wrapper and takes ownership
 * of its handle, and IsReadOnly is derived from that ownership. The CODE_ANALYSIS symbol is
 * defined so the conditional SuppressMessage attributes take effect.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Stores a Viewpoint and information about its effect on Visibility
  /// </summary>
  public partial class SavedViewpoint : SavedItem
  {
    /// <summary>
    /// Both flags start false and the status call fills them by reference; only the first
    /// (visibility) flag is returned.
    /// </summary>
    public bool ContainsVisibilityOverrides
    {
      get
      {
        var visibilityOverride = false;
        var appearanceOverride = false;
        DocumentObject.State.GetViewSavedAttributeStatus(this,
          ref visibilityOverride, ref appearanceOverride);
        return visibilityOverride;
      }
    }

    /// <summary>
    /// Same status call as ContainsVisibilityOverrides, but here the second, appearance flag is
    /// returned and the first is discarded.
    /// </summary>
    public bool ContainsAppearanceOverrides
    {
      get
      {
        bool ok;
        bool unused = false;
        ok = false;
        DocumentObject.State.GetViewSavedAttributeStatus(this,
          ref unused, ref ok);
        return ok;
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    public VisibilityOverrides GetVisibilityOverrides()
    {
      // A view without visibility overrides yields null, not an empty VisibilityOverrides.
      if (!ContainsVisibilityOverrides)
        return null;
      var coll = new ModelItemCollection();
      DocumentObject.State.GetViewSavedAttibuteHidden(this, coll);
      return new VisibilityOverrides(coll);
    }

    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
    public AppearanceOverrides GetAppearanceOverrides()
    {
      if (!ContainsAppearanceOverrides)
        return null;
      // The native vector is filled by the document state and then copied entry by entry into
      // managed MaterialOverride objects.
      var nativeMaterialList = new Interop.LcOpMaterialOverrideVec();
      DocumentObject.State.GetViewSavedAttibuteMaterial(this, nativeMaterialList);

      var count = nativeMaterialList.Size();
      var materials = new Collection<MaterialOverride>();
      for (var i = 0; i < count; i++)
      {
        var nativeMaterial = nativeMaterialList.ItemAt(i);
        MaterialOverride materialOverride = new MaterialOverride
        {
          Item = nativeMaterial.GetItem()
        };
        // Color and transparency are assigned only when the native entry carries them, so an entry
        // with a color but no transparency gives an override with Item and Color set and
        // Transparency left at its default.
        if (nativeMaterial.HasColor())
        {
          materialOverride.Color = nativeMaterial.GetColor();
        }
        if (nativeMaterial.HasTransparency())
        {
          materialOverride.Transparency = nativeMaterial.GetTransparency();
        }
        materials.Add(materialOverride);
      }
      // Keeps this wrapper reachable until the whole vector has been copied.
      GC.KeepAlive(this);
      return new AppearanceOverrides(materials);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected SavedViewpoint(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle
      InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      var wrapper = new SavedViewpoint(ref reserved);
      // Ownership is taken before the wrapper is returned, since IsReadOnly depends on it.
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override bool IsReadOnly => InternalIsReadOnlyByOwnership();

    internal unsafe LcOpView* GetNativePtr()
    {
      var ptr = ((System.IntPtr)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)).ToPointer();
      GC.KeepAlive(this);
      return (LcOpView*)ptr;
    }

    public Viewpoint Viewpoint => GetAnonView();

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Interop.LcOpRedlineList Redlines => GetRedlines();
  }
}
