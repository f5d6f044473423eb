/*
 * Fills a label feature's geometry and attributes from a label definition and the parent feature
 * it labels. The parameterless ApplyLabelDef overload finds the parent geometry (from a per-row
 * select for attribute tables) and cuts a line down to one anchor segment. It takes a position and
 * orientation from that anchor, shifts the position by the definition's offsets, and lets
 * CommonLabelDirection settle the final orientation and alignments. The point overload skips all
 * of that and uses the given placement with the definition's own alignments. Both overloads end in
 * SetAllAttributes, which also runs the definition's text query; UpdateLabelText reruns only that
 * query.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common;

/// <summary>
/// Wrapper for the label feature that applies <see cref="T:Autodesk.Map.IM.Data.LabelDef" />.
/// </summary>
/// <remarks>
/// <para>
/// Set one of the values available via <see cref="P:Autodesk.Map.IM.Data.DAL.Structure.Common.CommonLabelDefFeature.LABEL_DEF_ID" /> to
/// set the label definition associated with the label feature.
/// </para>
/// </remarks>
internal class CommonLabelDefFeature
{
	private const string ORIENTATION_COLUMN = "ORIENTATION";

	private const string GEOM_COLUMN = "GEOM";

	private const string LABEL_TEXT_COLUMN = "LABEL_TEXT";

	private const string LABEL_DEF_ID_COLUMN = "LABEL_DEF_ID";

	private const string FID_PARENT_COLUMN = "FID_PARENT";

	private const string PRE_COLUMN = "PRE";

	private const string SUF_COLUMN = "SUF";

	private const string HORIZONTAL_ALIGNMENT_COLUMN = "HORIZONTAL_ALIGNMENT";

	private const string VERTICAL_ALIGNMENT_COLUMN = "VERTICAL_ALIGNMENT";

	/// <summary>
	/// The feature whose geometry and attributes are overwritten; the parent feature is only read.
	/// </summary>
	private readonly Feature labelFeature;

	/// <summary>
	/// Supplies offsets, alignments, orientation mode and the SQL statements for text, geometry and
	/// scale.
	/// </summary>
	private readonly LabelDef labelDef;

	/// <summary>
	/// Gets the name of the label definition identifier column.
	/// </summary>
	public static string LABEL_DEF_ID => "LABEL_DEF_ID";

	/// <summary>
	/// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Data.DAL.Structure.Common.CommonLabelDefFeature" /> class.
	/// </summary>
	/// <param name="labelFeature">The label feature to wrap.</param>
	/// <param name="labelDef">The label definition to apply to the label feature.</param>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="labelFeature" /> is <c>null</c>.</exception>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="labelDef" /> is <c>null</c>.</exception>
	public CommonLabelDefFeature([NotNull] Feature labelFeature, [NotNull] LabelDef labelDef)
	{
		if (labelFeature == null)
		{
			throw new ArgumentNullException("labelFeature");
		}
		if (labelDef == null)
		{
			throw new ArgumentNullException("labelDef");
		}
		this.labelFeature = labelFeature;
		this.labelDef = labelDef;
	}

	/// <summary>
	/// Updates the label text without changing any of the label feature's geometry or other attributes, including 
	/// the label definition ID.
	/// </summary>
	/// <param name="parentFeature">The feature to which the label feature belongs.</param>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="parentFeature" /> is <c>null</c>.</exception>
	public void UpdateLabelText([NotNull] Feature parentFeature)
	{
		if (parentFeature == null)
		{
			throw new ArgumentNullException("parentFeature");
		}
		// Only LABEL_TEXT is written, so placement, orientation and FID_PARENT stay as they are
		// even if the parent has moved.
		SetString("LABEL_TEXT", GetLabelText(parentFeature));
	}

	/// <summary>
	/// Applies the stored label definition with a given point position and orientation.
	/// </summary>
	/// <param name="parentFeature">The feature to which the label feature belongs.</param>
	/// <param name="point">A point geometry specifying where to place the label.</param>
	/// <param name="orientation">Specifies cartesian orientation of the new label.</param>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="point" /> is <c>null</c>.</exception>
	/// <exception cref="T:Autodesk.Map.IM.Exception.InvalidAttributeException">If a label definition error occurs.</exception>
	public void ApplyLabelDef([NotNull] Feature parentFeature, [NotNull] Autodesk.Map.IM.Graphic.Point point, double orientation)
	{
		if (point == null)
		{
			throw new ArgumentNullException("point");
		}
		// The caller's orientation is passed through unchanged: no relative orientation,
		// text-readable flip or offset is applied, and alignments come straight from the
		// definition.
		SetAllAttributes(parentFeature, point, orientation, labelDef.HorizontalAlignment, labelDef.VerticalAlignment);
	}

	/// <summary>
	/// Applies the stored label definition.
	/// </summary>
	/// <param name="parentFeature">The feature to which the label feature belongs.</param>
	/// <exception cref="T:System.ArgumentNullException"><paramref name="parentFeature" /> is <c>null</c>.</exception>
	/// <exception cref="T:Autodesk.Map.IM.Exception.InvalidAttributeException">If a label definition error occurs.</exception>
	public void ApplyLabelDef([NotNull] Feature parentFeature)
	{
		if (parentFeature == null)
		{
			throw new ArgumentNullException("parentFeature");
		}
		// These stay null when the parent has no usable geometry, so SetAllAttributes then clears
		// the label geometry and leaves orientation and alignment attributes unchanged.
		Autodesk.Map.IM.Graphic.Geometry geometry = null;
		double? orientation = null;
		string horizontalAlignment = null;
		string verticalAlignment = null;
		Autodesk.Map.IM.Graphic.Geometry geometry2 = GetGeometry(parentFeature);
		if (geometry2 != null)
		{
			Autodesk.Map.IM.Graphic.Geometry anchorGeometry = GetAnchorGeometry(geometry2);
			double parentAnchorMathOrientation;
			// A point has no direction of its own, so a relative orientation for a point anchor is
			// read from an ORIENTATION column through the geometry select statement.
			if (labelDef.IsRelativeOrientation && anchorGeometry is Autodesk.Map.IM.Graphic.Point)
			{
				parentAnchorMathOrientation = CommonLabelDirection.GetParentPointOrientationFromSQL(parentFeature, labelDef);
				if (double.IsNaN(parentAnchorMathOrientation))
				{
					// No orientation could be read (no SELECT, no row, no column or a database
					// error), so the anchor is treated as pointing along the positive x axis.
					parentAnchorMathOrientation = 0.0;
				}
				else
				{
					Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit unit = parentFeature.FeatureClass.Connection.GetUnit(Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Angle);
					// The value read is an azimuth in the connection's angle unit;
					// Conversion.FromAzimuth turns it into the math angle that TransformPosition
					// and CommonLabelDirection expect.
					parentAnchorMathOrientation = Autodesk.Map.IM.Data.UnitSupport.Conversion.FromAzimuth(parentAnchorMathOrientation, unit, Math.PI / 2.0);
				}
			}
			else
			{
				// For a line anchor this is the direction from its start to its end; points and
				// polygons get 0.
				parentAnchorMathOrientation = GetAnchorOrientation(anchorGeometry);
			}
			// A null anchor (a line with fewer than two vertices) or an unsupported geometry type
			// gives a null position, so nothing below runs.
			Autodesk.Map.IM.Graphic.Point labelPosition = GetLabelPosition(anchorGeometry);
			if (labelPosition != null)
			{
				// Offsets are applied in the label feature's connection, while the orientation
				// work below uses the parent's connection.
				geometry = TransformPosition(labelFeature.FeatureClass.Connection, labelPosition, parentAnchorMathOrientation);
				CommonLabelDirection commonLabelDirection = new CommonLabelDirection(parentFeature, parentAnchorMathOrientation, labelDef);
				orientation = commonLabelDirection.Orientation;
				horizontalAlignment = commonLabelDirection.HorizontalAlignment;
				verticalAlignment = commonLabelDirection.VerticalAlignment;
			}
		}
		// Runs whether or not a position was found, so identifiers, prefix, suffix and text are
		// written even when the geometry is cleared.
		SetAllAttributes(parentFeature, geometry, orientation, horizontalAlignment, verticalAlignment);
	}

	private string GetLabelText([NotNull] Feature parentFeature)
	{
		// Null is returned when the definition has no select statement, the query returns no row,
		// or the first column is DBNull.
		string result = null;
		if (!string.IsNullOrEmpty(labelDef.SelectStatement))
		{
			using (Command command = parentFeature.FeatureClass.Connection.CreateCommand())
			{
				// The statement refers to the parent by the placeholder $id; it becomes the :FID
				// parameter, which is bound to the parent's FID as a 64-bit integer.
				command.CommandText = labelDef.SelectStatement.Replace("$id", ":FID");
				command.Parameters.Add(new DataParameter("FID", DbDataType.Int64, parentFeature.FID, System.Data.ParameterDirection.Input));
				using DataReader dataReader = command.ExecuteReader();
				// Only the first column of the first row is used; any further rows or columns are
				// ignored.
				if (dataReader.Read() && !dataReader.IsDBNull(0))
				{
					result = Convert.ToString(dataReader[0]);
				}
			}
		}
		return result;
	}

	private void SetAllAttributes([NotNull] Feature parentFeature, Autodesk.Map.IM.Graphic.Geometry geometry, double? orientation, string horizontalAlignment, string verticalAlignment)
	{
		// Geometry is always assigned, even when null, unlike the orientation and alignments
		// below, which are only written when a value was computed.
		labelFeature.Geometry = geometry;
		if (orientation.HasValue)
		{
			SetDouble("ORIENTATION", orientation);
		}
		SetLong("LABEL_DEF_ID", labelDef.ID);
		SetLong("FID_PARENT", parentFeature.FID);
		SetString("PRE", labelDef.Prefix);
		SetString("SUF", labelDef.Suffix);
		if (horizontalAlignment != null)
		{
			SetString("HORIZONTAL_ALIGNMENT", horizontalAlignment);
		}
		if (verticalAlignment != null)
		{
			SetString("VERTICAL_ALIGNMENT", verticalAlignment);
		}
		// The text query runs last, after every other attribute has been set, on each apply.
		SetString("LABEL_TEXT", GetLabelText(parentFeature));
	}

	private Autodesk.Map.IM.Graphic.Point TransformPosition(TBConnection connection, Autodesk.Map.IM.Graphic.Point labelPosition, double parentAnchorMathOrientation)
	{
		Autodesk.Map.IM.Graphic.Point point = labelPosition;
		// Absolute offsets take precedence: if either is non-zero, the relative offsets are
		// ignored completely.
		if (labelDef.AbsoluteOffsetX != 0.0 || labelDef.AbsoluteOffsetY != 0.0)
		{
			point.X += labelDef.AbsoluteOffsetX;
			point.Y += labelDef.AbsoluteOffsetY;
		}
		else if (labelDef.RelativeOffsetX != 0.0 || labelDef.RelativeOffsetY != 0.0)
		{
			// GetLabelScale returns 1000 when no scale applies, which gives a factor of 1. A scale
			// of 500 gives 0.5, so a relative offset of (10, 0) becomes (5, 0).
			double scaleFactor = GetLabelScale(connection) / 1000.0;
			Autodesk.Map.IM.PlaneGeometry.Vector2D vector2D = new Autodesk.Map.IM.PlaneGeometry.Vector2D(labelDef.RelativeOffsetX * scaleFactor, labelDef.RelativeOffsetY * scaleFactor);
			// The scaled offset turns with the anchor. For a segment pointing along the y axis
			// (π/2), an offset of (5, 0) becomes about (0, 5).
			vector2D.Rotate(parentAnchorMathOrientation);
			point.X += vector2D.X;
			point.Y += vector2D.Y;
		}
		return point;
	}

	private double GetLabelScale(TBConnection connection)
	{
		// Falls back to 1000 when scaling is off, when there is no scale statement, or when the
		// query returns no row.
		if (!labelDef.Scale || string.IsNullOrEmpty(labelDef.ScaleSelectStatement))
		{
			return 1000.0;
		}
		using Command command = connection.CreateCommand();
		command.CommandText = labelDef.ScaleSelectStatement;
		using DataReader dataReader = command.ExecuteReader();
		if (dataReader.Read())
		{
			return dataReader.GetDouble(0);
		}
		return 1000.0;
	}

	private Autodesk.Map.IM.Graphic.Geometry GetGeometry([NotNull] Feature parentFeature)
	{
		// Rows of attribute tables have no geometry of their own, so it is loaded with the
		// definition's geometry statement, whose "?" placeholder is bound to the parent's FID.
		if (parentFeature.FeatureClass.IsAttributeTable)
		{
			using Command command = parentFeature.FeatureClass.Connection.CreateCommand();
			command.CommandText = labelDef.GeomSelectStatement.Replace("?", ":FID");
			command.Parameters.Add("FID", parentFeature.FID);
			using DataReader dataReader = command.ExecuteReader();
			if (dataReader.Read())
			{
				try
				{
					// A result without a GEOM column makes GetOrdinal throw
					// IndexOutOfRangeException, which is turned into a null geometry (no label
					// position).
					return dataReader.GetGeometry(dataReader.GetOrdinal("GEOM"));
				}
				catch (IndexOutOfRangeException)
				{
					return null;
				}
			}
		}
		// Also reached when the attribute-table query returns no row, in which case the parent's
		// own geometry is used.
		return parentFeature.Geometry;
	}

	private Autodesk.Map.IM.Graphic.Geometry GetAnchorGeometry([NotNull] Autodesk.Map.IM.Graphic.Geometry parentGeom)
	{
		// Only open lines are reduced to one segment; points, polygons and anything else are
		// returned unchanged.
		if (parentGeom is Autodesk.Map.IM.Graphic.LineString lineString && !(parentGeom is Autodesk.Map.IM.Graphic.Polygon))
		{
			int positionAlongObject = labelDef.PositionAlongObject;
			Autodesk.Map.IM.Graphic.LineString lineString2 = parentGeom as Autodesk.Map.IM.Graphic.LineString;
			if (lineString2.Count < 2)
			{
				return null;
			}
			int segmentStart;
			switch (positionAlongObject)
			{
			// Any position other than 2 or 3, including 1, anchors on the first segment.
			default:
				segmentStart = 0;
				break;
			case 2:
			{
				// Collects the vertices that can start a segment, skipping arc middle points, so
				// that an arc counts as one segment when the middle one is picked.
				List<int> segmentStarts = new List<int>(lineString2.Count);
				for (int i = 0; i < lineString2.Count - 1; i++)
				{
					Autodesk.Map.IM.Graphic.LinePoint linePoint = lineString2[i];
					if (linePoint.Interpretation != Autodesk.Map.IM.Graphic.Interpretations.ArcMidpoint)
					{
						segmentStarts.Add(i);
					}
				}
				// For example, straight starts [0, 1, 3] give segmentStarts.Count / 2 = 1, which selects
				// index 1.
				segmentStart = segmentStarts[segmentStarts.Count / 2];
				break;
			}
			case 3:
				// The last segment starts at the last vertex but one. For 5 vertices, segmentStart
				// is 3.
				segmentStart = lineString2.Count - 2;
				if (lineString2[segmentStart].Interpretation == Autodesk.Map.IM.Graphic.Interpretations.ArcMidpoint)
				{
					// When the last vertex but one is an arc middle point, the index steps back to
					// the arc's start so segmentStart + 2 stays in range.
					segmentStart--;
				}
				break;
			}
			// The vertices are cloned so that changing their coordinates and interpretation below
			// leaves the parent geometry untouched.
			Autodesk.Map.IM.Graphic.LinePoint linePoint2 = (Autodesk.Map.IM.Graphic.LinePoint)((Autodesk.Map.IM.Graphic.Geometry)lineString2[segmentStart]).Clone();
			Autodesk.Map.IM.Graphic.LinePoint linePoint3 = (Autodesk.Map.IM.Graphic.LinePoint)((Autodesk.Map.IM.Graphic.Geometry)lineString2[segmentStart + 1]).Clone();
			if (linePoint3.Interpretation == Autodesk.Map.IM.Graphic.Interpretations.ArcMidpoint)
			{
				Autodesk.Map.IM.Graphic.LinePoint linePoint4 = (Autodesk.Map.IM.Graphic.LinePoint)((Autodesk.Map.IM.Graphic.Geometry)lineString2[segmentStart + 2]).Clone();
				linePoint4.Interpretation = Autodesk.Map.IM.Graphic.Interpretations.Straight;
				// For the middle position, or when the three points form no valid arc, the
				// three-point run is returned unchanged, so its orientation becomes the
				// start-to-end chord.
				if (positionAlongObject == 2 || !Autodesk.Map.IM.PlaneGeometry.ArcSegment2D.TryCreate(linePoint2.ToPoint2D(), linePoint3.ToPoint2D(), linePoint4.ToPoint2D(), out var arcSegment))
				{
					return new Autodesk.Map.IM.Graphic.LineString(new Autodesk.Map.IM.Graphic.LinePoint[3] { linePoint2, linePoint3, linePoint4 });
				}
				// Replaces the arc with a straight segment as long as the arc and tangent to its
				// end. The segment's start is the arc end moved back along the end tangent.
				if (positionAlongObject == 3)
				{
					double value = arcSegment.CalculateLength();
					Autodesk.Map.IM.PlaneGeometry.Vector2D vector2D = arcSegment.VectorAt(value);
					vector2D.Length = 0.0 - value;
					Autodesk.Map.IM.PlaneGeometry.Point2D point2D = new Autodesk.Map.IM.PlaneGeometry.Point2D(arcSegment.End, vector2D);
					linePoint2.X = point2D.X;
					linePoint2.Y = point2D.Y;
					linePoint3 = linePoint4;
				}
				else
				{
					// For the first segment, the straight segment instead starts at the arc start
					// and follows the start tangent for the arc's length.
					Autodesk.Map.IM.PlaneGeometry.Vector2D vector2D2 = arcSegment.VectorAt(0.0);
					vector2D2.Length = arcSegment.CalculateLength();
					Autodesk.Map.IM.PlaneGeometry.Point2D point2D2 = new Autodesk.Map.IM.PlaneGeometry.Point2D(arcSegment.Start, vector2D2);
					linePoint3.X = point2D2.X;
					linePoint3.Y = point2D2.Y;
				}
			}
			// Both points are marked straight so that the returned two-point line is a plain
			// segment.
			linePoint2.Interpretation = Autodesk.Map.IM.Graphic.Interpretations.Straight;
			linePoint3.Interpretation = Autodesk.Map.IM.Graphic.Interpretations.Straight;
			return new Autodesk.Map.IM.Graphic.LineString(new Autodesk.Map.IM.Graphic.LinePoint[2] { linePoint2, linePoint3 });
		}
		return parentGeom;
	}

	private double GetAnchorOrientation([NotNull] Autodesk.Map.IM.Graphic.Geometry parentAnchorGeometry)
	{
		if (parentAnchorGeometry is Autodesk.Map.IM.Graphic.LineString lineString && !(parentAnchorGeometry is Autodesk.Map.IM.Graphic.Polygon))
		{
			Autodesk.Map.IM.Graphic.LineString lineString2 = parentAnchorGeometry as Autodesk.Map.IM.Graphic.LineString;
			// The angle of the vector from the first to the last vertex, in the same math-angle
			// form that TransformPosition rotates by.
			return new Autodesk.Map.IM.PlaneGeometry.Vector2D(lineString2.StartPoint.ToPoint2D(), lineString2.EndPoint.ToPoint2D()).Direction;
		}
		return 0.0;
	}

	private Autodesk.Map.IM.Graphic.Point GetLabelPosition([NotNull] Autodesk.Map.IM.Graphic.Geometry parentAnchorGeom)
	{
		if (parentAnchorGeom is Autodesk.Map.IM.Graphic.Point point)
		{
			// A copy is returned because TransformPosition adds offsets to the point it receives.
			return new Autodesk.Map.IM.Graphic.Point(point.X, point.Y, point.Z);
		}
		if (parentAnchorGeom is Autodesk.Map.IM.Graphic.LineString lineString && !(parentAnchorGeom is Autodesk.Map.IM.Graphic.Polygon))
		{
			switch (labelDef.PositionAlongObject)
			{
			// Any position other than 1 or 3, including 2, places the label at the midpoint of the
			// anchor line.
			default:
				return lineString.MidPoint;
			case 1:
				return lineString.GetVertexAt(0);
			case 3:
				return lineString.GetVertexAt(lineString.Count - 1);
			}
		}
		if (parentAnchorGeom is Autodesk.Map.IM.Graphic.Polygon polygon)
		{
			// Polygons are labeled at their MidPoint, and PositionAlongObject is ignored.
			return polygon.MidPoint;
		}
		return null;
	}

	private void SetDouble(string attributeName, double? value)
	{
		// A name the label feature class lacks yields no attribute and is silently skipped, so a
		// definition can be applied to classes without every label column.
		Attribute attribute = labelFeature.Attributes[attributeName];
		if (attribute != null)
		{
			attribute.Value = value;
		}
	}

	private void SetString(string attributeName, string value)
	{
		Attribute attribute = labelFeature.Attributes[attributeName];
		if (attribute != null)
		{
			attribute.Value = value;
		}
	}

	private void SetLong(string attributeName, long value)
	{
		Attribute attribute = labelFeature.Attributes[attributeName];
		if (attribute != null)
		{
			attribute.Value = value;
		}
	}
}
