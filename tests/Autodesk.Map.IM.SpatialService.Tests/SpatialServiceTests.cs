/*
 * Checks that a registry holding a NullService serves it as ISpatialService. Buffer, intersect and
 * difference hand the primary polygon back unchanged, and a union error asks the run to ignore it
 * rather than abort.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Services;
using Xunit;

namespace Autodesk.Map.IM.SpatialService.Tests
{
    public class SpatialServiceTests
    {
        [Fact]
        public void NullServiceIsFoundAsTheSpatialServiceAndHandsTheGeometryBack()
        {
            var registry = new ServiceRegistry();
            registry.RegisterService(new NullService(), false, false);
            var service = (ISpatialService)registry.GetService(typeof(ISpatialService));

            var primary = new Polygon();
            var secondary = new Polygon();
            Assert.Same(primary, service.BufferPolygon(primary, 5));
            Assert.Same(primary, service.IntersectPolygon(primary, secondary));
            Assert.Same(primary, service.DifferencePolygon(primary, secondary));
            // For union, the test checks only that the result is an object other than the first
            // input, not its shape.
            Assert.NotSame(primary, service.UnionPolygon(new List<Geometry> { primary, secondary }));
        }

        [Fact]
        public void SpatialServiceErrorsAreIgnoredSoTheRunGoesOn()
        {
            CanHandleExceptionResult result = new UnionOperationException("union failed").CanHandleException();
            Assert.True(result.Response.Test(Response.Ignore));
            Assert.False(result.Response.Test(Response.AbortAction));
        }
    }
}
