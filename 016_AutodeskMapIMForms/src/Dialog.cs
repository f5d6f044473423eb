using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Forms
{
	/// <summary>
	/// The form model: one open form of a document, built from its stored definition
	/// (<see cref="Autodesk.Map.IM.Data.Doc.Forms.Dialog"/>, TB_GN_DIALOG). It holds the record
	/// navigator over the form's table, the logical controls, the tab pages, the detail forms,
	/// the menus and toolbar of the form and its plug-ins, and raises the form's events. The
	/// window that shows it is its <see cref="Desktop"/>.
	/// </summary>
	public partial class Dialog : GuidBase, IDialogEvents, IPlugInHost, IDisposable
	{
		private readonly Dialogs mDialogs;
		private Autodesk.Map.IM.Data.Doc.Forms.Dialog mDefinition;
		private string mName = "";
		private string mDialogLayoutName;
		private DialogMode mMode = DialogMode.NoRecord;
		private bool mInitMode;
		private bool mGridMode;
		private bool mIsDocked;
		private bool mIsFilterDialog;
		private bool mDisplayDeletedInJob;
		private bool mDisposed;
		private int mWidth;
		private int mHeight;
		private int mLeft;
		private int mTop;
		private int mDetailHeight;
		private string mGridColWidths = "";
		private string mMasterFieldName = "";
		private string mDetailFieldName = "";
		private Dialog mParentDialog;
		private Dialog mOpener;
		private FeatureClass mFeatureClass;
		private Record mRecord;
		private DialogControls.Controls mControls;
		private DialogTabPages mTabPages;
		private DetailDialogs mDetailDialogs;
		private ReferenceRecords mReferenceRecords;
		private DialogDataSources mDataSources;
		private PlugIns mPlugIns;
		private Menu mMenu;
		private Menu mContextMenu;
		private ToolBar mToolBar;
		private DialogDesktop mDesktop;
		private DialogWeb mWeb;

		/// <summary>
		/// A form of the given document's forms; <see cref="InitDialog"/> loads its definition.
		/// </summary>
		public Dialog(Dialogs dialogs)
		{
			mDialogs = dialogs;
			mRecord = new Record(this);
			mControls = new DialogControls.Controls(this);
			mTabPages = new DialogTabPages(this);
			mDetailDialogs = new DetailDialogs(this);
			mReferenceRecords = new ReferenceRecords(this);
			mDataSources = new DialogDataSources(this);
			mPlugIns = new PlugIns(this);
			mMenu = new Menu();
			mContextMenu = new Menu();
			mToolBar = new ToolBar();
		}

		#region Owners

		public Dialogs Dialogs => mDialogs;

		public Document Document => mDialogs.Document;

		public Application ApplicationObject => Document.Documents.Application;

		public Application Application => ApplicationObject;

		public TBConnection Connection => Document.Connection;

		public ConnectionTools ConnectionTools => Document.ConnectionTools;

		/// <summary>
		/// The stored definition this form was built from.
		/// </summary>
		public Autodesk.Map.IM.Data.Doc.Forms.Dialog DataDocFormsDialog => mDefinition;

		/// <summary>
		/// The stored definition, under the name the plug-ins use.
		/// </summary>
		public Autodesk.Map.IM.Data.Doc.Forms.Dialog Definition => mDefinition;

		/// <summary>
		/// The master form when this one is shown as a detail, else null.
		/// </summary>
		public Dialog ParentDialog => mParentDialog;

		/// <summary>
		/// The form that opened this one to pick a value (a reference or model control), or null.
		/// </summary>
		public Dialog Opener
		{
			get => mOpener;
			set => mOpener = value;
		}

		#endregion

		#region Definition

		/// <summary>
		/// The form's name, upper case, as the document's forms list it.
		/// </summary>
		public string Name => mName;

		public long Id => mDefinition?.ID ?? 0;

		/// <summary>
		/// The form's title; the designer's options change it in the definition.
		/// </summary>
		[UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.Doc.Forms.Dialog), "Caption")]
		public string Caption
		{
			get => GetEmptyIfNothing(mDefinition?.Caption);
			set => mDefinition.Caption = value;
		}

		public string TableName => GetEmptyIfNothing(mDefinition?.TableName).Trim().ToUpper();

		public string DialogLayoutName
		{
			get => mDialogLayoutName;
			set
			{
				mDialogLayoutName = value;
				mDefinition.DialogLayoutName = value;
			}
		}

		public long ToolBarId
		{
			get => mDefinition?.ToolbarId ?? 0;
			set => mDefinition.ToolbarId = value;
		}

		[UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.Doc.Forms.Dialog), "HelpfileName")]
		public string HelpFilename
		{
			get => GetEmptyIfNothing(mDefinition?.HelpfileName);
			set => mDefinition.HelpfileName = value;
		}

		[UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.Doc.Forms.Dialog), "HelpContext")]
		public string HelpContext
		{
			get => GetEmptyIfNothing(mDefinition?.HelpContext);
			set => mDefinition.HelpContext = value;
		}

		[UnderlyingLayerValidationRule(typeof(Autodesk.Map.IM.Data.Doc.Forms.Dialog), "HelpUrl")]
		public string HelpUrl
		{
			get => GetEmptyIfNothing(mDefinition?.HelpUrl);
			set => mDefinition.HelpUrl = value;
		}

		/// <summary>
		/// The order the records are read in when the form opens.
		/// </summary>
		public string DefaultOrderBy
		{
			get => GetEmptyIfNothing(mDefinition?.DefaultOrderBy);
			set => mDefinition.DefaultOrderBy = value;
		}

		/// <summary>
		/// Whether the controls take the tab order of their places rather than a stored one.
		/// </summary>
		public bool AutoTabOrder
		{
			get => mDefinition?.AutoTabOrder ?? false;
			set => mDefinition.AutoTabOrder = value;
		}

		/// <summary>
		/// The name an error report names the form by: form name and layout.
		/// </summary>
		public string InternalName => string.IsNullOrEmpty(mDialogLayoutName) ? mName : mName + " (" + mDialogLayoutName + ")";

		/// <summary>
		/// The mode a form opens in (a <see cref="DialogMode"/> value): the user's choice, else the
		/// definition's. Setting it stores the user's choice.
		/// </summary>
		public long DefaultMode
		{
			get => (mDefinition == null ? null : UserSettings(create: false)?.DefaultMode) ?? mDefinition?.DefaultMode ?? (long)DialogMode.View;
			set
			{
				Autodesk.Map.IM.Data.Doc.Forms.DialogUser user = UserSettings(create: true);
				user.DefaultMode = value;
				user.Update();
			}
		}

		/// <summary>
		/// How the user's form starts (records, none, or filter); stored per user, View when unset.
		/// </summary>
		public DialogStartMode StartMode
		{
			get => (DialogStartMode)((mDefinition == null ? null : UserSettings(create: false)?.StartMode) ?? (long)DialogStartMode.View);
			set
			{
				Autodesk.Map.IM.Data.Doc.Forms.DialogUser user = UserSettings(create: true);
				user.StartMode = (long)value;
				user.Update();
			}
		}

		/// <summary>
		/// The user's grid column widths, "|"-separated, as the grid last stored them.
		/// </summary>
		public string GridColWidths => mGridColWidths;

		public bool AutoGridOrder
		{
			get => mDefinition?.AutoGridOrder ?? false;
			set => mDefinition.AutoGridOrder = value;
		}

		public string MasterFieldName
		{
			get => mMasterFieldName;
			set => mMasterFieldName = value ?? "";
		}

		public string DetailFieldName
		{
			get => mDetailFieldName;
			set => mDetailFieldName = value ?? "";
		}

		/// <summary>
		/// The feature class of the form's table, or null when the table is no feature class.
		/// </summary>
		public FeatureClass FeatureClass
		{
			get
			{
				if (mFeatureClass == null && Connection.FeatureClasses.Contains(TableName))
				{
					mFeatureClass = Connection.FeatureClasses[TableName];
				}
				return mFeatureClass;
			}
		}

		public FeatureClassType FeatureClassType => FeatureClass.Type;

		/// <summary>
		/// The table the form edits: its feature class, or the plain table.
		/// </summary>
		public Table TableDefinition => mRecord.Table;

		#endregion

		#region Parts

		public Record Record => mRecord;

		public DialogControls.Controls Controls => mControls;

		public DialogTabPages TabPages => mTabPages;

		public DetailDialogs DetailDialogs => mDetailDialogs;

		public ReferenceRecords ReferenceRecords => mReferenceRecords;

		public DialogDataSources DataSources => mDataSources;

		public PlugIns PlugIns => mPlugIns;

		public Menu Menu => mMenu;

		public Menu ContextMenu => mContextMenu;

		public ToolBar ToolBar => mToolBar;

		/// <summary>
		/// The window of the form; made on first use on the desktop.
		/// </summary>
		public DialogDesktop Desktop
		{
			get
			{
				if (mDesktop == null)
				{
					mDesktop = new DialogDesktop(this);
				}
				return mDesktop;
			}
		}

		/// <summary>
		/// Set by the desktop that shows this form (a detail's desktop is made by its master).
		/// </summary>
		internal DialogDesktop SetDesktop
		{
			set => mDesktop = value;
		}

		/// <summary>
		/// The web view of the form (its page and scripts); made on first use.
		/// </summary>
		public DialogWeb Web => mWeb ??= new DialogWeb(this);

		public bool IsDesktop => ProductInfo.CurrentlyRunning != Product.Web;

		public bool IsWeb => ProductInfo.CurrentlyRunning == Product.Web;

		#endregion

		#region State

		/// <summary>
		/// The form's mode. Entering Edit or AddNew starts the edit of the record; every change
		/// tells the controls and the window, between ModeChanging and ModeChanged.
		/// </summary>
		public DialogMode Mode
		{
			get => mMode;
			set
			{
				ModeChanging?.Invoke(this, EventArgs.Empty);
				DialogMode oldMode = mMode;
				mMode = value;
				if (oldMode != value)
				{
					if (value == DialogMode.Edit)
					{
						mRecord.Edit();
					}
					else if (value == DialogMode.AddNew)
					{
						mRecord.AddNew();
					}
				}
				mControls.OnModeChanged();
				if (IsDesktop && mDesktop != null && !mInitMode)
				{
					mDesktop.RefreshStatusDisplayButtons();
					mDesktop.RefreshStatusDisplay();
				}
				ModeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// True while the form is being built; the tab pages then select without events.
		/// </summary>
		public bool InitMode => mInitMode;

		public bool GridMode
		{
			get => mGridMode;
			set => mGridMode = value;
		}

		public bool IsDocked
		{
			get => mIsDocked;
			set => mIsDocked = value;
		}

		public bool Visible => IsDesktop && mDesktop != null && mDesktop.IsVisible;

		/// <summary>
		/// True while the form is open only to build a filter for its opener.
		/// </summary>
		public bool IsFilterDialog
		{
			get => mIsFilterDialog;
			set => mIsFilterDialog = value;
		}

		/// <summary>
		/// Whether rows deleted in the active job are listed too.
		/// </summary>
		public bool DisplayDeletedInJob
		{
			get => mDisplayDeletedInJob;
			set => mDisplayDeletedInJob = value;
		}

		/// <summary>
		/// The status line: the record position and the count, or the mode.
		/// </summary>
		public string State
		{
			get
			{
				switch (mMode)
				{
					case DialogMode.NoRecord:
						return "0 / 0";
					case DialogMode.View:
					case DialogMode.Edit:
						return mRecord.Index + " / " + mRecord.Count;
					default:
						return mMode.ToString();
				}
			}
		}

		public int Width
		{
			get => mWidth;
			set => mWidth = value;
		}

		public int Height
		{
			get => mHeight;
			set => mHeight = value;
		}

		public int Left
		{
			get => mLeft;
			set => mLeft = value;
		}

		public int Top
		{
			get => mTop;
			set => mTop = value;
		}

		public int DetailHeight
		{
			get => mDetailHeight;
			set => mDetailHeight = value;
		}

		/// <summary>
		/// The record filter; setting it requeries the form.
		/// </summary>
		public string Filter
		{
			get => mRecord.Filter;
			set => mRecord.Filter = value ?? "";
		}

		public ArrayList BookmarkKeys => Desktop.GridView.BookmarkKeys;

		public string BookmarkFilter => Desktop.GridView.BookmarkFilter;

		#endregion
	}
}
