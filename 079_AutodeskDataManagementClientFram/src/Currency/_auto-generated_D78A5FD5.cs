using System;
using System.IO;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    /// <summary>
    /// File path absolute
    /// Is immutable and is not in handle form.
    /// </summary>
    public class FilePathAbsolute
    {
        /// <summary>
        /// Construct with file path
        /// </summary>
        /// <param name="filePath"></param>
        /// <exception cref="ArgumentException">Thrown if file path is invalid.</exception>
        public FilePathAbsolute(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException("filePath");

            FullPath = filePath;
        }

        /// <summary>
        /// Construct with fileinfo
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <exception cref="ArgumentException">Thrown if fileinfo is null or filePath is invalid.</exception>
        public FilePathAbsolute(FileInfo fileInfo)
        {
            if (fileInfo == null)
                throw new ArgumentException("fileInfo");

            FullPath = fileInfo.FullName;
        }
            
        /// <summary>
        /// Gets file path
        /// </summary>
        public string FullPath { get; private set; }

        /// <summary>
        /// File name
        /// </summary>
        public string FileName
        {
            // Only backslashes count as separators; a path with no backslash yields the whole
            // string, e.g. "a.txt".
            get { return FullPath.Substring(FullPath.LastIndexOf('\\') + 1); }
        }

        /// <summary>
        /// File evtension
        /// </summary>
        public string FileExtension
        {
            get
            {
                // The last dot wins: "a.tar.gz" gives "gz", and "a." gives an empty extension.
                var index = FileName.LastIndexOf('.');
                if (index != -1)
                    return FileName.Substring(index + 1);
                return string.Empty;
            }
        }

        /// <summary>
        /// Folder path
        /// </summary>
        public string FolderPath
        {
            // Throws ArgumentOutOfRangeException when the path contains no backslash, since
            // LastIndexOf returns -1.
            get { return FullPath.Substring(0, FullPath.LastIndexOf('\\')); }
        }

        public override bool Equals(object obj)
        {
            FilePathAbsolute path = obj as FilePathAbsolute;
            if (path == null)
                return false;

            // Case-insensitive comparison, matching the lower-cased hash below so equal paths hash
            // alike.
            return string.Compare(FullPath, path.FullPath, true) == 0;
        }

        public override string ToString()
        {
            return FullPath;
        }

        public override int GetHashCode()
        {
            return FullPath.ToLower().GetHashCode();
        }
    }

    /// <summary>
    /// Dead simple class representing vault file path.
    /// Is immutable and is not in handle form.
    /// </summary>
    public class VaultFilePathAbsolute
    {
        /// <summary>
        /// Construct with vault file path
        /// </summary>
        /// <param name="vaultFilePath"></param>
        /// <exception cref="ArgumentException">Thrown if file path is invalid.</exception>
        public VaultFilePathAbsolute(string vaultFilePath)
        {
            if (string.IsNullOrEmpty(vaultFilePath))
                throw new ArgumentException("vaultFilePath");

            //Must, at least, start with "$/".
            if (!vaultFilePath.StartsWith("$/"))
                throw new ArgumentException("vaultFilePath");

            FullPath = vaultFilePath;
        }

        /// <summary>
        /// Construct with vault folder and file name
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="vaultFolder"></param>
        /// <exception cref="ArgumentException">Thrown if file name is null, or if vault folder is invalid.</exception>
        public VaultFilePathAbsolute(VaultFolderPathAbsolute vaultFolder, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("fileName");

            if(vaultFolder == null)
                throw new ArgumentException("vaultFolder");

            // Trailing slashes on the folder are trimmed so root "$" or "$/" both give "$/name".
            FullPath = vaultFolder.FullPath.TrimEnd(new [] { '/' }) + "/" + fileName;
        }

        /// <summary>
        /// Gets the vault file path
        /// </summary>
        public string FullPath { get; private set; }

        /// <summary>
        /// Gets file name
        /// </summary>
        public string FileName
        {
            get { return FullPath.Substring(FullPath.LastIndexOf('/') + 1); }
        }

        /// <summary>
        /// Gets parent vault folder path
        /// </summary>
        public string FolderPath
        {
            // Always has a '/' because construction requires a "$/" prefix or a folder prefix;
            // "$/a" gives "$".
            get { return FullPath.Substring(0, FullPath.LastIndexOf('/')); }
        }

        public override bool Equals(object obj)
        {
            VaultFilePathAbsolute path = obj as VaultFilePathAbsolute;
            if (path == null)
                return false;

            return string.Compare(FullPath, path.FullPath, true) == 0;
        }

        public override string ToString()
        {
            return FullPath;
        }

        public override int GetHashCode()
        {
            return FullPath.ToLower().GetHashCode();
        }
    }


    /// <summary>
    /// Dead simple class representing folder path.
    /// Is immutable and is not in handle form.
    /// </summary>
    public class FolderPathAbsolute
    {
        /// <summary>
        /// Create with folder path.
        /// </summary>
        /// <param name="folderPath"></param>
        /// <exception cref="ArgumentException">Thrown if folder path is invalid.</exception>
        public FolderPathAbsolute(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
                throw new ArgumentException("folderPath");

            FullPath = folderPath;
        }

        /// <summary>
        /// Gets the folder path
        /// </summary>
        public string FullPath { get; private set; }

        public override bool Equals(object obj)
        {
            FolderPathAbsolute path = obj as FolderPathAbsolute;
            if (path == null)
                return false;

            return string.Compare(FullPath, path.FullPath, true) == 0;
        }

        public override string ToString()
        {
            return FullPath;
        }

        public override int GetHashCode()
        {
            return FullPath.ToLower().GetHashCode();
        }
    }

    /// <summary>
    /// Dead simple class representing vault folder path.
    /// Is immutable and is not in handle form.
    /// </summary>
    public class VaultFolderPathAbsolute
    {
        /// <summary>
        /// Constructs with vault folder path
        /// </summary>
        /// <param name="vaultFolderPath"></param>
        /// <exception cref="ArgumentException">Thrown if folder path is invalid.</exception>
        public VaultFolderPathAbsolute(string vaultFolderPath)
        {
            if (string.IsNullOrEmpty(vaultFolderPath))
                throw new ArgumentException("vaultFolderPath");

            //Must, at least, start with "$" or "$/".
            if (!vaultFolderPath.StartsWith("$") || (vaultFolderPath.Length > 1 && !vaultFolderPath.StartsWith("$/")))
                throw new ArgumentException("vaultFolderPath");

            FullPath = vaultFolderPath;
        }

        /// <summary>
        /// Gets the vault folder path
        /// </summary>
        public string FullPath { get; private set; }

        public override bool Equals(object obj)
        {
            VaultFolderPathAbsolute path = obj as VaultFolderPathAbsolute;
            if (path == null)
                return false;

            return string.Compare(FullPath, path.FullPath, true) == 0;
        }

        public override string ToString()
        {
            return FullPath;
        }
        public override int GetHashCode()
        {
            return FullPath.ToLower().GetHashCode();
        }
    }

    //*************************************************************************
    /// <summary>
    /// Utility class assisting with path calculations where
    /// a local and vault path share the same ending.
    /// </summary>
    public class PathConverter
    {
        //Members
        public readonly VaultFolderPathAbsolute VaultRoot;
        public readonly FolderPathAbsolute LocalRoot;

        public PathConverter(VaultFolderPathAbsolute vroot, FolderPathAbsolute lroot)
        {
            VaultRoot = vroot;
            LocalRoot = lroot;
        }

        public VaultFilePathAbsolute ToVaultFile(FilePathAbsolute localFile)
        {
            // The prefix must end at a folder boundary, so root "C:\W" does not match
            // "C:\Work\a.txt".
            if (!localFile.FullPath.StartsWith(LocalRoot.FullPath, StringComparison.InvariantCultureIgnoreCase))
                return null;
            string localRelative = localFile.FullPath.Substring(LocalRoot.FullPath.Length);
            if (localRelative.Length > 0 && localRelative[0] != '\\' && !LocalRoot.FullPath.EndsWith("\\"))
                return null;
            localRelative = localRelative.TrimStart('\\');
            localRelative = localRelative.Replace('\\', '/');
            // A vault root "$" gives "$/a/b"; a root ending in '/' would give a double slash.
            return new VaultFilePathAbsolute(VaultRoot.FullPath + "/" + localRelative);
        }

        public FilePathAbsolute ToLocalFile(VaultFilePathAbsolute vaultFile)
        {
            if (!vaultFile.FullPath.StartsWith(VaultRoot.FullPath, StringComparison.InvariantCultureIgnoreCase))
                return null;
            string vaultRelative = vaultFile.FullPath.Substring(VaultRoot.FullPath.Length);
            if (vaultRelative.Length > 0 && vaultRelative[0] != '/' && !VaultRoot.FullPath.EndsWith("/"))
                return null;
            vaultRelative = vaultRelative.TrimStart('/');
            vaultRelative = vaultRelative.Replace('/', '\\');
            // Path.Combine returns the relative part alone if it is rooted, and the root alone if
            // it is empty.
            return new FilePathAbsolute(Path.Combine(LocalRoot.FullPath, vaultRelative));
        }

        public FolderPathAbsolute ToLocalFolder(VaultFolderPathAbsolute vaultFolder)
        {
            if (!vaultFolder.FullPath.StartsWith(VaultRoot.FullPath, StringComparison.InvariantCultureIgnoreCase))
                return null;
            string vaultRelative = vaultFolder.FullPath.Substring(VaultRoot.FullPath.Length);
            if (vaultRelative.Length > 0 && vaultRelative[0] != '/' && !VaultRoot.FullPath.EndsWith("/"))
                return null;
            vaultRelative = vaultRelative.TrimStart('/');
            vaultRelative = vaultRelative.Replace('/', '\\');
            return new FolderPathAbsolute(Path.Combine(LocalRoot.FullPath, vaultRelative));
        }

        public VaultFolderPathAbsolute ToVaultFolder(FolderPathAbsolute localFolder)
        {
            if (!localFolder.FullPath.StartsWith(LocalRoot.FullPath, StringComparison.InvariantCultureIgnoreCase))
                return null;

            string localRelative = localFolder.FullPath.Substring(LocalRoot.FullPath.Length);
            if (localRelative.Length > 0 && localRelative[0] != '\\' && !LocalRoot.FullPath.EndsWith("\\"))
                return null;
            localRelative = localRelative.TrimStart('\\');
            localRelative = localRelative.Replace('\\', '/');
            // A local folder equal to the root yields the root plus a trailing "/", such as
            // "$/Proj/".
            return new VaultFolderPathAbsolute(VaultRoot.FullPath + "/" + localRelative);
        }
    }

}
