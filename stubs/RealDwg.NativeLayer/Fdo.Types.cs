// Stands in for the feature data access library's native classes (Fdo*) and the smart pointers the
// C++/CLI drawing loader (153) holds them in: the native library cannot be had, so each is a plain
// struct the loader only points at.

public struct ApplySchemaAccess
{
}

public struct ApplySchemaPtr
{
}

public struct ClassCollectionAccess
{
}

public struct ClassCollectionPtr
{
}

public struct ConnectionAccess
{
}

public struct ConnectionManagerAccess
{
}

public struct ConnectionManagerPtr
{
}

public struct ConnectionPtr
{
}

public struct CreateDataStoreAccess
{
}

public struct CreateDataStorePtr
{
}

public struct CreateSpatialContextAccess
{
}

public struct CreateSpatialContextPtr
{
}

public struct CurveSegmentCollectionAccess
{
}

public struct CurveSegmentCollectionPtr
{
}

public struct CurveSegmentList
{
}

public struct CurveStringCollectionPtr
{
}

public struct CurveStringList
{
}

public struct DataPropertyDefinitionAccess
{
}

public struct DataPropertyDefinitionCollectionAccess
{
}

public struct DataPropertyDefinitionCollectionPtr
{
}

public struct DataPropertyDefinitionPtr
{
}

public struct DataStorePropertyDictionaryAccess
{
}

public struct DataStorePropertyDictionaryPtr
{
}

public struct DirectPositionCollectionAccess
{
}

public struct DirectPositionCollectionPtr
{
}

public struct DirectPositionList
{
}

public struct DoubleValueAccess
{
}

public struct DoubleValuePtr
{
}

public struct FdoClassCollection
{
}

public struct FdoCurveSegmentCollection
{
}

public struct FdoCurveStringCollection
{
}

public struct FdoDataPropertyDefinition
{
}

public struct FdoDataPropertyDefinitionCollection
{
}

public struct FdoDirectPositionCollection
{
}

public struct FdoDoubleValue
{
}

public struct FdoFeatureClass
{
}

public struct FdoFeatureSchema
{
}

/// <summary>
/// An empty struct here, while FDO's FdoFgfGeometryFactory is a reference-counted class with a
/// static GetInstance and factory methods such as CreateGeometryFromFgf; none of them can be
/// reached through this stub.
/// </summary>
public struct FdoFgfGeometryFactory
{
}

public struct FdoGeometricPropertyDefinition
{
}

public struct FdoGeometryCollection
{
}

public struct FdoGeometryValue
{
}

public struct FdoIApplySchema
{
}

public struct FdoIConnection
{
}

public struct FdoICreateDataStore
{
}

public struct FdoICreateSpatialContext
{
}

public struct FdoIDataStorePropertyDictionary
{
}

/// <summary>
/// Holds no coordinates here, while FDO's FdoIDirectPosition is an abstract class exposing GetX,
/// GetY, GetZ, GetM and GetDimensionality.
/// </summary>
public struct FdoIDirectPosition
{
}

public struct FdoIGeometry
{
}

public struct FdoIInsert
{
}

public struct FdoILineString
{
}

public struct FdoILineStringSegment
{
}

public struct FdoILinearRing
{
}

public struct FdoLineStringCollection
{
}

public struct FdoLinearRingCollection
{
}

public struct FdoPropertyDefinitionCollection
{
}

public struct FdoPropertyValue
{
}

public struct FdoPropertyValueCollection
{
}

public struct FdoStringValue
{
}

public struct FdoStringsP
{
}

public struct FeatureClassPtr
{
}

public struct FeatureSchemaAccess
{
}

public struct FeatureSchemaPtr
{
}

public struct GenericPtrHolder1
{
}

public struct GenericPtrHolder2
{
}

public struct GeometricPropertyDefinitionAccess
{
}

public struct GeometricPropertyDefinitionPtr
{
}

public struct GeometryAccess
{
}

public struct GeometryCollectionAccess
{
}

public struct GeometryCollectionPtr
{
}

public struct GeometryFactoryAccess
{
}

public struct GeometryFactoryPtr
{
}

public struct GeometryList
{
}

public struct GeometryPtr
{
}

public struct GeometryValueAccess
{
}

public struct GeometryValuePtr
{
}

public struct IConnectionManager
{
}

public struct InsertAccess
{
}

public struct InsertPtr
{
}

public struct LineHolder
{
}

public struct LineStringCollectionAccess
{
}

public struct LineStringCollectionPtr
{
}

public struct LineStringList
{
}

public struct LineStringSegmentPtr
{
}

public struct LinearRingList
{
}

public struct PointerHolder
{
}

public struct PropertyDefinitionCollectionAccess
{
}

public struct PropertyDefinitionCollectionPtr
{
}

public struct PropertyValueAccess
{
}

public struct PropertyValueCollectionAccess
{
}

public struct PropertyValueCollectionPtr
{
}

public struct PropertyValuePtr
{
}

public struct RefPointer
{
}

public struct RefPointerHolder
{
}

public struct RingList
{
}

public struct RingOwner
{
}

public struct StringValueAccess
{
}

public struct StringValuePtr
{
}

public struct StringsPtrCore
{
}
