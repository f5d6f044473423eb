/*
 * Holds the stop conditions of a tracing session for the editor control and keeps them in sync
 * with the tracing container. The constructor loads the container's existing conditions into a set
 * of user-level wrappers. Add and remove change that set, write the refreshed list back to the
 * container and raise StopConditions change notifications that the desktop control listens for.
 * Display settings (title, padding) raise their own notifications. FeatureClassesToShow supplies
 * the classes offered when a new condition is created, taken from the topology's utility model
 * when one exists.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Padding = System.Windows.Forms.Padding;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition
{
	public class StopConditionData : AbstractTracingData
	{
		/// <summary>
		/// The display fields have defaults, so the title is shown with the resource caption and 8
		/// pixels of padding until a caller changes them.
		/// </summary>
		private bool displayTitle = true;

		private string title = Resources.TRStopConditionEditorTitle;

		private Padding padding = new Padding(8);

		/// <summary>
		/// Set of wrappers that the desktop control reads directly. Put and Remove report whether
		/// the set changed, and the container and listeners are updated only then.
		/// </summary>
		private readonly Autodesk.Map.IM.Collections.Generic.HashSet<UserCreatedStopCondition> userStopConditions = new Autodesk.Map.IM.Collections.Generic.HashSet<UserCreatedStopCondition>();

		/// <summary>
		/// Stays null until a caller assigns it. Until then the getter below builds a fresh list on
		/// every read.
		/// </summary>
		private IList<FeatureClass> featureClassesToShow;

		#region Constructors and Destructor
		/// <summary>
		/// The base constructor must store the controller first, because LoadStopConditions reaches
		/// the container through it and throws if it is missing.
		/// </summary>
		public StopConditionData(AbstractTracingController abstractTracingController)
			: base(abstractTracingController)
		{
			LoadStopConditions();
		}

		#endregion


		#region Private Properties

		/// <summary>
		/// Fails fast with InvalidOperationException instead of returning null, so each caller can
		/// use the container without its own checks.
		/// </summary>
		private ITracingContainerData TracingContainerData
		{
			get
			{
				if (AbstractTracingController == null)
				{
					throw new InvalidOperationException("The AbstractTracingController cannot be null.");
				}

				if (AbstractTracingController.TracingContainerData == null)
				{
					throw new InvalidOperationException("The ITracingContainerData cannot be null.");
				}

				return AbstractTracingController.TracingContainerData;
			}
		}

		#endregion

		#region Public Properties

		#region Data Properties

		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				NotifyPropertyChanged("Title");
			}
		}

		public bool DisplayTitle
		{
			get { return displayTitle; }
			set
			{
				displayTitle = value;
				NotifyPropertyChanged("DisplayTitle");
			}
		}

		public Padding Padding
		{
			get { return padding; }
			set
			{
				padding = value;
				NotifyPropertyChanged("Padding");
			}
		}

		public ICollection<NetworkSearchCondition> StopConditions
		{
			get
			{
				// Builds a new list from the wrappers on each read, so adding to or clearing the
				// returned collection does not change this object.
				var stopConditions = new List<NetworkSearchCondition>(userStopConditions.Count);
				foreach (var userStopCondition in userStopConditions)
				{
					stopConditions.Add(userStopCondition.NetworkSearchCondition);
				}
				return stopConditions;
			}
		}

		#endregion

		#region Non-Data Properties

		internal Autodesk.Map.IM.Collections.Generic.HashSet<UserCreatedStopCondition> UserStopConditions
		{
			get { return userStopConditions; }
		}

		public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology LogicalTopology
		{
			get
			{
				// Yields null when the controller's topology is not a logical topology.
				return AbstractTracingController.Topology as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
			}
		}

		public virtual IList<FeatureClass> FeatureClassesToShow
		{
			get
			{
				// Without an explicit list, the utility model's attribute feature classes are
				// preferred, one per dictionary entry. Topologies with no matching utility fall
				// back to the logical topology's base classes.
				if (featureClassesToShow == null)
				{
                    var utility = GetCorrespondingUtilityModelOfTopology(Document.Connection.Utilities, LogicalTopology);
                    if (utility != null)
                    {
                        var list = new List<FeatureClass>();
                        foreach (UtilityEntity utilityEntity in utility.Dictionary)
                        {
                            list.Add(utilityEntity.AttrFeatureClass);
                        }
                        return list;
                    }
                    return LogicalTopology.BaseClasses;
				}
				return featureClassesToShow;
			}
			set
			{
				featureClassesToShow = value;
			}
		}
        #endregion
        #endregion
        #region Methods

        #region Public Methods

        /// <summary>
        /// Wraps each incoming condition and adds it one at a time, so the container is reassigned
        /// and a notification is raised once for each condition the set accepts.
        /// </summary>
        public void AddStopConditions(
			ICollection<NetworkSearchCondition> stopConditions)
		{
			if (stopConditions == null)
			{
				throw new ArgumentNullException("stopConditions");
			}

			// An empty collection returns at once and raises no notification.
			if (stopConditions.Count == 0)
			{
				return;
			}

			foreach (NetworkSearchCondition stopCondition in stopConditions)
			{
				AddStopCondition(new UserCreatedStopCondition(Document, Topology, stopCondition));
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Stop conditions are written to the topology's search condition table (TB_NET_SCOND_DEF),
		/// so creating, editing and deleting them needs select, insert, update and delete rights on
		/// it. Returns false with the reason in message where a right is missing.
		/// </summary>
		public bool HasSearchConditionTableSufficientPrivileges(out string message)
		{
			return LogicalTopology.NetworkSearchConditions.IsDatabaseOperationAllowed(
				new[] { Data.Provider.PrivilegeType.Select, Data.Provider.PrivilegeType.Insert, Data.Provider.PrivilegeType.Update, Data.Provider.PrivilegeType.Delete }, out message);
		}

		/// <summary>
		/// Condition objects are added to the set, and the container is refreshed, only when Put
		/// reports a change, so a rejected add leaves both untouched and raises no event.
		/// </summary>
		internal void AddStopCondition(UserCreatedStopCondition stopCondition)
		{
			if (stopCondition == null)
			{
				throw new ArgumentNullException("stopCondition");
			}

			if (userStopConditions.Put(stopCondition))
			{
				// Reassigning the whole list keeps the container's conditions the same as this
				// set's. Both Add and Remove do this before notifying.
				TracingContainerData.StopConditions =
					StopConditions;

				NotifyPropertyChanged("StopConditions");
			}
		}

		internal void RemoveStopCondition(UserCreatedStopCondition stopCondition)
		{
			if (stopCondition == null)
			{
				throw new ArgumentNullException("stopCondition");
			}

			if (userStopConditions.Remove(stopCondition))
			{
				TracingContainerData.StopConditions =
					StopConditions;

				NotifyPropertyChanged("StopConditions");
			}
		}

		/// <summary>
		/// Clears the set and the container's list together, but only when the container has a
		/// list. No change notification is raised, so a bound view is not refreshed by this call.
		/// </summary>
		internal void RemoveAllStopCondition()
		{
			if (TracingContainerData.StopConditions != null)
			{
				userStopConditions.Clear();
				TracingContainerData.StopConditions.Clear();
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Find out whether Utility Designer is != null, and
		/// return a corresponding Utility model instance if one exists for the given topology.
		/// </summary>
		/// <param name="utilityList">A list of utility models.</param>
		/// <param name="topology">The utility's topology.</param>
		/// <returns>The corresponding utility.</returns>
		private Utility GetCorrespondingUtilityModelOfTopology(UtilityList utilityList, Topology topology)
		{
			// Returns the first utility whose TopologyID equals the topology's ID. It returns null
			// for a null or empty list or a null topology.
			Utility utility = null;

			if (utilityList != null && utilityList.Count > 0 && topology != null)
			{
				foreach (var ut in utilityList)
				{
					if (ut.TopologyID.Equals(topology.ID))
					{
						utility = ut;
						break;
					}
				}
			}
			return utility;
		}

		/// <summary>
		/// Called from the constructor. It fills the set directly through Put, so loading raises no
		/// notifications and does not write back to the container.
		/// </summary>
		private void LoadStopConditions()
		{
			if (TracingContainerData.StopConditions != null)
			{
				foreach (NetworkSearchCondition networkCondition in TracingContainerData.StopConditions)
				{
					userStopConditions.Put(
						new UserCreatedStopCondition(Document, Topology, networkCondition));
				}
			}
		}
        #endregion

        #endregion
	}
}
