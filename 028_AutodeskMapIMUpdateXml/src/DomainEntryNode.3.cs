/*
 * Models one entry of a domain table in the update XML, keyed by a numeric Id that must be unique
 * within its parent table. Each property setter passes its value and a property name to the base
 * node's ReplaceValue or ReplaceResourceElement helpers. The XML serializer reads and writes
 * Priority and DateOfCreation through string proxy properties, and it uses the ...Specified flags
 * to decide whether the Value and Commentary elements are written. Equality, hashing and ordering
 * all use the Id alone. The entry subscribes to change events on its DomainTableNode parent so
 * that a rename of the parent is raised again as a change of this entry's "Parent".
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This class represents entries in a domain table definition.
    /// </summary>
    [Serializable]
    [DefaultProperty("Value")]
    [DebuggerDisplay("DomainEntry: Id={Id,nq} Value={Value.Text}; Op={Operation,nq}")]
    public partial class DomainEntryNode : StructureNode, IWithParent, IEquatable<Int64>
    {
        /// <summary>
        /// Inits the node
        /// </summary>
        public DomainEntryNode()
        {
            // New entries start active. The deserialization constructor leaves the stored value as
            // it is.
            active = true;
        }

        /// <summary>
        /// Inits the node
        /// </summary>
        protected DomainEntryNode([NotNull] SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The base constructor has already restored the stored flag, so it is not reset to
            // active here.
        }

        #region Xml serializable properties

        [XmlAttribute]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
        public long Id
        {
            get { return id; }
            // Inside a setter the method name is "set_Id", so Substring(4) gives the property name
            // "Id". The same pattern is used in the other setters here.
            set { ReplaceValue(ref id, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlAttribute]
        public bool Active
        {
            get { return active; }
            set { ReplaceValue(ref active, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlAttribute("ShortValue")]
        [CanBeNull]
        public string ShortValue
        {
            get { return shortValue; }
            set
            {
                ReplaceValue(ref shortValue,
                    value,
                    SHORTVALUE_ATTRIBUTE_NAME);
            }
        }

        [XmlIgnore]
        public long? Priority
        {
            get { return priority; }
            set { ReplaceValue(ref priority, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// String proxy for Priority. The XML serializer works through this attribute, while the
        /// nullable long itself is XmlIgnore.
        /// </summary>
        [CanBeNull]
        [DiffIgnore]
        [Browsable(false)]
        [XmlAttribute("Priority")]
        public string PriorityElement
        {
            get
            {
                if (Priority.HasValue)
                {
                    // The invariant culture keeps the text independent of the machine's locale.
                    return Priority.Value.ToString(CultureInfo.InvariantCulture);
                }

                return null;
            }
            set
            {
                long parsed;
                // Empty or unparsable text clears Priority instead of throwing. For example, " -5
                // " parses to -5, but "1,000" and "abc" give null, because NumberStyles.Integer
                // allows surrounding whitespace and a sign but no thousands separator.
                if (string.IsNullOrEmpty(value) || !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                {
                    Priority = null;
                    return;
                }

                Priority = parsed;
            }
        }

        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public bool ValueSpecified
        {
            // The XML serializer writes the Value element only when this is true. Reading it goes
            // through the Value getter, so it also creates an empty element if none exists. The
            // empty setter lets deserialization assign the flag without effect.
            get { return Value.RequiresSerialization; }
            set { }
        }

        [NotNull]
        [XmlElement("Value")]
        public ResourceElement Value
        {
            get
            {
                if (this.value == null)
                {
                    // Lazy creation keeps Value non-null, so callers and ValueSpecified can use it
                    // without a null check. This path passes null as the last argument, where the
                    // setter passes VALUE_ELEMENT_NAME.
                    ReplaceResourceElement(ref this.value,
                        new ResourceElement(),
                        Value_PropertyChanged,
                        null,
                        null);
                }

                return this.value;
            }
            set
            {
                // Assigning the instance already held does nothing, so its change handler is not
                // attached again.
                if (!ReferenceEquals(this.value, value))
                {
                    ReplaceResourceElement(ref this.value,
                        value,
                        Value_PropertyChanged,
                        null,
                        VALUE_ELEMENT_NAME);
                }
            }
        }

        [Browsable(false)]
        [Obsolete("Only for XML serializer")]
        [XmlIgnore]
        [DiffIgnore]
        public bool CommentarySpecified
        {
            get { return Commentary.RequiresSerialization; }
            set { }
        }

        [NotNull]
        [XmlElement("Commentary")]
        public ResourceElement Commentary
        {
            get
            {
                if (commentary == null)
                {
                    // Same lazy pattern as Value. Here "Description" is passed as the fourth
                    // argument.
                    ReplaceResourceElement(ref commentary,
                        new ResourceElement(),
                        Commentary_PropertyChanged,
                        "Description",
                        null);
                }

                return commentary;
            }
            set
            {
                if (!ReferenceEquals(commentary, value))
                {
                    ReplaceResourceElement(ref commentary,
                        value,
                        Commentary_PropertyChanged,
                        "Description",
                        COMMENTARY_ELEMENT_NAME);
                }
            }
        }

        [CanBeNull]
        [XmlAttribute("Designer")]
        public string Designer
        {
            get { return designer; }
            set
            {
                ReplaceValue(ref designer,
                    value,
                    DESIGNER_ATTRIBUTE_NAME);
            }
        }

        [XmlIgnore]
        public DateTime? DateOfCreation
        {
            get { return dateOfCreation; }
            set
            {
                // DateTime.MinValue is treated as "no date" and stored as null, so an unset date
                // and MinValue cannot differ.
                if (value.HasValue && value.Value == DateTime.MinValue)
                {
                    value = null;
                }

                ReplaceValue(ref dateOfCreation, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        [Browsable(false)]
        [DiffIgnore]
        [XmlAttribute("DateOfCreation")]
        [CanBeNull]
        public string DateOfCreationElement
        {
            get
            {
                // Returning null when there is no date makes the XML serializer leave the
                // DateOfCreation attribute out.
                if (DateOfCreation.HasValue && DateOfCreation.Value != DateTime.MinValue)
                {
                    // Writes the date in XML date-time format in Local mode. The setter parses it
                    // back in the same mode, so a written value reads back to the same local time.
                    return XmlConvert.ToString(DateOfCreation.Value, XmlDateTimeSerializationMode.Local);
                }

                return null;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    DateOfCreation = null;
                    return;
                }

                // Non-empty text that is not a valid XML date-time makes XmlConvert throw a
                // FormatException.
                DateOfCreation = XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Local);
            }
        }

        private void Value_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Edits inside the Value resource element are raised as a change of this entry's Value
            // property.
            OnPropertyChanged(VALUE_ELEMENT_NAME);
        }

        private void Commentary_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(COMMENTARY_ELEMENT_NAME);
        }

        #endregion Xml serializable properties

        public override bool Delete()
        {
            // An entry with no parent table cannot be deleted and reports false. Otherwise the
            // parent's DeleteChild decides the result.
            if (Parent == null)
            {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        #region Implementation of IComparable<StructureNode>

        public override int CompareTo(StructureNode other)
        {
            // A null argument or a node of any other type compares as -1. Other DomainEntryNodes
            // are ordered by Id.
            var specializedOther = other as DomainEntryNode;
            if (specializedOther == null)
            {
                return -1;
            }

            return CompareTo(specializedOther);
        }

        #endregion

        #region Implementation of IComparable, IComparable<DomainEntryNode>, IEquatable<DomainEntryNode>

        /// <summary>
        /// Hashes the object
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes on Id only, which matches Equals and CompareTo, since both compare Id alone.
            return Id.GetHashCode();
        }

        /// <summary>
        /// Checks if equal
        /// </summary>
        public bool Equals([CanBeNull] DomainEntryNode other)
        {
            // Equals(null) is false, because CompareTo returns -1 for null.
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares the object with another
        /// </summary>
        public int CompareTo([CanBeNull] DomainEntryNode other)
        {
            if (other == null)
            {
                // A null argument sorts after this entry.
                return -1;
            }

            var result = Id.CompareTo(other.Id);
            return result;
        }

        #endregion

        IWithChildren IWithParent.Parent
        {
            get { return parent; }
            // The cast means a parent that is not a DomainTableNode throws InvalidCastException,
            // while null passes through. The setter goes through Parent, so the event
            // subscriptions in ReplaceParent are kept up to date.
            set { Parent = (DomainTableNode)value; }
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        [DiffIgnore]
        [Browsable(false)]
        [XmlIgnore]
        public DomainTableNode Parent
        {
            get { return parent; }
            set { ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// Checks if the id equals the given value
        /// </summary>
        public bool Equals(long other)
        {
            return Id == other;
        }

        /// <summary>
        /// Inits known random values with valid values.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // Entries marked for deletion keep their Id, so they still point to the existing
            // entry.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // Gives other entries a random Id from the shared generator, between 1 and 999999.
            Id = XmlUpdateNode.randomGeneratorForDefaultValues.Next(1, 999999);
        }

        /// <summary>
        /// The true flag on Obsolete turns every call into a compile error. The Value and Designer
        /// checks use a fixed limit of 255, and the other two use the class's max-length fields.
        /// </summary>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateValue([CanBeNull] string valueToCheck)
        {
            return ValidateStringLength(valueToCheck, 255, VALUE_ELEMENT_NAME);
        }

        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateShortValue([CanBeNull] string shortValueToCheck)
        {
            return ValidateStringLength(shortValueToCheck, shortValueMaxLength, SHORTVALUE_ATTRIBUTE_NAME);
        }

        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateCommentary([CanBeNull] string commentToCheck)
        {
            return ValidateStringLength(commentToCheck, commentaryMaxLength, COMMENTARY_ELEMENT_NAME);
        }

        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateDesigner([CanBeNull] string designerToCheck)
        {
            return ValidateStringLength(designerToCheck, 255, DESIGNER_ATTRIBUTE_NAME);
        }

        protected void ReplaceParent([CanBeNull] ref DomainTableNode parentField, [CanBeNull] DomainTableNode newParent, [NotNull] string propertyName)
        {
            // Unsubscribes from the old parent before the base method replaces the field. After
            // the replacement the old reference is gone, and its events would keep reaching this
            // entry.
            if (parentField != null)
            {
                parentField.PropertyChanged -= Parent_PropertyChanged;
            }

            base.ReplaceParent(ref parentField, newParent, propertyName);

            // Subscribes to the new parent only after the field holds it. A null parent gets no
            // handler.
            if (parentField != null)
            {
                parentField.PropertyChanged += Parent_PropertyChanged;
            }
        }

        private void Parent_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Only a rename of the parent table matters here. It is matched case-insensitively and
            // raised as a change of "Parent", so anything showing this entry with its parent name
            // can update.
            if (string.Equals(e.PropertyName, "Name", StringComparison.OrdinalIgnoreCase))
            {
                OnPropertyChanged("Parent");
            }
        }
    }
}
