/*
 * Declares the managed form of a COM event interface for a drawing document, along with one
 * delegate type for each of several of its events. Each delegate copies the signature and
 * marshaling attributes of its interface member, so a handler receives the same types the
 * interface does. The interface is an imported IDispatch interface, so each member is called
 * through late-bound Invoke by its DispId, not by its position. Several events hand data back to
 * the caller through out or ref parameters.
 */
namespace Autodesk.AutoCAD.Interop
{
  using System;
  using System.Runtime.InteropServices;

  //Derived Enum, Struct and Delegate Types...


  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_WindowChangedEventHandler([In] Autodesk.AutoCAD.Interop.Common.AcWindowState WindowState);

  /// <summary>
  /// The ComAliasName only records the type-library alias, while managed code sees the identifier
  /// as a 64-bit long.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_ObjectErasedEventHandler([In, ComAliasName("AXDBLib.LONG_PTR")] long ObjectId);

  /// <summary>
  /// A C# handler must assign the out menu before it returns, and the interface it assigns goes
  /// back to the caller as a COM interface pointer.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_BeginShortcutMenuOsnapEventHandler([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_WindowMovedOrResizedEventHandler([In, ComAliasName("AXDBLib.LONG_PTR")] long HWNDFrame, [In] bool bMoved);

  /// <summary>
  /// Because of the IDispatch marshaling, the object arrives as a late-bound COM object, and its
  /// members are reached through dispatch calls.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_ObjectAddedEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Object);

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_BeginShortcutMenuDefaultEventHandler([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_EndLispEventHandler();

  /// <summary>
  /// With [In, Out] on a ref parameter, the value goes in to the handler, and whatever value the
  /// handler leaves is copied back to the caller.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_BeginDocCloseEventHandler([In, Out] ref bool Cancel);

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_EndShortcutMenuEventHandler([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);

  /// <summary>
  /// Both out parameters must be assigned before a handler returns, even if it only needs one of
  /// them.
  /// </summary>
  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_BeginShortcutMenuEditEventHandler([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu, [MarshalAs(UnmanagedType.Interface)] out AcadSelectionSet SelectionSet);

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_ObjectModifiedEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object Object);

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_DeactivateEventHandler();

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_SelectionChangedEventHandler();

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_BeginShortcutMenuGripEventHandler([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_BeginCloseEventHandler();

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_LispCancelledEventHandler();

  [ComVisible(false)]
  public delegate void _DAcadDocumentEvents_ActivateEventHandler();


  //Interface: _DAcadDocumentEvents
  [Guid("C23CD708-8722-4ED0-951C-22B1617B0B91")]
  [ComImport()]
  [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface _DAcadDocumentEvents
  {
    /// <summary>
    /// Callers find members by these DispIds, so changing an id breaks event delivery for that
    /// member even if its name and signature stay the same.
    /// </summary>
    [DispId(1)]
    void BeginSave([In, MarshalAs(UnmanagedType.BStr)] string FileName);
    [DispId(2)]
    void EndSave([In, MarshalAs(UnmanagedType.BStr)] string FileName);
    [DispId(6)]
    void BeginCommand([In, MarshalAs(UnmanagedType.BStr)] string CommandName);
    [DispId(7)]
    void EndCommand([In, MarshalAs(UnmanagedType.BStr)] string CommandName);
    [DispId(8)]
    void BeginLisp([In, MarshalAs(UnmanagedType.BStr)] string FirstLine);
    [DispId(9)]
    void EndLisp();
    [DispId(10)]
    void LispCancelled();
    [DispId(11)]
    void SelectionChanged();
    [DispId(12)]
    void Activate();
    [DispId(13)]
    void Deactivate();
    /// <summary>
    /// UnmanagedType.Struct marshals this parameter as a VARIANT, so the object holds whatever
    /// value that VARIANT carries.
    /// </summary>
    [DispId(14)]
    void BeginRightClick([In, MarshalAs(UnmanagedType.Struct)] object PickPoint);
    [DispId(15)]
    void BeginShortcutMenuDefault([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);
    [DispId(16)]
    void BeginShortcutMenuEdit([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu, [MarshalAs(UnmanagedType.Interface)] out AcadSelectionSet SelectionSet);
    [DispId(17)]
    void BeginShortcutMenuCommand([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu, [In, MarshalAs(UnmanagedType.BStr)] string Command);
    [DispId(18)]
    void BeginShortcutMenuGrip([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);
    [DispId(19)]
    void BeginShortcutMenuOsnap([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);
    /// <summary>
    /// This member sits out of numeric order between 19 and 20. That is harmless, because dispatch
    /// matches members by id and not by where they are declared.
    /// </summary>
    [DispId(30)]
    void EndShortcutMenu([MarshalAs(UnmanagedType.Interface)] out AcadPopupMenu ShortcutMenu);
    [DispId(20)]
    void BeginDoubleClick([In, MarshalAs(UnmanagedType.Struct)] object PickPoint);
    [DispId(21)]
    void ObjectAdded([In, MarshalAs(UnmanagedType.IDispatch)] object Object);
    [DispId(22)]
    void ObjectErased([In, ComAliasName("AXDBLib.LONG_PTR")] long ObjectId);
    [DispId(23)]
    void ObjectModified([In, MarshalAs(UnmanagedType.IDispatch)] object Object);
    [DispId(24)]
    void BeginPlot([In, MarshalAs(UnmanagedType.BStr)] string DrawingName);
    [DispId(25)]
    void EndPlot([In, MarshalAs(UnmanagedType.BStr)] string DrawingName);
    [DispId(29)]
    void WindowMovedOrResized([In, ComAliasName("AXDBLib.LONG_PTR")] long HWNDFrame, [In] bool bMoved);
    [DispId(31)]
    void LayoutSwitched([In, MarshalAs(UnmanagedType.BStr)] string LayoutName);
    [DispId(32)]
    void WindowChanged([In] Autodesk.AutoCAD.Interop.Common.AcWindowState WindowState);
    [DispId(33)]
    void BeginClose();
    /// <summary>
    /// Unlike the parameterless BeginClose, this event passes a flag by reference, so a handler's
    /// change to it reaches the caller.
    /// </summary>
    [DispId(34)]
    void BeginDocClose([In, Out] ref bool Cancel);
  }
}
