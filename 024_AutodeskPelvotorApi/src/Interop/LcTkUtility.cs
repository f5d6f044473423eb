#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Managed wrapper around the native takeoff utility; apart from handle plumbing, it exposes
	/// fixed table, column, view, prefix and function names that are read from native string
	/// pointers.
	/// </summary>
	public class LcTkUtility : Autodesk.Pelvotor.Api.NativeHandle
	{
		// Constructor for internal wrapping of a native object.
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		protected LcTkUtility( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init )
			: base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			// The init structure is passed by ref and consumed by the base constructor, so one
			// init value should back only one wrapper.
			LcTkUtility inst = new LcTkUtility( ref reserved );
			// Ownership is registered right after construction and before the wrapper is returned,
			// so no caller ever sees an unregistered instance.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( inst );
			return inst;
		}

		/// <summary>
		/// Always reports writable, whatever ownership mode or parent the wrapper was created with.
		/// </summary>
		public override bool IsReadOnly
		{
			// Marshalled as a single byte so that native callers reading this bool see one byte
			// and not a four-byte BOOL.
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		public static
		unsafe LcTkUtility InternalCreator( System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent )
		{
			// The raw handle is reinterpreted as a native utility pointer with no type check, so
			// callers must pass a handle that really points to that native type.
			global::LcTkUtility* ptr = (global::LcTkUtility*)handleIn.ToPointer();
			// A zero handle gives null rather than a wrapper, so callers must handle a null result
			// instead of expecting an exception.
			if( ptr == null )
				return null;
			// The ownership mode and parent are forwarded unchanged, so whoever picks the
			// ownership here decides whether the native object outlives this wrapper.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit( ptr, ownership, parent );
			// Creation goes through InternalFactory so that every wrapper is built in the same
			// place and is registered for ownership before it is returned.
			return (LcTkUtility)LcTkUtility.InternalFactory( ref init );
		}

		// Access native handle.
		internal unsafe global::LcTkUtility* GetNativePtr()
		{
			// Reads the handle on every call and keeps no copy, so the pointer is only valid while
			// this wrapper and its native object are alive.
			return (global::LcTkUtility*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
		}

		// Access column name used to store config table IDs.
		private static unsafe System.String GetConfigTableIDColumnName()
		{
			// Every getter of this form dereferences a native slot that holds a pointer to a
			// null-terminated UTF-16 string and copies it up to the terminator; if the slot held a
			// null pointer, the String constructor would return an empty string.
			return new System.String(*(char**)Module1.aoa);
		}
		public static System.String ConfigTableIDColumnName
		{
			get
			{
				return GetConfigTableIDColumnName();
			}
		}

		// Access column name used to store config table Names.
		private static unsafe System.String GetConfigTableNameColumnName()
		{
			return new System.String(*(char**)Module1.anz);
		}
		public static System.String ConfigTableNameColumnName
		{
			get
			{
				return GetConfigTableNameColumnName();
			}
		}

		// Access column name used to store config table WBSes.
		private static unsafe System.String GetConfigTableWBSColumnName()
		{
			return new System.String(*(char**)Module1.any);
		}
		public static System.String ConfigTableWBSColumnName
		{
			get
			{
				return GetConfigTableWBSColumnName();
			}
		}

		// Access column name used to store config table RBSes.
		private static unsafe System.String GetConfigTableRBSColumnName()
		{
			return new System.String(*(char**)Module1.anx);
		}
		public static System.String ConfigTableRBSColumnName
		{
			get
			{
				return GetConfigTableRBSColumnName();
			}
		}
		// Access column name used to store config table Parents.
		private static unsafe System.String GetConfigTableParentColumnName()
		{
			return new System.String(*(char**)Module1.anw);
		}
		public static System.String ConfigTableParentColumnName
		{
			get
			{
				return GetConfigTableParentColumnName();
			}
		}

		// Access column name used to store config table Descriptions.
		private static unsafe System.String GetConfigTableDescriptionColumnName()
		{
			return new System.String(*(char**)Module1.anv);
		}
		public static System.String ConfigTableDescriptionColumnName
		{
			get
			{
				return GetConfigTableDescriptionColumnName();
			}
		}

		// Access column name used to store config table CatalogIds.
		private static unsafe System.String GetConfigTableCatalogIdColumnName()
		{
			return new System.String(*(char**)Module1.anu);
		}
		public static System.String ConfigTableCatalogIdColumnName
		{
			get
			{
				return GetConfigTableCatalogIdColumnName();
			}
		}

		// Access column name used to store config table Comments.
		private static unsafe System.String GetConfigTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.ant);
		}
		public static System.String ConfigTableCommentColumnName
		{
			get
			{
				return GetConfigTableCommentColumnName();
			}
		}

		// Access ObjectResource table name.
		private static unsafe System.String GetObjectResourceTableName()
		{
			return new System.String(*(char**)Module1.ans);
		}
		public static System.String ObjectResourceTableName
		{
			get
			{
				return GetObjectResourceTableName();
			}
		}

		// Access StepResource table name.
		private static unsafe System.String GetStepResourceTableName()
		{
			return new System.String(*(char**)Module1.anr);
		}
		public static System.String StepResourceTableName
		{
			get
			{
				return GetStepResourceTableName();
			}
		}

		// Access ObjectStep table name.
		private static unsafe System.String GetObjectStepTableName()
		{
			return new System.String(*(char**)Module1.anq);
		}
		public static System.String ObjectStepTableName
		{
			get
			{
				return GetObjectStepTableName();
			}
		}

		// Access Step table name.
		private static unsafe System.String GetStepTableName()
		{
			return new System.String(*(char**)Module1.anp);
		}
		public static System.String StepTableName
		{
			get
			{
				return GetStepTableName();
			}
		}

		// Access Object table name.
		private static unsafe System.String GetObjectTableName()
		{
			return new System.String(*(char**)Module1.ano);
		}
		public static System.String ObjectTableName
		{
			get
			{
				return GetObjectTableName();
			}
		}

		// Access Item table name.
		private static unsafe System.String GetItemTableName()
		{
			return new System.String(*(char**)Module1.ann);
		}
		public static System.String ItemTableName
		{
			get
			{
				return GetItemTableName();
			}
		}

		// Access ItemGroup table name.
		private static unsafe System.String GetItemGroupTableName()
		{
			return new System.String(*(char**)Module1.anm);
		}
		public static System.String ItemGroupTableName
		{
			get
			{
				return GetItemGroupTableName();
			}
		}

		// Access Resource table name.
		private static unsafe System.String GetResourceTableName()
		{
			return new System.String(*(char**)Module1.anl);
		}
		public static System.String ResourceTableName
		{
			get
			{
				return GetResourceTableName();
			}
		}

		// Access ResourceGroup table name.
		private static unsafe System.String GetResourceGroupTableName()
		{
			return new System.String(*(char**)Module1.ank);
		}
		public static System.String ResourceGroupTableName
		{
			get
			{
				return GetResourceGroupTableName();
			}
		}

		// Access ConfigFile table name.
		private static unsafe System.String GetConfigFileTableName()
		{
			return new System.String(*(char**)Module1.anj);
		}
		public static System.String ConfigFileTableName
		{
			get
			{
				return GetConfigFileTableName();
			}
		}

		// Access ConfigFile column name.
		private static unsafe System.String GetConfigFileColumnName()
		{
			return new System.String(*(char**)Module1.ani);
		}
		public static System.String ConfigFileColumnName
		{
			get
			{
				return GetConfigFileColumnName();
			}
		}

		// Access column visibility table name.
		private static unsafe System.String GetColumnVisibilityTableName()
		{
			return new System.String(*(char**)Module1.anh);
		}
		public static System.String ColumnVisibilityTableName
		{
			get
			{
				return GetColumnVisibilityTableName();
			}
		}

		// Access column visibility table panel column name.
		private static unsafe System.String GetColumnVisibilityTablePanelColumnName()
		{
			return new System.String(*(char**)Module1.ang);
		}
		public static System.String ColumnVisibilityTablePanelColumnName
		{
			get
			{
				return GetColumnVisibilityTablePanelColumnName();
			}
		}


		// Access column visibility table column column name.
		private static unsafe System.String GetColumnVisibilityTableColumnColumnName()
		{
			return new System.String(*(char**)Module1.anf);
		}
		public static System.String ColumnVisibilityTableColumnColumnName
		{
			get
			{
				return GetColumnVisibilityTableColumnColumnName();
			}
		}


		// Access column visibility table column width name.
		private static unsafe System.String GetColumnVisibilityTableWidthColumnName()
		{
			return new System.String(*(char**)Module1.ane);
		}
		public static System.String ColumnVisibilityTableWidthColumnName
		{
			get
			{
				return GetColumnVisibilityTableWidthColumnName();
			}
		}


		// Access column visibility table column visibility name.
		private static unsafe System.String GetColumnVisibilityTableVisibilityColumnName()
		{
			return new System.String(*(char**)Module1.anc);
		}
		public static System.String ColumnVisibilityTableVisibilityColumnName
		{
			get
			{
				return GetColumnVisibilityTableVisibilityColumnName();
			}
		}


		// Access column visibility table WBS column value.
		private static unsafe System.String GetColumnVisibilityTableWBSColumnValue()
		{
			// The WBS and RBS values are row values stored in the column visibility table's panel
			// column, not column names.
			return new System.String(*(char**)Module1.anb);
		}
		public static System.String ColumnVisibilityTableWBSColumnValue
		{
			get
			{
				return GetColumnVisibilityTableWBSColumnValue();
			}
		}


		// Access column visibility table RBS column value.
		private static unsafe System.String GetColumnVisibilityTableRBSColumnValue()
		{
			return new System.String(*(char**)Module1.ana);
		}
		public static System.String ColumnVisibilityTableRBSColumnValue
		{
			get
			{
				return GetColumnVisibilityTableRBSColumnValue();
			}
		}

		// Access settings table name.
		private static unsafe System.String GetSettingsTableName()
		{
			return new System.String(*(char**)Module1.amz);
		}
		public static System.String SettingsTableName
		{
			get
			{
				return GetSettingsTableName();
			}
		}
		// Access settings table name column name.
		private static unsafe System.String GetSettingsTableNameColumnName()
		{
			return new System.String(*(char**)Module1.amy);
		}
		public static System.String SettingsTableNameColumnName
		{
			get
			{
				return GetSettingsTableNameColumnName();
			}
		}
		// Access settings table name column value.
		private static unsafe System.String GetSettingsTableValueColumnname()
		{
			return new System.String(*(char**)Module1.amx);
		}
		/// <summary>
		/// The public property ends in ColumnName but its getter ends in Columnname; only the
		/// property is part of the public surface.
		/// </summary>
		public static System.String SettingsTableValueColumnName
		{
			get
			{
				return GetSettingsTableValueColumnname();
			}
		}
		// Access sheet id table name.
		private static unsafe System.String GetSheetIdTableName()
		{
			return new System.String(*(char**)Module1.amw);
		}
		public static System.String SheetIdTableName
		{
			get
			{
				return GetSheetIdTableName();
			}
		}
		// Access sheet id table row id column name.
		private static unsafe System.String GetSheetIdTableRowIdColumnName()
		{
			return new System.String(*(char**)Module1.amv);
		}
		public static System.String SheetIdTableRowIdColumnName
		{
			get
			{
				return GetSheetIdTableRowIdColumnName();
			}
		}

		// Access sheet id table sheet id column name.
		private static unsafe System.String GetSheetIdTableSheetIdColumnName()
		{
			return new System.String(*(char**)Module1.amu);
		}
		public static System.String SheetIdTableSheetIdColumnName
		{
			get
			{
				return GetSheetIdTableSheetIdColumnName();
			}
		}

		// Access sheet id table name column name.
		private static unsafe System.String GetSheetIdTableNameColumnName()
		{
			return new System.String(*(char**)Module1.amt);
		}

		public static System.String SheetIdTableNameColumnName
		{
			get
			{
				return GetSheetIdTableNameColumnName();
			}
		}
		// Access Item Map Rule table name.
		private static unsafe System.String GetItemMapRuleTableName()
		{
			return new System.String(*(char**)Module1.ams);
		}
		public static System.String ItemMapRuleTableName
		{
			get
			{
				return GetItemMapRuleTableName();
			}
		}

		// Access Global Map Rule table name.
		private static unsafe System.String GetGlobalMapRuleTableName()
		{
			return new System.String(*(char**)Module1.amr);
		}
		public static System.String GlobalMapRuleTableName
		{
			get
			{
				return GetGlobalMapRuleTableName();
			}
		}

		// Access resource helper table name.
		private static unsafe System.String GetResourceHelperTableName()
		{
			return new System.String(*(char**)Module1.amq);
		}
		public static System.String ResourceHelperTableName
		{
			get
			{
				return GetResourceHelperTableName();
			}
		}

		// Access markup table name.
		private static unsafe System.String GetMarkupTableName()
		{
			return new System.String(*(char**)Module1.amp);
		}
		public static System.String MarkupTableName
		{
			get
			{
				return GetMarkupTableName();
			}
		}

		// Access markup table type column name.
		private static unsafe System.String GetMarkupTableTypeColumnName()
		{
			return new System.String(*(char**)Module1.amo);
		}
		/// <summary>
		/// The public name repeats "Column" (TypeColumnColumnName) while its getter does not;
		/// callers bind to the property name as it stands, so renaming it breaks them.
		/// </summary>
		public static System.String MarkupTableTypeColumnColumnName
		{
			get
			{
				return GetMarkupTableTypeColumnName();
			}
		}

		// Access markup table object id column name.
		private static unsafe System.String GetMarkupTableObjectIdColumnName()
		{
			return new System.String(*(char**)Module1.amn);
		}
		public static System.String MarkupTableObjectIdColumnName
		{
			get
			{
				return GetMarkupTableObjectIdColumnName();
			}
		}

		// Access markup table color column name.
		private static unsafe System.String GetMarkupTableColorColumnName()
		{
			return new System.String(*(char**)Module1.amm);
		}
		/// <summary>
		/// The color, transparency, points, visible and style markup properties share the same
		/// doubled "ColumnColumn" naming; keep it when adding siblings or renaming, since callers
		/// depend on it.
		/// </summary>
		public static System.String MarkupTableColorColumnColumnName
		{
			get
			{
				return GetMarkupTableColorColumnName();
			}
		}

		// Access markup table transparency column name.
		private static unsafe System.String GetMarkupTableTransparencyColumnName()
		{
			return new System.String(*(char**)Module1.aml);
		}
		public static System.String MarkupTableTransparencyColumnColumnName
		{
			get
			{
				return GetMarkupTableTransparencyColumnName();
			}
		}

		// Access markup table points column name.
		private static unsafe System.String GetMarkupTablePointsColumnName()
		{
			return new System.String(*(char**)Module1.amk);
		}
		public static System.String MarkupTablePointsColumnColumnName
		{
			get
			{
				return GetMarkupTablePointsColumnName();
			}
		}
		// Access markup table visible column name.
		private static unsafe System.String GetMarkupTableVisibleColumnName()
		{
			return new System.String(*(char**)Module1.amj);
		}
		public static System.String MarkupTableVisibleColumnColumnName
		{
			get
			{
				return GetMarkupTableVisibleColumnName();
			}
		}
		// Access markup table style column name.
		private static unsafe System.String GetMarkupTableStyleColumnName()
		{
			return new System.String(*(char**)Module1.ami);
		}
		public static System.String MarkupTableStyleColumnColumnName
		{
			get
			{
				return GetMarkupTableStyleColumnName();
			}
		}

		// Access lock item visibility table name.
		private static unsafe System.String GetLockItemVisibilityTableName()
		{
			return new System.String(*(char**)Module1.amh);
		}
		public static System.String LockItemVisibilityTableName
		{
			get
			{
				return GetLockItemVisibilityTableName();
			}
		}
		// Access lock item visibility table catalog id column name.
		private static unsafe System.String GetLockItemVisibilityTableCatalogIdColumnName()
		{
			return new System.String(*(char**)Module1.amg);
		}
		public static System.String LockItemVisibilityTableCatalogIdColumnName
		{
			get
			{
				return GetLockItemVisibilityTableCatalogIdColumnName();
			}
		}

		// Access project setting markup filter
		private static unsafe System.String GetProjectSettingMarkupFilter()
		{
			// Returns a project setting name, which is presumably looked up through the settings
			// table's name and value columns rather than used as a column.
			return new System.String(*(char**)Module1.amf);
		}
		public static System.String ProjectSettingMarkupFilter
		{
			get
			{
				return GetProjectSettingMarkupFilter();
			}
		}

		// Access object resource table id column name.
		private static unsafe System.String GetObjectResourceTableIDColumnName()
		{
			return new System.String(*(char**)Module1.ame);
		}
		public static System.String ObjectResourceTableIDColumnName
		{
			get
			{
				return GetObjectResourceTableIDColumnName();
			}
		}

		// Access object resource table objectStepId column name.
		private static unsafe System.String GetObjectResourceTableObjectStepIDColumnName()
		{
			return new System.String(*(char**)Module1.amd);
		}
		public static System.String ObjectResourceTableObjectStepIDColumnName
		{
			get
			{
				return GetObjectResourceTableObjectStepIDColumnName();
			}
		}

		// Access object resource table StepResourceID column name.
		private static unsafe System.String GetObjectResourceTableStepResourceIDColumnName()
		{
			return new System.String(*(char**)Module1.amc);
		}
		public static System.String ObjectResourceTableStepResourceIDColumnName
		{
			get
			{
				return GetObjectResourceTableStepResourceIDColumnName();
			}
		}

		// Access StepResource table id column name.
		private static unsafe System.String GetStepResourceTableIDColumnName()
		{
			return new System.String(*(char**)Module1.amb);
		}
		public static System.String StepResourceTableIDColumnName
		{
			get
			{
				return GetStepResourceTableIDColumnName();
			}
		}

		// Access StepResource table description column name.
		private static unsafe System.String GetStepResourceTableDescriptionColumnName()
		{
			return new System.String(*(char**)Module1.ama);
		}

		public static System.String StepResourceTableDescriptionColumnName
		{
			get
			{
				return GetStepResourceTableDescriptionColumnName();
			}
		}

		private static unsafe System.String GetStepResourceTableStepIDColumnName()
		{
			return new System.String(*(char**)Module1.alz);
		}
		public static System.String StepResourceTableStepIDColumnName
		{
			get
			{
				return GetStepResourceTableStepIDColumnName();
			}
		}

		private static unsafe System.String GetStepResourceTableResourceIDColumnName()
		{
			return new System.String(*(char**)Module1.aly);
		}
		public static System.String StepResourceTableResourceIDColumnName
		{
			get
			{
				return GetStepResourceTableResourceIDColumnName();
			}
		}
		// Access StepResource table catalogId column name.
		private static unsafe System.String GetStepResourceTableCatalogIDColumnName()
		{
			return new System.String(*(char**)Module1.alx);
		}
		public static System.String StepResourceTableCatalogIDColumnName
		{
			get
			{
				return GetStepResourceTableCatalogIDColumnName();
			}
		}

		// Access StepResource table comment column name.
		private static unsafe System.String GetStepResourceTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.alw);
		}
		public static System.String StepResourceTableCommentColumnName
		{
			get
			{
				return GetStepResourceTableCommentColumnName();
			}
		}

		// Access ObjectStep table id column name.
		private static unsafe System.String GetObjectStepTableIDColumnName()
		{
			return new System.String(*(char**)Module1.alv);
		}
		public static System.String ObjectStepTableIDColumnName
		{
			get
			{
				return GetObjectStepTableIDColumnName();
			}
		}

		// Access ObjectStep table objectId column name.
		private static unsafe System.String GetObjectStepTableObjectIDColumnName()
		{
			return new System.String(*(char**)Module1.alu);
		}
		public static System.String ObjectStepTableObjectIDColumnName
		{
			get
			{
				return GetObjectStepTableObjectIDColumnName();
			}
		}

		// Access ObjectStep table stepId column name.
		private static unsafe System.String GetObjectStepTableStepIDColumnName()
		{
			return new System.String(*(char**)Module1.alt);
		}
		public static System.String ObjectStepTableStepIDColumnName
		{
			get
			{
				return GetObjectStepTableStepIDColumnName();
			}
		}


		// Access Step table id column name.
		private static unsafe System.String GetStepTableIDColumnName()
		{
			return new System.String(*(char**)Module1.als);
		}
		public static System.String StepTableIDColumnName
		{
			get
			{
				return GetStepTableIDColumnName();
			}
		}

		// Access Step table name column name.
		private static unsafe System.String GetStepTableNameColumnName()
		{
			return new System.String(*(char**)Module1.alr);
		}
		public static System.String StepTableNameColumnName
		{
			get
			{
				return GetStepTableNameColumnName();
			}
		}

		// Access step table description column name.
		private static unsafe System.String GetStepTableDescriptionColumnName()
		{
			return new System.String(*(char**)Module1.alq);
		}
		public static System.String StepTableDescriptionColumnName
		{
			get
			{
				return GetStepTableDescriptionColumnName();
			}
		}

		// Access step table item id column name.
		private static unsafe System.String GetStepTableItemIDColumnName()
		{
			return new System.String(*(char**)Module1.alp);
		}
		public static System.String StepTableItemIDColumnName
		{
			get
			{
				return GetStepTableItemIDColumnName();
			}
		}

		// Access step table catalogId column name.
		private static unsafe System.String GetStepTableCatalogIDColumnName()
		{
			return new System.String(*(char**)Module1.alo);
		}

		public static System.String StepTableCatalogIDColumnName
		{
			get
			{
				return GetStepTableCatalogIDColumnName();
			}
		}
		// Access Step table comment column name.
		private static unsafe System.String GetStepTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.aln);
		}
		public static System.String StepTableCommentColumnName
		{
			get
			{
				return GetStepTableCommentColumnName();
			}
		}

		// Access Object table id column name.
		private static unsafe System.String GetObjectTableIDColumnName()
		{
			return new System.String(*(char**)Module1.alm);
		}
		public static System.String ObjectTableIDColumnName
		{
			get
			{
				return GetObjectTableIDColumnName();
			}
		}

		// Access Object table WBS column name.
		private static unsafe System.String GetObjectTableWBSColumnName()
		{
			return new System.String(*(char**)Module1.all);
		}
		public static System.String ObjectTableWBSColumnName
		{
			get
			{
				return GetObjectTableWBSColumnName();
			}
		}

		// Access Object table parent column name.
		private static unsafe System.String GetObjectTableParentColumnName()
		{
			return new System.String(*(char**)Module1.alk);
		}
		public static System.String ObjectTableParentColumnName
		{
			get
			{
				return GetObjectTableParentColumnName();
			}
		}

		// Access Object table model item id column name.
		private static unsafe System.String GetObjectTableModelItemIDColumnName()
		{
			return new System.String(*(char**)Module1.alj);
		}
		public static System.String ObjectTableModelItemIDColumnName
		{
			get
			{
				return GetObjectTableModelItemIDColumnName();
			}
		}

		// Access Object table viewpoint id column name.
		private static unsafe System.String GetObjectTableViewpointIDColumnName()
		{
			return new System.String(*(char**)Module1.ali);
		}
		/// <summary>
		/// The public property says SavedViewpoint while the getter says Viewpoint; both return the
		/// same column name.
		/// </summary>
		public static System.String ObjectTableSavedViewpointIDColumnName
		{
			get
			{
				return GetObjectTableViewpointIDColumnName();
			}
		}

		// Access Object table sheet id column name.
		private static unsafe System.String GetObjectTableSheetIDColumnName()
		{
			return new System.String(*(char**)Module1.alh);
		}
		public static System.String ObjectTableSheetIDColumnName
		{
			get
			{
				return GetObjectTableSheetIDColumnName();
			}
		}

		// Access Object table status column name.
		private static unsafe System.String GetObjectTableStatusColumnName()
		{
			return new System.String(*(char**)Module1.alg);
		}
		public static System.String ObjectTableStatusColumnName
		{
			get
			{
				return GetObjectTableStatusColumnName();
			}
		}

		// Access Object table comment column name.
		private static unsafe System.String GetObjectTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.alf);
		}
		public static System.String ObjectTableCommentColumnName
		{
			get
			{
				return GetObjectTableCommentColumnName();
			}
		}
		// Access Item table itemId column name.
		private static unsafe System.String GetItemTableIDColumnName()
		{
			return new System.String(*(char**)Module1.ale);
		}
		public static System.String ItemTableIDColumnName
		{
			get
			{
				return GetItemTableIDColumnName();
			}
		}


		// Access Item table itemWBS column name.
		private static unsafe System.String GetItemTableWBSColumnName()
		{
			return new System.String(*(char**)Module1.ald);
		}
		public static System.String ItemTableWBSColumnName
		{
			get
			{
				return GetItemTableWBSColumnName();
			}
		}

		// Access Item table name column name.
		private static unsafe System.String GetItemTableNameColumnName()
		{
			return new System.String(*(char**)Module1.alc);
		}
		public static System.String ItemTableNameColumnName
		{
			get
			{
				return GetItemTableNameColumnName();
			}
		}

		// Access Item table description column name.
		private static unsafe System.String GetItemTableDescriptionColumnName()
		{
			return new System.String(*(char**)Module1.alb);
		}
		public static System.String ItemTableDescriptionColumnName
		{
			get
			{
				return GetItemTableDescriptionColumnName();
			}
		}
		// Access Item table parent column name.
		private static unsafe System.String GetItemTableParentColumnName()
		{
			return new System.String(*(char**)Module1.ala);
		}
		public static System.String ItemTableParentColumnName
		{
			get
			{
				return GetItemTableParentColumnName();
			}
		}


		// Access Item table transperency column name.
		private static unsafe System.String GetItemTableTransparencyColumnName()
		{
			return new System.String(*(char**)Module1.akz);
		}
		public static System.String ItemTableTransparencyColumnName
		{
			get
			{
				return GetItemTableTransparencyColumnName();
			}
		}

		// Access Item table color column name.
		private static unsafe System.String GetItemTableColorColumnName()
		{
			return new System.String(*(char**)Module1.aky);
		}
		public static System.String ItemTableColorColumnName
		{
			get
			{
				return GetItemTableColorColumnName();
			}
		}

		// Access Item table line thickness column name.
		private static unsafe System.String GetItemTableLineThicknessColumnName()
		{
			return new System.String(*(char**)Module1.akx);
		}
		public static System.String ItemTableLineThicknessColumnName
		{
			get
			{
				return GetItemTableLineThicknessColumnName();
			}
		}
		// Access Item table count symbol column name.
		private static unsafe System.String GetItemTableCountSymbolColumnName()
		{
			return new System.String(*(char**)Module1.akw);
		}
		public static System.String ItemTableCountSymbolColumnName
		{
			get
			{
				return GetItemTableCountSymbolColumnName();
			}
		}

		// Access Item table count size column name.
		private static unsafe System.String GetItemTableCountSizeColumnName()
		{
			return new System.String(*(char**)Module1.akv);
		}
		public static System.String ItemTableCountSizeColumnName
		{
			get
			{
				return GetItemTableCountSizeColumnName();
			}
		}

		// Access Item table catalogId column name.
		private static unsafe System.String GetItemTableCatalogIDColumnName()
		{
			return new System.String(*(char**)Module1.aku);
		}
		public static System.String ItemTableCatalogIDColumnName
		{
			get
			{
				return GetItemTableCatalogIDColumnName();
			}
		}

		// Access Item table meas status column name.
		private static unsafe System.String GetItemTableStatusColumnName()
		{
			return new System.String(*(char**)Module1.akt);
		}
		public static System.String ItemTableStatusColumnName
		{
			get
			{
				return GetItemTableStatusColumnName();
			}
		}

		// Access Item table comment column name.
		private static unsafe System.String GetItemTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.aks);
		}
		public static System.String ItemTableCommentColumnName
		{
			get
			{
				return GetItemTableCommentColumnName();
			}
		}

		// Access ItemGroup table id column name.
		private static unsafe System.String GetItemGroupTableIDColumnName()
		{
			return new System.String(*(char**)Module1.akr);
		}
		public static System.String ItemGroupTableIDColumnName
		{
			get
			{
				return GetItemGroupTableIDColumnName();
			}
		}

		// Access ItemGroup table item wbs column name.
		private static unsafe System.String GetItemGroupTableWBSColumnName()
		{
			return new System.String(*(char**)Module1.akq);
		}
		public static System.String ItemGroupTableWBSColumnName
		{
			get
			{
				return GetItemGroupTableWBSColumnName();
			}
		}

		// Access ItemGroup table name column name.
		private static unsafe System.String GetItemGroupTableNameColumnName()
		{
			return new System.String(*(char**)Module1.akp);
		}
		public static System.String ItemGroupTableNameColumnName
		{
			get
			{
				return GetItemGroupTableNameColumnName();
			}
		}

		// Access ItemGroup table description column name.
		private static unsafe System.String GetItemGroupTableDescriptionColumnName()
		{
			return new System.String(*(char**)Module1.ako);
		}
		public static System.String ItemGroupTableDescriptionColumnName
		{
			get
			{
				return GetItemGroupTableDescriptionColumnName();
			}
		}

		// Access ItemGroup table parent column name.
		private static unsafe System.String GetItemGroupTableParentColumnName()
		{
			return new System.String(*(char**)Module1.akn);
		}
		public static System.String ItemGroupTableParentColumnName
		{
			get
			{
				return GetItemGroupTableParentColumnName();
			}
		}


		// Access ItemGroup table catalogId column name.
		private static unsafe System.String GetItemGroupTableCatalogIDColumnName()
		{
			return new System.String(*(char**)Module1.akm);
		}
		public static System.String ItemGroupTableCatalogIDColumnName
		{
			get
			{
				return GetItemGroupTableCatalogIDColumnName();
			}
		}

		// Access ItemGroup table status column name.
		private static unsafe System.String GetItemGroupTableStatusColumnName()
		{
			return new System.String(*(char**)Module1.akl);
		}
		public static System.String ItemGroupTableStatusColumnName
		{
			get
			{
				return GetItemGroupTableStatusColumnName();
			}
		}

		// Access ItemGroup table comment column name.
		private static unsafe System.String GetItemGroupTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.akk);
		}
		public static System.String ItemGroupTableCommentColumnName
		{
			get
			{
				return GetItemGroupTableCommentColumnName();
			}
		}

		// Access Resource table id column name.
		private static unsafe System.String GetResourceTableIDColumnName()
		{
			return new System.String(*(char**)Module1.akj);
		}
		public static System.String ResourceTableIDColumnName
		{
			get
			{
				return GetResourceTableIDColumnName();
			}
		}

		// Access Resource table RBS column name.
		private static unsafe System.String GetResourceTableRBSColumnName()
		{
			return new System.String(*(char**)Module1.aki);
		}
		public static System.String ResourceTableRBSColumnName
		{
			get
			{
				return GetResourceTableRBSColumnName();
			}
		}

		// Access Resource table name column name.
		private static unsafe System.String GetResourceTableNameColumnName()
		{
			return new System.String(*(char**)Module1.akh);
		}
		public static System.String ResourceTableNameColumnName
		{
			get
			{
				return GetResourceTableNameColumnName();
			}
		}

		// Access Resource table description column name.
		private static unsafe System.String GetResourceTableDescriptionColumnName()
		{
			return new System.String(*(char**)Module1.akg);
		}
		public static System.String ResourceTableDescriptionColumnName
		{
			get
			{
				return GetResourceTableDescriptionColumnName();
			}
		}

		// Access Resource table parent column name.
		private static unsafe System.String GetResourceTableParentColumnName()
		{
			return new System.String(*(char**)Module1.akf);
		}
		public static System.String ResourceTableParentColumnName
		{
			get
			{
				return GetResourceTableParentColumnName();
			}
		}

		// Access Resource table catalogId column name.
		private static unsafe System.String GetResourceTableCatalogIDColumnName()
		{
			return new System.String(*(char**)Module1.ake);
		}
		public static System.String ResourceTableCatalogIDColumnName
		{
			get
			{
				return GetResourceTableCatalogIDColumnName();
			}
		}
		// Access Resource table comment column name.
		private static unsafe System.String GetResourceTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.akd);
		}
		public static System.String ResourceTableCommentColumnName
		{
			get
			{
				return GetResourceTableCommentColumnName();
			}
		}


		// Access ResourceGroup table id column name.
		private static unsafe System.String GetResourceGroupTableIDColumnName()
		{
			return new System.String(*(char**)Module1.akc);
		}
		public static System.String ResourceGroupTableIDColumnName
		{
			get
			{
				return GetResourceGroupTableIDColumnName();
			}
		}

		// Access ResourceGroup table RBS column name.
		private static unsafe System.String GetResourceGroupTableRBSColumnName()
		{
			return new System.String(*(char**)Module1.akb);
		}
		public static System.String ResourceGroupTableRBSColumnName
		{
			get
			{
				return GetResourceGroupTableRBSColumnName();
			}
		}

		// Access ResourceGroup table name column name.
		private static unsafe System.String GetResourceGroupTableNameColumnName()
		{
			return new System.String(*(char**)Module1.aka);
		}
		public static System.String ResourceGroupTableNameColumnName
		{
			get
			{
				return GetResourceGroupTableNameColumnName();
			}
		}

		// Access ResourceGroup table description column name.
		private static unsafe System.String GetResourceGroupTableDescriptionColumnName()
		{
			return new System.String(*(char**)Module1.ajz);
		}
		public static System.String ResourceGroupTableDescriptionColumnName
		{
			get
			{
				return GetResourceGroupTableDescriptionColumnName();
			}
		}

		// Access ResourceGroup table parent column name.
		private static unsafe System.String GetResourceGroupTableParentColumnName()
		{
			return new System.String(*(char**)Module1.ajy);
		}
		public static System.String ResourceGroupTableParentColumnName
		{
			get
			{
				return GetResourceGroupTableParentColumnName();
			}
		}

		// Access ResourceGroup table catalogId column name.
		private static unsafe System.String GetResourceGroupTableCtalogIDColumnName()
		{
			return new System.String(*(char**)Module1.ajx);
		}
		/// <summary>
		/// The private getter's spelling differs from the public property; only the property is
		/// visible to callers, so the getter can be renamed on its own.
		/// </summary>
		public static System.String ResourceGroupTableCatalogIDColumnName
		{
			get
			{
				return GetResourceGroupTableCtalogIDColumnName();
			}
		}

		// Access ResourceGroup table comment column name.
		private static unsafe System.String GetResourceGroupTableCommentColumnName()
		{
			return new System.String(*(char**)Module1.ajw);
		}
		public static System.String ResourceGroupTableCommentColumnName
		{
			get
			{
				return GetResourceGroupTableCommentColumnName();
			}
		}

		// Access database view name for table.
		public static unsafe System.String GetDatabaseViewName(LcTkConfigTableEnum table_enum)
		{
			// The enum is cast straight to the native ConfigTableName type, so both enums must
			// keep the same underlying values; adding or reordering members on only one side makes
			// this look up a different table's view.
			System.String __retval = new System.String(global::Module1.bpf((global::LcTkUtility.ConfigTableName)table_enum));
			// KeepAlive is applied to the enum argument, which is a value type copied into the
			// call, so it does not extend the lifetime of any native object.
			System.GC.KeepAlive(table_enum);
			return __retval;
		}

		// Access the name of the column holding a foreign key
		// reference to one table from another.
		public static unsafe System.String GetReferenceColumnName(LcTkConfigTableEnum parent_table, LcTkConfigTableEnum child_table)
		{
			// Argument order matters: the parent table comes first and the child second, and both
			// are cast to the native enum the same way as in GetDatabaseViewName, so the two enums
			// must stay aligned member for member.
			System.String __retval = new System.String(global::Module1.bpd((global::LcTkUtility.ConfigTableName)parent_table, (global::LcTkUtility.ConfigTableName)child_table));
			// As with the view name lookup, these KeepAlive calls apply to copied enum values and
			// hold no native object alive.
			System.GC.KeepAlive(parent_table);
			System.GC.KeepAlive(child_table);
			return __retval;
		}
		// Access the dataSet table column display name prefix used by fixed column.
		private static unsafe System.String GetFixedColumnDisplayNamePrefix()
		{
			// The display name prefixes are meant to keep fixed, config, formula and property
			// group columns apart in a dataset; code that classifies a column by prefix depends on
			// these values.
			return new System.String(*(char**)Module1.ajv);
		}
		public static System.String FixedColumnDisplayNamePrefix
		{
			get
			{
				return GetFixedColumnDisplayNamePrefix();
			}
		}

		// Access the dataSet table column display name prefix used by a column from the config table.
		private static unsafe System.String GetConfigColumnDisplayNamePrefix()
		{
			return new System.String(*(char**)Module1.aju);
		}
		public static System.String ConfigColumnDisplayNamePrefix
		{
			get
			{
				return GetConfigColumnDisplayNamePrefix();
			}
		}

		// Access the dataSet table column display name prefix used by a column for holding info to the formula.
		private static unsafe System.String GetColumnDisplayNameForFormulaPrefix()
		{
			return new System.String(*(char**)Module1.ajt);
		}
		public static System.String ConfigColumnDisplayNameForFormulaPrefix
		{
			get
			{
				return GetColumnDisplayNameForFormulaPrefix();
			}
		}

		// Access the dataSet table column display name prefix used with a column for
		// holding multiple properties from a group.
		private static unsafe System.String GetPropertyGroupDisplayNamePrefix()
		{
			return new System.String(*(char**)Module1.ajs);
		}
		public static System.String PropertyGroupDisplayNamePrefix
		{
			get
			{
				return GetPropertyGroupDisplayNamePrefix();
			}
		}

		// Access the dataSet table column property name prefix used for columns
		// holding properties generated by this add-in.
		private static unsafe System.String GetTakeoffPropertyNamePrefix()
		{
			// Columns whose property name starts with this prefix are marked as produced by this
			// add-in, as opposed to properties read from the model.
			return new System.String(*(char**)Module1.ajr);
		}
		public static System.String TakeoffPropertyNamePrefix
		{
			get
			{
				return GetTakeoffPropertyNamePrefix();
			}
		}
		private static unsafe System.String GetRemoveChangedAndDeletedStatusFunc()
		{
			// Returns the name of a database function rather than a table or column, so it belongs
			// in SQL as a function call.
			return new System.String(*(char**)Module1.ajq);
		}
		public static System.String RemoveChangedAndDeletedStatusFunc
		{
			get
			{
				return GetRemoveChangedAndDeletedStatusFunc();
			}
		}

		// Access function name to get step resource item id.
		private static unsafe System.String GetStepResourceItemIdFunc()
		{
			return new System.String(*(char**)Module1.ajp);
		}
		/// <summary>
		/// Despite the Get prefix this is a property, and it returns a function name, not an item
		/// id; calling the function with its arguments is up to the caller.
		/// </summary>
		public static System.String GetStepResourceItemId
		{
			get
			{
				return GetStepResourceItemIdFunc();
			}
		}
	}
}
