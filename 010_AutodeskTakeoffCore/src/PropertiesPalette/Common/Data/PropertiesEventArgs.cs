/*
 * Carries a read-only snapshot of property collections plus an async flag for property events, and
 * offers two shared empty instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
	public class PropertiesEventArgs : EventArgs
	{
		public PropertiesEventArgs(IEnumerable<PropertiesCollection> properties, bool async)
		{
			// Items are copied into a new collection, so adding or removing items in the source
			// sequence later does not change Properties; a null sequence gives an empty list.
			Collection<PropertiesCollection> collection = new Collection<PropertiesCollection>();
			if (properties != null)
			{
				foreach (PropertiesCollection prop in properties)
				{
					collection.Add(prop);
				}
			}
			mProperties = new ReadOnlyCollection<PropertiesCollection>(collection);
			mAsync = async;
			return;
		}
		public PropertiesEventArgs(IEnumerable<PropertiesCollection> properties)
			: this(properties, false)
		{
			return;
		}


		private ReadOnlyCollection<PropertiesCollection> mProperties;
		public ReadOnlyCollection<PropertiesCollection> Properties
		{
			get
			{
				return mProperties;
			}
		}


		private bool mAsync;
		public bool Async
		{
			get
			{
				return mAsync;
			}
		}


		private static PropertiesEventArgs msEmpty;
		public static PropertiesEventArgs EmptyArgs
		{
			get
			{
				if (msEmpty == null)
				{
					msEmpty = new PropertiesEventArgs(new Collection<PropertiesCollection>());
				}
				return msEmpty;
			}
		}


		/// <summary>
		/// BusyArgs has the same content as EmptyArgs (no properties, Async false), so handlers can
		/// tell them apart only by reference.
		/// </summary>
		private static PropertiesEventArgs msBusy;
		public static PropertiesEventArgs BusyArgs
		{
			get
			{
				if (msBusy == null)
				{
					msBusy = new PropertiesEventArgs(new Collection<PropertiesCollection>());
				}
				return msBusy;
			}
		}
	}
}
