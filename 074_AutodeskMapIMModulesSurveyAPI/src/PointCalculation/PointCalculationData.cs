using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.PointCalculation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.PointCalculation
{
    /// <summary>
    /// Class that converts the data of the module Survey to the data structures of the module PointCalculation.
    /// </summary>
    internal sealed class PointCalculationData
    {
        #region Constants

        /// <summary>
        /// The identifier for the coordinate observation group.
        /// </summary>
        private const long GROUPIDCOORD = -1L;

        #endregion

        #region Constructor

        /// <summary>
        /// All members are static; the private constructor keeps callers from creating instances.
        /// </summary>
        private PointCalculationData()
        {

        }

        #endregion

        #region InternMethods

        /// <summary>
        /// Converts the data of a survey project to the specific data for PointCalculation.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="surCalcProject">The survey calculation project.</param>
        /// <param name="calculationStep">The current calculation step.</param>
        /// <param name="documents">Gives access to the documents.</param>
        /// <returns>Specific data for PointCalculation.</returns>
        internal static ProProject LoadProject(
            TBConnection connection,
            SurveyCalculationProject surCalcProject,
            Calculation calculationStep,
            [NotNull] Documents documents)
        {
            // All three reference arguments are checked up front, before any unit lookup or object
            // creation, so a null never leaves a half-built ProProject.
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            if (surCalcProject == null)
            {
                throw new ArgumentNullException("surCalcProject", Resources.NullSurveyCalculationProject);
            }

            if (documents == null)
            {
                throw new ArgumentNullException("documents");
            }

            // Coordinates and length parameters are converted to the internal length unit with
            // lengthUnitDocSurvey, while lengthUnitDef travels with heights and eccentricities
            // inside DoubleUnitData so the calculation module converts those itself.
            MeasuringUnit lengthUnitDocSurvey = connection.GetUnit(MeasuringUnitType.Length);
            UnitDefinition lengthUnitDef = UnitDefinitions.UnitDef(lengthUnitDocSurvey);
            // This angle unit comes from SurveyConvert.AngleUnit and is used only for the
            // geometry-check threshold below; the orientation threshold is converted from
            // connection.GetUnit(Angle) instead.
            MeasuringUnit angleUnitDocSurvey = SurveyConvert.AngleUnit(connection);
            ProProject result = new ProProject();
            result.ID = surCalcProject.FID;
            result.UserName = surCalcProject.Name;
            Autodesk.Map.IM.Modules.Survey.PointCalculation.Parameters parameters = new Autodesk.Map.IM.Modules.Survey.PointCalculation.Parameters();
            // Each optional project parameter is copied only when it differs from double.MinValue,
            // the survey marker for "not set"; otherwise the new Parameters object keeps its own
            // default for that value.
            if (surCalcProject.ApprOrientationThreshold != double.MinValue)
            {
                double apprOrientationThreshold = surCalcProject.ApprOrientationThreshold;
                // The threshold is entered in the document angle unit and the calculation works in
                // gon clockwise, so the value is converted before it is stored.
                apprOrientationThreshold = Conversion.FromUnitToUnit(                    apprOrientationThreshold,
                    connection.GetUnit(MeasuringUnitType.Angle), MeasuringUnit.GonClockwise);
                parameters.ApprOrientationThreshold = apprOrientationThreshold;
            }
            if (surCalcProject.ErrorSecondType != double.MinValue)
            {
                parameters.ErrorSecondType = surCalcProject.ErrorSecondType;
            }

            if (surCalcProject.MaxCoordIncrease != double.MinValue)
            {
                // Length-type parameters such as the maximum coordinate increase, the reduction
                // height and the control distance tolerance go from the document length unit to
                // the internal unit.
                parameters.MaxCoordinateIncrease = Conversion.ToInternalUnit(surCalcProject.MaxCoordIncrease, lengthUnitDocSurvey);
            }

            if (surCalcProject.MaxIterations != double.MinValue)
            {
                // MaxIterations is compared against double.MinValue like the other parameters, so
                // the same "not set" marker applies to it.
                parameters.MaxIterations = surCalcProject.MaxIterations;
            }

            if (surCalcProject.MaxWI != double.MinValue)
            {
                parameters.MaxWi = surCalcProject.MaxWI;
            }

            if (surCalcProject.RefractionCoefficient != double.MinValue)
            {
                parameters.RefractionCoefficient = surCalcProject.RefractionCoefficient;
            }

            if (surCalcProject.StdRefractionCoefficient != double.MinValue)
            {
                parameters.StdRefractionCoefficient = surCalcProject.StdRefractionCoefficient;
            }

            if (surCalcProject.HeightForReduction != double.MinValue)
            {
                parameters.HeightForDistanceReduction = Conversion.ToInternalUnit(surCalcProject.HeightForReduction, lengthUnitDocSurvey);
            }

            if (surCalcProject.OneSideVerticalFactor != double.MinValue)
            {
                parameters.OneSideVerticalFactor = surCalcProject.OneSideVerticalFactor;
            }

            if (surCalcProject.ControlDistanceTolerance != double.MinValue)
            {
                parameters.ControlDistanceFsThreshold = Conversion.ToInternalUnit(surCalcProject.ControlDistanceTolerance, lengthUnitDocSurvey);
            }

            // Unlike the optional parameters, this threshold is always set. The sign of the
            // connection setting is dropped before conversion, so a setting of -0.5 and one of 0.5
            // give the same threshold.
            parameters.ControlDistanceGeomCheckThreshold = Conversion.FromUnitToUnit(
                Math.Abs(connection.Settings().ControlDistanceGeomCheckThreshold),
                angleUnitDocSurvey,
                MeasuringUnit.GonClockwise);

            // The reduction flag and reduction system ID are copied unconditionally, without a
            // "not set" check.
            parameters.ReduceDistance = surCalcProject.ReduceDistances;
            parameters.ReductionSystemID = surCalcProject.ReductionSystemID;
            result.Parameters = parameters;

            // Sessions are visited in SessionsOrdered order and become DatSessions in that order.
            // Control-distance sessions are skipped here because control distances enter the
            // project separately, and only for compensation.
            foreach (SurveySession surSession in surCalcProject.SessionsOrdered)
            {
                if (surSession.Type != SurveySessionType.ControlDistance)
                {
                    DatSession datSession = new DatSession();
                    datSession.ID = surSession.FID;
                    datSession.Value = surSession.Name;
                    datSession.Type = surSession.Type;

                    // An instrument-less session (InstrumentFID equal to long.MinValue) gets group
                    // ID GROUPIDCOORD, the same -1 that SetObservationGroup uses for its group
                    // key.
                    if (surSession.InstrumentFID != long.MinValue)
                    {
                        datSession.GroupID = surSession.InstrumentFID;
                    }
                    else
                    {
                        datSession.GroupID = GROUPIDCOORD;
                    }

                    // The Use* flags are copied as they stand; the result readers later skip any
                    // parameter whose flag is TristateBool.NotUsed.
                    datSession.UseDeltaE = surSession.UseDeltaE;
                    datSession.UseDeltaN = surSession.UseDeltaN;
                    datSession.UseRot1 = surSession.UseRot1;
                    datSession.UseRot2 = surSession.UseRot2;
                    datSession.UseScaleE = surSession.UseScaleE;
                    datSession.UseScaleN = surSession.UseScaleN;
                    datSession.UseRotE = surSession.UseRotE;
                    datSession.UseRotN = surSession.UseRotN;
                    datSession.UseDeltaH = surSession.UseDeltaH;
                    // The session is registered with the project before its measures exist;
                    // measures are attached to this same object later through AddMeasure.
                    result.AddSession(datSession);

                    // datInstrument stays null when the session has no station field point, and
                    // station-to-target measures then get a null FromPoint coordinate.
                    DatCoordinate datInstrument = null;

                    // A sub-point is replaced by its main point so that every point sharing a main
                    // point maps to one DatCoordinate keyed by the main FID. The
                    // ContainsCoordinate check reuses a coordinate already added by an earlier
                    // session or measure instead of adding a duplicate.
                    if (surSession.FieldPointFID != long.MinValue)
                    {
                        SurveyFieldPoint surFieldPoint = surSession.FieldPoint;

                        if (!surFieldPoint.IsMainPoint)
                        {
                            surFieldPoint = surFieldPoint.MainPoint;
                        }

                        if (result.ContainsCoordinate(surFieldPoint.FID))
                        {
                            datInstrument = result.GetCoordinate(surFieldPoint.FID);
                        }
                        else
                        {
                            // convertToDatCoordinate throws when a fixed or moveable point lacks
                            // the coordinates its role needs, which aborts the whole load.
                            datInstrument = convertToDatCoordinate(surFieldPoint, lengthUnitDocSurvey);
                            result.AddCoordinate(datInstrument);
                        }
                    }

                    UnitDefinition distanceUnitDef = null;
                    UnitDefinition angleUnitDef = null;

                    // Observation units come from the session's instrument when it has one;
                    // otherwise the document length and angle units stand in for both.
                    if (surSession.Instrument != null)
                    {
                        distanceUnitDef = UnitDefinitions.UnitDef(surSession.Instrument.DistanceUnit);
                        angleUnitDef = UnitDefinitions.UnitDef(surSession.Instrument.AngleUnit);
                    }
                    else
                    {
                        distanceUnitDef = UnitDefinitions.UnitDef(connection.GetUnit(MeasuringUnitType.Length));
                        angleUnitDef = UnitDefinitions.UnitDef(connection.GetUnit(MeasuringUnitType.Angle));
                    }

                    // Each measure's target is resolved to its main point in the same way as the
                    // station.
                    foreach (SurveyMeasure surMeasure in surSession.Measures)
                    {
                        SurveyFieldPoint surFieldPoint = surMeasure.FieldPoint;

                        if (!surFieldPoint.IsMainPoint)
                        {
                            surFieldPoint = surFieldPoint.MainPoint;
                        }

                        // A new target is held back until an active measure element uses it, so a
                        // point whose elements are all inactive never enters the coordinate list.
                        // The flag is cleared after the first add, so later elements of the same
                        // measure reuse the coordinate.
                        bool isNewDatTarget = false;
                        DatCoordinate datTarget = null;

                        if (result.ContainsCoordinate(surFieldPoint.FID))
                        {
                            datTarget = result.GetCoordinate(surFieldPoint.FID);
                        }
                        else
                        {
                            datTarget = convertToDatCoordinate(surFieldPoint, lengthUnitDocSurvey);
                            isNewDatTarget = true;
                        }

                        foreach (SurveyMeasureElement surMeasureEl in surMeasure.MeasureElements)
                        {
                            if (surMeasureEl.Active)
                            {
                                // For transformation sessions the target must already carry an
                                // approximate coordinate of the matching kind: easting and
                                // northing elements need a known planimetric position, height
                                // elements a known altimetric one; otherwise the load fails with
                                // UnexpectedException.
                                if (datSession.Type == DatTypeSession.Transformation)
                                {
                                    if (surMeasureEl.Type == SurveyMeasureElementType.EastingCoordinate
                                        || surMeasureEl.Type == SurveyMeasureElementType.NorthingCoordinate)
                                    {
                                        if (!datTarget.IsKnown)
                                        {
                                            throw new UnexpectedException(Resources.ExceptionMsgAnApproximatedPlanimetryCoordinateIsRequired);
                                        }
                                    }
                                    else if (surMeasureEl.Type == SurveyMeasureElementType.HeightAboveSea)
                                    {
                                        if (!datTarget.IsAltimetryKnown)
                                        {
                                            throw new UnexpectedException(Resources.ExceptionMsgAnApproximatedAltimetryCoordinateIsRequired);
                                        }
                                    }
                                }

                                // The target is added only after the transformation check has
                                // passed, so a failing check never leaves a coordinate behind.
                                if (isNewDatTarget)
                                {
                                    result.AddCoordinate(datTarget);
                                    isNewDatTarget = false;
                                }

                                // udatInstr is a value-type buffer reused for every height, error
                                // and observation below; each property assignment stores a copy,
                                // so overwriting data and unit afterwards does not change values
                                // already assigned.
                                DatMeasure datMeasure = new DatMeasure();
                                DoubleUnitData udatInstr = default(DoubleUnitData);

                                // The measure element FID identifies the DatMeasure, and the
                                // parent measure FID becomes its group ID, so all elements of one
                                // measure share a group.
                                datMeasure.ID = surMeasureEl.FID;
                                datMeasure.GroupID = surMeasure.FID;
                                datMeasure.Session = datSession;

                                // Zenith and nadir angles both become VerticalAngle; every other
                                // element type is passed through as it stands. Because of this,
                                // SetObservationGroup puts both kinds into the same vertical-angle
                                // group.
                                if (surMeasureEl.Type != SurveyMeasureElementType.ZenithAngle && surMeasureEl.Type != SurveyMeasureElementType.NadirAngle)
                                {
                                    datMeasure.Type = surMeasureEl.Type;
                                }
                                else
                                {
                                    datMeasure.Type = DatTypeMeasure.VerticalAngle;
                                }

                                // GPS, transformation and fixpoint sessions observe the target
                                // alone, so only FromPoint is set and it points at the target. All
                                // other sessions observe from the station coordinate to the
                                // target.
                                switch (surSession.Type)
                                {
                                    case SurveySessionType.GPS:
                                    case SurveySessionType.Transformation:
                                    case SurveySessionType.TBFixpointSession:
                                        datMeasure.FromPoint.Coordinate = datTarget;
                                        break;
                                    default:
                                        datMeasure.FromPoint.Coordinate = datInstrument;
                                        datMeasure.ToPoint.Coordinate = datTarget;
                                        break;
                                }

                                // not needed for digitization, digitization profile or fixpoint sessions
                                switch (surSession.Type)
                                {
                                    case SurveySessionType.Digitize:
                                    case SurveySessionType.DigitizeProfile:
                                    case SurveySessionType.TBFixpointSession:
                                        break;
                                    default:
                                        // The instrument height is stored in the document length
                                        // unit, with an unset height (double.MinValue) passed as
                                        // NaN.
                                        udatInstr.data = convertToPCNull(surSession.InstrumentHeight);
                                        udatInstr.unit = lengthUnitDef;
                                        datMeasure.FromPoint.Height = udatInstr;

                                        // The station height deviation is set to zero in the
                                        // instrument distance unit only when there is an
                                        // instrument; without one StdHeight keeps its default.
                                        if (surSession.Instrument != null)
                                        {
                                            udatInstr.data = 0.0;
                                            udatInstr.unit = distanceUnitDef;
                                            datMeasure.FromPoint.StdHeight = udatInstr;
                                        }

                                        // A target height and its zero deviation are added only
                                        // when the measure has a target height; otherwise
                                        // ToPoint.Height keeps its default.
                                        if (surMeasure.IsTargetHeight)
                                        {
                                            udatInstr.data = convertToPCNull(surMeasure.TargetHeight);
                                            udatInstr.unit = lengthUnitDef;
                                            datMeasure.ToPoint.Height = udatInstr;

                                            if (surSession.Instrument != null)
                                            {
                                                udatInstr.data = 0.0;
                                                udatInstr.unit = distanceUnitDef;
                                                datMeasure.ToPoint.StdHeight = udatInstr;
                                            }
                                        }

                                        break;
                                }

                                // The five angular element types are expressed in the angle unit
                                // chosen above; every other type, including coordinates and
                                // heights, uses the distance unit.
                                UnitDefinition obsUnitDef = null;
                                if (surMeasureEl.Type == SurveyMeasureElementType.HorizontalAngle ||
                                    surMeasureEl.Type == SurveyMeasureElementType.Bearing ||
                                    surMeasureEl.Type == SurveyMeasureElementType.VerticalAngle ||
                                    surMeasureEl.Type == SurveyMeasureElementType.ZenithAngle ||
                                    surMeasureEl.Type == SurveyMeasureElementType.NadirAngle)
                                {
                                    obsUnitDef = angleUnitDef;
                                }
                                else
                                {
                                    obsUnitDef = distanceUnitDef;
                                }

                                // Observation and standard deviation are both passed with the same
                                // unit; an unset value becomes NaN.
                                udatInstr.data = convertToPCNull(surMeasureEl.Observation);
                                udatInstr.unit = obsUnitDef;
                                datMeasure.Observation.Value = udatInstr;

                                udatInstr.data = convertToPCNull(surMeasureEl.StdObservation);
                                udatInstr.unit = obsUnitDef;
                                datMeasure.Observation.StdValue = udatInstr;

                                // A missing centering error becomes 0.0 rather than NaN, so an
                                // absent value counts as no eccentricity. The measure's centering
                                // error goes to the target side and the session's to the station
                                // side.
                                udatInstr.data = ConvertFromSurveyToPC(surMeasure.CenteringError, 0.0);
                                udatInstr.unit = lengthUnitDef;
                                datMeasure.ToPoint.EccentricityError = udatInstr;

                                udatInstr.data = ConvertFromSurveyToPC(surSession.CenteringError, 0.0);
                                udatInstr.unit = lengthUnitDef;
                                datMeasure.FromPoint.EccentricityError = udatInstr;

                                datSession.AddMeasure(datMeasure);

                                // The group is assigned after the measure is fully built, because
                                // SetObservationGroup reads the measure's type and its standard
                                // deviation.
                                SetObservationGroup(connection, result, surSession, datMeasure);
                            }
                        }
                    }
                }
            }

            // Control distances are loaded only for the compensation step; an approximation run
            // never sees them.
            if (calculationStep == Calculation.Compensation)
            {
                SurveyControlDistances surControlDistances = surCalcProject.ControlDistances;

                if (surControlDistances.Count > 0)
                {
                    // ConnectMeasure fills two message lists: MessagesFieldCode and the msgPC
                    // output. Both become survey messages at the CalculateProject step, prefixed
                    // with the control-distance text.
                    SurveyControlDistanceLogic logic = new SurveyControlDistanceLogic(connection, documents, surCalcProject);
                    List<SurveyControlDistanceLogic.Message> msgPC;

                    logic.ConnectMeasure(surControlDistances, out msgPC);

                    foreach (SurveyControlDistanceLogic.Message msg in logic.MessagesFieldCode)
                    {
                        SurveyMessage surMess = SurveyMessage.Create(connection);
                        surMess.Message = Resources.MessagePrefixControlDistance + msg.Text;
                        surMess.LevelMsg = msg.Level;
                        surMess.CalculationStep = CalculationSteps.CalculateProject;

                        surCalcProject.Messages.Add(surMess);
                    }

                    foreach (SurveyControlDistanceLogic.Message msg in msgPC)
                    {
                        SurveyMessage surMess = SurveyMessage.Create(connection);
                        surMess.Message = Resources.MessagePrefixControlDistance + msg.Text;
                        surMess.LevelMsg = msg.Level;
                        surMess.CalculationStep = CalculationSteps.CalculateProject;

                        surCalcProject.Messages.Add(surMess);

                        // Only msgPC messages that carry a control distance get an element
                        // pointing at that control distance.
                        if (msg.ControlDistance != null)
                        {
                            SurveyMessageElement element = SurveyMessageElement.Create(connection);
                            element.ID = msg.ControlDistance.FID;
                            element.Type = SurveyMessageElement.SurveyMessageElementType.ControlDistanceMeasure;
                            surMess.MessageElements.Add(element);
                        }
                    }

                    // Only active control distances are passed on. Each end is either a field
                    // point, looked up by its FID among the coordinates already loaded, or fixed
                    // easting and northing, which become NaN when unset.
                    foreach (SurveyControlDistance controlDistance in surControlDistances)
                    {
                        if (controlDistance.Active)
                        {
                            DatControlDistance datControlDistance = new DatControlDistance() { ID = controlDistance.FID };

                            if (controlDistance.IsFromPointFieldPointSet)
                            {
                                datControlDistance.FromPoint = result.GetCoordinate(controlDistance.FromFieldPointFID);
                            }
                            else if (controlDistance.IsFromPointCoordinatesSet)
                            {
                                datControlDistance.FromFixCoordinateEasting = convertToPCNull(controlDistance.FromE);
                                datControlDistance.FromFixCoordinateNorthing = convertToPCNull(controlDistance.FromN);
                            }

                            if (controlDistance.IsToPointFieldPointSet)
                            {
                                datControlDistance.ToPoint = result.GetCoordinate(controlDistance.ToFieldPointFID);
                            }
                            else if (controlDistance.IsToPointCoordinatesSet)
                            {
                                datControlDistance.ToFixCoordinateEasting = convertToPCNull(controlDistance.ToE);
                                datControlDistance.ToFixCoordinateNorthing = convertToPCNull(controlDistance.ToN);
                            }

                            // The observed length is converted to meters when the document unit is
                            // a length unit; an unset observation becomes NaN.
                            datControlDistance.Observation = ConvertFromUnitToPCInternal(controlDistance.ObservationMeas, lengthUnitDocSurvey);
                            result.AddControlDistance(datControlDistance);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the approximated coordinates of the calculation.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="calcProject">The calculation project.</param>
        /// <param name="surCalcProject">The survey calculation project.</param>
        /// <param name="isPlanimetry">if set to <c>true</c> [is planimetry].</param>
        internal static bool GetProjectApproximationResults(
            TBConnection connection,
            ProProject calcProject,
            SurveyCalculationProject surCalcProject,
            bool isPlanimetry)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            if (calcProject == null)
            {
                throw new ArgumentNullException("calcProject");
            }

            if (surCalcProject == null)
            {
                throw new ArgumentNullException("surCalcProject", Resources.NullSurveyCalculationProject);
            }

            // Both document units are read before the empty check, although an empty result
            // returns without using them.
            MeasuringUnit lengthUnitDocSurvey = connection.GetUnit(MeasuringUnitType.Length);
            MeasuringUnit angleUnitDocSurvey = connection.GetUnit(MeasuringUnitType.Angle);
            // False means the calculation produced no approximated coordinates, and then nothing
            // on the survey side is changed, sessions included.
            if (calcProject.ApproximatedCoordinates.Count == 0)
            {
                return false;
            }

            // Only coordinates whose ID is a field point of the project are written back; others
            // are ignored.
            foreach (DatCoordinate datCoordinate in calcProject.ApproximatedCoordinates)
            {
                if (surCalcProject.FieldPoints.Contains(datCoordinate.ID))
                {
                    SurveyFieldPoint surFieldPoint = surCalcProject.FieldPoints[datCoordinate.ID];

                    // A planimetric run overwrites E and N with the approximation, and a NaN
                    // approximation becomes double.MinValue, clearing the stored value.
                    if (isPlanimetry)
                    {
                        surFieldPoint.E = convertFromPCNull(Conversion.FromInternalUnit(datCoordinate.EastingApproximation, lengthUnitDocSurvey));
                        surFieldPoint.N = convertFromPCNull(Conversion.FromInternalUnit(datCoordinate.NorthingApproximation, lengthUnitDocSurvey));
                    }
                    else
                    {
                        // An altimetric run fills E and N only where they are still unset, taking
                        // the coordinate's X and Y axis values, and always overwrites H with the
                        // height approximation.
                        if (surFieldPoint.E == double.MinValue)
                        {
                            surFieldPoint.E = convertFromPCNull(Conversion.FromInternalUnit(datCoordinate[DatCoordinate.Axis.X], lengthUnitDocSurvey));
                        }

                        if (surFieldPoint.N == double.MinValue)
                        {
                            surFieldPoint.N = convertFromPCNull(Conversion.FromInternalUnit(datCoordinate[DatCoordinate.Axis.Y], lengthUnitDocSurvey));
                        }

                        surFieldPoint.H = convertFromPCNull(Conversion.FromInternalUnit(datCoordinate.HeightApproximation, lengthUnitDocSurvey));
                    }
                }
            }

            // Every computed session must exist in the survey project, looked up by the DatSession
            // ID, which LoadProject took from the session FID.
            foreach (DatSession datSession in calcProject.SessionCollection)
            {
                SurveySession surSession = surCalcProject.Sessions[datSession.ID];

                if (surSession == null)
                {
                    throw new UnexpectedException(String.Format(Resources.CalculationprojectNotContainsComputedSessionFID, surCalcProject.Name, datSession.ID));
                }

                if (isPlanimetry)
                {
                    // A transformation parameter is written back only when its Use flag is not
                    // NotUsed and the calculation produced a value, so stored values survive a NaN
                    // result. Shifts go from the internal unit to the document length unit,
                    // rotations from gon to the document angle unit, and scales are unitless.
                    if (surSession.Type == SurveySessionType.GPS || surSession.Type == SurveySessionType.TBFixpointSession)
                    {
                        if (surSession.UseDeltaE != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateDeltaE))
                        {
                            surSession.DeltaE = convertFromPCNull(Conversion.FromInternalUnit(datSession.ApproximateDeltaE, lengthUnitDocSurvey));
                        }

                        if (surSession.UseDeltaN != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateDeltaN))
                        {
                            surSession.DeltaN = convertFromPCNull(Conversion.FromInternalUnit(datSession.ApproximateDeltaN, lengthUnitDocSurvey));
                        }

                        if (surSession.UseRot1 != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateRot1))
                        {
                            surSession.Rot1 = convertFromPCNull(Conversion.FromUnitToUnit(datSession.ApproximateRot1, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                        }

                        if (surSession.UseRot2 != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateRot2))
                        {
                            surSession.Rot2 = convertFromPCNull(Conversion.FromUnitToUnit(datSession.ApproximateRot2, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                        }

                        if (surSession.UseScaleE != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateScaleE))
                        {
                            surSession.ScaleE = convertFromPCNull(datSession.ApproximateScaleE);
                        }

                        if (surSession.UseScaleN != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateScaleN))
                        {
                            surSession.ScaleN = convertFromPCNull(datSession.ApproximateScaleN);
                        }
                    }

                    // For tachymeter sessions only the orientation is written back, converted from
                    // gon, and again only when it is not NaN.
                    if (surSession.Type == SurveySessionType.Tachymeter)
                    {
                        if (!IsPCNull(datSession.ApproximateOrientation))
                        {
                            surSession.Orientation = convertFromPCNull(Conversion.FromUnitToUnit(datSession.ApproximateOrientation, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                        }
                    }
                }
                else
                {
                    // The altimetric run writes the height shift and the two tilt rotations under
                    // the same Use-flag and NaN rules.
                    if (surSession.Type == SurveySessionType.GPS || surSession.Type == SurveySessionType.TBFixpointSession)
                    {
                        if (surSession.UseDeltaH != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateDeltaH))
                        {
                            surSession.DeltaH = convertFromPCNull(Conversion.FromInternalUnit(datSession.ApproximateDeltaH, lengthUnitDocSurvey));
                        }

                        if (surSession.UseRotE != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateRotE))
                        {
                            surSession.RotE = convertFromPCNull(Conversion.FromUnitToUnit(datSession.ApproximateRotE, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                        }

                        if (surSession.UseRotN != TristateBool.NotUsed && !IsPCNull(datSession.ApproximateRotN))
                        {
                            surSession.RotN = convertFromPCNull(Conversion.FromUnitToUnit(datSession.ApproximateRotN, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                        }
                    }
                }
            }

            // True means approximated coordinates existed and were written back.
            return true;
        }

        /// <summary>
        /// Stores the compensation results of the calculation.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="resultCompensation">Container for the compensation results.</param>
        /// <param name="surCalcProject">The survey calculation project.</param>
        internal static void GetProjectCompensationResults(TBConnection connection, ResCompensation resultCompensation, SurveyCalculationProject surCalcProject)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            if (resultCompensation == null)
            {
                throw new ArgumentNullException("resultCompensation");
            }

            if (surCalcProject == null)
            {
                throw new ArgumentNullException("surCalcProject", Resources.NullSurveyCalculationProject);
            }

            // The document units convert every length and angle in the results from internal units
            // back to the document's units.
            MeasuringUnit lengthUnitDocSurvey = connection.GetUnit(MeasuringUnitType.Length);
            MeasuringUnit angleUnitDocSurvey = connection.GetUnit(MeasuringUnitType.Angle);

            if (resultCompensation == null)
            {
                throw new NoCompensationResultsException(surCalcProject);
            }

            // IsHorizontal decides which half of the project statistics, session parameters and
            // point values this call writes; the other half is left as it stands.
            bool isPlanimetry = resultCompensation.IsHorizontal;

            if (isPlanimetry)
            {
                // Counts are copied directly, while S0 and the chi-square test pass through
                // convertFromPCNull, so a NaN result is stored as double.MinValue.
                surCalcProject.NumberOfObservationsPlan = resultCompensation.MeasureCount;
                surCalcProject.NumberOfUnknownsPlan = resultCompensation.UnknownCount;
                surCalcProject.S0Plan = convertFromPCNull(resultCompensation.CompensatedS0Value);
                surCalcProject.Chi2TestPlan = convertFromPCNull(resultCompensation.Chi2Test);
                surCalcProject.NumberOfIterationsPlan = resultCompensation.IterationCount;
            }
            else
            {
                surCalcProject.NumberOfObservationsAlt = resultCompensation.MeasureCountForAlt;
                surCalcProject.NumberOfUnknownsAlt = resultCompensation.UnknownCountForAlt;
                surCalcProject.S0Alt = convertFromPCNull(resultCompensation.CompensatedS0ValueForAlt);
                surCalcProject.Chi2TestAlt = convertFromPCNull(resultCompensation.Chi2TestForAlt);
                surCalcProject.NumberOfIterationsAlt = resultCompensation.IterationCountForAlt;
            }

            // Session results follow the same pattern as the approximation write-back, adding each
            // parameter's standard deviation. Value and deviation are checked for NaN separately,
            // so one may be written without the other.
            foreach (ResSession resSession in resultCompensation.ResultSessions)
            {
                SurveySession surSession = surCalcProject.Sessions[resSession.Session.ID];

                if (surSession == null)
                {
                    throw new UnexpectedException(String.Format(Resources.CalculationprojectNotContainsComputedSessionFID, surCalcProject.Name, resSession.Session.ID));
                }

                if (isPlanimetry)
                {
                    if (surSession.Type == SurveySessionType.GPS || surSession.Type == SurveySessionType.TBFixpointSession)
                    {
                        if (surSession.UseDeltaE != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.DeltaE))
                            {
                                surSession.DeltaE = convertFromPCNull(Conversion.FromInternalUnit(resSession.DeltaE, lengthUnitDocSurvey));
                            }

                            if (!IsPCNull(resSession.StdDeltaE))
                            {
                                surSession.StdDeltaE = convertFromPCNull(Conversion.FromInternalUnit(resSession.StdDeltaE, lengthUnitDocSurvey));
                            }
                        }

                        if (surSession.UseDeltaN != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.DeltaN))
                            {
                                surSession.DeltaN = convertFromPCNull(Conversion.FromInternalUnit(resSession.DeltaN, lengthUnitDocSurvey));
                            }

                            if (!IsPCNull(resSession.StdDeltaN))
                            {
                                surSession.StdDeltaN = convertFromPCNull(Conversion.FromInternalUnit(resSession.StdDeltaN, lengthUnitDocSurvey));
                            }
                        }

                        if (surSession.UseRot1 != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.Rot1))
                            {
                                surSession.Rot1 = convertFromPCNull(Conversion.FromUnitToUnit(resSession.Rot1, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }

                            if (!IsPCNull(resSession.StdRot1))
                            {
                                surSession.StdRot1 = convertFromPCNull(Conversion.FromUnitToUnit(resSession.StdRot1, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }
                        }

                        if (surSession.UseRot2 != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.Rot2))
                            {
                                surSession.Rot2 = convertFromPCNull(Conversion.FromUnitToUnit(resSession.Rot2, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }

                            if (!IsPCNull(resSession.StdRot2))
                            {
                                surSession.StdRot2 = convertFromPCNull(Conversion.FromUnitToUnit(resSession.StdRot2, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }
                        }

                        if (surSession.UseScaleE != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.ScaleE))
                            {
                                surSession.ScaleE = convertFromPCNull(resSession.ScaleE);
                            }

                            if (!IsPCNull(resSession.StdScaleE))
                            {
                                surSession.StdScaleE = convertFromPCNull(resSession.StdScaleE);
                            }
                        }

                        if (surSession.UseScaleN != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.ScaleN))
                            {
                                surSession.ScaleN = convertFromPCNull(resSession.ScaleN);
                            }

                            if (!IsPCNull(resSession.StdScaleN))
                            {
                                surSession.StdScaleN = convertFromPCNull(resSession.StdScaleN);
                            }
                        }
                    }

                    if (surSession.Type == SurveySessionType.Tachymeter)
                    {
                        if (!IsPCNull(resSession.Orientation))
                        {
                            surSession.Orientation = convertFromPCNull(Conversion.FromUnitToUnit(resSession.Orientation, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                        }

                        if (!IsPCNull(resSession.StdOrientation))
                        {
                            surSession.StdOrientation = convertFromPCNull(Conversion.FromUnitToUnit(resSession.StdOrientation, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                        }
                    }
                }
                else
                {
                    if (surSession.Type == SurveySessionType.GPS || surSession.Type == SurveySessionType.TBFixpointSession)
                    {
                        if (surSession.UseDeltaH != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.DeltaH))
                            {
                                surSession.DeltaH = convertFromPCNull(Conversion.FromInternalUnit(resSession.DeltaH, lengthUnitDocSurvey));
                            }

                            if (!IsPCNull(resSession.StdDeltaH))
                            {
                                surSession.StdDeltaH = convertFromPCNull(Conversion.FromInternalUnit(resSession.StdDeltaH, lengthUnitDocSurvey));
                            }
                        }

                        if (surSession.UseRotE != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.RotE))
                            {
                                surSession.RotE = convertFromPCNull(Conversion.FromUnitToUnit(resSession.RotE, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }

                            if (!IsPCNull(resSession.StdRotE))
                            {
                                surSession.StdRotE = convertFromPCNull(Conversion.FromUnitToUnit(resSession.StdRotE, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }
                        }

                        if (surSession.UseRotN != TristateBool.NotUsed)
                        {
                            if (!IsPCNull(resSession.RotN))
                            {
                                surSession.RotN = convertFromPCNull(Conversion.FromUnitToUnit(resSession.RotN, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }

                            if (!IsPCNull(resSession.StdRotN))
                            {
                                surSession.StdRotN = convertFromPCNull(Conversion.FromUnitToUnit(resSession.StdRotN, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                            }
                        }
                    }
                }
            }

            // Active measure elements of every session, control-distance sessions included, are
            // indexed by FID for the residual write-back. Dictionary.Add throws if two active
            // elements share an FID.
            Dictionary<long, SurveyMeasureElement> mapMeasure = new Dictionary<long, SurveyMeasureElement>();

            foreach (SurveySession surSession in surCalcProject.Sessions)
            {
                foreach (SurveyMeasure surMeasure in surSession.Measures)
                {
                    foreach (SurveyMeasureElement surMeasureEl in surMeasure.MeasureElements)
                    {
                        if (surMeasureEl.Active)
                        {
                            mapMeasure.Add(surMeasureEl.FID, surMeasureEl);
                        }
                    }
                }
            }

            foreach (ResMeasure resMeasure in resultCompensation.ResultMeasures)
            {
                // The result's measure ID is the element FID that LoadProject used as the
                // DatMeasure ID; the indexer throws KeyNotFoundException when no active element
                // has that FID.
                SurveyMeasureElement surMeasureEl = mapMeasure[resMeasure.Measure.ID];

                if (surMeasureEl == null)
                {
                    throw new UnexpectedException(String.Format(Resources.CalculationprojectNotContainsComputedMeasureelementFID, surCalcProject.Name, resMeasure.Measure.ID));
                }

                // ZI and WI are copied without unit conversion. VI, Nabla and GI are converted
                // from the standard internal unit to the document unit, with SurveyConvert picking
                // length or angle from the element type.
                surMeasureEl.ZI = convertFromPCNull(resMeasure.ZI);
                surMeasureEl.VI = convertFromPCNull(SurveyConvert.StandardMeasureValueToUnit(resMeasure.VI, surMeasureEl.Type, lengthUnitDocSurvey, angleUnitDocSurvey));
                surMeasureEl.Nabla = convertFromPCNull(SurveyConvert.StandardMeasureValueToUnit(resMeasure.NABLAI, surMeasureEl.Type, lengthUnitDocSurvey, angleUnitDocSurvey));
                surMeasureEl.GI = convertFromPCNull(SurveyConvert.StandardMeasureValueToUnit(resMeasure.GI, surMeasureEl.Type, lengthUnitDocSurvey, angleUnitDocSurvey));
                surMeasureEl.WI = convertFromPCNull(resMeasure.WI);
                surMeasureEl.ControlDistanceResultType = resMeasure.ControlDistanceResultType;
            }

            // Existing calculation points are indexed by main-point FID, matching the main-point
            // IDs that LoadProject gave the coordinates. Add throws if two points share a main
            // FID.
            Dictionary<long, SurveyCalculationPoint> mapCalcPoints = new Dictionary<long, SurveyCalculationPoint>(surCalcProject.CalculationPoints.Count);

            foreach (SurveyCalculationPoint surCalcPoint in surCalcProject.CalculationPoints)
            {
                mapCalcPoints.Add(surCalcPoint.MainPointFID, surCalcPoint);
            }

            foreach (ResCoordinate resCoordinate in resultCompensation.ResultCoordinates)
            {
                long key = resCoordinate.Coordinate.ID;
                SurveyCalculationPoint surCalcPoint = null;

                // A coordinate result without a calculation point gets a new one, linked to the
                // project and main point and added to the project's collection, so later results
                // can update it.
                if (mapCalcPoints.ContainsKey(key))
                {
                    surCalcPoint = mapCalcPoints[key];
                }
                else
                {
                    surCalcPoint = SurveyCalculationPoint.Create(connection);
                    surCalcPoint.ProjectFID = surCalcProject.FID;
                    surCalcPoint.MainPointFID = key;
                    surCalcProject.CalculationPoints.Add(surCalcPoint);
                }

                // Adjusted coordinates: the planimetric run writes E and N, the altimetric run
                // writes H.
                if (isPlanimetry)
                {
                    surCalcPoint.E = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.EastingCompensation, lengthUnitDocSurvey));
                    surCalcPoint.N = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.NorthingCompensation, lengthUnitDocSurvey));
                }
                else
                {
                    surCalcPoint.H = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.HeightCompensation, lengthUnitDocSurvey));
                }

                if (isPlanimetry)
                {
                    surCalcPoint.EApprox = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.EastingApproximation, lengthUnitDocSurvey));
                    surCalcPoint.NApprox = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.NorthingApproximation, lengthUnitDocSurvey));
                }
                else
                {
                    // In an altimetric run, EApprox and NApprox are filled only when both E and
                    // EApprox are still unset, from the coordinate's fix values if it is fixed and
                    // from its approximations otherwise. HApprox is always overwritten.
                    if (surCalcPoint.E == double.MinValue && surCalcPoint.EApprox == double.MinValue)
                    {
                        surCalcPoint.EApprox = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.Coordinate.IsFixed ? resCoordinate.Coordinate.EastingFix : resCoordinate.Coordinate.EastingApproximation, lengthUnitDocSurvey));
                        surCalcPoint.NApprox = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.Coordinate.IsFixed ? resCoordinate.Coordinate.NorthingFix : resCoordinate.Coordinate.NorthingApproximation, lengthUnitDocSurvey));
                    }

                    surCalcPoint.HApprox = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.HeightApproximation, lengthUnitDocSurvey));
                }

                // The planimetric run stores the error ellipse (axes and bearing) and the
                // reliability figures with their bearing; the FIDs of the measures behind NA and
                // NB are set only when the result names them.
                if (isPlanimetry)
                {
                    surCalcPoint.EMA = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.EMA, lengthUnitDocSurvey));
                    surCalcPoint.EMB = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.EMB, lengthUnitDocSurvey));
                    surCalcPoint.EMBearing = convertFromPCNull(Conversion.FromUnitToUnit(resCoordinate.EllipseBearing, MeasuringUnit.GonClockwise, angleUnitDocSurvey));
                    surCalcPoint.NA = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.NA, lengthUnitDocSurvey));
                    surCalcPoint.NB = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.NB, lengthUnitDocSurvey));
                    surCalcPoint.NBearing = convertFromPCNull(Conversion.FromUnitToUnit(resCoordinate.ReliabilityBearing, MeasuringUnit.GonClockwise, angleUnitDocSurvey));

                    if (resCoordinate.MeasureForNA != null)
                    {
                        surCalcPoint.NAFid = resCoordinate.MeasureForNA.ID;
                    }

                    if (resCoordinate.MeasureForNB != null)
                    {
                        surCalcPoint.NBFid = resCoordinate.MeasureForNB.ID;
                    }
                }
                else
                {
                    // The altimetric run stores the height error and reliability, and the FID of
                    // the measure behind NH when there is one.
                    surCalcPoint.EMH = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.EMH, lengthUnitDocSurvey));
                    surCalcPoint.NH = convertFromPCNull(Conversion.FromInternalUnit(resCoordinate.NH, lengthUnitDocSurvey));

                    if (resCoordinate.MeasureForNH != null)
                    {
                        surCalcPoint.NHFid = resCoordinate.MeasureForNH.ID;
                    }
                }

                if (isPlanimetry)
                {
                    // The control-distance result type of a point is written only in the
                    // planimetric run.
                    surCalcPoint.ControlDistanceResultType = resCoordinate.ControlDistanceResultType;
                }
            }

            foreach (ResGroup resGroup in resultCompensation.ResultGroups)
            {
                SurveyObservationGroup group;

                // The survey group key mirrors SetObservationGroup: a calculation group ID of
                // GROUPIDCOORD maps back to long.MinValue, the survey marker for "no instrument".
                // A group missing on the survey side aborts the write-back.
                if (!surCalcProject.ObservationGroups.TryGetValue(
                    new SurveyObservationGroup.Key(resGroup.GroupID == GROUPIDCOORD ? long.MinValue : resGroup.GroupID, resGroup.Type), out group))
                {
                    throw new Exceptions.UnexpectedException("Observation group is missing");
                }

                // Angle groups convert their deviation and S0 from gon to the document angle unit;
                // all others convert from meters to the document length unit.
                bool isAngleGroup = IsAngleGroup(group.Type);

                group.ObservationsCount = resGroup.ObservationsCount;
                group.StandardDeviation = ConvertFromPCInternalToDocument(resGroup.StandardDeviation, isAngleGroup ? angleUnitDocSurvey : lengthUnitDocSurvey);
                group.SoComp = ConvertFromPCInternalToDocument(resGroup.CompensatedS0GroupValue, isAngleGroup ? angleUnitDocSurvey : lengthUnitDocSurvey);
                group.RedundanceFraction = convertFromPCNull(resGroup.RedundanceFraction);
                group.Quotient = convertFromPCNull(resGroup.Quotient);
                group.Chi2Test = convertFromPCNull(resGroup.Chi2Test);
                // Every group that appears in the results is marked active.
                group.Active = true;
            }

            // Only active control distances are indexed, the same set LoadProject sent to the
            // calculation; Add throws on a duplicate FID.
            Dictionary<long, SurveyControlDistance> controlDistancesById = new Dictionary<long, SurveyControlDistance>();

            foreach (SurveyControlDistance control in surCalcProject.ControlDistances)
            {
                if (control.Active)
                {
                    controlDistancesById.Add(control.FID, control);
                }
            }

            foreach (ResControlDistance resControlDistance in resultCompensation.ResultControlDistances)
            {
                // The indexer throws KeyNotFoundException when the result names a control distance
                // that is not active in the project.
                SurveyControlDistance surControlDistance = controlDistancesById[resControlDistance.Id];

                if (surControlDistance == null)
                {
                    throw new UnexpectedException(String.Format("Calculation project[{0}] not contains computed control distance[FID:{1}].", surCalcProject.Name, resControlDistance.Id));
                }

                // Fs is written only when the calculation produced one; the two end-point result
                // types are always copied.
                if (!IsPCNull(resControlDistance.FsValue))
                {
                    surControlDistance.Fs = convertFromPCNull(Conversion.FromInternalUnit(resControlDistance.FsValue, lengthUnitDocSurvey));
                }

                surControlDistance.FromResultType = resControlDistance.FromPointResultType;
                surControlDistance.ToResultType = resControlDistance.ToPointResultType;
            }
        }

        /// <summary>
        /// Gets the messages of the calculation.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="calcProject">The calculation project.</param>
        /// <param name="surCalcProject">The survey calculation project.</param>
        /// <param name="calculationStep">The calculation step.</param>
        internal static void GetProjectMessages(
            TBConnection connection,
            ProProject calcProject,
            SurveyCalculationProject surCalcProject,
            CalculationSteps calculationStep)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            if (calcProject == null)
            {
                throw new ArgumentNullException("calcProject");
            }

            if (surCalcProject == null)
            {
                throw new ArgumentNullException("surCalcProject", Resources.NullSurveyCalculationProject);
            }

            // Only the approximation and project-calculation steps are accepted; any other step
            // throws ArgumentException, even when there are no messages to copy.
            switch (calculationStep)
            {
                case CalculationSteps.ApproximateCoordinates:
                case CalculationSteps.CalculateProject:

                    // Each calculation message becomes a survey message carrying its text, its
                    // level and the step passed in; its affected elements are copied with ID and
                    // type.
                    if (calcProject.Messages != null && calcProject.Messages.Count > 0)
                    {
                        foreach (CalculationMessage proMess in calcProject.Messages)
                        {
                            SurveyMessage surMess = SurveyMessage.Create(connection);
                            surMess.Message = proMess.Message;
                            surMess.LevelMsg = proMess.Level;
                            surMess.CalculationStep = calculationStep;
                            surCalcProject.Messages.Add(surMess);

                            if (proMess.Elements != null && proMess.Elements.Count > 0)
                            {
                                foreach (AffectedElement affectedElement in proMess.Elements)
                                {
                                    SurveyMessageElement surMessEl = SurveyMessageElement.Create(connection);
                                    surMessEl.ID = affectedElement.Id;
                                    surMessEl.Type = affectedElement.Type;
                                    surMess.MessageElements.Add(surMessEl);
                                }
                            }
                        }
                    }

                    break;
                default:
                    throw new ArgumentException(Resources.ExceptionMsgOnlyTheCalculationStepApproximationAndCompensationAreAllowed, "calculationStep");
            }
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Converts a SurveyFieldPoint object into a DatCoordinate.
        /// </summary>
        /// <param name="surFieldPoint">SurveyFieldPoint to convert.</param>
        /// <param name="lengthUnitDocSurvey">Unit of length of the document of the survey.</param>
        /// <returns>Converted DatCoordinate object.</returns>
        private static DatCoordinate convertToDatCoordinate(SurveyFieldPoint surFieldPoint, MeasuringUnit lengthUnitDocSurvey)
        {
            // The coordinate takes the field point FID as its ID, which is how later code finds it
            // again: ContainsCoordinate, GetCoordinate and the result write-back.
            DatCoordinate result = new DatCoordinate();
            result.ID = surFieldPoint.FID;
            result.IsBasePoint = surFieldPoint.Type == SurveyPointType.BasePoint;

            // A planimetric fixpoint needs both E and N; a missing one throws
            // InvalidPlaniFieldPointException instead of sending a fixpoint without coordinates.
            if (surFieldPoint.IsPlaniFixpoint)
            {
                if (surFieldPoint.E != double.MinValue && surFieldPoint.N != double.MinValue)
                {
                    result.EastingFix = Conversion.ToInternalUnit(surFieldPoint.E, lengthUnitDocSurvey);
                    result.NorthingFix = Conversion.ToInternalUnit(surFieldPoint.N, lengthUnitDocSurvey);
                }
                else
                {
                    throw new InvalidPlaniFieldPointException(surFieldPoint);
                }
            }

            // An altimetric fixpoint needs H, and a missing height throws
            // InvalidAltiFieldPointException.
            if (surFieldPoint.IsAltiFixpoint)
            {
                if (surFieldPoint.H != double.MinValue)
                {
                    result.HeightFix = Conversion.ToInternalUnit(surFieldPoint.H, lengthUnitDocSurvey);
                }
                else
                {
                    throw new InvalidAltiFieldPointException(surFieldPoint);
                }
            }

            // Moveable points put their stored coordinates into the approximation fields, and a
            // missing E, N or H throws the matching moveable-point exception.
            if (surFieldPoint.IsPlaniMoveable)
            {
                if (surFieldPoint.E != double.MinValue && surFieldPoint.N != double.MinValue)
                {
                    result.EastingApproximation = Conversion.ToInternalUnit(surFieldPoint.E, lengthUnitDocSurvey);
                    result.NorthingApproximation = Conversion.ToInternalUnit(surFieldPoint.N, lengthUnitDocSurvey);
                }
                else
                {
                    throw new InvalidPlaniMoveFieldPointException(surFieldPoint);
                }
            }

            if (surFieldPoint.IsAltiMoveable)
            {
                if (surFieldPoint.H != double.MinValue)
                {
                    result.HeightApproximation = Conversion.ToInternalUnit(surFieldPoint.H, lengthUnitDocSurvey);
                }
                else
                {
                    throw new InvalidAltiMoveFieldPointException(surFieldPoint);
                }
            }

            // New points pass their coordinates as approximations only when they exist; a new
            // point without them is not an error and simply has no approximation.
            if (surFieldPoint.IsPlaniNew && surFieldPoint.E != double.MinValue && surFieldPoint.N != double.MinValue)
            {
                result.EastingApproximation = Conversion.ToInternalUnit(surFieldPoint.E, lengthUnitDocSurvey);
                result.NorthingApproximation = Conversion.ToInternalUnit(surFieldPoint.N, lengthUnitDocSurvey);
            }

            if (surFieldPoint.IsAltiNew && surFieldPoint.H != double.MinValue)
            {
                result.HeightApproximation = Conversion.ToInternalUnit(surFieldPoint.H, lengthUnitDocSurvey);
            }

            return result;
        }

        /// <summary>
        /// Converts a module na value back to the survey na value. If the value is double.NaN it is converted to double.MinValue.
        /// In this module na values are double.NaN.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The value or double.MinValue.</returns>
        private static double convertFromPCNull(double value)
        {
            // NaN becomes double.MinValue and any other value is returned unchanged, e.g. NaN
            // gives double.MinValue and 12.5 gives 12.5.
            if (double.IsNaN(value))
            {
                return double.MinValue;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Indicates if a value is the module internal na value.
        /// In this module na values are double.NaN.
        /// true an value is the module internal na value otherwise false.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>true an value is the module internal na value otherwise false.</returns>
        private static bool IsPCNull(double value)
        {
            // Only NaN counts as the calculation's missing value; double.MinValue returns false
            // here.
            if (double.IsNaN(value))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Converts a value to the module na value. In this module na values are double.NaN.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>The value or double.NaN.</returns>
        private static double convertToPCNull(double value)
        {
            // This is the inverse of convertFromPCNull: double.MinValue becomes NaN and every
            // other value, zero included, is returned unchanged.
            if (double.MinValue == value)
            {
                return double.NaN;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Converts a value to the module na value. In this module na values are double.NaN.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="defaultNullValue">The value to use if value is null.</param>
        /// <returns>The value or defaultNullValue.</returns>
        private static double ConvertFromSurveyToPC(double value, double defaultNullValue)
        {
            // When a missing value should have a default rather than NaN, this returns the
            // default. Example: (double.MinValue, 0.0) gives 0.0, while (0.002, 0.0) gives 0.002
            // because convertToPCNull leaves it unchanged.
            if (double.MinValue == value)
            {
                return defaultNullValue;
            }
            else
            {
                return convertToPCNull(value);
            }
        }

        /// <summary>
        /// Turns a calculation value into a document value: NaN becomes double.MinValue and is
        /// returned without conversion, angles go from gon clockwise to the document unit, and
        /// lengths from meters.
        /// </summary>
        private static double ConvertFromPCInternalToDocument(double value, MeasuringUnit documentUnit)
        {
            value = convertFromPCNull(value);

            if (value == double.MinValue)
            {
                return value;
            }

            UnitDefinition unitDef = UnitDefinitions.UnitDef(documentUnit);
            if (unitDef.UnitType == MeasuringUnitType.Angle)
            {
                return Conversion.FromUnitToUnit(
                    value,
                    MeasuringUnit.GonClockwise,
                    documentUnit);
            }
            // A unit that is neither angle nor length leaves the value unconverted.
            if (unitDef.UnitType == MeasuringUnitType.Length)
            {
                return Conversion.FromUnitToUnit(
                    value,
                    MeasuringUnit.Meter,
                    documentUnit);
            }
            ////fallback 
            return value;
        }

        /// <summary>
        /// The reverse direction: double.MinValue becomes NaN and is returned at once, angles go to
        /// gon clockwise and lengths to meters; other unit types pass through unconverted.
        /// </summary>
        private static double ConvertFromUnitToPCInternal(double value, MeasuringUnit unit)
        {
            value = convertToPCNull(value);

            if (double.IsNaN(value))
            {
                return value;
            }

            UnitDefinition unitDef = UnitDefinitions.UnitDef(unit);
            if (unitDef.UnitType == MeasuringUnitType.Angle)
            {
                return Conversion.FromUnitToUnit(
                    value,
                    unit,
                    MeasuringUnit.GonClockwise);
            }
            if (unitDef.UnitType == MeasuringUnitType.Length)
            {
                return Conversion.FromUnitToUnit(
                    value,
                    unit,
                    MeasuringUnit.Meter);
            }
            ////fallback 
            return value;
        }

        /// <summary>
        /// Direction angle, bearing and vertical angle count as angle groups, which decides whether
        /// group results are converted with the angle unit or the length unit.
        /// </summary>
        internal static bool IsAngleGroup(SurveyObservationGroup.SurveyObservationGroupType type)
        {
            switch (type)
            {
                case SurveyObservationGroup.SurveyObservationGroupType.DirectionAngle:
                case SurveyObservationGroup.SurveyObservationGroupType.Bearing:
                case SurveyObservationGroup.SurveyObservationGroupType.VerticalAngle:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks the valid control distance session.
        /// </summary>
        /// <param name="surSession">The su sess.</param>
        /// <param name="connection">The conn.</param>
        /// <param name="surCalcProject">The su calc proj.</param>
        /// <param name="calculationStep">The calc stp.</param>
        /// <returns><c>true</c> if the control distance session is valid for the calculation, <c>false</c> otherwise.</returns>
        [Obsolete]
        private static bool CheckValidControlDistanceSession(SurveySession surSession, TBConnection connection, SurveyCalculationProject surCalcProject, Calculation calculationStep)
        {
            // No control distances in approximation
            if (calculationStep != Calculation.Compensation)
            {
                return false;
            }

            // No mesaures for control distances
            if (surSession.Measures.Count == 0)
            {
                return false;
            }

            // Only the first measure must be tested
            SurveyMeasure surMeasure = surSession.Measures[0];

            // Only active measure
            if (!surMeasure.Active)
            {
                return false;
            }

            // A control distance is rejected when either the session's station or the first
            // measure's target is a main point. The warning names both the session and the first
            // element of that measure, so the measure must have at least one element.
            if (surSession.FieldPoint.IsMainPoint == true || surMeasure.FieldPoint.IsMainPoint == true)
            {
                SurveyMessage mess = SurveyMessage.Create(connection);
                mess.Message = Resources.MessageControlDistanceWasExcluded;
                mess.LevelMsg = SurveyMessage.SurveyMessageLevel.Warning;
                mess.CalculationStep = CalculationSteps.CalculateProject;
                surCalcProject.Messages.Add(mess);

                SurveyMessageElement element = SurveyMessageElement.Create(connection);
                element.ID = surSession.FID;
                element.Type = SurveyMessageElement.SurveyMessageElementType.Session;
                mess.MessageElements.Add(element);
                element = SurveyMessageElement.Create(connection);
                element.ID = surMeasure.MeasureElements[0].FID;
                element.Type = SurveyMessageElement.SurveyMessageElementType.Measure;
                mess.MessageElements.Add(element);

                return false;
            }

            return true;
        }

        private static void SetObservationGroup(TBConnection connection, ProProject calcProject, SurveySession parentSession, DatMeasure datMeasure)
        {
            // The group key pairs the instrument FID, or GROUPIDCOORD when there is no instrument,
            // with the measure type, so each instrument has one group per observation type.
            SurveyInstrument instr = parentSession.Instrument;
            DatTypeMeasure type = datMeasure.Type;
            GroupKey key;

            if (instr == null)
            {
                key = new GroupKey(GROUPIDCOORD, type);
            }
            else
            {
                key = new GroupKey(instr.FID, type);
            }

            DatGroup datGroup;

            // The DatGroup and its a priori values are set up only the first time a key appears in
            // the project; later measures with the same key reuse the existing group.
            if (!calcProject.ObservationGroups.TryGetValue(key, out datGroup))
            {
                datGroup = new DatGroup(key);
                calcProject.ObservationGroups.Add(datGroup);

                // The survey side stores "no instrument" as long.MinValue, so -1 is translated
                // before looking up or creating the survey group.
                long instrumentId = key.ID == GROUPIDCOORD ? long.MinValue : key.ID;
                SurveyObservationGroup surGroup;
                if (!parentSession.ParentCalcProject.ObservationGroups.TryGetValue(
                    new SurveyObservationGroup.Key(
                    instrumentId,
                    key.Type), out surGroup))
                {
                    // A survey group not yet present is created and seeded from the instrument's
                    // accuracy values by group type. Coordinate and height groups take no
                    // instrument values, and DistanceOrHeightDifference or unknown types throw
                    // NotSupportedException.
                    surGroup = SurveyObservationGroup.Create(connection);
                    surGroup.CalcProjectFID = parentSession.ParentCalcProject.FID;
                    surGroup.InstrumentFID = instrumentId;
                    surGroup.Type = key.Type;
                    parentSession.ParentCalcProject.ObservationGroups.Add(surGroup);

                    switch (surGroup.Type)
                    {
                        case SurveyObservationGroup.SurveyObservationGroupType.Coordinate:
                        case SurveyObservationGroup.SurveyObservationGroupType.Height:
                            break;
                        case SurveyObservationGroup.SurveyObservationGroupType.Bearing:
                        case SurveyObservationGroup.SurveyObservationGroupType.DirectionAngle:
                            surGroup.StandardDeviation1 = instr.StdHzAngle;
                            surGroup.CenteringError = instr.CenteringError;
                            break;
                        case SurveyObservationGroup.SurveyObservationGroupType.VerticalAngle:
                            surGroup.StandardDeviation1 = instr.StdVAngle;
                            break;
                        case SurveyObservationGroup.SurveyObservationGroupType.CoordinateTransformation:
                            surGroup.StandardDeviation1 = instr.StdPosition;
                            break;
                        case SurveyObservationGroup.SurveyObservationGroupType.HeightTransformation:
                            surGroup.StandardDeviation1 = instr.StdHeight;
                            break;
                        case SurveyObservationGroup.SurveyObservationGroupType.Distance:
                            // Distance groups take three instrument parameters as their three
                            // deviations, plus the centering error.
                            surGroup.StandardDeviation1 = instr.ParamA;
                            surGroup.StandardDeviation2 = instr.ParamB;
                            surGroup.StandardDeviation3 = instr.ParamC;
                            surGroup.CenteringError = instr.CenteringError;
                            break;
                        case SurveyObservationGroup.SurveyObservationGroupType.HeightDifference:
                            surGroup.StandardDeviation1 = instr.StdHeightDifference;
                            break;
                        case SurveyObservationGroup.SurveyObservationGroupType.DistanceOrHeightDifference:
                        default:
                            throw new NotSupportedException("Not a supported observation group type.");
                    }
                }

                // The survey group's values, whether found or just created, are converted to
                // internal units and passed to the calculation group. Angle deviations are
                // converted from the instrument angle unit to gon, and centering errors from the
                // document length unit.
                switch (surGroup.Type)
                {
                    case SurveyObservationGroup.SurveyObservationGroupType.Bearing:
                    case SurveyObservationGroup.SurveyObservationGroupType.DirectionAngle:
                        datGroup.SetAngleGroupValues(
                            ConvertFromUnitToPCInternal(surGroup.CenteringError, connection.GetUnit(MeasuringUnitType.Length)),
                            ConvertFromUnitToPCInternal(surGroup.StandardDeviation1, instr.AngleUnit));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.VerticalAngle:
                        datGroup.SetDefaultGroupValues(
                            ConvertFromUnitToPCInternal(surGroup.StandardDeviation1, instr.AngleUnit));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.CoordinateTransformation:
                        datGroup.SetDefaultGroupValues(
                            ConvertFromUnitToPCInternal(surGroup.StandardDeviation1, instr.DistanceUnit));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.HeightTransformation:
                        datGroup.SetDefaultGroupValues(
                            ConvertFromUnitToPCInternal(surGroup.StandardDeviation1, instr.DistanceUnit));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.Coordinate:
                        // Coordinate and height deviations pass without unit conversion; only
                        // double.MinValue is turned into NaN.
                        datGroup.SetDefaultGroupValues(
                            convertToPCNull(surGroup.StandardDeviation1));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.Height:
                        datGroup.SetDefaultGroupValues(
                            convertToPCNull(surGroup.StandardDeviation1));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.Distance:
                        datGroup.SetDistanceGroupValues(
                            ConvertFromUnitToPCInternal(surGroup.CenteringError, connection.GetUnit(MeasuringUnitType.Length)),
                            ConvertFromUnitToPCInternal(surGroup.StandardDeviation1, instr.DistanceUnit),
                            ConvertFromUnitToPCInternal(surGroup.StandardDeviation2, instr.DistanceUnit),
                            ConvertFromUnitToPCInternal(surGroup.StandardDeviation3, instr.DistanceUnit));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.HeightDifference:
                        datGroup.SetDefaultGroupValues(
                           ConvertFromUnitToPCInternal(surGroup.StandardDeviation1, instr.DistanceUnit));
                        break;
                    case SurveyObservationGroup.SurveyObservationGroupType.DistanceOrHeightDifference:
                    default:
                        throw new NotSupportedException("Not a supported observation group type.");
                }
            }

            // For sessions without an instrument, each measure's own standard deviation is
            // converted to the internal unit and passed to the group on every call, not only when
            // the group is first created.
            if (instr == null)
            {
                datGroup.SetCoordinateGroupValue(
                    Conversion.ToInternalUnit(datMeasure.Observation.StdValue.data, datMeasure.Observation.StdValue.unit));
            }
        }
        #endregion
        #region Inner Structures

        /// <summary>
        /// Defines the calculation steps for pointcalculation.
        /// </summary>
        internal enum Calculation
        {
            /// <summary>
            /// Calculation of approximation.
            /// </summary>
            Approximation = 0,

            /// <summary>
            /// Calculation of compensation.
            /// </summary>
            Compensation = 1,
        }
        #endregion
    }
}
