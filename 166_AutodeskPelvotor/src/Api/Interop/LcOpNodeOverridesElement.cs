using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// State session SavedViewpoint subrecord for node overriding per session
  /// </summary>
  /// <remarks>
  /// The C++ controller overrides the behaviour of the PathDict cache
  /// to provide customized behavior based on the type associated with the
  /// lookup path. 
  /// </remarks>
  /// <seealso cref="Autodesk.Pelvotor.Api.Interop.LcOpPathDictElement"/> 
  public class LcOpNodeOverridesElement : LcOpPathDictElement
  {
    #region Constructors and Destructors

    /// <summary>
    /// Internal constructor, used by generated API.
    /// </summary>
    /// <param name="init">NativeHandleInit structure</param> 
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpNodeOverridesElement(ref Internal.ApiImplementation.NativeHandleInit init)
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
      // Ownership is taken as soon as the wrapper exists so the native object is released with it.
      var wrapper = new LcOpNodeOverridesElement(ref reserved);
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
    internal unsafe global::LcOpNodeOverridesElement* GetNativePtr()
    {
      // Valid only while this wrapper is alive; the KeepAlive below covers just this method.
      var result = (global::LcOpNodeOverridesElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return result;
    }

    #endregion Methods

    #region Methods

    /// <summary>
    /// The returned element is created with external ownership, so this wrapper does not free it.
    /// </summary>
    public unsafe static LcOpElement Create()
    {
      return Autodesk.Pelvotor.Api.Interop.LcOpElement.InternalCreator((System.IntPtr) NativeFunctions.ukq(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    /// <summary>
    /// GetClass and GetElementClassName read the same native class record.
    /// </summary>
    public unsafe static LcOpElementClass GetClass()
    {
      return Autodesk.Pelvotor.Api.Interop.LcOpElementClass.InternalCreator((System.IntPtr) NativeFunctions.ukp(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    public unsafe static string GetElementClassName()
    {
      // Reads the first pointer-sized field of the class record as an ASCII string pointer.
      return Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(long*) NativeFunctions.ukp());
    }

    #endregion Methods
  }
}
