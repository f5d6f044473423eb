/*
 * ElementFinder finds the features linked to a given feature through the connectivity class of a
 * logical topology. Each lookup first asks the getTransaction delegate for a transaction
 * container. If that container carries a topology transaction, links are read from its in-memory
 * data. Otherwise the container is disposed and the connectivity table is queried with SQL bound
 * to :fid. ConnectedFidsAndFcs and Connections(long) return raw id pairs or Connection records,
 * which ConnectedFeatures and Connections(long, FeatureClass) turn into loaded features by
 * grouping the ids per feature class. GetPossibleFcs limits ConnectedFeatures to classes that the
 * topology definitions allow as partners.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.LogicalTopology.Properties;
using JetBrains.Annotations;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

namespace Autodesk.Map.IM.LogicalTopology.Analysis
{
	using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

	/// <summary>
	/// This class returns features of a logical topology related to each other.
	/// Intention is to searching for features, which are connected to a feature and hold in an other feature class (e.g. points of a topologie line).
	/// </summary>
	public class ElementFinder : IElementFinder, IDisposable
	{
		/// <summary>
		/// Supplies the transaction container for each lookup; the constructor looks an instance up
		/// in the connection's UserTags, keyed by this delegate type.
		/// </summary>
		public delegate ITopologyTransactionContainer GetTransaction( LogicalTopology topology );

		/// <summary>
		/// Bound to the :fid placeholders in the SQL below; the value always goes in as a
		/// parameter, and only table and column names are formatted into the text.
		/// </summary>
		private static readonly string parameterName = "fid";

		private const string ATTR_FID = "FID";
		private const string ATTR_FID_FROM = "FID_FROM";
		private const string ATTR_FID_TO = "FID_TO";
		private const string ATTR_F_CLASS_ID_FROM = "F_CLASS_ID_FROM";
		private const string ATTR_F_CLASS_ID_TO = "F_CLASS_ID_TO";
		private const string ATTR_FLOW = "FLOW";

		/// <summary>
		/// Where clause for a candidate class: {0} is the connectivity table and {1} that class's
		/// primary key. It matches ids at the other end of any link touching :fid, whichever end
		/// :fid is on.
		/// </summary>
		private const string clauseFindConnectedCombined = "{1} in ( select FID_TO from {0} where FID_FROM = :fid union select FID_FROM from {0} where FID_TO = :fid)";
		/// <summary>
		/// Each row is the id and class id of the feature at the other end of a link; UNION drops
		/// duplicate rows.
		/// </summary>
		private const string sqlFindConnectedFidFcid = "select FID_FROM, F_CLASS_ID_FROM from {0} where FID_TO = :fid union select FID_TO, F_CLASS_ID_TO from {0} where FID_FROM = :fid";
		/// <summary>
		/// Rows are link FID, other FID, other class id and flow. When :fid is the TO end, flow 1
		/// and 2 are swapped so flow is always seen from :fid's side. For example, link FID_FROM=7,
		/// FID_TO=5, FLOW=1 read for fid 5 yields flow 2, while 3 or 0 pass through unchanged.
		/// </summary>
		private const string sqlFindConnectedFidFcidFlow = "select FID, FID_FROM, F_CLASS_ID_FROM, case " + ATTR_FLOW + " when 1 then 2 when 2 then 1 else " + ATTR_FLOW + " end from {0} where FID_TO = :fid union select FID, FID_TO, F_CLASS_ID_TO, " + ATTR_FLOW + " from {0} where FID_FROM = :fid";

		/// <summary>
		/// TBConnection to the database.
		/// </summary>
		private readonly TBConnection connection;

		private readonly LogicalTopology topology;

		/// <summary>
		/// Set once in the constructor and non-null afterwards, because the fallback replaces a
		/// missing or null entry.
		/// </summary>
		private readonly GetTransaction getTransaction;

		[DelegationMethod]
		public ElementFinder( [NotNull] LogicalTopology topology ) : this( topology, false )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementFinder"/> class.
		/// </summary>
		/// <param name="topology">The topology.</param>
		/// <param name="onDatabaseOnly">if set to <c>true</c> [on database only].</param>
		public ElementFinder( [NotNull] LogicalTopology topology, bool onDatabaseOnly )
		{
			if ( topology == null )
			{
				throw new ArgumentNullException( nameof( topology ) );
			}
			this.connection = topology.Connection;
			this.topology = topology;
			// Falls back to a delegate returning a NullTopologyTransactionContainer when
			// onDatabaseOnly is true, no delegate is registered, or the registered value is null.
			if ( onDatabaseOnly || !connection.UserTags.TryGetValue( new UserTagKey( typeof( GetTransaction ) ), out getTransaction ) || getTransaction == null )
			{
				getTransaction = delegate
				{
					return new NullTopologyTransactionContainer();
				};
			}
		}

		/// <summary>
		/// Returns pairs with the connected FID as Key and its feature class id as Value. The
		/// transaction path adds one pair per link, while the SQL path collapses duplicate rows
		/// through UNION.
		/// </summary>
		public List<KeyValuePair<long, long>> ConnectedFidsAndFcs( long fidFeature, [NotNull] FeatureClass fcFeature )
		{
			if ( fcFeature == null )
			{
				throw new ArgumentNullException( nameof( fcFeature ) );
			}
			List<KeyValuePair<long, long>> result = new List<KeyValuePair<long, long>>();
			using ( ITopologyTransactionContainer container = getTransaction( topology ) )
			{
				TopologyTransaction transaction = container?.Transaction;
				if ( transaction != null )
				{
					ICollection<Link> links = transaction.Data.GetLinksForFeature( fidFeature );
					foreach ( Link link in links )
					{
						// The link touches fidFeature at one end; the pair is taken from the
						// opposite end. A link with both ends equal to fidFeature yields
						// fidFeature itself.
						if ( link.FidFrom == fidFeature )
						{
							result.Add( new KeyValuePair<long, long>( link.FidTo, link.FClassIdTo ) );
						}
						else
						{
							result.Add( new KeyValuePair<long, long>( link.FidFrom, link.FClassIdFrom ) );
						}
					}
					return result;
				}
				// Released before the query runs; the enclosing using calls Dispose on it a second
				// time at the end.
				container?.Dispose();
				string sql = string.Format( sqlFindConnectedFidFcid, topology.ConnectivityClass.Name );
				using ( Command cmd = new Command( sql, connection ) )
				{
					cmd.Parameters.Add( new DataParameter( parameterName, DbDataType.Int64, fidFeature, ParameterDirection.Input ) );
					using ( DataReader reader = cmd.ExecuteReader() )
					{
						while ( reader.Read() )
						{
							long fidConnected = reader.GetInt64( 0 );
							long fcIdConnected = reader.GetInt64( 1 );
							result.Add( new KeyValuePair<long, long>( fidConnected, fcIdConnected ) );
						}
					}
				}
				return result;
			}
		}

		[DelegationMethod]
		public List<Feature> ConnectedFeatures( [NotNull] Feature feature )
		{
			if ( feature == null )
			{
				throw new ArgumentNullException( nameof( feature ) );
			}
			// Overload taking a feature: forwards its FID and class.
			return this.ConnectedFeatures( feature.FID, feature.FeatureClass );
		}

		/// <summary>
		/// Finds all features of a certain FC wich are connected to a given feature.
		/// </summary>
		/// <param name="fidFeature">ID of feature.</param>
		/// <param name="fcFeature">FC of a feature.</param>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public List<Feature> ConnectedFeatures( long fidFeature, [NotNull] FeatureClass fcFeature )
		{
			if ( fcFeature == null )
			{
				throw new ArgumentNullException( nameof( fcFeature ) );
			}
			List<Feature> result = new List<Feature>();
			ICollection<FeatureClass> possibleFcs;
			try
			{
				// GetPossibleFcs throws when fcFeature has no topology definition; the exception
				// is rethrown under the fcFeature parameter name.
				possibleFcs = GetPossibleFcs( fcFeature );
			}
			catch ( ArgumentOutOfRangeException ) /* MASKED EXCEPTION */
			{
				throw new ArgumentOutOfRangeException( nameof( fcFeature ) );
			}
			// A class with no allowed partner classes can have no connected features, so an empty
			// list is returned without any query.
			if ( possibleFcs.Count == 0 )
			{
				return result;
			}
			using ( ITopologyTransactionContainer container = getTransaction( topology ) )
			{
				TopologyTransaction transaction = container?.Transaction;
				if ( transaction == null )
				{
					container?.Dispose();
				}
				// With no transaction and fewer than three candidate classes, each class is
				// queried directly with the subselect clause. Otherwise connected ids are gathered
				// first and then loaded per class, taking whatever class each link names.
				if ( ( possibleFcs.Count < 3 ) && ( transaction == null ) )
				{
					foreach ( FeatureClass pFc2 in possibleFcs )
					{
						string clause = string.Format( clauseFindConnectedCombined, topology.ConnectivityClass.Name, pFc2.Attributes.PrimaryKey.Name );
						DataParameter parFid = new DataParameter( parameterName, DbDataType.Int64, fidFeature, ParameterDirection.Input );
						result.AddRange( pFc2.GetFeatures( true, clause, new[]
						{
							parFid
						} ) );
					}
				}
				else
				{
					// Collects FIDs into a list per feature class id, so each class is loaded with
					// one GetFeatures call.
					MultiHashMap<long, long, List<long>> mapFcsFids = new MultiHashMap<long, long, List<long>>( possibleFcs.Count, EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<long>.Instance );
					if ( transaction != null )
					{
						ICollection<Link> links = transaction.Data.GetLinksForFeature( fidFeature );
						foreach ( Link link in links )
						{
							if ( link.FidFrom == fidFeature )
							{
								mapFcsFids.PutValue( link.FClassIdTo, link.FidTo );
							}
							else
							{
								mapFcsFids.PutValue( link.FClassIdFrom, link.FidFrom );
							}
						}
					}
					else
					{
						// Calls getTransaction again itself before falling back to SQL.
						List<KeyValuePair<long, long>> links = this.ConnectedFidsAndFcs( fidFeature, fcFeature );
						foreach ( KeyValuePair<long, long> kvp in links )
						{
							// Key and Value are swapped here: the map is keyed by class id
							// (kvp.Value) and collects the FID (kvp.Key).
							mapFcsFids.PutValue( kvp.Value, kvp.Key );
						}
					}
					foreach ( KeyValuePair<long, ICollection<long>> attachedFids in mapFcsFids )
					{
						FeatureClass fc = connection.FeatureClasses[attachedFids.Key];
						ICollection<long> fids = attachedFids.Value;
						FeatureList newFeatures = fc.GetFeatures( true, fids );
						result.AddRange( newFeatures );
					}
				}
			}
			return result;
		}

		/// <summary>
		/// This methods returns all features associated with a certain flow (in/out) to a given feature.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		[DelegationMethod]
		public List<KeyValuePair<LogicalTopology.Flow, Feature>> Connections( [NotNull] Feature feature )
		{
			if ( feature == null )
			{
				throw new ArgumentNullException( nameof( feature ) );
			}
			return this.Connections( feature.FID, feature.FeatureClass );
		}

		/// <summary>
		/// This methods returns all features associated with a certain flow (in/out) to a given feature.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		public List<KeyValuePair<LogicalTopology.Flow, Feature>> Connections( long fidFeature, [NotNull] FeatureClass fcFeature )
		{
			if ( fcFeature == null )
			{
				throw new ArgumentNullException( nameof( fcFeature ) );
			}
			List<KeyValuePair<LogicalTopology.Flow, Feature>> result = new List<KeyValuePair<LogicalTopology.Flow, Feature>>();
			// Flow in each Connection is already oriented from fidFeature's side.
			List<Connection> connections = Connections( fidFeature );
			if ( connections.Count == 0 )
			{
				return result;
			}
			// Groups FIDs by class so every class is fetched with a single GetFeatures call.
			MultiHashMap<long, long, List<long>> mapFcsFids = new MultiHashMap<long, long, List<long>>( EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<long>.Instance );
			foreach ( Connection con in connections )
			{
				mapFcsFids.PutValue( con.FeatureClass.ID, con.Fid );
			}
			// Indexes loaded features by FID alone, so each connection can be matched back to its
			// feature.
			HashMap<long, Feature> fids = new HashMap<long, Feature>( EqualityComparers.Int64EqualityComparer.Instance );
			foreach ( KeyValuePair<long, ICollection<long>> entry in mapFcsFids )
			{
				FeatureClass fc = connection.FeatureClasses[entry.Key];
				ICollection<long> fidList = entry.Value;
				FeatureList features = fc.GetFeatures( true, fidList );
				foreach ( Feature feature in features )
				{
					fids.Put( feature.FID, feature );
				}
			}
			// Walks the connections in their original order so each keeps its own flow. A feature
			// reached through two links appears twice, and a connection whose feature was not
			// loaded is left out.
			foreach ( Connection connectionEntry in connections )
			{
				if ( fids.TryGetValue( connectionEntry.Fid, out Feature featEntry ) )
				{
					result.Add( new KeyValuePair<LogicalTopology.Flow, Feature>( connectionEntry.Flow, featEntry ) );
				}
			}
			return result;
		}

		/// <summary>
		/// This method returns the FROM and TO features and the Flow value of a centerline-feature.
		/// </summary>
		/// <param name="feature">Feature which flag needs to be found (likely a centerline of a logical network)</param>
		/// <param name="from">out Feature from</param>
		/// <param name="to">out Feature to</param>
		/// <param name="flow">out Flow => from -> to</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public bool FeaturesOfConnectivityFeature( [NotNull] Feature feature, out Feature from, out Feature to, out LogicalTopology.Flow flow )
		{
			if ( feature == null )
			{
				throw new ArgumentNullException( nameof( feature ) );
			}
			// Only rows of the topology's connectivity class carry the FROM/TO attributes read
			// below.
			if ( topology.ConnectivityClass != feature.FeatureClass )
			{
				throw new InvalidOperationException( Resources.FeatureIsInWrongFeatureClass );
			}
			// Outputs are reset first, so every false return leaves them null and flow 0.
			from = null;
			to = null;
			flow = 0;
			// All five attributes must be present and non-null; otherwise the method returns false
			// without any lookup.
			if ( feature.Attributes.Contains( ATTR_FID_FROM ) && feature.Attributes.Contains( ATTR_FID_TO ) && feature.Attributes.Contains( ATTR_F_CLASS_ID_FROM ) && feature.Attributes.Contains( ATTR_F_CLASS_ID_TO ) && feature.Attributes.Contains( ATTR_FLOW ) && !feature.Attributes[ATTR_FID_FROM].IsDBNull && !feature.Attributes[ATTR_FID_TO].IsDBNull && !feature.Attributes[ATTR_F_CLASS_ID_FROM].IsDBNull && !feature.Attributes[ATTR_F_CLASS_ID_TO].IsDBNull && !feature.Attributes[ATTR_FLOW].IsDBNull )
			{
				long fidFrom = feature.Attributes[ATTR_FID_FROM].ValueLong;
				long fidTo = feature.Attributes[ATTR_FID_TO].ValueLong;
				long fcFrom = feature.Attributes[ATTR_F_CLASS_ID_FROM].ValueLong;
				long fcTo = feature.Attributes[ATTR_F_CLASS_ID_TO].ValueLong;
				// Flow is taken as stored, describing from to to, with no reversal.
				LogicalTopology.Flow flow2 = (LogicalTopology.Flow)(int)feature.Attributes[ATTR_FLOW].ValueLong;
				FeatureClass fromFc = connection.FeatureClasses[fcFrom];
				FeatureClass toFc = connection.FeatureClasses[fcTo];
				// Fails when either class id is unknown or either end feature cannot be loaded.
				if ( fromFc != null && toFc != null )
				{
					Feature fromFeat = fromFc.GetFeature( fidFrom );
					Feature toFeat = toFc.GetFeature( fidTo );
					if ( fromFeat != null && toFeat != null )
					{
						from = fromFeat;
						to = toFeat;
						flow = flow2;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns all connections associated with a feature.
		/// </summary>
		/// <param name="fidFeature">Connected feature.</param>
		[NotNull]
		public List<Connection> Connections( long fidFeature )
		{
			// Returns one Connection per link, holding the link's FID, the other end's FID and
			// class, and the flow seen from fidFeature.
			List<Connection> connections = new List<Connection>();
			using ( ITopologyTransactionContainer container = getTransaction( topology ) )
			{
				TopologyTransaction transaction = container?.Transaction;
				if ( transaction != null )
				{
					ICollection<Link> links = transaction.Data.GetLinksForFeature( fidFeature );
					foreach ( Link link in links )
					{
						if ( link.FidFrom == fidFeature )
						{
							connections.Add( new Connection( link.Fid, link.FidTo, connection.FeatureClasses[link.FClassIdTo], link.Flow ) );
						}
						else
						{
							// fidFeature is the TO end here, so the flow is reversed, matching the
							// CASE swap in sqlFindConnectedFidFcidFlow.
							connections.Add( new Connection( link.Fid, link.FidFrom, connection.FeatureClasses[link.FClassIdFrom], Link.Reversed( link.Flow ) ) );
						}
					}
					return connections;
				}
				container?.Dispose();
				string sql = string.Format( sqlFindConnectedFidFcidFlow, topology.ConnectivityClass.Name );
				using ( Command cmd = new Command( sql, connection ) )
				{
					DataParameter parFid = new DataParameter( parameterName, DbDataType.Int64, fidFeature, ParameterDirection.Input );
					cmd.Parameters.Add( parFid );
					using ( DataReader reader = cmd.ExecuteReader() )
					{
						while ( reader.Read() )
						{
							long fidLink = reader.GetInt64( 0 );
							long fidConnected = reader.GetInt64( 1 );
							long fcIdConnected = reader.GetInt64( 2 );
							FeatureClass fcConnected = connection.FeatureClasses[fcIdConnected];
							// Column 3 is the flow after the SQL CASE swap, read as Int32 and cast
							// to Flow.
							LogicalTopology.Flow flow = (LogicalTopology.Flow)reader.GetInt32( 3 );
							connections.Add( new Connection( fidLink, fidConnected, fcConnected, flow ) );
						}
					}
				}
				return connections;
			}
		}

		/// <summary>
		/// This method returns a collection of all FCs which are checked on connectivity via topology.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		private ICollection<FeatureClass> GetPossibleFcs( FeatureClass fc )
		{
			// Walks each split policy of the class's topology definition and collects the feature
			// class of every allowed split definition; the set keeps each class once.
			Collections.Generic.HashSet<FeatureClass> result = new Collections.Generic.HashSet<FeatureClass>();
			TopologyDef topoDef = topology.TopologyDefs[fc];
			if ( topoDef == null )
			{
				// Signals that fc is not part of this topology; ConnectedFeatures maps this to its
				// own parameter name.
				throw new ArgumentOutOfRangeException( nameof( fc ) );
			}
			foreach ( TopologyFcSplit policy in topoDef.TopologyFcSplitList )
			{
				foreach ( TopologyFcSplit allowedSplit in topology.GetAllowedTopologySplitFc( policy ) )
				{
					TopologyDef splitDef = topology.TopologyDefs[allowedSplit.TopoDefID];
					result.Put( connection.FeatureClasses[splitDef.FeatureClassID] );
				}
			}
			return result;
		}

		/// <remarks> Please use a <c>using</c> block when you are finished using the <c>ElementFinder</c>.</remarks>
		public void Dispose()
		{
			// Dispose(bool) holds nothing to release; the connection belongs to the topology and
			// stays open.
			this.Dispose( true );
		}

		/// <param name="disposing"><code>true</code> if managed resources should be disposed; otherwise, <code>false</code>.</param>
		protected virtual void Dispose( bool disposing )
		{
		}
	}
}
