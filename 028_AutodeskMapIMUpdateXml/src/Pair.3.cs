using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Holds two values of the same type.
    /// Useful when used together with the PropertyGrid, which can not edit HashTables, Dictionaries and such.
    /// </summary>
    /// <typeparam name="T">Type of the values. Should implement the ICloneable interface or be a ValueType, so that the Clone method can be used.</typeparam>
    [Serializable]
    [DefaultProperty("RepresentationText")]    
    [DebuggerDisplay("Pair: {First}; {Second}")]
    public partial class Pair<T> : ICloneable
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Pair{T}"/> class.
        /// </summary>
        public Pair()
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pair{T}"/> class.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        public Pair( T first, T second )
        {
            this.first = first;
            this.second = second;
        }

        #endregion

        #region Properties

        /// <summary>
        /// First value of the pair.
        /// </summary>
        [XmlAttribute]
        public T First
        {
            get { return first; }
            set { first = value; }
        }

        /// <summary>
        /// Second value of the pair.
        /// </summary>
        [XmlAttribute]
        public T Second
        {
            get { return second; }
            set { second = value; }
        }

        /// <summary>
        /// A representaion string. Is shown by the PropertyGrid for this type.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [NotNull]
        public string RepresentationText
        {
            get
            {
                return string.Format("{0} - {1}", First, Second );
            }
        }

        #endregion

        # region ICloneable Members

        /// <summary>
        /// Creates a new pair that is a copy of the current pair.
        /// Only works when T is ValueType or implements ICloneable.
        /// </summary>
        /// <returns>A new pair that is a copy of this pair.</returns>          
        [NotNull]
        public object Clone()
        {
            // References are cloned element by element; a null element stays null in the copy
            // instead of being cloned.
            if( typeof( ICloneable ).IsAssignableFrom( typeof( T ) ) )
            {
                T first = default( T );
                T second = default( T );
                if( !ReferenceEquals( null, First ) )
                    first = (T)( (ICloneable)First ).Clone();
                if( !ReferenceEquals( null, Second ) )
                    second = (T)( (ICloneable)Second ).Clone();
                return new Pair<T>(first,second);
            }
            // Value types are copied on assignment, so passing the same values gives an
            // independent pair.
            if( typeof( T ).IsValueType )
            {
                return new Pair<T>( First, Second );
            }
            // Any T that is neither cloneable nor a value type (for example a plain reference
            // class) cannot be copied, so callers must not clone such pairs.
            throw new NotSupportedException( "T is not cloneable or no value type" );
        }

        #endregion
        
        #region comparison

        public override bool Equals( [CanBeNull] object obj )
        {
            Pair<T> other = obj as Pair<T>;
            if( other == null )
                return false;
            return Equals( other );
        }
        
        public bool Equals( [CanBeNull] Pair<T> other )
        {
            if( other == null ) 
                return false;
            // EqualityComparer<T>.Default handles null values, so two pairs with null in the same
            // slot compare equal.
            if( !EqualityComparer<T>.Default.Equals( this.First, other.First ) )
                return false;
            return EqualityComparer<T>.Default.Equals( this.Second, other.Second );
        }

        /// <summary>
        /// Equal pairs have equal values, so they get equal hash codes; rotating by different
        /// amounts keeps (a, b) and (b, a) from colliding just because XOR is symmetric.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            // A null value adds nothing, so a pair of two nulls hashes to 0.
            if( !ReferenceEquals( null, First ) )
                hashCode ^= XmlUpdateNode.RotateHashCode( First.GetHashCode(), 11 );
            if( !ReferenceEquals( null, Second ) ) 
                hashCode ^= XmlUpdateNode.RotateHashCode( Second.GetHashCode(), 22 );
            return hashCode;
        }

        #endregion
    }

}
