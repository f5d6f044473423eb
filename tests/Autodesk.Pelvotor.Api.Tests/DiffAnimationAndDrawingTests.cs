/*
 * Checks argument and state guards on thin wrappers over native objects, built without the host
 * around them. Each wrapper is given 16 bytes of unmanaged memory with external ownership. The
 * tests then look at plain property storage, or at the exceptions thrown for null, disposed or
 * out-of-render use.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    /// <summary>
    /// unsafe is needed for the void* pointer built in Init.
    /// </summary>
    public unsafe class DiffAnimationAndDrawingTests
    {
        private static NativeHandleInit Init()
        {
            // eEXTERNAL marks the handle as not the wrapper's own. The memory only has to exist,
            // and Init leaves its contents unset.
            return new NativeHandleInit((void*)Marshal.AllocHGlobal(16), NativeHandleOwnership.eEXTERNAL, null);
        }

        [Fact]
        public void ADiffKeepsTheComparisonOptionsSetOnIt()
        {
            LcOpDiff diff = LcOpDiff.InternalCreator(Marshal.AllocHGlobal(16), NativeHandleOwnership.eEXTERNAL, null);
            LcOpDiff other = LcOpDiff.InternalCreator(Marshal.AllocHGlobal(16), NativeHandleOwnership.eEXTERNAL, null);

            diff.MatchGeometry = true;
            diff.DiffProperties = true;
            diff.MaxInfo = 25;
            diff.SummaryResultType = LcOpDiffResultType.All;

            Assert.True(diff.MatchGeometry);
            Assert.True(diff.DiffProperties);
            // Options left unset read as false and 0, and values set on one diff do not appear on
            // the other.
            Assert.False(diff.MatchName);
            Assert.Equal(25, diff.MaxInfo);
            Assert.Equal(LcOpDiffResultType.All, diff.SummaryResultType);
            Assert.False(other.MatchGeometry);
            Assert.Equal(0, other.MaxInfo);
        }

        [Fact]
        public void TheAnimationEngineLooksUpNoAnimationWithoutASource()
        {
            NativeHandleInit init = Init();
            var engine = (LcOpAnimationEngine)LcOpAnimationEngine.InternalFactory(ref init);

            Assert.Throws<ArgumentNullException>(() => engine.FindAnimation((LcUInt32Vector)null));
        }

        [Fact]
        public void AModelLineIsDrawnOnlyBetweenTwoLivePoints()
        {
            NativeHandleInit graphicsInit = Init();
            var graphics = (LcVwGraphics)LcVwGraphics.InternalFactory(ref graphicsInit);
            NativeHandleInit pointInit = Init();
            var end = (LcVwData3f)LcVwData3f.InternalFactory(ref pointInit);

            Assert.Throws<ArgumentNullException>(() => graphics.Line3D(null, end));
            // Disposing the end point makes it dead, so a line from a live start to it fails with
            // ArgumentException rather than ArgumentNullException.
            end.Dispose();
            NativeHandleInit startInit = Init();
            var start = (LcVwData3f)LcVwData3f.InternalFactory(ref startInit);
            Assert.Throws<ArgumentException>(() => graphics.Line3D(start, end));
        }

        [Fact]
        public void AnOptionSetTakesNoElementItemPathThatIsNotThere()
        {
            NativeHandleInit init = Init();
            var options = (LcOpOptionSet)LcOpOptionSet.InternalFactory(ref init);

            Assert.Throws<ArgumentNullException>(() => options.SetElementItemPath(0, null));
        }

        [Fact]
        public void GraphicsOutsideARenderIsReadOnlyAndRefusesItsWindingRule()
        {
            NativeHandleInit init = Init();
            var graphics = (Graphics)Graphics.InternalFactory(ref init);
            // A Graphics built outside a render is read-only, and both reading and writing the
            // winding rule throw.
            Assert.True(graphics.IsReadOnly);
            Assert.Throws<InvalidOperationException>(() => graphics.PolygonTessellationWindingRule);
            Assert.Throws<InvalidOperationException>(() => graphics.PolygonTessellationWindingRule = default(TessellationWindingRule));
        }
    }
}
