/*
 * Tests NativeHandleImpl's bookkeeping for wrappers. It covers how a wrapper takes its document
 * and parent from the object it was made from, how InitDocumentObject refuses a source from
 * another document, and what Dispose does to an external wrapper. It also covers how a DateTime is
 * turned into ticks for the native side.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class NativeHandleTests
    {
        /// <summary>
        /// The parent is passed as the source of the new wrapper, and every wrapper made here has
        /// external ownership.
        /// </summary>
        private static LcUResource Wrap(int address, NativeHandle parent)
        {
            return LcUResource.InternalCreator((IntPtr)address, NativeHandleOwnership.eEXTERNAL, parent);
        }

        [Fact]
        public void WrapperJoinsTheDocumentOfTheObjectItCameFrom()
        {
            var document = new Document();
            LcUResource source = Wrap(1, null);
            NativeHandleImpl.SetDocumentObject(source, document);

            // With source as its parent, the new wrapper takes source's document and records
            // source as its parent object.
            LcUResource wrapper = Wrap(2, source);

            Assert.Same(document, NativeHandleImpl.GetDocumentObject(wrapper));
            Assert.Same(source, NativeHandleImpl.GetParentObject(wrapper));
        }

        [Fact]
        public void WrapperOfOneDocumentRefusesASourceFromAnother()
        {
            var first = new Document();
            LcUResource wrapper = Wrap(1, null);
            NativeHandleImpl.SetDocumentObject(wrapper, first);
            LcUResource other = Wrap(2, null);
            NativeHandleImpl.SetDocumentObject(other, new Document());

            // The wrapper already belongs to first. A source from another document makes
            // InitDocumentObject return false, and the wrapper keeps first.
            Assert.False(NativeHandleImpl.InitDocumentObject(wrapper, other));
            Assert.Same(first, NativeHandleImpl.GetDocumentObject(wrapper));
        }

        [Fact]
        public void DisposingAnExternalWrapperOnlyDropsItsHandle()
        {
            LcUResource wrapper = Wrap(1, null);

            wrapper.Dispose();

            Assert.True(wrapper.IsDisposed);
            // Once disposed, RuntimeChecks with true refuses the wrapper with
            // ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => NativeHandleImpl.RuntimeChecks(wrapper, true));
        }

        [Theory]
        [InlineData(DateTimeKind.Utc)]
        [InlineData(DateTimeKind.Unspecified)]
        public void TimesThatAreNotLocalPassAsTheyAre(DateTimeKind kind)
        {
            var time = new DateTime(2020, 5, 1, 10, 0, 0, kind);

            // UTC and unspecified times pass through with their ticks unchanged.
            Assert.Equal(time.Ticks, NativeHandleImpl.MarshalToDateTimeTicks(time));
        }

        [Fact]
        public void LocalTimesPassAsUniversalTime()
        {
            var time = new DateTime(2020, 5, 1, 10, 0, 0, DateTimeKind.Local);

            // A local time goes through ToUniversalTime before its ticks are taken, so the result
            // is shifted by the machine's UTC offset.
            Assert.Equal(time.ToUniversalTime().Ticks, NativeHandleImpl.MarshalToDateTimeTicks(time));
        }
    }
}
