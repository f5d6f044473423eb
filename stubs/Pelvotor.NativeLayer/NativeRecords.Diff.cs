// Stands in for the host's model-comparison records and functions (LcOpDiff and its results,
// details, infos and property-category infos) behind part 166's diff wrappers. The records are
// laid out as those wrappers read them: each first field is the one the wrappers read at offset 0.
// The host's comparison cannot be had: a diff keeps the options set on it (by its address), runs
// nothing and hands out no results or details.
using System;
using System.Collections.Generic;

public unsafe partial struct LcOpDiffResult
{
    public LcOpSelection Matched;
    public LcOpSelection Unmatched;
    public LcOpSelection Differences;
    public LcOpSelection UnmatchedComplete;
}

public unsafe partial struct LcOpDiffDetail
{
    public long Path1;
    public long Path2;
    public void* Infos;
}

public unsafe partial struct LcOpDiffInfo
{
    public int Type;
    public char* Description;
    public char* Detail;
    public LcOpDiffInfoGeometry* Geometry;
    public void* PropertyCategories;
}

public unsafe partial struct LcOpDiffInfoGeometry
{
    public LcLTransform3f Transform1;
    public LcLTransform3f Transform2;
}

public unsafe partial struct LcOpPropertyCategoryInfo
{
    public char* Name;
    public int Type;
    public PropertyInfoVectorNative Properties;
}

public unsafe partial struct LcOpPropertyInfo
{
    public void* Name;
    public int Type;
    public LcUData Value1;
    public LcUData Value2;
}

public static unsafe partial class NativeMethods
{
    private static readonly Dictionary<IntPtr, Dictionary<int, int>> s_diffOptions = new Dictionary<IntPtr, Dictionary<int, int>>();

    public static int DiffGetOption(LcOpDiff* diff, int option)
    {
        lock (s_diffOptions)
        {
            Dictionary<int, int> options;
            int value;
            return s_diffOptions.TryGetValue((IntPtr)diff, out options) && options.TryGetValue(option, out value) ? value : 0;
        }
    }

    public static void DiffSetOption(LcOpDiff* diff, int option, int value)
    {
        lock (s_diffOptions)
        {
            Dictionary<int, int> options;
            if (!s_diffOptions.TryGetValue((IntPtr)diff, out options))
            {
                options = new Dictionary<int, int>();
                s_diffOptions[(IntPtr)diff] = options;
            }
            options[option] = value;
        }
    }

    public static void DiffForget(LcOpDiff* diff)
    {
        lock (s_diffOptions) s_diffOptions.Remove((IntPtr)diff);
    }

    public static LcOpDiffResult* DiffGetResult(LcOpDiff* diff, int side) { return default; }
    public static void* DiffGetDetails(LcOpDiff* diff) { return default; }
}

public static unsafe partial class OpDiff
{
    public static void wdelete(LcOpDiff* diff) { NativeMethods.DiffForget(diff); }
}

// The native vector of element item paths and the option-set reference pointer that part 166's
// LcOpElementItemPathVector and LcOpOptionSetRefPtr wrap: opaque records.
public unsafe partial struct NativeElementItemPathVector { }
public unsafe partial struct NativeOptionSetRefPtr { }

// Their release functions and the option set's element-item-path setter: the stand-in's records
// own nothing and an option set keeps no path.
public static unsafe partial class __Internal
{
    public static void QueueDeleteElementItemPathVector(NativeElementItemPathVector* vector) { }
    public static void DeleteElementItemPathVector(NativeElementItemPathVector* vector, uint flags) { }
    public static void QueueDeleteOptionSetRefPtr(NativeOptionSetRefPtr* pointer) { }
    public static void DeleteOptionSetRefPtr(NativeOptionSetRefPtr* pointer, uint flags) { }
    public static void OptionSetSetElementItemPath(LcOpOptionSet* optionSet, int index, void* path) { }
}
