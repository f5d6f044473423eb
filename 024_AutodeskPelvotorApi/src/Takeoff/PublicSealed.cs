/*
 * Keeps the set of selected row ids for each takeoff table, and gives typed access to the fixed
 * columns, variables and row inserts of each takeoff table. A table selection changes its own hash
 * set and then reports the change to its owning TakeoffSelection by table type. The owner either
 * raises Changed at once or, between BeginEdit and EndEdit, ORs the types together and raises a
 * single event when the outermost EndEdit runs. TakeoffTable fetches its table definition from the
 * config manager only when a database is loaded, and most accessors throw
 * InvalidOperationException while that definition is null. Object inserts and input-variable
 * updates need a live transaction on the main document's database; inserts first resolve or add
 * the current sheet's row. The CODE_ANALYSIS symbol keeps the conditional SuppressMessage
 * attributes in the build.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Interop;
namespace Autodesk.Pelvotor.Api.Takeoff;

/// <summary>
/// Event data for TakeoffSelection.Changed; after a batched edit the value can hold several table
/// types OR-ed together, so handlers should test it as a set of types rather than as one value.
/// </summary>
public class TakeoffSelectionChangeEventArgs : EventArgs
{
	private TakeoffTableType _selectionChanged;

	public TakeoffTableType SelectionChanged
	{
		get
		{
			return _selectionChanged;
		}
		set
		{
			_selectionChanged = value;
		}
	}

	public TakeoffSelectionChangeEventArgs()
	{
	}
}
/// <summary>
/// One table's selected row ids: duplicates are dropped, and each call that really changes the set
/// reports to the owner with this table's type.
/// </summary>
[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
public class TakeoffTableSelection : ICollection<long>, IEnumerable<long>, System.Collections.IEnumerable
{
	private TakeoffSelection m_owner;

	/// <summary>
	/// A hash set gives the duplicate check for Add and AddRange, but enumeration order does not
	/// follow insertion order.
	/// </summary>
	private HashSet<long> m_selection;

	private TakeoffTableType m_table_type;

	public virtual int Count
	{
		get
		{
			int count = m_selection.Count;
			// KeepAlive holds this instance reachable until the value has been read; every member
			// below ends with the same call.
			GC.KeepAlive(this);
			return count;
		}
	}

	/// <summary>
	/// Always false, so callers may treat the selection as writable at all times.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual bool IsReadOnly
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return false;
		}
	}

	public TakeoffTableType TableType
	{
		get
		{
			return m_table_type;
		}
		private set
		{
			m_table_type = value;
		}
	}

	internal TakeoffSelection Owner
	{
		get
		{
			return m_owner;
		}
		private set
		{
			m_owner = value;
		}
	}

	/// <summary>
	/// TakeoffSelection creates these and passes itself as owner, which is why the mutators can
	/// call m_owner.RaiseEvent without a null check.
	/// </summary>
	internal TakeoffTableSelection(TakeoffSelection owner, TakeoffTableType tableType)
	{
		m_owner = owner;
		m_table_type = tableType;
		m_selection = new HashSet<long>();
	}

	/// <summary>
	/// Reports only when the id is new: Add(5) twice changes the set once and raises one
	/// notification.
	/// </summary>
	public virtual void Add(long item)
	{
		if (!m_selection.Contains(item))
		{
			m_selection.Add(item);
			m_owner.RaiseEvent(m_table_type);
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// At most one notification for the whole range: {7, 7, 8} on an empty set adds 7 and 8, the
	/// second 7 is skipped by Contains, and the owner is told once; an empty range or one with only
	/// known ids raises nothing, and a null range throws from the foreach.
	/// </summary>
	public virtual void AddRange(IEnumerable<long> range)
	{
		bool flag = false;
		foreach (long item in range)
		{
			if (!Contains(item))
			{
				m_selection.Add(item);
				flag = true;
			}
		}
		if (flag)
		{
			m_owner.RaiseEvent(m_table_type);
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// An empty selection clears silently, so Clear on an empty set raises no event.
	/// </summary>
	public virtual void Clear()
	{
		if (Count != 0)
		{
			m_selection.Clear();
			m_owner.RaiseEvent(m_table_type);
		}
		GC.KeepAlive(this);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual bool Contains(long item)
	{
		bool result = m_selection.Contains(item);
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// Delegates to HashSet.CopyTo, which throws when the array is null, the index is negative or
	/// the array is too short for Count items from arrayIndex.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration")]
	public virtual void CopyTo(long[] targetArray, int arrayIndex)
	{
		m_selection.CopyTo(targetArray, arrayIndex);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The return value also decides the notification: removing an id that is not selected returns
	/// false and raises nothing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public virtual bool Remove(long item)
	{
		bool num = m_selection.Remove(item);
		if (num)
		{
			m_owner.RaiseEvent(m_table_type);
		}
		GC.KeepAlive(this);
		return num;
	}

	/// <summary>
	/// The enumerator walks the live set, so adding or removing ids while enumerating makes the
	/// HashSet enumerator throw on its next step.
	/// </summary>
	public virtual IEnumerator<long> GetEnumerator()
	{
		IEnumerator<long> result = m_selection.GetEnumerator();
		GC.KeepAlive(this);
		return result;
	}

	/// <summary>
	/// Non-generic enumeration goes through this virtual method to GetEnumerator, so a subclass
	/// that overrides GetEnumerator changes both kinds of enumeration.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public virtual System.Collections.IEnumerator InternalGetEnumerator()
	{
		return GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.InternalGetEnumerator();
	}
}
/// <summary>
/// Owns one selection per takeoff table and turns their change reports into Changed events,
/// deferred while an edit is open.
/// </summary>
public class TakeoffSelection
{
	private TakeoffTableSelection m_resource_groups;

	private TakeoffTableSelection m_resources;

	private TakeoffTableSelection m_item_groups;

	private TakeoffTableSelection m_items;

	private TakeoffTableSelection m_steps;

	private TakeoffTableSelection m_step_resources;

	private TakeoffTableSelection m_objects;

	private TakeoffTableSelection m_object_steps;

	private TakeoffTableSelection m_object_resources;

	/// <summary>
	/// Depth of open BeginEdit calls; while it is above zero, change reports are collected instead
	/// of raised.
	/// </summary>
	private int m_edit_counting;

	/// <summary>
	/// Table types reported during the open edit, OR-ed together; reset to None once the combined
	/// event has been raised.
	/// </summary>
	private TakeoffTableType m_table_type;

	public TakeoffTableSelection ResourceGroups => m_resource_groups;

	public TakeoffTableSelection Resources => m_resources;

	public TakeoffTableSelection ItemGroups => m_item_groups;

	public TakeoffTableSelection Items => m_items;

	public TakeoffTableSelection Steps => m_steps;

	public TakeoffTableSelection StepResources => m_step_resources;

	public TakeoffTableSelection Objects => m_objects;

	public TakeoffTableSelection ObjectSteps => m_object_steps;

	public TakeoffTableSelection ObjectResources => m_object_resources;

	public event EventHandler<TakeoffSelectionChangeEventArgs> Changed;

	/// <summary>
	/// All nine selections share this instance as owner, so a single Changed subscription covers
	/// every table.
	/// </summary>
	public TakeoffSelection()
	{
		m_edit_counting = 0;
		m_table_type = TakeoffTableType.None;
		m_resource_groups = new TakeoffTableSelection(this, TakeoffTableType.ResourceGroups);
		m_resources = new TakeoffTableSelection(this, TakeoffTableType.Resources);
		m_item_groups = new TakeoffTableSelection(this, TakeoffTableType.ItemGroups);
		m_items = new TakeoffTableSelection(this, TakeoffTableType.Items);
		m_steps = new TakeoffTableSelection(this, TakeoffTableType.Steps);
		m_step_resources = new TakeoffTableSelection(this, TakeoffTableType.StepResources);
		m_objects = new TakeoffTableSelection(this, TakeoffTableType.Objects);
		m_object_steps = new TakeoffTableSelection(this, TakeoffTableType.ObjectSteps);
		m_object_resources = new TakeoffTableSelection(this, TakeoffTableType.ObjectResources);
	}

	/// <summary>
	/// Calls may nest; events stay deferred until an EndEdit brings the count back to zero.
	/// </summary>
	public void BeginEdit()
	{
		m_edit_counting++;
	}

	/// <summary>
	/// Calls must pair with BeginEdit: an extra EndEdit leaves the count negative, and until it is
	/// back above zero, reports are raised at once instead of collected.
	/// </summary>
	public void EndEdit()
	{
		int num = m_edit_counting - 1;
		m_edit_counting = num;
		// Fires only for the outermost EndEdit and only if some change was reported; for example,
		// BeginEdit, Items.Add(1), Steps.Add(2), EndEdit raises one Changed carrying Items|Steps.
		if (num == 0 && m_table_type != 0)
		{
			RaiseEvent(m_table_type);
			m_table_type = TakeoffTableType.None;
		}
	}

	/// <summary>
	/// While an edit is open the type is merged into the pending set; otherwise an event is raised
	/// at once with that single type.
	/// </summary>
	internal void RaiseEvent(TakeoffTableType tableType)
	{
		if (m_edit_counting > 0)
		{
			m_table_type |= tableType;
			return;
		}
		TakeoffSelectionChangeEventArgs e = new TakeoffSelectionChangeEventArgs
		{
			SelectionChanged = tableType
		};
		// Handlers run synchronously inside the mutating call, after the set has already changed,
		// so an exception from a handler reaches the caller of Add, Remove or Clear with the
		// change kept.
		this.Changed?.Invoke(this, e);
	}
}
public partial class TakeoffTable
{
	/// <summary>
	/// Selects the definition that InitializeInternalTable and the constructor ask the config
	/// manager for.
	/// </summary>
	private LcTkTableEnum m_table_enum;

	/// <summary>
	/// Throws when no definition is loaded, either because no database was loaded at construction
	/// or InitializeInternalTable, or because DestructorInternalTable cleared it.
	/// </summary>
	public virtual string DbTableName
	{
		get
		{
			if (m_internal_table == null)
			{
				throw new InvalidOperationException();
			}
			string databaseTableName = m_internal_table.DatabaseTableName;
			GC.KeepAlive(this);
			return databaseTableName;
		}
	}

	/// <summary>
	/// Row id column, looked up by the shared ID column name through GetFixedColumnDef, so it
	/// throws like the other column accessors when the definition is missing.
	/// </summary>
	public TakeoffColumnDefinition RowId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ConfigTableIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	/// <summary>
	/// Each read builds a new collection from column refs 0 to ColumnRefNum-1; cache the result
	/// when reading it in a loop.
	/// </summary>
	public TakeoffVariableDefinitionCollection Variables
	{
		get
		{
			if (m_internal_table == null)
			{
				throw new InvalidOperationException();
			}
			TakeoffVariableDefinitionCollection takeoffVariableDefinitionCollection = new TakeoffVariableDefinitionCollection();
			for (int i = 0; i < m_internal_table.ColumnRefNum; i++)
			{
				takeoffVariableDefinitionCollection.Add(m_internal_table.GetColumnRef(i));
			}
			GC.KeepAlive(this);
			return takeoffVariableDefinitionCollection;
		}
	}

	internal LcTkTableEnum TableEnum
	{
		get
		{
			return m_table_enum;
		}
		private protected set
		{
			m_table_enum = value;
		}
	}

	internal LcTkTableDef InternalTable
	{
		get
		{
			return m_internal_table;
		}
		private protected set
		{
			m_internal_table = value;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsChanged(DatabaseChange change)
	{
		string dbTableName = DbTableName;
		if (string.Equals(change.TableName, dbTableName) && change.ChangedType != 0)
		{
			GC.KeepAlive(this);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The returned collection is stamped with rowId so that UpdateVariables can check that it is
	/// written back to the same row.
	/// </summary>
	public TakeoffVariableCollection SelectVariables(long rowId)
	{
		if (m_internal_table == null)
		{
			throw new InvalidOperationException();
		}
		TakeoffVariableCollection takeoffVariableCollection = new TakeoffVariableCollection();
		takeoffVariableCollection.SetCellVectorID(rowId);
		m_internal_table.BuildVariableVector(rowId, takeoffVariableCollection);
		GC.KeepAlive(this);
		return takeoffVariableCollection;
	}

	/// <summary>
	/// The row id must match the id stamped by SelectVariables: after SelectVariables(12),
	/// UpdateVariables(13, c) throws InvalidOperationException, as does any call while no
	/// definition is loaded.
	/// </summary>
	public void UpdateVariables(long rowId, TakeoffVariableCollection collection)
	{
		if (rowId == collection.GetCellVectorID() && m_internal_table != null)
		{
			m_internal_table.UpdateVariableVector(collection);
			GC.KeepAlive(this);
			return;
		}
		throw new InvalidOperationException();
	}

	/// <summary>
	/// Refreshes the definition only if a database is loaded; otherwise the current reference, null
	/// or a previous definition, stays as it is.
	/// </summary>
	internal void InitializeInternalTable()
	{
		if (LcTkConfigManager.Instance.IsDatabaseLoaded())
		{
			m_internal_table = LcTkConfigManager.Instance.GetTableDef(m_table_enum);
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// After this, accessors that check the definition throw InvalidOperationException until
	/// InitializeInternalTable runs with a database loaded.
	/// </summary>
	internal void DestructorInternalTable()
	{
		if (m_internal_table != null)
		{
			m_internal_table = null;
		}
	}

	/// <summary>
	/// Does the same lookup as InitializeInternalTable, so a table built before a database is
	/// loaded starts without a definition.
	/// </summary>
	internal TakeoffTable(LcTkTableEnum tableEnum)
	{
		m_table_enum = tableEnum;
		if (LcTkConfigManager.Instance.IsDatabaseLoaded())
		{
			m_internal_table = LcTkConfigManager.Instance.GetTableDef(m_table_enum);
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Shared lookup for every named column property in the derived tables; the name constants
	/// decide which fixed column is returned.
	/// </summary>
	internal TakeoffColumnDefinition GetFixedColumnDef(string columnName)
	{
		if (m_internal_table == null)
		{
			throw new InvalidOperationException();
		}
		TakeoffColumnDefinition fixedColumn = m_internal_table.GetFixedColumn(columnName);
		GC.KeepAlive(this);
		return fixedColumn;
	}

	/// <summary>
	/// Like SelectVariables but fills only the input variables; internal here, and ObjectTable
	/// makes it public.
	/// </summary>
	internal TakeoffVariableCollection SelectInputVariables(long rowId)
	{
		if (m_internal_table == null)
		{
			throw new InvalidOperationException();
		}
		TakeoffVariableCollection takeoffVariableCollection = new TakeoffVariableCollection();
		takeoffVariableCollection.SetCellVectorID(rowId);
		m_internal_table.BuildInputVariableVector(rowId, takeoffVariableCollection);
		GC.KeepAlive(this);
		return takeoffVariableCollection;
	}
}
/// <summary>
/// Object table: named column accessors plus insertion of takeoff rows for model items or with no
/// model item.
/// </summary>
public class ObjectTable : TakeoffTable
{
	public TakeoffColumnDefinition WBS
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ObjectTableWBSColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Parent
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ObjectTableParentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition ModelItemId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ObjectTableModelItemIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition SavedViewpointId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ObjectTableSavedViewpointIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition SheetId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ObjectTableSheetIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Status
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ObjectTableStatusColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Comment
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ObjectTableCommentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	internal ObjectTable()
		: base(LcTkTableEnum.Object)
	{
	}

	/// <summary>
	/// The new modifier hides the internal base method with a public one; code holding a
	/// TakeoffTable reference still cannot reach it from outside the assembly.
	/// </summary>
	public new TakeoffVariableCollection SelectInputVariables(long rowId)
	{
		return base.SelectInputVariables(rowId);
	}

	/// <summary>
	/// Checks for a live transaction on the main document's database before writing; without one it
	/// throws, and then the row-id match rules of UpdateVariables apply.
	/// </summary>
	public void UpdateInputVariables(long rowId, TakeoffVariableCollection collection)
	{
		if (Application.MainDocument.Database.ExistLiveTransaction)
		{
			GC.KeepAlive(this);
			UpdateVariables(rowId, collection);
			return;
		}
		throw new InvalidOperationException("Update variable must inside a transaction");
	}

	/// <summary>
	/// Fills a new collection with the definition's default input values; unlike SelectVariables,
	/// it stamps no row id.
	/// </summary>
	public TakeoffVariableCollection CreateDefaultInputVariables()
	{
		TakeoffVariableCollection takeoffVariableCollection = new TakeoffVariableCollection();
		InternalTable.CreateDefaultInputVariables(takeoffVariableCollection);
		GC.KeepAlive(this);
		return takeoffVariableCollection;
	}

	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public int MapModelItemPropertiesToInputVariables(long itemId, ModelItem item, TakeoffVariableCollection inputVariables)
	{
		LcTkMappedPropertyDic results = new LcTkMappedPropertyDic();
		TakeoffUnits requestedUnit = TakeoffUnits.Unspecified;
		if (!LcTkPropertyMapManager.Instance.MapModelItemProperties(item, itemId, results, ref requestedUnit))
		{
			GC.KeepAlive(this);
			return 0;
		}
		int result = LcTkPropertyMapManager.Instance.GetInputVariables(item, results, requestedUnit, inputVariables);
		GC.KeepAlive(this);
		return result;
	}

	[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
	public int MapModelItemPropertiesToInputVariables(ModelItem item, TakeoffVariableCollection inputVariables)
	{
		// Passes -1L as the item id to the three-argument overload.
		return MapModelItemPropertiesToInputVariables(-1L, item, inputVariables);
	}

	/// <summary>
	/// Default values, then mapped model properties, then insertion with the item's instance guid;
	/// the mapping result is not checked, so a row is inserted even when nothing mapped and only
	/// defaults are filled.
	/// </summary>
	public long InsertModelItemTakeoff(long itemRowId, ModelItem item)
	{
		TakeoffVariableCollection takeoffVariableCollection = CreateDefaultInputVariables();
		MapModelItemPropertiesToInputVariables(itemRowId, item, takeoffVariableCollection);
		Guid instanceGuid = item.InstanceGuid;
		long result = InsertModelItemTakeoff(itemRowId, instanceGuid, takeoffVariableCollection, treatDuplicateGuidAsEmpty: false);
		GC.KeepAlive(this);
		return result;
	}

	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
	public long InsertModelItemTakeoff(long itemRowId, Guid modelItemGuid, TakeoffVariableCollection inputVariables, [MarshalAs(UnmanagedType.U1)] bool treatDuplicateGuidAsEmpty)
	{
		if (treatDuplicateGuidAsEmpty && !modelItemGuid.Equals(Guid.Empty) && LcTkTableUtility.ExistGuidInObjectTable(modelItemGuid))
		{
			modelItemGuid = Guid.Empty;
		}
		// The sheet row is resolved, and added if new, before InsertTakeoff checks for a live
		// transaction.
		long currentSheetId = GetCurrentSheetId();
		return InsertTakeoff(itemRowId, modelItemGuid, currentSheetId, inputVariables);
	}

	/// <summary>
	/// Inserts a row with no model item: the guid is Guid.Empty and the current sheet is attached.
	/// </summary>
	public long InsertVirtualTakeoff(long itemRowId, TakeoffVariableCollection inputVariables)
	{
		long currentSheetId = GetCurrentSheetId();
		GC.KeepAlive(this);
		return InsertTakeoff(itemRowId, Guid.Empty, currentSheetId, inputVariables);
	}

	/// <summary>
	/// Both public insert paths end here, so this is the single transaction check for new takeoff
	/// rows.
	/// </summary>
	private long InsertTakeoff(long itemRowId, Guid modelItemGuid, long sheetRowId, TakeoffVariableCollection inputVariables)
	{
		if (Application.MainDocument.Database.ExistLiveTransaction)
		{
			long result = InternalTable.InsertTakeoff(itemRowId, modelItemGuid, sheetRowId, inputVariables);
			GC.KeepAlive(this);
			return result;
		}
		throw new InvalidOperationException("Insert takeoff must inside a transaction");
	}

	/// <summary>
	/// Finds the current sheet by guid in the document's sheet id table: it returns the existing
	/// row id or adds the sheet with its display name and returns the new row id.
	/// </summary>
	private static long GetCurrentSheetId()
	{
		SheetInfo currentSheet = Application.MainDocument.DocumentInfo.Value.CurrentSheet;
		Guid guid = currentSheet.Guid;
		string displayName = ((SavedItem)currentSheet).DisplayName;
		DocumentTakeoff documentTakeoff = (DocumentTakeoff)Application.MainDocument.Takeoff;
		_ = documentTakeoff.SheetIds;
		if (documentTakeoff.SheetIds.Contains(guid))
		{
			return documentTakeoff.SheetIds.GetRowId(guid);
		}
		return documentTakeoff.SheetIds.AddSheetId(guid, displayName);
	}
}
/// <summary>
/// Item group table: each named column property looks up a fixed column of the ItemGroup definition
/// by its name constant.
/// </summary>
public class ItemGroupTable : TakeoffTable
{
	public TakeoffColumnDefinition WBS
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemGroupTableWBSColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Name
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemGroupTableNameColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Description
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemGroupTableDescriptionColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Parent
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemGroupTableParentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition CatalogId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemGroupTableCatalogIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Status
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemGroupTableStatusColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Comment
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemGroupTableCommentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	/// <summary>
	/// Binds the base to the ItemGroup definition; without a loaded database the column properties
	/// throw InvalidOperationException.
	/// </summary>
	internal ItemGroupTable()
		: base(LcTkTableEnum.ItemGroup)
	{
	}
}
/// <summary>
/// Item table: its fixed columns include display columns such as transparency, color and line
/// thickness besides WBS, name and parent.
/// </summary>
public class ItemTable : TakeoffTable
{
	public TakeoffColumnDefinition WBS
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableWBSColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Name
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableNameColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Description
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableDescriptionColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Parent
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableParentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Transparency
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableTransparencyColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Color
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableColorColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition LineThickness
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableLineThicknessColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition CatalogId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableCatalogIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Status
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableStatusColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Comment
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ItemTableCommentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	/// <summary>
	/// Binds the base to the Item definition, fetched only if a database is loaded at construction.
	/// </summary>
	internal ItemTable()
		: base(LcTkTableEnum.Item)
	{
	}
}
/// <summary>
/// Step table: its fixed columns include ItemId, the column that relates each step row to an item
/// row.
/// </summary>
public class StepTable : TakeoffTable
{
	public TakeoffColumnDefinition Name
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepTableNameColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Description
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepTableDescriptionColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition ItemId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepTableItemIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition CatalogId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepTableCatalogIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Comment
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepTableCommentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	/// <summary>
	/// Binds the base to the Step definition; column lookups throw while it is not loaded.
	/// </summary>
	internal StepTable()
		: base(LcTkTableEnum.Step)
	{
	}
}
/// <summary>
/// Step resource table: its StepId and ResourceId columns pair a step row with a resource row.
/// </summary>
public class StepResourceTable : TakeoffTable
{
	public TakeoffColumnDefinition Description
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepResourceTableDescriptionColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition StepId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepResourceTableStepIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition ResourceId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepResourceTableResourceIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition CatalogId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepResourceTableCatalogIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Comment
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.StepResourceTableCommentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	/// <summary>
	/// Binds the base to the StepResource definition.
	/// </summary>
	internal StepResourceTable()
		: base(LcTkTableEnum.StepResource)
	{
	}
}
/// <summary>
/// Resource group table: RBS, name, description, parent, catalog id and comment columns, each
/// looked up by its name constant.
/// </summary>
public class ResourceGroupTable : TakeoffTable
{
	public TakeoffColumnDefinition RBS
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ResourceGroupTableRBSColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Name
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ResourceGroupTableNameColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Description
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ResourceGroupTableDescriptionColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Parent
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ResourceGroupTableParentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition CatalogId
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ResourceGroupTableCatalogIDColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	public TakeoffColumnDefinition Comment
	{
		get
		{
			TakeoffColumnDefinition fixedColumnDef = GetFixedColumnDef(LcTkUtility.ResourceGroupTableCommentColumnName);
			GC.KeepAlive(this);
			return fixedColumnDef;
		}
	}

	/// <summary>
	/// Binds the base to the ResourceGroup definition; like every table here it needs a loaded
	/// database before any column accessor is used.
	/// </summary>
	internal ResourceGroupTable()
		: base(LcTkTableEnum.ResourceGroup)
	{
	}
}
