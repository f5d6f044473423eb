using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update.Xml.Properties;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	/// <summary>The <see cref="ObservableCollectionElementTypeConverter"/> provides a generic mechanism for converting an
	/// <see cref="ObservableCollection{T}"/> where T must either be an <see cref="IConvertible"/> or have a constructor with
	/// exactly one parameter of type <see cref="String"/>. Parsing multiple values is then defined by splitting the 
	/// <see cref="String"/> using the ';' seperatoer.</summary>
	public class ObservableCollectionElementTypeConverter : TypeConverter
	{
		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter,
		/// using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
		/// <returns>
		/// true if this converter can perform the conversion; otherwise, false.
		/// </returns>
		public override bool CanConvertFrom([CanBeNull] ITypeDescriptorContext context, [NotNull] Type sourceType)
		{
			// Check if we are actually dealing with a collection that we can convert
			if (context == null || context.PropertyDescriptor == null || context.PropertyDescriptor.PropertyType == null)
			{
				// Without a property descriptor there is no property type to inspect, so the base
				// rules decide.
				return base.CanConvertFrom(context, sourceType);
			}

			Type propertyType = context.PropertyDescriptor.PropertyType;

			// The element type is read from the first generic argument, so non-generic list
			// properties are not converted from text.
			if (!propertyType.IsGenericType)
			{
				return false;
			}

			// The open generic definition is tested, e.g. ObservableCollection<> for
			// ObservableCollection<int>.
			Type propertyGenericTypeDefinition = propertyType.GetGenericTypeDefinition();
			if (!typeof(IList).IsAssignableFrom(propertyGenericTypeDefinition))
			{
				return false;
			}
			
			// We are now dealing with a generic collection. In case that we can convert the element type
			// we are fine.
			Type collectionElementType = propertyType.GetGenericArguments()[0];
			// Convertible elements such as strings and numbers go through Convert.ChangeType in
			// ConvertFrom.
			if (typeof(IConvertible).IsAssignableFrom(collectionElementType))
			{
				return true;
			}

			// Any other element type needs a public, non-abstract constructor taking one string.
			return GetConstructorWithStringParam(collectionElementType) != null;
		}

		/// <summary>
		/// Converts the given value object to the type of this converter, using the  specified context and culture
		/// information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <returns></returns>
		[CanBeNull]
		public override object ConvertFrom([CanBeNull] ITypeDescriptorContext context,
										   [CanBeNull] CultureInfo culture,
										   [CanBeNull] object value)
		{
			if (context == null)
			{
				// Without a context the property type is unknown, so the base rules decide.
				return base.ConvertFrom(context, culture, value);
			}

			if (value is string)
			{
				// Multiple values can be entered to describe a collection
				// Elements must be separated using the ";" character
				Type propertyType = context.PropertyDescriptor.PropertyType;
				if (propertyType.IsGenericType)
				{
					Type collectionElementType = propertyType.GetGenericArguments()[0];
					
					// The property type itself is instantiated, so it must be a concrete list with
					// a public parameterless constructor.
					IList resultCollection = (IList) Activator.CreateInstance(propertyType);

					// We use the semicolon as delimiter
					string[] values = ((string) value).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

					// Try to split and convert elements
					foreach (string rawValue in values)
					{
						// Entries that are empty after trimming, such as the blank one in "a; ;b",
						// are skipped.
						string elementValue = rawValue.Trim();
						if (elementValue.Length == 0)
						{
							continue;
						}
						
						object newElement;
						// The IConvertible path is checked first and wins over a string
						// constructor, matching the order in CanConvertFrom.
						if (typeof(IConvertible).IsAssignableFrom(collectionElementType))
						{
							// use the convertible interface to convert the value
							newElement = collectionElementType.IsEnum
								? Enum.Parse(collectionElementType, elementValue)
								: Convert.ChangeType(elementValue, collectionElementType, culture);
						}
						else
						{
							// Element type is no IConvertible - try to use constructor with one string parameter
							ConstructorInfo constructorInfo = GetConstructorWithStringParam(collectionElementType);
							
							// Only reachable when CanConvertFrom was not consulted first, since it
							// rejects element types without such a constructor.
							if (constructorInfo == null)
							{
								// This should not happen since we have checked that in CanConvertFrom
								throw new InvalidOperationException(
									"Control flow shouldn't run into this branch since the implementation of " +
									"CanConvertFrom should avoid that with returning false.");
							}

							// Invoke wraps constructor exceptions in TargetInvocationException;
							// the inner one is passed on together with the offending element text.
							try
							{
								newElement = constructorInfo.Invoke(new[] { elementValue });
							}
							catch (TargetInvocationException e)
							{
								throw new NotSupportedException(string.Format(Resources.ExceptionTextUnableToConvertValueToRequiredType, elementValue),
																e.InnerException);
							}
						}

						// Elements are added in input order, e.g. "3; 1; 2" yields 3, 1, 2.
						resultCollection.Add(newElement);
					}

					return resultCollection;
				}
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">A <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="Type"/> that represents the type you want to convert to.</param>
		/// <returns>
		/// true if this converter can perform the conversion; otherwise, false.
		/// </returns>
		public override bool CanConvertTo([CanBeNull] ITypeDescriptorContext context, [NotNull] Type destinationType)
		{
			if (context == null)
			{
				return base.CanConvertTo(context, destinationType);
			}
			
			// Check if we are actually dealing with a collection that we can convert
			if (destinationType == typeof(string) && typeof(IList).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
			{
				// Any IList property qualifies here, including non-generic ones that ConvertFrom
				// would not accept.
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">
		/// A <see cref="CultureInfo"/>. If null is passed, the current culture is assumed.
		/// </param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <param name="destinationType">The <see cref="Type"/> to convert the <paramref name="value"/> parameter to.</param>
		/// <returns>An <see cref="Object"/> that represents the converted value.</returns>
		[CanBeNull]
		public override object ConvertTo([CanBeNull] ITypeDescriptorContext context,
										 [CanBeNull] CultureInfo culture,
										 [CanBeNull] object value,
										 [NotNull] Type destinationType)
		{
			if (context == null)
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}

			// A null collection stays null for every destination type.
			if (value == null)
			{
				return null;
			}

			if (destinationType == typeof(string))
			{
				// Convert to a string containing a list of entries
				
				Func<object, bool> nodeFilter = _ => true;

				// Get a reference to the node filter provided by the temporary IWindowsFormsEditorService implementation
				Control tempEditingHostControl = context.GetService(typeof(IWindowsFormsEditorService)) as Control;
				// The editor service is used only if it is a Control; otherwise every element
				// passes the filter.
				if (tempEditingHostControl != null)
				{
					// Walk upwards the parent chain to find our Control that could support a node filter
					INodeFilterProvider formWithNodeFilter = tempEditingHostControl.FindForm() as INodeFilterProvider;
					if (formWithNodeFilter != null)
					{
						// Only relations starting at specified form nodes are taken into account
						nodeFilter = formWithNodeFilter.NodeFilter;
					}
				}

				StringBuilder sb = new StringBuilder();

				IEnumerable values = (IEnumerable) value;
				foreach (object node in values)
				{
					// Elements rejected by the filter are left out of the text.
					if (nodeFilter(node))
					{
						sb.Append(GetTextForObject(node, culture)).Append("; ");
					}
				}
				
				// Each element is followed by "; " and the last two characters are cut, e.g. A, B
				// gives "A; B". No element, or none passing the filter, gives null rather than an
				// empty string. The ';' separator lets ConvertFrom split the text again.
				return sb.Length > 0 ? sb.ToString(0, sb.Length - 2) : null;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Finds the constructor with the first parameters of type <see cref="string"/>
		/// </summary>
		/// <param name="type">The <see cref="Type"/> to search the constructor on.</param>
		/// <returns>The found <see cref="ConstructorInfo"/>; null if not found.</returns>
		[CanBeNull]
		private static ConstructorInfo GetConstructorWithStringParam([NotNull] Type type)
		{
			// An abstract type cannot be instantiated, so it counts as having no usable
			// constructor.
			if (type.IsAbstract)
			{
				return null;
			}

			// Only public instance constructors are found.
			return type.GetConstructor(new[] { typeof(string) });
		}

		/// <summary>
		/// Returns the text for an <see cref="object"/>
		/// </summary>
		/// <remarks>
		/// If <paramref name="o"/> is not null, we first check if it has a default property defined.
		/// If not, we throw back to the "name" property, if defined.
		/// If still no value can be found, we will try to convert 
		/// <paramref name="o"/> to string via invariant culture (if possible).
		/// </remarks>
		/// <param name="o">The instance <see cref="object"/> to be converted to a string.</param>
		/// <param name="culture">The culture. Provided in case the object type implements <see cref="IFormattable"/></param>
		/// <returns></returns>
		[CanBeNull]
		private static string GetTextForObject([CanBeNull] object o, [CanBeNull] IFormatProvider culture)
		{
			if (o == null)
			{
				return null;
			}

			// 1st. Try to get back to the default property value, if defined.
			string text = null;

			Type objectType = o.GetType();
			if (objectType.IsDefinedCached(typeof(DefaultPropertyAttribute), true))
			{
				DefaultPropertyAttribute[] defaultPropertyAttribute =
					(DefaultPropertyAttribute[])objectType.GetCustomAttributesCached(typeof(DefaultPropertyAttribute), true);

				// Only the first attribute is used; if it names no public property, the "Name"
				// property is tried next.
				PropertyInfo defaultProperty = objectType.GetProperty(defaultPropertyAttribute[0].Name);

				if (defaultProperty != null)
				{
					object propValue = defaultProperty.GetValue(o, null);
					if (propValue != null)
					{
						text = ObjectToString(propValue, culture);
					}
				}
			}

			// 2nd. If not default property was defined, try to throw back to the name "name" (if defined)
			if (string.IsNullOrEmpty(text))
			{
				// The lookup is case-sensitive, so only a public property spelled "Name" is used.
				PropertyInfo nameProperty = objectType.GetProperty("Name");
				if (nameProperty != null)
				{
					object propValue = nameProperty.GetValue(o, null);
					if (propValue != null)
					{
						text = ObjectToString(propValue, culture);
					}
				}
			}

			// 3rd and last. If neither of the above workarounds succeeded try to convert the object to string.
			if (string.IsNullOrEmpty(text))
			{
				// Also reached when the default property or Name yields an empty string.
				text = ObjectToString(o, culture);
			}

			return text;
		}

		/// <summary>
		/// Retrieves the value of the property as string.
		/// If <paramref name="propValue"/> implements <see cref="IFormattable"/> and <see cref="culture"/>
		/// is not null, the passed culture will be used.
		/// </summary>
		/// <param name="propValue">The property value to convert to text.</param>
		/// <param name="culture">The culture to use in case <paramref name="propValue"/> is <see cref="IFormattable"/>.</param>
		/// <returns>The value as text.</returns>
		[NotNull]
		private static string ObjectToString([NotNull] object propValue, [CanBeNull] IFormatProvider culture)
		{
			// With a null culture, IFormattable.ToString uses the current culture.
			if (propValue is IFormattable)
			{
				return ((IFormattable) propValue).ToString(null, culture);
			}

			return propValue.ToString();
		}
	}
}
