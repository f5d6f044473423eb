using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
	/// <summary>
	/// Writes new expected accuracies into two places that must stay consistent: the measure
	/// elements of one session and the observation groups of the instrument in the session's
	/// calculation project.
	/// </summary>
	public sealed class SurveyStandardDeviation
	{
		#region Public methods

		/// <summary>Updates the standard deviation values for all tachymeter observations</summary>
		/// <param name="surSession">The tachymeter session</param>
		/// <param name="distanceParamA">The distance a</param>
		/// <param name="distanceParamB">The distance b</param>
		/// <param name="distanceParamC">The distance c</param>
		/// <param name="horizontalAngleStd">The horizontal angle std</param>
		/// <param name="verticalAngleStd">The vertical angle std</param>
		/// <param name="heightDifferenceStd">The height difference std</param>
		/// <param name="centeringError">The centering error</param>
		/// <remarks>All standard deviations are stored in the session.<br/>If a parameter is null, its corresponding standard deviation is not updated.<br/>
		/// When a standard deviation is not supplied (or if it is double.Minvalue) it will not be updated.</remarks>
		public static void UpdateTachymeterMeasures(SurveySession surSession, double? distanceParamA, double? distanceParamB, double? distanceParamC,
			double? horizontalAngleStd, double? verticalAngleStd, double? heightDifferenceStd, double? centeringError)
		{
			// Check parameters
			if (surSession == null)
				throw new ArgumentNullException("surSession");

			// Only tachymeter sessions hold the angle, distance and height difference elements
			// handled here, so any other session type is rejected before anything is changed.
			if (surSession.Type != SurveySessionType.Tachymeter)
				throw new ArgumentException("Session is not of the type tachymeter.", "surSession");

			#region Update session standard deviations - Measures

			// Check which std were supplied
			bool distanceStdSupplied = (distanceParamA.HasValue || distanceParamB.HasValue || distanceParamC.HasValue) ? true : false;
			// Each flag records only whether a value was supplied; a supplied value is written as
			// it is, with no range check.
			bool horizontalStdSupplied = horizontalAngleStd.HasValue;
			bool verticalStdSupplied = verticalAngleStd.HasValue;
			bool heightDiffStdSupplied = heightDifferenceStd.HasValue;
			bool centeringErrorSupplied = centeringError.HasValue;

			// Check the values
			double distA = 0;
			double distB = 0;
			double distC = 0;
			if (distanceStdSupplied)
			{
				// A distance set is complete once any of the three parameters is given; a missing
				// one becomes double.MinValue, so the distance formula always receives all three
				// values.
				distA = distanceParamA.HasValue ? distanceParamA.Value : double.MinValue;
				distB = distanceParamB.HasValue ? distanceParamB.Value : double.MinValue;
				distC = distanceParamC.HasValue ? distanceParamC.Value : double.MinValue;
			}
			// The centering error is stored on the session before any element is touched, and it
			// is also copied to the distance and direction groups further down.
			if (centeringErrorSupplied)
				surSession.CenteringError = centeringError.Value;

			// Calculate the new standard deviations
			if (distanceStdSupplied || horizontalStdSupplied || verticalStdSupplied || heightDiffStdSupplied)
			{
				// Every measure of the session is visited; a session without measures leaves the
				// elements unchanged but still updates the groups below.
				foreach (var meas in surSession.Measures)
				{
					foreach (var measEle in meas.MeasureElements)
					{
						// An element whose deviation is double.MinValue is never recalculated, so
						// an observation without a stored accuracy keeps that state even when new
						// values are supplied.
						if (measEle.StdObservation != double.MinValue)
						{
							// DISTANCE STD							
							if (distanceStdSupplied && (measEle.Type == SurveyMeasureElementType.HorizontalDistance ||
								measEle.Type == SurveyMeasureElementType.SlopeDistance || measEle.Type == SurveyMeasureElementType.HorizontalDistanceAtTargetPointHeight))
							{
								// The distance deviation depends on the measured length, so each
								// distance element gets its own value from parameters a, b and c
								// rather than one shared number.
								measEle.StdObservation = SurveyLogic.CalculateDistanceStandardDeviation(measEle.Observation, distA, distB, distC);
							}
							// HORIZONTAL ANGLE STD							
							else if (horizontalStdSupplied && measEle.Type == SurveyMeasureElementType.HorizontalAngle)
							{
								measEle.StdObservation = horizontalAngleStd.Value;
							}
							// VERTICAL ANGLE STD
							else if (verticalStdSupplied && (measEle.Type == SurveyMeasureElementType.VerticalAngle || measEle.Type == SurveyMeasureElementType.ZenithAngle || measEle.Type == SurveyMeasureElementType.NadirAngle))
							{
								measEle.StdObservation = verticalAngleStd.Value;
							}
							// HEIGHT STD
							else if (heightDiffStdSupplied && measEle.Type == SurveyMeasureElementType.HeightDifference)
							{
								measEle.StdObservation = heightDifferenceStd.Value;
							}

						}
					}
				}
			}
			#endregion

			#region Update observation standard deviations - Observation Groups

			// Observation groups are keyed by the instrument FID and the group type, so changing
			// one session also changes the accuracy used by every session that shares the
			// instrument in this project.
			var calcProject = surSession.ParentCalcProject;

			// Distance std
			if (distanceStdSupplied || centeringErrorSupplied)
			{
				// A missing group is skipped without error, so only groups that already exist in
				// the project are updated.
				var distObsGroup = SurveyObservationGroup.None;
				if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.Distance), out distObsGroup))
				{
					if (distanceStdSupplied)
					{
						// Unlike the elements, the group receives double.MinValue for each missing
						// parameter, so a partial update clears the values that were not given.
						distObsGroup.StandardDeviation1 = distanceParamA.HasValue ? distanceParamA.Value : double.MinValue;
						distObsGroup.StandardDeviation2 = distanceParamB.HasValue ? distanceParamB.Value : double.MinValue;
						distObsGroup.StandardDeviation3 = distanceParamC.HasValue ? distanceParamC.Value : double.MinValue;
					}
					// The centering error applies to both distance and direction groups, which is
					// why each of these blocks also runs when only the centering error is
					// supplied.
					if (centeringErrorSupplied)
						distObsGroup.CenteringError = centeringError.Value;
				}
			}

			// Horizontal direction std
			if (horizontalStdSupplied || centeringErrorSupplied)
			{
				var angleObsGroup = SurveyObservationGroup.None;
				if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.DirectionAngle), out angleObsGroup))
				{
					// Inside this block only the horizontal value is tested, because the block can
					// also be entered for the centering error alone.
					if (horizontalAngleStd.HasValue)
						angleObsGroup.StandardDeviation1 = horizontalAngleStd.Value;
					if (centeringErrorSupplied)
						angleObsGroup.CenteringError = centeringError.Value;
				}
			}

			// Vertical angle std
			if (verticalStdSupplied)
			{
				var verticalAngleObsGroup = SurveyObservationGroup.None;
				if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.VerticalAngle), out verticalAngleObsGroup))
				{
					if (verticalAngleStd.HasValue)
						verticalAngleObsGroup.StandardDeviation1 = verticalAngleStd.Value;
				}
			}

			// Height difference std
			if (heightDiffStdSupplied)
			{
				var heightDiffObsGroup = SurveyObservationGroup.None;
				if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.HeightDifference), out heightDiffObsGroup))
				{
					if (heightDifferenceStd.HasValue)
						heightDiffObsGroup.StandardDeviation1 = heightDifferenceStd.Value;
				}
			}

			#endregion
		}


		/// <summary>Updates the standard deviation values for all transformation observations</summary>
		/// <param name="surSession">The transformation session</param>
		/// <param name="positionStd">The position std</param>
		/// <param name="heightStd">The height std</param>
		/// <remarks>All standard deviations are stored in the session.<br/>If a parameter is null, its corresponding standard deviation is not updated</remarks>
		public static void UpdateTransformationMeasures(SurveySession surSession, double? positionStd, double? heightStd)
		{
			// Check parameters
			if (surSession == null)
				throw new ArgumentNullException("surSession");

			// Transformation observations belong to GPS sessions, so GPS is the only type accepted
			// here.
			if (surSession.Type != SurveySessionType.GPS)
				throw new ArgumentException("Session is not of the type transformation/GPS.", "surSession");

			#region Update session standard deviations - Measures

			// Check which std were supplied
			bool positionStdSupplied = positionStd.HasValue;
			bool heightStdSupplied = heightStd.HasValue;

			if (positionStdSupplied || heightStdSupplied)
			{
				foreach (var meas in surSession.Measures)
				{
					foreach (var measEle in meas.MeasureElements)
					{
						// Easting and northing share one position deviation; the height element
						// gets its own value.
						if (measEle.StdObservation != double.MinValue)
						{
							// POSITION STD							
							if (positionStdSupplied && (measEle.Type == SurveyMeasureElementType.TransformationEastingCoordinate ||
								measEle.Type == SurveyMeasureElementType.TransformationNorthingCoordinate))
							{
								measEle.StdObservation = positionStd.Value;
							}
							// HEIGHT STD							
							else if (heightStdSupplied && measEle.Type == SurveyMeasureElementType.TransformationHeightAboveSea)
							{
								measEle.StdObservation = heightStd.Value;
							}
						}
					}
				}
			}
			#endregion

			#region Update observation standard deviations - Observation Groups

			var calcProject = surSession.ParentCalcProject;

			// Position std
			if (positionStdSupplied)
			{
				var positionObsGroup = SurveyObservationGroup.None;
				// Position and height accuracies go to two separate group types, so one can change
				// without touching the other.
				if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.CoordinateTransformation), out positionObsGroup))
				{
					if (positionStd.HasValue)
						positionObsGroup.StandardDeviation1 = positionStd.Value;
				}
			}

			// Height std
			if (heightStdSupplied)
			{
				var heightObsGroup = SurveyObservationGroup.None;
				if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.HeightTransformation), out heightObsGroup))
				{
					if (heightStd.HasValue)
						heightObsGroup.StandardDeviation1 = heightStd.Value;
				}
			}


			#endregion

		}


		/// <summary>Updates the standard deviation values for all moveable fixpoint observations</summary>
		/// <param name="surSession">The moveable fixpoint session</param>
		/// <param name="positionStd">The position std</param>
		/// <param name="heightStd">The height std</param>
		/// <remarks>All standard deviations are stored in the session.<br/>If a parameter is null, its corresponding standard deviation is not updated</remarks>
		public static void UpdateMoveableMeasures(SurveySession surSession, double? positionStd, double? heightStd)
		{
			// Check parameters
			if (surSession == null)
				throw new ArgumentNullException("surSession");

			// Only the fix point session type carries the coordinate and height elements handled
			// by this method.
			if (surSession.Type != SurveySessionType.TBFixpointSession)
				throw new ArgumentException("Session is not of the type moveable, fixpoint.", "surSession");

			#region Update session standard deviations - Measures

			// Check which std were supplied
			bool positionStdSupplied = positionStd.HasValue;
			bool heightStdSupplied = heightStd.HasValue;

			if (positionStdSupplied || heightStdSupplied)
			{
				foreach (var meas in surSession.Measures)
				{
					foreach (var measEle in meas.MeasureElements)
					{
						if (measEle.StdObservation != double.MinValue)
						{
							// POSITION STD							
							if (positionStdSupplied && (measEle.Type == SurveyMeasureElementType.EastingCoordinate ||
								measEle.Type == SurveyMeasureElementType.NorthingCoordinate))
							{
								measEle.StdObservation = positionStd.Value;
							}
							// HEIGHT STD							
							else if (heightStdSupplied && measEle.Type == SurveyMeasureElementType.HeightAboveSea)
							{
								measEle.StdObservation = heightStd.Value;
							}
						}
					}
				}
			}
			#endregion

			#region Update observation standard deviations - Observation Groups

			var calcProject = surSession.ParentCalcProject;

            // Position std
            if (positionStdSupplied)
            {
                var positionMoveObsGroup = SurveyObservationGroup.None;
                // Movable fix points use the Coordinate and Height group types, not the
                // transformation types used for GPS sessions.
                if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.Coordinate), out positionMoveObsGroup))
                {
                    if (positionStd.HasValue)
                        positionMoveObsGroup.StandardDeviation1 = positionStd.Value;
                }
            }

            // Height std
            if (heightStdSupplied)
            {
                var heightMoveObsGroup = SurveyObservationGroup.None;
                if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.Height), out heightMoveObsGroup))
                {
                    if (heightStd.HasValue)
                        heightMoveObsGroup.StandardDeviation1 = heightStd.Value;
                }
            }

			#endregion

		}

		
		/// <summary>Updates the standard deviation values for all control distances</summary>
		/// <param name="surSession">The control distance session</param>
		/// <param name="distanceParamA">The distance a</param>
		/// <param name="distanceParamB">The distance b</param>
		/// <param name="distanceParamC">The distance c</param>
		/// <remarks>All standard deviations are stored in the session.<br/>If a parameter is null, its corresponding standard deviation is not updated</remarks>
		public static void UpdateControlDistanceMeasures(SurveySession surSession, double? distanceParamA, double? distanceParamB, double? distanceParamC)
		{
			// Check parameters
			if (surSession == null)
				throw new ArgumentNullException("surSession");

			// Control distance sessions hold only distance elements, so only the distance
			// parameters are taken.
			if (surSession.Type != SurveySessionType.ControlDistance)
				throw new ArgumentException("Session is not of the type control distance.", "surSession");


			#region Update session standard deviations - Measures

			// Check which std were supplied
			var distanceStdSupplied = (distanceParamA.HasValue || distanceParamB.HasValue || distanceParamC.HasValue) ? true : false;

			// Check the values
			double distA = 0;
			double distB = 0;
			double distC = 0;
			if (distanceStdSupplied)
			{
				// As in the tachymeter case, a missing parameter becomes double.MinValue whenever
				// at least one of the three is given.
				distA = distanceParamA.HasValue ? distanceParamA.Value : double.MinValue;
				distB = distanceParamB.HasValue ? distanceParamB.Value : double.MinValue;
				distC = distanceParamC.HasValue ? distanceParamC.Value : double.MinValue;
			}

			// Calculate the new standard deviations
			if (distanceStdSupplied)
			{
				foreach (var meas in surSession.Measures)
				{
					foreach (var measEle in meas.MeasureElements)
					{
						if (measEle.StdObservation != double.MinValue)
						{
							// DISTANCE STD							
							if (distanceStdSupplied && (measEle.Type == SurveyMeasureElementType.HorizontalDistance ||
								measEle.Type == SurveyMeasureElementType.SlopeDistance || measEle.Type == SurveyMeasureElementType.HorizontalDistanceAtTargetPointHeight))
							{
								measEle.StdObservation = SurveyLogic.CalculateDistanceStandardDeviation(measEle.Observation, distA, distB, distC);
							}
						}
					}
				}
			}
			#endregion

			#region Update observation standard deviations - Observation Groups

			var calcProject = surSession.ParentCalcProject;

			// Distance std
			if (distanceStdSupplied)
			{
				var obsGroup = SurveyObservationGroup.None;
				if (calcProject.ObservationGroups.TryGetValue(new SurveyObservationGroup.Key(surSession.InstrumentFID, SurveyObservationGroup.SurveyObservationGroupType.Distance), out obsGroup))
				{
					// Every supplied update overwrites all three group values; a parameter left
					// out is stored as double.MinValue.
					obsGroup.StandardDeviation1 = distanceParamA.HasValue ? distanceParamA.Value : double.MinValue;
					obsGroup.StandardDeviation2 = distanceParamB.HasValue ? distanceParamB.Value : double.MinValue;
					obsGroup.StandardDeviation3 = distanceParamC.HasValue ? distanceParamC.Value : double.MinValue;
				}
			}
			#endregion
		}
		#endregion
	}
}
