/*
 * An immutable identifier for a catalog resource, built from protocol, host, catalog path and
 * local file-system path. FullPath joins all four into one string, and equality, hashing and
 * ToString all derive from it while ignoring case.
 */
using System;
using System.IO;

namespace Autodesk.Map.Catalog.Resource
{
    public class ResourceURI
    {
        public ResourceURI(String protocol, String host, String path, String localPath)
        {
            _protocol = protocol;
            _host = host;
            _path = path;
            _localPath = localPath;
        }

        private String _protocol;

        private String _host;

        private String _path;

        private String _localPath;

        public String Protocol
        {
            get
            {
                return _protocol;
            }
        }

        public String Host
        {
            get
            {
                return _host;
            }
        }

        public String Path
        {
            get
            {
                return _path;
            }
        }

        public String LocalPath
        {
            get
            {
                return _localPath;
            }
        }

        public String FullPath
        {
            get
            {
                return _protocol + "://" + _host + "/" + _path + ":" + _localPath;
            }
        }

        /// <summary>
        /// Two URIs are equal when their FullPath strings match ignoring case. A plain string also
        /// counts as equal when it matches FullPath ignoring case, and anything else, including
        /// null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ResourceURI)
            {
                ResourceURI uri = ((ResourceURI)(obj));
                return String.Compare(uri.FullPath, FullPath, StringComparison.OrdinalIgnoreCase) == 0;
            }
            else if (obj is String)
            {
                return String.Compare(obj.ToString(), this.FullPath, StringComparison.OrdinalIgnoreCase) == 0;
            }

            return false;
        }

        /// <summary>
        /// The hash is case-insensitive, matching Equals, so two URIs that differ only in case are
        /// equal and hash the same in dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FullPath);
        }

        public override string ToString()
        {
            return FullPath;
        }
    }
}
