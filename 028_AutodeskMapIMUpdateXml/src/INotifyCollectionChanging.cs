using System;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Notifies clients that a collection is about to change.
	/// </summary>
	public interface INotifyCollectionChanging
	{
		/// <summary>
		/// Occurs when an item is about to be added, removed, changed, or when the whole list is refreshed.
		/// </summary>
		event EventHandler<NotifyCollectionChangingEventArgs> CollectionChanging;
	}
}
