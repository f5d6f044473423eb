/*
 * Checks that API.Profile.GetAllProfiles rejects a null connection with ArgumentNullException and
 * a connection that was never opened with InvalidOperationException, using a throwaway SQLite
 * file.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Xunit;

namespace Autodesk.Map.IM.Profile.Tests
{
    /// <summary>
    /// The profile list is read from the profile feature class of a document's connection, which
    /// must be open.
    /// </summary>
    public class ProfileListTests
    {
        /// <summary>
        /// Runs once per class: TbpFile looks for tbp files in the build output folder.
        /// </summary>
        static ProfileListTests()
        {
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void AllProfilesNeedAnOpenConnection()
        {
            // One new file serves as both the data and the sys identifier here, since nothing is
            // ever read from it.
            var identifier = SqliteFile.CreateNew();
            try
            {
                // Created but never opened, which is the case the second assertion checks.
                using (var connection = new TBConnection(identifier, new SysConnection(identifier)))
                {
                    Assert.Throws<ArgumentNullException>(() => API.Profile.GetAllProfiles(null));
                    Assert.Throws<InvalidOperationException>(() => API.Profile.GetAllProfiles(connection));
                }
            }
            finally
            {
                // In finally, so the pool is cleared and the file deleted even when an assertion
                // fails.
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                System.IO.File.Delete(identifier.FileName);
            }
        }
    }
}
