/*
 * Runs spatial queries against Oracle Spatial and turns the matching rows into Map IM features.
 * Each query builds SQL through the SqlCommandGenerator instance chosen by the SdoParameter, runs
 * it, and reloads the matching FIDs from the feature class. For two-dimensional classes the
 * database result is returned as it is. For three-dimensional classes the rows are only
 * candidates: they are refined in memory with param.FilterFeatures and, when IsNot is set, passed
 * through GetReverseFeatures. The reader helpers dispose the command they are given, so a command
 * cannot be reused after it is handed to them. Other methods query the TB_JOB_PERIMETER table to
 * relate features and jobs to job perimeters.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpatialQueryService.Properties;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Collections.Generic;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.SpatialQueryService
{
    /// <summary>
    /// Summary description for OracleSpatialService.
    /// </summary>
    internal partial class OracleSpatialService : ISpatialQueryService, ISQLManager, IService
    {
        #region ISpatialQueryService Members

        /// <summary>
        /// Returns null for every input, so callers must handle a null list rather than an empty
        /// one.
        /// </summary>
        public FeatureList GetFeatures(TBConnection cnn, long fidOne, long fidTwo, SdoParameter param)
        {
            return null;
        }

        public FeatureList GetFeatures(Geometry geom, FeatureClass fc, SdoParameter param)
        {
            // fidOnly is true only for two-dimensional classes. GetFeatureList reloads complete
            // features by FID in both cases, so this flag only shapes the generated SQL.
            bool fidOnly = fc.Dimensions == 2;
            //Generate SQL command object.
            Command cmd = GenerateSQLCommand(geom, fc, param, fidOnly);

            //Get features by command.
            if (fc.Dimensions == 2)
            {
                // Two-dimensional results skip the in-memory relation filter and the IsNot step
                // that the three-dimensional branch applies.
                return GetFeatureList(fc, cmd);
            }
            else
            {
                FeatureList ftList = GetFeatureList(fc, cmd);

                // For three-dimensional classes the SQL result is a set of candidates, and the
                // exact relation is checked here against the query geometry.
                ftList = param.FilterFeatures(this, ftList, geom);

                if (param.IsNot)
                {
                    // The reversal runs after filtering, so it works from the final matched set
                    // and not from the raw SQL candidates.
                    ftList = GetReverseFeatures(fc, ftList);
                }

                return ftList;
            }
        }

        /// <summary>
        /// Works like the (geom, fc, ...) overload and differs only in which Generate overload of
        /// the generator builds the SQL.
        /// </summary>
        public FeatureList GetFeatures(FeatureClass fc, Geometry geom, SdoParameter param)
        {
            bool fidOnly = fc.Dimensions == 2;
            //Generate SQL command object.
            Command cmd = GenerateSQLCommand(fc, geom, param, fidOnly);

            //Get features by command.
            if (fc.Dimensions == 2)
            {
                return GetFeatureList(fc, cmd);
            }
            else
            {
                FeatureList ftList = GetFeatureList(fc, cmd);

                ftList = param.FilterFeatures(this, ftList, geom);

                if (param.IsNot)
                {
                    ftList = GetReverseFeatures(fc, ftList);
                }

                return ftList;
            }
        }

        public FeatureList GetFeatures(FeatureClass fc, Geometry geom, double bufferValue, SdoParameter param)
        {
            bool fidOnly = fc.Dimensions == 2;
            //Generate SQL command object.
            Command cmd = GenerateSQLCommand(fc, geom, param, fidOnly);
            // Every ":geom" in the generated text is replaced so the relation is tested against
            // the buffered geometry. For example, "sdo_relate(f.geom, :geom, ...)" becomes
            // "sdo_relate(f.geom, FEATURE.GET_BUFFER(:geom, :radius), ...)". "f.geom" is left
            // alone because it has no colon.
            string sqlText = cmd.CommandText;
            sqlText = sqlText.Replace(":geom", "FEATURE.GET_BUFFER(:geom, :radius)");
            cmd.CommandText = sqlText;
            // Binds the :radius placeholder that the replacement above introduced. Without this
            // parameter the command would have an unbound variable.
            cmd.Parameters.Add(new DataParameter("radius", DbDataType.Double, bufferValue,
                ParameterDirection.Input));

            if (fc.Dimensions == 2)
            {
                return GetFeatureList(fc, cmd);
            }
            else
            {
                FeatureList ftList = GetFeatureList(fc, cmd);
                // For a point query, candidates are checked with AnyInteractChecker against the
                // point and the buffer distance instead of the SdoParameter filter. The tolerance
                // is twice the class tolerance, so 0.001 becomes 0.002.
                if (geom is Point)
                {
                    Tolerance tol = Tolerance.Create(fc.Tolerance * 2);
                    AnyInteractChecker checker = new AnyInteractChecker();
                    foreach (Feature ft in ftList)
                    {
                        if (!checker.Check(ft.Geometry, geom as Point, bufferValue, tol))
                        {
                            ftList.Remove(ft.FID);
                        }
                    }
                }
                else
                {
                    // Geometries that are not points are filtered against the original, unbuffered
                    // geometry.
                    ftList = param.FilterFeatures(this, ftList, geom);
                }

                if (param.IsNot)
                {
                    ftList = GetReverseFeatures(fc, ftList);
                }

                return ftList;
            }
        }

        public FeatureList GetFeatures(long fid, FeatureClass fc, SdoParameter param)
        {
            // The query is driven by an existing feature's FID instead of a supplied geometry.
            bool fidOnly = fc.Dimensions == 2;
            //Generate SQL command object.
            Command cmd = GenerateSQLCommand(fid, fc, param, fidOnly);

            //Get features by command.
            if (fc.Dimensions == 2)
            {
                return GetFeatureList(fc, cmd);
            }
            else
            {
                FeatureList ftList = GetFeatureList(fc, cmd);

                // The reference feature is fetched only when the SQL found candidates, so an empty
                // result skips that lookup.
                if (ftList.Count > 0)
                {
                    // The reference FID is resolved through the connection's feature classes, so
                    // it may belong to a class other than fc.
                    Feature ft = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid).GetFeature(fid);
                    // If the reference feature cannot be loaded, the candidates are kept without
                    // in-memory filtering.
                    if (ft != null)
                    {
                        ftList = param.FilterFeatures(this, ftList, ft.Geometry);
                    }
                }

                if (param.IsNot)
                {
                    ftList = GetReverseFeatures(fc, ftList);
                }

                return ftList;
            }
        }

        public FeatureList GetFeatures(FeatureClass fc, long fid, SdoParameter param)
        {
            // Mirrors the (fid, fc, ...) overload. Only the Generate overload called differs.
            bool fidOnly = fc.Dimensions == 2;
            //Generate SQL command object.
            Command cmd = GenerateSQLCommand(fc, fid, param, fidOnly);

            //Get features by command.
            if (fc.Dimensions == 2)
            {
                return GetFeatureList(fc, cmd);
            }
            else
            {
                FeatureList ftList = GetFeatureList(fc, cmd);

                if (ftList.Count > 0)
                {
                    Feature ft = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid).GetFeature(fid);
                    if (ft != null)
                    {
                        ftList = param.FilterFeatures(this, ftList, ft.Geometry);
                    }
                }

                if (param.IsNot)
                {
                    ftList = GetReverseFeatures(fc, ftList);
                }

                return ftList;
            }
        }

        public FeatureList GetFeatures(FeatureClass fcOne, FeatureClass fcTwo, SdoParameter param)
        {
            // Both classes must have the same number of dimensions, because the SQL and the
            // in-memory refinement treat them as one kind.
            if (fcOne.Dimensions != fcTwo.Dimensions)
            {
                throw new NotSupportedException(Resources.DifferentDimensionBetweenTwoFeatureClasses);
            }

            bool fidOnly = fcOne.Dimensions == 2;
            //Generate SQL command object.
            Command cmd = GenerateSQLCommand(fcOne, fcTwo, param, fidOnly);

            FeatureList ftListOne = null, ftListTwo = null;
            if (fcOne.Dimensions == 2 && fcTwo.Dimensions == 2)
            {
                // Only the first list is returned, and the partner list for fcTwo is discarded.
                // GetDualFeatureLists disposes cmd.
                GetDualFeatureLists(cmd, fcOne, fcTwo, out ftListOne, out ftListTwo);
                return ftListOne;
            }
            else if (fcOne.Dimensions == 3 && fcTwo.Dimensions == 3)
            {
                #region 3D relationship does not support yet in ORACLE!

                // All FIDs of fcTwo are fetched with an empty filter, and the query is run once
                // per FID. With 500 features in fcTwo that makes 500 round trips.
                long[] fIDs = fcTwo.GetFeatureIDs("");
                List<long> idsOne = new List<long>(), idsTwo = new List<long>();
                // The generated SQL must expose fcTwo's table under the alias g for this appended
                // condition to work. {0} is filled with each FID in the loop.
                string sqlText = cmd.CommandText + " AND g.fid={0}";
                // Only the text of the generated command is reused, so the original command is
                // released before the per-FID commands are created.
                cmd.Dispose();

                foreach (long id in fIDs)
                {
                    using (Command tmpCmd = new Command(string.Format(sqlText, id), fcOne.Connection))
                    using (DataReader rdr = tmpCmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            // Column 0 is the fcOne FID and column 1 is the fcTwo FID of each
                            // matching pair.
                            idsOne.Add(rdr.GetInt64(0));
                            idsTwo.Add(rdr.GetInt64(1));
                        }
                    }
                }
                if (idsOne.Count > 0)
                {
                    // The empty-list guard avoids calling GetFeatures with no IDs. An empty
                    // FeatureList is used instead.
                    ftListOne = fcOne.GetFeatures(true, idsOne);
                }
                else
                {
                    ftListOne = new FeatureList();
                }
                if (idsTwo.Count > 0)
                {
                    ftListTwo = fcTwo.GetFeatures(true, idsTwo);
                }
                else
                {
                    ftListTwo = new FeatureList();
                }

                FeatureList ftListOneFinal = new FeatureList();
                // Each fcTwo feature's geometry filters the whole fcOne candidate list, not just
                // its paired rows. The results are merged by FID, so an fcOne feature that matches
                // features 20 and 21 is added once.
                foreach (Feature ft in ftListTwo )
                {
                    FeatureList ftListSub = param.FilterFeatures(this, ftListOne, ft.Geometry);
                    foreach (Feature ftsub in ftListSub)
                    {
                        if (!ftListOneFinal.Contains(ftsub.FID))
                        {
                            ftListOneFinal.Add(ftsub);
                        }
                    }
                }
                ftListOne = ftListOneFinal;

                if (param.IsNot)
                {
                    // The reversal is taken against fcOne, because fcOne's features are what this
                    // method returns.
                    ftListOne = GetReverseFeatures(fcOne, ftListOne);
                }

                return ftListOne;
                #endregion
            }
            else
            {
                // Reached when both classes share a dimension count other than 2 or 3.
                throw new NotSupportedException(Resources.DifferentDimensionBetweenTwoFeatureClasses);
            }
        }

        public FeatureList GetFeatures(FeatureClass fc, Point minXY, Point maxXY, double bottomZ, double topZ)
        {
            // The two points give the XY extent and the Z values the vertical extent of the box.
            BoundingCube bbox = new BoundingCube(minXY.X, minXY.Y, maxXY.X, maxXY.Y, bottomZ, topZ);
            // The box is embedded in the SQL as a literal and not bound as a parameter.
            string geomLiteral = fc.Attributes.Geometry.GetSqlLiteral(bbox);

            if (fc.Dimensions == 2)
            {
                // Two-dimensional classes get an exact anyinteract test. GetFeatureList finds the
                // key column by the primary key attribute's name, so selecting "fid" works only
                // when that is the key's name. Otherwise PrimaryKeyNotInQueryException is thrown.
                string sqlText = string.Format(
                    "select f.fid, f.geom from {0} f where mdsys.sdo_relate(f.geom,{1},'mask=anyinteract')='TRUE'",
                    fc.Name, geomLiteral);
                return GetFeatureList(fc, new Command(sqlText, fc.Connection));
            }
            else
            {
                // Three-dimensional classes use SDO_FILTER, Oracle's index-based primary filter,
                // and no in-memory refinement follows here.
                string sqlText = string.Format("select f.fid, f.geom from {0} f where SDO_FILTER(f.GEOM,{1}) = 'TRUE'",
                    fc.Name, geomLiteral);
                return GetFeatureList(fc, new Command(sqlText, fc.Connection));
            }
        }

        #endregion

        #region ISQLManager Members

        /// <summary>
        /// Get DataSource with CommandText
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        public Command ExecuteSDONNWithNumberPara(string sqlText, TBConnection conn)
        {
            // An empty string is rejected as well as null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(sqlText))
            {
                throw new ArgumentNullException("sqlText is null");
            }
            if (conn == null)
            {
                throw new ArgumentNullException("conn is null");
            }
            // The command is returned without being executed. The caller owns it and must dispose
            // it.
            return new Command(sqlText, conn);
        }

        public FeatureList GetFeaturesInsideJobPerimeter(FeatureClass fc, string whereClause, double bufferValue,
            long jobPerimeterID, bool onlyFids)
        {
            // Finds features of fc that lie in the buffered perimeter whose id equals
            // jobPerimeterID.
            FeatureList fcList = new FeatureList();
            StringBuilder sqlText = new StringBuilder();
            // whereClause is inserted right after "f.geom is not null ", so it must be empty or
            // begin with a connective such as "and".
            sqlText.Append("select FID from {0} f , tb_job_perimeter p where f.geom is not null {1} ");
            if (fc.Dimensions == 2)
            {
                sqlText.Append("and sdo_relate(f.geom, feature.bufferFeature(p.geom, (select min(SDO_TOLERANCE) ");
            }
            else
            {
                // For a 3D class, the feature is flattened with to2D and buffered, and the
                // perimeter must contain that buffer. For a 2D class, the feature must lie inside
                // the buffered perimeter, so that branch asks for the inside mask instead.
                sqlText.Append(
                    "and sdo_relate(p.geom, feature.bufferFeature(feature.to2D(f.geom), (select min(SDO_TOLERANCE) ");
            }
            // The buffer tolerance is the smallest SDO_TOLERANCE in the GEOM column's dimension
            // info, looked up under the upper-cased table name.
            sqlText.Append("from table (select diminfo from user_sdo_geom_metadata m where m.TABLE_NAME = '{2}' ");
            sqlText.Append("and m.COLUMN_NAME = 'GEOM')), {3}), 'mask={5} querytype=window') = 'TRUE' ");
            sqlText.Append("and p.id = {4}");
            // bufferValue is formatted with the invariant culture, so 2.5 becomes "2.5" and not
            // "2,5" on a comma-decimal system. {5} selects the inside mask for two-dimensional
            // classes and contains for three-dimensional ones.
            string sqlTxt = string.Format(CultureInfo.CurrentCulture, sqlText.ToString(), fc.Name, whereClause,
                fc.Name.ToUpper(), bufferValue.ToString(CultureInfo.InvariantCulture), jobPerimeterID,
                fc.Dimensions == 2 ? "inside" : "contains");
            using (Command cmd = new Command(sqlTxt, fc.Connection))
            using (DataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    // Each matching FID is loaded on its own, with onlyFids passed through. FIDs
                    // that cannot be loaded are skipped.
                    Feature ft = fc.GetFeature(rdr.GetInt64(0), onlyFids, false);
                    if (ft != null)
                    {
                        fcList.Add(ft);
                    }
                }
            }
            return fcList;
        }

        public ArrayList GetIntersectedJobPerimeters(TBConnection connection, long jobID)
        {
            // Collects boxed long job IDs in an ArrayList.
            ArrayList jobIDs = new ArrayList();
            // Matches type 1 perimeters of other jobs that touch the given job's type 1 perimeter.
            // A job counts only if one of its topics has a selected state whose id is not 1.
            // Without DISTINCT, a job ID can appear more than once when several perimeter pairs
            // interact.
            string sqlText = "SELECT p1.job_id FROM TB_JOB_PERIMETER p1, TB_JOB_PERIMETER p2 where "
                             +
                             "sdo_relate(p1.geom, p2.geom, 'mask=anyinteract querytype=window') = 'TRUE' and exists ("
                             +
                             "select 1 from tb_job_topic jt, tb_job_topic_state jts, tb_job_state js where jt.id = jts.job_topic_id and jts.job_state_id = js.id and jts.selected = 1 "
                             +
                             "and js.id != 1 and jt.job_id = p1.job_id) and p1.job_perimeter_type_id = 1 and p2.job_perimeter_type_id = 1 "
                             + " and p1.job_id != p2.job_id";
            // The job id is bound as a parameter and not formatted into the text.
            sqlText += " and p2.job_id = :jobId";
            using (Command cmd = new Command(sqlText, connection))
            {
                cmd.Parameters.Add(new DataParameter("jobId", DbDataType.Int64, jobID, ParameterDirection.Input));

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        jobIDs.Add(reader.GetInt64(0));
                    }
                }
            }
            return jobIDs;
        }

        public List<long> GetPerimeterFeatures(FeatureClass perimeterFeatureClass, long jobID)
        {
            List<long> fids = new List<long>();
            StringBuilder sb = new StringBuilder();
            // Matches features whose geometry, flattened to 2D, is spatially equal to the job's
            // type 1 perimeter. The geometry column name comes from the class attributes, and
            // jobID is written into the SQL text.
            sb.AppendFormat(
                "select FID from {0} FC, {3} JP where SDO_EQUAL(JP.GEOM, FEATURE.TO2D(FC.{2})) = 'TRUE' and JP.JOB_ID = {1} and JP.JOB_PERIMETER_TYPE_ID = 1",
                perimeterFeatureClass.Name,
                jobID, perimeterFeatureClass.Attributes.Geometry.Name,
                "TB_JOB_PERIMETER");
            using (Command cmd = new Command(sb.ToString(), perimeterFeatureClass.Connection))
            using (DataReader rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                {
                    long fid = rdr.GetInt64(0);
                    fids.Add(fid);
                }
            }
            return fids;
        }


        public FeatureList GetFeaturesInteractedWithPerimeter(FeatureClass fc, long jobID, int perimeterType,
            SdoRelateParameter relateParam, bool withGeometry)
        {
            FeatureList ftl = new FeatureList();
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT t.fid, t.geom ");
            sb.AppendFormat("FROM {0} t, {1} p ", fc.Name, "TB_JOB_PERIMETER");
            // The argument order decides the direction of asymmetric masks. Two-dimensional
            // classes test the feature against the perimeter. Three-dimensional classes test the
            // perimeter against the flattened feature, so a mask such as inside reads the other
            // way.
            if (fc.Dimensions == 2)
            {
                sb.AppendFormat("WHERE sdo_relate(t.geom, p.geom, 'mask={0} querytype=window') = 'TRUE' ",
                    Spatial_Mask.GetString(relateParam.Mask));
            }
            else
            {
                sb.AppendFormat(
                    "WHERE sdo_relate(p.geom, feature.to2D(t.geom), 'mask={0} querytype=window') = 'TRUE' ",
                    Spatial_Mask.GetString(relateParam.Mask));
            }
            sb.Append("and p.job_id = :jobID and p.JOB_PERIMETER_TYPE_ID = :type");

            using (Command cmd = new Command(sb.ToString(), fc.Connection))
            {
                // The job id and perimeter type are bound as :jobID and :type and not written into
                // the text.
                DataParameter param = new DataParameter("jobID", DbDataType.Int64, ParameterDirection.Input);
                param.Value = jobID;
                cmd.Parameters.Add(param);

                // The perimeter type is bound as a Byte.
                param = new DataParameter("type", DbDataType.Byte, ParameterDirection.Input);
                param.Value = perimeterType;
                cmd.Parameters.Add(param);
                using (DataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        long fid = rdr.GetInt64(0);
                        Geometry geo = rdr.GetGeometry(1);

                        // Features are built directly from the returned FID and geometry instead
                        // of being reloaded through the feature class.
                        Feature ft = new Feature(fc, fid);
                        ft.Geometry = geo;
                        ftl.Add(ft);
                    }
                }
            }
            return ftl;
        }

        /// <summary>
        /// Each GenerateSQLCommand overload asks the generator instance chosen by param to build
        /// the command. The argument order picks the matching Generate overload.
        /// </summary>
        public Command GenerateSQLCommand(FeatureClass fc, Geometry geom, SdoParameter param, bool fidOnly)
        {
            return SqlCommandGenerator.GetInstance(param).Generate(fc, geom, fidOnly);
        }

        public Command GenerateSQLCommand(FeatureClass fc, long fid, SdoParameter param, bool fidOnly)
        {
            return SqlCommandGenerator.GetInstance(param).Generate(fc, fid, fidOnly);
        }

        public Command GenerateSQLCommand(FeatureClass fcOne, FeatureClass fcTwo, SdoParameter param, bool fidOnly)
        {
            return SqlCommandGenerator.GetInstance(param).Generate(fcOne, fcTwo, fidOnly);
        }

        public Command GenerateSQLCommand(Geometry geom, FeatureClass fc, SdoParameter param, bool fidOnly)
        {
            return SqlCommandGenerator.GetInstance(param).Generate(geom, fc, fidOnly);
        }

        public Command GenerateSQLCommand(long fid, FeatureClass fc, SdoParameter param, bool fidOnly)
        {
            return SqlCommandGenerator.GetInstance(param).Generate(fid, fc, fidOnly);
        }

        public FeatureList FilterFeatures(FeatureList features, Geometry geom, SpatialRelation relation)
        {
            // Keeps, in input order, the features whose geometry satisfies the relation with geom.
            // An empty input gives an empty list.
            FeatureList results = new FeatureList();
            foreach (Feature ft in features)
            {
                // The tolerance comes from each feature's own class and is twice that class's
                // tolerance, so one list may mix tolerances.
                Tolerance tol = Tolerance.Create(ft.FeatureClass.Tolerance * 2);
                if (SpatialRelationChecker.CheckRelation(ft.Geometry, geom, relation, tol))
                {
                    results.Add(ft);
                }
            }
            return results;
        }

        #endregion

        /// <summary>
        /// Get GeometryHolders which satisfy the given condition.
        /// </summary>
        /// <param name="fc">Source feature class.</param>
        /// <param name="cmd">Command object.</param>
        /// <returns>FeatureList object of result.</returns>
        public List<FeatureGeometry> GetFeatureGeometryList(FeatureClass fc, Command cmd)
        {
            // Expects column 0 to hold the FID and column 1 the geometry. The command is disposed
            // in finally on success and on failure.
            if (fc == null)
            {
                throw new ArgumentException("fc is null in GetFeatureList!", "fc");
            }

            List<FeatureGeometry> fgList = new List<FeatureGeometry>();

            try
            {
                using (DataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        #region get id and geometry
                        long fid = rdr.GetInt64(0);

                        Geometry geom = rdr.GetGeometry(1);

                        // One entry is added for each row, in reader order, with no de-duplication
                        // by FID.
                        fgList.Add(new FeatureGeometry(fid, geom));
                        #endregion
                    }
                }
                return fgList;
            }
            catch (System.Exception ex)
            {
                fgList = null;
                cmd.Dispose();
                throw ex;
            }
            finally
            {
                fgList = null;
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Get one dual GeometryHolder object which satisfy the given condition.
        /// </summary>
        /// <param name="cmd">Command object.</param>
        /// <param name="fcOne">Source feature class.</param>
        /// <param name="fcTwo">Target feature class.</param>
        /// <returns>Dual GeometryHolder object.</returns>
        public void GetDualFeatureGeometryList(Command cmd, FeatureClass fcOne, FeatureClass fcTwo,
            out List<FeatureGeometry> fgListOne, out List<FeatureGeometry> fgListTwo)
        {
            // Expects four columns: FID and geometry of fcOne at positions 0 and 1, then of fcTwo
            // at 2 and 3.
            if (fcOne == null || fcTwo == null)
            {
                throw new ArgumentNullException("fcOne or fcTwo", "fcOne or fcTwo is null!");
            }

            fgListOne = new List<FeatureGeometry>();
            fgListTwo = new List<FeatureGeometry>();

            try
            {
                using (DataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        #region get id and geometry
                        long fid = rdr.GetInt64(0);

                        Geometry geom = rdr.GetGeometry(1);

                        // One entry is added to each list per row, so index i of both lists
                        // describes the same pair. A feature that pairs with several others
                        // appears several times.
                        fgListOne.Add(new FeatureGeometry(fid, geom));
                        #endregion

                        #region get id and geometry
                        long fid1 = rdr.GetInt64(2);

                        Geometry geom1 = rdr.GetGeometry(3);

                        fgListTwo.Add(new FeatureGeometry(fid1, geom1));
                        #endregion
                    }
                }
                return;
            }
            catch (System.Exception ex)
            {
                cmd.Dispose();
                fgListOne = null;
                fgListTwo = null;
                throw ex;
            }
            finally
            {
                // The command is disposed whether reading succeeded or failed.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Get dual feature collections which satisfy the given condition.
        /// </summary>
        /// <param name="cmd">Command object.</param>
        /// <param name="fcOne">Source feature class.</param>
        /// <param name="fcTwo">Target feature class.</param>
        /// <returns>Dual feature collection.</returns>
        public void GetDualFeatureLists(Command cmd, FeatureClass fcOne, FeatureClass fcTwo, out FeatureList ftListOne,
            out FeatureList ftListTwo)
        {
            // Reads FID pairs from columns 0 and 1, then loads both classes' features by those
            // FIDs.
            List<long> fidsOne = new List<long>();
            List<long> fidsTwo = new List<long>();
            try
            {
                using (DataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        fidsOne.Add(rdr.GetInt64(0));
                        fidsTwo.Add(rdr.GetInt64(1));
                    }
                }

                // An empty ID list is not passed to GetFeatures, and an empty FeatureList is
                // returned instead.
                if (fidsOne.Count > 0)
                {
                    ftListOne = fcOne.GetFeatures(true, fidsOne);
                }
                else
                {
                    ftListOne = new FeatureList();
                }
                if (fidsTwo.Count > 0)
                {
                    ftListTwo = fcTwo.GetFeatures(true, fidsTwo);
                }
                else
                {
                    ftListTwo = new FeatureList();
                }
                return;
            }
            catch (System.Exception ex)
            {
                fidsOne = null;
                fidsTwo = null;
                cmd.Dispose();
                throw ex;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Get FeatureList which satisfy the given condition.
        /// </summary>
        /// <param name="fc">Source feature class.</param>
        /// <param name="cmd">Command object.</param>
        /// <returns>FeatureList object of result.</returns>
        public FeatureList GetFeatureList(FeatureClass fc, Command cmd)
        {
            // The command's rows are used only to collect FIDs. Full features are then reloaded
            // from fc, so any geometry the query selected is not used in the result.
            Rows rows = GetRowsWithCommand(fc, cmd);
            var fList = new FeatureList(rows);
            FeatureList results = fc.GetFeatures(true, fList.FIDs);
            return results;
        }

        /// <summary>
        /// Get FeatureList which satisfy the given condition.
        /// </summary>
        /// <param name="fc">Source feature class.</param>
        /// <param name="cmd">Command object.</param>
        /// <returns>FeatureList object of result.</returns>
        public List<long> GetFeatureIds(FeatureClass fc, Command cmd)
        {
            // Reads only column 0 as the FID. The command is disposed in finally.
            List<long> ids = new List<long>();

            try
            {
                using (DataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        #region get id and geometry
                        long fid = rdr.GetInt64(0);
                        ids.Add(fid);
                        #endregion
                    }
                }

                return ids;
            }
            catch (System.Exception ex)
            {
                ids = null;
                cmd.Dispose();
                throw ex;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Get rows which satisfy the given condition.
        /// </summary>
        /// <param name="fc">Source feature class.</param>
        /// <param name="cmd">Command object.</param>
        /// <returns>Row collection of result.</returns>
        private Rows GetRowsWithCommand(FeatureClass fc, Command cmd)
        {
            // Builds one key-only Row per result row whose primary key is not null. keys shares
            // equal key values, so duplicates reuse one stored object.
            Rows rows = new Rows();
            Autodesk.Map.IM.Collections.Generic.HashSet<object> keys = new Autodesk.Map.IM.Collections.Generic.HashSet<object>(fc.Attributes.Count);
            DataReader rdr = null;

            try
            {
                rdr = cmd.ExecuteReader();
                System.Data.DataTable schemaTable = rdr.GetSchemaTable();
                #region creat row for each id
                Row row = null;
                Attribute a = fc.Attributes.PrimaryKey;
                // index is the key's attribute position. Rows are matched to the reader by column
                // name instead.
                int index = fc.Attributes.IndexOf(a);
                int record_index = 0;
                try
                {
                    // This version's feature class has no "cache feature attribute" switch to set here.
                    // GetOrdinal throws IndexOutOfRangeException when the query does not select
                    // the primary key column, and the catch below turns that into
                    // PrimaryKeyNotInQueryException. If the primary key attribute is null, a.Name
                    // throws NullReferenceException instead, which is not caught here.
                    record_index = rdr.GetOrdinal(a.Name);
                }
                catch (IndexOutOfRangeException)
                {
                    throw new PrimaryKeyNotInQueryException(cmd.CommandText);
                }

                while (rdr.Read())
                {
                    // Result rows with a DBNull key are skipped and produce no Row.
                    if (a == null || rdr.GetValue(record_index) != System.DBNull.Value)
                    {
                        #region get key value and check if it cached
                        // Each Row is added when the next qualifying result row arrives. The last
                        // one is added after the loop, so every qualifying row is added exactly
                        // once.
                        if (row != null)
                        {
                            rows.Add(row);
                        }
                        // a == null: primary is null
                        if (a == null)
                        {
                            row = new Row(fc);
                        }
                        else
                        {
                            object val = rdr.GetValue(record_index);
                            //this happens when primary keys are stored as float value in ORACLE DB. 
                            //Get the value as float results in exception when storing the collection in dictionary
                            //which expects the value to be of int64
                            if ((val != DBNull.Value) && (a.Type == DataType.Double) && (a.Scale == 0))
                            {
                                // A key stored as a number with scale 0 is read as a double and
                                // converted, so 42.0 becomes 42 (Int64).
                                val = Convert.ToInt64(val);
                            }
                            // Put returns false when an equal key is already stored. TryGetItem
                            // then swaps val for that stored instance, so duplicate keys share one
                            // object.
                            if (!keys.Put(val))
                            {
                                keys.TryGetItem(val, out val);
                            }
                            // The Row carries only its key and the attribute list, which is enough
                            // for GetFeatureList to collect FIDs.
                            row = new Row(fc, val, fc.Attributes, false);
                        }
                        #endregion

                    }
                }
                #endregion

                if (row != null)
                {
                    rows.Add(row);
                }
            }
            catch (Exception.DbException.MissingSpatialIndexException e)
            {
                // The missing spatial index error is tagged with this class's table name before it
                // is rethrown, and the stack trace is kept.
                e.TableName = fc.Name;
                throw;
            }
            finally
            {
                // The reader is closed and the command disposed on every path, so the caller's
                // command cannot be run again.
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                    rdr = null;
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            return rows;
        }

        #region IService Members

        public bool IsCompatible(IService service)
        {
            // Reports itself as incompatible with every other service.
            return false;
        }

        public void RegisterRequiredServices()
        {
            //nothing to do.
        }

        /// <summary>
        /// Holds no resources of its own. Commands and readers are disposed by the methods that
        /// create or run them.
        /// </summary>
        public void Dispose()
        {
            //nothing to do
        }

        #endregion
    }
}
