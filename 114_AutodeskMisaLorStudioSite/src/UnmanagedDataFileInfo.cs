using System;

using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{

    /// <summary>
    /// Represents information related to a single unmanaged data file (eg file resource data item).
    /// </summary>
    public class UnmanagedDataFileInfo : UnmanagedDataIdentifier
    {
        protected internal UnmanagedDataFileInfo(SiteConnection connection, String fullPath)
            : base( connection, fullPath )
        {
        }

        /// <summary>
        /// Indicates whether the file exists at the location of the fullName parameter.
        /// </summary>
        public bool Exists
        {
            // Lists the whole parent folder on each call. Any error while listing is swallowed and
            // reported as not found.
            get
            {
                if (!Folder.Exists)
                {
                    return false;
                }

                bool found=false;

                try
                {
                    foreach( UnmanagedDataFileInfo udf in Folder.GetFiles() )
                    {
                        // Matches on the client-path string form, not on object identity.
                        if ( udf.ToString()==ToString() )
                        {
                            found=true;
                            break;
                        }
                    }
                }
                catch( Exception )
                {
                }

                return found;
            }
        }

        /// <summary>
        /// Gets the name of the data file.
        /// </summary>
        public string Name
        {
            get
            {
                return UnmanagedDataPath.GetBaseName(FullName);
            }
        }

        /// <summary>
        /// Gets the folder containing the file.
        /// </summary>
        public UnmanagedDataFolderInfo Folder
        {
            get
            {
                // A new folder object is built on every access; nothing is cached.
                return new UnmanagedDataFolderInfo(this.SiteConnection, this.FolderName);
            }
        }

        /// <summary>
        /// Gets the name of the folder containing the file.
        /// </summary>
        public string FolderName
        {
            get
            {
                return UnmanagedDataPath.GetFolderPath(FullName);
            }
        }

        /// <summary>
        /// Returns the unmanaged data identifier stiring related to the file. 
        /// </summary>
        /// <returns>
        /// A string containing the unmanaged data identifer.
        /// </returns>
        public override string ToString()
        {
            return ClientPath;
        }

        /// <summary>
        /// Gets the creation time of the file.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                // Each date or size read fetches the folder listing again. Throws
                // NullReferenceException if the file is not in the listing.
                return this.GetUnmanagedDataListUnmanagedDataFile().CreatedDate;
            }
        }

        /// <summary>
        /// Gets the last modified time of the file.
        /// </summary>
        public DateTime ModifiedTime
        {
            get
            {
                return this.GetUnmanagedDataListUnmanagedDataFile().ModifiedDate;
            }
        }

        /// <summary>
        /// Gets the size of the file.
        /// </summary>
        public ulong Size
        {
            get
            {
                // Size arrives as text; a value that is not a non-negative integer throws.
                return ulong.Parse(this.GetUnmanagedDataListUnmanagedDataFile().Size);
            }
        }

        private UnmanagedDataListUnmanagedDataFile GetUnmanagedDataListUnmanagedDataFile()
        {
            UnmanagedDataListUnmanagedDataFile udldf = null;
            foreach (object o in this.Folder.GetUnmanagedDataList().Items)
            {
                UnmanagedDataListUnmanagedDataFile list =
                    o as UnmanagedDataListUnmanagedDataFile;
                if (list != null)
                {
                    // The listing is keyed by the agent path form, unlike Exists, which compares
                    // ToString values.
                    if (list.UnmanagedDataId == this.AgentPath)
                    {
                        udldf = list;
                        break;
                    }
                }
            }
            // Null when no entry matches; callers above dereference it directly.
            return udldf;
        }
    }
}
