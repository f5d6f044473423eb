/*
 * Represents one entry held under a DomainTableNode parent, identified by a numeric Id that is
 * marked unique only among the children of one parent. Scalar properties store their values
 * through ReplaceValue. Priority and DateOfCreation are typed values that XmlSerializer never sees
 * directly; their string companion properties parse and format them instead. The Value and
 * Commentary resource elements are created on first read, and changes inside them are re-raised as
 * changes of this node. Ordering, equality and hashing rest on Id alone, and the node listens to
 * its parent so that a rename of the parent is reported as a change of Parent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DebuggerDisplay( "DomainEntry: Id={Id,nq} Value={Value.Text}; Op={Operation,nq}" )]
    [DefaultProperty("Value")]
    public partial class DomainEntryNode : StructureNode, IWithParent, IEquatable<long>
    {
        #region Construction

        //Needed by serialization.
        public DomainEntryNode()
        {
            // New entries start active. The serialization constructor below sets the same default,
            // so both ways of creating a node agree.
            active = true;
        }

        /// <summary>
        /// Constructor for ISerializable-style deserialization. It hands info to StructureNode
        /// first and only then sets active to true.
        /// </summary>
        protected DomainEntryNode( [NotNull] System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
            : base( info, context )
        {
            active = true;
        }

        #endregion       
        
        #region Properties

        /// <summary>
        /// Id is the only key: CompareTo, both Equals overloads and GetHashCode use nothing else.
        /// Under UniquePerParent, two different parents may each hold an entry with the same Id.
        /// </summary>
        [PrimaryKeyProperty( UniqueConstraintType.UniquePerParent )]
        [XmlAttribute]
        public long Id
        {
            get
            {
                return id;
            }
            set
            {
                ReplaceValue( ref id, value, "Id" );
            }
        }

        [XmlAttribute]
        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                ReplaceValue( ref active, value, "Active" );
            }
        }

        [XmlAttribute( "ShortValue" )]
        [CanBeNull]
        public string ShortValue
        {
            get
            {
                return shortValue;
            }
            set
            {
                ReplaceValue( ref shortValue, value, SHORTVALUE_ATTRIBUTE_NAME );
            }
        }

        /// <summary>
        /// XmlSerializer skips this property. PriorityElement carries the value as attribute text,
        /// so a missing attribute maps to null rather than to 0.
        /// </summary>
        [XmlIgnore]
        public long? Priority
        {
            get
            {
                return priority;
            }
            set
            {
                ReplaceValue( ref priority, value, "Priority" );
            }
        }

        [Browsable(false)]
        [XmlAttribute( "Priority" )]
        [CanBeNull]
        public string PriorityElement
        {
            get
            {
                // Invariant formatting keeps the attribute text independent of the current
                // culture. For example, 1500 is written as "1500" with no group separator.
                if( Priority.HasValue )
                    return Priority.Value.ToString( CultureInfo.InvariantCulture );
                return null;
            }
            set
            {
                long result;
                // Bad text clears Priority instead of throwing. "12" gives 12, while "", "12a" or
                // a number beyond the long range all fail the check and give null.
                if( string.IsNullOrEmpty( value ) || !long.TryParse( value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result ) )
                    Priority = null;
                else
                    Priority = result;
            }
        }

        /// <summary>
        /// XmlSerializer looks for a bool member named ValueSpecified to decide whether to write
        /// the Value element. The setter is empty, so reading XML has no effect through it.
        /// </summary>
        [XmlIgnore]
        [Browsable( false )]
        [Obsolete("Only for XML serializer")]
        public bool ValueSpecified
        {
            // The Value getter never returns null, so RequiresSerialization is always read from a
            // real element.
            get { return Value.RequiresSerialization; }
            set { }
        }

        [NotNull]
        [XmlElement( "Value" )]
        public ResourceElement Value
        {
            // On first read, an empty ResourceElement is created, together with
            // Value_PropertyChanged as the handler for its changes. This keeps the NotNull
            // contract without requiring callers to assign a value first.
            get
            {
                if( value == null )
                    ReplaceResourceElement( ref value, new ResourceElement(), Value_PropertyChanged, null, null );
                return value;
            }
            set
            {
                // Assigning the instance already held is ignored, so a repeated set performs no
                // replacement.
                if( !ReferenceEquals( this.value, value ) )
                    ReplaceResourceElement( ref this.value, value, Value_PropertyChanged, null, VALUE_ELEMENT_NAME );
            }
        }

        [XmlIgnore]
        [Browsable( false )]
        [Obsolete("Only for XML serializer")]
        public bool CommentarySpecified
        {
            get { return Commentary.RequiresSerialization; }
            set { }
        }

        [NotNull]
        [XmlElement( "Commentary" )]
        public ResourceElement Commentary
        {
            get
            {
                // Commentary follows the same pattern as Value: an empty element is created on
                // first read and paired with Commentary_PropertyChanged.
                if( commentary == null )
                    ReplaceResourceElement( ref commentary, new ResourceElement(), Commentary_PropertyChanged, "Description", null );
                return commentary;
            }
            set
            {
                if( !ReferenceEquals( commentary, value ) )
                    ReplaceResourceElement( ref commentary, value, Commentary_PropertyChanged, "Description", COMMENTARY_ELEMENT_NAME );
            }
        }

        [CanBeNull]
        [XmlAttribute( "Designer" )]
        public string Designer
        {
            get
            {
                return designer;
            }
            set
            {
                ReplaceValue( ref designer, value, DESIGNER_ATTRIBUTE_NAME );
            }
        }

        [XmlIgnore]
        public DateTime? DateOfCreation
        {
            get
            {
                return dateOfCreation;
            }
            set
            {
                // DateTime.MinValue is treated as "no date" and stored as null. Both cases
                // therefore serialize alike, with no attribute.
                if( value == DateTime.MinValue )
                    value = null;
                ReplaceValue( ref dateOfCreation, value, "DateOfCreation" );
            }
        }

        [XmlAttribute( "DateOfCreation" )]
        [Browsable( false )]
        [CanBeNull]
        public string DateOfCreationElement
        {
            get
            {
                // The MinValue check mirrors the setter. XmlConvert writes the date as XML Schema
                // dateTime text in local-time mode.
                if( DateOfCreation.HasValue && DateOfCreation != DateTime.MinValue )
                    return XmlConvert.ToString( DateOfCreation.Value, XmlDateTimeSerializationMode.Local );
                return null;
            }
            set
            {
                // Empty text clears the date. Malformed text is not caught here, so the
                // FormatException from XmlConvert.ToDateTime reaches the caller.
                if( string.IsNullOrEmpty( value ) )
                    DateOfCreation = null;
				else
					DateOfCreation = XmlConvert.ToDateTime( value, XmlDateTimeSerializationMode.Local );
            }
        }

        /// <summary>
        /// Any change inside the Value element, whichever of its properties changed, is reported as
        /// a change of this node's Value element name.
        /// </summary>
        private void Value_PropertyChanged( [NotNull] object sender, [NotNull] PropertyChangedEventArgs e )
        {
            OnPropertyChanged( VALUE_ELEMENT_NAME );
        }

        private void Commentary_PropertyChanged( [NotNull] object sender, [NotNull] PropertyChangedEventArgs e )
        {
            OnPropertyChanged( COMMENTARY_ELEMENT_NAME );
        }

        #endregion

        #region Delete

        /// <summary>
        /// Marks node for deletion or directly executes code to get rid of the node. Depends on node type.
        /// </summary>
        /// <returns>True, if requested operation was successful.</returns>
        public override bool Delete()
        {
            // A detached entry cannot delete itself and reports false. Otherwise the parent table
            // performs the removal and its result is returned.
            if( Parent == null )
                return false;
            return Parent.DeleteChild( this );
        }

        #endregion

        #region comparison

        /// <summary>
        /// A node that is not a DomainEntryNode, including null, gets -1, so this entry orders
        /// before it.
        /// </summary>
        public override int CompareTo( [CanBeNull] StructureNode other )
        {
            DomainEntryNode otherEntryNode = other as DomainEntryNode;
            if( otherEntryNode == null )
                return -1;

            return CompareTo( otherEntryNode );
        }

        public override int GetHashCode()
        {
            // Hashing on Id alone matches CompareTo, where equal Ids mean equal entries.
            return Id.GetHashCode();
        }

        #endregion

        #region Implementation of IEquatable<DomainEntryNode>

        public bool Equals( [CanBeNull] DomainEntryNode other )
        {
            // Entries are equal when their Ids match. A null argument is never equal, because
            // CompareTo returns -1 for it.
            return CompareTo( other ) == 0;
        }

        #endregion

        #region Implementation of IComparable<DomainEntryNode>

        public int CompareTo( [CanBeNull] DomainEntryNode other )
        {
            if( other == null )
                return -1;
            return Id.CompareTo( other.Id );
        }

        #endregion

        #region Parent

        /// <summary>
        /// The explicit interface setter casts. A non-null value that is not a DomainTableNode
        /// throws InvalidCastException, while null clears the parent.
        /// </summary>
        IWithChildren IWithParent.Parent
        {
            get
            {
                return parent;
            }
            set
            {
                Parent = (DomainTableNode)value;
            }
        }

        [Browsable( false )]
        [XmlIgnore]
        public DomainTableNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                // The ReplaceParent overload below moves the rename subscription from the old
                // parent to the new one.
                ReplaceParent( ref parent, value, "Parent" );
            }
        }

        #endregion

        #region Implementation of IEquatable<long>

        public bool Equals( long other )
        {
            // This lets an entry be matched against a raw Id. For example, Equals(42L) is true
            // exactly when Id is 42.
            return Id == other;
        }

        #endregion

        #region DefaultNodeInitializer interface

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their identifying values. Only other operations
            // receive a generated Id.
            if( Operation == StructureOperation.Delete )
                return;

            // The generated Id comes from randomGeneratorForDefaultValues.Next(1, 999999) and is
            // not checked against sibling entries here.
            Id = randomGeneratorForDefaultValues.Next( 1, 999999 );
        }

        #endregion
        #region Validation

        /// <summary>
        /// These validators are obsolete with error set to true, so any call to them fails to
        /// compile; validation goes through XmlUpdateNodeTreeValidator.
        /// </summary>
        [Obsolete( "Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true )]
        public ValidationResult ValidateValue( [CanBeNull] string valueToCheck )
        {
            return ValidateStringLength( valueToCheck, 255, VALUE_ELEMENT_NAME );
        }

        [Obsolete( "Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true )]
        public ValidationResult ValidateShortValue( [CanBeNull] string shortValueToCheck )
        {
            return ValidateStringLength( shortValueToCheck, shortValueMaxLength, SHORTVALUE_ATTRIBUTE_NAME );
        }

        [Obsolete( "Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true )]
        public ValidationResult ValidateCommentary( [CanBeNull] string commentToCheck )
        {
            return ValidateStringLength( commentToCheck, commentaryMaxLength, COMMENTARY_ELEMENT_NAME );
        }

        [Obsolete( "Please use the XmlUpdateNodeTreeValidator to validate a node instead.", true )]
        public ValidationResult ValidateDesigner( [CanBeNull] string designerToCheck )
        {
            return ValidateStringLength( designerToCheck, 255, DESIGNER_ATTRIBUTE_NAME );
        }

        #endregion

        protected void ReplaceParent( [CanBeNull] ref DomainTableNode parentField, [CanBeNull] DomainTableNode newParent, [NotNull] string propertyName )
        {
            // The handler is removed from the old parent before the replacement. That parent's
            // later renames then no longer raise Parent here, and handlers do not pile up across
            // repeated re-parenting.
            if( parentField != null )
                parentField.PropertyChanged -= Parent_PropertyChanged;
            
            base.ReplaceParent( ref parentField, newParent, propertyName );

            // The subscription is added only after the base call has stored the new parent. A null
            // parent leaves no subscription.
            if( parentField != null )
                parentField.PropertyChanged += Parent_PropertyChanged;
        }

        private void Parent_PropertyChanged( [NotNull] object sender, [NotNull] PropertyChangedEventArgs e )
        {
            // Only a Name change of the parent, matched ignoring case, is forwarded as a change of
            // Parent. Other parent changes are ignored.
            if ( string.Equals( e.PropertyName, "Name", StringComparison.OrdinalIgnoreCase ) )
                OnPropertyChanged( "Parent" );
        }
    }

}
