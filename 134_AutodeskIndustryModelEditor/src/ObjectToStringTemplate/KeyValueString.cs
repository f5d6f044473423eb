/*
 * Serializes as an element with key and value attributes. Ordering looks at the key alone, while
 * equality and the hash code look at both.
 */
using System;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// A key and its text, as the template factory keeps its variables and mappings in its file;
    /// equal by both, sorted by key.
    /// </summary>
    public class KeyValueString : IComparable<KeyValueString>, IComparable
    {
        /// <summary>
        /// XmlSerializer needs this constructor to create the object before it sets the properties.
        /// </summary>
        public KeyValueString()
        {
        }

        public KeyValueString([CanBeNull] string key, [CanBeNull] string value)
        {
            this.Key = key;
            this.Value = value;
        }

        [XmlAttribute("key")]
        public string Key { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }

        public int CompareTo([CanBeNull] KeyValueString other)
        {
            // Any item sorts after null. The ordinal comparison puts "B" before "a".
            return other == null ? 1 : string.Compare(this.Key, other.Key, StringComparison.Ordinal);
        }

        int IComparable.CompareTo(object obj)
        {
            // An object of another type becomes null here and so compares as 1.
            return this.CompareTo(obj as KeyValueString);
        }

        public override bool Equals(object obj)
        {
            return obj is KeyValueString other && this.Key == other.Key && this.Value == other.Value;
        }

        public override int GetHashCode()
        {
            // A null key or value hashes like the empty string, although Equals tells them apart.
            return ((this.Key ?? string.Empty).GetHashCode() * 397) ^ (this.Value ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return this.Key + " = " + this.Value;
        }
    }
}
