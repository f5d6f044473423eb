// Stands in for the host's native take-off records that the take-off API's wrappers (part 024)
// point at, and the functions they call on them. The host's take-off engine cannot be had: a
// record holds nothing, and every function does nothing and returns the default value (an empty
// cache, no items, no row, no option names; a map-rule dictionary holds no rules; a tessellation
// gives no result; a formula is not parsed and evaluates to nothing, with no error text).
public unsafe partial struct LcTk2DMarkupType { }
public unsafe partial struct LcTkFormula { }
public unsafe partial struct LcTkFormulaCache { }
public unsafe partial struct LcTkMapRuleDic { }
public unsafe partial struct LcTkMappedPropertyDic { }
public unsafe partial struct LcTkModelRefreshStatus { }
public unsafe partial struct LcTkModelRefreshStatusUtility { }
public unsafe partial struct LcTkPolygonWalkUtility { }
public unsafe partial struct LcTkPropertiesFile { }
public unsafe partial struct LcTkPropertyGroup { }
public unsafe partial struct LcTkProperty { }
public unsafe partial struct LcTkSelectRowEvent { }
public unsafe partial struct LcTkTableEnumeration { }
public unsafe partial struct LcTkTableUtility { }
public unsafe partial struct LcTkUtility
{
    public enum ConfigTableName
    {
        NO_CONFIG_TABLE = -1
    }
}
public unsafe partial struct LcTkConfigFileEnumeration { }
public unsafe partial struct LcTkTessellation { }
public unsafe partial struct LcTkTessellationResult { }

public static unsafe partial class NativeMethods
{
    public static int TkFormulaCacheSize(LcTkFormulaCache* cache) { return 0; }
    public static void TkFormulaCacheClear(LcTkFormulaCache* cache) { }
    public static int PolygonWalkUtilityGetDefaultMaxPointNumOfPolygon() { return default; }
    public static char* PolygonWalkUtilityGetMaxPointNumOfPolygonOptionString() { return default; }
    public static char* PolygonWalkUtilityGetToleranceOptionString() { return default; }
    public static long SelectRowEventGetRowId(LcTkSelectRowEvent* e) { return default; }
    public static LcTkUtility.ConfigTableName SelectRowEventGetRowType(LcTkSelectRowEvent* e) { return default; }
    public static int SelectRowEventGetIndex(LcTkSelectRowEvent* e) { return default; }
    public static void TessellationBeginPolygon(LcTkTessellation* tessellation, System.Enum windingRule, bool forEdgeOnly) { }
    public static void TessellationEndPolygon(LcTkTessellation* tessellation) { }
    public static void TessellationBeginContour(LcTkTessellation* tessellation, LcLPos3fList* points) { }
    public static void TessellationEndContour(LcTkTessellation* tessellation) { }
    public static LcTkTessellationResult* TessellationGetResult(LcTkTessellation* tessellation) { return null; }
    public static LcLPos3fList* TessellationResultGetPointList(LcTkTessellationResult* result) { return null; }
    public static int TessellationResultGetTriangleNum(LcTkTessellationResult* result) { return 0; }
    public static LcUInt32Vector* TessellationResultGetTriangleAtIndex(LcTkTessellationResult* result, int index) { return null; }
    public static LcLPos3fList* TessellationResultGetEdgePointList(LcTkTessellationResult* result) { return null; }
    public static int TessellationResultGetEdgeLoopNum(LcTkTessellationResult* result) { return 0; }
    public static LcUInt32Vector* TessellationResultGetEdgeLoopAtIndex(LcTkTessellationResult* result, int index) { return null; }
}

public static unsafe partial class Module1
{
    public static int cgl(LcTkMappedPropertyDic* dic) { return 0; }
    public static int cgs(LcTkMapRuleDic* dic) { return 0; }
    public static LcOpFindCondition* cgr(LcTkMapRuleDic* dic, int index) { return null; }
    public static long cgq(LcTkMapRuleDic* dic, int index) { return 0; }
    public static char* cgp(LcTkMapRuleDic* dic, int index) { return s_noName; }
    public static bool cau(LcTkFormula* formula) { return false; }
    public static bool can(LcTkFormula* formula, LcUData* result, LcUConstWCharPtrVector* names, LcUConstWCharPtrVector* values) { return false; }
    public static char* bwo(LcTkFormula* formula) { return s_noName; }
    public static int bwp(LcTkFormula* formula) { return 0; }
    public static char* bwq(LcTkFormula* formula) { return s_noName; }
    public static int bwr(LcTkFormula* formula) { return 0; }
}

public unsafe partial struct LcTkFixedColumnDef { }
public unsafe partial struct LcTkProjectSettings { }
public unsafe partial struct LcTkSheetId { }

public static unsafe partial class NativeMethods
{
    public static int TkProjectSettingsGetConfigFileType(LcTkProjectSettings* settings) { return default; }
    public static char* TkProjectSettingsGetCurrencySymbol(LcTkProjectSettings* settings) { return default; }
}

/// <summary>A fixed column's definition: its name and display name are kept, for real.</summary>
public unsafe partial struct LcTkFixedColumnDef
{
    public char* Name;
    public char* DisplayName;
    public bool PrimaryKey;
    public bool Nullable;
}

public static unsafe partial class NativeMethods
{
    public static bool TkFixedColumnDefIsPrimaryKey(LcTkFixedColumnDef* column) { return column->PrimaryKey; }
    public static bool TkFixedColumnDefIsNullable(LcTkFixedColumnDef* column) { return column->Nullable; }
    public static void* TkFixedColumnDefGetName(LcTkFixedColumnDef* column) { return column->Name; }
    public static void TkFixedColumnDefSetName(LcTkFixedColumnDef* column, char* name) { column->Name = ClashStore.Chars(new string(name)); }
    public static void* TkFixedColumnDefGetDisplayName(LcTkFixedColumnDef* column) { return column->DisplayName; }
    public static char* GetWideString(void* text) { return (char*)text; }
}
