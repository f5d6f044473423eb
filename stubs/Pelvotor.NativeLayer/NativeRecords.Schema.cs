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
