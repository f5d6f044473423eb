using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
  ///<summary>
  /// Focus set session SavedViewpoint subrecord
  ///</summary>
  public class LcOpSelectionElement : LcOpElement
  {
    #region Constructors and Destructors

    /// <summary>
    /// Internal constructor, used by generated API.
    /// </summary>
    /// <param name="init">NativeHandleInit structure</param> 
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpSelectionElement(ref Internal.ApiImplementation.NativeHandleInit init)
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
      // The wrapper takes ownership of its native object immediately after construction.
      var wrapper = new LcOpSelectionElement(ref reserved);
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
    internal unsafe global::LcOpSelectionElement* GetNativePtr()
    {
      var result = (global::LcOpSelectionElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return result;
    }

    #endregion Methods

    #region Methods

    public unsafe static LcOpElement Create()
    {
      // Returned with external ownership; disposing the wrapper does not release the native
      // element.
      return Autodesk.Pelvotor.Api.Interop.LcOpElement.InternalCreator((System.IntPtr) NativeFunctions.ukk(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    public unsafe static LcOpElementClass GetClass()
    {
      // Same class record that GetClassName dereferences below.
      return Autodesk.Pelvotor.Api.Interop.LcOpElementClass.InternalCreator((System.IntPtr) NativeFunctions.ukj(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }
  
    public static string GetClassName()
    {
      unsafe
      {
        // The class name is read from the first pointer-sized field of the class record.
        return Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(long*) NativeFunctions.ukj());
      }
    }
    #endregion Methods
    #region Methods

    /// <summary>
    /// Set the current selection based on the findspec plus selection.
    /// 
    /// If the current selection is a path-list rather than a findspec selection,
    /// this selection is used if no further selection change occurs. If the 
    /// find result of this selection is subsequently used to change the
    /// selection, the path-list is not restored.
    /// 
    /// If the current selection is a findspec selection, this selection replaces the
    /// stored findspec data. 
    /// </summary>
    public unsafe void Set(Selection sel, Api.Interop.LcOpState state)
    {
      // C# preamble
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      // Checks run with false here, marking Set as a call that changes this element.
      var self = (global::LcOpSelectionElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // sel is required, while state may be null and is passed through as a null pointer.
      if((NativeHandle) null == (NativeHandle) sel)
        throw new System.ArgumentNullException("sel", "Argument 'sel' is null");
      if((null != (object) sel) && sel.IsDisposed)
        throw new System.ArgumentException("Argument 'sel' has been Disposed", "sel");
      if((null != (object) state) && state.IsDisposed)
        throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
      // The Selection wrapper is handed to native code as its find-selection object.
      var selPtr = (global::LcOpFindSelection*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(sel).ToPointer();
      global::LcOpState* statePtr;
      if((NativeHandle) state == (NativeHandle) null)
        statePtr = null;
      else
        statePtr = (global::LcOpState*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(state).ToPointer();
      // call actual C++ member
      // Return value: void
      NativeFunctions.pzo(
        // [in]LcOpSelectionElement * The object
        self, 
        // [in]LcOpFindSelection * sel
        selPtr, 
        // [in]LcOpState * state
        statePtr);
      // All three wrappers must stay alive until the native call has finished with their pointers.
      GC.KeepAlive(sel);
      GC.KeepAlive(state);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Return a reference to the proxy selection for this
    /// element.
    /// </summary>
    public unsafe static Autodesk.Pelvotor.Api.Selection GetProxyFindSelection()
    {
      // The proxy selection is shared and externally owned; disposing the returned wrapper does
      // not free it.
      return Autodesk.Pelvotor.Api.Selection.InternalCreator((System.IntPtr) NativeFunctions.uki(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    /// <summary>
    /// Get the current unresolved findspec selection
    /// </summary>
    public unsafe void GetUnresolvedFindSelection(Api.Selection sel)
    {
      // C# preamble
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      var self = (global::LcOpSelectionElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      // Unlike Set, a null sel is accepted here and reaches native code as a null pointer.
      if((null != (object) sel) && sel.IsDisposed)
        throw new System.ArgumentException("Argument 'sel' has been Disposed", "sel");
      global::LcOpFindSelection* selPtr;
      if((NativeHandle) sel == (NativeHandle) null)
        selPtr = null;
      else
        selPtr = (global::LcOpFindSelection*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(sel).ToPointer();
      // call actual C++ member
      // Return value: void
      NativeFunctions.ukh(
        // [in]LcOpSelectionElement * The object
        self, 
        // [in]LcOpFindSelection * sel
        selPtr);
      // sel is filled in by the native call, so it must stay alive until that call returns.
      GC.KeepAlive(sel);
      GC.KeepAlive(this);
    }

    #endregion Methods
  }
}
