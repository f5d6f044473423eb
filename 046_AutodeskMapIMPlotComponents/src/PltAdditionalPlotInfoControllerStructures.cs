using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components
{
	#region event args
    /// <summary>
    /// EventArgs class for the groups added
    /// </summary>
	public class GroupAddingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// PltAdditionalPlotInfo group accessor
        /// </summary>
        public PltAdditonalPlotInfoGroup PlotInfoGroup { get; private set; }
      
        /// <summary>
        /// c-tor
        /// </summary>
        /// <param name="plotInfoGroup"></param>
        public GroupAddingEventArgs(PltAdditonalPlotInfoGroup plotInfoGroup) : base(false)
        {
            // Cancel starts false, so without a handler the group is added.
            PlotInfoGroup = plotInfoGroup;
        }
    }

	/// <summary>
	/// EventArgs class for updating of values
	/// </summary>
	public class ValueUpdatingEventArgs : CancelEventArgs
	{
		/// <summary>
		/// PltAdditionalPlotInfo group name accessor
		/// </summary>
		public String GroupName { get; private set; }

		/// <summary>
		/// The field key of the changed item
		/// </summary>
		public object FieldKey { get; private set; }

		/// <summary>
		/// The new value of the changed item.
		/// </summary>
		public object Value { get; private set; }

		/// <summary>
		/// Hash set of all features to update
		/// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<Feature> toUpdate = new Autodesk.Map.IM.Collections.Generic.HashSet<Feature>();


		/// <summary>
		/// Constructor for ValueUpdatingEventArgs
		/// The <c>Cancel</c> property is initially false.
		/// Set it to true to skip the default update of the field value.
		/// </summary>
		/// <param name="groupName"></param>
		/// <param name="key">The Key of the Item</param>
		/// <param name="value">The new value of the Item</param>
		public ValueUpdatingEventArgs(String groupName, object key, object value)
			: base(false)
		{
			// Cancel starts false, so the default write happens unless a handler sets it.
			GroupName = groupName;
			FieldKey = key;
			Value = value;
		}

		/// <summary>
		/// Adds a feature to the update list.
		/// </summary>
		/// <param name="feature">The feature</param>
		/// <remarks>This is only required if the <c>Cancel</c> property is set to true, to inform the portal
		/// that those features need to be updated.
		/// </remarks>
		public void AddFeatureToUpdate([NotNull] Feature feature)
		{
			if (feature == null)
				throw new ArgumentNullException("feature");
			// The controller reads these features only when Cancel is true. Features added without
			// cancelling are ignored.
			toUpdate.Put(feature);
		}

		/// <summary>
		/// Gets the list of all features that contain changed items. 
		/// </summary>
		/// <value></value>
		public IEnumerable<Feature> FeaturesToUpdate
		{
			get { return toUpdate; }
		}
	}
	#endregion
}
