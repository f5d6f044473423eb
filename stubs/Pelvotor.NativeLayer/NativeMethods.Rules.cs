// Stands in for the host's native rules (LcOpRule) and rule vectors (LcOpRuleVec), which the
// managed Rule and RuleCollection wrap. The host's rule plug-ins cannot be had: no rule's plug-in
// is loaded and a rule has no parameters. A rule's name and enabled flag, and the rules a vector
// holds, are kept for real in a record per block of heap memory.
using System;
using System.Collections.Generic;

internal sealed class RuleRecord
{
    internal string Name = string.Empty;
    internal bool Enabled = true;
}

internal sealed class RuleVectorRecord
{
    internal readonly List<IntPtr> Rules = new List<IntPtr>();
}

internal static unsafe class RuleStore
{
    internal static LcOpRule* NewRule(RuleRecord record) { return (LcOpRule*)NativeRecordStore<RuleRecord>.New(record); }
    internal static RuleRecord Rule(LcOpRule* rule) { return NativeRecordStore<RuleRecord>.Of(rule); }

    internal static LcOpRuleVec* NewVector(IEnumerable<IntPtr> rules)
    {
        var record = new RuleVectorRecord();
        record.Rules.AddRange(rules);
        return (LcOpRuleVec*)NativeRecordStore<RuleVectorRecord>.New(record);
    }

    internal static List<IntPtr> Vector(LcOpRuleVec* vector) { return NativeRecordStore<RuleVectorRecord>.Of(vector).Rules; }
    internal static void Free(LcOpRuleVec* vector) { NativeRecordStore<RuleVectorRecord>.Free(vector); }

    internal static LcOpRule* Copy(LcOpRule* rule)
    {
        var from = Rule(rule);
        return NewRule(new RuleRecord { Name = from.Name, Enabled = from.Enabled });
    }

    internal static bool Equal(LcOpRule* a, LcOpRule* b)
    {
        var x = Rule(a);
        var y = Rule(b);
        return x.Name == y.Name && x.Enabled == y.Enabled;
    }
}

public unsafe partial struct LcOpRuleVec
{
    private List<IntPtr> Items()
    {
        fixed (LcOpRuleVec* self = &this) return RuleStore.Vector(self);
    }

    public void ReleaseReference() { fixed (LcOpRuleVec* self = &this) RuleStore.Free(self); }
    public static void delete(void* a0, uint a1) { RuleStore.Free((LcOpRuleVec*)a0); }

    public bool ValueEquals(LcOpRuleVec* a0)
    {
        var mine = Items();
        var other = RuleStore.Vector(a0);
        if (mine.Count != other.Count) return false;
        for (int i = 0; i < mine.Count; i++)
        {
            if (!RuleStore.Equal((LcOpRule*)mine[i], (LcOpRule*)other[i])) return false;
        }
        return true;
    }

    /// <summary>Adds a copy of each of the other vector's rules that this one has no equal of.</summary>
    public void MergeInContents(LcOpRuleVec* a0)
    {
        var mine = Items();
        foreach (IntPtr rule in RuleStore.Vector(a0).ToArray())
        {
            if (0 > IndexOf((void*)rule)) mine.Add((IntPtr)RuleStore.Copy((LcOpRule*)rule));
        }
    }

    public IntPtr Clone()
    {
        var copies = new List<IntPtr>();
        foreach (IntPtr rule in Items()) copies.Add((IntPtr)RuleStore.Copy((LcOpRule*)rule));
        return (IntPtr)RuleStore.NewVector(copies);
    }

    public void Clear() { Items().Clear(); }
    public void RemoveAt(int a0) { Items().RemoveAt(a0); }
    public void set(int a0, LcOpRule* a1) { Items()[a0] = (IntPtr)a1; }
    public void push_back(LcOpRule* a0) { Items().Add((IntPtr)a0); }
    public void InsertAt(int a0, LcOpRule* a1) { Items().Insert(a0, (IntPtr)a1); }

    /// <summary>The position of the first rule that is value-equal to the given one, or -1.</summary>
    public int IndexOf(void* a0)
    {
        var mine = Items();
        for (int i = 0; i < mine.Count; i++)
        {
            if (mine[i] == (IntPtr)a0 || RuleStore.Equal((LcOpRule*)mine[i], (LcOpRule*)a0)) return i;
        }
        return -1;
    }
}

public static unsafe partial class NativeFunctions
{
    public static void LcOpRule_readLock_smartrelease(LcOpRule* a0) { }
    public static void LcOpRule_release(LcOpRule* a0, int a1) { }
    public static LcUWeakReferenceHandle* LcOpRule_weakRefGet(LcOpRule* a0) { return default; }
    public static bool LcOpRule_isValueEqual(LcOpRule* a0, LcOpRule* a1) { return RuleStore.Equal(a0, a1); }
    public static bool LcOpRule_Plugin_isPluginLoaded(LcOpRule* a0) { return false; }
    public static IntPtr LcOpRule_createCopy(LcOpRule* a0) { return (IntPtr)RuleStore.Copy(a0); }
    public static bool LcOpRule_Plugin_allParamsSet(LcOpRule* a0) { return true; }
    public static bool LcOpRule_Plugin_someParamsSet(LcOpRule* a0) { return false; }
}

public static unsafe partial class NativeMethods
{
    /// <summary>A new native rule of the given name, enabled; the host makes these from its rule plug-ins.</summary>
    public static LcOpRule* RuleNew(string name) { return RuleStore.NewRule(new RuleRecord { Name = name ?? string.Empty }); }
    public static char* RuleGetName(LcOpRule* rule) { return ClashStore.Chars(RuleStore.Rule(rule).Name); }
    public static void RuleSetName(LcOpRule* rule, char* name) { RuleStore.Rule(rule).Name = null == name ? string.Empty : new string(name); }
    public static bool RuleGetEnabled(LcOpRule* rule) { return RuleStore.Rule(rule).Enabled; }
    public static void RuleSetEnabled(LcOpRule* rule, bool enabled) { RuleStore.Rule(rule).Enabled = enabled; }
    public static int RuleVecSize(LcOpRuleVec* vector) { return RuleStore.Vector(vector).Count; }
    public static LcOpRule* RuleVecGet(LcOpRuleVec* vector, int index) { return (LcOpRule*)RuleStore.Vector(vector)[index]; }
    public static LcOpRuleVec* RuleVecNew() { return RuleStore.NewVector(new IntPtr[0]); }
}
