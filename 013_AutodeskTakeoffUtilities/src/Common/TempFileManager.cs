using System;
using Autodesk.Takeoff.Utilities.NativeAPI;
using System.IO;
using System.Text;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Manages creation and deletion of folders and files in the Windows TEMP directory
    /// </summary>
    public static class TempFileManager
    {
        private static readonly string QTOPrefix = "QTO";
        /// <summary>
        /// One shared buffer of MAX_PATH characters is used by both name methods. It is static with
        /// no locking, so concurrent calls can overwrite each other's names.
        /// </summary>
        private static StringBuilder mTempNameBuilder =
            new StringBuilder(NativeMethodsUtils.MAX_PATH, NativeMethodsUtils.MAX_PATH);
               
        /// <summary>
        /// Creates a uniquely named directory in the Windows TEMP directory.
        /// </summary>
        /// <returns>The created directory, or null if no unique name could be obtained.</returns>
        /// <exception cref="UnauthorizedAccessException"/>
        public static DirectoryInfo CreateQTOTempDirectory()
        {
            // The native call creates an empty "QTO…tmp" file to reserve a unique name. That file
            // is deleted and a folder of the same name is created in its place.
            uint fileExists = NativeMethodsUtils.GetTempFileName(
            Path.GetTempPath(),             // directory for tmp files
            QTOPrefix,                     // temp file name prefix 
            0,                                   // create unique name 
            mTempNameBuilder);                   // buffer for name if success
            // Zero from the native call, or an empty buffer, means no name was produced, so null
            // is returned instead of a path.
            if (fileExists == 0 || 0 == mTempNameBuilder.ToString().Length)
            {
                return null;
            }
            String tempDir = mTempNameBuilder.ToString();
            File.Delete(tempDir);//delete the created temp file 
            return Directory.CreateDirectory(tempDir);
        }

        /// <summary>
        /// Returns a unique "QTO…tmp" path inside parentDirectory with the placeholder file already
        /// deleted, so the path does not exist yet. Returns null if no name could be made.
        /// </summary>
        public static string GetTempFileName(string parentDirectory)
        {
            uint fileExists = NativeMethodsUtils.GetTempFileName(
                     parentDirectory,             // directory for tmp files
                     QTOPrefix,                     // temp file name prefix 
                     0,                                   // create unique name 
                     mTempNameBuilder);                   // buffer for name if success
            if (fileExists == 0 || 0 == mTempNameBuilder.ToString().Length)
            {
                return null;
            }
            String tempFileName = mTempNameBuilder.ToString();
            File.Delete(tempFileName);//delete the created temp file 
            return tempFileName;
        }

        /// <summary>
        /// Folders go first, each removed with its contents, then loose files that match the same
        /// pattern. Entries that fail with IOException, such as ones still in use, are skipped and
        /// left in place.
        /// </summary>
        public static void ClearQTOTempFiles()
        {
            // search for prefixed *.tmp entries in the Windows TEMP directory
            String searchPattern = QTOPrefix + "*.tmp";

            String[] dirs = Directory.GetDirectories(Path.GetTempPath(), searchPattern);

            foreach (String dir in dirs)
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (IOException)
                {
                }
            }

            String[] files = Directory.GetFiles(Path.GetTempPath(), searchPattern);

            foreach (String file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
