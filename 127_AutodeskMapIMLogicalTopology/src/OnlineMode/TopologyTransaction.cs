using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.Writer;
using Autodesk.Map.IM.SpaceGeometry;
using IBoundingBox = Autodesk.Map.IM.SpaceGeometry.IBoundingBox;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode
{
	/// <summary>
	/// Represents a single transaction on a logical topology.
	/// </summary>
	/// <remarks>Transactions are only used in online mode of LT and are required for
	/// when editing LT in online mode.</remarks>
	public class TopologyTransaction: IDisposable
	{
		/// <summary>
		/// The transaction's local topology data.
		/// </summary>
		readonly TopologyData data;

		/// <summary>
		/// The reader of the database.
		/// </summary>
		readonly IDbReader dbReader;

		/// <summary>
		/// The writer of the database.
		/// </summary>
		readonly Autodesk.Map.IM.LogicalTopology.Writer.IDbWriter writer;

		/// <summary>
		/// The FID getter of the database.
		/// </summary>
		readonly Autodesk.Map.IM.Data.DAL.FidGetter fidGetter;

		/// <summary>
		/// The topology definition the transaction works on; it supplies base classes, split
		/// definitions and which feature-class pairs may connect.
		/// </summary>
		readonly Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology;

		/// <summary>
		/// Each unordered pair is stored once with the smaller fid as key and the larger as value,
		/// so every lookup must order the two fids first. Stays null until the first pair is
		/// ignored and is reset to null when the last pair is removed.
		/// </summary>
		MultiHashMap<long, long, object> ignoredPairs;

        /// <summary>
        /// Creates a new instance of the <see cref="TopologyTransaction"/> class.
        /// </summary>
        /// <param name="reader">reader of the logical topology database</param>
        /// <param name="writer">writer of the logical topology database</param>
        /// <param name="fidGetter">object to get new Fids</param>
        /// <param name="tolerance">tolerance for finding connections between points and lines</param>
        /// <param name="topology">the <see cref="LogicalTopology"/> to work on</param>
        public TopologyTransaction(IDbReader reader, Autodesk.Map.IM.LogicalTopology.Writer.IDbWriter writer,
			Autodesk.Map.IM.Data.DAL.FidGetter fidGetter, Tolerance tolerance, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
		{
			// The caller keeps ownership of reader, writer and fid getter, yet Dispose still
			// disposes all three.
			dbReader = reader;
			this.writer = writer;
			this.fidGetter = fidGetter;
			this.topology = topology;
			this.data = new TopologyData(reader, tolerance);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="TopologyTransaction"/> class.
		/// </summary>
		/// <param name="connection">connection to the logical topology database.
		/// The <see cref="TopologyTransaction"/> does not acquire ownership of the passed connection.</param>
		/// <param name="topology">the logical topology to work on</param>
		public TopologyTransaction(TBConnection connection, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
		{
			// Read all necessary data from the given LogicalTopology, so we can work standalone
			MultiHashMap<long, string, List<string>> neededAttributes =
				new MultiHashMap<long, string, List<string>>(EqualityComparers.Int64EqualityComparer.Instance,
															 ContainerManipulators.CollectingListManipulator<string>.
																 Instance);
			// Collect per feature class only the attributes the reader needs: the primary key, the
			// geometry unless the class is an attribute table, and the split attribute if one is
			// defined.
			foreach (FeatureClass fc in topology.BaseClasses)
			{
				neededAttributes.AddValue(fc.ID, fc.Attributes.PrimaryKey.Name);
				if (!fc.IsAttributeTable)
				{
					neededAttributes.AddValue(fc.ID, fc.Attributes.Geometry.Name);
				}
				TopologyDef td = topology.TopologyDefs[fc];
				// A null or empty split attribute name means the class is not split, so no extra
				// attribute is requested.
				if (td.SplitAttributeName != null && td.SplitAttributeName.Length > 0)
				{
					neededAttributes.AddValue(fc.ID, td.SplitAttributeName);
				}
			}
			dbReader = new DbReader(topology, connection, neededAttributes);
			fidGetter = Autodesk.Map.IM.Data.DAL.FidGetter.Create(connection);
			// Fids are reserved one at a time unless AssignFids asks for a larger block through
			// ReserveFids.
			fidGetter.AutoReserveAmount = 1;
			// The bulk writer queues work; SaveToDb and Dispose wait for it to finish.
			writer = new BulkDbWriter(connection, fidGetter, topology);
			this.topology = topology;
			// The search tolerance comes from the topology's default point snap, unlike the other
			// constructor, which takes it from the caller.
			this.data = new TopologyData(dbReader, Autodesk.Map.IM.PlaneGeometry.Tolerance.Create(topology.DefaultPointSnap));
		}

		/// <summary>
		/// Gets the database reader.
		/// </summary>
		public IDbReader DbReader
		{
			get { return dbReader; }
		}

		/// <summary>
		/// Gets the database writer.
		/// </summary>
		public Autodesk.Map.IM.LogicalTopology.Writer.IDbWriter Writer
		{
			get { return writer; }
		}
		
		/// <summary>
		/// Gets the fid getter of the database
		/// </summary>
		public Autodesk.Map.IM.Data.DAL.FidGetter FidGetter
		{
            get { return fidGetter; }
		}

		/// <summary>
		/// The tolerance used for connections.
		/// </summary>
		public Tolerance Tolerance
		{
			get { return data.FindTolerance; }
		}

		/// <summary>
		/// The topology this transaction is working on.
		/// </summary>
		public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology Topology
		{
			get { return topology; }
		}

		/// <summary>
		/// Gets the transaction's local topology data.
		/// </summary>
		public TopologyData Data
		{
			get { return data; }
		}

		/// <summary>
		/// Adds a new link between the given topology features.
		/// If a link between these features already exist, the existing link is kept.
		/// </summary>
		/// <param name="from">one topology feature on which to create a link</param>
		/// <param name="to">the other topology feature on which to create a link</param>
		/// <param name="flow">the flow of the new link</param>
		/// <returns>the new link</returns>
		/// <exception cref="LinkNotAllowedException">if the feature classes of the given features
		/// should never been connected</exception>
		/// <exception cref="ArgumentNullException">if from or to is null</exception>
		[Autodesk.Map.IM.Exception.BlameCallerForException(typeof(LinkNotAllowedException))]
		public Link AddLink(TopologyFeature from, TopologyFeature to, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow)
		{
			if (from == null)
			{
				throw new ArgumentNullException("from");
			}
			if (to == null)
			{
				throw new ArgumentNullException("to");
			}
			// Checked before looking for an existing link, so a pair of classes that may not
			// connect throws even if a link between them already exists.
			if (!IsConnectionAllowed(from.Definition, to.Definition))
			{
				throw new LinkNotAllowedException(from.Definition.TopologyFcSplit, to.Definition.TopologyFcSplit);
			}
			Link link =null;
			long fidFrom = from.Fid;
			long fidTo = to.Fid;
			ICollection<Link> links;
			// Links are looked up on the larger fid; a link between the pair is listed under both
			// features, so either side finds it.
			if (fidFrom >= fidTo)
			{
				links = data.GetLinksForFeature(fidFrom);
			}
			else
			{
				links = data.GetLinksForFeature(fidTo);
			}

			foreach (Link l in links)
			{
				// Search link between the features
				if (fidFrom == l.FidFrom && fidTo == l.FidTo || fidFrom == l.FidTo && fidTo == l.FidFrom)
				{
					link = l;
					break;
				}
			}
			if (link != null)
			{
				// Reusing a link marked deleted restores it instead of creating a duplicate; it
				// then goes out as an update, not a delete plus an insert.
				if (link.IsDeleted)
				{
					link.IsDeleted = false;
				}
				// The stored link may run in the opposite direction to the call. If it was stored
				// as 7 to 3 and AddLink(3, 7, flow) is called, the flow is reversed so it still
				// reads from 3 to 7.
				if (link.FidFrom == from.Fid)
				{
					link.Flow = flow;
				}
				else
				{
					link.Flow = Link.Reversed(flow);
				}
			}
			else
			{
				// New links have no database fid yet; AssignFids gives them one on save.
				link = new Link(data, from.Fid, to.Fid, from.Definition.FcId, to.Definition.FcId, flow);
				data.AddLink(link);
			}
			return link;
		}

		/// <summary>
		/// Marks the given link of this transaction as removed and
		/// will remove it when all changes are saved into the database.
		/// </summary>
		/// <param name="link">The link to remove.</param>
		public void RemoveLink(Link link)
		{
			// Only marks the link; the database row is removed during SaveToDb.
			link.Remove();
		}

		/// <summary>
		/// Returns the link between two features, if one exists. Otherwise <code>null</code> is returned.
		/// </summary>
		/// <remarks>The order of the parameters does not matter.</remarks>
		/// <param name="first">one feature</param>
		/// <param name="second">the other feature</param>
		/// <param name="returnIgnored">indicates whether the search should ignore ignored pairs in the ignoredList</param>
		/// <returns>the link between the given features</returns>
		public Link SearchLink(TopologyFeature first, TopologyFeature second, bool returnIgnored = false)
		{
			return SearchLink(first.Fid, second.Fid, returnIgnored);
		}

        /// <summary>
        /// Returns the link between two features, if one exists. Otherwise <code>null</code> is returned.
        /// </summary>
        /// <remarks>The order of the parameters does not matter.</remarks>
        /// <param name="firstFid">the fid of one feature</param>
        /// <param name="secondFid">the fid of the other feature</param>
		/// <param name="returnIgnored">indicates whether the search should ignore ignored pairs in the ignoredList</param>
		/// <returns>the link between the given features</returns>
		public Link SearchLink(long firstFid, long secondFid, bool returnIgnored = false)
		{
			// Unless returnIgnored is set, an ignored pair yields null even when a link exists.
			// IsPairIgnored sorts the fids itself, so the argument order does not matter.
			if (IsPairIgnored(secondFid, firstFid) && !returnIgnored)
			{
				return null;
			}
			ICollection<Link> links;
			// Same larger-fid lookup as in AddLink; the match below accepts the link in either
			// direction.
			if (firstFid >= secondFid)
			{
				links = data.GetLinksForFeature(firstFid);
			}
			else
			{
				links = data.GetLinksForFeature(secondFid);
			}
			foreach (Link link in links)
			{
				// Search link between the features
				if (firstFid == link.FidFrom && secondFid == link.FidTo || firstFid == link.FidTo && secondFid == link.FidFrom)
				{
					return link;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the <see cref="SpatialFeature"/> of the given <see cref="TopologyFeature"/>.
		/// </summary>
		/// <param name="feature">the topology feature to get the corresponding spatial feature from</param>
		/// <returns>the spatial feature</returns>
		public SpatialFeature GetSpatialFeature(Autodesk.Map.IM.LogicalTopology.OnlineMode.TopologyFeature feature)
		{
			if (feature == null)
			{
				return null;
			}
			//Falls es im cache kein SpatialFeature gibt, dann das ueber ein topologieFeature erstellen
			TopologyFeature tf;
			// The cached spatial feature is used only when the cached topology feature is the same
			// instance as the one passed; otherwise a new spatial feature is built from the given
			// feature.
			if (data.TryGetFeature(feature.Fid, out tf) && feature == tf)
			{
				return data.GetSpatialFeature(feature.Fid, Int64.MinValue);
			}
			else
			{
				return SpatialFeature.Create(feature);
			}
		}

		/// <summary>
		/// Gets the <see cref="TopologyFeature"/> for the given FID and FC id.
		/// </summary>
		/// <param name="fid">FID of the topology feature</param>
		/// <param name="fcId">FC id of the topology feature</param>
		/// <returns>the topology feature</returns>
		public TopologyFeature GetTopologyFeature(long fid, long fcId)
		{
			return data.GetFeature(fid, fcId);
		}

		/// <summary>
		/// Converts the given <see cref="Feature"/> to a <see cref="TopologyFeature"/>.
		/// </summary>
		/// <remarks>
		/// This method is needed to get from AO Features to topology ones.
		/// You can use the <see cref="SpatialFeature.TopologyFeature"/> if you have a <see cref="SpatialFeature"/> instead.
		/// </remarks>
		/// <param name="feature">the feature to convert</param>
		/// <returns>the topology feature whose corresponding spatial feature equals the given feature</returns>
		public TopologyFeature ConvertToTopologyFeature(Feature feature)
		{
			return dbReader.ConvertToTopologyFeature(feature);
		}

		/// <summary>
		/// Gets all links of the given feature.
		/// </summary>
		/// <remarks>
		/// <para>Attention: When the returned collection is a view (e.g. created by <see cref="Collections.Generic.CollectionsExtensions.Filter{T}(System.Collections.Generic.IEnumerable{T},System.Func{T,bool})"/>),
		/// all modifications to links (add, remove) might invalidate this view.
		/// Please use <code>new List&lt;Link&gt;(links)</code> or similar constructs to make a copy of the collection in this case.</para>
		/// <para>Attention: If the returned collection is not a copy, the caller is responsible to preserve this copy when calling
		/// methods like <see cref="AddLink"/> or <see cref="RemoveLink"/> which can modify the returned collection.</para>
		/// </remarks>
		/// <param name="feature">the topology feature to retrieve the links from</param>
		/// <param name="returnIgnored">indicates whether the search should return links where the pair is in the ignore list or not</param>
		/// <returns>a collection of all links attached to the given node</returns>
		public ICollection<Link> GetLinks(Autodesk.Map.IM.LogicalTopology.OnlineMode.TopologyFeature feature, bool returnIgnored = false)
		{
			return GetLinks(feature.Fid, returnIgnored);
		}

		/// <summary>
		/// Gets all links of the given feature.
		/// </summary>
		/// <remarks>
		/// <para>Attention: When the returned collection is a view (e.g. created by <see cref="Collections.Generic.CollectionsExtensions.Filter{T}(System.Collections.Generic.IEnumerable{T},System.Func{T,bool})"/>),
		/// all modifications to links (add, remove) might invalidate this view.
		/// Please use <code>new List&lt;Link&gt;(links)</code> or similar constructs to make a copy of the collection in this case.</para>
		/// <para>Attention: If the returned collection is not a copy, the caller is responsible to preserve this copy when calling
		/// methods like <see cref="AddLink"/> or <see cref="RemoveLink"/> which can modify the returned collection.</para>
		/// </remarks>
		/// <param name="fid">the fid of the topology feature to retrieve the links from</param>
		/// <param name="returnIgnored">indicates whether the search should return links where the pair is in the ignore list or not</param>
		/// <returns>a collection of all links attached to the given node</returns>
		public ICollection<Link> GetLinks(long fid, bool returnIgnored = false)
		{
			ICollection<Link> linkCollection;
			// The result may be the internal collection itself, so the warnings in the remarks
			// above apply when it is returned unfiltered.
			linkCollection = data.GetLinksForFeature(fid);

			// add all Links of the feature, but skip those which are in the ignored list
			if(returnIgnored == true)
			{
				return linkCollection;
			}
			else
			{
				return FilterLinkCollection(linkCollection, fid);
			}
		}

		/// <summary>
		/// Gets all links of the given feature consistent to certain flow direction 
		/// </summary>
		/// <remarks>
		/// <para>Attention: When the returned collection is a view (e.g. created by <see cref="Collections.Generic.CollectionsExtensions.Filter{T}(System.Collections.Generic.IEnumerable{T},System.Func{T,bool})"/>),
		/// all modifications to links (add, remove) might invalidate this view.
		/// Please use <code>new List&lt;Link&gt;(links)</code> or similar constructs to make a copy of the collection in this case.</para>
		/// <para>Attention: If the returned collection is not a copy, the caller is responsible to preserve this copy when calling
		/// methods like <see cref="AddLink"/> or <see cref="RemoveLink"/> which can modify the returned collection.</para>
		/// </remarks>
		/// <param name="feature">the topology feature to retrieve the links from</param>
		/// <param name="flow">the flow of the link</param>
		/// <param name="returnIgnored">indicates whether the search should return links where the pair is in the ignore list or not</param>
		/// <returns>a collection of all links attached to the given node and consistent to the flow direction</returns>
		public ICollection<Link> GetLinks(Autodesk.Map.IM.LogicalTopology.OnlineMode.TopologyFeature feature, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow, bool returnIgnored = false)
		{
			return GetLinks(feature.Fid, flow, returnIgnored);
		}

		/// <summary>
		/// Gets all links of the given feature consistent to certain flow direction 
		/// </summary>
		/// <remarks>
		/// <para>Attention: When the returned collection is a view (e.g. created by <see cref="Collections.Generic.CollectionsExtensions.Filter{T}(System.Collections.Generic.IEnumerable{T},System.Func{T,bool})"/>),
		/// all modifications to links (add, remove) might invalidate this view.
		/// Please use <code>new List&lt;Link&gt;(links)</code> or similar constructs to make a copy of the collection in this case.</para>
		/// <para>Attention: If the returned collection is not a copy, the caller is responsible to preserve this copy when calling
		/// methods like <see cref="AddLink"/> or <see cref="RemoveLink"/> which can modify the returned collection.</para>
		/// </remarks>
		/// <param name="fid">the fid of the topology feature to retrieve the links from</param>
		/// <param name="flow">the flow of the link</param>
		/// <param name="returnIgnored">indicates whether the search should return links where the pair is in the ignore list or not</param>
		/// <returns>a collection of all links attached to the given node and consistent to the flow direction</returns>
		public ICollection<Link> GetLinks(long fid, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow, bool returnIgnored = false)
		{
			ICollection<Link> linkCollection;
			linkCollection = data.GetLinksForFeature(fid, flow);
			
			// add all Links of the feature, but skip those which are in the ignored list
			if(returnIgnored == true)
			{
				return linkCollection;
			}
			else
			{
				return FilterLinkCollection(linkCollection, fid);
			}
		}

		/// <summary>
		/// Remove all links associated with the given feature
		/// </summary>
		/// <param name="feature">the topology feature to remove from</param>
		public void RemoveAllLinks(Autodesk.Map.IM.LogicalTopology.OnlineMode.TopologyFeature feature)
		{
			RemoveAllLinks(feature.Fid);
		}

		/// <summary>
		/// Remove all links associated with the given feature
		/// </summary>
		/// <param name="fid">the fid of the topology feature to remove from</param>
		/// <param name="removeIgnored">if <code>true</code> links involving ignored pairs are also removed</param>
		public void RemoveAllLinks(long fid, bool removeIgnored = false)
		{
			// With no ignored pairs, or when removeIgnored is set, every link of the feature is
			// removed; otherwise links to ignored partners are kept.
			if (ignoredPairs == null || removeIgnored)
			{
				foreach (Link link in data.GetLinksForFeature(fid))
				{
					link.Remove();
				}
			}
			else
			{
                foreach (Link link in data.GetLinksForFeature(fid))
				{
					long otherFid = link.GetOtherFid(fid);
					// Order the pair smaller fid first to match how ignoredPairs stores it.
					bool ignored = fid < otherFid
					               	? ignoredPairs.ContainsValue(fid, otherFid)
					               	: ignoredPairs.ContainsValue(otherFid, fid);
					if (!ignored)
					{
						link.Remove();
					}
				}
			}
		}

		/// <summary>
		/// Find nearby feature objects of similar type to the specified object.
		/// </summary>
		/// <param name="feature">the topology feature to base the search on</param>
		/// <param name="returnIgnored">indicates whether the search should return links where the pair is in the ignore list or not</param>
		/// <returns>a collection of <see cref="TopologyFeature"/>s which are in close spatial proximity to the given object</returns>
		public ICollection<TopologyFeature> FindLinkCandidatesSpatially(Autodesk.Map.IM.LogicalTopology.OnlineMode.TopologyFeature feature, bool returnIgnored = false)
		{
            long fid = feature.Fid;
			List<TopologyFeature> links = new List<TopologyFeature>();
			// get all types of feature types that might be of interest to process this feature
            foreach (TopologyFcSplit fc in topology.GetAllowedTopologySplitFc(feature.Definition.TopologyFcSplit))
			{
				// The ignore check is skipped when there is nothing to ignore or ignored
				// candidates are wanted.
				if(ignoredPairs == null || returnIgnored)
				{
                    links.AddRange(data.FindWithBoundingBox(feature, fc));
				}
				else
				{
					foreach (TopologyFeature nearby in data.FindWithBoundingBox(feature, fc))
					{
						long otherFid = nearby.Fid;
						// Smaller fid first, as ignoredPairs stores pairs.
						bool ignored = fid < otherFid
						               	? ignoredPairs.ContainsValue(fid, otherFid)
						               	: ignoredPairs.ContainsValue(otherFid, fid);
						if (!ignored)
						{
							links.Add(nearby);
						}
					}
				}
			}
			return links;
		}

		/// <summary>
		/// Writes the changes of the local graph into the database.
		/// </summary>
		/// <remarks>
		/// Must be executed in same thread context as the transaction!
		/// </remarks>
		public void SaveToDb()
		{
			// Fids must be assigned before Save, because added links are written with their fid
			// through CreateLinkData.
			AssignFids();
			Save();
			// Local state is updated after the writes are queued so that saved links count as
			// coming from the database.
			data.UpdateDataAfterSaving();
			// The writer may still be working; this call returns only when all queued writes are
			// done.
			writer.WaitForCompletion();
		}

		#region Ignored Pairs

		/// <summary>
		/// Determines whether the given pair is ignored.
		/// </summary>
		/// <param name="firstFid">the fid of one feature in the pair</param>
		/// <param name="secondFid">the fid of the second feature</param>
		/// <returns>whether the pair is ignored</returns>
		public bool IsPairIgnored(long firstFid, long secondFid)
		{
			if(ignoredPairs != null)
			{
				// Pairs are stored smaller fid first, so sort the arguments before the lookup.
				if(firstFid > secondFid)
				{
					return ignoredPairs.ContainsValue(secondFid, firstFid);
				}
				else
				{
					return ignoredPairs.ContainsValue(firstFid, secondFid);
				}
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Determines whether a connection between the given definitions is allowed.
        /// </summary>
        /// <remarks>
        /// This method simply delegates to the method with the same name in <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology"/>.
        /// </remarks>
        public bool IsConnectionAllowed(TopologyFeatureDefinition first, TopologyFeatureDefinition second)
        {
            return topology.IsConnectionAllowed(first.TopologyFcSplit, second.TopologyFcSplit);
        }

		/// <summary>
		/// Gets the Fids of the features the feature with the given fid is ignored for.
		/// </summary>
		/// <param name="fid">the Fid of the feature to get the ignored pairs.</param>
		/// <returns>a list of Fids of all features where the pair shall be ignored</returns>
		[Obsolete("This method is no longer supported and there is no replacement.", false)]
		public ICollection<long> GetIgnoredFor(long fid)
		{
			if(ignoredPairs != null)
			{
				List<long> ignored = new List<long>();
				// The fid's own partners are stored under its key when it is the smaller one;
				// where it is the larger one it appears as a value under the other key.
				foreach (long otherFid in ignoredPairs.Keys)
				{
					// first check, if the given feature ID has document ignored pairs
					if (fid == otherFid)
					{
						ignored.AddRange(ignoredPairs[fid]);
					}
					else if (ignoredPairs.ContainsValue(otherFid, fid)) //second, check if ignoredPairs contains pair {otherFid, fid}
					{
						ignored.Add(otherFid);
					}
				}
				return ignored;
			}
			else
			{
				return new long[0];
			}
		}

		/// <summary>
		/// Sets a pair to be ignored.
		/// </summary>
		/// <remarks>The order of the parameters does not matter.</remarks>
		/// <param name="firstFid">the fid of one feature in the pair</param>
		/// <param name="secondFid">the fid of the second feature</param>
		public bool SetPairIgnored(long firstFid, long secondFid)
		{
			if(ignoredPairs == null)
			{
				// Created lazily on the first ignored pair; the code elsewhere uses null to mean
				// that no pair is ignored.
				ignoredPairs = new MultiHashMap<long,long,object>(EqualityComparers.Int64EqualityComparer.Instance,
					ContainerManipulators.DynamicManipulator<long>.Instance, EqualityComparers.Int64EqualityComparer.Instance);
			}
			// Sort so the smaller fid is the key; ignoring (5, 2) and (2, 5) therefore stores the
			// same entry 2 to 5.
			if(firstFid > secondFid)
			{
				return ignoredPairs.PutValue(secondFid, firstFid);
			}
			else
			{
				return ignoredPairs.PutValue(firstFid, secondFid);
			}
		}

		/// <summary>
		/// Unsets a pair to be ignored.
		/// </summary>
		/// <param name="firstFid">the fid of one feature in the pair</param>
		/// <param name="secondFid">the fid of the second feature</param>
		public void UnsetPairIgnored(long firstFid, long secondFid)
		{
			if(ignoredPairs != null)
			{
				// Sort the pair so the same smaller-fid key is used as when it was stored.
				if(firstFid <= secondFid)
				{
					if(ignoredPairs.ContainsValue(firstFid,secondFid))
					{
						// When this is the key's last value the whole key is dropped, and an empty
						// map goes back to null so the fast null paths are used again.
						if(ignoredPairs.ValueCountOf(firstFid) == 1)
						{
							ignoredPairs.Remove(firstFid);
							if(ignoredPairs.Count == 0)
							{
								ignoredPairs = null;
							}
						}
						else
						{
							ignoredPairs.RemoveValue(firstFid, secondFid);
						}
					}
				}
				else
				{
					if(ignoredPairs.ContainsValue(secondFid,firstFid))
					{
						if(ignoredPairs.ValueCountOf(secondFid) == 1)
						{
							ignoredPairs.Remove(secondFid);
							if (ignoredPairs.Count == 0)
							{
								ignoredPairs = null;
							}
						}
						else
						{
							ignoredPairs.RemoveValue(secondFid, firstFid);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the ignore list for a specific FID.
		/// </summary>
		/// <param name="fid">the Fid whose ignore list has to be cleared</param>
		[Obsolete("This method is no longer supported and there is no replacement.", false)]
		public void ClearIgnoredPairs(long fid)
		{
			if(ignoredPairs != null)
			{
				// remove nodes, where fid is first
				foreach (long otherFid in GetIgnoredFor(fid))
				{
					UnsetPairIgnored(fid, otherFid);
				}
			}
		}

		#endregion

		/// <summary>
		/// Preloads all features of the topology within the given bounding box.
		/// </summary>
		/// <param name="box">the bounding box in which the features shall be preloaded</param>
		/// <remarks>
		/// This method reads all relevant features from all featuretables within the bounding box.
		/// All features which have already been read from the database or have been added to the local topology
		/// and are located within the bounding box are not touched or re-read.
		/// </remarks>
		public void PreloadFeatures(IBoundingBox box)
		{
			// An invalid box loads nothing.
			if(box.IsValid)
			{
				foreach (FeatureClass fc in topology.BaseClasses)
				{
					TopologyDef td = topology.TopologyDefs[fc];
					// Every split of every base class is preloaded, because features of each split
					// are looked up separately.
					foreach (TopologyFcSplit splitFc in td.TopologyFcSplitList)
					{
						data.PreloadFeatures(box, splitFc);
					}
				}
			}
		}

		/// <summary>
		/// Assigns fids to new links
		/// </summary>
		void AssignFids()
		{
			// Collect all new links
			List<Link> newLinks = new List<Link>();
            foreach (Link link in data.CachedLinks)
            {
				// Only links created in this transaction, still alive and without a fid, need a
				// new one; deleted new links are never written.
				if ((!link.IsFromDatabase && !link.IsDeleted) && link.Fid < 0)
				{
					newLinks.Add(link);
				}
			}

			if (newLinks.Count == 0)
			{
				return;
			}
			// Reserve the whole block in one call instead of one fid per link, since the
			// constructor sets the automatic reserve amount to 1.
			fidGetter.ReserveFids(newLinks.Count);
			foreach (Link link in newLinks)
			{
				link.SetFid(fidGetter.NextFid);
			}
		}

		/// <summary>
		/// Save the changes of this transaction.
		/// </summary>
		void Save()
		{
			// Order of saving to DB
			// For each of these the fid of first feature of link is used as order
			// 1. Deleted links
			// 2. Modified links
			// 3. Added links

			// Reorder links to save in this order
			Autodesk.Map.IM.Collections.Generic.PriorityQueue<long, Link> deletedLinks = new Autodesk.Map.IM.Collections.Generic.PriorityQueue<long, Link>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64ReverseComparer.Instance);
			// All three queues order links by the smaller fid of their two features, using a
			// reverse comparer for the priority.
			Autodesk.Map.IM.Collections.Generic.PriorityQueue<long, Link> modifiedLinks = new Autodesk.Map.IM.Collections.Generic.PriorityQueue<long, Link>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64ReverseComparer.Instance);
			Autodesk.Map.IM.Collections.Generic.PriorityQueue<long, Link> addedLinks = new Autodesk.Map.IM.Collections.Generic.PriorityQueue<long, Link>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64ReverseComparer.Instance);
			foreach (Link link in data.CachedLinks)
			{
				if (link.IsFromDatabase)
				{
					// A link loaded from the database and then deleted is deleted there; one
					// created and deleted in this transaction is skipped, since it never reached
					// the database.
					if (link.IsDeleted)
					{
						deletedLinks.Add(Math.Min(link.FidFrom, link.FidTo), link);
					}
                    else if (link.IsModified)
                    {
                        modifiedLinks.Add(Math.Min(link.FidFrom, link.FidTo), link);
                    }
				}
				else
				{
					if (!link.IsDeleted)
					{
                        addedLinks.Add(Math.Min(link.FidFrom, link.FidTo), link);
					}
				}
			}
			// Perform the updates

			// First 1. Deleted Links
			while (!deletedLinks.IsEmpty)
			{
				// Deletes go first, then updates, then inserts, as listed above, so a restored or
				// re-added link never meets a stale row. Read the head before removing it.
				writer.DeleteLink(deletedLinks.NextValue.Fid);
				deletedLinks.RemoveBest();
			}

			// Now 2. Modified Links
			while (!modifiedLinks.IsEmpty)
			{
				writer.UpdateLink(modifiedLinks.NextValue.CreateLinkData());
				modifiedLinks.RemoveBest();
			}

			// Finally 3. Added Links
			while (!addedLinks.IsEmpty)
			{
				writer.AddLink(addedLinks.NextValue.CreateLinkData());
				addedLinks.RemoveBest();
			}
		}

		ICollection<Link> FilterLinkCollection(ICollection<Link> collection, long commonFid)
		{
			if(ignoredPairs != null)
			{
				List<Link> ret = new List<Link>(collection.Count);

				foreach (Link link in collection)
				{
					long otherFid = link.GetOtherFid(commonFid);
					// Keep links whose partner is not ignored; the pair is sorted smaller fid
					// first to match storage.
					if (commonFid < otherFid
					        ? !ignoredPairs.ContainsValue(commonFid, otherFid)
					        : !ignoredPairs.ContainsValue(otherFid, commonFid))
					{
						ret.Add(link);
					}
				}

				// If nothing was filtered out, the original collection is returned instead of the
				// copy, so the result may be the internal collection.
				if (ret.Count != collection.Count)
				{
					return ret;
				}
			}

			return collection;
		}

		#region Implementation of IDisposable

		/// <summary>
		/// Releases all resources which this transaction allocated.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases all resources which this transaction allocated.
		/// </summary>
		/// <param name="disposing">Indicates whether we are actually disposing or not.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Reader and fid getter are released first; the writer is released in finally, so
				// it is disposed even if waiting for its queued writes throws.
				this.DbReader.Dispose();
                this.FidGetter.Dispose();
				try
				{
					this.Writer.WaitForCompletion();
				}
				finally
				{
					this.Writer.Dispose();
				}
			}
		}
		#endregion
	}
}
