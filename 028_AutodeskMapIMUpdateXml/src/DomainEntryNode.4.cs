/*
 * Models one entry of a domain table as a node in an XML-serializable update tree. The entry's
 * identity is its Id: comparison, equality and hashing all use only that value. The Value and
 * Commentary resource elements are created on first read, and their change events are re-raised as
 * this node's own property changes. String-typed surrogate properties convert the nullable
 * Priority and DateOfCreation to and from XML attributes. The parent is a DomainTableNode, and a
 * change to the parent's Name is re-raised here as a "Parent" change.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Represents a DomainEntry
    /// </summary>
    [Serializable]
    [DefaultProperty("Value")]
    [DebuggerDisplay("DomainEntry: Id={Id,nq} Value={Value.Text}; Op={Operation,nq}")]
    public partial class DomainEntryNode : StructureNode, IWithParent, IEquatable<long>
    {
        public DomainEntryNode()
        {
            active = true;
        }

        protected DomainEntryNode([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The base constructor has already restored the stored flag, so it is not reset to
            // active here.
        }

        #region Attributes

        [XmlAttribute, PrimaryKeyProperty(UniqueConstraintType.UniquePerParent)]
        public long Id
        {
            get { return id; }
            // The setter's method name is set_Id, so Substring(4) yields "Id", the property name
            // handed to ReplaceValue; the same idiom is used by the other setters.
            set { this.ReplaceValue(ref id, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        [XmlAttribute]
        [ModifiableByDataModelExtensions]
        public Boolean Active
        {
            get { return active; }
            set { this.ReplaceValue(ref active, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        /// <summary>
        /// attribute which should be hidden within the checker!!!
        /// </summary>
        /// <remarks>
        /// Should not be accessed directly from code - use <see cref="Value"/> instead.
        /// </remarks>
        [XmlAttribute("ShortValue")]
        [ModifiableByDataModelExtensions]
        [CanBeNull]
        public string ShortValue
        {
            get { return shortValue; }
            set { ReplaceValue(ref shortValue, value, SHORTVALUE_ATTRIBUTE_NAME); }
        }

        #endregion

        #region Element

        /// <seealso cref="PriorityElement"/>
        [XmlIgnore]
        [ModifiableByDataModelExtensions]
        public long? Priority
        {
            get { return priority; }
            set { this.ReplaceValue(ref priority, value, MethodBase.GetCurrentMethod().Name.Substring(4)); }
        }

        [Browsable(false)]
        [DiffIgnore]
        [XmlAttribute("Priority")]
        [CanBeNull]
        public string PriorityElement
        {
            get
            {
                // A null Priority returns null, so no Priority attribute is written.
                if (Priority != null)
                {
                    return Priority.Value.ToString(CultureInfo.InvariantCulture);
                }

                return null;
            }
            // Only for XML serializer
            set
            {
                long priorityValue;
                // Invariant culture with NumberStyles.Integer: " -5 " becomes -5, while "", "abc"
                // or an out-of-range number all end up as a null Priority rather than throwing.
                if (string.IsNullOrEmpty(value) || !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out priorityValue))
                {
                    Priority = null;
                    return;
                }
                Priority = priorityValue;
            }
        }

        /// <summary>
        /// Only for XML serializer
        /// </summary>
        [Browsable(false)]
        [DiffIgnore]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool ValueSpecified
        {
            // Reading Value here goes through its lazy getter, so an empty ResourceElement is
            // created even when the serializer only asks whether to write the element; the setter
            // is empty because the flag is derived.
            get { return Value.RequiresSerialization; }
            set { }
        }

        [XmlElement("Value"), NotNull]
        public ResourceElement Value
        {
            get
            {
                // The element is created on first read so the getter never returns null, and it is
                // wired to Value_PropertyChanged through ReplaceResourceElement like an assigned
                // element.
                if (value == null)
                {
                    ReplaceResourceElement(ref this.value, new ResourceElement(), Value_PropertyChanged, null, null);
                }
                return value;
            }
            set
            {
                // Assigning the instance already held does nothing, so the change handler is not
                // detached and attached again.
                if (this.value != value)
                {
                    ReplaceResourceElement(ref this.value, value, Value_PropertyChanged, null, VALUE_ELEMENT_NAME);
                }
            }
        }

        /// <summary>
        /// Only for XML serializer
        /// </summary>
        [Browsable(false)]
        [DiffIgnore]
        [XmlIgnore]
        [Obsolete("Only for XML serializer")]
        public bool CommentarySpecified
        {
            // Like ValueSpecified, this reads through the lazy getter and may create an empty
            // Commentary.
            get { return Commentary.RequiresSerialization; }
            set { }
        }

        [XmlElement("Commentary"), NotNull]
        public ResourceElement Commentary
        {
            get
            {
                // Created on first read, like Value, so the getter never returns null.
                if (commentary == null)
                {
                    ReplaceResourceElement(ref commentary, new ResourceElement(), Commentary_PropertyChanged, "Description", null);
                }
                return commentary;
            }
            set
            {
                if (commentary != value)
                {
                    ReplaceResourceElement(ref commentary, value, Commentary_PropertyChanged, "Description", COMMENTARY_ELEMENT_NAME);
                }
            }
        }

        #endregion

        #region IO

        [XmlAttribute("Designer"), CanBeNull]
        public string Designer
        {
            get { return designer; }
            set { ReplaceValue(ref designer, value, DESIGNER_ATTRIBUTE_NAME); }
        }

        /// <summary>
        /// Represents the creation date. <c>null</c> means unspecified.
        /// </summary>
        /// <seealso cref="DateOfCreationElement"/>
        [XmlIgnore]
        public DateTime? DateOfCreation
        {
            get { return dateOfCreation; }
            set 
            {
                // DateTime.MinValue is stored as null, so "unspecified" has the single
                // representation null.
                if (value == DateTime.MinValue)
                {
                    value = null;
                }
                this.ReplaceValue(ref dateOfCreation, value, MethodBase.GetCurrentMethod().Name.Substring(4)); 
            }
        }

        [Browsable(false)]
        [CanBeNull]
        [DiffIgnore]
        [XmlAttribute("DateOfCreation")]
        public string DateOfCreationElement
        {
            get
            {
                if (DateOfCreation != null && DateOfCreation != DateTime.MinValue)
                {
                    // XmlDateTimeSerializationMode.Local writes the value as local time with its
                    // UTC offset.
                    return XmlConvert.ToString(DateOfCreation.Value, XmlDateTimeSerializationMode.Local);
                }

                return null;
            }
            // Only for XML serializer
            set
            {
                // An empty attribute means unspecified; a non-empty string that is not a valid XML
                // date makes XmlConvert.ToDateTime throw a FormatException.
                if (string.IsNullOrEmpty(value))
                {
                    DateOfCreation = null;
                    return;
                }
                DateOfCreation = XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Local);
            }
        }

        #endregion

        /// <summary>
        /// Any change inside the Value element is reported as a change of the Value property
        /// itself.
        /// </summary>
        private void Value_PropertyChanged([NotNull]object sender, [NotNull]PropertyChangedEventArgs e)
        {
            OnPropertyChanged(VALUE_ELEMENT_NAME);
        }
        private void Commentary_PropertyChanged([NotNull]object sender, [NotNull]PropertyChangedEventArgs e)
        {
            OnPropertyChanged(COMMENTARY_ELEMENT_NAME);
        }

        public override bool Delete()
        {
            // A detached entry cannot remove itself, so false is returned; otherwise the owning
            // table performs the removal.
            if (Parent == null)
            {
                return false;
            }

            return Parent.DeleteChild(this);
        }

        public override int CompareTo(StructureNode other)
        {
            DomainEntryNode comparedObject = other as DomainEntryNode;
            // Null and nodes of any other type sort before this entry (-1); entries are ordered by
            // Id only.
            if (comparedObject == null)
            {
                return -1;
            }
            return this.CompareTo(comparedObject);
        }

        public override int GetHashCode()
        {
            // Hashing by Id matches Equals, which also compares only Id.
            return Id.GetHashCode();
        }


        public bool Equals([CanBeNull]DomainEntryNode other)
        {
            return CompareTo(other) == 0;
        }

        public int CompareTo([CanBeNull]DomainEntryNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // Example: Ids 3 and 7 give a negative result, and equal Ids give 0, so two entries
            // with the same Id count as equal whatever their values.
            int result = Id.CompareTo(other.Id);

            return result;
        }

        #region parent

        IWithChildren IWithParent.Parent
        {
            get
            {
                return parent;
            }
            set
            {
                // although explicitly implemented methods have no accessibility modifiers and are always private,
                // VS does not styleCop it.
                // ReSharper disable ConvertToLambdaExpression
                Parent = (DomainTableNode) (Object) value;
                // ReSharper restore ConvertToLambdaExpression
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        [DiffIgnore]
        public DomainTableNode Parent
        {
            get { return parent; }
            set
            {
                // Goes through the local ReplaceParent so the Name-change handler moves from the
                // old table to the new one.
                ReplaceParent(ref parent, value, MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Note! This is a stub only and it is not supposed to be used at this point. Use Id property instead.
        /// </summary>
        public bool Equals(long other)
        {
            // Matches an entry against a bare Id, for example when searching a table by key.
            return Id == other;
        }

        #endregion

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their existing Id; every other node gets a random Id
            // from randomGeneratorForDefaultValues.
            if (Operation == StructureOperation.Delete) return;

            Id = randomGeneratorForDefaultValues.Next(1, 999999);
        }

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="valueToCheck">The value to check.</param>
        /// <returns>the result of the length check</returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateValue([CanBeNull]string valueToCheck)
        {
            // These validators are marked Obsolete with error set to true, so any call to them
            // fails to compile; each one is a length check against a fixed or stored limit.
            return ValidateStringLength(valueToCheck, 255, VALUE_ELEMENT_NAME);
        }

        /// <summary>
        /// Validates the short value.
        /// </summary>
        /// <param name="shortValueToCheck">The short value to check.</param>
        /// <returns>the result of the length check</returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateShortValue([CanBeNull]string shortValueToCheck)
        {
            return ValidateStringLength(shortValueToCheck, this.shortValueMaxLength, SHORTVALUE_ATTRIBUTE_NAME);
        }

        /// <summary>
        /// Validates the commentary.
        /// </summary>
        /// <param name="commentToCheck">The comment to check.</param>
        /// <returns>the result of the length check</returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateCommentary([CanBeNull]string commentToCheck)
        {
            return ValidateStringLength(commentToCheck, this.commentaryMaxLength, COMMENTARY_ELEMENT_NAME);
        }

        /// <summary>
        /// Validates the designer.
        /// </summary>
        /// <param name="designerToCheck">The designer to check.</param>
        /// <returns>the result of the length check</returns>
        [Obsolete("Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true)]
        public ValidationResult ValidateDesigner([CanBeNull]string designerToCheck)
        {
            return ValidateStringLength(designerToCheck, 255, DESIGNER_ATTRIBUTE_NAME);
        }

        /// <summary>
        /// Replaces the parent, unregistering and registering the handler on it.
        /// </summary>
        protected void ReplaceParent([CanBeNull]ref DomainTableNode parentField, [CanBeNull]DomainTableNode newParent, [NotNull]string propertyName)
        {
            // The handler must be detached before the base call overwrites the field, because
            // afterwards the reference to the old parent is lost and it would keep notifying this
            // node.
            if (parentField != null)
            {
                parentField.PropertyChanged -= Parent_PropertyChanged;
            }

            base.ReplaceParent(ref parentField, newParent, propertyName);

            // Attaching to the new parent after the replacement gives exactly one subscription,
            // and none when the entry is being detached.
            if (parentField != null)
            {
                parentField.PropertyChanged += Parent_PropertyChanged;
            }
        }

        private void Parent_PropertyChanged([NotNull]object sender, [NotNull]PropertyChangedEventArgs e)
        {
            // Only a Name change of the parent matters, compared case-insensitively, and it is
            // re-raised as a "Parent" change.
            if (string.Equals(e.PropertyName, "Name", StringComparison.OrdinalIgnoreCase))
            {
                OnPropertyChanged("Parent");
            }
        }
    }
}
