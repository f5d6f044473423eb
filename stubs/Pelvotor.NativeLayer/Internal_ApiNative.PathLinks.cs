// Part of the native-layer stand-in: the path-link sets and vectors behind part 166's
// LcOaPathLinkSet and LcOaPathLinkVector wrappers. A set keeps the links added to it, one by one or
// from a vector (a vector made here holds none: no model is loaded, so it has no path links), and
// clearing or freeing it drops them.
using System;
using System.Collections.Generic;

// The native record of the path-link vector, under the name its wrapper gives it.
public unsafe partial struct Logical
{
}

internal sealed class PathLinkRecord
{
    public readonly HashSet<IntPtr> Links = new HashSet<IntPtr>();
}

public static unsafe partial class Internal_ApiNative
{
    public static partial class NativeCalls
    {
        public static void DeletePathLinkSet(LcOaPathLinkSet* set) { NativeRecordStore<PathLinkRecord>.Free(set); }

        public static void DestroyPathLinkSet(LcOaPathLinkSet* set, uint flags) { NativeRecordStore<PathLinkRecord>.Free(set); }

        public static byte PathLinkSetContains(LcOaPathLinkSet* set, LcOaPathLink* link) { return (byte)(NativeRecordStore<PathLinkRecord>.Of(set).Links.Contains((IntPtr)link) ? 1 : 0); }

        public static void PathLinkSetClear(LcOaPathLinkSet* set) { NativeRecordStore<PathLinkRecord>.Of(set).Links.Clear(); }

        public static void PathLinkSetAdd(LcOaPathLinkSet* set, LcOaPathLinkVector* links)
        {
            if (links == null) return;
            NativeRecordStore<PathLinkRecord>.Of(set).Links.UnionWith(NativeRecordStore<PathLinkRecord>.Of(links).Links);
        }
    }
}

public static unsafe partial class NativeFunctions
{
    /// <summary>Queues the release of a path-link vector: freed here at once.</summary>
    public static void tcr(Logical* vector) { NativeRecordStore<PathLinkRecord>.Free(vector); }

    /// <summary>Deletes a path-link vector.</summary>
    public static void tcq(Logical* vector, int flags) { NativeRecordStore<PathLinkRecord>.Free(vector); }
}

// The path-link fragment iterator (LcOaPathLinkImplicitFragPathIt) as its wrapper names it: the
// native records and functions under a `Global` class. The iterator's first word is its position,
// the fragment it stands on (zero: none). No model is loaded here, so an iterator has no fragments:
// stepping ends it.
public static unsafe class Global
{
    public struct LcOaPathLinkImplicitFragPathIt
    {
        public long Position;
    }

    public struct LcUWeakReferenceHandle
    {
    }

    /// <summary>Queues the release of an iterator: freed here at once.</summary>
    public static void tdk(LcOaPathLinkImplicitFragPathIt* iterator) { System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)iterator); }

    public static void delete(LcOaPathLinkImplicitFragPathIt* iterator, int size) { System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)iterator); }

    public static void ssz(LcUWeakReferenceHandle* weakRef) { }

    /// <summary>Steps to the next fragment: there is none.</summary>
    public static void tdi(LcOaPathLinkImplicitFragPathIt* iterator) { iterator->Position = 0; }

    /// <summary>The geometry of the fragment at a position: the fragment itself.</summary>
    public static void* tdj(long position) { return (void*)position; }
}
