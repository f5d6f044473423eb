/*
 * Wraps a menu item's MenuItemEventArgs and gives typed, cached access to two kinds of attached
 * data: the feature container and the history feature. Each value is looked up in the args' data
 * on first access and then kept in a field. Setting HistoryFeature rewrites the HistoryItem
 * entries in the args' Items.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
	public class ElectricMenuEventArgs
	{
		private MenuItemEventArgs menuItemEventArgs;

		private IFeatureContainer featureContainer;
		private Feature historyFeature;
		private bool? hasHistoryFeature;

		public ElectricMenuEventArgs(MenuItemEventArgs menuItemEventArgs)
		{
			this.menuItemEventArgs = menuItemEventArgs;
		}

		public MenuItemEventArgs MenuItemEventArgs => menuItemEventArgs;

		public IFeatureContainer FeatureContainer
		{
			get
			{
				// Only a non-null result is cached, so while no IFeatureContainer is attached each
				// access checks the data again. The first matching item is used.
				if (featureContainer == null && menuItemEventArgs.ContainsData(typeof(IFeatureContainer), true))
				{
					this.featureContainer = this.MenuItemEventArgs.GetData<IFeatureContainer>(true)[0];
				}

				return featureContainer;
			}
		}

		public Feature HistoryFeature
		{
			get
			{
				// A null hasHistoryFeature means the lookup has not run yet. After the first read
				// it is true or false and the lookup is skipped, even if the items are later
				// changed elsewhere.
				if (hasHistoryFeature == null)
				{
					if (menuItemEventArgs.ContainsData(typeof(HistoryItem), true))
					{
						historyFeature = menuItemEventArgs.GetData<HistoryItem>(true)[0].Feature;
					}

					this.hasHistoryFeature = this.historyFeature != null;
				}

				return historyFeature;
			}
			set
			{
				// Removes every attached history item before adding the new one, so at most one
				// set by this property remains. The cached feature and flag are updated to the new
				// value.
				if (HasHistoryFeature)
				{
					foreach (var item in menuItemEventArgs.GetData<HistoryItem>(true))
					{
						this.MenuItemEventArgs.Items.Remove(item);
					}
				}

				if (value != null)
				{
					this.MenuItemEventArgs.Items.Add(new HistoryItem(value));
				}

				this.historyFeature = value;
				this.hasHistoryFeature = value != null;
			}
		}

		public bool HasHistoryFeature
		{
			get
			{
				if (hasHistoryFeature != null)
				{
					return hasHistoryFeature.Value;
				}

				hasHistoryFeature = HistoryFeature != null;
				return hasHistoryFeature.Value;
			}
		}

		/// <summary>
		/// Creates a new wrapper on each call, so cached values are not shared between calls.
		/// </summary>
		public static ElectricMenuEventArgs Get(MenuItemEventArgs args)
		{
			return new ElectricMenuEventArgs(args);
		}
	}
}
