/*
 * Has the same six format properties and copy constructor as RepresentationFormat, adds a compact
 * Identity string, and uses a looser string equality. In that equality, null and empty count as
 * the same.
 */
using System;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    public class StorageRepresentationFormat : IRepresentationFormat, IEquatable<StorageRepresentationFormat>
    {
        public StorageRepresentationFormat()
        {
        }

        /// <summary>
        /// Copies the values only. A null otherFormat throws NullReferenceException.
        /// </summary>
        public StorageRepresentationFormat(IRepresentationFormat otherFormat)
        {
            Name         = otherFormat.Name;
            FileType     = otherFormat.FileType;
            Version      = otherFormat.Version;
            LevelOfDetail = otherFormat.LevelOfDetail;
            Type         = otherFormat.Type;
            SubType      = otherFormat.SubType;
        }

        public string Name { get; set; }

        public string FileType { get; set; }

        public string Type { get; set; }
        public string SubType { get; set; }

        public string Version { get; set; }

        public LevelOfDetail LevelOfDetail { get; set; }

        /// <summary>
        /// Joins Version, Type and the LevelOfDetail name with no separator; nulls become empty.
        /// Version "2", Type "Inventor" and Full give "2InventorFull". Name, FileType and SubType
        /// play no part, so formats differing only there share an Identity.
        /// </summary>
        public string Identity { get { return $"{Version}{Type}{LevelOfDetail}"; } }

        public bool Equals(StorageRepresentationFormat other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return EqualStrings(Name, other.Name)
                   && EqualStrings(FileType, other.FileType)
                   && EqualStrings(Type, other.Type)
                   && EqualStrings(SubType, other.SubType)
                   && EqualStrings(Version, other.Version)
                   && LevelOfDetail == other.LevelOfDetail;
        }

        private bool EqualStrings(string one, string two)
        {
            // Unlike RepresentationFormat, a null on one side and "" on the other count as equal
            // here, so SubType null matches SubType "". All other pairs compare ignoring case
            // under the invariant culture.
            if (String.IsNullOrEmpty(one) && String.IsNullOrEmpty(two)) return true;
            return String.Equals(one, two, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
