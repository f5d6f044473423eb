/*
 * Stores a sheet comparison with one difference in a fresh database file, checks that IDs are
 * assigned to the comparison and its difference, then removes it and checks that a second removal
 * and a store without a connection both report failure.
 */
using System;
using System.IO;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Compare;
using Autodesk.Takeoff.DbService;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class ComparisonStorageTests : IDisposable
    {
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "compare-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly DbConnection mDb = new DbConnection();

        public void Dispose()
        {
            mDb.Close();
            File.Delete(mFile);
        }

        [Fact]
        public void ComparisonIsStoredWithItsDifferencesAndRemovedOnce()
        {
            Assert.True(mDb.CreateDatabase(mFile));
            SheetComparisonResult result = new SheetComparisonResult("Rev B", "sheet-1", "Sheet 2", new DateTime(2020, 1, 2));
            DifferenceItem added = new DifferenceItem(DifferenceType.Addition, 12, 1);
            result.Differences.Add(DifferenceType.Addition, added);
            // -1 marks a comparison not yet stored.
            Assert.Equal(-1, result.DatabaseId);

            // Storing assigns positive IDs to the comparison and to each of its differences.
            Assert.True(result.StoreInDatabase(mDb));
            Assert.True(result.DatabaseId > 0);
            Assert.True(added.DataBaseId > 0);

            Assert.True(result.RemoveFromDatabase(mDb));
            // nothing is left under that ID
            Assert.False(result.RemoveFromDatabase(mDb));
            // A null connection makes StoreInDatabase return false instead of throwing.
            Assert.False(result.StoreInDatabase(null));
        }
    }
}
