/*
 * Tests copying model items into a SelectionSet and copying one set into another. SavedSet gives
 * access to the base constructor that takes a NativeHandleInit. NewSet uses it to wrap a native
 * set from SelectionSetNew with wrapper ownership.
 */
extern alias native;

using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public unsafe class SelectionSetTests
    {
        private sealed class SavedSet : SelectionSet
        {
            internal SavedSet(ref NativeHandleInit init) : base(ref init)
            {
            }
        }

        private static SelectionSet NewSet()
        {
            var init = new NativeHandleInit(native::NativeMethods.SelectionSetNew(), NativeHandleOwnership.eWRAPPER, null);
            return new SavedSet(ref init);
        }

        private static ModelItem Item(long address)
        {
            return ModelItem.InternalCreator((IntPtr)address, NativeHandleOwnership.eEXTERNAL, null);
        }

        [Fact]
        public void ASetKeepsTheItemsCopiedIntoItAndCopiesThemToAnotherSet()
        {
            var walls = NewSet();
            // A set filled from explicit items has no search, so Search is null.
            walls.CopyFrom(new[] { Item(0x40), Item(0x80) });

            Assert.False(walls.HasSearch);
            Assert.Null(walls.Search);
            Assert.Equal(2, walls.ExplicitModelItems.Count);
            // Resolving the set against the main document finds an item by address, even through a
            // new wrapper.
            Assert.True(walls.GetSelectedItems(Application.MainDocument).Contains(Item(0x80)));

            var copy = NewSet();
            // The copy keeps its own items. Refilling walls with one item afterwards leaves the
            // copy with both of its items.
            copy.CopyFrom(walls);
            walls.CopyFrom(new[] { Item(0xC0) });

            Assert.Equal(2, copy.ExplicitModelItems.Count);
            Assert.True(copy.ExplicitModelItems.Contains(Item(0x40)));
            Assert.Equal(1, walls.ExplicitModelItems.Count);
            // A null source set is refused with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => copy.CopyFrom((SelectionSet)null));
        }
    }
}
