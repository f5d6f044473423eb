/*
 * Identifies one directed pass over a topology link by pairing the link with the direction it is
 * walked in. Value equality, hashing and ordering let traversals serve as keys and be sorted. Two
 * traversals match only when both the direction and the link match, and a null link marks an empty
 * traversal.
 */
using System;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.AreaTopology.Data
{
    internal struct LinkTraversion : IComparable<LinkTraversion>, IEquatable<LinkTraversion>
    {
        internal ILink Link;
        internal Direction Direction;

        internal LinkTraversion( ILink link, Direction direction )
        {
            Link = link;
            Direction = direction;
        }

        public override bool Equals(object obj)
        {
            return obj is LinkTraversion && Equals((LinkTraversion)obj);
        }

        /// <summary>
        /// A null link equals only another null link with the same direction. Otherwise equality is
        /// delegated to the link's own Equals.
        /// </summary>
        public bool Equals(LinkTraversion obj)
        {
            if (Direction == obj.Direction)
            {
                if (Link != null)
                {
                    return Link.Equals(obj.Link);
                }
                else
                {
                    return obj.Link == null;
                }
            }
            else
            {
                return false;
            }
        }

        public static bool operator ==(LinkTraversion x, LinkTraversion y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(LinkTraversion x, LinkTraversion y)
        {
            return !x.Equals(y);
        }

        /// <summary>
        /// For EndToStart the link hash is shifted left and right by 16 bits and the results are
        /// ORed. The two directions of one link therefore usually hash differently, while equal
        /// traversals still hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int result = Link == null ? 0 : Link.GetHashCode();
            if (Direction == Direction.EndToStart)
            {
                result = (result << 16) | (result >> 16);
            }
            return result;
        }

        /// <summary>
        /// Orders by link first, with a null link before any other. For the same link, StartToEnd
        /// sorts before the other direction, so a sorted list keeps both passes of a link next to
        /// each other.
        /// </summary>
        public int CompareTo(LinkTraversion obj)
        {
            int linkCompare;
            if (Link == null)
            {
                linkCompare = obj.Link == null ? 0 : -1;
            }
            else
            {
                linkCompare = Link.CompareTo(obj.Link);
            }
            if (linkCompare == 0)
            {
                if (Direction == obj.Direction)
                {
                    return 0;
                }
                else if (Direction == Direction.StartToEnd)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return linkCompare;
            }
        }

        internal bool IsNull
        {
            get { return Link == null; }
        }
    }
}
