// Stands in for the drawing engine's native functions that the C++/CLI drawing loader (153) calls:
// start-up, the working database, xref resolution, opening objects and symbol tables, and the
// run-time class checks. The engine cannot be had: nothing starts, nothing opens (eNoEngine), no
// object is of any class and every class descriptor is null.
public static unsafe partial class RealDwgNative
{
    /// <summary>The path of the engine's MPolygon object module: none, as the engine is not there.</summary>
    public static char* mpolygonDbxPath;

    public static void acdbPlatformInit()
    {
    }

    public static bool acrxLoadModule(char* moduleName, bool printIt, bool asCmd)
    {
        return false;
    }

    public static HostAppServices* acdbHostApplicationServices()
    {
        return null;
    }

    public static void setWorkingDatabase(HostAppServices* services, AcDbDatabase* database)
    {
    }

    public static Acad.ErrorStatus acdbResolveCurrentXRefs(AcDbDatabase* database, bool useThreadEngine, bool doNewOnly)
    {
        return Acad.ErrorStatus.eNoEngine;
    }

    public static void acdbReleaseHostDwg(AcDbDatabase* database)
    {
    }

    public static Acad.ErrorStatus GetSymbolTable(AcDbDatabase* database, AcDbBlockTable** table, AcDb.OpenMode mode)
    {
        *table = null;
        return Acad.ErrorStatus.eNoEngine;
    }

    public static Acad.ErrorStatus GetSymbolTable(AcDbDatabase* database, AcDbLayerTable** table, AcDb.OpenMode mode)
    {
        *table = null;
        return Acad.ErrorStatus.eNoEngine;
    }

    public static Acad.ErrorStatus acdbOpenAcDbObject(AcDbObject** obj, AcDbObjectId id, AcDb.OpenMode mode, AcRxClass* desc, bool openErased)
    {
        *obj = null;
        return Acad.ErrorStatus.eNoEngine;
    }

    public static bool c5ObjIdIsEqualTo(AcDbStub* stub1, AcDbStub* stub2)
    {
        return stub1 == stub2;
    }

    public static void InsertObjectIdAt(ObjectIdArray* array, int index, AcDbObjectId* value)
    {
    }

    public static bool IsPointArrayLess(PointArray* array1, PointArray* array2)
    {
        return false;
    }

    public static bool IsKindOf(AcRxObject* obj, AcRxClass* desc)
    {
        return false;
    }

    public static AcRxClass* TextClassDesc() { return null; }
    public static AcRxClass* MTextClassDesc() { return null; }
    public static AcRxClass* BlockReferenceClassDesc() { return null; }
    public static AcRxClass* BlockTableRecordClassDesc() { return null; }
    public static AcRxClass* EntityHyperlinkClassDesc() { return null; }
    public static AcRxClass* ArcClassDesc() { return null; }
    public static AcRxClass* CircleClassDesc() { return null; }
    public static AcRxClass* LineClassDesc() { return null; }
    public static AcRxClass* PointClassDesc() { return null; }
    public static AcRxClass* SolidClassDesc() { return null; }
    public static AcRxClass* TraceClassDesc() { return null; }
    public static AcRxClass* ShapeClassDesc() { return null; }
    public static AcRxClass* EllipseClassDesc() { return null; }
    public static AcRxClass* SplineClassDesc() { return null; }
    public static AcRxClass* MlineClassDesc() { return null; }
    public static AcRxClass* MPolygonClassDesc() { return null; }
}

/// <summary>
/// The engine calls that the loader's own drawing steps make (reading a drawing, binding its
/// xrefs, listing its layers and the entities of its model space, writing a layer's entities into
/// an SDF file): the engine is not there, so no drawing reads and nothing is listed or written.
/// </summary>
public static unsafe partial class RealDwgNative
{
    public static Acad.ErrorStatus acdbReadHostDwg(char* fileName, AcDbDatabase** database)
    {
        *database = null;
        return Acad.ErrorStatus.eNoEngine;
    }

    public static Acad.ErrorStatus acdbBindXrefs(AcDbDatabase* database)
    {
        return Acad.ErrorStatus.eNoEngine;
    }

    public static int LayerTableCount(AcDbLayerTable* table)
    {
        return 0;
    }

    public static char* LayerTableName(AcDbLayerTable* table, int index)
    {
        return null;
    }

    public static int BlockTableCount(AcDbBlockTable* table)
    {
        return 0;
    }

    public static char* BlockTableName(AcDbBlockTable* table, int index)
    {
        return null;
    }

    public static void CloseObject(void* obj)
    {
    }

    public static int ModelSpaceEntityCount(AcDbDatabase* database)
    {
        return 0;
    }

    public static AcRxObject* ModelSpaceEntityAt(AcDbDatabase* database, int index)
    {
        return null;
    }

    public static char* EntityLayerName(AcRxObject* entity)
    {
        return null;
    }

    public static char* BlockReferenceName(AcDbBlockReference* reference)
    {
        return null;
    }

    public static Acad.ErrorStatus WriteLayerToSdf(AcDbDatabase* database, char* layerName, char* className, char* sdfFile)
    {
        return Acad.ErrorStatus.eNoEngine;
    }
}
