using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    //an object added to Connection that manages the working folders of vault folders
    internal sealed class WorkingFoldersManager : IWorkingFoldersManagerInternal, IWorkingFoldersManager, IDisposable
    {
        /// <summary>
        /// The vault root path; GetWorkingFolder returns null for paths not starting with it when
        /// the caller asks for that.
        /// </summary>
        private const string ROOT_DIR = "$";
        private Vault.Currency.Connections.Connection m_conn;
        //map the vault folder path to its working folder
        //both paths have the path separator trimmed from the end.
        private Dictionary<string, string> m_workingFolders;

        private const string FILE_NAME = "WorkingFolders.xml";
        private FileSystemWatcher m_watcher;
        /// <summary>
        /// True means m_workingFolders no longer matches the file; Save refuses to write while it
        /// is set.
        /// </summary>
        private bool m_stale;    //checked and set in locked code, which is ok.

        public WorkingFoldersManager(Vault.Currency.Connections.Connection conn)
        {
            m_conn = conn;
            // Starting stale makes the first locked call read the XML file before any lookup or
            // write.
            m_stale = true; //first read
            // Vault paths compare case-insensitively, so "$/A" and "$/a" share one mapping.
            m_workingFolders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            //serializing. designate file to write
            string fullPath = LocalFileLocation.GetVaultCommonConnectionPath(m_conn, true, 
                CommonPreferenceVersionRequirements.VersionIndependent, true).FullPath;

            //fullpath is already dir, just needs the name

            fullPath = Path.Combine(fullPath, "Objects");
            // FileSystemWatcher throws on a directory that does not exist, so it is created first.
            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }

            m_watcher = new FileSystemWatcher(fullPath, FILE_NAME);
            // Only content writes mark the cache stale; a rename or delete of the file raises no
            // event.
            m_watcher.NotifyFilter = NotifyFilters.LastWrite;
            m_watcher.Changed += new FileSystemEventHandler(OnWorkingFoldersChanged);
            // Events arrive on a thread-pool thread, which is why OnWorkingFoldersChanged takes
            // the same lock as the readers.
            m_watcher.EnableRaisingEvents = true;
        }

        #region interface

        //this returns the absolute path, the intersection of explicit working folders and
        //indirect working folders. It also expand environment variables.
        public FolderPathAbsolute GetWorkingFolder(string vaultFolder)
        {
            return GetWorkingFolder_(vaultFolder, true/*expand environment variables*/, true/*return null for cloaked files*/); ;
        }

        public FolderPathAbsolute GetWorkingFolder_Internal(string vaultFolder)
        {
            return GetWorkingFolder_(vaultFolder, true/*expand environment variables*/, false/*don't return null for cloaked files*/); ;
        }
        //returns nullForCloakedDirectParent -> whether the calling function should return null for
        //cloaked direct parent dir.
        private FolderPathAbsolute GetWorkingFolder_(string vaultFolder, bool returnNullForCloakedDirectParent)
        {
            return GetWorkingFolder_(vaultFolder, true, returnNullForCloakedDirectParent); ;
        }

        public FolderPathAbsolute GetWorkingFolder(string vaultFolder, bool expandSysVariables)
        {
            return GetWorkingFolder_(vaultFolder, expandSysVariables, true); 
        }
        public FolderPathAbsolute GetWorkingFolder_Internal(string vaultFolder, bool expandSysVariables)
        {
            return GetWorkingFolder_(vaultFolder, expandSysVariables, false);
        }
        
        //Both the full version that returns the absolute version 
        //of the working folder, and another that returns only
        //what is in the XML file.
        //returnNullForCloakedDirectParent -> whether the calling function should return null for
        //cloaked direct parent dir.
        private FolderPathAbsolute GetWorkingFolder_(string vaultFolder, bool expandSysVariables, bool returnNullForCloakedDirectParent)
        {
            string workingDir = string.Empty; 
            lock (m_workingFolders)
            {
                //if the vaultFolder is not under the ROOT folder and is requested to return null for direct parent, 
                //simply return null.
                if (returnNullForCloakedDirectParent)
                {
                    // Cloaked or non-vault paths do not begin with "$", so public callers get null
                    // instead of a default folder.
                    if (!vaultFolder.StartsWith(ROOT_DIR))
                    {
                        return null;
                    }
                }

                // Must run inside the lock so a reload cannot clear the dictionary under a
                // concurrent lookup.
                LoadWhenStale();

                //trim any path separators from the end
                vaultFolder = vaultFolder.TrimEnd(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

                //see if we already have WF for folder
                string forwardPath = vaultFolder;
                // Walks up one "/" segment at a time until an explicit mapping is found, e.g.
                // "$/A/B/C" tries "$/A/B/C", "$/A/B", "$/A", then "$".
                while (!m_workingFolders.TryGetValue(forwardPath, out workingDir) 
                    && forwardPath.Contains(Path.AltDirectorySeparatorChar))
                {
                    forwardPath = forwardPath.Substring(0, forwardPath.LastIndexOf(Path.AltDirectorySeparatorChar));
                }

                // An ancestor matched: its working folder plus the unmatched tail, e.g. "$" mapped
                // to "C:\W" and "$/A/B" gives "C:\W\A\B".
                if (workingDir != null && !forwardPath.Equals(vaultFolder))
                {
                    //we need to get extra path components relative vaultFolder and apply it to the relative
                    //matched folder.
                    string extraPath = vaultFolder.Substring(forwardPath.Length + 1);
                    //translate extraPath to use dir separators and append it to the folder found
                    extraPath = extraPath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                    // The trailing separator keeps Path.Combine from treating a drive-only value
                    // like "C:" as drive-relative.
                    workingDir = Path.Combine(workingDir + Path.DirectorySeparatorChar, extraPath);
                }
                else if (workingDir == null)
                {
                    //couldn't find this or childs. Use vault root.
                    workingDir = getDefaultRootMapping();
                    // "$" alone (length 1) maps straight to the default root; longer paths keep
                    // everything after the first "/".
                    if (vaultFolder.Length > 1)
                    {
                        //make it relative to the vaultRoot
                        int j = vaultFolder.IndexOf(Path.AltDirectorySeparatorChar);
                        string rest = vaultFolder.Substring(j + 1);
                        rest = rest.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                        workingDir = Path.Combine(workingDir, rest);
                    }
                }

                // Stored values may hold "%VAR%" tokens; the caller can ask for the raw form to
                // show or edit.
                if (expandSysVariables && workingDir!=null)
                {
                    workingDir = expandSystemVariables(workingDir);
                }
            }

            // Working folders are always returned with one trailing separator.
            return new FolderPathAbsolute(workingDir + Path.DirectorySeparatorChar);

        }

        public FolderPathAbsolute GetWorkingFolder(FileIteration file)
        {
            return GetWorkingFolder_(file, true);
        }

        public FolderPathAbsolute GetWorkingFolder_Internal(FileIteration file)
        {
            return GetWorkingFolder_(file, false);
        }
        public FolderPathAbsolute GetWorkingFolder_(FileIteration file, bool returnNullForCloakedDirectParent)
        {
            List<FileIteration> files = new List<FileIteration>();
            files.Add(file);
            // Parent must be loaded before file.Parent is read below.
            m_conn.FileManager.LoadParentFolders(files);
            return GetWorkingFolder_(file.Parent.FullName, returnNullForCloakedDirectParent);
        }

        public FilePathAbsolute GetPathOfFileInWorkingFolder_Internal(FileIteration file)
        {
            return GetPathOfFileInWorkingFolder_(file, false);
        }
        public FilePathAbsolute GetPathOfFileInWorkingFolder(FileIteration file)
        {
            return GetPathOfFileInWorkingFolder_(file, true);           
        }
        private FilePathAbsolute GetPathOfFileInWorkingFolder_(FileIteration file, bool returnNullForCloakedDirectParent)
        {
            // A cloaked file never gets a local path, whatever the caller asked for its parent.
            if (file.IsCloaked)
            {
                return null;
            }

            List<FileIteration> files = new List<FileIteration>();
            files.Add(file);
            m_conn.FileManager.LoadParentFolders(files);
            FolderPathAbsolute folderPath = GetWorkingFolder_(file.Parent.FullName, returnNullForCloakedDirectParent);
            if(folderPath == null)
            {
                return null;
            }

            return new FilePathAbsolute(Path.Combine(folderPath.FullPath, file.EntityName));
        }
        public Dictionary<string, FolderPathAbsolute> GetAllWorkingFolders(bool expandEnvVariables)
        {
            Dictionary<string, FolderPathAbsolute> pairs;
            lock (m_workingFolders)
            {
                // The mapped values are expanded here, but the "$" default added below is not.
                LoadWhenStale();
                //runs expansion inside of locked code as a minor optimization
                pairs = new Dictionary<string, FolderPathAbsolute>(m_workingFolders.ToDictionary(pair => pair.Key, pair => new FolderPathAbsolute(expandEnvVariables ? expandSystemVariables(pair.Value) : pair.Value), StringComparer.OrdinalIgnoreCase));

                //add in root folder
                if (!pairs.ContainsKey(ROOT_DIR))
                {
                    // The root is always present in the result even with no explicit mapping, so
                    // callers can resolve any path.
                    pairs.Add(ROOT_DIR, new FolderPathAbsolute(getDefaultRootMapping()));
                }
            }
            return pairs;
        }
        public void SetWorkingFolder(string vaultFolder, FolderPathAbsolute workingFolder)
        {
            lock (m_workingFolders)
            {
                LoadWhenStale();

                //the separators must be trimmed for Dictionary Add and TryGetValue to work.
                vaultFolder = vaultFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                // Both sides are stored without trailing separators so lookups in
                // GetWorkingFolder_ match.
                workingFolder = new FolderPathAbsolute(workingFolder.FullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));

                if (m_workingFolders.ContainsKey(vaultFolder))
                {
                    //replace it - there's no replace method
                    m_workingFolders.Remove(vaultFolder);
                }
                m_workingFolders.Add(vaultFolder, workingFolder.FullPath);

                // Save does nothing if the file changed since the last load, so this edit stays in
                // memory only until the next reload drops it.
                Save();
            }
        }

        public void ClearWorkingFolder(string vaultFolder)
        {
            lock (m_workingFolders)
            {
                LoadWhenStale();
                // Only "/" is trimmed here, unlike SetWorkingFolder; a key ending in "\" will not
                // match.
                vaultFolder = vaultFolder.TrimEnd(Path.AltDirectorySeparatorChar);
                m_workingFolders.Remove(vaultFolder);
                Save();
            }
        }

        public void ClearAllWorkingFolders()
        {
            lock (m_workingFolders)
            {
                // Reload first so the cache is current and Save does not skip the write.
                LoadWhenStale();
                m_workingFolders.Clear();
                Save();
            }
        }

        private string getDefaultRootMapping()
        {
            // Default root is "Vault" under the user's Documents folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Vault");
        }

        #endregion

        #region serialization
        private void OnWorkingFoldersChanged(object sender, FileSystemEventArgs e)
        {
            lock (m_workingFolders)
            {
                // Only flags the change; the actual reload waits for the next locked call.
                m_stale = true;
            }
        }

        //should check or be guarded by m_workingFolders.
        private void LoadWhenStale()
        {
            if (!m_stale)
            {
                return;
            }

            string fullPath = LocalFileLocation.GetVaultCommonConnectionPath(m_conn, true,
                CommonPreferenceVersionRequirements.VersionIndependent, true).FullPath;

            string dirPath = Path.Combine(fullPath, "Objects");
            string filePath = Path.Combine(dirPath, FILE_NAME);

            // Other code locks on this dictionary instance, so it is cleared in place rather than
            // replaced.
            m_workingFolders.Clear(); //must remove the contents instead of rebind

            //check if a file exists. if so, restore from XML. otherwise, files will be empty.
            try
            {
                FileInfo info = new FileInfo(filePath);
                if (info.Exists)
                {
                    //create a read stream on the file
                    using (FileStream oMemStream = new FileStream(filePath, FileMode.Open))
                    {
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(WorkingFoldersSerializer));
                        //read it in and create a node
                        WorkingFoldersSerializer sericCont = serializer.Deserialize(oMemStream) as WorkingFoldersSerializer;
                        // A duplicate VirtualPath in the file keeps its last entry; a read or
                        // parse failure lands in the catch below with m_stale still true, so the
                        // next call retries.
                        oMemStream.Close();

                        if (sericCont != null)
                        {
                            foreach (WorkingFoldersSerializer.WorkingFolder wf in sericCont.Folders)
                            {
                                m_workingFolders[wf.VirtualPath] = wf.PhysicalPath;
                            }
                        }
                    }
                }
                // Reached only when reading succeeded or no file exists; a missing file yields an
                // empty mapping.
                m_stale = false;
            }
            catch
            {
                //ignore
            }
        }

        private void Save()
        {
            //don't overwrite the file with data that wasn't loaded from its latest version.
            if (m_stale)
            {
                //most likely a simultaneous write access.
                return;
            }

            // Our own write must not raise Changed, or the next call would reload what it just
            // saved.
            m_watcher.EnableRaisingEvents = false;

            string fullPath = LocalFileLocation.GetVaultCommonConnectionPath(m_conn, true,
                CommonPreferenceVersionRequirements.VersionIndependent, true).FullPath;

            //fullpath is already dir, just needs the name

            string filePath = Path.Combine(fullPath, "Objects", FILE_NAME);

            //create an xml structure from the working folders
            WorkingFoldersSerializer serialContent = new WorkingFoldersSerializer();
            if (m_workingFolders != null)
            {
                foreach (var kvp in m_workingFolders)
                {
                    WorkingFoldersSerializer.WorkingFolder wfNode = new WorkingFoldersSerializer.WorkingFolder(kvp.Key, kvp.Value);
                    serialContent.Folders.Add(wfNode);
                }
            }

            try
            {
                //serialize to file.
                using (System.Xml.XmlWriter wr = System.Xml.XmlWriter.Create(filePath, new System.Xml.XmlWriterSettings()))
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(WorkingFoldersSerializer));
                    serializer.Serialize(wr, serialContent);
                }
            }
            catch
            {
                //Ignore failures to save and serialize.
            }

            // Re-enabled even when writing failed, so later external edits are still seen.
            m_watcher.EnableRaisingEvents = true;
        }
        #endregion

        //apply expansion if possible.
        private string expandSystemVariables(string workingFolder)
        {
            //expand any environment variables
            string expandedWorkingFolder = Environment.ExpandEnvironmentVariables(workingFolder);
            //expand "My Documents" to real personal folder path
            if (string.Compare(expandedWorkingFolder, 0, Resource.MyDocuments, 0, Resource.MyDocuments.Length, true, System.Globalization.CultureInfo.InstalledUICulture)
                == 0)
            {
                expandedWorkingFolder = expandedWorkingFolder.Replace(Resource.MyDocuments, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }

            return expandedWorkingFolder;
        }



        public void Dispose()
        {
            m_watcher.Dispose();
        }
    }
}
