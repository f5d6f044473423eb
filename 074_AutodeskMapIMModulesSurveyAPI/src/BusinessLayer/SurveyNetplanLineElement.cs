/*
 * Builds one net plan line between a stand point and a target point, either from a survey measure
 * taken in a session or from a control distance, and collects quality and coverage values on it.
 * Each factory method runs a private constructor, which checks its inputs and then calls
 * BuildForMeasure or BuildForControlDistance. These resolve both points to their main points, pick
 * coordinates, add segment and point geometry, and then fold in the first measure or control
 * distance. AddMeasure can then be called again for more measures on the same line. Throughout,
 * double.MinValue and long.MinValue mark a coordinate or FID that has not been set, and Save
 * writes the element before its line.
 */
using System;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
  /// <summary>
  /// Wraps a single SurveyNetplanLine created in the constructor. All later calls read or update
  /// that line, and the stand and target FIDs fixed during the build are what AddMeasure and
  /// AddControlDistance compare incoming data against.
  /// </summary>
  public class SurveyNetplanLineElement : ExposeConnectionBase
  {
    /// <summary>
    /// Set only by the measure constructor; its ProjectFID and Type decide the line's project, and
    /// its Type also decides whether the fixpoint layout is used.
    /// </summary>
    private SurveySession surSession;
    private SurveyMeasure surMeasure;
    /// <summary>
    /// Stored as passed in, so these may be detail points; the build steps resolve them to main
    /// points, and exception messages report them in this unresolved form.
    /// </summary>
    private SurveyFieldPoint surFromFieldPoint;
    private SurveyFieldPoint surToFieldPoint;
    /// <summary>
    /// Optional calculated positions; when present with both coordinates set, they take precedence
    /// over the field point coordinates.
    /// </summary>
    private SurveyCalculationPoint surFromCalcPoint;
    private SurveyCalculationPoint surToCalcPoint;
    /// <summary>
    /// Non-null only when built from a control distance; AddMeasure checks this to ignore measures
    /// on such a line.
    /// </summary>
    private SurveyControlDistance surControlDistance;
    /// <summary>
    /// Created in the build step and needed by nearly every member after construction.
    /// </summary>
    private SurveyNetplanLine surNetplanLine;
    /// <summary>
    /// Main point FIDs of the stand and target; long.MinValue stays in place when the matching
    /// point was null.
    /// </summary>
    private long fromFieldPointFID = long.MinValue;
    private long toFieldPointFID = long.MinValue;

    /// <summary>
    /// Constructor of SurveyNetplanLineElement
    /// </summary>
    /// <param name="connection">valid connection</param>
    /// <param name="surSession">valid surveysession</param>
    /// <param name="surMeasure">valid surveymeasure</param>
    /// <param name="surStandFieldPoint">SurveyFieldPoint (null or valid)</param>
    /// <param name="surStandCalcPoint">SurveyCalculationPoint (null or valid)</param>
    /// <param name="surTargetFieldPoint">valid SurveyFieldPoint</param>
    /// <param name="surTargetCalcPoint">SurveyCalculationPoint (null or valid)</param>
    [BlameCallerForException(typeof(ArgumentNullException))]
    private SurveyNetplanLineElement([NotNull]TBConnection connection, [NotNull]SurveySession surSession, [NotNull]SurveyMeasure surMeasure,
      [CanBeNull]SurveyFieldPoint surStandFieldPoint, [CanBeNull]SurveyCalculationPoint surStandCalcPoint, [NotNull]SurveyFieldPoint surTargetFieldPoint,
      [CanBeNull]SurveyCalculationPoint surTargetCalcPoint)
      : base(connection)
    {
      // A connection that exists but is not open is reported with the same ArgumentNullException
      // as a null one.
      if (connection == null || connection.State != ConnectionState.Open)
      {
        throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
      }

      this.surSession = surSession;
      if (this.surSession == null)
      {
        throw new ArgumentNullException("surSession", Resources.NullSurveySession);
      }

      this.surMeasure = surMeasure;
      if (this.surMeasure == null)
      {
        throw new ArgumentNullException("surMeasure", Resources.NullSurveyMeasure);
      }

      // A missing stand point is allowed, for example for preliminary or postliminary directions,
      // but the target field point is required.
      this.surFromFieldPoint = surStandFieldPoint;
      this.surFromCalcPoint = surStandCalcPoint;

      this.surToFieldPoint = surTargetFieldPoint;
      if (this.surToFieldPoint == null)
      {
        throw new ArgumentNullException("surTargetFieldPoint", Resources.NullTargetSurveyFieldPoint);
      }

      this.surToCalcPoint = surTargetCalcPoint;

      // Runs only after every field is assigned, since the build reads them all.
      this.BuildForMeasure();
    }

    /// <summary>
    /// Constructor of SurveyNetplanLineElement
    /// </summary>
    /// <param name="connection">valid connection</param>
    /// <param name="surControlDistance">valid SurveyControlDistance</param>
    /// <param name="surStandFieldPoint">SurveyFieldPoint (null or valid)</param>
    /// <param name="surStandCalcPoint">SurveyCalculationPoint (null or valid)</param>
    /// <param name="surTargetFieldPoint">SurveyFieldPoint (null or valid)</param>
    /// <param name="surTargetCalcPoint">SurveyCalculationPoint (null or valid)</param>
    private SurveyNetplanLineElement([NotNull]TBConnection connection, [NotNull]SurveyControlDistance surControlDistance,
       [CanBeNull]SurveyFieldPoint surStandFieldPoint, [CanBeNull]SurveyCalculationPoint surStandCalcPoint, [CanBeNull]SurveyFieldPoint surTargetFieldPoint,
      [CanBeNull]SurveyCalculationPoint surTargetCalcPoint)
      : base(connection)
    {
      // Unlike the measure constructor, neither field point is required here, because the control
      // distance carries its own end coordinates.
      if (connection == null || connection.State != ConnectionState.Open)
      {
        throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
      }

      this.surControlDistance = surControlDistance;
      if (this.surControlDistance == null)
      {
        // No resource message is supplied here, unlike the other null checks.
        throw new ArgumentNullException("surControlDistance");
      }

      this.surFromFieldPoint = surStandFieldPoint;
      this.surFromCalcPoint = surStandCalcPoint;

      this.surToFieldPoint = surTargetFieldPoint;
      this.surToCalcPoint = surTargetCalcPoint;

      // The control distance is applied at the end of this build, so the new element already
      // reflects it.
      this.BuildForControlDistance();
    }

    /// <summary>
    /// Sets the netplanLine the measure belongs to and
    /// the parameters of measurement to validate
    /// </summary>
    private void BuildForMeasure()
    {
      // Non-critical failures are wrapped in CreateLayerObjectException; other exceptions are
      // rethrown unchanged by the catch block.
      try
      {
        // The line is created before any geometry because each segment and point copies its FID as
        // parent or line FID.
        this.surNetplanLine = SurveyNetplanLine.Create(Connection);
        this.surNetplanLine.CalcProjectFID = this.surSession.ProjectFID;
        this.surNetplanLine.TypeSession = this.surSession.Type;

        // double.MinValue means "no coordinate yet"; every later branch tests against it.
        double standEast = double.MinValue;
        double standNorth = double.MinValue;

        double targetEast = double.MinValue;
        double targetNorth = double.MinValue;

        // A non-main point is replaced by its MainPoint, so the line always links main points and
        // the stored FIDs are main point FIDs.
        SurveyFieldPoint fromFieldPoint = (this.surFromFieldPoint != null && !this.surFromFieldPoint.IsMainPoint) ? this.surFromFieldPoint.MainPoint : this.surFromFieldPoint;
        SurveyFieldPoint toFieldPoint = (this.surToFieldPoint != null && !this.surToFieldPoint.IsMainPoint) ? this.surToFieldPoint.MainPoint : this.surToFieldPoint;

        // TypePoint is left unset when there is no target point.
        if (toFieldPoint != null)
        {
          if (fromFieldPoint != null)
          {
            //If one of the two points is a DetailPoint the type is a detailpoint else MesureType decides
            if (toFieldPoint.Type == SurveyPointType.DetailPoint || fromFieldPoint.Type == SurveyPointType.DetailPoint)
            {
              // A single detail end makes the whole line a detail line, whatever the target type
              // is.
              this.surNetplanLine.TypePoint = SurveyPointType.DetailPoint;
            }
            else
            {
              // When both ends are non-detail points, the target's type decides.
              this.surNetplanLine.TypePoint = toFieldPoint.Type;
            }
          }
          else
          {
            //no standpoint for preliminary/postliminary directions
            this.surNetplanLine.TypePoint = toFieldPoint.Type;
          }
        }

        // For each end, the calculated point is tried first and the field point is the fallback.
        // For example, a calculated stand with E set but N still double.MinValue falls back to
        // both field point coordinates, so the pair is never mixed.
        if (fromFieldPoint != null)
        {
          this.fromFieldPointFID = fromFieldPoint.FID;
          this.surNetplanLine.StandFieldPointFID = fromFieldPointFID;
          if (this.surFromCalcPoint != null)
          {
            standEast = this.surFromCalcPoint.E;
            standNorth = this.surFromCalcPoint.N;
          }

          // Catches both a missing calc point and a calc point with an unset coordinate.
          if (standEast == double.MinValue || standNorth == double.MinValue)
          {
            standEast = fromFieldPoint.E;
            standNorth = fromFieldPoint.N;
          }
        }

        // Uses the same fallback rule as the stand branch above, applied to the target.
        if (toFieldPoint != null)
        {
          this.toFieldPointFID = toFieldPoint.FID;
          this.surNetplanLine.TargetFieldPointFID = toFieldPointFID;
          if (this.surToCalcPoint != null)
          {
            targetEast = this.surToCalcPoint.E;
            targetNorth = this.surToCalcPoint.N;
          }
          if (targetEast == double.MinValue || targetNorth == double.MinValue)
          {
            targetEast = toFieldPoint.E;
            targetNorth = toFieldPoint.N;
          }
          else if (surSession.Type == SurveySessionType.TBFixpointSession)
          {
            // In a fixpoint session with a usable calculated target, the stand coordinates are
            // replaced by the target's own field coordinates, so the line runs from the field
            // position to the calculated position of the same point.
            standEast = toFieldPoint.E;
            standNorth = toFieldPoint.N;
          }
        }

        // Three layouts follow. With both ends known, a fixpoint session gets one standpoint, and
        // other sessions get two segments. With only the target known, a lone target point is
        // added.
        if (targetEast != double.MinValue && targetNorth != double.MinValue)
        {
          if (standEast != double.MinValue && standNorth != double.MinValue)
          {
            // Here no segments are drawn. One standpoint is placed at the target coordinates,
            // oriented along the bearing from the stand coordinates, and the distance goes into
            // ShiftLength.
            if (surSession.Type == SurveySessionType.TBFixpointSession)
            {
              var newPoint = new Point(targetEast, targetNorth);
              // The bearing is computed in clockwise degrees and then converted to the angle unit
              // configured on the connection.
              var newOrientation = SurveyConvert.CalculateBearing(standEast, standNorth, targetEast, targetNorth);
              newOrientation = Conversion.FromUnitToUnit(newOrientation, MeasuringUnit.DegreeClockwise, Connection.GetUnit(MeasuringUnitType.Angle));

              var newLinePoint = SurveyNetplanPoint.Create(Connection);
              newLinePoint.LineFID = this.surNetplanLine.FID;
              newLinePoint.Geometry = newPoint;
              newLinePoint.Orientation = newOrientation;
              newLinePoint.TypePoint = SurveyNetplanPointType.Standpoint;
              this.surNetplanLine.LinePointElements.Add(newLinePoint);

              // With the fixpoint replacement above, this is how far the calculated position lies
              // from the field position; the two-segment layout does not set ShiftLength.
              this.surNetplanLine.ShiftLength = SurveyConvert.CalculateDistanze(standEast, standNorth, targetEast, targetNorth);
            }
            else
            {
              // first segment
              this.CreateTwoSegmentLineWithMiddlePoint(this.surNetplanLine, standEast, standNorth, targetEast, targetNorth);
            }
          }
          else
          {
            // Without stand coordinates, only a target point is recorded, with no orientation and
            // no segments.
            Point newPoint = new Point(targetEast, targetNorth);
            SurveyNetplanPoint newLinePoint = SurveyNetplanPoint.Create(Connection);
            newLinePoint.LineFID = this.surNetplanLine.FID;
            newLinePoint.Geometry = newPoint;
            newLinePoint.TypePoint = SurveyNetplanPointType.Targetpoint;
            this.surNetplanLine.LinePointElements.Add(newLinePoint);
          }
        }

        // Folds the constructor's measure into the line's residual, height, result and measure
        // type values. It must run after the FIDs are set, because AddMeasure matches the measure
        // against them.
        this.AddMeasure(this.surMeasure);
      }
      catch (System.Exception exc)
      {
        // Exceptions that IsNoCritical rejects propagate as they are; all others are wrapped with
        // this class name.
        if (!SurveyExceptionUtil.IsNoCritical(exc))
        {
          throw;
        }

        throw new CreateLayerObjectException(exc, "SurveyNetplanLineElement");
      }
    }

    /// <summary>
    /// Sets the netplanLine the surveyControlDistance belongs to and
    /// the parameters of control distance to validate
    /// </summary>
    private void BuildForControlDistance()
    {
      // Follows the same pattern as BuildForMeasure, but the line is typed as a control distance
      // and the control distance coordinates fill in for missing field points.
      try
      {
        this.surNetplanLine = SurveyNetplanLine.Create(Connection);
        this.surNetplanLine.CalcProjectFID = this.surControlDistance.ProjectFID;
        // The session type is fixed to ControlDistance, so the fixpoint single-point layout never
        // applies here.
        this.surNetplanLine.TypeSession = SurveySessionType.ControlDistance;

        double standEast = double.MinValue;
        double standNorth = double.MinValue;

        double targetEast = double.MinValue;
        double targetNorth = double.MinValue;

        SurveyFieldPoint fromFieldPoint = (this.surFromFieldPoint != null && !this.surFromFieldPoint.IsMainPoint) ? this.surFromFieldPoint.MainPoint : this.surFromFieldPoint;
        SurveyFieldPoint toFieldPoint = (this.surToFieldPoint != null && !this.surToFieldPoint.IsMainPoint) ? this.surToFieldPoint.MainPoint : this.surToFieldPoint;

        // Control distance lines are always detail lines, regardless of the point types.
        this.surNetplanLine.TypePoint = SurveyPointType.DetailPoint;

        if (fromFieldPoint != null)
        {
          this.fromFieldPointFID = fromFieldPoint.FID;
          this.surNetplanLine.StandFieldPointFID = fromFieldPointFID;
          if (this.surFromCalcPoint != null)
          {
            standEast = this.surFromCalcPoint.E;
            standNorth = this.surFromCalcPoint.N;
          }

          if (standEast == double.MinValue || standNorth == double.MinValue)
          {
            standEast = fromFieldPoint.E;
            standNorth = fromFieldPoint.N;
          }
        }
        else
        {
            // With no stand field point, the control distance's own start coordinates are used;
            // StandPointFID then stays long.MinValue.
            standEast = surControlDistance.FromE;
            standNorth = surControlDistance.FromN;
        }

        if (toFieldPoint != null)
        {
          this.toFieldPointFID = toFieldPoint.FID;
          this.surNetplanLine.TargetFieldPointFID = toFieldPointFID;
          if (this.surToCalcPoint != null)
          {
            targetEast = this.surToCalcPoint.E;
            targetNorth = this.surToCalcPoint.N;
          }
          if (targetEast == double.MinValue || targetNorth == double.MinValue)
          {
            targetEast = toFieldPoint.E;
            targetNorth = toFieldPoint.N;
          }
        }
        else
        {
            // With no target field point, the control distance's own end coordinates are used.
            targetEast = surControlDistance.ToE;
            targetNorth = surControlDistance.ToN;
        }

        // All four coordinates must be set. Otherwise the line gets no geometry, and
        // CreateTwoSegmentLineWithMiddlePoint is never reached with a double.MinValue that would
        // make it throw.
        if (targetEast != double.MinValue && targetNorth != double.MinValue && standEast != double.MinValue && standNorth != double.MinValue)
        {
          // first segment
          this.CreateTwoSegmentLineWithMiddlePoint(this.surNetplanLine, standEast, standNorth, targetEast, targetNorth);
        }

        // Runs after the FIDs are set, because the forward or reverse check compares them with the
        // control distance's FIDs.
        this.AddControlDistance(this.surControlDistance);
      }
      catch (System.Exception exc)
      {
        // Uses the same split as in BuildForMeasure between rethrowing and wrapping in
        // CreateLayerObjectException.
        if (!SurveyExceptionUtil.IsNoCritical(exc))
        {
          throw;
        }

        throw new CreateLayerObjectException(exc, "SurveyNetplanLineElement");
      }
    }

    /// <summary>
    /// Adds two segments split at the midpoint and three oriented points to the given line. For
    /// example, from (100, 200) to (300, 400) it gives a start segment (100, 200)–(200, 300), an
    /// end segment (200, 300)–(300, 400), and points at all three positions.
    /// </summary>
    private void CreateTwoSegmentLineWithMiddlePoint([NotNull] SurveyNetplanLine parentNetplanLine, double fromEast, double fromNorth, double toEast, double toNorth)
    {
      // Rejects double.MinValue in any coordinate, so callers must resolve their fallbacks before
      // calling.
      if (parentNetplanLine == null) 
      {
        throw new ArgumentNullException("parentNetplanLine");
      }
      if (fromEast == double.MinValue)
      {
        throw new ArgumentException("The coordinate is null.", "fromEast");
      }
      if (fromNorth == double.MinValue)
      {
        throw new ArgumentException("The coordinate is null.", "fromNorth");
      }
      if (toEast == double.MinValue)
      {
        throw new ArgumentException("The coordinate is null.", "toEast");
      }
      if (toNorth == double.MinValue)
      {
        throw new ArgumentException("The coordinate is null.", "toNorth");
      }

      // calculate standpoint Orientation
      double newOrientation = SurveyConvert.CalculateBearing(fromEast, fromNorth, toEast, toNorth);
      // The target point gets the return bearing of the stand-to-target direction, while the stand
      // and middle points share the forward bearing.
      double returnOrienation = SurveyConvert.CalculateReturnBearing(newOrientation);

      // The angle unit is read once, so both bearings are converted to the same unit.
      MeasuringUnit angleUnit = Connection.GetUnit(MeasuringUnitType.Angle);
      newOrientation = Conversion.FromUnitToUnit(newOrientation, MeasuringUnit.DegreeClockwise, angleUnit);
      returnOrienation = Conversion.FromUnitToUnit(returnOrienation, MeasuringUnit.DegreeClockwise, angleUnit);

      // calculate middlepoint
      double middleE = (fromEast + toEast) / 2;
      double middleN = (fromNorth + toNorth) / 2;

      // new LineString StartSegment
      LineString newLineString = new LineString();
      // Both segments share the midpoint as a vertex, so together they form a connected line.
      newLineString.Add(new LinePoint(fromEast, fromNorth));
      newLineString.Add(new LinePoint(middleE, middleN));

      // Segments are linked to the line through ParentFID, while the points below use LineFID.
      SurveyNetplanLineL newSurLineElement = SurveyNetplanLineL.Create(Connection);
      newSurLineElement.ParentFID = parentNetplanLine.FID;
      newSurLineElement.Geometry = newLineString;
      newSurLineElement.TypeLine = SurveyNetplanLineSegmentType.StartSegment;
      parentNetplanLine.LineSegmentElements.Add(newSurLineElement);

      // new LineString EndSegment
      LineString newLineString_2 = new LineString();
      newLineString_2.Add(new LinePoint(middleE, middleN));
      newLineString_2.Add(new LinePoint(toEast, toNorth));

      // The end segment is added second, after the start segment, in the line's segment
      // collection.
      SurveyNetplanLineL newSurLineElement_2 = SurveyNetplanLineL.Create(Connection);
      newSurLineElement_2.ParentFID = parentNetplanLine.FID;
      newSurLineElement_2.Geometry = newLineString_2;
      newSurLineElement_2.TypeLine = SurveyNetplanLineSegmentType.EndSegment;
      parentNetplanLine.LineSegmentElements.Add(newSurLineElement_2);

      // new Standpoint
      Point newPoint = new Point(fromEast, fromNorth);
      // The standpoint sits at the from coordinates and carries the forward bearing.
      SurveyNetplanPoint newLinePoint = SurveyNetplanPoint.Create(Connection);
      newLinePoint.LineFID = parentNetplanLine.FID;
      newLinePoint.Geometry = newPoint;
      newLinePoint.Orientation = newOrientation;
      newLinePoint.TypePoint = SurveyNetplanPointType.Standpoint;
      parentNetplanLine.LinePointElements.Add(newLinePoint);

      // new Middlepoint
      Point newPoint_2 = new Point(middleE, middleN);
      // The middle point repeats the forward bearing of the standpoint.
      SurveyNetplanPoint newLinePoint_2 = SurveyNetplanPoint.Create(Connection);
      newLinePoint_2.LineFID = parentNetplanLine.FID;
      newLinePoint_2.Geometry = newPoint_2;
      newLinePoint_2.Orientation = newOrientation;
      newLinePoint_2.TypePoint = SurveyNetplanPointType.Middlepoint;
      parentNetplanLine.LinePointElements.Add(newLinePoint_2);

      // new Targetpoint
      Point newPoint_3 = new Point(toEast, toNorth);
      // The target point carries the return bearing computed above.
      SurveyNetplanPoint newLinePoint_3 = SurveyNetplanPoint.Create(Connection);
      newLinePoint_3.LineFID = parentNetplanLine.FID;
      newLinePoint_3.Geometry = newPoint_3;
      newLinePoint_3.Orientation = returnOrienation;
      newLinePoint_3.TypePoint = SurveyNetplanPointType.Targetpoint;
      parentNetplanLine.LinePointElements.Add(newLinePoint_3);

    }

    /// <summary>
    /// Adds surveymeasure and netplanline to this netplanline of measurement
    /// </summary>
    public void AddMeasure(SurveyMeasure surMeasure) 
    {
      // A null measure is ignored, and so is any measure on a line built from a control distance.
      // Measures are only folded into lines built from a measure.
      if (surMeasure == null || this.surControlDistance != null)
      {
        return;
      }

      try
      {
        bool hz = false; //horizontal angle
        bool v = false; //vertical angle
        bool ds = false; //distance
        bool hd = false; //heigthdifference

        bool isDirectionMeasure = true;

        SurveyFieldPoint fieldPoint = surMeasure.FieldPoint;
        // The measure's point is resolved to its main point so that it can match the main point
        // FIDs stored during the build.
        if (!fieldPoint.IsMainPoint)
        {
          fieldPoint = fieldPoint.MainPoint;
        }
        // The target is checked first, so if stand and target share an FID, the measure counts as
        // a direction measure. A match on the stand makes it a return measure.
        if (fieldPoint.FID == TargetPointFID)
        {
          //target point
          isDirectionMeasure = true;
        }
        else if (fieldPoint.FID == StandPointFID)
        {
          //standpoint
          isDirectionMeasure = false;
        }
        else
        {
          //surveyFieldPointFID is not valid Value
          throw new MeasureNoMatchException(surMeasure, this.surFromFieldPoint, this.surToFieldPoint);
        }

        // The measure is linked to the line before any statistics are taken; a
        // MeasureNoMatchException above leaves the link unset.
        surMeasure.NetplanLineFID = this.surNetplanLine.FID;

        // These start at the opposite extreme, so the first usable element value replaces them.
        double newMaxResidual = double.MinValue;
        double newMinHeight = double.MaxValue;

        // None is the starting value; an element's result type only replaces it when that type is
        // lower in enum order.
        SurveyControlDistanceResultType newMinResultType = SurveyControlDistanceResultType.None; //not undefined

        foreach (SurveyMeasureElement surMeasureElement in surMeasure.MeasureElements)
        {
          // Inactive elements affect neither the flags nor the statistics.
          if (surMeasureElement.Active)
          {
            // internal residual is calculated only by Angle- and Distance-Measure
            SurveyMeasureElementType measureType = surMeasureElement.Type;
            // Vertical angles, and height differences below, count only when the measure has a
            // target height; horizontal angles and distances always count.
            if (measureType == SurveyMeasureElementType.VerticalAngle || measureType == SurveyMeasureElementType.ZenithAngle || measureType == SurveyMeasureElementType.NadirAngle)
            {
              if (surMeasure.IsTargetHeight)
              {
                v = true;
              }
            }
            else if (measureType == SurveyMeasureElementType.HorizontalAngle)
            {
              hz = true;
            }
            else if (measureType == SurveyMeasureElementType.HorizontalDistance || measureType == SurveyMeasureElementType.SlopeDistance)
            {
              ds = true;
            }
            else if (measureType == SurveyMeasureElementType.HeightDifference && surMeasure.IsTargetHeight)
            {
              hd = true;
            }

            // Keeps the signed WI with the largest absolute value, skipping double.MinValue once a
            // real value is held. For example, 0.3, -0.5 and 0.2 give -0.5.
            if (newMaxResidual == double.MinValue || (surMeasureElement.WI != double.MinValue && Math.Abs(surMeasureElement.WI) > Math.Abs(newMaxResidual)))
            {
              newMaxResidual = surMeasureElement.WI;
            }

            // Keeps the smallest ZI that is not double.MinValue, or double.MaxValue if none
            // qualify.
            if (surMeasureElement.ZI < newMinHeight && surMeasureElement.ZI != double.MinValue)
            {
              newMinHeight = surMeasureElement.ZI;
            }

            // Undefine is skipped, so it never becomes the result.
            if (surMeasureElement.ControlDistanceResultType != SurveyControlDistanceResultType.Undefine && surMeasureElement.ControlDistanceResultType < newMinResultType)
            {
              newMinResultType = surMeasureElement.ControlDistanceResultType;
            }
          }
        }

          // The line keeps the larger absolute residual of its current value and this measure's
          // value. An unset line value takes the new value, even if that is still double.MinValue.
          if (this.surNetplanLine.WiMax == double.MinValue || (newMaxResidual != double.MinValue && Math.Abs(newMaxResidual) > Math.Abs(this.surNetplanLine.WiMax)))
          {
            this.surNetplanLine.WiMax = newMaxResidual;
          }

          // A measure with no usable ZI leaves ZiMin untouched.
          if (newMinHeight != double.MaxValue && newMinHeight != double.MinValue)
          {
            if (this.surNetplanLine.ZiMin == double.MinValue || newMinHeight < this.surNetplanLine.ZiMin)
            {
              this.surNetplanLine.ZiMin = newMinHeight;
            }
          }

          // The line's result type changes only when the collected value is at or below Nok in
          // enum order, and then only to a lower value.
          if (newMinResultType <= SurveyControlDistanceResultType.Nok)
          {
            if (this.surNetplanLine.ControlDistanceResultType == SurveyControlDistanceResultType.Undefine || newMinResultType < this.surNetplanLine.ControlDistanceResultType)
            {
              this.surNetplanLine.ControlDistanceResultType = newMinResultType;
            }
          }

          // Each measured component moves from NoMeasure to SimpleMeasure, and from
          // SimpleReturnMeasure to DoubleMeasure. A second direction measure leaves SimpleMeasure
          // as it is, and DoubleMeasure is never left.
          if (isDirectionMeasure)
          {
            // isDirectionMeasure
            if (hz && this.surNetplanLine.TypeHzMeasure != SurveyNetplanMeasureType.DoubleMeasure)
            {
              if (this.surNetplanLine.TypeHzMeasure == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeHzMeasure = SurveyNetplanMeasureType.SimpleMeasure;
              }
              else if (this.surNetplanLine.TypeHzMeasure == SurveyNetplanMeasureType.SimpleReturnMeasure)
              {
                this.surNetplanLine.TypeHzMeasure = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }

            if (v && this.surNetplanLine.TypeVMeasure != SurveyNetplanMeasureType.DoubleMeasure)
            {
              if (this.surNetplanLine.TypeVMeasure == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeVMeasure = SurveyNetplanMeasureType.SimpleMeasure;
              }
              else if (this.surNetplanLine.TypeVMeasure == SurveyNetplanMeasureType.SimpleReturnMeasure)
              {
                this.surNetplanLine.TypeVMeasure = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }

            if (ds && this.surNetplanLine.TypeDistanze != SurveyNetplanMeasureType.DoubleMeasure)
            {
              if (this.surNetplanLine.TypeDistanze == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeDistanze = SurveyNetplanMeasureType.SimpleMeasure;
              }
              else if (this.surNetplanLine.TypeDistanze == SurveyNetplanMeasureType.SimpleReturnMeasure)
              {
                this.surNetplanLine.TypeDistanze = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }

            if (hd && this.surNetplanLine.TypeHeightDif != SurveyNetplanMeasureType.DoubleMeasure)
            {
              if (this.surNetplanLine.TypeHeightDif == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeHeightDif = SurveyNetplanMeasureType.SimpleMeasure;
              }
              else if (this.surNetplanLine.TypeHeightDif == SurveyNetplanMeasureType.SimpleReturnMeasure)
              {
                this.surNetplanLine.TypeHeightDif = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }
          }
          else
          {
            // !isDirectionMeasure
            if (hz && this.surNetplanLine.TypeHzMeasure != SurveyNetplanMeasureType.DoubleMeasure)
            {
              // This is the reverse of the branch above: NoMeasure moves to SimpleReturnMeasure,
              // and SimpleMeasure becomes DoubleMeasure. For example, a target measure with hz
              // followed by a stand measure with hz ends as DoubleMeasure.
              if (this.surNetplanLine.TypeHzMeasure == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeHzMeasure = SurveyNetplanMeasureType.SimpleReturnMeasure;
              }
              else if (this.surNetplanLine.TypeHzMeasure == SurveyNetplanMeasureType.SimpleMeasure)
              {
                this.surNetplanLine.TypeHzMeasure = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }

            if (v && this.surNetplanLine.TypeVMeasure != SurveyNetplanMeasureType.DoubleMeasure)
            {
              if (this.surNetplanLine.TypeVMeasure == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeVMeasure = SurveyNetplanMeasureType.SimpleReturnMeasure;
              }
              else if (this.surNetplanLine.TypeVMeasure == SurveyNetplanMeasureType.SimpleMeasure)
              {
                this.surNetplanLine.TypeVMeasure = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }

            if (ds && this.surNetplanLine.TypeDistanze != SurveyNetplanMeasureType.DoubleMeasure)
            {
              if (this.surNetplanLine.TypeDistanze == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeDistanze = SurveyNetplanMeasureType.SimpleReturnMeasure;
              }
              else if (this.surNetplanLine.TypeDistanze == SurveyNetplanMeasureType.SimpleMeasure)
              {
                this.surNetplanLine.TypeDistanze = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }

            if (hd && this.surNetplanLine.TypeHeightDif != SurveyNetplanMeasureType.DoubleMeasure)
            {
              if (this.surNetplanLine.TypeHeightDif == SurveyNetplanMeasureType.NoMeasure)
              {
                this.surNetplanLine.TypeHeightDif = SurveyNetplanMeasureType.SimpleReturnMeasure;
              }
              else if (this.surNetplanLine.TypeHeightDif == SurveyNetplanMeasureType.SimpleMeasure)
              {
                this.surNetplanLine.TypeHeightDif = SurveyNetplanMeasureType.DoubleMeasure;
              }
            }
          }
      }
      catch (System.Exception exc)
      {
        // A non-critical failure, including the no-match case, is wrapped with the measure and
        // both unresolved points for context.
        if (!SurveyExceptionUtil.IsNoCritical(exc))
        {
          throw;
        }

        // catch block just repackages exception
        throw new MeasureNetplanLineAddException(exc, surMeasure, this.surFromFieldPoint, this.surToFieldPoint);
      }
    }

    /// <summary>
    /// Links the control distance to the line, merges its result type, and moves
    /// TypeControlDistance forward. It has no try block and does not check which constructor was
    /// used.
    /// </summary>
    internal void AddControlDistance(SurveyControlDistance surveyControlDistance)
    {
      if (surveyControlDistance == null)
      {
        return;
      }
      // The link is set first, before the result type and measure type are merged.
      surveyControlDistance.NetplanLineFID = this.surNetplanLine.FID;

      // NetplanLine.ControlDistanceResultType
      SurveyControlDistanceResultType minResultType = surveyControlDistance.FromResultType >= surveyControlDistance.ToResultType ? surveyControlDistance.FromResultType : surveyControlDistance.ToResultType;
      // minResultType not undefined
      if (minResultType != SurveyControlDistanceResultType.Undefine)
      {
        // The later of the From and To result types in enum order is used. It replaces the line's
        // value only if the line is undefined or holds a later value.
        if (this.surNetplanLine.ControlDistanceResultType == SurveyControlDistanceResultType.Undefine || minResultType < this.surNetplanLine.ControlDistanceResultType)
        {
          this.surNetplanLine.ControlDistanceResultType = minResultType;
        }
      }

      // set NetplanLine type control distance
      SurveyNetplanMeasureType increaseType = (fromFieldPointFID == surveyControlDistance.ToFieldPointFID && toFieldPointFID == surveyControlDistance.FromFieldPointFID) ? SurveyNetplanMeasureType.SimpleReturnMeasure : SurveyNetplanMeasureType.SimpleMeasure;

      // A control distance running the opposite way to this line counts as a return measure, and
      // anything else as a simple one. The first one sets the type directly.
      if (this.surNetplanLine.TypeControlDistance == SurveyNetplanMeasureType.NoMeasure)
      {
        this.surNetplanLine.TypeControlDistance = increaseType;
        return;
      }

      // DoubleMeasure is final
      if (this.surNetplanLine.TypeControlDistance != SurveyNetplanMeasureType.DoubleMeasure && this.surNetplanLine.TypeControlDistance != increaseType)
      {
        // A second control distance in the other direction makes the line DoubleMeasure. One in
        // the same direction leaves the type unchanged.
        this.surNetplanLine.TypeControlDistance = SurveyNetplanMeasureType.DoubleMeasure;
      }
    }
    /// <summary>
    /// Holds long.MinValue if no target field point was given, which can happen only for control
    /// distance lines.
    /// </summary>
    public long TargetPointFID
    {
      get
      {
        return this.toFieldPointFID;
      }
    }

    /// <summary>
    /// Holds long.MinValue when there was no stand field point, so no measure can match it as a
    /// return measure.
    /// </summary>
    public long StandPointFID
    {
      get
      {
        return this.fromFieldPointFID;
      }
    }

    /// <summary>
    /// The getter reports int.MinValue when there is no line; the setter writes straight through.
    /// </summary>
    public int CoordSessionCount
    {
      get
      {
        if (this.surNetplanLine == null)
        {
          return int.MinValue;
        }
        return this.surNetplanLine.CoordSessionCount;
      }
      set
      {
        // The setter has no line check, unlike the getter.
        this.surNetplanLine.CoordSessionCount = value;
      }
    }

    public double ShiftLength
    {
      get
      {
        if (this.surNetplanLine == null)
        {
          return double.MinValue;
        }
        return this.surNetplanLine.ShiftLength;
      }
      set
      {
        this.surNetplanLine.ShiftLength = value;
      }
    }

    /// <summary>
    /// Exposes the features of the wrapped line.
    /// </summary>
    internal Feature[] Features
    {
      get { return this.surNetplanLine.Features; }
    }

    /// <summary>
    /// Reports a change if either the element itself or its wrapped line has changed.
    /// </summary>
    public override bool Changed
    {
      get
      {
        if (base.Changed || this.surNetplanLine.Changed)
        {
          return true;
        }
        return false;
      }
    }

    public override void Save()
    {
      base.Save();
      // The element is saved before its line, and the line is saved only when it exists.
      if (this.surNetplanLine != null)
      {
        this.surNetplanLine.Save();
      }
    }

    /// <summary>
    /// Factory method for new SurveyNetplanLineElement from measure
    /// </summary>
    /// <param name="connection">connection</param>
    /// <param name="surSession">SurveySession</param>
    /// <param name="surMeasure">SurveyMeasure</param>
    /// <param name="surStandFieldPoint">standpoint</param>
    /// <param name="surStandCalcPoint">calculated standpoint</param>
    /// <param name="surTargetFieldPoint">targetpoint</param>
    /// <param name="surTargetCalcPoint">calculated targetpoint</param>
    /// <returns>SurveyNetplanLineElement</returns>
    public static SurveyNetplanLineElement Create(TBConnection connection, SurveySession surSession, SurveyMeasure surMeasure, SurveyFieldPoint surStandFieldPoint, SurveyCalculationPoint surStandCalcPoint, SurveyFieldPoint surTargetFieldPoint, SurveyCalculationPoint surTargetCalcPoint)
    {
      // The constructor validates and builds everything, including the first AddMeasure, before
      // the element is marked new.
      SurveyNetplanLineElement rc = new SurveyNetplanLineElement(connection, surSession, surMeasure, surStandFieldPoint, surStandCalcPoint, surTargetFieldPoint, surTargetCalcPoint);
      // Marks the built element as new.
      rc.State = State.New;
      return rc;
    }

    /// <summary>
    /// Factory method for new SurveyNetplanLineElement from control distance
    /// </summary>
    /// <param name="connection">connection</param>
    /// <param name="surControlDistance">SurveyControlDistance</param>
    /// <param name="surStandFieldPoint">SurveyFieldPoint (null or valid)</param>
    /// <param name="surStandCalcPoint">SurveyCalculationPoint (null or valid)</param>
    /// <param name="surTargetFieldPoint">SurveyFieldPoint (null or valid)</param>
    /// <param name="surTargetCalcPoint">SurveyCalculationPoint (null or valid)</param>
    /// <returns>SurveyNetplanLineElement</returns>
    public static SurveyNetplanLineElement Create([NotNull]TBConnection connection, [NotNull]SurveyControlDistance surControlDistance,
      [CanBeNull]SurveyFieldPoint surStandFieldPoint, [CanBeNull]SurveyCalculationPoint surStandCalcPoint, [CanBeNull]SurveyFieldPoint surTargetFieldPoint, [CanBeNull]SurveyCalculationPoint surTargetCalcPoint)
    {
      // Follows the same sequence for a control distance: the constructor builds the geometry and
      // applies it, and then the element is marked new.
      SurveyNetplanLineElement rc = new SurveyNetplanLineElement(connection, surControlDistance, surStandFieldPoint, surStandCalcPoint, surTargetFieldPoint, surTargetCalcPoint);
      rc.State = State.New;
      return rc;
    }
  }
}
