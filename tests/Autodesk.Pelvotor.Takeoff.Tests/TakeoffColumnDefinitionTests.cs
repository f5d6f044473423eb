/*
 * Checks that two TakeoffColumnDefinition wrappers over one LcTkFixedColumnDef record share it,
 * and that only the eWRAPPER one may rename it.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Takeoff.Tests
{
    public unsafe class TakeoffColumnDefinitionTests
    {
        private static TakeoffColumnDefinition Column(NativeHandleOwnership ownership, LcTkFixedColumnDef* record)
        {
            var init = new NativeHandleInit(record, ownership, null);
            return (TakeoffColumnDefinition)TakeoffColumnDefinition.InternalFactory(ref init);
        }

        [Fact]
        public void AColumnIsRenamedOnlyWhereItIsWritable()
        {
            // The record is zeroed because AllocHGlobal does not clear the memory. One eWRAPPER
            // wrapper and one eEXTERNAL wrapper then point at the same record.
            var record = (LcTkFixedColumnDef*)Marshal.AllocHGlobal(sizeof(LcTkFixedColumnDef));
            *record = default(LcTkFixedColumnDef);
            var column = Column(NativeHandleOwnership.eWRAPPER, record);
            var seen = Column(NativeHandleOwnership.eEXTERNAL, record);

            // The name written through the writable wrapper is read back through the other, so
            // both see one record. The eEXTERNAL wrapper refuses a rename with
            // InvalidOperationException, and the writable one refuses null.
            column.Name = "Quantity";

            Assert.Equal("Quantity", seen.Name);
            Assert.False(seen.IsPrimaryKey);
            Assert.Throws<ArgumentNullException>(() => column.Name = null);
            Assert.Throws<InvalidOperationException>(() => seen.Name = "Area");
        }
    }
}
