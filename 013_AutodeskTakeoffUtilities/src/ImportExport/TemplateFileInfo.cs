namespace Autodesk.Takeoff.Utilities.ImportExport
{
	using System;
	using System.IO;

    /// <summary>
    /// 
    /// </summary>
	public class TemplateFileInfo
	{
        private string mId = String.Empty;
        /// <summary>
        /// 
        /// </summary>
        public string Id
        {
            get { return this.mId; }
            private set { this.mId = value; }
        }

        private string mPath = String.Empty;
        /// <summary>
        /// 
        /// </summary>
        public string Path
        {
            get { return this.mPath; }
            set { this.mPath = value; }
        }

        private int mTimeStamp;
        /// <summary>
        /// 
        /// </summary>
        public int TimeStamp
        {
            get { return this.mTimeStamp; }
            set { this.mTimeStamp = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="path"></param>
		public TemplateFileInfo(string path)
		{
			// Reads the file's last write time when the object is built. A missing file does not
			// throw here; LastWriteTime then reports the placeholder time that FileInfo uses for
			// files that do not exist.
			FileInfo fi = new FileInfo(path);
			DateTime t = fi.LastWriteTime;
			this.mPath = path;
			// The stamp is whole seconds from the local-time epoch, so sub-second changes between
			// two writes look the same.
			this.mTimeStamp = TimeConversion.ConvertDateTime2Int(t);
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="id"></param>
        /// <param name="path"></param>
        /// <param name="timeStamp"></param>
        public TemplateFileInfo(string id, string path, int timeStamp)
        {
            this.mId = id;
            this.mPath = path;
            this.mTimeStamp = timeStamp;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        public override bool Equals(Object destination)
        {
            if (destination != null)
            {
                TemplateFileInfo dest = destination as TemplateFileInfo;
                if (dest != null)
                {
                    return (0 == String.Compare(this.mPath, dest.Path, true));
                }
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash follows the path, compared the same way as in Equals, so equal objects hash alike.
            return this.mPath == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.mPath);
        }
	}
}
