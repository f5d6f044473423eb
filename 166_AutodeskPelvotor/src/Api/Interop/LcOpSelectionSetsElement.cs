using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
  ///<summary>
  /// State session SelectionSetsElement, extends SavedItemsElement
  ///</summary>
  public class LcOpSelectionSetsElement : LcOpSavedItemsElement
  {
    #region Constructors and Destructors

    /// <summary>
    /// Internal constructor, used by generated API.
    /// </summary>
    /// <param name="init">NativeHandleInit structure</param> 
    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpSelectionSetsElement(ref Internal.ApiImplementation.NativeHandleInit init)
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
      // Ownership is taken at construction so the native element is released with this wrapper.
      var wrapper = new LcOpSelectionSetsElement(ref reserved);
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
    internal unsafe global::LcOpSelectionSetsElement* GetNativePtr()
    {
      // Valid only while this wrapper is alive and not disposed.
      var result = (global::LcOpSelectionSetsElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return result;
    }

    #endregion Methods

    #region Methods

    public unsafe static LcOpElement Create()
    {
      // Externally owned result; this wrapper never frees it.
      return Autodesk.Pelvotor.Api.Interop.LcOpElement.InternalCreator((System.IntPtr) NativeFunctions.ukg(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    public unsafe static LcOpElementClass GetClass()
    {
      return Autodesk.Pelvotor.Api.Interop.LcOpElementClass.InternalCreator((System.IntPtr) NativeFunctions.ukf(), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
    }

    public unsafe static string GetElementClassName()
    {
      // Class name comes from the first pointer-sized field of the class record returned by
      // GetClass.
      return Internal.ApiImplementation.NativeHandleImpl.MarshalFromAscii(*(long*) NativeFunctions.ukf());
    }

    /// <summary>
    /// Returns true if the type is a permissible saved item.
    /// </summary>
    /// <param name="type">The enumerated type.</param>
    /// <returns>True if the enumerated type is an appropriate type for this collection.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool CanAddType(int type)
    {
      // A plain int is passed by value; the KeepAlive on it has no effect on lifetime.
      bool result = NativeFunctions.uke(type);
      GC.KeepAlive(type);
      return result;
    }

    /// <summary>
    /// Constructs this element to resolve to item.
    /// </summary>
    /// <param name="item">The path to which to resolve.</param>
    /// <param name="path">The elements to which this element resolves.</param>
    /// <returns>True if result is cacheable.</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool MakePath(LcUInt32Vector item, SelectionSource path)
    {
      // C# preamble
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      // A null item is rejected, but a null path is passed on as a null pointer.
      var self = (global::LcOpSelectionSetsElement*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      if((NativeHandle) null == (NativeHandle) item)
        throw new System.ArgumentNullException("item", "Argument 'item' is null");
      if((null != (object) item) && item.IsDisposed)
        throw new System.ArgumentException("Argument 'item' has been Disposed", "item");
      if((null != (object) path) && path.IsDisposed)
        throw new System.ArgumentException("Argument 'path' has been Disposed", "path");
      // Both pointers are taken only after the disposed checks, so no freed object reaches native
      // code.
      var itemPtr = (global::LcUInt32Vector*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(item).ToPointer();
      global::LcOpFindSelectionPath* pathPtr;
      if((NativeHandle) path == (NativeHandle) null)
        pathPtr = null;
      else
        pathPtr = (global::LcOpFindSelectionPath*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(path).ToPointer();
      // call actual C++ member
      // Return value: bool
      bool __retres = NativeFunctions.ukd(
        // [in]LcOpSelectionSetsElement * The object
        self, 
        // [in]LcUInt32Vector * item
        itemPtr, 
        // [in]LcOpFindSelectionPath * path
        pathPtr);
      GC.KeepAlive(item);
      GC.KeepAlive(path);
      GC.KeepAlive(this);
      return __retres;
    }

    /// <summary>
    /// Resolves the search, if any, results adds all explicit results to
    /// the current external selection set.
    /// </summary>
    public unsafe static void MakeVisible(Api.Interop.LcOpState state, Api.SelectionSet set)
    {
      // C# preamble
      if((null != (object) state) && state.IsDisposed)
        throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
      // state may be null, but set must not be; the native call dereferences the set.
      if((NativeHandle) null == (NativeHandle) set)
        throw new System.ArgumentNullException("set", "Argument 'set' is null");
      if((null != (object) set) && set.IsDisposed)
        throw new System.ArgumentException("Argument 'set' has been Disposed", "set");
      global::LcOpState* statePtr;
      if((NativeHandle) state == (NativeHandle) null)
        statePtr = null;
      else
        statePtr = (global::LcOpState*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(state).ToPointer();
      // Uses the same native routine as SelectionSet.MakeVisible, with the set in place of the
      // instance.
      var setPtr = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(set).ToPointer();
      // call actual C++ member
      // Return value: void
      Module1.ukl(
        // [in]LcOpSelectionSet * set
        setPtr, 
        // [in]LcOpState * state
        statePtr);
      // Both wrappers must outlive the native call; no instance exists to keep alive, as the
      // method is static.
      GC.KeepAlive(state);
      GC.KeepAlive(set);
    }

    #endregion Methods
  }
}
