/*
 * Checks the static ClashCurrentIssue state: which test may become current, how listeners hear of
 * a change, and when a current issue may be set. The state is shared across the process. These
 * tests therefore join the "clash API state" collection so they do not run in parallel with the
 * document tests. Each one clears the current test in finally.
 */
using System;

using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Clash.Tests
{
    using ClashCurrentIssue = Autodesk.Pelvotor.Api.Interop.ClashCurrentIssue;
    using LcOpClashElement = Autodesk.Pelvotor.Api.Interop.LcOpClashElement;

    [Collection("clash API state")]
    public unsafe class CurrentIssueTests
    {
        /// <summary>
        /// Returns a test held by an element, by adding a copy and reading it back by index. The
        /// second test shows that a loose test is refused as current.
        /// </summary>
        private static ClashTest TestHeldByAnElement(string name)
        {
            var init = new NativeHandleInit(NativeFunctions.LcOpClashElement_Create(), NativeHandleOwnership.eWRAPPER, null);
            var element = (LcOpClashElement)LcOpClashElement.InternalFactory(ref init);
            var test = ClashTest.InternalCreator((IntPtr)NativeMethods.ClashTestNew(), NativeHandleOwnership.eWRAPPER, null);
            test.CustomTestName = name;
            element.AddTestCopy(test);
            return element.GetTest(0);
        }

        [Fact]
        public void SettingTheCurrentTestTellsItsListenersAndClearsTheCurrentIssue()
        {
            ClashTest test = TestHeldByAnElement("ducts vs beams");
            int changes = 0;
            EventHandler<EventArgs> counter = (s, e) => changes++;
            ClashCurrentIssue.CurrentTestChanged += counter;
            try
            {
                // Setting the current test raises CurrentTestChanged once and leaves no current
                // issue.
                ClashCurrentIssue.CurrentTest = test;
                Assert.Equal("ducts vs beams", ClashCurrentIssue.CurrentTest.CustomTestName);
                Assert.Null(ClashCurrentIssue.CurrentIssue);

                // Clearing between PushDisable and PopDisable raises no event. The count therefore
                // stays at 1 even though the current test is now null.
                ClashCurrentIssue.PushDisable();
                ClashCurrentIssue.ClearCurrentTest();
                ClashCurrentIssue.PopDisable();
                Assert.Null(ClashCurrentIssue.CurrentTest);
                Assert.Equal(1, changes);
            }
            finally
            {
                ClashCurrentIssue.CurrentTestChanged -= counter;
                ClashCurrentIssue.ClearCurrentTest();
            }
        }

        [Fact]
        public void ATestNoElementHoldsAndAnIssueWithoutACurrentTestAreRefused()
        {
            var loose = ClashTest.InternalCreator((IntPtr)NativeMethods.ClashTestNew(), NativeHandleOwnership.eWRAPPER, null);
            ClashCurrentIssue.ClearCurrentTest();
            Assert.Throws<ArgumentException>(() => ClashCurrentIssue.CurrentTest = loose);
            // With no current test, setting an issue throws InvalidOperationException. Once a test
            // is current, a new result outside it throws ArgumentException instead, and the issue
            // stays null.
            Assert.Throws<InvalidOperationException>(() => ClashCurrentIssue.SetCurrentIssue(new ClashResult(), false));

            ClashCurrentIssue.CurrentTest = TestHeldByAnElement("pipes vs walls");
            try
            {
                Assert.Throws<ArgumentException>(() => ClashCurrentIssue.SetCurrentIssue(new ClashResult(), true));
                Assert.Null(ClashCurrentIssue.CurrentIssue);
            }
            finally
            {
                ClashCurrentIssue.ClearCurrentTest();
            }
        }
    }
}
