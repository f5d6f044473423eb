// Stands in for the 3D-model host's native functions that the managed API calls (unqualified from
// Module1 and the wrappers through `using static NativeFunctions;`, or through NativeMethods,
// NativeModule, StaticsBlock and the C++ runtime, std). The host cannot be had: every function
// does nothing and returns the default value, but for the item selections (LcOpSelection), whose
// paths SelectionStore keeps (NativeMethods.Selection.cs), the test folder of a clash element,
// whose children are the element's tests (GroupItemGetChild/GetNumChildren/FindChild, see
// NativeMethods.ClashElement.008.cs), the grid functions, which keep what is set on their records
// (GridRecord, at the end), the file resolver and the registering of its resolve callbacks (see
// NativeMethods.FileResolve.cs), and the few functions at the end of this file whose comments say what
// they give.
#pragma warning disable 0649, 0169
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;
public static unsafe partial class LcLVecInterop
{
    public static void lvecRelease(LcLVec* a0) { }
    public static void Delete(LcLVec* a0, ulong a1) { }
    public static double lvecGetResop() { return default; }
    public static void lvecSetResop(double a0) { }
    public static double lvecGetResnor() { return default; }
    public static void lvecSetResnor(double a0) { }
    public static double lvecGetResabs() { return default; }
    public static void lvecSetResabs(double a0) { }
}
public static unsafe partial class LcLWeakTransform3DComponents
{
    public static LcUWeakReferenceHandle* makeWeakRef(LcUWeakReferenceTarget* a0) { return default; }
}
public static unsafe partial class LcMath
{
    public static int EpsilonMultiplier() { return default; }
}
public static unsafe partial class LcMemory
{
    public static void Free(LcOpAutoSave* a0, ulong a1) { }
    public static void Free(LcOpCurrentSavedView* a0, ulong a1) { }
}
public static unsafe partial class LcPersistentControlInt
{
    public static void DisassociateObject(LcOpDiff* a0, int a1) { }
}
public static unsafe partial class LcUEngineUtilityFunctions
{
    public static void Delete(void* a0, ulong a1) { }
    public static LcLMatrix3f* New(ulong a0) { return default; }
}
public static unsafe partial class LcUMemory
{
    public static LcLUnitVec3f* New(ulong a0) { return (LcLUnitVec3f*)System.Runtime.InteropServices.Marshal.AllocHGlobal((System.IntPtr)(long)a0); }
    public static void Delete(void* a0, ulong a1) { NativeMethods.Free3(a0); }
    public static int Alignment;
}
public static unsafe partial class LcUSQL
{
    public static int columnBlobSize(LcUSQLiteStatement* a0, int a1) { return default; }
    public static byte* columnBlob(LcUSQLiteStatement* a0, int a1) { return default; }
    public static void statementUnref(LcUSQLiteStatement* a0) { }
    public static void statementDelete(LcUSQLiteStatement* a0, uint a1) { NativeMethods.StatementDelete(a0); }
    public static global::LcUSQLite.Status statementReset(LcUSQLiteStatement* a0) { return NativeMethods.StatementReset(a0); }
    public static global::LcUSQLite.Status statementStep(LcUSQLiteStatement* a0) { return NativeMethods.StatementStep(a0); }
    public static int columnCount(LcUSQLiteStatement* a0) { return NativeMethods.StatementReader(a0).FieldCount; }
    public static global::LcUSQLite.DataType columnType(LcUSQLiteStatement* a0, int a1) { return NativeMethods.ColumnType(a0, a1); }
    public static double columnDouble(LcUSQLiteStatement* a0, int a1) { return NativeMethods.StatementReader(a0).GetDouble(a1); }
    public static long columnInt64(LcUSQLiteStatement* a0, int a1) { return NativeMethods.StatementReader(a0).GetInt64(a1); }
    public static int columnInt32(LcUSQLiteStatement* a0, int a1) { return NativeMethods.StatementReader(a0).GetInt32(a1); }
    public static int columnStringLength(LcUSQLiteStatement* a0, int a1) { return default; }
    public static string columnString(LcUSQLiteStatement* a0, int a1) { return NativeMethods.StatementReader(a0).GetString(a1); }
    public static string columnName(LcUSQLiteStatement* a0, int a1) { return NativeMethods.StatementReader(a0).GetName(a1); }
    public static LcUSQLiteStatement* statementNew() { return NativeMethods.StatementNew(); }
    public static global::LcUSQLite.Status statementPrepare(LcUSQLiteStatement* a0, LcUSQLiteConnection* a1, string a2) { return NativeMethods.StatementPrepare(a0, a1, a2); }
    public static int bindParameterCount(LcUSQLiteStatement* a0) { return default; }
    public static global::LcUSQLite.Status bindDouble(LcUSQLiteStatement* a0, int a1, double a2) { return default; }
    public static global::LcUSQLite.Status bindInt(LcUSQLiteStatement* a0, int a1, int a2) { return default; }
    public static global::LcUSQLite.Status bindInt64(LcUSQLiteStatement* a0, int a1, long a2) { return default; }
    public static global::LcUSQLite.Status bindNull(LcUSQLiteStatement* a0, int a1) { return default; }
    public static global::LcUSQLite.Status statementRelease(LcUSQLiteStatement* a0) { return NativeMethods.StatementRelease(a0); }
}
public static unsafe partial class LcUUSQLiteReplicatorInterop
{
    public static void changeQueryUnref(LcUSQLiteChangeQuery* a0) { }
    public static void changeQueryDelete(LcUSQLiteChangeQuery* a0, uint a1) { }
    public static global::LcUSQLite.Status changeQueryStep(LcUSQLiteChangeQuery* a0) { return default; }
    public static global::LcUSQLite.Status changeQueryReset(LcUSQLiteChangeQuery* a0) { return default; }
    public static long changeQueryGetRowId(LcUSQLiteChangeQuery* a0) { return default; }
    public static string changeQueryGetTableName(LcUSQLiteChangeQuery* a0) { return string.Empty; }
    public static global::LcUSQLiteChangeQuery.ChangeType changeQueryGetChangeType(LcUSQLiteChangeQuery* a0) { return default; }
}
public static unsafe partial class LcUWeakReference
{
    public static void Release(LcUWeakReferenceHandle* a0) { }
    public static LcUWeakReferenceHandle* GetBorrowed(LcUWeakReferenceTarget* a0) { return default; }
    public static void ReleaseWeakReference(LcUWeakReferenceHandle* a0) { }
}
public static unsafe partial class LcstringHelper
{
}
public static unsafe partial class NativeFunctions
{
    public static LcOpComment* sse(ulong a0, bool a1) { return default; }
    public static LcOpComment* qxf(LcOpComment* a0, LcOpComment* a1) { return default; }
    public static void snt(LcUVoidPtrVector* a0, void* a1) { }
    public static void ssl(void* a0, ulong a1) { }
    public static void qxq(LcUString* a0, sbyte* a1) { }
    public static void szh(LcUVoidPtrVector* a0, int a1) { }
    public static void raq(LcUWideString* a0, char* a1) { }
    public static void szb(char* a0) { }
    public static void vbb(LcOpExchangeComponent* a0, uint a1) { }
    public static void mun(void* a0, ulong a1) { }
    public static void vbo(LcOpSimpleProgress* a0) { }
    public static void vbs(LcOpProgress* a0, char* a1) { }
    public static void ueb(LcUOptionValidator* a0) { }
    public static void szp(LcUName* a0) { }
    public static int ves(LcUSchemaInstance* a0) { return default; }
    public static int tdx(LcUVoidPtrVector* a0, void* a1) { return default; }
    public static void naw(LcUVoidPtrVector* a0, LcUVoidPtrVector* a1) { }
    public static void snw(LcUVoidPtrVector* a0) { }
    public static int vfb(LcUSchema* a0) { return default; }
    public static void spo(LcUWeakReferenceTarget* a0) { }
    public static void rho(LcUSchemaField* a0) { }
    public static LcUSchemaField** szg(LcUVoidPtrVector* a0, void** a1, void* a2) { return default; }
    public static void* vgx(LcUSchemaField* a0) { return default; }
    public static void vgw(LcUOwnSchemaFieldVector* a0, LcUSchemaField* a1) { }
    public static bool vhj(char* a0, char* a1) { return default; }
    public static void snx(LcUVoidPtrVector* a0, void** a1) { }
    public static void LcOaClipPlaneSet_release(LcOaClipPlaneSet* a0) { }
    public static void LcOaClipPlaneSet_Destroy(LcOaClipPlaneSet* a0, int a1) { }
    public static void LcUWeakReferenceHandle_Release(LcUWeakReferenceHandle* a0) { }
    public static bool LcOaClipPlaneSet_EqualValue(LcOaClipPlaneSet* a0, LcOaClipPlaneSet* a1) { return default; }
    public static void tcu(LcUGuid* a0) { }
    public static void vka(LcUGuid* a0, char* a1) { }
    /// <summary>
    /// The C runtime's malloc returns a pointer to a block of at least the asked number of bytes,
    /// or null only when memory runs out; this stub always returns null, so every caller sees a
    /// failed allocation.
    /// </summary>
    public static void* malloc(ulong a0) { return default; }
    /// <summary>
    /// The C runtime's free releases a block that malloc handed out; this stub releases nothing and
    /// ignores its argument.
    /// </summary>
    public static void free(void* a0) { }
    public static char* vpc(LcUOptionSet* a0, int a1) { return default; }
    public static LcOaClipPlane* LcOaClipPlaneSet_get(LcOaClipPlaneSet* a0, int a1) { return default; }
    public static LcUOptionData* vkx(LcUOptionData* a0, LcUOptionData* a1) { return default; }
    public static void vkv(LcUExOptionSet* a0, int a1, LcUOptionData* a2) { }
    public static System.IntPtr LcOaClipPlaneSet_getCurrentPlane(LcOaClipPlaneSet* a0) { return default; }
    public static void vkw(LcUExOptionSet* a0, LcUOptionData* a1) { }
    public static int LcOaClipPlaneSet_size(LcOaClipPlaneSet* a0) { return default; }
    public static bool LcOaClipPlaneSet_IsLinked(LcOaClipPlaneSet* a0) { return default; }
    public static void LcOaClipPlaneSet_SetLinked(LcOaClipPlaneSet* a0, bool a1) { }
    public static void vpu(LcUData* a0, LcUWideStringBuffer* a1) { }
    public static int LcOaClipPlaneSet_getCurrentPlaneIndex(LcOaClipPlaneSet* a0) { return default; }
    public static void LcOaClipPlaneSet_setCurrentPlaneIndex(LcOaClipPlaneSet* a0, int a1) { }
    public static bool zns(LcLVec3f* a0, LcLVec3f* a1, double a2) { return default; }
    public static uint ssj(LcLBaseVec2f* a0) { return default; }
    public static double nnp(LcLVec2f* a0) { return default; }
    public static double ssp(LcLVec2f* a0) { return default; }
    public static bool LcOaClipPlaneSet_IsOffsetPlanes(LcOaClipPlaneSet* a0, LcOaClipPlaneSet* a1) { return default; }
    public static void ssd(LcUData* a0, LcUData* a1) { }
    public static void ssg(LcUData* a0) { }
    public static bool nmk(LcLPos2f* a0) { return default; }
    public static bool znx(LcLPos2f* a0, LcLPos2f* a1, double a2) { return default; }
    public static bool LcOaClipPlaneSet_IsEnabled(LcOaClipPlaneSet* a0) { return default; }
    public static void nob(LcLVec2f* a0) { }
    public static void LcOaClipPlaneSet_SetEnabled(LcOaClipPlaneSet* a0, bool a1) { }
    public static bool nnr(LcLVec2f* a0) { return default; }
    public static bool znz(LcLVec2f* a0, LcLVec2f* a1, double a2) { return default; }
    public static System.IntPtr LcOaClipPlaneSet_GetBox(LcOaClipPlaneSet* a0) { return default; }
    public static void suv(long a0) { }
    public static void nrc(LcNvCamera* a0, LcNvCamera* a1) { }
    public static void LcOaClipPlaneSet_SetBox(LcOaClipPlaneSet* a0, LcLBox3f* a1) { }
    public static void LcOaClipPlaneSet_GetOrientedBox(LcOaClipPlaneSet* a0, LcLBox3f* a1, LcLRotation3f* a2) { }
    public static void swk(LcOaClipPlaneSet* a0, LcOaClipPlaneSet* a1) { }
    public static System.IntPtr LcOaClipPlaneSet_GetRange(LcOaClipPlaneSet* a0) { return default; }
    public static bool sya(LcOaClipPlane* a0) { return default; }
    public static void LcOaClipPlaneSet_SetRange(LcOaClipPlaneSet* a0, LcLBox3f* a1) { }
    public static void vpv(LcUData* a0, long a1) { }
    public static void vpw(LcUData* a0, sbyte* a1) { }
    public static LcOaURLDef* sza(LcOaURLDef* a0, LcOaURLDef* a1) { return default; }
    public static void vpx(LcUData* a0, ulong a1) { }
    public static void vpy(LcUData* a0, double a1, double a2) { }
    public static bool LcOaClipPlaneSet_Clips(LcOaClipPlaneSet* a0, LcLPos3f* a1) { return default; }
    public static void vpz(LcUData* a0, double a1, double a2, double a3) { }
    public static void vqa(LcUData* a0, LcUName* a1) { }
    public static void szc(LcOaURLDef* a0, uint a1) { }
    public static void LcOaClipPlaneSet_SetTransform(LcOaClipPlaneSet* a0, int a1, LcLTransform3f* a2) { }
    public static void LcOaClipPlaneSet_Transform(LcOaClipPlaneSet* a0, LcLTransform3f* a1) { }
    public static void LcOaClipPlaneSet_Translate(LcOaClipPlaneSet* a0, int a1, LcLVec3f* a2) { }
    public static bool vsa(sbyte* a0, LcUWideStringBuffer* a1) { return default; }
    public static void vsn(LcUVoidPtrVector* a0, LcUVoidPtrVector* a1) { }
    public static void szb(long a0) { }
    public static void srg(LcLPos3f* a0, uint a1) { }
    public static bool szf(LcOaProperty* a0, LcOaProperty* a1) { return default; }
    public static void LcOaClipPlaneSet_SetOrientedBox(LcOaClipPlaneSet* a0, LcLBox3f* a1, LcLRotation3f* a2) { }
    public static void szr(LcOaProperty* a0, uint a1) { }
    public static void LcOaClipPlaneSet_FitToBox(LcOaClipPlaneSet* a0, LcLBox3f* a1) { }
    public static void mun(sbyte* a0, ulong a1) { }
    public static void vtf(sbyte* a0) { }
    public static void LcOaClipPlaneSet_CopyFrom(LcOaClipPlaneSet* a0, LcOaClipPlaneSet* a1) { }
    public static void tct(LcOaPathLinkGuidIt* a0, LcOaPathLinkGuidIt* a1) { }
    public static LcOaModelItem* tdj(LcOaPathLink* a0) { return default; }
    public static char[] file_info_get_current_sheet_key(LcOpFileInfo* a0) { return default; }
    public static void snf(LcUWideStringBuffer* a0) { }
    public static System.IntPtr file_info_get_current_sheet(LcOpFileInfo* a0) { return default; }
    public static void __ExceptionPtrDestroy(exception_ptr* a0) { }
    /// <summary>
    /// In the COM support library, _com_issue_error throws a _com_error carrying the given HRESULT;
    /// this stub returns normally, so the caller carries on past the error.
    /// </summary>
    public static void _com_issue_error(int a0) { }
    public static System.IntPtr file_info_extended_properties(LcOpFileInfo* a0) { return default; }
    /// <summary>
    /// Windows' VariantInit sets the variant's type to VT_EMPTY; this stub leaves the variant's
    /// memory as it was.
    /// </summary>
    public static void VariantInit(tagVARIANT* a0) { }
    /// <summary>
    /// Windows' VariantCopy clears the destination variant, copies the source into it and returns
    /// an HRESULT; this stub copies nothing and returns 0, which reads as S_OK, so callers see a
    /// successful copy of an unchanged destination.
    /// </summary>
    public static int VariantCopy(tagVARIANT* a0, tagVARIANT* a1) { return default; }
    public static bool vyo(long a0, long a1) { return default; }
    public static void rxw(LcUStringBuffer* a0, sbyte* a1) { }
    public static void tnc(LcUFileProtocol* a0) { }
    public static void psi(LcOpBoolRefCountedBase* a0) { }
    public static void C_Vec3f_CleanupWrapper(LcLVec3f* a0) { }
    public static void C_Vec3f_cleanup(LcLVec3f* a0, int a1) { }
    public static void C_WR_Cleanup(LcUWeakReferenceHandle* a0) { }
    public static void vyy(LcUBaseWeakReference* a0, LcUBaseWeakReference* a1) { }
    public static void wac(LcUSysCondition* a0) { }
    public static int C_cons_Vec3f() { return default; }
    public static int C_ctor_Vec3f(LcLVec3f* a0, LcLVec3f* a1) { return default; }
    public static void vzf(LcUSysSemaphore* a0) { }
    public static void wad(LcUStreamBlockStore* a0, LcUStreamBlockStore* a1) { }
    public static long vzi(LcUVoidPtrDictIt* a0) { return default; }
    public static LcOaPropOverrideCategory* tir(LcOaPropOverrideCategory* a0, LcOaPropOverrideCategory* a1) { return default; }
    public static LcOaPropOverrideCategory** szg(LcUVoidPtrVector* a0, void** a1, LcOaPropOverrideCategory* a2) { return default; }
    public static bool qjc(LcLVec2f* a0, LcLVec2f* a1) { return default; }
    public static bool qjc(LcLVec3f* a0, LcLVec3f* a1) { return default; }
    public static void rza(LcLMatrix2f* a0, LcLMatrix2f* a1) { }
    public static void tja(LcOaPropOverrideCategory* a0, int a1) { }
    public static int C_eq_Vec3f(LcLVec3f* a0, LcLVec3f* a1) { return default; }
    public static bool vzq(LcOaPropertyAttribute* a0, LcOaPropertyAttribute* a1) { return default; }
    public static long vzs(LcOpSavedItemGuidSetIt* a0) { return default; }
    public static void vzz(LcOwRenderWndProps* a0, ulong a1, LcOwRenderWndProps* a2, ulong a3) { }
    public static void vzv(LcOglNode* a0) { }
    public static int Value_VECTOR3D() { return default; }
    public static void* mvq(ulong a0) { return default; }
    public static int C_eq_Vec3f2(LcLVec3f* a0, LcLVec3f* a1, double a2) { return default; }
    public static void snt(LcUVoidPtrVector* a0, LcOaPropOverrideCategory* a1) { }
    public static void snt(LcUVoidPtrVector* a0, LcOpElementRecord* a1) { }
    public static void ssl(void* a0, int a1) { }
    public static LcUString* tjv() { return default; }
    public static int Value_DIRECTION3D() { return default; }
    public static LcUString* tmh() { return default; }
    public static void tna(char* a0, LcUWideStringBuffer* a1) { }
    public static LcUString* tnk() { return default; }
    public static int C_eq_Vec3fDir2(LcLVec3f* a0, LcLVec3f* a1, double a2) { return default; }
    public static LcUString* toy() { return default; }
    public static void wah(int a0) { }
    public static int C_ToColor(LcLColor3f* a0) { return default; }
    public static int C_IsZero(LcLVec3f* a0) { return default; }
    public static int C_Length(LcLVec3f* a0) { return default; }
    public static void** tru(LcUVoidPtrDict* a0, void* a1) { return default; }
    public static LcUString* tsh() { return default; }
    public static int C_Length2(LcLVec3f* a0) { return default; }
    public static LcUString* tsx() { return default; }
    public static int C_AngleBetween(LcLVec3f* a0, LcLVec3f* a1) { return default; }
    public static bool meq;
    public static bool mep;
    /// <summary>
    /// Windows' DebugBreak raises a breakpoint exception in the calling process; this stub returns
    /// at once.
    /// </summary>
    public static void DebugBreak() { }
    public static void ttv(LcOpRule* a0, int a1) { }
    public static int C_AngleWithReference(LcLVec3f* a0, LcLVec3f* a1, LcLVec3f* a2) { return default; }
    public static int C_Dot(LcLVec3f* a0, LcLVec3f* a1) { return default; }
    public static int C_HashCode(LcLBaseVec3f* a0) { return default; }
    public static LcUString* tuc() { return default; }
    public static void WeakReferenceHandle_Destroy(LcUWeakReferenceHandle* a0) { }
    public static LcUString* tyh() { return default; }
    public static LcUString* ufj() { return default; }
    public static LcUString* uig() { return default; }
    public static LcUString* uik() { return default; }
    public static LcUString* ujd() { return default; }
    public static LcUString* ujz() { return default; }
    public static LcUString* ukb() { return default; }
    public static void ukl(LcOpSelectionSet* a0, LcOpState* a1) { }
    public static LcUString* ukf() { return default; }
    public static LcUString* ukj() { return default; }
    public static void uyo(LcOpSelection* a0, bool a1) { }
    public static LcUString* ukp() { return default; }
    public static LcOpElementClass* ukv() { return default; }
    public static LcOpElementClass* uky() { return default; }
    public static LcOpElementClass* ula() { return default; }
    public static LcOpElementClass* ulk() { return default; }
    public static void umu(LcOpRedline* a0) { }
    public static void umg(LcLPos2fList* a0) { }
    public static void sgp(string a0, string a1, bool a2) { }
    /// <summary>
    /// Windows' GetUserNameW reports the name of the user the calling thread runs as; this stub
    /// always gives null.
    /// </summary>
    public static string GetUserNameW() { return default; }
    public static void* mvo(ulong a0) { return default; }
    public static void mwb() { }
    public static void DCleanupQueue(LcUSQLiteConnection* a0) { }
    public static void DCleanupDeref(LcUSQLiteConnection* a0) { }
    public static global::LcUSQLite.Status DCloseImpl(LcUSQLiteConnection* a0) { return default; }
    public static int DGetChangesImpl(LcUSQLiteConnection* a0) { return NativeRecordStore<SQLiteConnectionRecord>.Of(a0).Changes; }
    public static void snk(LcUStringBuffer* a0) { }
    public static int DGetErrorImpl(LcUSQLiteConnection* a0) { return NativeRecordStore<SQLiteConnectionRecord>.Of(a0).Error; }
    public static char[] DGetErrorMsgImpl(LcUSQLiteConnection* a0) { return NativeRecordStore<SQLiteConnectionRecord>.Of(a0).ErrorMessage.ToCharArray(); }
    public static int DGetUserErrorCodeImpl(LcUSQLiteConnection* a0) { return default; }
    public static char[] DGetUserErrorMsgImpl(LcUSQLiteConnection* a0) { return default; }
    public static void soa(LcLFrustum3f* a0, double a1, double a2, double a3, double a4, double a5, double a6) { }
    public static void sob(LcLFrustum3f* a0, double a1, double a2, double a3, double a4, double a5, double a6) { }
    public static void nis(LcLUnitVec3f* a0, LcLUnitVec3f* a1) { }
    public static void DCleanupQueue(LcUSQLite* a0) { }
    public static void DCleanupDelete(void* a0) { }
    public static bool sov(LcLBox3f* a0, LcLPos3f* a1) { return default; }
    public static double sox(LcLBox3f* a0) { return default; }
    public static double sow(LcLBox3f* a0) { return default; }
    public static bool ncv(LcLBox3f* a0) { return default; }
    public static bool ncx(LcLBox3f* a0) { return default; }
    public static bool spc(LcLBox2f* a0, LcLPos2f* a1) { return default; }
    public static double spd(LcLBox2f* a0) { return default; }
    public static bool ndn(LcLBox2f* a0) { return default; }
    public static bool ndp(LcLBox2f* a0) { return default; }
    public static void nfh(LcLTransform3f* a0, LcLTransform3f* a1) { }
    public static void spp(LcLTransform3f* a0, LcLTransform3f* a1) { }
    public static LcLVec3f* znk(LcLTransform3f* a0) { return default; }
    public static LcLMatrix3f* znl(LcLTransform3f* a0) { return default; }
    public static void spy(LcLMatrix4f* a0, LcLMatrix4f* a1) { }
    public static void sqt(LcLMatrix3f* a0) { }
    public static void znm(LcLMatrix4f* a0, LcLMatrix3f* a1) { }
    public static void ngx(LcLRotation3f* a0, double* a1) { }
    public static void ngx(LcLRotation3f* a0, LcLUnitVec3f* a1, LcLUnitVec3f* a2, LcLUnitVec3f* a3) { }
    public static void ngx(LcLRotation3f* a0, LcLUnitVec3f* a1, LcLUnitVec3f* a2) { }
    public static void ngx(LcLRotation3f* a0, LcLUnitVec3f* a1, double a2) { }
    public static uint srt(LcLBaseVec3f* a0) { return default; }
    public static double nku(LcLVec3f* a0) { return default; }
    public static double srz(LcLVec3f* a0) { return default; }
    public static bool nhq(LcLPos3f* a0) { return default; }
    public static bool zno(LcLPos3f* a0, LcLPos3f* a1, double a2) { return default; }
    public static void nlk(LcLVec3f* a0) { }
    public static double nki(LcLVec3f* a0, LcLVec3f* a1) { return default; }
    public static bool niv(LcLUnitVec3f* a0) { return default; }
    public static bool znq(LcLUnitVec3f* a0, LcLUnitVec3f* a1, double a2) { return default; }
    public static bool njo(LcLColor3f* a0) { return default; }
    public static bool nkw(LcLVec3f* a0) { return default; }
    public static void DCleanupQueue(LcUFileInfo* a0) { }
    public static void DCleanupDeref(LcUFileInfo* a0) { }
    public static bool API_File_file_info_has_modification_time(LcUFileInfo* a0) { return FileInfoOf(a0).ModificationTime.HasValue; }
    public static bool API_File_file_info_has_revision_id(LcUFileInfo* a0) { return FileInfoOf(a0).RevisionId != null; }
    public static bool API_File_file_info_has_size(LcUFileInfo* a0) { return FileInfoOf(a0).Size.HasValue; }
    public static void LcUWeakReferenceHandle_weakCleanup(LcUWeakReferenceHandle* a0) { }
    public static void Managed_UnitVector3D_Cleanup_LcLUnitVec3f(LcLUnitVec3f* a0) { }
    public static void LcLUnitVec3f_Destructor(LcLUnitVec3f* a0, uint a1) { }
    public static void LcUWeakReferenceHandle_Destructor(LcUWeakReferenceHandle* a0) { }
    public static long API_File_file_info_get_modification_time(LcUFileInfo* a0) { return FileInfoOf(a0).ModificationTime.GetValueOrDefault(); }
    public static LcLUnitVec3f* Managed_UnitVector3D_InternalFactory_LcLUnitVec3f(LcLUnitVec3f* a0, LcLUnitVec3f* a1) { return default; }
    public static bool Managed_UnitVector3D_Equals_LcLUnitVec3f(LcLUnitVec3f* a0, LcLUnitVec3f* a1) { return default; }
    public static int Managed_UnitVector3D_DefaultTolerance() { return default; }
    public static bool Managed_UnitVector3D_TolerantEquals_LcLUnitVec3f_LcLUnitVec3f_double(LcLUnitVec3f* a0, LcLUnitVec3f* a1, double a2) { return default; }
    public static bool Managed_UnitVector3D_get_IsZero_LcLUnitVec3f(LcLUnitVec3f* a0) { return default; }
    public static double Managed_UnitVector3D_Angle_LcLUnitVec3f_LcLUnitVec3f(LcLUnitVec3f* a0, LcLUnitVec3f* a1) { return default; }
    public static double Managed_UnitVector3D_AngleWithReference_LcLUnitVec3f_LcLUnitVec3f_LcLUnitVec3f(LcLUnitVec3f* a0, LcLUnitVec3f* a1, LcLUnitVec3f* a2) { return default; }
    public static double Managed_UnitVector3D_Dot_LcLVec3f_LcLVec3f(LcLVec3f* a0, LcLVec3f* a1) { return default; }
    public static uint Managed_UnitVector3D_CalculateHashCode_LcLBaseVec3f(LcLBaseVec3f* a0) { return default; }
    public static void API_File_file_info_set_modification_time(LcUFileInfo* a0, long a1) { FileInfoOf(a0).ModificationTime = a1; }
    public static char[] API_File_file_info_get_revision_id(LcUFileInfo* a0) { string id = FileInfoOf(a0).RevisionId; return id == null ? null : id.ToCharArray(); }
    public static void API_File_file_info_set_revision_id(LcUFileInfo* a0, string a1) { FileInfoOf(a0).RevisionId = a1; }
    public static ulong API_File_file_info_get_size(LcUFileInfo* a0) { return FileInfoOf(a0).Size.GetValueOrDefault(); }
    public static void API_File_file_info_set_size(LcUFileInfo* a0, ulong a1) { FileInfoOf(a0).Size = a1; }
    public static bool LcUSchemaBooleanField_defaultValue(LcUSchemaBooleanField* a0) { return default; }
    public static void LcUSchemaBooleanField_setDefaultValue(LcUSchemaBooleanField* a0, bool a1) { }
    public static double LcUSchemaDoubleField_defaultValue(LcUSchemaDoubleField* a0) { return default; }
    public static void LcUSchemaDoubleField_setDefaultValue(LcUSchemaDoubleField* a0, double a1) { }
    public static int LcUSchemaInt32Field_defaultValue(LcUSchemaInt32Field* a0) { return default; }
    public static LcUSchemaUnitGroup.UnitGroup LcUSchemaDoubleField_unitGroup(LcUSchemaDoubleField* a0) { return default; }
    public static void LcUSchemaInt32Field_setDefaultValue(LcUSchemaInt32Field* a0, int a1) { }
    public static LcUSchemaGuidField.OwnershipSemantics LcUSchemaGuidField_ownership(LcUSchemaGuidField* a0) { return default; }
    public static bool LcUSchemaField_equivalentValue(LcUSchemaField* a0, LcUSchemaField* a1) { return default; }
    public static void LcUSchemaReadAccessor_d_w(LcUSchemaReadAccessor* a0) { }
    public static void LcUSchemaReadAccessor_d(LcUSchemaReadAccessor* a0, int a1) { }
    public static void LcUWeakReferenceHandle_d(LcUWeakReferenceHandle* a0) { }
    public static void* LcUWeakReferenceTarget_wr(LcUWeakReferenceTarget* a0) { return default; }
    public static char[] LcUSchemaGuidField_targetConcept(LcUSchemaGuidField* a0) { return default; }
    public static long LcUSchemaField_getId(LcUSchemaField* a0) { return default; }
    public static void LcUOwnSchemaFieldVector_Destruct(LcUOwnSchemaFieldVector* a0) { }
    public static void LcUOwnSchemaFieldVector_ScriptOwn_Release(LcUOwnSchemaFieldVector* a0, int a1) { }
    public static void LcUWeakReferenceHandle_Destruct(LcUWeakReferenceHandle* a0) { }
    public static long LcUSchemaField_getDisplayNameId(LcUSchemaField* a0) { return default; }
    public static char[] sheet_get_key(LcOpSheetInfo* a0) { return default; }
    public static int sheet_get_type(LcOpSheetInfo* a0) { return default; }
    public static System.IntPtr sheet_extended_properties(LcOpSheetInfo* a0) { return default; }
    public static char[] sheet_get_image_name(LcOpSheetInfo* a0) { return default; }
    public static int sheet_is_loaded(LcOpSheetInfo* a0) { return default; }
    public static void LcUOwnSchemaFieldVector_RemoveAt(LcUOwnSchemaFieldVector* a0, int a1) { }
    public static bool LcUSchemaReadAccessor_isValid(LcUSchemaReadAccessor* a0, LcUSchemaInstance* a1) { return default; }
    public static int LcUOwnSchemaFieldVector_indexOf(LcUVoidPtrVector* a0, LcUSchemaField* a1) { return default; }
    public static void LcUOwnSchemaFieldVector_Clear(LcUOwnSchemaFieldVector* a0) { }
    public static void LcLPlane3fPtr_Release(LcLPlane3f* a0) { }
    public static void LcLPlane3f_Destroy(LcLPlane3f* a0, int a1) { }
    public static void LcLUWeakReferenceHdl_Release(LcUWeakReferenceHandle* a0) { }
    public static double LcLPlane3f_MaxDistanceFromPlane(LcLPlane3f* a0, LcLBox3f* a1) { return default; }
    public static double LcLPlane3f_MinDistanceFromPlane(LcLPlane3f* a0, LcLBox3f* a1) { return default; }
    public static bool LcLPlane3f_IsInHalfspace(LcLPlane3f* a0, LcLPos3f* a1) { return default; }
    public static double LcLPlane3f_ResEquAbs() { return default; }
    public static double LcLPlane3f_ResEquNorm() { return default; }
    public static bool LcLPlane3f_Equals(LcLPlane3f* a0, LcLPlane3f* a1, double a2, double a3) { return default; }
    public static bool LcLPlane3f_SetValueP3(LcLPlane3f* a0, LcLPos3f* a1, LcLPos3f* a2, LcLPos3f* a3) { return default; }
    public static void LcUOwnSchemaConceptVector_d_w(LcUOwnSchemaConceptVector* a0) { }
    public static void LcUOwnSchemaConceptVector_d(LcUOwnSchemaConceptVector* a0, int a1) { }
    public static void LcLPlane3f_SetNormal(LcLPlane3f* a0, LcLUnitVec3f* a1) { }
    public static bool LcLPlane3f_IsPointInTri3f(void* a0, LcLUnitVec3f* a1, LcLPos3f* a2, LcLPos3f* a3, LcLPos3f* a4, void* a5) { return default; }
    public static bool LcLPlane3f_IsPointInTri3f(void* a0, LcLUnitVec3f* a1, LcLPos3f* a2, LcLPos3f* a3, LcLPos3f* a4, LcLVec3f* a5) { return default; }
    public static void LcUSchemaVector_decref(LcUSchemaVector* a0, int a1) { }
    public static bool LcLPlane3f_IsPointInTri3p3(void* a0, LcLPos3f* a1, LcLPos3f* a2, LcLPos3f* a3, void* a4) { return default; }
    public static bool LcLPlane3f_IsPointInTri3p3(void* a0, LcLPos3f* a1, LcLPos3f* a2, LcLPos3f* a3, LcLVec3f* a4) { return default; }
    public static void Api_Interop_LcOmWin32RedlineTool_Initialise() { }
    public static void Api_Interop_LcOmWin32RedlineTool_Terminate() { }
    public static bool Api_Interop_LcOmWin32RedlineTool_IsInitialised() { return default; }
    public static void LcOpAnimSetVector_decRef(LcOpAnimSetVector* a0) { }
    public static void LcOpAnimSetVector_decRefForceDelete(LcOpAnimSetVector* a0, uint a1) { }
    public static void LcUWeakReferenceHandle_decRef(LcUWeakReferenceHandle* a0) { }
    public static void LcOpAnimSetRefPtr_decRef(LcOpAnimSetRefPtr* a0) { }
    public static void LcOpAnimSetRefPtr_decRefForceDelete(LcOpAnimSetRefPtr* a0, uint a1) { }
    public static void LcUWeakReferenceReleaseReference(LcUWeakReferenceHandle* a0) { }
    public static System.IntPtr LcOpFileInfoElement_create() { return default; }
    public static System.IntPtr LcOpFileInfoElement_getClass() { return default; }
    public static System.IntPtr LcOpFileInfoElement_edit(LcOpFileInfoElement* a0) { return default; }
    public static System.IntPtr LcOpFileInfoElement_get(LcOpFileInfoElement* a0) { return default; }
    public static int LcOpFileInfoElement_Can_Add_Type(int a0) { return default; }
    public static System.IntPtr LcOpFileInfoElement_getProxyInfo() { return default; }
    public static void delete(void* a0, uint a1) { }
    public static void LcUDestroyWeakReferenceHandle(LcUWeakReferenceHandle* a0) { }
    public static void Destroy_Api_Interop_LcOwDocumentPtrVecBase_Native(LcOwDocumentPtrVecBase* a0) { }
    public static void Destroy_Api_Interop_LcOwDocumentPtrVec_Native(LcOwDocumentPtrVec* a0) { }
    public static void LcOwDocumentPtrVecBase_PushBack_LcOwDocumentRef(LcUVoidPtrVector* a0, LcOwDocument* a1) { }
    public static int Find_LcOwDocumentRef(LcUVoidPtrVector* a0, LcOwDocument* a1) { return default; }
    public static LcOwApplication* Api_Interop_LcOwApplication_Application() { return default; }
    public static void LcOwApplication_OnIdle(LcOwApplication* a0) { }
    public static void Reserve_Int(LcUVoidPtrVector* a0, int a1) { }
    public static void LcOwApplication_OnActivateApp(LcOwApplication* a0, bool a1) { }
    public static void LcOwApplication_OverrideCursor(LcOwApplication* a0, bool a1) { }
    public static bool LcOwApplication_IsCursorOverridden(LcOwApplication* a0) { return default; }
    public static LcOwViewer* Api_Interop_LcOwApplication_GetRoamerViewer() { return default; }
    public static void Api_Interop_LcOwApplication_SetIsViewerAPI(bool a0) { }
    public static ulong Api_Interop_LcOwApplication_GetNumCustomColors() { return default; }
    public static uint Api_Interop_LcOwApplication_GetCustomColor(ulong a0) { return default; }
    public static void Api_Interop_LcOwApplication_SetCustomColor(ulong a0, uint a1) { }
    public static bool Api_Interop_LcOwApplication_ShouldProgressBeHidden() { return default; }
    public static void Api_Interop_LcOwApplication_BeginProgressState() { }
    public static void LcOpSelectionKeyFrameData_decRef(LcOpSelectionKeyFrameData* a0) { }
    public static void LcOpSelectionKeyFrameData_decRefForceDelete(LcOpSelectionKeyFrameData* a0, uint a1) { }
    public static void Api_Interop_LcOwApplication_EndProgressState() { }
    public static void Api_Interop_LcOwApplication_ShowProgress() { }
    public static void Api_Interop_LcOwApplication_HideProgress() { }
    public static void Api_Interop_LcOwApplication_UpdateMemDisplay() { }
    public static void Api_Interop_LcOwApplication_BeginModalState() { }
    public static void Api_Interop_LcOwApplication_EndModalState() { }
    public static LcOwApiCB* Api_Interop_LcOwApplication_GetApiCB() { return default; }
    public static void LcOpSelectionKeyFrame_setScale(LcOpSelectionKeyFrame* a0, LcLVec3f* a1) { }
    public static void snq(LcLPos3fList* a0) { }
    public static void ssz(LcUWeakReferenceHandle* a0) { }
    public static void snp(LcLPos3fList* a0, int a1) { }
    public static void EnqueueAssigneeCleanup(LcOpAssignee* a0) { }
    public static void DereferenceAndMaybeDelete(LcOpAssignee* a0, uint a1) { }
    public static void DereferenceWeakReferenceHandle(LcUWeakReferenceHandle* a0) { }
    public static void* ConstructLcNwLcRefCounted(LcOpAssignee* a0, LcOpAssignee* a1) { return default; }
    public static bool LcOpAssignee_Eq(LcOpAssignee* a0, LcOpAssignee* a1) { return default; }
    public static bool LcOpAssignee_IsAssigned(LcOpAssignee* a0) { return default; }
    public static LcUSchemaInstance* veq(int a0, LcUSchemaInstance* a1) { return default; }
    public static void rha(tt* a0) { }
    public static void qyc(sw* a0) { }
    public static sbyte* rsd(ty* a0) { return default; }
    public static void vtm(LcUSysError.Severity a0, long a1, char* a2) { }
    public static void rux(ue* a0, LcRmPluginInfo** a1, LcRmPluginInfo* a2) { }
    public static int rvc(ue* a0, LcRmPluginInfo* a1) { return default; }
    public static void ruy(ue* a0) { }
    public static void rvh(ue* a0, ue* a1) { }
    public static void rvg(ue* a0, ue* a1) { }
    public static LcRmPluginInfo* rug(LcRmPluginInfo* a0, LcRmPluginInfo* a1) { return default; }
    public static void muu(lh* a0) { }
    public static void rvy(lh* a0, lh* a1) { }
    public static void uln(LcUInt32Vector* a0) { }
    public static bool vzh(LcOpKernelToolViewer* a0, LcUStringBuffer* a1) { return default; }
    public static void qff(ij* a0, ij* a1) { }
    public static void sdr(wu* a0) { }
    public static void nxc(oa* a0) { }
    public static int nwh(oa* a0, LcOaURLDef* a1) { return default; }
    public static int ulz(LcOpAnonView* a0) { return default; }
    public static void nyq(nm* a0) { }
    public static int nxw(nm* a0, LcOaProperty* a1) { return default; }
    public static void nxy(nm* a0, LcOaProperty** a1, LcOaProperty* a2) { }
    public static void nyk(nm* a0, LcOaProperty* a1) { }
    public static void nyd(nm* a0, LcOaProperty** a1, LcOaProperty* a2) { }
    public static int uly(LcOpAnonView* a0) { return default; }
    public static int ulx(LcOpAnonView* a0) { return default; }
    public static void nyo(nm* a0, nm* a1) { }
    public static void uyv(LcOpCommentList* a0) { }
    public static void uyu(LcOpCommentList* a0, int a1) { }
    public static void C_destructor_Vec3f(int a0) { }
    public static void qwn(ry* a0, long a1, LcOpComment* a2) { }
    public static void qwu(ry* a0, LcOpComment* a1) { }
    public static void qwl(LcOpCommentList* a0, int a1) { }
    public static void qwi(ry* a0, long a1, LcOpComment* a2) { }
    public static int qwg(ry* a0, LcOpComment* a1) { return default; }
    public static void qxb(ry* a0) { }
    public static void LcOpFileResolver_Delete(LcOpFileResolver* a0) { NativeMethods.FileResolverDelete(a0); }
    public static void LcOpFileResolver_Unref(LcOpFileResolver* a0, uint a1) { NativeMethods.FileResolverDelete(a0); }
    public static void oyr(qg* a0) { }
    public static int oxx(qg* a0, LcOaPropOverrideCategory* a1) { return default; }
    public static void LcOpFileResolver_ClearStaticCache() { }
    public static void oyp(qg* a0, qg* a1) { }
    public static void tkn(LcOpGridSystem* a0) { }
    public static LcUWeakReferenceHandle* vzd(LcUWeakReferenceTarget* a0) { return default; }
    public static char[] tkm(LcOpGridSystem* a0) { return GridRecord.Of(a0).Label.ToCharArray(); }
    public static System.IntPtr tkl(LcOpGridSystem* a0) { return (System.IntPtr)GridRecord.Of(a0).LockedLevel; }
    public static void tkk(LcOpGridSystem* a0, LcOpGridLevel* a1) { GridRecord.Of(a0).LockedLevel = a1; }
    public static LcOpGridIntersection* tkj(LcOpGridSystem* a0, LcLPos3f* a1) { return default; }
    public static void tkq(LcOpGridLineVector* a0) { }
    public static void tkp(LcOpGridLineVector* a0, uint a1) { }
    public static void vpn(LcUDataVector* a0) { }
    public static void vpm(LcUDataVector* a0, uint a1) { }
    public static void pij(qh* a0) { }
    public static int rmk(LcUDataVector* a0, LcUData* a1) { return default; }
    public static void vqb(LcUData* a0) { }
    public static void uvx(LcUData* a0, int a1) { }
    public static bool vpl(LcUData* a0, LcUData* a1) { return default; }
    public static void swc(LcNvTool* a0) { }
    public static char[] vpt() { return default; }
    public static char[] vps() { return default; }
    public static int vpo(LcUData* a0) { return default; }
    public static void pxk(ry* a0, ry* a1) { }
    public static LcOpElement* ukw() { return default; }
    public static LcLColor3f* uku(LcOpBackgroundElement* a0) { return default; }
    public static void ukt(LcOpBackgroundElement* a0, LcLColor3f* a1) { }
    public static LcOpBackground* uks(LcOpBackgroundElement* a0) { return default; }
    public static void tbr(LcOaUnitConversion* a0) { }
    public static LcOpBackground* ukr(LcOpBackgroundElement* a0) { return default; }
    public static LcOpElement* ukz() { return default; }
    public static LcOpViewpoint* ulc() { return default; }
    public static LcOpElement* ulb() { return default; }
    public static void hii(LcUWeakReferenceHandle* a0) { }
    public static void hlz(an* a0) { }
    public static void hma(an* a0, int a1) { }
    public static LcOpElement* ull() { return default; }
    public static bool ulj(int a0) { return default; }
    public static void hsu(LcOmWin32DragDropBuiltinEnum* a0) { }
    public static void hsv(LcOmWin32DragDropFormat* a0) { }
    public static char[] hsy() { return default; }
    public static uint hsx() { return default; }
    public static bool ilp() { return default; }
    public static void hsq(LcOwGlobalProps* a0) { }
    public static LcOpGroupItem* ulo(LcOpSavedItemsDelta* a0, LcOpSavedItemsElement* a1) { return default; }
    public static void htm() { }
    public static void htl() { }
    public static int htk() { return default; }
    public static LcOpSavedItem* qcv(LcOpSavedItemsElement* a0, LcUInt32Vector* a1) { return default; }
    public static bool ult(LcOpSavedItemsElement* a0, LcOpGroupItem* a1) { return default; }
    public static bool ult(LcOpSavedItemsElement* a0, LcOpSavedItem* a1) { return default; }
    public static LcOpSavedItem* ulr() { return default; }
    public static void tal(LcOaModel* a0) { }
    public static global::LcOpSavedItemsElement.Status ulp(LcOpSavedItemsElement* a0, LcOpGroupItem* a1) { return default; }
    public static LcOaUnit.Linear oao(LcOaModel* a0) { return default; }
    public static char[] oan(LcOaModel* a0) { return default; }
    public static char[] oam(LcOaModel* a0) { return default; }
    public static long* oal(LcOaModel* a0) { return default; }
    public static void taj(LcOaModelGeometry* a0) { }
    public static int nzu(LcOaModelGeometry* a0) { return default; }
    public static bool oak(LcOaModel* a0) { return default; }
    public static bool oai(LcOaModel* a0) { return default; }
    public static bool oag(LcOaModel* a0) { return default; }
    public static void* oac(LcOaModel* a0) { return default; }
    public static LcUGuid* oab(LcOaModel* a0) { return default; }
    public static LcUGuid* nzz(LcOaModel* a0) { return default; }
    public static void* nzx(LcOaModel* a0) { return default; }
    public static void* nzw(LcOaModel* a0) { return default; }
    public static double tad(LcOaModelGeometry* a0) { return default; }
    public static double tab(LcOaModelGeometry* a0) { return default; }
    public static void Smart_LcLPos2fList_del(LcLPos2fList* a0) { }
    public static void LcLPos2fList_delete(LcLPos2fList* a0, int a1) { }
    public static void Smart_LcUWeakReferenceHandle_del(LcUWeakReferenceHandle* a0) { }
    public static void LcLPos2fListBase_addLcLPos2f(LcLPos2fListBase* a0, LcLPos2f* a1) { }
    public static void vqe(LcUNameVector* a0) { }
    public static void vqd(LcUNameVector* a0, uint a1) { }
    public static int rpv(LcUNameVector* a0, LcUName* a1) { return default; }
    public static void vpj(hx* a0, uint a1) { }
    public static void vpk(hx* a0) { }
    public static int uoa(LcOpSavedItem* a0) { return default; }
    public static void* uny(LcOpSavedItem* a0) { return default; }
    public static bool vyx(LcOpSelectionSet* a0, LcOpSelectionSet* a1) { return default; }
    public static bool rik() { return default; }
    public static void rij(bool a0) { }
    public static bool rii() { return default; }
    public static void rih(bool a0) { }
    public static int rig() { return default; }
    public static void rif(int a0) { }
    public static void qmn(LcUWeakReferenceHandle* a0) { }
    public static void vpi(LcUOptionSet* a0) { }
    public static void vys(LcUOptionSet* a0) { }
    public static void rli(LcUOptionSet* a0) { }
    public static global::LcUOptionSet.MergeStatus vov(LcUOptionSet* a0, int a1, LcUOptionSet* a2, int a3, uint a4) { return default; }
    public static bool vov(LcUOptionSet* a0, int a1, LcUData* a2, long a3) { return default; }
    public static bool wfh(LcVwView* a0, LcLBox3f* a1) { return default; }
    public static void unx(LcOpSavedItem* a0, LcOpGroupItem* a1, int a2) { }
    public static bool wff(LcVwView* a0, LcOpRedlineList* a1) { return default; }
    public static void unw(LcOpSavedItem* a0, LcOpElementItemPath* a1) { }
    public static bool wfd(LcVwView* a0, LcOpRedlineList* a1) { return default; }
    public static void unw(LcOpSavedItem* a0, LcUInt32Vector* a1) { }
    public static bool wfb(LcVwView* a0, LcNvViewPoint* a1, int a2) { return default; }
    public static bool wez(LcVwView* a0, LcNvViewPoint* a1) { return default; }
    public static void vnn(LcUOptionValidator* a0) { }
    public static void vnm(LcUOptionValidator* a0) { }
    public static bool qae(LcOpSelectionSet* a0) { return default; }
    public static void rid(LcLColor3f* a0) { }
    public static void rib(LcLColor3f* a0) { }
    public static void rhz(LcLColor3f* a0) { }
    public static bool wet(LcVwView* a0, int a1) { return default; }
    public static bool wes(LcVwView* a0, int a1) { return default; }
    public static bool wep(LcVwView* a0, int a1) { return default; }
    public static void sor(LcLPickTypes* a0) { }
    public static bool weo(LcVwView* a0, int a1) { return default; }
    public static void soq(LcLPickResultTypes* a0) { }
    public static bool vpf(LcUOptionSet* a0, int a1) { return default; }
    public static bool vpe(LcUOptionSet* a0, int a1) { return default; }
    public static LcUData.Type vpb(LcUOptionSet* a0, int a1) { return default; }
    public static LcUOptionSet* voy(LcUOptionSet* a0, int a1) { return default; }
    public static bool vox(LcUOptionSet* a0, int a1, LcUData* a2) { return default; }
    public static global::LcUOptionSet.MergeStatus vow(LcUOptionSet* a0, LcUOptionSet* a1, uint a2) { return default; }
    public static bool wej(LcVwView* a0, int a1, LcOpTransform3fR* a2) { return default; }
    public static bool wei(LcVwView* a0, int a1, LcOpTransform3fR* a2) { return default; }
    public static bool weh(LcVwView* a0, int a1, double a2, double a3, double a4, double a5, double a6, double a7) { return default; }
    public static void Smart_LcLPos2fListBase_del(LcLPos2fListBase* a0) { }
    public static void LcLPos2fListBase_delete(LcLPos2fListBase* a0, int a1) { }
    public static bool weg(LcVwView* a0, int a1, double a2, double a3, double a4, double a5, double a6, double a7) { return default; }
    public static void Smart_LcLPos3fListBase_del(LcLPos3fListBase* a0) { }
    public static void LcLPos3fListBase_delete(LcLPos3fListBase* a0, int a1) { }
    public static void Smart_LcLFrustum3f_del(LcLFrustum3f* a0) { }
    public static void LcLFrustum3f_delete(LcLFrustum3f* a0, int a1) { }
    public static global::LcUOptionSet.MergeStatus vou(LcUOptionSet* a0, LcUOptionSet* a1, uint a2) { return default; }
    public static LcUExOptionSet* vot(LcUOptionSet* a0, uint a1) { return default; }
    public static void hfu(LcLMatrix3f* a0) { }
    public static void sux(LcNvViewer* a0) { }
    public static void suw(LcNvViewer* a0, uint a1) { }
    public static void Smart_LcLPrimitiveTypes_del(LcLPrimitiveTypes* a0) { }
    public static void LcLTransform3f_queue_delete(LcLTransform3f* a0) { }
    public static void LcUWeakReferenceHandle_release(LcUWeakReferenceHandle* a0) { }
    public static bool wef(LcVwView* a0, int a1, bool a2) { return default; }
    public static bool wee(LcVwView* a0, int a1, bool a2) { return default; }
    public static bool wed(LcVwView* a0, bool a1) { return default; }
    public static void svr(LcNvCamera* a0) { }
    public static void svq(LcNvCamera* a0, uint a1) { }
    public static bool wec(LcVwView* a0, bool a1) { return default; }
    public static bool web(LcVwView* a0, bool a1) { return default; }
    public static bool wea(LcVwView* a0, bool a1) { return default; }
    public static double svp(LcNvCamera* a0, double a1) { return default; }
    public static bool wdz(LcVwView* a0, int a1) { return default; }
    public static double svo(LcNvCamera* a0, double a1) { return default; }
    public static bool wdy(LcVwView* a0, int a1) { return default; }
    public static void svn(LcNvCamera* a0, double a1, double a2, double a3) { }
    public static void sut(LcNvViewPoint* a0) { }
    public static void sus(LcNvViewPoint* a0, int a1) { }
    public static bool vos(LcUOptionSet* a0, LcUOptionSet* a1) { return default; }
    public static void voo(LcUOptionSet* a0, bool a1) { }
    public static void von(LcUOptionSet* a0) { }
    public static void LcLMatrix3f_MakeCopy(LcLMatrix3f* a0, LcLMatrix3f* a1) { }
    public static double stk(LcNvNavBase* a0) { return default; }
    public static double stj(LcNvNavBase* a0) { return default; }
    public static void szx(LcOaData* a0) { }
    public static double svm(LcNvCamera* a0, double a1) { return default; }
    public static void svl(LcNvCamera* a0, double a1, double a2) { }
    public static double svk(LcNvCamera* a0, double a1) { return default; }
    public static void svj(LcNvCamera* a0, double a1, double a2) { }
    public static void svi() { }
    public static void svh() { }
    public static bool svg() { return default; }
    public static double svd(LcNvCamera* a0, LcLPos3f* a1) { return default; }
    public static void svc(LcNvCamera* a0, LcLPos3f* a1) { }
    public static bool wdv(LcVwView* a0, int a1) { return default; }
    public static LcLUnitVec3f* sti(LcNvNavBase* a0, LcNvViewPoint* a1) { return default; }
    public static bool wdu(LcVwView* a0, int a1) { return default; }
    public static void* sti(LcNvNavBase* a0) { return default; }
    public static bool wdt(LcVwView* a0, int a1, int a2) { return default; }
    public static double sth(LcNvNavBase* a0) { return default; }
    public static bool wds(LcVwView* a0, int a1, int a2) { return default; }
    public static bool wdr(LcVwView* a0) { return default; }
    public static bool wdq(LcVwView* a0) { return default; }
    public static bool wdk(LcVwView* a0) { return default; }
    public static bool wdj(LcVwView* a0) { return default; }
    public static double sur(LcNvViewPoint* a0) { return default; }
    public static double suq(LcNvViewPoint* a0) { return default; }
    public static void sup(LcNvViewPoint* a0, double a1, double a2) { }
    public static double suo(LcNvViewPoint* a0) { return default; }
    public static void tcw(LcOaPathLinkGuidIt* a0) { }
    public static void tcv(LcOaPathLinkGuidIt* a0, int a1) { }
    public static void tcs(LcOaPathLinkGuidIt* a0) { }
    public static void rhe(LcOaClipPlaneSet* a0) { }
    public static void rhd(LcOaClipPlaneSet* a0, int a1) { }
    public static void rcq(LcUWeakReferenceHandle* a0) { }
    public static void sun(LcNvViewPoint* a0, double a1) { }
    public static double sum(LcNvViewPoint* a0) { return default; }
    public static void sul(LcNvViewPoint* a0, double a1) { }
    public static double suk(LcNvViewPoint* a0) { return default; }
    public static void suj(LcNvViewPoint* a0, double a1) { }
    public static bool ufy(LcOaClipPlaneSet* a0, LcOaClipPlaneSet* a1) { return default; }
    public static global::LcNvViewPoint.DistanceType sui(LcNvViewPoint* a0) { return default; }
    public static global::LcOaClipPlaneSet.Mode rhc(LcOaClipPlaneSet* a0) { return default; }
    public static double sug(LcNvViewPoint* a0) { return default; }
    public static void tcp(LcOaUnit* a0) { }
    public static void tco() { }
    public static void tcn() { }
    public static bool tcm() { return default; }
    public static void wdi(LcVwView* a0) { }
    public static void wdh(LcVwView* a0) { }
    public static void wda(LcVwGraphics* a0) { }
    public static void wcz(LcVwGraphics* a0) { }
    public static void wcy(LcVwGraphics* a0) { }
    public static void tbp(LcOaUnitProps* a0) { }
    public static int tbo() { return default; }
    public static int tbl() { return default; }
    public static int tbk() { return default; }
    public static void tbf(int a0) { }
    public static void tbe(int a0) { }
    public static LcOaClipPlane* rhb(LcOaClipPlaneSet* a0, int a1) { return default; }
    public static LcOaClipPlane* rha(LcOaClipPlaneSet* a0) { return default; }
    public static int rgz(LcOaClipPlaneSet* a0) { return default; }
    public static bool rgy(LcOaClipPlaneSet* a0) { return default; }
    public static int rgx(LcOaClipPlaneSet* a0) { return default; }
    public static void svb(LcNvCamera* a0, LcLPos3f* a1) { }
    public static void sva(LcNvCamera* a0, LcLPos3f* a1, double a2) { }
    public static int LcOaViewer_GetInteractiveCount(LcOaViewer* a0) { return default; }
    public static void suz(LcNvCamera* a0, LcLVec3f* a1) { }
    public static void suy(LcNvCamera* a0, LcLVec3f* a1) { }
    public static void LcOaViewer_SetStereoCameraInterface(LcOaViewer* a0, LcOaViewerStereoCameraInterface* a1) { }
    public static void LcLMatrix4f_MakeCopy(LcLMatrix4f* a0, LcLMatrix4f* a1) { }
    public static void wcx(LcVwGraphics* a0) { }
    public static int wcw(LcVwGraphics* a0) { return default; }
    public static int wcv(LcVwGraphics* a0) { return default; }
    public static void wcu(LcVwGraphics* a0, double a1, double a2, double a3, double a4) { }
    public static void wct(LcVwGraphics* a0, double a1) { }
    public static void wcs(LcVwGraphics* a0, double a1) { }
    public static void wcr(LcVwGraphics* a0, int a1) { }
    public static void wcq(LcVwGraphics* a0, double a1, double a2) { }
    public static void suf(LcNvViewPoint* a0, double a1) { }
    public static global::LcNvViewPoint.DistanceType sue(LcNvViewPoint* a0) { return default; }
    public static global::LcNvViewPoint.ImageFitting suc(LcNvViewPoint* a0) { return default; }
    public static double sua(LcNvViewPoint* a0) { return default; }
    public static void stz(LcNvViewPoint* a0, double a1) { }
    public static void LcUOwnSchemaConceptVector_clear(sw* a0) { }
    public static void tit(LcOaPropOverrideCatVec* a0) { }
    public static void tis(LcOaPropOverrideCatVec* a0, uint a1) { }
    public static int tch(LcUData* a0) { return default; }
    public static int tbt() { return default; }
    public static void tbs() { }
    public static bool rgw(LcOaClipPlaneSet* a0, LcOaClipPlaneSet* a1) { return default; }
    public static bool rgv(LcOaClipPlaneSet* a0) { return default; }
    public static LcLBox3f* rgu(LcOaClipPlaneSet* a0) { return default; }
    public static void rgt(LcOaClipPlaneSet* a0, LcLBox3f* a1, LcLRotation3f* a2) { }
    public static LcLBox3f* rgs(LcOaClipPlaneSet* a0) { return default; }
    public static void LcLTransform3f_setValue(LcLTransform3f* a0, LcLTransform3f* a1) { }
    public static void LcLMatrix3f_Diag(LcLMatrix3f* a0, LcLVec3f* a1) { }
    public static void tid(LcOmViewer* a0, bool a1) { }
    public static void uco(LcOpAnimation* a0, double a1) { }
    public static double ucn(LcOpAnimation* a0) { return default; }
    public static void ucm(LcOpAnimation* a0, double a1) { }
    public static double sty(LcNvViewPoint* a0) { return default; }
    public static void stx(LcNvViewPoint* a0, double a1) { }
    public static double stw(LcNvViewPoint* a0) { return default; }
    public static void stv(LcNvViewPoint* a0, double a1) { }
    public static void stq(LcNvViewPoint* a0, LcNvViewPoint* a1, uint a2) { }
    public static void ucx(LcOpAnimBase* a0) { }
    public static void uau() { }
    public static void uat() { }
    public static bool uas() { return default; }
    public static bool rgr(LcOaClipPlaneSet* a0, LcLPos3f* a1) { return default; }
    public static LcOaClipPlane* rgq(LcOaClipPlaneSet* a0, int a1) { return default; }
    public static LcOaClipPlane* rgp(LcOaClipPlaneSet* a0) { return default; }
    public static int ucl(LcOpAnimation* a0) { return default; }
    public static double uck(LcOpAnimation* a0) { return default; }
    public static void ucj(LcOpAnimation* a0, double a1) { }
    public static void uci(LcOpAnimation* a0, double a1, double a2) { }
    public static double uch(LcOpAnimation* a0) { return default; }
    public static int ucg(LcOpAnimation* a0, double a1) { return default; }
    public static int pqi(LcOpAnimation* a0) { return default; }
    public static void uce(LcOpAnimation* a0) { }
    public static void ucd(LcOpAnimation* a0) { }
    public static void ucc(LcOpAnimation* a0) { }
    public static void ubx(iq* a0) { }
    public static void ubw(iq* a0, uint a1) { }
    public static void ubz(ip* a0) { }
    public static void uby(ip* a0, uint a1) { }
    public static bool pnh(LcOpAnimationEngine* a0) { return default; }
    public static void wcp(LcVwGraphics* a0, int a1, LcVwData2f* a2, double a3) { }
    public static bool uaq(LcOpAnimationEngine* a0) { return default; }
    public static bool uap(LcOpAnimationEngine* a0) { return default; }
    public static void wco(LcVwGraphics* a0, LcVwData2f* a1, LcVwData2f* a2) { }
    public static LcOpAnimation* uao(LcOpAnimationEngine* a0, LcUInt32Vector* a1) { return default; }
    public static void rgn(LcOaClipPlaneSet* a0, int a1, LcLTransform3f* a2) { }
    public static void ucb(LcOpAnimation* a0, LcOpModelInterface* a1) { }
    public static void rgm(LcOaClipPlaneSet* a0, LcLTransform3f* a1) { }
    public static void uca(LcOpAnimation* a0, LcOpModelInterface* a1) { }
    public static void rgk(LcOaClipPlaneSet* a0, int a1, LcLVec3f* a2) { }
    public static void rgi(LcOaClipPlaneSet* a0, bool a1) { }
    public static void rgh(LcOaClipPlaneSet* a0, int a1) { }
    public static void rgg(LcOaClipPlaneSet* a0, bool a1) { }
    public static void uax(LcOpAnimationKeyFrameContext* a0) { }
    public static void wcn(LcVwGraphics* a0, LcVwData2f* a1, LcVwData2f* a2, LcVwData2f* a3, bool a4) { }
    public static void wcm(LcVwGraphics* a0, LcVwData2f* a1, LcVwData2f* a2, bool a3) { }
    public static LcOpKeyFrame* uan(LcOpAnimationEngine* a0, LcOpAnimation* a1, LcOpAnimationKeyFrameContext* a2) { return default; }
    public static double ubq(LcOpCameraKeyFrame* a0) { return default; }
    public static void ubp(LcOpCameraKeyFrame* a0, double a1) { }
    public static void LcLMatrix4f_dope(LcLMatrix4f* a0, LcLMatrix3f* a1) { }
    public static LcLMatrix3f* LcLTransform3f_fetch_linear(LcLTransform3f* a0) { return default; }
    public static void LcLTransform3f_factor(LcLTransform3f* a0, LcLVec3f* a1, LcLComponentAffine3f* a2) { }
    public static System.IntPtr tmi() { return default; }
    public static bool tme() { return default; }
    public static void tmd(bool a0) { }
    public static void LcLTransform3f_factor(LcLTransform3f* a0, LcLComponentAffine3f* a1) { }
    public static bool tmc() { return default; }
    public static int tmb() { return default; }
    public static LcOpICivilAlignment* tma(int a0) { return default; }
    public static int tlz() { return default; }
    public static void tly(int a0) { }
    public static void uaj(ix* a0) { }
    public static void uai(ix* a0, uint a1) { }
    public static void uzo(LcOpBackground* a0) { }
    public static void uzn(LcOpBackground* a0, uint a1) { }
    public static global::LcOpBackground.BackgroundStyle uzl(LcOpBackground* a0) { return default; }
    public static void uaz(iw* a0) { }
    public static void uay(iw* a0, uint a1) { }
    public static void tim(LcOpAppUI* a0) { }
    public static void tih() { }
    public static void uzf(LcOpBackground* a0) { }
    public static bool ubo(LcOpCameraKeyFrame* a0) { return default; }
    public static void rgf(LcOaClipPlaneSet* a0, LcLBox3f* a1) { }
    public static void LcLTransform3f_factor(LcLTransform3f* a0, LcLVec3f* a1, LcLMatrix3f* a2, LcLMatrix3f* a3, LcLVec3f* a4) { }
    public static void rge(LcOaClipPlaneSet* a0, LcLBox3f* a1, LcLRotation3f* a2) { }
    public static void rgd(LcOaClipPlaneSet* a0, LcLBox3f* a1) { }
    public static void LcLTransform3f_factor_perspective(LcLTransform3f* a0, LcLMatrix4f* a1) { }
    public static void rgc(LcOaClipPlaneSet* a0, LcLBox3f* a1) { }
    public static void trd(void* a0) { }
    public static void trc(void* a0, uint a1) { }
    public static void wcl(LcVwGraphics* a0, LcVwData2f* a1, double a2, bool a3) { }
    public static void wck(LcVwGraphics* a0, LcVwData2f* a1) { }
    public static void LcLTransform3f_mult_right_by_nontranslate1(LcLTransform3f* a0, LcLMatrix3f* a1, uint a2) { }
    public static void LcLTransform3f_mult_right_by_nontranslate2(LcLTransform3f* a0, LcLAffine3f* a1, uint a2) { }
    public static void LcLTransform3f_mult_right(LcLTransform3f* a0, LcLMatrix4f* a1) { }
    public static void LcLTransform3f_mult_right(LcLTransform3f* a0, LcLTransform3f* a1) { }
    public static void rgb(LcOaClipPlaneSet* a0, LcOaClipPlaneSet* a1) { }
    public static void trg(LcOpDiffDetail* a0) { }
    public static void trf(LcOpDiffDetail* a0, uint a1) { }
    public static void LcLTransform3f_translate_right(LcLTransform3f* a0, LcLVec3f* a1) { }
    public static void LcLTransform3f_mult_left_by_nontranslate1(LcLTransform3f* a0, LcLMatrix3f* a1, uint a2) { }
    public static void LcLTransform3f_mult_left_by_nontranslate2(LcLTransform3f* a0, LcLAffine3f* a1, uint a2) { }
    public static void LcLTransform3f_mult_left(LcLTransform3f* a0, LcLMatrix4f* a1) { }
    public static void LcLTransform3f_mult_left(LcLTransform3f* a0, LcLTransform3f* a1) { }
    public static void tri(void* a0) { }
    public static void trh(void* a0, uint a1) { }
    public static void trk(LcOpDiffInfo* a0) { }
    public static void trj(LcOpDiffInfo* a0, uint a1) { }
    public static void fvz() { }
    public static bool pfd(LcOpDiffDetail* a0, int a1) { return default; }
    public static void LcLTransform3f_translate_left(LcLTransform3f* a0, LcLVec3f* a1) { }
    public static void LcLTransform3f_invert_self(LcLTransform3f* a0) { }
    public static int GetDefaultTolerance() { return default; }
    public static int LcLTransform3f_equals(LcLTransform3f* a0, LcLTransform3f* a1, double a2) { return default; }
    public static void wcg(LcVwGraphics* a0, LcVwData3f* a1, LcVwData3f* a2) { }
    public static void wcf(LcVwGraphics* a0, LcVwData3f* a1, LcVwData3f* a2, LcVwData3f* a3, bool a4) { }
    public static void uzt(LcOpElementClass* a0) { }
    public static void uzs(LcOpElementClass* a0, uint a1) { }
    public static void fwa() { }
    public static int fwb() { return default; }
    public static void LcLTransform3f_eval(LcLTransform3f* a0, double a1) { }
    public static double LcLTransform3f_det(LcLTransform3f* a0) { return default; }
    public static void vbc(LcOpExchangeComponent* a0) { }
    public static char[] vaz(LcOpExchangeComponent* a0) { return default; }
    public static char[] vay(LcOpExchangeComponent* a0) { return default; }
    public static void wce(LcVwGraphics* a0, LcVwData3f* a1, LcVwData3f* a2, LcVwData3f* a3, bool a4) { }
    public static void vax(LcOpExchangePackage* a0) { }
    public static void vaw(LcOpExchangePackage* a0, uint a1) { }
    public static char[] vau(LcOpExchangePackage* a0) { return default; }
    public static char[] vat(LcOpExchangePackage* a0) { return default; }
    public static char[] vas(LcOpExchangePackage* a0) { return default; }
    public static char[] vaq(LcOpExchangePackage* a0) { return default; }
    public static char[] vap(LcOpExchangePackage* a0) { return default; }
    public static void wcd(LcVwGraphics* a0, LcVwData3f* a1, LcVwData3f* a2, double a3, bool a4) { }
    public static void wcc(LcVwGraphics* a0, LcVwData3f* a1) { }
    public static char[] vao(LcOpExchangePackage* a0) { return default; }
    public static char[] van(LcOpExchangePackage* a0) { return default; }
    public static char[] vam(LcOpExchangePackage* a0) { return default; }
    public static char[] vak(LcOpExchangePackage* a0) { return default; }
    public static char[] vaj(LcOpExchangePackage* a0) { return default; }
    public static char[] vai(LcOpExchangePackage* a0) { return default; }
    public static bool vac(LcOpExchangePackage* a0) { return default; }
    public static void vab(LcOpExchangePackage* a0, bool a1) { }
    public static System.IntPtr uka() { return default; }
    public static void wcb(LcVwGraphics* a0, LcVwData3f* a1, LcVwData3f* a2, LcVwData3f* a3, LcVwData3f* a4, bool a5) { }
    public static void wca(LcVwGraphics* a0, LcVwData3f* a1, LcVwData3f* a2, double a3) { }
    public static int vaa(LcOpExchangePackage* a0) { return default; }
    public static LcOpExchangeComponent* uzz(LcOpExchangePackage* a0, int a1) { return default; }
    public static void wbz(LcVwGraphics* a0, LcVwData3f* a1, double a2, LcVwData3f* a3, double a4) { }
    public static void wby(LcVwGraphics* a0, LcVwData3f* a1, double a2) { }
    public static void wbx(LcVwGraphics* a0, bool a1) { }
    public static void wbw(LcVwGraphics* a0, bool a1) { }
    public static LcOpFolderItem* dyp(LcOpFolderItem* a0) { return default; }
    public static int dyo;
    public static System.IntPtr uqt(LcOpKernelEx* a0) { return default; }
    public static void uok(LcOpKernelExViewer* a0) { }
    public static System.IntPtr snh(LcOpKernelExViewer* a0) { return default; }
    public static void uoj(LcOpKernelExViewer* a0, void* a1) { }
    public static void tmt(LcOpIsolateTool* a0) { }
    public static void tms(LcOpIsolateTool* a0, int a1) { }
    public static void tmq(LcOpIsolateTool* a0) { }
    public static void tmp(LcOpIsolateTool* a0, LcOpSelection* a1, LcLColor3f* a2) { }
    public static void tmo(LcOpIsolateTool* a0) { }
    public static void uqs(LcOpKernelEx* a0, LcOpSavedItem* a1) { }
    public static void wbv(LcVwGraphics* a0, bool a1) { }
    public static void wbu(LcVwGraphics* a0, bool a1) { }
    public static void uqq(LcOpKernelEx* a0, LcOpSelection* a1, LcLColor3f* a2) { }
    public static void uqp(LcOpKernelEx* a0, LcOpSelection* a1, double a2) { }
    public static bool wlt(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wlr(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static void uqo(LcOpKernelEx* a0, LcOpSelection* a1, LcLColor3f* a2) { }
    public static bool wlq(LcVwDocument* a0) { return default; }
    public static void uoe(LcOpKernelProgressImpl* a0) { }
    public static void tmn(LcOpIsolateTool* a0, bool a1, LcLColor3f* a2, double a3, bool a4) { }
    public static void tmm(LcOpIsolateTool* a0, LcOpKernelViewer* a1, bool a2, bool a3, bool a4, bool a5) { }
    public static void tml(LcOpIsolateTool* a0) { }
    public static bool tmk(LcOpIsolateTool* a0) { return default; }
    public static void uqn(LcOpKernelEx* a0, LcOpSelection* a1, double a2) { }
    public static void uqm(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void uql(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void ucr(io* a0) { }
    public static void ucq(io* a0, uint a1) { }
    public static bool wlp(LcVwDocument* a0) { return default; }
    public static bool wln(LcVwDocument* a0, LcOpSelection* a1, LcLColor3f* a2) { return default; }
    public static bool wll(LcVwDocument* a0, LcOpSelection* a1, double a2) { return default; }
    public static bool wlj(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static void uqk(LcOpKernelEx* a0, LcOpSelection* a1, LcOglJsonProteinAsset* a2) { }
    public static void uqj(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static System.IntPtr toz() { return default; }
    public static bool wlh(LcVwDocument* a0, LcOpSelection* a1, int a2) { return default; }
    public static bool wle(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wlc(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wla(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wky(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static void uqi(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void uqh(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void uqg(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static bool tox(int a0) { return default; }
    public static System.IntPtr too(LcOpLightsElement* a0) { return default; }
    public static System.IntPtr tok() { return default; }
    public static System.IntPtr toj() { return default; }
    public static System.IntPtr toi() { return default; }
    public static System.IntPtr toh() { return default; }
    public static void vbd(LcOpLock* a0) { }
    public static void uqf(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void uqe(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void uqd(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static bool wkw(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wku(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wkt(LcVwDocument* a0) { return default; }
    public static bool wks(LcVwDocument* a0) { return default; }
    public static bool wkr(LcVwDocument* a0) { return default; }
    public static bool wkq(LcVwDocument* a0) { return default; }
    public static global::LcOpMeasureTool.ValueType tmy(LcOpMeasureTool* a0) { return default; }
    public static bool tmx(LcOpMeasureTool* a0) { return default; }
    public static bool tmw(LcOpMeasureTool* a0) { return default; }
    public static void tmu(LcOpMeasureTool* a0, bool a1) { }
    public static void uqc(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static double uqb(LcOpKernelEx* a0, LcOpSelection* a1) { return default; }
    public static bool uqa(LcOpKernelEx* a0, LcOpSelection* a1, LcLColor3f* a2) { return default; }
    public static System.IntPtr ukq() { return default; }
    public static void upz(LcOpKernelEx* a0, LcOpSelection* a1, LcLColor3f* a2) { }
    public static void upy(LcOpKernelEx* a0, LcOpSelection* a1, double a2) { }
    public static void upx(LcOpKernelEx* a0, LcOpSelection* a1, LcLTransform3f* a2, bool a3) { }
    public static bool wkp(LcVwDocument* a0) { return default; }
    public static bool wko(LcVwDocument* a0) { return default; }
    public static bool wkn(LcVwDocument* a0) { return default; }
    public static bool wkm(LcVwDocument* a0) { return default; }
    public static void uzv(LcOpPlugin* a0) { }
    public static bool wkl(LcVwDocument* a0) { return default; }
    public static void upw(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static bool wkk(LcVwDocument* a0) { return default; }
    public static void upv(LcOpKernelEx* a0) { }
    public static bool wkj(LcVwDocument* a0) { return default; }
    public static bool wki(LcVwDocument* a0) { return default; }
    public static bool upu(LcOpKernelEx* a0, LcOpSelection* a1) { return default; }
    public static void uzu(LcOpPlugin* a0) { }
    public static void trm(void* a0) { }
    public static void trl(void* a0, uint a1) { }
    public static void upt(LcOpKernelEx* a0, LcOpSelection* a1, bool a2) { }
    public static void ups(LcOpKernelEx* a0) { }
    public static void upr(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void upq(LcOpKernel* a0) { }
    public static bool wka(LcVwDocument* a0, LcOpSelection* a1, bool a2, LcLBox3f* a3) { return default; }
    public static bool wjy(LcVwDocument* a0, bool a1, LcLBox3f* a2) { return default; }
    public static System.IntPtr ukc() { return default; }
    public static bool wjr(LcVwDocument* a0, int a1) { return default; }
    public static bool wjq(LcVwDocument* a0, int a1) { return default; }
    public static bool wjp(LcVwDocument* a0) { return default; }
    public static bool wjo(LcVwDocument* a0) { return default; }
    public static void upp(LcOpKernel* a0, LcOpSelection* a1) { }
    public static bool upo(LcOpKernelEx* a0, LcOpSelection* a1) { return default; }
    public static void upn(LcOpKernelEx* a0, LcOpSelection* a1, bool a2) { }
    public static void upm(LcOpKernelEx* a0) { }
    public static bool upl(LcOpKernelEx* a0, LcOpSelection* a1) { return default; }
    public static void upk(LcOpKernelEx* a0, LcOpSelection* a1, bool a2) { }
    public static void upj(LcOpKernelEx* a0) { }
    public static uint upa(LcOpKernelEx* a0, int a1, ulong a2, LcOpSelection* a3) { return default; }
    public static bool wje(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wjc(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wiy(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wix(LcVwDocument* a0) { return default; }
    public static bool wiw(LcVwDocument* a0) { return default; }
    public static System.IntPtr LcOpRenderSettingElement_Constructor_LcOpElement() { return default; }
    public static System.IntPtr LcOpRenderSettingElement_GetClass_LcOpElementClass() { return default; }
    public static System.IntPtr LcOpRenderSettingElement_GetSettings_LcOpRenderSetting(LcOpRenderSettingElement* a0) { return default; }
    public static System.IntPtr LcOpRenderSettingElement_EditSettings_LcOpRenderSetting(LcOpRenderSettingElement* a0) { return default; }
    public static void LcOpRenderSetting_delete(LcOpRenderSetting* a0) { }
    public static global::LcOpSceneConstants.SceneItemIdType uoy(LcOpKernelEx* a0, int a1) { return default; }
    public static void uox(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void uox(LcOpKernelEx* a0) { }
    public static bool uow(LcOpKernelEx* a0, LcOpSelection* a1) { return default; }
    public static void uov(LcOpKernelEx* a0) { }
    public static bool wis(LcVwDocument* a0, int a1, LcOpTransform3fR* a2) { return default; }
    public static bool wiq(LcVwDocument* a0, int a1, int a2, LcOpTransform3fR* a3) { return default; }
    public static bool wim(LcVwDocument* a0, LcOpSelection* a1) { return default; }
    public static bool wil(LcVwDocument* a0) { return default; }
    public static bool wih(LcVwDocument* a0, int a1, bool a2, bool a3) { return default; }
    public static bool wig(LcVwDocument* a0, int a1) { return default; }
    public static global::LcOpRenderSetting.RenderQuality LcOpRenderSetting_GetQualityPreset(LcOpRenderSetting* a0) { return default; }
    public static global::LcOpRenderSetting.LightingMode LcOpRenderSetting_GetLightingMode(LcOpRenderSetting* a0) { return default; }
    public static void LcOpRenderSetting_SetRenderlevelCondition(LcOpRenderSetting* a0, int a1) { }
    public static int LcOpRenderSetting_GetRenderlevelCondition(LcOpRenderSetting* a0) { return default; }
    public static void uod(LcOpSavedItemTypes* a0) { }
    public static void uou(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static void uou(LcOpKernelEx* a0) { }
    public static bool uot(LcOpKernelEx* a0, LcOpSelection* a1) { return default; }
    public static void uos(LcOpKernelEx* a0, LcOpSelection* a1) { }
    public static bool wif(LcVwDocument* a0, int a1) { return default; }
    public static bool wic(LcVwDocument* a0) { return default; }
    public static bool wib(LcVwDocument* a0) { return default; }
    public static bool wht(LcVwDocument* a0, int a1, LcLUnitVec3f* a2) { return default; }
    public static bool whq(LcVwDocument* a0, int a1) { return default; }
    public static bool whp(LcVwDocument* a0, int a1) { return default; }
    public static bool whi(LcVwDocument* a0, double a1) { return default; }
    public static bool whh(LcVwDocument* a0, double a1) { return default; }
    public static void LcOpRenderSetting_SetRenderTimeCondition(LcOpRenderSetting* a0, int a1) { }
    public static int LcOpRenderSetting_GetRenderTimeCondition(LcOpRenderSetting* a0) { return default; }
    public static global::LcOpRenderSetting.RenderCondition LcOpRenderSetting_GetRenderCondition(LcOpRenderSetting* a0) { return default; }
    public static global::LcOpRenderSetting.NumericPrecision LcOpRenderSetting_GetPrecision(LcOpRenderSetting* a0) { return default; }
    public static System.IntPtr uor(LcOpKernelEx* a0) { return default; }
    public static void uop(LcOpKernelEx* a0, LcOpView* a1, LcOpSelection* a2) { }
    public static void uoo(LcOpKernelEx* a0, LcOpView* a1, ii* a2) { }
    public static void uze(LcOpSceneConstants* a0) { }
    public static bool wgz(LcVwDocument* a0, LcOpFindSpec* a1, LcOpSelection* a2) { return default; }
    public static bool wgt(LcVwDocument* a0, LcOpSelection* a1, bool a2) { return default; }
    public static bool wgh(LcVwDocument* a0) { return default; }
    public static bool wfz(LcVwDocument* a0) { return default; }
    public static bool wfy(LcVwDocument* a0, double a1) { return default; }
    public static bool wfx(LcVwDocument* a0, double a1, double a2) { return default; }
    public static bool wfs(LcVwDocument* a0) { return default; }
    public static bool wfr(LcVwDocument* a0) { return default; }
    public static void wbh(LcVwClashHighlighter* a0) { }
    public static void wbi(LcVwClashHighlighter* a0, uint a1) { }
    public static void uys(LcOpSelectPathIt* a0) { }
    public static void uyr(LcOpSelectPathIt* a0, int a1) { }
    public static System.IntPtr ukk() { return default; }
    public static void pzo(LcOpSelectionElement* a0, LcOpFindSelection* a1, LcOpState* a2) { }
    public static System.IntPtr uki() { return default; }
    public static void iyi(LcUSysRegistry* a0) { }
    public static int jgh() { return default; }
    public static char[] jgg() { return default; }
    public static char[] jgf() { return default; }
    public static System.IntPtr ukg() { return default; }
    public static bool uke(int a0) { return default; }
    public static bool ukd(LcOpSelectionSetsElement* a0, LcUInt32Vector* a1, LcOpFindSelectionPath* a2) { return default; }
    public static void ukh(LcOpSelectionElement* a0, LcOpFindSelection* a1) { }
    public static double LcOpSimpleProgress_EndProgress(LcOpSimpleProgress* a0) { return default; }
    public static void LcOpSwigFileResolveCB_RegisterAsResolveInteractiveCB(LcOpSwigFileResolveCB* a0) { NativeMethods.FileResolveCBRegister(NativeMethods.s_interactiveCBs, a0, true); }
    public static void LcOpSwigFileResolveCB_UnregisterAsResolveInteractiveCB(LcOpSwigFileResolveCB* a0) { NativeMethods.FileResolveCBRegister(NativeMethods.s_interactiveCBs, a0, false); }
    public static void LcOpSwigFileResolveCB_RegisterAsResolveExternalCB(LcOpSwigFileResolveCB* a0) { NativeMethods.FileResolveCBRegister(NativeMethods.s_externalCBs, a0, true); }
    public static void LcOpSwigFileResolveCB_UnregisterAsResolveExternalCB(LcOpSwigFileResolveCB* a0) { NativeMethods.FileResolveCBRegister(NativeMethods.s_externalCBs, a0, false); }
    public static void vbg(LcOpState* a0) { }
    /// <summary>The host's active state: one, empty (no model loaded), for as long as the host runs.</summary>
    public static void* vbf() { return s_activeState; }
    private static readonly void* s_activeState = (void*)System.Runtime.InteropServices.Marshal.AllocHGlobal(64);
    public static void tnr(LcOpTextureSpaceCylinder* a0, LcLVec3f* a1, LcLVec3f* a2) { }
    public static void tnq(LcOpTextureSpaceCylinder* a0, LcLVec3f* a1, LcLVec3f* a2) { }
    public static System.IntPtr tnl() { return default; }
    public static void tne(LcOpTransform3fR* a0) { }
    public static void tnz(LcOpTextureSpacePlane* a0, LcLVec3f* a1, LcLVec3f* a2) { }
    public static void tny(LcOpTextureSpacePlane* a0, LcLVec3f* a1, LcLVec3f* a2) { }
    public static void tnw(LcOpTextureSpaceBox* a0, LcLVec3f* a1, LcLVec3f* a2) { }
    public static void LcOpSwigFileResolveCB_RegisterAsResolveMonitorCB(LcOpSwigFileResolveCB* a0) { NativeMethods.FileResolveCBRegister(NativeMethods.s_monitorCBs, a0, true); }
    public static void LcOpSwigFileResolveCB_UnregisterAsResolveMonitorCB(LcOpSwigFileResolveCB* a0) { NativeMethods.FileResolveCBRegister(NativeMethods.s_monitorCBs, a0, false); }
    public static void tnv(LcOpTextureSpaceBox* a0, LcLVec3f* a1, LcLVec3f* a2) { }
    public static void LcOpToneMapping_delete(LcOpToneMapping* a0) { }
    public static void ubv(ir* a0) { }
    public static void ubu(ir* a0, uint a1) { }
    public static void LcOpToneMapping_SetHighlights(LcOpToneMapping* a0, double a1) { }
    public static double LcOpToneMapping_GetHighlights(LcOpToneMapping* a0) { return default; }
    public static void LcOpToneMapping_SetMidtones(LcOpToneMapping* a0, double a1) { }
    public static double LcOpToneMapping_GetMidtones(LcOpToneMapping* a0) { return default; }
    public static void LcOpToneMapping_SetShadows(LcOpToneMapping* a0, double a1) { }
    public static double LcOpToneMapping_GetShadows(LcOpToneMapping* a0) { return default; }
    public static void LcOpToneMapping_SetWhitePoint(LcOpToneMapping* a0, double a1) { }
    public static void thn(LcOwDocument* a0, LcOwViewer* a1) { }
    public static void* thk(LcOwDocument* a0) { return default; }
    public static System.IntPtr LcOpToneMappingElement_Constructor_LcOpElement() { return default; }
    public static System.IntPtr LcOpToneMappingElement_GetClass_LcOpElementClass() { return default; }
    public static System.IntPtr LcOpToneMappingElement_GetSettings_LcOpToneMapping(LcOpToneMappingElement* a0) { return default; }
    public static System.IntPtr LcOpToneMappingElement_EditSettings_LcOpToneMapping(LcOpToneMappingElement* a0) { return default; }
    public static double LcOpToneMapping_GetWhitePoint(LcOpToneMapping* a0) { return default; }
    public static void LcOpToneMapping_SetSaturation(LcOpToneMapping* a0, double a1) { }
    public static double LcOpToneMapping_GetSaturation(LcOpToneMapping* a0) { return default; }
    public static void LcOpToneMapping_ActivateExposure(LcOpToneMapping* a0, bool a1) { }
    public static bool LcOpToneMapping_IsExposureActivate(LcOpToneMapping* a0) { return default; }
    public static void LcOpToneMapping_SetExposure(LcOpToneMapping* a0, double a1) { }
    public static double LcOpToneMapping_GetExposure(LcOpToneMapping* a0) { return default; }
    public static void tia(LcOwViewer* a0) { }
    public static void thi(bool a0) { }
    public static void ths(jd* a0) { }
    public static void thr(jd* a0, int a1) { }
    public static void thz(LcOwViewer* a0) { }
    public static void thy(LcOwViewer* a0) { }
    public static void thx(LcOwViewer* a0) { }
    public static void thw(LcOwViewer* a0, uint a1, uint a2, uint a3) { }
    public static void thv(LcOwViewer* a0, uint a1, uint a2, uint a3) { }
    public static void thu(LcOwViewer* a0) { }
    public static void vym() { }
    public static void vyl() { }
    public static bool vyk() { return default; }
    public static void vyh(void* a0) { }
    public static void vyg(void* a0) { }
    public static void vye(void* a0) { }
    public static void vyd(void* a0) { }
    public static void vyc(void* a0) { }
    public static void vxx(void* a0) { }
    public static void vxv(void* a0) { }
    public static void vxu(void* a0) { }
    public static void vxt(void* a0) { }
    public static void vxs(void* a0) { }
    public static void thq(LcOwViewerPtrVec* a0) { }
    public static void thp(LcOwViewerPtrVec* a0, int a1) { }
    public static void vjc(LcUAutoCIPPlugin* a0) { }
    public static void vjb(LcUAutoCIPPlugin* a0, uint a1) { }
    public static void vxp(void* a0) { }
    public static void vxo(void* a0) { }
    public static void vxn(void* a0) { }
    public static void vxk(void* a0) { }
    public static void vjg(LcUAutoCIPAction* a0) { }
    public static void vjf(LcUAutoCIPAction* a0, uint a1) { }
    public static void vjz(LcUCIP* a0) { }
    public static bool vjy() { return default; }
    public static bool vjx() { return default; }
    public static int vxf(int a0, void* a1) { return default; }
    public static int vxf(int a0, LcOmWin32Kernel* a1) { return default; }
    public static void vxc() { }
    public static bool vxb(void* a0) { return default; }
    public static bool vxa() { return default; }
    public static bool vwz() { return default; }
    public static void vwy() { }
    public static void iyw(LcUFPExceptionDisabler* a0) { }
    public static void iyx(LcUFPExceptionDisabler* a0, uint a1) { }
    public static int jba(int a0, int a1) { return default; }
    public static int jaz() { return default; }
    public static bool vww() { return default; }
    public static int vxy() { return default; }
    public static int vwv() { return default; }
    public static int vws() { return default; }
    public static int vwp() { return default; }
    public static int vwm() { return default; }
    public static int vwu() { return default; }
    public static bool vwt() { return default; }
    public static int vwr() { return default; }
    public static bool vwq() { return default; }
    public static int vwo() { return default; }
    public static bool vwn() { return default; }
    public static int vwl() { return default; }
    public static int vwk(int a0) { return default; }
    public static void iyy(LcUFPExceptionModifier* a0) { }
    public static void iyz(LcUFPExceptionModifier* a0, uint a1) { }
    public static void vwj(LcLPos3f* a0, void* a1) { }
    public static void vwj(LcLPos3f* a0, LcOmWin32Kernel* a1) { }
    public static void vwi(void* a0) { }
    public static void vwh(bool a0) { }
    public static void vwg() { }
    public static bool vwf() { return default; }
    public static void vkc(LcUGuidMarshalTest* a0) { }
    public static void vwe(int a0) { }
    public static int vwd() { return default; }
    public static void vvp(LcRmAutoCAM* a0) { }
    public static void vke(LcUOptCompositeValidator* a0, LcUOptionValidator* a1) { }
    public static void vlc(LcUOptionData* a0) { }
    public static void ueh(LcUOptionData* a0, uint a1) { }
    public static void rkd(LcUExOptionSet* a0, LcUOptionData* a1) { }
    public static void rkc(LcUExOptionSet* a0, int a1, LcUOptionData* a2) { }
    public static void vku(LcUExOptionSet* a0, int a1) { }
    public static void vlb(LcUOptionData* a0, LcUOptionValidator* a1) { }
    public static void vla(LcUOptionData* a0, LcUOptionSet* a1) { }
    public static void vkz(LcUOptionData* a0, LcUData* a1) { }
    public static void vni(LcUOption* a0) { }
    public static LcUOptionSet* vlp(LcUOptionLock* a0) { return default; }
    public static LcUOptionSet* vlm(LcUOptionLock* a0) { return default; }
    public static void vlg() { }
    public static void vle(bool a0) { }
    public static bool vld() { return default; }
    public static void vnl(LcUOptionLock* a0) { }
    public static void vnk(LcUOptionLock* a0, uint a1) { }
    public static void qyy(std.tb* a0) { }
    public static void vyn(zh* a0, uint a1, int a2) { }
    public static bool vpg(LcUOptionSet* a0, LcUOptionSet.Profile a1) { return default; }
    public static bool vph(LcUOptionSet* a0, LcUOptionSet.Profile a1) { return default; }
    public static LcOaClipPlaneSet.Mode LcOaClipPlaneSet_GetMode(LcOaClipPlaneSet* a0) { return default; }
    public static void LcOaClipPlaneSet_SetMode(LcOaClipPlaneSet* a0, LcOaClipPlaneSet.Mode a1) { }
    public static void nxr(std.od* a0) { }
    public static void owg(std.qn* a0, std.qn* a1) { }
    public static void owf(std.qm* a0, std.qm* a1) { }
    public static void hti(LcOwGlobalProps.EPresenterMITS a0) { s_presenterMits = (int)a0; }
    public static LcOpSavedItemsElement.Status ulf(LcOpState* a0, long a1, int a2, LcOpGroupItem* a3, int a4, LcOpSavedItem* a5) { return default; }
    public static LcOpSavedItemsElement.Status ulg(LcOpState* a0, long a1, int a2, LcOpGroupItem* a3, int a4, LcOpSavedItem* a5) { return default; }
    public static LcOpSavedItemsElement.Status ulh(LcOpState* a0, long a1, int a2, LcOpGroupItem* a3, int a4) { return default; }
    public static LcOpSavedItemsElement.Status uli(LcOpState* a0, long a1, int a2, LcOpGroupItem* a3, int a4, LcOpSavedItem* a5) { return default; }
    public static int tbq(LcOaUnit.Linear a0, LcOaUnit.Linear a1) { return default; }
    public static void muc(std.lb* a0) { }
    public static char* mws(std.li* a0) { return default; }
    public static void mxf(std.lv* a0) { }
    public static void mxi(std.lw* a0) { }
    public static void mxk(std.lv* a0, LcOpPointInfoPlugin** a1) { }
    public static void stm(LcNvNavBase* a0, LcNvViewPoint.Lighting a1) { }
    public static void stl(LcNvNavBase* a0, LcNvViewPoint.RenderStyle a1) { }
    public static bool swb(LcNvTool.Tool a0) { return default; }
    public static bool swa(LcNvTool.Tool a0) { return default; }
    public static bool svz(LcNvTool.Tool a0) { return default; }
    public static bool svy(LcNvTool.Tool a0) { return default; }
    public static bool svx(LcNvTool.Tool a0) { return default; }
    public static bool svw(LcNvTool.Tool a0) { return default; }
    public static bool svv(LcNvTool.Tool a0) { return default; }
    public static bool svu(LcNvTool.Tool a0) { return default; }
    public static void suh(LcNvViewPoint* a0, LcNvViewPoint.DistanceType a1) { }
    public static int tck(double a0, LcOaUnit.Angular a1, LcOaUnit.Angular a2) { return default; }
    public static int tck(double a0, LcOaUnit.Linear a1, LcOaUnit.Linear a2, int a3) { return default; }
    public static void sud(LcNvViewPoint* a0, LcNvViewPoint.DistanceType a1) { }
    public static int tci(LcOaUnit.Angular a0, LcOaUnit.Angular a1) { return default; }
    public static int tci(LcOaUnit.Linear a0, LcOaUnit.Linear a1, int a2) { return default; }
    public static int tci(LcOaUnit.Linear a0, LcOaUnit.Linear a1) { return default; }
    public static void sub(LcNvViewPoint* a0, LcNvViewPoint.ImageFitting a1) { }
    public static int tcj(LcOaUnit.Linear a0) { return default; }
    public static int tby(LcOaUnit.Linear a0, LcOaUnit.LinearDisplayFormat a1) { return default; }
    public static int tbx(LcOaUnit.Angular a0, LcOaUnit.AngularDisplayFormat a1) { return default; }
    public static void LcOaViewer_CalcStereoCamera(LcOaViewer* a0, LcNvCamera* a1, LcOaViewer.StereoProjection a2, LcNvViewPoint* a3, LcNvCamera* a4) { }
    public static void rgj(LcOaClipPlaneSet* a0, LcOaClipPlaneSet.Mode a1) { }
    public static void tbh(LcOaUnit.Linear a0, LcOaUnit.LinearDisplayFormat a1) { }
    public static void tbg(LcOaUnit.Angular a0, LcOaUnit.AngularDisplayFormat a1) { }
    public static void* unz(int a0) { return default; }
    public static void uzk(LcOpBackground* a0, LcOpBackground.BackgroundStyle a1) { }
    public static LcLColor3f* uzj(LcOpBackground* a0, LcOpBackground.ColorIndex a1) { return default; }
    public static LcLColor3f* uzi(LcOpBackground.ColorIndex a0) { return default; }
    public static void unu(LcOpSavedItem* a0, LcOpSavedItem.GuiState a1) { }
    public static void uzg(LcOpBackground* a0, LcOpBackground.ColorIndex a1, LcLColor3f* a2) { }
    public static void LcUSchemaDoubleField_setUnitGroup(LcUSchemaDoubleField* a0, LcUSchemaUnitGroup.UnitGroup a1) { }
    public static void uol(LcOpKernelExViewer* a0, LcOaPartition.ViewDirection a1) { }
    public static void tmv(LcOpMeasureTool* a0, LcOpMeasureTool.MeasureAlong a1) { }
    public static void LcOpRenderSetting_SetQualityPreset(LcOpRenderSetting* a0, LcOpRenderSetting.RenderQuality a1) { }
    public static void LcOpRenderSetting_SetLightingMode(LcOpRenderSetting* a0, LcOpRenderSetting.LightingMode a1) { }
    public static void LcOpRenderSetting_SetRenderCondition(LcOpRenderSetting* a0, LcOpRenderSetting.RenderCondition a1) { }
    public static void LcOpRenderSetting_SetPrecision(LcOpRenderSetting* a0, LcOpRenderSetting.NumericPrecision a1) { }
    public static LcOpProgress* vbh(LcOpState* a0, LcOpState.ProgressEnd a1, void* a2, void* a3) { return default; }
    public static void qib(LcOpKernelEx* a0, LcOpView* a1, bool a2, bool a3, LcOpKernelEx.SaveAttributeSource a4, long a5) { }
    public static LcOpTextureSpace* tof(LcOpTextureSpace.TextureSpaceMapping a0) { return default; }
    public static char* toe(LcOpTextureSpace.UVDirectionEachFace a0) { return default; }
    public static LcOpTextureSpace.UVDirectionEachFace tod(LcOpTextureSpace.AxisDirection a0, LcOpTextureSpace.AxisDirection a1) { return default; }
    public static LcOpTextureSpace.AxisDirection toc(LcOpTextureSpace.UVDirectionEachFace a0) { return default; }
    public static void tnu(LcOpTextureSpaceBox* a0, LcOpTextureSpace.AxisDirection a1, LcOpTextureSpace.AxisDirection a2, LcOpTextureSpace.AxisDirection a3) { }
    public static void tnp(LcOpTextureSpaceCylinder* a0, LcOpTextureSpace.AxisDirection a1, LcOpTextureSpace.AxisDirection a2, LcOpTextureSpace.AxisDirection a3) { }
    public static LcOpTextureSpace.AxisDirection tob(LcOpTextureSpace.UVDirectionEachFace a0) { return default; }
    public static void vya(LcNvTool.Tool a0, void* a1) { }
    public static void vya(LcNvTool.Tool a0, LcOmWin32Kernel* a1) { }
    public static void vxr(LcNvTool.Tool a0, void* a1) { }
    public static void vxr(LcNvTool.Tool a0, LcOmWin32Kernel* a1) { }
    public static bool vxq(LcNvTool.Tool a0, void* a1) { return default; }
    public static bool vxq(LcNvTool.Tool a0, LcOmWin32Kernel* a1) { return default; }
    public static void vxm(LcRmAutoCAM.NavBarToolGroup a0, void* a1) { }
    public static void vxm(LcRmAutoCAM.NavBarToolGroup a0, LcOmWin32Kernel* a1) { }
    public static void vxi(LcRmAutoCAM.NavBarPosition a0, void* a1) { }
    public static void vxi(LcRmAutoCAM.NavBarPosition a0, LcOmWin32Kernel* a1) { }
    public static int vxg(LcRmAutoCAM.NavBarToolGroup a0) { return default; }
    public static void vxe(LcRmAutoCAM.NavBarToolGroup a0, bool a1) { }
    public static bool vxd(LcRmAutoCAM.NavBarToolGroup a0, void* a1) { return default; }
    public static bool vxd(LcRmAutoCAM.NavBarToolGroup a0, LcOmWin32Kernel* a1) { return default; }
    public static void vwx(LcNvTool.Tool a0, void* a1) { }
    public static void vwx(LcNvTool.Tool a0, LcOmWin32Kernel* a1) { }
}
public static unsafe partial class NativeMethods
{
    public static LcLColor3f* @new(int a0) { return (LcLColor3f*)System.Runtime.InteropServices.Marshal.AllocHGlobal(a0); }
    public static void delete(LcLColor3f* a0, int a1) { if (a0 != null) System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)a0); }
    public static void LcLBox2f_QueueDelete(LcLBox2f* a0) { }
    public static void LcLBox2f_Delete(LcLBox2f* a0, uint a1) { }
    public static void LcUWeakReferenceHandle_Delete(LcUWeakReferenceHandle* a0) { }
    public static LcLBox2f* New(ulong a0) { return default; }
    public static LcLBox2f* LcLBox2f_New_2(LcLBox2f* a0, LcLBox2f* a1) { return default; }
    public static void Delete(LcLBox2f* a0, ulong a1) { }
    public static bool ColorEquals(LcLColor3f* a0, LcLColor3f* a1) { return default; }
    public static bool LcLBox2f_Equal(LcLBox2f* a0, LcLBox2f* a1) { return default; }
    public static byte GetClampedByte(LcLColor3f* a0, int a1) { return default; }
    public static bool IsBlack(LcLColor3f* a0) { return default; }
    public static bool LcLBox2f_isEmpty(LcLBox2f* a0) { return default; }
    public static bool LcLBox2f_hasArea(LcLBox2f* a0) { return default; }
    public static double LcLBox2f_getArea(LcLBox2f* a0) { return default; }
    public static bool LcLBox2f_contains(LcLBox2f* a0, LcLBox2f* a1) { return default; }
    public static bool LcLBox2f_contains(LcLBox2f* a0, LcLPos2f* a1) { return default; }
    public static bool LcLBox2f_intersects(LcLBox2f* a0, LcLBox2f* a1) { return default; }
    public static void LcLBox3f_QueueDelete(LcLBox3f* a0) { }
    public static void LcLBox3f_Delete(LcLBox3f* a0, uint a1) { }
    public static LcLBox3f* LcLBox3f_New_2(LcLBox3f* a0, LcLBox3f* a1) { return default; }
    public static void Delete(LcLBox3f* a0, ulong a1) { }
    public static bool LcLBox3f_Equal(LcLBox3f* a0, LcLBox3f* a1) { return default; }
    public static bool LcLBox3f_isEmpty(LcLBox3f* a0) { return default; }
    public static bool LcLBox3f_hasVolume(LcLBox3f* a0) { return default; }
    public static double LcLBox3f_getSurfaceArea(LcLBox3f* a0) { return default; }
    public static double LcLBox3f_getVolume(LcLBox3f* a0) { return default; }
    public static bool LcLBox3f_contains(LcLBox3f* a0, LcLBox3f* a1) { return default; }
    public static bool LcLBox3f_contains(LcLBox3f* a0, LcLPos3f* a1) { return default; }
    public static bool LcLBox3f_intersects(LcLBox3f* a0, LcLBox3f* a1) { return default; }
    public static bool PropertiesEqual(LcOaProperty* a0, LcOaProperty* a1) { return default; }
    public static void QueueReleaseProperty(LcOaProperty* a0) { }
    public static void DestroyProperty(LcOaProperty* a0, uint a1) { }
    public static void ReleaseWeakReference(LcUWeakReferenceHandle* a0) { }
    public static char[] GetPropertyUserName(LcOaProperty* a0) { return default; }
    public static long GetPropertyInternalName(LcOaProperty* a0) { return default; }
    public static void QueueReleasePropertyVector(LcOaPropertyVector* a0) { }
    public static void DestroyPropertyVector(LcOaPropertyVector* a0, uint a1) { }
    public static LcOaProperty* FindPropertyByName(LcOaPropertyVector* a0, LcUName* a1) { return default; }
    public static void RemovePropertyAt(LcOaPropertyVector* a0, int a1) { }
    public static void QueueGridElementDataRelease(LcOpGridElementData* a0) { }
    public static void ReleaseGridElementData(LcOpGridElementData* a0, uint a1) { }
    public static void QueueWeakReferenceRelease(LcUWeakReferenceHandle* a0) { }
    public static LcUWeakReferenceHandle* CreateWeakReference(LcUWeakReferenceTarget* a0) { return default; }
    public static LcOpGridElementData* CopyGridElementData(LcOpGridElementData* a0) { var r = GridRecord.Of(a0); return (LcOpGridElementData*)GridRecord.New(new GridRecord { ActiveSystem = r.ActiveSystem, RenderMode = r.RenderMode, Systems = r.Systems }); }
    public static LcOpGridSystem* GetGridActiveSystem(LcOpGridElementData* a0) { return (LcOpGridSystem*)GridRecord.Of(a0).ActiveSystem; }
    public static LcOpGroupItem* GroupItemCreateCopyWithoutChildren(LcOpGroupItem* a0) { return default; }
    public static LcOpSavedItem* GroupItemGetChild(LcOpGroupItem* a0, int a1) { var tests = NativeFunctions.ClashFolderTests(a0); return null == tests || a1 < 0 || a1 >= tests.Count ? default : (LcOpSavedItem*)tests[a1]; }
    public static void SetGridActiveSystem(LcOpGridElementData* a0, LcOpGridSystem* a1) { GridRecord.Of(a0).ActiveSystem = a1; }
    public static void QueueGridSystemListRelease(LcOpGridSystemList* a0) { }
    public static void ReleaseGridSystemList(LcOpGridSystemList* a0, uint a1) { }
    public static LcOpGridElementData.RenderMode GetGridRenderMode(LcOpGridElementData* a0) { return (LcOpGridElementData.RenderMode)GridRecord.Of(a0).RenderMode; }
    public static LcOpGridSystemList* GetGridSystems(LcOpGridElementData* a0) { return (LcOpGridSystemList*)GridRecord.VectorOf(ref GridRecord.Of(a0).Systems); }
    public static int VoidPtrVectorIndexOf(LcUVoidPtrVector* a0, LcOpGridSystem* a1) { return GridRecord.Of(a0).Items.IndexOf((System.IntPtr)a1); }
    // The grid members that the grid element, systems, intersections, lines and collections call.
    public static LcOpGridElement* GridElementCreate() { return (LcOpGridElement*)GridRecord.New(new GridRecord()); }
    public static LcOpElementClass* GridElementClass() { return GridRecord.ElementClass(); }
    public static LcOpGridIntersection* GridElementClosestIntersection(LcOpGridElement* a0, LcLPos3f* a1) { return null; }
    public static void GridElementSetActiveSystem(LcOpGridElement* a0, LcOpGridSystem* a1) { GridRecord.Of(a0).ActiveSystem = a1; }
    public static void GridElementSetRenderMode(LcOpGridElement* a0, LcOpGridElementData.RenderMode a1) { GridRecord.Of(a0).RenderMode = (int)a1; }
    public static LcOpGridLevelVector* GridSystemGetLevels(LcOpGridSystem* a0) { return (LcOpGridLevelVector*)GridRecord.VectorOf(ref GridRecord.Of(a0).Levels); }
    public static LcOpGridLineVector* GridSystemGetLines(LcOpGridSystem* a0) { return (LcOpGridLineVector*)GridRecord.VectorOf(ref GridRecord.Of(a0).Lines); }
    public static LcLPos3f* GridSystemGetOrigin(LcOpGridSystem* a0) { return (LcLPos3f*)GridRecord.Point(ref GridRecord.Of(a0).Position, 0); }
    public static LcLUnitVec3f* GridSystemGetUpDirection(LcOpGridSystem* a0) { return (LcLUnitVec3f*)GridRecord.Point(ref GridRecord.Of(a0).Direction1, 1); }
    public static LcLPos3f* GridIntersectionGetPosition(LcOpGridIntersection* a0) { return (LcLPos3f*)GridRecord.Point(ref GridRecord.Of(a0).Position, 0); }
    public static LcLUnitVec3f* GridIntersectionGetLineDirection(LcOpGridIntersection* a0, int line) { var r = GridRecord.Of(a0); return (LcLUnitVec3f*)(line == 1 ? GridRecord.Point(ref r.Direction1, 1) : GridRecord.Point(ref r.Direction2, 1)); }
    public static char[] GridIntersectionGetDisplayName(LcOpGridIntersection* a0) { return GridRecord.Of(a0).Label.ToCharArray(); }
    public static int GridVectorSize(void* vector) { return GridRecord.Of(vector).Items.Count; }
    public static void* GridVectorItem(void* vector, int index) { return (void*)GridRecord.Of(vector).Items[index]; }
    public static char[] GetGridLineLabel(LcOpGridLine* a0) { return GridRecord.Of(a0).Label.ToCharArray(); }
    public static void QueueGridLineRelease(LcOpGridLine* a0) { }
    public static void QueueGridLevelVectorRelease(LcOpGridLevelVector* a0) { }
    public static void ReleaseGridLevelVector(LcOpGridLevelVector* a0, uint a1) { }
    public static LcOpSavedItem* GroupItemGetChild(LcOpGroupItem* a0, LcOpElementItemPath* a1) { return default; }
    public static LcOpSavedItem* GroupItemGetChild(LcOpGroupItem* a0, LcUInt32Vector* a1) { return default; }
    public static uint GroupItemGetCountOfType(LcOpGroupItem* a0, int a1, bool a2) { return default; }
    public static int GroupItemCountAllChildren(LcOpGroupItem* a0) { return default; }
    public static int GroupItemGetNumChildren(LcOpGroupItem* a0) { var tests = NativeFunctions.ClashFolderTests(a0); return null == tests ? default : tests.Count; }
    public static int GroupItemFindChild(LcOpGroupItem* a0, LcOpSavedItem* a1) { var tests = NativeFunctions.ClashFolderTests(a0); return null == tests ? default : tests.IndexOf((System.IntPtr)a1); }
    public static void GroupItemAddChild(LcOpGroupItem* a0, LcOpSavedItem* a1) { }
    public static void GroupItemInsertChild(LcOpGroupItem* a0, int a1, LcOpSavedItem* a2) { }
    public static void GroupItemDeleteChild(LcOpGroupItem* a0, int a1) { }
    public static void GroupItemReplaceChild(LcOpGroupItem* a0, int a1, LcOpSavedItem* a2) { }
    public static bool GroupItemAllChildrenHaveGuids(LcOpGroupItem* a0, bool a1) { return default; }
    public static void QueuePropertyAttributeRelease(LcOaExPropertyAttribute* a0) { }
    public static void ReleaseBase(LcOaBase* a0) { }
    public static void ReleaseWeakReferenceHandle(LcUWeakReferenceHandle* a0) { }
    public static bool PropertyAttributesEqual(LcOaPropertyAttribute* a0, LcOaPropertyAttribute* a1) { return default; }
    public static void* GetCategoryProperties(LcOaExPropertyAttribute* a0) { return default; }
    public static void QueueCategoryVectorRelease(LcOaInfoPropertyCategoryVector* a0) { }
    public static void DeleteCategoryVector(LcOaInfoPropertyCategoryVector* a0, uint a1) { }
    public static char* GetCategoryDisplayName(LcOaExPropertyAttribute* a0) { return default; }
    public static LcOaExPropertyAttribute* GetCategoryVectorItem(LcOaInfoPropertyCategoryVector* a0, int a1) { return default; }
    /// <summary>The number of categories of a document's or sheet's information; the stand-in's documents carry none.</summary>
    public static int GetCategoryVectorSize(LcOaInfoPropertyCategoryVector* a0) { return 0; }
    public static void DeleteWeakReference(LcUWeakReferenceHandle* a0) { }
    public static void LcOglFontMetrics_unref(LcOglFontMetrics* a0) { }
    public static void Delete(void* a0, ulong a1) { }
    public static void LcOglTextFontInfo_unref(LcOglTextFontInfo* a0) { }
    public static void DeleteTextFontInfo(LcOglTextFontInfo* a0) { }
    public static LcOglTextFontInfo* CopyTextFontInfo(LcOglTextFontInfo* a0, LcOglTextFontInfo* a1) { return default; }
    public static void Delete(LcOglTextFontInfo* a0, ulong a1) { }
    public static void LcOglTextExtents_unref(LcOglTextExtents* a0) { }
    public static void DeleteTextExtents(LcOglTextExtents* a0) { }
    public static void CopySelection(LcOpSelection* a0, LcOpSelection* a1) { SelectionStore.Copy(a0, a1); }
    public static void LcOmWin32BuiltinDataObjectFormat_UnProtectQueued(LcOmWin32BuiltinDataObjectFormat* a0) { }
    public static void LcOmWin32BuiltinDataObjectFormat_DeletingDestructor(LcOmWin32BuiltinDataObjectFormat* a0, int a1) { }
    public static void ReleaseWeakReferenceQueued(LcUWeakReferenceHandle* a0) { }
    public static void LcOmWin32DataObjectEnum_UnProtectQueued(LcOmWin32DataObjectEnum* a0) { }
    public static void delete(void* a0, int a1) { }
    public static bool SelectionAllInstancesSelected(LcOpSelection* a0) { return default; }
    public static bool SelectionIsContained(LcOpSelection* a0, LcOpSelection* a1) { return default; }
    public static bool SelectionIsAnyContained(LcOpSelection* a0, LcOpSelection* a1) { return default; }
    public static bool SelectionIsContentsIntersected(LcOpSelection* a0, LcOpSelection* a1) { return default; }
    public static bool SelectionIsSelected(LcOpSelection* a0, LcOpSelection* a1) { return SelectionStore.Contains(a0, a1); }
    public static void SelectionAddAllInstances(LcOpSelection* a0) { }
    public static bool SelectionIsDisjoint(LcOpSelection* a0) { return default; }
    public static void SelectionMakeDisjoint(LcOpSelection* a0) { }
    public static void SelectionMinimize(LcOpSelection* a0) { }
    public static int SelectionGetNumPaths(LcOpSelection* a0) { return SelectionStore.Paths(a0).Count; }
    public static void SelectionSelectNone(LcOpSelection* a0) { SelectionStore.Paths(a0).Clear(); }
    public static void SelectionMakeVisible(LcOpSelection* a0, LcOpState* a1) { }
    public static char[] LcOmWin32BuiltinDataObjectFormat_GetName() { return default; }
    public static uint LcOmWin32BuiltinDataObjectFormat_GetId() { return default; }
    public static void QueueDestroyPos2f(LcLPos2f* a0) { }
    public static void DestroyPos2f(LcLPos2f* a0, int a1) { }
    public static LcLPos2f* OperatorNew(ulong a0) { return default; }
    public static LcLPos2f* CopyConstructPos2f(LcLPos2f* a0, LcLPos2f* a1) { return default; }
    public static void OperatorDelete(LcLPos2f* a0, ulong a1) { }
    public static void delete_NameVector(LcUNameVector* a0) { }
    public static void NameVector_scalar_deleting_destructor(LcUNameVector* a0, uint a1) { }
    public static void RefManager_destroyWeakReference(LcUWeakReferenceHandle* a0) { }
    public static int NameVector_indexOf(LcUNameVector* a0, LcUName* a1) { return default; }
    public static bool Vec2fEquals(LcLVec2f* a0, LcLVec2f* a1) { return default; }
    public static void DeleteSelection(LcOpSelection* a0) { SelectionStore.Free(a0); }
    public static void ReleaseSelection(LcOpSelection* a0, uint a1) { SelectionStore.Free(a0); }
    public static void ClearWeakHandle(LcUWeakReferenceHandle* a0) { }
    public static LcUWeakReferenceHandle* CreateWeakHandle(LcUWeakReferenceTarget* a0) { return default; }
    public static void InitializeSelection(LcOpSelection* a0, bool a1) { SelectionStore.Paths(a0); }
    public static double GetDefaultTolerance() { return default; }
    public static bool Pos2fTolerantEquals(LcLPos2f* a0, LcLPos2f* a1, double a2) { return default; }
    public static bool Pos2fIsOrigin(LcLPos2f* a0) { return default; }
    public static bool SelectionEquals(LcOpSelection* a0, LcOpSelection* a1) { return SelectionStore.Contains(a0, a1) && SelectionStore.Contains(a1, a0); }
    public static int SelectionGetFirstPath(LcOpSelection* a0) { return SelectionStore.Paths(a0).Count == 0 ? 0 : SelectionStore.Token(SelectionStore.Paths(a0)[0]); }
    public static bool SelectionIsNoneSelected(LcOpSelection* a0) { return SelectionStore.Paths(a0).Count == 0; }
    public static void LcOwBitmapRegistry_UnProtectQueued(LcOwBitmapRegistry* a0) { }
    public static int LcOwBitmapRegistry_RegisterBitmap(void* a0) { return default; }
    public static bool LcOwBitmapRegistry_UnregisterBitmap(int a0) { return default; }
    public static double Vec2fLength(LcLVec2f* a0) { return default; }
    public static double Vec2fLengthSquared(LcLVec2f* a0) { return default; }
    public static uint BaseVec2fHashCode(LcLBaseVec2f* a0) { return default; }
    public static void LcOwThumbnailGenerator_SetView(LcOwThumbnailGenerator* a0, LcOpView* a1) { }
    public static void LcOwThumbnailGenerator_SetView(LcOwThumbnailGenerator* a0, LcOaViewer* a1) { }
    public static bool LcOwThumbnailGenerator_GenerateDIB(LcOwThumbnailGenerator* a0, double a1, LcOpRedlineList* a2) { return default; }
    public static void QueueReleaseElementItemPath(LcOpElementItemPath* a0) { }
    public static void DeleteElementItemPath(LcOpElementItemPath* a0, uint a1) { }
    public static void QueueWeakReferenceCleanup(LcUWeakReferenceHandle* a0) { }
    public static bool LcOwThumbnailGenerator_GenerateRRT(LcOwThumbnailGenerator* a0) { return default; }
    public static void* LcOwThumbnailGenerator_GetDIB(LcOwThumbnailGenerator* a0) { return default; }
    public static LcOpElementItemPath* Allocate(ulong a0) { return default; }
    public static LcOpElementItemPath* CopyConstructElementItemPath(LcOpElementItemPath* a0, LcOpElementItemPath* a1) { return default; }
    public static void Free(LcOpElementItemPath* a0, ulong a1) { }
    public static bool ElementItemPathEquals(LcOpElementItemPath* a0, LcOpElementItemPath* a1) { return default; }
    public static void DeleteRedlineListBaseDelayed(RedlineListBaseNative* a0) { }
    public static void DeleteRedlineListBase(RedlineListBaseNative* a0, int a1) { }
    public static void QueueDeleteFindSelection(LcOpFindSelection* a0) { }
    public static void DeleteFindSelection(LcOpFindSelection* a0, uint a1) { }
    public static void QueueDeleteFindSpec(LcOpFindSpec* a0) { }
    public static void DeleteFindSpec(LcOpFindSpec* a0, uint a1) { }
    public static bool FindSpecEquals(LcOpFindSpec* a0, LcOpFindSpec* a1) { return default; }
    public static bool FindSelectionEquals(LcOpFindSelection* a0, LcOpFindSelection* a1) { return default; }
    public static bool FindSelectionHasExplicitSelection(LcOpFindSelection* a0) { return default; }
    public static bool FindSelectionIsClear(LcOpFindSelection* a0) { return default; }
    public static void FindSelectionSelectAll(LcOpFindSelection* a0) { }
    public static void LcUWeakReferenceHandle__release(LcUWeakReferenceHandle* a0) { }
    public static void LcOpAnimatorInterface__refCt_Decr(LcOpAnimatorInterface* a0) { }
    public static bool FindSpecIsClear(LcOpFindSpec* a0) { return default; }
    public static void FindSpecClear(LcOpFindSpec* a0) { }
    public static bool FindSpecCanMerge(LcOpFindSpec* a0, LcOpFindSpec* a1) { return default; }
    public static void FindSpecAddGroups(LcOpFindSpec* a0, LcOpFindConditionVector* a1) { }
    public static LcOpSelection* FindSelectionGetSelectionCopy(LcOpFindSelection* a0, LcOpState* a1) { var copy = NativeMethods.SelectionNew(); SelectionStore.Copy(copy, a0); return copy; }
    public static void QueueDeleteMatrix4f(LcLMatrix4f* a0) { }
    public static void @delete(void* a0, ulong a1) { }
    public static int __nF_getAnimatorInterface() { return default; }
    public static void QueueDeleteLcOaBase(LcOaBase* a0) { }
    public static void Matrix4fScaleLeft(LcLMatrix4f* a0, LcLVec3f* a1) { }
    public static void Matrix4fTranslateLeft(LcLMatrix4f* a0, LcLVec3f* a1) { }
    public static void QueueDeleteLcOaBaseVector(LcOaBaseVector* a0) { }
    public static void DestroyLcOaBaseVector(LcOaBaseVector* a0, uint a1) { }
    public static void Matrix4fScaleRight(LcLMatrix4f* a0, LcLVec3f* a1) { }
    public static void Matrix4fTranslateRight(LcLMatrix4f* a0, LcLVec3f* a1) { }
    public static int DefaultTolerance() { return default; }
    public static bool Matrix4fEquals(LcLMatrix4f* a0, LcLMatrix4f* a1, double a2) { return default; }
    public static bool Matrix4fIsIdentity(LcLMatrix4f* a0) { return default; }
    public static bool Matrix4fIsZero(LcLMatrix4f* a0) { return default; }
    public static bool Matrix4fHasNaN(LcLMatrix4f* a0) { return default; }
    public static long LcOglJsonProteinAssetGetJsonData(LcOglJsonProteinAsset* a0) { return default; }
    public static long LcOglJsonProteinAssetGetSimpleMaterial(LcOglJsonProteinAsset* a0) { return default; }
    public static void Matrix4fMakeScale(LcLMatrix4f* a0, LcLVec3f* a1) { }
    public static void QueueDeleteLcOaSceneBase(LcOaSceneBase* a0) { }
    public static long LcOaSceneBaseGetSwigClassName(LcOaSceneBase* a0) { return default; }
    public static void delete_LcOpAirLookGlobalOption(LcOpAirLookGlobalOption* a0) { }
    public static void operator_delete(void* a0, ulong a1) { }
    public static void QueueDeleteLcOglProteinProperty(LcOglProteinProperty* a0) { }
    public static void DestroyLcOglProteinProperty(LcOglProteinProperty* a0, uint a1) { }
    public static void Matrix4fMakeTranslation(LcLMatrix4f* a0, LcLVec3f* a1) { }
    public static void Matrix4fSetValue(LcLMatrix4f* a0, LcLAffine3f* a1) { }
    public static char[] LcOglProteinAssetGetLibraryId(LcOglProteinAsset* a0) { return default; }
    public static char[] LcOglProteinAssetGetDefinitionId(LcOglProteinAsset* a0) { return default; }
    public static int LcOglProteinAssetGetNumProperties(LcOglProteinAsset* a0) { return default; }
    public static void* LcOglProteinAssetGetProperty(LcOglProteinAsset* a0, int a1) { return default; }
    public static void LcOpAirLookGlobalOption_Initialise() { }
    public static void LcOpAirLookGlobalOption_Terminate() { }
    public static bool LcOpAirLookGlobalOption_IsInitialised() { return default; }
    public static bool LcOpAirLookGlobalOption_InfoCenterEnabled() { return default; }
    public static bool LcOpAirLookGlobalOption_SetInfoCenterEnabled(bool a0) { return default; }
    public static bool LcOpAirLookGlobalOption_ShowAppHomeOnStartup() { return default; }
    public static bool LcOpAirLookGlobalOption_SetShowAppHomeOnStartup(bool a0) { return default; }
    public static int LcOpAirLookGlobalOption_GetThemeType() { return default; }
    public static bool LcOpAirLookGlobalOption_IsUIScalingEnabled() { return default; }
    public static char[] LcOglProteinPropertyGetIdentifier(LcOglProteinProperty* a0) { return default; }
    public static void Matrix4fMakeIdentity(LcLMatrix4f* a0) { }
    public static void QueueReleaseConfigParser(LcOpConfigParser* a0) { }
    public static void DeleteConfigParser(LcOpConfigParser* a0, uint a1) { }
    public static void Matrix4fFactorProjection(LcLMatrix4f* a0, LcLMatrix4f* a1) { }
    public static void QueueReleaseDiffInfoGeometry(LcOpDiffInfoGeometry* a0) { }
    public static void Delete(LcOpDiffInfoGeometry* a0, ulong a1) { }
    public static void DropWeakReference(LcUWeakReferenceHandle* a0) { }
    public static void QueueReleaseDiffResult(LcOpDiffResult* a0) { }
    public static void ReleaseDiffResult(LcOpDiffResult* a0, uint a1) { }
    public static void LcOpGizmoList__refCt_Decr(__global__LcOpGizmoList* a0) { }
    public static void LcOpGizmoList__destruct(__global__LcOpGizmoList* a0, int a1) { }
    public static int __nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_getEditableTransform(LcOpGizmo* a0) { return default; }
    public static void __nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_enableSnapping(LcOpGizmo* a0, bool a1) { }
    public static void __nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_setTargetHandler(LcOpGizmo* a0, LcOpTargetHandler* a1) { }
    public static void LcOpInputEnumQueueRelease(LcOpInputEnum* a0) { }
    public static void Delete(void* a0, int a1) { }
    public static void LcUWeakReferenceHandleQueueRelease(LcUWeakReferenceHandle* a0) { }
    public static int __nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_getTargetHandler(LcOpGizmo* a0) { return default; }
    public static int CreateHyperlinksOverrideElement() { return default; }
    public static int GetHyperlinksOverrideElementClass() { return default; }
    public static void* LcOpKernelToolGetToolElementClass() { return default; }
    public static void LcOpKernelViewerPickBoxIntersectingWC(LcOpKernelViewer* a0, int a1, int a2, int a3, int a4, bool a5, bool a6, LcOpSelection* a7) { }
    public static void __nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_setOrigin(LcOpGizmo* a0, LcLPos3f* a1) { }
    public static void LcOpMaterialOverrideQueueRelease(LcOpMaterialOverride* a0) { }
    public static void LcOpMaterialOverrideDecRefCount(LcOpMaterialOverride* a0, int a1) { }
    public static void* LcOpMaterialOverrideGetItem(long a0) { return default; }
    public static bool LcOpMaterialOverrideHasColor(LcOpMaterialOverride* a0) { return default; }
    public static void QueueReleasePropertyInfoVector(PropertyInfoVectorNative* a0) { }
    public static void ReleasePropertyInfoVector(PropertyInfoVectorNative* a0, uint a1) { }
    public static bool RedlineIsCompatibleCameras(LcNvCamera* a0, LcNvCamera* a1, bool a2) { return default; }
    public static void QueueReleasePropertyCategoryInfo(LcOpPropertyCategoryInfo* a0) { }
    public static void ReleasePropertyCategoryInfo(LcOpPropertyCategoryInfo* a0, uint a1) { }
    public static void DeleteRedlineListDelayed(LcOpRedlineList* a0) { }
    public static void DeleteRedlineList(LcOpRedlineList* a0, int a1) { }
    public static void ClearRedlineList(RedlineListBaseNative* a0) { }
    public static void DeleteRedlinePointListDelayed(LcOpRedlinePointList* a0) { }
    public static void DeleteRedlinePointList(LcOpRedlinePointList* a0, int a1) { }
    public static void AddPoint2D(Point2DListNative* a0, LcLPos2f* a1) { }
    public static void QueueReleasePropertyInfo(LcOpPropertyInfo* a0) { }
    public static void ReleasePropertyInfo(LcOpPropertyInfo* a0, uint a1) { }
    public static void GuidSetWrapperRelease(LcOpSavedItemGuidSet* a0) { }
    public static void GuidSetUnref(LcOpSavedItemGuidSet* a0, uint a1) { }
    public static void DestroyWeakReference(LcUWeakReferenceHandle* a0) { }
    public static void QueueReleaseSecurityFixedUI(LcOpSecurityFixedUI* a0) { }
    public static void DeleteSecurityFixedUI(LcOpSecurityFixedUI* a0, uint a1) { }
    public static bool GuidSetEnter(LcOpSavedItemGuidSet* a0, LcOpSavedItem* a1, uint a2) { return default; }
    public static uint GetSecurityFixedUIMenuItems(LcOpSecurityFixedUI* a0) { return default; }
    public static void GuidSetRemoveRecursive(LcOpSavedItemGuidSet* a0, LcOpSavedItem* a1) { }
    public static void GuidSetClear(LcOpSavedItemGuidSet* a0) { }
    public static void GuidSetSwap(LcOpSavedItemGuidSet* a0, LcOpSavedItemGuidSet* a1) { }
    public static void ReleaseUIMenuItem(LcOpSecurityUIMenuItem* a0) { }
    public static void DeleteUIMenuItem(LcOpSecurityUIMenuItem* a0, uint a1) { }
    public static void ReleaseUIStyle(LcOpSecurityUIStyle* a0) { }
    public static void DeleteUIStyle(LcOpSecurityUIStyle* a0, uint a1) { }
    public static void ReleaseTemporalUIColor(LcOpSecurityTemporalUIColor* a0) { }
    public static void DeleteTemporalUIColor(LcOpSecurityTemporalUIColor* a0, uint a1) { }
    public static void ReleaseTemporalUIElementColors(LcOpSecurityTemporalUIElementColors* a0) { }
    public static void DeleteTemporalUIElementColors(LcOpSecurityTemporalUIElementColors* a0, uint a1) { }
    public static void ReleaseTemporalUI(LcOpSecurityTemporalUI* a0) { }
    public static void DeleteTemporalUI(LcOpSecurityTemporalUI* a0, uint a1) { }
    public static void LcOpSmartTags__refCt_Decr(LcOpSmartTags* a0) { }
    public static void LcOpSimulationSource__refCt_Decr(LcOpSimulationSource* a0) { }
    public static void __nF_clearSmartTags() { }
    public static void LcOpUndoRedoAutoLockQueueRelease(LcOpUndoRedoAutoLock* a0) { }
    public static void LcOpUndoRedoAutoLockDecRefCount(LcOpUndoRedoAutoLock* a0, int a1) { }
    public static void SetGridRenderMode(LcOpGridElementData* a0, LcOpGridElementData.RenderMode a1) { GridRecord.Of(a0).RenderMode = (int)a1; }
    public static System.IntPtr GetPathPointer(int a0) { return SelectionStore.FromToken(a0); }
    public static void LcOpKernelToolSetTool(LcOpKernelTool* a0, LcNvTool.Tool a1, int a2, int a3) { }
    public static void LcOpKernelToolSetGizmoType(LcOpKernelTool* a0, LcOpKernelTool.GizmoType a1, int a2) { }
}
public static unsafe partial class NativeModule
{
    public static void FreeWeakReference(LcUWeakReferenceHandle* a0) { }
    public static void RemoveReference(LcOpFindCondition* a0) { }
    public static void ScalarDeletingDestructor(LcOpFindCondition* a0, uint a1) { }
    public static LcOpFindCondition* OperatorNew(ulong a0, bool a1) { return default; }
    public static LcOpFindCondition* CopyConstruct(LcOpFindCondition* a0, LcOpFindCondition* a1) { return default; }
    public static void OperatorDelete(LcOpFindCondition* a0) { }
    public static bool IsEquivalentTo(LcOpFindCondition* a0, LcOpFindCondition* a1) { return default; }
    public static void QueueDelete(LcOpFind* a0) { }
    public static void Destroy(LcOpFind* a0, uint a1) { }
    public static void QueueRelease(LcUWeakReferenceHandle* a0) { }
    public static void RemoveReference(LcOpFindConditionFlags* a0) { }
    public static void Delete(void* a0, ulong a1) { }
    public static global::LcOpFind.Result FindAll(LcOpFind* a0, LcOpSelection* a1) { return global::LcOpFind.Result.eRESULT_NONE; }
    public static global::LcOpFind.Result FindFirst(LcOpFind* a0) { return global::LcOpFind.Result.eRESULT_NONE; }
    public static global::LcOpFind.Result FindNext(LcOpFind* a0) { return global::LcOpFind.Result.eRESULT_NONE; }
    public static global::LcOpFind.Result FindNextNotContained(LcOpFind* a0) { return global::LcOpFind.Result.eRESULT_NONE; }
    public static void Reset(LcOpFind* a0) { }
    public static void RemoveReference(LcOpFindCacheApi* a0) { }
    public static void* GetFindCacheElementClass() { return default; }
    public static void RemoveReference(LcOpFindConditionOp* a0) { }
    public static void QueueDelete(LcOpPerformanceProps* a0) { }
    public static bool GetCloseFileAfterLoad() { return default; }
    public static void SetCloseFileAfterLoad(bool a0) { }
    public static bool GetOptimiseOnLoad() { return default; }
    public static void QueueDelete(LcOpSelectProps* a0) { }
    // The pick resolution is kept here, as the host's select properties would keep it.
    private static int s_pickResolution;
    public static int GetPickResolution() { return s_pickResolution; }
    public static void SetPickResolution(LcOpSelectProps.BehaviourType a0) { s_pickResolution = (int)a0; }
}
public static unsafe partial class StaticsBlock
{
    public static void Api_Interop_LcUStringBufferFormat_freeWithDtor(LcUStringBufferFormat* a0) { }
    public static void Api_Interop_LcUStringBufferFormat_freeNoDtor(LcUStringBufferFormat* a0) { }
    public static void Api_Interop_LcUStringBufferFormat_ssz_weakHandle_Api_Interop_LcUStringBufferFormat_dtor_dtor(LcUWeakReferenceHandle* a0) { }
    public static void Api_Interop_LcUScopedLog_freeWithDtor(LcUScopedLog* a0) { }
    public static void Api_Interop_LcUScopedLog_compFreeNoDtor(LcUScopedLog* a0, uint a1) { }
    public static void Api_Interop_LcUScopedLog_ssz_weakHandle_Api_Interop_LcUScopedLog_dtor_dtor(LcUWeakReferenceHandle* a0) { }
    public static void Api_Interop_LcUString_freeWithDtor(LcUString* a0) { }
    public static void Api_Interop_LcUString_compFreeNoDtor(LcUString* a0, uint a1) { }
    public static void Api_Interop_LcUString_ssz_weakHandle_Api_Interop_LcUString_dtor_dtor(LcUWeakReferenceHandle* a0) { }
    public static void Api_Interop_LcUString_initialise() { }
    public static void Api_Interop_LcUString_terminate() { }
    public static bool Api_Interop_LcUString_isInitialised() { return default; }
    public static void Api_Interop_LcUError_freeWithDtor(LcUError* a0) { }
    public static void Api_Interop_LcUError_freeNoDtor(LcUError* a0) { }
    public static void Api_Interop_LcUError_ssz_weakHandle_Api_Interop_LcUError_dtor_dtor(LcUWeakReferenceHandle* a0) { }
    public static void Api_Interop_LcUError_initialise() { }
    public static void Api_Interop_LcUError_terminate() { }
    public static bool Api_Interop_LcUError_isInitialised() { return default; }
    public static void Api_Interop_LcUError_disableMessageBox() { }
    public static void Api_Interop_LcUError_requireEnvironmentErrorMessageBoxes(bool a0) { }
}
public static unsafe partial class __Internal
{
    public static void QueueDeleteBoolEval(LcOpBoolEval* a0) { }
    public static void Delete(LcOpBoolEval* a0, ulong a1) { }
    public static void ReleaseWeakReference(LcUWeakReferenceHandle* a0) { }
    public static void QueueDeleteBoolRefCountedBase(LcOpBoolRefCountedBase* a0) { }
    public static void ReleaseBoolRefCountedBase(LcOpBoolRefCountedBase* a0) { }
    public static void OptionSetInitialise() { }
    public static void OptionSetTerminate() { }
    public static bool OptionSetIsInitialised() { return default; }
    public static int OptionSetGetFindSelection(LcOpOptionSet* a0, int a1) { return default; }
    public static int OptionSetEditFindSelection(LcOpOptionSet* a0, int a1) { return default; }
    public static void OptionSetSetFindSelection(LcOpOptionSet* a0, int a1, LcOpFindSelection* a2) { }
    public static int OptionSetFindSelectionClass() { return default; }
    public static int OptionSetGetElementItemPath(LcOpOptionSet* a0, int a1) { return default; }
    public static int OptionSetEditElementItemPath(LcOpOptionSet* a0, int a1) { return default; }
    public static int OptionSetElementItemPathClass() { return default; }
}
public static unsafe partial class memory_order
{
    public static int memory_order_relaxed;
}
public static unsafe partial class module1
{
    public static void InternalPtrOwnedDecRefQueue(LcLRotation3f* a0) { }
    public static void InternalPtrOwnedDecRefDirect(LcLRotation3f* a0, int a1) { }
    public static void InternalDeleteWeakRefHandle(LcUWeakReferenceHandle* a0) { }
    public static double LcLRotation3f_ID_3_GetValue(LcLRotation3f* a0, LcLUnitVec3f* a1) { return default; }
    public static void LcLRotation3f_ID_3_SetValue(LcLRotation3f* a0, LcLUnitVec3f* a1, LcLUnitVec3f* a2, LcLUnitVec3f* a3) { }
    public static void LcLRotation3f_ID_4_SetValue(LcLRotation3f* a0, LcLUnitVec3f* a1, LcLUnitVec3f* a2) { }
    public static void LcLRotation3f_ID_5_SetValue(LcLRotation3f* a0, LcLUnitVec3f* a1, double a2) { }
    public static void LcLRotation3f_ID_7_SetEulerXYZ(LcLRotation3f* a0, double a1, double a2, double a3) { }
    public static int LcCmRef_LcLRotation3f() { return default; }
    public static int LcLRotation3f_ID_9_EqualsNor(LcLRotation3f* a0, LcLRotation3f* a1, double a2) { return default; }
    public static int LcCmAbs_LcLRotation3f() { return default; }
    public static int LcLRotation3f_ID_11_EqualsAbs(LcLRotation3f* a0, LcLRotation3f* a1, double a2) { return default; }
    public static void* LcOpAnonView_ID_6_GetClipPlaneSet(LcOpAnonView* a0) { return default; }
    public static void* LcOpAnonView_ID_7_EditClipPlaneSet(LcOpAnonView* a0) { return default; }
    public static double LcLRotation3f_ID_14_AngleBetween(LcLRotation3f* a0, LcLRotation3f* a1, LcLUnitVec3f* a2) { return default; }
    public static void LcLRotation3f_ID_15_Normalize(LcLRotation3f* a0) { }
    public static void LcOwSpeedProps_MakeOwnRef(LcOwSpeedProps* a0) { }
    public static void delete(void* a0) { }
    public static void LcOpStandardElements_MakeOwnRef(LcOpStandardElements* a0) { }
    public static void LcOpStandardElements___SWIG_0_Initialise() { }
    public static void LcOpStandardElements___SWIG_1_Terminate() { }
    public static int LcOpStandardElements___SWIG_2_IsInitialised() { return default; }
}
public static unsafe partial class std
{
    public unsafe partial struct _Container_base0
    {
    }
    public unsafe partial struct _Fake_allocator
    {
    }
    public unsafe partial struct _Fake_proxy_ptr_impl
    {
    }
    public unsafe partial struct hv
    {
    }
    public unsafe partial struct la
    {
    }
    public unsafe partial struct lb
    {
    }
    public unsafe partial struct lc
    {
    }
    public unsafe partial struct le
    {
    }
    public unsafe partial struct lg
    {
    }
    public unsafe partial struct lh
    {
    }
    public unsafe partial struct li
    {
        public unsafe partial struct _Bxty
        {
        }
    }
    public unsafe partial struct ll
    {
    }
    public unsafe partial struct lv
    {
    }
    public unsafe partial struct lw
    {
    }
    public unsafe partial struct lx
    {
    }
    public unsafe partial struct ly
    {
    }
    public unsafe partial struct lz
    {
    }
    public unsafe partial struct mb
    {
    }
    public unsafe partial struct me
    {
    }
    public unsafe partial struct mg
    {
    }
    public unsafe partial struct nr
    {
    }
    public unsafe partial struct ob
    {
    }
    public unsafe partial struct oc
    {
    }
    public unsafe partial struct od
    {
    }
    public unsafe partial struct qm
    {
    }
    public unsafe partial struct qn
    {
    }
    public unsafe partial struct qp
    {
    }
    public unsafe partial struct qq
    {
    }
    public unsafe partial struct sk
    {
    }
    public unsafe partial struct sz
    {
    }
    public unsafe partial struct ta
    {
    }
    public unsafe partial struct tb
    {
    }
    public unsafe partial struct tc
    {
    }
    public unsafe partial struct td
    {
    }
    public unsafe partial struct te
    {
    }
}

// The point-list append behind Point3DList.Add and the tool/paradigm conversions behind LcNvTool
// (part 166's lib.cs). The host's point lists and navigation tools cannot be had: the append keeps
// nothing, and a tool and its paradigm share their number.
public static unsafe partial class Module1
{
    public static void naj(hz* list, LcLPos3f* point) { }
}

public static unsafe partial class NativeFunctions
{
    public static LcNvTool.Tool svt(LcNvTool.DriverParadigm paradigm) { return (LcNvTool.Tool)(int)paradigm; }
    public static LcNvTool.DriverParadigm svs(LcNvTool.Tool tool) { return (LcNvTool.DriverParadigm)(int)tool; }
}

// The ownership setters of the render-setting and tone-mapping records: the stand-in's records own
// nothing, so there is nothing to change (the ownership is the API's own enum, which this layer
// cannot name).
public static unsafe partial class NativeFunctions
{
    public static void LcOpRenderSetting_SetOwnership<TOwnership>(void* setting, TOwnership ownership) { }
    public static void LcOpToneMapping_SetOwnership<TOwnership>(void* mapping, TOwnership ownership) { }
}

// Viewer, background and lock functions behind part 166's LcNvViewer, LcOpBackground and LcOpLock
// wrappers. The host's viewer cannot be had: the transform is not applied, the default background
// style is the first one, and releasing a lock frees nothing.
public static unsafe partial class NativeFunctions
{
    public static void suu(LcNvViewer* viewer, LcLTransform3f* transform) { }
    public static LcOpBackground.BackgroundStyle uzh() { return default; }
}

public static unsafe partial class Module1
{
    public static void ssl(void* block, ulong size) { }
}

// The metadata of a file that a file protocol plug-in fills in: each value is kept as set, and counts
// as present once set.
internal sealed class FileInfoRecord
{
    internal long? ModificationTime;
    internal string RevisionId;
    internal ulong? Size;
}

public static unsafe partial class NativeFunctions
{
    private static FileInfoRecord FileInfoOf(LcUFileInfo* info) { return NativeRecordStore<FileInfoRecord>.Of(info); }
}

/// <summary>
/// The stand-in's record of a grid element or its data, a grid system, level, line or intersection,
/// and of a grid vector (its items). No model is loaded here, so nothing fills the vectors or names
/// the grids: each record keeps what is set on it, and positions and directions are made on first
/// read (the origin, and the Z axis).
/// </summary>
internal sealed unsafe class GridRecord
{
    internal readonly System.Collections.Generic.List<System.IntPtr> Items = new System.Collections.Generic.List<System.IntPtr>();
    internal string Label = string.Empty;
    internal char* LabelText;
    internal double Elevation;
    internal void* ActiveSystem, LockedLevel, Level, Levels, Lines, Systems;
    internal int RenderMode;
    internal double* Position, Direction1, Direction2;
    private static void* s_elementClass;

    internal static GridRecord Of(void* block) { return NativeRecordStore<GridRecord>.Of(block); }
    internal static void* New(GridRecord record) { return NativeRecordStore<GridRecord>.New(record); }
    internal static void* VectorOf(ref void* vector) { if (vector == null) vector = New(new GridRecord()); return vector; }
    internal static double* Point(ref double* point, int axis) { if (point == null) point = NativeMethods.Allocate3(0, 0, axis); return point; }

    /// <summary>The grid element's class record, whose first field points to its ASCII name.</summary>
    internal static LcOpElementClass* ElementClass()
    {
        if (s_elementClass == null)
        {
            void** block = (void**)System.Runtime.InteropServices.Marshal.AllocHGlobal(System.IntPtr.Size);
            *block = (void*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("LcOpGridElement");
            s_elementClass = block;
        }
        return (LcOpElementClass*)s_elementClass;
    }
}

public static unsafe partial class Globals
{
    public static void tla(LcOpGridLevel* a0) { }
    public static void tkz(LcOpGridLevel* a0, uint a1) { }
    public static void ssz(LcUWeakReferenceHandle* a0) { NativeFunctions.ssz(a0); }
    public static LcUWeakReferenceHandle* vzd(LcUWeakReferenceTarget* a0) { return NativeFunctions.vzd(a0); }
    public static char* tky(LcOpGridLevel* a0) { var r = GridRecord.Of(a0); if (r.LabelText == null) r.LabelText = (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(r.Label); return r.LabelText; }
    public static double tkx(LcOpGridLevel* a0) { return GridRecord.Of(a0).Elevation; }
    public static LcOpGridIntersection* tkw(LcOpGridLevel* a0, LcLPos3f* a1) { return null; }
    public static void tlr(LcOpFileUI* a0) { }
    public static void delete(void* a0, ulong a1) { NativeMethods.Free3(a0); }
    public static void tln() { }
    public static void tlm(LcOpGridIntersection* a0) { }
    public static void tll(LcOpGridIntersection* a0, uint a1) { }
    public static LcOpGridLine* tlk(LcOpGridIntersection* a0) { return null; }
    public static LcOpGridLine* tlj(LcOpGridIntersection* a0) { return null; }
    public static LcOpGridLevel* tli(LcOpGridIntersection* a0) { return (LcOpGridLevel*)GridRecord.Of(a0).Level; }
}

public static unsafe partial class Module1
{
    /// <summary>The index of an item in a grid vector, -1 when it is not there.</summary>
    public static int tdx(LcUVoidPtrVector* a0, void* a1) { return GridRecord.Of(a0).Items.IndexOf((System.IntPtr)a1); }
}
