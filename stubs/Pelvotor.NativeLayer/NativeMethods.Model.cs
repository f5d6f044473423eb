// Stands in for the host's loaded-model record (LcOpModel) behind part 166's LcOpModel wrapper, and
// the wide-string callback through which the wrapper copies the model's texts out. Kept for real: a
// model keeps its logical and physical file names, its display name, the orientation set on it
// and its transform (the identity until the host moves it); the callback keeps its own copy of a
// text, made and freed through the allocator it is given. The host's loading of a model cannot be
// had: no model is loaded here, so a model's names are those set on its record.
using System;
using System.Runtime.InteropServices;

internal sealed unsafe class ModelRecord
{
    internal string LogicalFilename = string.Empty;
    internal string PhysicalFilename = string.Empty;
    internal string DisplayName = string.Empty;
    internal char* Logical, Physical, Display;
    internal double[] Up, North, Front;
    internal LcLTransform3f* Transform;
}

public static unsafe partial class Globals
{
    private static ModelRecord ModelOf(LcOpModel* model) { return NativeRecordStore<ModelRecord>.Of(model); }

    private static char* Text(ref char* cache, string text)
    {
        if (cache == null) cache = (char*)Marshal.StringToHGlobalUni(text);
        return cache;
    }

    /// <summary>The model's logical file name.</summary>
    public static char* tlw(LcOpModel* model) { var r = ModelOf(model); return Text(ref r.Logical, r.LogicalFilename); }

    /// <summary>The model's physical file name.</summary>
    public static char* tlv(LcOpModel* model) { var r = ModelOf(model); return Text(ref r.Physical, r.PhysicalFilename); }

    /// <summary>The model's display name.</summary>
    public static char* tlu(LcOpModel* model) { var r = ModelOf(model); return Text(ref r.Display, r.DisplayName); }

    /// <summary>Sets the model's up, north and front directions.</summary>
    public static void pbg(LcOpModel* model, LcLVec3f* up, LcLVec3f* north, LcLVec3f* front)
    {
        var r = ModelOf(model);
        r.Up = Read3(up);
        r.North = Read3(north);
        r.Front = Read3(front);
    }

    private static double[] Read3(LcLVec3f* v) { double* d = (double*)v; return new[] { d[0], d[1], d[2] }; }
}

public static unsafe partial class NativeMethods
{
    /// <summary>The model's transform: after its type flags, a 4x4 matrix row by row.</summary>
    public static LcLTransform3f* ModelGetTransform(LcOpModel* model)
    {
        var r = NativeRecordStore<ModelRecord>.Of(model);
        if (r.Transform == null)
        {
            byte* block = (byte*)Marshal.AllocHGlobal(8 + 16 * sizeof(double));
            *(long*)block = 0;
            double* m = (double*)(block + 8);
            for (int i = 0; i < 16; i++) m[i] = i % 5 == 0 ? 1.0 : 0.0;
            r.Transform = (LcLTransform3f*)block;
        }
        return r.Transform;
    }
}

public static unsafe partial class __AllocHelper
{
    /// <summary>Allocates the given number of bytes for a text copied out of the host.</summary>
    public static readonly Func<int, IntPtr> __Alloc = size => Marshal.AllocHGlobal(size);
}

public static unsafe partial class __DeleteHelper
{
    public static readonly Action<IntPtr> __Delete = block => Marshal.FreeHGlobal(block);
}

/// <summary>
/// Receives a wide text copied out of the host: CPtr is a slot that holds the copy, made through the
/// allocator and freed through the deleter when the callback is disposed.
/// </summary>
public sealed unsafe class SWIGTYPE_p_wchar_t_CallBack : IDisposable
{
    private readonly Func<int, IntPtr> m_alloc;
    private readonly Action<IntPtr> m_delete;
    private IntPtr m_slot;

    public SWIGTYPE_p_wchar_t_CallBack(Func<int, IntPtr> alloc, Action<IntPtr> delete)
    {
        m_alloc = alloc;
        m_delete = delete;
        m_slot = Marshal.AllocHGlobal(IntPtr.Size);
        *(IntPtr*)m_slot = IntPtr.Zero;
        lock (s_callbacks) s_callbacks[m_slot] = this;
    }

    private static readonly System.Collections.Generic.Dictionary<IntPtr, SWIGTYPE_p_wchar_t_CallBack> s_callbacks = new System.Collections.Generic.Dictionary<IntPtr, SWIGTYPE_p_wchar_t_CallBack>();

    internal static SWIGTYPE_p_wchar_t_CallBack Of(IntPtr slot)
    {
        lock (s_callbacks) return s_callbacks[slot];
    }

    public IntPtr CPtr { get { return m_slot; } }

    internal void Set(char* text)
    {
        Free();
        if (text == null) return;
        int length = new string(text).Length;
        IntPtr copy = m_alloc((length + 1) * sizeof(char));
        for (int i = 0; i <= length; i++) ((char*)copy)[i] = text[i];
        *(IntPtr*)m_slot = copy;
    }

    private void Free()
    {
        IntPtr copy = *(IntPtr*)m_slot;
        if (copy != IntPtr.Zero) m_delete(copy);
        *(IntPtr*)m_slot = IntPtr.Zero;
    }

    public void Dispose()
    {
        if (m_slot == IntPtr.Zero) return;
        Free();
        lock (s_callbacks) s_callbacks.Remove(m_slot);
        Marshal.FreeHGlobal(m_slot);
        m_slot = IntPtr.Zero;
    }
}

public static unsafe partial class LcstringHelper
{
    /// <summary>Copies the host's text into the slot of the callback that owns it.</summary>
    public static void LcwstringCopyOut(char* text, IntPtr slot)
    {
        SWIGTYPE_p_wchar_t_CallBack.Of(slot).Set(text);
    }

    /// <summary>A managed copy of the text in the callback's slot; empty when there is none.</summary>
    public static string Lcwstring2stringCopy(IntPtr slot)
    {
        IntPtr text = *(IntPtr*)slot;
        return text == IntPtr.Zero ? string.Empty : new string((char*)text);
    }
}
