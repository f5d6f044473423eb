namespace Autodesk.Pelvotor.Api
{
  using System;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;

  /// <summary>
  /// Represents a saved view, a viewpoint, or a folder that contains multiple saved
  /// views and viewpoints.
  /// </summary>
  public partial class SavedItem : NativeHandle
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="init">
    /// The <see cref="Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit"/>  object containing the information to initialize this object.
    /// </param>
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    protected SavedItem(ref NativeHandleInit init) : base(ref init) { }

    /// <summary>
    /// Creates a SavedItem wrapper around existing native data and settles its ownership.
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]
    new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
        var retVal = new SavedItem(ref reserved);
        NativeHandleImpl.GetOwnership(retVal);
        return  retVal;
    }

    /// <summary>
    /// Read-only status follows the wrapper's ownership rather than being fixed, unlike the interop
    /// wrappers.
    /// </summary>
    public override bool IsReadOnly
    {
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return InternalIsReadOnlyByOwnership(); }
    }

    /// <summary>
    /// No runtime checks are made here, so a released item yields a null pointer.
    /// </summary>
    internal unsafe global::LcOpSavedItem* GetNativePtr()
    {
        void* retVal = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        return  (global::LcOpSavedItem*)retVal;
    }

    /// <summary>
    /// Gets or sets the display name of the object.
    /// </summary>
    /// <value>The display name.</value>
    public string DisplayName
    {
        get
        { return GetName(); }
        set
        { SetName(value); }
    }

    /// <summary>
    /// Gets the <see cref="CommentCollection">CommentCollection</see>
    /// associated with this viewpoint.
    /// </summary>
    /// <value>The comments.</value>
    public CommentCollection Comments
    {
        get
        { return GetComments(); }
    }

    /// <summary>
    /// Creates a new instance of the same type as this saved item.
    /// </summary>
    /// <returns>The new saved item.</returns>
    public unsafe SavedItem CreateNewInstance()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        // The native type code is used to create an item of the same kind; the caller's wrapper
        // owns the result as eWRAPPER.
        return InternalCreator((IntPtr)(void*)NativeFunctions.unz(NativeFunctions.uoa(nativeThis)), NativeHandleOwnership.eWRAPPER, this);
    }

    /// <summary>
    /// Returns the group folder that contains this item.
    /// </summary>
    /// <returns>The parent folder of this object.</returns>
    public GroupItem Parent
    {
        get
        { return GetParent(); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance contains subitems.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is group; otherwise, <c>false</c>.
    /// </returns>
    public bool IsGroup
    {
        [return: MarshalAs( UnmanagedType.U1 )]
        get
        { return GetIsGroup(); }
    }

    /// <summary>
    /// Gets or sets the globally unique identifier for the object.
    /// </summary>
    /// <value>The GUID.</value>
    public Guid Guid
    {
        get
        { return GetGuid(); }
        set
        { SetGuid(value); }
    }

    /// <summary>
    /// Creates a unique copy of the saved item.
    /// </summary>
    /// <returns>The unique copy of the saved item.</returns>
    public unsafe SavedItem CreateUniqueCopy()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        // The copy is owned by its new wrapper, with this item recorded as the source.
        return InternalCreator((IntPtr)(void*)NativeFunctions.uny(nativeThis), NativeHandleOwnership.eWRAPPER, this);
    }

    /// <summary>
    /// Sets <see cref="DisplayName">DisplayName</see> to be unique in the group or document.
    /// </summary>
    /// <param name="group">The group in which DisplayName should be unique, or <c>null</c>.</param>
    public unsafe void MakeDisplayNameUnique(GroupItem group)
    {
        // false marks a modifying call, since the display name is changed.
        NativeHandleImpl.RuntimeChecks(this, false);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        // A disposed group is rejected, but a null group is allowed and is passed to native code
        // as a null pointer.
        if ((object)group != null && group.IsDisposed)
        {
            throw new ArgumentException("Argument 'group' has been Disposed", "group");
        }
        var group__ = default(LcOpGroupItem*);
        if ((NativeHandle)group != null)
        { group__ = (LcOpGroupItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(group); }
        // The third argument is always passed as 0.
        NativeFunctions.unx(nativeThis, group__, 0);
        GC.KeepAlive(group);
        GC.KeepAlive(this);
    }

    internal unsafe int GetSavedItemType()
    {
        // true marks a read-only query, so it is allowed even on read-only items.
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        var retVal = NativeFunctions.uoa(nativeThis);
        GC.KeepAlive(this);
        return retVal;
    }

    internal unsafe void MakePath(SavedItemReference path)
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        // Disposed paths are rejected; null is passed through as a null native path.
        if ((object)path != null && path.IsDisposed)
        {
            throw new ArgumentException("Argument 'path' has been Disposed", "path");
        }
        var path_ = default(LcOpElementItemPath*);
        if ((NativeHandle)path != null)
        { path_ = (LcOpElementItemPath*)(void*)(IntPtr)NativeHandleImpl.GetHandle(path); }
        NativeFunctions.unw(nativeThis, path_);
        GC.KeepAlive(path);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Same as the overload above, but takes the path as a vector of 32-bit indices.
    /// </summary>
    internal unsafe void MakePath(Autodesk.Pelvotor.Api.Interop.LcUInt32Vector path)
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        if ((object)path != null && path.IsDisposed)
        {
            throw new ArgumentException("Argument 'path' has been Disposed", "path");
        }
        var path_ = default(global::LcUInt32Vector*);
        if ((NativeHandle)path != null)
        { path_ = (global::LcUInt32Vector*)(void*)(IntPtr)NativeHandleImpl.GetHandle(path); }
        NativeFunctions.unw(nativeThis, path_);
        GC.KeepAlive(path);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Gets the expanded state of the item in the GUI.
    /// </summary>
    /// <returns>GUI expanded state.</returns>
    internal unsafe Autodesk.Pelvotor.Api.Interop.LcOpSavedItemGuiState GetGuiExpanded()
    {
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        // The native state is cast to the managed enum, so the two enums must keep matching
        // values.
        var retVal = (Autodesk.Pelvotor.Api.Interop.LcOpSavedItemGuiState)NativeFunctions.unv(nativeThis);
        GC.KeepAlive(this);
        return retVal;
    }

    /// <summary>
    /// Sets the expanded state of the item in the GUI.
    /// </summary>
    /// <param name="set">How the item is expanded in the GUI.</param>
    internal unsafe void SetGuiExpanded(Autodesk.Pelvotor.Api.Interop.LcOpSavedItemGuiState @set)
    {
        // Passes true even though this setter changes GUI state, so it is permitted on read-only
        // items.
        NativeHandleImpl.RuntimeChecks(this, true);
        var nativeThis = (global::LcOpSavedItem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this);
        NativeFunctions.unu(nativeThis, (LcOpSavedItem.GuiState)@set);
        GC.KeepAlive(@set);
        GC.KeepAlive(this);
    }

  }	// class SavedItem

}	// namespace Autodesk.Pelvotor.Api
