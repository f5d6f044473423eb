using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Doc.Topologies;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;

namespace Autodesk.Map.IM.LogicalTopology.Analysis
{
	using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

	/// <summary>
	/// Finds connectivity errors by running SQL clauses against the connectivity table; pending
	/// edits are not read.
	/// </summary>
	public class GlobalErrorFinder : IErrorFinder, IDisposable
	{
		private const string NOT_CONNECTED_CLAUSE = "not exists (select 1 from {0} where FID_FROM = f.{1} or FID_TO = f.{1})";
		private const string NOT_CONNECTED_TO_FCS_CLAUSE = "not exists (select 1 from {0} where (FID_FROM = f.{1} and {2}) or (FID_TO = f.{1} and {3}))";
		/// <summary>
		/// {2} applies to links where the feature is FID_FROM and {3} to links where it is FID_TO,
		/// so the same flow is checked as seen from the feature.
		/// </summary>
		private const string NOT_CONNECTED_WITH_FLOW_CLAUSE = "not exists (select 1 from {0} where (FID_FROM = f.{1} and {2}) or (FID_TO = f.{1} and {3}))";

		/// <summary>
		/// Counts the matching links of each feature; more than one makes the feature an error.
		/// </summary>
		private const string MULTIPLE_CONNECTED_WITH_FLOW_CLAUSE = "(select count(*) from {0} " +
																   "where (FID_FROM = f.{1} and {2}) or (fid_to = f.{1} AND {3}) " +
																   ") > 1";

		private TBConnection connection;

		private LogicalTopology topology;

		public GlobalErrorFinder( TBConnection connection, LogicalTopology topology )
		{
			this.connection = connection;
			this.topology = topology;
		}

		/// <summary>
		/// Find all features of the topology with no connection. This includes all base classes.
		/// </summary>
		public FeatureList FindFeaturesWithoutConnection()
		{
			FeatureList resultingFeatures = null;
			// Returns null when the topology has no base classes; otherwise it returns one list
			// holding the results of all classes.
			foreach ( FeatureClass fc in topology.BaseClasses )
			{
				if ( resultingFeatures == null )
				{
					resultingFeatures = FindFeaturesWithoutConnection( fc );
				}
				else
				{
					resultingFeatures.AddRange( FindFeaturesWithoutConnection( fc ) );
				}
			}
			return resultingFeatures;
		}

		/// <summary>
		/// Finds features of the given feature class without any connection.
		/// </summary>
		/// <param name="fc">FeatureClass to search in.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public FeatureList FindFeaturesWithoutConnection( FeatureClass fc )
		{
			string clause = string.Format( NOT_CONNECTED_CLAUSE, topology.ConnectivityClass.Name, fc.Attributes.PrimaryKey.Name );
			return fc.GetFeatures( clause );
		}

		/// <summary>
		/// Finds features of the given feature class without any connection to the target FCs.
		/// </summary>
		/// <param name="fc">FeatureClass to search in.</param>
		/// <param name="targetFcs">Connected FeatureClasses to check.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public FeatureList FindFeaturesWithoutConnectionTo( FeatureClass fc, ICollection<FeatureClass> targetFcs )
		{
			List<long> targetIds = new List<long>();
			foreach ( FeatureClass targetFc in targetFcs )
			{
				// Target classes that are not base classes of the topology are ignored. If none
				// are left, the result is an empty list.
				if ( topology.BaseClasses.Contains( targetFc ) )
				{
					targetIds.Add( targetFc.ID );
				}
			}
			if ( targetIds.Count == 0 )
			{
				return new FeatureList();
			}
			string condition = null;
			IList<DataParameter> @params = null;
			foreach ( KeyValuePair<string, IList<DataParameter>> conditions in Autodesk.Map.IM.Data.DAL.Extensions.BuildMultipleInConditionsEnumerable( connection, "{0}", DbDataType.Int64, targetIds, topology.ConnectivityClass.Name, "F_CLASS_ID_FROM" ) )
			{
				// Only a single IN condition is handled; if the ids are split into more than one,
				// the call throws.
				if ( condition != null )
				{
					throw new ArgumentOutOfRangeException( nameof( targetFcs ) );
				}
				condition = conditions.Key;
				@params = conditions.Value;
			}
			// {0} in the condition is filled with the column of the opposite end: F_CLASS_ID_TO
			// when the feature is FID_FROM, and F_CLASS_ID_FROM when the feature is FID_TO.
			string clause = string.Format( NOT_CONNECTED_TO_FCS_CLAUSE, topology.ConnectivityClass.Name, fc.Attributes.PrimaryKey.Name, string.Format( condition, "F_CLASS_ID_TO" ), string.Format( condition, "F_CLASS_ID_FROM" ) );
			return fc.GetFeatures( clause, @params );
		}

		/// <summary>
		/// Finds features of the given feature class without any connection with the given flow.
		/// </summary>
		/// <param name="fc">FeatureClass to search in.</param>
		/// <param name="flows">Connected flows to check.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public FeatureList FindFeaturesWithoutConnection( FeatureClass fc, ICollection<Flow> flows )
		{
			if ( !BuildFlowConditions( flows, out string flowCondition, out string flowConditionReversed ) )
			{
				throw new ArgumentOutOfRangeException( "flow" );
			}
			string clause = string.Format( NOT_CONNECTED_WITH_FLOW_CLAUSE, topology.ConnectivityClass.Name, fc.Attributes.PrimaryKey.Name, flowCondition, flowConditionReversed );
			return fc.GetFeatures( true, clause );
		}

		/// <summary>
		/// Finds features of the given feature class with more than one connection with the given flow.
		/// </summary>
		/// <param name="fc">FeatureClass to search in.</param>
		/// <param name="flows">Connected flows to check.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public FeatureList FindFeaturesWithoutMultipleConnections( FeatureClass fc, ICollection<Flow> flows )
		{
			if ( !BuildFlowConditions( flows, out string flowCondition, out string flowConditionReversed ) )
			{
				throw new ArgumentOutOfRangeException( "flow" );
			}
			string clause = string.Format( MULTIPLE_CONNECTED_WITH_FLOW_CLAUSE, topology.ConnectivityClass.Name, fc.Attributes.PrimaryKey.Name, flowCondition, flowConditionReversed );
			return fc.GetFeatures( true, clause );
		}

		/// <summary>
		/// Builds a condition string for two flow-attribute.
		/// </summary>
		/// <param name="flows">Flow to use.</param>
		/// <param name="flowCondition">Condition for the FLOW attribute.</param>
		/// <param name="flowConditionReversed">Condition for the FLOW attribute in the reversed relation (from -> to)</param>
		internal static bool BuildFlowConditions( ICollection<Flow> flows, out string flowCondition, out string flowConditionReversed )
		{
			flowCondition = null;
			flowConditionReversed = null;
			// An empty set of flows is rejected, and so is any flow without bit 1 or bit 2 set.
			if ( flows.Count == 0 )
			{
				return false;
			}
			Collections.Generic.HashSet<Flow> resultFlows = new Collections.Generic.HashSet<Flow>();
			foreach ( Flow flow in flows )
			{
				if ( ( (int)flow & 3 ) == 0 )
				{
					return false;
				}
				resultFlows.Put( flow );
			}
			// Forward is 1, Backward 2 and Both 3 as stored in FLOW. Seen from the TO end, 1 and 2
			// swap, while 3 stays the same. Example: Forward alone gives "FLOW = 1" for the FROM
			// end and "FLOW = 2" for the TO end.
			if ( resultFlows.Contains( LogicalTopology.Flow.Forward ) )
			{
				if ( resultFlows.Contains( LogicalTopology.Flow.Backward ) )
				{
					// Forward together with Backward matches every flow except 3, or every flow
					// when Both is given too, whichever end the feature is.
					flowCondition = resultFlows.Contains( LogicalTopology.Flow.Both ) ? "1 = 1" : "not FLOW = 3";
					flowConditionReversed = flowCondition;
				}
				else if ( resultFlows.Contains( LogicalTopology.Flow.Both ) )
				{
					flowCondition = "FLOW in (1,3)";
					flowConditionReversed = "FLOW in (2,3)";
				}
				else
				{
					flowCondition = "FLOW = 1";
					flowConditionReversed = "FLOW = 2";
				}
			}
			else if ( resultFlows.Contains( LogicalTopology.Flow.Backward ) )
			{
				if ( resultFlows.Contains( LogicalTopology.Flow.Both ) )
				{
					flowCondition = "FLOW in (2,3)";
					flowConditionReversed = "FLOW in (1,3)";
				}
				else
				{
					flowCondition = "FLOW = 2";
					flowConditionReversed = "FLOW = 1";
				}
			}
			else if ( resultFlows.Contains( LogicalTopology.Flow.Both ) )
			{
				flowCondition = "FLOW = 3";
				flowConditionReversed = flowCondition;
			}
			else
			{
				// Reached only by a flow value with bit 1 or 2 set that is not 1, 2 or 3; in that
				// case every link matches.
				flowCondition = "1 = 1";
				flowConditionReversed = "1 = 1";
			}
			return true;
		}

		public void Dispose()
		{
			this.Dispose( true );
		}

		protected virtual void Dispose( bool disposing )
		{
		}
	}
}
