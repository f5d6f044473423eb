/*
 * Wraps native memory layouts in typed helpers, writing each field by byte offset. Most holders
 * keep one pointer as an int in their first 4 bytes, so the layouts assume 32-bit pointers. Set*
 * helpers store that pointer, Get* helpers read it back typed as the real interface, and the
 * two-letter Get helpers read it back typed as an access view. The As* helpers are null-tolerant
 * checked downcasts. The array helpers share one layout: data pointer at offset 0, element count
 * at offset 8. COM failures pass through ThrowIfFailed, which always throws, so it must only be
 * called with a failing code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using ATL;

#pragma warning disable 1591, 1573, 252, 626

internal partial class Module1
{
    /// <summary>
    /// Zeroes the four 4-byte fields at offsets 0, 4, 8 and 12, which is the first 16 bytes of the
    /// enumerator. The first field is where SetDirParasite later stores its parasite pointer.
    /// </summary>
    internal static unsafe DirEnum* InitDirEnum(DirEnum* c)
    {
        *(int*)c = 0;
        *(int*)((System.IntPtr)c + 4) = 0;
        *(int*)((System.IntPtr)c + 8) = 0;
        *(int*)((System.IntPtr)c + 12) = 0;
        return c;
    }
    
    /// <summary>
    /// Walks a singly linked list of _DIR nodes and deletes each one. A null head returns at once.
    /// </summary>
    internal static unsafe void FreeDirList(DirEnum* c, _DIR* dir_head)
    {
        while ((dir_head != null)) {
            // The next link sits at byte offset 536 of each node. It must be read before the
            // delete below, because the node's memory is invalid after that.
            _DIR* next = (_DIR*)(*(int*)((System.IntPtr)dir_head + 536));
            delete(((void*)(dir_head)));
            dir_head = next;
        }
    }
    
    /// <summary>
    /// The type goes into the shared static CurrentDirType rather than into the enumerator. One
    /// value therefore holds for every DirEnum until the next call overwrites it.
    /// </summary>
    internal static unsafe void SetDirType(DirEnum* c, int type)
    {
        CurrentDirType = type;
    }
    
    /// <summary>
    /// Overwrites the enumerator's first 4-byte field, which InitDirEnum set to zero, with the
    /// parasite pointer.
    /// </summary>
    internal static unsafe void SetDirParasite(DirEnum* c, DirParasite* psarasite)
    {
        *(int*)c = ((int)(psarasite));
    }
    
    /// <summary>
    /// Returns 1 for every input without looking at its arguments. The same holds for
    /// HasMoreEntries, IsEnumerating and MatchesPath below.
    /// </summary>
    internal static unsafe int AcceptDirEntry(DirParasite* c, char* path, _DIR* pDir)
    {
        int ret = 1;
        return ret;
    }
    
    internal static unsafe int HasMoreEntries(DirParasite* c)
    {
        int ret = 1;
        return ret;
    }
    
    internal static unsafe int IsEnumerating(DirParasite* c)
    {
        int ret = 1;
        return ret;
    }
    
    internal static unsafe int MatchesPath(DirParasite* c, char* path)
    {
        int ret = 1;
        return ret;
    }
    
    /// <summary>
    /// Passes the destination, format and argument list straight to _vswprintf and returns its
    /// result. No destination length is passed, so _Dest must be large enough for the formatted
    /// text.
    /// </summary>
    internal static unsafe int __insecure__vswprintf(char* _Dest, char* _Format, sbyte* _ArgList)
    {
        int __retval = @_vswprintf(_Dest, _Format, _ArgList);
        return __retval;
    }
    
    /// <summary>
    /// Never returns normally: every hr, including zero or positive values, raises an exception.
    /// Callers must therefore only pass a code that has already been judged a failure, as
    /// SetVariantFrom does with hr &lt; 0.
    /// </summary>
    internal static void ThrowIfFailed(int hr)
    {
        // This single HRESULT becomes a memory exception. AssignBstr passes it when a copy comes
        // back empty.
        if ((hr == -2147024882)) {
            AfxThrowMemoryException();
        }
        else {
            // Any other code is raised as an OLE exception that carries hr.
            AfxThrowOleException(hr);
        }
    }
    
    /// <summary>
    /// Reads the raw interface pointer from lp's first 4 bytes and hands it to SetInterfacePointer
    /// on c. What SetInterfacePointer does with reference counts decides the ownership.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe InterfacePtr* AssignFromPointer(InterfacePtr* c, InterfacePtr* lp)
    {
        SetInterfacePointer(((InterfacePtrBase*)(c)), ((IUnknown*)(*((int*)lp))));
        return c;
    }
    
    /// <summary>
    /// Same pattern as AssignFromPointer, but it routes through AttachInterface, which forwards to
    /// SetInterfaceCore on the core part of c.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe QueryInterfacePtr* AssignFromHandle(QueryInterfacePtr* c, QueryInterfacePtr* lp)
    {
        AttachInterface(((QueryInterfacePtrBase*)(c)), ((IUnknown*)(*((int*)lp))));
        return c;
    }
    
    internal static unsafe void ReleaseInterface(QueryInterfacePtrBase* c)
    {
        ReleaseInterfacePointer(((InterfacePtrCore*)(c)));
    }
    
    /// <summary>
    /// Copies src into c through CopyBstr. If src was non-empty and the copy is still empty, the
    /// allocation failed and a memory exception is thrown. The earlier string pointer in c is
    /// overwritten, not freed, here.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe CComBSTR* AssignBstr(CComBSTR* c, CComBSTR* src)
    {
        *(int*)c = ((int)(CopyBstr(src)));
        // An empty src legitimately gives an empty copy, so a null result only counts as a failure
        // when src held a string.
        if (((IsBstrEmpty(src) == false) 
                    && (IsBstrEmpty(c) != false))) {
            ThrowIfFailed(-2147024882);
        }
        return c;
    }
    
    /// <summary>
    /// Produces a new BSTR with the same byte length as the one held by c, or null when c holds
    /// none.
    /// </summary>
    internal static unsafe char* CopyBstr(CComBSTR* c)
    {
        char* retVal;
        // IsBstrEmpty tests the same first field that the next branch tests, so null input always
        // returns null here.
        if ((IsBstrEmpty(c) != false)) {
            retVal = null;
        }
        else if ((*((int*)c) != 0)) {
            // SysAllocStringByteLen with SysStringByteLen copies the exact byte count. Content
            // after an embedded zero is therefore kept as well.
            retVal = SysAllocStringByteLen(*((int*)c), SysStringByteLen(*((int*)c)));
        }
        else {
            retVal = SysAllocStringByteLen(0, 0);
        }
        return retVal;
    }
    
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(CComBSTR* c)
    {
        // A BSTR holder counts as empty only when its stored pointer is zero. A non-null pointer
        // to a zero-length string counts as non-empty.
        int isNull = ((*((int*)c) == 0) ? 1 : 0);
        bool retVal = isNull != 0;
        return retVal;
    }
    
    /// <summary>
    /// The first 2 bytes, the variant's type field, are zeroed before copying. VariantCopy clears
    /// its destination first, and with a zero type that clearing frees nothing left over from
    /// before.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe CComVariant* AssignVariant(CComVariant* c, CComVariant* varSrc)
    {
        *(short*)c = ((short)(0));
        // Throws through ThrowIfFailed if the copy fails, so a successful return means c holds a
        // copy of varSrc.
        SetVariantFrom(c, ((tagVARIANT*)(varSrc)));
        return c;
    }
    
    internal static unsafe int CopyVariant(CComVariant* c, tagVARIANT* pSrc)
    {
        int hr = VariantCopy(((tagVARIANT*)(c)), pSrc);
        return hr;
    }
    
    /// <summary>
    /// Wraps VariantCopy. On failure it leaves the variant in a defined error state before
    /// throwing.
    /// </summary>
    internal static unsafe void SetVariantFrom(CComVariant* c, tagVARIANT* pSrc)
    {
        int hr = CopyVariant(c, pSrc);
        // On a negative HRESULT the type field is set to 10 and the failing code is stored in the
        // 4-byte value slot at offset 8. ThrowIfFailed then raises the exception, so callers never
        // see this state returned.
        if ((hr < 0)) {
            *(short*)c = ((short)(10));
            *(int*)((System.IntPtr)c + 8) = hr;
            ThrowIfFailed(hr);
        }
    }
    
    /// <summary>
    /// Copies the whole 64-bit span value in one move.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe CFileTimeSpan* AssignTimeSpan(CFileTimeSpan* c, CFileTimeSpan* span)
    {
        *(long*)c = *(long*)span;
        return c;
    }
    
    /// <summary>
    /// Returns 0 and does no other work.
    /// </summary>
    internal static int _AfxInitManaged()
    {
        int retVal = 0;
        return retVal;
    }
    
    /// <summary>
    /// Only reinitialises the member at byte offset 20 of c through InitArchiveMember. No field of
    /// arSrc is read.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe CArchive* AssignArchive(CArchive* c, CArchive* arSrc)
    {
        InitArchiveMember(((ArchiveMember*)((System.IntPtr)c + 20)));
        return c;
    }
    
    /// <summary>
    /// Returns c without changing it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* c, CDumpContext* dcSrc)
    {
        return c;
    }
    
    /// <summary>
    /// Delegates to AssignCopyFy, which copies the pointer and then adds a reference.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe RefPointerHolder* AssignEt(RefPointerHolder* c, RefPointerHolder* cp)
    {
        AssignCopyFy(((RefPointer*)(c)), ((RefPointer*)(cp)));
        return c;
    }
    
    /// <summary>
    /// The handle's storage is its 64-bit value, so the object's address is reinterpreted as a
    /// pointer to that value.
    /// </summary>
    internal static unsafe ulong* HandleValue(AcDbHandle* c)
    {
        ulong* retVal = ((ulong*)(c));
        return retVal;
    }
    
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullHandle(AcDbHandle* c)
    {
        // A handle is null exactly when its full 64-bit value is zero; any non-zero bit makes it
        // non-null.
        int isNull = ((*((long*)HandleValue(c)) == 0) ? 1 : 0);
        bool retVal = isNull != 0;
        return retVal;
    }
    
    /// <summary>
    /// Clears the stub pointer in the first 4 bytes, leaving the id null.
    /// </summary>
    internal static unsafe AcDbObjectId* ResetObjectId(AcDbObjectId* c)
    {
        *(int*)c = 0;
        return c;
    }
    
    /// <summary>
    /// Copies only the 4-byte stub pointer. Both ids then refer to the same stub, with no other
    /// bookkeeping here.
    /// </summary>
    internal static unsafe AcDbObjectId* AssignObjectId(AcDbObjectId* c, AcDbObjectId* e)
    {
        *(int*)c = *(int*)e;
        AcDbObjectId* t = c;
        return t;
    }
    
    /// <summary>
    /// The id's first 4 bytes hold its stub pointer; this returns it typed as AcDbStub.
    /// </summary>
    internal static unsafe AcDbStub* ObjectIdStub(AcDbObjectId* c)
    {
        AcDbStub* retVal = ((AcDbStub*)(*((int*)c)));
        return retVal;
    }
    
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ObjectIdsEqual(AcDbObjectId* c, AcDbObjectId* e)
    {
        // Equality compares the two stubs through c5ObjIdIsEqualTo rather than comparing the id
        // holders' addresses.
        bool retVal = c5ObjIdIsEqualTo(ObjectIdStub(c), ObjectIdStub(e));
        return retVal;
    }
    
    /// <summary>
    /// Returns whatever NewMemory gives for size bytes, unchanged.
    /// </summary>
    internal static unsafe void* AllocMemory(uint size)
    {
        void* retVal;
        void* pTemp = NewMemory(size);
        retVal = pTemp;
        return retVal;
    }
    
    internal static unsafe void FreeMemory(void* p)
    {
        // A null pointer is skipped, so releasing null here is a no-op.
        if ((p != null)) {
            DeleteMemory(p);
        }
    }
    
    /// <summary>
    /// Zeroes the 4-byte colour value, then writes the fixed byte 194 into its fourth byte, at
    /// offset 3. The colour value therefore ends up zero except for that byte.
    /// </summary>
    internal static unsafe AcCmEntityColor* ResetEntityColor(AcCmEntityColor* c)
    {
        *(int*)c = 0;
        *(sbyte*)((System.IntPtr)c + 3) = unchecked(((sbyte)(194)));
        return c;
    }
    
    /// <summary>
    /// Copies the packed 4-byte colour value. CopyEntityColor below does the same copy under a
    /// different name.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe AcCmEntityColor* AssignEntityColor(AcCmEntityColor* c, AcCmEntityColor* color)
    {
        *(int*)c = *(int*)color;
        return c;
    }
    
    internal static unsafe AcCmEntityColor* CopyEntityColor(AcCmEntityColor* c, AcCmEntityColor* color)
    {
        *(int*)c = *(int*)color;
        AcCmEntityColor* result = c;
        return result;
    }
    
    /// <summary>
    /// Transparency is one packed 4-byte value, copied whole.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe AcCmTransparency* AssignTransparency(AcCmTransparency* c, AcCmTransparency* other)
    {
        *(int*)c = *(int*)other;
        return c;
    }
    
    /// <summary>
    /// Opens the database's block table through GetSymbolTable. The table comes back through pTable
    /// and the status is returned unchanged. OpenLayerTable below follows the same route for the
    /// layer table.
    /// </summary>
    internal static unsafe Acad.ErrorStatus OpenBlockTable(AcDbDatabase* c, AcDbBlockTable** pTable, AcDb.OpenMode mode)
    {
        Acad.ErrorStatus retVal = GetSymbolTable(c, pTable, mode);
        return retVal;
    }
    
    internal static unsafe Acad.ErrorStatus OpenLayerTable(AcDbDatabase* c, AcDbLayerTable** pTable, AcDb.OpenMode mode)
    {
        Acad.ErrorStatus retVal = GetSymbolTable(c, pTable, mode);
        return retVal;
    }
    
    /// <summary>
    /// Returns the address of the colour embedded at byte offset 4 of the style attributes, not a
    /// copy. Writes through the result change the attributes object itself.
    /// </summary>
    internal static unsafe AcCmEntityColor* GetStyleColor(AcGiStyleAttributes* c)
    {
        AcCmEntityColor* retVal = ((AcCmEntityColor*)(((System.IntPtr)c + 4)));
        return retVal;
    }
    
    /// <summary>
    /// Checked downcast: returns inPtr typed as AcDbText only when it is non-null and IsKindOf
    /// accepts it against the text class descriptor; otherwise it returns null. The other As*
    /// helpers in this class repeat this pattern with their own class descriptor.
    /// </summary>
    internal static unsafe AcDbText* AsText(AcRxObject* inPtr)
    {
        AcDbText* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, TextClassDesc()))) {
            retVal = ((AcDbText*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbBlockReference* AsBlockReference(AcRxObject* inPtr)
    {
        AcDbBlockReference* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, BlockReferenceClassDesc()))) {
            retVal = ((AcDbBlockReference*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbEntityHyperlinkPE* AsEntityHyperlink(AcRxObject* inPtr)
    {
        AcDbEntityHyperlinkPE* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, EntityHyperlinkClassDesc()))) {
            retVal = ((AcDbEntityHyperlinkPE*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    /// <summary>
    /// Hands both string-collection holders to AssignStringsCore, viewed as their shared core type.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe FdoStringsP* AssignFdoStrings(FdoStringsP* c, FdoStringsP* src)
    {
        AssignStringsCore(((StringsPtrCore*)(c)), ((StringsPtrCore*)(src)));
        return c;
    }
    
    /// <summary>
    /// Returns c without touching either object.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std._Container_base_aux* AssignContainerBase(std._Container_base_aux* c, std._Container_base_aux* other)
    {
        return c;
    }
    
    /// <summary>
    /// The message text is held in the member at byte offset 12 of the exception object.
    /// GetCharData yields its characters, and GetRuntimeErrorMessage reads the same offset.
    /// </summary>
    internal static unsafe sbyte* GetLogicErrorMessage(std.logic_error* c)
    {
        sbyte* retVal = GetCharData(((std.UnsafeValue28*)((System.IntPtr)c + 12)));
        return retVal;
    }
    
    internal static unsafe sbyte* GetRuntimeErrorMessage(std.runtime_error* c)
    {
        sbyte* retVal = GetCharData(((std.UnsafeValue28*)((System.IntPtr)c + 12)));
        return retVal;
    }
    
    /// <summary>
    /// Sets the first byte to 0 and the double at offset 8 to 1. Bytes 1 to 7 are left untouched.
    /// </summary>
    internal static unsafe Autodesk.MisaLor.Studio.Load.unitType* InitUnitType(Autodesk.MisaLor.Studio.Load.unitType* c)
    {
        *(sbyte*)c = ((sbyte)(0));
        *(double*)((System.IntPtr)c + 8) = 1;
        return c;
    }
    
    /// <summary>
    /// Copies a managed string into a newly allocated, zero-terminated UTF-16 buffer. The caller
    /// owns the result and releases it with FreeString.
    /// </summary>
    internal static unsafe char* ConvertString(string s)
    {
        int i;
        char* retVal;
        int strLen = s.Length;
        // One extra slot for the terminator. Example: "ab" has strLen 2, so size is 3 and
        // byteCount is 6; the characters go at offsets 0 and 2 and the zero at offset 4.
        int size = (strLen + 1);
        int byteCount;
        // When size is negative, byteCount is -1, which the uint cast below turns into 4294967295
        // bytes.
        if (((size >= 0) 
                    && (size <= 2147483647))) {
            byteCount = (size * 2);
        }
        else {
            byteCount = -1;
        }
        retVal = ((char*)(AllocateBlock(((uint)(byteCount)))));
        // Stores each character 2 bytes apart. The terminator is written after the loop, so an
        // empty string yields a buffer of just the 2-byte zero.
        for (i = 0; (i < strLen); i = (i + 1)) {
            *((char*)(((System.IntPtr)retVal + (i * 2)))) = s[i];
        }
        *((short*)(((System.IntPtr)retVal + (strLen * 2)))) = ((short)(0));
        char* t = retVal;
        return t;
    }
    
    /// <summary>
    /// Null is ignored. Otherwise the block goes back through FreeBlock, which matches the
    /// AllocateBlock used in ConvertString.
    /// </summary>
    internal static unsafe void FreeString(char* s)
    {
        if ((s != null)) {
            FreeBlock(((void*)(s)));
        }
    }
    
    /// <summary>
    /// Always frees the slot array. When bit 0 of e is set, the buffer object itself is deleted as
    /// well: e = 1 deletes both, e = 0 frees only the data. c is returned either way, even after it
    /// has been deleted.
    /// </summary>
    internal static unsafe void* DestroyBuffer(PointerBuffer* c, uint e)
    {
        FreeBufferData(c);
        if ((((uint)(e)) & 1u) != 0) {
            delete(((void*)(c)));
        }
        void* t = ((void*)(c));
        return t;
    }
    
    /// <summary>
    /// Forwards the raw interface to SetInterfaceCore on the core part of c and returns c for
    /// chaining.
    /// </summary>
    internal static unsafe QueryInterfacePtrBase* AttachInterface(QueryInterfacePtrBase* c, IUnknown* lp)
    {
        SetInterfaceCore(((InterfacePtrCore*)(c)), lp);
        return c;
    }
    
    /// <summary>
    /// Copies the 4-byte pointer from cp, then adds a reference on c. Both holders then share one
    /// target, which has one more reference. ReleaseFy undoes this.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe RefPointer* AssignCopyFy(RefPointer* c, RefPointer* cp)
    {
        *(int*)c = *(int*)cp;
        AddRefPointer(c);
        return c;
    }
    
    /// <summary>
    /// Zeroes the held pointer. ResetLy, ResetLz and ResetGeometry below do the same for their
    /// holders.
    /// </summary>
    internal static unsafe ConnectionPtr* ResetPointerHolder(ConnectionPtr* c)
    {
        *(int*)c = 0;
        return c;
    }
    
    /// <summary>
    /// Returns the held pointer typed as FdoIConnection. GetJz returns the same address typed as
    /// ConnectionAccess.
    /// </summary>
    internal static unsafe FdoIConnection* GetConnection(ConnectionPtr* c)
    {
        FdoIConnection* retVal = ((FdoIConnection*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe ConnectionAccess* GetJz(ConnectionPtr* c)
    {
        ConnectionAccess* retVal = ((ConnectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    /// <summary>
    /// Stores lp as the held pointer and makes no reference-count call, so any counting stays with
    /// the caller. Every other Set* helper in this class follows this rule.
    /// </summary>
    internal static unsafe PropertyValueCollectionPtr* SetPropertyValueCollection(PropertyValueCollectionPtr* c, FdoPropertyValueCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoPropertyValueCollection* GetPropertyValueCollection(PropertyValueCollectionPtr* c)
    {
        FdoPropertyValueCollection* retVal = ((FdoPropertyValueCollection*)(*((int*)c)));
        return retVal;
    }
    
    /// <summary>
    /// Two-letter Get helpers such as this one return the same stored address as the matching Get*,
    /// only typed as the access view.
    /// </summary>
    internal static unsafe PropertyValueCollectionAccess* GetLd(PropertyValueCollectionPtr* c)
    {
        PropertyValueCollectionAccess* retVal = ((PropertyValueCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe ConnectionManagerPtr* SetConnectionManager(ConnectionManagerPtr* c, IConnectionManager* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe ConnectionManagerAccess* GetLt(ConnectionManagerPtr* c)
    {
        ConnectionManagerAccess* retVal = ((ConnectionManagerAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometryFactoryPtr* SetGeometryFactory(GeometryFactoryPtr* c, FdoFgfGeometryFactory* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe GeometryFactoryAccess* GetLv(GeometryFactoryPtr* c)
    {
        GeometryFactoryAccess* retVal = ((GeometryFactoryAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe InsertPtr* SetInsert(InsertPtr* c, FdoIInsert* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoIInsert* GetInsert(InsertPtr* c)
    {
        FdoIInsert* retVal = ((FdoIInsert*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe InsertAccess* GetLx(InsertPtr* c)
    {
        InsertAccess* retVal = ((InsertAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GenericPtrHolder1* ResetLy(GenericPtrHolder1* c)
    {
        *(int*)c = 0;
        return c;
    }
    
    internal static unsafe GenericPtrHolder2* ResetLz(GenericPtrHolder2* c)
    {
        *(int*)c = 0;
        return c;
    }
    
    internal static unsafe CreateDataStorePtr* SetCreateDataStore(CreateDataStorePtr* c, FdoICreateDataStore* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe CreateDataStoreAccess* GetMb(CreateDataStorePtr* c)
    {
        CreateDataStoreAccess* retVal = ((CreateDataStoreAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DataStorePropertyDictionaryPtr* SetDataStorePropertyDictionary(DataStorePropertyDictionaryPtr* c, FdoIDataStorePropertyDictionary* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe DataStorePropertyDictionaryAccess* GetMd(DataStorePropertyDictionaryPtr* c)
    {
        DataStorePropertyDictionaryAccess* retVal = ((DataStorePropertyDictionaryAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe CreateSpatialContextPtr* SetCreateSpatialContext(CreateSpatialContextPtr* c, FdoICreateSpatialContext* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe CreateSpatialContextAccess* GetMf(CreateSpatialContextPtr* c)
    {
        CreateSpatialContextAccess* retVal = ((CreateSpatialContextAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe FeatureSchemaPtr* SetFeatureSchema(FeatureSchemaPtr* c, FdoFeatureSchema* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoFeatureSchema* GetFeatureSchema(FeatureSchemaPtr* c)
    {
        FdoFeatureSchema* retVal = ((FdoFeatureSchema*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe FeatureSchemaAccess* GetMh(FeatureSchemaPtr* c)
    {
        FeatureSchemaAccess* retVal = ((FeatureSchemaAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe ClassCollectionPtr* SetClassCollection(ClassCollectionPtr* c, FdoClassCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe ClassCollectionAccess* GetMj(ClassCollectionPtr* c)
    {
        ClassCollectionAccess* retVal = ((ClassCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe FeatureClassPtr* SetFeatureClass(FeatureClassPtr* c, FdoFeatureClass* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoFeatureClass* GetFeatureClass(FeatureClassPtr* c)
    {
        FdoFeatureClass* retVal = ((FdoFeatureClass*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe ApplySchemaPtr* SetApplySchema(ApplySchemaPtr* c, FdoIApplySchema* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe ApplySchemaAccess* GetMm(ApplySchemaPtr* c)
    {
        ApplySchemaAccess* retVal = ((ApplySchemaAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe StringValuePtr* SetStringValue(StringValuePtr* c, FdoStringValue* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoStringValue* GetStringValue(StringValuePtr* c)
    {
        FdoStringValue* retVal = ((FdoStringValue*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe StringValueAccess* GetMo(StringValuePtr* c)
    {
        StringValueAccess* retVal = ((StringValueAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe PropertyValuePtr* SetPropertyValue(PropertyValuePtr* c, FdoPropertyValue* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoPropertyValue* GetPropertyValue(PropertyValuePtr* c)
    {
        FdoPropertyValue* retVal = ((FdoPropertyValue*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe PropertyValueAccess* GetMq(PropertyValuePtr* c)
    {
        PropertyValueAccess* retVal = ((PropertyValueAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometryValuePtr* SetGeometryValue(GeometryValuePtr* c, FdoGeometryValue* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoGeometryValue* GetGeometryValue(GeometryValuePtr* c)
    {
        FdoGeometryValue* retVal = ((FdoGeometryValue*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometryValueAccess* GetMs(GeometryValuePtr* c)
    {
        GeometryValueAccess* retVal = ((GeometryValueAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DoubleValuePtr* SetDoubleValue(DoubleValuePtr* c, FdoDoubleValue* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoDoubleValue* GetDoubleValue(DoubleValuePtr* c)
    {
        FdoDoubleValue* retVal = ((FdoDoubleValue*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DoubleValueAccess* GetMu(DoubleValuePtr* c)
    {
        DoubleValueAccess* retVal = ((DoubleValueAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe PropertyDefinitionCollectionPtr* SetPropertyDefinitionCollection(PropertyDefinitionCollectionPtr* c, FdoPropertyDefinitionCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe PropertyDefinitionCollectionAccess* GetMw(PropertyDefinitionCollectionPtr* c)
    {
        PropertyDefinitionCollectionAccess* retVal = ((PropertyDefinitionCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DataPropertyDefinitionCollectionPtr* SetDataPropertyDefinitionCollection(DataPropertyDefinitionCollectionPtr* c, FdoDataPropertyDefinitionCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe DataPropertyDefinitionCollectionAccess* GetMy(DataPropertyDefinitionCollectionPtr* c)
    {
        DataPropertyDefinitionCollectionAccess* retVal = ((DataPropertyDefinitionCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DataPropertyDefinitionPtr* SetDataPropertyDefinition(DataPropertyDefinitionPtr* c, FdoDataPropertyDefinition* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoDataPropertyDefinition* GetDataPropertyDefinition(DataPropertyDefinitionPtr* c)
    {
        FdoDataPropertyDefinition* retVal = ((FdoDataPropertyDefinition*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DataPropertyDefinitionAccess* GetNa(DataPropertyDefinitionPtr* c)
    {
        DataPropertyDefinitionAccess* retVal = ((DataPropertyDefinitionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometricPropertyDefinitionPtr* SetGeometricPropertyDefinition(GeometricPropertyDefinitionPtr* c, FdoGeometricPropertyDefinition* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoGeometricPropertyDefinition* GetGeometricPropertyDefinition(GeometricPropertyDefinitionPtr* c)
    {
        FdoGeometricPropertyDefinition* retVal = ((FdoGeometricPropertyDefinition*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometricPropertyDefinitionAccess* GetNc(GeometricPropertyDefinitionPtr* c)
    {
        GeometricPropertyDefinitionAccess* retVal = ((GeometricPropertyDefinitionAccess*)(*((int*)c)));
        return retVal;
    }
    
    /// <summary>
    /// These assignment helpers, through AssignAbd, return c and copy nothing from other.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType03* AssignOi(std.NativeValueType03* c, std.NativeValueType03* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType04* AssignVt(std.NativeValueType04* c, std.NativeValueType04* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType05* AssignWd(std.NativeValueType05* c, std.NativeValueType05* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType06* AssignWn(std.NativeValueType06* c, std.NativeValueType06* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType07* AssignWx(std.NativeValueType07* c, std.NativeValueType07* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType08* AssignXh(std.NativeValueType08* c, std.NativeValueType08* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType09* AssignXr(std.NativeValueType09* c, std.NativeValueType09* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType10* AssignYb(std.NativeValueType10* c, std.NativeValueType10* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType11* AssignYl(std.NativeValueType11* c, std.NativeValueType11* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType12* AssignYv(std.NativeValueType12* c, std.NativeValueType12* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType13* AssignZf(std.NativeValueType13* c, std.NativeValueType13* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType14* AssignZp(std.NativeValueType14* c, std.NativeValueType14* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType15* AssignZz(std.NativeValueType15* c, std.NativeValueType15* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType16* AssignAaj(std.NativeValueType16* c, std.NativeValueType16* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType17* AssignAat(std.NativeValueType17* c, std.NativeValueType17* other)
    {
        return c;
    }
    
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.NativeValueType18* AssignAbd(std.NativeValueType18* c, std.NativeValueType18* other)
    {
        return c;
    }
    
    /// <summary>
    /// Drops one reference through ReleaseRefPointer. It pairs with the reference added in
    /// AssignCopyFy.
    /// </summary>
    internal static unsafe void ReleaseFy(RefPointer* c)
    {
        ReleaseRefPointer(c);
    }
    
    /// <summary>
    /// Frees the id array's data block if one is held. The pointer field itself is not cleared, so
    /// it must not be freed twice.
    /// </summary>
    internal static unsafe void FreeBuffer(ObjectIdArray* c)
    {
        if ((*((int*)c) != 0)) {
            FreeBlock(((void*)(*((int*)c))));
        }
    }
    
    /// <summary>
    /// Each object id is 4 bytes, so index e is at data + e × 4. For example, e = 3 gives data +
    /// 12. No range check is made, so e must be below the count.
    /// </summary>
    internal static unsafe AcDbObjectId* GetObjectIdAt(ObjectIdArray* c, int e)
    {
        AcDbObjectId* retVal = ((AcDbObjectId*)((*((int*)c) + (e * 4))));
        return retVal;
    }
    
    /// <summary>
    /// Appends by inserting at the index equal to the current count.
    /// </summary>
    internal static unsafe int AppendObjectId(ObjectIdArray* c, AcDbObjectId* value)
    {
        InsertObjectIdAt(c, *((int*)((System.IntPtr)c + 8)), value);
        // Reads the count again after the insert. Example: count 3 means an insert at 3; if the
        // insert raises the count to 4, this returns 3, the new element's index.
        int retVal = (*((int*)((System.IntPtr)c + 8)) - 1);
        return retVal;
    }
    
    /// <summary>
    /// The element count lives at byte offset 8.
    /// </summary>
    internal static unsafe int GetObjectIdCount(ObjectIdArray* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 8));
        return retVal;
    }
    
    /// <summary>
    /// Layout: slot-array pointer at 0, physical length at 4, logical count at 8, grow length at
    /// 12. The count starts at 0 whatever capacity is requested.
    /// </summary>
    internal static unsafe PointerBuffer* InitBuffer(PointerBuffer* c, int initPhysicalLength, int initGrowLength)
    {
        *(int*)c = 0;
        *(int*)((System.IntPtr)c + 4) = initPhysicalLength;
        *(int*)((System.IntPtr)c + 8) = 0;
        *(int*)((System.IntPtr)c + 12) = initGrowLength;
        // Memory is allocated only for a positive physical length; zero or negative leaves a null
        // data pointer.
        if ((*((int*)((System.IntPtr)c + 4)) > 0)) {
            void** pTemp;
            uint requested = ((uint)(*((int*)((System.IntPtr)c + 4))));
            uint byteCount;
            // 1073741823 is the largest count whose 4-byte slots still fit in 32 bits. Example: 8
            // slots need 32 bytes, while anything larger than that limit requests 4294967295 bytes
            // instead of wrapping around.
            if ((requested <= 1073741823)) {
                byteCount = (requested * 4);
            }
            else {
                byteCount = 4294967295;
            }
            pTemp = ((void**)(AllocateBlock(((uint)(byteCount)))));
            *(int*)c = ((int)(pTemp));
            // If the allocation fails, the physical length is reset to 0, so the recorded capacity
            // never exceeds real storage.
            if ((*((int*)c) == 0)) {
                *(int*)((System.IntPtr)c + 4) = 0;
            }
        }
        return c;
    }
    
    /// <summary>
    /// Frees the slot array if present. Like FreeBuffer, it leaves the stale pointer in place.
    /// </summary>
    internal static unsafe void FreeBufferData(PointerBuffer* c)
    {
        if ((*((int*)c) != 0)) {
            FreeBlock(((void*)(*((int*)c))));
        }
    }
    
    /// <summary>
    /// Returns the address of the 4-byte slot at index, with no range check. GetBufferSlotAt at the
    /// end of this class computes the same address.
    /// </summary>
    internal static unsafe void** GetBufferSlot(PointerBuffer* c, int index)
    {
        void** retVal = ((void**)((*((int*)c) + (index * 4))));
        return retVal;
    }
    
    internal static unsafe int GetBufferCount(PointerBuffer* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 8));
        return retVal;
    }
    
    /// <summary>
    /// Opens the object with a class check against the block table record descriptor. The status
    /// from acdbOpenAcDbObject is returned unchanged.
    /// </summary>
    internal static unsafe Acad.ErrorStatus OpenBlockTableRecord(AcDbBlockTableRecord** pObj, AcDbObjectId id, AcDb.OpenMode mode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool openErased)
    {
        Acad.ErrorStatus retVal = acdbOpenAcDbObject(((AcDbObject**)(pObj)), id, mode, BlockTableRecordClassDesc(), openErased);
        return retVal;
    }
    
    /// <summary>
    /// Converts _Value to text in _Radix. The destination size is fixed at 25 wide characters, so
    /// _Dest must provide at least that many.
    /// </summary>
    internal static unsafe int IntToWideString(int _Value, a.WideChar* _Dest, int _Radix)
    {
        int __retval = _ltow_s(_Value, ((char*)(_Dest)), ((uint)(25)), _Radix);
        return __retval;
    }
    
    /// <summary>
    /// Copies nCount ids at 4 bytes each; for example, 5 ids copy 20 bytes. A zero or negative
    /// count copies nothing. The ranges must not overlap, since memcpy is used.
    /// </summary>
    internal static unsafe void CopyObjectIds(AcDbObjectId* pCopy, AcDbObjectId* pSource, int nCount)
    {
        if ((nCount > 0)) {
            memcpy(((void*)(pCopy)), ((void*)(pSource)), ((uint)((nCount * 4))));
        }
    }
    
    /// <summary>
    /// The same null-tolerant checked downcast as AsText, here for multiline text. The next ten
    /// helpers repeat it for arc, circle, line, point, solid, trace, shape, ellipse, spline and
    /// mline, and AsMPolygon for MPolygon.
    /// </summary>
    internal static unsafe AcDbMText* AsMText(AcRxObject* inPtr)
    {
        AcDbMText* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, MTextClassDesc()))) {
            retVal = ((AcDbMText*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbArc* AsArc(AcRxObject* inPtr)
    {
        AcDbArc* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, ArcClassDesc()))) {
            retVal = ((AcDbArc*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbCircle* AsCircle(AcRxObject* inPtr)
    {
        AcDbCircle* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, CircleClassDesc()))) {
            retVal = ((AcDbCircle*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbLine* AsLine(AcRxObject* inPtr)
    {
        AcDbLine* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, LineClassDesc()))) {
            retVal = ((AcDbLine*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbPoint* AsPoint(AcRxObject* inPtr)
    {
        AcDbPoint* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, PointClassDesc()))) {
            retVal = ((AcDbPoint*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbSolid* AsSolid(AcRxObject* inPtr)
    {
        AcDbSolid* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, SolidClassDesc()))) {
            retVal = ((AcDbSolid*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbTrace* AsTrace(AcRxObject* inPtr)
    {
        AcDbTrace* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, TraceClassDesc()))) {
            retVal = ((AcDbTrace*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbShape* AsShape(AcRxObject* inPtr)
    {
        AcDbShape* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, ShapeClassDesc()))) {
            retVal = ((AcDbShape*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbEllipse* AsEllipse(AcRxObject* inPtr)
    {
        AcDbEllipse* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, EllipseClassDesc()))) {
            retVal = ((AcDbEllipse*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbSpline* AsSpline(AcRxObject* inPtr)
    {
        AcDbSpline* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, SplineClassDesc()))) {
            retVal = ((AcDbSpline*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbMline* AsMline(AcRxObject* inPtr)
    {
        AcDbMline* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, MlineClassDesc()))) {
            retVal = ((AcDbMline*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    internal static unsafe AcDbMPolygon* AsMPolygon(AcRxObject* inPtr)
    {
        AcDbMPolygon* retVal;
        if (((inPtr != null) 
                    && IsKindOf(inPtr, MPolygonClassDesc()))) {
            retVal = ((AcDbMPolygon*)(inPtr));
        }
        else {
            retVal = null;
        }
        return retVal;
    }
    
    /// <summary>
    /// Each collection is viewed as its list type and cleared by that type's clear helper. The next
    /// five helpers apply the same pattern to their collections.
    /// </summary>
    internal static unsafe void ClearDirectPositions(FdoDirectPositionCollection* c)
    {
        ClearDirectPositionList(((DirectPositionList*)(c)));
    }
    
    internal static unsafe void ClearGeometries(FdoGeometryCollection* c)
    {
        ClearGeometryList(((GeometryList*)(c)));
    }
    
    internal static unsafe void ClearLineStrings(FdoLineStringCollection* c)
    {
        ClearLineStringList(((LineStringList*)(c)));
    }
    
    internal static unsafe void ClearLinearRings(FdoLinearRingCollection* c)
    {
        ClearLinearRingList(((LinearRingList*)(c)));
    }
    
    internal static unsafe void ClearCurveSegments(FdoCurveSegmentCollection* c)
    {
        ClearCurveSegmentList(((CurveSegmentList*)(c)));
    }
    
    internal static unsafe void ClearCurveStrings(FdoCurveStringCollection* c)
    {
        ClearCurveStringList(((CurveStringList*)(c)));
    }
    
    /// <summary>
    /// Each list keeps its element count at byte offset 20. The next five count helpers read the
    /// same offset.
    /// </summary>
    internal static unsafe int GetDirectPositionCount(DirectPositionList* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 20));
        return retVal;
    }
    
    internal static unsafe int GetGeometryCount(GeometryList* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 20));
        return retVal;
    }
    
    internal static unsafe int GetLineStringCount(LineStringList* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 20));
        return retVal;
    }
    
    internal static unsafe int GetLinearRingCount(LinearRingList* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 20));
        return retVal;
    }
    
    internal static unsafe int GetCurveSegmentCount(CurveSegmentList* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 20));
        return retVal;
    }
    
    internal static unsafe int GetCurveStringCount(CurveStringList* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 20));
        return retVal;
    }
    
    /// <summary>
    /// Holder helpers from here on follow the same Set/Get pattern: the first 4 bytes hold the raw
    /// pointer, with no reference-count call.
    /// </summary>
    internal static unsafe PointerHolder* SetDirectPosition(PointerHolder* c, FdoIDirectPosition* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoIDirectPosition* GetDirectPosition(PointerHolder* c)
    {
        FdoIDirectPosition* retVal = ((FdoIDirectPosition*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DirectPositionCollectionPtr* SetDirectPositionCollection(DirectPositionCollectionPtr* c, FdoDirectPositionCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoDirectPositionCollection* GetDirectPositionCollection(DirectPositionCollectionPtr* c)
    {
        FdoDirectPositionCollection* retVal = ((FdoDirectPositionCollection*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe DirectPositionCollectionAccess* GetAnh(DirectPositionCollectionPtr* c)
    {
        DirectPositionCollectionAccess* retVal = ((DirectPositionCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe CurveSegmentCollectionPtr* SetCurveSegmentCollection(CurveSegmentCollectionPtr* c, FdoCurveSegmentCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoCurveSegmentCollection* GetCurveSegmentCollection(CurveSegmentCollectionPtr* c)
    {
        FdoCurveSegmentCollection* retVal = ((FdoCurveSegmentCollection*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe CurveSegmentCollectionAccess* GetAnj(CurveSegmentCollectionPtr* c)
    {
        CurveSegmentCollectionAccess* retVal = ((CurveSegmentCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe LineStringSegmentPtr* SetLineStringSegment(LineStringSegmentPtr* c, FdoILineStringSegment* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoILineStringSegment* GetLineStringSegment(LineStringSegmentPtr* c)
    {
        FdoILineStringSegment* retVal = ((FdoILineStringSegment*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe LineStringCollectionPtr* SetLineStringCollection(LineStringCollectionPtr* c, FdoLineStringCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoLineStringCollection* GetLineStringCollection(LineStringCollectionPtr* c)
    {
        FdoLineStringCollection* retVal = ((FdoLineStringCollection*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe LineStringCollectionAccess* GetAnm(LineStringCollectionPtr* c)
    {
        LineStringCollectionAccess* retVal = ((LineStringCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe CurveStringCollectionPtr* SetCurveStringCollection(CurveStringCollectionPtr* c, FdoCurveStringCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe LineHolder* SetLineString(LineHolder* c, FdoILineString* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoILineString* GetLineString(LineHolder* c)
    {
        FdoILineString* retVal = ((FdoILineString*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe RingList* SetLinearRing(RingList* c, FdoILinearRing* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoILinearRing* GetLinearRing(RingList* c)
    {
        FdoILinearRing* retVal = ((FdoILinearRing*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe RingOwner* SetLinearRingCollection(RingOwner* c, FdoLinearRingCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoLinearRingCollection* GetLinearRingCollection(RingOwner* c)
    {
        FdoLinearRingCollection* retVal = ((FdoLinearRingCollection*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometryCollectionPtr* SetGeometryCollection(GeometryCollectionPtr* c, FdoGeometryCollection* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoGeometryCollection* GetGeometryCollection(GeometryCollectionPtr* c)
    {
        FdoGeometryCollection* retVal = ((FdoGeometryCollection*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometryCollectionAccess* GetAns(GeometryCollectionPtr* c)
    {
        GeometryCollectionAccess* retVal = ((GeometryCollectionAccess*)(*((int*)c)));
        return retVal;
    }
    
    internal static unsafe GeometryPtr* ResetGeometry(GeometryPtr* c)
    {
        *(int*)c = 0;
        return c;
    }
    
    internal static unsafe GeometryPtr* SetGeometry(GeometryPtr* c, FdoIGeometry* lp)
    {
        *(int*)c = ((int)(lp));
        return c;
    }
    
    internal static unsafe FdoIGeometry* GetGeometry(GeometryPtr* c)
    {
        FdoIGeometry* retVal = ((FdoIGeometry*)(*((int*)c)));
        return retVal;
    }
    
    /// <summary>
    /// Returns the address of the holder's pointer slot, so a callee can write a new pointer
    /// straight into it. The previous value is overwritten without any release here.
    /// </summary>
    internal static unsafe FdoIGeometry** GetGeometryPointer(GeometryPtr* c)
    {
        FdoIGeometry** retVal = ((FdoIGeometry**)(c));
        return retVal;
    }
    
    internal static unsafe GeometryAccess* GetAnu(GeometryPtr* c)
    {
        GeometryAccess* retVal = ((GeometryAccess*)(*((int*)c)));
        return retVal;
    }
    
    /// <summary>
    /// Frees the point array's data block when one is held, in the same way as FreeBuffer.
    /// </summary>
    internal static unsafe void FreePoint2dBuffer(Point2dArray* c)
    {
        if ((*((int*)c) != 0)) {
            FreeBlock(((void*)(*((int*)c))));
        }
    }
    
    /// <summary>
    /// Each 2D point takes 16 bytes, two doubles. Example: index 2 is at data + 32. No range check
    /// is made.
    /// </summary>
    internal static unsafe AcGePoint2d* GetPoint2dAt(Point2dArray* c, int index)
    {
        AcGePoint2d* retVal = ((AcGePoint2d*)((*((int*)c) + (index * 16))));
        return retVal;
    }
    
    /// <summary>
    /// Like the other arrays here, the count sits at byte offset 8.
    /// </summary>
    internal static unsafe int GetPoint2dCount(Point2dArray* c)
    {
        int retVal = *((int*)((System.IntPtr)c + 8));
        return retVal;
    }
    
    internal static unsafe void** GetBufferSlotAt(PointerBuffer* c, int e)
    {
        void** retVal = ((void**)((*((int*)c) + (e * 4))));
        return retVal;
    }
}
