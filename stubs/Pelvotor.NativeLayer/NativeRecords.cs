// Stands in for the 3D-model host's native layer: the records the managed API wraps. The host
// cannot be had: a record holds only the fields the wrappers touch, and its functions do nothing
// and return the default value.
#pragma warning disable 0649, 0169
public unsafe partial struct ExportPluginResource_BeginContext
{
}
public unsafe partial struct ExportPluginResource_CanExport
{
}
public unsafe partial struct ExportPluginResource_Dialog
{
}
public unsafe partial struct ExportPluginResource_EndContext
{
}
public unsafe partial struct ExportPluginResource_Export
{
}
public unsafe partial struct ExportPluginResource_GetContextState
{
}
public unsafe partial struct HWND__
{
}
public unsafe partial struct LcLAffine3f
{
    public static void QueueRelease(LcLAffine3f* a0) { }
    public static void DeleteInstance(LcLAffine3f* a0, uint a1) { }
    public LcLMatrix3f linear;
    public int trans;
}
public unsafe partial struct LcLBaseVec2f
{
}
public unsafe partial struct LcLBaseVec3f
{
}
public unsafe partial struct LcLBaseVec4f
{
}
public unsafe partial struct LcLBox2f
{
}
public unsafe partial struct LcLBox3f
{
}
public unsafe partial struct LcLColor3f
{
}
public unsafe partial struct LcLComponentAffine3f
{
    public static void QueueRelease(LcLComponentAffine3f* a0) { }
    public static void DeleteInstance(LcLComponentAffine3f* a0, uint a1) { }
    public static uint MakeHash(LcLComponentAffine3f* a0) { return default; }
}
public unsafe partial struct LcLFrame3f
{
}
public unsafe partial struct LcLFrustum3f
{
    public unsafe partial struct FrustumType
    {
    }
}
public unsafe partial struct LcLMatrix2f
{
}
public unsafe partial struct LcLMatrix3f
{
}
public unsafe partial struct LcLMatrix4f
{
}
public unsafe partial struct LcLPickResultTypes
{
}
public unsafe partial struct LcLPickTypes
{
}
public unsafe partial struct LcLPlane3f
{
}
public unsafe partial struct LcLPos2f
{
}
public unsafe partial struct LcLPos2fList
{
}
public unsafe partial struct LcLPos2fListBase
{
}
public unsafe partial struct LcLPos3f
{
}
public unsafe partial struct LcLPos3fList
{
}
public unsafe partial struct LcLPos3fListBase
{
}
public unsafe partial struct LcLPrimitiveTypes
{
}
public unsafe partial struct LcLRotation3f
{
    public double one;
    public double two;
    public double three;
    public double four;
    public double a;
}
public unsafe partial struct LcLTransform3f
{
    public static void QueueRelease(LcLTransform3f* a0) { NativeMethods.Free3(a0); }
    public static void Delete(void* a0, ulong a1) { NativeMethods.Free3(a0); }
    /// <summary>Zeroed storage for a transform: its type flags, then a 4x4 matrix (136 bytes).</summary>
    public static LcLTransform3f* Allocate(ulong a0) { return (LcLTransform3f*)Module1.sse(a0, false).ToPointer(); }
    public static void Copy(LcLTransform3f* a0, LcLTransform3f* a1) { System.Buffer.MemoryCopy(a1, a0, 136, 136); }
    public static bool OpEquals(LcLTransform3f* a0, LcLTransform3f* a1) { return default; }
    public static bool TolerantEquals(LcLTransform3f* a0, LcLTransform3f* a1, double a2) { return default; }
    public static uint MakeHash(LcLTransform3f* a0) { return default; }
    public int flags;
    public LcLAffine3f linear;
    public int trans;
    public LcLMatrix4f matrix4;
}
public unsafe partial struct LcLUnitVec2f
{
}
public unsafe partial struct LcLUnitVec3f
{
}
public unsafe partial struct LcLVec
{
}
public unsafe partial struct LcLVec2f
{
}
public unsafe partial struct LcLVec3f
{
    public int v;
}
public unsafe partial struct LcNvCamera
{
    public enum Projection
    {
    }
}
public unsafe partial struct LcNvDriverTable
{
}
public unsafe partial struct LcNvNavBase
{
}
public unsafe partial struct LcNvNavDriver
{
}
public unsafe partial struct LcNvNavigator
{
}
public unsafe partial struct LcNvTool
{
    public enum DriverParadigm
    {
    }
    public enum Tool
    {
    }
}
public unsafe partial struct LcNvViewPoint
{
    public enum DistanceType
    {
    }
    public enum ImageFitting
    {
    }
    public enum Lighting
    {
    }
    public unsafe partial struct Parts
    {
    }
    public enum RenderStyle
    {
    }
}
public enum LcNvViewPointParts
{
}
public unsafe partial struct LcNvViewer
{
}
public unsafe partial struct LcOaAttribute
{
}
public unsafe partial struct LcOaBase
{
}
public unsafe partial struct LcOaBaseVector
{
}
public unsafe partial struct LcOaClipPlane
{
    public enum Alignment
    {
    }
    public enum State
    {
    }
}
public enum LcOaClipPlaneAlignment
{
}
public unsafe partial struct LcOaClipPlaneSet
{
    public enum Mode
    {
    }
}
public enum LcOaClipPlaneSetMode
{
}
public enum LcOaClipPlaneState
{
}
public unsafe partial struct LcOaData
{
}
public unsafe partial struct LcOaExPropertyAttribute
{
}
public unsafe partial struct LcOaExPublishAttribute
{
}
public unsafe partial struct LcOaFragPath
{
}
public unsafe partial struct LcOaFragment
{
}
public unsafe partial struct LcOaInfoPropertyCategoryVector
{
}
public unsafe partial struct LcOaModel
{
}
public unsafe partial struct LcOaModelGeometry
{
}
public unsafe partial struct LcOaModelItem
{
    public static void Release(LcOaModelItem* a0) { }
    public static LcUWeakReferenceHandle* GetWeakReference(LcOaModelItem* a0) { return default; }
    public static bool IsSameInstance(LcOaModelItem* a0, LcOaModelItem* a1) { return default; }
    public bool IsComposite() { return default; }
    public bool IsInsert() { return default; }
    public bool IsLayer() { return default; }
    public bool IsCollection() { return default; }
    public LcOaModelItem* FindFirstObjectAncestor() { return default; }
    public LcOaModel* GetModelNoGeometry() { return default; }
    public LcOaModelGeometry* GetGeometry() { return default; }
    public long GetClassNameA() { return default; }
    public char[] GetClassUserName() { return default; }
    public LcOaModelItem* GetFirstInstance() { return default; }
}
public unsafe partial struct LcOaNode
{
}
public unsafe partial struct LcOaPartition
{
    public void* GetPublishAttribute() { return default; }
    public bool IsTransformReflected() { return default; }
    public enum ViewDirection
    {
    }
}
public unsafe partial struct LcOaPathLink
{
}
public unsafe partial struct LcOaPathLinkGuidIt
{
    public int DocumentObject;
    public bool IsValid() { return default; }
}
public unsafe partial struct LcOaPathLinkHandle
{
}
public unsafe partial struct LcOaPathLinkImplicitFragPathIt
{
}
public unsafe partial struct LcOaPathLinkIt
{
    public int DocumentObject;
    public bool IsValid() { return default; }
}
public unsafe partial struct LcOaPathLinkSet
{
}
public unsafe partial struct LcOaPathLinkVector
{
}
public unsafe partial struct LcOaPropOverrideCatVec
{
}
public unsafe partial struct LcOaPropOverrideCategory
{
}
public unsafe partial struct LcOaProperty
{
}
public unsafe partial struct LcOaPropertyAttribute
{
}
public unsafe partial struct LcOaPropertyVector
{
}
public unsafe partial struct LcOaRoamerViewer
{
    public bool IsStereoAvailable() { return default; }
}
public unsafe partial struct LcOaSceneBase
{
}
public unsafe partial struct LcOaURLDef
{
}
public unsafe partial struct LcOaURLDefList
{
}
public unsafe partial struct LcOaUnit
{
    public enum Angular
    {
    }
    public enum AngularDisplayFormat
    {
    }
    public enum Linear
    {
    }
    public enum LinearDisplayFormat
    {
    }
}
public unsafe partial struct LcOaUnitConversion
{
}
public unsafe partial struct LcOaUnitProps
{
}
public unsafe partial struct LcOaUnitState
{
    public static void Release(LcOaUnitState* a0) { }
    public bool UpdateHasChanged(LcOaPartition* a0) { return default; }
}
public unsafe partial struct LcOaViewer
{
    public enum StereoProjection
    {
    }
}
public unsafe partial struct LcOaViewerStereoCameraInterface
{
}
public unsafe partial struct LcOglArray
{
}
public unsafe partial struct LcOglBoundingBox2D
{
}
public unsafe partial struct LcOglFontMetrics
{
}
public unsafe partial struct LcOglGraphics
{
    public enum TessellationWindingRule
    {
    }
}
public unsafe partial struct LcOglImageHeader
{
}
public unsafe partial struct LcOglJsonProteinAsset
{
}
public unsafe partial struct LcOglNode
{
}
public unsafe partial struct LcOglOGSConsolidationStates
{
}
public unsafe partial struct LcOglOGSNonConsolidationStates
{
}
public unsafe partial struct LcOglProteinAsset
{
}
public unsafe partial struct LcOglProteinProperty
{
}
public unsafe partial struct LcOglTextExtents
{
    public LcOglBoundingBox2D* GetBounds() { return default; }
}
public unsafe partial struct LcOglTextFontInfo
{
    public sbyte* GetTypeface() { return default; }
    public int GetPointSize() { return default; }
    public int GetWeight() { return default; }
    public bool GetItalic() { return default; }
    public bool GetStrikeout() { return default; }
    public uint CalcHashCode() { return default; }
}
public unsafe partial struct LcOglVec2f
{
}
public unsafe partial struct LcOglVec3f
{
}
public unsafe partial struct LcOmViewer
{
}
public unsafe partial struct LcOmWin32BuiltinDataObjectFormat
{
}
public unsafe partial struct LcOmWin32DataObjectEnum
{
}
public unsafe partial struct LcOmWin32DragDropBuiltinEnum
{
}
public unsafe partial struct LcOmWin32DragDropFormat
{
}
public unsafe partial struct LcOmWin32Kernel
{
}
public unsafe partial struct LcOmWin32KernelEx
{
}
public unsafe partial struct LcOmWin32KernelViewer
{
}
public unsafe partial struct LcOmWin32KernelViewerEx
{
}
public unsafe partial struct LcOmWin32RedlineTool
{
}
public unsafe partial struct LcOpActiveSheetEvent
{
}
public unsafe partial struct LcOpAirLookGlobalOption
{
}
public unsafe partial struct LcOpAnimBase
{
}
public unsafe partial struct LcOpAnimSet
{
}
public unsafe partial struct LcOpAnimSetRefPtr
{
}
public unsafe partial struct LcOpAnimSetVector
{
}
public unsafe partial struct LcOpAnimView
{
}
public unsafe partial struct LcOpAnimation
{
}
public unsafe partial struct LcOpAnimationController
{
    public static void SetAnimation(LcOpAnimationController* a0, LcOpAnimation* a1) { }
    public static void SetAnimation(LcOpAnimationController* a0, LcOpAnimSet* a1) { }
}
public unsafe partial struct LcOpAnimationControllerBase
{
    public static void RemoveObserver(LcOpAnimationControllerBase* a0, LcOpAnimationControllerObserver* a1) { }
}
public unsafe partial struct LcOpAnimationControllerObserver
{
}
public unsafe partial struct LcOpAnimationEngine
{
}
public unsafe partial struct LcOpAnimationEngineController
{
}
public unsafe partial struct LcOpAnimationKeyFrameContext
{
}
public unsafe partial struct LcOpAnimationObserver
{
}
public unsafe partial struct LcOpAnimatorInterface
{
}
public unsafe partial struct LcOpAnonView
{
}
public unsafe partial struct LcOpAppStateMonitor
{
    public static int GetImpl() { return default; }
}
public unsafe partial struct LcOpAppUI
{
}
public unsafe partial struct LcOpApplicationCloseEvent
{
}
public unsafe partial struct LcOpAssignee
{
}
public unsafe partial struct LcOpAutoLock
{
}
public unsafe partial struct LcOpAutoSave
{
}
public unsafe partial struct LcOpAutoSaveHandler
{
}
public unsafe partial struct LcOpAxisTranslateGizmo
{
}
public unsafe partial struct LcOpBackground
{
    public enum BackgroundStyle
    {
    }
    public enum ColorIndex
    {
    }
}
public unsafe partial struct LcOpBackgroundElement
{
}
public unsafe partial struct LcOpBaseRotateGizmo
{
}
public unsafe partial struct LcOpBaseScaleGizmo
{
}
public unsafe partial struct LcOpBaseTranslateGizmo
{
}
public unsafe partial struct LcOpBeginEditEvent
{
}
public unsafe partial struct LcOpBimViewerProgress
{
}
public unsafe partial struct LcOpBoolASTCondition
{
}
public unsafe partial struct LcOpBoolASTNode
{
}
public unsafe partial struct LcOpBoolEval
{
    public enum OpType
    {
    }
}
public unsafe partial struct LcOpBoolEvalContext
{
}
public unsafe partial struct LcOpBoolLineItem
{
}
public unsafe partial struct LcOpBoolLineItemSet
{
}
public unsafe partial struct LcOpBoolRefCountedBase
{
}
public unsafe partial struct LcOpCameraAnimation
{
}
public unsafe partial struct LcOpCameraKeyFrame
{
}
public unsafe partial struct LcOpCivilAlignmentElement
{
    public static bool GetOptionEnabled() { return default; }
    public static bool SetOptionEnabled(bool a0) { return default; }
    public static int GetActiveAlignment() { return default; }
    public static int SetActiveAlignment(int a0) { return default; }
    public static bool HasAlignments() { return default; }
    public static int GetAlignmentsCount() { return default; }
    public static LcOpICivilAlignment GetAlignment(int a0) { return default; }
}
public unsafe partial struct LcOpClicUI
{
}
public unsafe partial struct LcOpCollisionObserversList
{
}
public unsafe partial struct LcOpComment
{
}
public unsafe partial struct LcOpCommentElement
{
}
public unsafe partial struct LcOpCommentElement_GetClassObj
{
}
public unsafe partial struct LcOpCommentElement_Static_Create
{
}
public unsafe partial struct LcOpCommentList
{
}
public unsafe partial struct LcOpConfigParser
{
}
public unsafe partial struct LcOpCurrentAnimationElement
{
}
public unsafe partial struct LcOpCurrentFilenameChangedEvent
{
}
public unsafe partial struct LcOpCurrentSavedView
{
}
public unsafe partial struct LcOpCurrentViewElement
{
}
public unsafe partial struct LcOpCutView
{
}
public unsafe partial struct LcOpDB
{
}
public unsafe partial struct LcOpDB_InternalRelease
{
}
public unsafe partial struct LcOpDB_Static_ActivateStateWatcherPlugins
{
}
public unsafe partial struct LcOpDB_Static_AppInitialising
{
}
public unsafe partial struct LcOpDB_Static_AppTerminating
{
}
public unsafe partial struct LcOpDB_Static_DeactivateStateWatcherPlugins
{
}
public unsafe partial struct LcOpDB_Static_GetControlMode
{
}
public unsafe partial struct LcOpDB_Static_GetExchangePackage
{
}
public unsafe partial struct LcOpDB_Static_GetNumExchangePackages
{
}
public unsafe partial struct LcOpDB_Static_GetNumPlugins
{
}
public unsafe partial struct LcOpDB_Static_GetPlugin
{
}
public unsafe partial struct LcOpDatabaseBeginTransactionEvent
{
}
public unsafe partial struct LcOpDatabaseBeginningTransactionEvent
{
}
public unsafe partial struct LcOpDatabaseCommitTransactionEvent
{
}
public unsafe partial struct LcOpDatabaseRollbackTransactionEvent
{
}
public unsafe partial struct LcOpDatabaseTransactionEvent
{
}
public unsafe partial struct LcOpDefaultSecurityProvider
{
}
public unsafe partial struct LcOpDelta
{
}
public unsafe partial struct LcOpDeltaElement
{
}
public unsafe partial struct LcOpDiff
{
}
public unsafe partial struct LcOpDiffDetail
{
}
public unsafe partial struct LcOpDiffInfo
{
    public enum DiffType
    {
    }
}
public unsafe partial struct LcOpDiffInfoGeometry
{
}
public unsafe partial struct LcOpDiffResult
{
}
public unsafe partial struct LcOpDispApplication
{
    public bool IsStereoEnabled() { return default; }
    public void SetStereoEnabled(bool a0) { }
    public double GetStereoMagnitude() { return default; }
    public void SetStereoMagnitude(double a0) { }
    public double GetStereoBalance() { return default; }
    public void SetStereoBalance(double a0) { }
    public bool IsStereoSwapEyes() { return default; }
    public void SetStereoSwapEyes(bool a0) { }
}
public unsafe partial struct LcOpDummyProgress
{
}
public unsafe partial struct LcOpDynamicSelectEvent
{
}
public unsafe partial struct LcOpElement
{
}
public unsafe partial struct LcOpElementBitmask
{
}
public unsafe partial struct LcOpElementClass
{
}
public unsafe partial struct LcOpElementItemPath
{
}
public unsafe partial struct LcOpElementList
{
}
public unsafe partial struct LcOpElementRecord
{
}
public unsafe partial struct LcOpEndEditEvent
{
}
public unsafe partial struct LcOpExchangeComponent
{
}
public unsafe partial struct LcOpExchangePackage
{
}
public unsafe partial struct LcOpExportPlugin
{
    public int GetCapBits() { return default; }
    public bool CanExport(LcOpPluginCaps a0, LcOwDocument a1) { return default; }
    public void BeginActive() { }
    public void EndActive() { }
    public void GetFormatName(out string a0) { a0 = default; }
    public void GetFormatSuffix(out string a0) { a0 = default; }
    public void GetExportedFileName(out string a0) { a0 = default; }
    public void GetUserString(out string a0) { a0 = default; }
    public LcOpPluginExportStatus Export(LcOpPluginCaps a0, LcOwDocument a1, void* a2, string a3) { return default; }
    public string GetName() { return default; }
    public bool Dialog(LcOpPluginCaps a0, LcOwDocument a1) { return default; }
}
public unsafe partial struct LcOpFileDatabaseElement
{
    public static int Create() { return default; }
    public static int GetClass() { return default; }
    public static sbyte* GetElementClassName() { return default; }
    public static LcUSQLiteConnection* GetConnection(LcOpFileDatabaseElement* a0) { return NativeMethods.FileDatabaseConnection(a0); }
    public static bool EndTransaction(LcOpFileDatabaseElement* a0, bool a1, void* a2) { return default; }
    public static bool EndTransaction(LcOpFileDatabaseElement* a0, bool a1, LcOpState* a2) { return default; }
    public static int GetLastError(LcOpFileDatabaseElement* a0) { return default; }
    public static char[] GetLastErrorMessage(LcOpFileDatabaseElement* a0) { return default; }
    public static void ClearLastError(LcOpFileDatabaseElement* a0) { }
    public static global::LcOpFileDatabaseElement.RequiredChangedAction GetRequiredAction(LcOpFileDatabaseElement* a0) { return NativeRecordStore<FileDatabaseElementRecord>.Of(a0).RequiredAction; }
    public static int GetBeginningTransactionEvent() { return default; }
    public static int GetBegunTransactionEvent() { return default; }
    public static int GetCommittingTransactionEvent() { return default; }
    public static int GetRollbackingTransactionEvent() { return default; }
    public static int BeginTransaction(LcOpFileDatabaseElement* a0, LcOpFileDatabaseElement.RequiredChangedAction a1, void* a2) { return default; }
    public static LcUSQLiteConnection* BeginTransaction(LcOpFileDatabaseElement* a0, LcOpFileDatabaseElement.RequiredChangedAction a1, LcOpState* a2) { NativeRecordStore<FileDatabaseElementRecord>.Of(a0).RequiredAction = a1; return default; }
    public enum RequiredChangedAction
    {
    }
}
public unsafe partial struct LcOpFileDatabaseElementLoaded
{
}
public unsafe partial struct LcOpFileDatabaseElementUnloading
{
}
public unsafe partial struct LcOpFileInfo
{
}
public unsafe partial struct LcOpFileInfoElement
{
}
public unsafe partial struct LcOpFilePlugin
{
}
public unsafe partial struct LcOpFileResolver
{
}
public unsafe partial struct LcOpFileUI
{
}
public unsafe partial struct LcOpFind
{
    public void Reset() { }
    public LcOaModelItem* GetCurrentPath() { return default; }
    public enum Result
    {
        eRESULT_OK,
        eRESULT_NONE,
        eRESULT_ABORT,
        eRESULT_NO_SPEC,
    }
}
public unsafe partial struct LcOpFindCacheApi
{
}
public unsafe partial struct LcOpFindCacheEnum
{
    public static void QueueDelete(LcOpFindCacheEnum* a0) { }
    public static void Delete(void* a0, int a1) { }
}
public unsafe partial struct LcOpFindCondition
{
}
public unsafe partial struct LcOpFindConditionFlags
{
}
public unsafe partial struct LcOpFindConditionOp
{
}
public unsafe partial struct LcOpFindConditionVector
{
}
public unsafe partial struct LcOpFindSelection
{
}
public unsafe partial struct LcOpFindSelectionPath
{
}
public unsafe partial struct LcOpFindSpec
{
}
public unsafe partial struct LcOpFindSpecElement
{
}
public unsafe partial struct LcOpFolderItem
{
}
public unsafe partial struct LcOpGizmo
{
}
public unsafe partial struct LcOpGizmoTool
{
}
public unsafe partial struct LcOpGraphicsSystemElement
{
    public static int Create() { return default; }
    public static int GetClass() { return default; }
    public static sbyte* GetElementClassName() { return default; }
}
public unsafe partial struct LcOpGridElement
{
    // The grid options are global to the grid feature: they are kept here, as set.
    private static bool s_enabled, s_xRayMode;
    private static int s_labelFontSize;
    private static readonly double[][] s_colours = { new double[3], new double[3], new double[3] };
    public const int AboveColour = 0, BelowColour = 1, OtherColour = 2;
    public static bool GetOptionEnabled() { return s_enabled; }
    public static void SetOptionEnabled(bool a0) { s_enabled = a0; }
    public static bool GetOptionXRayMode() { return s_xRayMode; }
    public static void SetOptionXRayMode(bool a0) { s_xRayMode = a0; }
    public static int GetOptionLabelFontSize() { return s_labelFontSize; }
    public static void SetOptionLabelFontSize(int a0) { s_labelFontSize = a0; }
    /// <summary>A copy of one of the three grid colours, which the caller owns.</summary>
    public static LcLColor3f* GetOptionColour(int which) { var c = s_colours[which]; return NativeMethods.ColorNew(c[0], c[1], c[2]); }
    public static void SetOptionColour(int which, LcLColor3f* colour) { double* p = (double*)colour; var c = s_colours[which]; c[0] = p[0]; c[1] = p[1]; c[2] = p[2]; }
}
public unsafe partial struct LcOpGridElementData
{
    public enum RenderMode
    {
    }
}
public unsafe partial struct LcOpGridIntersection
{
}
public unsafe partial struct LcOpGridLevel
{
}
public unsafe partial struct LcOpGridLevelVector
{
}
public unsafe partial struct LcOpGridLine
{
}
public unsafe partial struct LcOpGridLineVector
{
}
public unsafe partial struct LcOpGridRenderHandler
{
}
public unsafe partial struct LcOpGridSystem
{
}
public unsafe partial struct LcOpGridSystemList
{
}
public unsafe partial class LcOpGroupItem
{
}
public unsafe partial struct LcOpHyperlinksOverrideElement
{
}
public unsafe partial struct LcOpICivilAlignment
{
    public string GetName() { return default; }
    public double GetStartStation() { return default; }
    public double GetEndStation() { return default; }
    public double GetDistanceForStation(double a0) { return default; }
    public double GetNextMajorStation(double a0) { return default; }
    public double GetNextStation(double a0, double a1) { return default; }
    public int GetMajorStationDistance() { return default; }
    public void MakeStationLabel(double a0, out string a1) { a1 = default; }
    /// <summary>The point and direction at a distance along the alignment; the stand-in has no alignment geometry, so none is found.</summary>
    public bool GetPointForDistance(double a0, object a1, object a2) { return false; }
}
public unsafe partial struct LcOpIdleEvent
{
}
public unsafe partial struct LcOpIdleMonitorInterface
{
    public static int GetImpl() { return default; }
    public static void StartBusy() { }
    public static void EndBusy() { }
    public static void ActionDone() { }
}
public unsafe partial struct LcOpImplicitSelection
{
}
public unsafe partial struct LcOpInputEnum
{
}
public unsafe partial struct LcOpInputHandler
{
}
public unsafe partial struct LcOpIsolateTool
{
}
public unsafe partial struct LcOpKernel
{
}
public unsafe partial struct LcOpKernelEx
{
    public enum SaveAttributeSource
    {
    }
}
public unsafe partial struct LcOpKernelExViewer
{
}
public unsafe partial struct LcOpKernelFileEvent
{
}
public unsafe partial struct LcOpKernelProgress
{
}
public unsafe partial struct LcOpKernelProgressImpl
{
}
public unsafe partial struct LcOpKernelPublishEvent
{
}
public unsafe partial struct LcOpKernelTimerInterface
{
}
public unsafe partial struct LcOpKernelTool
{
    public enum GizmoType
    {
    }
}
public unsafe partial struct LcOpKernelToolViewer
{
}
public unsafe partial struct LcOpKernelViewer
{
    public void GetWindowSize(ref int a0, ref int a1) { }
}
public unsafe partial struct LcOpKeyFrame
{
}
public unsafe partial struct LcOpLightItem
{
    public unsafe partial struct LightParts
    {
    }
}
public unsafe partial struct LcOpLightItemDistant
{
}
public unsafe partial struct LcOpLightItemPoint
{
}
public unsafe partial struct LcOpLightItemSpot
{
}
public unsafe partial struct LcOpLightItemWeb
{
}
public unsafe partial struct LcOpLightsElement
{
}
public unsafe partial struct LcOpLock
{
}
public unsafe partial struct LcOpMaterialOverride
{
}
public unsafe partial struct LcOpMeasureTool
{
    public enum MeasureAlong
    {
    }

    public enum ValueType
    {
    }
}
public unsafe partial struct LcOpMockRule
{
    public void ReleaseReference() { }
    public static void delete(void* a0, ulong a1) { }
}
public unsafe partial struct LcOpModel
{
}
public unsafe partial struct LcOpModelDataPlugin
{
}
public unsafe partial struct LcOpModelInterface
{
}
public unsafe partial struct LcOpModelTransformChangingEvent
{
}
public unsafe partial struct LcOpModelUnitsChangedEvent
{
}
public unsafe partial struct LcOpNWCache
{
    public void ReleaseReference() { }
    public static void delete(void* a0, ulong a1) { }
}
public unsafe partial struct LcOpNodeOverridesElement
{
}
public unsafe partial struct LcOpNotify
{
}
public unsafe partial struct LcOpNwdExportOptions
{
}
public unsafe partial struct LcOpObjectRotateGizmo
{
}
public unsafe partial struct LcOpObjectScaleGizmo
{
}
public unsafe partial struct LcOpObjectTranslateGizmo
{
}
public unsafe partial struct LcOpOptValidFindSelValidator
{
}
public unsafe partial struct LcOpOptValidItemPathValidator
{
}
public unsafe partial struct LcOpOptionSet
{
}
public unsafe partial struct LcOpPathDictElement
{
}
public unsafe partial struct LcOpPerformanceProps
{
}
public unsafe partial struct LcOpPlugin
{
}
public enum LcOpPluginCaps
{
    eCAP_SAVE,
    eCAP_SAVE_PROGRESS,
}
public unsafe partial struct LcOpPluginExportStatus
{
    public static LcOpPluginExportStatus eEXPORT_CANCELED;
    public static int eEXPORT_OK;
    public static int eEXPORT_CANT_OPEN;
    public static int eEXPORT_NO_ROOM;
    public static int eEXPORT_NA;
    public static int eEXPORT_OUTPUT_TOO_LARGE;
    public static int eEXPORT_RESAVE_DISALLOWED;
    public static int eEXPORT_FAIL;
    public static int eEXPORT_UNIMPLEMENTED;
}
public unsafe partial struct LcOpPointInfoPlugin
{
}
public unsafe partial struct LcOpPreDeleteContentsEvent
{
}
public unsafe partial struct LcOpPresenterDropZoneInterface
{
}
public unsafe partial struct LcOpProgress
{
}
public unsafe partial struct LcOpPropertyCategoryInfo
{
}
public unsafe partial struct LcOpPropertyInfo
{
}
public unsafe partial struct LcOpPropertyNode
{
    public static void SetWrapperOwned(LcOpPropertyNode* a0, bool a1) { }
    public static bool GetAttribProps(LcOpPropertyNode* a0, int a1, LcOaPropertyVector* a2, LcOpPropertyNode.PropSource a3) { return default; }
    public enum PropSource
    {
    }
}
public unsafe partial struct LcOpPropertyOverrideElement
{
}
public unsafe partial struct LcOpRedline
{
}
public unsafe partial struct LcOpRedlineArrow
{
}
public unsafe partial struct LcOpRedlineCloud
{
}
public unsafe partial struct LcOpRedlineElement
{
}
public unsafe partial struct LcOpRedlineEllipse
{
}
public unsafe partial struct LcOpRedlineLine
{
}
public unsafe partial struct LcOpRedlineList
{
}
public unsafe partial struct LcOpRedlinePointList
{
}
public unsafe partial struct LcOpRedlineText
{
}
public unsafe partial struct LcOpRedlineTool
{
}
public unsafe partial struct LcOpRegistry
{
}
public unsafe partial struct LcOpRegistry_InternalRelease
{
}
public unsafe partial struct LcOpRegistry_Static_InitApplyGlobalOptions
{
}
public unsafe partial struct LcOpRegistry_Static_LoadGlobalOptions
{
}
public unsafe partial struct LcOpRegistry_Static_SaveGlobalOptions
{
}
public unsafe partial struct LcOpRenderHandler
{
}
public unsafe partial struct LcOpRenderHandlerNotify
{
}
public unsafe partial struct LcOpRenderSetting
{
    public enum LightingMode
    {
    }
    public enum NumericPrecision
    {
    }
    public enum RenderCondition
    {
    }
    public enum RenderQuality
    {
    }
}
public unsafe partial struct LcOpRenderSettingElement
{
}
public unsafe partial struct LcOpRmUtils
{
    public void Release() { }
}
public unsafe partial struct LcOpRule
{
}
public unsafe partial struct LcOpRuleParam
{
}
public unsafe partial struct LcOpRulePlugin
{
}
public unsafe partial struct LcOpRuleVec
{
}
public unsafe partial struct LcOpSaveCommonEvent
{
}
public unsafe partial struct LcOpSaveFileEvent
{
}
public unsafe partial struct LcOpSaveSceneEvent
{
}
public unsafe partial class LcOpSavedItem
{
    public enum GuiState
    {
    }
    public enum Parts
    {
    }
}
public unsafe partial struct LcOpSavedItemGuidSet
{
}
public unsafe partial struct LcOpSavedItemGuidSetIt
{
}
public unsafe partial struct LcOpSavedItemTypes
{
}
public unsafe partial struct LcOpSavedItemsDelta
{
}
public unsafe partial struct LcOpSavedItemsElement
{
    public enum Status
    {
    }
}
public unsafe partial struct LcOpSavedItemsElementStatus
{
    public static int eSTATUS_OK;
    public static int eSTATUS_DUPLICATE_GUID;
    public static int eSTATUS_INVALID_PARENT;
    public static int eSTATUS_INVALID_INDEX;
    public static int eSTATUS_ITEM_HAS_PARENT;
    public static int eSTATUS_MOVE_PARENT_TO_CHILD;
}
public unsafe partial struct LcOpSavedViewAnimation
{
}
public unsafe partial struct LcOpSavedViewAnimationController
{
    public static void OnRecord(LcOpSavedViewAnimationController* a0) { }
    public static System.IntPtr GetSavedViewAnimation(LcOpSavedViewAnimationController* a0) { return default; }
}
public unsafe partial struct LcOpSavedViewKeyFrame
{
}
public unsafe partial struct LcOpSavedViewsElement
{
}
public unsafe partial struct LcOpSceneConstants
{
    public enum SceneItemIdType
    {
    }
}
public enum LcOpSceneLoadedEvent
{
}
public unsafe partial struct LcOpScenePlugin
{
}
public unsafe partial struct LcOpSceneRef
{
}
public unsafe partial struct LcOpSectionAnimation
{
}
public unsafe partial struct LcOpSectionKeyFrame
{
}
public unsafe partial struct LcOpSectionPlaneRotateGizmo
{
}
public unsafe partial struct LcOpSectionPlaneScaleGizmo
{
}
public unsafe partial struct LcOpSectionPlaneTranslateGizmo
{
}
public unsafe partial struct LcOpSecurity
{
    public static bool CheckPlugin(string a0, string a1) { return default; }
}
public unsafe partial struct LcOpSecurityFixedUI
{
}
public unsafe partial struct LcOpSecurityProvider
{
}
public unsafe partial struct LcOpSecurityTemporalUI
{
}
public unsafe partial struct LcOpSecurityTemporalUIColor
{
}
public unsafe partial struct LcOpSecurityTemporalUIElementColors
{
}
public unsafe partial struct LcOpSecurityUIMenuItem
{
}
public unsafe partial struct LcOpSecurityUIStyle
{
}
public unsafe partial struct LcOpSecurity_InternalRelease
{
}
public unsafe partial struct LcOpSecurity_Static_DisableUI
{
}
public unsafe partial struct LcOpSecurity_Static_GetInternalVersion
{
}
public unsafe partial struct LcOpSecurity_Static_GetLicensingMode
{
}
public unsafe partial struct LcOpSecurity_Static_GetSecurityProvider
{
}
public unsafe partial struct LcOpSecurity_Static_Initialise
{
}
public unsafe partial struct LcOpSecurity_Static_IsBeta
{
}
public unsafe partial struct LcOpSecurity_Static_IsDevelopment
{
}
public unsafe partial struct LcOpSecurity_Static_IsInitialised
{
}
public unsafe partial struct LcOpSecurity_Static_ResumeHeartbeat
{
}
public unsafe partial struct LcOpSecurity_Static_SuspendHeartbeat
{
}
public unsafe partial struct LcOpSecurity_Static_Terminate
{
}
public unsafe partial struct LcOpSelectPathIt
{
}
public unsafe partial struct LcOpSelectProps
{
    public enum BehaviourType
    {
    }
}
public unsafe partial struct LcOpSelection
{
}
public unsafe partial struct LcOpSelectionAnimation
{
}
public unsafe partial struct LcOpSelectionElement
{
}
public unsafe partial struct LcOpSelectionKeyFrame
{
}
public unsafe partial struct LcOpSelectionKeyFrameData
{
}
public unsafe partial struct LcOpSelectionSet
{
}
public unsafe partial struct LcOpSelectionSetsElement
{
}
public unsafe partial struct LcOpSelectionTreeInterface
{
}
public unsafe partial struct LcOpShadFragMaterialElement
{
}
public unsafe partial struct LcOpShadFragTransformElement
{
    public static System.IntPtr Create() { return default; }
    public static System.IntPtr GetClass() { return default; }
    public static long* GetElementClassName() { return default; }
}
public unsafe partial struct LcOpShadFragTransformSnapshot
{
    public static void Release(LcOpShadFragTransformSnapshot* a0) { }
    public static void Dispose(LcOpShadFragTransformSnapshot* a0, uint a1) { }
}
public unsafe partial struct LcOpShadNodeAttribsElement
{
}
public unsafe partial struct LcOpSheetInfo
{
}
public unsafe partial struct LcOpSimpleProgress
{
}
public unsafe partial struct LcOpSimulationEvent
{
    public static void Release(LcOpSimulationEvent* a0) { }
    public static void Dispose(LcOpSimulationEvent* a0, uint a1) { }
    public enum Type
    {
    }
}
public unsafe partial struct LcOpSimulationSource
{
}
public unsafe partial struct LcOpSimulationSourceGUINotify
{
}
public unsafe partial struct LcOpSimulationSourceNotify
{
}
public unsafe partial struct LcOpSmartTags
{
}
public unsafe partial struct LcOpStandardElements
{
}
public unsafe partial struct LcOpState
{
    public enum ProgressEnd
    {
    }
}
public enum LcOpStateEvent
{
}
[System.Flags]
public enum LcOpStatePart
{
    ePART_NONE = 0,
    ePART_SCENE_SET = 1,
    ePART_VIEWER = 2,
    ePART_UNDO_NOTIFY = 4,
    ePART_REDO_NOTIFY = 8,
}
public unsafe partial struct LcOpStateWatcher
{
    public static void BeginWatch(LcOpStateWatcher* a0, LcOpState* a1, int a2) { }
    public static void AddPreWriteWatch(LcOpStateWatcher* a0, LcOpElementClass* a1) { }
    public static void AddPreWriteWatch(LcOpStateWatcher* a0, int a1) { }
    public static void AddWatch(LcOpStateWatcher* a0, LcOpStateEvent* a1) { }
    public static void AddWatch(LcOpStateWatcher* a0, LcOpElementClass* a1) { }
    public static void EndWrite(LcOpStateWatcher* a0, bool a1, bool a2) { }
    public static void EndWatch(LcOpStateWatcher* a0) { }
    public static bool BeginWrite(LcOpStateWatcher* a0, LcOpStateWatcher.DetailType a1, int a2, void* a3) { return default; }
    public unsafe partial struct DetailType
    {
    }
}
public unsafe partial struct LcOpStdSelectionTreeInterface
{
}
public unsafe partial struct LcOpSwigFileProtocol
{
}
public unsafe partial struct LcOpSwigFileResolveCB
{
}
public unsafe partial struct LcOpSwigKernelProgress
{
}
public unsafe partial struct LcOpSwigProgress
{
}
public unsafe partial struct LcOpSwigSimulationSourceNotify
{
}
public unsafe partial struct LcOpSwigStateWatcher
{
}
public unsafe partial struct LcOpSwigTargetHandler
{
}
public unsafe partial struct LcOpTargetHandler
{
}
public unsafe partial struct LcOpTextureSpace
{
    public enum AxisDirection
    {
    }
    public enum TextureSpaceMapping
    {
    }
    public enum UVDirectionEachFace
    {
    }
}
public unsafe partial struct LcOpTextureSpaceBox
{
}
public unsafe partial struct LcOpTextureSpaceCylinder
{
}
public unsafe partial struct LcOpTextureSpaceElement
{
}
public unsafe partial struct LcOpTextureSpaceExplicit
{
}
public unsafe partial struct LcOpTextureSpacePlane
{
}
public unsafe partial struct LcOpTextureSpaceSphere
{
}
public unsafe partial struct LcOpToneMapping
{
}
public unsafe partial struct LcOpToneMappingElement
{
}
public unsafe partial struct LcOpTransform3fR
{
}
public unsafe partial struct LcOpUnLoadingFileEvent
{
}
public unsafe partial struct LcOpUndoRedoAutoLock
{
}
public unsafe partial struct LcOpUpdateFilesEvent
{
}
public unsafe partial struct LcOpUserPropertyEvent
{
}
public unsafe partial struct LcOpView
{
}
public unsafe partial struct LcOpViewAnimation
{
}
public unsafe partial struct LcOpViewWatcher
{
}
public unsafe partial struct LcOpViewerEvent
{
}
public unsafe partial struct LcOpViewpoint
{
}
public unsafe partial struct LcOpWatcherAutoWrite
{
    public static void QueueDelete(LcOpWatcherAutoWrite* a0) { }
    public static void Destroy(LcOpWatcherAutoWrite* a0, int a1) { }
}
public unsafe partial struct LcOwApiCB
{
}
public unsafe partial struct LcOwApplication
{
    public static LcOaRoamerViewer GetRoamerViewer() { return default; }
    public static LcOpDispApplication Application() { return default; }
}
public unsafe partial struct LcOwApplicationResourcesConfig
{
}
public unsafe partial struct LcOwBitmapRegistry
{
}
public unsafe partial struct LcOwDIB
{
    public static void DeleteIfNotReferenced(LcOwDIB* a0) { }
    public void release() { }
    public static bool IsValid(LcOwDIB* a0) { return default; }
    public static System.IntPtr GetBitteltaTro(LcOwDIB* a0) { return default; }
    public static System.IntPtr GetBits(LcOwDIB* a0) { return default; }
}
public unsafe partial struct LcOwDIBViewer
{
    public void SetManagedView(System.IntPtr a0) { }
    public object GetManagedView() { return default; }
}
public unsafe partial struct LcOwDIBViewerObserver
{
}
public unsafe partial struct LcOwDocument
{
    public void EndProgress() { }
}
public unsafe partial struct LcOwDocumentPtrVec
{
}
public unsafe partial struct LcOwDocumentPtrVecBase
{
}
public unsafe partial struct LcOwGlobalProps
{
    public enum EPresenterMITS
    {
    }
}
public unsafe partial struct LcOwNetApiInputHandler
{
}
public unsafe partial struct LcOwOjectManager
{
}
public unsafe partial struct LcOwRenderWndProps
{
}
public unsafe partial struct LcOwRendererManager
{
}
public unsafe partial struct LcOwSelectionTreeControl
{
}
public unsafe partial struct LcOwSpeedProps
{
}
public unsafe partial struct LcOwThumbnailGenerator
{
}
public unsafe partial struct LcOwUserInterfaceOptions
{
    public static void DeleteIfNotReferenced(LcOwUserInterfaceOptions* a0) { }
    public static void Delete(LcOwUserInterfaceOptions* a0) { }
    public static void Initialise() { }
    public static void Terminate() { }
    public static bool IsInitialised() { return default; }
    public static bool GetInfoCenterEnabled() { return default; }
    public static bool SetInfoCenterEnabled(bool a0) { return default; }
    public static bool ShowAppHomeOnStartup() { return default; }
    public static int GetThemeType() { return default; }
    public static bool IsUIScalingEnabled() { return default; }
    public static bool ToolTipsEnabled() { return default; }
    public static bool ToolTipsShowShortcuts() { return default; }
    public static bool ToolTipsExtendedContent() { return default; }
    public static int ToolTipDelay() { return default; }
    public static int ToolTipDuration() { return default; }
    public static int ToolTipExtendedContentDelay() { return default; }
    public static int ToolTipDurationInView() { return default; }
}
public unsafe partial struct LcOwViewer
{
}
public unsafe partial struct LcOwViewerPtrVec
{
}
public unsafe partial struct LcOwWebServices
{
    public static void DeleteIfNotReferenced(LcOwWebServices* a0) { }
    public static void Delete(LcOwWebServices* a0) { }
}
public unsafe partial struct LcRmAutoCAM
{
    public enum NavBarPosition
    {
    }
    public enum NavBarToolGroup
    {
    }
}
public unsafe partial struct LcRmFrameworkInterface
{
}
public unsafe partial struct LcRmPluginInfo
{
}
public unsafe partial struct LcRmPluginInfoVector
{
}
public unsafe partial struct LcUAnonWeakReference
{
}
public unsafe partial struct LcUAutoCIPAction
{
}
public unsafe partial struct LcUAutoCIPPlugin
{
}
public unsafe partial struct LcUAutoCriticalSection
{
}
public unsafe partial struct LcUBaseWeakReference
{
}
public unsafe partial struct LcUCIP
{
}
public unsafe partial struct LcUCondition
{
}
public unsafe partial struct LcUConstWCharPtrVector
{
}
public unsafe partial struct LcUCsvReader
{
}
public unsafe partial struct LcUCsvWriter
{
}
public unsafe partial struct LcUData
{
    public unsafe partial struct AsInt64
    {
    }
    public enum Type
    {
        eDOUBLE_INTERNAL = 1,
        eDOUBLE_LENGTH = 6,
        eDOUBLE_ANGLE = 7,
        eDOUBLE_AREA = 10,
        eDOUBLE_VOLUME = 11,
    }
}
public unsafe partial struct LcUDataVector
{
}
public unsafe partial struct LcUErrorLogStream
{
}
public unsafe partial struct LcUExOptionSet
{
}
public unsafe partial struct LcUFPExceptionDisabler
{
}
public unsafe partial struct LcUFPExceptionModifier
{
}
public unsafe partial struct LcUFastArena
{
}
public unsafe partial struct LcUField
{
}
public unsafe partial struct LcUFileInfo
{
}
public unsafe partial struct LcUFileProtocol
{
}
public unsafe partial struct LcUFileProtocolRegistry
{
    public static void QueueCleanup(LcUFileProtocolRegistry* a0) { }
    public static System.IntPtr Get() { return default; }
    public static void Destroy() { }
}
public unsafe partial struct LcUFileURL
{
}
public unsafe partial struct LcUGuid
{
}
public unsafe partial struct LcUGuidMarshalTest
{
}
public unsafe partial struct LcUInt32Vector
{
    public void PushBack(int a0) { }
    public int Size() { return default; }
    public int ItemAt(int a0) { return default; }
    public void Dispose() { }
    public void Clear() { }
}
public unsafe partial struct LcUMessageCenter
{
    public unsafe partial struct Category
    {
    }
}
public unsafe partial struct LcUMessageCenterHandler
{
}
public unsafe partial struct LcUNWFileVersion
{
}
public unsafe partial struct LcUName
{
    public int m_RefCount;
    public enum StandardNameEnum
    {
    }
}
public unsafe partial struct LcUNameVector
{
}
public unsafe partial struct LcUOptCompositeValidator
{
}
public unsafe partial struct LcUOptFloatRangeValidator
{
}
public unsafe partial struct LcUOptInt32MinValidator
{
}
public unsafe partial struct LcUOptInt32RangeValidator
{
}
public unsafe partial struct LcUOptNonemptyStringValidator
{
}
public unsafe partial struct LcUOptSwigValidator
{
}
public unsafe partial struct LcUOptValueEnabler
{
}
public unsafe partial struct LcUOption
{
}
public unsafe partial struct LcUOptionData
{
}
public unsafe partial struct LcUOptionLock
{
}
public unsafe partial struct LcUOptionSet
{
    public enum MergeStatus
    {
    }
    public unsafe partial struct Profile
    {
    }
}
public unsafe partial struct LcUOptionValidator
{
}
public unsafe partial struct LcUOwnSchemaFieldVector
{
}
public unsafe partial struct LcUPage
{
}
public unsafe partial struct LcURegistry
{
}
public unsafe partial struct LcURegistryOptionSet
{
}
public unsafe partial struct LcUResourceSectionHandle
{
}
public unsafe partial struct LcUSQLite
{
    public enum DataType
    {
    }
    public enum Status
    {
    }
}
public unsafe partial struct LcUSQLiteChangeQuery
{
    public enum ChangeType
    {
    }
}
public unsafe partial struct LcUSQLiteConnection
{
    public int GetError() { return default; }
    public int GetErrorMsg() { return default; }
}
public enum LcUSQLiteDataType
{
}
public unsafe partial struct LcUSQLiteStatement
{
    public int BindParameterCount() { return default; }
    public LcUSQLiteStatus Prepare(LcUSQLiteConnection a0, string a1, out string a2) { a2 = default; return default; }
    public LcUSQLiteStatus Prepare(LcUSQLiteConnection a0, string a1) { return default; }
    public bool IsValid() { return default; }
    public LcUSQLiteStatus Reset() { return default; }
    public LcUSQLiteStatus Step() { return default; }
    public LcUSQLiteDataType ColumnType(int a0) { return default; }
    public int FindColumnByName(string a0) { return default; }
    public void ColumnName(int a0, out string a1) { a1 = default; }
    public void ColumnOriginalName(int a0, out string a1) { a1 = default; }
    public void ColumnTableName(int a0, out string a1) { a1 = default; }
    public void ColumnDatabaseName(int a0, out string a1) { a1 = default; }
    public int ColumnCount() { return default; }
    public double ColumnDouble(int a0) { return default; }
    public long ColumnInt64(int a0) { return default; }
    public int ColumnInt32(int a0) { return default; }
    public int ColumnStringLength(int a0) { return default; }
    public void ColumnString(int a0, out string a1) { a1 = default; }
    public System.Guid ColumnGuid(int a0) { return default; }
    public int ColumnBlobSize(int a0) { return default; }
    public void ColumnTypeName(int a0, out string a1) { a1 = default; }
    public LcUSQLiteStatus Release() { return default; }
    public LcUSQLiteStatus PrepareQuery(LcUSQLiteConnection a0, string a1) { return default; }
    public byte[] ColumnBlob(int a0) { return default; }
    public LcUSQLiteStatus BindBlob(int a0, byte[] a1) { return default; }
    public LcUSQLiteStatus ColumnMetaData(string a0, string a1, string a2, out string a3, out string a4, out bool a5, out bool a6, out bool a7) { a3 = default; a4 = default; a5 = default; a6 = default; a7 = default; return default; }
    public void Dispose() { }
    public int FindParameterByName(string a0) { return default; }
    public LcUSQLiteStatus BindDouble(int a0, double a1) { return default; }
    public LcUSQLiteStatus BindInt(int a0, int a1) { return default; }
    public LcUSQLiteStatus BindInt64(int a0, long a1) { return default; }
    public LcUSQLiteStatus BindNull(int a0) { return default; }
    public LcUSQLiteStatus BindString(int a0, string a1) { return default; }
    public LcUSQLiteStatus BindString(int a0, string a1, int a2) { return default; }
    public void BindParameterName(int a0, out string a1) { a1 = default; }
}
public unsafe partial struct LcUSQLiteStatus
{
    public static LcUSQLiteStatus eOK;
    public static LcUSQLiteStatus eROW;
}
public unsafe partial struct LcUSchema
{
    public static void ReleaseInstance(LcUSchema* a0) { }
    public System.IntPtr CreateData() { return default; }
    public int CalcHash() { return default; }
}
public unsafe partial struct LcUSchemaBooleanField
{
}
public unsafe partial struct LcUSchemaBuilder
{
    public static void ReleaseInstance(LcUSchemaBuilder* a0) { }
    public System.IntPtr BuildDefinition() { return default; }
    public void FinalizeInstance(LcUSchemaBuilder.InstanceCollection a0) { }
    public enum InstanceCollection
    {
        eI_AM_STILL_USED,
    }
}
public unsafe partial struct LcUSchemaComplexField
{
}
public unsafe partial struct LcUSchemaDoubleField
{
}
public unsafe partial struct LcUSchemaGroupField
{
}
public unsafe partial struct LcUSchemaGuidField
{
    public enum OwnershipSemantics
    {
        eGeneric,
        eIdentifier,
        eUniqueReference,
        eSharedReference,
        eWeakReference,
        eOwnerReference,
        eExternalReference,
    }
}
public unsafe partial struct LcUSchemaInstance
{
    public static void QueueCleanup(LcUSchemaInstance* a0) { }
}
public unsafe partial struct LcUSchemaInstanceEditor
{
    public static void QueueCleanup(LcUSchemaInstanceEditor* a0) { }
    public static void Destroy(LcUSchemaInstanceEditor* a0, uint a1) { }
}
public unsafe partial struct LcUSchemaInstanceReader
{
    public static void QueueCleanup(LcUSchemaInstanceReader* a0) { }
    public static void Destroy(LcUSchemaInstanceReader* a0, uint a1) { }
}
public unsafe partial struct LcUSchemaInt32Field
{
}
public unsafe partial struct LcUSchemaSimpleField
{
}
public unsafe partial struct LcUSchemaStructField
{
}
public unsafe partial struct LcUSchemaUnitGroup
{
    public enum UnitGroup
    {
    }
}
public unsafe partial struct LcUSchemaVector
{
}
public unsafe partial struct LcUSchemaVectorField
{
    public System.IntPtr GetValueField() { return default; }
    public int GetCollectionType() { return default; }
    public void SetCollectionType(LcUSchemaVectorField.CollectionType a0) { }
    public enum CollectionType
    {
    }
}
public unsafe partial struct LcUSchemaWideStringField
{
    public char[] GetDefaultValue() { return default; }
}
public unsafe partial struct LcUScopedLog
{
}
public unsafe partial struct LcUSemaphore
{
}
public unsafe partial struct LcUSession
{
}
public unsafe partial struct LcUStreamBlockStore
{
}
public unsafe partial struct LcUString
{
}
public unsafe partial struct LcUStringBuffer
{
}
public unsafe partial struct LcUStringBufferFormat
{
}
public unsafe partial struct LcUSwigOptionSet
{
}
public unsafe partial struct LcUSysCondition
{
}
public unsafe partial struct LcUSysError
{
    public unsafe partial struct Severity
    {
    }
}
public unsafe partial struct LcUSysRegistry
{
}
public unsafe partial struct LcUSysSemaphore
{
}
public unsafe partial struct LcUTimeOut
{
}
public unsafe partial struct LcUVoidPtrDict
{
}
public unsafe partial struct LcUVoidPtrDictIt
{
}
public unsafe partial struct LcUVoidPtrVector
{
}
public unsafe partial struct LcUWeakReferenceHandle
{
    public static void Release(LcUWeakReferenceHandle* a0) { }
    public static void DRelease(LcUWeakReferenceHandle* a0) { }
    public void Release() { }
    public static void ReleaseObject(LcUWeakReferenceHandle* a0) { }
    public static void InternalDtor(LcUWeakReferenceHandle* a0) { }
    public void release() { }
    public static void Dispose(LcUWeakReferenceHandle* a0) { }
}
public unsafe partial struct LcUWeakReferenceTarget
{
    public static LcUWeakReferenceHandle* API_WR(LcUWeakReferenceTarget* a0) { return default; }
    public static int AcquireWeakRef(LcUWeakReferenceTarget* a0) { return default; }
}
public unsafe partial struct LcUWideStrVoidPtrDictIt
{
}
public unsafe partial struct LcUWideString
{
}
public unsafe partial struct LcUWideStringBuffer
{
}
public unsafe partial struct LcVwClashHighlighter
{
}
public unsafe partial struct LcVwData2f
{
}
public unsafe partial struct LcVwData3f
{
}
public unsafe partial struct LcVwDocument
{
}
public unsafe partial struct LcVwFileProtocol
{
}
public unsafe partial struct LcVwGraphics
{
}
public unsafe partial struct LcVwIArrayContext
{
}
public unsafe partial struct LcVwISimplePrimitives
{
}
public unsafe partial struct LcVwView
{
}
public unsafe partial struct Point2DListNative
{
}
public unsafe partial struct PropertyInfoVectorNative
{
}
public unsafe partial struct RedlineListBaseNative
{
}
public unsafe partial struct WeakRefManager
{
    public static void RemoveWeakRef(LcUWeakReferenceHandle* a0) { }
}
public unsafe partial struct _Container_base0
{
}
public unsafe partial struct _Iterator_base0
{
}
public unsafe partial struct _Iterator_base12
{
}
public unsafe partial struct __global__LcOpGizmoList
{
}
public unsafe partial struct _variant_t
{
}
public unsafe partial struct aad
{
}
public unsafe partial struct aak
{
}
public unsafe partial struct abx
{
}
public unsafe partial struct an
{
}
public unsafe partial struct av
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
public unsafe partial struct bc
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
public unsafe partial struct blr_op_materialoverride_vec
{
}
public unsafe partial struct delete
{
}
public unsafe partial struct exception_ptr
{
}
public unsafe partial struct fj
{
    public unsafe partial struct __clr_placement_new_t
    {
    }
}
public unsafe partial struct hl
{
    public unsafe partial struct __l2
    {
        public unsafe partial struct hu
        {
        }
    }
}
public unsafe partial struct hm
{
    public unsafe partial struct __l2
    {
        public unsafe partial struct hq
        {
        }
    }
}
public unsafe partial struct hp
{
}
public unsafe partial struct hs
{
}
public unsafe partial struct hw
{
}
public unsafe partial struct hx
{
}
public unsafe partial struct hy
{
}
public unsafe partial struct hz
{
}
public unsafe partial struct ic
{
}
public unsafe partial struct ii
{
}
public unsafe partial struct ij
{
}
public unsafe partial struct ik
{
}
public unsafe partial struct il
{
}
public unsafe partial struct im
{
}
public unsafe partial struct io
{
}
public unsafe partial struct ip
{
}
public unsafe partial struct iq
{
}
public unsafe partial struct ir
{
}
public unsafe partial struct iv
{
}
public unsafe partial struct iw
{
}
public unsafe partial struct ix
{
}
public unsafe partial struct iy
{
}
public unsafe partial struct iz
{
}
public unsafe partial struct j
{
    public unsafe partial struct my
    {
    }
    public unsafe partial struct mz
    {
    }
}
public unsafe partial struct ja
{
}
public unsafe partial struct jb
{
}
public unsafe partial struct jc
{
}
public unsafe partial struct jd
{
}
public unsafe partial struct je
{
}
public unsafe partial struct k
{
    public unsafe partial struct Progress
    {
    }
}
public unsafe partial struct lg
{
}
public unsafe partial struct lh
{
}
public unsafe partial struct li
{
}
public unsafe partial struct nm
{
}
public unsafe partial struct nw
{
    public unsafe partial struct details
    {
        public unsafe partial struct _Stop_state
        {
        }
    }
    public unsafe partial struct stop_token
    {
    }
}
public unsafe partial struct oa
{
}
public unsafe partial struct qg
{
}
public unsafe partial struct qh
{
}
public unsafe partial struct qi
{
}
public unsafe partial struct qk
{
}
public unsafe partial struct ql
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
public unsafe partial struct qv
{
}
public unsafe partial struct qw
{
}
public unsafe partial struct qx
{
}
public unsafe partial struct ra
{
}
public unsafe partial struct rb
{
}
public unsafe partial struct rh
{
}
public unsafe partial struct ro
{
}
public unsafe partial struct rp
{
}
public unsafe partial struct rs
{
}
public unsafe partial struct rv
{
}
public unsafe partial struct ry
{
}
public unsafe partial struct su
{
}
public unsafe partial struct sw
{
}
public unsafe partial struct tagVARIANT
{
}
public unsafe partial struct ts
{
}
public unsafe partial struct tt
{
}
public unsafe partial struct tx
{
}
public unsafe partial struct ty
{
    public unsafe partial struct _Bxty
    {
    }
}
public unsafe partial struct tz
{
}
public unsafe partial struct ua
{
}
public unsafe partial struct ue
{
}
public unsafe partial struct uy
{
}
public unsafe partial struct wu
{
}
public unsafe partial struct zh
{
}
