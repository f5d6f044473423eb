// Stands in for the 3D-model host's native schema records that the managed schema wrappers name in
// the namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema (Field, ReadAccessor,
// EditAccessor, ConceptCollection). The host cannot be had: the records hold nothing.
namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
    public unsafe partial struct LcUSchemaField
    {
    }

    public unsafe partial struct LcUSchemaReadAccessor
    {
    }

    public unsafe partial struct LcUSchemaEditAccessor
    {
    }

    public unsafe partial struct LcUOwnSchemaConceptVector
    {
    }
}

// The host's schema-instance functions that the schema data wrapper calls as Internal.LcUSchemaInstance.
namespace Internal
{
    public static unsafe class LcUSchemaInstance
    {
        public static new bool Equals(global::LcUSchemaInstance* one, global::LcUSchemaInstance* other)
        {
            return one == other;
        }

        public static global::LcUSchema* GetSchema(global::LcUSchemaInstance* instance)
        {
            return default;
        }
    }
}
