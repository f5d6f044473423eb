/*
 * Tests the update-files and save event watchers on the main document's state, the static memory
 * flags of LcUPage, and the session folder and titles. It also tests condition line items and
 * their set. Watchers are attached and detached through static Add and Remove that take the
 * watcher variable by ref: Add fills in a watcher, and removing its handler sets the variable back
 * to null. Each watcher passes an event on only in the phase it was added for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class StateEventAndUtilityTests
    {
        /// <summary>
        /// Allocates one pointer-sized block and writes a zero pointer into it.
        /// </summary>
        private static IntPtr NewBlock()
        {
            IntPtr block = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(block, IntPtr.Zero);
            return block;
        }

        [Fact]
        public void AnUpdateFilesWatcherPassesOnOnlyTheEventsOfItsPhase()
        {
            var doc = Application.MainDocument;
            var seen = new List<object>();
            EventHandler<FileUpdateEventArgs> before = (s, e) => seen.Add(s);
            EventHandler<FileUpdateEventArgs> after = (s, e) => seen.Add("after");
            UpdateFilesEventStateWatcher pre = null, post = null;
            // pre reacts only in the pre-update phase and post only in the post-update phase.
            UpdateFilesEventStateWatcher.Add(ref pre, before, doc, LcOpUpdateFilesEventPhase.ePRE_UPDATE);
            UpdateFilesEventStateWatcher.Add(ref post, after, doc, LcOpUpdateFilesEventPhase.ePOST_UPDATE);

            // The state's event is in its first phase until the host moves it on.
            LcOpUpdateFilesEvent evnt = doc.State.GetUpdateFilesEvent();
            // Only the pre-update watcher passes the event on, so seen ends up holding just the
            // document as sender, and the after handler never runs.
            pre.NotifyEvent(evnt, default(LcOpStateAccess));
            post.NotifyEvent(evnt, default(LcOpStateAccess));

            Assert.Equal(new object[] { doc }, seen);
            // This event reports that no files were updated.
            Assert.False(evnt.AnyFilesUpdated());
            UpdateFilesEventStateWatcher.Remove(ref pre, before);
            UpdateFilesEventStateWatcher.Remove(ref post, after);
            Assert.Null(pre);
            Assert.Null(post);
        }

        [Fact]
        public void ASaveWatcherHandsItsHandlersTheSavedFile()
        {
            var doc = Application.MainDocument;
            FileSaveEventArgs seen = null;
            int posts = 0;
            EventHandler<FileSaveEventArgs> query = (s, e) => seen = e;
            EventHandler<FileSaveEventArgs> post = (s, e) => posts++;
            SaveCommonEventStateWatcher queryWatcher = null, postWatcher = null;
            // The query watcher reacts only in the query phase and the post watcher only in the
            // post phase.
            SaveCommonEventStateWatcher.Add(ref queryWatcher, query, doc, LcOpSaveCommonEventSaveCommonEventPhase.eSAVECOMMON_PHASE_QUERY);
            SaveCommonEventStateWatcher.Add(ref postWatcher, post, doc, LcOpSaveCommonEventSaveCommonEventPhase.eSAVECOMMON_PHASE_POST);

            LcOpSaveFileEvent evnt = doc.State.GetSaveFileEvent();
            // The save event is in its query phase here. The query handler receives args with an
            // empty file name and SaveComplete false, and the post handler does not run, so posts
            // stays 0.
            queryWatcher.NotifyEvent(evnt, default(LcOpStateAccess));
            postWatcher.NotifyEvent(evnt, default(LcOpStateAccess));

            Assert.NotNull(seen);
            Assert.Equal(string.Empty, seen.FileName);
            Assert.False(seen.SaveComplete);
            Assert.Equal(0, posts);
            SaveCommonEventStateWatcher.Remove(ref queryWatcher, query);
            SaveCommonEventStateWatcher.Remove(ref postWatcher, post);
            Assert.Null(queryWatcher);
        }

        [Fact]
        public void ThePageKeepsTheMemoryFlagsSetOnIt()
        {
            // The flags are static on LcUPage, and the test turns each one off again after
            // checking it on.
            LcUPage.SetOutOfMemory();
            Assert.True(LcUPage.IsOutOfMemory());
            LcUPage.ClearOutOfMemory();
            Assert.False(LcUPage.IsOutOfMemory());

            LcUPage.SetHasGpuReservedMemory(true);
            LcUPage.SetStressTest(true);
            Assert.True(LcUPage.HasGpuReservedMemory());
            Assert.True(LcUPage.IsStressTest());
            LcUPage.SetHasGpuReservedMemory(false);
            LcUPage.SetStressTest(false);
            Assert.False(LcUPage.HasGpuReservedMemory());
            Assert.False(LcUPage.IsStressTest());
        }

        [Fact]
        public void TheSessionHasItsOwnFolderAndTheProgramsTitles()
        {
            string folder = LcUSession.GetSessionDirectory();

            Assert.True(Directory.Exists(folder));
            // Two calls return the same folder, and that folder exists.
            Assert.Equal(folder, LcUSession.GetSessionDirectory());
            Assert.True(LcUSession.IsInitialised());
            Assert.False(string.IsNullOrEmpty(LcUSession.ShortApplicationTitle()));
            Assert.False(string.IsNullOrEmpty(LcUSession.ApplicationTitle()));
        }

        [Fact]
        public void AConditionLineKeepsItsFlagsAndOperatorAndIsCopiedIntoASet()
        {
            // The line item owns a zeroed pointer-sized block through wrapper ownership.
            LcOpBoolLineItem line = LcOpBoolLineItem.InternalCreator(NewBlock(), NativeHandleOwnership.eWRAPPER, null);
            line.SetNegated(true);
            line.SetOpenBracket(true);
            line.SetOperator(LcOpBoolEvalOpType.eOR);
            Assert.True(line.IsNegated());
            Assert.True(line.HasOpenBracket());
            Assert.False(line.HasClosedBracket());
            Assert.True(line.HasOperator());
            Assert.Equal(LcOpBoolEvalOpType.eOR, line.GetOperator());

            // Clone gives an independent item: clearing the operator on line afterwards leaves the
            // copy's eOR in place.
            LcOpBoolLineItem copy = line.Clone();
            line.ClearOperator();
            Assert.False(line.HasOperator());
            Assert.Equal(LcOpBoolEvalOpType.eOR, copy.GetOperator());

            LcOpBoolLineItemSet set = LcOpBoolLineItemSet.InternalCreator(NewBlock(), NativeHandleOwnership.eWRAPPER, null);
            // The set keeps items in the order they were added: the copy at 0 with its operator,
            // line at 1 without one.
            set.Add(copy);
            set.Add(line);
            Assert.Equal(2, set.Size());
            Assert.True(set.GetItem(0).HasOperator());
            Assert.False(set.GetItem(1).HasOperator());

            line.Dispose();
            // Once line is disposed, Add refuses it with ArgumentException.
            Assert.Throws<ArgumentException>(() => set.Add(line));
        }
    }
}
