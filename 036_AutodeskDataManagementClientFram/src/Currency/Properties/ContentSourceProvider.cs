/*
 * Describes a content source provider: an id, system and display names, the file extensions it
 * reads and writes, its mapping direction, reader and writer assembly names, and whether it is
 * registered. The read and write sources are copied into lists on construction. The read list
 * drives both the IsAllProvider test and the file-filter text that ToString returns. Equality,
 * hashing and sort order all use the display name alone.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    public sealed class ContentSourceProvider : IComparable
    {
        #region Private variables
        private long m_id;
        private string m_sysName;
        private string m_displayName;
        private List<string> m_readSources;
        private List<string> m_writeSources;
        private SupportedMappingDirection m_mapDir;

        #endregion

        #region Constructor
        public ContentSourceProvider(long id, string sysName, string displayName, string[] readSrcArray, string[] writeSrcArray, SupportedMappingDirection mapDir, string readAssembly, string writeAssembly, bool isRegistered)
        {
            this.m_id = id;
            this.m_sysName = sysName;
            this.m_displayName = displayName;
            this.m_mapDir = mapDir;

            // A null array becomes an empty list, so ReadSources and WriteSources are never null
            // after this constructor and callers can count or enumerate them directly.
            if (readSrcArray == null)
            {
                this.m_readSources = new List<string>();
            }
            else
            {
                // The list is built from the array's elements, so later changes to the caller's
                // array do not reach this provider.
                this.m_readSources = new List<string>(readSrcArray);
            }

            if (writeSrcArray == null)
            {
                this.m_writeSources = new List<string>();
            }
            else
            {
                this.m_writeSources = new List<string>(writeSrcArray);
            }

            this.ReadAssembly = readAssembly;
            this.WriteAssembly = writeAssembly;
            this.IsRegistered = isRegistered;
        }

        public ContentSourceProvider(ContentSourceProvider src)
        {
            this.m_id = src.m_id;
            this.m_displayName = src.DisplayName;
            this.m_mapDir = src.m_mapDir;
            this.m_sysName = src.SystemName;

            // New lists are made here as well, so adding to or removing from the copy's sources
            // leaves the original's lists untouched.
            this.m_readSources = new List<string>(src.ReadSources);
            this.m_writeSources = new List<string>(src.WriteSources);
            this.IsRegistered = src.IsRegistered;
        }
        #endregion

        #region Public Variables
        public long Id
        {
            get
            {
                return m_id;
            }
        }

        public string SystemName
        {
            get { return m_sysName; }
        }

        public string DisplayName
        {
            get { return m_displayName; }
        }

        public bool IsAllProvider
        {
            get
            {
                // True only when the single read source is exactly ".*"; a list of [".*", "ipt"]
                // or an empty list gives false.
                return (this.ReadSources.Count == 1 && this.ReadSources[0] == ".*");
            }
        }

        public List<string> ReadSources
        {
            get
            {
                return m_readSources;
            }
        }

        public List<string> WriteSources
        {
            get
            {
                return m_writeSources;
            }
        }

        public bool SupportsWrite
        {
            get
            {
                return (m_mapDir == SupportedMappingDirection.ReadWrite || m_mapDir == SupportedMappingDirection.WriteToContentSource);
            }
        }

        public string ReadAssembly { get; private set; }

        public string WriteAssembly { get; private set; }

        public bool IsRegistered { get; private set; }
        #endregion

        #region Object & Equals method overrides
        public override string ToString()
        {
            return GetStandardFileFilterDisplayString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || this == null)
            {
                return false;
            }

            if (!(obj is ContentSourceProvider))
            {
                return false;
            }

            // Display names are compared case-sensitively and ordinally, so "Inventor" and
            // "inventor" are different providers; ids and sources are not compared.
            return ((ContentSourceProvider)obj).DisplayName.Equals(this.DisplayName);
        }

        public override int GetHashCode()
        {
            return m_displayName.GetHashCode();
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            ContentSourceProvider other = obj as ContentSourceProvider;
            if (other == null) {
                return 1;
            }

            // A null or non-provider argument sorts before this instance (the method returns 1);
            // otherwise the order follows the culture-sensitive comparison of display names.
            return this.m_displayName.CompareTo(other.DisplayName);
        }

        #endregion

        internal string GetStandardFileFilterDisplayString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(this.DisplayName);

            if (this.ReadSources.Count > 0)
                builder.Append(" (");

            foreach (string readSource in this.ReadSources)
            {
                builder.Append("*" + readSource + ";");
            }

            // Swaps the trailing ';' for ')', so display name "Inventor" with sources "ipt" and
            // "iam" becomes "Inventor (*ipt;*iam)". With no sources, only the name is returned.
            if (this.ReadSources.Count > 0)
                builder.Replace(';', ')', builder.Length - 1, 1);

            return builder.ToString();
        }
    }
}
