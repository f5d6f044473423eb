/*
 * Checks two bridges from the host runtime to .NET events. One is a database state watcher that
 * turns element notifications into DatabaseChanged events. The other is a message-center handler
 * whose posts reach Application.UserMessage. The extern alias takes LcOpStatePart from the native
 * interop assembly.
 */
extern alias native;

using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Data;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;
using LcOpStatePart = native::LcOpStatePart;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class DatabaseAndMessageTests
    {
        [Fact]
        public void ADatabaseWatcherReportsAnEditAsDoneUndoneOrRedoneAndAnythingElseAsAReset()
        {
            var doc = Application.MainDocument;
            var seen = new List<DatabaseChangedEventArgs>();
            EventHandler<DatabaseChangedEventArgs> handler = (s, e) => { Assert.Same(doc, s); seen.Add(e); };
            DatabaseEventStateWatcher watcher = null;
            // Add creates the watcher through the ref argument, and Remove below clears it once
            // its last handler is gone.
            DatabaseEventStateWatcher.Add(ref watcher, handler, doc, LcOpFileDatabaseElement.GetClass());
            LcOpFileDatabaseElement element = LcOpFileDatabaseElement.Get(doc.State);

            // The element keeps the action of the transaction begun on it.
            element.BeginTransaction(DatabaseChangedAction.Edited);
            Assert.Equal(DatabaseChangedAction.Edited, element.GetRequiredAction());
            // With an Edited transaction pending, a plain notification becomes Do, UNDO_NOTIFY
            // becomes Undo, and the UNDO and REDO flags together become Redo.
            watcher.NotifyElement(null, LcOpStatePart.ePART_NONE, default(LcOpStateAccess));
            watcher.NotifyElement(null, LcOpStatePart.ePART_UNDO_NOTIFY, default(LcOpStateAccess));
            watcher.NotifyElement(null, LcOpStatePart.ePART_UNDO_NOTIFY | LcOpStatePart.ePART_REDO_NOTIFY, default(LcOpStateAccess));
            // Once the pending action is NoAction, the element notification gives the shared Reset
            // instance, as does the watcher-wide Notify.
            element.BeginTransaction(DatabaseChangedAction.NoAction);
            watcher.NotifyElement(null, LcOpStatePart.ePART_NONE, default(LcOpStateAccess));
            watcher.Notify(LcOpStatePart.ePART_NONE, default(LcOpStateAccess));

            Assert.Equal(5, seen.Count);
            Assert.Equal(new[] { DatabaseActionType.Do, DatabaseActionType.Undo, DatabaseActionType.Redo },
                new[] { seen[0].ActionType, seen[1].ActionType, seen[2].ActionType });
            Assert.All(seen.GetRange(0, 3), e => { Assert.Equal(DatabaseChangedAction.Edited, e.Action); Assert.Same(doc, e.Document); });
            Assert.Same(DatabaseChangedEventArgs.Reset, seen[3]);
            Assert.Same(DatabaseChangedEventArgs.Reset, seen[4]);

            DatabaseEventStateWatcher.Remove(ref watcher, handler);
            Assert.Null(watcher);
        }

        [Fact]
        public void AMessagePostedToTheMessageCenterHandlerReachesTheApplicationsListeners()
        {
            // The handler type is non-public, so it is looked up by name and built with its
            // non-public constructor.
            var handler = (LcUMessageCenterHandler)Activator.CreateInstance(
                typeof(Application).Assembly.GetType("Autodesk.Pelvotor.Api.MessageCenterHandler"), true);
            UserMessageEventArgs seen = null;
            EventHandler<UserMessageEventArgs> listener = (s, e) => seen = e;
            Application.UserMessage += listener;
            // The finally unsubscribes from the static event so the listener does not stay
            // attached for later tests.
            try
            {
                // Each Post argument lands in its own UserMessageEventArgs property, checked one
                // by one below.
                handler.Post("Plugin_LoadFailed", "Plug-ins", (MessageCenterCategory)2, "A plug-in did not load", "details", 4);
            }
            finally
            {
                Application.UserMessage -= listener;
            }

            Assert.NotNull(seen);
            Assert.Equal("Plugin_LoadFailed", seen.InternalId);
            Assert.Equal("Plug-ins", seen.Source);
            Assert.Equal((MessageCenterCategory)2, seen.Category);
            Assert.Equal("A plug-in did not load", seen.Message);
            Assert.Equal("details", seen.ExtendedMessage);
            Assert.Equal(4, seen.Flags);
        }
    }
}
