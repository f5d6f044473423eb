/*
 * Tests ModelItemCollection, a Search's selection and the main document's current selection. It
 * uses ModelItem wrappers made over given addresses with external ownership. Each call to Item
 * makes a new wrapper, so Contains, Remove and First only match because the collection knows an
 * item by the native object it wraps, not by the wrapper instance.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class ModelItemCollectionTests
    {
        /// <summary>
        /// Builds a new wrapper on every call, with external ownership and no source.
        /// </summary>
        private static ModelItem Item(long address)
        {
            return ModelItem.InternalCreator((IntPtr)address, NativeHandleOwnership.eEXTERNAL, null);
        }

        [Fact]
        public void ACollectionKeepsTheItemsAddedAndKnowsAnItemByItsNativeItemNotItsWrapper()
        {
            var items = new ModelItemCollection();
            Assert.True(items.IsEmpty);

            items.Add(Item(0x40));
            items.Add(Item(0x80));

            Assert.Equal(2, items.Count);
            Assert.True(items.Contains(Item(0x40)));
            // A fresh wrapper for the same address has the same InstanceHashCode as the first item
            // held.
            Assert.Equal(Item(0x40).InstanceHashCode, items.First.InstanceHashCode);
            Assert.True(items.Remove(Item(0x40)));
            Assert.False(items.Contains(Item(0x40)));
            Assert.Equal(1, items.Count);

            items.Clear();
            Assert.True(items.IsEmpty);
        }

        [Fact]
        public void AnIndexOutsideTheCollectionIsRefused()
        {
            var items = new ModelItemCollection();
            items.Add(Item(0x40));

            // With one item the only valid index is 0, so both 1 and -1 are refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => items[1]);
            Assert.Throws<ArgumentOutOfRangeException>(() => items[-1]);
        }

        [Fact]
        public void ACopyHoldsTheSameItemsAndComparesEqual()
        {
            var items = new ModelItemCollection();
            items.Add(Item(0x40));
            items.Add(Item(0x80));

            var copy = new ModelItemCollection();
            // CopyFrom fills the copy with the same items, so the two compare equal by value.
            // Removing one item from the copy afterwards makes them unequal.
            copy.CopyFrom(items);

            Assert.Equal(2, copy.Count);
            Assert.True(copy.ValueEquals(items));
            copy.Remove(Item(0x80));
            Assert.False(copy.ValueEquals(items));
        }

        [Fact]
        public void ASearchSelectsTheItemsCopiedIntoItsSelection()
        {
            var items = new ModelItemCollection();
            items.Add(Item(0x40));
            items.Add(Item(0x80));
            var search = new Search();

            // Copying into the search's selection fills its explicit selection with both items.
            // Resolving that selection against the main document gives the same items back.
            search.Selection.CopyFrom(items);

            Assert.Equal(2, search.Selection.ExplicitSelection.Count);
            Assert.True(search.Selection.GetSelectedItems(Application.MainDocument).ValueEquals(items));
        }

        [Fact]
        public void ADocumentWithoutAModelHasNoCurrentSelection()
        {
            // The main document has no model loaded, so it is clear and its current selection
            // holds no items.
            Assert.True(Application.MainDocument.IsClear);
            Assert.True(Application.MainDocument.CurrentSelection.SelectedItems.IsEmpty);
        }
    }
}
