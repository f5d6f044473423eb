using System;
using System.Collections.Generic;

using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology
{
	/// <summary>
	/// In case there can be more than two <see cref="ILink"/>s connected to a point,
	/// sorts them in clockwise pairs. That is, it marks the neighbouring links of the connected ones.
	/// </summary>
	internal class ConnectionAnalyzer : IConnectionAnalyzer
	{
		/// <summary>
		/// Analyzes the connections of a link to the given coordinate.
		/// </summary>
		/// <param name="point"> The Location which we are interested in.</param>
		/// <param name="links">The list of links that connect in the interested location.</param>
		/// <param name="replacer">A LineSegmentReplacer to aid analysis.</param>
		public void AnalyzeConnections(Point2D point, List<ILink> links, LineSegmentReplacer replacer)
		{
			// The two lists are filled in step, so index i in traversions always pairs with index
			// i in lines.
			List<LinkTraversion> traversionsCol = new List<LinkTraversion>(links.Count);
			List<Line2D> lines = new List<Line2D>(links.Count);

			for (int i = 0; i < links.Count; i++)
			{
				ILink currentLink = links[i];
				Line2D currentLine = currentLink.Line;
				if (currentLine.Start.Equals(point))
				{
					LinkTraversion traversion = new LinkTraversion(currentLink, Direction.StartToEnd);
					traversionsCol.Add(traversion);
					lines.Add(currentLine);
				}
				// Not an else: a closed link that starts and ends at the point is added twice,
				// once for each direction.
				if (currentLine.End.Equals(point))
				{
					LinkTraversion traversion = new LinkTraversion(currentLink, Direction.EndToStart);
					traversionsCol.Add(traversion);
					lines.Add(currentLine);
				}
			}
			LinkTraversion[] traversions = traversionsCol.ToArray();
			int arrayLength = traversions.Length;
			// With one or two traversions every order is already circular, so sorting is skipped
			// and input order is kept.
			if (arrayLength > 2)
			{
				LineSegment2D[] linePoints = new LineSegment2D[arrayLength];
				for (int i = 0; i < arrayLength; i++)
				{
					Line2D currentLine = lines[i];
					LinkTraversion currentTraversion = traversions[i];
					if (currentTraversion.Direction == Direction.StartToEnd)
					{
						linePoints[i] = currentLine.StartSegment;
					}
					else
					{
						// Reversed so every segment points away from the node, which makes the
						// directions comparable.
						linePoints[i] = currentLine.EndSegment.GetReversed();
					}
				}

				double[] directions = CalculateDirections(linePoints, replacer);

				LinkTraversionSortInformation[] sortInfos = new LinkTraversionSortInformation[arrayLength];
				for (int i = 0; i < arrayLength; i++)
				{
					sortInfos[i] = new LinkTraversionSortInformation(traversions[i], directions[i]);
				}

				// Sorts traversions in step with their sort keys, so both arrays end up in the
				// same order.
				Array.Sort(sortInfos, traversions, ComparableComparer<LinkTraversionSortInformation>.Instance);
			}
			for (int i = 0; i < traversions.Length; i++)
			{
				LinkTraversion current = traversions[i];

				// The neighbour is the previous entry, wrapping around: with three traversions,
				// entry 0 takes entry 2.
				int indexMine = i == 0 ? (traversions.Length - 1) : (i - 1);
				LinkTraversion mine = traversions[indexMine];

				if (current.Direction == Direction.StartToEnd)
				{
					// Here the same traversion would occur too
					current.Link.PreviousLeft = mine;
				}
				else
				{
					// An EndToStart traversion means the link ends here, so the neighbour is
					// recorded as NextLeft instead.
					current.Link.NextLeft = mine;
				}
			}
		}

		/// <summary>
		/// Calculates the angles of each linesegment to the first point of the first segment.
		/// </summary>
		/// <param name="lineSegments">The line segments the angles of.</param>
		/// <param name="replacer">A LineSegementReplacer to aid analysis.</param>
		/// <returns>An array containing the directions.</returns>
		private static double[] CalculateDirections(LineSegment2D[] lineSegments, LineSegmentReplacer replacer)
		{
			int length = lineSegments.Length;
			double[] directions = new double[length];
			for (int i = 0; i < length; ++i)
			{
				LineSegment2D refSegment = lineSegments[i];
				// Replace with best matching 
				LineSegment2D bestMatchLeft = null;
				LineSegment2D bestMatchRight = null;
				// Stays negative unless a later segment can be replaced, which is what the check
				// after the loop relies on.
				int bestMatchIndex = Int32.MinValue;
				Double bestMatchMinimalDistance = Double.NegativeInfinity;
				for (int j = i + 1; j < length; ++j)
				{
					Line2D union;
					Line2D right;
					if (replacer.TryReplaceSegments(refSegment, lineSegments[j], out union, out right))
					{
						// A one-segment union uses the whole reference length; otherwise the
						// abscissa where its last segment begins. The longest match wins.
						double minDist = (union.Count == 1 ? refSegment.CalculateLength() : refSegment.AbscissaOf(union[union.Count - 2].End));
						if (minDist > bestMatchMinimalDistance)
						{
							bestMatchMinimalDistance = minDist;
							bestMatchLeft = union[0];
							bestMatchRight = right[0];
							bestMatchIndex = j;
						}
					}
				}
				if (bestMatchIndex >= 0)
				{
					lineSegments[i] = bestMatchLeft;
					lineSegments[bestMatchIndex] = bestMatchRight;
					// NOTE: here we need to reevaluate, because the direction will vary as well as the comparison with the replacements.
					i = -1; // Makes sure that i = 0 in next iteration.
				}
				else
				{
					directions[i] = refSegment.VectorAt(0.0).Direction;
				}
			}
			return directions;
		}

		/// <summary>
		/// Compares <see cref="LinkTraversionSortInformation"/>s. That is, tests for their clockwise order.
		/// </summary>
		private class LinkTraversionSortInformation : IComparable<LinkTraversionSortInformation>
		{
			private LinkTraversion mTraversion;
			private double mDirection;

			public LinkTraversionSortInformation(LinkTraversion traversion, double direction)
			{
				mTraversion = traversion;
				mDirection = direction;
			}

			public int CompareTo(LinkTraversionSortInformation obj)
			{
				int result = mTraversion.CompareTo(obj.mTraversion);
				// Equal traversions compare equal before any angle is checked.
				if (result == 0)
				{
					return 0;
				}

				double angle = mDirection - obj.mDirection;
				if (angle > 0.0)
				{
					return 1;
				}
				if (angle < 0.0)
				{
					return -1;
				}

				// When the directions tie, the whole links' start-to-end vectors decide the order.
				Line2D commonLine = mTraversion.Link.Line;
				Line2D otherLine = obj.mTraversion.Link.Line;
				Vector2D ourVector = new Vector2D(commonLine.Start, commonLine.End);
				Vector2D otherVector = new Vector2D(otherLine.Start, otherLine.End);

				if (!ourVector.Equals(otherVector))
				{
					angle = ourVector.Direction - otherVector.Direction;
					if (angle > 0.0)
					{
						return 1;
					}
					if (angle < 0.0)
					{
						return -1;
					}
				}
                // As a last resort, the order comes from the traversion comparison. It is flipped
                // for lines drawn right-to-left, or downward when vertical, so the result depends
                // on the direction the line is drawn.
                if (commonLine.Start.X < commonLine.End.X ||
                    commonLine.Start.X == commonLine.End.X && commonLine.Start.Y < commonLine.End.Y)
                {
					return result;
				}
				return -result;
			}
		}
	}
}
