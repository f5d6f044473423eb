// Stands in for namespaces of the feature data access library that the program's files import
// (FdoSpatialContextListSpatialContextExtentType.cs) and of which they call nothing: networks,
// rasters, spatial utilities, schema indexing, schema overrides and the expression parser.
namespace OSGeo.FDO.Network { internal static class NamespaceMarker { } }
namespace OSGeo.FDO.Raster { internal static class NamespaceMarker { } }
namespace OSGeo.FDO.Spatial { internal static class NamespaceMarker { } }
namespace OSGeo.FDO.Schema.Indexing { internal static class NamespaceMarker { } }
namespace OSGeo.FDO.Schema.Overrides { internal static class NamespaceMarker { } }
namespace OSGeo.FDO.Expression.Parser { internal static class NamespaceMarker { } }
