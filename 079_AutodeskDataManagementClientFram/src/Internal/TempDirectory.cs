using System;
using System.ComponentModel;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// Class used obtain a temporary directory and ensure it gets deleted when finished.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class TempDirectory : IDisposable
    {
        private bool m_deleteOnDispose;
        private string m_rootPath;

        /// <summary>
        ///  Create a unique temporary directory or a root directory where the temporary path will be created inside.
        /// </summary>
        /// <param name="deleteOnDispose">Indicate if the directory should be on disposal</param>
        public TempDirectory(bool deleteOnDispose = true)
        {
            m_deleteOnDispose = deleteOnDispose;
            m_rootPath = Path.GetTempPath();
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Info = Directory.CreateDirectory(dir);
        }

        public TempDirectory(FolderPathAbsolute root, bool deleteOnDispose = true)
        {
            m_deleteOnDispose = deleteOnDispose;
            m_rootPath = root.FullPath;
            var dir = Path.Combine(root.FullPath, Guid.NewGuid().ToString());
            Info = Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Disposes the temporary directory and all its contents.
        /// </summary>
        public void Dispose()
        {
            if (m_deleteOnDispose)
            {
                deleteDirectory(Info.FullName);
            }
        }

        public DirectoryInfo Info
        {
            get;
            private set;
        }

        public string FullName
        {
            get { return Info.FullName; }
        }

        private void deleteDirectory(string target_dir)
        {
            //protect this from doing disaster if the path doesn't deep down in the root path
            if (!target_dir.StartsWith(m_rootPath))
            {
                throw new Exception("We will only delete directories that are in the root directory to avoid risk of unintended damage.");
            }

            string[] files = Directory.GetFiles(target_dir);
            string[] dirs = Directory.GetDirectories(target_dir);

            foreach (string file in files)
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }

            foreach (string dir in dirs)
            {
                deleteDirectory(dir);
            }

            Directory.Delete(target_dir, false);
        }
    }
}
