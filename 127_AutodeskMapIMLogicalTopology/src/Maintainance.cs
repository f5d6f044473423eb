using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using MeasuringUnitType = Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.LogicalTopology.Writer;
using Autodesk.Map.IM.LogicalTopology.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using DataType = Autodesk.Map.IM.Data.DataType;
using IndustryModelException = Autodesk.Map.IM.Exception.IndustryModelException;

namespace Autodesk.Map.IM.LogicalTopology
{
	using Autodesk.Map.IM.Collections.Generic;
	using Exception = System.Exception;

	/// <summary>
	/// Provides methods to create, update, initialize/clear and drop logical topologies and enables you to allow connections between <see
	/// cref="Autodesk.Map.IM.Data.FeatureClass" />es when a topology is created.
	/// </summary>
	public class Maintainance : IDisposable
	{
		/// <summary>
		/// A delegate to retrieve the <see
		/// cref="Autodesk.Map.IM.LogicalTopology.Initialization.ITopologyInitializationLogic" />
		/// that is used when a topology is initialized or cleared. The logic object can apply custom
		/// filters, use non-geometric information or do special processing in initialization-time.
		/// </summary>
		/// <param name="topology">
		/// The topology to be initialized or cleared. This is used to e.g. obtain the base
		/// <see cref="Autodesk.Map.IM.Data.FeatureClass" />es that reference this topology.
		/// </param>
		/// <returns>
		/// An <see cref="Autodesk.Map.IM.LogicalTopology.Initialization.ITopologyInitializationLogic" />
		/// instance that is used when the topology is initialized or cleared.
		/// </returns>
		public delegate ITopologyInitializationLogic GetInitializationLogic(Data.Doc.Topologies.LogicalTopology topology);

		private DirectDbOperations direct;

		private readonly TBConnection connection;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connection">The <see cref="Autodesk.Map.IM.Data.TBConnection" />.</param>
		public Maintainance(TBConnection connection)
		{
			this.connection = connection;
		}

		#region Direct Database Access

		private DirectDbOperations Direct
		{
			get
			{
				// The instance is created lazily on first use. CompareExchange publishes it only
				// if no other instance has been stored yet. When this call stores its instance,
				// tmp becomes null, so the finally block does not dispose the published object. If
				// Create throws, tmp stays null as well.
				if (direct == null)
				{
					DirectDbOperations tmp = null;
					try
					{
						tmp = DirectDbOperations.Create(connection);
						if (Interlocked.CompareExchange(ref direct, tmp, null) == null)
							tmp = null;
					}
					finally
					{
						if (tmp != null)
							tmp.Dispose();
					}
				}
				return direct;
			}
		}

		#endregion

		#region Dispose
		/// <summary>
		/// 	<para>Disposes this instance, releasing any resources in use.</para>
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}
		/// <summary>
		/// 	<para>Disposes this instance, releasing any resources in use.</para>
		/// </summary>
		/// <param name="disposing">
		/// 	<span class="param">true</span> if called from Dispose,
		/// 	<span class="param">false</span> if called from the finalizer.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A local copy of the field is disposed. The field itself is not cleared.
				var direct = this.direct;
				if (direct != null)
				{
					direct.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// Creates a new <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> with the specified name. Creates a new <see
		/// cref="T:Autodesk.Map.IM.Data.FeatureClass" /> for the connectivity entries. Defines which combinations of <see
		/// cref="U:Autodesk.Map.IM.Data.FeatureClass" />es are allowed to be connected.
		/// </summary>
		/// <param name="topologyName">The name of the topology to create. Must not be null.</param>
		/// <param name="defaultPointSnap">
		/// A <see cref="U:System.Double" /> value that defines the default point snap distance.</param>
		/// <param name="defaultFlow">A valid <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow" /> value.</param>
		/// <param name="featureClasses">A <see cref="T:System.Collections.Generic.ICollection`1" />
		/// with FeatureClasses which form the topology.</param>
		/// <param name="allowedConnections">A set of unordered FeatureClass pairs that may connect.</param>
		/// <returns>The logical topology.</returns>
		/// <exception cref="T:Autodesk.Map.IM.Exception.InvalidTopologyDefinitionException">Thrown when...
		/// <ul>
		/// <li>
		/// The values of the attributes <em>SplitAttribute</em>, <em>FlowAttributes</em>, and <em>TopologyFeatureType</em>
		/// do not allow to correctly differentiate the created connections between different types of FeatureClasses.</li>
		/// <li>
		/// The combination of <em>SplitAttribute</em> and an empty <em>TopologyFeatureType</em> is... or vice versa.</li>
		/// <li>
		/// The <em>defaultPointSnap</em> exceeds the <em>pointSnap</em> value of the whole topology.</li>
		/// <li>
		/// The <em>defaulFlow</em> is set to <see cref="F:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.None" />.</li>
		/// </ul></exception>
		/// <exception cref="T:System.ArgumentNullException">Thrown when...
		/// <ul>
		/// <li>
		/// The passed connection's <see cref="P:Autodesk.Map.IM.Data.Connection.TbConnection" />
		/// returns <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="topologyName" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="featureClassInfos" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="allowedConnections" /> is <value lang="null subsection">null</value>.</li>
		/// </ul></exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The <paramref name="defaultPointSnap" /> is negative.
		/// </exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.FeatureClassAlreadyExistsException">
		/// The (connection) <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> required for the topology already exists in this <see
		/// cref="T:Autodesk.Map.IM.Data.Connection" />.</exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.TopologyAlreadyExistsException">
		/// A topology with the specified name of the parameter <paramref name="topologyName" /> already exists.</exception>
		public Data.Doc.Topologies.LogicalTopology CreateTopology(string topologyName, double defaultPointSnap,
			Data.Doc.Topologies.LogicalTopology.Flow defaultFlow, ICollection<FeatureClass> featureClasses,
			ICollection<UnorderedPair<FeatureClass>> allowedConnections)
		{
			return CreateTopology(topologyName, null, defaultPointSnap, defaultFlow, featureClasses, allowedConnections);
		}

		/// <summary>
		/// Creates a new <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> with the specified name. Creates a new <see
		/// cref="T:Autodesk.Map.IM.Data.FeatureClass" /> for the connectivity entries. Defines which combinations of <see
		/// cref="U:Autodesk.Map.IM.Data.FeatureClass" />es are allowed to be connected.
		/// </summary>
		/// <param name="topologyName">The name of the topology to create. Must not be null.</param>
		/// <param name="caption">The caption of the topology.</param>
		/// <param name="defaultPointSnap">
		/// A <see cref="U:System.Double" /> value that defines the default point snap distance.</param>
		/// <param name="defaultFlow">A valid <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow" /> value.</param>
		/// <param name="featureClasses">A <see cref="T:System.Collections.Generic.ICollection`1" />
		/// with FeatureClasses which form the topology.</param>
		/// <param name="allowedConnections">A set of unordered FeatureClass pairs that may connect.</param>
		/// <returns>The logical topology.</returns>
		/// <exception cref="T:Autodesk.Map.IM.Exception.InvalidTopologyDefinitionException">Thrown when...
		/// <ul>
		/// <li>
		/// The values of the attributes <em>SplitAttribute</em>, <em>FlowAttributes</em>, and <em>TopologyFeatureType</em>
		/// do not allow to correctly differentiate the created connections between different types of FeatureClasses.</li>
		/// <li>
		/// The combination of <em>SplitAttribute</em> and an empty <em>TopologyFeatureType</em> is... or vice versa.</li>
		/// <li>
		/// The <em>defaultPointSnap</em> exceeds the <em>pointSnap</em> value of the whole topology.</li>
		/// <li>
		/// The <em>defaulFlow</em> is set to <see cref="F:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.None" />.</li>
		/// </ul></exception>
		/// <exception cref="T:System.ArgumentNullException">Thrown when...
		/// <ul>
		/// <li>
		/// The passed connection's <see cref="P:Autodesk.Map.IM.Data.Connection.TbConnection" />
		/// returns <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="topologyName" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="featureClassInfos" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="allowedConnections" /> is <value lang="null subsection">null</value>.</li>
		/// </ul></exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The <paramref name="defaultPointSnap" /> is negative.
		/// </exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.FeatureClassAlreadyExistsException">
		/// The (connection) <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> required for the topology already exists in this <see
		/// cref="T:Autodesk.Map.IM.Data.Connection" />.</exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.TopologyAlreadyExistsException">
		/// A topology with the specified name of the parameter <paramref name="topologyName" /> already exists.</exception>
		public Data.Doc.Topologies.LogicalTopology CreateTopology(string topologyName, string caption, double defaultPointSnap,
			Data.Doc.Topologies.LogicalTopology.Flow defaultFlow, ICollection<FeatureClass> featureClasses,
			ICollection<UnorderedPair<FeatureClass>> allowedConnections)
		{
			if (featureClasses == null)
				throw new ArgumentNullException("featureClasses");
			if (allowedConnections == null)
				throw new ArgumentNullException("allowedConnections");

			var availableTypes = new List<TopologyFeatureClassInfo>();
			// Each feature class is mapped to its single non-split type so that the feature-class
			// pairs can be translated below. A false result from Put is treated as the same
			// feature class appearing twice.
			var fcToInfo = new HashMap<FeatureClass, TopologyFeatureType>(featureClasses.Count);
			foreach (var fc in featureClasses)
			{
				var info = new SimpleTopologyFeatureClassInfo(fc);
				availableTypes.Add(info);
				if (!fcToInfo.Put(fc, info.TopologyFeatureType))
				{
					throw new InvalidTopologyDefinitionException();
				}
			}

			var permittedConnections = new List<UnorderedPair<TopologyFeatureType>>(allowedConnections.Count);
			foreach (var pair in allowedConnections)
			{
				// Every feature class named in an allowed pair must also be in featureClasses. The
				// indexer is used without checking for the key.
				permittedConnections.Add(new UnorderedPair<TopologyFeatureType>(fcToInfo[pair.First], fcToInfo[pair.Second]));
			}

			return CreateTopology(topologyName, caption, defaultPointSnap, defaultFlow, availableTypes, permittedConnections);
		}

		/// <summary>
		/// Creates a new <see cref="T:Autodesk.Map.IM.Data.FeatureClass" />es with the specified names. Creates a
		/// new <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> for the connectivity entries. Defines which combinations of <see
		/// cref="U:Autodesk.Map.IM.Data.FeatureClass" />es are allowed to be connected.
		/// </summary>
		/// <param name="topologyName">The name of the topology to create. Must not be null.</param>
		/// <param name="defaultPointSnap">A <see cref="U:System.Double" /> value that defines the default point snap distance.</param>
		/// <param name="defaultFlow">A valid <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow" /> value.</param>
		/// <param name="featureClassInfos">A <see cref="T:System.Collections.Generic.ICollection`1" />
		/// with <see cref="T:Autodesk.Map.IM.Data.FeatureClass" />es which form the topology.</param>
		/// <param name="allowedConnections">A set of unordered FeatureClass pairs that may connect.</param>
		/// <returns>The logical topology.</returns>
		/// <exception cref="T:Autodesk.Map.IM.Exception.InvalidTopologyDefinitionException">Thrown when...
		/// <ul>
		/// <li>
		/// The values of the attributes <em>SplitAttribute</em>, <em>FlowAttributes</em>, and <em>TopologyFeatureType</em>
		/// do not allow to correctly differentiate the created connections between different types of FeatureClasses.</li>
		/// <li>
		/// The combination of <em>SplitAttribute</em> and an empty <em>TopologyFeatureType</em> is... or vice versa.</li>
		/// <li>
		/// The <em>defaultPointSnap</em> exceeds the <em>pointSnap</em> value of the whole topology.</li>
		/// <li>
		/// The <em>defaulFlow</em> is set to <see cref="F:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.None" />.</li>
		/// </ul></exception>
		/// <exception cref="T:System.ArgumentNullException">Thrown when...
		/// <ul>
		/// <li>
		/// The passed connection's <see cref="P:Autodesk.Map.IM.Data.Connection.TbConnection" />
		/// returns <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="topologyName" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="featureClassInfos" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="allowedConnections" /> is <value lang="null subsection">null</value>.</li>
		/// </ul></exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The <paramref name="defaultPointSnap" /> is negative.
		/// </exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.FeatureClassAlreadyExistsException">
		/// The (connection) <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> required for the topology already exists in this <see
		/// cref="T:Autodesk.Map.IM.Data.Connection" />.</exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.TopologyAlreadyExistsException">
		/// A topology with the specified name of the parameter <paramref name="topologyName" /> already exists.</exception>
		public Data.Doc.Topologies.LogicalTopology CreateTopology(string topologyName, double defaultPointSnap,
			Data.Doc.Topologies.LogicalTopology.Flow defaultFlow, ICollection<TopologyFeatureClassInfo> featureClassInfos,
			ICollection<UnorderedPair<TopologyFeatureType>> allowedConnections)
		{
			return CreateTopology(topologyName, null, defaultPointSnap, defaultFlow, featureClassInfos, allowedConnections);
		}

		/// <summary>
		/// Creates a new <see cref="T:Autodesk.Map.IM.Data.FeatureClass" />es with the specified names. Creates a
		/// new <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> for the connectivity entries. Defines which combinations of <see
		/// cref="U:Autodesk.Map.IM.Data.FeatureClass" />es are allowed to be connected.
		/// </summary>
		/// <param name="topologyName">The name of the topology to create. Must not be null.</param>
		/// <param name="caption">The caption of the topology.</param>
		/// <param name="defaultPointSnap">A <see cref="U:System.Double" /> value that defines the default point snap distance.</param>
		/// <param name="defaultFlow">A valid <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow" /> value.</param>
		/// <param name="featureClassInfos">A <see cref="T:System.Collections.Generic.ICollection`1" />
		/// with <see cref="T:Autodesk.Map.IM.Data.FeatureClass" />es which form the topology.</param>
		/// <param name="allowedConnections">A set of unordered FeatureClass pairs that may connect.</param>
		/// <returns>The logical topology.</returns>
		/// <exception cref="T:Autodesk.Map.IM.Exception.InvalidTopologyDefinitionException">Thrown when...
		/// <ul>
		/// <li>
		/// The values of the attributes <em>SplitAttribute</em>, <em>FlowAttributes</em>, and <em>TopologyFeatureType</em>
		/// do not allow to correctly differentiate the created connections between different types of FeatureClasses.</li>
		/// <li>
		/// The combination of <em>SplitAttribute</em> and an empty <em>TopologyFeatureType</em> is... or vice versa.</li>
		/// <li>
		/// The <em>defaultPointSnap</em> exceeds the <em>pointSnap</em> value of the whole topology.</li>
		/// <li>
		/// The <em>defaulFlow</em> is set to <see cref="F:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.None" />.</li>
		/// </ul></exception>
		/// <exception cref="T:System.ArgumentNullException">Thrown when...
		/// <ul>
		/// <li>
		/// The passed connection's <see cref="P:Autodesk.Map.IM.Data.Connection.TbConnection" />
		/// returns <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="topologyName" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="featureClassInfos" /> is <value lang="null subsection">null</value>.</li>
		/// <li>
		/// <paramref name="allowedConnections" /> is <value lang="null subsection">null</value>.</li>
		/// </ul></exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The <paramref name="defaultPointSnap" /> is negative.
		/// </exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.FeatureClassAlreadyExistsException">
		/// The (connection) <see cref="T:Autodesk.Map.IM.Data.FeatureClass" /> required for the topology already exists in this <see
		/// cref="T:Autodesk.Map.IM.Data.Connection" />.</exception>
		/// <exception cref="T:Autodesk.Map.IM.Exception.TopologyAlreadyExistsException">
		/// A topology with the specified name of the parameter <paramref name="topologyName" /> already exists.</exception>
		public Data.Doc.Topologies.LogicalTopology CreateTopology(string topologyName, string caption, double defaultPointSnap,
			Data.Doc.Topologies.LogicalTopology.Flow defaultFlow, ICollection<TopologyFeatureClassInfo> featureClassInfos,
			ICollection<UnorderedPair<TopologyFeatureType>> allowedConnections)
		{
			if (topologyName == null)
				throw new ArgumentNullException("topologyName");
			if (featureClassInfos == null)
				throw new ArgumentNullException("featureClassInfos");
			if (allowedConnections == null)
				throw new ArgumentNullException("allowedConnections");

			// valid name?
			ValidationExceptions valExcept;
			// Name validation runs before any lookup or creation, so an invalid name fails without
			// side effects.
			ValidationFactory.Instance.Validate(topologyName, ValidationTarget.Topology, true, out valExcept);

			// A null or empty caption falls back to the topology name.
			if (string.IsNullOrEmpty(caption))
				caption = topologyName;

			// assure that a topology with the specified name does not exist yet
			if (connection.Topologies[topologyName] != null)
			{
				throw new TopologyAlreadyExistsException(topologyName);
			}

			// are there actually any FeatureClasses included?
			if (featureClassInfos.Count == 0)
				throw new InvalidTopologyDefinitionException();

			// assemble internal help structures
			var setOfIds = new MultiHashMap
				<long, TopologyFeatureClassInfo, List<TopologyFeatureClassInfo>>(EqualityComparers.Int64EqualityComparer.Instance, CollectingListManipulator<TopologyFeatureClassInfo>.Instance);
			var allSplits = new HashMap<TopologyFeatureType, TopologyFcSplit>();
			foreach (var topologyFeatureClassInfo in featureClassInfos)
			{
				var fc = topologyFeatureClassInfo.FeatureClass;
				var fcId = fc.ID;
				setOfIds.AddValue(fcId, topologyFeatureClassInfo);
				var topologyFeatureTypes = topologyFeatureClassInfo.TopologyFeatureTypes;
				// Every type starts with a null placeholder. The real TopologyFcSplit is filled in
				// once the definitions are created, so pairs can be checked against this key set
				// first.
				foreach (var topologyFeatureType in topologyFeatureTypes)
					allSplits.Add(topologyFeatureType, null);
			}
			// verify against matrix
			if (!(defaultPointSnap >= 0.0))
				throw new InvalidTopologyDefinitionException();
			// The default flow must include at least one of AB or BA. A value with neither bit
			// set, such as None, is rejected.
			if ((defaultFlow & (Data.Doc.Topologies.LogicalTopology.Flow.Backward | Data.Doc.Topologies.LogicalTopology.Flow.Forward)) == 0)
				throw new InvalidTopologyDefinitionException();			
			var splitToOpposites = new MultiHashMap<TopologyFeatureType, TopologyFeatureType, HashSet<TopologyFeatureType>>(
				ContainerManipulators.HashSetManipulator<TopologyFeatureType>.Instance);
			foreach (var pair in allowedConnections)
			{
				var first = pair.First;
				var second = pair.Second;
				if (!allSplits.ContainsKey(first))
					throw new InvalidTopologyDefinitionException();
				if (!allSplits.ContainsKey(second))
					throw new InvalidTopologyDefinitionException();
				// A false result from PutValue is treated as the same unordered pair being listed
				// twice.
				if (!splitToOpposites.PutValue(first, second))
					throw new InvalidTopologyDefinitionException();				
			}			
			// create connectivity feature class name
			var connName = topologyName + "_CONN";
			// valid name?
			ValidationFactory.Instance.Validate(connName, ValidationTarget.FeatureClass, true, out valExcept);
			if (connection.FeatureClasses[connName] != null)
			{
				throw new FeatureClassAlreadyExistsException(connName);
			}
			// find FeatureClasses of other topologies that share base classes
			var otherFeatureClasses = new HashSet<long>(Int64EqualityComparer.Instance);
				// stores existing base classes that also belong to other topologies
			foreach (var existentTopology in connection.Topologies)
			{
				var lTopo = existentTopology as Data.Doc.Topologies.LogicalTopology;
				if (lTopo != null)
				{
					var baseClasses = lTopo.BaseClasses;
					foreach (var featureClass in baseClasses)
					{
						if (setOfIds.ContainsKey(featureClass.ID))
						{
							otherFeatureClasses.Put(featureClass.ID);
						}
					}
				}
			}
			
			// do all the checks to be done before actually creating anything!!!
			var createdFeatureClasses = new List<string>(1);
			Data.Doc.Topologies.LogicalTopology topol = null;
			// load the resolved RuleDefs of the logical topology
			var lRuleDefs = LoadRuleDefs();
			try
			{
				//implement matrix -> FCs
				var connClass = CreateConnClass(connName, setOfIds.Keys, defaultFlow, createdFeatureClasses);

				// does any of the base classes have an enabled job?

				foreach(var baseClassID in setOfIds.Keys)
				{
					// The connectivity class is made job-enabled as soon as any base class is
					// job-enabled. The loop stops after the first enable.
					if(this.connection.FeatureClasses[baseClassID].IsJobEnabled == true && connClass.IsJobEnabled == false)
					{
						connClass.JobEnable();
						break;
					}
				}

				topol = new Data.Doc.Topologies.LogicalTopology(connection);
				topol.Name = topologyName;
				topol.Caption = caption;
				topol.DefaultPointSnap = defaultPointSnap;
				topol.DefaultFlow = defaultFlow;
				// A new topology starts uninitialized. Connectivity entries are written only by
				// InitializeTopology.
				topol.Initialized = false;

				foreach (var topologyFeatureClassInfo in featureClassInfos)
				{
					string splitAttributeName = null;
					if (topologyFeatureClassInfo.SplitAttribute != null)
					{
						splitAttributeName = topologyFeatureClassInfo.SplitAttribute.Name;
					}
					string flowAttributeName = null;
					if (topologyFeatureClassInfo.FlowAttribute != null)
					{
						flowAttributeName = topologyFeatureClassInfo.FlowAttribute.Name;
					}
					var topoDef = new TopologyDef(topologyFeatureClassInfo.FeatureClass.ID, TopologyDef.DefTypeEnum.Feature);
					topoDef.SplitAttributeName = splitAttributeName;
					topoDef.FlowAttributeName = flowAttributeName;
					topoDef.FlowValuesForward = topologyFeatureClassInfo.FlowValuesForward;
					topoDef.FlowValuesBackward = topologyFeatureClassInfo.FlowValuesBackward;
					topoDef.FlowValuesBoth = topologyFeatureClassInfo.FlowValuesBoth;
					topol.TopologyDefs.Add(topoDef);

					foreach (var type in topologyFeatureClassInfo.TopologyFeatureTypes)
					{
						var split = new TopologyFcSplit();
						split.Caption = type.Caption;
						split.AttributeValue = type.SplitValue;
						topoDef.TopologyFcSplitList.Add(split);
						// The placeholder is replaced by the saved split, so the matrix entries
						// below refer to persisted splits.
						allSplits[type] = split;
					}

				}

				topol.TopologyDefs.Add(new TopologyDef(connClass.ID, TopologyDef.DefTypeEnum.Connectivity));

				foreach (var allowedPair in allowedConnections)
				{
					var first = allSplits[allowedPair.First];
					var second = allSplits[allowedPair.Second];
					var matrix = new TopologyMatrix(first, second);
					topol.TopologyMatrix.Add(matrix);
				}

				// create the topology object
				connection.Topologies.Add(topol);

				// add Topology to all base FeatureClasses
				foreach (var fcId in setOfIds.Keys)
				{
					AddRules(connection.FeatureClasses[fcId], lRuleDefs);
				}
			}
			catch (Exception)
			{
				foreach (var fcId in setOfIds.Keys)
				{
					if (!otherFeatureClasses.Contains(fcId))
					{
						TryRemoveRules(connection.FeatureClasses[fcId], lRuleDefs);
					}
				}

				// drop all newly created FeatureClasses
				if (topol != null && topol.Collection != null)
					topol.Remove();

				for (var i = createdFeatureClasses.Count - 1; i >= 0; i--)
				{
					var createdFCName = createdFeatureClasses[i];
					TryDropFeatureClass(createdFCName);
				}

				throw;
			}
			finally
			{
				// Metadata is reloaded on both success and failure, so the connection's cached
				// view matches the database.
				connection.LoadMetaTables(false);
			}

			// The topology is returned as re-read after the reload, not the local object that was
			// built here.
			return (Data.Doc.Topologies.LogicalTopology)connection.Topologies[topol.ID];
		}

		/// <summary>
		/// Updates a <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" />.
		/// </summary>
		/// <param name="topology">The topology to update.</param>
		/// <param name="topologyName">The new name of the topology. May not be null.</param>
		/// <param name="defaultPointSnap">Default snap radius for this topology and for all FeatureClasses that are added to this</param>
		/// <param name="defaultFlow">Topology forward flow attribute (null, if via FlowValues), for all FeatureClasses that are added to this</param>
		public void UpdateTopology(Data.Doc.Topologies.LogicalTopology topology, string topologyName, double defaultPointSnap, Data.Doc.Topologies.LogicalTopology.Flow defaultFlow)
		{
			UpdateTopology(topology, topologyName, null, defaultPointSnap, defaultFlow);
		}

		/// <summary>
		/// Updates a <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" />.
		/// </summary>
		/// <param name="topology">The topology to update.</param>
		/// <param name="topologyName">The new name of the topology. May not be null.</param>
		/// <param name="topologyCaption">The new caption of the topology. May be null.</param>
		/// <param name="defaultPointSnap">Default snap radius for this topology and for all FeatureClasses that are added to this</param>
		/// <param name="defaultFlow">Topology forward flow attribute (null, if via FlowValues), for all FeatureClasses that are added to this</param>
		public void UpdateTopology(Data.Doc.Topologies.LogicalTopology topology, string topologyName, string topologyCaption, double defaultPointSnap, Data.Doc.Topologies.LogicalTopology.Flow defaultFlow)
		{
			if (topology == null)
				throw new ArgumentNullException("topology");
			if (topologyName == null)
				throw new ArgumentNullException("topologyName");

			// Only the name, caption, snap and default flow are changed here. A null caption keeps
			// the current one.
			topology.Name = topologyName;
			if (topologyCaption != null)
				topology.Caption = topologyCaption;
			topology.DefaultPointSnap = defaultPointSnap;
			topology.DefaultFlow = defaultFlow;
			topology.Update();

			connection.LoadMetaTables(false);
		}

		/// <summary>
		/// Counts all <see cref="T:Autodesk.Map.IM.Data.DAL.Entry" />s of the specified <see
		/// cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" />, that refer to the specified split values.
		/// </summary>
		/// <param name="topology">The <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" />.</param>
		/// <param name="connections">
		/// An array of <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" /> objects.</param>
		/// <returns>The number of <see cref="T:Autodesk.Map.IM.Data.DAL.Entry" />s.</returns>
		public int CountConnectivity(Data.Doc.Topologies.LogicalTopology topology, ICollection<UnorderedPair<TopologyFcSplit>> connections)
		{
			// An empty set of pairs counts as zero without querying the database.
			if (connections.Count == 0)
				return 0;

			var limitTopology = BuildConnectivityCondition(topology, connections);
			return Direct.CountOverAllVersions(topology.ConnectivityClass.ID, limitTopology);
		}

		/// <summary>
		/// Clears the connectivity <see cref="T:Autodesk.Map.IM.Data.DAL.Entry" />s that refer to the specified <see
		/// cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" />, that refer to the specified split values.
		/// </summary>
		/// <remarks>
		/// Disables the connectivity <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" /> but does not drop it.
		/// This is explanatory, as this includes dirty data. I.e. connectivity for <see
		/// cref="T:Autodesk.Map.IM.Data.FeatureClass" />es of other or no <see
		/// cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" />s will cascade to the other <see
		/// cref="T:Autodesk.Map.IM.Data.FeatureClass" />es.
		/// </remarks>
		/// <param name="topology">The <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" />.</param>
		/// <param name="userFeedback">A <see cref="T:Autodesk.Map.IM.Data.Util.IStatusDisplay" /> to display the progress of the background task.</param>
		/// <param name="connections">
		/// An array of <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" /> objects.</param>
		public void ClearConnectivity(Data.Doc.Topologies.LogicalTopology topology, IStatusDisplay userFeedback, ICollection<UnorderedPair<TopologyFcSplit>> connections)
		{
			if (connections.Count > 0)
			{
				var limitTopology = BuildConnectivityCondition(topology, connections);

				if (userFeedback != null)
				{
					userFeedback.Status = string.Format(CultureInfo.CurrentCulture, Resources.RemovingConnectivity, topology.Name);
					// The progress maximum is the number of entries matching the condition across
					// all versions.
					userFeedback.Maximum = Direct.CountOverAllVersions(topology.ConnectivityClass.ID, limitTopology);
				}
				var progress = new ProgressDelegate(new TaskProgress(userFeedback).Progress);
				Direct.ClearFeatureClass(topology.ConnectivityClass.ID, limitTopology, progress);
			}
		}

		private Condition BuildConnectivityCondition(Data.Doc.Topologies.LogicalTopology topology, ICollection<UnorderedPair<TopologyFcSplit>> connections)
		{
			// Duplicate pairs are merged first, so each unordered pair adds only one clause.
			if (connections.Count == 0)
				return Condition.False;

			var uniq = HashSet<UnorderedPair<TopologyFcSplit>>.Items(
					new UnorderedPairEqualityComparer<TopologyFcSplit>(DefaultEqualityComparer<TopologyFcSplit>.Instance),
					connections);

			// build up the query to get the number of connection site pairs with the given set of splits
			Condition limitTopology = null;
			foreach (var splitPair in uniq)
			{
				FeatureClass firstFeatureClass = null;
				FeatureClass secondFeatureClass = null;
				string firstClassKey = null;
				string secondClassKey = null;
				// get To and From FeatureClassIds
				foreach (var fc in topology.BaseClasses)
				{
					// The split's TopoDefID is matched against each base class definition to find
					// the feature class on each side. A split attribute is used only if one is set
					// and not empty.
					var topoDef = topology.TopologyDefs[fc];
					if (topoDef.ID == splitPair.First.TopoDefID)
					{
						firstFeatureClass = fc;
						if (topoDef.SplitAttributeName != null && topoDef.SplitAttributeName.Length > 0)
							firstClassKey = topoDef.SplitAttributeName;
					}
					if (topoDef.ID == splitPair.Second.TopoDefID)
					{
						secondFeatureClass = fc;
						if (topoDef.SplitAttributeName != null && topoDef.SplitAttributeName.Length > 0)
							secondClassKey = topoDef.SplitAttributeName;
					}
				}

				// Both splits must belong to definitions of this topology's base classes.
				if (firstFeatureClass == null || secondFeatureClass == null)
				{
					throw new ArgumentException();
				}
				// An entry may store the pair in either direction. Each pair therefore matches
				// FROM=first/TO=second or FROM=second/TO=first, each narrowed by the split values
				// where present.
				var first2FeScondQuery = new QField("F_CLASS_ID_FROM") == Expression.Constant(firstFeatureClass.ID, DbDataType.Int64);
				if (firstClassKey != null)
				{
					var firstQuery = string.Format(
						CultureInfo.InvariantCulture,
						"FID_FROM in (select FID from {0} where {1} = {2})",
						firstFeatureClass.Name,
						firstClassKey,
						splitPair.First.AttributeValue);
					first2FeScondQuery &= Condition.FromSql(firstQuery);
				}
				first2FeScondQuery &= new QField("F_CLASS_ID_TO") == Expression.Constant(secondFeatureClass.ID, DbDataType.Int64);
				if (secondClassKey != null)
				{
					var secondQuery = string.Format(
						CultureInfo.InvariantCulture,
						"FID_TO in (select FID from {0} where {1} = {2})",
						secondFeatureClass.Name,
						secondClassKey,
						splitPair.Second.AttributeValue);
					first2FeScondQuery &= Condition.FromSql(secondQuery);
				}
				var second2FeFirstQuery = new QField("F_CLASS_ID_FROM") == Expression.Constant(secondFeatureClass.ID, DbDataType.Int64);
				if (secondClassKey != null)
				{
					var firstQuery = string.Format(
						CultureInfo.InvariantCulture,
						"FID_FROM in (select FID from {0} where {1} = {2})",
						secondFeatureClass.Name,
						secondClassKey,
						splitPair.Second.AttributeValue);
					second2FeFirstQuery &= Condition.FromSql(firstQuery);
				}
				second2FeFirstQuery &= new QField("F_CLASS_ID_TO") == Expression.Constant(firstFeatureClass.ID, DbDataType.Int64);
				if (firstClassKey != null)
				{
					var secondQuery = string.Format(
						CultureInfo.InvariantCulture,
						"FID_TO in (select FID from {0} where {1} = {2})",
						firstFeatureClass.Name,
						firstClassKey,
						splitPair.First.AttributeValue);
					second2FeFirstQuery &= Condition.FromSql(secondQuery);
				}
				// The clauses for all pairs are combined with OR.
				if (limitTopology == null)
					limitTopology = (first2FeScondQuery | second2FeFirstQuery);
				else
					limitTopology |= (first2FeScondQuery | second2FeFirstQuery);
			}
			return limitTopology;
		}

		/// <summary>
		/// Adds one or more <see cref="T:Autodesk.Map.IM.LogicalTopology.Maintainance.TopologyFeatureClassInfo" />s.
		/// </summary>
		/// <param name="topology">The topology to which the new information belongs.</param>
		/// <param name="featureClassInfos">The <see cref="T:Autodesk.Map.IM.LogicalTopology.Maintainance.TopologyFeatureClassInfo" />s to add.</param>
		public void AddOrUpdateTopologyFeatureClassInfos(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, ICollection<TopologyFeatureClassInfo> featureClassInfos)
		{
			if (topology == null)
				throw new ArgumentNullException("topology");
			if (featureClassInfos == null)
				throw new ArgumentNullException("featureClassInfos");

			var fcMap = new HashMap<long, TopologyDef>(Int64EqualityComparer.Instance);
			foreach (var fc in topology.BaseClasses)
			{
				fcMap.Add(fc.ID, topology.TopologyDefs[fc]);
			}

			foreach (var topologyFeatureInfo in featureClassInfos)
			{
				// exclude own connectivity FeatureClass
				if (topologyFeatureInfo.FeatureClass.ID.Equals(topology.ConnectivityClass.ID))
					throw new InvalidTopologyDefinitionException();

				// without split attribute has to have one topology feature type without value
				if (topologyFeatureInfo.SplitAttribute == null)
				{
					if (topologyFeatureInfo.TopologyFeatureTypes.Count != 1)
						throw new InvalidTopologyDefinitionException();

					if (topologyFeatureInfo.TopologyFeatureTypes[0].SplitValue != null)
						throw new InvalidTopologyDefinitionException();
				}
				else
				{
					// check for nonnull

					foreach (var type in topologyFeatureInfo.TopologyFeatureTypes)
					{
						if (type.SplitValue == null)
							throw new InvalidTopologyDefinitionException();
					}
				}
			}

			// for rollback purposes
			var newTopoDefs = new List<TopologyDef>();
			var newSplits = new List<TopologyFcSplit>();

			try
			{
				foreach (var topologyFeatureInfo in featureClassInfos)
				{
					TopologyDef topoDef;
					if (!fcMap.TryGetValue(topologyFeatureInfo.FeatureClass.ID, out topoDef))
					{
						string splitAttributeName = null;
						if (topologyFeatureInfo.SplitAttribute != null)
						{
							splitAttributeName = topologyFeatureInfo.SplitAttribute.Name;
						}
						string flowAttributeName = null;
						if (topologyFeatureInfo.FlowAttribute != null)
						{
							flowAttributeName = topologyFeatureInfo.FlowAttribute.Name;
						}
						topoDef = new TopologyDef(topologyFeatureInfo.FeatureClass.ID, TopologyDef.DefTypeEnum.Feature);
						topoDef.SplitAttributeName = splitAttributeName;
						topoDef.FlowAttributeName = flowAttributeName;
						// Flow values are copied only when a flow attribute is set. Otherwise the
						// definition keeps whatever values it already holds.
						if (flowAttributeName != null)
						{
							topoDef.FlowValuesForward = topologyFeatureInfo.FlowValuesForward;
							topoDef.FlowValuesBackward = topologyFeatureInfo.FlowValuesBackward;
							topoDef.FlowValuesBoth = topologyFeatureInfo.FlowValuesBoth;
						}
						topology.TopologyDefs.Add(topoDef);

						// New base classes get FID_FROM and FID_TO relations to the connectivity
						// class and the topology feature rules.
						AddRelationsForFeatureClass(topology.ConnectivityClass.Name, topologyFeatureInfo.FeatureClass.ID);

						// apply FeatureRules to BaseClass
						var baseClass = this.connection.FeatureClasses[topoDef.FeatureClassID];
						AddRules(baseClass, LoadRuleDefs());

						newTopoDefs.Add(topoDef);

						foreach (var type in topologyFeatureInfo.TopologyFeatureTypes)
						{
							var split = new TopologyFcSplit();
							split.AttributeValue = type.SplitValue;
							split.Caption = type.Caption;
							topoDef.TopologyFcSplitList.Add(split);
							newSplits.Add(split);
						}
					}
					else
					{
						string splitAttributeName = null;
						if (topologyFeatureInfo.SplitAttribute != null)
						{
							splitAttributeName = topologyFeatureInfo.SplitAttribute.Name;
						}
						string flowAttributeName = null;
						if (topologyFeatureInfo.FlowAttribute != null)
						{
							flowAttributeName = topologyFeatureInfo.FlowAttribute.Name;
						}

						topoDef.SplitAttributeName = splitAttributeName;
						topoDef.FlowAttributeName = flowAttributeName;
						if (flowAttributeName != null)
						{
							topoDef.FlowValuesForward = topologyFeatureInfo.FlowValuesForward;
							topoDef.FlowValuesBackward = topologyFeatureInfo.FlowValuesBackward;
							topoDef.FlowValuesBoth = topologyFeatureInfo.FlowValuesBoth;
						}
						topoDef.Update();

						// update topology feature class namings
						var splitInfo = new HashMap<string, TopologyFcSplit>();
						var freeSplitInfo = new List<TopologyFcSplit>();
						foreach (var input in topoDef.TopologyFcSplitList)
						{
							if (input.AttributeValue != null)
							{
								splitInfo.Add(input.AttributeValue, input);
							}
							else
							{
								// store all nulls - they may not occur in list
								freeSplitInfo.Add(input);
							}
						}

						foreach (var updates in topologyFeatureInfo.TopologyFeatureTypes)
						{
							// An incoming null-valued type renames the first null split, and any
							// further null splits are removed.
							if (updates.SplitValue == null && freeSplitInfo.Count > 0)
							{
								freeSplitInfo[0].Caption = updates.Caption;
								// we have no useful naming mapping -> delete duplicates in topological def
								for (var i = 1; i < freeSplitInfo.Count; i++)
									freeSplitInfo[i].Remove();
							}
							else
							{
								TopologyFcSplit split;
								if (splitInfo.TryGetValue(updates.SplitValue, out split))
								{
									split.Caption = updates.Caption;
									split.Update();
								}
								else
								{
									// create new
									split = new TopologyFcSplit();
									split.AttributeValue = updates.SplitValue;
									split.Caption = updates.Caption;
									topoDef.TopologyFcSplitList.Add(split);
									newSplits.Add(split);
								}
							}
							// Every value that is handled is removed from the map. Whatever is
							// left afterwards is no longer requested and is dropped from the
							// definition.
							splitInfo.Remove(updates.SplitValue);
						}
						// remains all unused
						foreach (var leftover in splitInfo.Values)
						{
							topoDef.TopologyFcSplitList.Remove(leftover);
						}

					}

				}
			}
			catch (Exception)
			{
				for (var i = newSplits.Count - 1; i >= 0; i--)
				{
					try
					{
						newSplits[i].Remove();
					}
					catch (Exception){}
				}
				for (var i = newTopoDefs.Count - 1; i >= 0; i--)
				{
					try
					{
						topology.TopologyDefs.Remove(newTopoDefs[i]);
					}
					catch (Exception){}
				}
				for (var i = newTopoDefs.Count - 1; i >= 0; i--)
				{
					try
					{
						TryRemoveRelationsForFeatureClass(topology.ConnectivityClass.Name, newTopoDefs[i].FeatureClassID);

						var afFeatureClass = this.connection.FeatureClasses[newTopoDefs[i].FeatureClassID];
						TryRemoveRules(afFeatureClass, LoadRuleDefs());
					}
					catch (Exception)
					{
					}
				}
				throw;
			}
		}

		/// <summary>
		/// Allows that the <em>firstFeatureClass</em> and <em>secondFeatureClass</em> are connected by
		/// the topology <em>topology</em>.
		/// </summary>
		/// <param name="topology">The logical topology instance where to add the allowed connection.</param>
		/// <param name="firstFeatureClass">The first feature class that should be allowed to connect.</param>
		/// <param name="secondFeatureClass">The second feature class that should be allowed to connect.</param>
		public void AllowConnectionsBetweenFeatureClasses([NotNull] Data.Doc.Topologies.LogicalTopology topology, [NotNull] FeatureClass firstFeatureClass, [NotNull] FeatureClass secondFeatureClass)
		{
			if (topology == null)
				throw new ArgumentNullException("topology");
			if (firstFeatureClass == null)
				throw new ArgumentNullException("firstFeatureClass");
			if (secondFeatureClass == null)
				throw new ArgumentNullException("secondFeatureClass");

			var firstSplits = new List<TopologyFcSplit>();
			var secondSplits = new List<TopologyFcSplit>();
			// The loop stops early once splits for both classes are found. The same class may be
			// given as both arguments.
			foreach (var topologyDef in topology.TopologyDefs)
			{
				if (topologyDef.FeatureClassID == firstFeatureClass.ID)
					firstSplits.AddRange(topologyDef.TopologyFcSplitList);
				if (topologyDef.FeatureClassID == secondFeatureClass.ID)
					secondSplits.AddRange(topologyDef.TopologyFcSplitList);
				if (firstSplits.Count > 0 && secondSplits.Count > 0)
					break;
			}

			if (firstSplits.Count == 0 || secondSplits.Count == 0)
			{
				throw new ArgumentException(string.Format("\"{0}\" and/or \"{1}\" FeatureClass is not part of the Topology", firstFeatureClass.Name, secondFeatureClass.Name));
			}

			foreach (var first in firstSplits)
			{
				foreach (var second in secondSplits)
				{
					// Every combination of their splits is added, skipping pairs that are already
					// allowed, so repeated calls do not duplicate entries.
					if (!topology.IsConnectionAllowed(first, second))
					{
						var matrix = new TopologyMatrix(first, second);
						topology.TopologyMatrix.Add(matrix);
					}
				}
			}
		}

		/// <summary>
		/// Removes one or more <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.TopologyFcSplit" />s.
		/// </summary>
		/// <param name="topology">The topology to which the new information belongs.</param>
		/// <param name="splits">The <see cref="T:Autodesk.Map.IM.Data.Doc.Topologies.TopologyFcSplit" />s to remove.</param>
		public void RemoveTopologyFcSplits(Data.Doc.Topologies.LogicalTopology topology, ICollection<TopologyFcSplit> splits)
		{
			var splitsSet = HashSet<TopologyFcSplit>.Items(DefaultEqualityComparer<TopologyFcSplit>.Instance, splits);

			var pairsToRemove = new HashSet<UnorderedPair<TopologyFcSplit>>();

			// build disallowed permutations
			foreach (var s in splitsSet)
			{
				foreach (var pos in topology.GetAllowedTopologySplitFc(s))
				{
					var pair = new UnorderedPair<TopologyFcSplit>(s, pos);
					pairsToRemove.Put(pair);
				}
			}

			// determine if there is a FeatureClass with only the subset to delete
			var allEmptyTopoDefs = new List<TopologyDef>();
			// A definition whose splits are all being removed is emptied by this call, so that
			// base class leaves the topology. This set is computed before anything is removed.
			foreach (var baseClass in topology.BaseClasses)
			{
				var topoDef = topology.TopologyDefs[baseClass];
				var allSplitsAreContained = true;
				foreach (var split in topoDef.TopologyFcSplitList)
				{
					if (!splitsSet.Contains(split))
					{
						allSplitsAreContained = false;
						break;
					}
				}
				if (allSplitsAreContained)
					allEmptyTopoDefs.Add(topoDef);
			}

			// do the actual removing
			foreach (var pair in pairsToRemove)
			{
				// Matrix entries are removed before the splits they reference. The split IDs must
				// be assigned and the entry must exist, because both nullables are unwrapped with
				// Value.
				long matrixId = topology.TopologyMatrix.FindIdOfEntry(pair.First.ID.Value, pair.Second.ID.Value).Value;
				topology.TopologyMatrix[matrixId].Remove();
			}
			foreach (var split in splitsSet)
			{
				split.Remove();
			}
			foreach (var emptyTopoDef in allEmptyTopoDefs)
			{
				var fc = this.connection.FeatureClasses[emptyTopoDef.FeatureClassID];

				topology.TopologyDefs.Remove(emptyTopoDef);

				// check if the feature class is used by other topologies
				bool found = false;
				// Feature rules are kept if another logical topology still uses the feature class.
				// Relations to this connectivity class are removed either way.
				foreach (var topo in this.connection.Topologies)
				{
					var ltopo = topo as Data.Doc.Topologies.LogicalTopology;
					if (ltopo != null && topology.ID != ltopo.ID)
					{
						foreach (var fcTopo in ltopo.BaseClasses)
						{
							if (fcTopo == fc)
							{
								found = true;
								break;
							}
						}

						if (found)
							break;
					}
				}

				if (!found)
				{
					TryRemoveRules(fc, LoadRuleDefs());
				}

				TryRemoveRelationsForFeatureClass(topology.ConnectivityClass.Name, fc.ID);
			}
		}

		/// <summary>
		/// Drops a <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology" /> if there are no more features in any of its <see
		/// cref="Autodesk.Map.IM.Data.FeatureClass" />es or the FeatureClass itself.
		/// </summary>
		/// <param name="topology">The topology.</param>
		public void DropTopology(Data.Doc.Topologies.LogicalTopology topology)
		{
			var fcs = topology.BaseClasses;
			var rms = new HashSet<long>(fcs.Count, Int64EqualityComparer.Instance);
			foreach (var fc in fcs)
			{
				rms.Put(fc.ID);
			}

			// Base classes shared with other logical topologies keep their feature rules when this
			// topology is dropped.
			var otherFcs = new HashSet<long>(Int64EqualityComparer.Instance);
			foreach (var existentTopology in connection.Topologies)
			{
				var oldTopo = existentTopology as Data.Doc.Topologies.LogicalTopology;
				if (oldTopo != null) // exclude the topology to drop
				{
					if (oldTopo.ID != topology.ID)
					{
						var baseClasses = oldTopo.BaseClasses;
						foreach (var fc in baseClasses)
						{
							if (rms.Contains(fc.ID))
							{
								otherFcs.Put(fc.ID);
							}
						}
					}
				}
			}
			// do the actual removement

			// start by loading all necessary referenced data before removing anything
			var lRuleDefs = LoadRuleDefs();

			var toBeDeleted = new List<string>(1);
			try
			{
				// The connectivity class name is captured before the topology is removed, while it
				// can still be resolved. A failure here only skips dropping that class.
				toBeDeleted.Add(topology.ConnectivityClass.Name);
			}
			catch (Exception) {}
			
			// remember options assigned to topology to access after deletion
			var hopefullyTopologyMemberSearchTemplatesSourceForDeletion = new List<NetworkSearchTemplate>();
			foreach (var searchTemplate in topology.NetworkSearchTemplates)
			{
				hopefullyTopologyMemberSearchTemplatesSourceForDeletion.Add(searchTemplate);
			}
			var hopefullyTopologyMemberSearchConditionsSourceForDeletion = new List<NetworkSearchCondition>();
			foreach (var searchCondition in topology.NetworkSearchConditions)
			{
				hopefullyTopologyMemberSearchConditionsSourceForDeletion.Add(searchCondition);
			}

			try
			{
				foreach (var fcId in rms)
				{
					if (!otherFcs.Contains(fcId))
					{
						TryRemoveRules(connection.FeatureClasses[fcId], lRuleDefs);
					}
				}

				// Rules are removed before the topology record, and the connectivity class is
				// dropped last.
				topology.Remove();

				// drop connectivity feature class
				for (var i = toBeDeleted.Count - 1; i >= 0; i--)
				{
					var createdFCName = toBeDeleted[i];
					TryDropFeatureClass(createdFCName);
				}
			}
			finally
			{
				connection.LoadMetaTables(false);
			}
		}

		/// <summary>
		/// Clears any initialization done so far on the specified LogicalTopology.
		/// </summary>
		/// <param name="topology">The topology to clear.</param>
		/// <param name="userFeedback">A <see cref="T:Autodesk.Map.IM.Data.Util.IStatusDisplay" /> to display the progress of the background task.</param>
		public void ClearTopology(Data.Doc.Topologies.LogicalTopology topology, IStatusDisplay userFeedback)
		{
			if (userFeedback != null)
			{
				userFeedback.Minimum = 0;
				// The maximum is the number of connectivity entries plus one for the final step.
				// The temporary value of 1 is used while that count runs.
				userFeedback.Maximum = 1;
				userFeedback.Status = string.Format(CultureInfo.CurrentCulture, Resources.ClearingTopology, topology.Name);
				userFeedback.Maximum = Direct.CountOverAllVersions(topology.ConnectivityClass.ID) + 1;
			}

			var progress = new ProgressDelegate(new TaskProgress(userFeedback).Progress);

			// Only the cached flag is changed. The database flag is not written here.
			topology.InitializedOnDb = false; // cache only

			Direct.ClearFeatureClass(topology.ConnectivityClass.ID, progress);

			bool jobsFound = false;
			// check for job enabled FeatureClasses
			foreach (var fc in topology.BaseClasses)
			{
				if (fc.IsJobEnabled)
				{
					jobsFound = true;
					break;
				}
			}

			// A read-only connectivity class is made writable, and its job-enabled state is
			// aligned with the base classes, as in initialization.
			if (topology.ConnectivityClass.ReadOnly)
			{
				topology.ConnectivityClass.ReadOnly = false;
			}

			if (jobsFound != topology.ConnectivityClass.IsJobEnabled)
			{
				if (jobsFound)
					topology.ConnectivityClass.JobEnable();
				else
					topology.ConnectivityClass.JobDisable();
			}

			if (userFeedback != null)
			{
				userFeedback.PerformStep();
			}
		}

		/// <summary>
		/// <para>
		/// Initializes the specified LogicalTopology.
		/// </para>
		/// <para>
		/// Please read the remarks section very carefully before using this method.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// Any active Jobs for <see cref="Autodesk.Map.IM.Data.FeatureClass" />es
		/// participating the LogicalTopology will have updated versions of the
		/// connectivity entries.
		/// </para>
		/// <para>
		/// Since Versions do not have a Version-ID, the link of found connectivity
		/// entries and versions will be made via a match of their
		/// source/destination FIDs, separately for each Version and FeatureClass.
		/// </para>
		/// <para>
		/// Since FIDs are no hard constraints, these links are not guaranteed for
		/// Versions because there is ...<br />
		/// - no logic is available to check for wrong links ...<br />
		/// - after having been initialized, both Jobs changes and initialization may
		/// change the underlying Features of the connectivity entries.
		/// </para>
		/// <para>
		/// By the end of Milestone 1, this behavior is preliminarily the same as in
		/// Autodesk v. 1.0.0 and v. 4.0. However <see cref="M:TopologyFetcher.Validate()" />
		/// will be able to spot wrong links.
		/// </para>
		/// <para>This is to say at the moment there are the following known issues:
		/// <ul>
		/// <li>
		/// Creating a new Topology on the current state apparently results in two
		/// sets of links for Jobs, the efficiency of which is somewhat blurred.
		/// </li>
		/// <li>
		/// The behavior with Jobs containing changes in attributes that decide
		/// whether a <see cref="Autodesk.Map.IM.Data.Feature" /> participates in a LogicalTopology
		/// is unpredicted for the time being.
		/// </li>
		/// </ul>
		/// </para>
		/// </remarks>
		/// <param name="topology">
		/// The topology to initialize. Must not be
		/// <span class="keyword">null</span>.
		/// </param>
		/// <param name="userFeedback">
		/// A <span class="unresolved">IStatusDisplay</span> to display the progress of
		/// the background task (optional).
		/// </param>
		/// <returns>
		/// A <see cref="Autodesk.Map.IM.LogicalTopology.TopologyErrorLog" /> with the items that could not be be stored.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">
		/// <paramref name="topology" /> is null.
		/// </exception>
		/// <exception cref="Autodesk.Map.IM.Exception.NotSupportedByTopologyException">
		/// <paramref name="direct" /> was provided but topology is not
		/// <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.InitMethod.Default" />.
		/// </exception>
		public TopologyErrorLog InitializeTopology(Data.Doc.Topologies.LogicalTopology topology, IStatusDisplay userFeedback)
		{
			if (topology == null)
				throw new ArgumentNullException("topology");

			GetInitializationLogic glogic;
			// This looks up the initialization-logic factory registered on the connection's user
			// tags, keyed by the delegate type. If none is registered, an error is logged and the
			// call below falls back to the default logic.
			if (!connection.UserTags.TryGetValue(new UserTagKey(typeof(GetInitializationLogic)), out glogic))
			{
				var log = log4net.LogManager.GetLogger(GetType());
				log.Error("No logical topology initialization logic is registered. Make sure that the plug-in Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules is loaded.");
			}

			return InitializeTopology(topology, glogic != null ? glogic(topology) : null, userFeedback);
		}
		
		/// <summary>
		/// <para>Initializes the specified LogicalTopology.</para>
		/// <para>
		/// Please read the remarks section very carefully before using this method.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// Initializing the topology will remove all old connectivity information. It
		/// will recalculate the links between the
		/// <see cref="Autodesk.Map.IM.Data.FeatureClass" /> es participation in the LogicalTopology.<br />
		/// Any active Jobs for <see cref="Autodesk.Map.IM.Data.FeatureClass" />es participating the
		/// LogicalTopology will have updated versions of the connectivity entries.<br />
		/// The logic is content based, meaning that it does not involve FIDs (useful to
		/// operate with IDS supported by the creation of the connection using the API, but
		/// hopefully unnecessary after the intended initialization has been performed by a
		/// call of this method).
		/// </para>
		/// <para>
		/// Since Versions do not have a Version-ID, the link of found connectivity
		/// entries and versions will be made via a match of their
		/// source/destination FIDs, separately for each Version and FeatureClass.
		/// </para>
		/// <para>
		/// Since FIDs are no hard constraints, these links are not guaranteed for
		/// Versions because there is ...<br />
		/// - no logic is available to check for wrong links ...<br />
		/// - after having been initialized, both Jobs changes and initialization may
		/// change the underlying Features of the connectivity entries.
		/// </para>
		/// <para>
		/// By the end of Milestone 1, this behavior is preliminarily the same as in
		/// Autodesk v. 1.0.0 and v. 4.0. However <see cref="M:TopologyFetcher.Validate()" />
		/// will be able to spot wrong links.
		/// </para>
		/// <para>This is to say at the moment there are the following known issues:
		/// <ul>
		/// <li>
		/// Creating a new Topology on the current state apparently results in two
		/// sets of links for Jobs, the efficiency of which is somewhat blurred.
		/// </li>
		/// <li>
		/// The behavior with Jobs containing changes in attributes that decide
		/// whether a <see cref="Autodesk.Map.IM.Data.Feature" /> participates in a LogicalTopology
		/// is unpredicted for the time being.
		/// </li>
		/// </ul>
		/// </para>
		/// </remarks>
		/// <param name="topology">
		/// The topology to initialize. Must not be
		/// <span class="keyword">null</span>.
		/// </param>
		/// <param name="logic">
		/// The initialization logic which should be used.
		/// </param>
		/// <param name="userFeedback">
		/// A <span class="unresolved">IStatusDisplay</span> to display the progress of
		/// the background task (optional).
		/// </param>
		/// <returns>
		/// A <see cref="Autodesk.Map.IM.LogicalTopology.TopologyErrorLog" /> with the items that could not be be stored.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">
		/// <paramref name="topology" /> is null.
		/// </exception>
		/// <exception cref="Autodesk.Map.IM.Exception.NotSupportedByTopologyException">
		/// <paramref name="direct" /> was provided but topology is not
		/// <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.InitMethod.Default" />.
		/// </exception>
		public TopologyErrorLog InitializeTopology(Data.Doc.Topologies.LogicalTopology topology, ITopologyInitializationLogic logic, IStatusDisplay userFeedback)
		{
			// The tolerance is built from the topology's PointSnap value.
			var tol = Tolerance.Create(topology.PointSnap);
			return InitializeTopology(topology, logic, userFeedback, tol);
		}
		
		/// <summary>
		/// <para>Initializes the specified LogicalTopology.</para>
		/// <para>
		/// Please read the remarks section very carefully before using this method.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// Initializing the topology will remove all old connectivity information. It
		/// will recalculate the links between the
		/// <see cref="Autodesk.Map.IM.Data.FeatureClass" /> es participation in the LogicalTopology.<br />
		/// Any active Jobs for <see cref="Autodesk.Map.IM.Data.FeatureClass" />es participating the
		/// LogicalTopology will have updated versions of the connectivity entries.<br />
		/// The logic is content based, meaning that it does not involve FIDs (useful to
		/// operate with IDS supported by the creation of the connection using the API, but
		/// hopefully unnecessary after the intended initialization has been performed by a
		/// call of this method).
		/// </para>
		/// <para>
		/// Since Versions do not have a Version-ID, the link of found connectivity
		/// entries and versions will be made via a match of their
		/// source/destination FIDs, separately for each Version and FeatureClass.
		/// </para>
		/// <para>
		/// Since FIDs are no hard constraints, these links are not guaranteed for
		/// Versions because there is ...<br />
		/// - no logic is available to check for wrong links ...<br />
		/// - after having been initialized, both Jobs changes and initialization may
		/// change the underlying Features of the connectivity entries.
		/// </para>
		/// <para>
		/// By the end of Milestone 1, this behavior is preliminarily the same as in
		/// Autodesk v. 1.0.0 and v. 4.0. However <see cref="M:TopologyFetcher.Validate()" />
		/// will be able to spot wrong links.
		/// </para>
		/// <para>This is to say at the moment there are the following known issues:
		/// <ul>
		/// <li>
		/// Creating a new Topology on the current state apparently results in two
		/// sets of links for Jobs, the efficiency of which is somewhat blurred.
		/// </li>
		/// <li>
		/// The behavior with Jobs containing changes in attributes that decide
		/// whether a <see cref="Autodesk.Map.IM.Data.Feature" /> participates in a LogicalTopology
		/// is unpredicted for the time being.
		/// </li>
		/// </ul>
		/// </para>
		/// </remarks>
		/// <param name="topology">
		/// The topology to initialize. Must not be
		/// <span class="keyword">null</span>.
		/// </param>
		/// <param name="logic">
		/// The initialization logic which should be used.
		/// </param>
		/// <param name="userFeedback">
		/// A <span class="unresolved">IStatusDisplay</span> to display the progress of
		/// the background task (optional).
		/// </param>
		/// <param name="tol">
		/// The tolerance information.
		/// </param>
		/// <returns>
		/// A <see cref="Autodesk.Map.IM.LogicalTopology.TopologyErrorLog" /> with the items that could not be be stored.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">
		/// <paramref name="topology" /> is null.
		/// </exception>
		/// <exception cref="Autodesk.Map.IM.Exception.NotSupportedByTopologyException">
		/// <paramref name="direct" /> was provided but topology is not
		/// <see cref="Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.InitMethod.Default" />.
		/// </exception>
		public TopologyErrorLog InitializeTopology(Data.Doc.Topologies.LogicalTopology topology, ITopologyInitializationLogic logic, IStatusDisplay userFeedback, Tolerance tol)
		{
			TopologyErrorLog result = null;
			if (topology == null)
				throw new ArgumentNullException("topology");
			// The connection must be open. Nothing is read or cleared otherwise.
			if (!connection.IsOpen)
			{
				throw new InvalidOperationException();
			}
			if (tol == null)
				throw new ArgumentNullException("tol");
			// A null logic falls back to the default initialization logic rather than failing.
			if (logic == null)
			{
				logic = new DefaultTopologyInitializationLogic();
			}

			var baseClasses = topology.BaseClasses;
			// A topology with no base classes cannot be initialized and is rejected before
			// anything is changed.
			if (baseClasses.Count < 1)
			{
				throw new InvalidTopologyDefinitionException();
			}

			bool jobsFound = false;
			// check for job enabled FeatureClasses
			foreach (var fc in baseClasses)
			{
				if (fc.IsJobEnabled)
				{
					jobsFound = true;
					break;
				}
			}

			var fcs = logic.GetSupportedFeatureClasses(topology);
			// notify user contact
			if (userFeedback != null)
			{
				userFeedback.Minimum = 0;
				// One step is counted per supported feature class. Four fixed steps follow: after
				// creating links, after clearing, before optimizing, and at the end. One more is
				// added when jobs exist. For example, 3 feature classes with jobs give a maximum
				// of 3 + 4 + 1 = 8, which matches the PerformStep calls below.
				userFeedback.Maximum = fcs.Count + 4 + (jobsFound ? 1 : 0);
				userFeedback.Status = string.Format(CultureInfo.CurrentCulture, Resources.InitializingTopology, topology.Name);
			}
			// This records the job selected on entry, so it can be restored after the main version
			// and other jobs have been selected.
			long jobId = connection.Jobs.Selected.ID;

			// intialize writers and caches
			IDbWriter writerNew = null;

			bool fail = false;

			var log = log4net.LogManager.GetLogger(typeof(Maintainance));
			var indexesToRestore = new List<IIndex>();
			try
			{
				log.InfoFormat(CultureInfo.CurrentCulture, "Starting initialization of logical topology '{0}'.", topology.Name);
				if(topology.Initialized)
					log.Info("Topology is already initialized, performing re-initialization.");
				log.Info("Initialization logic: " + logic.GetType().FullName);

				// one or all jobs are enabled -> initialize with main version
				if (connection.Jobs.Selected.ID != 1)
				{
					connection.Jobs.Selected = connection.Jobs[1];
				}
				var subtask = new SubtaskProgress(userFeedback);
				var fcCsvBuilder = new StringBuilder("Reading features from: ");
				foreach (var fc in fcs)
				{
					fcCsvBuilder.Append(fc.Name);
					fcCsvBuilder.Append(",");
				}
				// The trailing comma is overwritten with a period. If there are no feature
				// classes, the last character of the fixed prefix is overwritten instead.
				fcCsvBuilder[fcCsvBuilder.Length - 1] = '.';
				log.Info(fcCsvBuilder.ToString());

				var fieldsByFcId = new MultiHashMap<long, string, HashSet<string>>(
					topology.BaseClasses.Count, 
					Int64EqualityComparer.Instance, 
					HashSetManipulator<string>.Instance,
					StringEqualityComparer.Instance);
				foreach (var fc in fcs)
				{
					fieldsByFcId.PutValue(fc.ID, fc.Attributes.PrimaryKey.Name);
					foreach (var a in logic.GetNeededAttributes(topology, fc))
					{
						fieldsByFcId.PutValue(fc.ID, a.Name);
					}
				}
				// The cache is limited to the primary key plus the attributes the logic declares
				// as needed for each feature class. Any attribute the logic reads must appear in
				// GetNeededAttributes.
				var cache = new InMemoryDb(new FeatureDefinitionCache(topology, fieldsByFcId));
				MassReader reader = new MassReader(topology, cache);

				// load Features from FeatureClasses
				foreach (var fc in fcs)
				{
					log.InfoFormat(CultureInfo.CurrentCulture, "Reading feature class '{0}'.", fc.Name);
					subtask.Status = string.Format(CultureInfo.CurrentCulture, Resources.ReadingFeatureClass, fc.Name);
					reader.ReadFeatureClass(subtask.Progress, fc.ID);
					if (userFeedback != null)
					{
						userFeedback.PerformStep();
						if (userFeedback.CancelRequested)
						{
							log.InfoFormat(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
							// Cancellation returns null rather than an error log. The finally
							// blocks still dispose the writer, restore indices and reselect the
							// original job.
							return null;
						}
					}
				}
				log.InfoFormat(CultureInfo.CurrentCulture, "Found {0} features.", cache.Features.Count.ToString(CultureInfo.InvariantCulture));

				// update links with all changes
				log.Info("Creating connectivity entries.");
				if (userFeedback != null)
				{
					userFeedback.Status = Resources.CreatingLinks;
				}
				var shouldUpdateView = false;
				// Links are built in memory with virtual FIDs, because real FIDs are reserved only
				// later, once the number of links is known.
				logic.CreateLiveConnections(cache, tol, new VirtualFidGetter(), ref shouldUpdateView);
				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					if (userFeedback.CancelRequested)
					{
						log.InfoFormat(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}
				}

				// mark OnDb version as non existent
				topology.InitializedOnDb = false;
				// clear
				if (userFeedback != null)
				{
					subtask.Status = string.Format(CultureInfo.CurrentCulture, Resources.ClearingTopology, topology.Name);
				}
				log.Info("Clearing connectivity.");
				// All existing connectivity entries are removed before any new ones are written.
				// The links already sit in the in-memory cache, so the database table can be
				// emptied safely at this point.
				Direct.ClearFeatureClass(topology.ConnectivityClass.ID, subtask.Progress);
				// The connectivity class's job-enabled state is aligned with its base classes
				// before writing starts. It is enabled if any base class is job-enabled and
				// disabled if none is. Job versions of the links can only be written once this
				// matches.
				if (jobsFound != topology.ConnectivityClass.IsJobEnabled)
				{
					if (jobsFound)
						topology.ConnectivityClass.JobEnable();
					else
						topology.ConnectivityClass.JobDisable();
				}



				if (topology.ConnectivityClass.ReadOnly)
				{
					topology.ConnectivityClass.ReadOnly = false;
				}

				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					if (userFeedback.CancelRequested)
					{
						log.InfoFormat(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
						return null;
					}	
					subtask.Status = Resources.WritingLinksToDatabase;
				}

				// preparations for others and background writer
				log.Info("Setting up writer.");
				// The writer is given the raw field rather than the Direct property. By this point
				// the field has already been populated, because Direct was read by
				// ClearFeatureClass above. Keep that access ahead of this line, or switch to the
				// property.
				writerNew = new InitializationWriter(connection, direct, topology, 4095);
				var fidGetter = writerNew.FidGetter;
				fidGetter.AutoReserveAmount = 400;

				// Non-unique indices are disabled while bulk writing and tracked in
				// indexesToRestore. The finally block re-enables whatever is still in that list if
				// the method exits early.
				indexesToRestore.AddRange(Direct.GetNonUniqueIndices(topology.ConnectivityClass.Name));
				Direct.DisableIndices(indexesToRestore);

				if (cache.Links.Count > 0)
				{
					// initialize topology
					log.Info("Writing connectivity entries.");
					if (userFeedback != null)
					{
						subtask.Status = Resources.WritingLinksToDatabase;
					}
					// reserve fids for new links
					fidGetter.ReserveFids(cache.Links.Count);
					cache.ReplaceLinkFids(fidGetter);

					// with each Link FID now in assured range, write Links
					var linkStackCounter = 0;
					foreach (Initialization.Link link in cache.Links)
					{
						writerNew.AddLink(link.CreateLinkData());
						// update screen every 1000 links
						if (++linkStackCounter % 1000 == 0 && !subtask.Progress(linkStackCounter))
						{
							log.InfoFormat(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
							return null;
						}
					}
				}

				// while background writer is writing links access database for jobs
				if (jobsFound)
				{
					log.Info("Preparing to initialize jobs..");
					if (userFeedback != null)
					{
						userFeedback.PerformStep();
						userFeedback.Status = Resources.InitializingJobs;
					}
					// analize Versions -> what has to be initilized
					IList<long> pendingClosedJobIds;
					IList<long> openJobIds;
					var analyzer = new JobAnalyzer(topology, logic, Direct);
					analyzer.FindJobsToInit(out pendingClosedJobIds, out openJobIds);

					// The non-unique FID index is re-enabled before jobs are initialized, and it
					// is removed from indexesToRestore so it is not enabled a second time. This
					// happens only after the background writer has finished the main-version
					// links.
					var uniqueOperations = new List<IIndex>(2);					
					uniqueOperations.Add(Direct.GetNonUniqueFidIndex(topology.ConnectivityClass.Name));
					log.Info("Waiting for writer to finish.");
					if (userFeedback != null)
					{
						userFeedback.Status = Resources.WaitingForBackgroundWriter;
					}
					try
					{
						// The main-version links must be completely written before job versions
						// are derived from them. Locked links do not abort the run. They are
						// collected into the error log that this method returns.
						writerNew.WaitForCompletion();
					}
					catch (LinksLockedException err)
					{
						if (result == null)
							result = new TopologyErrorLog(topology);
						foreach(var lockedLink in err.LockedLinks)
						{
							result.LockedFeature(lockedLink.Fid, lockedLink.JobId, lockedLink.JobOperation);
						}
					}

					Direct.EnableIndices(uniqueOperations);
					foreach (var v in uniqueOperations)
					{
						indexesToRestore.Remove(v);
					}
					log.Info("Initializing jobs.");
					// initialize all jobs
					subtask.Status = Resources.InitializingJobs;
					var readFromCache = new InMemoryDbReader(cache, connection);
					var writerCache = new InMemoryDbWriter(cache);		
					// Pending closed jobs write to both the in-memory cache and the database.
					// Later jobs then read their results through readFromCache. Open jobs below
					// write only to the database.
					var nextWriter = new WriterMultiplexor(new[] {writerCache, writerNew});
					var workDone = 0;
					foreach (var closedJobId in pendingClosedJobIds)
					{
						try
						{
							var job = connection.Jobs[closedJobId];
							connection.Jobs.Selected = job;									
							// Each job must be selected on the connection before it is
							// initialized, so that reads see that job's version.
							analyzer.InitializeJob(closedJobId, readFromCache, fidGetter, nextWriter, cache, true, fcs);
						}
						catch
						{
							log.ErrorFormat(CultureInfo.CurrentCulture, "Error while initializing pending job {0}.", closedJobId);
							throw;
						}
						if (!subtask.Progress(++workDone))
						{
							log.InfoFormat(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
							return null;
						}
					}
					foreach (var openJobId in openJobIds)
					{						
						try
						{
							var job = connection.Jobs[openJobId];
							connection.Jobs.Selected = job;
							analyzer.InitializeJob(openJobId, readFromCache, fidGetter, writerNew, cache, false, fcs);
						}
						catch
						{
							log.ErrorFormat(CultureInfo.CurrentCulture, "Error while initializing open job {0}.", openJobId);
							throw;
						}
						if (!subtask.Progress(++workDone))
						{
							log.InfoFormat(CultureInfo.CurrentCulture, "Initialization of topology '{0}' aborted by user.", topology.Name);
							return null;
						}
					}
				}
				log.Info("Waiting for writer to finish.");
				if (userFeedback != null)
				{
					userFeedback.Status = Resources.WaitingForBackgroundWriter;
				}
				try
				{
					// This is a second wait, after the job writes. When jobs exist, it covers the
					// links queued by InitializeJob. Locked links are appended to the same log.
					writerNew.WaitForCompletion();
				}
				catch (LinksLockedException err)
				{
					if (result == null)
						result = new TopologyErrorLog(topology);
					foreach(var lockedLink in err.LockedLinks)
					{
						result.LockedFeature(lockedLink.Fid, lockedLink.JobId, lockedLink.JobOperation);
					}
				}
				// The writer is disposed and then nulled, so the finally block does not dispose it
				// again.
				writerNew.Dispose();
				writerNew = null;

				// re-enable indices
				log.Info("Enabling indexes and analyzing tables.");
				if (userFeedback != null)
				{
					userFeedback.PerformStep();
					userFeedback.Status = Resources.OptimizeAfterInit;
				}
				Direct.EnableIndices(indexesToRestore);
				// The list is nulled after a successful re-enable, so the finally block does not
				// enable these indices twice.
				indexesToRestore = null;

				// Analyze all tables to ensure fast sql execution background task (keep write off).
				Direct.AnalyzeTable(topology.ConnectivityClass.Name);
				// Analyzing updates table statistics after the bulk write. TB_JOB_VERSION is
				// analyzed only when job versions were written.
				Direct.AnalyzeTable("TB_UFID");
				if (jobsFound) {
					Direct.AnalyzeTable("TB_JOB_VERSION");
				}

				topology.InitializedOnDb = true; // cache only
				// inform user
				if (userFeedback != null)
				{
					userFeedback.PerformStep();
				}

				// all right
				log.InfoFormat(CultureInfo.CurrentCulture, "Initialization of logical topology '{0}' finished.", topology.Name);
			}
			catch (Exception ex)
			{
				// problems
				log.Error(string.Format(CultureInfo.CurrentCulture, "Exception while initializing logical topology '{0}'.", topology.Name), ex);
				// The flag tells the cleanup blocks that an exception is already propagating.
				// Later cleanup errors are then only logged and do not replace the original
				// exception.
				fail = true;
				throw;
			}
			finally
			{
				// try to catch errors
				try
				{
					if (writerNew != null)
					{
						if (writerNew.FidGetter != null)
						{
							writerNew.FidGetter.Dispose();
						}
						log.Info("Disposing writer.");
						writerNew.Dispose();
					}

					if (indexesToRestore != null)
					{
						Direct.EnableIndices(indexesToRestore);
					}

					if (userFeedback != null)
					{
						userFeedback.Status = Resources.Done;
					}
				}
				catch (Exception ex)
				{
					// A cleanup error is rethrown only when the main body succeeded. Otherwise it
					// is logged, so the first exception stays the one the caller sees.
					if (!fail)
					{
						log.Error(string.Format(CultureInfo.CurrentCulture, "Exception while cleaning up after initializing logical topology '{0}'.", topology.Name), ex);
						fail = true;
						throw;
					}
					else
						log.Error("Additional exception while cleaning up resources.", ex);
				}
				finally
				{
					// always being careful to set job to identified state
					try
					{
						// The caller's selected job is restored on every exit path, including
						// cancellation, which returns null from inside the try block.
						if (connection.Jobs.Selected.ID != jobId)
						{
							connection.Jobs.Selected = connection.Jobs[jobId];
						}
						log.InfoFormat(CultureInfo.CurrentCulture, "State of logical topology '{0}' is: {1}", topology.Name, topology.Initialized ? "INITIALIZED" : "NOT INITIALIZED");
					}
					catch (Exception ex)
					{
						if (!fail)
						{
							log.Error(string.Format(CultureInfo.CurrentCulture, "Exception while resetting state of connection after initializing logical topology '{0}'.", topology.Name), ex);
							throw;
						}
						else
							log.Error("Additional exception while resetting state of connection.", ex);
					}
				}
			}

			return result;
		}

		private RuleDef[] LoadRuleDefs()
		{
			// All five topology rule definitions must exist. A missing one throws before any rule
			// is added.
			var result = new RuleDef[5];
			result[0] = connection.RuleDefs["UpdateLogicalTopo_AI", "Autodesk.Map.IM.LogicalTopology.FeatureRules.dll", "Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules"];
			result[1] = connection.RuleDefs["UpdateLogicalTopo_BU", "Autodesk.Map.IM.LogicalTopology.FeatureRules.dll", "Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules"];
			result[2] = connection.RuleDefs["UpdateLogicalTopo_AU", "Autodesk.Map.IM.LogicalTopology.FeatureRules.dll", "Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules"];
			result[3] = connection.RuleDefs["UpdateLogicalTopo_BD", "Autodesk.Map.IM.LogicalTopology.FeatureRules.dll", "Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules"];
			result[4] = connection.RuleDefs["UpdateLogicalTopo_AD", "Autodesk.Map.IM.LogicalTopology.FeatureRules.dll", "Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules"];
			for (var i = 0; i < result.Length; i++)
			{
				if (result[i] == null)
					throw new FeatureRuleLoadException();
			}
			return result;
		}

		private void AddRules(FeatureClass fc, RuleDef[] ruleDefs)
		{
			for (var i = 0; i < ruleDefs.Length; i++)
			{
				var ruleDef = ruleDefs[i];
				connection.RuleBases.Add(ruleDef, fc);
			}
		}

		private void TryRemoveRules(FeatureClass fc, RuleDef[] ruleDefs)
		{
			// A null set of rule definitions means nothing was loaded, so there is nothing to
			// remove. Industry model errors during removal are swallowed.
			if (ruleDefs == null)
				return;

			try
			{
				var fcId = fc.ID;
				for (var i = 0; i < ruleDefs.Length; i++)
				{
					var ruleDef = ruleDefs[i];
					if (ruleDef != null)
					{
						var ruleBases = connection.RuleBases[ruleDef];
						for (var index = 0; index < ruleBases.Count; index++)
						{
							var ruleBase = ruleBases[index];
							if (ruleBase.FeatureClassId == fcId)
							{
								connection.RuleBases.Remove(ruleBase);
							}
						}
					}
				}
			}
			catch (IndustryModelException) { }
		}

		private FeatureClass CreateConnClass(string connName, ICollection<long> baseFcIds, Data.Doc.Topologies.LogicalTopology.Flow defaultFlow, List<string> newFeatureClasses)
		{
			// The connectivity class takes the parent topic of the first base class. At least one
			// base class ID is required.
			long fcZero = 0;
			foreach (var fc in baseFcIds)
			{
				fcZero = fc;
				break;
			}

			var connClass = new FeatureClass(connection, connName, FeatureClassType.Attribute, connection.FeatureClasses[fcZero].ParentTopic);

			connection.FeatureClasses.Add(connClass);

			// The class is re-read by name after Add, so the attributes below are added to the
			// registered instance.
			connClass = connection.FeatureClasses[connName];

			newFeatureClasses.Add(connClass.Name);


			//Spaltenanhaengen
			connClass.Attributes.Add("FID_FROM", Resources.Maintainance_ConnClass_Caption_From, Resources.Maintainance_ConnClass_Description_From, MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, null);

			connClass.Attributes.Add("F_CLASS_ID_FROM", Resources.Maintainance_ConnClass_Caption_Feature_Class_From, Resources.Maintainance_ConnClass_Description_Feature_Class_From, MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, null);

			connClass.Attributes.Add("FID_TO", Resources.Maintainance_ConnClass_Caption_To, Resources.Maintainance_ConnClass_Description_To, MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, null);

			connClass.Attributes.Add("F_CLASS_ID_TO", Resources.Maintainance_ConnClass_Caption_Feature_Class_To, Resources.Maintainance_ConnClass_Description_Feature_Class_To, MeasuringUnitType.Unknown, DataType.Number, 10, 0, false, null);

			// The default value of FLOW is the default flow's integer value.
			connClass.Attributes.Add("FLOW", Resources.Maintainance_ConnClass_Caption_Flow, Resources.Maintainance_ConnClass_Description_Flow, MeasuringUnitType.Unknown, DataType.Number, 2, 0, false, (int)defaultFlow);

			foreach (var fcBase in baseFcIds)
			{
				AddRelationsForFeatureClass(connClass.Name, fcBase);
			}


			return connection.FeatureClasses[connName];
		}

		private void TryDropFeatureClass(string fcName)
		{
			var fc = connection.FeatureClasses[fcName];
			if (fc != null)
			{
				// remove runtime binding, remains on disk
				try
				{
					var ruleBasesToRemove = new List<RuleBase>();
					foreach (var ruleBase in connection.RuleBases[fc])
					{
						ruleBasesToRemove.Add(ruleBase);
					}
					foreach (var ruleBase in ruleBasesToRemove)
					{
						connection.RuleBases.Remove(ruleBase);
					}
					// The finally block still runs after this return, so the table is always
					// dropped when the class exists.
					return;
				}
				catch (IndustryModelException) {}
				finally
				{
					// delete table on disk
					try
					{
						fc.Drop();
					}
					catch (IndustryModelException)
					{
					}
				}
			}
		}

		private void AddRelationsForFeatureClass(string connClassName, long fcId)
		{
			connection.Relations.Add(connClassName, "FID_FROM", connection.FeatureClasses[fcId].Name, "L");
			connection.Relations.Add(connClassName, "FID_TO", connection.FeatureClasses[fcId].Name, "L");
		}

		private void TryRemoveRelationsForFeatureClass(string connClassName, long fcId)
		{
			var fc = connection.FeatureClasses[fcId];
			if (fc == null)
				return;
			Relation r1, r2;
			// The relation is looked up by the primary key name, or by "FID" when there is no
			// primary key.
			if (fc.Attributes.PrimaryKey != null)
			{
				r1 = connection.Relations[connClassName, "FID_FROM", fc.Name, fc.Attributes.PrimaryKey.Name];
				r2 = connection.Relations[connClassName, "FID_TO", fc.Name, fc.Attributes.PrimaryKey.Name];
			}
			else
			{
				r1 = connection.Relations[connClassName, "FID_FROM", fc.Name, "FID"];
				r2 = connection.Relations[connClassName, "FID_TO", fc.Name, "FID"];
			}

			if (r1 != null)
				connection.Relations.Remove(r1);
			if (r2 != null)
				connection.Relations.Remove(r2);
		}
		
		/// <summary>
		/// <para>
		/// This abstract class employs the information that is needed to add a new
		/// <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to a LogicalTopology in a connection.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// An instance of a user defined class deriving from TopologyFeatureClassInfo
		/// will be retrieved via the method GetTopologyFeatureInfo.
		/// </para>
		/// </remarks>
		public abstract class TopologyFeatureClassInfo
		{
			#region Fields

			private readonly FeatureClass fc;
			private Attribute flowAttribute;
			private IList<string> flowValuesForward;
			private IList<string> flowValuesBackward;
			private IList<string> flowValuesBoth;

			#endregion

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="fc">
			/// The <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to which the new
			/// information will belong.
			/// </param>
			protected TopologyFeatureClassInfo(FeatureClass fc)
			{
				if (fc == null)
					throw new ArgumentNullException("fc");
				this.fc = fc;
			}

			/// <summary>
			/// Returns the <see cref="Autodesk.Map.IM.Data.FeatureClass" />.
			/// </summary>
			/// <value>The <see cref="Autodesk.Map.IM.Data.FeatureClass" />.</value>
			public FeatureClass FeatureClass
			{
				get
				{
					return fc;
				}
			}

			/// <summary>
			/// Gets or sets the attribute that provides information about the flow direction.
			/// </summary>
			/// <remarks>
			/// Can be set to null, which will delete the sets of <see cref="FlowValuesForward"/>,
			/// <see cref="FlowValuesBackward"/>, and <see cref="FlowValuesBoth"/>.
			/// </remarks>
			public Attribute FlowAttribute
			{
				get
				{
					return flowAttribute;
				}
				set
				{
					// Clearing the flow attribute first clears the three value lists. Their
					// setters reject non-null values while no flow attribute is set.
					if (value == null)
					{
						FlowValuesForward = null;
						FlowValuesBackward = null;
						FlowValuesBoth = null;
					}
					flowAttribute = value;
				}
			}

			/// <summary>
			/// Gets or sets the attribute values of <see cref="FlowAttribute"/> that describe the forward flow.
			/// </summary>
			/// <exception cref="InvalidOperationException">Thrown when the <see cref="FlowAttribute"/> is null.</exception>
			public IList<string> FlowValuesForward
			{
				get
				{
					return flowValuesForward;
				}
				set
				{
					if (value != null && FlowAttribute == null)
						throw new InvalidOperationException(Resources.ExceptionTextFlowAttributeNameNotSet);
					flowValuesForward = value;
				}
			}

			/// <summary>
			/// Gets or sets the attribute values of <see cref="FlowAttribute"/> that describe the backward flow.
			/// </summary>
			/// <exception cref="InvalidOperationException">Thrown when the <see cref="FlowAttribute"/> is null.</exception>
			public IList<string> FlowValuesBackward
			{
				get { return flowValuesBackward; }
				set
				{
					if (value != null && FlowAttribute == null)
						throw new InvalidOperationException(Resources.ExceptionTextFlowAttributeNameNotSet);
					flowValuesBackward = value;
				}
			}

			/// <summary>
			/// Gets or sets the attribute values of <see cref="FlowAttribute"/> that describe the flow in both directions.
			/// </summary>
			/// <exception cref="InvalidOperationException">Thrown when the <see cref="FlowAttribute"/> is null.</exception>
			public IList<string> FlowValuesBoth
			{
				get { return flowValuesBoth; }
				set
				{
					if (value != null && FlowAttribute == null)
						throw new InvalidOperationException(Resources.ExceptionTextFlowAttributeNameNotSet);
					flowValuesBoth = value;
				}
			}

			#region Abstract Members

			/// <summary>
			/// Returns the <see cref="Autodesk.Map.IM.Data.Attribute" /> on which this
			/// <see cref="Autodesk.Map.IM.Data.FeatureClass" /> should be split. Can be
			/// <value lang="null subsection">null</value> if there is no splitting for
			/// this <see cref="Autodesk.Map.IM.Data.FeatureClass" />.
			/// </summary>
			/// <value>
			/// The split <see cref="Autodesk.Map.IM.Data.Attribute" />.
			/// </value>
			/// <exception cref="T:System.ArgumentException">
			/// The <see cref="Autodesk.Map.IM.Data.FeatureClass" /> was not found in the
			/// <see cref="Autodesk.Map.IM.Data.Connection" />.
			/// </exception>
			/// <exception cref="T:Autodesk.Map.IM.Exception.TopologyInternalException">
			/// Could not load the definition of the LogicalTopology in the database.
			/// </exception>
			public abstract Attribute SplitAttribute
			{
				get;
			}

			/// <summary>
			/// Returns the <see cref="Autodesk.Map.IM.Data.FeatureClass" />'s
			/// <see cref="Autodesk.Map.IM.Data.Attribute" /> split values. If the
			/// <see cref="SplitAttribute" /> is <value lang="null subsection">null</value>
			/// this list may contain only one item with a
			/// <value lang="null subsection">null</value> SplitValue.
			/// </summary>
			/// <value>
			/// Returns the <see cref="Autodesk.Map.IM.Data.FeatureClass" />'s
			/// <see cref="Autodesk.Map.IM.Data.Attribute" /> split values.
			/// </value>
			/// <exception cref="T:Autodesk.Map.IM.Exception.TopologyInternalException">Thrown when... the
			/// definition of the LogicalTopology could not be loaded from the database.</exception>
			public abstract IList<TopologyFeatureType> TopologyFeatureTypes
			{
				get;
			}

			#endregion
		}

		/// <summary>
		/// <para>
		/// Instances of this class make up the information that is needed to add a
		/// new <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to a LogicalTopology
		/// in a connection if there is no split attribute. That means the entire
		/// FeatureClass will only add one type of participants to the topology which
		/// will be represented by one 'virtual' TopologyFeatureType. That type is
		/// provided by the property <see cref="TopologyFeatureType" />.
		/// </para>
		/// <para>
		/// The advantage of using this class is evident for querying: this way it is
		/// possible to find connectivity for Features of a FeatureClass without
		/// having to deal with its TopologyFeatureType.
		/// </para>
		/// <para>
		/// The drawback is the possibility of the user accidentally setting up more
		/// than one pairing between split and non-split FeatureClasses. In this case
		/// the behavior will be unpredictable.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// An instance of a user defined class deriving from TopologyFeatureClassInfo
		/// will be retrieved via the method GetTopologyFeatureInfo.
		/// </para>
		/// </remarks>
		public class SimpleTopologyFeatureClassInfo : TopologyFeatureClassInfo
		{
			#region Fields

			private readonly TopologyFeatureType topologyFeatureType;

			#endregion

			/// <summary>
			/// Constructor for FeatureClasses that do not need a split.
			/// The desired TopologyFeatureType may be obtained via the
			/// property TopologyFeatureType.
			/// </summary>
			/// <param name="fc">
			/// The <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to which the new
			/// information will belong.
			/// </param>
			public SimpleTopologyFeatureClassInfo(FeatureClass fc) :
				base(fc)
			{
				// The single type has a null split value and takes the feature class caption.
				this.topologyFeatureType = new TopologyFeatureType(fc.Caption, this);
			}

			/// <summary>
			/// Gets the <see cref="Autodesk.Map.IM.LogicalTopology.Maintainance.TopologyFeatureType" /> that will add all Features from the
			/// correct <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to a LogicalTopology.
			/// </summary>
			/// <value>The <see cref="Autodesk.Map.IM.LogicalTopology.Maintainance.TopologyFeatureType" /> that adds Features to a
			/// LogicalTopology.</value>
			public TopologyFeatureType TopologyFeatureType
			{
				get
				{
					return topologyFeatureType;
				}
			}

			#region Overridden Members

			/// <summary>
			/// Returns <value lang="null subsection">null</value>, because a
			/// <see cref="SimpleTopologyFeatureClassInfo" /> needs no split.
			/// </summary>
			/// <value>
			/// Returns <value lang="null subsection">null</value>.
			/// </value>
			public override Attribute SplitAttribute
			{
				get
				{
					return null;
				}
			}

			/// <summary>
			/// Returns a unit list of the valid
			/// <see cref="TopologyFeatureType" /> for use with the base FeatureClass.
			/// </summary>
			/// <value>
			/// The valid <see cref="TopologyFeatureType" /> for use with the base FeatureClass.
			/// </value>
			public override IList<TopologyFeatureType> TopologyFeatureTypes
			{
				get
				{
					// A new list is returned on each call, so changes made to it do not affect
					// this info.
					return new List<TopologyFeatureType>(new[] { topologyFeatureType });
				}
			}

			#endregion
		}

		/// <summary>
		/// <para>
		/// Instances of this class make up the information that is needed to add a
		/// new <see cref="Autodesk.Map.IM.Data.FeatureClass" />es to a LogicalTopology
		/// in a connection. The SplitAttribute defines the Attribute on which the
		/// split takes place. A FeatureClass with a split through an attribute can
		/// differentiate participating Features by the values in this attribute.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// An instance of a user defined class deriving from TopologyFeatureClassInfo
		/// will be retrieved via the method GetTopologyFeatureInfo.
		/// </para>
		/// </remarks>
		public class SplitTopologyFeatureClassInfo : TopologyFeatureClassInfo
		{
			#region Fields

			private readonly Attribute splitAttribute;
			private readonly IList<TopologyFeatureType> topologyFeatureTypes;

			#endregion

			/// <summary>
			/// Constructor for the information for a FeatureClass with a split.
			/// </summary>
			/// <para>
			/// The desired TopologyFeatureType may be added via the method
			/// AddTopologyFeatureType.
			/// </para>
			/// <param name="fc">
			/// The <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to which the new
			/// information will belong.
			/// </param>
			/// <param name="splitAttribute">A valid Attribute on which fc will be split.</param>
			public SplitTopologyFeatureClassInfo(FeatureClass fc,
				Attribute splitAttribute) :
				base(fc)
			{
				if (splitAttribute == null)
					throw new ArgumentNullException("splitAttribute");

				this.splitAttribute = splitAttribute;
				this.topologyFeatureTypes = new List<TopologyFeatureType>();
			}

			/// <summary>
			/// Adds a <see cref="Autodesk.Map.IM.LogicalTopology.Maintainance.TopologyFeatureType" /> that will add a subset of the Features from
			/// the correct <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to a LogicalTopology.
			/// </summary>
			/// <param name="splitValue">
			/// The values of the split attribute which corresponds to this
			/// TopologyFeatureType.
			/// </param>
			/// <param name="caption">
			/// The caption describing this TopologyFeatureType.
			/// </param>
			/// <returns>
			/// The instance of <see cref="Autodesk.Map.IM.LogicalTopology.Maintainance.TopologyFeatureType" /> that adds Features to a
			/// LogicalTopology and is a representative for all <see cref="Autodesk.Map.IM.Data.Feature" />s of this
			/// <see cref="Autodesk.Map.IM.Data.FeatureClass" /> that contain the provided values in the split attribute.
			/// </returns>
			public TopologyFeatureType AddTopologyFeatureType(string splitValue, string caption)
			{
				var result = new TopologyFeatureType(splitValue, caption, this);
				topologyFeatureTypes.Add(result);
				return result;
			}

			/// <summary>
			/// Removes the specified <see cref="Autodesk.Map.IM.LogicalTopology.Maintainance.TopologyFeatureType" /> that previously added
			/// some Features from the correct <see cref="Autodesk.Map.IM.Data.FeatureClass" /> to a LogicalTopology.
			/// </summary>
			/// <param name="type">The type to remove.</param>
			/// <returns>
			/// true if item is successfully removed; otherwise, false. This method also returns false if item was not found in the TopologyFeatureClassInfo.
			/// </returns>
			public bool RemoveTopologyFeatureType(TopologyFeatureType type)
			{
				return topologyFeatureTypes.Remove(type);
			}

			#region Overridden Members

			/// <summary>
			/// Returns the <see cref="Autodesk.Map.IM.Data.Attribute" /> that actually splits the
			/// <see cref="Autodesk.Map.IM.Data.FeatureClass" />es.
			/// </summary>
			/// <value>
			/// The split <see cref="Autodesk.Map.IM.Data.Attribute" />.
			/// </value>
			public override Attribute SplitAttribute
			{
				get
				{
					return splitAttribute;
				}
			}

			/// <summary>
			/// Returns a unit list of the valid
			/// <see cref="TopologyFeatureType" /> s for use with the base FeatureClass.
			/// </summary>
			/// <value>
			/// The valid <see cref="TopologyFeatureType" /> for use with the base FeatureClass.
			/// </value>
			public override IList<TopologyFeatureType> TopologyFeatureTypes
			{
				get
				{
					// The live list is returned, so callers can change the types directly.
					return topologyFeatureTypes;
				}
			}

			#endregion
		}

		/// <summary>
		/// Represents a split value of a <see cref="TopologyFeatureClassInfo"/>.
		/// </summary>
		public class TopologyFeatureType
		{
			#region Fields

			private readonly string value;
			private readonly TopologyFeatureClassInfo parent;

			#endregion

			#region Ctor

			internal TopologyFeatureType(string caption, TopologyFeatureClassInfo parent)
			{
				this.value = null;
				this.Caption = caption;
				this.parent = parent;
			}

			internal TopologyFeatureType(string splitValue, string caption, TopologyFeatureClassInfo parent)
			{
				if (splitValue == null)
					throw new ArgumentNullException("splitValue");
				// A split value must be neither null nor empty. Only the internal constructor for
				// non-split classes produces a null value.
				if ("".Equals(splitValue))
					throw new ArgumentOutOfRangeException("splitValue");

				this.value = splitValue;
				this.Caption = caption;
				this.parent = parent;
			}

			#endregion
			#region Public Members

			/// <summary>
			/// Returns the <see cref="TopologyFeatureClassInfo"/> to which this type belongs.
			/// </summary>
			/// <value>The desired TopologyFeatureClassInfo.</value>
			public TopologyFeatureClassInfo Parent
			{
				get
				{
					return parent;
				}
			}

			/// <summary>
			/// The value of <see cref="Autodesk.Map.IM.Data.Attribute" />  <em>TopologyFeatureClassInfo.SplitAttribute</em>
			/// on which <see cref="Autodesk.Map.IM.Data.FeatureClass" /> <em>TopologyFeatureClassInfo.FeatureClass</em> should be split.
			/// Can be <value lang="null subsection">null</value>.
			/// </summary>
			/// <value>The required split value.</value>
			public string SplitValue
			{
				get
				{
					return value;
				}
			}

			/// <summary>
			/// Returns the caption associated with this topology feature type.
			/// </summary>
			public string Caption
			{
				get;
				set;
			}

			#endregion
		}
	
		private class TaskProgress
		{
			private readonly IStatusDisplay display;

			internal TaskProgress(IStatusDisplay display)
			{
				this.display = display;
			}

			/// <summary>
			/// Returns true to continue. Without a display it never requests cancellation.
			/// </summary>
			public bool Progress(int workDone)
			{
				if (display != null)
				{
					display.Value = workDone;
					return !display.CancelRequested;
				}
				return true;
			}
		}

		private class SubtaskProgress
		{
			private readonly IStatusDisplay display;
			private string status = string.Empty;

			internal SubtaskProgress(IStatusDisplay display)
			{
				this.display = display;
			}

			public string Status
			{
				get { return status; }
				set
				{
					status = value;
					if (display != null)
					{
						display.Status = value;
					}
				}
			}

			public bool Progress(int workDone)
			{
				if (display != null)
				{
					// Progress is shown as the status followed by the count, for example "Writing
					// (2000)".
					display.Status = status + " (" + workDone.ToString(NumberFormatInfo.InvariantInfo) + ")";
					return !display.CancelRequested;
				}
				return true;
			}
		}

		/// <summary>
		/// Indicates whether the operation shall be obstructed.
		/// </summary>
		/// <param name="workDone">The work done.</param>
		/// <returns><span class="lang">true</span> if the operation shall be obstructed, otherwise false.</returns>
		public delegate bool ProgressDelegate(int workDone);
	}
}
