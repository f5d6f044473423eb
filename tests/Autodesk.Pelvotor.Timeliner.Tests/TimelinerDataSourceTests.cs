/*
 * Exercises a native data source through its wrapper. Plain properties round-trip, and task and
 * user column mappings start out undefined and then hold the fields assigned to them. Bad user
 * column indexes and null fields are rejected, and a data source wrapped with external ownership
 * is read-only.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Timeliner.Tests
{
    public unsafe class TimelinerDataSourceTests
    {
        private static TimelinerDataSource NewDataSource()
        {
            var init = new NativeHandleInit(NativeMethods.DataSourceNew(), NativeHandleOwnership.eWRAPPER, null);
            return (TimelinerDataSource)TimelinerDataSource.InternalFactory(ref init);
        }

        private static TimelinerDataSourceField Field(string id, string name)
        {
            return TimelinerDataSourceField.InternalCreator((IntPtr)LcTlField.New(id, name), NativeHandleOwnership.eEXTERNAL, null);
        }

        [Fact]
        public void ADataSourceMapsItsFieldsToTaskAndUserColumns()
        {
            var source = NewDataSource();
            source.DataSourceProviderName = "CSV Import";
            source.ProjectIdentifier = @"C:\schedules\phase1.csv";
            var synced = new DateTime(2024, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            source.LastSyncTime = synced;

            // An unmapped column returns the undefined field rather than null; index 9 is the last
            // valid user column.
            Assert.True(source.TaskPlannedStartField.IsUndefined);
            Assert.True(source.GetUserFieldByIndex(9).IsUndefined);

            source.TaskPlannedStartField = Field("start", "Start");
            source.TaskMaterialCostField = Field("mat", "Material");
            source.SetUserFieldByIndex(0, Field("owner", "Owner"));

            Assert.Equal("CSV Import", source.DataSourceProviderName);
            Assert.Equal(@"C:\schedules\phase1.csv", source.ProjectIdentifier);
            Assert.Equal(synced, source.LastSyncTime);
            Assert.Equal("start", source.TaskPlannedStartField.Id);
            Assert.Equal("Material", source.TaskMaterialCostField.DisplayName);
            Assert.True(source.TaskPlannedEndField.IsUndefined);
            Assert.Equal("owner", source.GetUserFieldByIndex(0).Id);
            // Mapping fields does not fill AvailableFields, which stays empty.
            Assert.Empty(source.AvailableFields);
        }

        [Fact]
        public void UserColumnsRunFromZeroToNineAndAFieldMustBeGiven()
        {
            var source = NewDataSource();

            // Valid user column indexes run from 0 to 9, so both 10 and -1 throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => source.GetUserFieldByIndex(10));
            Assert.Throws<ArgumentOutOfRangeException>(() => source.SetUserFieldByIndex(-1, Field("a", "b")));
            // The field is checked before the index.
            Assert.Throws<ArgumentNullException>(() => source.SetUserFieldByIndex(12, null));
            // Task column setters also refuse null; the undefined field, not null, is what marks
            // an unmapped column.
            Assert.Throws<ArgumentNullException>(() => source.TaskTypeField = null);
        }

        [Fact]
        public void AReadOnlyDataSourceStillReadsItsCsvRowCount()
        {
            // External ownership in place of wrapper ownership makes the data source report
            // IsReadOnly, yet reads such as CsvNumberOfRows still work and give 0 on a new one.
            var init = new NativeHandleInit(NativeMethods.DataSourceNew(), NativeHandleOwnership.eEXTERNAL, null);
            var source = (TimelinerDataSource)TimelinerDataSource.InternalFactory(ref init);

            Assert.True(source.IsReadOnly);
            Assert.Equal(0, source.CsvNumberOfRows);
        }
    }
}
