/*
 * Translates spatial query conditions for a SQLite data source into either SQL geometry function
 * calls or client-side geometry tests. Relations with a SQL form (bbox, intersects, touches,
 * overlaps, crosses, inside, and the contains/within pairs) become text such as
 * geom_touches({0},{1}) passed to the base TranslateCondition, with the operand that does not
 * depend on database values moved to the second slot where possible. Other relations, and
 * within-distance, become a server-side pre-filter plus a per-record predicate built from Geometry
 * methods. A constant operand lets that predicate be built once; otherwise predicates are built
 * from each record's geometry and cached. TranslateSpatialRelates routes a relation mask to these
 * paths, OR-ing predicates from GetPredicatesFor through Combine when several flags are set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Queries.Support.Common;
using Autodesk.Map.IM.Data.Provider;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Graphic.Exceptions;
using InvalidGeometryException = Autodesk.Map.IM.Graphic.Exceptions.InvalidGeometryException;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Delegates;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Query
{
	public class SqLiteConditionTranslator : CommonConditionTranslator
	{
		public SqLiteConditionTranslator(GetSqlBuilderDelegate getSqlBuilder, Autodesk.Map.IM.Tools.Delegates.Lazy<CommonExpressionTranslator> getExpressionTranslator)
			: base(getSqlBuilder, getExpressionTranslator)
		{
		}

		/// <summary>
		/// The three branches keep the non-database-dependent operand second: if otherExpression is
		/// fixed the order stays, if only expression is fixed the operands are swapped, and if both
		/// vary per row the original order is used.
		/// </summary>
		public override ITranslatedCondition TranslateSpatialFilter(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_bbox({0},{1})", expression, otherExpression, negate);
			}
			else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_bbox({0},{1})", otherExpression, expression, negate);
			}
			else
			{
				return TranslateSpatialCondition(context, "geom_bbox({0},{1})", expression, otherExpression, negate);
			}
		}

		/// <summary>
		/// Same operand ordering as TranslateSpatialFilter, emitting geom_intersects; for example a
		/// column compared with a constant polygon yields geom_intersects(column, polygon)
		/// whichever side the constant was written on.
		/// </summary>
		public override ITranslatedCondition TranslateAnyInteract(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_intersects({0},{1})", expression, otherExpression,
					negate);
			}
			else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_intersects({0},{1})", otherExpression, expression,
					negate);
			}
			else
			{
				return TranslateSpatialCondition(context, "geom_intersects({0},{1})", expression, otherExpression,
					negate);
			}
		}

		/// <summary>
		/// Factory for a test: given one geometry and a tolerance it returns a predicate over a
		/// second geometry, so the first geometry can be prepared once and reused for many second
		/// geometries.
		/// </summary>
		protected delegate Predicate<Geometry> GetSpatialPredicate(Geometry geometry, double tolerance);

		/// <summary>
		/// Builds an SQL-only condition from a relation format string; the {0} and {1} placeholders
		/// are filled by the base TranslateCondition with expression and otherExpression in that
		/// order.
		/// </summary>
		protected virtual ITranslatedCondition TranslateSpatialCondition(ITranslationContext context, string relation,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			var builder = new StringBuilder();
			string logicalOperator;
			int bind;
			if (negate)
			{
				// The prefix goes into the SQL text, so a negated relation reads "not
				// geom_touches({0},{1})" while the operator reported to TranslateCondition is just
				// "not".
				builder.Append("not ");
				logicalOperator = "not";
				bind = 300;
			}
			else
			{
				// For the plain form the operator is the relation with fixed placeholder names,
				// e.g. "geom_touches({0},{1})" becomes "geom_touches(x,y)", paired with bind
				// Int32.MaxValue; the negated form pairs "not" with bind 300.
				logicalOperator = string.Format(relation, "x", "y");
				bind = Int32.MaxValue;
			}

			builder.Append(relation);
			// The in-memory evaluator throws NotSupportedException, so conditions built here can
			// only be evaluated by the database, not against records on the client.
			return TranslateCondition(context, expression, builder.ToString(), logicalOperator, bind, (record, left, right) =>
			{
				throw new NotSupportedException();
			}, otherExpression);
		}

		/// <summary>
		/// Same operand ordering rule as TranslateSpatialFilter, emitting geom_touches.
		/// </summary>
		public override ITranslatedCondition TranslateTouch(ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_touches({0},{1})", expression, otherExpression, negate);
			}
			else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_touches({0},{1})", otherExpression, expression, negate);
			}
			else
			{
				return TranslateSpatialCondition(context, "geom_touches({0},{1})", expression, otherExpression, negate);
			}
		}

		/// <summary>
		/// Uses SQL geom_inside when otherExpression is fixed; otherwise a constant expression
		/// switches to a client-side test built from that constant and applied to each record's
		/// otherExpression geometry; if neither side is fixed, SQL is used in the written order.
		/// </summary>
		public override ITranslatedCondition TranslateInside(ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_inside({0},{1})", expression, otherExpression, negate);
			}

			Geometry value;
			if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.Inside2DPredicate(tol), value,
					otherExpression, negate);
			}

			return TranslateSpatialCondition(context, "geom_inside({0},{1})", expression, otherExpression, negate);
		}

		/// <summary>
		/// No SQL form here: a constant on the right is turned into the converse Inside2DPredicate
		/// built from the constant and applied to expression's geometry; a constant on the left
		/// uses Contains2DPredicate directly; with no constant the predicate is built from each
		/// record's expression geometry.
		/// </summary>
		public override ITranslatedCondition TranslateContains(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			Geometry value;
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.Inside2DPredicate(tol), value, expression,
					negate);
			}
			else if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.Contains2DPredicate(tol), value, otherExpression,
					negate);
			}

			return TranslateSpatialCondition(context, (geom, tol) => geom.Contains2DPredicate(tol), expression, otherExpression,
				negate);
		}

		/// <summary>
		/// Equality is tested with the same Equals2DPredicate on every path; only which operand
		/// supplies the prebuilt geometry changes.
		/// </summary>
		public override ITranslatedCondition TranslateSpatialEqual(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			Geometry value;
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.Equals2DPredicate(tol), value, expression,
					negate);
			}
			else if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.Equals2DPredicate(tol), value, otherExpression,
					negate);
			}

			return TranslateSpatialCondition(context, (geom, tol) => geom.Equals2DPredicate(tol), expression, otherExpression,
				negate);
		}

		/// <summary>
		/// When the constant is on the right the converse Covers2DPredicate is built from it,
		/// matching the swap GetPredicatesFor makes for CoveredBy with revertIfPossible set.
		/// </summary>
		public override ITranslatedCondition TranslateCoveredBy(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			Geometry value;
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.Covers2DPredicate(tol), value, expression,
					negate);
			}
			else if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.CoveredBy2DPredicate(tol), value,
					otherExpression, negate);
			}

			return TranslateSpatialCondition(context, (geom, tol) => geom.CoveredBy2DPredicate(tol), expression,
				otherExpression, negate);
		}

		/// <summary>
		/// Mirror of TranslateCoveredBy: a constant on the right uses the converse
		/// CoveredBy2DPredicate, otherwise Covers2DPredicate.
		/// </summary>
		public override ITranslatedCondition TranslateCovers(ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			Geometry value;
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.CoveredBy2DPredicate(tol), value, expression,
					negate);
			}
			else if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.Covers2DPredicate(tol), value, otherExpression,
					negate);
			}

			return TranslateSpatialCondition(context, (geom, tol) => geom.Covers2DPredicate(tol), expression, otherExpression,
				negate);
		}

		/// <summary>
		/// On has no converse predicate here, so a constant on the right cannot be prepared once.
		/// </summary>
		public override ITranslatedCondition TranslateOn(ITranslationContext context, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			Geometry value;
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, out value))
			{
				// The factory returns a predicate that, for each record geometry g, builds
				// g.On2DPredicate(tol) and applies it to the constant, so a new predicate is
				// created per record.
				return TranslateSpatialCondition(context,
					(geom, tol) => otherGeom => otherGeom.On2DPredicate(tol)(geom),
					value, expression, negate);
			}
			else if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				return TranslateSpatialCondition(context, (geom, tol) => geom.On2DPredicate(tol), value,
					otherExpression, negate);
			}

			return TranslateSpatialCondition(context, (geom, tol) => geom.On2DPredicate(tol), expression, otherExpression,
				negate);
		}

		/// <summary>
		/// Same operand ordering rule as TranslateSpatialFilter, emitting geom_overlaps.
		/// </summary>
		public override ITranslatedCondition TranslateOverlapBdyIntersect(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_overlaps({0},{1})", expression, otherExpression,
					negate);
			}
			else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_overlaps({0},{1})", otherExpression, expression,
					negate);
			}
			else
			{
				return TranslateSpatialCondition(context, "geom_overlaps({0},{1})", expression, otherExpression,
					negate);
			}
		}

		/// <summary>
		/// Same operand ordering rule as TranslateSpatialFilter, emitting geom_crosses.
		/// </summary>
		public override ITranslatedCondition TranslateOverlapBdyDisjoint(ITranslationContext context,
			AbstractExpression expression, AbstractExpression otherExpression,
			bool negate)
		{
			if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(otherExpression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_crosses({0},{1})", expression, otherExpression, negate);
			}
			else if (!QueryAnalyzer.IsFlagSet(QueryAnalyzer.AnalyzeVariabilityOf(expression),
				QueryAnalyzer.Variability.DatabaseDependent))
			{
				return TranslateSpatialCondition(context, "geom_crosses({0},{1})", otherExpression, expression, negate);
			}
			else
			{
				return TranslateSpatialCondition(context, "geom_crosses({0},{1})", expression, otherExpression, negate);
			}
		}

		/// <summary>
		/// A constant on either side goes to the private overload with that constant; only when
		/// both sides vary per record are both geometries read back and tested on the client.
		/// </summary>
		public override ITranslatedCondition TranslateWithinDistance(ITranslationContext context,
			AbstractExpression expression,
			AbstractExpression otherExpression, double distance, bool negate)
		{
			Geometry value;
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, out value))
			{
				return TranslateWithinDistance(context, expression, value, distance, negate);
			}
			else if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				return TranslateWithinDistance(context, otherExpression, value, distance, negate);
			}

			var translated = (CommonTranslatedExpression)expression.Translate(GetExpressionTranslator(), context);
			var otherTranslated = (CommonTranslatedExpression)otherExpression.Translate(GetExpressionTranslator(),
				context);

			// Each side borrows missing parameter type, .NET type and metadata from the other,
			// defaulting to Geometry; since translated is filled first, otherTranslated then sees
			// translated's filled values, so if neither had a parameter type both end as
			// DbDataType.Geometry.
			translated.ParameterType = translated.ParameterType ?? otherTranslated.ParameterType ?? DbDataType.Geometry;
			translated.DotNetType = translated.DotNetType ?? otherTranslated.DotNetType ?? typeof(Geometry);
			translated.MetaData = translated.MetaData ?? otherTranslated.MetaData;

			otherTranslated.ParameterType = otherTranslated.ParameterType ?? translated.ParameterType ??
				DbDataType.Geometry;
			otherTranslated.DotNetType = otherTranslated.DotNetType ?? translated.DotNetType ?? typeof(Geometry);
			otherTranslated.MetaData = otherTranslated.MetaData ?? translated.MetaData;

			var finalTranslated = translated.Finalize();
			var finalOtherTranslated = otherTranslated.Finalize();

			// Only expression's not-null check is sent to SQL; a null otherExpression geometry is
			// caught on the client, where the record gets null instead of true.
			if (negate)
			{
				return TranslateWithClientSideFilter(context, Condition.IsNotNull(expression),
					addExpression =>
					{
						var index = addExpression(finalTranslated);
						var otherIndex = addExpression(finalOtherTranslated);
						// Predicates are cached per geometry key so records that share the same
						// expression geometry reuse one prepared WithinDistance2DPredicate.
						var cache =
							new WeakReferenceHashMap<Geometry, Predicate<Geometry>>
								();
						return record =>
						{
							var geom = record.GetGeometry(index);
							if (geom == null)
							{
								return null;
							}

							var otherGeom = record.GetGeometry(otherIndex);
							if (otherGeom == null)
							{
								return null;
							}

							//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
							//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
							//adding below, we can at least remove this geometry and continue search
							bool? isWithinDistance;
							try
							{
								Predicate<Geometry> predicate;
								if (!cache.TryGetValue(geom, out predicate))
								{
									predicate = geom.WithinDistance2DPredicate(distance);
									cache.Add(geom, predicate);
								}
								// Negation inverts the exact test; a record whose test throws
								// InvalidGeometryException gets null, not true.
								isWithinDistance = !predicate(otherGeom);
							}
							catch (InvalidGeometryException)
							{
								isWithinDistance = null;
							}
							return isWithinDistance;
						};
					});
			}

			// Both not-null checks go to SQL; the client filter then applies a bounding-box check
			// before the exact distance test.
			return TranslateWithClientSideFilter(context,
				Condition.IsNotNull(expression) & Condition.IsNotNull(otherExpression),
				addExpression =>
				{
					var index = addExpression(finalTranslated);
					var otherIndex = addExpression(finalOtherTranslated);
					// Separate cache of each expression geometry's bounds grown by the distance,
					// kept alongside the predicate cache so neither is recomputed for a repeated
					// geometry.
					var boxCache = new WeakReferenceHashMap<Geometry, MutableBoundingBox<object>>();
					var cache =
						new WeakReferenceHashMap<Geometry, Predicate<Geometry>>
							();
					return record =>
					{
						var geom = record.GetGeometry(index);
						if (geom == null)
						{
							return null;
						}

						var otherGeom = record.GetGeometry(otherIndex);
						if (otherGeom == null)
						{
							return null;
						}

						//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
						//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
						//adding below, we can at least remove this geometry and continue search
						bool? isWithinDistance;
						try
						{
							MutableBoundingBox<object> box;
							if (!boxCache.TryGetValue(geom, out box))
							{
								box = (MutableBoundingBox<object>)geom.Bounds.ToBoundingBox<object>(null);
								// The box is widened by the distance on each side; bounds
								// (0,0)-(10,10) with distance 2 become (-2,-2)-(12,12).
								box.ExpandByScalar(distance);
								boxCache.Add(geom, box);
							}

							// If the widened box does not overlap or touch the other geometry's
							// box the two cannot be within the distance, so the record is rejected
							// without building or running the exact predicate.
							if (!box.OverlapsOrTouches(otherGeom.Bounds.ToBoundingBox<object>(null)))
							{
								isWithinDistance = false;
							}
							else
							{
								Predicate<Geometry> predicate;
								if (!cache.TryGetValue(geom, out predicate))
								{
									predicate = geom.WithinDistance2DPredicate(distance);
									cache.Add(geom, predicate);
								}

								isWithinDistance = predicate(otherGeom);
							}
						}
						catch (InvalidGeometryException)
						{
							isWithinDistance = null;
						}
						return isWithinDistance;
					};
				});
		}

		/// <summary>
		/// Within-distance against a constant geometry: the exact predicate is built once from the
		/// constant and applied to each record's geometry.
		/// </summary>
		private ITranslatedCondition TranslateWithinDistance(ITranslationContext context,
			AbstractExpression expression,
			Geometry value, double distance, bool negate)
		{
			var translated = TranslateGeometryExpression(context, expression);
			var predicate = value.WithinDistance2DPredicate(distance);
			if (negate)
			{
				// The negated form sends only a not-null check to SQL, since an expanded box can
				// narrow matches but not non-matches.
				return TranslateWithClientSideFilter(context, Condition.IsNotNull(expression),
					addExpression =>
					{
						var index = addExpression(translated);
						return record =>
						{
							var geom = record.GetGeometry(index);

							if (geom == null)
							{
								return null;
							}

							//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
							//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
							//adding below, we can at least remove this geometry and continue search
							bool? isWithInDist;
							try
							{
								isWithInDist = !predicate(geom);
							}
							catch (InvalidGeometryException)
							{
								isWithInDist = null;
							}

							return isWithInDist;
						};
					});
			}

			// The constant's bounds are grown by the distance on every axis to form the SQL
			// pre-filter; bounds (5,5,0)-(8,9,0) with distance 1 become (4,4,-1)-(9,10,1).
			var box = value.Bounds;

			box.UpdateBounds(box.MinX - distance, box.MinY - distance, box.MinZ - distance);
			box.UpdateBounds(box.MaxX + distance, box.MaxY + distance, box.MaxZ + distance);
			// The box filter only narrows rows in SQL; each surviving row is still checked by the
			// exact predicate on the client.
			return TranslateWithClientSideFilter(context, Condition.SpatialFilter(expression, box),
				addExpression =>
				{
					var index = addExpression(translated);
					return record =>
					{
						var geom = record.GetGeometry(index);

						if (geom == null)
						{
							return null;
						}

						//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
						//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
						//adding below, we can at least remove this geometry and continue search
						bool? isWithInDist;
						try
						{
							isWithInDist = predicate(geom);
						}
						catch (InvalidGeometryException)
						{
							isWithInDist = null;
						}
						return isWithInDist;
					};
				});
		}

		/// <summary>
		/// Used by TranslateSpatialRelates for a mask of exactly Contains and Covers with a
		/// non-database-dependent expression; both are emitted as one SQL geom_contains call.
		/// </summary>
		private ITranslatedCondition TranslateContainsCovers(ITranslationContext context,
			AbstractExpression expression,
			AbstractExpression otherExpression,
			bool negate)
		{
			var queryVariability = QueryAnalyzer.AnalyzeVariabilityOf(otherExpression);
			var perExecution =
				QueryAnalyzer.IsFlagSet(queryVariability,
					QueryAnalyzer.Variability.DatabaseDependent);

			return TranslateSpatialCondition(context, "geom_contains({0},{1})", expression, otherExpression, negate);
		}

		/// <summary>
		/// Used by TranslateSpatialRelates for a mask of exactly Inside and CoveredBy with a
		/// non-database-dependent expression; emitted as one SQL geom_within call.
		/// </summary>
		private ITranslatedCondition TranslateInsideCoveredBy(ITranslationContext context,
			AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			var queryVariability = QueryAnalyzer.AnalyzeVariabilityOf(otherExpression);
			var perExecution = QueryAnalyzer.IsFlagSet(queryVariability,
				QueryAnalyzer.Variability.DatabaseDependent);

			return TranslateSpatialCondition(context, "geom_within({0},{1})", expression, otherExpression, negate);
		}

		/// <summary>
		/// Maps a relation mask onto the single-relation translators or a combined client-side
		/// test; the result matches when any set relation holds.
		/// </summary>
		public override ITranslatedCondition TranslateSpatialRelates(ITranslationContext context,
			AbstractExpression expression,
			AbstractExpression otherExpression, Struct mask, bool negate)
		{
			// AnyInteract takes precedence: once it is set the other flags are not examined.
			if (mask.AnyInteract)
			{
				return TranslateAnyInteract(context, expression, otherExpression, negate);
			}
			// Counts the nine other relation flags to choose the path; AnyInteract is not counted
			// because it has already been handled.
			var activeCount = (mask.Contains ? 1 : 0) +
				(mask.CoveredBy ? 1 : 0) +
				(mask.Covers ? 1 : 0) +
				(mask.Equal ? 1 : 0) +
				(mask.Inside ? 1 : 0) +
				(mask.On ? 1 : 0) +
				(mask.OverlapByDisjoint ? 1 : 0) +
				(mask.OverlapByIntersect ? 1 : 0) +
				(mask.Touch ? 1 : 0);

			// A mask with no relation set falls back to a bounding-box filter.
			if (activeCount == 0)
			{
				return TranslateSpatialFilter(context, expression, otherExpression, negate);
			}

			Geometry value;
			// Exactly one flag set: the checks below cover all nine counted flags, so this branch
			// always returns.
			if (activeCount == 1)
			{
				if (mask.Contains)
				{
					return TranslateContains(context, expression, otherExpression, negate);
				}

				if (mask.CoveredBy)
				{
					return TranslateCoveredBy(context, expression, otherExpression, negate);
				}

				if (mask.Covers)
				{
					return TranslateCovers(context, expression, otherExpression, negate);
				}

				if (mask.Equal)
				{
					return TranslateSpatialEqual(context, expression, otherExpression, negate);
				}

				if (mask.Inside)
				{
					return TranslateInside(context, expression, otherExpression, negate);
				}

				if (mask.On)
				{
					return TranslateOn(context, expression, otherExpression, negate);
				}

				if (mask.OverlapByDisjoint)
				{
					return TranslateOverlapBdyDisjoint(context, expression, otherExpression, negate);
				}

				if (mask.OverlapByIntersect)
				{
					return TranslateOverlapBdyIntersect(context, expression, otherExpression, negate);
				}

				if (mask.Touch)
				{
					return TranslateTouch(context, expression, otherExpression, negate);
				}
			}
			else if (activeCount == 2)
			{
				// Two flags set: only these two pairs have a combined SQL form; other pairs fall
				// through to the combined predicate below.
				if (mask.Contains && mask.Covers && !QueryAnalyzer.IsFlagSet(
					QueryAnalyzer.AnalyzeVariabilityOf(expression),
					QueryAnalyzer.Variability.DatabaseDependent))
				{
					return TranslateContainsCovers(context, expression, otherExpression, negate);
				}

				if (mask.Inside && mask.CoveredBy && !QueryAnalyzer.IsFlagSet(
					QueryAnalyzer.AnalyzeVariabilityOf(expression),
					QueryAnalyzer.Variability.DatabaseDependent))
				{
					return TranslateInsideCoveredBy(context, expression, otherExpression, negate);
				}
			}

			// Constant on the right: converse predicates are requested so each can be built from
			// the constant; e.g. Contains and Touch become Inside2DPredicate OR Touch2DPredicate
			// prepared from the constant.
			if (QueryAnalyzer.TryEvaluateConstant(otherExpression, out value))
			{
				var lst = GetPredicatesFor(mask, true);
				GetSpatialPredicate f = null;
				foreach (var p in lst)
				{
					var predicate = p.Key;
					// A true flag marks a predicate that can be prepared from the constant; a
					// false flag (only On) is wrapped so the predicate is built from each record
					// geometry and tested against the constant.
					if (p.Value)
					{
						f = Combine(f, predicate);
					}
					else
					{
						f = Combine(f, (geom, tol) => otherGeom => predicate(otherGeom, tol)(geom));
					}
				}

				return TranslateSpatialCondition(context, f, value, expression, negate);
			}

			// Constant on the left: the direct predicates apply with the constant as the prepared
			// side, so the reversibility flag is ignored.
			if (QueryAnalyzer.TryEvaluateConstant(expression, out value))
			{
				var lst = GetPredicatesFor(mask, false);
				GetSpatialPredicate f = null;
				foreach (var p in lst)
				{
					var predicate = p.Key;
					f = Combine(f, predicate);
				}

				return TranslateSpatialCondition(context, f, value, otherExpression, negate);
			}
			else
			{
				// Neither side constant: direct predicates built from each record's expression
				// geometry and tested against its otherExpression geometry.
				var lst = GetPredicatesFor(mask, false);
				GetSpatialPredicate f = null;
				foreach (var p in lst)
				{
					var predicate = p.Key;
					f = Combine(f, predicate);
				}

				return TranslateSpatialCondition(context, f, expression, otherExpression, negate);
			}
		}

		/// <summary>
		/// Translates one operand as a geometry value, defaulting its parameter and .NET types to
		/// Geometry when the translator left them unset.
		/// </summary>
		protected virtual FinalizedCommonTranslatedExpression TranslateGeometryExpression(ITranslationContext context,
			AbstractExpression expression)
		{
			var translated = (CommonTranslatedExpression)expression.Translate(GetExpressionTranslator(), context);
			translated.ParameterType = translated.ParameterType ?? DbDataType.Geometry;
			translated.DotNetType = translated.DotNetType ?? typeof(Geometry);

			return translated.Finalize();
		}

		/// <summary>
		/// Reads the tolerance from the translated expression's metadata, converting decimal to
		/// double; with no metadata or no tolerance value it is zero, e.g. 0.005m becomes 0.005.
		/// </summary>
		protected virtual Tolerance GetTolerance(CommonTranslatedExpression expression)
		{
			if (expression.MetaData == null || expression.MetaData.Tolerance.HasValue == false)
			{
				return Tolerance.Create(0);
			}
			return Tolerance.Create(decimal.ToDouble(expression.MetaData.Tolerance.Value));
		}

		private static CreateClientSideFilter CombineSpatialFilters([NotNull] CreateClientSideFilter boxFilter,
			CreateClientSideFilter clientFilter)
		{
			if (boxFilter == null)
			{
				throw new ArgumentNullException("boxFilter");
			}

			if (clientFilter == null)
			{
				return boxFilter;
			}

			return Combine(
				(b, c) => record => b(record).Value ? c(record) : false,
				boxFilter,
				clientFilter);
		}

		/// <summary>
		/// Relation test between a constant geometry and a per-record expression: the tolerance
		/// comes from the expression's metadata, and the predicate is built once from the constant.
		/// </summary>
		protected virtual ITranslatedCondition TranslateSpatialCondition(ITranslationContext context,
			GetSpatialPredicate getPredicate, Geometry value,
			AbstractExpression expression,
			bool negate)
		{
			var translated = TranslateGeometryExpression(context, expression);
			var tolerance = GetTolerance(translated);
			var predicate = getPredicate(value, tolerance.Value);
			if (negate)
			{
				// Negated tests send only a not-null check to SQL because a spatial pre-filter
				// would drop rows the negation must accept.
				return TranslateWithClientSideFilter(context, Condition.IsNotNull(expression),
					addExpression =>
					{
						var index = addExpression(translated);
						return record =>
						{
							var geom = record.GetGeometry(index);

							if (geom == null)
							{
								return null;
							}

							//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
							//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
							//adding below, we can at least remove this geometry and continue search
							bool? returnVar;
							try
							{
								returnVar = !predicate(geom);
							}
							catch (InvalidGeometryException)
							{
								returnVar = null;
							}
							return returnVar;
						};
					});
			}

			// The plain test narrows rows in SQL with a spatial filter against the constant, then
			// runs the exact predicate on each returned geometry; a null geometry or an
			// InvalidGeometryException yields null.
			return TranslateWithClientSideFilter(context, Condition.SpatialFilter(expression, value),
				addExpression =>
				{
					var index = addExpression(translated);
					return record =>
					{
						var geom = record.GetGeometry(index);

						if (geom == null)
						{
							return null;
						}

						//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
						//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
						//adding below, we can at least remove this geometry and continue search
						bool? returnVar;
						try
						{
							returnVar = predicate(geom);
						}
						catch (InvalidGeometryException)
						{
							returnVar = null;
						}
						return returnVar;
					};
				});
		}

		/// <summary>
		/// Relation test between two per-record expressions; the predicate is prepared from
		/// expression's geometry and applied to otherExpression's geometry.
		/// </summary>
		protected virtual ITranslatedCondition TranslateSpatialCondition(ITranslationContext context,
			GetSpatialPredicate getPredicate, AbstractExpression expression,
			AbstractExpression otherExpression, bool negate)
		{
			var translated = (CommonTranslatedExpression)expression.Translate(GetExpressionTranslator(), context);
			var otherTranslated = (CommonTranslatedExpression)otherExpression.Translate(GetExpressionTranslator(),
				context);

			// Same mutual filling of parameter type, .NET type and metadata as in the
			// within-distance overload, so both sides end up with a geometry type and shared
			// metadata where either had it.
			translated.ParameterType = translated.ParameterType ?? otherTranslated.ParameterType ?? DbDataType.Geometry;
			translated.DotNetType = translated.DotNetType ?? otherTranslated.DotNetType ?? typeof(Geometry);
			translated.MetaData = translated.MetaData ?? otherTranslated.MetaData;

			otherTranslated.ParameterType = otherTranslated.ParameterType ?? translated.ParameterType ??
				DbDataType.Geometry;
			otherTranslated.DotNetType = otherTranslated.DotNetType ?? translated.DotNetType ?? typeof(Geometry);
			otherTranslated.MetaData = otherTranslated.MetaData ?? translated.MetaData;

			var finalTranslated = translated.Finalize();
			var finalOtherTranslated = otherTranslated.Finalize();

			// Tolerance is taken from the first operand after it has possibly borrowed the other's
			// metadata.
			var tolerance = GetTolerance(finalTranslated);
			if (negate)
			{
				return TranslateWithClientSideFilter(context, Condition.IsNotNull(expression),
					addExpression =>
					{
						var index = addExpression(finalTranslated);
						var otherIndex = addExpression(finalOtherTranslated);
						// Prepared predicates are cached per expression geometry, so a geometry
						// repeated across records is prepared only once.
						var cache =
							new WeakReferenceHashMap<Geometry, Predicate<Geometry>>
								();
						return record =>
						{
							var geom = record.GetGeometry(index);
							if (geom == null)
							{
								return null;
							}

							var otherGeom = record.GetGeometry(otherIndex);
							if (otherGeom == null)
							{
								return null;
							}

							//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
							//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
							//adding below, we can at least remove this geometry and continue search
							bool? returnVar;
							try
							{
								Predicate<Geometry> predicate;
								if (!cache.TryGetValue(geom, out predicate))
								{
									predicate = getPredicate(geom, tolerance.Value);
									cache.Add(geom, predicate);
								}

								returnVar = !predicate(otherGeom);
							}
							catch (InvalidGeometryException)
							{
								returnVar = null;
							}
							return returnVar;
						};
					});
			}

			// Non-negated: a spatial filter between the two expressions narrows rows in SQL before
			// the exact client-side test.
			return TranslateWithClientSideFilter(context, Condition.SpatialFilter(expression, otherExpression),
				addExpression =>
				{
					var index = addExpression(finalTranslated);
					var otherIndex = addExpression(finalOtherTranslated);
					var cache =
						new WeakReferenceHashMap<Geometry, Predicate<Geometry>>
							();
					return record =>
					{
						var geom = record.GetGeometry(index);
						if (geom == null)
						{
							return null;
						}

						var otherGeom = record.GetGeometry(otherIndex);
						if (otherGeom == null)
						{
							return null;
						}

						//this is added to cope with geometry consist of a arc of spiral, it raise exception when calculate the bounds
						//whe the translated condition run on sqllite, if these geometry is in search area, it'll cause exception, by
						//adding below, we can at least remove this geometry and continue search
						bool? returnVar;
						try
						{
							Predicate<Geometry> predicate;
							if (!cache.TryGetValue(geom, out predicate))
							{
								predicate = getPredicate(geom, tolerance.Value);
								cache.Add(geom, predicate);
							}

							returnVar = predicate(otherGeom);
						}
						catch (InvalidGeometryException)
						{
							returnVar = null;
						}
						return returnVar;
					};
				});
		}

		/// <summary>
		/// Reports Int32.MaxValue as the IN-condition size limit for this translator.
		/// </summary>
		protected override int MaxInConditionSize
		{
			get { return Int32.MaxValue; }
		}

		/// <summary>
		/// Returns one predicate factory per set mask flag, in flag order. With revertIfPossible,
		/// Contains and Inside swap, as do CoveredBy and Covers, so the factory can be prepared
		/// from the right-hand geometry; symmetric relations are unchanged. The bool is false only
		/// for On, which has no converse and must be wrapped by the caller.
		/// </summary>
		protected List<KeyValuePair<GetSpatialPredicate, bool>> GetPredicatesFor(Struct mask, bool revertIfPossible)
		{
			var list = new List<KeyValuePair<GetSpatialPredicate, bool>>();
			if (mask.AnyInteract)
			{
				list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.AnyInteract2DPredicate(tol),
					true));
			}

			if (mask.Contains)
			{
				if (revertIfPossible)
				{
					list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Inside2DPredicate(tol), true));
				}
				else
				{
					list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Contains2DPredicate(tol), true));
				}
			}

			if (mask.CoveredBy)
			{
				if (revertIfPossible)
				{
					list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Covers2DPredicate(tol), true));
				}
				else
				{
					list.Add(
						new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.CoveredBy2DPredicate(tol), true));
				}
			}

			if (mask.Covers)
			{
				if (revertIfPossible)
				{
					list.Add(
						new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.CoveredBy2DPredicate(tol), true));
				}
				else
				{
					list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Covers2DPredicate(tol), true));
				}
			}

			if (mask.Equal)
			{
				list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Equals2DPredicate(tol), true));
			}

			if (mask.Inside)
			{
				if (revertIfPossible)
				{
					list.Add(
						new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Contains2DPredicate(tol), true));
				}
				else
				{
					list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Inside2DPredicate(tol), true));
				}
			}

			if (mask.On)
			{
				// Marked false because no converse of On is used; callers with a constant on the
				// right wrap it to evaluate per record.
				list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.On2DPredicate(tol), false));
			}

			if (mask.OverlapByDisjoint)
			{
				list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.OverlapBdyDisjoint2DPredicate(tol),
					true));
			}

			if (mask.OverlapByIntersect)
			{
				list.Add(
					new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.OverlapBdyIntersect2DPredicate(tol),
						true));
			}

			if (mask.Touch)
			{
				list.Add(new KeyValuePair<GetSpatialPredicate, bool>((geom, tol) => geom.Touch2DPredicate(tol), true));
			}
			return list;
		}

		/// <summary>
		/// Joins two predicate factories with logical OR; a null argument yields the other factory,
		/// so folding over a list can start from null.
		/// </summary>
		protected GetSpatialPredicate Combine(GetSpatialPredicate x, GetSpatialPredicate y)
		{
			if (x == null)
			{
				return y;
			}
			else if (y == null)
			{
				return x;
			}

			// Both inner predicates are prepared from the same geometry and tolerance; at test
			// time the second runs only when the first returns false.
			return (geom, tol) =>
			{
				var xp = x(geom, tol);
				var yp = y(geom, tol);
				return otherGeom => xp(otherGeom) || yp(otherGeom);
			};
		}
	}
}
