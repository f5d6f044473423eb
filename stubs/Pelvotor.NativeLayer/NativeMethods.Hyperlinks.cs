// Stands in for the host's web link definitions (LcOaURLDef) and link lists (LcOaURLDefList) behind
// part 166's Hyperlink and HyperlinkCollection. Kept for real: a link is a 48-byte record whose
// first two words point at its name and its address (wide texts of its own); a list is a vector
// whose first two words are the start and the end of its item pointers, and it keeps a copy of
// each link it is given, as the wrappers expect.
using System;
using System.Runtime.InteropServices;

public static unsafe partial class NativeFunctions
{
    /// <summary>The destructor a failed copy construction hands to the unwind helper.</summary>
    public unsafe delegate void URLDefDestructor(LcOaURLDef* block);

    private static char* CopyText(char* text)
    {
        if (text == null) return null;
        return (char*)Marshal.StringToHGlobalUni(new string(text));
    }

    private static bool TextEquals(char* a, char* b)
    {
        return (a == null ? null : new string(a)) == (b == null ? null : new string(b));
    }

    /// <summary>Raw zeroed storage for a record of the given size.</summary>
    public static LcOaURLDef* OverloadedNew(int size, bool a1)
    {
        byte* block = (byte*)Marshal.AllocHGlobal(size);
        for (int i = 0; i < size; i++) block[i] = 0;
        return (LcOaURLDef*)block;
    }

    public static LcOaURLDef* Hyperlink_CopyConstruct(LcOaURLDef* at, LcOaURLDef* from)
    {
        ((char**)at)[0] = CopyText(((char**)from)[0]);
        ((char**)at)[1] = CopyText(((char**)from)[1]);
        return at;
    }

    /// <summary>Frees storage whose construction failed.</summary>
    public static void Hyperlink_Delete(LcOaURLDef* block) { Marshal.FreeHGlobal((IntPtr)block); }

    public static void ___CxxCallUnwindDelDtor(URLDefDestructor destructor, LcOaURLDef* block) { destructor(block); }

    public static void Hyperlink_RAW_Destroy(LcOaURLDef* link)
    {
        if (link == null) return;
        Marshal.FreeHGlobal((IntPtr)((char**)link)[0]);
        Marshal.FreeHGlobal((IntPtr)((char**)link)[1]);
        Marshal.FreeHGlobal((IntPtr)link);
    }

    /// <summary>A link has one owner, so dropping its reference destroys it.</summary>
    public static void Hyperlink_UNREF(LcOaURLDef* link, uint flags) { Hyperlink_RAW_Destroy(link); }

    /// <summary>Two links are equal when their names and their addresses are.</summary>
    public static bool Hyperlink_Equals(LcOaURLDef* a, LcOaURLDef* b)
    {
        return TextEquals(((char**)a)[0], ((char**)b)[0]) && TextEquals(((char**)a)[1], ((char**)b)[1]);
    }

    private static LcOaURLDef* CopyLink(LcOaURLDef* link)
    {
        return Hyperlink_CopyConstruct(OverloadedNew(8 * 6, false), link);
    }

    private static int Count(void* list) { long* v = (long*)list; return (int)((v[1] - v[0]) / sizeof(void*)); }

    private static int IndexAt(void* list, long position) { return (int)((position - *(long*)list) / sizeof(void*)); }

    /// <summary>Makes room for one pointer at the index and stores the link there.</summary>
    private static void InsertPointer(void* list, int index, LcOaURLDef* link)
    {
        long* v = (long*)list;
        int count = Count(list);
        LcOaURLDef** items = (LcOaURLDef**)Marshal.AllocHGlobal((count + 1) * sizeof(void*));
        for (int i = 0; i < index; i++) items[i] = ((LcOaURLDef**)v[0])[i];
        items[index] = link;
        for (int i = index; i < count; i++) items[i + 1] = ((LcOaURLDef**)v[0])[i];
        if (v[0] != 0) Marshal.FreeHGlobal((IntPtr)v[0]);
        v[0] = (long)items;
        v[1] = v[2] = (long)(items + count + 1);
    }

    public static void HyperlinkCollection_append(oa* list, LcOaURLDef* link) { InsertPointer(list, Count(list), CopyLink(link)); }

    public static void HyperlinkCollection_insertAt(oa* list, long position, LcOaURLDef* link) { InsertPointer(list, IndexAt(list, position), CopyLink(link)); }

    /// <summary>Replaces the link at the position with a copy of the given one.</summary>
    public static void HyperlinkCollection_at(oa* list, long position, LcOaURLDef* link)
    {
        LcOaURLDef** slot = (LcOaURLDef**)position;
        LcOaURLDef* copy = CopyLink(link);
        Hyperlink_RAW_Destroy(*slot);
        *slot = copy;
    }

    public static void HyperlinkCollection_removeAt(LcOaURLDefList* list, int index)
    {
        long* v = (long*)list;
        LcOaURLDef** items = (LcOaURLDef**)v[0];
        Hyperlink_RAW_Destroy(items[index]);
        int count = Count(list);
        for (int i = index; i < count - 1; i++) items[i] = items[i + 1];
        v[1] -= sizeof(void*);
    }

    /// <summary>The index of the first link equal to the given one, or -1.</summary>
    public static int HyperlinkCollection_indexOf(oa* list, LcOaURLDef* link)
    {
        int count = Count(list);
        for (int i = 0; i < count; i++)
        {
            if (Hyperlink_Equals(((LcOaURLDef**)((long*)list)[0])[i], link)) return i;
        }
        return -1;
    }

    public static void HyperlinkCollection_clear(oa* list)
    {
        long* v = (long*)list;
        int count = Count(list);
        for (int i = 0; i < count; i++) Hyperlink_RAW_Destroy(((LcOaURLDef**)v[0])[i]);
        v[1] = v[0];
    }

    public static void HyperlinkCollection_RAW_Destroy(LcOaURLDefList* list)
    {
        if (list == null) return;
        HyperlinkCollection_clear((oa*)list);
        long* v = (long*)list;
        if (v[0] != 0) Marshal.FreeHGlobal((IntPtr)v[0]);
        Marshal.FreeHGlobal((IntPtr)list);
    }

    public static void HyperlinkCollection_UNREF(LcOaURLDefList* list, uint flags) { HyperlinkCollection_RAW_Destroy(list); }
}

public static unsafe partial class NativeMethods
{
    /// <summary>A new link that keeps its own copies of the name and the address.</summary>
    public static LcOaURLDef* URLDefNew(char* name, char* address)
    {
        LcOaURLDef* link = NativeFunctions.OverloadedNew(8 * 6, false);
        ((char**)link)[0] = (char*)Marshal.StringToHGlobalUni(new string(name));
        ((char**)link)[1] = (char*)Marshal.StringToHGlobalUni(new string(address));
        return link;
    }

    public static char* URLDefGetURL(LcOaURLDef* link) { return ((char**)link)[1]; }

    private static LcOaURLDefList* s_emptyHyperlinks;

    /// <summary>The hyperlinks-override element's shared list with no links.</summary>
    public static LcOaURLDefList* GetHyperlinksOverrideElementEmptyList()
    {
        if (s_emptyHyperlinks == null) s_emptyHyperlinks = (LcOaURLDefList*)Module1.sse(3 * 8, false).ToPointer();
        return s_emptyHyperlinks;
    }
}
