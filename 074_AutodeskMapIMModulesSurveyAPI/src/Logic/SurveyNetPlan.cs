/*
 * Builds netplan line records for a calculation project from its sessions, measurements and active
 * control distances, and rebuilds accuracy ellipses and reliability rectangles from the project's
 * calculation points with set-based SQL. Build groups measurements by their endpoint main field
 * points into SurveyNetplanLineElement objects, removes the project's old lines through Delete,
 * then saves the new set. Each rebuild method runs its delete before inserting, so repeated runs
 * replace rows instead of adding to them. MeasuresOfFeatures goes the other way, from selected
 * netplan features back to the measurements linked to their lines.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using Exception = System.Exception;
    /// <summary>
    /// Raised when setting measurements active or inactive fails for a survey point type.
    /// </summary>
    public class SetActiveStatusMeasurementsException : SurveyException
    {
        /// <summary>
        /// The message arguments are the literal word "active" or "inactive" and the point type's
        /// enum name.
        /// </summary>
        public SetActiveStatusMeasurementsException(Exception innerException, bool active, SurveyPointType pointType) :
            base(Properties.Resources.FailedSettingMeasurementStatus, innerException, new string[] { active ? "active" : "inactive", pointType.ToString() })
        {
        }
    }
    /// <summary>
    /// Holds only static methods and SQL constants, so no state carries over between calls.
    /// </summary>
    public class SurveyNetPlan
    {
        #region sql

        /// <summary>
        /// The {0} placeholder is filled with the calculation project FID through string.Format.
        /// Each calculation point with an ema or emh value gets one ellipse row. The row copies the
        /// point geometry and the values, and a null em_bearing becomes orientation 0.
        /// </summary>
        private const string SqlInsAccuracyEllipsesForCalculationProject = @"INSERT INTO TB_SUR_ACCURACY_ELL
(geom, orientation, ema, emb, emh, em_bearing, fid_calc_point)
SELECT geom, COALESCE (em_bearing, 0), ema, emb, emh, em_bearing, fid
FROM TB_SUR_CALC_POINT
WHERE (ema IS NOT NULL OR emh IS NOT NULL) AND fid_project = {0}";

        /// <summary>
        /// Deletes only ellipses whose calculation point belongs to the given project, by joining
        /// on fid_calc_point.
        /// </summary>
        private const string SqlDelAccuracyEllipsesForCalculationProject = @"DELETE FROM TB_SUR_ACCURACY_ELL
WHERE fid IN (SELECT p.fid
FROM TB_SUR_ACCURACY_ELL p, TB_SUR_CALC_POINT cpt
WHERE p.fid_calc_point = cpt.fid AND cpt.fid_project = {0})";

        /// <summary>
        /// This works like the ellipse insert, but uses the na/nh reliability values. A null
        /// n_bearing gives orientation 0.
        /// </summary>
        private const string SqlInsReliabilityRectanglesForCalculationProject = @"INSERT INTO TB_SUR_RELIABILITY_RECT
(geom, orientation, na, nb, nh, n_bearing, fid_calc_point)
SELECT geom, COALESCE (n_bearing, 0), na, nb, nh, n_bearing, fid
FROM TB_SUR_CALC_POINT
WHERE (na IS NOT NULL OR nh IS NOT NULL) AND fid_project = {0}";

        /// <summary>
        /// Removes the project's reliability rectangles, found through their calculation point's
        /// fid_project.
        /// </summary>
        private const string SqlDelReliabilityRectanglesForCalculationProject = @"DELETE FROM TB_SUR_RELIABILITY_RECT
WHERE fid IN (SELECT p.fid
FROM TB_SUR_RELIABILITY_RECT p, TB_SUR_CALC_POINT cpt
WHERE p.fid_calc_point = cpt.fid AND cpt.fid_project = {0})";

        #endregion
        #region Public methods

        /// <summary>
        /// Erstellt die TB_SUR_NETPLAN_LINE-Objekte fuer die uebergebene Berechnungs-Projekt
        /// </summary>
        /// <param name="connection">Datenbank-Verbindung</param>
        /// <param name="calcProject">Das Berechnungs-Projekt</param>
        /// <param name="progressForm">ProgressForm-Dialog</param>
        public static void Build(SurveyCalculationProject calcProject,
            TBConnection connection, IStatusDisplay progressForm)
        {
            // Both checks run before the try block, so argument errors are never wrapped in
            // BuildNetplanLinesException.
            if (calcProject == null)
            {
                throw new ArgumentNullException("calcProject");
            }

            if (connection == null)
            {
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }

            // Any failure inside, including NoTargetFieldPointForMeasureException, goes through
            // the IsNoCritical test in the catch below.
            try
            {
                SurveyNetplanLineElements netplanLineElements = new SurveyNetplanLineElements(connection);
                SurveyCalculationPoints calcPoints = calcProject.CalculationPoints;

                if (progressForm != null)
                {
                    // There is one step per session and one after the control distances. The last
                    // (sessions + 1) * 2 steps go to Save. For example, 4 sessions give a maximum
                    // of 15: 5 steps here and 10 handed to Save.
                    progressForm.Maximum = (calcProject.Sessions.Count + 1) * 3;
                }

                // countSessionGPS is a running count of GPS sessions seen so far, including the
                // current one. isSessionGPS is reset for every session.
                int countSessionGPS = 0;
                bool isSessionGPS = false;
                foreach (SurveySession session in calcProject.Sessions)
                {
                    if (session.Type == SurveySessionType.GPS)
                    {
                        isSessionGPS = true;
                        countSessionGPS++;
                    }
                    else
                    {
                        isSessionGPS = false;
                    }
                    //FieldPoint
                    SurveyFieldPoint fromFieldPoint = session.FieldPoint;
                    SurveyCalculationPoint fromCalcPoint = null;
                    // long.MinValue serves as the "no FID" value here and throughout the class.
                    long fromFID = long.MinValue;
                    // Sessions with a field point are keyed by that point's main point. Those
                    // without one use the negated session FID, so session 17 gives a from-key of
                    // -17 and its lines are grouped per session.
                    if (fromFieldPoint != null)
                    {
                        //get main fieldpoint
                        if (!fromFieldPoint.IsMainPoint)
                        {
                            // Sub-points are replaced by their main point, so measurements to
                            // different sub-points of one point fall on the same line.
                            fromFieldPoint = fromFieldPoint.MainPoint;
                        }
                        //calcpoint zu fieldpoint auffinden
                        fromFID = fromFieldPoint.FID;
                        // This may be null if no calculation point exists for the field point; the
                        // element is still created with it.
                        fromCalcPoint = calcPoints.GetChildPoint(fromFID);
                    }
                    else
                    {
                        //GPS
                        fromFID = session.FID * -1;
                    }
                    //measurements
                    foreach (SurveyMeasure measure in session.Measures)
                    {
                        SurveyFieldPoint toFieldPoint = measure.FieldPoint;
                        SurveyCalculationPoint toCalcPoint = null;
                        long toFID = long.MinValue;
                        // Every measurement must have a target field point. A missing one aborts
                        // the whole build through the exception below.
                        if (toFieldPoint != null)
                        {
                            //get main fieldpoint
                            if (!toFieldPoint.IsMainPoint)
                            {
                                toFieldPoint = toFieldPoint.MainPoint;
                            }
                            //calcpoint zu fieldpoint auffinden
                            toFID = toFieldPoint.FID;
                            toCalcPoint = calcPoints.GetChildPoint(toFID);
                        }
                        else
                        {
                            throw new NoTargetFieldPointForMeasureException(measure);
                        }

                        // The key is built as (to, from). Measurements from one station to one
                        // target therefore share a single line element.
                        DoubleFidKey key = new DoubleFidKey(toFID, fromFID);
                        // An existing line only gains the measurement. Only the first measurement
                        // of a pair creates the element.
                        if (netplanLineElements.Contains(key))
                        {
                            SurveyNetplanLineElement current = netplanLineElements[key];
                            current.AddMeasure(measure);
                        }
                        else
                        {
                            SurveyNetplanLineElement element = SurveyNetplanLineElement.Create(connection, session,
                                measure, fromFieldPoint, fromCalcPoint, toFieldPoint, toCalcPoint);
                            netplanLineElements.Add(key, element);
                            // The GPS session count is stored only when a GPS session creates a
                            // new line. For example, a line first made in the third GPS session
                            // gets 3; later measurements added to it leave the value unchanged.
                            if (isSessionGPS)
                            {
                                element.CoordSessionCount = countSessionGPS;
                            }
                        }
                    }

                    // One progress step per session, matching the session part of Maximum.
                    if (progressForm != null)
                    {
                        progressForm.PerformStep();
                    }
                }

                //controldistances
                foreach (SurveyControlDistance controlDistance in calcProject.ControlDistances)
                {
                    // Inactive control distances produce no line and do not join existing ones.
                    if (controlDistance.Active)
                    {
                        // Each missing endpoint FID is replaced by the control distance's own FID.
                        // Unlike measurements, the key here is built in (from, to) order.
                        DoubleFidKey key = new DoubleFidKey(controlDistance.FromFieldPointFID != long.MinValue ?
                            controlDistance.FromFieldPointFID : controlDistance.FID,
                            controlDistance.ToFieldPointFID != long.MinValue ? controlDistance.ToFieldPointFID : controlDistance.FID);

                        if (netplanLineElements.Contains(key))
                        {
                            SurveyNetplanLineElement current = netplanLineElements[key];
                            current.AddControlDistance(controlDistance);
                        }
                        else
                        {
                            SurveyFieldPoint fieldpointfrom = null;
                            SurveyCalculationPoint calcpointfrom = null;
                            // The endpoint field point is looked up in the project's field points
                            // and promoted to its main point, as for measurements. A missing
                            // endpoint or failed lookup leaves both the field point and the
                            // calculation point null.
                            if (controlDistance.FromFieldPointFID != long.MinValue)
                            {
                                fieldpointfrom = calcProject.FieldPoints[controlDistance.FromFieldPointFID];
                                if (fieldpointfrom != null)
                                {
                                    if (!fieldpointfrom.IsMainPoint)
                                    {
                                        fieldpointfrom = fieldpointfrom.MainPoint;
                                    }
                                    //calcpoint zu fieldpoint auffinden
                                    calcpointfrom = calcPoints.GetChildPoint(fieldpointfrom.FID);
                                }
                            }

                            SurveyFieldPoint fieldpointto = null;
                            SurveyCalculationPoint calcpointto = null;
                            if (controlDistance.ToFieldPointFID != long.MinValue)
                            {
                                fieldpointto = calcProject.FieldPoints[controlDistance.ToFieldPointFID];
                                if (fieldpointto != null)
                                {
                                    if (!fieldpointto.IsMainPoint)
                                    {
                                        fieldpointto = fieldpointto.MainPoint;
                                    }
                                    //calcpoint zu fieldpoint auffinden
                                    calcpointto = calcPoints.GetChildPoint(fieldpointto.FID);
                                }
                            }

                            SurveyNetplanLineElement element = SurveyNetplanLineElement.Create(connection,
                                controlDistance, fieldpointfrom, calcpointfrom, fieldpointto, calcpointto);
                            netplanLineElements.Add(key, element);
                        }
                    }
                }

                if (progressForm != null)
                {
                    progressForm.PerformStep();
                }

                //bisherige Eintraege entfernen
                Delete(calcProject.FID, connection);
                // Old lines are deleted only after all new elements are built in memory, so an
                // exception during grouping leaves the stored lines untouched.
                netplanLineElements.Save(progressForm, (calcProject.Sessions.Count + 1) * 2);
            }
            catch (Exception ex)
            {
                // Exceptions that IsNoCritical does not accept are rethrown as they are. Others
                // are wrapped with the project FID.
                if (!ex.IsNoCritical())
                {
                    throw;
                }
                throw new BuildNetplanLinesException(ex, calcProject.FID);
            }
        }

        /// <summary>
        /// Loescht alle TB_SUR_NETPLAN_LINE-Objekt, die zu uebergebene Berechnungs-Projekt gehoeren.
        /// </summary>
        /// <param name="calcProjectFID">Die FID des Berechnungs-Projekts</param>
        /// <param name="connection">Datenbank-Verbindung</param>
        public static void Delete(long calcProjectFID, TBConnection connection)
        {
            // A project FID of long.MinValue means no FID, and it is reported as an
            // ArgumentNullException.
            if (calcProjectFID == long.MinValue)
            {
                throw new ArgumentNullException("calcProjectFID", "CalculationProject FID is not acceptable.");
            }
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }

            // The order matters. Measurement and control distance links to netplan lines are
            // cleared before the lines are deleted, so no row keeps a reference to a removed line.
            try
            {
                //TBL_SUR_MEASURE FID_NETPLAN_LINE auf null setzen
                string sql = @"UPDATE TB_SUR_MEASURE SET FID_NETPLAN_LINE=NULL WHERE FID IN
(SELECT m.FID FROM TB_SUR_MEASURE m, TB_SUR_SESSION s WHERE S.FID=m.FID_SESSION AND s.FID_PROJECT={0})";
                // Measurements are found through their session's project, because the measure
                // table is filtered here only by session.
                sql = string.Format(sql, calcProjectFID);
                using (Data.Provider.Command cmd = new Data.Provider.Command(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }

                //TBL_SUR_CONTROL_DISTANCE FID_NETPLAN_LINE auf null setzen
                sql = "UPDATE TB_SUR_CONTROL_DISTANCE SET FID_NETPLAN_LINE=NULL WHERE FID_PROJECT={0}";
                // Control distances carry the project FID directly, so no join is needed.
                sql = string.Format(sql, calcProjectFID);
                using (Data.Provider.Command cmd = new Data.Provider.Command(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }

                //TBL_SUR_NETPLAN_LINE loeschen
                sql = "DELETE from TB_SUR_NETPLAN_LINE WHERE FID_CALCPROJECT={0}";
                // Finally, the project's netplan lines themselves are removed.
                sql = string.Format(sql, calcProjectFID);
                using (Data.Provider.Command cmd = new Data.Provider.Command(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // This uses the same wrapping rule as Build, but with DeleteNetplanLinesException.
                if (!ex.IsNoCritical())
                {
                    throw;
                }
                throw new DeleteNetplanLinesException(ex, calcProjectFID);
            }
        }
        /// <summary>
        /// build AccuracyEllipses for a calcProject
        /// </summary>
        /// <param name="calcProjectFID"></param>
        /// <param name="connection"></param>
        public static void BuildAccuracyEllipses(long calcProjectFID, TBConnection connection)
        {
            // This check, and the delete that follows, sit outside the try. A failed delete
            // therefore surfaces as DeleteAccuracyEllipsesException, not as a build exception.
            if (calcProjectFID == long.MinValue)
            {
                throw new ArgumentNullException("calcProjectFID");
            }
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }

            // delete first
            DeleteAccuracyEllipses(calcProjectFID, connection);

            // The insert runs after the project's old ellipses are removed, so a rebuild never
            // leaves duplicate ellipses for a calculation point.
            try
            {

                string sql = SqlInsAccuracyEllipsesForCalculationProject;
                sql = string.Format(sql, calcProjectFID);
                using (Data.Provider.Command cmd = new Data.Provider.Command(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsNoCritical())
                {
                    throw;
                }
                throw new BuildAccuracyEllipsesException(ex, calcProjectFID);
            }
        }

        /// <summary>
        /// Removes all accuracy ellipses of the project with one set-based DELETE.
        /// BuildAccuracyEllipses calls it before inserting.
        /// </summary>
        public static void DeleteAccuracyEllipses(long calcProjectFID, TBConnection connection)
        {
            if (calcProjectFID == long.MinValue)
            {
                throw new ArgumentNullException("calcProjectFID");
            }
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }

            try
            {
                string sql = SqlDelAccuracyEllipsesForCalculationProject;
                sql = string.Format(sql, calcProjectFID);
                using (Data.Provider.Command cmd = new Data.Provider.Command(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsNoCritical())
                {
                    throw;
                }
                throw new DeleteAccuracyEllipsesException(ex, calcProjectFID);
            }
        }

        /// <summary>
        /// build reliability rectangles for a calculationproject
        /// </summary>
        /// <param name="calcProjectFID"></param>
        /// <param name="connection"></param>
        public static void BuildReliabilityRectangles(long calcProjectFID, TBConnection connection)
        {
            // Follows the same delete-then-insert order as BuildAccuracyEllipses, applied to
            // reliability rectangles.
            if (calcProjectFID == long.MinValue)
            {
                throw new ArgumentNullException("calcProjectFID");
            }
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }

            // delete first
            DeleteReliabilityRectangles(calcProjectFID, connection);

            try
            {
                string sql = SqlInsReliabilityRectanglesForCalculationProject;
                sql = string.Format(sql, calcProjectFID);
                using (Data.Provider.Command cmd = new Data.Provider.Command(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsNoCritical())
                {
                    throw;
                }
                throw new BuildReliabilityRectanglesException(ex, calcProjectFID);
            }
        }

        /// <summary>
        /// Removes the project's reliability rectangles. BuildReliabilityRectangles calls it before
        /// inserting.
        /// </summary>
        public static void DeleteReliabilityRectangles(long calcProjectFID, TBConnection connection)
        {
            if (calcProjectFID == long.MinValue)
            {
                throw new ArgumentNullException("calcProjectFID");
            }
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }

            try
            {
                string sql = SqlDelReliabilityRectanglesForCalculationProject;
                sql = string.Format(sql, calcProjectFID);
                using (Data.Provider.Command cmd = new Data.Provider.Command(sql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsNoCritical())
                {
                    throw;
                }
                throw new DeleteReliabilityRectanglesException(ex, calcProjectFID);
            }
        }

        /// <summary>
        /// Returns true only for an exact, case-sensitive match on one of the three netplan class
        /// names.
        /// </summary>
        public static bool IsMeasureInfoFClass(String FeatureClassName)
        {
            if ("TB_SUR_NETPLAN_LINE".Equals(FeatureClassName) || "TB_SUR_NETPLAN_LINE_L".Equals(FeatureClassName) || "TB_SUR_NETPLAN_POINT".Equals(FeatureClassName))
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// 根据whereClause条件，获得measures
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="whereClause"></param>
        /// <param name="infoFClassName"></param>
        /// <returns></returns>
        public static SurveyMeasures MeasuresOfFeatures(TBConnection connection, string whereClause, string infoFClassName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }
            // Null is returned rather than an empty collection for a missing filter, a missing
            // class name, an unsupported class, or when no lines are found.
            if (whereClause == null || whereClause == string.Empty)
            {
                return null;
            }
            if (infoFClassName == null || infoFClassName == string.Empty)
            {
                return null;
            }
            if (!IsMeasureInfoFClass(infoFClassName))
            {
                return null;
            }

            // Maps line FID to line, so features that share a parent line yield that line only
            // once.
            Hashtable htNetplanLine = new Hashtable();
            FeatureClass fc = null;
            FeatureList fl = null;
            // Line-part features resolve to ParentLine and point features to LineParent. Line
            // features are used directly.
            switch (infoFClassName)
            {
                case "TB_SUR_NETPLAN_LINE_L":
                    fc = connection.FeatureClasses["TB_SUR_NETPLAN_LINE_L"];
                    fl = fc.GetFeatures(whereClause);
                    foreach (Feature feature in fl)
                    {
                        SurveyNetplanLineL netplanLineL = new SurveyNetplanLineL(connection, feature);
                        SurveyNetplanLine netplanLine = netplanLineL.ParentLine;
                        if (!htNetplanLine.Contains(netplanLine.FID))
                        {
                            htNetplanLine.Add(netplanLine.FID, netplanLine);
                        }
                    }
                    break;
                case "TB_SUR_NETPLAN_POINT":
                    fc = connection.FeatureClasses["TB_SUR_NETPLAN_POINT"];
                    fl = fc.GetFeatures(whereClause);
                    foreach (Feature feature in fl)
                    {
                        SurveyNetplanPoint netplanPoint = new SurveyNetplanPoint(connection, feature);
                        SurveyNetplanLine netplanLine = netplanPoint.LineParent;
                        if (!htNetplanLine.Contains(netplanLine.FID))
                        {
                            htNetplanLine.Add(netplanLine.FID, netplanLine);
                        }
                    }
                    break;
                case "TB_SUR_NETPLAN_LINE":
                    fc = connection.FeatureClasses["TB_SUR_NETPLAN_LINE"];
                    fl = fc.GetFeatures(whereClause);
                    foreach (Feature feature in fl)
                    {
                        SurveyNetplanLine netplanLine = new SurveyNetplanLine(connection, feature);
                        if (!htNetplanLine.Contains(netplanLine.FID))
                        {
                            htNetplanLine.Add(netplanLine.FID, netplanLine);
                        }
                    }
                    break;
            }

            if (htNetplanLine.Count > 0)
            {
                string tempWhereClause_Measure = "FID_NETPLAN_LINE in (";
                foreach (long FID_NETPLAN_LINE in htNetplanLine.Keys)
                {
                    tempWhereClause_Measure += FID_NETPLAN_LINE.ToString() + ",";
                }
                tempWhereClause_Measure = tempWhereClause_Measure.Substring(0, tempWhereClause_Measure.Length - 1) + ")";

                // Starts as an empty collection created with SurveyMeasuresTypeList.None; the
                // matching measurements are added one by one.
                SurveyMeasures measures = new SurveyMeasures(connection, SurveyMeasuresTypeList.None);
                Hashtable htSession = new Hashtable();

                // The project of the first accepted measurement's session becomes the reference
                // project.
                long projectIDTemp = long.MinValue;
                fc = connection.FeatureClasses["TB_SUR_MEASURE"];
                fl = fc.GetFeatures(tempWhereClause_Measure, "FID");
                foreach (Feature feature in fl)
                {
                    SurveyMeasure currmeasure = new SurveyMeasure(connection, feature);
                    // The project check runs only when a session is met for the first time. A
                    // rejected session is never recorded, so all its later measurements are
                    // rejected too.
                    if (!htSession.ContainsKey(currmeasure.SessionFID))
                    {
                        // Measurements whose session belongs to another project are skipped. For
                        // example, if sessions of projects 1 and 2 both link to the lines and
                        // project 1 comes first, only project 1's measurements are returned.
                        if (projectIDTemp != long.MinValue && projectIDTemp != currmeasure.Session.ProjectFID)
                        {
                            continue;
                        }
                        projectIDTemp = currmeasure.Session.ProjectFID;
                        htSession.Add(currmeasure.SessionFID, currmeasure.Session);
                    }
                    measures.Add(currmeasure);
                }
                return measures;
            }
            // This is reached only when the selected features resolved to no netplan line.
            return null;
        }
        #endregion
    }
}
