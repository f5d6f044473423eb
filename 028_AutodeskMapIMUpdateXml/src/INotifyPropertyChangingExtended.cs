using System;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Notifies clients that a property value is changing, with the old and the new value.
	/// </summary>
	public interface INotifyPropertyChangingExtended
	{
		/// <summary>
		/// Occurs when a property value is changing.
		/// </summary>
		event EventHandler<PropertyChangingExtendedEventArgs> PropertyChanging;
	}
}
