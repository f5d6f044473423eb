using System;
using System.IO;
using System.Globalization;

namespace Autodesk.MisaLor.Studio.Feature
{
	/// <summary>
	/// Defines a data file item for a <see cref="DataFilesBuffer">DataFilesBuffer</see>.
    /// 
    /// This can be a:
    /// 
    /// - data file that replaces an existing data file.
    /// - new data file to be added to the resource's existing contents.
    /// - data file that exists on the server, and is cached locally.
    /// 
    /// </summary>
    public class DataFilesBufferItem
    {
		private bool existsOnServer;
        private string name;
        private FileInfo localCache;

        /// <summary>
        /// Represents a file already on the server. It has no cache, so both ReplacesExisting and
        /// NewEntry are false until LocalCache is assigned.
        /// </summary>
        public DataFilesBufferItem(string existingRemoteName)
		{
			existsOnServer = true;
			name = existingRemoteName;
			localCache = null;
		}
		
		/// <summary>
		/// The name is the file name without its directory, e.g. C:\tmp\roads.shp gives
		/// "roads.shp".
		/// </summary>
		public DataFilesBufferItem(FileInfo newLocalSource)
		{
			existsOnServer = false;
			name = newLocalSource.Name;
			localCache = newLocalSource;
		}
        
		public static bool IsValidName(string name)
		{
			return true;
		}
        
		/// <summary>
		/// Gets a value indicating whether this instance of this instance exists
        /// on the server.
		/// </summary>
		public bool ExistsOnServer
		{
            get
			{
				return existsOnServer;
			}
		}
		
        /// <summary>
		/// Gets a value indicating the name of this instance of this class. 
        /// </summary>
        public string Name
		{
            get { return name; }
        }
		
		/// <summary>
		/// Gets or sets the local cache (FileInfo) object that determines the 
        /// local location of the cached contents of this DataFilesBufferItem. 
		/// This file does not 
        /// necessarily exist. 
		/// </summary>
		public FileInfo LocalCache
		{
            get { return localCache; }
			// Assigning null marks the item as having nothing to upload.
			set { localCache = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance of this class acts as 
        /// a replacement for an existing feature source file. 
        /// </summary>
        public bool ReplacesExisting
		{
            // When a cache is set, exactly one of ReplacesExisting and NewEntry is true, chosen by
            // existsOnServer. Without a cache both are false.
            get { return localCache != null && existsOnServer; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance of this class acts as 
        /// a new entry for a resource. 
        /// </summary>
        public bool NewEntry
        {
            get { return localCache != null && existsOnServer == false; }
        }

        /// <summary>
        /// Gets a string containing the file extension.
        /// </summary>
        public string Type
		{
			get { 
				// E.g. "Roads.SHP" gives "shp", and a name without an extension gives "".
				// Invariant lowercasing keeps the result independent of the user's culture.
				return Path.GetExtension(name).Replace(".","").ToLower(CultureInfo.InvariantCulture); 
			}
            
		}

        /// <summary>
        /// Gets a value indicating whether or not this file has modifications 
        /// that need to be saved to the server.
        /// </summary>
        /// 
        public bool HasNewContent
        {
            // Equivalent to ReplacesExisting || NewEntry.
            get { return localCache != null; }
        }
	}
}
