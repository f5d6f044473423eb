using System;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Feature
{
	/// <summary>
	/// Defines the contents of a FeatureSourceInfo's DataFiles folder.
    /// 
    /// This contains the following three types of data files:
	///   - data files that are (potentially) referred to by the FeatureSourceInfo's XML
    ///     , e.g. SHP, DB and LDF files.
	///   - data files that are not referred to by the FeatureSourceInfo (e.g. PRJ files)
	///   - data files that are generally required for the feature source to operate (e.g. mdf and log files)
    /// 
	/// This class maintains information based on these three types of data files 
	/// Locally the data files are cached in the session directory, until a save command is issued.
	/// When a save command is issued, changes are sent to the server and all changes are marked as
	/// saved.
	/// </summary>
	public class DataFilesBuffer
	{
		private ArrayList items;
		
		///<summary>
		///Initializes a new instance of the <see cref="Autodesk.MisaLor.Studio.Feature.DataFilesBuffer">DataFilesBuffer</see>.
		///</summary>
		public DataFilesBuffer()
		{
			items = new ArrayList();
		}
	
		///<summary>Returns a new <see cref="DataFilesBuffer">DataFilesBuffer</see> containing the data files 
		///of the passed in <see cref="Autodesk.MisaLor.Studio.Site.FeatureSourceInfo">FeatureSourceInfo</see>.
		///</summary>
		public static DataFilesBuffer Open(FeatureSourceInfo existingFeatureSource)
		{        
			// Every item starts as a server file with no local cache, so a freshly opened buffer
			// uploads nothing until Set supplies content.
			DataFilesBuffer result = new DataFilesBuffer();
            var files = existingFeatureSource.EnumerateDataFiles();
            foreach (string filename in files)
			{
				result.items.Add(new DataFilesBufferItem(filename));
            }
            return result;
		}
        /// <summary>
        /// Reconciles the destination with the buffer. When copyFrom is given, its file list is the
        /// baseline, so files left out of the buffer are not carried over to the destination.
        /// Otherwise the destination's own list is used. A destination that does not exist yet has
        /// no baseline, and nothing is removed.
        /// </summary>
        public void SaveChanges(FeatureSourceInfo destination, FeatureSourceInfo copyFrom)
        {
            string[] sourceFilenames;
            if (copyFrom != null)
            {
                sourceFilenames = copyFrom.EnumerateDataFiles();
            }
            else
            {
                if (destination.Exists == true)
                {
                    sourceFilenames = destination.EnumerateDataFiles();
                }
                else
                {
                    sourceFilenames = null;
                }
            }
			
			// Delete data files that are not in the buffer:
			if (sourceFilenames != null)
				foreach (string filename in sourceFilenames)
				{
					// Names are compared case-sensitively, so a file whose name differs from a
					// buffer entry only by case is removed.
					if (!Contains(filename))
						destination.RemoveData(filename);
				}
			
			// Save changes stored in the buffer
			for (int i=0; i<Count; ++i)
			{
                DataFilesBufferItem item = this[i];
                // Only items holding a local cache are uploaded. Items that exist solely on the
                // server are left as they are.
                if (item.ReplacesExisting || item.NewEntry)
                {
                    FileInfo newData = new FileInfo(item.LocalCache.FullName);
                    Stream stream = newData.OpenRead();
                    destination.AddDataAsFile(item.Name, stream);
                    stream.Close();
                    // For non-session destinations the cache is cleared, so the item stops
                    // counting as new or replacing. A session destination keeps the cache, so a
                    // later save to another resource uploads the file again.
                    if (!ResourcePath.IsSessionResource(destination.ToString()))
                        item.LocalCache = null;
                }
            }
			
			// SaveEventArgs lets listeners tell a completed save apart from an edit, which is
			// raised with EventArgs.Empty.
			RaiseContentChanged(new SaveEventArgs());
        }

        /// <summary>
        /// Merges by name. For a name already present, only the LocalCache is copied and the stored
        /// item keeps its ExistsOnServer flag, so a new file under an existing name becomes a
        /// replacement. Unknown names are appended as the given item instances. ContentChanged
        /// fires once for the whole array.
        /// </summary>
        public void Set(DataFilesBufferItem[] items)
        {
            foreach (DataFilesBufferItem item in items)
            {
                if (Contains(item.Name))
                {
                    int index = IndexOf(item.Name);
                    ((DataFilesBufferItem)this.items[index]).LocalCache = item.LocalCache;
                }
                else
                {
                    this.items.Add(item);
                }
            }
			
			RaiseContentChanged(EventArgs.Empty);
		}
		
        /// <summary>
        /// Removes the data files with the given names from the buffer.
        /// </summary>
        /// <param name="names">The names of the files to remove.</param>
        /// 
        public void Remove(string[] names)
        {            
			// Names are processed in order. If a null or unknown name throws partway through, the
			// earlier names stay removed and ContentChanged is not raised.
			foreach (string name in names)
            {
                if (name == null)
                {
                    throw new ArgumentNullException();
                }
                else if (Contains(name) == false)
                {
                    throw new FileNotFoundException();
                }
                else
                {    
                    items.RemoveAt(IndexOf(name));
                }
        	}
			
			RaiseContentChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Gets the number of data files represented by this instance of the 
		/// <see cref="Autodesk.MisaLor.Studio.Feature.DataFilesBuffer">DataFilesBuffer</see> class.
		/// </summary>
		public int Count
		{
			get { return items.Count; }
		}
		
		/// <summary>
		/// Returns a regular DataFilesBufferItem based on a name <see cref="IndexOf">IndexOf</see>.
		/// </summary>
		public DataFilesBufferItem this[string name]
		{
			get
			{
				// A missing name yields null here, whereas the int indexer throws for an
				// out-of-range index.
				int i = IndexOf(name);
				if (i < 0)
					return null;
				else
					return (DataFilesBufferItem)items[i];
			}
		}
		
		/// <summary>
		/// Returns a regular DataFilesBufferItem.
		/// </summary>
		public DataFilesBufferItem this[int index]
		{
			get { return (DataFilesBufferItem)items[index]; }
		}

        /// <summary>
        /// Determines whether the DataFilesBuffer contains a specific element.
        /// </summary>
        /// <param name="name">The name of the element to seek</param>
        /// <returns>true if the element was found</returns>
        /// 
        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }
        
		/// <summary>
        /// Returns the index of specific element.
        /// </summary>
        /// <param name="name">The name of the element to seek</param>
        /// <returns>the index of the element, or -1 of it wasn't found</returns>
        /// 
        public int IndexOf(string name)
        {
            // Comparison is ordinal and case-sensitive, and the first match wins.
            foreach (DataFilesBufferItem item in items)
            {
                if (item.Name == name)
                {
                    return items.IndexOf(item);
                }
            }
            return -1;
        }
        
		/// <summary>
		/// Determines whether the DataFilesBuffer contains a specific element.
		/// </summary>
		/// <param name="item">The DataFilesBufferItem to seek.</param>
		/// <returns>true if the element was found</returns>
        /// 
        public bool Contains(DataFilesBufferItem item)
        {
            return IndexOf(item) >= 0;
        }
		
		/// <summary>
		/// Returns the index of a specific element.
		/// </summary>
		/// <param name="sought">The element to seek</param>
		/// <returns>the index of the element, or -1 of it wasn't found</returns>
        /// 
        public int IndexOf(DataFilesBufferItem sought)
        {
            // Matches by reference, since DataFilesBufferItem does not override Equals.
            return items.IndexOf(sought);
        }
    
        private void RaiseContentChanged(EventArgs args)
        {
            // With no subscribers, raising is a no-op.
            if (ContentChanged != null)
                ContentChanged(this, args);
        }

        public delegate void DataFilesBufferChanged(object sender, System.EventArgs args);
        public event DataFilesBufferChanged ContentChanged;
        public class SaveEventArgs : EventArgs
        {
        }
    }
}
