using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
  ///<summary>
  /// RedlineElement extends ElementBase, modelling a string represented by Pelvotor-2013/Resource/Model/redline.xml
  ///</summary> 
  public class LcOpRedlineElement : LcOpElement
  {
    #region Constructors and Destructors

    /// <summary>
    /// Internal constructor, used by generated API.
    /// </summary>
    /// <param name="init">NativeHandleInit structure</param> 
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpRedlineElement(ref Internal.ApiImplementation.NativeHandleInit init)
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
      // The wrapper takes ownership of the native element immediately after it is built.
      var wrapper = new LcOpRedlineElement(ref reserved);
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
    internal unsafe global::LcOpRedlineElement* GetNativePtr()
    {
      // The pointer remains valid only while this wrapper lives.
      var result = (global::LcOpRedlineElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return result;
    }

    #endregion Methods

    #region Methods

    public unsafe static LcOpElement Create()
    {
      // The new element is externally owned; this wrapper does not release it.
      return Autodesk.Pelvotor.Api.Interop.LcOpElement.InternalCreator((System.IntPtr) NativeFunctions.ukc(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    public unsafe static LcOpElementClass GetClass()
    {
      // Same class record whose first field GetElementClassName reads.
      return Autodesk.Pelvotor.Api.Interop.LcOpElementClass.InternalCreator((System.IntPtr) NativeFunctions.ukb(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    public unsafe static string GetElementClassName()
    {
      // Reads the class record's first pointer-sized field as an ASCII string.
      return Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(long*) NativeFunctions.ukb());
    }

    #endregion Methods
  }
}
