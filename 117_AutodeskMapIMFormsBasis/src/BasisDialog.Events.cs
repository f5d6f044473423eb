/*
 * Gives a record dialog plug-in its standard toolbar, context menu and enabling rules, and routes
 * their clicks to the hosted dialog's record, mode, filter and map operations. The constructor
 * subscribes to the host's lifecycle events and creates the buttons, menu items and confirm boxes,
 * most of them through properties whose setters attach the matching handler. PreLoad fixes the
 * add, edit, delete and global-update rights from table privileges, the table name and the feature
 * class. InitToolbar and InitContextMenu then build the UI, and InitComplete wires job events and
 * layout refreshes. ModeChanged, RecordMoved and the connection's job events all lead to
 * RefreshLockState, which works out which editing buttons are enabled from those rights and the
 * current record. Confirmations go through ConfirmBox objects whose Executed events finish the
 * action, except single-record delete on the non-web product, which asks with a modal message box.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interaction;
using static Autodesk.Map.IM.Map.MapLogic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Basis;

public partial class BasisDialog : DialogPlugIn
{
	/// <summary>
	/// Each control field from here down to the connection is read and written through a same-named
	/// property. Where that property's setter names a handler, assigning a new control detaches the
	/// handler from the old one and attaches it to the new one, so replacing a control does not
	/// leave the old one wired.
	/// </summary>
	[AccessedThroughProperty("tbb_MoveFirst")]
	private ToolBarButton _tbb_MoveFirst;

	[AccessedThroughProperty("tbb_MovePrevious")]
	private ToolBarButton _tbb_MovePrevious;

	[AccessedThroughProperty("tbb_MoveNext")]
	private ToolBarButton _tbb_MoveNext;

	[AccessedThroughProperty("tbb_MoveLast")]
	private ToolBarButton _tbb_MoveLast;

	[AccessedThroughProperty("tbb_AddNew")]
	private ToolBarButton _tbb_AddNew;

	[AccessedThroughProperty("tbb_Delete")]
	private ToolBarButton _tbb_Delete;

	[AccessedThroughProperty("tbb_Edit")]
	private ToolBarButton _tbb_Edit;

	[AccessedThroughProperty("tbb_Filter")]
	private ToolBarButton _tbb_Filter;

	[AccessedThroughProperty("tbb_Requery")]
	private ToolBarButton _tbb_Requery;

	[AccessedThroughProperty("tbb_Refresh")]
	private ToolBarButton _tbb_Refresh;

	[AccessedThroughProperty("tbb_GlobalUpdate")]
	private ToolBarButton _tbb_GlobalUpdate;

	[AccessedThroughProperty("tbb_OpenModelTable")]
	private ToolBarButton _tbb_OpenModelTable;

	[AccessedThroughProperty("tbb_Print")]
	private ToolBarButton _tbb_Print;

	[AccessedThroughProperty("tbb_AutoZoom")]
	private ToolBarButton _tbb_AutoZoom;

	[AccessedThroughProperty("tbb_RelatedHighlight")]
	private ToolBarButton _tbb_RelatedHighlight;

	[AccessedThroughProperty("tbb_Colorize")]
	private ToolBarButton _tbb_Colorize;

	[AccessedThroughProperty("tbb_ColorizeAll")]
	private ToolBarButton _tbb_ColorizeAll;

	[AccessedThroughProperty("tbb_UnColorize")]
	private ToolBarButton _tbb_UnColorize;

	[AccessedThroughProperty("tbb_QuickInfo")]
	private ToolBarButton _tbb_QuickInfo;

	[AccessedThroughProperty("mnu_DocumentManager")]
	private MenuItem _mnu_DocumentManager;

	[AccessedThroughProperty("mnu_View")]
	private MenuItem _mnu_View;

	[AccessedThroughProperty("mnu_ViewSeparator")]
	private MenuItem _mnu_ViewSeparator;

	[AccessedThroughProperty("mnu_TabsVisible")]
	private MenuItem _mnu_TabsVisible;

	[AccessedThroughProperty("mnu_Separator")]
	private MenuItem _mnu_Separator;

	[AccessedThroughProperty("mnu_DefaultMode")]
	private MenuItem _mnu_DefaultMode;

	[AccessedThroughProperty("mnu_DefaultModeEdit")]
	private MenuItem _mnu_DefaultModeEdit;

	[AccessedThroughProperty("mnu_DefaultModeFilter")]
	private MenuItem _mnu_DefaultModeFilter;

	[AccessedThroughProperty("mnu_StartMode")]
	private MenuItem _mnu_StartMode;

	[AccessedThroughProperty("mnu_StartModeView")]
	private MenuItem _mnu_StartModeView;

	[AccessedThroughProperty("mnu_StartModeEmptyView")]
	private MenuItem _mnu_StartModeEmptyView;

	[AccessedThroughProperty("mnu_StartModeFilter")]
	private MenuItem _mnu_StartModeFilter;

	[AccessedThroughProperty("mnu_BookmarkFilter")]
	private MenuItem _mnu_BookmarkFilter;

	[AccessedThroughProperty("mnu_Delete")]
	private MenuItem _mnu_Delete;

	[AccessedThroughProperty("mnu_BookmarkDelete")]
	private MenuItem _mnu_BookmarkDelete;

	[AccessedThroughProperty("mnu_DeleteAll")]
	private MenuItem _mnu_DeleteAll;

	[AccessedThroughProperty("mnu_Print")]
	private MenuItem _mnu_Print;

	[AccessedThroughProperty("mnu_Projection")]
	private MenuItem _mnu_Projection;

	[AccessedThroughProperty("mnu_SqlFilter")]
	private MenuItem _mnu_SqlFilter;

	[AccessedThroughProperty("mnu_Filters")]
	private MenuItem _mnu_Filters;

	[AccessedThroughProperty("mnu_FiltersExecute")]
	private MenuItem _mnu_FiltersExecute;

	[AccessedThroughProperty("mnu_FiltersManager")]
	private MenuItem _mnu_FiltersManager;

	[AccessedThroughProperty("mnu_FiltersSeparator1")]
	private MenuItem _mnu_FiltersSeparator1;

	[AccessedThroughProperty("mnu_FiltersSeparator2")]
	private MenuItem _mnu_FiltersSeparator2;

	[AccessedThroughProperty("mnu_AutoHighlight")]
	private MenuItem _mnu_AutoHighlight;

	[AccessedThroughProperty("mnu_Import")]
	private MenuItem _mnu_Import;

	[AccessedThroughProperty("mnu_Export")]
	private MenuItem _mnu_Export;

	[AccessedThroughProperty("mnu_Separator2")]
	private MenuItem _mnu_Separator2;

	[AccessedThroughProperty("mnu_Separator3")]
	private MenuItem _mnu_Separator3;

	[AccessedThroughProperty("mnu_Options")]
	private MenuItem _mnu_Options;

	/// <summary>
	/// A public field with no property, so no click handler is wired to it. It parents the copy,
	/// paste and copy-add-paste items added in BasisDialog_InitContextMenu, and
	/// BasisDialog_ModeChanged enables it per mode.
	/// </summary>
	public MenuItem mnu_CopyPaste;

	[AccessedThroughProperty("mnu_CopyRecord")]
	private MenuItem _mnu_CopyRecord;

	[AccessedThroughProperty("mnu_PasteRecord")]
	private MenuItem _mnu_PasteRecord;

	[AccessedThroughProperty("mnu_CopyAddPasteRecord")]
	private MenuItem _mnu_CopyAddPasteRecord;

	/// <summary>
	/// A public field, like mnu_CopyPaste, that parents the add, modify and drop reference-record
	/// items. It has no click handler of its own.
	/// </summary>
	public MenuItem mnu_ReferenceRecords;

	[AccessedThroughProperty("mnu_ReferenceRecordAdd")]
	private MenuItem _mnu_ReferenceRecordAdd;

	[AccessedThroughProperty("mnu_ReferenceRecordDrop")]
	private MenuItem _mnu_ReferenceRecordDrop;

	[AccessedThroughProperty("mnu_ReferenceRecordSeparator")]
	private MenuItem _mnu_ReferenceRecordSeparator;

	[AccessedThroughProperty("mnu_ReferenceRecordModify")]
	private MenuItem _mnu_ReferenceRecordModify;

	[AccessedThroughProperty("mnu_Special")]
	private MenuItem _mnu_Special;

	[AccessedThroughProperty("mnu_ShowDeletedRecords")]
	private MenuItem _mnu_ShowDeletedRecords;

	[AccessedThroughProperty("mnu_UnDelete")]
	private MenuItem _mnu_UnDelete;

	/// <summary>
	/// Auto-highlight state. It starts false in the constructor, is flipped by
	/// mnu_AutoHighlight_Click, and is read in BasisDialog_RecordMoved to decide whether moving to
	/// a record highlights its feature.
	/// </summary>
	private bool mAutoHighlight;

	/// <summary>
	/// Confirmation boxes for the deletes. The bookmark and delete-all handlers show theirs on any
	/// product, while the single-record box is shown only on the web product. Each box finishes its
	/// delete in the handler that its property attaches to Executed.
	/// </summary>
	[AccessedThroughProperty("ConfirmBoxBookmarkDelete")]
	private ConfirmBox _ConfirmBoxBookmarkDelete;

	[AccessedThroughProperty("ConformBoxDelete")]
	private ConfirmBox _ConformBoxDelete;

	[AccessedThroughProperty("ConfirmBoxDeleteAll")]
	private ConfirmBox _ConfirmBoxDeleteAll;

	/// <summary>
	/// The connection whose job events trigger JobRefresh. It stays null until
	/// BasisDialog_InitComplete assigns it on the non-web product, and its property setter moves
	/// all three job subscriptions.
	/// </summary>
	[AccessedThroughProperty("mConnection")]
	private TBConnection _mConnection;

	/// <summary>
	/// Helper windows created on demand. Each click handler reuses its instance and builds a new
	/// one once the previous one has been disposed, so reopening a closed window gives a fresh
	/// form, while an open one is simply shown again.
	/// </summary>
	private ProjectionForm mProjectionForm;

	private AddRefRecordDialog mAddRefRecordDialog;

	private ModifyRefRecordDialog mModifyRefRecordDialog;

	private DropRefRecordDialog mDropRefRecordDialog;

	private SqlFilterDialog mSqlFilterDialog;

	private FilterExecute mFilterExecuteDialog;

	private FilterManager mFilterManagerDialog;

	/// <summary>
	/// Rights that gate editing. All four start true in the constructor, are narrowed in
	/// BasisDialog_PreLoad, and are read by RefreshLockState and BasisDialog_ModeChanged.
	/// </summary>
	private bool mAllowEdit;

	private bool mAllowGlobalUpdate;

	private bool mAllowDelete;

	private bool mAllowAddNew;

	/// <summary>
	/// Keys passed to the constructors of the add, delete, edit, filter and global-update buttons
	/// and of several menu items. They are static and not readonly, so assigning one changes the
	/// key used by dialogs constructed afterwards.
	/// </summary>
	public static string ToolBarButton_AddNewKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.ToolBarButton_AddNewKey";

	public static string ToolBarButton_DeleteKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.ToolBarButton_DeleteKey";

	public static string ToolBarButton_EditKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.ToolBarButton_EditKey";

	public static string ToolBarButton_FilterKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.ToolBarButton_FilterKey";

	public static string ToolBarButton_GlobalUpdateKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.ToolBarButton_GlobalUpdateKey";

	public static string MenuItem_DeleteKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.MenuItem_DeleteKey";

	public static string MenuItem_FiltersKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.MenuItem_FiltersKey";

	public static string MenuItem_ImportKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.MenuItem_ImportKey";

	public static string MenuItem_ExportKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.MenuItem_ExportKey";

	public static string MenuItem_CopyPasteKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.MenuItem_CopyPasteKey";

	public static string MenuItem_ReferenceRecordsKey = "Autodesk.Map.IM.Forms.Basis.BasisDialog.MenuItem_ReferenceRecordsKey";

	/// <summary>
	/// Settings section and key under which the auto-zoom toggle is stored for the current user.
	/// BasisDialog_InitToolBar reads it and tbb_AutoZoom_Click writes it.
	/// </summary>
	private static string AutoZoomSettings = "AutoZoomSetting";

	private static string AutoZoomKey = "AutoZoom";

	/// <summary>
	/// Exposes the first-record button, and the setter keeps tbb_MoveFirst_Click attached to
	/// whichever button is current. The button properties below repeat this pattern, each with its
	/// own handler.
	/// </summary>
	public virtual ToolBarButton tbb_MoveFirst
	{
		get
		{
			return _tbb_MoveFirst;
		}
		// Synchronized locks on the dialog instance for the whole setter, so two threads replacing
		// controls cannot interleave their detach and attach steps.
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_MoveFirst_Click;
			ToolBarButton tbb_MoveFirst = _tbb_MoveFirst;
			if (tbb_MoveFirst != null)
			{
				tbb_MoveFirst.Click -= handler;
			}
			_tbb_MoveFirst = value;
			// The local is re-read from the field after the assignment so that the attach step
			// works on the new control. A null value leaves nothing subscribed.
			tbb_MoveFirst = _tbb_MoveFirst;
			if (tbb_MoveFirst != null)
			{
				tbb_MoveFirst.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_MovePrevious
	{
		get
		{
			return _tbb_MovePrevious;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_MovePrevious_Click;
			ToolBarButton tbb_MovePrevious = _tbb_MovePrevious;
			if (tbb_MovePrevious != null)
			{
				tbb_MovePrevious.Click -= handler;
			}
			_tbb_MovePrevious = value;
			tbb_MovePrevious = _tbb_MovePrevious;
			if (tbb_MovePrevious != null)
			{
				tbb_MovePrevious.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_MoveNext
	{
		get
		{
			return _tbb_MoveNext;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_MoveNext_Click;
			ToolBarButton tbb_MoveNext = _tbb_MoveNext;
			if (tbb_MoveNext != null)
			{
				tbb_MoveNext.Click -= handler;
			}
			_tbb_MoveNext = value;
			tbb_MoveNext = _tbb_MoveNext;
			if (tbb_MoveNext != null)
			{
				tbb_MoveNext.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_MoveLast
	{
		get
		{
			return _tbb_MoveLast;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_MoveLast_Click;
			ToolBarButton tbb_MoveLast = _tbb_MoveLast;
			if (tbb_MoveLast != null)
			{
				tbb_MoveLast.Click -= handler;
			}
			_tbb_MoveLast = value;
			tbb_MoveLast = _tbb_MoveLast;
			if (tbb_MoveLast != null)
			{
				tbb_MoveLast.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_AddNew
	{
		get
		{
			return _tbb_AddNew;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_AddNew_Click;
			ToolBarButton tbb_AddNew = _tbb_AddNew;
			if (tbb_AddNew != null)
			{
				tbb_AddNew.Click -= handler;
			}
			_tbb_AddNew = value;
			tbb_AddNew = _tbb_AddNew;
			if (tbb_AddNew != null)
			{
				tbb_AddNew.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_Delete
	{
		get
		{
			return _tbb_Delete;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_Delete_Click;
			ToolBarButton tbb_Delete = _tbb_Delete;
			if (tbb_Delete != null)
			{
				tbb_Delete.Click -= handler;
			}
			_tbb_Delete = value;
			tbb_Delete = _tbb_Delete;
			if (tbb_Delete != null)
			{
				tbb_Delete.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_Edit
	{
		get
		{
			return _tbb_Edit;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_Edit_Click;
			ToolBarButton tbb_Edit = _tbb_Edit;
			if (tbb_Edit != null)
			{
				tbb_Edit.Click -= handler;
			}
			_tbb_Edit = value;
			tbb_Edit = _tbb_Edit;
			if (tbb_Edit != null)
			{
				tbb_Edit.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_Filter
	{
		get
		{
			return _tbb_Filter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_Filter_Click;
			ToolBarButton tbb_Filter = _tbb_Filter;
			if (tbb_Filter != null)
			{
				tbb_Filter.Click -= handler;
			}
			_tbb_Filter = value;
			tbb_Filter = _tbb_Filter;
			if (tbb_Filter != null)
			{
				tbb_Filter.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_Requery
	{
		get
		{
			return _tbb_Requery;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_Requery_Click;
			ToolBarButton tbb_Requery = _tbb_Requery;
			if (tbb_Requery != null)
			{
				tbb_Requery.Click -= handler;
			}
			_tbb_Requery = value;
			tbb_Requery = _tbb_Requery;
			if (tbb_Requery != null)
			{
				tbb_Requery.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_Refresh
	{
		get
		{
			return _tbb_Refresh;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_Refresh_Click;
			ToolBarButton tbb_Refresh = _tbb_Refresh;
			if (tbb_Refresh != null)
			{
				tbb_Refresh.Click -= handler;
			}
			_tbb_Refresh = value;
			tbb_Refresh = _tbb_Refresh;
			if (tbb_Refresh != null)
			{
				tbb_Refresh.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_GlobalUpdate
	{
		get
		{
			return _tbb_GlobalUpdate;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_GlobalUpdate_Click;
			ToolBarButton tbb_GlobalUpdate = _tbb_GlobalUpdate;
			if (tbb_GlobalUpdate != null)
			{
				tbb_GlobalUpdate.Click -= handler;
			}
			_tbb_GlobalUpdate = value;
			tbb_GlobalUpdate = _tbb_GlobalUpdate;
			if (tbb_GlobalUpdate != null)
			{
				tbb_GlobalUpdate.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_OpenModelTable
	{
		get
		{
			return _tbb_OpenModelTable;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_OpenModelTable_Click;
			ToolBarButton tbb_OpenModelTable = _tbb_OpenModelTable;
			if (tbb_OpenModelTable != null)
			{
				tbb_OpenModelTable.Click -= handler;
			}
			_tbb_OpenModelTable = value;
			tbb_OpenModelTable = _tbb_OpenModelTable;
			if (tbb_OpenModelTable != null)
			{
				tbb_OpenModelTable.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_Print
	{
		get
		{
			return _tbb_Print;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_Print_Click;
			ToolBarButton tbb_Print = _tbb_Print;
			if (tbb_Print != null)
			{
				tbb_Print.Click -= handler;
			}
			_tbb_Print = value;
			tbb_Print = _tbb_Print;
			if (tbb_Print != null)
			{
				tbb_Print.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_AutoZoom
	{
		get
		{
			return _tbb_AutoZoom;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_AutoZoom_Click;
			ToolBarButton tbb_AutoZoom = _tbb_AutoZoom;
			if (tbb_AutoZoom != null)
			{
				tbb_AutoZoom.Click -= handler;
			}
			_tbb_AutoZoom = value;
			tbb_AutoZoom = _tbb_AutoZoom;
			if (tbb_AutoZoom != null)
			{
				tbb_AutoZoom.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_RelatedHighlight
	{
		get
		{
			return _tbb_RelatedHighlight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_RelatedHighlight_Click;
			ToolBarButton tbb_RelatedHighlight = _tbb_RelatedHighlight;
			if (tbb_RelatedHighlight != null)
			{
				tbb_RelatedHighlight.Click -= handler;
			}
			_tbb_RelatedHighlight = value;
			tbb_RelatedHighlight = _tbb_RelatedHighlight;
			if (tbb_RelatedHighlight != null)
			{
				tbb_RelatedHighlight.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_Colorize
	{
		get
		{
			return _tbb_Colorize;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_Colorize_Click;
			ToolBarButton tbb_Colorize = _tbb_Colorize;
			if (tbb_Colorize != null)
			{
				tbb_Colorize.Click -= handler;
			}
			_tbb_Colorize = value;
			tbb_Colorize = _tbb_Colorize;
			if (tbb_Colorize != null)
			{
				tbb_Colorize.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_ColorizeAll
	{
		get
		{
			return _tbb_ColorizeAll;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_ColorizeAll_Click;
			ToolBarButton tbb_ColorizeAll = _tbb_ColorizeAll;
			if (tbb_ColorizeAll != null)
			{
				tbb_ColorizeAll.Click -= handler;
			}
			_tbb_ColorizeAll = value;
			tbb_ColorizeAll = _tbb_ColorizeAll;
			if (tbb_ColorizeAll != null)
			{
				tbb_ColorizeAll.Click += handler;
			}
		}
	}

	public virtual ToolBarButton tbb_UnColorize
	{
		get
		{
			return _tbb_UnColorize;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			EventHandler handler = tbb_UnColorize_Click;
			ToolBarButton tbb_UnColorize = _tbb_UnColorize;
			if (tbb_UnColorize != null)
			{
				tbb_UnColorize.Click -= handler;
			}
			_tbb_UnColorize = value;
			tbb_UnColorize = _tbb_UnColorize;
			if (tbb_UnColorize != null)
			{
				tbb_UnColorize.Click += handler;
			}
		}
	}

	/// <summary>
	/// Unlike the other buttons, this setter only stores the value and attaches no handler.
	/// </summary>
	public virtual ToolBarButton tbb_QuickInfo
	{
		get
		{
			return _tbb_QuickInfo;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_tbb_QuickInfo = value;
		}
	}

	/// <summary>
	/// The menu item properties follow the same pattern but attach a MenuItemClickEventHandler, so
	/// their handlers receive MenuItemClickEventArgs.
	/// </summary>
	public virtual MenuItem mnu_DocumentManager
	{
		get
		{
			return _mnu_DocumentManager;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_DocumentManager_Click;
			MenuItem mnu_DocumentManager = _mnu_DocumentManager;
			if (mnu_DocumentManager != null)
			{
				mnu_DocumentManager.Click -= handler;
			}
			_mnu_DocumentManager = value;
			mnu_DocumentManager = _mnu_DocumentManager;
			if (mnu_DocumentManager != null)
			{
				mnu_DocumentManager.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_View
	{
		get
		{
			return _mnu_View;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Container and separator items such as the View menu only store the value; the click
			// handlers sit on their children.
			_mnu_View = value;
		}
	}

	public virtual MenuItem mnu_ViewSeparator
	{
		get
		{
			return _mnu_ViewSeparator;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_ViewSeparator = value;
		}
	}

	public virtual MenuItem mnu_TabsVisible
	{
		get
		{
			return _mnu_TabsVisible;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_TabsVisible_Click;
			MenuItem mnu_TabsVisible = _mnu_TabsVisible;
			if (mnu_TabsVisible != null)
			{
				mnu_TabsVisible.Click -= handler;
			}
			_mnu_TabsVisible = value;
			mnu_TabsVisible = _mnu_TabsVisible;
			if (mnu_TabsVisible != null)
			{
				mnu_TabsVisible.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_Separator
	{
		get
		{
			return _mnu_Separator;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Separator = value;
		}
	}

	public virtual MenuItem mnu_DefaultMode
	{
		get
		{
			return _mnu_DefaultMode;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_DefaultMode = value;
		}
	}

	public virtual MenuItem mnu_DefaultModeEdit
	{
		get
		{
			return _mnu_DefaultModeEdit;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_DefaultModeEdit_Click;
			MenuItem mnu_DefaultModeEdit = _mnu_DefaultModeEdit;
			if (mnu_DefaultModeEdit != null)
			{
				mnu_DefaultModeEdit.Click -= handler;
			}
			_mnu_DefaultModeEdit = value;
			mnu_DefaultModeEdit = _mnu_DefaultModeEdit;
			if (mnu_DefaultModeEdit != null)
			{
				mnu_DefaultModeEdit.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_DefaultModeFilter
	{
		get
		{
			return _mnu_DefaultModeFilter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_DefaultModeFilter_Click;
			MenuItem mnu_DefaultModeFilter = _mnu_DefaultModeFilter;
			if (mnu_DefaultModeFilter != null)
			{
				mnu_DefaultModeFilter.Click -= handler;
			}
			_mnu_DefaultModeFilter = value;
			mnu_DefaultModeFilter = _mnu_DefaultModeFilter;
			if (mnu_DefaultModeFilter != null)
			{
				mnu_DefaultModeFilter.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_StartMode
	{
		get
		{
			return _mnu_StartMode;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_StartMode = value;
		}
	}

	public virtual MenuItem mnu_StartModeView
	{
		get
		{
			return _mnu_StartModeView;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_StartModeView_Click;
			MenuItem mnu_StartModeView = _mnu_StartModeView;
			if (mnu_StartModeView != null)
			{
				mnu_StartModeView.Click -= handler;
			}
			_mnu_StartModeView = value;
			mnu_StartModeView = _mnu_StartModeView;
			if (mnu_StartModeView != null)
			{
				mnu_StartModeView.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_StartModeEmptyView
	{
		get
		{
			return _mnu_StartModeEmptyView;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_StartModeEmptyView_Click;
			MenuItem mnu_StartModeEmptyView = _mnu_StartModeEmptyView;
			if (mnu_StartModeEmptyView != null)
			{
				mnu_StartModeEmptyView.Click -= handler;
			}
			_mnu_StartModeEmptyView = value;
			mnu_StartModeEmptyView = _mnu_StartModeEmptyView;
			if (mnu_StartModeEmptyView != null)
			{
				mnu_StartModeEmptyView.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_StartModeFilter
	{
		get
		{
			return _mnu_StartModeFilter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_StartModeFilter_Click;
			MenuItem mnu_StartModeFilter = _mnu_StartModeFilter;
			if (mnu_StartModeFilter != null)
			{
				mnu_StartModeFilter.Click -= handler;
			}
			_mnu_StartModeFilter = value;
			mnu_StartModeFilter = _mnu_StartModeFilter;
			if (mnu_StartModeFilter != null)
			{
				mnu_StartModeFilter.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_BookmarkFilter
	{
		get
		{
			return _mnu_BookmarkFilter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_BookmarkFilter_Click;
			MenuItem mnu_BookmarkFilter = _mnu_BookmarkFilter;
			if (mnu_BookmarkFilter != null)
			{
				mnu_BookmarkFilter.Click -= handler;
			}
			_mnu_BookmarkFilter = value;
			mnu_BookmarkFilter = _mnu_BookmarkFilter;
			if (mnu_BookmarkFilter != null)
			{
				mnu_BookmarkFilter.Click += handler;
			}
		}
	}

	/// <summary>
	/// Parent of the delete-all and bookmark-delete items and has no handler.
	/// BasisDialog_ModeChanged sets its Enabled from the delete right as its final step.
	/// </summary>
	public virtual MenuItem mnu_Delete
	{
		get
		{
			return _mnu_Delete;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Delete = value;
		}
	}

	public virtual MenuItem mnu_BookmarkDelete
	{
		get
		{
			return _mnu_BookmarkDelete;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_BookmarkDelete_Click;
			MenuItem mnu_BookmarkDelete = _mnu_BookmarkDelete;
			if (mnu_BookmarkDelete != null)
			{
				mnu_BookmarkDelete.Click -= handler;
			}
			_mnu_BookmarkDelete = value;
			mnu_BookmarkDelete = _mnu_BookmarkDelete;
			if (mnu_BookmarkDelete != null)
			{
				mnu_BookmarkDelete.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_DeleteAll
	{
		get
		{
			return _mnu_DeleteAll;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_DeleteAll_Click;
			MenuItem mnu_DeleteAll = _mnu_DeleteAll;
			if (mnu_DeleteAll != null)
			{
				mnu_DeleteAll.Click -= handler;
			}
			_mnu_DeleteAll = value;
			mnu_DeleteAll = _mnu_DeleteAll;
			if (mnu_DeleteAll != null)
			{
				mnu_DeleteAll.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_Print
	{
		get
		{
			return _mnu_Print;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_Print_Click;
			MenuItem mnu_Print = _mnu_Print;
			if (mnu_Print != null)
			{
				mnu_Print.Click -= handler;
			}
			_mnu_Print = value;
			mnu_Print = _mnu_Print;
			if (mnu_Print != null)
			{
				mnu_Print.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_Projection
	{
		get
		{
			return _mnu_Projection;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_Projection_Click;
			MenuItem mnu_Projection = _mnu_Projection;
			if (mnu_Projection != null)
			{
				mnu_Projection.Click -= handler;
			}
			_mnu_Projection = value;
			mnu_Projection = _mnu_Projection;
			if (mnu_Projection != null)
			{
				mnu_Projection.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_SqlFilter
	{
		get
		{
			return _mnu_SqlFilter;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_SqlFilter_Click;
			MenuItem mnu_SqlFilter = _mnu_SqlFilter;
			if (mnu_SqlFilter != null)
			{
				mnu_SqlFilter.Click -= handler;
			}
			_mnu_SqlFilter = value;
			mnu_SqlFilter = _mnu_SqlFilter;
			if (mnu_SqlFilter != null)
			{
				mnu_SqlFilter.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_Filters
	{
		get
		{
			return _mnu_Filters;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Filters = value;
		}
	}

	public virtual MenuItem mnu_FiltersExecute
	{
		get
		{
			return _mnu_FiltersExecute;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_FiltersExecute_Click;
			MenuItem mnu_FiltersExecute = _mnu_FiltersExecute;
			if (mnu_FiltersExecute != null)
			{
				mnu_FiltersExecute.Click -= handler;
			}
			_mnu_FiltersExecute = value;
			mnu_FiltersExecute = _mnu_FiltersExecute;
			if (mnu_FiltersExecute != null)
			{
				mnu_FiltersExecute.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_FiltersManager
	{
		get
		{
			return _mnu_FiltersManager;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_FiltersManager_Click;
			MenuItem mnu_FiltersManager = _mnu_FiltersManager;
			if (mnu_FiltersManager != null)
			{
				mnu_FiltersManager.Click -= handler;
			}
			_mnu_FiltersManager = value;
			mnu_FiltersManager = _mnu_FiltersManager;
			if (mnu_FiltersManager != null)
			{
				mnu_FiltersManager.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_FiltersSeparator1
	{
		get
		{
			return _mnu_FiltersSeparator1;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_FiltersSeparator1 = value;
		}
	}

	public virtual MenuItem mnu_FiltersSeparator2
	{
		get
		{
			return _mnu_FiltersSeparator2;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_FiltersSeparator2 = value;
		}
	}

	public virtual MenuItem mnu_AutoHighlight
	{
		get
		{
			return _mnu_AutoHighlight;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_AutoHighlight_Click;
			MenuItem mnu_AutoHighlight = _mnu_AutoHighlight;
			if (mnu_AutoHighlight != null)
			{
				mnu_AutoHighlight.Click -= handler;
			}
			_mnu_AutoHighlight = value;
			mnu_AutoHighlight = _mnu_AutoHighlight;
			if (mnu_AutoHighlight != null)
			{
				mnu_AutoHighlight.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_Import
	{
		get
		{
			return _mnu_Import;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Import = value;
		}
	}

	public virtual MenuItem mnu_Export
	{
		get
		{
			return _mnu_Export;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Export = value;
		}
	}

	public virtual MenuItem mnu_Separator2
	{
		get
		{
			return _mnu_Separator2;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Separator2 = value;
		}
	}

	public virtual MenuItem mnu_Separator3
	{
		get
		{
			return _mnu_Separator3;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Separator3 = value;
		}
	}

	public virtual MenuItem mnu_Options
	{
		get
		{
			return _mnu_Options;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Options = value;
		}
	}

	public virtual MenuItem mnu_CopyRecord
	{
		get
		{
			return _mnu_CopyRecord;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// The copy, paste and copy-add-paste items attach handlers whose names have no
			// underscore after mnu.
			MenuItemClickEventHandler handler = mnuCopyRecord_Click;
			MenuItem mnu_CopyRecord = _mnu_CopyRecord;
			if (mnu_CopyRecord != null)
			{
				mnu_CopyRecord.Click -= handler;
			}
			_mnu_CopyRecord = value;
			mnu_CopyRecord = _mnu_CopyRecord;
			if (mnu_CopyRecord != null)
			{
				mnu_CopyRecord.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_PasteRecord
	{
		get
		{
			return _mnu_PasteRecord;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnuPasteRecord_Click;
			MenuItem mnu_PasteRecord = _mnu_PasteRecord;
			if (mnu_PasteRecord != null)
			{
				mnu_PasteRecord.Click -= handler;
			}
			_mnu_PasteRecord = value;
			mnu_PasteRecord = _mnu_PasteRecord;
			if (mnu_PasteRecord != null)
			{
				mnu_PasteRecord.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_CopyAddPasteRecord
	{
		get
		{
			return _mnu_CopyAddPasteRecord;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnuCopyAddPasteRecord_Click;
			MenuItem mnu_CopyAddPasteRecord = _mnu_CopyAddPasteRecord;
			if (mnu_CopyAddPasteRecord != null)
			{
				mnu_CopyAddPasteRecord.Click -= handler;
			}
			_mnu_CopyAddPasteRecord = value;
			mnu_CopyAddPasteRecord = _mnu_CopyAddPasteRecord;
			if (mnu_CopyAddPasteRecord != null)
			{
				mnu_CopyAddPasteRecord.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_ReferenceRecordAdd
	{
		get
		{
			return _mnu_ReferenceRecordAdd;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_ReferenceRecordAdd_Click;
			MenuItem mnu_ReferenceRecordAdd = _mnu_ReferenceRecordAdd;
			if (mnu_ReferenceRecordAdd != null)
			{
				mnu_ReferenceRecordAdd.Click -= handler;
			}
			_mnu_ReferenceRecordAdd = value;
			mnu_ReferenceRecordAdd = _mnu_ReferenceRecordAdd;
			if (mnu_ReferenceRecordAdd != null)
			{
				mnu_ReferenceRecordAdd.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_ReferenceRecordDrop
	{
		get
		{
			return _mnu_ReferenceRecordDrop;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_ReferenceRecordDrop_Click;
			MenuItem mnu_ReferenceRecordDrop = _mnu_ReferenceRecordDrop;
			if (mnu_ReferenceRecordDrop != null)
			{
				mnu_ReferenceRecordDrop.Click -= handler;
			}
			_mnu_ReferenceRecordDrop = value;
			mnu_ReferenceRecordDrop = _mnu_ReferenceRecordDrop;
			if (mnu_ReferenceRecordDrop != null)
			{
				mnu_ReferenceRecordDrop.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_ReferenceRecordSeparator
	{
		get
		{
			return _mnu_ReferenceRecordSeparator;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_ReferenceRecordSeparator = value;
		}
	}

	public virtual MenuItem mnu_ReferenceRecordModify
	{
		get
		{
			return _mnu_ReferenceRecordModify;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_ReferenceRecordModify_Click;
			MenuItem mnu_ReferenceRecordModify = _mnu_ReferenceRecordModify;
			if (mnu_ReferenceRecordModify != null)
			{
				mnu_ReferenceRecordModify.Click -= handler;
			}
			_mnu_ReferenceRecordModify = value;
			mnu_ReferenceRecordModify = _mnu_ReferenceRecordModify;
			if (mnu_ReferenceRecordModify != null)
			{
				mnu_ReferenceRecordModify.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_Special
	{
		get
		{
			return _mnu_Special;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			_mnu_Special = value;
		}
	}

	public virtual MenuItem mnu_ShowDeletedRecords
	{
		get
		{
			return _mnu_ShowDeletedRecords;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_ShowDeletedRecords_Click;
			MenuItem mnu_ShowDeletedRecords = _mnu_ShowDeletedRecords;
			if (mnu_ShowDeletedRecords != null)
			{
				mnu_ShowDeletedRecords.Click -= handler;
			}
			_mnu_ShowDeletedRecords = value;
			mnu_ShowDeletedRecords = _mnu_ShowDeletedRecords;
			if (mnu_ShowDeletedRecords != null)
			{
				mnu_ShowDeletedRecords.Click += handler;
			}
		}
	}

	public virtual MenuItem mnu_UnDelete
	{
		get
		{
			return _mnu_UnDelete;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			MenuItemClickEventHandler handler = mnu_UnDelete_Click;
			MenuItem mnu_UnDelete = _mnu_UnDelete;
			if (mnu_UnDelete != null)
			{
				mnu_UnDelete.Click -= handler;
			}
			_mnu_UnDelete = value;
			mnu_UnDelete = _mnu_UnDelete;
			if (mnu_UnDelete != null)
			{
				mnu_UnDelete.Click += handler;
			}
		}
	}

	/// <summary>
	/// Confirm boxes are wired through their Executed event, whose ConfirmBoxEventArgs.Ok carries
	/// the user's answer. Each attached handler acts only when Ok is true.
	/// </summary>
	private ConfirmBox ConfirmBoxBookmarkDelete
	{
		get
		{
			return _ConfirmBoxBookmarkDelete;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			ConfirmBoxEventHandler handler = ConfirmBoxBookmarkDelete_Click;
			ConfirmBox confirmBoxBookmarkDelete = _ConfirmBoxBookmarkDelete;
			if (confirmBoxBookmarkDelete != null)
			{
				confirmBoxBookmarkDelete.Executed -= handler;
			}
			_ConfirmBoxBookmarkDelete = value;
			confirmBoxBookmarkDelete = _ConfirmBoxBookmarkDelete;
			if (confirmBoxBookmarkDelete != null)
			{
				confirmBoxBookmarkDelete.Executed += handler;
			}
		}
	}

	private ConfirmBox ConformBoxDelete
	{
		get
		{
			return _ConformBoxDelete;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Shown by tbb_Delete_Click on the web product. Its Executed event runs
			// ConfirmBoxDelete_Click, which deletes the record and refreshes the dialog.
			ConfirmBoxEventHandler handler = ConfirmBoxDelete_Click;
			ConfirmBox conformBoxDelete = _ConformBoxDelete;
			if (conformBoxDelete != null)
			{
				conformBoxDelete.Executed -= handler;
			}
			_ConformBoxDelete = value;
			conformBoxDelete = _ConformBoxDelete;
			if (conformBoxDelete != null)
			{
				conformBoxDelete.Executed += handler;
			}
		}
	}

	private ConfirmBox ConfirmBoxDeleteAll
	{
		get
		{
			return _ConfirmBoxDeleteAll;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			// Executed runs ConfirmBoxDeleteAll_Executed, which calls Record.DeleteAll when the
			// user confirms.
			ConfirmBoxEventHandler handler = ConfirmBoxDeleteAll_Executed;
			ConfirmBox confirmBoxDeleteAll = _ConfirmBoxDeleteAll;
			if (confirmBoxDeleteAll != null)
			{
				confirmBoxDeleteAll.Executed -= handler;
			}
			_ConfirmBoxDeleteAll = value;
			confirmBoxDeleteAll = _ConfirmBoxDeleteAll;
			if (confirmBoxDeleteAll != null)
			{
				confirmBoxDeleteAll.Executed += handler;
			}
		}
	}

	/// <summary>
	/// The setter unsubscribes all three job handlers from the previous connection before
	/// subscribing them on the new one. Reassigning the same connection therefore still leaves one
	/// subscription per event, not two.
	/// </summary>
	private TBConnection mConnection
	{
		get
		{
			return _mConnection;
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		set
		{
			Autodesk.Map.IM.Events.JobAfterRollbackHandler rollbackHandler = mConnection_JobAfterRollback;
			Autodesk.Map.IM.Events.JobEventHandler updatedHandler = mConnection_JobUpdated;
			Autodesk.Map.IM.Events.JobEventHandler selectedHandler = mConnection_JobSelected;
			TBConnection connection = _mConnection;
			if (connection != null)
			{
				connection.JobAfterRollback -= rollbackHandler;
				connection.JobUpdated -= updatedHandler;
				connection.JobSelected -= selectedHandler;
			}
			_mConnection = value;
			connection = _mConnection;
			if (connection != null)
			{
				connection.JobAfterRollback += rollbackHandler;
				connection.JobUpdated += updatedHandler;
				connection.JobSelected += selectedHandler;
			}
		}
	}

	/// <summary>
	/// Subscribes to the host's lifecycle events first, then creates the controls, mostly through
	/// their properties so that each setter attaches its handler. Keyed buttons and items receive
	/// their public static key in the constructor. The rights start permissive and are narrowed
	/// only later, in BasisDialog_PreLoad.
	/// </summary>
	public BasisDialog()
	{
		base.PreLoad += BasisDialog_PreLoad;
		base.InitToolbar += BasisDialog_InitToolBar;
		base.InitMenu += BasisDialog_InitMenu;
		base.InitContextMenu += BasisDialog_InitContextMenu;
		base.ModeChanged += BasisDialog_ModeChanged;
		base.InitComplete += BasisDialog_InitComplete;
		base.RecordMoved += BasisDialog_RecordMoved;
		tbb_MoveFirst = new ToolBarButton();
		tbb_MovePrevious = new ToolBarButton();
		tbb_MoveNext = new ToolBarButton();
		tbb_MoveLast = new ToolBarButton();
		tbb_AddNew = new ToolBarButton(ToolBarButton_AddNewKey);
		tbb_Delete = new ToolBarButton(ToolBarButton_DeleteKey);
		tbb_Edit = new ToolBarButton(ToolBarButton_EditKey);
		tbb_Filter = new ToolBarButton(ToolBarButton_FilterKey);
		tbb_Requery = new ToolBarButton();
		tbb_Refresh = new ToolBarButton();
		tbb_GlobalUpdate = new ToolBarButton(ToolBarButton_GlobalUpdateKey);
		tbb_OpenModelTable = new ToolBarButton();
		tbb_Print = new ToolBarButton();
		tbb_AutoZoom = new ToolBarButton();
		tbb_RelatedHighlight = new ToolBarButton();
		tbb_Colorize = new ToolBarButton();
		tbb_ColorizeAll = new ToolBarButton();
		tbb_UnColorize = new ToolBarButton();
		tbb_QuickInfo = new ToolBarButton();
		mnu_DocumentManager = new MenuItem();
		mnu_View = new MenuItem();
		mnu_ViewSeparator = new MenuItem();
		mnu_TabsVisible = new MenuItem();
		mnu_Separator = new MenuItem();
		mnu_DefaultMode = new MenuItem();
		mnu_DefaultModeEdit = new MenuItem();
		mnu_DefaultModeFilter = new MenuItem();
		mnu_StartMode = new MenuItem();
		mnu_StartModeView = new MenuItem();
		mnu_StartModeEmptyView = new MenuItem();
		mnu_StartModeFilter = new MenuItem();
		mnu_BookmarkFilter = new MenuItem();
		mnu_Delete = new MenuItem(MenuItem_DeleteKey);
		mnu_BookmarkDelete = new MenuItem();
		mnu_DeleteAll = new MenuItem();
		mnu_Print = new MenuItem();
		mnu_Projection = new MenuItem();
		mnu_SqlFilter = new MenuItem();
		mnu_Filters = new MenuItem(MenuItem_FiltersKey);
		mnu_FiltersExecute = new MenuItem();
		mnu_FiltersManager = new MenuItem();
		mnu_FiltersSeparator1 = new MenuItem();
		mnu_FiltersSeparator2 = new MenuItem();
		mnu_AutoHighlight = new MenuItem();
		mnu_Import = new MenuItem(MenuItem_ImportKey);
		mnu_Export = new MenuItem(MenuItem_ExportKey);
		mnu_Separator2 = new MenuItem();
		mnu_Separator3 = new MenuItem();
		mnu_Options = new MenuItem();
		mnu_CopyPaste = new MenuItem(MenuItem_CopyPasteKey);
		mnu_CopyRecord = new MenuItem();
		mnu_PasteRecord = new MenuItem();
		mnu_CopyAddPasteRecord = new MenuItem();
		mnu_ReferenceRecords = new MenuItem(MenuItem_ReferenceRecordsKey);
		mnu_ReferenceRecordAdd = new MenuItem();
		mnu_ReferenceRecordDrop = new MenuItem();
		mnu_ReferenceRecordSeparator = new MenuItem();
		mnu_ReferenceRecordModify = new MenuItem();
		mnu_Special = new MenuItem();
		mnu_ShowDeletedRecords = new MenuItem();
		mnu_UnDelete = new MenuItem();
		// Auto highlight starts off. mnu_AutoHighlight_Click derives the next state from the
		// item's check mark, which also starts unchecked.
		mAutoHighlight = false;
		ConfirmBoxBookmarkDelete = new ConfirmBox();
		ConformBoxDelete = new ConfirmBox();
		ConfirmBoxDeleteAll = new ConfirmBox();
		mAllowEdit = true;
		mAllowGlobalUpdate = true;
		mAllowDelete = true;
		mAllowAddNew = true;
	}

	/// <summary>
	/// Derives the four rights before the dialog loads. The update, delete and insert privileges on
	/// the table set edit, delete and add, and global update copies edit because it has no
	/// privilege of its own. Two overrides then switch all four off: a non-admin user on a table
	/// whose name starts with TB_, other than TB_JOB and TB_FEATURE_DOCUMENT; and a read-only
	/// feature class.
	/// </summary>
	private void BasisDialog_PreLoad(object sender, EventArgs e)
	{
		mAllowEdit = base.Dialog.TableDefinition.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Update);
		mAllowGlobalUpdate = mAllowEdit;
		mAllowDelete = base.Dialog.TableDefinition.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Delete);
		mAllowAddNew = base.Dialog.TableDefinition.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert);
		// Every comparison here is case-sensitive. Example: a non-admin opening TB_USER matches
		// the prefix and is not exempt, so all four rights become false. TB_JOB keeps its
		// privileges, and so does a name such as tb_user, because the ordinal StartsWith does not
		// match the lowercase prefix.
		if (!base.Application.User.IsAdmin && Operators.CompareString(base.Dialog.TableName, "TB_JOB", TextCompare: false) != 0 && Operators.CompareString(base.Dialog.TableName, "TB_FEATURE_DOCUMENT", TextCompare: false) != 0 && base.Dialog.TableName.StartsWith("TB_", StringComparison.Ordinal))
		{
			mAllowEdit = false;
			mAllowGlobalUpdate = false;
			mAllowDelete = false;
			mAllowAddNew = false;
		}
		// This check comes after the name rule, so a read-only feature class disables editing even
		// for administrators and for the exempt tables.
		if (base.Dialog.FeatureClass != null && base.Dialog.FeatureClass.ReadOnly)
		{
			mAllowEdit = false;
			mAllowGlobalUpdate = false;
			mAllowDelete = false;
			mAllowAddNew = false;
		}
	}

	/// <summary>
	/// Answers whether the dialog's data may be changed under the current job. It returns false for
	/// a read-only class, the class's own ModifiableInSelectedJob for a job-enabled class, and true
	/// otherwise, including for dialogs with no feature class.
	/// </summary>
	private bool ModifiableInSelectedJob()
	{
		if (base.Dialog.FeatureClass != null)
		{
			if (base.Dialog.FeatureClass.ReadOnly)
			{
				return false;
			}
			if (base.Dialog.FeatureClass.IsJobEnabled)
			{
				return base.Dialog.FeatureClass.ModifiableInSelectedJob;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Sets the enabled state of add, edit, global update and delete from the stored rights and the
	/// current record. It does nothing while the dialog is hidden. When called from a thread other
	/// than the one that owns the desktop form, it posts itself to that thread and returns at once,
	/// so the buttons are changed on that thread.
	/// </summary>
	private void RefreshLockState()
	{
		if (!base.Dialog.Visible)
		{
			return;
		}
		if (base.Dialog.IsDesktop && base.Dialog.Desktop.InvokeRequired)
		{
			// BeginInvoke queues the call without waiting. The queued call checks visibility and
			// threading again from the start.
			base.Dialog.Desktop.BeginInvoke(new Action(RefreshLockState), null);
			return;
		}
		// Add is first set from its right and then forced off in the read-only branch; the else
		// branch keeps the value set here.
		tbb_AddNew.Enabled = mAllowAddNew;
		// Example: a record that is not read-only, in a job where the class is not modifiable,
		// still turns all four buttons off, even when every right is true.
		if (base.Dialog.Record.IsReadOnly || !ModifiableInSelectedJob())
		{
			tbb_AddNew.Enabled = false;
			tbb_Edit.Enabled = false;
			tbb_GlobalUpdate.Enabled = false;
			tbb_Delete.Enabled = false;
		}
		else
		{
			tbb_Edit.Enabled = mAllowEdit;
			tbb_Delete.Enabled = mAllowDelete;
			if (mAllowGlobalUpdate)
			{
				// With the global-update right, the button is enabled only while
				// IsAnyRecordReadOnly is false. A single read-only record in the dialog disables
				// it.
				tbb_GlobalUpdate.Enabled = !base.Dialog.IsAnyRecordReadOnly;
			}
			else
			{
				tbb_GlobalUpdate.Enabled = false;
			}
		}
	}

	/// <summary>
	/// The three job-event handlers all call JobRefresh and ignore their event arguments.
	/// </summary>
	private void mConnection_JobAfterRollback(TBConnection sender, Autodesk.Map.IM.Events.JobRollbackEventArgs e)
	{
		JobRefresh();
	}

	private void mConnection_JobUpdated(object sender, Autodesk.Map.IM.Events.JobEventArgs e)
	{
		JobRefresh();
	}

	private void mConnection_JobSelected(object sender, Autodesk.Map.IM.Events.JobEventArgs e)
	{
		JobRefresh();
	}

	/// <summary>
	/// Responds to a job rollback, update or selection, with the same visibility and thread guards
	/// as RefreshLockState. On the owning thread it requeries only in View mode, so data loaded in
	/// Edit, AddNew or Filter is left as is. It then recomputes the lock state, since the job's
	/// modifiability may differ now.
	/// </summary>
	private void JobRefresh()
	{
		if (!base.Dialog.Visible)
		{
			return;
		}
		if (base.Dialog.IsDesktop && base.Dialog.Desktop.InvokeRequired)
		{
			// No return is needed here because the requery and the lock refresh sit in the else
			// branch; the queued call carries them out.
			base.Dialog.Desktop.BeginInvoke(new Action(JobRefresh), null);
		}
		else
		{
			if (base.Dialog.Mode == DialogMode.View)
			{
				base.Dialog.Requery(true);
			}
			RefreshLockState();
		}
	}

	/// <summary>
	/// Returns true only when the map interface reports highlight support and the dialog definition
	/// has at least one DialogHighlight. BasisDialog_InitToolBar uses the result to decide whether
	/// the auto-zoom and related-highlight buttons are added.
	/// </summary>
	private bool LoadBoundHighlightData()
	{
		bool result = false;
		if (base.Application.MapInterface.IsImplemented(Autodesk.Map.IM.Map.MapInterface.ImplementedMask.HighlightFeatures) && base.Dialog.Definition.DialogHighlights.Count > 0)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Adds buttons to the host toolbar in display order: navigation, filter and remove-filter,
	/// edit, refresh, new, global update, an optional model-table button, delete, print, and the
	/// highlight pair when highlighting is available.
	/// </summary>
	private void BasisDialog_InitToolBar(object sender, ToolBarEventArgs e)
	{
		e.ToolBar.Buttons.Add(tbb_MoveFirst, "First", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sMoveToFirstRecord);
		e.ToolBar.Buttons.Add(tbb_MovePrevious, "Previous", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sMoveToPreviousRecord);
		e.ToolBar.Buttons.Add(tbb_MoveNext, "Next", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sMoveToNextRecord);
		e.ToolBar.Buttons.Add(tbb_MoveLast, "Last", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sMoveToLastRecord);
		e.ToolBar.Buttons.Add(tbb_Filter, "AddFilter", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sFilter);
		// The requery button is labelled as removing the filter; its handler sets Dialog.Filter to
		// an empty string.
		e.ToolBar.Buttons.Add(tbb_Requery, "RemoveFilter", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sRemoveFilter);
		e.ToolBar.Buttons.Add(tbb_Edit, "EditRecord", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sEditRecord);
		e.ToolBar.Buttons.Add(tbb_Refresh, "Refresh", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sRefresh);
		e.ToolBar.Buttons.Add(tbb_AddNew, "NewRecord", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sNewRecord);
		e.ToolBar.Buttons.Add(tbb_GlobalUpdate, "GlobalUpdate", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sGlobalUpdate);
		// The model-table button is added only when the feature class has a model feature class id
		// above zero. tbb_OpenModelTable_Click repeats the same test before acting.
		if (base.Dialog.FeatureClass != null && base.Dialog.FeatureClass.ModelFeatureClassID.HasValue && base.Dialog.FeatureClass.ModelFeatureClassID.Value > 0)
		{
			e.ToolBar.Buttons.Add(tbb_OpenModelTable, "SelectModel", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.ModelTable);
		}
		e.ToolBar.Buttons.Add(tbb_Delete, "Delete", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sDeleteRecord);
		e.ToolBar.Buttons.Add(tbb_Print, "Plot", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sPrint);
		if (LoadBoundHighlightData())
		{
			// Auto-zoom is a toggle button whose initial pushed state is read from the per-user
			// setting, so a choice saved in tbb_AutoZoom_Click carries over to dialogs opened
			// later.
			tbb_AutoZoom.Style = ToolBarButtonStyle.ToggleButton;
			tbb_AutoZoom.Pushed = base.Document.Settings.ReadBoolean(AutoZoomSettings, AutoZoomKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser, false);
			e.ToolBar.Buttons.Add(tbb_AutoZoom, "AutoZoom", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sAutoZoom);
			e.ToolBar.Buttons.Add(tbb_RelatedHighlight, "HighlightAllBounded", Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sHighlightRelated);
		}
	}

	private void BasisDialog_InitMenu(object sender, MenuEventArgs e)
	{
	}

	/// <summary>
	/// Builds the context menu tree. The View submenu gets one dynamically added item per tab page,
	/// labelled with the tab's text, then a separator and the tabs-visible toggle. Bookmark items,
	/// the F7 to F9 label hints and the Options submenu are added only when the running product is
	/// not the web product. The Special submenu is added only for job-enabled feature classes.
	/// </summary>
	private void BasisDialog_InitContextMenu(object sender, MenuEventArgs e)
	{
		e.Menu.MenuItems.Add(mnu_View, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sView);
		foreach (DialogTabPage tabPage in base.Dialog.TabPages)
		{
			MenuItem menuItem = new MenuItem();
			// Each tab item shares mnu_View_Item_Click, which finds the page again by this item's
			// text.
			menuItem.Click += mnu_View_Item_Click;
			mnu_View.MenuItems.AddDynamic(menuItem, tabPage.Text);
		}
		mnu_View.MenuItems.Add(mnu_ViewSeparator, "-");
		mnu_View.MenuItems.Add(mnu_TabsVisible, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sTabs);
		// The check mark starts out matching the current tab visibility; DialogActivated and
		// mnu_TabsVisible_Click keep it in step afterwards.
		mnu_TabsVisible.Checked = base.Dialog.TabPages.Visible;
		e.Menu.MenuItems.Add(mnu_Separator, "-");
		e.Menu.MenuItems.Add(mnu_DocumentManager, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sDocumentManager);
		e.Menu.MenuItems.Add(mnu_Projection, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sProjection);
		e.Menu.MenuItems.Add(mnu_Separator2, "-");
		e.Menu.MenuItems.Add(mnu_ReferenceRecords, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sReferenceRecords);
		mnu_ReferenceRecords.MenuItems.Add(mnu_ReferenceRecordAdd, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sAdd);
		mnu_ReferenceRecords.MenuItems.Add(mnu_ReferenceRecordModify, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sModify);
		mnu_ReferenceRecords.MenuItems.Add(mnu_ReferenceRecordSeparator, "-");
		mnu_ReferenceRecords.MenuItems.Add(mnu_ReferenceRecordDrop, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sDrop);
		e.Menu.MenuItems.Add(mnu_Filters, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sFilter);
		mnu_Filters.MenuItems.Add(mnu_SqlFilter, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sSQLFilter);
		mnu_Filters.MenuItems.Add(mnu_FiltersExecute, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sExecuteFilter);
		mnu_Filters.MenuItems.Add(mnu_FiltersManager, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sFilterManager);
		e.Menu.MenuItems.Add(mnu_Delete, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.Delete);
		mnu_Delete.MenuItems.Add(mnu_DeleteAll, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sAllFilteredRecords);
		// On the web product, bookmark filtering and bookmark deletion are left out of the menus,
		// although their handlers stay wired to the item objects.
		if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
		{
			mnu_Filters.MenuItems.Add(mnu_BookmarkFilter, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sFilterBookmarked);
			mnu_Delete.MenuItems.Add(mnu_BookmarkDelete, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sBookmarkedRecords);
		}
		e.Menu.MenuItems.Add(mnu_Import, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sImport);
		e.Menu.MenuItems.Add(mnu_Export, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sExport);
		if (base.Dialog.FeatureClass != null && base.Dialog.FeatureClass.IsJobEnabled)
		{
			e.Menu.MenuItems.Add(mnu_Special, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sSpecial);
			mnu_Special.MenuItems.Add(mnu_ShowDeletedRecords, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sDisplayDeleted);
			mnu_Special.MenuItems.Add(mnu_UnDelete, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sUnDeleteFeature);
		}
		e.Menu.MenuItems.Add(mnu_CopyPaste, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sCopyPaste);
		if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
		{
			// On the non-web product the labels carry shortcut hints in parentheses; the web
			// branch adds the same three items with plain labels.
			mnu_CopyPaste.MenuItems.Add(mnu_CopyRecord, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.CopyRecord + " (F7)");
			mnu_CopyPaste.MenuItems.Add(mnu_PasteRecord, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.PasteRecord + " (F8)");
			mnu_CopyPaste.MenuItems.Add(mnu_CopyAddPasteRecord, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.CopyAddNewPasteRecord + " (F9)");
		}
		else
		{
			mnu_CopyPaste.MenuItems.Add(mnu_CopyRecord, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.CopyRecord);
			mnu_CopyPaste.MenuItems.Add(mnu_PasteRecord, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.PasteRecord);
			mnu_CopyPaste.MenuItems.Add(mnu_CopyAddPasteRecord, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.CopyAddNewPasteRecord);
		}
		if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
		{
			e.Menu.MenuItems.Add(mnu_Options, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sOptions);
			// Operator precedence makes this Contains && (!IsAttributeTable | an entry in
			// Utilities). The non-short-circuit | evaluates the Utilities lookup even for
			// non-attribute tables, while FeatureClass is dereferenced only after Contains
			// succeeds. Example: a feature class that is not an attribute table gets the
			// auto-highlight item; an attribute table gets it only when Utilities returns an entry
			// for it.
			if (base.Document.Connection.FeatureClasses.Contains(base.Dialog.TableName) && !base.Dialog.FeatureClass.IsAttributeTable | (base.Document.Connection.Utilities[base.Dialog.FeatureClass] != null))
			{
				mnu_Options.MenuItems.Add(mnu_AutoHighlight, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sAutoHighlight);
			}
			mnu_Options.MenuItems.Add(mnu_DefaultMode, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sDefaultMode);
			mnu_DefaultMode.MenuItems.Add(mnu_DefaultModeFilter, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sFilter);
			mnu_DefaultMode.MenuItems.Add(mnu_DefaultModeEdit, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sEdit);
			mnu_Options.MenuItems.Add(mnu_StartMode, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sStartMode);
			mnu_StartMode.MenuItems.Add(mnu_StartModeView, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sView);
			mnu_StartMode.MenuItems.Add(mnu_StartModeEmptyView, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sViewEmpty);
			mnu_StartMode.MenuItems.Add(mnu_StartModeFilter, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sFilter);
		}
	}

	/// <summary>
	/// The first switch allows filter, import/export, options, delete and reference records only in
	/// View, NoRecord and ReferenceRecord. The second switch then fine-tunes per mode.
	/// </summary>
	private void BasisDialog_ModeChanged(object sender, EventArgs e)
	{
		// Example: in Edit mode the first switch disables the filter items, import, export,
		// options, delete and reference records. The second switch enables copy and paste but not
		// copy-add-paste. The final line then sets mnu_Delete back to the delete right.
		bool enabled = true;
		switch (base.Dialog.Mode)
		{
		case DialogMode.View:
		case DialogMode.NoRecord:
		case DialogMode.ReferenceRecord:
			enabled = true;
			break;
		default:
			enabled = false;
			break;
		}
		mnu_Filters.Enabled = enabled;
		mnu_FiltersExecute.Enabled = enabled;
		mnu_FiltersManager.Enabled = enabled;
		mnu_SqlFilter.Enabled = enabled;
		mnu_Export.Enabled = enabled;
		mnu_Import.Enabled = enabled;
		mnu_Options.Enabled = enabled;
		mnu_Delete.Enabled = enabled;
		mnu_ReferenceRecords.Enabled = enabled;
		// A mode not listed in this switch leaves the copy and paste items in the state they had
		// before this call.
		switch (base.Dialog.Mode)
		{
		case DialogMode.NoRecord:
			mnu_CopyPaste.Enabled = false;
			mnu_CopyRecord.Enabled = false;
			mnu_PasteRecord.Enabled = false;
			mnu_CopyAddPasteRecord.Enabled = false;
			mnu_ReferenceRecords.Enabled = true;
			break;
		// Paste is enabled only in Edit and AddNew, and copy-add-paste only in View.
		case DialogMode.View:
			mnu_CopyPaste.Enabled = true;
			mnu_CopyRecord.Enabled = true;
			mnu_PasteRecord.Enabled = false;
			mnu_CopyAddPasteRecord.Enabled = true;
			mnu_ReferenceRecords.Enabled = true;
			break;
		case DialogMode.Edit:
		case DialogMode.AddNew:
			mnu_CopyPaste.Enabled = true;
			mnu_CopyRecord.Enabled = true;
			mnu_PasteRecord.Enabled = true;
			mnu_CopyAddPasteRecord.Enabled = false;
			mnu_ReferenceRecords.Enabled = false;
			break;
		case DialogMode.Filter:
		case DialogMode.GlobalUpdate:
			mnu_CopyPaste.Enabled = false;
			mnu_CopyRecord.Enabled = false;
			mnu_PasteRecord.Enabled = false;
			mnu_CopyAddPasteRecord.Enabled = false;
			mnu_ReferenceRecords.Enabled = false;
			break;
		case DialogMode.ReferenceRecord:
			mnu_CopyPaste.Enabled = false;
			mnu_CopyRecord.Enabled = false;
			mnu_PasteRecord.Enabled = false;
			mnu_CopyAddPasteRecord.Enabled = false;
			mnu_ReferenceRecords.Enabled = false;
			mnu_Delete.Enabled = false;
			mnu_Options.Enabled = false;
			break;
		}
		// Missing any one of the add, delete or edit rights disables import, the copy-paste parent
		// and the default-mode submenu in every mode. Example: a user with add and edit rights but
		// no delete right cannot import, even in View mode.
		if (!mAllowAddNew || !mAllowDelete || !mAllowEdit)
		{
			mnu_Import.Enabled = false;
			mnu_CopyPaste.Enabled = false;
			mnu_DefaultMode.Enabled = false;
		}
		// This runs after both switches and overrides them. Delete is enabled whenever the user
		// has the delete right, including in ReferenceRecord and edit modes that the switches turned it off
		// for.
		mnu_Delete.Enabled = mAllowDelete;
		// The editing buttons are recomputed after the menus, from the rights and the record as
		// they stand in the new mode.
		RefreshLockState();
	}

	/// <summary>
	/// Finishes the wiring once the dialog is built. On the non-web product it checks the
	/// default-mode and start-mode items, assigns mConnection so that job events reach JobRefresh,
	/// and subscribes to layout refreshes and desktop activation. For the feature-document table it
	/// gives the ID control a default value and refreshes document-manager controls after inserts
	/// and deletes. It ends with a lock refresh.
	/// </summary>
	private void BasisDialog_InitComplete(object sender, EventArgs e)
	{
		if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
		{
			// The two default-mode checks exclude each other; any other default mode leaves both
			// items unchecked.
			mnu_DefaultModeFilter.Checked = (DialogDefaultMode)base.Dialog.DefaultMode == DialogDefaultMode.Filter;
			mnu_DefaultModeEdit.Checked = (DialogDefaultMode)base.Dialog.DefaultMode == DialogDefaultMode.Edit;
			// SetStartMode also writes the value back to Dialog.StartMode, not just the check
			// marks.
			SetStartMode(base.Dialog.StartMode);
			mConnection = base.Dialog.Connection;
			base.Dialog.LayoutRefreshed += LayoutRefreshed;
			base.Dialog.Desktop.Activated += DialogActivated;
		}
		if (Operators.CompareString(base.Dialog.TableName, "TB_FEATURE_DOCUMENT", TextCompare: false) == 0)
		{
			Autodesk.Map.IM.Forms.DialogControls.Control control = base.Dialog.Controls.Item("ID");
			if (control != null)
			{
				// The default is set only when an ID control exists, and it is the literal
				// sequence expression text shown.
				control.ValueDefault = "{Sequence(TB_FEATURE_DOCUMENT_S1)}";
			}
			// Both events go to one handler, which refreshes document-manager controls in every
			// dialog of the document.
			RecordDeleted += RefreshDocumentManagerControls;
			RecordInserted += RefreshDocumentManagerControls;
		}
		// Runs last, so the buttons reflect the rights and the current record once initialization
		// has finished.
		RefreshLockState();
	}

	/// <summary>
	/// Reads tab visibility into the check mark each time the desktop form is activated.
	/// </summary>
	private void DialogActivated(object sender, EventArgs e)
	{
		mnu_TabsVisible.Checked = base.Dialog.TabPages.Visible;
	}

	/// <summary>
	/// Rebuilds the View submenu after a layout refresh, on the non-web product only. The existing
	/// View items are hidden rather than removed. New items are then appended: one per current tab
	/// page, a separator and a tabs toggle. Each refresh therefore leaves the earlier items in the
	/// menu, hidden.
	/// </summary>
	private void LayoutRefreshed(object sender, EventArgs e)
	{
		if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
		{
			foreach (MenuItem menuItem in mnu_View.MenuItems)
			{
				// Hiding goes through each item's Desktop part and covers the stored separator and
				// tabs toggle as well as earlier tab items.
				menuItem.Desktop.Visible = false;
			}
			foreach (DialogTabPage tabPage in base.Dialog.TabPages)
			{
				MenuItem menuItem2 = new MenuItem();
				menuItem2.Click += mnu_View_Item_Click;
				mnu_View.MenuItems.AddDynamic(menuItem2, tabPage.Text);
			}
			MenuItem menuItem3 = new MenuItem();
			mnu_View.MenuItems.AddDynamic(menuItem3, "-");
			MenuItem menuItem4 = new MenuItem();
			mnu_View.MenuItems.Add(menuItem4, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.sTabs);
			menuItem4.Click += mnu_TabsVisible_Click;
		}
	}

	/// <summary>
	/// The navigation buttons call the record cursor directly; behaviour at the first or last
	/// record is up to Record.
	/// </summary>
	private void tbb_MoveNext_Click(object sender, EventArgs e)
	{
		base.Dialog.Record.MoveNext();
	}

	private void tbb_MovePrevious_Click(object sender, EventArgs e)
	{
		base.Dialog.Record.MovePrevious();
	}

	private void tbb_MoveFirst_Click(object sender, EventArgs e)
	{
		base.Dialog.Record.MoveFirst();
	}

	private void tbb_MoveLast_Click(object sender, EventArgs e)
	{
		base.Dialog.Record.MoveLast();
	}

	private void tbb_Filter_Click(object sender, EventArgs e)
	{
		base.Dialog.Mode = DialogMode.Filter;
	}

	/// <summary>
	/// Edit needs a current record that is not deleted in the job. With no records the click is
	/// ignored, and a record deleted in the job gets a message instead of the switch to Edit mode.
	/// </summary>
	private void tbb_Edit_Click(object sender, EventArgs e)
	{
		if (base.Dialog.Record.Count == 0L)
		{
			return;
		}
		if (base.Dialog.Record.IsDeletedInJob)
		{
			base.Application.MsgBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.msgRecordDeletedInJob);
		}
		else
		{
			base.Dialog.Mode = DialogMode.Edit;
		}
	}

	private void tbb_AddNew_Click(object sender, EventArgs e)
	{
		base.Dialog.Mode = DialogMode.AddNew;
	}

	private void tbb_GlobalUpdate_Click(object sender, EventArgs e)
	{
		base.Dialog.Mode = DialogMode.GlobalUpdate;
	}

	/// <summary>
	/// Deletes the current record after the user confirms. With no records nothing happens, and a
	/// record already deleted in the job only gets a message. The non-web product asks with a
	/// blocking Yes/No box; the web product shows ConformBoxDelete and completes in
	/// ConfirmBoxDelete_Click.
	/// </summary>
	private void tbb_Delete_Click(object sender, EventArgs e)
	{
		if (base.Dialog.Record.Count == 0L)
		{
			return;
		}
		if (base.Dialog.Record.IsDeletedInJob)
		{
			base.Application.MsgBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.msgRecordAlreadyDeletedInJob);
		}
		else if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
		{
			// LockQuery is raised while the modal question is open and lowered before Delete runs.
			// The second reset after the If covers the No answer, so that case also leaves it
			// false.
			base.Dialog.Record.LockQuery = true;
			if (Microsoft.VisualBasic.Interaction.MsgBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.qDeleteCurrentRecord, MsgBoxStyle.YesNo, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.Delete) == MsgBoxResult.Yes)
			{
				base.Dialog.Record.LockQuery = false;
				base.Dialog.Record.Delete();
			}
			base.Dialog.Record.LockQuery = false;
		}
		else
		{
			// Show returns before the user answers; the delete happens later, in
			// ConfirmBoxDelete_Click.
			ConformBoxDelete.Show(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.qDeleteCurrentRecord, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.Delete);
		}
	}

	/// <summary>
	/// Completes the single-record delete on the web path. Unlike the desktop path, it also
	/// refreshes the dialog after deleting.
	/// </summary>
	private void ConfirmBoxDelete_Click(object sender, ConfirmBoxEventArgs e)
	{
		if (e.Ok)
		{
			base.Dialog.Record.Delete();
			base.Dialog.Refresh();
		}
	}

	private void tbb_Requery_Click(object sender, EventArgs e)
	{
		base.Dialog.Filter = "";
	}

	private void tbb_Print_Click(object sender, EventArgs e)
	{
		base.Dialog.Print();
	}

	private void mnu_Print_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.Print();
	}

	/// <summary>
	/// The projection window is built on first use and again only after the previous one has been
	/// disposed; otherwise the existing one is shown.
	/// </summary>
	private void mnu_Projection_Click(object sender, MenuItemClickEventArgs e)
	{
		if (mProjectionForm == null || mProjectionForm.IsDisposed)
		{
			mProjectionForm = new ProjectionForm(base.Dialog);
		}
		mProjectionForm.Show();
	}

	private void mnu_SqlFilter_Click(object sender, MenuItemClickEventArgs e)
	{
		if (mSqlFilterDialog == null || mSqlFilterDialog.IsDisposed)
		{
			mSqlFilterDialog = new SqlFilterDialog(base.Dialog);
		}
		mSqlFilterDialog.Show();
	}

	/// <summary>
	/// Refresh resets the dialog's buffers before requerying, whereas JobRefresh requeries without
	/// resetting them.
	/// </summary>
	private void tbb_Refresh_Click(object sender, EventArgs e)
	{
		base.Dialog.ResetBuffers();
		base.Dialog.Requery(true);
	}

	/// <summary>
	/// The two default-mode items act as a radio pair: each click sets Dialog.DefaultMode and moves
	/// the single check mark.
	/// </summary>
	private void mnu_DefaultModeEdit_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.DefaultMode = (long)DialogDefaultMode.Edit;
		mnu_DefaultModeEdit.Checked = true;
		mnu_DefaultModeFilter.Checked = false;
	}

	private void mnu_DefaultModeFilter_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.DefaultMode = (long)DialogDefaultMode.Filter;
		mnu_DefaultModeEdit.Checked = false;
		mnu_DefaultModeFilter.Checked = true;
	}

	/// <summary>
	/// Each start-mode click stores the new mode through SetStartMode and then shows the resource
	/// message that the start mode has changed.
	/// </summary>
	private void DisplayModeChangeMessage()
	{
		base.Application.MessageBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.StartModeChanged);
	}

	private void mnu_StartModeFilter_Click(object sender, MenuItemClickEventArgs e)
	{
		SetStartMode(DialogStartMode.Filter);
		DisplayModeChangeMessage();
	}

	private void mnu_StartModeView_Click(object sender, MenuItemClickEventArgs e)
	{
		SetStartMode(DialogStartMode.View);
		DisplayModeChangeMessage();
	}

	private void mnu_StartModeEmptyView_Click(object sender, MenuItemClickEventArgs e)
	{
		SetStartMode(DialogStartMode.EmptyView);
		DisplayModeChangeMessage();
	}

	/// <summary>
	/// Stores the start mode on the dialog and leaves exactly one of the three items checked. A
	/// value other than EmptyView, Filter or View leaves all three unchecked.
	/// </summary>
	private void SetStartMode(DialogStartMode value)
	{
		base.Dialog.StartMode = value;
		mnu_StartModeFilter.Checked = false;
		mnu_StartModeView.Checked = false;
		mnu_StartModeEmptyView.Checked = false;
		switch (value)
		{
		case DialogStartMode.EmptyView:
			mnu_StartModeEmptyView.Checked = true;
			break;
		case DialogStartMode.Filter:
			mnu_StartModeFilter.Checked = true;
			break;
		case DialogStartMode.View:
			mnu_StartModeView.Checked = true;
			break;
		}
	}

	private void mnu_BookmarkFilter_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.Record.FilterBookmarked();
	}

	/// <summary>
	/// The filter-execute window needs Init after it is constructed. Init runs only for a newly
	/// built instance, not on every Show.
	/// </summary>
	private void mnu_FiltersExecute_Click(object sender, MenuItemClickEventArgs e)
	{
		if (mFilterExecuteDialog == null || mFilterExecuteDialog.IsDisposed)
		{
			mFilterExecuteDialog = new FilterExecute(base.Dialog);
			mFilterExecuteDialog.Init();
		}
		mFilterExecuteDialog.Show();
	}

	/// <summary>
	/// Selects the tab page whose text equals the clicked item's text, matching the labels given in
	/// BasisDialog_InitContextMenu and LayoutRefreshed.
	/// </summary>
	private void mnu_View_Item_Click(object sender, MenuItemClickEventArgs e)
	{
		MenuItem menuItem = (MenuItem)sender;
		base.Dialog.TabPages.Selected = base.Dialog.TabPages.Item(menuItem.Text);
	}

	/// <summary>
	/// Flips tab visibility and then copies the result into the check mark, instead of toggling the
	/// mark on its own, so the two stay in step.
	/// </summary>
	private void mnu_TabsVisible_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.TabPages.Visible = !base.Dialog.TabPages.Visible;
		mnu_TabsVisible.Checked = base.Dialog.TabPages.Visible;
	}

	/// <summary>
	/// Highlights the current feature together with the features picked by each dialog highlight
	/// definition. The fid list starts with the current record's key, and each definition adds the
	/// fids its select query returns. A failing query reports its error and SQL, and the loop moves
	/// on to the next definition. The collected features are highlighted and, while auto-zoom is
	/// pushed, zoomed to.
	/// </summary>
	private void tbb_RelatedHighlight_Click(object sender, EventArgs e)
	{
		List<long> fids = new List<long>();
		// With no current record the key is empty and nothing is highlighted. Otherwise the key
		// must parse as a 64-bit integer, or Convert.ToInt64 throws.
		if (Operators.CompareString(base.Dialog.Record.Key(), "", TextCompare: false) == 0)
		{
			return;
		}
		fids.Add(Convert.ToInt64(base.Dialog.Record.Key()));
		foreach (DialogHighlight dialogHighlight in base.Dialog.Definition.DialogHighlights)
		{
			string highlightFeatureClass = dialogHighlight.HighlightFeatureClass;
			string filter = dialogHighlight.HighlightFilter;
			string whereClause;
			// Example: for a class PIPE with filter ID_NODE = 7, the query is select fid from PIPE
			// where ID_NODE = 7, with any dialog parameters in the filter replaced first. An empty
			// or null filter gives select fid from PIPE, which selects every row.
			if (!string.IsNullOrEmpty(filter))
			{
				whereClause = " where " + base.Dialog.ReplaceParameters(filter);
			}
			else
			{
				whereClause = string.Empty;
			}
			string sql = "select fid from " + highlightFeatureClass + whereClause;
			// The command and the reader are disposed at the end of each definition's try block,
			// even when reading throws.
			try
			{
				using Autodesk.Map.IM.Data.Provider.Command command = new Autodesk.Map.IM.Data.Provider.Command(sql, base.Dialog.Connection);
				using Autodesk.Map.IM.Data.Provider.DataReader dataReader = command.ExecuteReader();
				while (dataReader.Read())
				{
					// No de-duplication is done: a fid returned by more than one definition, or
					// equal to the current key, is added again.
					fids.Add(dataReader.GetInt64(0));
				}
			}
			catch (System.Exception ex)
			{
				// SetProjectError and ClearProjectError keep the Visual Basic Err state around the
				// message box. The exception is reported and then swallowed.
				ProjectData.SetProjectError(ex);
				base.Application.MessageBox(ex.Message + "\r\n" + sql, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.ErrorInBoundedHighlight);
				ProjectData.ClearProjectError();
			}
		}
		// Built once after every definition has run, so the map receives a single highlight call
		// for the whole set.
		FeatureList features = new FeatureList(base.Dialog.Connection, fids, true);
		base.Document.Map.HighlightFeatures(features, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, false);
		if (tbb_AutoZoom.Pushed)
		{
			// The zoom is a separate call that covers all collected features through one
			// MapFeatureClassFIDs set.
			Autodesk.Map.IM.Map.MapFeatureClassFIDs mapFeatureClassFIDs = new Autodesk.Map.IM.Map.MapFeatureClassFIDs();
			mapFeatureClassFIDs.Add(features);
			base.Document.Map.ZoomGoTo(mapFeatureClassFIDs);
		}
	}

	/// <summary>
	/// Flips Pushed itself and saves the new state for the current user, which
	/// BasisDialog_InitToolBar reads for later dialogs. With no document, the state changes only
	/// for this dialog.
	/// </summary>
	private void tbb_AutoZoom_Click(object sender, EventArgs e)
	{
		tbb_AutoZoom.Pushed = !tbb_AutoZoom.Pushed;
		if (base.Document != null)
		{
			base.Document.Settings.Write(AutoZoomSettings, AutoZoomKey, Autodesk.Map.IM.Settings.Dependency.CurrentUser, tbb_AutoZoom.Pushed);
		}
	}

	/// <summary>
	/// The lock state follows the record moved to. With auto highlight on (Options menu), that
	/// record's feature is highlighted in the map, and zoomed to while the auto-zoom toggle is pushed.
	/// </summary>
	private void BasisDialog_RecordMoved(object sender, RecordMovedEventArgs e)
	{
		// Example: with auto highlight on and a record whose key is 15, the feature with the
		// record's fid is highlighted. A record with an empty key, or a dialog without a feature
		// class, skips highlighting.
		RefreshLockState();
		if (mAutoHighlight && base.Dialog.FeatureClass != null && Operators.CompareString(base.Dialog.Record.Key(), "", TextCompare: false) != 0)
		{
			FeatureList features = new FeatureList(base.Dialog.Connection, new List<long> { base.Dialog.Record.Fid() }, true);
			base.Document.Map.HighlightFeatures(features, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, tbb_AutoZoom.Pushed);
		}
	}

	private void mnu_AutoHighlight_Click(object sender, MenuItemClickEventArgs e)
	{
		// The new state is the inverse of the current check mark and is written to both the field
		// and the mark, so they agree after every click.
		mAutoHighlight = !mnu_AutoHighlight.Checked;
		mnu_AutoHighlight.Checked = mAutoHighlight;
	}

	/// <summary>
	/// Delete-all is confirmed through ConfirmBoxDeleteAll on any product; the records are deleted
	/// in ConfirmBoxDeleteAll_Executed.
	/// </summary>
	private void mnu_DeleteAll_Click(object sender, MenuItemClickEventArgs e)
	{
		string text = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.qDeleteAllFilteredRecords;
		ConfirmBoxDeleteAll.Show(text, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.Delete);
	}

	private void ConfirmBoxDeleteAll_Executed(object sender, ConfirmBoxEventArgs e)
	{
		if (e.Ok)
		{
			base.Dialog.Record.DeleteAll();
		}
	}

	private void mnu_BookmarkDelete_Click(object sender, MenuItemClickEventArgs e)
	{
		// Deleting bookmarked records starts only from View mode. In other modes the user is told
		// to switch to View and no confirmation is shown.
		if (base.Dialog.Mode == DialogMode.View)
		{
			string text = Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.qDeleteAllBookmarkedRecords;
			ConfirmBoxBookmarkDelete.Show(text, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.Delete);
		}
		else
		{
			base.Application.MessageBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.PleaseChangeToViewMode);
		}
	}

	private void ConfirmBoxBookmarkDelete_Click(object sender, ConfirmBoxEventArgs e)
	{
		if (e.Ok)
		{
			base.Dialog.Record.DeleteBookmarked();
		}
	}

	private void mnu_DocumentManager_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.ShowDocumentManager();
	}

	/// <summary>
	/// Copy, paste and copy-add-paste act on the current record; BasisDialog_ModeChanged decides
	/// per mode which of them are enabled.
	/// </summary>
	private void mnuCopyRecord_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.Record.Copy();
	}

	private void mnuPasteRecord_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.Record.Paste();
	}

	private void mnuCopyAddPasteRecord_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.Record.CopyAddNewPaste();
	}

	private void tbb_Colorize_Click(object sender, EventArgs e)
	{
	}

	private void tbb_UnColorize_Click(object sender, EventArgs e)
	{
	}

	private void tbb_ColorizeAll_Click(object sender, EventArgs e)
	{
	}

	private void mnu_FiltersManager_Click(object sender, MenuItemClickEventArgs e)
	{
		if (mFilterManagerDialog == null || mFilterManagerDialog.IsDisposed)
		{
			mFilterManagerDialog = new FilterManager(base.Dialog);
			mFilterManagerDialog.Init();
		}
		mFilterManagerDialog.Show();
	}

	private void mnu_ReferenceRecordAdd_Click(object sender, MenuItemClickEventArgs e)
	{
		// The three reference-record windows each keep their own cached instance bound to the
		// hosted dialog.
		if (mAddRefRecordDialog == null || mAddRefRecordDialog.IsDisposed)
		{
			mAddRefRecordDialog = new AddRefRecordDialog(base.Dialog);
		}
		mAddRefRecordDialog.Show();
	}

	private void mnu_ReferenceRecordModify_Click(object sender, MenuItemClickEventArgs e)
	{
		if (mModifyRefRecordDialog == null || mModifyRefRecordDialog.IsDisposed)
		{
			mModifyRefRecordDialog = new ModifyRefRecordDialog(base.Dialog);
		}
		mModifyRefRecordDialog.Show();
	}

	private void mnu_ReferenceRecordDrop_Click(object sender, MenuItemClickEventArgs e)
	{
		if (mDropRefRecordDialog == null || mDropRefRecordDialog.IsDisposed)
		{
			mDropRefRecordDialog = new DropRefRecordDialog(base.Dialog);
		}
		mDropRefRecordDialog.Show();
	}

	/// <summary>
	/// Toggles the display of job-deleted records and requeries. The desktop updates the check mark
	/// before the requery and the web after it.
	/// </summary>
	private void mnu_ShowDeletedRecords_Click(object sender, MenuItemClickEventArgs e)
	{
		base.Dialog.DisplayDeletedInJob = !base.Dialog.DisplayDeletedInJob;
		if (base.Dialog.IsDesktop)
		{
			mnu_ShowDeletedRecords.Checked = base.Dialog.DisplayDeletedInJob;
		}
		base.Dialog.Requery();
		if (base.Dialog.IsWeb)
		{
			mnu_ShowDeletedRecords.Checked = base.Dialog.DisplayDeletedInJob;
		}
	}

	/// <summary>
	/// Restores the current record when it is deleted in the job. With no records nothing happens,
	/// and a record that is not deleted gets a message. ShowDeletedRows is switched on only around
	/// GetFeature, so the fid lookup can reach the deleted row, and is switched off right after.
	/// </summary>
	private void mnu_UnDelete_Click(object sender, MenuItemClickEventArgs e)
	{
		if (base.Dialog.Record.Count != 0L)
		{
			if (base.Dialog.Record.IsDeletedInJob)
			{
				base.Dialog.Connection.Jobs.ShowDeletedRows = true;
				Feature feature = base.Dialog.FeatureClass.GetFeature(base.Dialog.Record.Fid());
				base.Dialog.Connection.Jobs.ShowDeletedRows = false;
				if (feature != null)
				{
					// UndeleteJobFeature takes the feature by reference, so the list below holds
					// whatever instance the call leaves in the variable.
					base.Dialog.FeatureClass.UndeleteJobFeature(ref feature);
					FeatureList featureList = new FeatureList();
					featureList.Add(feature);
					// Map regeneration is skipped when the map is not connected or does not offer
					// RegenerateFeatures; the record refresh happens in either case.
					if (base.Dialog.Document.Map.IsConnected(false) && base.Dialog.Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.RegenerateFeatures))
					{
						base.Dialog.Document.Map.RegenerateFeatures(false, featureList);
					}
					base.Dialog.Record.Refresh();
				}
			}
			else
			{
				base.Application.MsgBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.msgFeatureNotDeleted);
			}
		}
	}

	/// <summary>
	/// Walks every dialog of the document and every control in each, and refreshes each
	/// DocumentManager control so that it reflects an insert or delete in the feature-document
	/// table.
	/// </summary>
	private void RefreshDocumentManagerControls(object sender, RecordModifyEventArgs e)
	{
		foreach (Dialog item in base.Dialog.Document.Dialogs)
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control control in item.Controls)
			{
				if (control is Autodesk.Map.IM.Forms.DialogControls.DocumentManager)
				{
					((Autodesk.Map.IM.Forms.DialogControls.DocumentManager)control).RefreshState();
				}
			}
		}
	}

	private void tbb_OpenModelTable_Click(object sender, EventArgs e)
	{
		// Uses the same model-class test that decides whether the button is added at all, and
		// creates a new ModelTableManager on each click.
		if (base.Dialog.FeatureClass != null && base.Dialog.FeatureClass.ModelFeatureClassID.HasValue && base.Dialog.FeatureClass.ModelFeatureClassID.Value > 0)
		{
			new ModelTableManager().OpenModelDialog(base.Dialog);
		}
	}
}
