/*
 * Maintains per-file metadata sidecars. For a file "dir\name", its metadata lives at
 * "dir\_V\name.v", and every method locates it through getResolveFilePath. Writing creates the
 * hidden "_V" folder when needed and overwrites the sidecar. Reading discards a sidecar whose
 * recorded create time no longer matches the real file. The cleanup methods delete sidecars whose
 * file is gone and remove "_V" folders left empty. Removal and cleanup swallow all exceptions, so
 * they may finish only partly without reporting it.
 */
using System;
using System.ComponentModel;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal
{
    /// <remarks>
    /// <b>NOTE:</b> Subject to change, which could directly break compatibility with Vault Client Extension Applications.
    /// Recommendation would be to make a copy of the the Class and make the calls from there.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class VaultLocalFileMetaDataUtils
    {
        #region fields
        private const string SubDir = "_V";
        private const string Extension = ".v";

        /// <summary>
        /// The lock serializes writes only among threads of this process. Reads and cleanup do not
        /// take it.
        /// </summary>
        private static object lockObject = new object();
        #endregion

        #region properties
        public static string MetaDataFolderName
        {
            get { return SubDir; }
        }

        public static string MetaDataFileExtension
        {
            get { return Extension; }
        }
        #endregion

        #region functions
        /// <summary>
        /// Returns null when there is no sidecar, when it cannot be parsed, or when the file's
        /// current creation time differs from the recorded OriginalCreateTime, which means a
        /// different file now sits at that path. If the creation time cannot be read,
        /// DateTime.MinValue is compared instead.
        /// </summary>
        public static VaultLocalFileMetaData ReadMetaData(FilePathAbsolute filePath)
        {
            if (!System.IO.File.Exists(getResolveFilePath(filePath).FullPath))
            {
                return null;
            }
                

            VaultLocalFileMetaData data = VaultLocalFileMetaData.FromTargetFilePath(filePath);
            if( null != data )
            {
                DateTime creationTime = DateTime.MinValue;
                try
                {
                    creationTime = System.IO.File.GetCreationTime(filePath.FullPath);
                }
                catch
                {
                }

                if( creationTime != data.OriginalCreateTime )
                {
                    return null;
                }
            }
            return data;
        }

        /// <summary>
        /// This returns the sidecar's own last write time, not the tracked file's, or null when no
        /// sidecar exists.
        /// </summary>
        public static DateTime? GetMetaDataModifiedTime(FilePathAbsolute filePath)
        {
            FilePathAbsolute resolvePath = getResolveFilePath(filePath);
            if( !System.IO.File.Exists(resolvePath.FullPath) )
            {
                return null;
            }

            return System.IO.File.GetLastWriteTime(resolvePath.FullPath);
        }

        public static void WriteMetaData(VaultLocalFileMetaData metaData, FilePathAbsolute filePath)
        {
            FilePathAbsolute resolvePath = getResolveFilePath(filePath);
            FolderPathAbsolute resolveFolder = new FolderPathAbsolute(Path.GetDirectoryName(resolvePath.FullPath));
            lock (lockObject)
            {
                if (!Directory.Exists(resolveFolder.FullPath))
                {
                    // Only a newly created "_V" folder is marked hidden. An existing folder keeps
                    // its attributes.
                    Directory.CreateDirectory(resolveFolder.FullPath).Attributes |= System.IO.FileAttributes.Hidden;
                }

                string writePath = resolvePath.FullPath;

                // Prepending "\\?\" allows for files to be written to a path longer
                // than 260 characters.
                // http://msdn.microsoft.com/en-us/library/windows/desktop/aa365247%28v=vs.85%29.aspx
                if (resolvePath.FullPath.Length >= 260)
                {
                    // Paths of 260 characters or more get the "\\?\" prefix so that the write is
                    // not limited by MAX_PATH.
                    writePath = @"\\?\" + resolvePath.FullPath;
                }

                // The sidecar is replaced completely with the metadata's text form.
                File.WriteAllText(writePath, metaData.ToString());
            }
        }

        public static void RemoveMetaDataFileAndRemoveFolderIfEmpty(FilePathAbsolute filePath)
        {
            try
            {
                FilePathAbsolute resolvePath = getResolveFilePath(filePath);
                System.IO.FileInfo metaPath = new System.IO.FileInfo(resolvePath.FullPath);
                if( metaPath.Exists )
                {
                    // Attributes are reset to Normal first so that a read-only sidecar can still
                    // be deleted.
                    System.IO.File.SetAttributes(resolvePath.FullPath, System.IO.FileAttributes.Normal);
                    metaPath.Delete();
                }

                // Directory.Delete without recursion fails on a non-empty folder. That failure is
                // swallowed, so "_V" is removed only once it holds nothing else.
                System.IO.Directory.Delete(metaPath.DirectoryName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each ".v" file in resolvePath is matched to its tracked file by removing the extension.
        /// For example, "_V\a.ipt.v" maps to "a.ipt" in folderPath, and the sidecar is deleted if
        /// that file is missing. Afterwards, the "_V" folder is deleted only when it holds no files
        /// and no subfolders.
        /// </summary>
        private static void CleanupFolder(FolderPathAbsolute folderPath, FolderPathAbsolute resolvePath)
        {
            try
            {
                if(!System.IO.Directory.Exists(resolvePath.FullPath))
                {
                    return;
                }

                string[] files = System.IO.Directory.GetFiles(resolvePath.FullPath);

                if( null == files )
                {
                    return;
                }

                foreach (string metaPath in files)
                {
                    string filePath = System.IO.Path.GetFileName(metaPath);
                    if( filePath.EndsWith(Extension) )
                    {
                        filePath = filePath.Substring(0, filePath.Length - Extension.Length);

                        if( !System.IO.File.Exists(new FilePathAbsolute(System.IO.Path.Combine(folderPath.FullPath, filePath)).FullPath) )
                        {
                            System.IO.File.Delete(metaPath);
                        }
                    }
                }

                files = System.IO.Directory.GetFiles(resolvePath.FullPath);
                string[] folders = System.IO.Directory.GetDirectories(resolvePath.FullPath);

                if( null == files || 0 == files.Length )
                {
                    if( null == folders || 0 == folders.Length )
                    {
                        System.IO.Directory.Delete(resolvePath.FullPath);
                    }
                }
            }
            catch
            {
            }
        }

        public static void CleanupFolder(FolderPathAbsolute folderPath)
        {
            CleanupFolder(folderPath, 
                new FolderPathAbsolute(System.IO.Path.Combine(folderPath.FullPath, SubDir)));
        }

        public static void CleanupFoldersRecursively(FolderPathAbsolute folderPath)
        {
            try
            {
                // Finds "_V" folders at every depth below folderPath, including folderPath's own.
                var dirs = System.IO.Directory.GetDirectories(folderPath.FullPath, SubDir, System.IO.SearchOption.AllDirectories);

                if(null == dirs)
                {
                    return;
                }

                var directoryList = new System.Collections.Generic.List<string>(dirs);

                // Cutting off the "_V" length leaves the parent path with its trailing separator,
                // e.g. "C:\w\sub\_V" gives "C:\w\sub\". Each call catches its own errors, so only
                // a failure while listing the folders stops the sweep.
                directoryList.ForEach(x => CleanupFolder(new FolderPathAbsolute(x.Substring(0, x.Length - SubDir.Length)),
                    new FolderPathAbsolute(x)));
            }
            catch
            {
            }
        }

        internal static FilePathAbsolute getResolveFilePath(FilePathAbsolute path)
        {
            // For example, "C:\Work\Part.ipt" resolves to "C:\Work\_V\Part.ipt.v".
            FilePathAbsolute resolvePath = new FilePathAbsolute(
                System.IO.Path.Combine(
                    System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path.FullPath), SubDir),
                    System.IO.Path.GetFileName(path.FullPath) + Extension));
            return resolvePath;
        }
        #endregion
    }
}
