using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class HeidiBlobTests
    {
        [Fact]
        public void AnEmptyBlobColumnReadsAsAnEmptyArray()
        {
            // the native layer reports a NULL blob: size 0 and no pointer
            LcUSQLiteStatement statement = LcUSQLiteStatement.InternalCreator(Marshal.AllocHGlobal(16), NativeHandleOwnership.eEXTERNAL, null);

            Assert.Empty(statement.ColumnBlob(0));
        }
    }
}
