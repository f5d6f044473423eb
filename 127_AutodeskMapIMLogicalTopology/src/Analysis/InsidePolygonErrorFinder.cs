using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tracing;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LogicalTopology.Analysis
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// This class looks for:
    /// - Features without connection: features that are not connected at all - this function takes a feature 
    ///   class as a parameter and returns a list of all features in the passed feature class that are not 
    ///   connected to any feature
    /// - Features without connection to specified feature classes: this function takes a feature class A 
    ///   and a list of target feature classes and returns a list of all features in the provided feature class 
    ///   A that do not have a connection to any feature of any of the feature classes passed in the second 
    ///   parameter. The information of target feature classes must come in the form of a collection of
    ///   feature classes (e.g. a list of feature classes).
    /// - Features without connection that follows a specified topology flow: this function takes two parameters, 
    ///   the feature class from which the initial flow should start and a collection of flows 
    ///   (using the Flow data type of the logical topology) 
    ///   and returns a list of feature in the feature class passed in the first parameter that do not have a 
    ///   connection within the flow. For example if the flow class passed in the first parameter is Electric 
    ///   Orifice class and the ICollection of flows contains the Electric Flow (Device &gt; Electric Link &gt; Orifice), 
    ///   (Conductor &gt; Electric Link &gt; Orifice) and (Electric Link &gt; Electric Link &gt; Orifice), it will return a list 
    ///   of features that are Electric Orifice Features (or child class instances of the Electric Orifice class) 
    ///   that are not connected to any of the Electric Links upstream.
    /// - Features with multiple connections that follow a specified topology flow: this function takes 
    ///   two parameters, the feature class from which the initial flow should start and a collection of flows 
    ///   (using the Flow data type of the logical topology) and returns a list of feature in the feature class 
    ///   passed in the first parameter that have more than one connection within the flow. For example if the flow class 
    ///   passed in the first parameter is Electric Orifice class and the ICollection of flows contains the 
    ///   Electric Flow (Device &gt; Electric Link &gt; Orifice), (Conductor &gt; Electric Link &gt; Orifice) and (Electric Link &gt; 
    ///   Electric Link &gt; Orifice), it will return a list of features that are Electric Orifice Features 
    ///   (or child class instances of the Electric Orifice class) that are connected to multiple Electric Links upstream.
    /// All searches are restricted to features lying inside the given polygon.
    /// </summary>
    public class InsidePolygonErrorFinder : IErrorFinder
    {
        /// <summary>
        /// private string constant containing the SQL clause for not connected query
        /// </summary>
        private const string NOT_CONNECTED_CLAUSE =
            "not exists (select 1 from {0} where FID_FROM = f.{1} or FID_TO = f.{1}) and sdo_relate(f.{2}, :polygon, 'mask=inside querytype=WINDOW') = 'TRUE'";

        /// <summary>
        /// private string constant containing the SQL clause for not connected to specific feature class query
        /// </summary>
        private const string NOT_CONNECTED_TO_FCS_CLAUSE =
            "not exists (select 1 from {0} where (FID_FROM = f.{1} and {3}) or (FID_TO = f.{1} and {4})) and " +
            "sdo_relate(f.{2}, :polygon, 'mask=inside querytype=WINDOW') = 'TRUE'";

        /// <summary>
        /// private string constant containing the SQL clause for not connected within a flow query
        /// </summary>
        private const string NOT_CONNECTED_WITH_FLOW_CLAUSE =
            "not exists (select 1 from {0} where (FID_FROM = f.{1} and {3}) or (FID_TO = f.{1} and {4})) and " +
            "sdo_relate(f.{2}, :polygon, 'mask=inside querytype=WINDOW') = 'TRUE'";

        /// <summary>
        /// private string constant containing the SQL clause for multiple connection within a flow query
        /// </summary>
        private const string MULTIPLE_CONNECTED_WITH_FLOW_CLAUSE =
            "(select count(*) from {0} where (FID_FROM = f.{1} and {3}) or (fid_to = f.{1} AND {4}) ) > 1 and " +
            "sdo_relate(f.{2}, :polygon, 'mask=inside querytype=WINDOW') = 'TRUE'";

        /// <summary>
        /// Private Constant holding the name of the poly parameter
        /// </summary>
        private const string PARAMETER_POLY = "polygon";

        #region Fields
        /// <summary>
        /// Connection used for the DB queries
        /// </summary>
        private TBConnection connection;

        /// <summary>
        /// LogicalTopology Document from which the data comes from
        /// </summary>
        private LogicalTopology topology;

        /// <summary>
        /// Geometry to coersce the search in
        /// </summary>
        private Geometry geom;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for ErrorFinder to search for errors inside a polygon
        /// </summary>
        /// <param name="connection">DB connection</param>
        /// <param name="topology">LogicalTopology document for the topology</param>
        /// <param name="geom">Geometry used for searching for the errors</param>
        /// <exception cref="ArgumentNullException">If connection, topology or geometry is not passed in</exception>
        public InsidePolygonErrorFinder(TBConnection connection, LogicalTopology topology, Geometry geom)
        {
            // All three arguments are required. The geometry is reported under the name of its SQL
            // bind parameter, not as "geom".
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }

            if (geom == null)
            {
                throw new ArgumentNullException(PARAMETER_POLY);
            }

            this.connection = connection;
            this.topology = topology;
            this.geom = geom;
        }
        #region Features Without Connection

        #region IErrorFinder Members

        /// <summary>
        /// Searches for features that are not connected at all in the entire topology
        /// </summary>
        /// <returns>A list of features which are not connected at all</returns>
        public FeatureList FindFeaturesWithoutConnection()
        {
            // Stays null until the first spatial base class is searched, so this returns null, not
            // an empty list, when every base class is an attribute table.
            FeatureList featuresWithoutConnection = null;
            foreach (FeatureClass baseClass in this.topology.BaseClasses)
            {
                // Attribute tables are never searched; the per-class overloads also return an
                // empty list for them.
                if (baseClass.IsAttributeTable)
                {
                    // Skip bogus Base Class here
                    continue;
                }

                if (featuresWithoutConnection == null)
                {
                    // First search
                    featuresWithoutConnection = FindFeaturesWithoutConnection(baseClass);
                }
                else
                {
                    // Concat subsequent searches
                    featuresWithoutConnection.AddRange(FindFeaturesWithoutConnection(baseClass));
                }
            }
            return featuresWithoutConnection;
        }

        /// <summary>
        /// Searches for features of the feature class that are not connected at all
        /// </summary>
        /// <param name="fc">Feature class to perform the search on</param>
        /// <returns>A list of features of the searched feature class that are not connected at all</returns>
        /// <exception cref="ArgumentNullException">If input parameter fc is null</exception>
        public FeatureList FindFeaturesWithoutConnection(FeatureClass fc)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            if (fc.IsAttributeTable)
            {
                return new FeatureList();
            }

            // {0} is the connectivity table, {1} the feature's key column, {2} its geometry
            // column. A feature qualifies only if no connectivity row names it at either end and
            // its geometry lies inside the polygon. Under the Oracle INSIDE mask, a geometry
            // touching the polygon boundary does not qualify.
            var countString = string.Format(NOT_CONNECTED_CLAUSE,
                                            topology.ConnectivityClass.Name,
                                            fc.Attributes.PrimaryKey.Name,
                                            fc.Attributes.Geometry.Name);

            // The polygon is bound as a native geometry parameter converted through this class's
            // geometry attribute, so the SQL text is the same for every polygon.
            var queryParameter = new DataParameter(
                PARAMETER_POLY,
                DbDataType.Geometry,
                fc.Attributes.Geometry.GetParameterBindingValue(geom),
                System.Data.ParameterDirection.Input);

            return fc.GetFeatures(countString, new[] {queryParameter});
        }

        /// <summary>
        /// Finds features without connection to the specified feature classes
        /// </summary>
        /// <param name="fc">Feature class on which search is to be performed</param>
        /// <param name="targetFcs">A collection of feature classes on which features are to check if they have a connection or not</param>
        /// <returns>a List of features of the feature class fc that do not have connection to any feature of any of the feature classes of feature classes list</returns>
        public FeatureList FindFeaturesWithoutConnectionTo(FeatureClass fc, ICollection<FeatureClass> targetFcs)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            if (targetFcs == null)
            {
                throw new ArgumentNullException("targetFcs");
            }

            if (fc.IsAttributeTable)
            {
                return new FeatureList();
            }

            // Only targets that are base classes of this topology are kept; any other class is
            // dropped without error.
            var fcIdListForInClause = new List<long>();
            foreach (FeatureClass targetFc in targetFcs)
            {
                if (topology.BaseClasses.Contains(targetFc))
                {
                    fcIdListForInClause.Add(targetFc.ID);
                }
            }

            // An empty target list, or one with no base classes, gives an empty result, not every
            // feature in the polygon.
            if (fcIdListForInClause.Count == 0)
            {
                return new FeatureList();
            }

            string sqlInClause = null;
            IList<DataParameter> inParameters = null;

            // The condition is built with a literal {0} in place of the column name, so it can be
            // formatted twice below, once for each connection end. The ID values are passed as
            // bind parameters in the returned list.
            foreach (var sqlInClauseAndParameters in Autodesk.Map.IM.Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(connection, "{0}", DbDataType.Int64, fcIdListForInClause, topology.ConnectivityClass.Name, "F_CLASS_ID_FROM"))
            {
                // Exactly one condition chunk is expected. A second chunk means the ID list was
                // split, and the method throws instead of querying with a partial condition.
                if (sqlInClause != null)
                {
                    // Something wrong
                    throw new ArgumentOutOfRangeException("targetFcs");
                }

                sqlInClause = sqlInClauseAndParameters.Key;
                inParameters = sqlInClauseAndParameters.Value;
            }

            // The class ID of the other end is tested: F_CLASS_ID_TO when the feature is on the
            // FID_FROM side, F_CLASS_ID_FROM when it is on the FID_TO side. Example: a row with
            // FID_FROM = 7 and F_CLASS_ID_TO = 20 counts as a connection for feature 7 when class
            // 20 is a target.
            var countString = string.Format(NOT_CONNECTED_TO_FCS_CLAUSE,
                                            topology.ConnectivityClass.Name,
                                            fc.Attributes.PrimaryKey.Name,
                                            fc.Attributes.Geometry.Name,
                                            string.Format(sqlInClause, "F_CLASS_ID_TO"),
                                            string.Format(sqlInClause, "F_CLASS_ID_FROM")
                                           );

            // The polygon is appended to the list that already holds the IN-condition parameters,
            // so one list carries every bind of the query.
            inParameters.Add(new DataParameter(
                PARAMETER_POLY,
                DbDataType.Geometry,
                fc.Attributes.Geometry.GetParameterBindingValue(geom),
                System.Data.ParameterDirection.Input));

            return fc.GetFeatures(countString, inParameters);
        }
        #endregion


        /// <summary>
        /// Searches for features of the feature class that are not connected at all in the specified flow
        /// </summary>
        /// <param name="fc">Feature class to perform the search on</param>
        /// <param name="flows">A flow collection to perform the search on</param>
        /// <returns>A list of search results represents a list of features of the searched feature and flow</returns>
        /// <exception cref="ArgumentNullException">
        /// If input parameter fc or flow is null
        /// </exception>
        public FeatureList FindFeaturesWithoutConnection(FeatureClass fc, ICollection<LogicalTopology.Flow> flows)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            if (flows == null)
            {
                throw new ArgumentNullException("flows");
            }

            if (fc.IsAttributeTable)
            {
                return new FeatureList();
            }

            string flowConditionNegated;
            string flowCondition;
            // One condition is built for rows where the feature is on the FID_FROM side and one
            // for the FID_TO side. If building fails, no query runs and the method throws.
            if (!GlobalErrorFinder.BuildFlowConditions(flows, out flowConditionNegated, out flowCondition))
            {
                throw new ArgumentOutOfRangeException("flow");
            }

            // Slot {3} is paired with FID_FROM and {4} with FID_TO, so the two flow conditions
            // must not be swapped.
            var countString = string.Format(NOT_CONNECTED_WITH_FLOW_CLAUSE,
                                            topology.ConnectivityClass.Name,
                                            fc.Attributes.PrimaryKey.Name,
                                            fc.Attributes.Geometry.Name,
                                            flowConditionNegated,
                                            flowCondition
                                           );

            var queryParameter = new DataParameter(
                PARAMETER_POLY,
                DbDataType.Geometry,
                fc.Attributes.Geometry.GetParameterBindingValue(geom),
                System.Data.ParameterDirection.Input);

            return fc.GetFeatures(countString, new[] { queryParameter });            
        }

        #endregion

        #region Multiple Connections

        /// <summary>
        /// Searches for features of the feature class that have multiple connection in the specified flow
        /// </summary>
        /// <param name="fc">Feature class to perform the search on</param>
        /// <param name="flows">A flow collection to perform the search on</param>
        /// <returns>A list of search results represents a list of features of the searched feature and flow</returns>
        /// <exception cref="ArgumentNullException">
        /// If input parameter fc or flow is null
        /// </exception>
        public FeatureList FindFeaturesWithoutMultipleConnections(FeatureClass fc, ICollection<LogicalTopology.Flow> flows)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }

            if (flows == null)
            {
                throw new ArgumentNullException("flows");
            }

            if (fc.IsAttributeTable)
            {
                return new FeatureList();
            }

            string flowConditionNegated;
            string flowCondition;
            if (!GlobalErrorFinder.BuildFlowConditions(flows, out flowConditionNegated, out flowCondition))
            {
                throw new ArgumentOutOfRangeException("flow");
            }

            // Returns the features with more than one matching connectivity row, counted over both
            // ends. A feature with zero or one such row is left out.
            var countString = string.Format(MULTIPLE_CONNECTED_WITH_FLOW_CLAUSE,
                                            topology.ConnectivityClass.Name,
                                            fc.Attributes.PrimaryKey.Name,
                                            fc.Attributes.Geometry.Name,
                                            flowConditionNegated,
                                            flowCondition
                                           );

            var queryParameter = new DataParameter(
                PARAMETER_POLY,
                DbDataType.Geometry,
                fc.Attributes.Geometry.GetParameterBindingValue(geom),
                System.Data.ParameterDirection.Input);

            return fc.GetFeatures(countString, new[] { queryParameter });
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Dispose of this object
        /// </summary>
        public void Dispose()
        {
            // pass true as parameter so we dispose of our stuff
            Dispose(true);
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">States if the object must be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            //
            // We have no unmanaged resources in this class yet.
            //
        }
        #endregion
        #endregion

        /// <summary>
        /// Gets the job perimeter that applies to the given topology within the given job.
        /// </summary>
        /// <param name="topology">The logical topology</param>
        /// <param name="job">The job whose perimeters are searched</param>
        /// <returns>The matching job perimeter or null</returns>
        [CanBeNull]
        public static JobPerimeter GetPerimeter(LogicalTopology topology, Job job)
        {
            // get common perimeter feature class from data feature classes
            long? perimeterFcId = null;
            // A common perimeter class exists only if every spatial defining class reports the
            // same perimeter class ID. A negative ID means the class has none.
            foreach (FeatureClass fc in topology.DefiningFeatureClasses)
            {
                if (fc.IsAttributeTable)
                {
                    // Skip bogus Base Class here
                    continue;
                }

                long fcid = fc.PerimeterFeatureClassID;
                // If the first spatial class has no perimeter, the loop stops with no common
                // perimeter, whatever later classes report.
                if (!perimeterFcId.HasValue)
                {
                    // The first feature class with a perimeter.
                    if (fcid < 0)
                    {
                        // from this point no further feature classes should have a perimeter
                        break;
                    }
                    perimeterFcId = fcid;
                }
                else if (fcid < 0 || fcid != perimeterFcId.Value)
                {
                    // in case of a second (different) perimeter, or no perimeter, result is no common perimeter
                    perimeterFcId = null;
                    // Example: classes reporting 12, 12, 15 end with no common perimeter, and so
                    // do 12, 12, -1.
                    break;
                }
            }

            // get one of the job perimeters

            // priorities:
            // 1. For system topology (topologyID = -1) and the same perimeter feature class ID
            // 2. For system topology (topologyID = -1) without a perimeter feature class

            // Note: perimeters from other topologies are irrelevant!
            JobPerimeter[] perimeters = job.GetJobPerimeters();
            JobPerimeter jobPerimeter = null;
            // First choice is a perimeter with negative TopologyID whose feature class matches the
            // common perimeter class.
            if (perimeterFcId != null)
            {
                jobPerimeter = perimeters.Where(p =>
                                                p.TopologyID < 0 &&
                                                perimeterFcId == p.FeatureClassID).FirstOrDefault();
            }

            // The fallback is also used when no common class was found: a perimeter with negative
            // TopologyID and no feature class. Perimeters with a non-negative TopologyID are never
            // returned.
            if (jobPerimeter == null)
            {
                jobPerimeter = perimeters.Where(p => p.TopologyID < 0 && p.FeatureClassID < 0).FirstOrDefault();
            }

            // Null when the job holds neither kind of perimeter.
            return jobPerimeter;
        }

    }
}
