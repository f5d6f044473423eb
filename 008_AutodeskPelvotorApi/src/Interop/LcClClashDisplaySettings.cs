/*
 * Exposes the settings of a native clash display object to managed code as read/write properties.
 * Each public property forwards to a private Get/Set pair, which runs
 * NativeHandleImpl.RuntimeChecks on the wrapper, fetches the raw pointer with GetNativePtr and
 * calls the matching flat function on LcClClashDisplaySettingsManaged. Nothing is cached on the
 * managed side, so every read returns what the native object holds at that moment. Wrappers come
 * from InternalCreator, which packs a raw IntPtr into a NativeHandleInit and hands it to
 * InternalFactory; a null pointer gives null instead of a wrapper.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Managed wrapper class for instances of class LcClClashDisplaySettings.
  /// </summary>
  public class LcClClashDisplaySettings : NativeHandle
  {
    /// <summary>
    /// Protected and hidden from the editor, so callers get instances through InternalCreator or
    /// InternalFactory rather than building a NativeHandleInit themselves.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClClashDisplaySettings(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// This is the single place that builds the wrapper; it keeps the ownership its native handle is given.
    /// InternalCreator routes through it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The constructor only forwards the init block to NativeHandle; the pointer, ownership and
      // parent it carries are set by the caller.
      LcClClashDisplaySettings handle = new LcClClashDisplaySettings(ref reserved);
      // Runs after construction and before the handle is returned, so every wrapper leaving the
      // factory has already been through this step.
      NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    /// <summary>
    /// Returns false unconditionally, so this wrapper never reports itself read-only to code that
    /// checks NativeHandle.IsReadOnly.
    /// </summary>
    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Turns an untyped native pointer into a wrapper; the ownership and parent values are passed
    /// through unchanged to the init block.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static LcClClashDisplaySettings InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      unsafe
      {
        // The IntPtr is reinterpreted as a typed native pointer with no check that it points to
        // this native class.
        global::LcClClashDisplaySettings* properHandle = (global::LcClClashDisplaySettings*)handleIn.ToPointer();
        // A null pointer gives a null wrapper rather than an exception or a wrapper around
        // nothing.
        if (properHandle == null)
        {
          return null;
        }
        NativeHandleInit h = new NativeHandleInit((void*)properHandle, ownership, parent);
        // InternalFactory returns NativeHandle, so the result is cast back; it cannot fail because
        // the factory always constructs this type.
        return (LcClClashDisplaySettings)LcClClashDisplaySettings.InternalFactory(ref h);
      }
    }

    /// <summary>
    /// Access to the underlying C++ object. Useful when interoperating with native code.
    /// </summary>
    internal unsafe global::LcClClashDisplaySettings* GetNativePtr()
    {
      // The stored handle is converted through IntPtr and void* to the typed native pointer that
      // the flat functions take.
      global::LcClClashDisplaySettings* native = (global::LcClClashDisplaySettings*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
      // GC.KeepAlive keeps this wrapper reachable until the handle has been read, so the garbage
      // collector cannot collect it partway through.
      GC.KeepAlive(this);
      return native;
    }

    private unsafe SelectionFilteringMode GetSelectFilter()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native enum value is cast to the managed SelectionFilteringMode by its integer value,
      // so the two enums must agree number for number.
      SelectionFilteringMode rv = (SelectionFilteringMode)LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getSelectFilter(GetNativePtr());
      // Holds the wrapper alive until the native call has returned, since GetNativePtr alone does
      // not keep it reachable after handing out the raw pointer.
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetSelectFilter(SelectionFilteringMode value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // The managed enum is cast to the native nested enum by value; an out-of-range integer is
      // passed through without being checked here.
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setSelectFilter(GetNativePtr(), (global::LcClClashDisplaySettings.SelectionFilteringMode)(value));
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Each get and each set is a separate native call, so reading this twice can give different
    /// results if native code changes it in between.
    /// </summary>
    public SelectionFilteringMode SelectionFiltering
    {
      get
      {
        return GetSelectFilter();
      }
      set
      {
        SetSelectFilter(value);
      }
    }

    private unsafe bool GetReveal()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // The native bool is returned as it is; the boolean getters below follow this same check,
      // call and keep-alive sequence.
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getReveal(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetReveal(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setReveal(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Like every setting here, the value lives only in the native object; the wrapper stores no
    /// copy of it.
    /// </summary>
    public bool AutoReveal
    {
      get
      {
        return GetReveal();
      }
      set
      {
        SetReveal(value);
      }
    }

    private unsafe bool GetLockPivot()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getLockPivot(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetLockPivot(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setLockPivot(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Goes straight to the native lock-pivot getter and setter, with no validation or side effects
    /// on the managed side.
    /// </summary>
    public bool LockPivot
    {
      get
      {
        return GetLockPivot();
      }
      set
      {
        SetLockPivot(value);
      }
    }

    private unsafe bool GetAutoZoom()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getAutoZoom(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetAutoZoom(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setAutoZoom(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// A read goes through GetAutoZoom to the native object; a write goes through SetAutoZoom,
    /// which runs the runtime checks first.
    /// </summary>
    public bool AutoZoom
    {
      get
      {
        return GetAutoZoom();
      }
      set
      {
        SetAutoZoom(value);
      }
    }

    private unsafe bool GetAutoLoad()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getAutoLoad(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetAutoLoad(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setAutoLoad(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// AutoLoad and AutoSave are independent native flags; setting one here never changes the other
    /// from this wrapper.
    /// </summary>
    public bool AutoLoad
    {
      get
      {
        return GetAutoLoad();
      }
      set
      {
        SetAutoLoad(value);
      }
    }

    private unsafe bool GetAutoSave()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getAutoSave(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetAutoSave(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setAutoSave(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    public bool AutoSave
    {
      get
      {
        return GetAutoSave();
      }
      set
      {
        SetAutoSave(value);
      }
    }

    private unsafe bool GetAnimateTransitions()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getAnimateTransitions(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetAnimateTransitions(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setAnimateTransitions(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Passes the value straight to the native animate-transitions flag and reads it back the same
    /// way.
    /// </summary>
    public bool AnimateTransitions
    {
      get
      {
        return GetAnimateTransitions();
      }
      set
      {
        SetAnimateTransitions(value);
      }
    }

    private unsafe bool GetHighlightAll()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getHighlightAll(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetHighlightAll(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setHighlightAll(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    public bool HighlightAll
    {
      get
      {
        return GetHighlightAll();
      }
      set
      {
        SetHighlightAll(value);
      }
    }

    private unsafe bool GetDimOther()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getDimOther(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetDimOther(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setDimOther(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// DimOther, TransparentDimming and HideOther are separate native flags; this wrapper neither
    /// links nor orders them, so any interplay between them is left to the native side.
    /// </summary>
    public bool DimOther
    {
      get
      {
        return GetDimOther();
      }
      set
      {
        SetDimOther(value);
      }
    }

    private unsafe bool GetTransparentDimming()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getTransparentDimming(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetTransparentDimming(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setTransparentDimming(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    public bool TransparentDimming
    {
      get
      {
        return GetTransparentDimming();
      }
      set
      {
        SetTransparentDimming(value);
      }
    }

    private unsafe bool GetHideOther()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getHideOther(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetHideOther(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setHideOther(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    public bool HideOther
    {
      get
      {
        return GetHideOther();
      }
      set
      {
        SetHideOther(value);
      }
    }

    private unsafe bool GetAutoSimulate()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getAutoSimulate(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetAutoSimulate(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setAutoSimulate(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Reads and writes map one to one onto the native getAutoSimulate and setAutoSimulate
    /// functions.
    /// </summary>
    public bool AutoSimulate
    {
      get
      {
        return GetAutoSimulate();
      }
      set
      {
        SetAutoSimulate(value);
      }
    }

    private unsafe bool GetObject1Highlight()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getObject1Highlight(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetObject1Highlight(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setObject1Highlight(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Object1Highlight and Object2Highlight are stored separately in the native object, so each
    /// has to be set on its own.
    /// </summary>
    public bool Object1Highlight
    {
      get
      {
        return GetObject1Highlight();
      }
      set
      {
        SetObject1Highlight(value);
      }
    }

    private unsafe bool GetObject2Highlight()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getObject2Highlight(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetObject2Highlight(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setObject2Highlight(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    public bool Object2Highlight
    {
      get
      {
        return GetObject2Highlight();
      }
      set
      {
        SetObject2Highlight(value);
      }
    }

    private unsafe ViewContextMode GetViewInContextMode()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // The native view-in-context value is cast to the managed ViewContextMode by its integer
      // value.
      ViewContextMode rv = (ViewContextMode)LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getViewInContextMode(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetViewInContextMode(ViewContextMode value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // Converts to the native nested ViewInContextMode enum by value before the call; no range
      // check is made here.
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setViewInContextMode(GetNativePtr(), (global::LcClClashDisplaySettings.ViewInContextMode)(value));
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The property is named after its enum type ViewContextMode, while its private accessors and
    /// native functions use the name ViewInContextMode.
    /// </summary>
    public ViewContextMode ViewContextMode
    {
      get
      {
        return GetViewInContextMode();
      }
      set
      {
        SetViewInContextMode(value);
      }
    }

    private unsafe bool GetCustomHighlightColors()

    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool rv = LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_getCustomHighlightColors(GetNativePtr());
      GC.KeepAlive(this);
      return rv;
    }

    private unsafe void SetCustomHighlightColors(bool value)

    {
      NativeHandleImpl.RuntimeChecks(this, false);
      LcClClashDisplaySettingsManaged.LcClClashDisplaySettings_setCustomHighlightColors(GetNativePtr(), value);
      GC.KeepAlive(value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The last setting, forwarded to the native custom-highlight-colors getter and setter with no
    /// managed-side state.
    /// </summary>
    public bool CustomHighlightColors
    {
      get
      {
        return GetCustomHighlightColors();
      }
      set
      {
        SetCustomHighlightColors(value);
      }
    }

  }
}
