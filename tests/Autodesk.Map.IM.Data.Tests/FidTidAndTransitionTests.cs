/*
 * Unit tests on two types built without a database: FID/TID pairs sorted by a FID gap that
 * overflows int, and a job-state transition whose stored password is set to an empty string
 * through the non-public indexer of MetaDataEntry.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class FidTidAndTransitionTests
    {
        [Fact]
        public void FidsFurtherApartThanTheIntRangeSortInOrder()
        {
            var pairs = new FidTidArray();
            // 4294967296 is 2^32, so the gap between the two FIDs does not fit in an int, and the
            // expected order needs a comparison on the full long values.
            pairs.Add(4294967296L, 1);
            pairs.Add(0L, 1);
            pairs.Sort(true);
            Assert.Equal(new[] { 0L, 4294967296L }, pairs.FIDs);
        }

        [Fact]
        public void AnEmptyStoredTransitionPasswordIsMatchedByNoPassword()
        {
            var connection = (TBConnection)FormatterServices.GetUninitializedObject(typeof(TBConnection));
            var transition = (JobStateTransition)Activator.CreateInstance(typeof(JobStateTransition),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null);
            // an empty string read from the table, as a database that keeps '' apart from NULL holds it
            typeof(MetaDataEntry).GetProperty("Item", BindingFlags.NonPublic | BindingFlags.Instance, null, typeof(object), new[] { typeof(string) }, null)
                .SetValue(transition, string.Empty, new object[] { "PASSWORD" });

            Assert.False(transition.PasswordProtected);
            // SetPassword checks the old password this way before it changes it
            Assert.True(transition.CheckPassword(null));
            Assert.True(transition.CheckPassword(string.Empty));
        }
    }
}
