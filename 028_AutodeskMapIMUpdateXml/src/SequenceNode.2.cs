/*
 * Represents a named sequence held directly under an UpdateVersionNode, with Name as its key under
 * GlobalUniqueObjectName. Name is stored through ReplaceValue with NormalizeToUpper. StartValue is
 * a nullable long that XmlSerializer reads and writes as invariant-culture text through
 * StartValueElement. Ordering and IEquatable<SequenceNode> compare names ignoring case, whereas
 * Equals(string) is ordinal and case-sensitive. Validation checks only that Name is not null, and
 * Delete hands the removal to the parent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DebuggerDisplay("Sequence {Name,nq}")]
    public partial class SequenceNode : StructureNode, IWithParent, IEquatable<string>
    {
        #region Construction

        //Needed by serialization.
        public SequenceNode()
        {
        }

        protected SequenceNode( [NotNull] System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
            : base( info, context )
        {
        }

        #endregion

        #region Properties

        [PrimaryKeyProperty( UniqueConstraintType.GlobalUniqueObjectName )]
        [CanBeNull]
        [XmlAttribute( "Name" )]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                ReplaceValue( ref name, value, NAME_ATTRIBUTE_NAME, NormalizeToUpper );
            }
        }

        /// <summary>
        /// Type-safe access to the <see cref="StartValueElement"/>.
        /// </summary>
        [XmlIgnore]
        public long? StartValue
        {                        
            get { return startValue; }
            set { ReplaceValue( ref startValue, value, START_VALUE_ATTRIBUTE_NAME ); }
        }       
        
        /// <summary>
        /// XML serialization element.
        /// </summary>
        [Browsable( false )]
        [XmlAttribute( "StartValue" )]
        [CanBeNull]
        public string StartValueElement
        {
            get 
            {
                // Invariant formatting keeps the attribute text stable across cultures, for
                // example 1000 becomes "1000".
                if( StartValue.HasValue )
                    return StartValue.Value.ToString( CultureInfo.InvariantCulture );
                return null;
            }
            set
            {
                long? startValue;
                long result;
                // Empty, non-numeric or out-of-range text becomes null instead of throwing, so "7"
                // gives 7 and "x7" gives null.
                if( string.IsNullOrEmpty( value ) || !long.TryParse( value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result ) )
                    startValue = null;
                else
                    startValue = result;
                // The field is written directly, and ReplaceValue's bool result decides whether a
                // second notification names StartValueElement. That extra notification is skipped
                // when no change is reported.
                if( ReplaceValue( ref this.startValue, startValue, START_VALUE_ATTRIBUTE_NAME ) )
                    OnPropertyChanged( "StartValueElement" );
            }
        }

        #endregion

        #region DefaultNodeInitializer interface

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their existing Name.
            if( Operation == StructureOperation.Delete )
                return;

            // The generated name has the form "SEQUENCE_" plus a number, for example
            // "SEQUENCE_815". It is not checked against other sequences here.
            Name = "SEQUENCE_" + randomGeneratorForDefaultValues.Next( 1, 999999 );
        }

        #endregion

        /// <summary>
        /// Validates the node.
        /// </summary>
        /// <param name="newDirectParent">The new direct parent.</param>
        public override ValidationResult ValidateNode( [CanBeNull] object newDirectParent )
        {
            // newDirectParent is ignored, and only the presence of Name is validated.
            return ValidateName( Name );
        }

        private ValidationResult ValidateName( [CanBeNull] string value )
        {
            return ValidateNotNull( value, NAME_ATTRIBUTE_NAME );
        }

        #region Delete

        /// <summary>
        /// Marks node for deletion or directly executes code to get rid of the node. Depends on node type.
        /// </summary>
        /// <returns>True, if requested operation was successful.</returns>
        public override bool Delete()
        {           
            // A detached sequence reports false. Otherwise the parent version node performs the
            // removal.
            if( Parent == null )
                return false;
            return Parent.DeleteChild( this );
        }

        #endregion     
        
        #region comparison

        /// <summary>
        /// A node that is not a SequenceNode, including null, gets -1, so this sequence orders
        /// before it.
        /// </summary>
        public override int CompareTo( [CanBeNull] StructureNode other )
        {
            SequenceNode otherSequenceNode = other as SequenceNode;
            if( otherSequenceNode == null )
                return -1;

            return CompareTo( otherSequenceNode );
        }

        public override int GetHashCode()
        {
            // Null and empty names both hash to 0.
            if( string.IsNullOrEmpty( Name ) )
                return 0;

            return Name.GetHashCode();
        }

        #endregion

        #region Parent

        [Browsable( false )]
        [XmlIgnore]
        public UpdateVersionNode Parent
        {
            get
            {
                return parent;
            }
            set
            {
                ReplaceParent( ref parent, value, "Parent" );
            }
        }

        /// <summary>
        /// The explicit interface setter casts. A non-null value that is not an UpdateVersionNode
        /// throws InvalidCastException.
        /// </summary>
        IWithChildren IWithParent.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = (UpdateVersionNode)value;
            }
        }

        #endregion

        #region Implementation of IEquatable<SequenceNode>

        public bool Equals( [CanBeNull] SequenceNode other )
        {
            // Two sequences are equal when their names match ignoring case. A null argument is
            // never equal.
            return CompareTo( other ) == 0;
        }

        #endregion

        #region Implementation of IComparable<SequenceNode>

        public int CompareTo( [CanBeNull] SequenceNode other )
        {
            if( other == null )
                return -1;
            // Null names sort before non-null ones, and two null names compare as equal.
            return String.Compare( Name, other.Name, StringComparison.InvariantCultureIgnoreCase );
        }

        #endregion

        #region Implementation of IEquatable<string>

        public bool Equals( [CanBeNull] string other )
        {
            // The match is ordinal and case-sensitive. Name "SEQ_A" does not equal "seq_a" here,
            // even though CompareTo between two such nodes returns 0.
            return String.Equals( Name, other );
        }

        #endregion
    }
}
