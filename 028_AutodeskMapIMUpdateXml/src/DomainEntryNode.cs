#region Using directives.

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;

#endregion

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Represents a domain entry in XML structure.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("DomainEntry: Id={Id,nq} Value={Value.Text}; Op={Operation,nq}")]
    [DefaultProperty("Value")]
    public class DomainEntryNode :
        StructureNode,
        IWithParent,
        IEquatable<long>
    {
        private DateTime? dateOfCreation;
        private DomainTableNode parent;
        private ResourceElement commentary;
        private ResourceElement value;
        private bool active = true;
        private const string COMMENTARY_ELEMENT_NAME = "Commentary";
        private const string DESIGNER_ATTRIBUTE_NAME = "Designer";
        private const string SHORTVALUE_ATTRIBUTE_NAME = "ShortValue";
        private const string VALUE_ELEMENT_NAME = "Value";
        private long id;
        private long? priority;
        private string designer;
        private string shortValue;

        #region Ctors.

        /// <summary>
        /// Basic ctor.
        /// </summary>
        public DomainEntryNode()
        {
            // Entries start active, so an XML element without an Active attribute deserializes as
            // active.
            active = true;
        }

        /// <summary>
        /// Initializes a new instance of the Node class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> object that holds the serialized object data.</param>
        /// <param name="context">The <see cref="StreamingContext"/> structure that contains the source and destination of the serialized stream associated with the object.</param>
        protected DomainEntryNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The active default of the basic ctor is a field initializer, which runs before the
            // base constructor restores the stored flag, so a stream that carries no flag still
            // yields an active entry.
        }

        #endregion

        #region Properties.

        // Note: Id is the first line in the class, because it's the most important value.
        /// <summary>
        /// Gets or sets the primary key for a domain entry.
        /// </summary>
        /// <value>The domain entry's unique identification number.</value>
        [XmlAttribute]
        [PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
        public long Id
        {
            get { return id; }
            set
            {
                // Id is the primary key, unique per parent table; GetHashCode, Equals and
                // CompareTo all rest on it alone, so changing it while the entry sits in a hashed
                // set breaks lookups.
                ReplaceValue(ref id, value, "Id");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="DomainEntryNode"/> is active.
        /// </summary>
        /// <value>
        /// A value indicating whether the <see cref="DomainEntryNode"/> is active. The default value is <c>true</c>.
        /// </value>
        [XmlAttribute]
        public bool Active
        {
            get { return active; }
            set
            {
                ReplaceValue(ref active, value, "Active");
            }
        }

        /// <summary>
        /// Gets or sets a short text used when displaying the domain entry if multiple domain
        /// entries are displayed on a screen (for example in a combo box).
        /// </summary>
        /// <value>
        /// A string containing the field content.
        /// </value>
        [XmlAttribute("ShortValue")]
        [CanBeNull]
        public string ShortValue
        {
            get { return shortValue; }
            set
            {
                ReplaceValue(ref shortValue, value, SHORTVALUE_ATTRIBUTE_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the order priority which determines where the domain
        /// value is displayed in the GIS client.
        /// </summary>
        /// <value>
        /// The level, order priority. The default value is an empty reference (<c>null</c>).
        /// </value>
        [XmlIgnore]
        public long? Priority
        {
            get { return priority; }
            set
            {
                ReplaceValue(ref priority, value, "Priority");
            }
        }

        /// <summary>
        /// Gets or sets the order priority which determines where the domain
        /// value is displayed in the GIS client, as a string representation of a numeric value.
        /// </summary>
        /// <value>
        /// The string representation of the level, order priority.
        /// The default value is an empty reference (<c>null</c>).
        /// </value>
        [CanBeNull, DiffIgnore, Browsable(false)]
        [XmlAttribute("Priority")]
        public string PriorityElement
        {
            get
            {
                // A null priority yields a null string, so the XML serializer leaves the Priority
                // attribute out instead of writing an empty one.
                if (Priority == null)
                {
                    return null;
                }

                // Invariant culture keeps the attribute readable on any machine, e.g. 1500 is
                // written as "1500" and never with a group separator.
                return Priority.Value.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                long valueAsLong;
                // Empty or unparsable text, for example "abc" or "1.5", silently becomes null
                // instead of throwing, so a bad attribute drops the priority rather than failing
                // the load.
                if (string.IsNullOrEmpty(value)
                    || !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out valueAsLong))
                {
                    Priority = null;
                }
                else
                {
                    Priority = valueAsLong;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Value"/> is specified.
        /// </summary>
        /// <remarks>
        /// This property is introduced to serialize nodes containing a value
        /// with all attributes, but no content without an empty start/end-element-pair.
        /// So this property <br />
        /// wouldn't be needed in general. A value should only be specified, if an Id and a Text are given. <br />
        /// This only has an effect on XML Serialization and is always required.
        /// </remarks>
        [XmlIgnore, DiffIgnore, Browsable(false), Obsolete("Only for XML serializer")]
        public bool ValueSpecified
        {
            // The XML serializer reads this flag to decide whether the Value element is written at
            // all; the setter ignores input because the flag is derived from the resource element.
            get { return Value.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Gets or sets a resource element containing the user-facing text corresponding to the domain entry.
        /// </summary>
        /// <value>A resource element containing the field content.</value>
        [NotNull]
        [XmlElement("Value")]
        public ResourceElement Value
        {
            get
            {
                // Lazy creation keeps Value non-null as its contract states, so callers and the
                // serializer never need a null check.
                if (value == null)
                {
                    ReplaceResourceElement(ref value, new ResourceElement(), Value_PropertyChanged, null, null);
                }
                return value;
            }
            set
            {
                // Assigning the same instance again is skipped, so the handler is not detached and
                // reattached and no change notification is raised.
                if (!ReferenceEquals(this.value, value))
                {
                    ReplaceResourceElement(ref this.value, value, Value_PropertyChanged, null, VALUE_ELEMENT_NAME);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Commentary"/> is specified.
        /// </summary>
        /// <remarks>
        /// This property is introduced to serialize nodes containing a commentary
        /// with all attributes, but no content without an empty start/end-element-pair.
        /// So this property wouldn't be needed in general <br />
        /// There should be a better approach to do this.<br />
        /// This only has an effect on XML Serialization and is always required.
        /// </remarks>
        [XmlIgnore, DiffIgnore, Browsable(false), Obsolete("Only for XML serializer")]
        public bool CommentarySpecified
        {
            get { return Commentary.RequiresSerialization; }
            set { }
        }

        /// <summary>
        /// Gets or sets a resource element containing additional information or a commentary for the domain entry.
        /// </summary>
        /// <value>A resource element containing the field content.</value>
        [NotNull]
        [XmlElement("Commentary")]
        public ResourceElement Commentary
        {
            get
            {
                // Lazy creation keeps Commentary non-null, in the same way as Value.
                if (commentary == null)
                {
                    ReplaceResourceElement(ref commentary, new ResourceElement(),
                                           Commentary_PropertyChanged,
                                           "Description", null);
                }
                return commentary;
            }
            set
            {
                if (!ReferenceEquals(commentary, value))
                {
                    ReplaceResourceElement(ref commentary, value, Commentary_PropertyChanged,
                                           "Description", COMMENTARY_ELEMENT_NAME);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the user who has entered the entry.
        /// </summary>
        /// <value>A string containing the designer's name or identification code.</value>
        [XmlAttribute("Designer"), CanBeNull]
        public string Designer
        {
            get { return designer; }
            set
            {
                ReplaceValue(ref designer, value, DESIGNER_ATTRIBUTE_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the date and time when the entry has been entered.
        /// </summary>
        /// <value>
        /// The date and time when the entry was entered. The default value is
        /// an empty reference (<c>null</c>).
        /// </value>
        /// <remarks>This property holds a date-time value in the timezone used by the computer where the data has been
        /// created. This is not necessarily the local time zone of the current session.
        /// It depends on the settings of the connected database instance. If the database instance
        /// is configured to use UTC, there might be a difference in displaying the date-time values
        /// within XML Business Data Editor if the settings of the client machine differ from
        /// those of the machine when the data was created.</remarks>
        [XmlIgnore]
        public DateTime? DateOfCreation
        {
            get
            {
                return dateOfCreation;
            }
            set
            {
                // DateTime.MinValue is treated as "no date" and stored as null, so a default
                // DateTime never reaches the XML.
                if (value == DateTime.MinValue)
                {
                    value = null;
                }
                ReplaceValue(ref dateOfCreation, value, "DateOfCreation");
            }
        }

        /// <summary>
        /// Gets or sets the date and time when the entry has been entered,
        /// a string value representing a dateTime value.
        /// </summary>
        /// <value>
        /// The date and time when the entry has been entered, as a string representation.
        /// The default value is an empty reference (<c>null</c>).
        /// </value>
        /// <remarks>See <see cref="DateOfCreation"/>.</remarks>
        [CanBeNull, DiffIgnore, Browsable(false)]
        [XmlAttribute("DateOfCreation")]
        public string DateOfCreationElement
        {
            get
            {
                // Both null and MinValue produce no attribute; the setter already maps MinValue to
                // null, so the second test only guards against a value that arrives another way.
                if (DateOfCreation != null
                    && DateOfCreation != DateTime.MinValue)
                {
                    // Local mode writes the time with the current machine's offset, so the text
                    // depends on the timezone of the writer, as the DateOfCreation remarks
                    // describe.
                    return XmlConvert.ToString((DateTime)DateOfCreation, XmlDateTimeSerializationMode.Local);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // An empty attribute clears the date; any other text that is not a valid
                // xs:dateTime makes XmlConvert throw a FormatException.
                if (string.IsNullOrEmpty(value))
                {
                    DateOfCreation = null;
                }
                else
                {
                    DateOfCreation = XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Local);
                }
            }
        }

        #endregion

        #region Resource element handling.

        /// <summary>
        /// Changes inside the Value resource element are reported as a change of the Value property
        /// on this entry.
        /// </summary>
        private void Value_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(VALUE_ELEMENT_NAME);
        }

        private void Commentary_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            OnPropertyChanged(COMMENTARY_ELEMENT_NAME);
        }

        #endregion

        #region Methods.

        /// <summary>
        /// Deletes this node from its parent.
        /// </summary>
        /// <returns><c>true</c> if the node could be deleted; otherwise, <c>false</c>.</returns>
        public override bool Delete()
        {
            // A detached entry has no table to remove it from, so deletion reports failure instead
            // of throwing.
            if (Parent == null)
            {
                return false;
            }
            return Parent.DeleteChild(this);
        }

        /// <summary>
        /// Compares the current <see cref="DomainEntryNode"/> with another one.
        /// </summary>
        /// <param name="other">
        /// Another <see cref="StructureNode"/> that is to be compared to the current <see cref="DomainEntryNode"/>.
        /// </param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and <code>other</code>. This instance is
        /// less than <code>other</code> if the return value is negative, greater than <code>other</code> if the
        /// return value is positive, and equal to <code>other</code> if the return value is zero (<code>0</code>).
        /// </returns>
        /// <seealso cref="IComparable"/>
        /// <seealso cref="Comparer{DomainEntryNode}.Compare(DomainEntryNode,DomainEntryNode)"/>
        public override int CompareTo(StructureNode other)
        {
            var castOther = other as DomainEntryNode;
            if (castOther == null)
            {
                // Any node that is not a domain entry, null included, sorts before this one, so
                // comparing with a foreign type never reports equality.
                return -1;
            }
            return CompareTo(castOther);
        }

        /// <summary>
        /// Gets the hash code for this <see cref="DomainEntryNode"/>.
        /// </summary>
        /// <returns>A hash code including the primary key value.</returns>
        public override int GetHashCode()
        {
            // The hash uses only Id, matching Equals, which compares Ids through CompareTo.
            return Id.GetHashCode();
        }

        /// <summary>
        /// Determines whether this <see cref="DomainEntryNode"/> is equal to another <see cref="DomainEntryNode"/>.
        /// </summary>
        /// <param name="other">A <see cref="DomainEntryNode"/> with which to compare this <see cref="DomainEntryNode"/>.</param>
        /// <returns><c>true</c> if the other domain entry has the same primary key as this one; otherwise, <c>false</c></returns>
        public bool Equals([CanBeNull] DomainEntryNode other)
        {
            // Equality is by Id alone, so two entries with different values but the same Id are
            // equal.
            return CompareTo(other) == 0;
        }

        /// <summary>
        /// Compares the current <see cref="DomainEntryNode"/> with another one.
        /// </summary>
        /// <param name="other">
        /// Another <see cref="DomainEntryNode"/> that is to be compared to the current <see cref="DomainEntryNode"/>.
        /// </param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and <code>other</code>. This instance is
        /// less than <code>other</code> if the return value is negative, greater than <code>other</code> if the
        /// return value is positive, and equal to <code>other</code> if the return value is zero (<code>0</code>).
        /// </returns>
        /// <seealso cref="IComparable"/>
        /// <seealso cref="Comparer{DomainEntryNode}.Compare(DomainEntryNode,DomainEntryNode)"/>
        public int CompareTo([CanBeNull] DomainEntryNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // Only the Id decides order, e.g. Id 5 sorts before Id 12; the text values play no
            // part.
            int comparisonId = Id.CompareTo(other.Id); // the primary key int value
            return comparisonId;
        }

        #endregion

        #region Implementation of IWithParent.

        IWithChildren IWithParent.Parent
        {
            get { return parent; }
            // The cast throws InvalidCastException if a non-null parent of another type is
            // assigned through the interface.
            set { Parent = (DomainTableNode)value; }
        }

        /// <summary>
        /// Gets or sets the domain table that contains this domain entry.
        /// </summary>
        [XmlIgnore, DiffIgnore, Browsable(false)]
        public DomainTableNode Parent
        {
            get { return parent; }
            set { ReplaceParent(ref parent, value, "Parent"); }
        }

        #endregion

        #region Implementation of IEquatable<long>.

        /// <summary>
        /// Determines whether this <see cref="DomainEntryNode"/> instance is equal to another by comparing the id.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="long"/> value to compare with the current <see cref="DomainEntryNode"/> instance.
        /// </param>
        /// <returns>
        /// <c>true</c> if the objects are considered equal; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(long other)
        {
            return Id == other;
        }

        #endregion

        /// <summary>
        /// Checks the values in this instance and initializes values that would produce a
        /// validation error.
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Entries marked for deletion keep their Id, because that Id identifies which existing
            // record is removed.
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // A random Id from 1 to 999998 is assigned; Next excludes its upper bound, and two
            // entries can still draw the same Id.
            Id = randomGeneratorForDefaultValues.Next(1, 999999);
        }

        /// <summary>
        /// Validates the Value.
        /// </summary>
        /// <param name="valueToCheck">The Value to be checked (maximum 255 characters).</param>
        /// <returns>
        /// An empty reference (<c>null</c>) if the value is valid;
        /// otherwise a <c>ValidationError</c> instance.
        /// </returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateValue([CanBeNull] string valueToCheck)
        {
            return ValidateStringLength(valueToCheck, 255, VALUE_ELEMENT_NAME);
        }

        private const int shortValueMaxLength = 50;
        private const int commentaryMaxLength = 255;

        /// <summary>
        /// Validates the ShortValue.
        /// </summary>
        /// <param name="shortValueToCheck">The ShortValue to be checked (maximum 50 characters).</param>
        /// <returns>
        /// An empty reference (<c>null</c>) if the value is valid;
        /// otherwise a <c>ValidationError</c> instance.
        /// </returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateShortValue([CanBeNull] string shortValueToCheck)
        {
            return ValidateStringLength(shortValueToCheck, shortValueMaxLength, SHORTVALUE_ATTRIBUTE_NAME);
        }

        /// <summary>
        /// Validates the Commentary.
        /// </summary>
        /// <param name="commentToCheck">The Commentary to be checked (maximum 255 characters).</param>
        /// <returns>
        /// An empty reference (<c>null</c>) if the value is valid;
        /// otherwise a <c>ValidationError</c> instance.
        /// </returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateCommentary([CanBeNull] string commentToCheck)
        {
            return ValidateStringLength(commentToCheck, commentaryMaxLength, COMMENTARY_ELEMENT_NAME);
        }

        /// <summary>
        /// Validates the Designer.
        /// </summary>
        /// <param name="designerToCheck">The Designer to be checked (maximum 255 characters).</param>
        /// <returns>
        /// An empty reference (<c>null</c>) if the value is valid;
        /// otherwise a <c>ValidationError</c> instance.
        /// </returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateDesigner([CanBeNull] string designerToCheck)
        {
            return ValidateStringLength(designerToCheck, 255, DESIGNER_ATTRIBUTE_NAME);
        }

        #region Parent handling.

        /// <summary>
        /// Replaces the parent domain table and keeps track of its name changes.
        /// </summary>
        /// <param name="parentField">The field holding the current parent.</param>
        /// <param name="newParent">The new parent.</param>
        /// <param name="propertyName">The name of the parent property.</param>
        protected void ReplaceParent([CanBeNull] ref DomainTableNode parentField, [CanBeNull] DomainTableNode newParent,
                                     [NotNull] string propertyName)
        {
            // The handler is detached from the old parent first, so a replaced table no longer
            // raises notifications on this entry.
            if (parentField != null)
            {
                parentField.PropertyChanged -= Parent_PropertyChanged;
            }

            base.ReplaceParent(ref parentField, newParent, propertyName);

            // After the swap the handler is attached to the new parent, so renaming the table
            // raises a Parent change on this entry.
            if (parentField != null)
            {
                parentField.PropertyChanged += Parent_PropertyChanged;
            }
        }

        private void Parent_PropertyChanged([NotNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            // Only a rename of the parent table is forwarded, matched without regard to case;
            // other table changes are ignored.
            if (string.Equals(e.PropertyName, "Name", StringComparison.OrdinalIgnoreCase))
            {
                OnPropertyChanged("Parent");
            }
        }

        #endregion
    }
}
