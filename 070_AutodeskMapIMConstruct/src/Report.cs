using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Math;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Construct {

    /// <summary>
    /// This class stores Values for Reporting
    /// </summary>
    internal class Report {
        /// <summary>
        /// Calculation Types online Report
        /// </summary>
        public enum CalculationType {
            /// <summary>
            /// These numbers are written to CALC_TYPE and identify the calculation kind of each
            /// stored row, so existing values must not be renumbered.
            /// </summary>
            Intersection = 1,
            Projection = 2,
            PolarConstruction = 3,
            OrthogonalConstruction = 4,
            ArcIntersection = 5,
            SnapTrim = 6,
            Center = 7,
            FreeStandpoint = 8,
            RightAngleCourse = 9
        };
        /// <summary>
        /// Construct Algorithm String for Reporting 
        /// </summary>
        public const string CONSTRUCT_NAME_REPORT = "TB_REPORT_CONSTRUC";

        /// <summary>
        /// header value of the first row of a calculation
        /// </summary>
        private const long CalcHeader = 1;

        /// <summary>
        /// header value of a continuation row of a calculation
        /// </summary>
        private const long ContinuedRow = 0;

        #region Insert Methods


        /// <summary>
        ///     Inserts a new report object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">calculation description</param>
        /// <param name="lCreationCode">feature definition of the created points</param>
        /// <param name="dOrientation">Orientation</param>
        /// <param name="sFeatureClassName">name of the original feature</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of original feature</param>
        /// <param name="featureClassNameP1">name of the source feature 1</param>
        /// <param name="fIdOfP1">fid of the source feature 1</param>
        /// <param name="p1">coordinates of source feature 1</param>
        /// <param name="featureClassNameP2">name of the source feature 2</param>
        /// <param name="fIdOfP2">fid of the source feature 2</param>
        /// <param name="p2">coordinates of source feature 2</param>
        /// <param name="radius1">radius1 of the first arc</param>
        /// <param name="radius2">radius2 of the second arc</param>
        /// <param name="radiusOfTangent">tangent in meter</param>
        /// <param name="senseOfRotation">sense of rotation of angles</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance of calculating points</param>
        /// <returns>returns the new inserted db set or -1 if insert wasn't done</returns>
        public static long InsertTBReportArcIntersection(Document doc, string csCalcDescription, long lCreationCode, double dOrientation,
                                                         string sFeatureClassName, long lFeatureID, Point3D p0,
                                                         string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                         string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                         double radius1, double radius2, double radiusOfTangent,
                                                         string senseOfRotation, string unit, double tolerance) {
            // The insert and the update run as separate statements, so if the update throws, a row
            // with only its ID remains.
            long ID = -1;
            #region  generate ID +  Insert 

            // The ID is computed from the current maximum just before the insert.
            ID = Report.DefineAnID(doc);
            string command = string.Format("insert into {0} (ID) values ({1})", CONSTRUCT_NAME_REPORT, ID.ToString());
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                // A failed insert returns -1 without running the update.
                if (val != 1) {
                    return -1;
                }
            }

            #endregion
            // The ID is returned only after the row's values have been filled in.
            if (UpdateTBReportArcIntersection(doc, ID, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                              lFeatureID, p0,
                                              featureClassNameP1, fIdOfP1, p1, featureClassNameP2, fIdOfP2, p2,
                                              radius1, radius2, radiusOfTangent,
                                              senseOfRotation, unit, tolerance)) {
                return ID;
            } else return -1;
        }

        /// <summary>
        ///     Updates a report object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="lID">unique id for calculation</param>
        /// <param name="csCalcDescription">calculation description</param>
        /// <param name="lCreationCode">feature definition of the created points</param>
        /// <param name="dOrientation">Orientation</param>
        /// <param name="sFeatureClassName">name of the original feature</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of original feature</param>
        /// <param name="featureClassNameP1">name of the source feature 1</param>
        /// <param name="fIdOfP1">fid of the source feature 1</param>
        /// <param name="p1">coordinates of source feature 1</param>
        /// <param name="featureClassNameP2">name of the source feature 2</param>
        /// <param name="fIdOfP2">fid of the source feature 2</param>
        /// <param name="p2">coordinates of source feature 2</param>
        /// <param name="radius1">radius1 of the first arc</param>
        /// <param name="radius2">radius2 of the second arc</param>
        /// <param name="radiusOfTangent">tangent in meter</param>
        /// <param name="senseOfRotation">sense of rotation of angles</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance of calculating points</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportArcIntersection(Document doc, long lID, string csCalcDescription,
                                                         long lCreationCode, double dOrientation, string sFeatureClassName, long lFeatureID, Point3D p0,
                                                         string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                         string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                         double radius1, double radius2, double radiusOfTangent,
                                                         string senseOfRotation, string unit, double tolerance) {
            FeatureClass fc = doc.Connection.FeatureClasses[CONSTRUCT_NAME_REPORT];
            long csType = (long)CalculationType.ArcIntersection;
            long headerType = CalcHeader;
            long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
            string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

            #region fill values
            string commandString = @"update TB_REPORT_CONSTRUC set ";
            // The calculation type is written as a quoted number, and the enum value 5 identifies
            // arc intersections.
            commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
            commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
            // ToString uses the current culture, and the comma is replaced so a German-style
            // "12,5" reaches SQL as 12.5. This only works while the culture uses no group
            // separator.
            commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
            commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
            commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
            // ORIENTATION is written without a finite check here, so a NaN orientation produces
            // its culture text in the SQL.
            commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";

            commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
            // A feature ID of -1 stands for "no stored feature" and is written as an empty string
            // in P0..P4, which are text columns.
            if (lFeatureID != -1)
                commandString += "P0='" + lFeatureID.ToString() + "', ";
            else
                commandString += "P0='', ";
            // NaN and infinity have no SQL numeric literal, so such coordinates are stored as
            // null.
            if (!Double.IsInfinity(p0.X) && !Double.IsNaN(p0.X))
                commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X0=null, ";
            if (!Double.IsInfinity(p0.Y) && !Double.IsNaN(p0.Y))
                commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y0=null, ";
            if (!Double.IsInfinity(p0.Z) && !Double.IsNaN(p0.Z))
                commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z0=null, ";

            commandString += "F_CLASS_NAME_P1='" + EscapeSql(featureClassNameP1) + "', ";
            if (fIdOfP1 != -1)
                commandString += "P1='" + fIdOfP1.ToString().Replace(",", ".") + "', ";
            else
                commandString += "P1='', ";
            if (!Double.IsInfinity(p1.X) && !Double.IsNaN(p1.X))
                commandString += "X1=" + p1.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X1=null, ";
            if (!Double.IsInfinity(p1.Y) && !Double.IsNaN(p1.Y))
                commandString += "Y1=" + p1.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y1=null, ";
            if (!Double.IsInfinity(p1.Z) && !Double.IsNaN(p1.Z))
                commandString += "Z1=" + p1.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z1=null, ";

            commandString += "F_CLASS_NAME_P2='" + EscapeSql(featureClassNameP2) + "', ";
            if (fIdOfP2 != -1)
                commandString += "P2='" + fIdOfP2.ToString().Replace(",", ".") + "', ";
            else
                commandString += "P2='', ";
            if (!Double.IsInfinity(p2.X) && !Double.IsNaN(p2.X))
                commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X2=null, ";
            if (!Double.IsInfinity(p2.Y) && !Double.IsNaN(p2.Y))
                commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y2=null, ";
            if (!Double.IsInfinity(p2.Z) && !Double.IsNaN(p2.Z))
                commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z2=null, ";

            // For arc intersection the tangent value is stored in A5 and the two radii in R1 and
            // R2.
            if (!Double.IsNaN(radiusOfTangent) && !Double.IsInfinity(radiusOfTangent))
                commandString += "A5=" + radiusOfTangent.ToString().Replace(",", ".") + ", ";
            else
                commandString += "A5=null, ";
            if (!Double.IsNaN(radius1) && !Double.IsInfinity(radius1))
                commandString += "R1=" + radius1.ToString().Replace(",", ".") + ", ";
            else
                commandString += "R1=null, ";
            if (!Double.IsNaN(radius2) && !Double.IsInfinity(radius2))
                commandString += "R2=" + radius2.ToString().Replace(",", ".") + ", ";
            else
                commandString += "R2=null, ";
            // VALUE_9 and VALUE_10 hold the sense of rotation and the angle unit, so a reader can
            // interpret the angles stored in the row.
            commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
            commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
            if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
            else commandString += "TOLERANCE=null, ";

            commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
            // The timestamp literal is produced by the connection's SQL builder so its format
            // matches the database.
            commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
            commandString += "where ID=" + lID.ToString().Replace(",", ".");
            #endregion
            using (Command updateCommand = new Command(commandString, doc.Connection)) {
                object irow = updateCommand.ExecuteNonQuery();
                if (irow == null)
                {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                // Exactly one row must match the ID. Any other count is treated as a query error.
                if (val != 1) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                return true;
            }
        }
        /// <summary>
        /// Inserts a new report calculation of the center of gravity
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">Description of the calculation</param>
        /// <param name="lCreationCode">Code of the calculated point</param>
        /// <param name="dOrientation">Gui orientation</param>
        /// <param name="sFeatureClassName">name of the original class</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of original feature</param>
        /// <param name="listOfPoints">list of points</param>
        /// <param name="listOfFIDs">fids of the  points</param>
        /// <param name="listOfFeatureClassNames">fields of the point featureclasses</param>
        /// <param name="senseOfRotation">sense of rotation of angles</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value</param>
        /// <returns>row id of the new data set or -1</returns>
        public static long InsertTBReportCenter(Document doc, string csCalcDescription, long lCreationCode, double dOrientation,
                                                 string sFeatureClassName, long lFeatureID, Point3D p0, ArrayList listOfPoints,
                                                 ArrayList listOfFIDs, ArrayList listOfFeatureClassNames,
                                                 string senseOfRotation, string unit, double tolerance) {
            long ID = -1;
            #region  generate ID +  Insert 

            int rest;
            // Each report row holds up to four points (P1..P4), so the row count is the point
            // count divided by four, rounded up. For example, 9 points give 2 with a remainder of
            // 1, so 3 rows.
            int rowCount = System.Math.DivRem(listOfPoints.Count, 4, out rest);
            if (rest > 0)
                rowCount += 1;
            // The first row carries the header, and its ID is the one returned.
            // UpdateTBReportCenter addresses the continuation rows as ID+1, ID+2 and so on, so
            // these rows must be inserted back to back.
            ID = Report.InsertNewDataset(doc);
            // The loop starts at 1 because the header row was already inserted above. Only the
            // first ID is kept, and the later IDs are taken to follow it.
            for (int i = 1; i < rowCount; i++) {
                long id = Report.InsertNewDataset(doc);
            }
            #endregion

            // If the header insert returned -1, no update is attempted. Continuation rows inserted
            // by the loop above stay empty in that case.
            if (ID != -1 && UpdateTBReportCenter(doc, ID, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                              lFeatureID, p0, listOfPoints, listOfFIDs, listOfFeatureClassNames,
                                              senseOfRotation, unit, tolerance)) {
                return ID;
            } else return -1;
        }

        /// <summary>
        /// Updates a report calculation of the center of gravity
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="lID">unique id of update</param>
        /// <param name="csCalcDescription">Description of the calculation</param>
        /// <param name="lCreationCode">Code of the calculated point</param>
        /// <param name="dOrientation">Gui orientation</param>
        /// <param name="sFeatureClassName">name of the original class</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of original feature</param>
        /// <param name="listOfPoints">list of points</param>
        /// <param name="listOfFIDs">fids of the  points</param>
        /// <param name="listOfFeatureClassNames">fields of the point featureclasses</param>
        /// <param name="senseOfRotation">sense of rotation of angles</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportCenter(Document doc, long lID, string csCalcDescription,
                                                  long lCreationCode, double dOrientation, string sFeatureClassName, long lFeatureID, Point3D p0,
                                                  ArrayList listOfPoints, ArrayList listOfFIDs,
                                                  ArrayList listOfFeatureClassNames, string senseOfRotation, string unit, double tolerance) {
            long csType = (long)CalculationType.Center;
            string commandString = "";
            // One UPDATE is issued per block of four points. The block starting at index i fills
            // P1..P4 from points i..i+3.
            for (int i = 0; i < listOfPoints.Count; i = i + 4) {
                long headerType;
                // Only the first row of a calculation is marked as the header (1). Later rows are
                // marked 0 so a report can group them under that header.
                if (i == 0) headerType = CalcHeader;
                else headerType = ContinuedRow;
                long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
                string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

                #region fill values
                commandString = @"update TB_REPORT_CONSTRUC set ";
                commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
                commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
                commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
                commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
                commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
                commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";

                commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
                commandString += "P0='" + lFeatureID.ToString() + "', ";
                if (!Double.IsInfinity(p0.X) && !Double.IsNaN(p0.X))
                    commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
                else commandString += "X0=null, ";
                if (!Double.IsInfinity(p0.Y) && !Double.IsNaN(p0.Y))
                    commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
                else commandString += "Y0=null, ";
                if (!Double.IsInfinity(p0.Z) && !Double.IsNaN(p0.Z))
                    commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
                else commandString += "Z0=null, ";

                // This check is always true for i inside the loop. It is kept to match the shape
                // of the i+1..i+3 checks, which skip the slots past the last point.
                if (i < listOfPoints.Count) {
                    commandString += "F_CLASS_NAME_P1='" + EscapeSql(listOfFeatureClassNames[i]) + "', ";
                    // listOfFIDs entries are boxed values, so Convert.ToInt64 accepts int or long
                    // boxes. An ID of -1 means the point has no stored feature and is written as
                    // an empty string.
                    long fID = System.Convert.ToInt64(listOfFIDs[i]);
                    if (System.Convert.ToInt64(listOfFIDs[i]) != -1)
                        commandString += "P1='" + listOfFIDs[i].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P1='', ";
                    // listOfPoints must hold Point3D items at the same indexes as listOfFIDs and
                    // listOfFeatureClassNames, otherwise the cast or the index throws.
                    Autodesk.Map.IM.Math.Point3D p1 =  (Autodesk.Map.IM.Math.Point3D)listOfPoints[i];
                    if (!Double.IsInfinity(p1.X) && !Double.IsNaN(p1.X))
                        commandString += "X1=" + p1.X.ToString().Replace(",", ".") + ", ";
                    else commandString += "X1=null, ";
                    if (!Double.IsInfinity(p1.Y) && !Double.IsNaN(p1.Y))
                        commandString += "Y1=" + p1.Y.ToString().Replace(",", ".") + ", ";
                    else commandString += "Y1=null, ";
                    if (!Double.IsInfinity(p1.Z) && !Double.IsNaN(p1.Z))
                        commandString += "Z1=" + p1.Z.ToString().Replace(",", ".") + ", ";
                    else commandString += "Z1=null, ";
                }
                if (i + 1 < listOfPoints.Count) {
                    commandString += "F_CLASS_NAME_P2='" + EscapeSql(listOfFeatureClassNames[i + 1]) + "', ";
                    if (System.Convert.ToInt64(listOfFIDs[i + 1]) != -1)
                        commandString += "P2='" + listOfFIDs[i + 1].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P2='', ";
                    Autodesk.Map.IM.Math.Point3D p2 =  (Autodesk.Map.IM.Math.Point3D)listOfPoints[i + 1];
                    if (!Double.IsInfinity(p2.X) && !Double.IsNaN(p2.X))
                        commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
                    else commandString += "X2=null, ";
                    if (!Double.IsInfinity(p2.Y) && !Double.IsNaN(p2.Y))
                        commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
                    else commandString += "Y2=null, ";
                    if (!Double.IsInfinity(p2.Z) && !Double.IsNaN(p2.Z))
                        commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
                    else commandString += "Z2=null, ";
                }
                if (i + 2 < listOfPoints.Count) {
                    commandString += "F_CLASS_NAME_P3='" + EscapeSql(listOfFeatureClassNames[i + 2]) + "', ";
                    if (System.Convert.ToInt64(listOfFIDs[i + 2]) != -1)
                        commandString += "P3='" + listOfFIDs[i + 2].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P3='', ";
                    Autodesk.Map.IM.Math.Point3D p3 =  (Autodesk.Map.IM.Math.Point3D)listOfPoints[i + 2];
                    if (!Double.IsInfinity(p3.X) && !Double.IsNaN(p3.X))
                        commandString += "X3=" + p3.X.ToString().Replace(",", ".") + ", ";
                    else commandString += "X3=null, ";
                    if (!Double.IsInfinity(p3.Y) && !Double.IsNaN(p3.Y))
                        commandString += "Y3=" + p3.Y.ToString().Replace(",", ".") + ", ";
                    else commandString += "Y3=null, ";
                    if (!Double.IsInfinity(p3.Z) && !Double.IsNaN(p3.Z))
                        commandString += "Z3=" + p3.Z.ToString().Replace(",", ".") + ", ";
                    else commandString += "Z3=null, ";
                }
                if (i + 3 < listOfPoints.Count) {
                    commandString += "F_CLASS_NAME_P4='" + EscapeSql(listOfFeatureClassNames[i + 3]) + "', ";
                    if (System.Convert.ToInt64(listOfFIDs[i + 3]) != -1)
                        commandString += "P4='" + listOfFIDs[i + 3].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P4='', ";
                    Autodesk.Map.IM.Math.Point3D p4 =  (Autodesk.Map.IM.Math.Point3D)listOfPoints[i + 3];
                    if (!Double.IsInfinity(p4.X) && !Double.IsNaN(p4.X))
                        commandString += "X4=" + p4.X.ToString().Replace(",", ".") + ", ";
                    else commandString += "X4=null, ";
                    if (!Double.IsInfinity(p4.Y) && !Double.IsNaN(p4.Y))
                        commandString += "Y4=" + p4.Y.ToString().Replace(",", ".") + ", ";
                    else commandString += "Y4=null, ";
                    if (!Double.IsInfinity(p4.Z) && !Double.IsNaN(p4.Z))
                        commandString += "Z4=" + p4.Z.ToString().Replace(",", ".") + ", ";
                    else commandString += "Z4=null, ";
                }

                commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
                commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
                if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                    commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
                else commandString += "TOLERANCE=null, ";

                commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
                commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
                // Continuation rows are found by arithmetic on the header ID. For example, with
                // lID 40 and i 8, the row updated is 42, so the rows must have been created with
                // consecutive IDs.
                commandString += "where ID=" + (lID + i / 4).ToString().Replace(",", ".");
                #endregion
                using (Command updateCommand = new Command(commandString, doc.Connection)) {
                    object irow = updateCommand.ExecuteNonQuery();
                    if (irow == null)
                    {
                        throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                    }
                    Int32 val = Convert.ToInt32(irow);
                    // A single-row UPDATE that touches 0 rows means the expected row ID does not
                    // exist. That case is thrown rather than returned as false, so the method
                    // never returns false.
                    if (val != 1) {
                        throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Inserts a new report calculation of the free standpoint
        /// </summary>
        /// <param name="form">GIS-Form</param>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">Description of the calculation</param>
        /// <param name="lCreationCode">Code of the calculated point</param>
        /// <param name="dOrientation">Gui orientation</param>
        /// <param name="sFeatureClassName">name of the original class</param>
        /// <param name="lFeatureID">id of thbe original feature</param>
        /// <param name="p0">coordinates of original feature</param>
        /// <param name="listOfFreeStandpoints">list of points</param>
        /// <param name="listOfFIDs">fids of the  points</param>
        /// <param name="listOfFeatureClassNames">fields of the point featureclasses</param>
        /// <param name="senseOfRotation">sense of rotation of angles</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value</param>
        /// <returns>row id of the new data set or -1</returns>
        public static long InsertTBReportFreeStandpoint(MatrixForm form, Document doc, string csCalcDescription, long lCreationCode, double dOrientation,
                                                 string sFeatureClassName, long lFeatureID, Point3D p0, ListOfFreeStandpoints listOfFreeStandpoints,
                                                 ArrayList listOfFIDs, ArrayList listOfFeatureClassNames,
                                                 string senseOfRotation, string unit, double tolerance) {
            long ID = -1;
            #region  generate ID +  Insert 

            int rest;
            // The same four-points-per-row split is used as for centres. For example, 5
            // standpoints give 2 rows.
            int rowCount = System.Math.DivRem(listOfFreeStandpoints.Count, 4, out rest);
            if (rest > 0)
                rowCount += 1;
            ID = Report.InsertNewDataset(doc);
            for (int i = 1; i < rowCount; i++) {
                long id = Report.InsertNewDataset(doc);
            }
            #endregion

            if (ID != -1 && UpdateTBReportFreeStandpoint(form, doc, ID, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                              lFeatureID, p0, listOfFreeStandpoints, listOfFIDs, listOfFeatureClassNames,
                                              senseOfRotation, unit, tolerance)) {
                return ID;
            } else return -1;
        }

        /// <summary>
        /// Updates a report calculation of the free standpoint
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="form">gis form</param>
        /// <param name="lID">unique id of update</param>
        /// <param name="csCalcDescription">Description of the calculation</param>
        /// <param name="lCreationCode">Code of the calculated point</param>
        /// <param name="dOrientation">Gui orientation</param>
        /// <param name="sFeatureClassName">name of the original class</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of original feature</param>
        /// <param name="listOfFreeStandpoints">list of points</param>
        /// <param name="listOfFIDs">fids of the  points</param>
        /// <param name="listOfFeatureClassNames">fields of the point featureclasses</param>
        /// <param name="senseOfRotation">sense of rotation of angles</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportFreeStandpoint(MatrixForm form, Document doc, long lID, string csCalcDescription,
                                                  long lCreationCode, double dOrientation, string sFeatureClassName, long lFeatureID, Point3D p0,
                                                  ListOfFreeStandpoints listOfFreeStandpoints, ArrayList listOfFIDs,
                                                  ArrayList listOfFeatureClassNames, string senseOfRotation, string unit, double tolerance) {
            long csType = (long)CalculationType.FreeStandpoint;
            string commandString = "";
            // Each block of four standpoints fills one row. A standpoint's orientation and
            // distance go into the A and R columns next to its own slot.
            for (int i = 0; i < listOfFreeStandpoints.Count; i = i + 4) {
                long headerType;
                if (i == 0) headerType = CalcHeader;
                else headerType = ContinuedRow;
                long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
                string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

                #region fill values
                commandString = @"update TB_REPORT_CONSTRUC set ";
                commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
                commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
                commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
                commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
                commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
                commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";

                commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
                commandString += "P0='" + lFeatureID.ToString() + "', ";
                if (!Double.IsInfinity(p0.X) && !Double.IsNaN(p0.X))
                    commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
                else commandString += "X0=null, ";
                if (!Double.IsInfinity(p0.Y) && !Double.IsNaN(p0.Y))
                    commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
                else commandString += "Y0=null, ";
                if (!Double.IsInfinity(p0.Z) && !Double.IsNaN(p0.Z))
                    commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
                else commandString += "Z0=null, ";

                if (i < listOfFreeStandpoints.Count) {
                    commandString += "F_CLASS_NAME_P1='" + EscapeSql(listOfFeatureClassNames[i]) + "', ";
                    // Unlike the centre report, this unboxes directly to long, so listOfFIDs must
                    // contain boxed long values; a boxed int throws InvalidCastException.
                    if ((long)listOfFIDs[i] != -1)
                        commandString += "P1='" + listOfFIDs[i].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P1='', ";
                    Point3D p1 = listOfFreeStandpoints[i].Point;
                    // The nested ifs have the same effect as the combined infinity/NaN test used
                    // elsewhere. Only finite coordinates are written, and anything else becomes
                    // null.
                    if (Double.IsInfinity(listOfFreeStandpoints[i].Point.X)==false)
                        if (Double.IsNaN(listOfFreeStandpoints[i].Point.X) == false)
                            commandString += "X1=" + listOfFreeStandpoints[i].Point.X.ToString().Replace(",", ".") + ", ";
                        else commandString += "X1=null, ";
                    else commandString += "X1=null, ";
                    if (Double.IsInfinity(listOfFreeStandpoints[i].Point.Y)==false)
                        if (Double.IsNaN(listOfFreeStandpoints[i].Point.Y)==false)
                            commandString += "Y1=" + listOfFreeStandpoints[i].Point.Y.ToString().Replace(",", ".") + ", ";
                        else commandString += "Y1=null, ";
                    else commandString += "Y1=null, ";
                    if (Double.IsInfinity(listOfFreeStandpoints[i].Point.Z) == false)
                        if (Double.IsNaN(listOfFreeStandpoints[i].Point.Z)==false)
                            commandString += "Z1=" + listOfFreeStandpoints[i].Point.Z.ToString().Replace(",", ".") + ", ";
                        else commandString += "Z1=null, ";
                    else commandString += "Z1=null, ";
                    // Orientation is written only when the standpoint defines it. Otherwise A1 and
                    // VALUE_1 are left out of the SET list and keep whatever the row already held.
                    if (listOfFreeStandpoints[i].OrientationIsDefined()) {
                        // The stored orientation is in radians and is converted to the unit shown
                        // in the form before it is written.
                        double Ai = form.RadianAngleToGuiUnit(listOfFreeStandpoints[i].Orientation);
                        Conversion.NormalizeAzimuth(Ai, form.GuiAngularUnit);
                        // The invariant format always writes a dot as the decimal separator. Other
                        // numbers here reach the same result by replacing a comma.
                        commandString += "A1=" + Ai.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ", ";
                        commandString += "VALUE_1='" + EscapeSql(unit) + "', ";    
                    }
                    if (listOfFreeStandpoints[i].DistanceIsDefined()) {
                        // Distances use different columns per slot. Slots 1 and 2 go to R1 and R2,
                        // while slots 3 and 4 go to A5 and A6, because the R columns exist only
                        // for the first two.
                        commandString += "R1=" + listOfFreeStandpoints[i].Distance.ToString().Replace(",", ".") + ", ";
                    }
                }
                if (i + 1 < listOfFreeStandpoints.Count) {
                    commandString += "F_CLASS_NAME_P2='" + EscapeSql(listOfFeatureClassNames[i + 1]) + "', ";
                    if ((long)listOfFIDs[i + 1] != -1)
                        commandString += "P2='" + listOfFIDs[i + 1].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P2='', ";
                    Point3D p2 = listOfFreeStandpoints[i + 1].Point;
                    if (!Double.IsInfinity(p2.X) && !Double.IsNaN(p2.X))
                        commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
                    else commandString += "X2=null, ";
                    if (!Double.IsInfinity(p2.Y) && !Double.IsNaN(p2.Y))
                        commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
                    else commandString += "Y2=null, ";
                    if (!Double.IsInfinity(p2.Z) && !Double.IsNaN(p2.Z))
                        commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
                    else commandString += "Z2=null, ";
                    if (listOfFreeStandpoints[i + 1].OrientationIsDefined()) {
                        double Ai = form.RadianAngleToGuiUnit(listOfFreeStandpoints[i + 1].Orientation);
                        Conversion.NormalizeAzimuth(Ai, form.GuiAngularUnit);
                        commandString += "A2=" + Ai.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ", ";
                        commandString += "VALUE_2='" + EscapeSql(unit) + "', ";
                    }
                    if (listOfFreeStandpoints[i + 1].DistanceIsDefined()) {
                        commandString += "R2=" + listOfFreeStandpoints[i + 1].Distance.ToString().Replace(",", ".") + ", ";
                    }
                }
                if (i + 2 < listOfFreeStandpoints.Count) {
                    commandString += "F_CLASS_NAME_P3='" + EscapeSql(listOfFeatureClassNames[i + 2]) + "', ";
                    if ((long)listOfFIDs[i + 2] != -1)
                        commandString += "P3='" + listOfFIDs[i + 2].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P3='', ";
                    Point3D p3 = listOfFreeStandpoints[i + 2].Point;
                    if (!Double.IsInfinity(p3.X) && !Double.IsNaN(p3.X))
                        commandString += "X3=" + p3.X.ToString().Replace(",", ".") + ", ";
                    else commandString += "X3=null, ";
                    if (!Double.IsInfinity(p3.Y) && !Double.IsNaN(p3.Y))
                        commandString += "Y3=" + p3.Y.ToString().Replace(",", ".") + ", ";
                    else commandString += "Y3=null, ";
                    if (!Double.IsInfinity(p3.Z) && !Double.IsNaN(p3.Z))
                        commandString += "Z3=" + p3.Z.ToString().Replace(",", ".") + ", ";
                    else commandString += "Z3=null, ";
                    if (listOfFreeStandpoints[i + 2].OrientationIsDefined()) {
                        double Ai = form.RadianAngleToGuiUnit(listOfFreeStandpoints[i + 2].Orientation);
                        Conversion.NormalizeAzimuth(Ai, form.GuiAngularUnit);
                        commandString += "A3=" + Ai.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ", ";
                        commandString += "VALUE_3='" + EscapeSql(unit) + "', ";
                    }
                    if (listOfFreeStandpoints[i + 2].DistanceIsDefined()) {
                        // The third standpoint's distance goes to A5 because there is no R3
                        // column.
                        commandString += "A5=" + listOfFreeStandpoints[i + 2].Distance.ToString().Replace(",", ".") + ", ";
                    }
                }
                if (i + 3 < listOfFreeStandpoints.Count) {
                    commandString += "F_CLASS_NAME_P4='" + EscapeSql(listOfFeatureClassNames[i + 3]) + "', ";
                    if ((long)listOfFIDs[i + 3] != -1)
                        commandString += "P4='" + listOfFIDs[i + 3].ToString().Replace(",", ".") + "', ";
                    else
                        commandString += "P4='', ";
                    Point3D p4 = listOfFreeStandpoints[i + 3].Point;
                    if (!Double.IsInfinity(p4.X) && !Double.IsNaN(p4.X))
                        commandString += "X4=" + p4.X.ToString().Replace(",", ".") + ", ";
                    else commandString += "X4=null, ";
                    if (!Double.IsInfinity(p4.Y) && !Double.IsNaN(p4.Y))
                        commandString += "Y4=" + p4.Y.ToString().Replace(",", ".") + ", ";
                    else commandString += "Y4=null, ";
                    if (!Double.IsInfinity(p4.Z) && !Double.IsNaN(p4.Z))
                        commandString += "Z4=" + p4.Z.ToString().Replace(",", ".") + ", ";
                    else commandString += "Z4=null, ";

                    if (listOfFreeStandpoints[i + 3].OrientationIsDefined()) {
                        double Ai = form.RadianAngleToGuiUnit(listOfFreeStandpoints[i + 3].Orientation);
                        Conversion.NormalizeAzimuth(Ai, form.GuiAngularUnit);
                        commandString += "A4=" + Ai.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ", ";
                        commandString += "VALUE_4='" + EscapeSql(unit) + "', ";
                    }
                    if (listOfFreeStandpoints[i + 3].DistanceIsDefined()) {
                        // The fourth standpoint's distance goes to A6 because there is no R4
                        // column.
                        commandString += "A6=" + listOfFreeStandpoints[i + 3].Distance.ToString().Replace(",", ".") + ", ";
                    }
                }

                commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
                commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
                if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                    commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
                else commandString += "TOLERANCE=null, ";

                commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
                commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
                // The row ID is derived the same way as in the centre report: lID + i/4, so block
                // i=4 writes row lID+1.
                commandString += "where ID=" + (lID + i / 4).ToString().Replace(",", ".");
                #endregion
                using (Command updateCommand = new Command(commandString, doc.Connection)) {
                    object irow = updateCommand.ExecuteNonQuery();
                    if (irow == null)
                    {
                        throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                    }
                    Int32 val = Convert.ToInt32(irow);
                    if (val != 1) {
                        throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Inserts a new report intersection  object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="featureClassNameP3">feature class of the source  point 3</param>
        /// <param name="fIdOfP3">fid of the source  point 3</param>
        /// <param name="p3">coordinates of the source point 3</param>
        /// <param name="featureClassNameP4">feature class of the source point 4</param>
        /// <param name="fIdOfP4">fid of the source point 4</param>
        /// <param name="p4">coordinates of the source point 4</param>
        /// <param name="shift1">shift value 1 for first copied line</param>
        /// <param name="shift2">shift value 2 for first copied line</param>
        /// <param name="shift3">shift value 1 for second copied line</param>
        /// <param name="shift4">shift value 2 for second copied line</param>
        /// <param name="radius1">radius for the first arc</param>
        /// <param name="radius2">radius for the second arc</param>
        /// <param name="tangent1">length of the tangent 1</param>
        /// <param name="tangent2">length of the tangent 2</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>the new inserted row of the new calculation</returns>
        public static long InsertTBReportIntersection(Document doc, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                      string featureClassNameP3, long fIdOfP3, Point3D p3,
                                                      string featureClassNameP4, long fIdOfP4, Point3D p4,
                                                      double shift1, double shift2, double shift3, double shift4,
                                                      double radius1, double radius2, double tangent1, double tangent2,
                                                      string senseOfRotation, string unit, double tolerance) {
            long ID = -1;
            #region  generate ID +  Insert 

            ID = Report.DefineAnID(doc);
            string command = string.Format("insert into {0} (ID) values ({1})", CONSTRUCT_NAME_REPORT, ID.ToString());
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    return -1;
                }
            }

            #endregion
            if (UpdateTBReportIntersection(doc, ID, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                              lFeatureID, p0,
                                              featureClassNameP1, fIdOfP1, p1, featureClassNameP2, fIdOfP2, p2,
                                              featureClassNameP3, fIdOfP3, p3, featureClassNameP4, fIdOfP4, p4,
                                              shift1, shift2, shift3, shift4,
                                              radius1, radius2, tangent1, tangent2,
                                              senseOfRotation, unit, tolerance)) {
                return ID;
            } else return -1;
        }
        /// <summary>
        /// Updates a report object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="lID">unique id for calculation</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="featureClassNameP3">feature class of the source  point 3</param>
        /// <param name="fIdOfP3">fid of the source  point 3</param>
        /// <param name="p3">coordinates of the source point 3</param>
        /// <param name="featureClassNameP4">feature class of the source point 4</param>
        /// <param name="fIdOfP4">fid of the source point 4</param>
        /// <param name="p4">coordinates of the source point 4</param>
        /// <param name="shift1">shift value 1 for first copied line</param>
        /// <param name="shift2">shift value 2 for first copied line</param>
        /// <param name="shift3">shift value 1 for second copied line</param>
        /// <param name="shift4">shift value 2 for second copied line</param>
        /// <param name="radius1">radius for the first arc</param>
        /// <param name="radius2">radius for the second arc</param>
        /// <param name="tangent1">length of the tangent 1</param>
        /// <param name="tangent2">length of the tangent 2</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unitOfAngle">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportIntersection(Document doc, long lID, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                      string featureClassNameP3, long fIdOfP3, Point3D p3,
                                                      string featureClassNameP4, long fIdOfP4, Point3D p4,
                                                      double shift1, double shift2, double shift3, double shift4,
                                                      double radius1, double radius2, double tangent1, double tangent2,
                                                      string senseOfRotation, string unitOfAngle, double tolerance) {
            long csType = (long)CalculationType.Intersection;
            long headerType = CalcHeader;
            long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
            string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

            #region fill values
            string commandString = @"update TB_REPORT_CONSTRUC set ";
            commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
            commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
            commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
            commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
            commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
            // For intersections a non-finite orientation is stored as null instead of being
            // written raw.
            if (!Double.IsInfinity(dOrientation) && !Double.IsNaN(dOrientation))
                commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";
            else
                commandString += "ORIENTATION=null, ";

            commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
            if (lFeatureID != -1)
                commandString += "P0='" + lFeatureID.ToString() + "', ";
            else
                commandString += "P0='', ";
            if (!Double.IsInfinity(p0.X) && !Double.IsNaN(p0.X))
                commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X0=null, ";
            if (!Double.IsInfinity(p0.Y) && !Double.IsNaN(p0.Y))
                commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y0=null, ";
            if (!Double.IsInfinity(p0.Z) && !Double.IsNaN(p0.Z))
                commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z0=null, ";

            if (!Double.IsInfinity(p1.X) && !Double.IsNaN(p1.X))
                commandString += "X1=" + p1.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X1=null, ";
            if (!Double.IsInfinity(p1.Y) && !Double.IsNaN(p1.Y))
                commandString += "Y1=" + p1.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y1=null, ";
            if (!Double.IsInfinity(p1.Z) && !Double.IsNaN(p1.Z))
                commandString += "Z1=" + p1.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z1=null, ";
            // Here the coordinates come before the feature ID and class name. Column order in the
            // SET list does not matter to SQL.
            if (fIdOfP1 != -1)
                commandString += "P1='" + fIdOfP1.ToString().Replace(",", ".") + "', ";
            else
                commandString += "P1='', ";
            commandString += "F_CLASS_NAME_P1='" + EscapeSql(featureClassNameP1) + "', ";

            if (!Double.IsInfinity(p2.X) && !Double.IsNaN(p2.X))
                commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X2=null, ";
            if (!Double.IsInfinity(p2.Y) && !Double.IsNaN(p2.Y))
                commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y2=null, ";
            if (!Double.IsInfinity(p2.Z) && !Double.IsNaN(p2.Z))
                commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z2=null, ";
            if (fIdOfP2 != -1)
                commandString += "P2='" + fIdOfP2.ToString().Replace(",", ".") + "', ";
            else
                commandString += "P2='', ";
            commandString += "F_CLASS_NAME_P2='" + EscapeSql(featureClassNameP2) + "', ";
            if (!Double.IsInfinity(p3.X) && !Double.IsNaN(p3.X))
                commandString += "X3=" + p3.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X3=null, ";
            if (!Double.IsInfinity(p3.Y) && !Double.IsNaN(p3.Y))
                commandString += "Y3=" + p3.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y3=null, ";
            if (!Double.IsInfinity(p3.Z) && !Double.IsNaN(p3.Z))
                commandString += "Z3=" + p3.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z3=null, ";
            if (fIdOfP3 != -1)
                commandString += "P3='" + fIdOfP3.ToString() + "', ";
            else
                commandString += "P3='', ";
            commandString += "F_CLASS_NAME_P3='" + EscapeSql(featureClassNameP3) + "', ";
            if (!Double.IsInfinity(p4.X) && !Double.IsNaN(p4.X))
                commandString += "X4=" + p4.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X4=null, ";
            if (!Double.IsInfinity(p4.Y) && !Double.IsNaN(p4.Y))
                commandString += "Y4=" + p4.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y4=null, ";
            if (!Double.IsInfinity(p4.Z) && !Double.IsNaN(p4.Z))
                commandString += "Z4=" + p4.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z4=null, ";

            if (fIdOfP4 != -1)
                commandString += "P4='" + fIdOfP4.ToString() + "', ";
            else
                commandString += "P4='', ";
            commandString += "F_CLASS_NAME_P4='" + EscapeSql(featureClassNameP4) + "', ";

            // The four line shifts go to A1..A4, the radii to R1 and R2, and the tangents to A5
            // and A6.
            if (!Double.IsInfinity(shift1) && !Double.IsNaN(shift1))
                commandString += "A1=" + shift1.ToString().Replace(",", ".") + ", ";
            else commandString += "A1=null, ";
            if (!Double.IsInfinity(shift2) && !Double.IsNaN(shift2))
                commandString += "A2=" + shift2.ToString().Replace(",", ".") + ", ";
            else commandString += "A2=null, ";
            if (!Double.IsInfinity(shift3) && !Double.IsNaN(shift3))
                commandString += "A3=" + shift3.ToString().Replace(",", ".") + ", ";
            else commandString += "A3=null, ";
            if (!Double.IsInfinity(shift4) && !Double.IsNaN(shift4))
                commandString += "A4=" + shift4.ToString().Replace(",", ".") + ", ";
            else commandString += "A4=null, ";
            if (!Double.IsInfinity(radius1) && !Double.IsNaN(radius1))
                commandString += "R1=" + radius1.ToString().Replace(",", ".") + ", ";
            else commandString += "R1=null, ";
            if (!Double.IsInfinity(radius2) && !Double.IsNaN(radius2))
                commandString += "R2=" + radius2.ToString().Replace(",", ".") + ", ";
            else commandString += "R2=null, ";
            if (!Double.IsInfinity(tangent1) && !Double.IsNaN(tangent1))
                commandString += "A5=" + tangent1.ToString().Replace(",", ".") + ", ";
            else commandString += "A5=null, ";
            if (!Double.IsInfinity(tangent2) && !Double.IsNaN(tangent2))
                commandString += "A6=" + tangent2.ToString().Replace(",", ".") + ", ";
            else commandString += "A6=null, ";
            commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
            commandString += "VALUE_10='" + EscapeSql(unitOfAngle) + "', ";
            if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
            else
                commandString += "TOLERANCE=null, ";

            commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
            commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
            commandString += "where ID=" + lID.ToString().Replace(",", ".");
            #endregion
            using (Command updateCommand = new Command(commandString, doc.Connection)) {
                object irow = updateCommand.ExecuteNonQuery();
                if (irow == null)
                {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                return true;
            }
        }

        /// <summary>
        /// Inserts a new report orthogonal construction object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="shift1">shift value 1</param>
        /// <param name="shift2">shift value 2</param>
        /// <param name="radius">radius value</param>
        /// <param name="shiftOfRadius">shift of the radius</param>
        /// <param name="abscissaAtPoint1">abscissa at the point 1</param>
        /// <param name="abscissa">abscissa</param>
        /// <param name="deltaOfAbscissa">delta of the abscissa</param>
        /// <param name="ordinate">ordinate value</param>
        /// <param name="deltaOfOrdinate">delta of ordinate</param>
        /// <param name="distance">distance between source points</param>
        /// <param name="measuredDistance">measured distance</param>
        /// <param name="factor">scale factor to get ground distance</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>the new inserted row of the new calculation</returns>
        public static long InsertTBReportOrthogonal(Document doc, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                      double shift1, double shift2, double radius, double shiftOfRadius,
                                                      double abscissaAtPoint1, double abscissa, double deltaOfAbscissa,
                                                      double ordinate, double deltaOfOrdinate, double distance, double measuredDistance,
                                                      double factor,
                                                      string senseOfRotation, string unit, double tolerance) {
            long ID = -1;
            #region  generate ID +  Insert 

            ID = Report.DefineAnID(doc);
            string command = string.Format("insert into {0} (ID) values ({1})", CONSTRUCT_NAME_REPORT, ID.ToString());
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    return -1;
                }
            }

            #endregion
            if (UpdateTBReportOrthogonal(doc, ID, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                              lFeatureID, p0,
                                              featureClassNameP1, fIdOfP1, p1, featureClassNameP2, fIdOfP2, p2,
                                              shift1, shift2, radius, shiftOfRadius, abscissaAtPoint1,
                                              abscissa, deltaOfAbscissa, ordinate, deltaOfOrdinate, distance, measuredDistance, factor,
                                              senseOfRotation, unit, tolerance)) {
                return ID;
            } else return -1;
        }
        
        /// <summary>
        /// Updates a report object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="lID">unique id for calculation</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="shift1">shift value 1</param>
        /// <param name="shift2">shift value 2</param>
        /// <param name="radius">radius value</param>
        /// <param name="shiftOfRadius">shift of the radius</param>
        /// <param name="abscissaAtPoint1">abscissa at the point 1</param>
        /// <param name="abscissa">abscissa</param>
        /// <param name="deltaOfAbscissa">delta of the abscissa</param>
        /// <param name="ordinate">ordinate value</param>
        /// <param name="deltaOfOrdinate">delta of ordinate</param>
        /// <param name="distance">distance between source points</param>
        /// <param name="measuredDistance">measured distance</param>
        /// <param name="factor">scale factor to get ground distance</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportOrthogonal(Document doc, long lID, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                      double shift1, double shift2, double radius, double shiftOfRadius,
                                                      double abscissaAtPoint1, double abscissa, double deltaOfAbscissa,
                                                      double ordinate, double deltaOfOrdinate, double distance, double measuredDistance,
                                                      double factor,
                                                      string senseOfRotation, string unit, double tolerance) {
            long csType = (long)CalculationType.OrthogonalConstruction;
            long headerType = CalcHeader;
            long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
            string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

            #region fill values
            string commandString = @"update TB_REPORT_CONSTRUC set ";
            commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
            commandString += "CALC_DESCRIPTION='" +  EscapeSql(csCalcDescription) + "', ";
            commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
            commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
            commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
            commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";

            commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
            if (lFeatureID != -1)
                commandString += "P0='" + lFeatureID.ToString() + "', ";
            else
                commandString += "P0='', ";   
            if (!Double.IsInfinity(p0.X) && !Double.IsNaN(p0.X))
                commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X0=null, ";
            if (!Double.IsInfinity(p0.Y) && !Double.IsNaN(p0.Y))
                commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y0=null, ";
            if (!Double.IsInfinity(p0.Z) && !Double.IsNaN(p0.Z))
                commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z0=null, ";

            if (!Double.IsInfinity(p1.X) && !Double.IsNaN(p1.X))
                commandString += "X1=" + p1.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X1=null, ";
            if (!Double.IsInfinity(p1.Y) && !Double.IsNaN(p1.Y))
                commandString += "Y1=" + p1.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y1=null, ";
            if (!Double.IsInfinity(p1.Z) && !Double.IsNaN(p1.Z))
                commandString += "Z1=" + p1.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z1=null, ";
            if (fIdOfP1 != -1)
                commandString += "P1='" + fIdOfP1.ToString().Replace(",", ".") + "', ";
            else
                commandString += "P1='', ";
            commandString += "F_CLASS_NAME_P1='" + EscapeSql(featureClassNameP1) + "', ";

            if (!Double.IsInfinity(p2.X) && !Double.IsNaN(p2.X))
                commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
            else commandString += "X2=null, ";
            if (!Double.IsInfinity(p2.Y) && !Double.IsNaN(p2.Y))
                commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
            else commandString += "Y2=null, ";
            if (!Double.IsInfinity(p2.Z) && !Double.IsNaN(p2.Z))
                commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
            else commandString += "Z2=null, ";
            if (fIdOfP2 != -1)
                commandString += "P2='" + fIdOfP2.ToString().Replace(",", ".") + "', ";
            else
                commandString += "P2='', ";
            commandString += "F_CLASS_NAME_P2='" + EscapeSql(featureClassNameP2) + "', ";
 
            if (!Double.IsInfinity(shift1) && !Double.IsNaN(shift1))
                commandString += "A1=" + shift1.ToString().Replace(",", ".") + ", ";
            else commandString += "A1=null, ";
            if (!Double.IsInfinity(shift2) && !Double.IsNaN(shift2))
                commandString += "A2=" + shift2.ToString().Replace(",", ".") + ", ";
            else commandString += "A2=null, ";

            if (!Double.IsInfinity(radius) && !Double.IsNaN(radius))
                commandString += "R1=" + radius.ToString().Replace(",", ".") + ", ";
            else commandString += "R1=null, ";
            // The shift of the radius is stored in R2, next to the radius in R1.
            if (!Double.IsInfinity(shiftOfRadius) && !Double.IsNaN(shiftOfRadius))
                commandString += "R2=" + shiftOfRadius.ToString().Replace(",", ".") + ", ";
            else commandString += "R2=null, ";
            // The abscissa at point 1 goes to A4, the abscissa delta to A5 and the ordinate delta
            // to A6, since these values have no dedicated columns.
            if (!Double.IsInfinity(abscissaAtPoint1) && !Double.IsNaN(abscissaAtPoint1))
                commandString += "A4=" + abscissaAtPoint1.ToString().Replace(",", ".") + ", ";
            else commandString += "A4=null, ";
            if (!Double.IsInfinity(abscissa) && !Double.IsNaN(abscissa))
                commandString += "ABSZISSE=" + abscissa.ToString().Replace(",", ".") + ", ";
            else commandString += "ABSZISSE=null, ";
            if (!Double.IsInfinity(deltaOfAbscissa) && !Double.IsNaN(deltaOfAbscissa))
                commandString += "A5=" + deltaOfAbscissa.ToString().Replace(",", ".") + ", ";
            else commandString += "A5=null, ";
            if (!Double.IsInfinity(ordinate) && !Double.IsNaN(ordinate))
                commandString += "ORDINATE=" + ordinate.ToString().Replace(",", ".") + ", ";
            else commandString += "ORDINATE=null, ";
            if (!Double.IsInfinity(deltaOfOrdinate) && !Double.IsNaN(deltaOfOrdinate))
                commandString += "A6=" + deltaOfOrdinate.ToString().Replace(",", ".") + ", ";
            else commandString += "A6=null, ";
            if (!Double.IsInfinity(distance) && !Double.IsNaN(distance))
                commandString += "DISTANCE=" + distance.ToString().Replace(",", ".") + ", ";
            else commandString += "DISTANCE=null, ";
            if (!Double.IsInfinity(measuredDistance) && !Double.IsNaN(measuredDistance))
                commandString += "DISTANCE_MEASURED=" + measuredDistance.ToString().Replace(",", ".") + ", ";
            else commandString += "DISTANCE_MEASURED=null, ";

            if (!Double.IsInfinity(factor) && !Double.IsNaN(factor))
                commandString += "FACTOR=" + factor.ToString().Replace(",", ".") + ", ";
            else commandString += "FACTOR=null, ";
            
            commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
            commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
            if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
            else
                commandString += "TOLERANCE=null, ";

            commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
            commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
            commandString += "where ID=" + lID.ToString().Replace(",", ".");
            #endregion
            using (Command updateCommand = new Command(commandString, doc.Connection)) {
                object irow = updateCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                return true;
            }
        }

        /// <summary>
        /// Inserts a new report polar construction object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="orientation">orientation</param>
        /// <param name="direction">direction</param>
        /// <param name="distance">distance value</param>
        /// <param name="directionOfSymbol">direction of symbol</param>
        /// <param name="azimuth">azimuth value</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>the new inserted row of the new calculation</returns>
        public static long InsertTBReportPolar(Document doc, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2, double orientation,
                                                      double direction, double distance, double directionOfSymbol, double azimuth, 
                                                      string senseOfRotation, string unit, double tolerance) {
            long ID = -1;
            #region  generate ID +  Insert 

            ID = Report.DefineAnID(doc);
            string command = string.Format("insert into {0} (ID) values ({1})", CONSTRUCT_NAME_REPORT, ID.ToString());
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    return -1;
                }
            }

            #endregion
            if (UpdateTBReportPolar(doc, ID, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                              lFeatureID, p0,
                                              featureClassNameP1, fIdOfP1, p1, featureClassNameP2, fIdOfP2, p2,
                                              orientation, direction, distance, directionOfSymbol, azimuth,
                                              senseOfRotation, unit, tolerance)) {
                return ID;
            } else return -1;
        }

        /// <summary>
        /// Updates a report object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="lID">unique id for calculation</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="orientation">orientation</param>
        /// <param name="direction">direction</param>
        /// <param name="distance">distance value</param>
        /// <param name="directionOfSymbol">direction of symbol</param>
        /// <param name="azimuth">azimuth value</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportPolar(Document doc, long lID, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2, double orientation,
                                                      double direction, double distance, double directionOfSymbol, double azimuth,
                                                      string senseOfRotation, string unit, double tolerance) {
            long csType = (long)CalculationType.PolarConstruction;
            long headerType = CalcHeader;
            long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
            string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

            #region fill values
            string commandString = @"update TB_REPORT_CONSTRUC set ";
            commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
            commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
            commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
            commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
            commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
            if (!Double.IsNaN(dOrientation) && !Double.IsInfinity(dOrientation))
                commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";
            else commandString += "ORIENTATION=null, ";
            // For polar construction, an undefined point leaves out its class, ID and coordinate
            // columns entirely instead of writing nulls. Those columns keep the values of the
            // freshly inserted row.
            if (p0.IsDefined()) {
                commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
                if (lFeatureID != -1)
                    commandString += "P0='" + lFeatureID.ToString() + "', ";
                else
                    commandString += "P0='', ";
                // No finite check is made here because IsDefined above gates the whole point.
                commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
            }
            if (p1.IsDefined()) {
                commandString += "F_CLASS_NAME_P1='" + EscapeSql(featureClassNameP1) + "', ";
                if (fIdOfP1 != -1)
                    commandString += "P1='" + fIdOfP1.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P1='', ";
                commandString += "X1=" + p1.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y1=" + p1.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z1=" + p1.Z.ToString().Replace(",", ".") + ", ";
            }
            if (p2.IsDefined()) {
                commandString += "F_CLASS_NAME_P2='" + EscapeSql(featureClassNameP2) + "', ";
                if (fIdOfP2 != -1)
                    commandString += "P2='" + fIdOfP2.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P2='', ";
                commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
            }
            // The orientation parameter goes to A6, while the separate dOrientation value goes to
            // ORIENTATION.
            if (!Double.IsNaN(orientation) && !Double.IsInfinity(orientation))
                commandString += "A6=" + orientation.ToString().Replace(",", ".") + ", ";
            else commandString += "A6=null, ";
            if (!Double.IsNaN(direction) && !Double.IsInfinity(direction))
                commandString += "DIRECTION=" + direction.ToString().Replace(",", ".") + ", ";
            else commandString += "DIRECTION=null, ";
            if (!Double.IsNaN(distance) && !Double.IsInfinity(distance))
                commandString += "DISTANCE=" + distance.ToString().Replace(",", ".") + ", ";
            else commandString += "DISTANCE=null, ";
            if (!Double.IsNaN(directionOfSymbol) && !Double.IsInfinity(directionOfSymbol))
                commandString += "A4=" + directionOfSymbol.ToString().Replace(",", ".") + ", ";
            else commandString += "A4=null, ";
            if (!Double.IsNaN(azimuth) && !Double.IsInfinity(azimuth))
                commandString += "A5=" + azimuth.ToString().Replace(",", ".") + ", ";
            else commandString += "A5=null, ";

            commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
            commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
            if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
            else
                commandString += "TOLERANCE=null, ";

            commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
            commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
            commandString += "where ID=" + lID.ToString().Replace(",", ".");
            #endregion
            using (Command updateCommand = new Command(commandString, doc.Connection)) {
                object irow = updateCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                return true;
            }
        }

        /// <summary>
        /// Inserts a new report projection object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="featureClassNameP3">feature class of the source  point 3</param>
        /// <param name="fIdOfP3">fid of the source  point 3</param>
        /// <param name="p3">coordinates of the source point 3</param>
        /// <param name="distance">distance value</param>
        /// <param name="radius">radius value</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>the new inserted row of the new calculation</returns>
        public static long InsertTBReportProjection(Document doc, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                      string featureClassNameP3, long fIdOfP3, Point3D p3, 
                                                      double distance, double radius,
                                                      string senseOfRotation, string unit, double tolerance) {
            long ID = -1;
            #region  generate ID +  Insert 

            ID = Report.DefineAnID(doc);
            string command = string.Format("insert into {0} (ID) values ({1})", CONSTRUCT_NAME_REPORT, ID.ToString());
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    return -1;
                }
            }

            #endregion
            if (UpdateTBReportProjection(doc, ID, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                              lFeatureID, p0,
                                              featureClassNameP1, fIdOfP1, p1, featureClassNameP2, fIdOfP2, p2, 
                                              featureClassNameP3, fIdOfP3, p3 , 
                                              distance, radius ,
                                              senseOfRotation, unit, tolerance)) {
                return ID;
            } else return -1;
        }

        /// <summary>
        /// Updates a report object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="lID">unique id for calculation</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">feature class name of the original point</param>
        /// <param name="lFeatureID">id of the original feature</param>
        /// <param name="p0">coordinates of the original feature</param>
        /// <param name="featureClassNameP1">feature class of the source point 1</param>
        /// <param name="fIdOfP1">fid of the source point 1</param>
        /// <param name="p1">coordinates of the source point 1</param>
        /// <param name="featureClassNameP2">feature class of the source  point 2</param>
        /// <param name="fIdOfP2">fid of the source  point 2</param>
        /// <param name="p2">coordinates of the source  point 2</param>
        /// <param name="featureClassNameP3">feature class of the source  point 3</param>
        /// <param name="fIdOfP3">fid of the source  point 3</param>
        /// <param name="p3">coordinates of the source point 3</param>
        /// <param name="distance">distance value</param>
        /// <param name="radius">radius value</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportProjection(Document doc, long lID, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, Point3D p0,
                                                      string featureClassNameP1, long fIdOfP1, Point3D p1,
                                                      string featureClassNameP2, long fIdOfP2, Point3D p2,
                                                      string featureClassNameP3, long fIdOfP3, Point3D p3, 
                                                      double distance, double radius,
                                                      string senseOfRotation, string unit, double tolerance) {
            long csType = (long)CalculationType.Projection;
            long headerType = CalcHeader;
            long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
            string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

            #region fill values
            string commandString = @"update TB_REPORT_CONSTRUC set ";
            commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
            commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
            commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
            commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
            commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
            commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";
            // As in the polar report, each point's columns are written only when that point is
            // defined.
            if (p0.IsDefined()) {
                commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
                if (lFeatureID != -1)
                    commandString += "P0='" + lFeatureID.ToString() + "', ";
                else
                    commandString += "P0='', ";
                commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
            }
            if (p1.IsDefined()) {
                commandString += "F_CLASS_NAME_P1='" + EscapeSql(featureClassNameP1) + "', ";
                if (fIdOfP1 != -1)
                    commandString += "P1='" + fIdOfP1.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P1='', ";
                commandString += "X1=" + p1.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y1=" + p1.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z1=" + p1.Z.ToString().Replace(",", ".") + ", ";
            }
            if (p2.IsDefined()) {
                commandString += "F_CLASS_NAME_P2='" + EscapeSql(featureClassNameP2) + "', ";
                if (fIdOfP2 != -1)
                    commandString += "P2='" + fIdOfP2.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P2='', ";
                commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
            }
            if (p3.IsDefined()) {
                commandString += "F_CLASS_NAME_P3='" + EscapeSql(featureClassNameP3) + "', ";
                if (fIdOfP3 != -1)
                    commandString += "P3='" + fIdOfP3.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P3='', ";
                commandString += "X3=" + p3.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y3=" + p3.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z3=" + p3.Z.ToString().Replace(",", ".") + ", ";
            }
            if (!Double.IsNaN(distance) && !Double.IsInfinity(distance))
                commandString += "DISTANCE=" + distance.ToString().Replace(",", ".") + ", ";
            else commandString += "DISTANCE=null, ";
            if (!Double.IsNaN(radius) && !Double.IsInfinity(radius))
                commandString += "R1=" + radius.ToString().Replace(",", ".") + ", ";
            else commandString += "R1=null, ";
            
            commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
            commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
            if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
            else
                commandString += "TOLERANCE=null, ";

            commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
            commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
            commandString += "where ID=" + lID.ToString().Replace(",", ".");
            #endregion
            using (Command updateCommand = new Command(commandString, doc.Connection)) {
                object irow = updateCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                return true;
            }
        }


        /// <summary>
        /// Inserts a new report snap and trim object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="p0">coordinates of the calculated point</param>
        /// <param name="sFeatureClassNameE1">feature class name of the first element</param>
        /// <param name="lFeatureIDE1">id of the first element</param>
        /// <param name="p1">start point of the first element</param>
        /// <param name="p2">end point of the first element</param>
        /// <param name="sFeatureClassNameE2">feature class name of the second element</param>
        /// <param name="lFeatureIDE2">id of the second element</param>
        /// <param name="p3">start point of the second element</param>
        /// <param name="p4">end point of the second element</param>
        /// <param name="deltaDistance">delta distance</param>
        /// <param name="withSplit">split setting of the calculation</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>the new inserted row of the new calculation</returns>
        public static long InsertTBReportSnapTrim(Document doc, string csCalcDescription,
                                                      long lCreationCode, 
                                                      double dOrientation,
                                                      Point3D p0,
                                                      string sFeatureClassNameE1,long lFeatureIDE1,
                                                      Point3D p1, Point3D p2,
                                                      string sFeatureClassNameE2,long lFeatureIDE2,
                                                      Point3D p3, Point3D p4,
                                                      double deltaDistance,
                                                      string withSplit,
                                                      string senseOfRotation, string unit, 
                                                      double tolerance) {
            long ID = -1;
            #region  generate ID +  Insert 

            ID = Report.DefineAnID(doc);
            string command = string.Format("insert into {0} (ID) values ({1})", CONSTRUCT_NAME_REPORT, ID.ToString());
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    return -1;
                }
            }

            #endregion
            if (UpdateTBReportSnapTrim(doc, ID, csCalcDescription, lCreationCode, 
                                              dOrientation, p0, sFeatureClassNameE1, lFeatureIDE1, p1, p2,
                                              sFeatureClassNameE2, lFeatureIDE2, p3, p4, deltaDistance, withSplit,
                                              senseOfRotation, unit, tolerance) ) {
                return ID;
            } else return -1;
        }

        /// <summary>
        /// Updates a report snap and trim object into the table TB_REPORT_CONSTRUC
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="lID">unique id for calculation</param>
        /// <param name="csCalcDescription">descriptionof the calculation</param>
        /// <param name="lCreationCode">feature definition code of the new point</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="p0">coordinates of the calculated point</param>
        /// <param name="sFeatureClassNameE1">feature class name of the first element</param>
        /// <param name="lFeatureIDE1">id of the first element</param>
        /// <param name="p1">start point of the first element</param>
        /// <param name="p2">end point of the first element</param>
        /// <param name="sFeatureClassNameE2">feature class name of the second element</param>
        /// <param name="lFeatureIDE2">id of the second element</param>
        /// <param name="p3">start point of the second element</param>
        /// <param name="p4">end point of the second element</param>
        /// <param name="deltaDistance">delta distance</param>
        /// <param name="withSplit">split setting of the calculation</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>true if update was done</returns>
        public static bool UpdateTBReportSnapTrim(Document doc, long lID,
                                                      string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      Point3D p0,
                                                      string sFeatureClassNameE1,long lFeatureIDE1,
                                                      Point3D p1, Point3D p2,
                                                      string sFeatureClassNameE2,long lFeatureIDE2,
                                                      Point3D p3, Point3D p4,
                                                      double deltaDistance,
                                                      string withSplit,
                                                      string senseOfRotation, string unit, double tolerance) {
            long csType = (long)CalculationType.SnapTrim;
            long headerType = CalcHeader;
            long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
            string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

            #region fill values
            string commandString = @"update TB_REPORT_CONSTRUC set ";
            commandString += "CALC_TYPE='" + ((int)csType).ToString() + "', ";
            commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
            commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
            commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
            commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";

            if (!Double.IsNaN(dOrientation) && !Double.IsInfinity(dOrientation))
                commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";
            else commandString += "ORIENTATION=null, ";
            // The calculated point is stored without a class name or ID. Only its coordinates are
            // written, and only when it is defined.
            if (p0.IsDefined()) {
                commandString += "X0=" + p0.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y0=" + p0.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z0=" + p0.Z.ToString().Replace(",", ".") + ", ";
            }
            // Both end points of the first element must be defined. Its one feature ID is written
            // to both P1 and P2 because the two points belong to the same element.
            if (p1.IsDefined() && p2.IsDefined()) {
                commandString += "F_CLASS_NAME_E1='" + EscapeSql(sFeatureClassNameE1) + "', ";
                if (lFeatureIDE1 != -1)
                    commandString += "P1='" + lFeatureIDE1.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P1='', ";
                commandString += "X1=" + p1.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y1=" + p1.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z1=" + p1.Z.ToString().Replace(",", ".") + ", ";
                if (lFeatureIDE1 != -1)
                    commandString += "P2='" + lFeatureIDE1.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P2='', ";
                commandString += "X2=" + p2.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y2=" + p2.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z2=" + p2.Z.ToString().Replace(",", ".") + ", ";
            }
            // For the second element only the start point is stored.
            if (p3.IsDefined()) {
                commandString += "F_CLASS_NAME_E2='" + EscapeSql(sFeatureClassNameE2) + "', ";
                if (lFeatureIDE2 != -1)
                    commandString += "P3='" + lFeatureIDE2.ToString().Replace(",", ".") + "', ";
                else
                    commandString += "P3='', ";
                commandString += "X3=" + p3.X.ToString().Replace(",", ".") + ", ";
                commandString += "Y3=" + p3.Y.ToString().Replace(",", ".") + ", ";
                commandString += "Z3=" + p3.Z.ToString().Replace(",", ".") + ", ";
                
            }
            if (!Double.IsNaN(deltaDistance) && !Double.IsInfinity(deltaDistance))
                commandString += "DISTANCE=" + deltaDistance.ToString().Replace(",", ".") + ", ";
            else commandString += "DISTANCE=null, ";
            // VALUE_1 carries the split setting as free text.
            commandString += "VALUE_1='" + EscapeSql(withSplit) + "', ";
            commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
            commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
            if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
            else
                commandString += "TOLERANCE=null, ";

            commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
            commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
            commandString += "where ID=" + lID.ToString().Replace(",", ".");
            #endregion
            using (Command updateCommand = new Command(commandString, doc.Connection)) {
                object irow = updateCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                return true;
            }
        }

        #endregion
        #region Storing Right Angle Course Report Values
        /// <summary>
        /// Insert Report parameter for right angle course calculation
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">description of the calculation</param>
        /// <param name="lCreationCode">feature definition of the new points</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">the feature class of the original feature</param>
        /// <param name="lFeatureID">the original feature id</param>
        /// <param name="modusOperandi">the modus of the calculation</param>
        /// <param name="points">list of the new points</param>
        /// <param name="distances">list of distance values of the right angle course</param>
        /// <param name="deltas">list of delta values of the right angle course</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>true if the calculation could be written into the tb_report_construc table</returns>
        public static bool InsertTBReportRightAngleCourse(Document doc, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, 
                                                      RightAngleMode modusOperandi, IList points, IList distances, IList deltas,
                                                      string senseOfRotation, string unit, double tolerance) {
            // Insert only forwards to the update, which itself deletes old rows for the feature
            // and inserts new ones.
            return UpdateTBReportRightAngleCourse(doc, csCalcDescription, lCreationCode, dOrientation, sFeatureClassName,
                                                 lFeatureID, modusOperandi, points, distances, deltas,
                                                 senseOfRotation, unit, tolerance);
        }

        /// <summary>
        /// Update the right angle course report
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="csCalcDescription">description of the calculation</param>
        /// <param name="lCreationCode">feature definition of the new points</param>
        /// <param name="dOrientation">gui orientation in radian</param>
        /// <param name="sFeatureClassName">the feature class of the original feature</param>
        /// <param name="lFeatureID">the original feature id</param>
        /// <param name="modusOperandi">the modus of the calculation</param>
        /// <param name="points">list of the new points</param>
        /// <param name="distances">list of distance values of the right angle course</param>
        /// <param name="deltas">list of delta values of the right angle course</param>
        /// <param name="senseOfRotation">sense of rotation of angle values</param>
        /// <param name="unit">unit of angle values</param>
        /// <param name="tolerance">tolerance value for the calculation</param>
        /// <returns>true if the calculation could be written into the tb_report_construc table</returns>
        public static bool UpdateTBReportRightAngleCourse(Document doc, string csCalcDescription,
                                                      long lCreationCode, double dOrientation,
                                                      string sFeatureClassName, long lFeatureID, 
                                                      RightAngleMode modusOperandi, IList points, IList distances, IList deltas,
                                                      string senseOfRotation, string unit, double tolerance) {

            // delete all rows with a given lFeatureID
            string commandString = string.Format("delete from {0} where P0='{1}'", CONSTRUCT_NAME_REPORT, lFeatureID.ToString());
            // The delete runs before any new rows are created, so a repeated calculation for the
            // same feature replaces its earlier report rows instead of adding to them. It removes
            // every row whose P0 matches, whatever its calculation type.
            using (Command insertCommand = new Command(commandString, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
            }

            int rest;
            // Rows hold four course lines each. For example, 6 points give 1 with a remainder of
            // 2, so 2 rows.
            int rowCount = System.Math.DivRem(points.Count, 4, out rest);
            if (rest != 0)
                ++rowCount;

            // Unlike the centre and standpoint reports, every row ID is kept here. Updates
            // therefore do not depend on the IDs being consecutive.
            long[] ldataset = new long[rowCount];
            for (int i = 0; i < rowCount; i++) {
                ldataset[i] = Report.InsertNewDataset(doc);
                // Stops at the first failed insert. Rows already inserted remain without values,
                // and the delete above has already run.
                if (ldataset[i] == -1)
                    return false;
            }

            for (int i = 0; i < points.Count; i = i + 4) {
                long headerType;
                if (i == 0) headerType = CalcHeader;
                else headerType = ContinuedRow;
                long jobID = doc.Connection.Jobs.Selected.ID;
#pragma warning disable CA1416 // 'user_name' is unsupported on: 'Android', 'browser', 'iOS'
                string username = doc.ApplicationObject.Username;
#pragma warning restore CA1416

                #region fill values
                commandString = @"update TB_REPORT_CONSTRUC set ";
                commandString += "CALC_TYPE='" + ((int)CalculationType.RightAngleCourse).ToString() + "', ";
                commandString += "CALC_DESCRIPTION='" + EscapeSql(csCalcDescription) + "', ";
                commandString += "CREATION_CODE=" + lCreationCode.ToString().Replace(",", ".") + ", ";
                commandString += "HEADER1=" + headerType.ToString().Replace(",", ".") + ", ";
                commandString += "JOB_ID=" + jobID.ToString().Replace(",", ".") + ", ";
                commandString += "ORIENTATION=" + dOrientation.ToString().Replace(",", ".") + ", ";

                commandString += "F_CLASS_NAME='" + EscapeSql(sFeatureClassName) + "', ";
                commandString += "P0=" + lFeatureID.ToString().Replace(",", ".") + ", ";
                // Only BaseLine gets its own label. Every other mode is recorded as point line
                // modus.
                if (modusOperandi == RightAngleMode.BaseLine) {
                    commandString += "VALUE_5='Base line modus', ";
                } else {
                    commandString += "VALUE_5='Point line modus', ";
                }
                // Slot j (0..3) of the row fills the numbered columns X(j+1), Y(j+1), Z(j+1),
                // A(j+1) and VALUE_(j+1). Slots past the end of the lists are left out.
                for (int j = 0; j < 4; j++) {
                    if (i + j < points.Count) {
                        Point3D pCurrent = (Point3D)points[i + j];
                        if (!Double.IsInfinity(pCurrent.X) && !Double.IsNaN(pCurrent.X))
                            commandString += "X" + (j + 1).ToString() + "=" + pCurrent.X.ToString().Replace(",", ".") + ", ";
                        else commandString += "X" + (j + 1).ToString() + "=null, ";
                        if (!Double.IsInfinity(pCurrent.Y) && !Double.IsNaN(pCurrent.Y))
                            commandString += "Y" + (j + 1).ToString() + "=" + pCurrent.Y.ToString().Replace(",", ".") + ", ";
                        else commandString += "Y" + (j + 1).ToString() + "=null, ";

                        // points, deltas and distances must have the same length and hold Point3D
                        // and boxed double values. The delta is stored in the Z column instead of
                        // a height.
                        double deltaCurrent = (double)deltas[i + j];
                        if (!Double.IsInfinity(deltaCurrent) && !Double.IsNaN(deltaCurrent))
                            commandString += "Z" + (j + 1).ToString() + "=" + deltaCurrent.ToString().Replace(",", ".") + ", ";
                        else commandString += "Z" + (j + 1).ToString() + "=null, ";

                        double distCurrent = (double)distances[i + j];
                        if (!Double.IsInfinity(distCurrent) && !Double.IsNaN(distCurrent))
                            commandString += "A" + (j + 1).ToString() + "=" + distCurrent.ToString().Replace(",", ".") + ", ";
                        else commandString += "A" + (j + 1).ToString() + "=null, ";

                        // comupute distance is a sum of delta and distance values 
                        double dist = distCurrent + deltaCurrent;
                        string columnName = null;
                        // The summed distance has no numbered column of its own, so slots 0..3
                        // borrow A5, A6, DIRECTION and ABSZISSE in that order.
                        switch (j) {
                            case 0: columnName = "A5"; break;
                            case 1: columnName = "A6"; break;
                            case 2: columnName = "DIRECTION"; break;                    
                            case 3: columnName = "ABSZISSE"; break;
                        }
                        if (!Double.IsInfinity(dist) && !Double.IsNaN(dist))
                            commandString += columnName + "=" + dist.ToString().Replace(",", ".") + ", ";
                        else commandString += columnName + "=null, ";
                        // Lines are labelled by their position across all rows. For example, i=4
                        // and j=1 give "Line 6".
                        commandString += "VALUE_" + (j + 1).ToString() + "='Line " + (i + j + 1).ToString() + "', ";
                    }
                }

                commandString += "VALUE_9='" + EscapeSql(senseOfRotation) + "', ";
                commandString += "VALUE_10='" + EscapeSql(unit) + "', ";
                if (!Double.IsInfinity(tolerance) && !Double.IsNaN(tolerance))
                    commandString += "TOLERANCE=" + tolerance.ToString().Replace(",", ".") + ", ";
                else commandString += "TOLERANCE=null, ";

                commandString += "USER_CREATED='" + EscapeSql(username) + "', ";
                commandString += "DATE_CREATED=" + doc.Connection.CreateSqlBuilder().GetSqlLiteral(DateTime.Now) + " ";
                // i is a multiple of 4, so i/4 selects the row created for this block. For
                // example, i=8 uses ldataset[2].
                commandString += "where ID=" + ldataset[i / 4].ToString().Replace(",", ".");
                #endregion
                using (Command updateCommand = new Command(commandString, doc.Connection)) {
                    object irow = updateCommand.ExecuteNonQuery();
                    if (irow == null) {
                        throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                    }
                    Int32 val = Convert.ToInt32(irow);
                    if (val != 1) {
                        throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                    }
                }
            }

            return true;
        }
        #endregion
        #region helper methods
        /// <summary>
        /// Each new row ID is the current maximum ID plus one, so an empty table yields 1 and a
        /// table whose highest ID is 41 yields 42. The value is read before it is inserted, so two
        /// writers calling this at the same moment can compute the same ID.
        /// </summary>
        private static long DefineAnID(Document doc) {
            long id = 0;
            string command = "SELECT max(ID) FROM TB_REPORT_CONSTRUC";
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteScalar();
                // Both a null result and DBNull mean the table has no rows, so numbering starts
                // again from 0 and the first ID becomes 1.
                if (irow == null || irow == System.DBNull.Value)
                    id = 0;
                else id = System.Convert.ToInt64(irow);
                return ++id;
            }
        }

        /// <summary>
        /// this function inserts a new dataset in the report table and return the id of the dataset
        /// </summary>
        /// <param name="doc">the current document</param>
        /// <returns>the id of the inserted dataset or -1 in case of an error</returns>
        private static long InsertNewDataset(Document doc) {
            // The ID comes from DefineAnID, so a row inserted here always gets the next number
            // above the current maximum.
            long ID = DefineAnID(doc);
            string command = string.Format("INSERT INTO {0} (ID) VALUES ({1})", CONSTRUCT_NAME_REPORT, ID.ToString());
            using (Command insertCommand = new Command(command, doc.Connection)) {
                object irow = insertCommand.ExecuteNonQuery();
                if (irow == null) {
                    throw new IMException(IMExceptionType.CstrctUncorrectSQLStatement);
                }
                // ExecuteNonQuery returns the number of affected rows, and a single-row insert
                // must report exactly 1; any other count is reported to the caller as -1 rather
                // than thrown.
                Int32 val = Convert.ToInt32(irow);
                if (val != 1) {
                    return -1;
                }
            }
            return ID;
        }

        /// <summary>
        /// escapes the single quotes of a value that is written into an sql string literal
        /// </summary>
        /// <param name="value">the value to escape</param>
        /// <returns>the escaped text or null</returns>
        private static string EscapeSql(object value) {
            // A null value stays null, so the caller's quotes produce the literal text '' in SQL,
            // which is an empty string and not a SQL NULL.
            if (value == null)
                return null;
            // Doubling each single quote keeps the value inside its SQL string literal. For
            // example, O'Brien becomes O''Brien.
            return value.ToString().Replace("'", "''");
        }
        #endregion
    }
}
