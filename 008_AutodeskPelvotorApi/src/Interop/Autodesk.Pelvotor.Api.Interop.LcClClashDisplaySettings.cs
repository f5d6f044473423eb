/*
 * Wraps one native clash display settings object and exposes its on/off flags and its
 * view-in-context mode as read/write properties. Each public property only delegates to a private
 * getter or setter. That method runs NativeHandleImpl.RuntimeChecks on this wrapper, gets the raw
 * pointer through GetNativePtr, and calls one native function in Module1 for that single value.
 * Boolean flags cross the boundary as integers, where zero means false. The mode crosses as an
 * enum converted by its numeric value. Instances come from InternalCreator or InternalFactory,
 * which pair the native pointer with an ownership mode and an optional parent handle.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;

  using global::Autodesk.Pelvotor.Api;
  using global::Autodesk.Pelvotor.Internal.ApiImplementation;
  using ThisHandleType = global::LcClClashDisplaySettings;

  /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/docs/*' />
  public class LcClClashDisplaySettings : NativeHandle
  {

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/constructor1/*' />
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected LcClClashDisplaySettings(ref NativeHandleInit init) : base(ref init)
    {
    }


    /// <exclude />
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        // Wraps the native settings object with the ownership it is given; GetOwnership only
        // reads it.
        var  ret = new LcClClashDisplaySettings(ref reserved);
        NativeHandleImpl.GetOwnership(ret);
        return ret;
    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/method[@name="IsReadOnly"]/docs/*' />
    public override bool IsReadOnly
    {
      // The bool is marshalled as a single byte, like every other bool accessor in this class.
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        // Always false, whatever the native object holds, so the wrapper presents itself as
        // writable and every property below has a working setter.
        return false;
      }
    }

    /// <exclude />
    [EditorBrowsable( EditorBrowsableState.Never )]
    public static LcClClashDisplaySettings InternalCreator(global::System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      // Casting and holding pointers to the native type is only allowed in an unsafe context.
      unsafe
      {
        // Convert native pointer to safe
        ThisHandleType* handle = (ThisHandleType*) handleIn.ToPointer();
        // A zero IntPtr gives null instead of a wrapper, so a missing native object never produces
        // a half-built instance.
        if ( handle == null )
          return null;

        // Handle, ownership mode and parent travel together in one init record, which the base
        // NativeHandle constructor receives in one step.
        NativeHandleInit init = new NativeHandleInit( handle, ownership, parent );
        // InternalFactory is declared to return NativeHandle, so the as cast recovers the concrete
        // type. The factory called here constructs this class, so the cast yields the new
        // instance.
        return InternalFactory( ref init ) as LcClClashDisplaySettings;
      }
    }


    /// <summary>
    /// Every native call below gets its pointer from here rather than caching it in a field.
    /// </summary>
    internal unsafe ThisHandleType* GetNativePtr()
    {
      // Reads the handle the base class stores for this wrapper and reinterprets it as a pointer
      // to the native settings type.
      return (ThisHandleType*) NativeHandleImpl.GetHandle( this ).ToPointer();
    }


    /// <summary>
    /// Backs SelectionFiltering. Every boolean getter in this class has the same shape: run the
    /// checks, call one native getter, then turn its int into a bool.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetSelectFilter()
    {
      unsafe
      {
        // Validates this wrapper before its pointer is used. The boolean getters pass true here
        // and the setters pass false.
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.afs(GetNativePtr());
        // Any nonzero result counts as true, not only 1. For example, a native return of 2 gives
        // true and 0 gives false.
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    /// <summary>
    /// Backs the SelectionFiltering setter and writes through a different native function from the
    /// one the getter reads.
    /// </summary>
    private void SetSelectFilter([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        // The bool is sent as 1 for true and 0 for false, the same encoding the getter decodes.
        global::Module1.aft(GetNativePtr(), (bool) value ? 1 : 0);
        // Keeps this wrapper reachable until the native call has returned, so the garbage
        // collector cannot reclaim it while its raw pointer is still in use.
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="SelectionFiltering"]/get/*' />
    public bool SelectionFiltering
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        // The public accessors hold no logic of their own, so checks, marshalling and native calls
        // happen only in the private pair.
        return GetSelectFilter();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetSelectFilter(value);
      }
    }

    /// <summary>
    /// Backs AutoReveal and decodes its native int the same way GetSelectFilter does.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetReveal()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.afu(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetReveal([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        // Same 1/0 encoding and keep-alive as SetSelectFilter, but through AutoReveal's own native
        // setter.
        global::Module1.afv(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="AutoReveal"]/get/*' />
    public bool AutoReveal
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetReveal();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetReveal(value);
      }
    }

    /// <summary>
    /// Backs AutoZoom. The property round-trips only if this native getter and the one in
    /// SetAutoZoom address the same setting.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetAutoZoom()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.afw(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetAutoZoom([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        // Writes the AutoZoom flag. Nothing on the managed side compares it with the current
        // value, so setting the same value twice makes two native calls.
        global::Module1.afx(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="AutoZoom"]/get/*' />
    public bool AutoZoom
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetAutoZoom();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetAutoZoom(value);
      }
    }

    /// <summary>
    /// Backs AutoSave. No value is cached in this class, so every property read makes a fresh
    /// native call.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetAutoSave()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.afy(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetAutoSave([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        // A setter validates the wrapper before the pointer is fetched, so a failed check stops
        // the write before any native call.
        NativeHandleImpl.RuntimeChecks( this, false );
        global::Module1.afz(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="AutoSave"]/get/*' />
    public bool AutoSave
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetAutoSave();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetAutoSave(value);
      }
    }

    /// <summary>
    /// Backs AnimateTransitions with its own native getter; the decoding is the same as in the
    /// other flag getters.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetAnimateTransitions()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.aga(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetAnimateTransitions([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        // Writes AnimateTransitions as 1 or 0, then keeps the wrapper alive past the call.
        global::Module1.agb(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="AnimateTransitions"]/get/*' />
    public bool AnimateTransitions
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetAnimateTransitions();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetAnimateTransitions(value);
      }
    }

    /// <summary>
    /// Backs HighlightAll. The managed side holds none of these highlight and dimming flags and
    /// imposes no relation between them.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetHighlightAll()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.agc(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetHighlightAll([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        global::Module1.agd(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="HighlightAll"]/get/*' />
    public bool HighlightAll
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetHighlightAll();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetHighlightAll(value);
      }
    }

    /// <summary>
    /// Backs DimOther. DimOther, TransparentDimming and HideOther can all be true at once through
    /// this class, and any combined effect is decided natively.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetDimOther()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.age(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetDimOther([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        global::Module1.agf(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="DimOther"]/get/*' />
    public bool DimOther
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetDimOther();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetDimOther(value);
      }
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetTransparentDimming()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.agg(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    /// <summary>
    /// Writes TransparentDimming independently of DimOther; setting one flag never changes the
    /// other here.
    /// </summary>
    private void SetTransparentDimming([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        global::Module1.agh(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="TransparentDimming"]/get/*' />
    public bool TransparentDimming
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetTransparentDimming();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetTransparentDimming(value);
      }
    }

    /// <summary>
    /// Backs HideOther with its own native getter and the usual zero/nonzero decoding.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetHideOther()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.agi(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetHideOther([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        global::Module1.agj(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="HideOther"]/get/*' />
    public bool HideOther
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetHideOther();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetHideOther(value);
      }
    }

    /// <summary>
    /// Backs AutoSimulate, following the same check-call-decode sequence as the other flag getters.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetAutoSimulate()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.agk(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetAutoSimulate([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        global::Module1.agl(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="AutoSimulate"]/get/*' />
    public bool AutoSimulate
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetAutoSimulate();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetAutoSimulate(value);
      }
    }

    /// <summary>
    /// Object1Highlight and Object2Highlight are separate flags, each with its own native getter
    /// and setter.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetObject1Highlight()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.agm(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetObject1Highlight([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        global::Module1.agn(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="Object1Highlight"]/get/*' />
    public bool Object1Highlight
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetObject1Highlight();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetObject1Highlight(value);
      }
    }

    [return: MarshalAs( UnmanagedType.U1 )]
    private bool GetObject2Highlight()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, true );
        int __result0;
        bool result;
        __result0 = global::Module1.ago(GetNativePtr());
        if (__result0 == 0) {
          result = false;
        } else {
          result = true;
        }
        
        return (bool) result;
      }

    }

    private void SetObject2Highlight([MarshalAs( UnmanagedType.U1 )] bool value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        // Writes the second object's highlight flag only; the first object's flag stays as it was.
        global::Module1.agp(GetNativePtr(), (bool) value ? 1 : 0);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="Object2Highlight"]/get/*' />
    public bool Object2Highlight
    {
      [return: MarshalAs( UnmanagedType.U1 )]
      get
      {
        return GetObject2Highlight();
      }
      [param: MarshalAs( UnmanagedType.U1 )]
      set
      {
        SetObject2Highlight(value);
      }
    }

    /// <summary>
    /// Backs ViewContextMode, the only property here that is not a bool.
    /// </summary>
    private ViewContextMode GetViewInContextMode()
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        int __result0;
        ViewContextMode result;
        // The native result is cast to int first and then to the managed enum.
        __result0 = (int) global::Module1.agq(GetNativePtr());
        // There is no range check, so an integer outside the named ViewContextMode values still
        // becomes an enum value, just one without a name.
        result = (global::Autodesk.Pelvotor.Api.Interop.ViewContextMode) __result0;
        return (ViewContextMode) result;
      }

    }

    private void SetViewInContextMode(ViewContextMode value)
    {
      unsafe
      {
        NativeHandleImpl.RuntimeChecks( this, false );
        // The managed enum is converted to the native nested enum by number alone, so the two
        // enums' numeric values must agree. A managed value with underlying 1 arrives natively as
        // 1.
        global::Module1.agr(GetNativePtr(), (global::LcClClashDisplaySettings.ViewInContextMode)value);
        GC.KeepAlive( this );
      }

    }

    /// <include file='NavisworksApi.xml' path='NavisworksAPI/Interop/Class[@name="LcClClashDisplaySettings"]/class/property[@name="ViewContextMode"]/get/*' />
    public ViewContextMode ViewContextMode
    {
      // The public name is ViewContextMode, while the private pair behind it is named
      // ViewInContextMode.
      get
      {
        return GetViewInContextMode();
      }
      set
      {
        SetViewInContextMode(value);
      }
    }

  }

}
