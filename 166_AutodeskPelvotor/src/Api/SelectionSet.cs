using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Defines a selection set.
  /// </summary>
  /// <seealso cref="IsolateCategory.SelectionSets" />
  public partial class SelectionSet : SavedItem
  {
    #region Methods

    /// <summary>
    /// Gets selected model items of this object if it is in a document.
    /// </summary>
    /// <returns>ModelItemCollection</returns>
    public ModelItemCollection GetSelectedItems()
    {
      // DocumentObject is null for a set not held by a document, so the caller must use the
      // overload that takes the owning document instead.
      Document document = DocumentObject;
      if(document == null)
        throw new System.InvalidOperationException("Only valid for SelectionSet in a Document");
      // GetSelection is resolved against the document's state, which is why a detached set cannot
      // answer on its own.
      var value = GetSelection(document.State);
      // Keeps this wrapper, and so its native object, alive until the selection has been built
      // from it.
      GC.KeepAlive(this);
      return value;
    }

    /// <summary>
    /// Gets selected model items of this object.
    /// </summary>
    /// <param name="document">Document owning this SelectionSet</param>
    /// <returns>ModelItemCollection</returns>
    public ModelItemCollection GetSelectedItems(Document document)
    {
      // No check is made that this set belongs to the given document; the caller is responsible
      // for passing its owner.
      var value = GetSelection(document.State);
      GC.KeepAlive(this);
      return value;
    }

    /// <summary>
    /// Copy state from another instance
    /// </summary>
    public void CopyFrom(SelectionSet value)
    {
      // C# preamble
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      unsafe
      {
        // The raw pointer does not keep the wrapper alive, so every use of it below is followed by
        // a KeepAlive on the owning object.
        var self = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
        GC.KeepAlive(this);
        // The null check comes after this object's runtime checks, so a disposed or read-only
        // target fails before the argument is looked at.
        if((NativeHandle) null == (NativeHandle) value)
          throw new System.ArgumentNullException("value", "Argument 'value' is null");
        if((null != (object) value) && value.IsDisposed)
          throw new System.ArgumentException("Argument 'value' has been Disposed", "value");
        // Obtained only after both checks above, so the native copy never receives a null or freed
        // source pointer.
        var valuePtr = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(value).ToPointer();
        // call actual C++ member
        // Return value: void
        NativeFunctions.qaf(
          // [in]LcOpSelectionSet * The object
          self, 
          // [in]LcOpSelectionSet * Source selection contents
          valuePtr);
        // Both wrappers must survive until the native copy returns, or a finalizer could free
        // either object mid-call.
        GC.KeepAlive(value);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Copy state from another instance
    /// </summary>
    public void CopyFrom(IEnumerable<ModelItem> from)
    {
      // C# preamble
      EditExplicitSelection().CopyFrom(from);
      // The list of model items replaces only the explicit picks, through the editable explicit
      // selection, not the saved search.
      GC.KeepAlive(this);
    }

    #endregion Methods

    #region Constructors and Destructors

    /// <summary>
    /// Internal constructor, used by generated API.
    /// </summary>
    /// <param name="init">NativeHandleInit structure</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected SelectionSet(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {
    }

    #endregion Constructors and Destructors

    #region Properties

    /// <summary>
    /// True if this object is read-only.
    /// </summary>
    public override bool IsReadOnly
    {
      // Marshals the result as a one-byte boolean to match the native bool.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Read-only status comes from who owns the native object, not from a fixed value as in the
        // element wrappers.
        return InternalIsReadOnlyByOwnership();
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Compare the current instance with another object of the same type to see if they have equivalent values.
    /// </summary>
    /// <param name="value"> A SelectionSet to compare to this instance. </param>
    /// <returns> true if the two objects have equivalent values, false otherwise. </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool ValueEquals(SelectionSet value)
    {
      // Argument order does not matter; the static overload treats both sides the same.
      return ValueEquals(value, this);
    }

    #endregion Methods

    #region Methods

    /// <summary>
    /// Compare two object of the same type to see if they have equivalent values.
    /// </summary>
    /// <param name="value1"> A SelectionSet to compare. </param>
    /// <param name="value2"> A SelectionSet to compare. </param>
    /// <returns> true if the two objects have equivalent values, false otherwise. </returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool ValueEquals(SelectionSet value1, SelectionSet value2)
    {
      // Null or disposed values never compare equal, not even to each other, so two nulls give
      // false.
      if((NativeHandle) null == (NativeHandle) value1)
        return false;
      if((NativeHandle) null == (NativeHandle) value2)
        return false;
      if(value1.IsDisposed)
        return false;
      if(value2.IsDisposed)
        return false;
      // Identity short-cut; skips the native comparison for the same wrapper.
      if(object.ReferenceEquals(value1, value2))
        return true;
      unsafe
      {
        var selfptr = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(value1).ToPointer();
        var thatptr = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(value2).ToPointer();
        // Two wrappers over one native object count as equal without a native call.
        if(selfptr == thatptr)
          return true;
        return NativeFunctions.vyx(selfptr, thatptr);
      }
    }

    #endregion Methods

    #region Methods

    /// <summary>
    /// Returns a pointer to the embedded native type.
    /// </summary>
    internal unsafe LcOpSelectionSet* GetNativePtr()
    {
      // The pointer stays valid only while this wrapper is alive and not disposed; callers must
      // keep it alive themselves.
      var result = (LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return result;
    }

    #endregion Methods

    #region Methods

    /// <summary>
    /// Does this instance have any explicitly selected items
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool HasExplicitSelection()
    {
      // C# preamble
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        // The second RuntimeChecks argument is true for read-only queries here and false for the
        // mutating calls in this file.
        var self = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
        GC.KeepAlive(this);
        // call actual C++ member
        // Return value: bool
        bool __retres = NativeFunctions.qae(
          // [in]LcOpSelectionSet * The object
          self);
        GC.KeepAlive(this);
        return __retres;
      }
    }

    #endregion Methods

    #region Properties

    /// <summary>
    /// Returns true if this instance has any explicitly selected model items
    /// </summary>
    public bool HasExplicitModelItems
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // A set can hold explicit items and a search at once; this reports only the explicit part.
        return HasExplicitSelection();
      }
    }

    /// <summary>
    /// Returns the explicitly selected model items in this instance, or an empty collection
    /// </summary>
    public ModelItemCollection ExplicitModelItems
    {
      get
      {
        return GetExplicitSelection();
      }
    }

    #region Methods

    /// <summary>
    /// Is this selection implicit
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsImplicit()
    {
      // C# preamble
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        var self = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
        GC.KeepAlive(this);
        // call actual C++ member
        // Return value: bool
        bool __retres = NativeFunctions.pzz(
          // [in]LcOpSelectionSet * The object
          self);
        GC.KeepAlive(this);
        return __retres;
      }
    }

    #endregion Methods

    #region Properties

    /// <summary>
    /// Is this selection implicit
    /// </summary>
    public bool HasSearch
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // HasSearch and IsImplicit are the same test: a selection is implicit when it carries a
        // search.
        return IsImplicit();
      }
    }

    /// <summary>
    /// Return the find spec used for the search.
    /// This will default to an empty search if no search is defined.
    /// </summary>
    public Search Search
    {
      get
      {
        // Never null when no search is defined; an empty search is returned instead.
        return GetImplicitFindSpec();
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Resolves the search, if any, results adds all explicit results to
    /// the state's external selection set.
    /// </summary>
    internal void MakeVisible(Interop.LcOpState state)
    {
      // C# preamble
      Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
      unsafe
      {
        var self = (global::LcOpSelectionSet*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
        GC.KeepAlive(this);
        // A null state is allowed and reaches native code as a null pointer; only a disposed one
        // is rejected.
        if((null != (object) state) && state.IsDisposed)
          throw new System.ArgumentException("Argument 'state' has been Disposed", "state");
        global::LcOpState* statePtr;
        if((NativeHandle) state == (NativeHandle) null)
          statePtr = null;
        else
          statePtr = (global::LcOpState*) Internal.ApiImplementation.NativeHandleImpl.GetHandle(state).ToPointer();
        // call actual C++ member
        // Return value: void
        Module1.ukl(
          // [in]LcOpSelectionSet * The object
          self, 
          // [in]LcOpState * state
          statePtr);
        // The state wrapper must outlive the native call that reads its pointer.
        GC.KeepAlive(state);
        GC.KeepAlive(this);

      }
    }

    #endregion Methods

    #endregion Properties

  }
}
