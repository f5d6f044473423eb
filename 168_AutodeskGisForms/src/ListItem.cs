namespace Autodesk.Gis.Forms
{
	/// <summary>
	/// A list item with a display name and an object
	/// </summary>
	public class ListItem
	{
		/// <summary>
		/// Value paired with the display text; Equals compares it together with the name.
		/// </summary>
		object _innerValue;
		string _displayName = string.Empty;

		/// <summary>
		/// Default class constructor
		/// </summary>
		/// <param name="name">The item name</param>
		/// <param name="value">The item value</param>
		public ListItem(string name, object value)
		{
			_innerValue = value;
			_displayName = name;
		}


		/// <summary>
		/// The name of the item to use in the UI
		/// </summary>
		public string DisplayName
		{
			get { return _displayName; }
		}

		/// <summary>
		/// The item's value
		/// </summary>
		public object Value
		{
			get { return _innerValue; }
		}

		/// <summary>
		/// Returns the display name of the object to show in the UI
		/// </summary>
		/// <returns>The display name</returns>
		public override string ToString()
		{
			return _displayName;
		}

		/// <summary>
		/// Returns the hash code of the object
		/// </summary>
		/// <returns>The hash code</returns>
		public override int GetHashCode()
		{
			// Combines the name and value that Equals compares, so equal items give equal
			// hash codes in hashed collections.
			return (_displayName == null ? 0 : _displayName.GetHashCode()) ^ (_innerValue == null ? 0 : _innerValue.GetHashCode());
		}

		/// <summary>
		/// Checks for equality with another ListItem
		/// </summary>
		/// <param name="obj">The other object to check for equality against</param>
		/// <returns>True if equal, false otherwise</returns>
		public override bool Equals(object obj)
		{
			ListItem objType = obj as ListItem;
			if (objType == null)
			{
				return false;
			}

			//"2d line" == ListItem( name = "2d line", value = enum.twoDline )
			return string.Equals(this.DisplayName, objType.DisplayName) && object.Equals(this.Value, objType.Value);
		}
	}
}
