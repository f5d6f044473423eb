/*
 * Checks a Viewpoint wrapped over a native pointer with eEXTERNAL ownership. It refuses a new
 * camera: both SetCamera and TrySetCamera throw InvalidOperationException, so the Try form does
 * not just return a result.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class ViewpointTests
    {
        [Fact]
        public unsafe void AReadOnlyViewpointRefusesANewCamera()
        {
            NativeHandleInit init;
            init.NativePtr = (void*)0x40;
            init.Ownership = NativeHandleOwnership.eEXTERNAL;
            init.Source = null;
            var viewpoint = (Viewpoint)Viewpoint.InternalFactory(ref init);

            Assert.Throws<InvalidOperationException>(() => viewpoint.SetCamera("{}"));
            Assert.Throws<InvalidOperationException>(() => viewpoint.TrySetCamera("{}"));
        }
    }
}
