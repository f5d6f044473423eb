// Stands in for the host's boolean condition lines behind part 166's LcOpBoolLineItem and
// LcOpBoolLineItemSet wrappers (the lines of a search's condition list: negation, brackets and the
// operator that joins a line to the next) and the node pointer its LcOpBoolASTNodePtr wraps. Kept
// for real: a line keeps its flags and operator and is cloned field by field; a set keeps its lines
// in order; each record is counted and freed when its last reference is released. The condition
// evaluator itself is the host's.
using System;
using System.Collections.Generic;

internal sealed class BoolLineItemRecord
{
    internal bool Negated, OpenBracket, ClosedBracket, HasOperator;
    internal int Operator;
    internal uint References = 1;
}

internal sealed class BoolLineItemSetRecord
{
    internal readonly List<IntPtr> Items = new List<IntPtr>();
    internal uint References = 1;
}

internal sealed class BoolNodePointerRecord
{
    internal uint References = 1;
}

/// <summary>The host's counted pointer to a condition node.</summary>
public unsafe partial struct NativeASTNodePtr
{
    public void ApiRelease(uint count)
    {
        fixed (NativeASTNodePtr* self = &this)
        {
            BoolNodePointerRecord record = NativeRecordStore<BoolNodePointerRecord>.Of(self);
            record.References = record.References > count ? record.References - count : 0;
            if (record.References == 0) NativeRecordStore<BoolNodePointerRecord>.Free(self);
        }
    }
}

public unsafe partial struct LcOpBoolLineItem
{
    public void ApiRelease(uint count)
    {
        fixed (LcOpBoolLineItem* self = &this) Autodesk.Pelvotor.LcOpBoolLineItem.Release(self, count);
    }
}

public unsafe partial struct LcOpBoolLineItemSet
{
    public void ApiRelease(uint count)
    {
        fixed (LcOpBoolLineItemSet* self = &this) Autodesk.Pelvotor.LcOpBoolLineItemSet.Release(self, count);
    }
}

namespace Autodesk.Pelvotor
{
    public static unsafe class LcOpBoolLineItem
    {
        private static bool s_initialised;

        private static BoolLineItemRecord Of(global::LcOpBoolLineItem* line) { return NativeRecordStore<BoolLineItemRecord>.Of(line); }

        internal static void Release(global::LcOpBoolLineItem* line, uint count)
        {
            BoolLineItemRecord record = Of(line);
            record.References = record.References > count ? record.References - count : 0;
            if (record.References == 0) NativeRecordStore<BoolLineItemRecord>.Free(line);
        }

        public static void ApiInitialise() { s_initialised = true; }

        public static void ApiTerminate() { s_initialised = false; }

        public static bool ApiIsInitialised() { return s_initialised; }

        public static global::LcOpBoolLineItem* ApiClone(global::LcOpBoolLineItem* line)
        {
            BoolLineItemRecord source = Of(line);
            return (global::LcOpBoolLineItem*)NativeRecordStore<BoolLineItemRecord>.New(new BoolLineItemRecord
            {
                Negated = source.Negated,
                OpenBracket = source.OpenBracket,
                ClosedBracket = source.ClosedBracket,
                HasOperator = source.HasOperator,
                Operator = source.Operator,
            });
        }

        public static bool ApiIsNegated(global::LcOpBoolLineItem* line) { return Of(line).Negated; }

        public static bool ApiHasOpenBracket(global::LcOpBoolLineItem* line) { return Of(line).OpenBracket; }

        public static bool ApiHasClosedBracket(global::LcOpBoolLineItem* line) { return Of(line).ClosedBracket; }

        public static bool ApiHasOperator(global::LcOpBoolLineItem* line) { return Of(line).HasOperator; }

        public static void ApiSetNegated(global::LcOpBoolLineItem* line, bool b) { Of(line).Negated = b; }

        public static void ApiSetOpenBracket(global::LcOpBoolLineItem* line, bool b) { Of(line).OpenBracket = b; }

        public static void ApiSetClosedBracket(global::LcOpBoolLineItem* line, bool b) { Of(line).ClosedBracket = b; }

        public static void ApiSetOperator(global::LcOpBoolLineItem* line, global::LcOpBoolEval.OpType op)
        {
            BoolLineItemRecord record = Of(line);
            record.Operator = (int)op;
            record.HasOperator = true;
        }

        public static global::LcOpBoolEval.OpType ApiGetOperator(global::LcOpBoolLineItem* line) { return (global::LcOpBoolEval.OpType)Of(line).Operator; }

        public static void ApiClearOperator(global::LcOpBoolLineItem* line)
        {
            BoolLineItemRecord record = Of(line);
            record.Operator = 0;
            record.HasOperator = false;
        }
    }

    public static unsafe class LcOpBoolLineItemSet
    {
        private static BoolLineItemSetRecord Of(global::LcOpBoolLineItemSet* set) { return NativeRecordStore<BoolLineItemSetRecord>.Of(set); }

        internal static void Release(global::LcOpBoolLineItemSet* set, uint count)
        {
            BoolLineItemSetRecord record = Of(set);
            record.References = record.References > count ? record.References - count : 0;
            if (record.References != 0) return;
            foreach (IntPtr line in record.Items) LcOpBoolLineItem.Release((global::LcOpBoolLineItem*)line, 1);
            NativeRecordStore<BoolLineItemSetRecord>.Free(set);
        }

        public static int ApiSize(global::LcOpBoolLineItemSet* set) { return Of(set).Items.Count; }

        public static global::LcOpBoolLineItem* ApiGetItem(global::LcOpBoolLineItemSet* set, int index) { return (global::LcOpBoolLineItem*)Of(set).Items[index]; }

        /// <summary>Adds a copy of the line, which the set owns.</summary>
        public static void ApiAdd(global::LcOpBoolLineItemSet* set, global::LcOpBoolLineItem* line)
        {
            if (line == null) return;
            Of(set).Items.Add((IntPtr)LcOpBoolLineItem.ApiClone(line));
        }
    }

    /// <summary>Frees a wrapper's weak reference, as the other weak-reference handles are freed.</summary>
    public static unsafe class LcUWeakRefCountDispose_LcUWeakReferenceHandle
    {
        public static void UWeakReferenceHandleKiller(global::LcUWeakReferenceHandle* handle) { global::ApiImpl.LcUWeakReferenceHandle_delete(handle); }
    }

    public static unsafe class LcOpBoolASTNodePtrDisposeHelper
    {
        public static void DisposeWrapper(global::NativeASTNodePtr* pointer) { pointer->ApiRelease(1U); }
    }

    public static unsafe class LcOpBoolLineItemDisposeHelper
    {
        public static void DisposeWrapper(global::LcOpBoolLineItem* line) { LcOpBoolLineItem.Release(line, 1U); }
    }

    public static unsafe class LcOpBoolLineItemSetDisposeHelper
    {
        public static void DisposeWrapper(global::LcOpBoolLineItemSet* set) { LcOpBoolLineItemSet.Release(set, 1U); }
    }
}
