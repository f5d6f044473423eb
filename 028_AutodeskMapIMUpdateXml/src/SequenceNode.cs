/*
 * Represents one sequence in a structure update: a name, which the setter passes through
 * NormalizeToUpper, and an optional start value that XML carries as an invariant-culture string.
 * Both setters go through ReplaceValue, and StartValue and StartValueElement share one backing
 * field. An UpdateVersionNode parent owns the sequence and performs its deletion. Ordering,
 * equality and hashing all rest on Name, and validation only requires a name.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// A sequence of the structure update
    /// </summary>
    [System.Serializable]
    [DebuggerDisplay("Sequence {Name,nq}")]  
    public class SequenceNode : StructureNode, IWithParent, IEquatable<string>
    {
        private UpdateVersionNode parent;
        private const string NAME_ATTRIBUTE_NAME = "Name";
        private const string START_VALUE_ATTRIBUTE_NAME = "StartValue";
        private long? startValue;
        private string name;

        public SequenceNode() : base() { }
        protected SequenceNode(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// The unique name of the sequence
        /// </summary>
        [XmlAttribute("Name")]
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        public string Name 
        {
            get { return name; }
            set { ReplaceValue(ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper); } 
        }

        /// <summary>
        /// The start value of the sequence
        /// </summary>
        [XmlIgnore]
        public long? StartValue
        {
            get { return startValue; }
            set { ReplaceValue(ref startValue, value, START_VALUE_ATTRIBUTE_NAME); }  
        }
        /// <summary>
        /// A string representation of the <see cref="StartValue"/> for serialization
        /// </summary>
        [XmlAttribute("StartValue")]
        [DiffIgnore]
        [Browsable(false)]
        public string StartValueElement
        {
            get
            {
                if (StartValue.HasValue)
                    return StartValue.Value.ToString(CultureInfo.InvariantCulture);
                else
                    return null;
            }
            set
            {
                long? actual;
                // Null, empty or unparsable text such as "12a" clears the start value instead of
                // throwing, while "42" stores 42.
                if (string.IsNullOrEmpty(value) || !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long quant))
                    actual = null;
                else
                    actual = quant;
                // The change notification for the string view is raised only when ReplaceValue
                // reports a replacement.
                if (ReplaceValue(ref startValue, actual, START_VALUE_ATTRIBUTE_NAME))
                    OnPropertyChanged(nameof(StartValueElement));
            }
        }

        public override bool Delete()
        {
            // A sequence with no parent cannot be removed, so false is returned; otherwise the
            // owning version node removes it.
            if (Parent == null)
                return false;
            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other)
        {
            SequenceNode otherSeq = other as SequenceNode;
            // Null or any node that is not a sequence compares as -1 against this one.
            if (otherSeq == null) return -1;

            return CompareTo(otherSeq);
        }

        public override int GetHashCode()
        {
            // A null or empty name hashes to 0.
            return string.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode();
        }

        #region parent
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public UpdateVersionNode Parent
        {
            get { return parent; }
            set { ReplaceParent(ref parent, value, "Parent"); }
        }
        IWithChildren IWithParent.Parent 
        {
            get { return Parent; }
            // Assigning a non-null parent of another IWithChildren type through the interface
            // throws InvalidCastException.
            set { Parent = (UpdateVersionNode) value; }
        }
        #endregion parent

        public bool Equals(SequenceNode other)
        {
            return 0 == CompareTo(other);
        }

        public int CompareTo(SequenceNode other)
        {
            if (other == null) return -1;
            // The comparison ignores case, so "seq_a" and "SEQ_A" compare as 0 and
            // Equals(SequenceNode) treats them as equal.
            return string.Compare(this.Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        public bool Equals(string other)
        {
            // This overload compares ordinally and with case, unlike CompareTo.
            return string.Equals(Name, other);
        }

        #region validation
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Sequences marked for deletion keep their name and get no generated placeholder.
            if (Operation == StructureOperation.Delete)
                return;

            // Next(1, 999999) yields 1 to 999998, giving a name such as "SEQUENCE_4711" that
            // passes through the Name setter.
            Name = $"SEQUENCE_{randomGeneratorForDefaultValues.Next(1, 999999)}"; 
        }

        public override ValidationResult ValidateNode(object newDirectParent)
        {
            // The proposed parent is not used, and only a non-null name is required.
            return ValidateName(Name);
        }

        private ValidationResult ValidateName(string value)
        {
            return ValidateNotNull(value, NAME_ATTRIBUTE_NAME);
        }
        #endregion validation
    } //class
} //namespace
