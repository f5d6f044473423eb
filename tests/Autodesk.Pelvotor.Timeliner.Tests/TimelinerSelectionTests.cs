/*
 * Checks that a timeliner selection copies the model items it is given instead of holding the
 * caller's collection. It also checks that the selection reports and compares its state, empties
 * on Clear, and that copying from a search without conditions throws and leaves it clear.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Timeliner.Tests
{
    public unsafe class TimelinerSelectionTests
    {
        private static TimelinerSelection NewSelection()
        {
            return TimelinerSelection.InternalCreator((IntPtr)NativeFunctions.LcTimelinerSelection_New(), NativeHandleOwnership.eWRAPPER, null);
        }

        private static ModelItem Item(long address)
        {
            // Wraps the given number as a model item address without owning it; two wrappers over
            // one address count as the same item.
            return ModelItem.InternalCreator((IntPtr)address, NativeHandleOwnership.eEXTERNAL, null);
        }

        [Fact]
        public void ATaskSelectionKeepsACopyOfTheItemsItWasSetFromUntilCleared()
        {
            var items = new ModelItemCollection();
            items.Add(Item(0x40));
            items.Add(Item(0x80));

            var selection = NewSelection();
            Assert.True(selection.IsClear);
            // GetSelectedItems accepts a null document while the selection is clear.
            Assert.Empty(selection.GetSelectedItems(null));

            selection.CopyFrom(items);
            // Clearing the source after CopyFrom leaves both items in the selection, so the
            // selection keeps its own copy.
            items.Clear();

            Assert.False(selection.IsClear);
            Assert.True(selection.HasExplicitSelection);
            Assert.False(selection.HasSelectionSources);
            Assert.Equal(2, selection.ExplicitSelection.Count);
            Assert.True(selection.GetSelectedItems(Application.MainDocument).Contains(Item(0x80)));
            Assert.Equal("Explicit Selection (2)", selection.DisplayString);

            var other = NewSelection();
            other.CopyFrom(selection);
            Assert.True(TimelinerSelection.ValueEquals(selection, other));

            selection.Clear();
            Assert.True(selection.IsClear);
            // After Clear, ExplicitSelection throws instead of returning an empty collection.
            Assert.Throws<InvalidOperationException>(() => selection.ExplicitSelection);
            Assert.False(TimelinerSelection.ValueEquals(selection, other));
        }

        [Fact]
        public void ASearchWithoutConditionsIsRefusedAndLeavesTheSelectionAsItWas()
        {
            var selection = NewSelection();
            var search = new Search();

            Assert.Throws<ArgumentException>(() => selection.CopyFrom(search));
            Assert.Throws<ArgumentNullException>(() => selection.CopyFrom((Search)null));
            Assert.True(selection.IsClear);
            Assert.False(selection.HasSearch);
        }
    }
}
