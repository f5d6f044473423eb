/*
 * Decides whether one derived wastewater value on a section, its start and end covers or its start
 * and end manholes can be recomputed from inputs that changed, and supplies the formula to do it.
 * Each instance pairs one ComputeSectionAttribute kind with a caption, a priority and an enabled
 * flag. GetFormulaForAttribute switches on that kind to a GetFormulaFor method, which checks each
 * input route and picks the qualifying route whose inputs' priorities, read from data.Priorities,
 * sum lowest. The returned Formula is a static Calculate method that reads its inputs again from
 * the same data object. Static helpers map kinds to field names and to the feature classes and
 * kinds they involve.
 */
using System;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater
{
	/// <summary>
	/// Equals compares all four properties, while GetHashCode uses only the Caption, which has a
	/// private setter and is set once in the constructor. Priority and Enabled stay publicly
	/// settable, so changing them does not change the hash code of an instance already stored in a
	/// hash set.
	/// </summary>
	internal class ComputeSectionAttributePriority
	{
		/// <summary>
		/// Shared signature of every Calculate helper: it takes the whole data object, reads the
		/// fields it needs from it, and returns the new value for the target. The pipe and total
		/// slope and length helpers return null instead of dividing by zero.
		/// </summary>
		public delegate double? Formula([NotNull] ComputeSectionAttributeData data);

		/// <summary>
		/// string.IsNullOrEmpty rejects an empty caption as well as a null one, and both cases
		/// throw ArgumentNullException. The attribute kind, priority and enabled flag are stored
		/// without checks.
		/// </summary>
		public ComputeSectionAttributePriority(ComputeSectionAttribute attribute, [NotNull] string caption, int priority, bool enabled)
		{
			if (string.IsNullOrEmpty(caption))
				throw new System.ArgumentNullException("caption");

			Attribute = attribute;
			Caption = caption;
			Priority = priority;
			Enabled = enabled;
		}

		[NotNull]
		public string Caption { get; private set; }

		/// <summary>
		/// Selects the derived value this instance stands for. Every instance switch in the class
		/// dispatches on it, and a kind not listed in a switch yields a null formula or a null
		/// attribute.
		/// </summary>
		public ComputeSectionAttribute Attribute { get; private set; }

		/// <summary>
		/// A lower number means a stronger preference. The GetFormulaFor methods add up the
		/// Priority of each input of a route, taken from data.Priorities rather than from this
		/// instance, and choose the route with the smaller sum.
		/// </summary>
		public int Priority { get; set; }

		/// <summary>
		/// Read by Equals. Nothing else in this class reads it.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// The string form of an instance is its caption alone. Two instances with the same caption
		/// print the same, even when their kinds or priorities differ.
		/// </summary>
		public override string ToString()
		{
			return Caption;
		}

		/// <summary>
		/// The as cast yields null for a null argument or an object of another type, and either
		/// case returns false. The checks stop at the first property that differs.
		/// </summary>
		public override bool Equals([CanBeNull]object obj)
		{
			var other = obj as ComputeSectionAttributePriority;

			if (other == null)
				return false;

			if (!Attribute.Equals(other.Attribute))
				return false;

			if (!Caption.Equals(other.Caption))
				return false;

			if (!Enabled.Equals(other.Enabled))
				return false;

			if (!Priority.Equals(other.Priority))
				return false;

			return true;
		}

		/// <summary>
		/// A hash code taken from Caption alone still agrees with Equals, because instances that
		/// are equal always have equal captions. Instances that share a caption but differ in
		/// priority get the same hash code and are then told apart by Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return Caption.GetHashCode();
		}

		/// <summary>
		/// Only selects a formula; it does not run it. The caller invokes the returned delegate
		/// with a data object. The result is null when the kind has no case here or when the
		/// matching GetFormulaFor method finds no usable route.
		/// </summary>
		[CanBeNull]
		internal Formula GetFormulaForAttribute([NotNull] ComputeSectionAttributeData data)
		{
			switch (Attribute)
			{
				case ComputeSectionAttribute.CoverStartZ:
					return GetFormulaForCoverStartZ(data);

				case ComputeSectionAttribute.CoverEndZ:
					return GetFormulaForCoverEndZ(data);

				case ComputeSectionAttribute.ManholeStartBottomElevation:
					return GetFormulaForManholeStartBottomElevation(data);

				case ComputeSectionAttribute.ManholeEndBottomElevation:
					return GetFormulaForManholeEndBottomElevation(data);

				case ComputeSectionAttribute.ManholeEndDepth:
					return GetFormulaForManholeEndDepth(data);

				case ComputeSectionAttribute.ManholeStartDepth:
					return GetFormulaForManholeStartDepth(data);

				case ComputeSectionAttribute.SectionStartZ:
					return GetFormulaForSectionStartZ(data);

				case ComputeSectionAttribute.SectionEndZ:
					return GetFormulaForSectionEndZ(data);

				case ComputeSectionAttribute.SectionFallHeight:
					return GetFormulaForSectionFallHeight(data);

				case ComputeSectionAttribute.SectionInputDepth:
					return GetFormulaForSectionInputDepth(data);

				case ComputeSectionAttribute.SectionInputStep:
					return GetFormulaForSectionInputStep(data);

				case ComputeSectionAttribute.SectionInputZ:
					return GetFormulaForSectionInputZ(data);

				case ComputeSectionAttribute.SectionOutputDepth:
					return GetFormulaForSectionOutputDepth(data);

				case ComputeSectionAttribute.SectionOutputZ:
					return GetFormulaForSectionOutputZ(data);

				case ComputeSectionAttribute.SectionPipeLength:
					return GetFormulaForSectionPipeLength(data);

				case ComputeSectionAttribute.SectionPipeSlope:
					return GetFormulaForSectionPipeSlope(data);

				case ComputeSectionAttribute.SectionTotalLength:
					return GetFormulaForSectionTotalLength(data);

				case ComputeSectionAttribute.SectionTotalSlope:
					return GetFormulaForSectionTotalSlope(data);

				default:
					return null;
			}
		}

		/// <summary>
		/// The target is the Z field of the start cover. Two routes can produce it: the start
		/// manhole's bottom elevation plus its depth, or the section's input Z plus its input
		/// depth. A route qualifies only when both of its fields exist, neither is DBNull, and at
		/// least one reports Modified. If neither input has changed, no formula is offered.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForCoverStartZ([NotNull] ComputeSectionAttributeData data)
		{
			// If the target field is missing from the feature, or has itself been Modified, this
			// method returns null, so no formula from here replaces a value that has already been
			// edited.
			var attr = GetAttribute(Attribute, data.StartCover);
			if (attr == null || attr.Modified)
				return null;

			// Adding the int priorities into a long cannot overflow. These lookups run before
			// either route is checked, so they happen even when no route qualifies.
			var priMh = 0L;
			priMh += data.Priorities[ComputeSectionAttribute.ManholeStartBottomElevation].Priority;
			priMh += data.Priorities[ComputeSectionAttribute.ManholeStartDepth].Priority;

			var priSec = 0L;
			priSec += data.Priorities[ComputeSectionAttribute.SectionInputZ].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionInputDepth].Priority;

			var attrsMh = new[]
			{
								GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole),
								GetAttribute(ComputeSectionAttribute.ManholeStartDepth, data.StartManhole),
						};

			var attrsSec = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionInputDepth, data.Section),
						};

			var calculatableMh = attrsMh[0] != null && attrsMh[1] != null && !attrsMh[0].IsDBNull && !attrsMh[1].IsDBNull && (attrsMh[0].Modified || attrsMh[1].Modified);
			var calculatableSec = attrsSec[0] != null && attrsSec[1] != null && !attrsSec[0].IsDBNull && !attrsSec[1].IsDBNull && (attrsSec[0].Modified || attrsSec[1].Modified);

			// When both routes qualify, the lower sum wins, and a tie goes to the manhole route
			// because the comparison is <=. For example, priorities 1 and 2 give priMh 3,
			// priorities 2 and 4 give priSec 6, so CalculateCoverStartZ_1 is returned. The cast
			// gives the conditional expression a delegate type, since two bare method groups have
			// none.
			if (calculatableMh && calculatableSec)
				return priMh <= priSec ? CalculateCoverStartZ_1 : (Formula)CalculateCoverStartZ_2;

			if (calculatableMh)
				return CalculateCoverStartZ_1;

			if (calculatableSec)
				return CalculateCoverStartZ_2;

			return null;
		}

		/// <summary>
		/// Mirrors GetFormulaForCoverStartZ for the downstream end. It uses the end cover, the end
		/// manhole's bottom elevation and depth, and the section's output Z and output depth.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForCoverEndZ([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.EndCover);
			if (attr == null || attr.Modified)
				return null;

			var priMh = 0L;
			priMh += data.Priorities[ComputeSectionAttribute.ManholeEndBottomElevation].Priority;
			priMh += data.Priorities[ComputeSectionAttribute.ManholeEndDepth].Priority;

			var priSec = 0L;
			priSec += data.Priorities[ComputeSectionAttribute.SectionOutputZ].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionOutputDepth].Priority;

			var attrsMh = new[]
			{
								GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole),
								GetAttribute(ComputeSectionAttribute.ManholeEndDepth, data.EndManhole),
						};

			var attrsSec = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionOutputDepth, data.Section),
						};

			var calculatableMh = attrsMh[0] != null && attrsMh[1] != null && !attrsMh[0].IsDBNull && !attrsMh[1].IsDBNull && (attrsMh[0].Modified || attrsMh[1].Modified);
			var calculatableSec = attrsSec[0] != null && attrsSec[1] != null && !attrsSec[0].IsDBNull && !attrsSec[1].IsDBNull && (attrsSec[0].Modified || attrsSec[1].Modified);

			// As at the start, the lower priority sum wins and a tie goes to the manhole route.
			if (calculatableMh && calculatableSec)
				return priMh <= priSec ? CalculateCoverEndZ_1 : (Formula)CalculateCoverEndZ_2;

			if (calculatableMh)
				return CalculateCoverEndZ_1;

			if (calculatableSec)
				return CalculateCoverEndZ_2;

			return null;
		}

		/// <summary>
		/// The target is the start manhole's bottom elevation. The cover route combines the start
		/// cover's Z with the start manhole's depth, so it reads from two features. The section
		/// route combines the section's input Z with its input step.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForManholeStartBottomElevation([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.StartManhole);
			if (attr == null || attr.Modified)
				return null;

			var priCover = 0L;
			priCover += data.Priorities[ComputeSectionAttribute.CoverStartZ].Priority;
			priCover += data.Priorities[ComputeSectionAttribute.ManholeStartDepth].Priority;

			var priSec = 0L;
			priSec += data.Priorities[ComputeSectionAttribute.SectionInputZ].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionInputStep].Priority;

			var attrsCover = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover),
								GetAttribute(ComputeSectionAttribute.ManholeStartDepth, data.StartManhole),
						};

			var attrsSec = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionInputStep, data.Section),
						};

			var calculatableCover = attrsCover[0] != null && attrsCover[1] != null && !attrsCover[0].IsDBNull && !attrsCover[1].IsDBNull && (attrsCover[0].Modified || attrsCover[1].Modified);
			var calculatableSec = attrsSec[0] != null && attrsSec[1] != null && !attrsSec[0].IsDBNull && !attrsSec[1].IsDBNull && (attrsSec[0].Modified || attrsSec[1].Modified);

			// A tie goes to the cover route. For example, a cover Z of 105.0 and a depth of 3.0
			// lead to CalculateManholeStartBottomElevation_1, which gives 102.0.
			if (calculatableCover && calculatableSec)
				return priCover <= priSec ? CalculateManholeStartBottomElevation_1 : (Formula)CalculateManholeStartBottomElevation_2;

			if (calculatableCover)
				return CalculateManholeStartBottomElevation_1;

			if (calculatableSec)
				return CalculateManholeStartBottomElevation_2;

			return null;
		}

		/// <summary>
		/// The downstream counterpart. The cover route uses the end cover's Z and the end manhole's
		/// depth. The section route uses the section's output Z and fall height.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForManholeEndBottomElevation([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.EndManhole);
			if (attr == null || attr.Modified)
				return null;

			var priCover = 0L;
			priCover += data.Priorities[ComputeSectionAttribute.CoverEndZ].Priority;
			priCover += data.Priorities[ComputeSectionAttribute.ManholeEndDepth].Priority;

			var priSec = 0L;
			priSec += data.Priorities[ComputeSectionAttribute.SectionOutputZ].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionFallHeight].Priority;

			var attrsCover = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover),
								GetAttribute(ComputeSectionAttribute.ManholeEndDepth, data.EndManhole),
						};

			var attrsSec = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionFallHeight, data.Section),
						};

			var calculatableCover = attrsCover[0] != null && attrsCover[1] != null && !attrsCover[0].IsDBNull && !attrsCover[1].IsDBNull && (attrsCover[0].Modified || attrsCover[1].Modified);
			var calculatableSec = attrsSec[0] != null && attrsSec[1] != null && !attrsSec[0].IsDBNull && !attrsSec[1].IsDBNull && (attrsSec[0].Modified || attrsSec[1].Modified);

			// The lower sum wins, and a tie goes to the cover route.
			if (calculatableCover && calculatableSec)
				return priCover <= priSec ? CalculateManholeEndBottomElevation_1 : (Formula)CalculateManholeEndBottomElevation_2;

			if (calculatableCover)
				return CalculateManholeEndBottomElevation_1;

			if (calculatableSec)
				return CalculateManholeEndBottomElevation_2;

			return null;
		}

		/// <summary>
		/// There is only one route here, the start cover's Z and the start manhole's bottom
		/// elevation. With nothing to choose between, no priorities are read.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForManholeStartDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.StartManhole);
			if (attr == null || attr.Modified)
				return null;

			var attrsCover = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover),
								GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole),
						};

			var calculatableCover = attrsCover[0] != null && attrsCover[1] != null && !attrsCover[0].IsDBNull && !attrsCover[1].IsDBNull && (attrsCover[0].Modified || attrsCover[1].Modified);

			if (calculatableCover)
				return CalculateManholeStartDepth;

			return null;
		}

		/// <summary>
		/// The downstream counterpart of GetFormulaForManholeStartDepth. It reads the end cover's Z
		/// and the end manhole's bottom elevation, and it also reads no priorities.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForManholeEndDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.EndManhole);
			if (attr == null || attr.Modified)
				return null;

			var attrsCover = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover),
								GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole),
						};

			var calculatableCover = attrsCover[0] != null && attrsCover[1] != null && !attrsCover[0].IsDBNull && !attrsCover[1].IsDBNull && (attrsCover[0].Modified || attrsCover[1].Modified);

			if (calculatableCover)
				return CalculateManholeEndDepth;

			return null;
		}

		/// <summary>
		/// Start Z is derived from three section fields: total slope, total length and end Z. All
		/// three must exist and be non-DBNull, and at least one must report Modified.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionStartZ([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionTotalSlope, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionTotalLength, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionEndZ, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && attrs[2] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && !attrs[2].IsDBNull && (attrs[0].Modified || attrs[1].Modified || attrs[2].Modified))
				return CalculateSectionStartZ;

			return null;
		}

		/// <summary>
		/// End Z comes from the section's start Z, total slope and total length, under the same
		/// three-field rule.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionEndZ([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionStartZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionTotalSlope, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionTotalLength, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && attrs[2] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && !attrs[2].IsDBNull && (attrs[0].Modified || attrs[1].Modified || attrs[2].Modified))
				return CalculateSectionEndZ;

			return null;
		}

		/// <summary>
		/// Fall height combines a section field, output Z, with a field of the end manhole, its
		/// bottom elevation.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionFallHeight([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole),
						};

			if (attrs[0] != null && attrs[1] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && (attrs[0].Modified || attrs[1].Modified))
				return CalculateSectionFallHeight;

			return null;
		}

		/// <summary>
		/// Input depth needs the start cover's Z and the section's input Z, with at least one of
		/// them modified.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionInputDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover),
								GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && (attrs[0].Modified || attrs[1].Modified))
				return CalculateSectionInputDepth;

			return null;
		}

		/// <summary>
		/// Input step needs the start manhole's bottom elevation and the section's input Z, with at
		/// least one of them modified.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionInputStep([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole),
								GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && (attrs[0].Modified || attrs[1].Modified))
				return CalculateSectionInputStep;

			return null;
		}

		/// <summary>
		/// Input Z has three routes. The cover route uses the start cover's Z and the input depth.
		/// The section route uses pipe slope, pipe length and output Z. The manhole route uses the
		/// start manhole's bottom elevation and the input step. The section route sums three
		/// priorities while the others sum two.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionInputZ([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var priCover = 0L;
			priCover += data.Priorities[ComputeSectionAttribute.CoverStartZ].Priority;
			priCover += data.Priorities[ComputeSectionAttribute.SectionInputDepth].Priority;

			var priSec = 0L;
			priSec += data.Priorities[ComputeSectionAttribute.SectionPipeSlope].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionPipeLength].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionOutputZ].Priority;

			var priMh = 0L;
			priMh += data.Priorities[ComputeSectionAttribute.ManholeStartBottomElevation].Priority;
			priMh += data.Priorities[ComputeSectionAttribute.SectionInputStep].Priority;

			var attrsCover = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover),
								GetAttribute(ComputeSectionAttribute.SectionInputDepth, data.Section),
						};

			var attrsSec = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionPipeSlope, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionPipeLength, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section),
						};

			var attrsMh = new[]
			{
								GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole),
								GetAttribute(ComputeSectionAttribute.SectionInputStep, data.Section),
						};

			var calculatableCover = attrsCover[0] != null && attrsCover[1] != null && !attrsCover[0].IsDBNull && !attrsCover[1].IsDBNull && (attrsCover[0].Modified || attrsCover[1].Modified);
			var calculatableSec = attrsSec[0] != null && attrsSec[1] != null && attrsSec[2] != null && !attrsSec[0].IsDBNull && !attrsSec[1].IsDBNull && !attrsSec[2].IsDBNull && (attrsSec[0].Modified || attrsSec[1].Modified || attrsSec[2].Modified);
			var calculatableMh = attrsMh[0] != null && attrsMh[1] != null && !attrsMh[0].IsDBNull && !attrsMh[1].IsDBNull && (attrsMh[0].Modified || attrsMh[1].Modified);

			// One of the three routes always has the smallest sum, so with all three qualifying
			// this block always returns. The pairwise checks below are therefore reached only when
			// at most two routes qualify. Ties go to the earlier route in the order cover,
			// section, manhole. For example, priCover 5, priSec 5 and priMh 7 pass the first test,
			// giving _1.
			if (calculatableCover && calculatableSec && calculatableMh)
			{
				if (priCover <= System.Math.Min(priSec, priMh))
					return CalculateSectionInputZ_1;
				if (priSec <= System.Math.Min(priCover, priMh))
					return CalculateSectionInputZ_2;
				if (priMh <= System.Math.Min(priCover, priSec))
					return CalculateSectionInputZ_3;
			}

			// With exactly two qualifying routes the same lower-sum rule applies pairwise, and a
			// tie favours the route named first. With a single qualifying route, that route is
			// returned directly.
			if (calculatableCover && calculatableSec)
				return priCover <= priSec ? CalculateSectionInputZ_1 : (Formula)CalculateSectionInputZ_2;

			if (calculatableCover && calculatableMh)
				return priCover <= priMh ? CalculateSectionInputZ_1 : (Formula)CalculateSectionInputZ_3;

			if (calculatableSec && calculatableMh)
				return priSec <= priMh ? CalculateSectionInputZ_2 : (Formula)CalculateSectionInputZ_3;

			if (calculatableCover)
				return CalculateSectionInputZ_1;

			if (calculatableSec)
				return CalculateSectionInputZ_2;

			if (calculatableMh)
				return CalculateSectionInputZ_3;

			return null;
		}

		/// <summary>
		/// Output depth needs the end cover's Z and the section's output Z, with at least one of
		/// them modified.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionOutputDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover),
								GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && (attrs[0].Modified || attrs[1].Modified))
				return CalculateSectionOutputDepth;

			return null;
		}

		/// <summary>
		/// Output Z has three routes, mirroring input Z at the downstream end. The cover route uses
		/// the end cover's Z and the output depth. The section route uses input Z, pipe slope and
		/// pipe length. The manhole route uses the fall height and the end manhole's bottom
		/// elevation.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionOutputZ([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var priCover = 0L;
			priCover += data.Priorities[ComputeSectionAttribute.CoverEndZ].Priority;
			priCover += data.Priorities[ComputeSectionAttribute.SectionOutputDepth].Priority;

			var priSec = 0L;
			priSec += data.Priorities[ComputeSectionAttribute.SectionInputZ].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionPipeSlope].Priority;
			priSec += data.Priorities[ComputeSectionAttribute.SectionPipeLength].Priority;

			// The manhole route's sum is built from its inputs below, the fall height and the end
			// manhole bottom elevation.
			var priMh = 0L;
			priMh += data.Priorities[ComputeSectionAttribute.SectionFallHeight].Priority;
			priMh += data.Priorities[ComputeSectionAttribute.ManholeEndBottomElevation].Priority;

			var attrsCover = new[]
			{
								GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover),
								GetAttribute(ComputeSectionAttribute.SectionOutputDepth, data.Section),
						};

			var attrsSec = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionPipeSlope, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionPipeLength, data.Section),
						};

			var attrsMh = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionFallHeight, data.Section),
								GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole),
						};

			var calculatableCover = attrsCover[0] != null && attrsCover[1] != null && !attrsCover[0].IsDBNull && !attrsCover[1].IsDBNull && (attrsCover[0].Modified || attrsCover[1].Modified);
			var calculatableSec = attrsSec[0] != null && attrsSec[1] != null && attrsSec[2] != null && !attrsSec[0].IsDBNull && !attrsSec[1].IsDBNull && !attrsSec[2].IsDBNull && (attrsSec[0].Modified || attrsSec[1].Modified || attrsSec[2].Modified);
			var calculatableMh = attrsMh[0] != null && attrsMh[1] != null && !attrsMh[0].IsDBNull && !attrsMh[1].IsDBNull && (attrsMh[0].Modified || attrsMh[1].Modified);

			// As for input Z, one route always has the minimum sum, so this block always returns
			// when all three qualify. Ties fall to the cover route, then to the section route.
			if (calculatableCover && calculatableSec && calculatableMh)
			{
				if (priCover <= System.Math.Min(priSec, priMh))
					return CalculateSectionOutputZ_1;
				if (priSec <= System.Math.Min(priCover, priMh))
					return CalculateSectionOutputZ_2;
				if (priMh <= System.Math.Min(priCover, priSec))
					return CalculateSectionOutputZ_3;
			}

			if (calculatableCover && calculatableSec)
				return priCover <= priSec ? CalculateSectionOutputZ_1 : (Formula)CalculateSectionOutputZ_2;

			if (calculatableCover && calculatableMh)
				return priCover <= priMh ? CalculateSectionOutputZ_1 : (Formula)CalculateSectionOutputZ_3;

			if (calculatableSec && calculatableMh)
				return priSec <= priMh ? CalculateSectionOutputZ_2 : (Formula)CalculateSectionOutputZ_3;

			if (calculatableCover)
				return CalculateSectionOutputZ_1;

			if (calculatableSec)
				return CalculateSectionOutputZ_2;

			if (calculatableMh)
				return CalculateSectionOutputZ_3;

			return null;
		}

		/// <summary>
		/// Pipe length is solved from input Z, output Z and pipe slope. The formula itself returns
		/// null when the slope is zero.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionPipeLength([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionPipeSlope, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && attrs[2] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && !attrs[2].IsDBNull && (attrs[0].Modified || attrs[1].Modified || attrs[2].Modified))
				return CalculateSectionPipeLength;

			return null;
		}

		/// <summary>
		/// Pipe slope is solved from input Z, output Z and pipe length. The formula returns null
		/// when the length is zero.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionPipeSlope([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionPipeLength, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && attrs[2] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && !attrs[2].IsDBNull && (attrs[0].Modified || attrs[1].Modified || attrs[2].Modified))
				return CalculateSectionPipeSlope;

			return null;
		}

		/// <summary>
		/// Total length is solved from start Z, end Z and total slope. The formula returns null
		/// when the slope is zero.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionTotalLength([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionStartZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionEndZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionTotalSlope, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && attrs[2] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && !attrs[2].IsDBNull && (attrs[0].Modified || attrs[1].Modified || attrs[2].Modified))
				return CalculateSectionTotalLength;

			return null;
		}

		/// <summary>
		/// Total slope is solved from start Z, end Z and total length. The formula returns null
		/// when the length is zero.
		/// </summary>
		[CanBeNull]
		private Formula GetFormulaForSectionTotalSlope([NotNull] ComputeSectionAttributeData data)
		{
			var attr = GetAttribute(Attribute, data.Section);
			if (attr == null || attr.Modified)
				return null;

			var attrs = new[]
			{
								GetAttribute(ComputeSectionAttribute.SectionStartZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionEndZ, data.Section),
								GetAttribute(ComputeSectionAttribute.SectionTotalLength, data.Section),
						};

			if (attrs[0] != null && attrs[1] != null && attrs[2] != null && !attrs[0].IsDBNull && !attrs[1].IsDBNull && !attrs[2].IsDBNull && (attrs[0].Modified || attrs[1].Modified || attrs[2].Modified))
				return CalculateSectionTotalSlope;

			return null;
		}

		#region Helpers

		/// <summary>
		/// Re-reads the start manhole's fields from data and adds them. For example, a bottom
		/// elevation of 98.2 plus a depth of 2.5 gives a cover Z of 100.7. It is the inverse of
		/// CalculateManholeStartDepth, which subtracts the bottom elevation from the cover Z.
		/// </summary>
		private static double? CalculateCoverStartZ_1([NotNull] ComputeSectionAttributeData data)
		{
			var attrMist = GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole);
			var attrMisd = GetAttribute(ComputeSectionAttribute.ManholeStartDepth, data.StartManhole);

			var mist = attrMist.ValueDouble;
			var misd = attrMisd.ValueDouble;

			return mist + misd;
		}

		/// <summary>
		/// Adds the input depth back onto the input Z. For example, 102.0 + 3.0 gives 105.0. It is
		/// the inverse of CalculateSectionInputDepth.
		/// </summary>
		private static double? CalculateCoverStartZ_2([NotNull] ComputeSectionAttributeData data)
		{
			var attrSiz = GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section);
			var attrSid = GetAttribute(ComputeSectionAttribute.SectionInputDepth, data.Section);

			var siz = attrSiz.ValueDouble;
			var sid = attrSid.ValueDouble;

			return siz + sid;
		}

		/// <summary>
		/// Downstream form of CalculateCoverStartZ_1: the end manhole's bottom elevation plus its
		/// depth.
		/// </summary>
		private static double? CalculateCoverEndZ_1([NotNull] ComputeSectionAttributeData data)
		{
			var attrMeebe = GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole);
			var attrMeed = GetAttribute(ComputeSectionAttribute.ManholeEndDepth, data.EndManhole);

			var meebe = attrMeebe.ValueDouble;
			var meed = attrMeed.ValueDouble;

			return meebe + meed;
		}

		/// <summary>
		/// Downstream form of CalculateCoverStartZ_2: the output Z plus the output depth. It is the
		/// inverse of CalculateSectionOutputDepth.
		/// </summary>
		private static double? CalculateCoverEndZ_2([NotNull] ComputeSectionAttributeData data)
		{
			var attrSoz = GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section);
			var attrSod = GetAttribute(ComputeSectionAttribute.SectionOutputDepth, data.Section);

			var soz = attrSoz.ValueDouble;
			var sod = attrSod.ValueDouble;

			return soz + sod;
		}

		/// <summary>
		/// GetAttribute returns the GEOM attribute when the cover belongs to a three-dimensional
		/// point class, so its value is then a point and its Z component is used instead of
		/// ValueDouble. For example, a Z of 105.0 minus a depth of 3.0 gives 102.0.
		/// </summary>
		private static double? CalculateManholeStartBottomElevation_1([NotNull] ComputeSectionAttributeData data)
		{
			var attrCsz = GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover);
			var attrMisd = GetAttribute(ComputeSectionAttribute.ManholeStartDepth, data.StartManhole);

			var csz = attrCsz.Type == DataType.Geometry ? (attrCsz.Value as Graphic.Point).Z : attrCsz.ValueDouble;
			var misd = attrMisd.ValueDouble;

			return csz - misd;
		}

		/// <summary>
		/// Input Z minus the input step. For example, 102.4 − 0.4 gives a bottom elevation of
		/// 102.0. It is the inverse of CalculateSectionInputStep and CalculateSectionInputZ_3.
		/// </summary>
		private static double? CalculateManholeStartBottomElevation_2([NotNull] ComputeSectionAttributeData data)
		{
			var attrSiz = GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section);
			var attrSis = GetAttribute(ComputeSectionAttribute.SectionInputStep, data.Section);

			var siz = attrSiz.ValueDouble;
			var sis = attrSis.ValueDouble;

			return siz - sis;
		}

		/// <summary>
		/// Downstream form of CalculateManholeStartBottomElevation_1. It uses the same
		/// point-geometry handling for the end cover's Z.
		/// </summary>
		private static double? CalculateManholeEndBottomElevation_1([NotNull] ComputeSectionAttributeData data)
		{
			var attrCez = GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover);
			var attrMeed = GetAttribute(ComputeSectionAttribute.ManholeEndDepth, data.EndManhole);

			var cez = attrCez.Type == DataType.Geometry ? (attrCez.Value as Graphic.Point).Z : attrCez.ValueDouble;
			var meed = attrMeed.ValueDouble;

			return cez - meed;
		}

		/// <summary>
		/// Output Z minus the fall height. For example, 99.8 − 0.3 gives 99.5. It is the inverse of
		/// CalculateSectionFallHeight.
		/// </summary>
		private static double? CalculateManholeEndBottomElevation_2([NotNull] ComputeSectionAttributeData data)
		{
			var attrSoz = GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section);
			var attrSfh = GetAttribute(ComputeSectionAttribute.SectionFallHeight, data.Section);

			var soz = attrSoz.ValueDouble;
			var sfh = attrSfh.ValueDouble;

			return soz - sfh;
		}

		/// <summary>
		/// Cover Z minus bottom elevation. For example, 105.0 − 102.0 gives a depth of 3.0. It is
		/// the inverse of CalculateCoverStartZ_1.
		/// </summary>
		private static double? CalculateManholeStartDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attrCsz = GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover);
			var attrMist = GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole);

			// As in the bottom elevation formulas, a cover Z stored as a point geometry
			// contributes its Z component.
			var csz = attrCsz.Type == DataType.Geometry ? (attrCsz.Value as Graphic.Point).Z : attrCsz.ValueDouble;
			var mist = attrMist.ValueDouble;

			return csz - mist;
		}

		/// <summary>
		/// Downstream form of CalculateManholeStartDepth: the end cover's Z, point-aware, minus the
		/// end manhole's bottom elevation.
		/// </summary>
		private static double? CalculateManholeEndDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attrCez = GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover);
			var attrMeebe = GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole);

			var cez = attrCez.Type == DataType.Geometry ? (attrCez.Value as Graphic.Point).Z : attrCez.ValueDouble;
			var meebe = attrMeebe.ValueDouble;

			return cez - meebe;
		}

		/// <summary>
		/// The slope multiplied by the length is the drop from start to end, and it is added back
		/// onto end Z. For example, 0.01 × 40 + 99.0 gives 99.4. This matches
		/// CalculateSectionTotalSlope, which gives (99.4 − 99.0) / 40 = 0.01.
		/// </summary>
		private static double? CalculateSectionStartZ([NotNull] ComputeSectionAttributeData data)
		{
			var attrStst = GetAttribute(ComputeSectionAttribute.SectionTotalSlope, data.Section);
			var attrStl = GetAttribute(ComputeSectionAttribute.SectionTotalLength, data.Section);
			var attrSez = GetAttribute(ComputeSectionAttribute.SectionEndZ, data.Section);

			var stst = attrStst.ValueDouble;
			var stl = attrStl.ValueDouble;
			var sez = attrSez.ValueDouble;

			return stst * stl + sez;
		}

		/// <summary>
		/// Start Z minus the drop. For example, 99.4 − 0.01 × 40 gives 99.0.
		/// </summary>
		private static double? CalculateSectionEndZ([NotNull] ComputeSectionAttributeData data)
		{
			var attrSsz = GetAttribute(ComputeSectionAttribute.SectionStartZ, data.Section);
			var attrStst = GetAttribute(ComputeSectionAttribute.SectionTotalSlope, data.Section);
			var attrStl = GetAttribute(ComputeSectionAttribute.SectionTotalLength, data.Section);

			var ssz = attrSsz.ValueDouble;
			var stst = attrStst.ValueDouble;
			var stl = attrStl.ValueDouble;

			return ssz - stst * stl;
		}

		/// <summary>
		/// Output Z minus the end manhole's bottom elevation. For example, 99.8 − 99.5 gives 0.3.
		/// The result is negative when the section's output Z lies below that bottom elevation.
		/// </summary>
		private static double? CalculateSectionFallHeight([NotNull] ComputeSectionAttributeData data)
		{
			var attrSoz = GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section);
			var attrMeebe = GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole);

			var soz = attrSoz.ValueDouble;
			var meebe = attrMeebe.ValueDouble;

			return soz - meebe;
		}

		/// <summary>
		/// Start cover Z, point-aware, minus the section's input Z. For example, 105.0 − 102.0
		/// gives an input depth of 3.0.
		/// </summary>
		private static double? CalculateSectionInputDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attrCsz = GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover);
			var attrSiz = GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section);

			var csz = attrCsz.Type == DataType.Geometry ? (attrCsz.Value as Graphic.Point).Z : attrCsz.ValueDouble;
			var siz = attrSiz.ValueDouble;

			return csz - siz;
		}

		/// <summary>
		/// Input Z minus the start manhole's bottom elevation. For example, 102.4 − 102.0 gives a
		/// step of 0.4.
		/// </summary>
		private static double? CalculateSectionInputStep([NotNull] ComputeSectionAttributeData data)
		{
			var attrMist = GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole);
			var attrSiz = GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section);

			var mist = attrMist.ValueDouble;
			var siz = attrSiz.ValueDouble;

			return siz - mist;
		}

		/// <summary>
		/// Cover route for input Z: the start cover's Z, point-aware, minus the input depth.
		/// </summary>
		private static double? CalculateSectionInputZ_1([NotNull] ComputeSectionAttributeData data)
		{
			var attrCsz = GetAttribute(ComputeSectionAttribute.CoverStartZ, data.StartCover);
			var attrSid = GetAttribute(ComputeSectionAttribute.SectionInputDepth, data.Section);

			var csz = attrCsz.Type == DataType.Geometry ? (attrCsz.Value as Graphic.Point).Z : attrCsz.ValueDouble;
			var sid = attrSid.ValueDouble;

			return csz - sid;
		}

		/// <summary>
		/// Section route for input Z: the output Z raised by the pipe drop. For example, 0.02 × 50
		/// + 99.5 gives 100.5.
		/// </summary>
		private static double? CalculateSectionInputZ_2([NotNull] ComputeSectionAttributeData data)
		{
			var attrSps = GetAttribute(ComputeSectionAttribute.SectionPipeSlope, data.Section);
			var attrSpl = GetAttribute(ComputeSectionAttribute.SectionPipeLength, data.Section);
			var attrSoz = GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section);

			var sps = attrSps.ValueDouble;
			var spl = attrSpl.ValueDouble;
			var soz = attrSoz.ValueDouble;

			return sps * spl + soz;
		}

		/// <summary>
		/// Manhole route for input Z: the bottom elevation plus the input step. For example, 102.0
		/// + 0.4 gives 102.4.
		/// </summary>
		private static double? CalculateSectionInputZ_3([NotNull] ComputeSectionAttributeData data)
		{
			var attrMist = GetAttribute(ComputeSectionAttribute.ManholeStartBottomElevation, data.StartManhole);
			var attrSis = GetAttribute(ComputeSectionAttribute.SectionInputStep, data.Section);

			var mist = attrMist.ValueDouble;
			var sis = attrSis.ValueDouble;

			return mist + sis;
		}

		/// <summary>
		/// End cover Z, point-aware, minus the section's output Z.
		/// </summary>
		private static double? CalculateSectionOutputDepth([NotNull] ComputeSectionAttributeData data)
		{
			var attrCez = GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover);
			var attrSoz = GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section);

			var cez = attrCez.Type == DataType.Geometry ? (attrCez.Value as Graphic.Point).Z : attrCez.ValueDouble;
			var soz = attrSoz.ValueDouble;

			return cez - soz;
		}

		/// <summary>
		/// Cover route for output Z: the end cover's Z, point-aware, minus the output depth.
		/// </summary>
		private static double? CalculateSectionOutputZ_1([NotNull] ComputeSectionAttributeData data)
		{
			var attrCez = GetAttribute(ComputeSectionAttribute.CoverEndZ, data.EndCover);
			var attrSod = GetAttribute(ComputeSectionAttribute.SectionOutputDepth, data.Section);

			var cez = attrCez.Type == DataType.Geometry ? (attrCez.Value as Graphic.Point).Z : attrCez.ValueDouble;
			var sod = attrSod.ValueDouble;

			return cez - sod;
		}

		/// <summary>
		/// Section route for output Z: the input Z lowered by the pipe drop. For example, 100.5 −
		/// 0.02 × 50 gives 99.5.
		/// </summary>
		private static double? CalculateSectionOutputZ_2([NotNull] ComputeSectionAttributeData data)
		{
			var attrSiz = GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section);
			var attrSps = GetAttribute(ComputeSectionAttribute.SectionPipeSlope, data.Section);
			var attrSpl = GetAttribute(ComputeSectionAttribute.SectionPipeLength, data.Section);

			var siz = attrSiz.ValueDouble;
			var sps = attrSps.ValueDouble;
			var spl = attrSpl.ValueDouble;

			return siz - sps * spl;
		}

		/// <summary>
		/// Manhole route for output Z: the fall height plus the end manhole's bottom elevation. For
		/// example, 0.3 + 99.5 gives 99.8.
		/// </summary>
		private static double? CalculateSectionOutputZ_3([NotNull] ComputeSectionAttributeData data)
		{
			var attrSfh = GetAttribute(ComputeSectionAttribute.SectionFallHeight, data.Section);
			var attrMeebe = GetAttribute(ComputeSectionAttribute.ManholeEndBottomElevation, data.EndManhole);

			var sfh = attrSfh.ValueDouble;
			var meebe = attrMeebe.ValueDouble;

			return sfh + meebe;
		}

		/// <summary>
		/// In C#, double division by zero yields infinity or NaN rather than throwing, so a zero
		/// slope is turned into null before dividing. For example, (100.5 − 99.5) / 0.02 gives 50.
		/// </summary>
		private static double? CalculateSectionPipeLength([NotNull] ComputeSectionAttributeData data)
		{
			var attrSiz = GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section);
			var attrSoz = GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section);
			var attrSps = GetAttribute(ComputeSectionAttribute.SectionPipeSlope, data.Section);

			var siz = attrSiz.ValueDouble;
			var soz = attrSoz.ValueDouble;
			var sps = attrSps.ValueDouble;

			if (sps == 0d)
				return null;

			return (siz - soz) / sps;
		}

		/// <summary>
		/// Rise over run: the height difference between input and output Z divided by the pipe
		/// length. For example, (100.5 − 99.5) / 50 gives 0.02. A zero length gives null instead.
		/// </summary>
		private static double? CalculateSectionPipeSlope([NotNull] ComputeSectionAttributeData data)
		{
			var attrSiz = GetAttribute(ComputeSectionAttribute.SectionInputZ, data.Section);
			var attrSoz = GetAttribute(ComputeSectionAttribute.SectionOutputZ, data.Section);
			var attrSpl = GetAttribute(ComputeSectionAttribute.SectionPipeLength, data.Section);

			var siz = attrSiz.ValueDouble;
			var soz = attrSoz.ValueDouble;
			var spl = attrSpl.ValueDouble;

			if (spl == 0d)
				return null;

			return (siz - soz) / spl;
		}

		/// <summary>
		/// Same rise-over-run rule over the whole section. For example, (99.4 − 99.0) / 40 gives
		/// 0.01. A zero total length gives null.
		/// </summary>
		private static double? CalculateSectionTotalSlope([NotNull] ComputeSectionAttributeData data)
		{
			var attrSsz = GetAttribute(ComputeSectionAttribute.SectionStartZ, data.Section);
			var attrSez = GetAttribute(ComputeSectionAttribute.SectionEndZ, data.Section);
			var attrStl = GetAttribute(ComputeSectionAttribute.SectionTotalLength, data.Section);

			var ssz = attrSsz.ValueDouble;
			var sez = attrSez.ValueDouble;
			var stl = attrStl.ValueDouble;

			if (stl == 0d)
				return null;

			return (ssz - sez) / stl;
		}

		/// <summary>
		/// Solves the total-slope relation for length. For example, (99.4 − 99.0) / 0.01 gives 40.
		/// A zero slope gives null.
		/// </summary>
		private static double? CalculateSectionTotalLength([NotNull] ComputeSectionAttributeData data)
		{
			var attrSsz = GetAttribute(ComputeSectionAttribute.SectionStartZ, data.Section);
			var attrSez = GetAttribute(ComputeSectionAttribute.SectionEndZ, data.Section);
			var attrStst = GetAttribute(ComputeSectionAttribute.SectionTotalSlope, data.Section);

			var ssz = attrSsz.ValueDouble;
			var sez = attrSez.ValueDouble;
			var stst = attrStst.ValueDouble;

			if (stst == 0d)
				return null;

			return (ssz - sez) / stst;
		}

		/// <summary>
		/// Looks up this instance's own target field. Cover kinds come from the start or end cover,
		/// manhole kinds from the start or end manhole, and every section kind from the section.
		/// The same feature choice appears as the first step of each GetFormulaFor method.
		/// </summary>
		[CanBeNull]
		internal Autodesk.Map.IM.Data.Attribute GetAttribute([NotNull] ComputeSectionAttributeData data)
		{
			switch (Attribute)
			{
				case ComputeSectionAttribute.CoverStartZ:
					return GetAttribute(Attribute, data.StartCover);

				case ComputeSectionAttribute.CoverEndZ:
					return GetAttribute(Attribute, data.EndCover);

				case ComputeSectionAttribute.ManholeStartBottomElevation:
					return GetAttribute(Attribute, data.StartManhole);

				case ComputeSectionAttribute.ManholeEndBottomElevation:
					return GetAttribute(Attribute, data.EndManhole);

				case ComputeSectionAttribute.ManholeEndDepth:
					return GetAttribute(Attribute, data.EndManhole);

				case ComputeSectionAttribute.ManholeStartDepth:
					return GetAttribute(Attribute, data.StartManhole);

				case ComputeSectionAttribute.SectionStartZ:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionEndZ:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionFallHeight:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionInputDepth:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionInputStep:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionInputZ:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionOutputDepth:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionOutputZ:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionPipeLength:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionPipeSlope:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionTotalLength:
					return GetAttribute(Attribute, data.Section);

				case ComputeSectionAttribute.SectionTotalSlope:
					return GetAttribute(Attribute, data.Section);

				default:
					return null;
			}
		}

		/// <summary>
		/// Lists the kinds whose values live on the given feature class, found by the class name.
		/// Both cover kinds are returned for the cover class because GetAttribute maps both to the
		/// same Z field, and likewise both ends for the manhole class. Any other class gets an
		/// empty array, never null.
		/// </summary>
		[NotNull]
		internal static ComputeSectionAttribute[] GetComputableAttributes([NotNull] FeatureClass fc)
		{
			// The cover and manhole names are compared without regard to case.
			if (string.Equals(fc.Name, "WW_COVER", StringComparison.OrdinalIgnoreCase))
				return new[]
				{
										ComputeSectionAttribute.CoverStartZ,
										ComputeSectionAttribute.CoverEndZ,
								};

			if (string.Equals(fc.Name, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
				return new[]
				{
										ComputeSectionAttribute.ManholeStartBottomElevation,
										ComputeSectionAttribute.ManholeStartDepth,
										ComputeSectionAttribute.ManholeEndBottomElevation,
										ComputeSectionAttribute.ManholeEndDepth,
								};

			// The section class gets all twelve section kinds, each read from data.Section by the
			// GetFormulaFor methods.
			if (string.Equals(fc.Name, "WW_SECTION", StringComparison.Ordinal))
				return new[]
				{
										ComputeSectionAttribute.SectionStartZ,
										ComputeSectionAttribute.SectionEndZ,
										ComputeSectionAttribute.SectionInputDepth,
										ComputeSectionAttribute.SectionInputZ,
										ComputeSectionAttribute.SectionInputStep,
										ComputeSectionAttribute.SectionOutputDepth,
										ComputeSectionAttribute.SectionOutputZ,
										ComputeSectionAttribute.SectionFallHeight,
										ComputeSectionAttribute.SectionPipeLength,
										ComputeSectionAttribute.SectionTotalLength,
										ComputeSectionAttribute.SectionPipeSlope,
										ComputeSectionAttribute.SectionTotalSlope,
								};

			// If a feature class that doesn't support precalculation is being modified, then no priorities to show.
			return new ComputeSectionAttribute[]
			{
								// no content
						};
		}

		/// <summary>
		/// For each kind, lists the other kinds that its GetFormulaFor method reads as inputs
		/// across all of its routes. For example, SectionInputZ lists the seven fields used by its
		/// three routes. Each call builds a new array, and an unknown kind gets an empty one.
		/// </summary>
		[NotNull]
		internal static ComputeSectionAttribute[] GetDependentAttributes(ComputeSectionAttribute attribute)
		{
			switch (attribute)
			{
				case ComputeSectionAttribute.CoverStartZ:
					return new[]
					{
												ComputeSectionAttribute.ManholeStartBottomElevation, ComputeSectionAttribute.ManholeStartDepth,
												ComputeSectionAttribute.SectionInputZ, ComputeSectionAttribute.SectionInputDepth
										};

				case ComputeSectionAttribute.CoverEndZ:
					return new[]
					{
												ComputeSectionAttribute.ManholeEndBottomElevation, ComputeSectionAttribute.ManholeEndDepth,
												ComputeSectionAttribute.SectionOutputZ, ComputeSectionAttribute.SectionOutputDepth
										};

				case ComputeSectionAttribute.ManholeStartBottomElevation:
					return new[]
					{
												ComputeSectionAttribute.CoverStartZ, ComputeSectionAttribute.ManholeStartDepth,
												ComputeSectionAttribute.SectionInputZ, ComputeSectionAttribute.SectionInputStep
										};

				case ComputeSectionAttribute.ManholeEndBottomElevation:
					return new[]
					{
												ComputeSectionAttribute.CoverEndZ, ComputeSectionAttribute.ManholeEndDepth,
												ComputeSectionAttribute.SectionOutputZ, ComputeSectionAttribute.SectionFallHeight
										};

				case ComputeSectionAttribute.ManholeEndDepth:
					return new[]
					{
												ComputeSectionAttribute.ManholeEndBottomElevation,
												ComputeSectionAttribute.CoverEndZ
										};

				case ComputeSectionAttribute.ManholeStartDepth:
					return new[]
					{
												ComputeSectionAttribute.ManholeStartBottomElevation,
												ComputeSectionAttribute.CoverStartZ
										};

				case ComputeSectionAttribute.SectionStartZ:
					return new[]
					{
												ComputeSectionAttribute.SectionTotalSlope, ComputeSectionAttribute.SectionTotalLength,
												ComputeSectionAttribute.SectionEndZ
										};

				case ComputeSectionAttribute.SectionEndZ:
					return new[]
					{
												ComputeSectionAttribute.SectionTotalSlope, ComputeSectionAttribute.SectionTotalLength,
												ComputeSectionAttribute.SectionStartZ
										};

				case ComputeSectionAttribute.SectionFallHeight:
					return new[]
					{
												ComputeSectionAttribute.SectionOutputZ,
												ComputeSectionAttribute.ManholeEndBottomElevation
										};

				case ComputeSectionAttribute.SectionInputDepth:
					return new[]
					{
												ComputeSectionAttribute.CoverStartZ,
												ComputeSectionAttribute.SectionInputZ
										};

				case ComputeSectionAttribute.SectionInputStep:
					return new[]
					{
												ComputeSectionAttribute.ManholeStartBottomElevation,
												ComputeSectionAttribute.SectionInputZ
										};

				case ComputeSectionAttribute.SectionInputZ:
					return new[]
					{
												ComputeSectionAttribute.CoverStartZ, ComputeSectionAttribute.ManholeStartBottomElevation,
												ComputeSectionAttribute.SectionInputDepth, ComputeSectionAttribute.SectionInputStep,
												ComputeSectionAttribute.SectionPipeLength, ComputeSectionAttribute.SectionPipeSlope,
												ComputeSectionAttribute.SectionOutputZ
										};

				case ComputeSectionAttribute.SectionOutputDepth:
					return new[]
					{
												ComputeSectionAttribute.CoverEndZ,
												ComputeSectionAttribute.SectionOutputZ
										};

				case ComputeSectionAttribute.SectionOutputZ:
					return new[]
					{
												ComputeSectionAttribute.CoverEndZ, ComputeSectionAttribute.ManholeEndBottomElevation,
												ComputeSectionAttribute.SectionOutputDepth, ComputeSectionAttribute.SectionFallHeight,
												ComputeSectionAttribute.SectionPipeLength, ComputeSectionAttribute.SectionPipeSlope,
												ComputeSectionAttribute.SectionInputZ
										};

				case ComputeSectionAttribute.SectionPipeLength:
					return new[]
					{
												ComputeSectionAttribute.SectionInputZ,
												ComputeSectionAttribute.SectionPipeSlope,
												ComputeSectionAttribute.SectionOutputZ
										};

				case ComputeSectionAttribute.SectionPipeSlope:
					return new[]
					{
												ComputeSectionAttribute.SectionInputZ,
												ComputeSectionAttribute.SectionPipeLength,
												ComputeSectionAttribute.SectionOutputZ
										};

				case ComputeSectionAttribute.SectionTotalLength:
					return new[]
					{
												ComputeSectionAttribute.SectionStartZ,
												ComputeSectionAttribute.SectionTotalSlope,
												ComputeSectionAttribute.SectionEndZ
										};

				case ComputeSectionAttribute.SectionTotalSlope:
					return new[]
					{
												ComputeSectionAttribute.SectionStartZ, ComputeSectionAttribute.SectionTotalLength,
												ComputeSectionAttribute.SectionEndZ
										};

				default:
					return new ComputeSectionAttribute[]
					{
												// no content
										};
			}
		}

		/// <summary>
		/// Turns a kind into a field name and looks it up on the given feature. Start and end
		/// variants share a name, such as DEPTH, because the feature passed in decides which end is
		/// read. A kind without a case leaves the name null, and the method then returns null.
		/// </summary>
		[CanBeNull]
		internal static Autodesk.Map.IM.Data.Attribute GetAttribute(
						ComputeSectionAttribute attribute,
						[NotNull] Feature attrFeature)
		{
			string attrName = null;

			switch (attribute)
			{
				case ComputeSectionAttribute.CoverStartZ:
				case ComputeSectionAttribute.CoverEndZ:
					attrName = "Z";
					break;

				case ComputeSectionAttribute.ManholeStartBottomElevation:
				case ComputeSectionAttribute.ManholeEndBottomElevation:
					attrName = "BOTTOM_ELEVATION";
					break;

				case ComputeSectionAttribute.ManholeStartDepth:
				case ComputeSectionAttribute.ManholeEndDepth:
					attrName = "DEPTH";
					break;

				case ComputeSectionAttribute.SectionStartZ:
					attrName = "START_Z";
					break;

				case ComputeSectionAttribute.SectionEndZ:
					attrName = "END_Z";
					break;

				case ComputeSectionAttribute.SectionFallHeight:
					attrName = "FALL_HEIGHT";
					break;

				case ComputeSectionAttribute.SectionInputDepth:
					attrName = "INPUT_DEPTH";
					break;

				case ComputeSectionAttribute.SectionInputStep:
					attrName = "INPUT_STEP";
					break;

				case ComputeSectionAttribute.SectionInputZ:
					attrName = "INPUT_Z";
					break;

				case ComputeSectionAttribute.SectionOutputDepth:
					attrName = "OUTPUT_DEPTH";
					break;

				case ComputeSectionAttribute.SectionOutputZ:
					attrName = "OUTPUT_Z";
					break;

				case ComputeSectionAttribute.SectionPipeLength:
					attrName = "PIPE_LENGTH";
					break;

				case ComputeSectionAttribute.SectionPipeSlope:
					attrName = "PIPE_SLOPE";
					break;

				case ComputeSectionAttribute.SectionTotalLength:
					attrName = "TOTAL_LENGTH";
					break;

				case ComputeSectionAttribute.SectionTotalSlope:
					attrName = "TOTAL_SLOPE";
					break;

				default:
					// attrName remains null
					break;
			}

			if (attrName != null && attrFeature != null)
			{
				// 3D Manhole Location is a special case as it is also Geometry so would be found by name, but we
				// would rather touch the feature's actual Geometry rather than a copy.
				if (attrFeature.FeatureClass.Dimensions == 3 &&
						attrFeature.FeatureClass.Type == FeatureClassType.Point &&
						string.Compare(attrName, "Z", StringComparison.OrdinalIgnoreCase) == 0)
				{
					// Returns the row's GEOM attribute, so callers see a geometry-typed value.
					// This is why the cover-based Calculate helpers test for DataType.Geometry and
					// read the point's Z.
					return ((Row)attrFeature).Attributes["GEOM"];
				}

				// Any other field is fetched by name from the row's Attributes collection. The
				// feature is cast to Row to reach that collection.
				return ((Row)attrFeature).Attributes[attrName];
			}

			return null;
		}
		#endregion
	}
}
