using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
	/// <summary>
	/// Implementation of <see cref="ITopologyInitializationLogic"/> which encapsulates a given list of instances
	/// into one instance.
	/// </summary>
	public class CombinedTopologyInitializationLogic: ITopologyInitializationLogic
	{
		/// <summary>
		/// Fixed copy of the combined plugins, made at construction; later changes to the caller's
		/// collection do not affect it. Null entries are allowed and skipped in every method.
		/// </summary>
		ITopologyInitializationLogic[] instances;

		/// <summary>
		/// Creates a new instance off the <see cref="CombinedTopologyInitializationLogic"/> class.
		/// </summary>
		/// <param name="instances">the instances to combine</param>
		/// <exception cref="ArgumentNullException">if the given list is <code>null</code></exception>
		public CombinedTopologyInitializationLogic(ICollection<ITopologyInitializationLogic> instances)
		{
			if(instances == null)
			{
				throw new ArgumentNullException("instances");
			}

			// Copied into an array so later changes to the caller's collection have no effect.
			this.instances = new ITopologyInitializationLogic[instances.Count];
			instances.CopyTo(this.instances, 0);
		}

		#region ITopologyInitializationLogic Members

		/// <summary>
		/// Gets the list of feature classes which this plugin wants to know of in order to perform its operation.
		/// </summary>
		/// <param name="topology">the topology which is being processed</param>
		/// <returns>list of feature classes</returns>
		public IList<FeatureClass> GetSupportedFeatureClasses(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
		{
			// A set, so a feature class named by several plugins appears only once in the result.
			Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> classes = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
			for (int i = 0; i < instances.Length; i++)
			{
				if(instances[i] != null)
				{
					foreach (FeatureClass fc in instances[i].GetSupportedFeatureClasses(topology))
					{
						classes.Put(fc);
					}
				}
			}
			
			FeatureClass[] ret = new FeatureClass[classes.Count];
			classes.CopyTo(ret,0);

			return ret;
		}

		/// <summary>
		/// Gets the list of attributes for the given feature class which this plugin wants to have in order to perform its operation.
		/// </summary>
		/// <remarks>
		/// <para>Care should be taken when specifying the needed attributes:
		/// <list type="bullet">
		/// <item>Including too many attributes can result into a reduced overall performance because of the extra effort in preparing and validating
		/// the result set.</item>
		/// <item>Not including all needed attributes can result into performance degradation by loading additional attributes on demand.</item>
		/// </list>
		/// </para>
		/// </remarks>
		/// <param name="topology">the topology which is being processed</param>
		/// <param name="fc">the feature class for which we want to know the attributes</param>
		/// <returns>list of attributes</returns>
		public IList<Data.Attribute> GetNeededAttributes(Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology, FeatureClass fc)
		{
			// Attributes are merged by name without regard to case, so "Name" and "NAME" count as
			// one; a later plugin's attribute object replaces an earlier one with the same name.
			HashMap<string, Data.Attribute> attribs = new HashMap<string,Data.Attribute>(EqualityComparers.StringEqualityComparer.Instance);
			
			for (int i = 0; i < instances.Length; i++)
			{
				if(instances[i] != null)
				{
					IList<Data.Attribute> curAttribs = instances[i].GetNeededAttributes(topology, fc);
					
					// A plugin may return null here, meaning it needs no attributes.
					if(curAttribs != null)
					{
						for (int j = 0; j < curAttribs.Count; j++)
						{
							attribs.Put(curAttribs[j].Name.ToUpperInvariant(), curAttribs[j]);
						}
					}
				}
			}

			Data.Attribute[] ret = new Data.Attribute[attribs.Count];
			attribs.Values.CopyTo(ret,0);

			return ret;
		}

		/// <summary>
		/// Creates live connections between all <see cref="NodeFeature"/> and <see cref="EdgeFeature"/> instances in the topology in order to have valid
		/// pseudo nodes.
		/// </summary>
		/// <remarks>This method is only called if topologies are transient and must be finished within
        /// this method. <see cref="Initializer.InitializationFinished"/> will be called after all relevant plugins
		/// completed this method.
		/// </remarks>
		/// <param name="db">the database to work on</param>
		/// <param name="tolerance">tolerance for connecting nodes and edges</param>
		/// <param name="fidGetter">object to get new Fids</param>
		/// <param name="connectionsCreated">whether the plugin created connections or not. Plugins must surely set this flag to
        /// <code>true</code> if connections have been created</param>
		public void CreateLiveConnections(InMemoryDb db, Autodesk.Map.IM.PlaneGeometry.Tolerance tolerance, 
            Autodesk.Map.IM.Data.DAL.FidGetter fidGetter, ref bool connectionsCreated)
		{
            for (int i = 0; i < instances.Length; i++)
            {
                if (instances[i] != null)
                {
                    // All plugins share one connectionsCreated flag, so any plugin can set it to
                    // true; the code here never resets it.
                    instances[i].CreateLiveConnections(db, tolerance, fidGetter, ref connectionsCreated);
                }
            }
		}

		/// <summary>
		/// Method called when a new feature which is part of this logical topology is created.
		/// </summary>
		/// <param name="feature">the feature which has just been created</param>
		/// <param name="trans">the topology transaction to operate on</param>
		/// <param name="topologyUpdated">set this flag to <code>true</code> if the topology has been updated by this method</param>
		public void AddFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
		{
			for (int i = 0; i < instances.Length; i++)
			{
				if(instances[i] != null)
				{
					// Plugins run in list order on the same transaction and share one
					// topologyUpdated flag, so a later plugin sees the links an earlier one made.
					instances[i].AddFeature(feature, trans, ref topologyUpdated);
				}
			}
		}

		/// <summary>
		/// Method called when a feature is changed in some manner.
		/// </summary>
		/// <param name="oldFeature">the previous value of the feature</param>
		/// <param name="feature">the feature with new attributes. It has the old FID.</param>
		/// <param name="trans">the topology transaction to operate on</param>
		/// <param name="topologyUpdated">set this flag to <code>true</code> if the topology has been updated by this method</param>
		public void ModifyFeature(TopologyFeature oldFeature, TopologyFeature feature, TopologyTransaction trans,
		                          ref bool topologyUpdated)
		{
			for (int i = 0; i < instances.Length; i++)
			{
				if(instances[i] != null)
				{
					instances[i].ModifyFeature(oldFeature, feature, trans, ref topologyUpdated);
				}
			}
		}

		/// <summary>
		/// Method called when a feature is removed.
		/// </summary>
		/// <param name="feature">the feature which has just been removed.</param>
		/// <param name="trans">the topology transaction to operate on</param>
		/// <param name="topologyUpdated">set this flag to <code>true</code> if the topology has been updated by this method</param>
		public void RemoveFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
		{
			for (int i = 0; i < instances.Length; i++)
			{
				if(instances[i] != null)
				{
					instances[i].RemoveFeature(feature, trans, ref topologyUpdated);
				}
			}
		}

		#endregion
	}
}
