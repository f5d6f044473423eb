using System;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.AreaTopology
{
    /// <summary>
    /// Traces topological correct polygon rings.
    /// </summary>
    /// <remarks>
    /// On 15.07.2004, we decided to NOT SUPPORT self-touching polygon rings any more. Latter might show up
    /// in situations where the LinkData list is not sufficiently normalized. The problem is this: a polygon ring
    /// is self-touching if it contains a link 2 times!
    /// Former assumption was that due to 'Normalize' such links did not occur. As it seems to be, this is only
    /// correct if the traverion is traversed CCW. But unfortunately this is not always true. The CCW feature only
    /// holds on a faceware traversion level. But we build from links, thus we do NOT get any CCW existing guarantee.
    /// One might think that anyway all the self-touching polygons are CCW, as only the longest faceware traversions
    /// shall be taken..
    /// 
    /// Example, link 32 is contained 2 times in the traversion of polygon with fid 1399994. Polygon 1399994 is
    /// not CCW due to two opposite parallel link IDs 32 and 62 and ALL adjacent links having smaller IDs than
    /// these two links.
    /// </remarks>
    class Tracer : ITracer
    {
        #region ITracer Members

        /// <summary>
        /// This method traces polygon rings for a LinkDAG that is available in the environment
        /// using a given link as a starting point for tracing. Polygon Rings are checked for
        /// self-touching cases.
        /// </summary>
        /// <param name="startLink">The link to start tracing from.</param>
        /// <returns>The polygon rings found when tracing.</returns>
        public List<Ring> Trace(LinkTraversion startLink, IDictionary<Ring, Line2D> cache)
        {
            // The order matters: Analyze relies on the list starting at its smallest traversion,
            // which Normalize provides.
            List<LinkTraversion> linkList = DoTrace(startLink);

            linkList = Normalize(linkList);

            List<Ring> rings = Analyze(linkList, cache);

            return rings;
        }

        #endregion

        /// <summary>
        /// This method traces a polygon ring for the LinkDAG that is available in the environment
        /// using a given link as a starting point for tracing.
        /// </summary>
        /// <param name="startLink">The link to start tracing from.</param>
        /// <returns>The polygon ring for the start link with left or with right face.</returns>
        protected virtual List<LinkTraversion> DoTrace(LinkTraversion startLink)
        {
            List<LinkTraversion> linkList = new List<LinkTraversion>();
            LinkTraversion currentLink = startLink;

            // Follows the successor links until it returns to the start traversion; if the
            // successor links never lead back to the start, this loop does not end.
            do
            {
                linkList.Add(currentLink);

                if (currentLink.Direction == Data.Direction.StartToEnd)
                {
                    // the link ring encircles the start link on the ccw side (left side)
                    currentLink = currentLink.Link.NextLeft;
                }
                else
                {
                    // the link ring encircles the start link on the cw side (right side)
                    currentLink = currentLink.Link.PreviousLeft;
                }
            }
            while (!currentLink.Equals(startLink));

            return linkList;
        }

        /// <summary>
        /// Rotates the ring so that it starts at the smallest traversion by CompareTo, giving the
        /// same ring the same start whatever link tracing began from. For example, with ids 5, 2, 7
        /// the result is 2, 7, 5. An empty list is returned unchanged.
        /// </summary>
        protected virtual List<LinkTraversion> Normalize(List<LinkTraversion> linkList)
        {
            LinkTraversion firstLinkDirection;
            int shortRingIndex = 0;

            // Search for the LinkTraversion with the smallest ID.
            // The search is based upon the LinkTraversions sorting.
            if (linkList.Count > 0)
            {
                firstLinkDirection = linkList[0];
            }
            else
            {
                return linkList;
            }
            for (int i = 1; i < linkList.Count; ++i)
            {
                LinkTraversion tempLinkTraversion = linkList[i];
                if (tempLinkTraversion.CompareTo(firstLinkDirection) < 0)
                {
                    firstLinkDirection = tempLinkTraversion;
                    shortRingIndex = i;
                }
            }

            // The tail from the minimum onward comes first, followed by the head before it;
            // elements and cyclic order are preserved.
            var linkListNormalized = new List<LinkTraversion>(linkList.GetRange(shortRingIndex, linkList.Count - shortRingIndex));
            linkListNormalized.AddRange(linkList.GetRange(0, shortRingIndex));

            return linkListNormalized;
        }

        /// <summary>
        /// Splits a traced link cycle into simple rings. Whenever a node point is visited a second
        /// time, the closed sub-loop between the two visits is cut out as a separate ring. Note
        /// that linkList is modified in place.
        /// </summary>
        private List<Ring> Analyze(List<LinkTraversion> linkList, IDictionary<Ring, Line2D> cache)
        {
            List<Ring> rings = new List<Ring>();
            HashMap<Point2D, int> linkListHashMap = new HashMap<Point2D, int>();
            Point2D nodePoint;

            // Start node of the first (normalized) element in the linkList
            if (linkList.Count > 0)
            {
                // The start node of the first traversion depends on direction: Start for CCW and
                // End otherwise. It is stored at index 0 so that a return to the start node is
                // detected.
                LinkTraversion tempLinkTraversion = linkList[0];
                if (tempLinkTraversion.Direction == Data.Direction.StartToEnd)
                {
                    nodePoint = tempLinkTraversion.Link.Line.Start;
                }
                else
                {
                    nodePoint = tempLinkTraversion.Link.Line.End;
                }
                linkListHashMap.Add(nodePoint, 0);
            }
            // The last traversion's end node is skipped because it closes back to the first node.
            for (int index = 0; index < linkList.Count - 1; ++index)
            {
                LinkTraversion tempLinkTraversion = linkList[index];
                if (tempLinkTraversion.Direction == Data.Direction.StartToEnd)
                {
                    nodePoint = tempLinkTraversion.Link.Line.End;
                }
                else
                {
                    nodePoint = tempLinkTraversion.Link.Line.Start;
                }

                // Put reports false when the point is already mapped, meaning the ring touches
                // itself at this node.
                if (!linkListHashMap.Put(nodePoint, index + 1))
                {
                    // we have no returns from 'Put', that is we have a polygon self-touch at this node
                    // first we remove the polygon rings that left-over from this self-touch..
                    int tempIndex = linkListHashMap[nodePoint];
                    // Takes the traversions from the earlier visit up to the current one. For
                    // example, a first visit at tempIndex 2 with index 5 takes 4 traversions.
                    var ringLeft = new List<LinkTraversion>(linkList.GetRange(tempIndex, index + 1 - tempIndex));
                    linkList.RemoveRange(tempIndex, index + 1 - tempIndex);  // rings removed!

                    // ..second we must remove all the nodepoints of this ring..
                    for (int index1 = 0; index1 < ringLeft.Count - 1; ++index1)  // exclude overhanging parts
                    {
                        LinkTraversion tempLinkTraversion2 = ringLeft[index1];
                        if (tempLinkTraversion2.Direction == Data.Direction.StartToEnd)
                        {
                            nodePoint = tempLinkTraversion2.Link.Line.End;
                        }
                        else
                        {
                            nodePoint = tempLinkTraversion2.Link.Line.Start;
                        }
                        // Node points of the removed loop are unmapped so that later traversions
                        // passing them do not trigger false touches; the final point is kept
                        // because it is the shared touch node.
                        linkListHashMap.Remove(nodePoint);
                    }

                    // ..third, we create a Ring from the self-touching ring and..
                    // ..fourth, we add the ring to our rings..
                    ringLeft = Normalize(ringLeft);
                    var tmpPolygonRing = Ring.CreateRing(ringLeft, cache);
                    rings.Add(tmpPolygonRing);

                    // ..fifth, we continue with the delivered ring..
                    index = tempIndex - 1;
                    // next polygon starts at 'tempIndex'. Thus we set 'index = tempIndex - 1', as 'index++'
                    // is executed after ending the iteration.
                }
            }
            if (linkList.Count > 0)
            {
                // here, we must insert the remaining (self-touching parts) of the loop with another loop..
                rings.Add(Ring.CreateRing(linkList, cache));  // ..no normalizing needed..
            }
            return rings;
        }
    }
}
