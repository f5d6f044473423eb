/*
 * Checks the registry of FeatureItemFetcher instances on a connection. Constructing a fetcher
 * registers it. GetInstance returns the most recently built fetcher for a unique name; for an
 * unknown name it either throws FeatureItemFetcherException or, when asked not to, returns null.
 * Each test opens its own SQLite file and Dispose removes it.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Document = Autodesk.Map.IM.Forms.Document;
using Autodesk.Map.IM.Modules.Common.API;
using Xunit;

namespace Autodesk.Map.IM.Modules.Common.Tests
{
    /// <summary>
    /// A module's feature item fetcher registers itself on the connection it serves; the module's
    /// code finds it there by its unique name.
    /// </summary>
    public class FeatureItemFetcherTests : IDisposable
    {
        /// <summary>
        /// Only UniqueName is used here; the fetch and digitize members throw because the test
        /// never calls them.
        /// </summary>
        private class PipeFetcher : FeatureItemFetcher
        {
            public PipeFetcher(TBConnection connection) : base(connection) { }
            public override string UniqueName { get { return "Pipes"; } }
            public override T CreateNew<T>() { throw new NotSupportedException(); }
            public override T DigitizeFeatureItem<T>(Document document, string prompt) { throw new NotSupportedException(); }
            public override FeatureItemCollection<T> DigitizeFeatureItems<T>(Document document, string prompt) { throw new NotSupportedException(); }
            public override T DigitizeFeatureItem<T>(Document document, string featureClassName, string prompt) { throw new NotSupportedException(); }
            public override T GetFeatureItem<T>(long featureFID) { throw new NotSupportedException(); }
        }

        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static FeatureItemFetcherTests()
        {
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public FeatureItemFetcherTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            System.IO.File.Delete(identifier.FileName);
        }

        [Fact]
        public void TheNewestFetcherIsFoundByItsUniqueNameAndAnUnknownNameIsRefused()
        {
            // This first instance is discarded but stays registered under "Pipes", so the test
            // checks that the later one wins.
            new PipeFetcher(connection);
            var newest = new PipeFetcher(connection);

            Assert.Same(newest, FeatureItemFetcher.GetInstance(connection, "Pipes"));
            // With false as the last argument, an unknown name gives null instead of the exception
            // thrown on the next line.
            Assert.Null(FeatureItemFetcher.GetInstance(connection, "Cables", false));
            Assert.Throws<FeatureItemFetcherException>(() => FeatureItemFetcher.GetInstance(connection, "Cables"));
        }
    }
}
