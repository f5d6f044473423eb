/*
 * Identifies a metadata entry by a relative path plus an optional standard. Equality and hashing
 * both go through ToString, so keys with the same path/standard text match in a Dictionary even
 * when they are different instances.
 */
using System;

namespace Autodesk.Map.Catalog.Resource
{
    public class MetadataKey
    {
        string _relativePath;
        string _standard;

        public MetadataKey(string relativePath)
        {
            _relativePath = relativePath;
            _standard = string.Empty;
        }

        public MetadataKey(string relativePath, string standard)
        {
            _relativePath = relativePath;
            _standard = standard;
        }

        public string RelativePath
        {
            get
            {
                // Every single quote is stripped and the stripped path is stored back, so later
                // reads and ToString see it too; "a'b" becomes "ab".
                if (_relativePath.Contains("'"))
                {
                    _relativePath = _relativePath.Replace("'", string.Empty);
                }

                return _relativePath;
            }
            set { _relativePath = value; }
        }

        public string Standard
        {
            get { return _standard; }
            set { _standard = value; }
        }

        public override string ToString()
        {
            // Path "maps/a" with standard "ISO" gives "maps/a/ISO"; an empty standard gives just
            // "maps/a".
            if (!this.Standard.Equals(string.Empty)) 
              return this.RelativePath + "/" + this.Standard;
            else
                return this.RelativePath;
        }

        /// <summary>
        /// Any object whose ToString text equals this key's text counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj.ToString().Equals(ToString());
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

    }// class MetadataKey

}
