/*
 * Checks SDO_NN text: nonzero counts and a unit share one quoted argument, zero, empty and NaN
 * parts are dropped, and the last number trails as its own argument.
 */
using Autodesk.Map.IM.Data.SpatialQueryService;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class SdoNNParameterTests
    {
        [Fact]
        public void ParametersFollowTheGeometriesAsOneQuotedArgument()
        {
            Assert.Equal("SDO_NN(a,b,'sdo_batch_size=10 unit=KM',5 )",
                new SdoNNParameter(10, 0, "KM", 5).GetQueryString("a", "b"));
            Assert.Equal("SDO_NN(a,b,'sdo_num_res=3')",
                new SdoNNParameter(0, 3, "", double.NaN).GetQueryString("a", "b"));
        }
    }
}
