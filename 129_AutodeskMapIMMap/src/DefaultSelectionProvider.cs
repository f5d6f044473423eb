using System;
using Autodesk.Map.IM.Data;
using System.Collections.Generic;
using System.Diagnostics;
namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Default implementation of the IDynamicSelectionProvider interface.
	/// </summary>
	public class DefaultSelectionProvider : IDynamicSelectionProvider
	{
		/// <summary>
		/// Constant that may be used in Filter properties to indicate that
		/// no filter should apply.
		/// </summary>
		public const Int64 NoFilter = Int64.MinValue;

		/// <summary>
		/// Create an DefaultSelectionProvider without specifying a feature class and features.
		/// </summary>
		protected DefaultSelectionProvider() // hidden parameterless ctor
		{
		}

		/// <summary>
		/// Create an DefaultSelectionProvider with a FeatureClass and Features.
		/// </summary>
		/// <param name="featureClass">the FeatureClass</param>
		/// <param name="features">the Features</param>
		/// <param name="featuresCount">the number of Features</param>
		/// <exception cref="ArgumentNullException">if <paramref name="featureClass"/> or <paramref name="features"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentException">if <paramref name="featuresCount"/> is negative.</exception>
		public DefaultSelectionProvider(FeatureClass featureClass, IEnumerable<Feature> features, long featuresCount)
		{
			// Each field is assigned inside its own check. A featuresCount of 0 is allowed; only
			// negative values throw.
			if (null == (defaultFeatureClass = featureClass))
			{
				throw new ArgumentNullException("featureClass");
			}

			if (null == (defaultFeatures = features))
			{
				throw new ArgumentNullException("features");
			}

			if ((defaultFeaturesCount = featuresCount) < 0)
			{
				throw new ArgumentException("featuresCount must not be less than 0", "featuresCount");
			}
		}

		#region IDynamicSelectionProvider Members

		/// <summary>
		/// Gets the associated FeatureClass.
		/// </summary>
        public virtual FeatureClass FeatureClass
		{
			get { return defaultFeatureClass; }
		}

		/// <summary>
		/// Gets or sets the filter used to constrain the Features and the number of Features.
		/// </summary>
		/// <exception cref="ArgumentException">if not in "NoFilter" state and the specified value is not in FilterOptions (see remarks).</exception>
		/// <remarks>If there does not exist any filter options (i.e. <see cref="P:FilterOptions"/> is empty), 
		/// this property must only be called with the value <see cref="NoFilter"/>.</remarks>
        public virtual long Filter
		{
			get
			{
				return defaultFilter;
			}
			set
			{
				// With no options only NoFilter is accepted. Once options exist, NoFilter is
				// rejected unless it is itself one of the keys.
				if (0 == FilterOptions.Count)
				{
					if (NoFilter == value)
					{
						defaultFilter = value;
					}
					else
					{
						throw new ArgumentException("No filter options are defined by this IDynamicSelectionProvider instance. value must be Int64.MinValue (DefaultSelectionProvider.NoFilter)");
					}
				}
				else if (FilterOptions.ContainsKey(value))
				{
					defaultFilter = value;
				}
				else
				{
					throw new ArgumentException(string.Format("The filter option {0} is not known by this IDynamicSelectionProvider instance", value));
				}
			}
		}

		/// <summary>
		/// Gets the number of Features with the current filter applied.
		/// </summary>
		public virtual long Count
		{
			// Fixed at construction in this class. Setting Filter does not change it unless a
			// subclass overrides Count.
			get { return defaultFeaturesCount; }
		}

		/// <summary>
		/// Gets a map that provides useful short descriptions of all available filter options
		/// associated with the filter options index.
		/// </summary>
		public virtual IDictionary<long, string> FilterOptions
		{
			get 
			{ 
				return defaultSelectionOptions; 
			}
		}

		/// <summary>
		/// Gets all currently selected Features.
		/// </summary>
		public virtual IEnumerable<Feature> Features
		{
			get { return defaultFeatures; }
		}
		#endregion

		#region protected members
		protected FeatureClass defaultFeatureClass;

		protected IEnumerable<Feature> defaultFeatures;

		protected long defaultFilter = NoFilter;

		protected long defaultFeaturesCount;

		/// <summary>
		/// A sorted dictionary, so FilterOptions enumerates keys in ascending order. It starts
		/// empty, which leaves Filter restricted to NoFilter.
		/// </summary>
		protected IDictionary<long, string> defaultSelectionOptions = new SortedDictionary<long, string>();

		/// <summary>
		/// An convenience method to validate the objects member variables.
		/// </summary>
		/// <remarks>This method is public, so that code that extends this class is able to call this method at the end of a constructor.</remarks>
		[Conditional("DEBUG")]
		public void ValidateMemberVariables()
		{
			// The method is Conditional on DEBUG, so calls to it, and this cycling through every
			// filter, are removed from release builds.
			long originalSelection = Filter;

			// iterate over all possible selections and test, whether it contains any features
			if (FilterOptions.Count > 0)
			{
				bool anyStuffSelectable = false;

				foreach (long filter in FilterOptions.Keys)
				{
					Filter = filter;

					anyStuffSelectable |= Count > 0;
				}

				// Puts back the filter that was active before the loop, so a call leaves Filter as
				// it found it.
				if (NoFilter == originalSelection && !FilterOptions.ContainsKey(NoFilter))
				{
					defaultFilter = originalSelection;
				}
				else
				{
					Filter = originalSelection;
				}
			}
		}
		#endregion
	}
}
