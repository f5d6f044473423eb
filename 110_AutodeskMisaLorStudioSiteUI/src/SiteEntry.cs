using System;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// A recently used site: its address and the user who last signed in there. ToString gives
    /// the stored form "site|user", which the constructor reads back; a plain address has no user.
    /// </summary>
    public class SiteEntry
    {
        private const char Separator = '|';

        private string siteURI;
        private string userName;

        public SiteEntry(string encoded)
        {
            encoded = encoded ?? string.Empty;
            int index = encoded.LastIndexOf(Separator);
            if (index < 0)
            {
                this.siteURI = encoded;
                this.userName = string.Empty;
            }
            else
            {
                this.siteURI = encoded.Substring(0, index);
                this.userName = encoded.Substring(index + 1);
            }
        }

        public SiteEntry(string siteURI, string userName)
        {
            this.siteURI = siteURI ?? string.Empty;
            this.userName = userName;
        }

        public string SiteURI
        {
            get { return this.siteURI; }
            set { this.siteURI = value; }
        }

        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Entries are the same site when their addresses match, whatever the user.
        /// </summary>
        public override bool Equals(object obj)
        {
            SiteEntry other = obj as SiteEntry;
            return other != null && string.Equals(this.siteURI, other.siteURI, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.siteURI);
        }

        public override string ToString()
        {
            if (this.siteURI.Length == 0)
            {
                return string.Empty;
            }
            return this.siteURI + Separator + this.userName;
        }
    }
}
