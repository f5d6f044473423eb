/*
 * Tests EventStateWatcher and SavedItemEventStateWatcher on the main document. Add takes the
 * watcher variable by ref: it creates a watcher the first time and reuses it for further handlers.
 * Remove keeps the watcher while any handler remains, and on the last removal disposes it and sets
 * the variable to null. Handlers run in the order they were added, with the document as sender.
 */
extern alias native;

using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;
using LcOpStatePart = native::LcOpStatePart;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class StateWatcherTests
    {
        [Fact]
        public void AWatcherLivesWhileItHasHandlersAndRaisesEachWithTheDocument()
        {
            var doc = Application.MainDocument;
            var senders = new List<object>();
            EventHandler<EventArgs> first = (s, e) => senders.Add(s);
            EventHandler<EventArgs> second = (s, e) => senders.Add("second");
            EventStateWatcher watcher = null;

            EventStateWatcher.Add(ref watcher, first, doc, LcOpStatePart.ePART_SCENE_SET, false);
            var created = watcher;
            // A second Add for the same state part reuses the watcher made by the first.
            EventStateWatcher.Add(ref watcher, second, doc, LcOpStatePart.ePART_SCENE_SET, false);
            Assert.Same(created, watcher);

            // Notify runs both handlers in order: first records the document and second records
            // "second".
            watcher.Notify(LcOpStatePart.ePART_SCENE_SET, default(Autodesk.Pelvotor.Api.Interop.LcOpStateAccess));
            Assert.Equal(new object[] { doc, "second" }, senders);

            EventStateWatcher.Remove(ref watcher, first);
            Assert.Same(created, watcher);
            // Removing the last handler disposes the watcher and sets the variable to null.
            EventStateWatcher.Remove(ref watcher, second);
            Assert.Null(watcher);
            Assert.True(created.IsDisposed);
        }

        [Fact]
        public void ASavedItemsWatcherReportsAChangeWithoutDeltaAsAReset()
        {
            var doc = Application.MainDocument;
            SavedItemChangedEventArgs seen = null;
            EventHandler<SavedItemChangedEventArgs> handler = (s, e) => seen = e;
            SavedItemEventStateWatcher watcher = null;

            SavedItemEventStateWatcher.Add(ref watcher, handler, doc, null);
            // A notification with a null element and ePART_NONE carries no change detail. It
            // reaches the handler as the shared SavedItemChangedEventArgs.Reset instance.
            watcher.NotifyElement(null, LcOpStatePart.ePART_NONE, default(Autodesk.Pelvotor.Api.Interop.LcOpStateAccess));

            Assert.Same(SavedItemChangedEventArgs.Reset, seen);
            SavedItemEventStateWatcher.Remove(ref watcher, handler);
            Assert.Null(watcher);
        }
    }
}
