/*
 * Works out a label's final orientation and text alignments from its definition and parent
 * feature, all at construction, with the results exposed as read-only properties. The orientation
 * is either absolute or relative to the parent. A relative orientation comes from the parent's
 * ORIENTATION attribute, else from SQL, else from the anchor angle passed in. When the definition
 * asks for readable text, orientations past half a turn are turned by 180 degrees and the
 * alignments are mirrored to match. The static SQL helper is also used by CommonLabelDefFeature
 * before it builds this object.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception.DbException;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common;

/// <summary>
/// Calculates label position based on parent feature and label definition for different use.
/// </summary>
internal class CommonLabelDirection
{
	private const string ORIENTATION_COLUMN = "ORIENTATION";

	private readonly Feature parentFeature;

	private readonly double parentAnchorMathOrientation;

	private readonly TBConnection tbConnection;

	private readonly LabelDef labelDef;

	/// <summary>
	/// Stored in the connection's angle unit, normalised by Conversion.NormalizeAzimuth.
	/// </summary>
	private double orientation;

	private string horizontalAlignment;

	private string verticalAlignment;

	/// <summary>
	/// Label orientation calculated from label definition and parent feature.
	/// </summary>
	public double Orientation => orientation;

	/// <summary>
	/// Label horizontal alignment calculated from label definition and parent feature.
	/// </summary>
	public string HorizontalAlignment => horizontalAlignment;

	/// <summary>
	/// Label vertical alignment calculated from label definition and parent feature.
	/// </summary>
	public string VerticalAlignment => verticalAlignment;

	/// <summary>
	/// Initializes a new instance of <see cref="T:Autodesk.Map.IM.Data.DAL.Structure.Common.CommonLabelDirection" />.
	/// </summary>
	/// <param name="parentFeature">Label feature´s parent feature.</param>
	/// <param name="parentAnchorMathOrientation">Calculated parent feature anchor´s orientation relative to cartesian axis.</param>
	/// <param name="labelDef">The label definition to be applied to the label feature.</param>
	internal CommonLabelDirection([NotNull] Feature parentFeature, double parentAnchorMathOrientation, [NotNull] LabelDef labelDef)
	{
		if (parentFeature == null)
		{
			throw new ArgumentNullException("parentFeature");
		}
		if (labelDef == null)
		{
			throw new ArgumentNullException("labelDef");
		}
		this.parentFeature = parentFeature;
		this.parentAnchorMathOrientation = parentAnchorMathOrientation;
		tbConnection = parentFeature.FeatureClass.Connection;
		this.labelDef = labelDef;
		// Alignments start as the definition's values and change only when MirrorAlignment runs.
		horizontalAlignment = labelDef.HorizontalAlignment;
		verticalAlignment = labelDef.VerticalAlignment;
		// Everything is computed here, so changing the parent or the definition afterwards does
		// not update the properties.
		CalculateOrientation();
	}

	private void CalculateOrientation()
	{
		MeasuringUnit unit = tbConnection.GetUnit(MeasuringUnitType.Angle);
		if (labelDef.IsRelativeOrientation)
		{
			// The parent's own ORIENTATION attribute takes priority over both the SQL value and
			// the anchor angle.
			Attribute attribute = parentFeature.Attributes["ORIENTATION"];
			if (attribute == null)
			{
				double parentPointOrientationFromSQL = GetParentPointOrientationFromSQL(parentFeature, labelDef);
				if (double.IsNaN(parentPointOrientationFromSQL))
				{
					// Falls back to the anchor's math angle converted into the document's
					// orientation convention. For a point anchor whose SQL read failed, that angle
					// is 0.
					DocumentOrientation documentOrientation = DocumentOrientation.FromMathOrientation(tbConnection, new MathOrientation(parentAnchorMathOrientation, false));
					orientation = documentOrientation.Value + labelDef.Orientation;
				}
				else
				{
					orientation = parentPointOrientationFromSQL + labelDef.Orientation;
				}
			}
			else
			{
				orientation = attribute.ValueDouble + labelDef.Orientation;
			}
		}
		else
		{
			orientation = labelDef.Orientation;
		}
		// Normalising first keeps the gon comparison below within a single turn.
		orientation = Conversion.NormalizeAzimuth(orientation, unit);
		// Readability is judged in clockwise gon, where 400 is a full turn, so the test against
		// 200 works whatever the connection's angle unit.
		if (labelDef.TextReadable)
		{
			double textReadableOrientation = GetTextReadableOrientation(orientation, unit);
			double gonOrientation = orientation;
			if (unit != MeasuringUnit.GonClockwise)
			{
				gonOrientation = Conversion.NormalizeAzimuth(Conversion.FromUnitToUnit(orientation, unit, MeasuringUnit.GonClockwise), MeasuringUnit.GonClockwise);
			}
			// Only orientations strictly above half a turn are flipped; exactly 200 gon is kept.
			if (gonOrientation > 200.0)
			{
				orientation = textReadableOrientation;
				MirrorAlignment();
			}
		}
	}

	private double GetTextReadableOrientation(double value, MeasuringUnit documentAngleUnit)
	{
		double readableOrientation = value;
		if (documentAngleUnit != MeasuringUnit.GonClockwise)
		{
			readableOrientation = Conversion.FromUnitToUnit(value, documentAngleUnit, MeasuringUnit.GonClockwise);
			readableOrientation = Conversion.NormalizeAzimuth(readableOrientation, MeasuringUnit.GonClockwise);
		}
		if (readableOrientation > 200.0)
		{
			// Turns the text by half a turn. For example, 250 gon (225 degrees) becomes (250 +
			// 200) % 400 = 50 gon (45 degrees).
			readableOrientation = (readableOrientation + 200.0) % 400.0;
		}
		if (documentAngleUnit != MeasuringUnit.GonClockwise)
		{
			// Converted back so that the result is in the same unit as the stored orientation.
			readableOrientation = Conversion.FromUnitToUnit(readableOrientation, MeasuringUnit.GonClockwise, documentAngleUnit);
			readableOrientation = Conversion.NormalizeAzimuth(readableOrientation, documentAngleUnit);
		}
		return readableOrientation;
	}

	private void MirrorAlignment()
	{
		// After a half turn, top and bottom swap and baseline and capline swap. Centered text
		// keeps its horizontal alignment, and any combination not listed here is left unchanged.
		if (horizontalAlignment == "Center")
		{
			if (verticalAlignment == "Bottom")
			{
				verticalAlignment = "Top";
				return;
			}
			if (verticalAlignment == "Baseline")
			{
				verticalAlignment = "Capline";
				return;
			}
			if (verticalAlignment == "Top")
			{
				verticalAlignment = "Bottom";
				return;
			}
			if (verticalAlignment == "Capline")
			{
				verticalAlignment = "Baseline";
				return;
			}
		}
		else if (horizontalAlignment == "Left")
		{
			// Left and Right swap. Halfline is the vertical middle, so only the horizontal side
			// changes.
			if (verticalAlignment == "Halfline")
			{
				horizontalAlignment = "Right";
				return;
			}
			if (verticalAlignment == "Baseline")
			{
				horizontalAlignment = "Right";
				verticalAlignment = "Capline";
				return;
			}
			if (verticalAlignment == "Bottom")
			{
				horizontalAlignment = "Right";
				verticalAlignment = "Top";
				return;
			}
			if (verticalAlignment == "Capline")
			{
				horizontalAlignment = "Right";
				verticalAlignment = "Baseline";
				return;
			}
			if (verticalAlignment == "Top")
			{
				horizontalAlignment = "Right";
				verticalAlignment = "Bottom";
				return;
			}
		}
		else if (horizontalAlignment == "Right")
		{
			if (verticalAlignment == "Halfline")
			{
				horizontalAlignment = "Left";
				return;
			}
			if (verticalAlignment == "Capline")
			{
				horizontalAlignment = "Left";
				verticalAlignment = "Baseline";
				return;
			}
			if (verticalAlignment == "Top")
			{
				horizontalAlignment = "Left";
				verticalAlignment = "Bottom";
				return;
			}
			if (verticalAlignment == "Baseline")
			{
				horizontalAlignment = "Left";
				verticalAlignment = "Capline";
				return;
			}
			if (verticalAlignment == "Bottom")
			{
				horizontalAlignment = "Left";
				verticalAlignment = "Top";
				return;
			}
		}
	}

	/// <summary>
	/// Returns NaN rather than throwing when no orientation can be read, so callers test with
	/// double.IsNaN.
	/// </summary>
	internal static double GetParentPointOrientationFromSQL([NotNull] Feature parentFeature, [NotNull] LabelDef labelDef)
	{
		using (Command command = parentFeature.FeatureClass.Connection.CreateCommand())
		{
			string statement = labelDef.GeomSelectStatement;
			// The check for an existing ORIENTATION column is case-sensitive, while the SELECT
			// keyword below is found ignoring case.
			if (!statement.Contains("ORIENTATION"))
			{
				string selectKeyword = "SELECT ";
				int selectIndex = statement.IndexOf(selectKeyword, StringComparison.InvariantCultureIgnoreCase);
				if (selectIndex < 0)
				{
					return double.NaN;
				}
				// For example, "SELECT GEOM FROM T WHERE FID = ?" becomes "SELECT ORIENTATION,
				// GEOM FROM T WHERE FID = :FID" once the placeholder is replaced below.
				statement = statement.Insert(selectIndex + selectKeyword.Length, "ORIENTATION, ");
			}
			// The "?" placeholder is bound to the parent's FID in the same way as
			// CommonLabelDefFeature's geometry query.
			command.CommandText = statement.Replace("?", ":FID");
			command.Parameters.Add("FID", parentFeature.FID);
			try
			{
				using DataReader dataReader = command.ExecuteReader();
				if (dataReader.Read())
				{
					try
					{
						// GetOrdinal throws IndexOutOfRangeException when the result has no
						// ORIENTATION column, and that is caught just below.
						return dataReader.GetDouble(dataReader.GetOrdinal("ORIENTATION"));
					}
					catch (IndexOutOfRangeException)
					{
						return double.NaN;
					}
				}
			}
			catch (DatabaseException)
			{
				// A database error, such as an insert that made the statement invalid, gives NaN
				// so that callers can fall back to another orientation.
				return double.NaN;
			}
		}
		return double.NaN;
	}
}
