/*
 * A mutable IRepresentationFormat whose six properties can be set freely or copied from any other
 * format. Equals compares all six: the strings ignoring case under the invariant culture, and
 * LevelOfDetail as an enum value.
 */
using System;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
	/// <summary>
    /// Concrete representation Format Class
    /// </summary>
    public class RepresentationFormat : IRepresentationFormat, IEquatable<RepresentationFormat>
	{
        public RepresentationFormat()
        {
        }

        /// <summary>
        /// Copies the values only, with no link back to the source. A null otherFormat throws
        /// NullReferenceException.
        /// </summary>
        public RepresentationFormat(IRepresentationFormat otherFormat)
        {
            Name = otherFormat.Name;
            FileType = otherFormat.FileType;
            Version = otherFormat.Version;
            LevelOfDetail = otherFormat.LevelOfDetail;
            Type = otherFormat.Type;
            SubType = otherFormat.SubType;
        }
        public string Name { get; set; }

        public string FileType { get; set; }

        public string Type { get; set; }
        public string SubType { get; set; }

        public string Version { get; set; }

        public LevelOfDetail LevelOfDetail { get; set; }

        /// <summary>
        /// Only this typed overload exists; Object.Equals, GetHashCode and == keep their
        /// reference-based defaults. Hashed collections and == therefore compare identity, not
        /// these fields.
        /// </summary>
        public bool Equals(RepresentationFormat other)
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

        /// <summary>
        /// "stp" equals "STP", and null equals null, but null does not equal "". For example,
        /// SubType null against SubType "" makes two formats unequal.
        /// </summary>
        private bool EqualStrings(string one, string two)
        {
            return String.Equals(one, two, StringComparison.InvariantCultureIgnoreCase);
        }
	}
}
