// Part of the native-layer stand-in: the record that the stand-in keeps for each block of heap
// memory that stands for a native object (a rule, a clash test, a timeliner selection, a data
// source), made on first use.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class NativeRecordStore<T> where T : class, new()
{
    private static readonly Dictionary<IntPtr, T> s_records = new Dictionary<IntPtr, T>();

    /// <summary>A new block of heap memory that stands for a native object with this record.</summary>
    internal static void* New(T record)
    {
        IntPtr block = Marshal.AllocHGlobal(IntPtr.Size);
        lock (s_records) s_records[block] = record;
        return (void*)block;
    }

    internal static T Of(void* block)
    {
        lock (s_records)
        {
            T record;
            if (!s_records.TryGetValue((IntPtr)block, out record))
            {
                record = new T();
                s_records[(IntPtr)block] = record;
            }
            return record;
        }
    }

    internal static void Free(void* block)
    {
        lock (s_records) s_records.Remove((IntPtr)block);
        Marshal.FreeHGlobal((IntPtr)block);
    }
}
