using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
  ///<summary>
  /// Focus set session SavedViewpoint subrecord
  ///</summary>
  public class LcOpFindSpecElement : LcOpElement
  {
    #region Constructors and Destructors

    /// <summary>
    /// Internal constructor, used by generated API.
    /// </summary>
    /// <param name="init">NativeHandleInit structure</param> 
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpFindSpecElement(ref Internal.ApiImplementation.NativeHandleInit init)
        : base(ref init)
    {
    }

    #endregion Constructors and Destructors

    #region Methods

    /// <summary>
    /// Factory method used to instantiate the native handle on behalf of the Internal.ApiImplementation.NativeHandleImpl
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
    {
      // Ownership is taken at construction so the native element is freed with the wrapper.
      var wrapper = new LcOpFindSpecElement(ref reserved);
      Internal.ApiImplementation.NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    #endregion Methods

    #region Properties

    /// <summary>
    /// True if this object is read-only.
    /// </summary>
    public override bool IsReadOnly { [return:MarshalAs(UnmanagedType.U1)] get { return false; } }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns a pointer to the embedded native type.
    /// </summary>
    internal unsafe global::LcOpFindSpecElement* GetNativePtr()
    {
      // The pointer remains valid only while this wrapper is alive and not disposed.
      var result = (global::LcOpFindSpecElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return result;
    }

    #endregion Methods

    #region Methods

    public unsafe static LcOpElement Create()
    {
      // Externally owned result; disposing it does not free the native element.
      return Autodesk.Pelvotor.Api.Interop.LcOpElement.InternalCreator((System.IntPtr) NativeFunctions.uka(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    public unsafe static LcOpElementClass GetClass()
    {
      // Same class record whose name GetClassName reads.
      return Autodesk.Pelvotor.Api.Interop.LcOpElementClass.InternalCreator((System.IntPtr) NativeFunctions.ujz(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }
  
    public static string GetClassName()
    {
      unsafe
      {
        // The class name is read from the class record's first pointer-sized field.
        return Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(long*) NativeFunctions.ujz());
      }
    }
    #endregion Methods
  }
}
