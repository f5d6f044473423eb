// Stands in for the host's native schema functions behind the managed schema wrappers (fields,
// their values through accessors, groups, vectors, schema definitions and their collections). The
// host cannot be had: every function does nothing and returns the default value (a plain field, no
// children, no values, empty collections; a vector index is never found).
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

public static unsafe partial class NativeMethods
{
    public enum SchemaFieldKind { Field, Boolean, Int32, Double, String, Guid, Struct, Group, Vector }

    public static SchemaFieldKind SchemaFieldGetKind(LcUSchemaField* field) { return SchemaFieldKind.Field; }
    public static void SchemaFieldSetId(LcUSchemaField* field, string id) { }
    public static void SchemaFieldSetDisplayNameId(LcUSchemaField* field, string id) { }
    public static LcUOwnSchemaConceptVector* SchemaFieldGetConcepts(LcUSchemaField* field) { return default; }

    public static bool SchemaBooleanGetValue(LcUSchemaBooleanField* field, LcUSchemaReadAccessor* reader) { return default; }
    public static void SchemaBooleanSetValue(LcUSchemaBooleanField* field, LcUSchemaEditAccessor* editor, bool value) { }
    public static int SchemaInt32GetValue(LcUSchemaInt32Field* field, LcUSchemaReadAccessor* reader) { return default; }
    public static void SchemaInt32SetValue(LcUSchemaInt32Field* field, LcUSchemaEditAccessor* editor, int value) { }
    public static double SchemaDoubleGetValue(LcUSchemaDoubleField* field, LcUSchemaReadAccessor* reader) { return default; }
    public static void SchemaDoubleSetValue(LcUSchemaDoubleField* field, LcUSchemaEditAccessor* editor, double value) { }
    public static char* SchemaStringGetValue(LcUSchemaWideStringField* field, LcUSchemaReadAccessor* reader) { return default; }
    public static void SchemaStringSetValue(LcUSchemaWideStringField* field, LcUSchemaEditAccessor* editor, char* value) { }
    public static void SchemaStringSetDefaultValue(LcUSchemaWideStringField* field, char* value) { }
    /// <summary>
    /// This writes through value, so the caller must pass a writable Guid slot; that slot always
    /// receives default(Guid).
    /// </summary>
    public static void SchemaGuidGetValue(LcUSchemaGuidField* field, LcUSchemaReadAccessor* reader, System.Guid* value) { *value = default; }
    public static void SchemaGuidSetValue(LcUSchemaGuidField* field, LcUSchemaEditAccessor* editor, System.Guid* value) { }
    public static void SchemaGuidGetDefaultValue(LcUSchemaGuidField* field, System.Guid* value) { *value = default; }
    public static void SchemaGuidSetDefaultValue(LcUSchemaGuidField* field, System.Guid* value) { }
    public static void SchemaGuidSetOwnership(LcUSchemaGuidField* field, LcUSchemaGuidField.OwnershipSemantics value) { }
    public static void SchemaGuidSetTargetConcept(LcUSchemaGuidField* field, char* value) { }

    public static int SchemaGroupGetNumChildren(LcUSchemaGroupField* field) { return default; }
    public static LcUSchemaField* SchemaGroupGetChild(LcUSchemaGroupField* field, int index) { return default; }
    public static LcUSchemaInstanceReader* SchemaGroupGetReader(LcUSchemaGroupField* field, LcUSchemaReadAccessor* reader, string name) { return default; }
    public static LcUSchemaInstanceEditor* SchemaGroupGetEditor(LcUSchemaGroupField* field, LcUSchemaEditAccessor* editor, string name) { return default; }
    public static LcUOwnSchemaFieldVector* SchemaStructGetFields(LcUSchemaStructField* field) { return default; }
    public static int SchemaVectorGetCount(LcUSchemaVectorField* field, LcUSchemaReadAccessor* reader) { return default; }
    public static void SchemaVectorSetCount(LcUSchemaVectorField* field, LcUSchemaEditAccessor* editor, int count) { }
    public static LcUSchemaReadAccessor* SchemaVectorGetReadAccessor(LcUSchemaVectorField* field, LcUSchemaReadAccessor* reader, int index) { return default; }
    public static LcUSchemaEditAccessor* SchemaVectorGetEditAccessor(LcUSchemaVectorField* field, LcUSchemaEditAccessor* editor, int index) { return default; }

    /// <summary>
    /// Two schemas are equal here only when they are the same pointer, so two null schemas are
    /// equal too.
    /// </summary>
    public static bool SchemaEquals(LcUSchema* one, LcUSchema* other) { return one == other; }
    public static LcUOwnSchemaConceptVector* SchemaGetConcepts(LcUSchema* schema) { return default; }
    public static LcUOwnSchemaFieldVector* SchemaGetFields(LcUSchema* schema) { return default; }
    public static LcUSchemaInstanceReader* SchemaGetRootReader(LcUSchema* schema, LcUSchemaInstance* data) { return default; }
    public static LcUSchemaInstanceEditor* SchemaGetRootEditor(LcUSchema* schema, LcUSchemaInstance* data) { return default; }
    public static LcUSchemaReadAccessor* SchemaInstanceReaderGetAccessor(LcUSchemaInstanceReader* reader) { return default; }
    public static LcUSchemaEditAccessor* SchemaInstanceEditorGetAccessor(LcUSchemaInstanceEditor* editor) { return default; }
    public static LcUSchemaReadAccessor* SchemaInstanceGetReadAccessor(LcUSchemaInstance* data) { return default; }
    public static LcUSchemaEditAccessor* SchemaInstanceGetEditAccessor(LcUSchemaInstance* data) { return default; }

    public static int ConceptVectorSize(LcUOwnSchemaConceptVector* vector) { return default; }
    public static char* ConceptVectorGet(LcUOwnSchemaConceptVector* vector, int index) { return default; }
    public static void ConceptVectorSet(LcUOwnSchemaConceptVector* vector, int index, char* item) { }
    public static void ConceptVectorInsert(LcUOwnSchemaConceptVector* vector, int index, char* item) { }
    public static int FieldVectorSize(LcUOwnSchemaFieldVector* vector) { return default; }
    public static LcUSchemaField* FieldVectorGet(LcUOwnSchemaFieldVector* vector, int index) { return default; }
    public static void FieldVectorSet(LcUOwnSchemaFieldVector* vector, int index, LcUSchemaField* item) { }
    public static void FieldVectorInsert(LcUOwnSchemaFieldVector* vector, int index, LcUSchemaField* item) { }
    public static int SchemaVectorSize(LcUSchemaVector* vector) { return default; }
    public static LcUSchema* SchemaVectorGet(LcUSchemaVector* vector, int index) { return default; }
}

// The host's vector helper that the concept collection erases through.
public static unsafe class VectorImpl
{
    public static void eraseAt(LcUOwnSchemaConceptVector* vector, int index) { }
}

// The host's native bridge that the schema definition collection releases and searches through.
namespace Autodesk.Pelvotor.Bridge
{
    public static unsafe class ApiBridge
    {
        public static void csharp_Api_Schema_SchemaDefinitionCollection_DestroyTransient(global::LcUSchemaVector* vector) { }
        public static void csharp_Api_Schema_SchemaDefinitionCollection_Destroy(global::LcUSchemaVector* vector, int flags) { }
        public static void LcUWeakReferenceHandle_RemoveReference(global::LcUWeakReferenceHandle* weakRef) { }
        public static int csharp_Api_Schema_SchemaDefinitionCollection_SwigIndexOf(global::LcUSchemaVector* vector, global::LcUSchema* schema) { return -1; }
    }
}
