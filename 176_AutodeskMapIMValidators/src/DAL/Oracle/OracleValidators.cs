/*
 * Oracle Spatial checks on a feature class's GEOM column, each turning problems into
 * ValidationResult entries keyed by feature FID and class ID. Most checks run one SQL query
 * against the class table on the feature class's own connection and convert each returned row into
 * a result. The spatial check instead calls a stored procedure owned by the TBSys connection's
 * Oracle user and, when that procedure reports a problem, hands the collection work to
 * SpatialValidator. Commands and readers are disposed per query, and every method returns a fresh
 * collection that stays empty when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Validators.DAL.Oracle
{
    /// <summary>
    /// Overrides all six checks of IValidators on top of CommonValidators; ValidatorsFactory
    /// registers it for connections whose database type is "Oracle".
    /// </summary>
    internal class OracleValidators : CommonValidators
    {
        [NotNull]
        public override ICollection<ValidationResult> ValidateNullGeometry([NotNull] FeatureClass featureClass, params NullGeomValidator.nullvalidate[] arguments)
        {
            ICollection<ValidationResult> resultColl = new List<ValidationResult>();

            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            // Relationship and view classes are skipped and yield an empty collection.
            if (featureClass.Type != FeatureClassType.Relationship && featureClass.Type != FeatureClassType.View)
            {
                StringBuilder queryString = new StringBuilder();
                string validatorText = string.Empty;

                // Each pass replaces both queryString and validatorText, so the message attached
                // to the rows always matches the query that found them.
                foreach (NullGeomValidator.nullvalidate argument in arguments)
                {
                    switch (argument)
                    {
                        case NullGeomValidator.nullvalidate.geom:
                            queryString = new StringBuilder();
                            queryString.AppendFormat("select distinct t.FID from {0} t where  GEOM is null", featureClass.Name);
                            validatorText = Properties.Resources.geomIsNull;
                            break;

                        case NullGeomValidator.nullvalidate.eleminfo:
                            queryString = new StringBuilder();
                            queryString.AppendFormat("select distinct t.FID from {0} t where t.GEOM.SDO_ELEM_INFO is null", featureClass.Name);
                            validatorText = Properties.Resources.geomSdoElemInfoIsNull;
                            break;

                        case NullGeomValidator.nullvalidate.ordinates:
                            queryString = new StringBuilder();
                            queryString.AppendFormat("select distinct t.FID from {0} t where GEOM.SDO_ORDINATES is null", featureClass.Name);
                            validatorText = Properties.Resources.geomSdoOrdinatesIsNull;
                            break;

                        case NullGeomValidator.nullvalidate.gtype:
                            queryString = new StringBuilder();
                            // The extra "GEOM is not null" keeps features with no geometry at all
                            // from being reported again here; the geom check covers those.
                            queryString.AppendFormat("select distinct t.FID from {0} t where t.GEOM.SDO_GTYPE is null AND t.GEOM is not null", featureClass.Name);
                            validatorText = Properties.Resources.geomSdoGTypeIsNull;
                            break;

                        case NullGeomValidator.nullvalidate.point:
                            queryString = new StringBuilder();
                            queryString.AppendFormat("select distinct t.FID from {0} t where t.GEOM.SDO_POINT is null", featureClass.Name);
                            validatorText = Properties.Resources.geomSdoPointIsNull;
                            break;

                        case NullGeomValidator.nullvalidate.pointX:
                            queryString = new StringBuilder();
                            queryString.AppendFormat("select distinct t.FID from {0} t where t.GEOM.SDO_POINT.X is null", featureClass.Name);
                            validatorText = Properties.Resources.geomSdoPointXIsNull;
                            break;

                        case NullGeomValidator.nullvalidate.pointY:
                            queryString = new StringBuilder();
                            queryString.AppendFormat("select distinct t.FID from {0} t where t.GEOM.SDO_POINT.Y is null", featureClass.Name);
                            validatorText = Properties.Resources.geomSdoPointYIsNull;
                            break;

                        case NullGeomValidator.nullvalidate.srid:
                            queryString = new StringBuilder();
                            queryString.AppendFormat("select distinct t.FID from {0} t where   t.GEOM.SDO_SRID is null", featureClass.Name);
                            validatorText = Properties.Resources.geomSdoSridIsNull;
                            break;
                    }

                    // Executed inside the loop, once per argument, before the next case overwrites
                    // the query.
                    using (Command command = new Command(queryString.ToString(), featureClass.Connection))
                    {
                        using (DataReader dr = command.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // dr[0] is the FID; Convert.ToInt64 turns the provider's numeric
                                // value into a long, and each hit is tagged as NullGeometry.
                                resultColl.Add(new ValidationResult(featureClass, System.Convert.ToInt64(dr[0]), featureClass.ID,
                                    validatorText, 0, ValidatorType.NullGeometry));
                            }
                        }
                    }
                }
            }
            return resultColl;
        }

        [NotNull]
        public override ICollection<ValidationResult> ValidateSpatial([NotNull] FeatureClass featureClass)
        {
            // Single-class variant: the stored procedure receives only the class name.
            return ValidateSpatial(featureClass, false);
        }

        [NotNull]
        public override ICollection<ValidationResult> ValidateSpatialAllJob([NotNull] FeatureClass featureClass)
        {
            // Same procedure, with the extra allFeatures parameter set to 1.
            return ValidateSpatial(featureClass, true);
        }

        [NotNull]
        private ICollection<ValidationResult> ValidateSpatial([NotNull] FeatureClass featureClass, bool allFeatures)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            ICollection<ValidationResult> resultColl = new List<ValidationResult>();

            // The procedure lives in the TBSys user's schema, so that connection's Oracle
            // identifier supplies the owner name; a non-Oracle TBSys connection is rejected with
            // ArgumentException.
            var tbSysIdentifier = featureClass.Connection.TBSysConnection.Identifier as Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;

            if (tbSysIdentifier == null)
            {
                throw new System.ArgumentException("tbsys connection is not an Oracle connection");
            }
            // Example: a TBSys user named TBSYS gives "TBSYS.featureclass.validateGeometry".
            string procName = string.Format("{0}.featureclass.validateGeometry", tbSysIdentifier.UserName);
            using (var cmd = new Command(procName, featureClass.Connection))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                DataParameter prm = new DataParameter("FeatureClassName", DbDataType.String, featureClass.Name, ParameterDirection.Input);
                cmd.Parameters.Add(prm);

                // Only added when requested, so in the single-class case the procedure gets one
                // input parameter.
                if (allFeatures)
                {
                    prm = new DataParameter("allFeatures", DbDataType.Int32, 1, ParameterDirection.Input);
                    cmd.Parameters.Add(prm);
                }

                // Declared as ReturnValue so that after ExecuteNonQuery prm.Value holds the
                // function result; prm now refers to this parameter, not the inputs.
                prm = new DataParameter("RESULT", DbDataType.Int32, ParameterDirection.ReturnValue);
                cmd.Parameters.Add(prm);

                cmd.ExecuteNonQuery();

                int returnValue = System.Convert.ToInt32(prm.Value);

                if (returnValue != 1)
                {
                    resultColl = SpatialValidator.GetInvalidGeometries(featureClass);
                }
            }

            return resultColl;
        }


        [NotNull]
        public override ICollection<ValidationResult> ValidateGeometryType([NotNull] FeatureClass featureClass)
        {
            var resultColl = new List<ValidationResult>();

            var fcType = featureClass.Type;

            //_2 means 2D, _3  means 3D -> ignore, we have 2D and 3D features in database
            string expTypes = string.Empty;
            // Types not listed here, as well as Relationship and View, leave expTypes empty, and
            // the method returns an empty collection without querying.
            switch (fcType)
            {
                case (FeatureClassType.Point):
                    expTypes = "1";//point
                    break;
                case (FeatureClassType.Collection):
                    expTypes = "1,2,3,4,5,6,7";// collection
                    break;
                case (FeatureClassType.Polygon):
                    expTypes = "2";//polygon
                    break;
                case (FeatureClassType.CompoundPolygon):
                    expTypes = "3,7";//multipolygon, polygon
                    break;
                case (FeatureClassType.LineString):
                    expTypes = "2";//line
                    break;
                case (FeatureClassType.Centroid):
                    expTypes = "1";//centroid
                    break;
                case (FeatureClassType.Relationship):
                case (FeatureClassType.View):
                    expTypes = ""; // relation, join
                    break;
            }

            if (string.IsNullOrEmpty(expTypes))
            {
                return (ICollection<ValidationResult>)resultColl;
            }

            string query = string.Format(@"select f.FID from {0} f where f.GEOM is not null and not mod(f.GEOM.SDO_GTYPE, 1000) in ({1})", featureClass.Name, expTypes);

            using (Command command = new Command(query, featureClass.Connection))
            {
                command.CommandType = CommandType.Text;
                using (DataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        long fid = (long)dr[0];
                        // The message names the expected class type, not the geometry type that
                        // was found.
                        var descrMessage = string.Format(Properties.Resources.ValidateGeometryTypeMessage, fcType.ToString());
                        var invalidGeometries = SpatialValidator.GetInvalidGeometries(featureClass);
                        var result = new ValidationResult(featureClass, fid, featureClass.ID, descrMessage, 0, ValidatorType.SpatialErrors);
                        resultColl.Add(result);
                    }
                }
            }

            return resultColl;
        }


        [NotNull]
        public override ICollection<ValidationResult> ValidateTooManyVertices([NotNull] FeatureClass featureClass, double amountOfVertices)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            ICollection<ValidationResult> resultColl = new List<ValidationResult>();

            // Example: Dimensions 2 and amountOfVertices 100 give "having count(t.column_value) >
            // 200"; a feature with 404 ordinates is returned with 404 / 2 = 202 as its vertex
            // count.
            string queryString = "select distinct fid, count(t.column_value) / " + featureClass.Dimensions + " from " + featureClass.Name + " s, table(s.geom.sdo_ordinates) t group by s.fid having count(t.column_value) > " + (amountOfVertices * featureClass.Dimensions);
            using (Command command = new Command(queryString, featureClass.Connection))
            {
                using (DataReader dr = command.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // dr[1] is the computed vertex count shown in the
                        // elementWithNumberOfVertices message.
                        resultColl.Add(new ValidationResult(featureClass, System.Convert.ToInt64(dr[0]), featureClass.ID,
                                 string.Format(Properties.Resources.elementWithNumberOfVertices, dr[1]), 0, ValidatorType.TooManyVertices));
                    }
                }
            }

            return resultColl;
        }

        [NotNull]
        public override ICollection<ValidationResult> ValidateRedundancy([NotNull] FeatureClass featureClass, bool isLine)
        {
            ICollection<ValidationResult> resultColl = new List<ValidationResult>();

            if (featureClass.Dimensions == 2)
            {
                // The self-join with f.FID > g.FID reports each equal pair once, flagging the
                // higher FID; distinct collapses a feature equal to several lower ones into one
                // row. With FIDs 5, 7 and 9 all equal, the result is 7 and 9.
                string query = "select distinct f.FID, {1} from {0} f, {0} g where SDO_RELATE(f.GEOM, g.GEOM, 'mask=EQUAL') = 'TRUE' and f.FID > g.FID";
                // SEQUENCE_NUMBER is selected only when the attribute exists with an integer or
                // double type; otherwise the literal null takes its place in the select list.
                Autodesk.Map.IM.Data.Attribute sequenceAttribute = featureClass.Attributes["SEQUENCE_NUMBER"];
                var isSequenceNumberExists = sequenceAttribute != null &&
                    (sequenceAttribute.DbDataType == DbDataType.Int64 ||
                    sequenceAttribute.DbDataType == DbDataType.Int32 ||
                    sequenceAttribute.DbDataType == DbDataType.Int16 ||
                    sequenceAttribute.DbDataType == DbDataType.Double);
                query = string.Format(CultureInfo.InvariantCulture, query,
                                            featureClass.Name,
                                            isSequenceNumberExists ? "f.SEQUENCE_NUMBER" : "null");
                using (Command command = new Command(query, featureClass.Connection))
                {
                    using (DataReader dr = command.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // A null second column becomes 0, so classes without a usable
                            // SEQUENCE_NUMBER report 0 in that position.
                            resultColl.Add(new ValidationResult(featureClass, dr.GetInt64(0), featureClass.ID,
                                    Properties.Resources.elementWithEqualGeometries, dr.IsDBNull(1) ? 0 : dr.GetInt64(1), ValidatorType.RedundantGeometries));
                        }
                    }
                }
            }
            else if (featureClass.Dimensions == 3)
            {
                //SDO_ANYINTERACT(p.geometry, q.geometry) == 'TRUE' : Two 3D boundaries or solids are equal if they share the same boundary surface and if they have the two points Ps and Pe in common. Solids are also equal if they are interlocked.
                string query = "select f.FID, {1}, f.GEOM, g.GEOM from {0} f, {0} g where SDO_ANYINTERACT(f.GEOM, g.GEOM) = 'TRUE' and f.FID > g.FID";

                // SDO_ANYINTERACT returns only interacting pairs, so both geometries are selected
                // as well for the exact comparison below.
                Autodesk.Map.IM.Data.Attribute sequenceAttribute = featureClass.Attributes["SEQUENCE_NUMBER"];
                var isSequenceNumberExists = sequenceAttribute != null &&
                    (sequenceAttribute.DbDataType == DbDataType.Int64 ||
                    sequenceAttribute.DbDataType == DbDataType.Int32 ||
                    sequenceAttribute.DbDataType == DbDataType.Int16 ||
                    sequenceAttribute.DbDataType == DbDataType.Double);
                query = string.Format(CultureInfo.InvariantCulture, query,
                                            featureClass.Name,
                                            isSequenceNumberExists ? "f.SEQUENCE_NUMBER" : "null");
                using (Command command = new Command(query, featureClass.Connection))
                {
                    using (DataReader dr = command.ExecuteReader())
                    {
                        // Holds FIDs already reported; this query has no distinct, so a feature
                        // matching several lower FIDs would otherwise be added once per match.
                        var redundantSet = new Autodesk.Map.IM.Collections.Generic.HashSet<Int64>();
                        while (dr.Read())
                        {
                            var fid = dr.GetInt64(0);
                            if (!redundantSet.Contains(fid))
                            {
                                var geom1 = dr.GetGeometry(2);
                                var geom2 = dr.GetGeometry(3);
                                // Only pairs equal within featureClass.Tolerance in 3D count as
                                // redundant; other interacting pairs are skipped.
                                if (geom1.Tolerance3DEquals(geom2, featureClass.Tolerance))
                                {
                                    resultColl.Add(new ValidationResult(featureClass, dr.GetInt64(0), featureClass.ID,
                                        Properties.Resources.elementWithEqualGeometries, dr.IsDBNull(1) ? 0 : dr.GetInt64(1), ValidatorType.RedundantGeometries));
                                    redundantSet.Put(fid);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                throw new NotImplementedException();
            }
            return resultColl;
        }
    }
}
