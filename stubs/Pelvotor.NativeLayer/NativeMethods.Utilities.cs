// Stands in for the host's utility records behind part 166's LcU* wrappers: the name reference
// slot (hw, a word that points at a counted name), the registry roots, the resource sections and
// the records that the wrappers delete. Kept for real: releasing a slot drops its name's count and
// empties it; the install root is the running program's folder and the user root the user's
// application-data folder; a resource section steps through the search folders in their order.
using System;
using System.Runtime.InteropServices;

public enum EReleaseFlags
{
    eFLUSH = 1,
}

public unsafe partial struct hw
{
    /// <summary>Drops the count of the name the slot points at, and empties the slot.</summary>
    public void Release(EReleaseFlags flags)
    {
        fixed (hw* self = &this)
        {
            LcUName** slot = (LcUName**)self;
            ApiImpl.ApiDecRef(*slot);
            *slot = null;
        }
    }
}

public unsafe partial struct LcUConstWCharPtrVector
{
    public static void InternalDelete(LcUConstWCharPtrVector* vector) { NativeMethods.Free3(vector); }

    public static void global__op_delete(LcUConstWCharPtrVector* vector, int flags) { NativeMethods.Free3(vector); }
}

public unsafe partial struct LcUMessageCenter
{
    public static void InternalDelete(LcUMessageCenter* center) { NativeMethods.Free3(center); }

    public static void global__op_delete(void* center, int flags) { NativeMethods.Free3(center); }
}

internal sealed class ResourceSectionRecord
{
    internal int Dir;
}

public static unsafe partial class ApiImpl
{
    public static void ApiDecRef(LcUFileURL* url) { ApiDecRef((LcUName*)url); }
    public static void ApiDecRef(LcURegistry* registry) { ApiDecRef((LcUName*)registry); }
    public static void ApiDecRef(LcUResourceSectionHandle* section) { ApiDecRef((LcUName*)section); }
}

public static unsafe partial class NativeFunctions
{
    /// <summary>Releases the slot's name and frees the slot.</summary>
    public static void LcUDestroy(hw* slot)
    {
        if (slot == null) return;
        slot->Release(EReleaseFlags.eFLUSH);
        NativeMethods.Free3(slot);
    }

    public static void SetToNullAndDelete(LcURegistry* registry) { NativeMethods.Free3(registry); }

    public static void SetToNullAndDelete(LcUResourceSectionHandle* section) { NativeRecordStore<ResourceSectionRecord>.Free(section); }

    public static char* LcURegistry_ApiWrapperHandle_GetInstallRoot() { return (char*)Marshal.StringToHGlobalUni(AppDomain.CurrentDomain.BaseDirectory); }

    public static char* LcURegistry_ApiWrapperHandle_GetUserRoot() { return (char*)Marshal.StringToHGlobalUni(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)); }

    /// <summary>The number of search folders, the managed eNUM_DIRS.</summary>
    private const int SearchDirCount = 9;

    public static bool LcUResourceSection_ApiWrapperHandle_IsValid(LcUResourceSectionHandle* section) { return NativeRecordStore<ResourceSectionRecord>.Of(section).Dir < SearchDirCount; }

    public static LcUResource.SearchDir LcUResourceSection_ApiWrapperHandle_GetCurrentSearchDir(LcUResourceSectionHandle* section) { return (LcUResource.SearchDir)NativeRecordStore<ResourceSectionRecord>.Of(section).Dir; }

    public static void LcUResourceSection_ApiWrapperHandle_Next(LcUResourceSectionHandle* section) { NativeRecordStore<ResourceSectionRecord>.Of(section).Dir++; }
}

/// <summary>
/// The clipboard formats the host registers for dragging and copying its objects, named after the
/// native classes that hold them, and the origin of a text's extents: no text is laid out here,
/// so it sits at the origin.
/// </summary>
public static unsafe partial class NativeMethods
{
    private static char* s_dragDropFormat, s_dataObjectFormat;

    public static char* DragDropBuiltinFormatString() { return s_dragDropFormat != null ? s_dragDropFormat : (s_dragDropFormat = (char*)Marshal.StringToHGlobalUni("LcOmWin32DragDropBuiltin")); }
    public static char* DataObjectBuiltInFormatString() { return s_dataObjectFormat != null ? s_dataObjectFormat : (s_dataObjectFormat = (char*)Marshal.StringToHGlobalUni("LcOmWin32DataObject")); }
    public static LcLPos2f* TextExtentsGetOrigin(LcOglTextExtents* extents) { return Pos2fNew(0, 0); }
}

// A message-center handler written in managed code: the host's handler that would call it back
// when a message is posted.
internal sealed class MessageCenterHandlerRecord
{
}

public static unsafe partial class NativeMethods
{
    public static LcUMessageCenterHandler* MessageCenterHandlerNew() { return (LcUMessageCenterHandler*)NativeRecordStore<MessageCenterHandlerRecord>.New(new MessageCenterHandlerRecord()); }
}
