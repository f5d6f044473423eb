/*
 * An immutable closed ring made of an ordered sequence of link traversions, with the enclosed area
 * computed once when the ring is created. Its geometry is built by joining the line segments of
 * the traversed links in order, reversing those of links walked from end to start, and it can be
 * cached in a dictionary supplied by the caller and keyed by the ring. The ring is exposed as a
 * read-only IList, so every mutating member throws NotSupportedException. Equality compares
 * traversions one by one in order, the hash comes from the first traversion only, and ordering
 * compares by hash, then by length, then element by element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tracing.Data;
namespace Autodesk.Map.IM.AreaTopology.Data
{
    /// <summary>
    /// Value object.
    /// </summary>
    internal class Ring : IList<LinkTraversion>, IComparable<Ring>, IEquatable<Ring>
    {
        #region Fields

        /// <summary>
        /// Copied from the caller's list in CreateRing and never changed afterwards.
        /// </summary>
        private LinkTraversion[] _traversions;
        /// <summary>
        /// Loop area of the aggregated geometry, computed once in CreateRing.
        /// </summary>
        private double _area;

        #endregion
        #region Constructor

        /// <summary>
        /// Constructs a ring object from an array of LinkTraversions.
        /// </summary>
        private Ring(LinkTraversion[] data, double area)
        {
            _traversions = data;
            _area = area;
        }

        #endregion
        #region Internal Properties

        /// <summary>
        /// Gets the area of the enclosed internal part of the ring.
        /// </summary>
        internal double Area { get { return _area; } }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Calculates the geometry represented by the ring's linktraversions.
        /// </summary>
        /// <returns>The geometry represented by the ring's linktraversions.</returns>
        internal Line2D CalculateGeometry()
        {
            return CalculateGeometry(_traversions);
        }

        internal Line2D GetGeometry(IDictionary<Ring, Line2D> cache)
        {
            // Without a cache the geometry is rebuilt from the traversions on every call.
            if (null == cache)
            {
                return CalculateGeometry(_traversions);
            }

            Line2D result;
            // The lookup relies on the ring's Equals and GetHashCode, so an equal ring built
            // separately hits the same cache entry.
            if (!cache.TryGetValue(this, out result))
            {
                result = CalculateGeometry(_traversions);
                
                // Add is safe here because TryGetValue has just shown that the key is missing.
                cache.Add(this, result);
            }
                
            return result;
        }



        #endregion
        #region Interface implementation IList<LinkTraversion>

        public int IndexOf(LinkTraversion value)
        {
            LinkTraversion[] traversions = _traversions;
            for (int i = 0; i < traversions.Length; i++)
            {
                if (traversions[i].Equals(value))
                {
                    return i;
                }
            }
            return -1;
        }

        void IList<LinkTraversion>.Insert(int index, LinkTraversion value)
        {
            throw new NotSupportedException();
        }

        void IList<LinkTraversion>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public LinkTraversion this[int index]
        {
            get { return _traversions[index]; }
            // Writes through the indexer are rejected, matching IsReadOnly.
            set { throw new NotSupportedException(); }
        }
        #endregion
        #region Interface implementation ICollection<LinkTraversion>

        void ICollection<LinkTraversion>.Add(LinkTraversion value)
        {
            throw new NotSupportedException();
        }

        void ICollection<LinkTraversion>.Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(LinkTraversion value)
        {
            LinkTraversion[] traversions = _traversions;
            for (int i = 0; i < traversions.Length; i++)
            {
                if (traversions[i].Equals(value))
                {
                    return true;
                }
            }
            return false;
        }

        public void CopyTo(LinkTraversion[] array, int index)
        {
            LinkTraversion[] traversions = _traversions;
            for (int i = 0; i < traversions.Length; i++)
            {
                // The target array needs Count free slots starting at index; otherwise an
                // IndexOutOfRangeException is thrown after part of the ring has already been
                // copied.
                array[index++] = traversions[i];
            }
        }

        bool ICollection<LinkTraversion>.Remove(LinkTraversion value)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return _traversions.Length; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        #endregion
        #region Interface implementation IEnumerable<LinkTraversion>

        public IEnumerator<LinkTraversion> GetEnumerator()
        {
            return ((IEnumerable<LinkTraversion>)_traversions).GetEnumerator();
        }

        #endregion
        #region Interface implementation IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
        #region Interface implementation IComparable<Ring>

        public int CompareTo(Ring ring)
        {
            if (ReferenceEquals(this, ring))
            {
                return 0;
            }
            // Hash codes are compared first, so for hashes 5 and 9 the result is -1 without
            // looking at any traversion.
            var hashCode = GetHashCode();
            var ringHashCode = ring.GetHashCode();
            if (hashCode < ringHashCode)
            {
                return -1;
            }
            if (hashCode > ringHashCode)
            {
                return +1;
            }

            int length = _traversions.Length;

            var data2 = ring._traversions;
            if (length != data2.Length)
            {
                // With equal hashes the shorter ring sorts first; a ring of 4 traversions against
                // one of 6 gives -2.
                return length - data2.Length;
            }



            // Rings of the same length are ordered by the first traversion that differs.
            for (int i = 0; i < length; i++)
            {
                var result = _traversions[i].CompareTo(data2[i]);
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }

        #endregion
        #region Equality comparers

        public override int GetHashCode()
        {
            if (_traversions.Length == 0)
            {
                return 0;
            }



            // Only the first traversion feeds the hash, complemented bitwise; rings that are equal
            // share that traversion and so share the hash. Rings that start the same way but
            // differ later collide and are separated by Equals or CompareTo.
            return ~(_traversions[0].GetHashCode());
        }

        public override bool Equals(object obj)
        {
            // A non-Ring argument becomes null through the cast before being passed on to
            // Equals(Ring).
            var ring = obj as Ring;
            return Equals(ring);
        }

        #endregion
        #region Interface implementation IEquatable<Ring>

        public bool Equals(Ring ring)
        {
            if (ReferenceEquals(this, ring))
            {
                return true;
            }
            // Equal rings need the same length and the same traversions at the same positions, so
            // the same cycle started at a different traversion does not count as equal.
            int length = _traversions.Length;
            var data2 = ring._traversions;
            if (length != data2.Length)
            {
                return false;
            }
            for (int i = 0; i < length; i++)
            {
                if (!_traversions[i].Equals(data2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
        #region Factory

        internal static Ring CreateRing(List<LinkTraversion> linkTraversions)
        {
            return CreateRing(linkTraversions, null);
        }

        internal static Ring CreateRing(List<LinkTraversion> linkTraversions, IDictionary<Ring, Line2D> cache)
        {
            // An empty list is rejected, so every ring created by the factory holds at least one
            // traversion.
            if (linkTraversions.Count == 0)
            {
                throw new ArgumentException();
            }
            LinkTraversion[] traversions = new LinkTraversion[linkTraversions.Count];
            // Copying means that later changes to the caller's list do not affect the ring.
            linkTraversions.CopyTo(traversions, 0);
            var line = CalculateGeometry(traversions);
            // The area is taken from the aggregated line before the ring exists, so the field is
            // set once and never recomputed.
            double area = line.CalculateLoopArea();
            Ring result = new Ring(traversions, area);
            
            if (null != cache)
            {
                // The indexer overwrites any entry for an equal ring, whereas GetGeometry only
                // adds on a miss.
                cache[result] = line;
            }

            return result;
        }

      
        #endregion

        #region Aggregate Calculations

        /// <summary>
        /// This methods aggregates all the LineSegments of the LinkTraversions in
        /// traversions.
        /// </summary>
        /// <returns>An aggregated Line2D. The Line2D at this time have discontinuities
        /// but this will be resolved in a subsequent step and so the returned Line2D
        /// must not used without further processing.</returns>
        private static Line2D CalculateGeometry(LinkTraversion[] traversions)
        {
            List<LineSegment2D> linesSegments2D = new List<LineSegment2D>();

            for (int i = 0; i < traversions.Length; i++)
            {
                Line2D line = traversions[i].Link.Line;
                // For an end-to-start traversal the link's segments are taken from last to first
                // and each one is reversed, so segments s0, s1 become reversed s1 followed by
                // reversed s0.
                if (traversions[i].Direction == Direction.EndToStart)
                {
                    for (int j = line.Count - 1; j >= 0; j--)
                    {
                        linesSegments2D.Add(line[j].GetReversed());
                    }
                }
                else
                {
                    for (int j = 0; j < line.Count; j++)
                    {
                        linesSegments2D.Add(line[j]);
                    }
                }
            }

            // Segments from consecutive traversions are joined in traversal order into one Line2D.
            return new Line2D(linesSegments2D);
        }

        #endregion
    }
}
