using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {

	/// <summary>
	/// Provides data for events that are fired when a property of the action changes.
	/// </summary>
	public class PropertyChangeEventArgs : EventArgs {

		#region fields
		private readonly ActionProperty _property;
		private readonly object _oldValue;
		private readonly object _newValue;
		#endregion
		#region con-/destructors
		/// <summary>
		/// Creates a new property change event argument object for storing the property changes.
		/// </summary>
		/// <param name="property">Property which has changed.</param>
		/// <param name="oldValue">Former value of the property.</param>
		/// <param name="newValue">New value of the property.</param>
		/// <exception cref="InvalidEnumArgumentException">In the case that the property is not a member of <see cref="ActionProperty" /></exception>
		public PropertyChangeEventArgs(ActionProperty property, object oldValue, object newValue) {
			// Rejects values cast to ActionProperty that are not named members. For example,
			// (ActionProperty)999 throws here.
			if (!Enum.IsDefined(typeof(ActionProperty), property)) {
				throw new InvalidEnumArgumentException("property", (int)property, typeof(ActionProperty));
			}
			_property = property;
			_oldValue = oldValue;
			_newValue = newValue;
		}
		#endregion
		#region properties

		/// <summary>
		/// Gets the new value of the changed property.
		/// </summary>
		public object NewValue {
			get {
				return _newValue;
			}
		}

		/// <summary>
		/// Gets the old value of the changed property.
		/// </summary>
		public object OldValue {
			get {
				return _oldValue;
			}
		}

		/// <summary>
		/// Gets the changed property.
		/// </summary>
		public ActionProperty Property {
			get {
				return _property;
			}
		}
		#endregion
	}
}
