// Stands in for the host's native timeliner records behind the timeliner API (part 138): data
// source fields and simulation appearances. The host's timeliner cannot be had: no data source is
// read. A field is its id and name in memory, and the one undefined field is a fixed record; an
// appearance keeps the colour and transparency written to it, for real.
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
