/*
 * Wraps a native navigation driver for CAD navigators in a managed handle that derives from the
 * driver wrapper and never reports read-only. There are two ways to create one. InternalFactory
 * takes an init record the handle machinery has already filled. InternalCreator builds that record
 * from a raw pointer, an ownership kind and a parent wrapper, and it returns null for a null
 * pointer. GetNativePtr turns the stored handle back into the native navigator type.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;

  /// <summary>
  /// A navigation driver for CAD navigators
  /// </summary>
  /// <seealso cref="LcNvNavDriver">LcNvNavDriver</seealso>

  public class LcNvNavigator : LcNvNavDriver
  {
    #region Internal Members

    /// <exclude />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected LcNvNavigator(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <exclude />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    static public new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // `new` hides the base driver's factory, so that factory lookups for this type build an
      // LcNvNavigator and not the base driver wrapper.
      LcNvNavigator handle = new LcNvNavigator(ref reserved);
      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    /// <summary>
    /// This object is never read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
      get
      {
        // Always false. Unlike Graphics, this does not depend on render state or ownership.
        return false;
      }
    }

    /// <exclude />
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    static public LcNvNavigator InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
    {
      unsafe      
      {
        global::LcNvNavigator* navigatorPtr = (global::LcNvNavigator*)handleIn.ToPointer();
        // A null native pointer gives a null wrapper, not an exception.
        if (navigatorPtr == null)
          return null;

        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved;
        // The init record carries the pointer, how it is owned, and the parent wrapper it was
        // obtained from.
        reserved.NativePtr = navigatorPtr;
        reserved.Ownership = ownership;
        reserved.Source = parent;
        
        // The wrapper is built directly with the constructor here instead of going through
        // InternalFactory.
        LcNvNavigator handle = new LcNvNavigator(ref reserved);
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(handle);
        return handle;
    
      }
    }

    /// <exclude />
    internal unsafe global::LcNvNavigator *GetNativePtr()
    {
      global::LcNvNavigator *ptr;
      System.IntPtr p = 
        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      // Reinterprets the stored handle as the native navigator type without any check.
      ptr = (global::LcNvNavigator*)(void*)p;
      GC.KeepAlive(this);
      return ptr;
    } //  |------->  GetNativePtr

    #endregion
  }
}
