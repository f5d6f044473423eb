using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Intersection
{
    /// <summary>
    /// This class adjust area nominal after intersection.
    /// </summary>
    internal class AdjustArea
    {
        #region private fields

        /// <summary>
        /// The active database connection
        /// </summary>
        private readonly TBConnection mConn;

        /// <summary>
        /// Intersection object
        /// </summary>
        private readonly Data.Intersection mIntersection;

        /// <summary>
        /// The job in which edits will be saved
        /// </summary>
        private readonly Job mJob;

        /// <summary>
        /// The FIDs of features in the primary feature class that became dirty as a result of the secondary intersection.
        /// </summary>
        private ICollection<long> _primaryFeatures;

        #endregion private fields

        #region public constructor

        /// <summary>
        /// Initializes a new instance of the AdjustArea class.
        /// </summary>
        /// <param name="conn">Database connection.</param>
        /// <param name="intersection">Intersection object.</param>
        public AdjustArea(TBConnection conn, Data.Intersection intersection)
        {
            mConn = conn;
            mIntersection = intersection;
            // The job selected at construction is kept because the private methods switch the
            // selected job. It also stands in whenever a configured job ID is 0.
            mJob = conn.Jobs.Selected;
        }

        #endregion public constructor

        #region public methods

        /// <summary>
        /// Calculate the difference and compare it with tolerance. If the difference is greater than the tolerance adjust the data in the database.
        /// </summary>
        public void Execute()
        {
            ArrayList fids = new ArrayList();
            ArrayList nominals = new ArrayList();
            GetDiffNominal(fids, nominals);
            // Nothing is updated when no primary exceeds the tolerance.
            if ((fids.Count > 0) && (nominals.Count > 0))
            {
                // The first pass picks the largest piece only among secondary features that pass
                // the exclude clause. If no piece qualifies, nothing is updated and the difference
                // remains.
                AdjustAreaNominal(fids, nominals, true); // adjust area if the difference is more than the tolerance
                fids.Clear();
                nominals.Clear();

                // The differences are recalculated after the first pass, so only primaries still
                // outside the tolerance are handled again, this time without the exclude clause.
                GetDiffNominal(fids, nominals);
                AdjustAreaNominal(fids, nominals, false); // adjust again
            }
        }

        /// <summary>
        /// Set condition for calculating difference nominal.
        /// </summary>
        /// <param name="primaryFeatures">The FIDs of features in the primary feature class that became dirty as a result of the secondary intersection.</param>
        public void SetCondition(ICollection<long> primaryFeatures)
        {
            _primaryFeatures = primaryFeatures;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Gets the calculated DiffNominal and adds it with its fid to the given lists when it exceeds the tolerance.
        /// </summary>
        /// <param name="fids">IList of fids.</param>
        /// <param name="nominals">IList of nominals.</param>
        private void GetDiffNominal(IList fids, IList nominals)
        {
            // Differences are read in the primary job. A job ID of 0 means the job that was
            // selected at construction.
            mConn.Jobs.Selected = mIntersection.PrimJobID == 0 ? mJob : mConn.Jobs[mIntersection.PrimJobID];
            var sqlWhereCondition = string.Empty;
            IList<DataParameter> parameters = null;

            // SetCondition must be called before Execute. With an empty collection no FID filter
            // is added, so every primary that has intersection pieces is checked.
            var conditions = new List<KeyValuePair<string, IList<DataParameter>>>();
            if (_primaryFeatures.Count > 0)
            {
                foreach (var condition in mConn.BuildMultipleInConditionsEnumerable(
                        "l.fid",
                        _primaryFeatures,
                        mIntersection.PrimaryFeatureClass.Attributes.PrimaryKey))
                {
                    conditions.Add(new KeyValuePair<string, IList<DataParameter>>("and " + condition.Key + " ", condition.Value));
                }
            }
            else
            {
                conditions.Add(new KeyValuePair<string, IList<DataParameter>>(sqlWhereCondition, parameters));
            }

            foreach (var chunk in conditions)
            {
                sqlWhereCondition = chunk.Key;
                parameters = chunk.Value;

                var sqlBuilder = mConn.CreateSqlBuilder();
                StringBuilder sqlStrBuilder = new StringBuilder();
                sqlStrBuilder.Append("select k.fid_prim,");
                // IfNull turns a null sum or a null nominal into a difference of 0, which never
                // exceeds the tolerance.
                sqlStrBuilder.Append(sqlBuilder.BuildIfNullCondition("l.AREA_NOMINAL - sum(k.AREA_NOMINAL)", "0"));
                sqlStrBuilder.Append("as DiffNominal,");
                sqlStrBuilder.Append(sqlBuilder.BuildIfNullCondition("l.AREA - sum(k.AREA)", "0"));
                sqlStrBuilder.Append("as DiffGerechnet ");
            
                sqlStrBuilder.Append("from ");
                sqlStrBuilder.Append(mIntersection.PrimaryFeatureClass.Name);
                sqlStrBuilder.Append(" l, ");
                sqlStrBuilder.Append(mIntersection.IntersectionFeatureClass.Name);
                sqlStrBuilder.Append(" k ");

                sqlStrBuilder.Append("where l.FID = k.FID_PRIM ");
                sqlStrBuilder.Append(sqlWhereCondition);
                // The primary's AREA_NOMINAL and AREA are grouped because they are selected alongside
                // the aggregates.
                sqlStrBuilder.Append("group by k.FID_PRIM, l.AREA_NOMINAL, l.AREA");

                using (Command cmd = new Command(sqlStrBuilder.ToString(), mConn))
                {
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }

                    using (DataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            double diffNominal = 0;
                            // A missing value is treated as no difference.
                            if (dr["DiffNominal"] != null)
                            {
                                diffNominal = Convert.ToDouble(dr["DiffNominal"]);
                            }

                            // A difference exactly equal to the tolerance is not adjusted. The
                            // absolute value is used, so both surplus and shortfall count.
                            if (Convert.ToDouble(Math.Abs(diffNominal)) > mIntersection.ToleranceAdjustAreaNominal)
                            {
                                fids.Add(Convert.ToInt64(dr["fid_prim"]));
                                nominals.Add(diffNominal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the database with new nominal in the area with maximum value.
        /// </summary>
        /// <param name="fids">IList of fids.</param>
        /// <param name="nominals">IList of nominals.</param>
        /// <param name="useExclude">true if exclude clause must be used, false otherwise.</param>
        private void AdjustAreaNominal(IList fids, IList nominals, bool useExclude)
        {
            // Updates are written in the secondary job, with the same fallback to the
            // construction-time job for ID 0.
            mConn.Jobs.Selected = mIntersection.SecJobID == 0 ? mJob : mConn.Jobs[mIntersection.SecJobID];
            string tempExclude = "";
            if (!useExclude)
            {
                // The second pass ignores the exclude clause so that any largest piece can take
                // the remainder.
                tempExclude = "";
            }
            else
            {
                // An empty exclude clause adds no condition to the subquery.
                if (mIntersection.WhereClauseExclude.Length != 0)
                {
                    tempExclude = " and (" + mIntersection.WhereClauseExclude + ")";
                }
            }

            for (int i = 0; i < fids.Count; i++)
            {
                // Invariant culture keeps the decimal point as '.' so the number is valid inside
                // the SQL text.
                string nominal = Convert.ToString(nominals[i], CultureInfo.InvariantCulture);
                string fid = Convert.ToString(fids[i], CultureInfo.InvariantCulture);
                // Adds the difference to the piece whose AREA equals the largest AREA among this
                // primary's pieces. For example, nominal 100 with pieces of 60 and 38 gives 2, so
                // the 60 piece becomes 62. Every piece tied at that maximum receives the full
                // difference.
                String sqlUpdate = "update " + mIntersection.IntersectionFeatureClass.Name + " set AREA_NOMINAL = AREA_NOMINAL + (" + nominal + ") where fid_prim = " + fid + " and AREA =" +
                "(select max(i.AREA) from  " + mIntersection.IntersectionFeatureClass.Name + " i, " + mIntersection.SecondaryFeatureClass.Name + " s " +
                "where i.fid_prim = " + fid + " and s.FID = i.fid_sec " + tempExclude + ")";
                using (Command cmdUpdate = new Command(sqlUpdate, mConn))
                {
                    cmdUpdate.ExecuteNonQuery();
                }
            }
        }

        #endregion private methods
    }
}
