/*
 * Static helpers that work on native objects through raw pointers: comments, wide strings, schema
 * fields, option data and similar records. Copy helpers share one pattern: get a block from sse
 * with a fixed byte count, build it from the source inside try, and on a throw hand the block to
 * its matching release helper and rethrow. The result, which may be null, is then pushed or
 * inserted into a vector with snt or szg. Vectors and string wrappers are read by treating their
 * first pointer-sized field as the data or character pointer, and indexed access adds the index to
 * that pointer without a bounds check. Many option-set, progress and validator callbacks return
 * fixed values or do nothing, while InvokeGlobalErrorHandler passes native error reports to a
 * managed delegate held in a GCHandle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

internal partial class Module1
{
  /// <summary>
  /// Pushes a new 40-byte LcOpComment, built by qxf from source, onto vector. DeleteComment passes
  /// the same 40 to ssl, so the two counts must stay equal. If sse returns null, qxf is skipped and
  /// a null pointer is pushed.
  /// </summary>
  internal unsafe static void PushCommentCopy(ry* vector, LcOpComment* source)
  {
    LcOpComment* memory = (LcOpComment*)sse(40ul, false);
    LcOpComment* comment = null;
    if (memory != null)
    {
      // The try covers only construction: if qxf throws, the raw block goes back through
      // DeleteComment before the exception is rethrown, so no half-built comment reaches the
      // vector.
      try
      {
        comment = qxf(memory, source);
      }
      catch
      {
        DeleteComment(memory);
        throw;
      }
    }
    snt((LcUVoidPtrVector*)vector, (void*)comment);
  }
  /// <summary>
  /// Reads the first pointer-sized field of the vector as the start of its LcOpComment* array;
  /// GetCommentVectorBegin reads the same field.
  /// </summary>
  internal unsafe static LcOpComment** GetCommentVectorData(ry* vector)
  {
    return *(LcOpComment***)vector;
  }
  internal unsafe static void* AllocateCommentVector(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static LcOpComment** GetCommentVectorBegin(ry* vector)
  {
    return *(LcOpComment***)vector;
  }
  internal unsafe static void DeleteCommentVector(void* memory)
  {
    // Always passes 32 to ssl, whatever size was given to AllocateCommentVector for this block.
    ssl(memory, 32ul);
  }
  internal unsafe static char* GetCommentText(LcOpComment* comment)
  {
    // The character pointer is the first field of LcOpComment; it is returned as stored, with
    // nothing copied.
    return *(char**)comment;
  }
  internal unsafe static void* AllocateComment(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteComment(void* memory)
  {
    // 40 matches the size PushCommentCopy requests from sse.
    ssl(memory, 40ul);
  }
  /// <summary>
  /// Initializes an LcUString in place by storing null in its first pointer field and returns the
  /// same address, so it can be used on memory that holds no valid string yet.
  /// </summary>
  internal unsafe static LcUString* ConstructString(LcUString* text)
  {
    *(sbyte**)text = null;
    return text;
  }
  internal unsafe static LcUString* FindSelectionPathAsString(LcOpFindSelectionPath* path)
  {
    // No offset is applied, so the LcUString view begins at the first byte of the path; nothing is
    // read or copied.
    return (LcUString*)path;
  }
  internal unsafe static void AssignString(LcUString* target, LcUString* source)
  {
    // Unlike the constructing overload below, target is not cleared first, so it must already hold
    // a constructed string.
    qxq(target, *(sbyte**)source);
  }
  [SpecialName]
  internal unsafe static LcUString* ConstructString(LcUString* target, LcUString* source)
  {
    *(sbyte**)target = null;
    // target's pointer was set to null just above, so qxq starts from the same state that
    // ConstructString(LcUString*) produces.
    qxq(target, *(sbyte**)source);
    return target;
  }
  internal unsafe static void ResizeWideStringVector(sw* vector, int count)
  {
    szh((LcUVoidPtrVector*)vector, count);
  }
  internal unsafe static void* AllocateWideStringVector(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void PushWideStringCopy(sw* vector, LcUWideString* source)
  {
    // 8 bytes, matching the 8 that DeleteWideString and DestroyWideString pass to ssl.
    LcUWideString* text = (LcUWideString*)sse(8ul, false);
    if (text != null)
    {
      // If raq throws, the block goes back through DeleteWideString and the exception is rethrown.
      try
      {
        *(char**)text = null;
        raq(text, *(char**)source);
      }
      catch
      {
        DeleteWideString(text);
        throw;
      }
    }
    // snt receives text even when sse returned null, so a null entry can reach the vector.
    snt((LcUVoidPtrVector*)vector, (void*)text);
  }
  internal unsafe static LcUWideString** GetWideStringVectorData(sw* vector)
  {
    return *(LcUWideString***)vector;
  }
  internal unsafe static void* AllocateWideString(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteWideString(void* memory)
  {
    ssl(memory, 8ul);
  }
  /// <summary>
  /// With flags 0, only szb runs and the block is kept. With flags 1, the 8-byte block is also
  /// passed to ssl. With flags 5 (bits 1 and 4), delete is used instead. The pointer is returned in
  /// every case.
  /// </summary>
  internal unsafe static void* DestroyWideString(LcUWideString* text, uint flags)
  {
    // szb receives the character pointer before any branch, so it runs whatever the flags hold.
    szb(*(char**)text);
    if ((flags & 1u) != 0u)
    {
      if ((flags & 4u) == 0u)
      {
        ssl((void*)text, 8ul);
      }
      else
      {
        delete((void*)text, 8ul);
      }
    }
    return (void*)text;
  }
  internal unsafe static LcUWideString** GetWideStringVectorBegin(sw* vector)
  {
    return *(LcUWideString***)vector;
  }
  internal unsafe static void DeleteWideStringVector(void* memory)
  {
    ssl(memory, 32ul);
  }
  internal unsafe static LcUString* ElementClassAsString(LcOpElementClass* elementClass)
  {
    // Reinterprets the element class at offset zero as an LcUString; nothing is read or copied.
    return (LcUString*)elementClass;
  }
  internal unsafe static std.ta* GetAllocatorOf(std.sz* container)
  {
    return (std.ta*)container;
  }
  internal unsafe static std.ta* GetBaseAllocatorOf(std.tb* container)
  {
    return (std.ta*)container;
  }
  /// <summary>
  /// deleter is not consulted. A non-null component is passed to vbb with 1, and null is ignored.
  /// </summary>
  internal unsafe static void DeleteExchangeComponent(std.tc* deleter, LcOpExchangeComponent* component)
  {
    if (component != null)
    {
      vbb(component, 1u);
    }
  }
  internal unsafe static std.tc* GetDeleter(std.td* holder)
  {
    return (std.tc*)holder;
  }
  /// <summary>
  /// Reads the component pointer stored in the first field and, when it is non-null, calls vbb with
  /// 1.
  /// </summary>
  internal unsafe static void DestroyComponentPointer(std.te* pointer)
  {
    LcOpExchangeComponent* component = *(LcOpExchangeComponent**)pointer;
    if (component != null)
    {
      vbb(component, 1u);
    }
  }
  /// <summary>
  /// Bit 1 of flags decides whether the 8-byte holder goes to delete after its component is
  /// handled; other bits are ignored. With flags 1 both steps happen, with flags 0 only the
  /// component step.
  /// </summary>
  internal unsafe static void* DestroyComponentPointerAndFree(std.te* pointer, uint flags)
  {
    DestroyComponentPointer(pointer);
    if ((flags & 1u) != 0u)
    {
      delete((void*)pointer, 8ul);
    }
    return (void*)pointer;
  }
  internal unsafe static void DestroyAt(std.te* location)
  {
    DestroyComponentPointer(location);
  }
  /// <summary>
  /// allocator is ignored; this method and DestroyAt both just forward to DestroyComponentPointer.
  /// </summary>
  internal unsafe static void DestroyWithAllocator(std.ta* allocator, std.te* pointer)
  {
    DestroyComponentPointer(pointer);
  }
  internal unsafe static std.te* AddressOf(std.te* pointer)
  {
    return pointer;
  }
  /// <summary>
  /// Passes count * 8 bytes to mun, one 8-byte slot per pointer; for count 3 that is 24.
  /// </summary>
  internal unsafe static void DeallocatePointers(std.ta* allocator, std.te* pointers, ulong count)
  {
    mun((void*)pointers, count * 8ul);
  }
  internal unsafe static void DestroyPointerBuffer(std.tb* buffer)
  {
    qyy(buffer);
  }
  internal unsafe static void DeleteExportCancelProgress(void* memory)
  {
    ssl(memory, 40ul);
  }
  /// <summary>
  /// Takes no action on either argument; the same holds for SetDummyProgressFlag.
  /// </summary>
  internal unsafe static void SetDummyProgressMessage(LcOpDummyProgress* progress, char* message)
  {
  }
  internal unsafe static void SetDummyProgressFlag(LcOpDummyProgress* progress, [MarshalAs(UnmanagedType.U1)] bool value)
  {
  }
  /// <summary>
  /// Only the LcOpSimpleProgress view is passed to vbo; no other step happens here.
  /// </summary>
  internal unsafe static void DestroyBimViewerProgress(LcOpBimViewerProgress* progress)
  {
    vbo((LcOpSimpleProgress*)progress);
  }
  /// <summary>
  /// The overall message and the reset request below are accepted and dropped; nothing is stored.
  /// </summary>
  internal unsafe static void SetBimViewerOverallMessage(LcOpBimViewerProgress* progress, char* overallMessage)
  {
  }
  internal unsafe static void ResetBimViewerProgress(LcOpBimViewerProgress* progress)
  {
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool UpdateBimViewerProgress(LcOpBimViewerProgress* progress, double totalFraction, double subFraction)
  {
    return true;
  }
  /// <summary>
  /// Returns false for every error code and message; appendFilename is not read.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ReportBimViewerError(LcOpBimViewerProgress* progress, int errorCode, char* message, [MarshalAs(UnmanagedType.U1)] bool appendFilename)
  {
    return false;
  }
  internal unsafe static void SetSimpleProgressFlag(LcOpSimpleProgress* progress, [MarshalAs(UnmanagedType.U1)] bool value)
  {
  }
  /// <summary>
  /// The password is forwarded to vbs through the LcOpProgress view of the same object, whereas
  /// SetSimpleProgressFlag above does nothing.
  /// </summary>
  internal unsafe static void SetSimpleProgressPassword(LcOpSimpleProgress* progress, char* password)
  {
    vbs((LcOpProgress*)progress, password);
  }
  /// <summary>
  /// raq writes into the assignee viewed as an LcUWideString at offset zero, and
  /// GetAssigneeInternalId reads that same first field back.
  /// </summary>
  internal unsafe static void SetAssigneeInternalId(LcOpAssignee* assignee, char* internalId)
  {
    raq((LcUWideString*)assignee, internalId);
  }
  internal unsafe static char* GetAssigneeInternalId(LcOpAssignee* assignee)
  {
    return *(char**)assignee;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsWideStringEmpty(LcUWideString* text)
  {
    // Empty means either no character pointer or a pointer whose first UTF-16 unit is zero. A
    // string made by ConstructWideString(target) alone therefore reports true.
    char* characters = *(char**)text;
    return characters == null || *(ushort*)characters == 0;
  }
  /// <summary>
  /// Nulls the pointer, then lets raq fill it from source; the one-argument overload below stops
  /// after the null.
  /// </summary>
  internal unsafe static LcUWideString* ConstructWideString(LcUWideString* target, char* source)
  {
    *(char**)target = null;
    raq(target, source);
    return target;
  }
  internal unsafe static LcUWideString* ConstructWideString(LcUWideString* target)
  {
    *(char**)target = null;
    return target;
  }
  /// <summary>
  /// Assumes target is already constructed, since its pointer is not cleared before raq.
  /// </summary>
  internal unsafe static void AssignWideString(LcUWideString* target, LcUWideString* source)
  {
    raq(target, *(char**)source);
  }
  [SpecialName]
  internal unsafe static LcUWideString* ConstructWideString(LcUWideString* target, LcUWideString* source)
  {
    *(char**)target = null;
    raq(target, *(char**)source);
    return target;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool InvokeGlobalErrorHandler(LcUSysError.Severity severity, LcUComponent* component, int errorId, char* message, void* userData)
  {
    Autodesk.Pelvotor.Api.Interop.LcUComponent managedComponent;
    string text;
    // The cast rebuilds the GCHandle from the raw pointer without allocating a new one, so it
    // stays with whoever allocated it.
    GCHandle handle = (GCHandle)(IntPtr)userData;
    Autodesk.Pelvotor.Api.Interop.LcUSysError.GlobalErrorHandler handler = (Autodesk.Pelvotor.Api.Interop.LcUSysError.GlobalErrorHandler)handle.Target;
    managedComponent = null;
    // A null native component gives the handler null instead of a wrapper.
    if (component != null)
    {
      // The wrapper is created with NativeHandleOwnership.eEXTERNAL around the same native
      // address.
      managedComponent = Autodesk.Pelvotor.Api.Interop.LcUComponent.InternalCreator((IntPtr)(void*)component, NativeHandleOwnership.eEXTERNAL, null);
    }
    // new string(char*) copies up to the first null character, so the managed text does not depend
    // on message after this line.
    text = new string(message);
    // severity is cast between the two enums by numeric value, so their members must keep matching
    // numbers. The handler's bool is returned to the native caller.
    return handler.Invoke((Autodesk.Pelvotor.Api.Interop.LcUSysErrorSeverity)severity, managedComponent, errorId, text);
  }
  /// <summary>
  /// Both validator teardown helpers reach ueb through the LcUOptionValidator view.
  /// </summary>
  internal unsafe static void DestroyNonemptyStringValidator(LcUOptNonemptyStringValidator* validator)
  {
    ueb((LcUOptionValidator*)validator);
  }
  internal unsafe static void DestroySwigValidator(LcUOptSwigValidator* validator)
  {
    ueb((LcUOptionValidator*)validator);
  }
  internal unsafe static void* AllocateNonemptyStringValidator(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void* AllocateSwigValidator(ulong size)
  {
    return sse(size, false);
  }
  /// <summary>
  /// Passes any name already in target to szp, then takes source's pointer and nulls source, so
  /// only target ends up holding the name.
  /// </summary>
  internal unsafe static hw* MoveNameHolder(hw* target, hw* source)
  {
    LcUName* name = *(LcUName**)target;
    if (name != null)
    {
      szp(name);
    }
    *(LcUName**)target = *(LcUName**)source;
    *(LcUName**)source = null;
    return target;
  }
  internal unsafe static void* AllocateNameHolder(ulong size)
  {
    return sse(size, false);
  }
  /// <summary>
  /// The schema field pointer is the reader's first field; it is read, not copied.
  /// </summary>
  internal unsafe static LcUSchemaField* GetReaderField(LcUSchemaInstanceReader* reader)
  {
    return *(LcUSchemaField**)reader;
  }
  internal unsafe static LcUSchemaInstance* ResolveSchemaInstance(LcUSchemaInstance* instance)
  {
    // ves runs first on instance, and its result goes to veq together with instance itself.
    return veq(ves(instance), instance);
  }
  internal unsafe static void* AllocateSchemaInstance(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteSchemaInstance(void* memory)
  {
    ssl(memory, 64ul);
  }
  /// <summary>
  /// FindSchema and IndexOfSchema both hand the vector and schema to tdx and return its int
  /// unchanged.
  /// </summary>
  internal unsafe static int FindSchema(ts* vector, LcUSchema* schema)
  {
    return tdx((LcUVoidPtrVector*)vector, (void*)schema);
  }
  internal unsafe static int IndexOfSchema(LcUSchemaVector* vector, LcUSchema* schema)
  {
    return tdx((LcUVoidPtrVector*)vector, (void*)schema);
  }
  /// <summary>
  /// Adds index to the data pointer read from the first field without checking it against the
  /// vector's size, so index must already be in range.
  /// </summary>
  internal unsafe static LcUSchema** GetSchemaAt(ts* vector, int index)
  {
    return *(LcUSchema***)vector + index;
  }
  [SpecialName]
  internal unsafe static ts* AssignSchemaVector(ts* target, ts* source)
  {
    // naw receives target first and source second; target is returned so that assignments can be
    // chained.
    naw((LcUVoidPtrVector*)target, (LcUVoidPtrVector*)source);
    return target;
  }
  internal unsafe static void ClearSchemaVector(ts* vector)
  {
    snw((LcUVoidPtrVector*)vector);
  }
  internal unsafe static void DeleteSchemaHash(void* memory)
  {
    ssl(memory, 24ul);
  }
  internal unsafe static int SchemaToInt(LcUSchema* schema)
  {
    return (int)vfb(schema);
  }
  internal unsafe static void DeleteStringImpl(void* memory)
  {
    ssl(memory, 24ul);
  }
  internal unsafe static void* AllocateSchemaHash(ulong size)
  {
    return sse(size, false);
  }
  /// <summary>
  /// The edit accessor is handed to spo as an LcUWeakReferenceTarget; DestroySchemaReadAccessor
  /// does the same for the read accessor.
  /// </summary>
  internal unsafe static void DestroySchemaEditAccessor(LcUSchemaEditAccessor* accessor)
  {
    spo((LcUWeakReferenceTarget*)accessor);
  }
  internal unsafe static void* AllocateNamedField(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteNamedField(void* memory)
  {
    ssl(memory, 264ul);
  }
  internal unsafe static void* AllocateComplexField(ulong size)
  {
    return sse(size, false);
  }
  /// <summary>
  /// Complex and group fields are both handed to rho through the LcUSchemaField view.
  /// </summary>
  internal unsafe static void DestroyComplexField(LcUSchemaComplexField* field)
  {
    rho((LcUSchemaField*)field);
  }
  internal unsafe static void DestroyGroupField(LcUSchemaGroupField* field)
  {
    rho((LcUSchemaField*)field);
  }
  /// <summary>
  /// Returns null for every index; field and index are not read.
  /// </summary>
  internal unsafe static LcUSchemaField* GetStructFieldMember(LcUSchemaStructField* field, int index)
  {
    return null;
  }
  internal unsafe static void DeleteStructField(void* memory)
  {
    ssl(memory, 112ul);
  }
  internal unsafe static void* AllocateNamedValueField(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteNamedValueField(void* memory)
  {
    ssl(memory, 264ul);
  }
  internal unsafe static void* AllocateMemberField(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteMemberField(void* memory)
  {
    ssl(memory, 96ul);
  }
  internal unsafe static void* AllocateItemField(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteItemField(void* memory)
  {
    ssl(memory, 96ul);
  }
  internal unsafe static void* AllocateSchemaSwigVector(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void delete(void* memory, void* place, bc.__clr_placement_new_t tag)
  {
  }
  internal unsafe static void* @new(ulong size, void* where, bc.__clr_placement_new_t tag)
  {
    return where;
  }
  internal unsafe static void DeleteSchemaSwigVector(void* memory)
  {
    ssl(memory, 120ul);
  }
  internal unsafe static void* AllocateOwnFieldVector(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteOwnFieldVector(void* memory)
  {
    ssl(memory, 104ul);
  }
  internal unsafe static void* AllocateGuid(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DestroyOwnFieldVector(LcUOwnSchemaFieldVector* vector)
  {
    rha((tt*)vector);
  }
  internal unsafe static int FindField(tt* vector, LcUSchemaField* field)
  {
    return tdx((LcUVoidPtrVector*)vector, (void*)field);
  }
  internal unsafe static int IndexOfField(LcUOwnSchemaFieldVector* vector, LcUSchemaField* field)
  {
    return tdx((LcUVoidPtrVector*)vector, (void*)field);
  }
  /// <summary>
  /// field itself is not stored. vgx(field) is computed first, its result goes into the slot at
  /// position, and the slot pointer returned by szg is passed back.
  /// </summary>
  internal unsafe static LcUSchemaField** InsertFieldCopy(tt* vector, LcUSchemaField** position, LcUSchemaField* field)
  {
    return (LcUSchemaField**)szg((LcUVoidPtrVector*)vector, (void**)position, (void*)vgx(field));
  }
  /// <summary>
  /// Does the same push as PushFieldCopy, except that vgw is called with the vector and field
  /// first, before vgx produces the pointer that snt stores.
  /// </summary>
  internal unsafe static void AppendField(LcUOwnSchemaFieldVector* vector, LcUSchemaField* field)
  {
    vgw(vector, field);
    snt((LcUVoidPtrVector*)vector, (void*)vgx(field));
  }
  internal unsafe static LcUSchemaField** GetFieldAt(tt* vector, int index)
  {
    // As with GetSchemaAt, index is added to the data pointer with no range check.
    return *(LcUSchemaField***)vector + index;
  }
  internal unsafe static void ResizeFieldVector(tt* vector, int count)
  {
    szh((LcUVoidPtrVector*)vector, count);
  }
  internal unsafe static void PushFieldCopy(tt* vector, LcUSchemaField* field)
  {
    snt((LcUVoidPtrVector*)vector, (void*)vgx(field));
  }
  internal unsafe static LcUSchemaField** GetFieldVectorData(tt* vector)
  {
    return *(LcUSchemaField***)vector;
  }
  internal unsafe static LcUSchemaField** GetFieldVectorBegin(tt* vector)
  {
    return *(LcUSchemaField***)vector;
  }
  internal unsafe static void DeleteGuid(void* memory)
  {
    ssl(memory, 24ul);
  }
  internal unsafe static void DeleteCollectionVector(void* memory)
  {
    ssl(memory, 32ul);
  }
  internal unsafe static void* AllocateCoordSystemVector(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteCoordSystemVector(void* memory)
  {
    ssl(memory, 32ul);
  }
  internal unsafe static void* AllocateConceptVector(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteConceptVector(void* memory)
  {
    ssl(memory, 80ul);
  }
  /// <summary>
  /// Concept vectors are handed to qyc as sw, the same type used by the wide-string vector helpers.
  /// </summary>
  internal unsafe static void DestroyConceptVector(LcUOwnSchemaConceptVector* vector)
  {
    qyc((sw*)vector);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool WideStringEquals(LcUWideString* left, LcUWideString* right)
  {
    // Passes the two character pointers to vhj; the LcUWideString objects themselves are not
    // compared.
    return vhj(*(char**)left, *(char**)right);
  }
  /// <summary>
  /// text is stored as given, without a copy, unlike InsertConceptAt, which builds a new wide
  /// string.
  /// </summary>
  internal unsafe static LcUWideString** InsertWideString(sw* vector, LcUWideString** position, LcUWideString* text)
  {
    return (LcUWideString**)szg((LcUVoidPtrVector*)vector, (void**)position, (void*)text);
  }
  /// <summary>
  /// Builds an 8-byte LcUWideString from value as PushWideStringCopy does, then inserts it at the
  /// data pointer plus index; index is not checked here.
  /// </summary>
  internal unsafe static void InsertConceptAt(LcUOwnSchemaConceptVector* vector, int index, char* value)
  {
    LcUWideString* text = (LcUWideString*)sse(8ul, false);
    if (text != null)
    {
      try
      {
        *(char**)text = null;
        raq(text, value);
      }
      catch
      {
        DeleteWideString(text);
        throw;
      }
    }
    szg((LcUVoidPtrVector*)vector, *(void***)vector + index, (void*)text);
  }
  internal unsafe static void EraseWideString(sw* vector, LcUWideString** position)
  {
    // The element at position is released first, with szb on its characters and then its 8-byte
    // block passed to ssl, before snx removes the slot. A null element skips the release, but the
    // slot is still removed.
    LcUWideString* text = *position;
    if (text != null)
    {
      szb(*(char**)text);
      ssl((void*)text, 8ul);
    }
    snx((LcUVoidPtrVector*)vector, (void**)position);
  }
  /// <summary>
  /// index becomes a slot address the same way as in GetWideStringAt, with no range check.
  /// </summary>
  internal unsafe static void RemoveConceptAt(LcUOwnSchemaConceptVector* vector, int index)
  {
    EraseWideString((sw*)vector, *(LcUWideString***)vector + index);
  }
  internal unsafe static void PushWideString(sw* vector, LcUWideString* text)
  {
    snt((LcUVoidPtrVector*)vector, (void*)text);
  }
  /// <summary>
  /// Uses the same build-then-push steps as PushWideStringCopy, but the text comes from a raw char*
  /// instead of another LcUWideString.
  /// </summary>
  internal unsafe static void AppendConcept(LcUOwnSchemaConceptVector* vector, char* value)
  {
    LcUWideString* text = (LcUWideString*)sse(8ul, false);
    if (text != null)
    {
      try
      {
        *(char**)text = null;
        raq(text, value);
      }
      catch
      {
        DeleteWideString(text);
        throw;
      }
    }
    snt((LcUVoidPtrVector*)vector, (void*)text);
  }
  /// <summary>
  /// Releases the current element the same way EraseWideString does, then writes replacement into
  /// the slot, so the element count does not change.
  /// </summary>
  internal unsafe static void ReplaceWideString(sw* vector, LcUWideString** position, LcUWideString* replacement)
  {
    LcUWideString* text = *position;
    if (text != null)
    {
      szb(*(char**)text);
      ssl((void*)text, 8ul);
    }
    *position = replacement;
  }
  /// <summary>
  /// The new string is fully built before ReplaceWideString releases the old one, so a throw from
  /// raq leaves the old element in place.
  /// </summary>
  internal unsafe static void SetConceptAt(LcUOwnSchemaConceptVector* vector, int index, char* value)
  {
    LcUWideString* text = (LcUWideString*)sse(8ul, false);
    if (text != null)
    {
      try
      {
        *(char**)text = null;
        raq(text, value);
      }
      catch
      {
        DeleteWideString(text);
        throw;
      }
    }
    ReplaceWideString((sw*)vector, *(LcUWideString***)vector + index, text);
  }
  internal unsafe static LcUWideString** GetWideStringAt(sw* vector, int index)
  {
    return *(LcUWideString***)vector + index;
  }
  internal unsafe static void DeleteUnresolvedReference(void* memory)
  {
    ssl(memory, 24ul);
  }
  internal unsafe static void DestroySchemaReadAccessor(LcUSchemaReadAccessor* accessor)
  {
    spo((LcUWeakReferenceTarget*)accessor);
  }
  internal unsafe static void DeleteSchemaCoordSystem(void* memory)
  {
    ssl(memory, 24ul);
  }
  internal unsafe static LcUGuid* ConstructGuid(LcUGuid* guid, char* text)
  {
    // tcu is called on guid before vka receives it together with text.
    tcu(guid);
    vka(guid, text);
    return guid;
  }
  internal unsafe static void* AllocateRaw(ulong size)
  {
    // Uses the C runtime malloc, so memory from here must go back through FreeRaw or FreeRawBlock,
    // which call free, and not through ssl.
    return malloc(size);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ValidateSwigOption(LcUOptSwigValidator* validator, LcUOptionSet* @set, int index, LcUData* data, LcUWideStringBuffer* errorMessage)
  {
    // Returns true without reading data or writing errorMessage; the range and display queries
    // below return false.
    return true;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool GetSwigValidatorRange(LcUOptSwigValidator* validator, LcUOptionSet* @set, int index, LcUData* minValid, LcUData* maxValid)
  {
    return false;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool GetSwigValidatorDisplay(LcUOptSwigValidator* validator, LcUOptionSet* @set, int index, LcUData* displayData)
  {
    return false;
  }
  internal unsafe static void FreeRaw(void* memory)
  {
    free(memory);
  }
  internal unsafe static void DeleteOptionSetBase(void* memory)
  {
    ssl(memory, 40ul);
  }
  internal unsafe static void* AllocateSwigOptionSet(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteSwigOptionSet(void* memory)
  {
    ssl(memory, 48ul);
  }
  internal unsafe static void* AllocateRTAccessCallback(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteRTAccessCallback(void* memory)
  {
    ssl(memory, 16ul);
  }
  internal unsafe static void* AllocateEditAccessCallback(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteEditAccessCallback(void* memory)
  {
    ssl(memory, 24ul);
  }
  internal unsafe static void* AllocateValidateCallback(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteValidateCallback(void* memory)
  {
    ssl(memory, 24ul);
  }
  internal unsafe static void* AllocateDisplayCallback(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void DeleteDisplayCallback(void* memory)
  {
    ssl(memory, 32ul);
  }
  internal unsafe static void* AllocateExOptionSet(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void* AllocateRawBlock(ulong size)
  {
    return malloc(size);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsOptionHidden(LcUSwigOptionSet* optionSet, int index)
  {
    // Option-set queries from here through GetOptionSetFlags return fixed values (false, null,
    // zero, the default profile) or do nothing, whatever index is passed.
    return false;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsOptionLocked(LcUSwigOptionSet* optionSet, int index)
  {
    return false;
  }
  internal unsafe static sbyte* GetOptionSetName(LcUSwigOptionSet* optionSet)
  {
    return null;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsOptionSetModified(LcUSwigOptionSet* optionSet)
  {
    return false;
  }
  internal unsafe static void ResetOptionSet(LcUSwigOptionSet* optionSet)
  {
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool ValidateOption(LcUSwigOptionSet* optionSet, int index, LcUData* data, LcUWideStringBuffer* errorMessage)
  {
    // Unlike ValidateSwigOption, this returns false for every input.
    return false;
  }
  internal unsafe static LcUOptionSet* GetOptionSetFor(LcUSwigOptionSet* optionSet, int index, LcUData* data)
  {
    return null;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool GetOptionRange(LcUSwigOptionSet* optionSet, int index, LcUData* minValid, LcUData* maxValid)
  {
    return false;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool GetOptionDisplay(LcUSwigOptionSet* optionSet, int index, LcUData* displayData)
  {
    return false;
  }
  internal unsafe static LcUOptionSet.Profile GetOptionProfile(LcUSwigOptionSet* optionSet, int index)
  {
    return default(LcUOptionSet.Profile);
  }
  internal unsafe static void SetOptionUserFlags(LcUSwigOptionSet* optionSet, int index, uint userFlags)
  {
  }
  internal unsafe static uint GetOptionUserFlags(LcUSwigOptionSet* optionSet, int index)
  {
    return 0U;
  }
  internal unsafe static uint GetOptionFlags(LcUSwigOptionSet* optionSet, int index)
  {
    return 0U;
  }
  internal unsafe static void GetOptionName(LcUSwigOptionSet* optionSet, int index, LcUStringBuffer* name)
  {
  }
  internal unsafe static void GetOptionDisplayName(LcUSwigOptionSet* optionSet, int index, LcUStringBuffer* name)
  {
  }
  internal unsafe static int GetOptionCount(LcUSwigOptionSet* optionSet)
  {
    // Returns zero for every set, without reading optionSet.
    return 0;
  }
  internal unsafe static uint GetOptionSetFlags(LcUSwigOptionSet* optionSet)
  {
    return 0U;
  }
  /// <summary>
  /// GetOptionText, SupportsProfile and HasProfile are the option-set queries here that forward
  /// their arguments, to vpc, vpg and vph through the LcUOptionSet view.
  /// </summary>
  internal unsafe static char* GetOptionText(LcUSwigOptionSet* optionSet, int index)
  {
    return vpc((LcUOptionSet*)optionSet, index);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool SupportsProfile(LcUSwigOptionSet* optionSet, LcUOptionSet.Profile profile)
  {
    return vpg((LcUOptionSet*)optionSet, profile);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool HasProfile(LcUSwigOptionSet* optionSet, LcUOptionSet.Profile profile)
  {
    return vph((LcUOptionSet*)optionSet, profile);
  }
  internal unsafe static void FreeRawBlock(void* memory)
  {
    free(memory);
  }
  internal unsafe static void* AllocateOptionData(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static void SetOptionDataCopy(LcUExOptionSet* optionSet, int index, LcUOptionData* data)
  {
    // vkx builds a copy of data in a 64-byte block. On a throw, pta gets the block before the
    // exception is rethrown, and if sse returns null, the null copy still reaches vkv.
    LcUOptionData* memory = (LcUOptionData*)sse(64ul, false);
    LcUOptionData* copy = null;
    if (memory != null)
    {
      try
      {
        copy = vkx(memory, data);
      }
      catch
      {
        pta(memory);
        throw;
      }
    }
    vkv(optionSet, index, copy);
  }
  /// <summary>
  /// Uses the same copy steps as SetOptionDataCopy, but the result goes to vkw with no index.
  /// </summary>
  internal unsafe static void AddOptionDataCopy(LcUExOptionSet* optionSet, LcUOptionData* data)
  {
    LcUOptionData* memory = (LcUOptionData*)sse(64ul, false);
    LcUOptionData* copy = null;
    if (memory != null)
    {
      try
      {
        copy = vkx(memory, data);
      }
      catch
      {
        pta(memory);
        throw;
      }
    }
    vkw(optionSet, copy);
  }
  internal unsafe static void* AllocateOptionDataBlock(ulong size)
  {
    return sse(size, false);
  }
  internal unsafe static LcUString* OptionDataAsString(LcUOptionData* data)
  {
    return (LcUString*)data;
  }
  internal unsafe static void SetOptionDataName(LcUOptionData* data, sbyte* name)
  {
    // name is written through the LcUString view at offset zero of the option data, the same view
    // that OptionDataAsString returns.
    qxq((LcUString*)data, name);
  }
  /// <summary>
  /// Takes no action; VerifyRange below does the same.
  /// </summary>
  internal unsafe static void CheckCompatible(std.hv* iterator, std.hv* other)
  {
  }
  internal unsafe static long IteratorDistance(std.hv* iterator, std.hv* other)
  {
    // Subtracts the first 64-bit fields and shifts right by 4, counting 16-byte steps: positions
    // 64 bytes apart give 4, and the result is negative when other holds the higher address.
    return (*(long*)iterator - *(long*)other) >> 4;
  }
  internal unsafe static void VerifyRange(std.hv* first, std.hv* last)
  {
  }
  /// <summary>
  /// These readers all return the LcUData pointer held in the hv's first field; UnfancyPointer and
  /// PassPointer return their argument unchanged.
  /// </summary>
  internal unsafe static LcUData* UnwrapIterator(std.hv* iterator)
  {
    return *(LcUData**)iterator;
  }
  internal unsafe static LcUData* UnfancyPointer(LcUData* pointer)
  {
    return pointer;
  }
  internal unsafe static LcUData* DereferenceIterator(std.hv* iterator)
  {
    return *(LcUData**)iterator;
  }
  internal unsafe static LcUData* UnwrapIteratorPointer(std.hv* iterator)
  {
    return *(LcUData**)iterator;
  }
  internal unsafe static LcUData* PassPointer(LcUData* pointer)
  {
    return pointer;
  }
  /// <summary>
  /// SetIterator stores position in the first field; SeekIterator below stores the value that
  /// position points to.
  /// </summary>
  internal unsafe static void SetIterator(std.hv* iterator, LcUData* position)
  {
    *(LcUData**)iterator = position;
  }
  internal unsafe static LcUData** PassPointerArgument(LcUData** argument)
  {
    return argument;
  }
  internal unsafe static void SeekIterator(std.hv* iterator, LcUData** position)
  {
    *(LcUData**)iterator = *position;
  }
  /// <summary>
  /// Stores value in the holder's first field and returns holder, so it can be used on
  /// uninitialized memory.
  /// </summary>
  internal unsafe static hl.__l2.hu* ConstructDataHolder(hl.__l2.hu* holder, LcUData* value)
  {
    *(LcUData**)holder = value;
    return holder;
  }
  /// <summary>
  /// Only position is stored in the first field; container is not read.
  /// </summary>
  internal unsafe static std.hv* ConstructIterator(std.hv* iterator, LcUData* position, std._Container_base0* container)
  {
    *(LcUData**)iterator = position;
    return iterator;
  }
  internal unsafe static std.sk* PassValue(std.sk* value)
  {
    return value;
  }
  /// <summary>
  /// Copies the first pointer field from source into target; unlike AssignSchemaVector, the source
  /// comes first here.
  /// </summary>
  internal unsafe static std.hv* CopyIterator(std.qm* source, std.hv* target)
  {
    *(LcUData**)target = *(LcUData**)source;
    return target;
  }
  internal unsafe static void DataToString(LcUData* data, LcUWideStringBuffer* text)
  {
    vpu(data, text);
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType15(LcUData* data)
  {
    // Each IsDataTypeN reads the first 32-bit field of the LcUData and compares it with N; for a
    // value holding 15, only IsDataType15 returns true.
    return *(int*)data == 15;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType16(LcUData* data)
  {
    return *(int*)data == 16;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType14(LcUData* data)
  {
    return *(int*)data == 14;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType13(LcUData* data)
  {
    return *(int*)data == 13;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType12(LcUData* data)
  {
    return *(int*)data == 12;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType8(LcUData* data)
  {
    return *(int*)data == 8;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType5(LcUData* data)
  {
    return *(int*)data == 5;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType4(LcUData* data)
  {
    return *(int*)data == 4;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType9(LcUData* data)
  {
    return *(int*)data == 9;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType3(LcUData* data)
  {
    return *(int*)data == 3;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType2(LcUData* data)
  {
    return *(int*)data == 2;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType7(LcUData* data)
  {
    return *(int*)data == 7;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType11(LcUData* data)
  {
    return *(int*)data == 11;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType10(LcUData* data)
  {
    return *(int*)data == 10;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType6(LcUData* data)
  {
    return *(int*)data == 6;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  internal unsafe static bool IsDataType1(LcUData* data)
  {
    // Together these checks cover 1 through 16; a stored value outside that range makes every
    // IsDataTypeN return false.
    return *(int*)data == 1;
  }
}
