// Stands in for the host's native timeliner records behind the timeliner API (part 138): data
// sources and their fields, task selections, simulation statuses, task types and appearances. The
// host's timeliner cannot be had: no data source is read. A field is its id and name in memory,
// and the one undefined field is a fixed record; an appearance keeps the colour and transparency
// written to it, a data source the values and field mappings written to it, and a task selection
// what it was set from, for real.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public unsafe partial struct LcTlField
{
    private static readonly Dictionary<IntPtr, string[]> s_fields = new Dictionary<IntPtr, string[]>();
    private static LcTlField* s_undefined;

    /// <summary>A new field with this id and name; the undefined field has neither.</summary>
    public static LcTlField* New(string id, string name)
    {
        var field = (LcTlField*)Marshal.AllocHGlobal(IntPtr.Size);
        lock (s_fields) s_fields[(IntPtr)field] = new[] { id, name };
        return field;
    }

    internal static LcTlField* Undefined
    {
        get
        {
            lock (s_fields)
            {
                if (null == s_undefined)
                {
                    s_undefined = (LcTlField*)Marshal.AllocHGlobal(IntPtr.Size);
                    s_fields[(IntPtr)s_undefined] = new[] { string.Empty, string.Empty };
                }
                return s_undefined;
            }
        }
    }

    internal static string[] Of(LcTlField* field)
    {
        lock (s_fields) return s_fields[(IntPtr)field];
    }
}

public unsafe partial struct LcTlSimulationAppearanceItem
{
    public double Transparency;
    public LcLColor3f* Colour;

    public LcLColor3f* GetColor()
    {
        if (null == Colour) Colour = NativeMethods.ColorNew(0, 0, 0);
        return Colour;
    }

    public void SetColor(LcLColor3f* colour)
    {
        double* p = (double*)GetColor(), q = (double*)colour;
        p[0] = q[0]; p[1] = q[1]; p[2] = q[2];
    }

    public double GetTransparency() { return Transparency; }

    public void SetTransparency(double transparency) { Transparency = transparency; }
}

public static unsafe partial class Module1
{
    public static bool tw(LcTlField* a, LcTlField* b) { return LcTlField.Of(a)[0] == LcTlField.Of(b)[0]; }
    public static char* xq(LcTlField* field) { return ClashStore.Chars(LcTlField.Of(field)[0]); }
    public static char* xr(LcTlField* field) { return ClashStore.Chars(LcTlField.Of(field)[1]); }
    public static bool xs(LcTlField* field) { return field == LcTlField.Undefined; }
    public static LcTlField* aha() { return LcTlField.Undefined; }
}

/// <summary>A task's simulation status: how it appears and the name of its appearance.</summary>
public unsafe partial struct LcTlSimulationStatus
{
    public enum EAppearanceMode { }

    public EAppearanceMode Mode;
    public char* Name;

    internal static LcTlSimulationStatus* New()
    {
        var status = (LcTlSimulationStatus*)Marshal.AllocHGlobal(sizeof(LcTlSimulationStatus));
        status->Mode = default(EAppearanceMode);
        status->Name = ClashStore.Chars(string.Empty);
        return status;
    }
}

public static unsafe partial class Module1
{
    public static LcTlSimulationStatus* ahc(LcTlSimulationStatus* status) { var copy = LcTlSimulationStatus.New(); *copy = *status; return copy; }
    public static void ahb(LcTlSimulationStatus* status, LcTlSimulationStatus* from) { *status = *from; }
    public static LcTlSimulationStatus.EAppearanceMode xk(LcTlSimulationStatus* status) { return status->Mode; }
    public static void xl(LcTlSimulationStatus* status, LcTlSimulationStatus.EAppearanceMode mode) { status->Mode = mode; }
    public static char* xm(LcTlSimulationStatus* status) { return status->Name; }
    public static void xn(LcTlSimulationStatus* status, char* name) { status->Name = ClashStore.Chars(new string(name)); }
    public static bool xo(LcTlSimulationStatus* a, LcTlSimulationStatus* b) { return a->Mode == b->Mode && new string(a->Name) == new string(b->Name); }
    public static LcTlSimulationStatus* SimulationStatusNew() { return LcTlSimulationStatus.New(); }
}

/// <summary>The timeliner's settings: the simulation status a task gets by default.</summary>
public unsafe partial struct LcTlSettingsItem
{
    public LcTlSimulationStatus* DefaultStatus;
}

public static unsafe partial class Module1
{
    public static LcTlSimulationStatus* zw(LcTlSettingsItem* settings)
    {
        if (null == settings->DefaultStatus) settings->DefaultStatus = LcTlSimulationStatus.New();
        return settings->DefaultStatus;
    }

    public static void zx(LcTlSettingsItem* settings, LcTlSimulationStatus* status) { *zw(settings) = *status; }
}

/// <summary>A list of data source fields, kept by the block's address.</summary>
public unsafe partial struct LcTlFieldOwnPtrVec
{
    private static readonly Dictionary<IntPtr, List<IntPtr>> s_lists = new Dictionary<IntPtr, List<IntPtr>>();

    public static LcTlFieldOwnPtrVec* New()
    {
        var list = (LcTlFieldOwnPtrVec*)Marshal.AllocHGlobal(IntPtr.Size);
        lock (s_lists) s_lists[(IntPtr)list] = new List<IntPtr>();
        return list;
    }

    internal static List<IntPtr> Of(LcTlFieldOwnPtrVec* list)
    {
        lock (s_lists) return s_lists[(IntPtr)list];
    }
}

public static unsafe partial class Module1
{
    public static int xy(LcTlFieldOwnPtrVec* list) { return LcTlFieldOwnPtrVec.Of(list).Count; }
    public static LcTlField* xz(LcTlFieldOwnPtrVec* list, int i) { return (LcTlField*)LcTlFieldOwnPtrVec.Of(list)[i]; }
    public static void ya(LcTlFieldOwnPtrVec* list, int i, LcTlField* field) { LcTlFieldOwnPtrVec.Of(list)[i] = (IntPtr)field; }
    public static void yb(LcTlFieldOwnPtrVec* list, LcTlField* field) { LcTlFieldOwnPtrVec.Of(list).Add((IntPtr)field); }
    public static void yc(LcTlFieldOwnPtrVec* list, int i) { LcTlFieldOwnPtrVec.Of(list).RemoveAt(i); }
    public static void yd(LcTlFieldOwnPtrVec* list, int i, LcTlField* field) { LcTlFieldOwnPtrVec.Of(list).Insert(i, (IntPtr)field); }

    /// <summary>The index of the first field equal to this one (by id), or -1.</summary>
    public static int ye(LcTlFieldOwnPtrVec* list, LcTlField* field)
    {
        var fields = LcTlFieldOwnPtrVec.Of(list);
        for (int i = 0; i < fields.Count; i++)
        {
            if (tw((LcTlField*)fields[i], field)) return i;
        }
        return -1;
    }

    public static void yf(LcTlFieldOwnPtrVec* list) { LcTlFieldOwnPtrVec.Of(list).Clear(); }
}

/// <summary>A simulation task type: the statuses of its start, end, underrun, overrun and simulation start.</summary>
public unsafe partial struct LcTlSimulationTaskTypeItem
{
    public LcTlSimulationStatus* Start, End, Underrun, Overrun, SimStart;

    internal static LcTlSimulationStatus* Slot(ref LcTlSimulationStatus* status)
    {
        if (null == status) status = LcTlSimulationStatus.New();
        return status;
    }
}

public static unsafe partial class Module1
{
    private static bool s_taskTypesInitialised;

    public static LcTlSimulationStatus* aac(LcTlSimulationTaskTypeItem* t) { return LcTlSimulationTaskTypeItem.Slot(ref t->Start); }
    public static void aad(LcTlSimulationTaskTypeItem* t, LcTlSimulationStatus* s) { *aac(t) = *s; }
    public static LcTlSimulationStatus* aae(LcTlSimulationTaskTypeItem* t) { return LcTlSimulationTaskTypeItem.Slot(ref t->End); }
    public static void aaf(LcTlSimulationTaskTypeItem* t, LcTlSimulationStatus* s) { *aae(t) = *s; }
    public static LcTlSimulationStatus* aag(LcTlSimulationTaskTypeItem* t) { return LcTlSimulationTaskTypeItem.Slot(ref t->Underrun); }
    public static void aah(LcTlSimulationTaskTypeItem* t, LcTlSimulationStatus* s) { *aag(t) = *s; }
    public static LcTlSimulationStatus* aai(LcTlSimulationTaskTypeItem* t) { return LcTlSimulationTaskTypeItem.Slot(ref t->Overrun); }
    public static void aaj(LcTlSimulationTaskTypeItem* t, LcTlSimulationStatus* s) { *aai(t) = *s; }
    public static LcTlSimulationStatus* aak(LcTlSimulationTaskTypeItem* t) { return LcTlSimulationTaskTypeItem.Slot(ref t->SimStart); }
    public static void aal(LcTlSimulationTaskTypeItem* t, LcTlSimulationStatus* s) { *aak(t) = *s; }
    public static LcTlSimulationStatus* aam(LcTlSimulationTaskTypeItem* t) { return aac(t); }
    public static LcTlSimulationStatus* aan(LcTlSimulationTaskTypeItem* t) { return aae(t); }
    public static LcTlSimulationStatus* aao(LcTlSimulationTaskTypeItem* t) { return aag(t); }
    public static LcTlSimulationStatus* aap(LcTlSimulationTaskTypeItem* t) { return aai(t); }
    public static LcTlSimulationStatus* aaq(LcTlSimulationTaskTypeItem* t) { return aak(t); }
    public static bool agj() { return s_taskTypesInitialised; }
    public static void agk() { s_taskTypesInitialised = false; }
    public static void agl() { s_taskTypesInitialised = true; }
}

public unsafe partial struct LcTlFolderItem { }
public unsafe partial struct LcTlTimelinerSettings { }

/// <summary>The timeliner's data: its four root folders and its settings, none of which the stand-in holds.</summary>
public unsafe partial struct LcTlTimelinerData
{
    public LcTlTimelinerData* CreateCopy() { return null; }
    public LcTlFolderItem* GetDataSourcesRoot() { return null; }
    public LcTlFolderItem* GetTasksRoot() { return null; }
    public LcTlFolderItem* GetSimulationTaskTypesRoot() { return null; }
    public LcTlFolderItem* GetSimulationAppearancesRoot() { return null; }
    public LcTlTimelinerSettings* GetSettings() { return null; }
}

public unsafe partial struct LcUWeakReferenceTarget
{
    public LcUWeakReferenceHandle* GetWeakReference() { return null; }
}

public unsafe partial struct LcTlSelection { }

public unsafe partial struct LcOpFindSelectionLocator { }

/// <summary>
/// A timeliner task's selection: clear, or a copy of the explicit items, the search or the
/// selection sources it was last set from. Resolving a search or a source against the model finds
/// nothing here (no model can be had); explicit items resolve to themselves.
/// </summary>
internal sealed unsafe class TimelinerSelectionRecord
{
    internal const int Clear = 0, Explicit = 1, Search = 2, Locator = 3;
    internal int Kind;
    internal IntPtr Content;
}

public static unsafe partial class NativeFunctions
{
    private static TimelinerSelectionRecord TlSelection(LcTlSelection* s) { return NativeRecordStore<TimelinerSelectionRecord>.Of(s); }

    private static void* PathsCopy(void* from)
    {
        void* copy = SelectionStore.Block();
        SelectionStore.Copy(copy, from);
        return copy;
    }

    private static void TlSet(LcTlSelection* s, int kind, void* content)
    {
        var record = TlSelection(s);
        record.Kind = kind;
        record.Content = (IntPtr)content;
    }

    /// <summary>A new, clear timeliner selection; the host makes these with its tasks.</summary>
    public static LcTlSelection* LcTimelinerSelection_New() { return (LcTlSelection*)SelectionStore.Block(); }
    public static void LcTimelinerSelection_AddRef(LcTlSelection* s, bool add) { }
    public static LcUWeakReferenceHandle* LcTimeliner_WR(LcUWeakReferenceTarget* target) { return null; }

    public static void LcTimelinerSelection_Setter(LcTlSelection* s, LcOpFindSpec* search) { TlSet(s, TimelinerSelectionRecord.Search, NativeMethods.FindSpecCopy(search)); }
    public static void LcTimelinerSelection_Setter(LcTlSelection* s, LcOpSelection* items) { TlSet(s, TimelinerSelectionRecord.Explicit, PathsCopy(items)); }
    public static void LcTimelinerSelection_Setter(LcTlSelection* s, LcOpFindSelection* selection) { TlSet(s, TimelinerSelectionRecord.Explicit, PathsCopy(selection)); }
    public static void LcTimelinerSelection_Setter(LcTlSelection* s, LcOpFindSelectionLocator* sources) { TlSet(s, TimelinerSelectionRecord.Locator, PathsCopy(sources)); }

    public static void LcTimelinerSelection_Setter(LcTlSelection* s, LcTlSelection* other)
    {
        var from = TlSelection(other);
        void* content = null;
        if (TimelinerSelectionRecord.Search == from.Kind) content = NativeMethods.FindSpecCopy((LcOpFindSpec*)from.Content);
        else if (TimelinerSelectionRecord.Clear != from.Kind) content = PathsCopy((void*)from.Content);
        TlSet(s, from.Kind, content);
    }

    public static bool LcTimelinerSelection_EqualOperator(LcTlSelection* a, LcTlSelection* b)
    {
        var x = TlSelection(a);
        var y = TlSelection(b);
        if (x.Kind != y.Kind) return false;
        if (TimelinerSelectionRecord.Clear == x.Kind) return true;
        void* p = (void*)x.Content, q = (void*)y.Content;
        if (TimelinerSelectionRecord.Search == x.Kind)
        {
            p = NativeMethods.FindSpecGetConditions((LcOpFindSpec*)p);
            q = NativeMethods.FindSpecGetConditions((LcOpFindSpec*)q);
        }
        return SelectionStore.Contains(p, q) && SelectionStore.Contains(q, p);
    }

    public static bool LcTimelinerSelection_getHasExplicitSelection(LcTlSelection* s) { return TimelinerSelectionRecord.Explicit == TlSelection(s).Kind; }
    public static LcOpSelection* LcTimelinerSelection_GetExpliciteSelection(LcTlSelection* s) { return (LcOpSelection*)PathsCopy((void*)TlSelection(s).Content); }
    public static bool LcTimelinerSelection_getHasFindSpec(LcTlSelection* s) { return TimelinerSelectionRecord.Search == TlSelection(s).Kind; }
    public static LcOpFindSpec* LcTimelinerSelection_GetFindSpec(LcTlSelection* s) { return NativeMethods.FindSpecCopy((LcOpFindSpec*)TlSelection(s).Content); }
    public static bool LcTimelinerSelection_getHasLocator(LcTlSelection* s) { return TimelinerSelectionRecord.Locator == TlSelection(s).Kind; }
    public static LcOpFindSelectionLocator* LcTimelinerSelection_GetLocator(LcTlSelection* s) { return (LcOpFindSelectionLocator*)PathsCopy((void*)TlSelection(s).Content); }
    public static bool LcTimelinerSelection_IsClearNoDemandLoad(LcTlSelection* s) { return TimelinerSelectionRecord.Clear == TlSelection(s).Kind; }
    public static void LcTimelinerSelection_Clear(LcTlSelection* s) { TlSet(s, TimelinerSelectionRecord.Clear, null); }

    /// <summary>The items the selection stands for in the state's model: the explicit items, or none.</summary>
    public static LcOpSelection* LcTimelinerSelection_GetSelectionCopy(LcTlSelection* s, LcOpState* state)
    {
        var record = TlSelection(s);
        void* copy = SelectionStore.Block();
        if (TimelinerSelectionRecord.Explicit == record.Kind) SelectionStore.Copy(copy, (void*)record.Content);
        return (LcOpSelection*)copy;
    }

    /// <summary>What the selection is set from, for its display string.</summary>
    public static char* LcTimelinerSelection_Describe(LcTlSelection* s)
    {
        var record = TlSelection(s);
        string text;
        switch (record.Kind)
        {
            case TimelinerSelectionRecord.Explicit: text = "Explicit Selection (" + SelectionStore.Paths((void*)record.Content).Count + ")"; break;
            case TimelinerSelectionRecord.Search: text = "Search"; break;
            case TimelinerSelectionRecord.Locator: text = "Selection Sources (" + SelectionStore.Paths((void*)record.Content).Count + ")"; break;
            default: text = string.Empty; break;
        }
        return ClashStore.Chars(text);
    }
}

public unsafe partial struct LcTlDataSourceItem { }

/// <summary>
/// A timeliner data source: its provider, project, sync time and CSV settings, the fields it maps
/// to the task columns and to the ten user columns, and the fields it offers. No data source is
/// read here: a new one offers no fields and has every column unmapped (the undefined field).
/// </summary>
internal sealed class DataSourceRecord
{
    internal const int UserFieldCount = 10, TaskFieldCount = 10;
    internal string ProviderId = string.Empty, ProviderName = string.Empty, ProjectIdentifier = string.Empty;
    internal string CsvInternalTaskName = string.Empty, CsvInternalDisplayId = string.Empty, CsvUserDateTimeFormat = string.Empty;
    internal double ProviderVersion;
    internal long SyncTime;
    internal int CsvNumRows;
    internal bool CsvUseRow1AsHeader, CsvUseUserDateTimeFormat;
    internal IntPtr[] UserFields = new IntPtr[UserFieldCount];
    internal IntPtr[] TaskFields = new IntPtr[TaskFieldCount];
    internal IntPtr AvailableFields;
}

public static unsafe partial class Module1
{
    internal static DataSourceRecord DataSource(LcTlDataSourceItem* item) { return NativeRecordStore<DataSourceRecord>.Of(item); }

    private static LcTlField* FieldOrUndefined(IntPtr field) { return IntPtr.Zero == field ? LcTlField.Undefined : (LcTlField*)field; }

    public static char* yi(LcTlDataSourceItem* d) { return ClashStore.Chars(DataSource(d).ProviderId); }
    public static char* yk(LcTlDataSourceItem* d) { return ClashStore.Chars(DataSource(d).ProviderName); }
    public static double ym(LcTlDataSourceItem* d) { return DataSource(d).ProviderVersion; }
    public static void yn(LcTlDataSourceItem* d, double value) { DataSource(d).ProviderVersion = value; }
    public static char* yo(LcTlDataSourceItem* d) { return ClashStore.Chars(DataSource(d).ProjectIdentifier); }
    public static long zk(LcTlDataSourceItem* d) { return DataSource(d).SyncTime; }
    public static void zl(LcTlDataSourceItem* d, long value) { DataSource(d).SyncTime = value; }
    /// <summary>Native time from UTC ticks and back: the stand-in keeps the ticks as they are.</summary>
    public static long ahe(long ticks) { return ticks; }
    public static long ahf(long time) { return time; }
    /// <summary>True where the user column index is outside 0 to 9.</summary>
    public static bool xj(int index) { return index < 0 || index >= DataSourceRecord.UserFieldCount; }
    public static void agy(LcTlDataSourceItem* d, int index, LcTlField* field) { DataSource(d).UserFields[index] = (IntPtr)field; }
    public static LcTlField* agx(LcTlDataSourceItem* d, int index) { return FieldOrUndefined(DataSource(d).UserFields[index]); }

    public static LcTlFieldOwnPtrVec* zm(LcTlDataSourceItem* d)
    {
        var record = DataSource(d);
        if (IntPtr.Zero == record.AvailableFields) record.AvailableFields = (IntPtr)LcTlFieldOwnPtrVec.New();
        return (LcTlFieldOwnPtrVec*)record.AvailableFields;
    }

    public static int zn(LcTlDataSourceItem* d) { return DataSource(d).CsvNumRows; }
    public static void zo(LcTlDataSourceItem* d, int value) { DataSource(d).CsvNumRows = value; }
    public static bool zp(LcTlDataSourceItem* d) { return DataSource(d).CsvUseRow1AsHeader; }
    public static bool zq(LcTlDataSourceItem* d) { return DataSource(d).CsvUseUserDateTimeFormat; }
    public static char* zr(LcTlDataSourceItem* d) { return ClashStore.Chars(DataSource(d).CsvInternalTaskName); }
    public static char* zs(LcTlDataSourceItem* d) { return ClashStore.Chars(DataSource(d).CsvInternalDisplayId); }
    public static char* zt(LcTlDataSourceItem* d) { return ClashStore.Chars(DataSource(d).CsvUserDateTimeFormat); }
}

public static unsafe partial class NativeMethods
{
    /// <summary>A new data source item; the host makes these when a data source is added.</summary>
    public static LcTlDataSourceItem* DataSourceNew() { return (LcTlDataSourceItem*)NativeRecordStore<DataSourceRecord>.New(new DataSourceRecord()); }

    public static void DataSourceSetProviderId(LcTlDataSourceItem* d, char* value) { Module1.DataSource(d).ProviderId = new string(value); }
    public static void DataSourceSetProviderName(LcTlDataSourceItem* d, char* value) { Module1.DataSource(d).ProviderName = new string(value); }
    public static void DataSourceSetProjectIdentifier(LcTlDataSourceItem* d, char* value) { Module1.DataSource(d).ProjectIdentifier = new string(value); }
    public static LcTlField* DataSourceGetTaskField(LcTlDataSourceItem* d, int column)
    {
        var field = Module1.DataSource(d).TaskFields[column];
        return IntPtr.Zero == field ? LcTlField.Undefined : (LcTlField*)field;
    }
    public static void DataSourceSetTaskField(LcTlDataSourceItem* d, int column, LcTlField* field) { Module1.DataSource(d).TaskFields[column] = (IntPtr)field; }
}

// The native records of the timeliner element's helpers (part 138's Interop wrappers): the wrappers hold
// their pointers; no timeliner engine stands behind them.
public unsafe partial struct LcTlCsvExportSWIG { }
public unsafe partial struct LcTlCurrentTask { }
public unsafe partial struct LcTlCurrentTaskNotify { }
public unsafe partial struct LcTlDataSourceProviderV8
{
    public enum Provider { }
}

/// <summary>
/// The host's table of the data-source providers of the older timeliner (one entry for each scheduling
/// program it links to, with their ids and names). The stand-in host registers none: the table is empty.
/// </summary>
public static unsafe partial class NativeMethods
{
    public static int LcTlDataSourceProviderV8_GetEntryCount() { return 0; }
    public static LcTlDataSourceProviderV8* LcTlDataSourceProviderV8_GetEntry(int index) { return null; }
    public static LcTlDataSourceProviderV8* LcTlDataSourceProviderV8_FindByProvider(LcTlDataSourceProviderV8.Provider provider) { return null; }
    public static int LcTlDataSourceProviderV8_GetProvider(LcTlDataSourceProviderV8* entry) { return default; }
    public static char* LcTlDataSourceProviderV8_GetV8Id(LcTlDataSourceProviderV8* entry) { return default; }
    public static char* LcTlDataSourceProviderV8_GetProgId(LcTlDataSourceProviderV8* entry) { return default; }
    public static char* LcTlDataSourceProviderV8_GetId(LcTlDataSourceProviderV8* entry) { return default; }
    public static char* LcTlDataSourceProviderV8_GetName(LcTlDataSourceProviderV8* entry) { return default; }
}
public unsafe partial struct LcTlGUISettingsElement { }
public unsafe partial struct LcTlSimulationHelper { }
public unsafe partial struct LcTlSimulationHelperCallbacks { }
/// <summary>The timeliner element of a document: like the timeliner's data, the stand-in holds no
/// folders or settings in it, and clearing it has nothing to clear.</summary>
public unsafe partial struct LcTlTimelinerElement
{
    public void ClearHierarchy() { }
    public LcTlFolderItem* GetDataSourcesRoot() { return null; }
    public LcTlFolderItem* GetTasksRoot() { return null; }
    public LcTlFolderItem* GetSimulationTaskTypesRoot() { return null; }
    public LcTlFolderItem* GetSimulationAppearancesRoot() { return null; }
    public LcTlTimelinerSettings* GetSettings() { return null; }
    public static LcOpElement* Create() { return null; }
    public static LcOpElementClass* GetClass() { return null; }
    public static sbyte* GetElementClassName() { return null; }
    public static char* GetClassUserName() { return null; }
}
public unsafe partial struct LcTlTimelinerManager { }
public unsafe partial struct LcTlUserColumnHelper { }
public unsafe partial struct LcTlUserColumnHelperCallback { }
public unsafe partial struct LcTlValidator { }

/// <summary>
/// The timeliner manager's global state and the CSV export's availability. The host's CSV exporter
/// and COM plug-in container cannot be had: export is not available and there is no container; the
/// manager is valid until it is terminated.
/// </summary>
public static unsafe partial class Module1
{
    private static bool s_timelinerManagerTerminated;

    public static bool adp() { return false; }
    public static bool agv() { return !s_timelinerManagerTerminated; }
    public static void agt() { s_timelinerManagerTerminated = true; }
    public static long agq() { return 0; }
}

/// <summary>The user column helper: one instance, made on first use until terminated, keeping the
/// callbacks registered with it.</summary>
internal sealed class UserColumnHelperRecord
{
    internal readonly List<IntPtr> Callbacks = new List<IntPtr>();
}

public static unsafe partial class Module1
{
    private static LcTlUserColumnHelper* s_userColumnHelper;

    public static LcTlUserColumnHelper* act()
    {
        if (null == s_userColumnHelper) s_userColumnHelper = (LcTlUserColumnHelper*)NativeRecordStore<UserColumnHelperRecord>.New(new UserColumnHelperRecord());
        return s_userColumnHelper;
    }

    public static void adt()
    {
        if (null == s_userColumnHelper) return;
        NativeRecordStore<UserColumnHelperRecord>.Free(s_userColumnHelper);
        s_userColumnHelper = null;
    }

    public static void ads(LcTlUserColumnHelper* helper, LcTlUserColumnHelperCallback* callback)
    {
        var callbacks = NativeRecordStore<UserColumnHelperRecord>.Of(helper).Callbacks;
        if (!callbacks.Contains((IntPtr)callback)) callbacks.Add((IntPtr)callback);
    }

    public static void adr(LcTlUserColumnHelper* helper, LcTlUserColumnHelperCallback* callback) { NativeRecordStore<UserColumnHelperRecord>.Of(helper).Callbacks.Remove((IntPtr)callback); }
}

public static unsafe partial class NativeMethods
{
    /// <summary>The native side of a settings validator written in managed code (the host calls it back).</summary>
    public static LcTlValidator* TimelinerValidatorNew() { return (LcTlValidator*)System.Runtime.InteropServices.Marshal.AllocHGlobal(System.IntPtr.Size); }
}
