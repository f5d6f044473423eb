/*
 * Checks how LcOpFindConditionFlags wrappers end their native object's life, depending on
 * ownership. A queued cleanup of an eEXTERNAL wrapper throws and leaves it undisposed. Owned
 * wrappers accept a second Dispose, and a zero pointer yields no wrapper at all.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class WrapperCleanupTests
    {
        /// <summary>
        /// Subclass that reaches the protected InternalCleanup and the base constructor that takes
        /// a NativeHandleInit by reference.
        /// </summary>
        private sealed class QueuedCleanup : LcOpFindConditionFlags
        {
            public unsafe QueuedCleanup(int address, NativeHandleOwnership ownership)
                : base(ref Init(address, ownership))
            {
            }

            private static unsafe ref NativeHandleInit Init(int address, NativeHandleOwnership ownership)
            {
                // A one-element array gives the init struct a home on the heap, so a ref to it can
                // be returned from this method. C# does not allow returning a ref to a local.
                var init = new NativeHandleInit[1];
                init[0].NativePtr = (void*)address;
                init[0].Ownership = ownership;
                return ref init[0];
            }

            public void RunQueued()
            {
                InternalCleanup(true);
            }
        }

        [Fact]
        public void QueuedCleanupOfAHostOwnedWrapperIsRefused()
        {
            var wrapper = new QueuedCleanup(1, NativeHandleOwnership.eEXTERNAL);

            Assert.Throws<InvalidOperationException>(() => wrapper.RunQueued());
            Assert.False(wrapper.IsDisposed);
        }

        [Theory]
        [InlineData(NativeHandleOwnership.eWRAPPER)]
        [InlineData(NativeHandleOwnership.eREF_COUNTED)]
        public void AnOwnedWrapperReleasesItsObjectOnce(NativeHandleOwnership ownership)
        {
            LcOpFindConditionFlags wrapper = LcOpFindConditionFlags.InternalCreator((IntPtr)1, ownership, null);

            wrapper.Dispose();
            wrapper.Dispose();

            Assert.True(wrapper.IsDisposed);
        }

        [Fact]
        public void ANullNativePointerGivesNoWrapper()
        {
            Assert.Null(LcOpFindConditionFlags.InternalCreator(IntPtr.Zero, NativeHandleOwnership.eWRAPPER, null));
        }
    }
}
