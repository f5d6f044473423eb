/*
 * Checks that an LcClClashResultHighlighter turns highlighting on with Begin and off with End.
 * Beginning with a disposed test throws ArgumentException and leaves highlighting off.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Clash.Tests
{
    using LcClClashResultHighlighter = Autodesk.Pelvotor.Api.Interop.LcClClashResultHighlighter;

    public unsafe class ResultHighlighterTests
    {
        private static LcClClashResultHighlighter NewHighlighter()
        {
            // Wraps a pointer-sized block from the unmanaged heap with eEXTERNAL ownership and a
            // null source.
            var init = new NativeHandleInit((void*)Marshal.AllocHGlobal(IntPtr.Size), NativeHandleOwnership.eEXTERNAL, null);
            return (LcClClashResultHighlighter)LcClClashResultHighlighter.InternalFactory(ref init);
        }

        [Fact]
        public void TheHighlighterHighlightsATestUntilItEndsAndRefusesADisposedTest()
        {
            var highlighter = NewHighlighter();
            var test = ClashTest.InternalCreator((IntPtr)NativeMethods.ClashTestNew(), NativeHandleOwnership.eWRAPPER, null);

            highlighter.BeginResultHighlighting(test);
            Assert.True(highlighter.IsResultHighlighting());
            highlighter.EndResultHighlighting();
            Assert.False(highlighter.IsResultHighlighting());

            test.Dispose();
            Assert.Throws<ArgumentException>(() => highlighter.BeginResultHighlighting(test));
            Assert.False(highlighter.IsResultHighlighting());
        }
    }
}
