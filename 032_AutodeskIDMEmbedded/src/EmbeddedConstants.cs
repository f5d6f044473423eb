using System;
using System.IO;
using System.Text;

namespace Autodesk.IDM.Embedded
{
    /// <summary>
    /// Some constants used in embedded database
    /// </summary>
    public class EmbeddedConstants
    {
        #region Fields

        /// <summary>
        /// The full max legth of a data chunk
        /// </summary>
        public const int MaxChunkLength = 127;

        /// <summary>
        /// Internal used key for the dictionary entry
        /// </summary>
        public const string IDMDictionaryKey = "UUDMDICTIONARY";

        /// <summary>
        /// Internal used key for the metadate entry
        /// </summary>
        public const string MetaDataKey = "UUDMMETADATA";

        private static readonly object lockObject = new object();
        private static readonly object fileNameLockObj = new object();

        public static readonly string ExtractionSubFolderName = "Embedded";
        private static string sessionTempPath = null;
        private static bool deleteSessionTempPath = false;
        #endregion

        #region Properties

        /// <summary>
        /// Extraction Temp directory
        /// </summary>
        public static string ExtractionTempPath
        {
            get
            {
                lock (EmbeddedConstants.lockObject)
                {
                    // A cached path whose directory was deleted is not reused; a fresh session
                    // folder is made instead.
                    if (string.IsNullOrEmpty(sessionTempPath) || !Directory.Exists(sessionTempPath))
                    {
                        var tempExtractionRootPath = Path.Combine(Path.GetTempPath(), ExtractionSubFolderName);

                        if (!Directory.Exists(tempExtractionRootPath))
                        {
                            try
                            {
                                // If the root folder cannot be created, the temp directory itself
                                // is cached and never deleted on exit.
                                Directory.CreateDirectory(tempExtractionRootPath);
                            }
                            catch (IOException)
                            {
                                //we assume we have no possibility to create a sub directory so we use the temp directory itself
                                sessionTempPath = Path.GetTempPath();
                                deleteSessionTempPath = false;
                                return sessionTempPath;
                            }
                        }

                        //create session temp dir
                        StringBuilder sb = new StringBuilder();

                        // The session folder name is a new Guid with its dashes removed, i.e. 32
                        // hex characters.
                        foreach (var c in Guid.NewGuid().ToString())
                        {
                            if (c != '-')
                                sb.Append(c);
                        }

                        var dirName = sb.ToString();
                        var sessionTempDir = Path.Combine(tempExtractionRootPath, dirName);

                        if (!Directory.Exists(sessionTempDir))
                        {
                            try
                            {
                                Directory.CreateDirectory(sessionTempDir);
                            }
                            catch (IOException)
                            {
                                //no session directory possible, so we use the extraction root directory without deleting it
                                sessionTempPath = tempExtractionRootPath;
                                deleteSessionTempPath = false;
                                return sessionTempPath;
                            }
                        }

                        sessionTempPath = sessionTempDir;
                        deleteSessionTempPath = true;
                        // Registered only after a per-session folder exists, so only that folder
                        // is removed at exit.
                        AppDomain.CurrentDomain.ProcessExit += ProcessExit;
                    }

                    return sessionTempPath;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the path of a new temp sql database
        /// </summary>
        /// <param name="baseName">The base name for the temp file</param>
        /// <returns>The sql file name</returns>
        /// <exception cref="PathTooLongException">Path size exceeded</exception>
        public static string GetTempSqliteFileName( string baseName )
        {
            var tempPath = ExtractionTempPath;
            var tempName = Path.Combine(tempPath, baseName);

            lock (fileNameLockObj)
            {
                // Keeps the base path at 249 characters, leaving up to 11 for a counter suffix
                // below the 260-character limit.
                if (tempName.Length > (260 - 11))
                {
                    tempName = tempName.Substring(0, 260 - 11);
                }

                var tempFile = tempName;
                int counter = 1;

                // Tries suffixes 1 to 100 appended to the name; the lock only keeps callers in
                // this process from picking the same name at once, since the file is not created
                // here.
                while (File.Exists(tempFile))
                {
                    //File still exists? add increasing counter (loop max 100 times)
                    tempFile = tempName + counter.ToString();
                    // After 100 taken names the method gives up with PathTooLongException.
                    if (counter++ >= 100)
                        throw new PathTooLongException();
                }

                return tempFile;
            }
        }

        /// <summary>
        /// Returns null if there is no per-session folder to delete, true after deleting it, and
        /// false if deletion failed, in which case the folder stays registered for a later try.
        /// </summary>
        public static bool? TryDeleteSessionTempPath()
        {
            lock (EmbeddedConstants.lockObject)
            {
                if (!deleteSessionTempPath) return null;

                try
                {
                    Directory.Delete(sessionTempPath, true);
                    // State is reset only after the delete succeeds, so the next
                    // ExtractionTempPath call makes a new session folder.
                    deleteSessionTempPath = false;
                    sessionTempPath = null;
                    AppDomain.CurrentDomain.ProcessExit -= ProcessExit;

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
        #endregion

        private static void ProcessExit(object sender, EventArgs args)
        {
            TryDeleteSessionTempPath();
        }
    }
}
