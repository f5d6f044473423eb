/*
 * Exercises ExpiringCollection and FeatureItemCollection against a fresh SQLite file per test.
 * Each test creates a PIPE table and watches whether commands run through the connection mark the
 * collection as expired. A select leaves it current, while insert or delete expires it once items
 * are held. Adding to an expired collection stops the checks, and removing or clearing items
 * leaves the state as the tests assert. Reading IsExpired without WatchExpiration set throws. The
 * constructor opens the file and Dispose closes, unpools and deletes it, so the tests share no
 * state.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Common.API;
using Xunit;

namespace Autodesk.Map.IM.Modules.Common.Tests
{
    /// <summary>
    /// A collection of fetched items that watches its connection: once data is changed through
    /// the connection, the items may be stale and the collection reports itself expired.
    /// </summary>
    public class ExpiringCollectionTests : IDisposable
    {
        /// <summary>
        /// Counts calls to the CommandExecuting override, so a test can see whether the collection
        /// still reacts to commands.
        /// </summary>
        private class CountingCollection : ExpiringCollection<string>
        {
            public int Checks;
            /// <summary>
            /// The collection starts with one item, "PIPE 1", so it has something to watch from the
            /// start.
            /// </summary>
            public CountingCollection(TBConnection connection) : base(connection, new[] { "PIPE 1" }) { }
            protected override void CommandExecuting(object sender, Autodesk.Map.IM.Events.CommandExecuteEventArgs e)
            {
                Checks++;
                base.CommandExecuting(sender, e);
            }
        }

        /// <summary>
        /// A bare IFeatureItem: only FID carries data. All other members return null or false,
        /// because these tests only add and remove items.
        /// </summary>
        private class Item : IFeatureItem
        {
            public Item(long fid) { FID = fid; }
            public long FID { get; }
            public Feature Feature => null;
            public FeatureClass FeatureClass => null;
            public TBConnection Connection => null;
            public bool IsMemoryMode { get; set; }
            public bool Update() => false;
            public bool Delete() => false;
            public bool Insert() => false;
            public bool ReGetFeatureFromDatabase() => false;
            public void ClearFeatureCache() { }
            public bool IsInDatabase() => false;
            public bool IsDatabaseOperationAllowed(params PrivilegeType[] operations) => false;
        }

        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        /// <summary>
        /// Runs once, before the first test of the class, so the plug-in lookup is set up before
        /// any connection is built.
        /// </summary>
        static ExpiringCollectionTests()
        {
            // The SQLite data access registers through its plug-in file in the test's folder.
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ExpiringCollectionTests()
        {
            identifier = SqliteFile.CreateNew();
            // The same file serves as both the data and the system connection.
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
            Execute("create table PIPE (ID integer primary key, NAME varchar(20))");
        }

        public void Dispose()
        {
            connection.Dispose();
            // Releases pooled SQLite handles so that the file can be deleted on the next line.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(identifier.FileName);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void WatchedCollection_ExpiresOnDataChangeOnly()
        {
            var items = new ExpiringCollection<string>(connection, new[] { "PIPE 1" });
            // WatchExpiration must be set before IsExpired is read; otherwise IsExpired throws, as
            // the last test shows.
            items.WatchExpiration = true;

            // A read-only statement must not expire the items.
            Execute("select count(*) from PIPE");
            Assert.False(items.IsExpired);

            // The leading spaces check that an insert is still recognised after whitespace.
            Execute("  insert into PIPE (ID, NAME) values (1, 'main')");
            Assert.True(items.IsExpired);
        }

        [Fact]
        public void EmptyCollection_StartsWatchingWithItsFirstItem()
        {
            var items = new ExpiringCollection<string>(connection);
            items.WatchExpiration = true;
            // While the collection is empty, a change leaves it current.
            Execute("insert into PIPE (ID, NAME) values (1, 'main')");
            Assert.False(items.IsExpired);

            // The first item starts the watching, so the later delete expires the collection.
            items.Add("PIPE 1");
            Execute("delete from PIPE");
            Assert.True(items.IsExpired);
        }

        [Fact]
        public void ExpiredCollection_StopsWatchingWhenItemsAreAdded()
        {
            var items = new CountingCollection(connection);
            items.WatchExpiration = true;
            Execute("insert into PIPE (ID, NAME) values (1, 'main')");
            // The insert has expired the collection, so Checks has already counted at least one
            // call.
            Assert.True(items.IsExpired);

            items.Add("PIPE 2");
            // Snapshot of the counter; if it is unchanged after the delete, the collection no
            // longer reacts to commands.
            int checks = items.Checks;
            Execute("delete from PIPE");
            Assert.Equal(checks, items.Checks);
        }

        [Fact]
        public void FeatureItems_StayWatchedWhenAnItemIsRemoved_AndExpiredForGood()
        {
            // the change log, which a full open of the document loads with the meta data
            Execute("create table TB_UFID (FID integer, F_CLASS_ID integer, TOUCH_TS varchar(20))");
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Builds the connection's change log through its non-public constructor over this
            // connection, and stores it in the private _ufids field that a full open would fill.
            typeof(TBConnection).GetField("_ufids", flags).SetValue(connection, Activator.CreateInstance(typeof(UFID), flags, null, new object[] { connection }, null));
            var items = new FeatureItemCollection<Item>(connection);
            var other = new Item(2);
            items.Add(new Item(1));
            items.Add(other);
            // After the removal, only FID 1 is held, and the inserted change-log row touches
            // exactly that FID.
            items.Remove(other);
            Execute("insert into TB_UFID (FID, F_CLASS_ID, TOUCH_TS) values (1, 5, datetime('now'))");
            Assert.True(items.IsExpired);

            // Clearing the items does not reset an expiry that has already happened.
            items.Clear();
            Assert.True(items.IsExpired);
        }

        [Fact]
        public void IsExpired_WithoutWatching_Throws()
        {
            var items = new ExpiringCollection<string>(connection, new[] { "PIPE 1" });
            // The exception must carry a message, not just its type.
            var error = Assert.Throws<InvalidOperationException>(() => items.IsExpired);
            Assert.False(string.IsNullOrEmpty(error.Message));
        }
    }
}
