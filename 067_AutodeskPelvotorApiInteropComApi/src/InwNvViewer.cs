/*
 * Declares the dual COM interface for the viewer object that a viewpoint's Viewer property returns
 * and accepts. It exposes read-write switches for gravity, collision detection and auto crouch,
 * and a camera mode, on top of the same leading members the viewpoint interface declares. Every
 * call goes through the runtime's COM wrapper to the native implementation, and a failing HRESULT
 * comes back as an exception.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi {
  [ComImport, Guid("780497DC-538F-4250-8C71-419C8950E8B8"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
  public interface InwNvViewer : InwBase {
    [DispId(1610743808)] bool nwReadOnly { [DispId(1610743808), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [DispId(1610743809)] bool nwInvalidated { [DispId(1610743809), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [DispId(1610743810)] int nwHandle { [DispId(1610743810), TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [DispId(1610743811)] int nwID { [DispId(1610743811), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [DispId(1610743812)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
    [DispId(1610743813)] int nwProcess { [DispId(1610743813), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
    [DispId(1610743814)] int nwThread { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743814), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
    [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(991), MethodImpl(MethodImplOptions.InternalCall)]
    void nwInit([In] int nw_ptr, [In] int nw_lock);
    [DispId(992), TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall)]
    void nwInvalidate();
    [DispId(1610743817)]
    int nwLock {
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743817), TypeLibFunc(TypeLibFuncFlags.FHidden)] get;
      [param: In]
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743817), TypeLibFunc(TypeLibFuncFlags.FHidden)] set;
    }

    [DispId(1610743819)]
    bool nwOwn {
      [DispId(1610743819), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610743819), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden)] set;
    }

    [DispId(1610743821)]
    string ObjectName {
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743821)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }
    [DispId(1610743822)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    object Copy();
    /// <summary>
    /// The setter takes the value as an in-only argument and returns nothing, so a value the native
    /// side rejects shows up only as a COMException raised from the failing HRESULT.
    /// </summary>
    [DispId(1610809344)]
    bool Gravity {
      [DispId(1610809344), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809344)] set;
    }
    [DispId(1610809346)]
    bool CollisionDetection {
      [DispId(1610809346), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809346), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1610809348)]
    bool AutoCrouch {
      [DispId(1610809348), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809348)] set;
    }

    /// <summary>
    /// The enum crosses as its underlying integer, and the marshaler does not check that the value
    /// is a defined member of nwECameraMode.
    /// </summary>
    [DispId(1610809350)]
    nwECameraMode CameraMode {
      [DispId(1610809350), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [DispId(1610809350), MethodImpl(MethodImplOptions.InternalCall)] set;
    }
  }
}
