using System;
using System.Collections.ObjectModel;

namespace Autodesk.Map.IM.Tools.DataValidation.Reflection
{
	/// <summary>
	/// The described properties of a type, by name.
	/// </summary>
	[Serializable]
	public class PropertyCollection : KeyedCollection<string, PropertyDescriptor>
	{
		/// <summary>
		/// Gets the property of the name.
		/// </summary>
		/// <returns><see langword="true" /> if the collection holds the property.</returns>
		public bool TryGetValue(string name, out PropertyDescriptor propertyDescriptor)
		{
			propertyDescriptor = null;
			return Dictionary != null ? Dictionary.TryGetValue(name, out propertyDescriptor) : TryFind(name, out propertyDescriptor);
		}

		private bool TryFind(string name, out PropertyDescriptor propertyDescriptor)
		{
			foreach (PropertyDescriptor item in this)
			{
				if (item.Name == name)
				{
					propertyDescriptor = item;
					return true;
				}
			}
			propertyDescriptor = null;
			return false;
		}

		/// <inheritdoc />
		protected override string GetKeyForItem(PropertyDescriptor item)
		{
			return item.Name;
		}
	}
}
