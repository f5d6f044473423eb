using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
	///<summary>
	///Some common support functions for SurveyDALSupport
	///<remarks>Higher access like internal or public is not required because all functions are already in module SurveyDALSupport</remarks>
	///</summary>
	internal class SurveyDALSupportCommon : IDbSpecificType
	{
		internal SurveyDALSupportCommon([NotNull] Document surveyDocument)
		{
			if (surveyDocument == null)
			{
				throw new ArgumentNullException("surveyDocument");
			}

			this.Document = surveyDocument;
		}

		#region Properties

		/// <summary>
		/// Gets the attached <see cref="Document"/>.
		/// </summary>
		[NotNull]
		internal Document Document
		{
			get;
			private set;
		}

		#endregion

		#region Point related

		#region LoadProjectDetailPoints

		///<summary>
		///Load all project detail related field points.
		///</summary>
		internal void LoadProjectDetailPoints([NotNull] SurveyCalculationProject surCalcProject, out MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>> allPointsOrderedByIdentifier, out Autodesk.Map.IM.Collections.Generic.HashSet<SurveyFieldPoint> allPoints)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			allPointsOrderedByIdentifier = new MultiHashMap<string, SurveyFieldPoint, List<SurveyFieldPoint>>(ContainerManipulators.CollectingListManipulator<SurveyFieldPoint>.Instance);
			allPoints = new Autodesk.Map.IM.Collections.Generic.HashSet<SurveyFieldPoint>();
			// The detail point list is built only from points that have active measurements in
			// this project.
			Autodesk.Map.IM.Collections.Generic.HashSet<long> usedPoints = GetActiveUsedFieldPointsFidOfProject(surCalcProject);
			if (usedPoints.Count == 0)
			{
				// Both outputs are already assigned as empty collections, so callers always
				// receive non-null results.
				return; // no point were measured
			}

			FeatureClass fcSurveyPoints = this.Document.Connection.FeatureClasses["TB_SUR_FIELD_POINT"];
			// Features whose ID_TYPE is 1 are excluded from the loaded points.
			foreach (Feature featFieldPoint in fcSurveyPoints.GetFeatures((new QField(fcSurveyPoints.Attributes["FID"]).In(usedPoints) & (new QField(fcSurveyPoints.Attributes["ID_TYPE"]) != 1))))
			{
				SurveyFieldPoint fieldPoint = new SurveyFieldPoint(this.Document.Connection, featFieldPoint);
				// Several field points can share an identifier, so the map keeps a list of points
				// per identifier.
				allPointsOrderedByIdentifier.AddValue(fieldPoint.Identifier, fieldPoint);
				allPoints.Add(fieldPoint);
			}
		}

		#endregion

		#region GetUsed(Base)FieldPointsFidOfProject

		/// <summary>
		/// Returns the FIDs of the project related and usable (meaning: active and connected with measurements) base field points.
		/// </summary>
		[NotNull]
		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> GetActiveUsedBaseFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			// Only main points, with active measure elements only, of the base point type, over
			// all measure element types.
			return GetUsedFieldPointsFidOfProject(surCalcProject, CalculationType.All, SurveyPointType.BasePoint, true, true, null, null);
		}

		/// <summary>
		/// Returns the FIDs of the project related and usable (meaning: active and connected with measurements) base field points.
		/// </summary>
		[NotNull]
		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> GetActivePlanimetryUsedBaseFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			return GetUsedFieldPointsFidOfProject(surCalcProject, CalculationType.Planimetry, SurveyPointType.BasePoint, true, true, null, null);
		}

		/// <summary>
		/// Returns the FIDs of the project related and usable (meaning: active and connected with measurements) base field points.
		/// </summary>
		[NotNull]
		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> GetActiveAltimetryUsedBaseFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			return GetUsedFieldPointsFidOfProject(surCalcProject, CalculationType.Altimetry, SurveyPointType.BasePoint, true, true, null, null);
		}

		/// <summary>
		/// Returns the FIDs of all project related field points which are connected with measurements.
		/// </summary>
		[NotNull]
		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> GetAllUsedFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			// No filtering at all: every point with any measurement in the project, inactive ones
			// included, reported under its own FID.
			return GetUsedFieldPointsFidOfProject(surCalcProject, null, null, false, false, null, null);
		}

		/// <summary>
		/// Returns the FIDs of the project related and usable (meaning: active and connected with measurements) planimetry field points.
		/// </summary>
		[NotNull]
		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> GetActiveUsedPlanimetryFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject, PointCalcType? planimetryPointType)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			// A null planimetryPointType leaves PLANI_TYPE unfiltered.
			return GetUsedFieldPointsFidOfProject(surCalcProject, null, null, true, true, planimetryPointType, null);
		}

		/// <summary>
		/// Returns the FIDs of the project related and usable (meaning: active and connected with measurements) altimetry field points.
		/// </summary>
		[NotNull]
		internal Autodesk.Map.IM.Collections.Generic.HashSet<long> GetActiveUsedAltimetryFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject, PointCalcType? altimetryPointType)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			// A null altimetryPointType leaves ALTI_TYPE unfiltered.
			return GetUsedFieldPointsFidOfProject(surCalcProject, null, null, true, true, null, altimetryPointType);
		}

		#endregion

		#region Find related (existing) points (used in localization and transformation)

		/// <summary>
		/// Search for related <see name="Feature"/>s to <see cref="SurveyFieldPoint"/>s using <see cref="SurveyFieldPoint.Identifier"/> or position and tolerance to compare.
		/// </summary>
		[NotNull]
		internal virtual List<KeyValuePair<SurveyFieldPoint, Feature>> GetRelatedExistingPoints([NotNull] ICollection<SurveyFieldPoint> fieldPointsToSearch, [NotNull] FeatureClass featureClassExistingPoints, bool position, double tolerance, string pointNumberAttributeName)
		{
			if (fieldPointsToSearch == null)
			{
				throw new ArgumentNullException("fieldPointsToSearch");
			}

			if (featureClassExistingPoints == null)
			{
				throw new ArgumentNullException("featureClassExistingPoints");
			}

			if (featureClassExistingPoints.Attributes.Geometry == null)
			{
				throw new ArgumentException("Feature class has no geometry attribute.");
			}

			if (!position)
			{
				// Number matching needs an attribute name that exists in the class; with position
				// matching the name is not checked.
				if (String.IsNullOrEmpty(pointNumberAttributeName))
				{
					throw new ArgumentNullException("pointNumberAttributeName");
				}

				if (!featureClassExistingPoints.Attributes.Contains(pointNumberAttributeName))
				{
					throw new ArgumentException("Feature class has no defined attribute.");
				}
			}

			MultiHashMap<SurveyFieldPoint, Feature, List<Feature>> foundExistingFeatures = new MultiHashMap<SurveyFieldPoint, Feature, List<Feature>>(ContainerManipulators.CollectingListManipulator<Feature>.Instance);
			MeasuringUnit surveyDocumentUnit = Document.Connection.GetUnit(MeasuringUnitType.Length);
			MeasuringUnit searchDocumentUnit = featureClassExistingPoints.Connection.GetUnit(MeasuringUnitType.Length);
			bool unitDifferent = surveyDocumentUnit != searchDocumentUnit;
			// The tolerance passed in is in survey document units; the database query needs it in
			// the units of the searched connection. The in-memory checks below keep using the
			// unconverted tolerance because they run in survey units.
			double toleranceSearch = unitDifferent ? Conversion.FromUnitToUnit(tolerance, surveyDocumentUnit, searchDocumentUnit) : tolerance;
			if (position)
			{
				CRTree<MutableBoundingBox<SurveyFieldPoint>> rtreeFieldPoints = new CRTree<MutableBoundingBox<SurveyFieldPoint>>(); // Tree for later search in it
				MultiPoint searchPositions = new MultiPoint(); // Collection for features geometries for WithinDistance search

				#region Data preparation

				// The R-tree boxes are grown by the tolerance in survey units, so a feature point
				// falls inside a box only when it lies within that distance along each axis.
				Tolerance t = Tolerance.Create(tolerance);
				foreach (SurveyFieldPoint fieldPoint in fieldPointsToSearch)
				{
					// Only field points with no source feature (SourceFID equal to long.MinValue)
					// are searched; points already linked are skipped in both the position and the
					// number branch.
					if (fieldPoint.SourceFID == long.MinValue)
					{
						// Query positions are converted into search document units, while the
						// R-tree below keeps survey units, because the returned features are
						// converted back before the tree lookup.
						Point p = unitDifferent ? new Point(Conversion.FromUnitToUnit(fieldPoint.E, surveyDocumentUnit, searchDocumentUnit), Conversion.FromUnitToUnit(fieldPoint.N, surveyDocumentUnit, searchDocumentUnit)) : new Point(fieldPoint.E, fieldPoint.N);
						searchPositions.Add(p);
						Point2D p2d = new Point2D(fieldPoint.E, fieldPoint.N);
						MutableBoundingBox<SurveyFieldPoint> bb = new MutableBoundingBox<SurveyFieldPoint>(p2d, p2d, fieldPoint);
						bb.ExpandByTolerance(t);
						rtreeFieldPoints.Insert(bb);
					}
				}

				// Nothing to query when no field point qualified; this also avoids a
				// WithinDistance condition over an empty geometry collection.
				if (searchPositions.Count == 0)
				{
					return new List<KeyValuePair<SurveyFieldPoint, Feature>>(0);
				}

				#endregion

				Autodesk.Map.IM.Data.DAL.Queries.Condition c;
				if (featureClassExistingPoints.Dimensions != 3)
				{
					c = Autodesk.Map.IM.Data.DAL.Queries.Condition.WithinDistance(featureClassExistingPoints.Attributes.Geometry, searchPositions, toleranceSearch);
				}
				else
				{
					MultiLineString searchPositions3dTo2d = new MultiLineString();
					foreach (Point p in searchPositions)
					{
						// For 3D classes each search position becomes a vertical line from the
						// class MinZ to MaxZ, so the distance test ignores height and matches any
						// Z at that planimetric position.
						LineString line = new LineString(new LinePoint[] { new LinePoint(p.X, p.Y, featureClassExistingPoints.MinZ), new LinePoint(p.X, p.Y, featureClassExistingPoints.MaxZ) });
						searchPositions3dTo2d.Add(line);
					}

					c = Autodesk.Map.IM.Data.DAL.Queries.Condition.WithinDistance(featureClassExistingPoints.Attributes.Geometry, searchPositions3dTo2d, toleranceSearch);
				}

				foreach (Feature searchFeature in featureClassExistingPoints.GetFeatures(c))
				{
					Point searchFeatureGeometry = searchFeature.Geometry as Point;
					if (searchFeatureGeometry != null)
					{
						Point2D searchFeatureGeometryInternal = unitDifferent
							? new Point2D(Conversion.FromUnitToUnit(searchFeatureGeometry.X, searchDocumentUnit, surveyDocumentUnit), Conversion.FromUnitToUnit(searchFeatureGeometry.Y, searchDocumentUnit, surveyDocumentUnit))
							: searchFeatureGeometry.ToPoint2D();

						List<SurveyFieldPoint> fieldPointsInBox = new List<SurveyFieldPoint>();
						foreach (MutableBoundingBox<SurveyFieldPoint> boundingBox in rtreeFieldPoints.Including(searchFeatureGeometryInternal))
						{
							// The R-tree boxes only prefilter by bounding rectangle; this check
							// keeps just field points whose centre lies strictly closer than the
							// tolerance, in survey units, so box corners outside the circle are
							// dropped.
							if (boundingBox.Center.DistanceTo(searchFeatureGeometryInternal) < tolerance)
							{
								fieldPointsInBox.Add(boundingBox.BoundedObject);
							}
						}

						if (fieldPointsInBox.Count != 0)
						{
							if (fieldPointsInBox.Count == 1)
							{
								foundExistingFeatures.Put(fieldPointsInBox[0], searchFeature);
							}
							else
							{
								// use closest point -> the original implementation correlates to the implementation of the base field points
								SurveyFieldPoint closestPoint = null;
								double closestDistance = Double.MaxValue;
								foreach (SurveyFieldPoint fieldPointInBox in fieldPointsInBox)
								{
									double dist = searchFeatureGeometryInternal.DistanceTo(new Point2D(fieldPointInBox.E, fieldPointInBox.N));
									if (dist < closestDistance)
									{
										closestDistance = dist;
										closestPoint = fieldPointInBox;
									}
								}

								if (closestPoint != null)
								{
									foundExistingFeatures.Put(closestPoint, searchFeature);
								}
							}
						}
					}
				}
			}
			else
			{
				Dictionary<string, SurveyFieldPoint> searchIdentifiers = new Dictionary<string, SurveyFieldPoint>(fieldPointsToSearch.Count);
				foreach (SurveyFieldPoint fieldPoint in fieldPointsToSearch)
				{
					// Field points sharing an identifier are collapsed to the first one seen, so
					// later duplicates never receive a match.
					if (fieldPoint.SourceFID == long.MinValue && !searchIdentifiers.ContainsKey(fieldPoint.Identifier))
					{
						searchIdentifiers.Add(fieldPoint.Identifier, fieldPoint);
					}
				}

				// Only existing features whose point-number attribute equals one of the collected
				// identifiers are read.
				foreach (Feature searchFeature in featureClassExistingPoints.GetFeatures((new QField(featureClassExistingPoints.Attributes[pointNumberAttributeName]).In(searchIdentifiers.Keys))))
				{
					string searchFeatureIdentifier = searchFeature.Attributes[pointNumberAttributeName].ValueString;
					SurveyFieldPoint fieldPointFound;
					// The match uses the attribute's string value, so the identifier must equal it
					// exactly for the pair to be made.
					if (searchIdentifiers.TryGetValue(searchFeatureIdentifier, out fieldPointFound))
					{
						foundExistingFeatures.Put(fieldPointFound, searchFeature);
					}
				}
			}

			// A field point may have collected several features; this reduces each to a single
			// closest feature.
			return ConnectRelatedFieldWithExistingPoints(foundExistingFeatures, surveyDocumentUnit, searchDocumentUnit);
		}

		#endregion

		#endregion

		#region Protected functions

		#region GetUsed(Base)FieldPointsFidOfProject

		/// <summary>
		/// Returns the FIDs of the project related and usable (meaning: active and connected with measurements) base field points.
		/// </summary>
		/// <param name="surCalcProject">[IN] Calculation project.</param>
		/// <param name="measureElementType">[IN] Filter all points which has measurements in examined measure element type (<see cref="CalculationType.Planimetry"/> or <see cref="CalculationType.Altimetry"/>). If <c>null</c> then the measure element type is esteemed.</param>
		/// <param name="fieldPointType">[IN] Only field point with passed type are examined.</param>
		/// <param name="onlyMain">[IN]<c>True</c> - Only main field points are considered. <c>False</c> - all field points are considered.</param>
		/// <param name="onlyActive">[IN]<c>True</c> - Only active field points are considered. <c>False</c> - all field points are considered.</param>
		/// <param name="planimetryPointType">[IN] If has a value the field point is also planimetry point type and has values at planimetry point type.</param>
		/// <param name="altimetryPointType">[IN] If has a value the field point is also altimetry point type and has values at altimetry point type.</param>
		[NotNull]
		protected virtual Autodesk.Map.IM.Collections.Generic.HashSet<long> GetUsedFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject, CalculationType? measureElementType, SurveyPointType? fieldPointType, bool onlyMain, bool onlyActive, PointCalcType? planimetryPointType, PointCalcType? altimetryPointType)
		{
			if (surCalcProject == null)
			{
				throw new ArgumentNullException("surCalcProject");
			}

			Autodesk.Map.IM.Collections.Generic.HashSet<long> ret = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

			// Base field points are connected with the project over measurements (session is relation between measurements and project).
			// For base and detail points:
			QTable sur_field_point = new QTable("TB_SUR_FIELD_POINT");
			QTable sur_measure = new QTable("TB_SUR_MEASURE");
			QTable sur_measure_element = new QTable("TB_SUR_MEASURE_ELEMENT");
			QTable sur_session = new QTable("TB_SUR_SESSION");
			QField sur_field_point_FID = new QField(sur_field_point, "FID");
			QField sur_field_point_FID_MAIN_POINT = new QField(sur_field_point, "FID_MAIN_POINT");
			QField sur_field_point_ID_TYPE = new QField(sur_field_point, "ID_TYPE");
			QField sur_field_point_PLANI_TYPE = new QField(sur_field_point, "PLANI_TYPE");
			QField sur_field_point_ALTI_TYPE = new QField(sur_field_point, "ALTI_TYPE");
			QField sur_measurement_FID = new QField(sur_measure, "FID");
			QField sur_measurement_FID_FIELD_POINT = new QField(sur_measure, "FID_FIELD_POINT");
			QField sur_measurement_FID_SESSION = new QField(sur_measure, "FID_SESSION");
			QField sur_measurement_element_FID_MEASURE = new QField(sur_measure_element, "FID_MEASURE");
			QField sur_measurement_element_ACTIVE = new QField(sur_measure_element, "ACTIVE");
			QField sur_measurement_element_ID_TYPE = new QField(sur_measure_element, "ID_TYPE");
			QField sur_session_FID = new QField(sur_session, "FID");
			QField sur_session_FID_PROJECT = new QField(sur_session, "FID_PROJECT");
			QField sur_session_FID_FIELD_POINT = new QField(sur_session, "FID_FIELD_POINT");

			// Main field points: measurement -> field point: the field point which is inside the session is a main field point
			Query q0 = new Query();
			// First query: field points that are measured directly (measure.FID_FIELD_POINT)
			// within a session of this project.
			Condition cGetMainFieldPointsOfProjectAndSessions = sur_field_point_FID == sur_measurement_FID_FIELD_POINT
				& sur_measurement_FID == sur_measurement_element_FID_MEASURE
				& sur_measurement_FID_SESSION == sur_session_FID
				& sur_session_FID_PROJECT == surCalcProject.FID;
			if (onlyActive)
			{
				cGetMainFieldPointsOfProjectAndSessions &= sur_measurement_element_ACTIVE == true;
			}

			if (fieldPointType != null)
			{
				cGetMainFieldPointsOfProjectAndSessions &= sur_field_point_ID_TYPE == fieldPointType.Value;
			}

			if (planimetryPointType != null)
			{
				cGetMainFieldPointsOfProjectAndSessions &= sur_field_point_PLANI_TYPE == planimetryPointType.Value;
			}

			if (altimetryPointType != null)
			{
				cGetMainFieldPointsOfProjectAndSessions &= sur_field_point_ALTI_TYPE == altimetryPointType.Value;
			}

			// CalculationType.All and null add no measure element type filter; only Planimetry and
			// Altimetry restrict it to the arrays below.
			if (measureElementType == CalculationType.Planimetry)
			{
				cGetMainFieldPointsOfProjectAndSessions &= sur_measurement_element_ID_TYPE.In(MeasureElementTypeIDsPlanimetry);
			}
			else if (measureElementType == CalculationType.Altimetry)
			{
				cGetMainFieldPointsOfProjectAndSessions &= sur_measurement_element_ID_TYPE.In(MeasureElementTypeIDsAltimetry);
			}

			// With onlyMain the FID of the main point is returned when FID_MAIN_POINT is set, so
			// secondary points are reported through their main point, and both end up as one FID
			// in the set.
			AbstractExpression selectedFidColumn = onlyMain
				? Expression.CaseWhen(sur_field_point_FID_MAIN_POINT.IsNull, sur_field_point_FID).Else(sur_field_point_FID_MAIN_POINT)
				: sur_field_point_FID;

			q0
				.Select(selectedFidColumn)
				.From(sur_field_point, sur_measure, sur_measure_element, sur_session)
				.Where(cGetMainFieldPointsOfProjectAndSessions);
			foreach (Record record in q0.Execute(this.Document.Connection))
			{
				// The result is a set, so a point found by both queries, or by several
				// measurements, appears only once.
				ret.Put(record.GetInt64(0).Value);
			}

			// Detail points: measurement -> session (which is extended by session of detail points) -> field point
			Query q1 = new Query();
			// Second query: field points that own a session (session.FID_FIELD_POINT) belonging to
			// this project, reached through that session's measurements.
			Condition cGetDetailPointsOfProjectAndSessions = sur_measurement_FID == sur_measurement_element_FID_MEASURE
				& sur_measurement_FID_SESSION == sur_session_FID
				& sur_session_FID_FIELD_POINT == sur_field_point_FID
				& sur_session_FID_PROJECT == surCalcProject.FID;
			if (onlyActive)
			{
				cGetDetailPointsOfProjectAndSessions &= sur_measurement_element_ACTIVE == true;
			}

			if (fieldPointType != null)
			{
				cGetDetailPointsOfProjectAndSessions &= sur_field_point_ID_TYPE == fieldPointType.Value;
			}

			if (planimetryPointType != null)
			{
				cGetDetailPointsOfProjectAndSessions &= sur_field_point_PLANI_TYPE == planimetryPointType.Value;
			}

			if (altimetryPointType != null)
			{
				cGetDetailPointsOfProjectAndSessions &= sur_field_point_ALTI_TYPE == altimetryPointType.Value;
			}

			if (measureElementType == CalculationType.Planimetry)
			{
				cGetDetailPointsOfProjectAndSessions &= sur_measurement_element_ID_TYPE.In(MeasureElementTypeIDsPlanimetry);
			}
			else if (measureElementType == CalculationType.Altimetry)
			{
				cGetDetailPointsOfProjectAndSessions &= sur_measurement_element_ID_TYPE.In(MeasureElementTypeIDsAltimetry);
			}

			q1
				.Select(selectedFidColumn)
				.From(sur_field_point, sur_measure, sur_measure_element, sur_session)
				.Where(cGetDetailPointsOfProjectAndSessions);
			foreach (Record record in q1.Execute(this.Document.Connection))
			{
				ret.Put(record.GetInt64(0).Value);
			}

			return ret;
		}

		#endregion

		/// <summary>
		/// If the prevoously matched <see cref="Feature"/>s to <see cref="SurveyFieldPoint"/> are in different <see cref="MeasuringUnit"/>s then it has to be recalculated to have
		/// the same scale. If more than one geometry was found, the closest one is taken.
		/// </summary>
		[NotNull]
		protected List<KeyValuePair<SurveyFieldPoint, Feature>> ConnectRelatedFieldWithExistingPoints([NotNull] MultiHashMap<SurveyFieldPoint, Feature, List<Feature>> foundExistingFeatures, MeasuringUnit surveyDocumentUnit, MeasuringUnit searchDocumentUnit)
		{
			if (foundExistingFeatures == null)
			{
				throw new ArgumentNullException("foundExistingFeatures");
			}

			bool unitDifferent = surveyDocumentUnit != searchDocumentUnit;
			List<KeyValuePair<SurveyFieldPoint, Feature>> ret = new List<KeyValuePair<SurveyFieldPoint, Feature>>(foundExistingFeatures.Count);
			foreach (KeyValuePair<SurveyFieldPoint, ICollection<Feature>> foundEntry in foundExistingFeatures)
			{
				SurveyFieldPoint fieldPoint = foundEntry.Key;
				Point2D fieldPointLocation = new Point2D(fieldPoint.E, fieldPoint.N);
				// Entries whose field point already has a source feature are dropped here as well,
				// even if the map contains them.
				if (fieldPoint.SourceFID == long.MinValue) // base point
				{
					Feature selectedExistingPoint = null;
					double distanceToClosestPoint = Double.MaxValue;
					ICollection<Feature> allExistingPoints = foundEntry.Value;
					foreach (Feature existingPointCandidate in allExistingPoints)
					{
						if (existingPointCandidate.Geometry is Point)
						{
							// With exactly one candidate it is taken without a distance check;
							// with several, the nearest one in survey units wins. Candidates whose
							// geometry is not a Point are ignored, and if none is a Point the
							// field point gets no result.
							if (selectedExistingPoint == null && allExistingPoints.Count == 1) // no distance comparison for less than 2 potential existing point objects
							{
								selectedExistingPoint = existingPointCandidate;
								break;
							}

							Point existingPointCandidateGeometry = (Point)existingPointCandidate.Geometry;
							double dist = fieldPointLocation.DistanceTo(new Point2D(unitDifferent ? Conversion.FromUnitToUnit(existingPointCandidateGeometry.X, searchDocumentUnit, surveyDocumentUnit) : existingPointCandidateGeometry.X, unitDifferent ? Conversion.FromUnitToUnit(existingPointCandidateGeometry.Y, searchDocumentUnit, surveyDocumentUnit) : existingPointCandidateGeometry.Y));
							if (dist < distanceToClosestPoint)
							{
								distanceToClosestPoint = dist;
								selectedExistingPoint = existingPointCandidate;
							}
						}
					}

					if (selectedExistingPoint != null)
					{
						ret.Add(new KeyValuePair<SurveyFieldPoint, Feature>(fieldPoint, selectedExistingPoint));
					}
				}
			}

			return ret;
		}

		#endregion

		#region Private functions

		[NotNull]
		private Autodesk.Map.IM.Collections.Generic.HashSet<long> GetActiveUsedFieldPointsFidOfProject([NotNull] SurveyCalculationProject surCalcProject)
		{
			// Same filters as the base-point variant, but with no restriction on the point type.
			return GetUsedFieldPointsFidOfProject(surCalcProject, CalculationType.All, null, true, true, null, null);
		}

		#endregion

		#region Private fields
		private static readonly SurveyMeasureElementType[] MeasureElementTypeIDsPlanimetry = new[] { SurveyMeasureElementType.HorizontalAngle, SurveyMeasureElementType.SlopeDistance, SurveyMeasureElementType.Bearing, SurveyMeasureElementType.HorizontalDistance, SurveyMeasureElementType.TransformationEastingCoordinate, SurveyMeasureElementType.TransformationNorthingCoordinate, SurveyMeasureElementType.EastingCoordinate, SurveyMeasureElementType.NorthingCoordinate, SurveyMeasureElementType.HorizontalDistanceAtTargetPointHeight };
		private static readonly SurveyMeasureElementType[] MeasureElementTypeIDsAltimetry = new[] { SurveyMeasureElementType.VerticalAngle, SurveyMeasureElementType.TransformationHeightAboveSea, SurveyMeasureElementType.HeightDifference, SurveyMeasureElementType.HeightAboveSea, SurveyMeasureElementType.ZenithAngle, SurveyMeasureElementType.NadirAngle };
		#endregion

		#region IDbSpecificType

		#region Private types
		protected enum CalculationType
		{
			All,
			Planimetry,
			Altimetry
		}
		#endregion
		#endregion
	}
}
