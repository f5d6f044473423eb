/*
 * Static helpers that work on raw native memory: they read and write fields through pointer casts
 * at fixed offsets, copy, move or zero 8-byte pointer fields, and hand allocation, vector and
 * string work to short-named native routines such as sse, ssl, mvq and mun. Tagged data objects
 * keep their type tag in their first 4 bytes; the type checks read it, and each InitData overload
 * clears it before its setter runs. Plugin info vectors hold pointers to 240-byte copies made on
 * insert or append. The managed helpers at the end build resource-based messages and post them
 * through Application.PostUserMessage, and they turn exceptions from automation actions into
 * result fields. ReportFileError either shows a message box or throws DocumentFileException, which
 * is one of the exception types RunAutomationAction records.
 */
using System;
using std;
using Gdiplus;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Windows.Forms;

namespace Autodesk.Pelvotor.Internal.ApiImplementation;

internal partial class Module1
{

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool DataHasNameType(LcUData* self)
{
    // The type tag is the first 32-bit field of the object, so the raw int is cast straight to the
    // enum.
    LcUData.Type type = (LcUData.Type)(*(int*)self);
    switch(type)
    {
        // Five tags count as name types: a plain name, sets and regexes in both unordered and
        // ordered form. IsNameType below tests the same five tags on a tag value rather than on an
        // object.
        case LcUData.Type.T_NAME:
        case LcUData.Type.T_SET:
        case LcUData.Type.T_SET_ORDERED:
        case LcUData.Type.T_REGEX:
        case LcUData.Type.T_REGEX_ORDERED:
            return true;
        default:
            return false;
    }
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool IsDataEmpty(LcUData* self)
{
    // A tag of 0 counts as empty, so any object whose first 4 bytes are zero passes this test.
    return *(int*)self == 0;
}

internal unsafe static LcUData* InitData(LcUData* self, long v, LcUData.AsInt64 tag)
{
    *(int*)self = 0;
    // The tag is set to 0 first, so the object is in the state IsDataEmpty reports as empty before
    // vpv writes the value; every InitData overload follows this order and returns self so calls
    // can be chained.
    vpv(self, v);
    return self;
}

internal unsafe static LcUData* InitData(LcUData* self, sbyte* v)
{
    *(int*)self = 0;
    vpw(self, v);
    return self;
}

internal unsafe static LcUData* InitData(LcUData* self, ulong value)
{
    *(int*)self = 0;
    vpx(self, value);
    return self;
}

internal unsafe static LcUData* InitData(LcUData* self, double x, double y)
{
    *(int*)self = 0;
    vpy(self, x, y);
    return self;
}

internal unsafe static LcUData* InitData(LcUData* self, double x, double y, double z)
{
    *(int*)self = 0;
    vpz(self, x, y, z);
    return self;
}

internal unsafe static LcUData* InitData(LcUData* self, LcUName* value)
{
    *(int*)self = 0;
    vqa(self, value);
    return self;
}

[return: MarshalAs(UnmanagedType.U1)]
internal static bool IsNameType(LcUData.Type type)
{
    switch(type)
    {
        case LcUData.Type.T_NAME:
        case LcUData.Type.T_SET:
        case LcUData.Type.T_SET_ORDERED:
        case LcUData.Type.T_REGEX:
        case LcUData.Type.T_REGEX_ORDERED:
            return true;
        default:
            return false;
    }
}

internal unsafe static LcUData.Type GetDataType(LcUData* self)
{
    return (LcUData.Type)(*(int*)self);
}

internal unsafe static void SwapIterators(hs* self, hs* _Right)
{
}

internal unsafe static long IteratorDistance(hs* self, hs* _Right)
{
    // The subtraction is done before the shift, so this is the byte gap between the two stored
    // addresses divided by 8. For example, 0x1040 and 0x1000 give 64 >> 3 = 8, and swapping the
    // arguments gives -8.
    return *(long*)self - *(long*)_Right >> 3;
}

internal unsafe static void VerifyIteratorRange(hs* _First, hs* _Last)
{
}

internal unsafe static hw* IteratorUnwrap(hs* _It)
{
    return *(hw**)_It;
}

internal unsafe static hw* ForwardElement(hw* _Ptr)
{
    return _Ptr;
}

internal unsafe static hw* IteratorCurrent(hs* self)
{
    return *(hw**)self;
}

internal unsafe static hw* IteratorGet(hs* _It)
{
    return *(hw**)_It;
}

internal unsafe static hw* ForwardElementAlt(hw* _Ptr)
{
    return _Ptr;
}

internal unsafe static void IteratorAssign(hs* self, hw* _It)
{
    *(hw**)self = _It;
}

internal unsafe static hw** ForwardElementPtr(hw** _Arg)
{
    return _Arg;
}

/// <summary>
/// Copies the whole 64-bit address from _UIt into the iterator, replacing its current position.
/// </summary>
internal unsafe static void IteratorSeek(hs* _It, hw** _UIt)
{
    *(long*)_It = *(long*)_UIt;
}

internal unsafe static hm.__l2.hq* InitNameHolder(hm.__l2.hq* self, LcUName* name)
{
    *(LcUName**)self = name;
    return self;
}

internal unsafe static void AdoptIterator(_Iterator_base0* self, void* container)
{
}

internal unsafe static hs* InitIterator(hs* self, hw* _Parg, _Container_base0* _Pvector)
{
    *(hw**)self = _Parg;
    return self;
}

internal unsafe static su* ForwardSu(su* _Val)
{
    return _Val;
}

internal unsafe static hs* VectorBegin(qn* self, hs* result)
{
    *(long*)result = *(long*)self;
    return result;
}

internal unsafe static hw* VectorAt(qn* self, ulong _Pos)
{
    // Treats the vector's first field as a base address and steps 8 bytes per position, with no
    // bounds check. For example, base 0x2000 and _Pos 3 give 0x2018.
    return (hw*)(*(long*)self + (long)(_Pos * 8uL));
}

internal unsafe static LcUName* GetName(hw* self)
{
    return *(LcUName**)self;
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool TryGetString(sbyte* name, LcUWideStringBuffer* ret_string)
{
    return vsa(name, ret_string);
}

internal unsafe static void AssignPtrVector(sw* self, sw* x)
{
    vsn((LcUVoidPtrVector*)self, (LcUVoidPtrVector*)x);
}

internal unsafe static void* AllocateBlock48(ulong size)
{
    return sse(size, false);
}

internal unsafe static void FreeBlock48(void* p)
{
    // A fixed size of 48 is passed to ssl whatever the block, so only blocks allocated with 48
    // bytes belong here; AllocateBlock48 itself forwards any size to sse.
    ssl(p, 48uL);
}

internal unsafe static int* GetInt32Data(LcUInt32Vector* self)
{
    return *(int**)self;
}

internal unsafe static void* AllocateBlock24(ulong size)
{
    return sse(size, false);
}

internal unsafe static void FreeBlock24(void* p)
{
    // Like FreeBlock48, but with a fixed size of 24.
    ssl(p, 24uL);
}

internal unsafe static void HandleMessage(LcUMessageCenterHandler* self, char* internal_id, char* source, LcUMessageCenter.Category category, char* message, char* extended_message, int flags)
{
}

internal unsafe static char* GetWideChars(hp* self)
{
    return *(char**)self;
}

internal static ulong ForwardLength(ulong _Len)
{
    return _Len;
}

[return: MarshalAs(UnmanagedType.U1)]
internal static bool CheckDisabled()
{
    return false;
}

internal unsafe static lg* InitLg(lg* self)
{
    return self;
}

internal unsafe static void DestroyRange(li* self)
{
}

internal unsafe static void DestroyBuffer(ty._Bxty* self)
{
}

internal unsafe static void DestroyPair(ty* self)
{
}

internal unsafe static void DeallocateString(tz* self)
{
}

internal unsafe static ua* AllocatorOfPair(tz* self)
{
    return (ua*)self;
}

internal unsafe static ua* AllocatorOfString(tx* self)
{
    return (ua*)self;
}

internal unsafe static void DeallocateChars(ua* self, sbyte* _Ptr, ulong _Count)
{
    mun(_Ptr, _Count);
}

internal unsafe static void DeallocateForCapacity(ua* _Al, sbyte* _Old_ptr, ulong _Capacity)
{
    // Frees one byte more than _Capacity, matching AllocateForCapacity, which allocates _Capacity
    // + 1 bytes. For example, a capacity of 15 frees 16 bytes.
    mun(_Old_ptr, _Capacity + 1uL);
}

internal unsafe static void DestroyPointer(sbyte** _Obj)
{
}

internal unsafe static void DestroyWrapper(ty._Bxty* self)
{
}

internal unsafe static void AssignChar(sbyte* _Left, sbyte* _Right)
{
    *_Left = *_Right;
}

internal unsafe static void AssignCharAlt(sbyte* _Left, sbyte* _Right)
{
    *_Left = *_Right;
}

internal unsafe static LcUErrorLogStream* InitErrorLogStream(LcUErrorLogStream* self, sbyte* s)
{
    vtf(s);
    return self;
}

internal static LcUErrorLogStream GetErrorLogStream()
{
    return default(LcUErrorLogStream);
}

internal unsafe static sbyte* CharsOf(sbyte* _Ptr)
{
    return _Ptr;
}

internal unsafe static sbyte* StringBegin(tx* self)
{
    return rsd((ty*)self);
}

internal unsafe static void ThrowError(LcUSysError.Severity severity, char* message)
{
    vtm(severity, 0L, message);
}

internal unsafe static void* AllocateBlock(ulong size)
{
    return sse(size, false);
}

internal unsafe static sbyte* GetComponentName(LcUComponent* self)
{
    return *(sbyte**)self;
}

internal unsafe static LcLBox2f* AsBox(LcOglTextExtents* self)
{
    return (LcLBox2f*)self;
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool PluginInfoEquals(LcRmPluginInfo* self, LcRmPluginInfo* p)
{
    return true;
}

internal unsafe static void SetPluginInfo(LcRmPluginInfoVector* self, int i, LcRmPluginInfo* v)
{
    // Passes the address of slot i, the vector's base pointer plus i entries, so rux works on that
    // slot in place; i is not range-checked.
    rux((ue*)self, *(LcRmPluginInfo***)self + i, v);
}

internal unsafe static void AppendPluginInfo(LcRmPluginInfoVector* self, LcRmPluginInfo* v)
{
    // Appends a newly allocated copy of v, not v itself; see AppendPluginInfoCopy.
    AppendPluginInfoCopy((ue*)self, v);
}

internal unsafe static int FindPluginInfo(LcRmPluginInfoVector* dict, LcRmPluginInfo* v)
{
    return rvc((ue*)dict, v);
}

internal unsafe static void ClearPluginInfos(LcRmPluginInfoVector* self)
{
    ruy((ue*)self);
}

internal unsafe static void* AllocatePluginInfoVector(ulong size)
{
    return sse(size, false);
}

internal unsafe static void FreePluginInfoVector(void* p)
{
    // Frees with a fixed size of 24, the same as FreeBlock24.
    ssl(p, 24uL);
}

[SpecialName]
internal unsafe static LcRmPluginInfoVector* CopyPluginInfoVector(LcRmPluginInfoVector* self, LcRmPluginInfoVector* other)
{
    rvh((ue*)self, (ue*)other);
    return self;
}

internal unsafe static LcRmPluginInfoVector* InitPluginInfoVector(LcRmPluginInfoVector* self, LcRmPluginInfoVector* other)
{
    rvg((ue*)self, (ue*)other);
    return self;
}

internal unsafe static LcRmPluginInfo** InsertPluginInfoCopy(ue* self, LcRmPluginInfo** position, LcRmPluginInfo* x)
{
    LcRmPluginInfo* info;
    // Each stored plugin info is a separate 240-byte block that rug fills as a copy of x.
    LcRmPluginInfo* block = (LcRmPluginInfo*)@new(240uL);
    bool constructed = false;
    try
    {
        // If @new returns null, no copy is made and a null pointer is inserted.
        info = block != null ? rug(block, x) : null;
        // The flag is set only after rug returns. If rug throws, the finally block frees the
        // 240-byte block, so a failed copy does not leave memory allocated.
        constructed = true;
    }
    finally
    {
        if(!constructed)
        {
            delete(block, 240uL);
        }
    }
    // Inserts the new pointer at position and returns what szg returns, cast to a slot pointer.
    return (LcRmPluginInfo**)szg((LcUVoidPtrVector*)self, (void**)position, info);
}

internal unsafe static void AppendPluginInfoCopy(ue* self, LcRmPluginInfo* x)
{
    LcRmPluginInfo* info;
    LcRmPluginInfo* block = (LcRmPluginInfo*)@new(240uL);
    bool constructed = false;
    try
    {
        // Same steps as InsertPluginInfoCopy: a null block gives a null entry, and a throwing copy
        // frees the block in the finally clause.
        info = block != null ? rug(block, x) : null;
        constructed = true;
    }
    finally
    {
        if(!constructed)
        {
            delete(block, 240uL);
        }
    }
    // The copy, not x, is appended, so the caller keeps ownership of x.
    snt((LcUVoidPtrVector*)self, info);
}

internal unsafe static LcRmPluginInfo** PluginInfoAt(ue* self, int n)
{
    // Pointer arithmetic on the vector's base field: n counts 8-byte entries and is not
    // range-checked.
    return *(LcRmPluginInfo***)self + n;
}

internal unsafe static LcRmPluginInfo** PluginInfoBegin(ue* self)
{
    return *(LcRmPluginInfo***)self;
}

internal unsafe static lh* AssignLh(lh* self, lh* _Right)
{
    // The self-assignment check is needed because muu runs on self before rvy reads _Right;
    // without it, muu would act on the very object that rvy then copies from.
    if(self == _Right)
    {
        return self;
    }
    muu(self);
    rvy(self, _Right);
    return self;
}

internal unsafe static lh* ForwardLh(lh* _Val)
{
    return _Val;
}

internal unsafe static void SwapLg(lg* _Left, lg* _Right)
{
}

internal unsafe static void ReservePluginInfos(ue* self, int n)
{
    szh((LcUVoidPtrVector*)self, n);
}

internal unsafe static LcRmPluginInfo** PluginInfoData(ue* self)
{
    return *(LcRmPluginInfo***)self;
}

internal unsafe static lg* ForwardLg(lg* _Arg)
{
    return _Arg;
}

internal unsafe static li* ForwardLi(li* _Val)
{
    return _Val;
}

internal unsafe static void SwapLh(lh* self, lh* _Right)
{
}

internal unsafe static char** ConstructCharPtr(char** _Location, char** _Source)
{
    *(long*)_Location = *(long*)_Source;
    return _Location;
}

internal unsafe static char** ForwardCharPtr(char** _Arg)
{
    return _Arg;
}

internal unsafe static void CopyCharPtr(char** _Obj, char** _Right)
{
    *(long*)_Obj = *(long*)_Right;
}

internal unsafe static LcLBaseVec4f* InitVec4(LcLBaseVec4f* self)
{
    return self;
}

internal unsafe static void DestroyVec4(LcLBaseVec4f* self)
{
}

internal unsafe static void* @new(ulong size, void* _Where, fj.__clr_placement_new_t placement)
{
    // Placement form: returns the caller's address unchanged and allocates nothing.
    return _Where;
}

internal unsafe static void delete(void* block, void* where, fj.__clr_placement_new_t placement)
{
}

internal unsafe static void DestroyExceptionPtr(exception_ptr* self)
{
    __ExceptionPtrDestroy(self);
}

[SpecialName]
internal unsafe static uy* CopyUy(uy* self, uy* other)
{
    return self;
}

internal unsafe static _Iterator_base12* CopyIteratorBase(_Iterator_base12* self, _Iterator_base12* _Right)
{
    *(long*)self = *(long*)_Right;
    return self;
}

internal static void _Check_memory_order(uint _Order)
{
}

internal static void CheckHResult(int hr)
{
    // A negative HRESULT means failure; zero and positive success codes return silently.
    if(hr < 0)
    {
        _com_issue_error(hr);
    }
}

[SpecialName]
internal unsafe static _variant_t* CopyVariant(_variant_t* self, _variant_t* varSrc)
{
    // VariantInit sets self to an empty variant before VariantCopy, which clears the destination
    // first; a failing copy is raised through _com_issue_error.
    VariantInit((tagVARIANT*)self);
    int hr = VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc);
    if(hr < 0)
    {
        _com_issue_error(hr);
    }
    return self;
}

[SpecialName]
internal unsafe static LcUFastArena* CopyArena(LcUFastArena* self, LcUFastArena* other)
{
    return self;
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool StringEquals(LcUString* self, LcUString* s)
{
    // Passes the first 64-bit field of each string to vyo, so equality is decided from those
    // fields.
    return vyo(*(long*)self, *(long*)s);
}

[SpecialName]
internal unsafe static LcUAnonWeakReference* CopyWeakReference(LcUAnonWeakReference* self, LcUAnonWeakReference* x)
{
    vyy((LcUBaseWeakReference*)self, (LcUBaseWeakReference*)x);
    return self;
}

[SpecialName]
internal unsafe static LcUAutoCriticalSection* CopyAutoCriticalSection(LcUAutoCriticalSection* self, LcUAutoCriticalSection* other)
{
    *(long*)self = *(long*)other;
    return self;
}

[SpecialName]
internal unsafe static LcUCondition* CopyCondition(LcUCondition* self, LcUCondition* other)
{
    wac((LcUSysCondition*)self);
    return self;
}

[SpecialName]
internal unsafe static LcUSemaphore* CopySemaphore(LcUSemaphore* self, LcUSemaphore* other)
{
    vzf((LcUSysSemaphore*)self);
    return self;
}

[SpecialName]
internal unsafe static nw.stop_token* CopyStopToken(nw.stop_token* self, nw.stop_token* _Other)
{
    // Both tokens share the same state pointer afterwards.
    nw.details._Stop_state* state = *(nw.details._Stop_state**)_Other;
    *(nw.details._Stop_state**)self = state;
    if(state != null)
    {
        // For a shared state, vyn is called with 1 and relaxed memory order; a token with a null
        // state is copied without this call.
        vyn((zh*)state, 1u, memory_order.memory_order_relaxed);
    }
    return self;
}

[SpecialName]
internal unsafe static LcUStreamBlockStore* CopyBlockStore(LcUStreamBlockStore* self, LcUStreamBlockStore* store)
{
    wad(self, store);
    return self;
}

[SpecialName]
internal unsafe static LcUVoidPtrDictIt* CopyDictIterator(LcUVoidPtrDictIt* self, LcUVoidPtrDictIt* it)
{
    *(long*)self = vzi(it);
    return self;
}

[SpecialName]
internal unsafe static LcUWideStrVoidPtrDictIt* MoveWideDictIterator(LcUWideStrVoidPtrDictIt* self, LcUWideStrVoidPtrDictIt* it)
{
    *(long*)self = *(long*)it;
    *(long*)it = 0L;
    return self;
}

[SpecialName]
internal unsafe static LcUTimeOut* CopyTimeOut(LcUTimeOut* self, LcUTimeOut* other)
{
    return self;
}

internal unsafe static LcLUnitVec2f* InitUnitVec2(LcLUnitVec2f* self)
{
    return self;
}

internal unsafe static void DestroyUnitVec2(LcLUnitVec2f* self)
{
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool PositionsEqual(LcLPos2f* v1, LcLPos2f* v2)
{
    // The 2D positions are compared by reinterpreting them as vectors and calling qjc; the 3D
    // overload below does the same with 3D vectors.
    return qjc((LcLVec2f*)v1, (LcLVec2f*)v2);
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool PositionsEqual(LcLPos3f* v1, LcLPos3f* v2)
{
    return qjc((LcLVec3f*)v1, (LcLVec3f*)v2);
}

internal unsafe static LcLMatrix2f* InitMatrix2(LcLMatrix2f* self)
{
    return self;
}

[SpecialName]
internal unsafe static LcLMatrix2f* InitMatrix2(LcLMatrix2f* self, LcLMatrix2f* m)
{
    // Copy construction and AssignMatrix2 both use rza to move the matrix data, so they give the
    // same result.
    rza(self, m);
    return self;
}

internal unsafe static LcLMatrix2f* AssignMatrix2(LcLMatrix2f* self, LcLMatrix2f* r)
{
    rza(self, r);
    return self;
}

[SpecialName]
internal unsafe static LcNvDriverTable* CopyDriverTable(LcNvDriverTable* self, LcNvDriverTable* other)
{
    return self;
}

[SpecialName]
internal unsafe static LcOglArray* CopyOglArray(LcOglArray* self, LcOglArray* other)
{
    return self;
}

internal unsafe static LcOglVec2f* InitOglVec2(LcOglVec2f* self)
{
    return self;
}

internal unsafe static void DestroyOglVec2(LcOglVec2f* self)
{
}

internal unsafe static LcOglVec3f* InitOglVec3(LcOglVec3f* self)
{
    return self;
}

internal unsafe static void DestroyOglVec3(LcOglVec3f* self)
{
}

internal unsafe static void FreeBlock16(void* p)
{
    ssl(p, 16uL);
}

internal unsafe static void DestroyConsolidationStates(LcOglOGSConsolidationStates* self)
{
}

internal unsafe static void DestroyNonConsolidationStates(LcOglOGSNonConsolidationStates* self)
{
}

internal unsafe static void FreeBlock16Alt(void* p)
{
    ssl(p, 16uL);
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool AttributesEqual(LcOaPropertyAttribute* self, LcOaPropertyAttribute* s)
{
    return vzq(self, s);
}

internal unsafe static float GetViewerScale(LcOaViewer* viewer)
{
    return 1f;
}

internal unsafe static int GetViewerDpi(LcOaViewer* viewer)
{
    return 96;
}

internal unsafe static void DestroyElementBitmask(LcOpElementBitmask* self)
{
    uln((LcUInt32Vector*)self);
}

internal unsafe static void AddElementRecordRef(LcOpElementRecord* self)
{
    *(int*)self = *(int*)self + 1;
}

[SpecialName]
internal unsafe static LcOpElementRecord* CopyElementRecord(LcOpElementRecord* self, LcOpElementRecord* other)
{
    return self;
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool GetViewerText(LcOpKernelExViewer* viewer, LcUStringBuffer* buffer)
{
    return vzh((LcOpKernelToolViewer*)viewer, buffer);
}

[SpecialName]
internal unsafe static LcOpSavedItemGuidSetIt* CopyGuidSetIterator(LcOpSavedItemGuidSetIt* to, LcOpSavedItemGuidSetIt* from)
{
    *(long*)to = vzs(from);
    return to;
}

[SpecialName]
internal unsafe static LcOpSecurity* CopySecurity(LcOpSecurity* self, LcOpSecurity* other)
{
    return self;
}

internal unsafe static void FreeBlock16Other(void* p)
{
    ssl(p, 16uL);
}

[SpecialName]
internal unsafe static LcOpRedlineList* CopyRedlineList(LcOpRedlineList* self, LcOpRedlineList* other)
{
    qff((ij*)self, (ij*)other);
    return self;
}

internal unsafe static LcOwRenderWndProps* AssignRenderWndProps(LcOwRenderWndProps* self, LcOwRenderWndProps* val)
{
    // Passes a size of 20 for both destination and source to vzz; CopyRenderWndProps does the
    // same.
    vzz(self, 20uL, val, 20uL);
    return self;
}

[SpecialName]
internal unsafe static LcOwRenderWndProps* CopyRenderWndProps(LcOwRenderWndProps* self, LcOwRenderWndProps* val)
{
    vzz(self, 20uL, val, 20uL);
    return self;
}

internal unsafe static void DestroyImageHeader(LcOglImageHeader* self)
{
    vzv((LcOglNode*)self);
}

internal unsafe static void DestroyElementVector(wu* self)
{
    sdr(self);
}

internal unsafe static int* GetPairValue(aak* _Source)
{
    return (int*)_Source;
}

internal unsafe static ua* ForwardAllocator(ua* _Arg)
{
    return _Arg;
}

internal unsafe static void ReserveRedlines(ij* self, int n)
{
    szh((LcUVoidPtrVector*)self, n);
}

internal unsafe static LcOpRedline** RedlineData(ij* self)
{
    return *(LcOpRedline***)self;
}

internal unsafe static hw* MoveElementPtr(hw* self, hw* x)
{
    *(long*)self = *(long*)x;
    *(long*)x = 0L;
    return self;
}

internal unsafe static ua* InitAllocator(ua* self, ua* _Al)
{
    return self;
}

internal unsafe static ua* AllocatorOfStringAlt(tx* self)
{
    return (ua*)self;
}

[SpecialName]
internal unsafe static ua* CopyAllocator(ua* self, ua* other)
{
    return self;
}

[SpecialName]
internal unsafe static qq* CopyQq(qq* self, qq* other)
{
    return self;
}

[SpecialName]
internal unsafe static qp* CopyQp(qp* self, qp* other)
{
    return self;
}

[SpecialName]
internal unsafe static lg* InitLg(lg* self, lg* other)
{
    return self;
}

internal unsafe static sbyte* AllocateForCapacity(ua* _Al, ulong* _Capacity)
{
    *_Capacity = *_Capacity + 1uL;
    void* block = mvq(*_Capacity);
    *_Capacity = *_Capacity - 1uL;
    return (sbyte*)block;
}

internal unsafe static void MovePointer(sbyte** _Obj, sbyte** _From)
{
    *(long*)_Obj = *(long*)_From;
}

internal unsafe static ua* ForwardAllocatorAlt(ua* _Arg)
{
    return _Arg;
}

internal unsafe static void DestroyElements(LcOpElement** _First, LcOpElement** _Last, abx* _Al)
{
}

internal unsafe static ty* ForwardTy(ty* _Val)
{
    return _Val;
}

internal unsafe static void MovePointerAlt(sbyte** _Obj, sbyte** _From)
{
    *(long*)_Obj = *(long*)_From;
}

internal unsafe static void AppendElementRecord(ro* self, LcOpElementRecord* x)
{
    // A null record is appended without touching a counter; a non-null one has its first-4-byte
    // counter raised before it is stored.
    if(x != null)
    {
        *(int*)x = *(int*)x + 1;
    }
    snt((LcUVoidPtrVector*)self, x);
}

internal unsafe static void ReserveElementRecords(ro* self, int n)
{
    szh((LcUVoidPtrVector*)self, n);
}

internal unsafe static abx* ElementAllocatorOfVector(wu* self)
{
    return (abx*)self;
}

internal unsafe static void DeallocateElements(abx* self, LcOpElement** _Ptr, ulong _Count)
{
    // Converts an element count to bytes at 8 per pointer. For example, 4 elements free 32 bytes.
    mun(_Ptr, _Count * 8uL);
}

internal unsafe static abx* ForwardElementAllocator(abx* self)
{
    return self;
}

internal unsafe static ua* AllocatorOfPairAlt(tz* self)
{
    return (ua*)self;
}

internal unsafe static void DestroyTy(ty* self)
{
}

internal unsafe static void SwapStrings(tx* self, tx* _Right)
{
}

internal unsafe static ulong StringMaxSize(tx* self)
{
    return 9223372036854775807uL;
}

internal unsafe static sbyte* AllocateChars(ua* _Al, ulong* _Count)
{
    // Allocates exactly *_Count bytes, with none of the extra byte AllocateForCapacity adds.
    return (sbyte*)mvq(*_Count);
}

internal unsafe static sbyte** ForwardStringPtr(sbyte** _Val)
{
    return _Val;
}

internal unsafe static sbyte** ForwardStringPtrAlt(sbyte** _Arg)
{
    return _Arg;
}

internal unsafe static sbyte** ConstructStringPtr(sbyte** _Location, sbyte** _Source)
{
    *(long*)_Location = *(long*)_Source;
    return _Location;
}

internal unsafe static sbyte** ForwardStringPtrOther(sbyte** _Arg)
{
    return _Arg;
}

internal unsafe static sbyte** ConstructStringPtrAlt(sbyte** _Location, sbyte** _Source)
{
    *(long*)_Location = *(long*)_Source;
    return _Location;
}

internal unsafe static abx* ElementAllocatorOfPair(aad* self)
{
    return (abx*)self;
}

internal unsafe static ulong AllocatorMaxSize(ua* allocator)
{
    return ulong.MaxValue;
}

internal unsafe static sbyte* AllocateCount(ua* self, ulong _Count)
{
    return (sbyte*)mvq(_Count);
}

internal static ulong ForwardCount(ulong _Count)
{
    return _Count;
}

[return: MarshalAs(UnmanagedType.U1)]
internal unsafe static bool IsBufferEmpty(LcUWideStringBuffer* self)
{
    bool empty;
    char* bufferPointer = *(char**)self;
    // A null pointer and a buffer whose first UTF-16 unit is 0 both count as empty. For example,
    // "A" gives false and "" gives true.
    if(bufferPointer != null && *(ushort*)bufferPointer != 0)
    {
        empty = false;
    }
    else
    {
        empty = true;
    }
    return empty;
}

internal unsafe static void SetNativePath(GraphicsPath* self, GpPath* nativePathArg)
{
    *(GpPath**)self = nativePathArg;
}

internal unsafe static LcUErrorLogStream* InitErrorLogStream(LcUErrorLogStream* self, int d)
{
    wah(d);
    return self;
}

internal unsafe static LcUWeakReferenceTarget* GetWeakTarget(LcUWeakReferenceHandle* self)
{
    return *(LcUWeakReferenceTarget**)self;
}

internal static string FormatErrorDetails(string filename, Exception ex)
{
    // The result always starts with the filename, even when it is null; for example, "a.txt" with
    // an IOException whose message is "denied" gives "Filename - a.txt\nSystem.IO.IOException -
    // denied".
    string returnValue = "Filename - " + filename;
    if(ex != null)
    {
        returnValue = returnValue + "\n" + ex.GetType().FullName + " - " + ex.Message;
    }
    return returnValue;
}

internal static void PostPluginMessage(string msgId, MessageCenterCategory category, string filename, Exception ex, params string[] @params)
{
    string messageCenterSource = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe("ApplicationPlugins_MessageCenterSource");
    // The message resource key is msgId plus "_Msg", so msgId "X" reads "X_Msg", and its format
    // placeholders are filled from @params.
    string message = string.Format(Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(msgId + "_Msg"), @params);
    string errorDetails = Module1.FormatErrorDetails(filename, ex);
    // The flags argument is passed as 0, and the filename and exception text go in as the extended
    // message.
    Autodesk.Pelvotor.Api.Application.PostUserMessage(msgId, messageCenterSource, category, message, errorDetails, 0);
}

internal static string[] SkipFirstArgument(string[] args)
{
    // Copies every argument but the first; for example, ["cmd","a","b"] gives ["a","b"]. An empty
    // array makes count -1, so the array creation throws.
    int count = args.Length - 1;
    string[] array = new string[count];
    for(int i = 0; i < count; i++)
    {
        array[i] = args[i + 1];
    }
    return array;
}

internal unsafe static LcOwApplicationResourcesConfig* InitResourcesConfig(LcOwApplicationResourcesConfig* self)
{
    *(long*)self = 0L;
    return self;
}

internal unsafe static void ReleaseResourcesConfig(LcOwApplicationResourcesConfig* self)
{
    szb(*(long*)self);
}

internal static void BreakIntoDebugger()
{
    // When meq is set, the managed Debugger.Break is used; otherwise, if mep is set, the native
    // DebugBreak is called; with neither set, nothing happens.
    if(meq)
    {
        Debugger.Break();
    }
    else if(mep)
    {
        DebugBreak();
    }
}

internal static void RecordException(AutomationActionResult result, Exception e)
{
    result.verbose = false;
    // A return code of 1 marks the failure, replacing any earlier value; both message fields get
    // e.Message.
    result.return_code = 1;
    result.exception_type = e.GetType().Name;
    result.exception_message = e.Message;
    result.exception_base_message = e.Message;
    result.exception_string = e.ToString();
}

internal static void RunAutomationAction(ApplicationAutomationImpl.Action del, AutomationActionResult result, params string[] args)
{
    try
    {
        // On success, the delegate's return value becomes the return code.
        result.return_code = del(args);
    }
    catch(ArgumentException ex)
    {
        // ArgumentException and types derived from it also record the parameter name; exception
        // types not caught below pass through to the caller, and result is left as it was.
        Module1.RecordException(result, ex);
        result.exception_param_name = ex.ParamName;
    }
    catch(InvalidOperationException ex)
    {
        Module1.RecordException(result, ex);
    }
    catch(NotSupportedException ex)
    {
        Module1.RecordException(result, ex);
    }
    catch(DocumentFileException ex)
    {
        // This catch also covers the exception thrown by ReportFileError when no interactive user
        // is present.
        Module1.RecordException(result, ex);
    }
}

[return: MarshalAs(UnmanagedType.U1)]
internal static bool HasCapabilities(LcOpExportPlugin plugin, LcOpPluginCaps val)
{
    // True only when every bit in val is set in the plugin's capability bits. For example, val
    // 0b0110 with caps 0b0111 gives 0b0110, which equals val; caps 0b0100 gives 0b0100, which does
    // not. A val of 0 is always true.
    return (int)val == ((int)plugin.GetCapBits() & (int)val);
}

internal static void ReportFileError(string messageId, string filepath, [MarshalAs(UnmanagedType.U1)] bool interactive_user)
{
    string text = Autodesk.Pelvotor.Api.Application.Resources.GetString(messageId);
    // The resource text is used as a format string with the file path as its only argument.
    text = string.Format(text, filepath);
    if(interactive_user)
    {
        MessageBox.Show(text, Autodesk.Pelvotor.Api.Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }
    else
    {
        // Without an interactive user, the text becomes a DocumentFileException, so callers such
        // as RunAutomationAction get the error instead of a dialog.
        throw new DocumentFileException(text);
    }
}
}
