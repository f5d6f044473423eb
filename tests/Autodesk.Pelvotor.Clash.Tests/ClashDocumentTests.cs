/*
 * Checks how ClashImpl attaches the clash API to a Document and detaches it again. InitialiseApi
 * and TerminateApi are called in pairs. The tests share the "clash API state" xUnit collection, so
 * they do not run in parallel against that shared state. The second test shows the document is
 * detached after the last TerminateApi, even when that call passes null.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Clash.Tests
{
    using LcOpClashElement = Autodesk.Pelvotor.Api.Interop.LcOpClashElement;

    [Collection("clash API state")]
    public unsafe class ClashDocumentTests
    {
        [Fact]
        public void TheClashApiAttachesToADocumentAndAddsRunsAndRemovesItsTests()
        {
            var document = new Document();
            ClashImpl.InitialiseApi(document);
            try
            {
                var tests = document.GetClash().TestsData;
                // TestsAddCopy stores a copy. That is why running the original test below throws
                // ArgumentException while running the held one does not.
                var test = ClashTest.InternalCreator((IntPtr)NativeMethods.ClashTestNew(), NativeHandleOwnership.eWRAPPER, null);
                test.CustomTestName = "ducts vs beams";

                tests.TestsAddCopy(test);

                Assert.Single(tests.Tests);
                // The held copy is reached by index through the LcOpClashElement attached to the
                // document's state.
                ClashTest held = LcOpClashElement.Get(document.State).GetTest(0);
                Assert.Equal("ducts vs beams", held.CustomTestName);
                tests.TestsRunTest(held);
                Assert.Throws<ArgumentException>(() => tests.TestsRunTest(test));
                // With the API already attached to one document, attaching it to a second throws
                // NotSupportedException.
                Assert.Throws<NotSupportedException>(() => ClashImpl.InitialiseApi(new Document()));

                tests.TestsRemove(held);
                Assert.Empty(tests.Tests);
            }
            finally
            {
                // Terminating in finally keeps a failed assertion from leaving the API attached
                // for the next test in the collection.
                ClashImpl.TerminateApi(document);
            }

            // After termination, both the document's Clash property and the element on its state
            // are cleared.
            Assert.Null(document.Clash);
            Assert.Null(LcOpClashElement.Get(document.State));
        }

        [Fact]
        public void TheLastReleaseWithoutADocumentStillDetachesTheDocument()
        {
            var document = new Document();
            ClashImpl.InitialiseApi(null);
            ClashImpl.InitialiseApi(document);
            ClashImpl.TerminateApi(document);
            ClashImpl.TerminateApi(null);

            Assert.Null(document.Clash);
            Assert.Null(LcOpClashElement.Get(document.State));
        }

        [Fact]
        public void MinimumClearanceRefusesEmptySelections()
        {
            var document = new Document();
            ClashImpl.InitialiseApi(document);
            try
            {
                MinimumClearanceResult result;
                // Two empty selections are refused with ArgumentException instead of producing a
                // clearance result.
                Assert.Throws<ArgumentException>(() => document.GetClash().TryCalculateMinimumClearance(new ModelItemCollection(), new ModelItemCollection(), false, out result));
            }
            finally
            {
                ClashImpl.TerminateApi(document);
            }
        }
    }
}
