using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// This is an equatable pair value that is serializabel.
    /// </summary>
    /// <typeparam name="T">The type of the pair instance.</typeparam>
    [Serializable]
    [DefaultProperty("RepresentationText")]
    [DebuggerDisplay("Pair: {First}; {Second}")]
    public partial class Pair<T> : ICloneable, IEquatable<Pair<T>>
    {
        /// <summary>
        /// Holds the first value of the pair.
        /// </summary>
        private T first;

        /// <summary>
        /// Holds the second value of the pair.
        /// </summary>
        private T second;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pair{T}"/> class.
        /// </summary>
        public Pair()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Pair{T}"/> class.
        /// </summary>
        /// <param name="first">The first item of the pair.</param>
        /// <param name="second">The second item of the pair.</param>
        public Pair(T first, T second)
        {
            // The values are stored as given and not copied, so changing a reference-type item
            // also changes the pair; use Clone for an independent copy.
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// Gets or sets the first item of the pair.
        /// </summary>
        [XmlAttribute]
        public T First
        {
            get { return first; }
            set { first = value; }
        }

        /// <summary>
        /// Gets or sets the second item of the pair.
        /// </summary>
        [XmlAttribute]
        public T Second
        {
            get { return second; }
            set { second = value; }
        }

        /// <summary>
        /// Gets the representation text of the pair.
        /// </summary>
        [NotNull]
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public string RepresentationText => $"{First} - {Second}";

        /// <summary>
        /// Clones the current instance.
        /// </summary>
        /// <returns>The clone object of this instance.</returns>
        [NotNull]
        public object Clone()
        {
            // Items that can be cloned are deep-copied one by one; a null item stays default(T) in
            // the copy.
            if (typeof(ICloneable).IsAssignableFrom(typeof(T)))
            {
                var first = default(T);
                var second = default(T);

                if (First != null)
                {
                    first = (T)((ICloneable)First).Clone();
                }

                if (Second != null)
                {
                    second = (T)((ICloneable)Second).Clone();
                }

                return new Pair<T>(first, second);
            }

            // A value type that does not implement ICloneable is copied by plain assignment, which
            // copies only the fields it holds.
            if (typeof(T).IsValueType)
            {
                return new Pair<T>(First, Second);
            }

            // A reference type that is not ICloneable cannot be copied safely, so Clone throws
            // rather than sharing the references.
            throw new NotSupportedException("T is not cloneable or no value type");
        }

        /// <summary>
        /// Checks for equality with the specified object.
        /// </summary>
        /// <param name="obj">The instance to be checked.</param>
        /// <returns><c>true</c> if the objects are considered equal; otherwise, <c>false</c>.</returns>
        public override bool Equals([CanBeNull] object obj)
        {
            var pair = obj as Pair<T>;
            if (pair == null)
            {
                return false;
            }

            return Equals(pair);
        }

        /// <summary>
        /// Checks for equality with the specified <see cref="Pair{T}"/> object.
        /// </summary>
        /// <param name="other">The instance to be checked.</param>
        /// <returns><c>true</c> if the objects are considered equal; otherwise, <c>false</c>.</returns>
        public bool Equals([CanBeNull] Pair<T> other)
        {
            if (other == null)
            {
                return false;
            }

            // The default comparer handles null items and uses IEquatable of T when T provides it,
            // so two nulls count as equal.
            if (!EqualityComparer<T>.Default.Equals(First, other.First))
            {
                return false;
            }

            // Order matters: a pair of (a, b) is not equal to a pair of (b, a).
            return EqualityComparer<T>.Default.Equals(Second, other.Second);
        }

        /// <summary>
        /// Gets an object that serves as hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        /// <remarks>
        /// * We are using Rotate because    a.GetHashCode() xor b.GetHashCode()
        ///                                  is always zero if two objects are equal
        ///                
        /// * first.GetType().GetHashCode() is added to prevent a hash sign inversion
        /// if order of two objects are different. </remarks>
        public override int GetHashCode()
        {
            // Rotating the two item hashes by different amounts keeps equal items from cancelling
            // each other out under xor and makes swapped pairs usually hash differently.
            var hash = 0;

            if (First != null)
            {
                // A null item adds nothing, so a pair with two nulls hashes to 0.
                hash ^= XmlUpdateNode.RotateHashCode(First.GetHashCode(), 11);
            }

            if (Second != null)
            {
                hash ^= XmlUpdateNode.RotateHashCode(Second.GetHashCode(), 22);
            }

            return hash;
        }
    }
}
