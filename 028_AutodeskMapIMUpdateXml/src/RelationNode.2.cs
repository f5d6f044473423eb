/*
 * Represents a relation held under a TableAttributeNode, identified by its ParentTable and
 * ParentColumn pair. Both names are stored through ReplaceValue with NormalizeToUpper. The pair
 * drives ordering, equality, hashing, the display text and the single unique constraint, which
 * applies per parent. The enum settings are written as XML elements and edited through localized
 * editors; XmlSerializer leaves out SplitMode and MergeMode whenever they equal their declared
 * defaults. GetFullName climbs two levels up the tree to add the owning table or feature class
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Tools.Localization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DebuggerDisplay("Relation: Table: {ParentTable}, Column: {ParentColumn}; Op={Operation,nq}")]
    [DefaultProperty("InfoText")]
    public partial class RelationNode : StructureNode, IWithUniqueConstraints, IWithParent
    {
        #region Construction

        //Needed by serialization.
        public RelationNode()
        {
            // New relations start active, and the serialization constructor below sets the same
            // default.
            active = true;
        }

        protected RelationNode( [NotNull] System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
            : base( info, context )
        {
            active = true;
        }

        #endregion            
        
        #region Properties

        /// <summary>
        /// Primary key
        /// </summary>
        [CanBeNull]
        [XmlElement( "ParentTable" )]
        [UniqueConstraintProperty( UniqueConstraintType.UsedForExtendedCheck )]
        public string ParentTable
        {
            get { return parentTable; }
            // Both key parts pass NormalizeToUpper to ReplaceValue, while CompareTo compares them
            // ignoring case.
            set { ReplaceValue( ref parentTable, value, PARENT_TABLE_ELEMENT_NAME, NormalizeToUpper ); }
        }

        /// <summary>
        /// Primary key
        /// </summary>
        [CanBeNull]
        [XmlElement( "ParentColumn" )]
        [UniqueConstraintProperty( UniqueConstraintType.UsedForExtendedCheck )]
        public string ParentColumn
        {
            get { return parentColumn; }
            set { ReplaceValue( ref parentColumn, value, PARENT_COLUMN_ELEMENT_NAME, NormalizeToUpper ); }
        }

        /// <summary>
        /// RelationType
        /// </summary>
        [XmlElement( "RelationType" )]
        [EditorAttribute( typeof( LocalizedEnumEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverterAttribute( typeof( LocalizedEnumConverter ) )]
        public RelationTypeEnum RelationType
        {
            get { return relationType; }
            set { ReplaceValue( ref relationType, value, RELATION_TYPE_ELEMENT_NAME ); }
        }

        /// <summary>
        /// Split Mode
        /// </summary>
        [XmlElement( "SplitMode" )]
        [DefaultValue( RelationSplitMode.AllowCardinalitiesOnBothSides )]
        [EditorAttribute( typeof( LocalizedEnumEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverterAttribute( typeof( LocalizedEnumConverter ) )]
        public RelationSplitMode SplitMode
        {
            get { return splitMode; }
            set { ReplaceValue( ref splitMode, value, SPLIT_MODE_ELEMENT_NAME ); }
        }

        /// <summary>
        /// Merge Mode
        /// </summary>
        [XmlElement( "MergeMode" )]
        [DefaultValue( RelationMergeMode.AllowCardinalityOne )]
        [EditorAttribute( typeof( LocalizedEnumEditor ), typeof( System.Drawing.Design.UITypeEditor ) )]
        [TypeConverterAttribute( typeof( LocalizedEnumConverter ) )]
        public RelationMergeMode MergeMode
        {
            get { return mergeMode; }
            set { ReplaceValue( ref mergeMode, value, MERGE_MODE_ELEMENT_NAME ); }
        }

        /// <summary>
        /// Indicates whether the relation is currently active or not.
        /// </summary>
        [XmlElement( "Active" )]
        public bool Active
        {
            get { return active; }
            set { ReplaceValue( ref active, value, ACTIVE_ELEMENT_NAME ); }
        }

        /// <summary>
        /// To show in UI.
        /// </summary>
        [XmlIgnore]
        [Browsable( false )]
        [NotNull]
        public string InfoText
        {
            get
            {
                // Null names format as empty text, so a relation with neither name set shows just
                // ".".
                return string.Format( "{0}.{1}", ParentTable, ParentColumn );
            }
        }
        /// <summary>
        /// Full name is an extension of the parent.name that is used to display information on the relate desktop in the designer, for example.
        /// </summary>
        /// <returns>full name</returns>
        [UsedImplicitly]
        [NotNull]
        public string GetFullName()
        {
            // A detached relation still gets a name, with an empty owner part, for example
            // "ROADS.ID:.".
            if( Parent == null )
                return string.Format( "{0}.{1}:.", ParentTable, ParentColumn );

            // The grandparent is the owning FeatureClassNode or TableNode, and both branches
            // produce "Table.Column:Owner.Attribute", for example "ROADS.ID:PIPES.ROAD_ID".
            // FeatureClassNode is tested first.
            if ( Parent.Parent is FeatureClassNode )
            {
                var featureClass = Parent.Parent as FeatureClassNode;
                return string.Format( "{0}.{1}:{2}.{3}", ParentTable, ParentColumn, featureClass.Name, Parent.Name );
            }

            if ( Parent.Parent is TableNode )
            {
                var table = Parent.Parent as TableNode;
                return string.Format( "{0}.{1}:{2}.{3}", ParentTable, ParentColumn, table.Name, Parent.Name );
            }

            // Any other grandparent, including none at all, throws NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion

        #region Delete

        /// <summary>
        /// Marks node for deletion or directly executes code to get rid of the node. Depends on node type.
        /// </summary>
        /// <returns>True, if requested operation was successful.</returns>
        public override bool Delete()
        {           
            // A detached relation reports false. Otherwise the parent attribute node performs the
            // deletion and returns its result.
            if( Parent == null )
                return false;
            return Parent.DeleteChild( this );
        }

        #endregion                      
        
        #region comparison

        /// <summary>
        /// A node that is not a RelationNode, including null, gets -1, so this relation orders
        /// before it.
        /// </summary>
        public override int CompareTo( [CanBeNull] StructureNode other )
        {
            RelationNode otherAttributeNode = other as RelationNode;
            if( otherAttributeNode == null )
                return -1;

            return CompareTo( otherAttributeNode );
        }

        public override int GetHashCode()
        {
            // The hash starts at int.MinValue, and each non-empty name is XORed into it. An empty
            // or null name rotates the hash instead, by 18 for the table and 27 for the column, so
            // which part is missing still changes the result.
            int hashCode = int.MinValue;
            if( !string.IsNullOrEmpty( ParentTable ) )
                hashCode ^= ParentTable.GetHashCode();
            else
                hashCode = XmlUpdateNode.RotateHashCode( hashCode, 18 );
            if( !string.IsNullOrEmpty( ParentColumn ) ) 
                hashCode ^= ParentColumn.GetHashCode();
            else
                hashCode = XmlUpdateNode.RotateHashCode( hashCode, 27 );
            return hashCode;
        }
        #endregion
        #region Implementation of IEquatable<RelationNode>

        public bool Equals( [CanBeNull] RelationNode other )
        {
            return CompareTo( other ) == 0;
        }
        #endregion

        #region Implementation of IComparable<RelationNode>

        public int CompareTo( [CanBeNull] RelationNode other )
        {
            if( other == null )
                return -1;
            // The column is compared before the table, in invariant culture ignoring case. For
            // example, ("B","X") against ("A","X") gives an equal column, then a positive table
            // result. Null names sort before non-null ones.
            int result = String.Compare( ParentColumn, other.ParentColumn, StringComparison.InvariantCultureIgnoreCase );
            if( result != 0 )
                return result;
            result = String.Compare( ParentTable, other.ParentTable, StringComparison.InvariantCultureIgnoreCase );
           
            return result;
        }

        #endregion

        #region Parent

        /// <summary>
        /// The explicit interface setter casts. A non-null value that is not a TableAttributeNode
        /// throws InvalidCastException.
        /// </summary>
        IWithChildren IWithParent.Parent
        {
            get { return Parent; }
            set { Parent = (TableAttributeNode)value; }
        }

        [Browsable( false )]
        [XmlIgnore]
        public TableAttributeNode Parent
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

        #endregion

        #region Implementation of IWithUniqueConstraints

        [NotNull]
        [Browsable( false )]
        [XmlIgnore]
        ICollection<UniqueConstraint> IWithUniqueConstraints.Constraints
        {
            get
            {
                // Each read builds a new one-element array. The lambda reads ParentTable and
                // ParentColumn only when it is invoked, so the key reflects the current names, for
                // example "ROADS.ID".
                return new[]
                        {
                            new UniqueConstraint( UniqueConstraintType.UniquePerParent,
                                                  () =>
                                                  string.Concat( ParentTable, ".", ParentColumn ) )
                        };
            }
        }
        #endregion
        #region DefaultNodeInitializer interface

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // Nodes marked for deletion keep their identifying names.
            if( Operation == StructureOperation.Delete )
                return;

            // A table name set earlier is kept. ParentColumn, by contrast, is always replaced with
            // a generated name such as "PARENT_COLUMN_4711".
            if( string.IsNullOrEmpty( ParentTable ) )
                ParentTable = "PARENT_TABLE_" + randomGeneratorForDefaultValues.Next( 1, 999999 );
            
            ParentColumn = "PARENT_COLUMN_" + randomGeneratorForDefaultValues.Next( 1, 999999 );

        }
        #endregion        
    }

}
