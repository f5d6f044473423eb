/*
 * Tests two helpers. The input history is static and saved between loads, so the test uses a new
 * GUID as its id and removes its own entries before the final save, leaving nothing behind in the
 * stored history. The second test checks how a generic collection deals with duplicate adds, adds
 * that a listener cancels, inserts and replacement by index.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.Metadata.Common.Collections;
using Autodesk.Map.Metadata.Common.UI;
using Xunit;

namespace Autodesk.Map.Metadata.Common.Tests
{
    public class UiTests
    {
        [Fact]
        public void InputHistoryKeepsTheNewestEntriesAndSurvivesASave()
        {
            HistoryHelper.LoadHistory();
            string id = System.Guid.NewGuid().ToString();
            // The last argument, 2, caps the history: after three adds only the newest two are
            // left, and "roads" has been dropped.
            HistoryHelper.AddToHistory(id, "roads", 2);
            HistoryHelper.AddToHistory(id, "rivers", 2);
            HistoryHelper.AddToHistory(id, "rail", 2);
            HistoryHelper.SaveHistory();

            HistoryHelper.LoadHistory();

            Assert.Equal(new[] { "rivers", "rail" }, HistoryHelper.FindHistory(id));
            // The prefix "ra" matches only "rail".
            Assert.Equal(new[] { "rail" }, HistoryHelper.FindHistory(id, "ra"));
            // Each removal at index 0 shifts the next entry to index 0, so two removals empty this
            // id.
            HistoryHelper.RemoveItemFromHistory(id, 0);
            HistoryHelper.RemoveItemFromHistory(id, 0);
            HistoryHelper.SaveHistory();
        }

        [Fact]
        public void ACollectionSkipsDuplicatesAndCancelledItemsAndRefusesReplacement()
        {
            GenericCollection<string> items = new GenericCollection<string>();
            List<string> added = new List<string>();
            // The adding event cancels only "vetoed", and the added event records the order in
            // which the items are accepted.
            items.ItemAdding += (s, e) => e.IsCancelled = e.Element == "vetoed";
            items.ItemAdded += (s, e) => added.Add(e.Element);

            items.Add("roads");
            // The second "roads" is skipped, so no added event fires for it.
            items.Add("roads");
            items.Add("vetoed");
            // Inserting at 0 puts "rivers" first, even though it was added last.
            items.Insert(0, "rivers");

            Assert.Equal(new[] { "rivers", "roads" }, items);
            Assert.Equal(new[] { "roads", "rivers" }, added);
            // With two items, index 3 is past the end and is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => items.Insert(3, "lakes"));
            // Setting an item by index throws a plain Exception rather than replacing the item.
            Exception replaced = Assert.Throws<Exception>(() => items[0] = "lakes");
            Assert.Equal("Operation not implemented.", replaced.Message);
        }
    }
}
