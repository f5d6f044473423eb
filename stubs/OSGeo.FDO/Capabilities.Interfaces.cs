// Stands in for the feature data access library (OSGeo.FDO): the expression and filter
// capabilities a provider reports, as the studio copies them from the site's capabilities
// document (ExpressionCapabilitiesImp, FilterCapabilitiesImp).
using System;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Filter;

namespace OSGeo.FDO.Connections.Capabilities
{
    public partial interface IExpressionCapabilities : IDisposable
    {
        ExpressionType[] ExpressionTypes { get; }
        FunctionDefinitionCollection Functions { get; }
    }

    public partial interface IFilterCapabilities : IDisposable
    {
        ConditionType[] ConditionTypes { get; }
        DistanceOperations[] DistanceOperations { get; }
        SpatialOperations[] SpatialOperations { get; }
        bool SupportsGeodesicDistance();
        bool SupportsNonLiteralGeometricOperations();
    }
}
