/*
 * Walks one face boundary link by link from a start traversion until it returns to that
 * traversion. It follows NextLeft when a link is walked start-to-end and PreviousLeft otherwise.
 * Lazy links are loaded through TopologyData along the way. If it meets a deleted or geometry-less
 * link, or two consecutive links that do not join as expected, it passes the suspect points to
 * TopologyTransaction.AnalyzeConnections and restarts the walk from the start. The result is the
 * ordered list of traversions around the boundary, or an empty list when the start link itself is
 * unusable.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    using Autodesk.Map.IM.Collections.Generic;

    /// <summary>
    /// Preloads links during area topology tracing.
    /// During the trace, those links are untraced links and are used
    /// for making new areas.
    /// </summary>
    internal class PreloadingTracer : Tracer
    {
        /// <summary>
        /// Loads lazy links during the walk.
        /// </summary>
        private TopologyData _data;
        /// <summary>
        /// Receives AnalyzeConnections calls for points where the walked boundary is inconsistent,
        /// just before the walk restarts.
        /// </summary>
        private TopologyTransaction _transaction;

        internal PreloadingTracer(TopologyData data,
                TopologyTransaction transaction)
        {
            _data = data;
            _transaction = transaction;
        }

        /// <summary>
        /// The loop ends only in two ways: returning on an unusable start link, or reaching
        /// startLink again after at least one traversion was collected.
        /// </summary>
        protected override List<LinkTraversion> DoTrace(LinkTraversion startLink)
        {
            List<LinkTraversion> links = new List<LinkTraversion>();

            LinkTraversion traversion = startLink;
            Link prevLink = null;
            Point2D prevPoint = Point2D.Undefined;

            // Points already passed to AnalyzeConnections in this trace, so each point is analyzed
            // at most once.
            HashSet<Point2D> analyzedPoints = new HashSet<Point2D>();

            while (true)
            {
                Link link = (Link)traversion.Link;

                // PreloadLinksForTrace first asks the reader to load links along this trace
                // direction in bulk. The second IsLazy check loads just this link if the preload
                // did not cover it.
                if (link.IsLazy)
                {
                    _data.PreloadLinksForTrace(link.FidGeom,
                        traversion.Direction);
                    if (link.IsLazy) // may be already loaded by raw-data reading
                    {
                        link.Load();
                    }
                }

                // check if the link is weird, if it is, the next link will be invalid;
                bool isWeird = link.IsDeleted || (link.Line == null) || (link.Line.Count == 0);

                // For a deleted or empty link, step back to the previous link, analyze the
                // endpoint where the walk left it, and restart. The assertion requires that point
                // to be new, so the same analysis is not repeated.
                if (isWeird)
                {
                    if (prevLink == null)
                    {
                        // the trace is on the weird link itself
                        return links;
                    }

                    link = prevLink;
                    traversion = links[links.Count - 1];
                    // The exit point of prevLink: its End when walked start-to-end, otherwise its
                    // Start.
                    Point2D analyzePoint = (traversion.Direction == Data.Direction.StartToEnd)
                        ? link.Line.End : link.Line.Start;

                    Assure.True(analyzedPoints.Put(analyzePoint));

                    _transaction.AnalyzeConnections(analyzePoint);

                    // links[0] is always startLink, because it is added first and again after each
                    // restart. Clearing the list keeps the closing check below from firing
                    // immediately.
                    traversion = links[0];
                    links.Clear();
                    link = (Link)traversion.Link;
                }
                else if (prevLink != null)
                {
                    // check:
                    // 1) if the link is neighbor of the previous link
                    // 2) if the common point of the links is valid
                    bool ok;
                    // Walking start-to-end, this link's PreviousRight must be the previous link
                    // and its Start must equal prevPoint. Walking the other way, NextRight and End
                    // must match instead.
                    if (traversion.Direction == Data.Direction.StartToEnd)
                    {
                        ok = link.PreviousRight.Link.Equals(prevLink) &&
                            link.Line.Start.Equals(prevPoint);
                    }
                    else
                    {
                        ok = link.NextRight.Link.Equals(prevLink) &&
                           link.Line.End.Equals(prevPoint);
                    }
                    if (!ok)
                    {
                        // Analyzes whichever of the four endpoints of both links are new. The
                        // assertion demands at least one, so a mismatch always brings fresh
                        // analysis before the restart.
                        int cnt = 0;

                        if (analyzedPoints.Put(prevLink.Line.Start))
                        {
                            _transaction.AnalyzeConnections(prevLink.Line.Start);
                            cnt++;
                        }
                        if (analyzedPoints.Put(prevLink.Line.End))
                        {
                            _transaction.AnalyzeConnections(prevLink.Line.End);
                            cnt++;
                        }
                        if (analyzedPoints.Put(link.Line.Start))
                        {
                            _transaction.AnalyzeConnections(link.Line.Start);
                            cnt++;
                        }
                        if (analyzedPoints.Put(link.Line.End))
                        {
                            _transaction.AnalyzeConnections(link.Line.End);
                            cnt++;
                        }

                        Assure.NotEquals(0, cnt);

                        traversion = links[0];
                        links.Clear();
                        link = (Link)traversion.Link;
                    }
                }
                // The Count check lets the first iteration, where traversion is startLink, pass
                // without ending the walk.
                if ((links.Count > 0) && traversion.Equals(startLink))
                {
                    break;
                }
                links.Add(traversion);

                // Records the exit point and the next left-side traversion; prevPoint and prevLink
                // feed the neighbor check of the next iteration.
                if (traversion.Direction == Data.Direction.StartToEnd)
                {
                    prevPoint = link.Line.End;
                    traversion = link.NextLeft;
                }
                else
                {
                    prevPoint = link.Line.Start;
                    traversion = link.PreviousLeft;
                }
                prevLink = link;
            }
            return links;
        }
    }
}
