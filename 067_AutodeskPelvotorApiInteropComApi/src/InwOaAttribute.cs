/*
 * Declares the dual COM interface for a scene attribute object. It adds a user name that can be
 * read and written, two class names that can only be read, and a Rename call, on top of the same
 * leading members the other interfaces declare. Every string crosses as a BSTR, and the runtime
 * converts it to and from a managed string. As with the other interfaces, the members are listed
 * in the order that sets the vtable slots.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi {
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), ComImport, Guid("7CA0D66B-EAFF-11D4-A066-00B0D011BBC8")]
  public interface InwOaAttribute : InwOaSceneBase {
    [DispId(1610743808)] bool nwReadOnly { [DispId(1610743808), MethodImpl(MethodImplOptions.InternalCall)] get; }
    [DispId(1610743809)] bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743809)] get; }
    [DispId(1610743810)] int nwHandle { [TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall), DispId(1610743810)] get; }
    [DispId(1610743811)] int nwID { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743811)] get; }
    [DispId(1610743812)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
    [DispId(1610743813)] int nwProcess { [DispId(1610743813), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
    [DispId(1610743814)] int nwThread { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743814), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }
    [TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall), DispId(991)]
    void nwInit([In] int nw_ptr, [In] int nw_lock);
    [DispId(992), TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall)]
    void nwInvalidate();
    [DispId(1610743817)]
    int nwLock {
      [DispId(1610743817), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FHidden)] get;
      [param: In]
      [TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall), DispId(1610743817)] set;
    }

    [DispId(1610743819)]
    bool nwOwn {
      [DispId(1610743819), MethodImpl(MethodImplOptions.InternalCall)] get;
      [param: In]
      [TypeLibFunc(TypeLibFuncFlags.FHidden), MethodImpl(MethodImplOptions.InternalCall), DispId(1610743819)] set;
    }

    [DispId(1610743821)]
    string ObjectName {
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743821)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743822)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object Copy();

    /// <summary>
    /// UserName is the only string property here with a setter; a managed null is passed to the
    /// native side as a null BSTR.
    /// </summary>
    [DispId(1610809344)]
    string UserName {
      [DispId(1610809344), MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      [DispId(1610809344), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    /// <summary>
    /// ClassUserName and ClassName have getters only; in this interface, Rename is the only member
    /// that takes class name values.
    /// </summary>
    [DispId(1610809346)]
    string ClassUserName {
      [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }
    [DispId(1610809347)]
    string ClassName {
      [DispId(1610809347), MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }
    /// <summary>
    /// Both names go in one call, class_name first and class_username second. Because both are
    /// strings, swapping them still compiles and marshals without error, so callers must keep this
    /// order to match the native method.
    /// </summary>
    [DispId(1610809348), MethodImpl(MethodImplOptions.InternalCall)]
    void Rename([In, MarshalAs(UnmanagedType.BStr)] string class_name, [In, MarshalAs(UnmanagedType.BStr)] string class_username);
  }
}
