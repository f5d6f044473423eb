/*
 * Declares the dual COM interface through which managed code reads and changes a viewpoint held by
 * native code: its lighting, paradigm, render style, camera, linear and angular speed, world up
 * vector, focal distance and attached viewer, plus two yes-or-no queries. The runtime wraps the
 * native object in a callable wrapper, and each member call reaches the native side either by
 * vtable slot or, when late bound, through IDispatch by its DispId. The leading members, from
 * nwReadOnly to Copy, are the same ones the other two interfaces here declare. They are repeated
 * because the runtime builds a ComImport interface's vtable only from its own declarations, so
 * declaration order sets slot order and must not change.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi {
  /// <summary>
  /// The Guid is the interface ID the runtime passes to QueryInterface when a wrapped COM object is
  /// cast to this type; it must match the native interface or the cast fails with an
  /// InvalidCastException.
  /// </summary>
  [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("C8DA8D3E-F31C-4377-B75E-708A46C20D11")]
  public interface InwNvViewPoint2 : InwNvViewPoint {
    [DispId(1610743808)] bool nwReadOnly { [DispId(1610743808), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [DispId(1610743809)] bool nwInvalidated { [DispId(1610743809), MethodImpl(MethodImplOptions.InternalCall)] get; }
    /// <summary>
    /// FHidden only hides the member from type browsers; it can still be called through this
    /// interface.
    /// </summary>
    [DispId(1610743810)] int nwHandle { [TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall), DispId(1610743810)] get; }
    [DispId(1610743811)] int nwID { [DispId(1610743811), MethodImpl(MethodImplOptions.InternalCall)] get; }
    /// <summary>
    /// Both the argument and the result are marshaled as VARIANTs, so whatever the native side
    /// returns arrives as a boxed managed object that the caller has to cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743812)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
    [DispId(1610743813)] int nwProcess { [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743813), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [DispId(1610743814)] int nwThread { [DispId(1610743814), TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(991), MethodImpl(MethodImplOptions.InternalCall)]
    void nwInit([In] int nw_ptr, [In] int nw_lock);
    [DispId(992), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden)]
    void nwInvalidate();
    /// <summary>
    /// The getter and setter share one DispId; late-bound callers tell them apart by invoke kind,
    /// property get or property put, not by a separate id.
    /// </summary>
    [DispId(1610743817)]
    int nwLock {
      [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743817), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743817), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610743819)]
    bool nwOwn {
      [DispId(1610743819), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610743819), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden)] set;
    }

    /// <summary>
    /// The native BSTR result is converted to a managed string, and the marshaler frees the native
    /// string afterwards.
    /// </summary>
    [DispId(1610743821)]
    string ObjectName {
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743821)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }
    [DispId(1610743822), MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object Copy();

    [DispId(1610809344)]
    nwELighting Lighting {
      [DispId(1610809344), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809344), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610809346)]
    nwEParadigm Paradigm {
      [DispId(1610809346), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809346), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610809348)]
    nwERenderStyle RenderStyle {
      [DispId(1610809348), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809348), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    /// <summary>
    /// Marshaled as a COM interface pointer rather than a VARIANT, so the setter needs a COM object
    /// or a COM-visible managed object that implements InwNvCamera.
    /// </summary>
    [DispId(1610809350)]
    InwNvCamera Camera {
      [return: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610809350), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [param: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610809350), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610809352)]
    double LinearSpeed {
      [DispId(1610809352), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809352), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610809354)]
    double AngularSpeed {
      [DispId(1610809354), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809354), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610809356)]
    InwLUnitVec3f WorldUpVector {
      [return: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610809356), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [param: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610809356), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610809358)]
    double FocalDistance {
      [DispId(1610809358), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809358), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610874880)]
    InwNvViewer Viewer {
      [return: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610874880), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [param: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610874880), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    /// <summary>
    /// These are plain query methods with no setter; in COM interop each bool result is marshaled
    /// as a VARIANT_BOOL by default.
    /// </summary>
    [DispId(1610874882), MethodImpl(MethodImplOptions.InternalCall)]
    bool IsParadigmCollisionDetectionAllowed();
    [DispId(1610874883), MethodImpl(MethodImplOptions.InternalCall)]
    bool IsParadigmGravityAllowed();
  }
}
