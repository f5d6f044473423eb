/*
 * Exercises an LcOpClashElement created natively and wrapped with eWRAPPER ownership. It checks
 * that the element stores copies of tests indexed from zero, and how its lookups treat null,
 * disposed and out-of-range arguments.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Clash.Tests
{
    using LcOpClashElement = Autodesk.Pelvotor.Api.Interop.LcOpClashElement;

    public unsafe class ClashElementTests
    {
        private static LcOpClashElement NewElement()
        {
            var init = new NativeHandleInit(NativeFunctions.LcOpClashElement_Create(), NativeHandleOwnership.eWRAPPER, null);
            return (LcOpClashElement)LcOpClashElement.InternalFactory(ref init);
        }

        private static ClashTest NewTest(string name)
        {
            var test = ClashTest.InternalCreator((IntPtr)NativeMethods.ClashTestNew(), NativeHandleOwnership.eWRAPPER, null);
            test.CustomTestName = name;
            return test;
        }

        [Fact]
        public void TheElementKeepsCopiesOfItsTestsByIndex()
        {
            var element = NewElement();
            var ducts = NewTest("ducts vs beams");
            ducts.Tolerance = 0.02;
            // AddTestCopy stores a copy, so renaming ducts afterwards leaves the stored name
            // alone. The null argument adds nothing, which keeps the count at 2.
            element.AddTestCopy(ducts);
            element.AddTestCopy(NewTest("pipes vs walls"));
            element.AddTestCopy(null);

            ducts.CustomTestName = "changed after the copy";

            Assert.Equal(2, element.GetNumTests());
            Assert.Equal("ducts vs beams", element.GetTest(0).CustomTestName);
            Assert.Equal(0.02, element.GetTest(0).Tolerance);
            Assert.Equal("pipes vs walls", element.EditTest(1).CustomTestName);
            // An out-of-range index returns null instead of throwing, for GetTest and RemoveTest
            // alike. RemoveTest hands back the test it took out, leaving one behind.
            Assert.Null(element.GetTest(2));

            Assert.Equal("ducts vs beams", element.RemoveTest(0).CustomTestName);
            Assert.Equal(1, element.GetNumTests());
            Assert.Null(element.RemoveTest(5));

            element.ClearTests();
            Assert.Equal(0, element.GetNumTests());
        }

        [Fact]
        public void TheSavedItemsLookupsRejectNullAndDisposedArguments()
        {
            var element = NewElement();
            var disposed = NewTest("gone");
            disposed.Dispose();

            // A null lookup or a null CopyFrom throws ArgumentNullException, and a disposed test
            // throws ArgumentException. Contains, however, simply answers false for null.
            Assert.Throws<ArgumentNullException>(() => element.Get((SavedItemReference)null));
            Assert.Throws<ArgumentException>(() => element.AddTestCopy(disposed));
            Assert.Throws<ArgumentNullException>(() => element.CopyFrom(null));
            Assert.False(element.Contains((SavedItem)null));
            Assert.False(element.IsReadOnly);
        }
    }
}
