using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
	/// <summary>
	///   Property descriptor for displaying data structures with potential NULL values in the grid controls.
	/// </summary>
	public class NullablePropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// These type handles are compared by reference against the wrapped property type to choose
		/// the sentinel for each numeric kind.
		/// </summary>
		private static Type doubleType = typeof(double);
		private static Type longType = typeof(long);
		private static Type intType = typeof(int);
		private static Type stringType = typeof(string);
		/// <summary>
		/// Read once when the type is first used, so GetValue and SetValue always compare against
		/// the same text for "infinite".
		/// </summary>
		private static string resInfinite = Resources.DataInfinite;

		private PropertyDescriptor originalPropertyDescriptor;
		private string displayName;

		/// <summary>
		///    Initializes a new instance of the <see cref="NullablePropertyDescriptor"/> class.
		/// </summary>
		/// <param name="descriptor">Descriptor which will be used as base descriptor</param>
		public NullablePropertyDescriptor(PropertyDescriptor descriptor)
			: base(descriptor.Name, null)
		{
			// Every member except the name delegates to this wrapped descriptor.
			originalPropertyDescriptor = descriptor;
		}

		/// <summary>
		///    Can the component reset the property value
		/// </summary>
		/// <param name="component">the component</param>
		/// <returns>true if propety can be reset</returns>
		public override bool CanResetValue(object component)
		{
			return originalPropertyDescriptor.CanResetValue(component);
		}

		/// <summary>
		///    Get thr actual value
		/// </summary>
		/// <param name="component">the component</param>
		/// <returns>the value</returns>
		public override object GetValue(object component)
		{
			object value = originalPropertyDescriptor.GetValue(component);

			// A null value shows as a blank cell.
			if (value == null)
				return string.Empty;

			Type propertyType = originalPropertyDescriptor.PropertyType;
			// MinValue is the "unset" sentinel for double, long and int columns, so it shows as
			// blank rather than as a huge negative number.
			if (propertyType == doubleType && ((double)value == double.MinValue) ||
				propertyType == longType && ((long)value == long.MinValue) ||
				propertyType == intType && ((int)value == int.MinValue))
			{
				return string.Empty;
			}

			// Only doubles can hold infinity; they show the localized "infinite" text, which
			// SetValue turns back into PositiveInfinity.
			if (propertyType == doubleType && (double.IsInfinity((double)value)))
			{
				return resInfinite;
			}
			return value;
		}

		/// <summary>
		///    Is the property read only
		/// </summary>
		public override bool IsReadOnly
		{
			get { return originalPropertyDescriptor.IsReadOnly; }
		}

		/// <summary>
		///    Property type
		/// </summary>
		public override Type PropertyType
		{
			get
			{
				Type type = originalPropertyDescriptor.PropertyType;
				// Numeric columns are reported as string so the grid can hold blank or "infinite"
				// text that GetValue returns for them.
				if (type == doubleType || type == longType || type == intType)
					return typeof(string);

				return originalPropertyDescriptor.PropertyType;
			}
		}

		/// <summary>
		///    Interface method to reset  the property value
		/// </summary>
		/// <param name="component">the component</param>
		public override void ResetValue(object component)
		{
			originalPropertyDescriptor.ResetValue(component);
		}

		/// <summary>
		///   Interface method to set the property value
		/// </summary>
		/// <param name="component">the component</param>
		/// <param name="value">the value</param>
		public override void SetValue(object component, object value)
		{
			Type propertyType = originalPropertyDescriptor.PropertyType;
			string stringValue;
			if (value == null)
			{
				stringValue = string.Empty;
			}
			else
			{
				// The trimmed text decides the blank and "infinite" cases, but the parse below
				// still uses the original value.
				stringValue = value.ToString().Trim();
			}
			if (propertyType == doubleType)
			{
				if (stringValue == string.Empty)
					value = double.MinValue;
				else if (stringValue.Equals(resInfinite))
					value = double.PositiveInfinity;
				else
					value = Convert.ToDouble(value);
			}
			else if (propertyType == longType)
			{
				value = stringValue == string.Empty ? long.MinValue : Convert.ToInt64(value);
			}
			else if (propertyType == intType)
			{
				value = stringValue == string.Empty ? int.MinValue : Convert.ToInt32(value);
			}
			else if (propertyType == stringType)
			{
				// An empty string is stored as null, so blank text and null read back the same
				// way.
				value = stringValue == string.Empty ? null : value;
			}

			originalPropertyDescriptor.SetValue(component, value);
		}

		/// <summary>
		///    Should the value be serialized
		/// </summary>
		/// <param name="component">the component</param>
		/// <returns>true if value should be serilized</returns>
		public override bool ShouldSerializeValue(object component)
		{
			return originalPropertyDescriptor.ShouldSerializeValue(component);
		}

		/// <summary>
		///    Name of the data structure
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return displayName == null ? base.DisplayName : displayName;
			}
		}

		/// <summary>
		///   Name given to the data structure
		/// </summary>
		public override string Name
		{
			// Name follows DisplayName, so SetDisplayName also changes the name the grid binds to.
			get { return DisplayName; }
		}

		/// <summary>
		///  Set the dispaly name for this data structure
		/// </summary>
		/// <param name="name">the name to be associated with the data structure  </param>
		public void SetDisplayName(string name)
		{
			displayName = name;
		}

		/// <summary>
		///    meta type
		/// </summary>
		public override Type ComponentType
		{
			get { return originalPropertyDescriptor.ComponentType; }
		}

		/// <summary>
		///    Create a description of the properties
		/// </summary>
		/// <param name="type">the type</param>
		/// <returns>the collection</returns>
		public static PropertyDescriptorCollection CreateNullablePropertyDescriptorCollection(Type type)
		{
			List<PropertyDescriptor> propertyDescriptorList = new List<PropertyDescriptor>();
			PropertyDescriptorCollection propDescriptorCollection = TypeDescriptor.GetProperties(type);
			foreach (PropertyDescriptor propertyDescriptor in propDescriptorCollection)
			{
				// Every property of the type gets wrapped, including non-numeric ones, which pass
				// through unchanged apart from the string handling in SetValue.
				NullablePropertyDescriptor nullablePropertyDescriptor = new NullablePropertyDescriptor(propertyDescriptor);
				propertyDescriptorList.Add(nullablePropertyDescriptor);
			}
			return new PropertyDescriptorCollection(propertyDescriptorList.ToArray());
		}
	}
}
