/*
 * Tests how SavedItem's read-only state follows its ownership. It also tests the static helpers of
 * CollectionImpl and SavedItemCollectionImpl for copying into arrays, checking indices, removing
 * items and deep copying.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class SavedItemAndCollectionTests
    {
        [Fact]
        public void ASavedItemLookedAtThroughItsOwnerRefusesARenameWhileAnOwnedCopyTakesIt()
        {
            // The wrapper with external ownership is read-only and refuses a new display name. The
            // one that owns its handle through eWRAPPER can be renamed.
            SavedItem shared = SavedItem.InternalCreator((IntPtr)0x40, NativeHandleOwnership.eEXTERNAL, null);
            SavedItem owned = SavedItem.InternalCreator((IntPtr)0x80, NativeHandleOwnership.eWRAPPER, null);

            Assert.True(shared.IsReadOnly);
            Assert.Throws<InvalidOperationException>(() => shared.DisplayName = "Level 1");
            Assert.False(owned.IsReadOnly);
            owned.DisplayName = "Level 1";

            owned.Dispose();
            // After disposal, even reading the name throws.
            Assert.Throws<ObjectDisposedException>(() => owned.DisplayName);
        }

        [Fact]
        public void CopyingIntoAnArrayTooSmallKeepsWhatFitAndThenThrows()
        {
            var array = new string[3];

            // Copying two items into a 3-slot array from index 2 puts "a" in the last slot. "b"
            // has no room, so ArgumentException is thrown with "a" left in place.
            Assert.Throws<ArgumentException>(() => CollectionImpl<string>.CopyTo(new[] { "a", "b" }, array, 2));
            Assert.Equal(new string[] { null, null, "a" }, array);
            // Index 4 is past the array's length of 3 and is refused as out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => CollectionImpl<string>.CopyTo(new[] { "a" }, array, 4));
        }

        [Fact]
        public void AnIndexMayEqualTheCountOnlyForAnInsert()
        {
            var list = new List<int> { 7, 8, 9 };

            // For a list of 3, index 3 is valid for an insert at the end but not for reading an
            // element. Index -1 is valid for neither.
            CollectionImpl<int>.ValidateInsertIndex(list, 3);
            Assert.Throws<ArgumentOutOfRangeException>(() => CollectionImpl<int>.ValidateIndex(list, 3));
            Assert.Throws<ArgumentOutOfRangeException>(() => CollectionImpl<int>.ValidateInsertIndex(list, -1));
        }

        [Fact]
        public void RemoveTakesOutOnlyTheFirstMatch()
        {
            var list = new List<int> { 1, 2, 1 };

            // Removing 1 from {1, 2, 1} takes out only the first 1 and leaves {2, 1}. Removing 5,
            // which is absent, returns false.
            Assert.True(CollectionImpl<int>.Remove(list, 1));
            Assert.Equal(new[] { 2, 1 }, list);
            Assert.False(CollectionImpl<int>.Remove(list, 5));
        }

        [Fact]
        public void ADeepCopyOfItemsWithANullLeavesTheTargetAsItWas()
        {
            SavedItem item = SavedItem.InternalCreator((IntPtr)0x40, NativeHandleOwnership.eEXTERNAL, null);
            var target = new List<SavedItem> { item };

            // A null in the source makes DeepCopyFrom throw ArgumentException, and the target
            // still holds its one original item.
            Assert.Throws<ArgumentException>(() => SavedItemCollectionImpl<SavedItem>.DeepCopyFrom(target, new SavedItem[] { null }));
            Assert.Same(item, Assert.Single(target));
        }
    }
}
