using System;
using System.ComponentModel;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	/// <summary>
	/// Provides a special type converter supporting <see cref="String"/> to <see cref="ResourceElement"/>
	/// conversion. A <see cref="String"/> is taken as the new <see cref="ResourceElement.Text"/> of a copy of
	/// the current value; when converting to <see cref="String"/> the <see cref="ResourceElement.Text"/> is displayed.
	/// </summary>
	public class ResourceElementTypeConverter : TypeConverter
	{
		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter,
		/// using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
		/// <returns>
		/// "true" if this converter can perform the conversion; otherwise, "false".
		/// </returns>
		public override bool CanConvertFrom([CanBeNull] ITypeDescriptorContext context, [NotNull] Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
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
			if (destinationType == typeof(string) || destinationType == typeof(ResourceElement))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value object to the type of this converter, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context. (optional)</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The <see cref="Object" /> to convert.</param>
		/// <returns></returns>
		[CanBeNull]
		public override object ConvertFrom([CanBeNull] ITypeDescriptorContext context,
                                           [CanBeNull] System.Globalization.CultureInfo culture,
                                           [CanBeNull] object value)
		{
			if (value is string)
			{
				// The current value is needed to keep the other fields. Without a context the base
				// converter handles the string.
				if (context == null)
				{
					return base.ConvertFrom(context, culture, value);
				}

				// Only Text is replaced; the key and other fields come from a clone of the current
				// value. The shown object stays untouched until the grid assigns the result.
				ResourceElement originalValue = (ResourceElement) context.PropertyDescriptor.GetValue(context.Instance);

				// A null current value starts from a new element.
				ResourceElement result = originalValue != null ? originalValue.Clone() : new ResourceElement();
				
				result.Text = (string) value;

				return result;
			}

			if (value is ResourceElement)
			{
				// An element is returned as the same instance.
				return value;
			}

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context. (optional)</param>
		/// <param name="culture">
		/// A <see cref="CultureInfo"/>. If null is passed, the current culture is assumed.
		/// </param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <param name="destinationType">The <see cref="Type"/> to convert the <paramref name="value"/> parameter to.</param>
		/// <returns>An <see cref="Object"/> that represents the converted value.</returns>
		[CanBeNull]
		public override object ConvertTo([CanBeNull] ITypeDescriptorContext context,
										 [CanBeNull] System.Globalization.CultureInfo culture,
										 [CanBeNull] object value,
										 [NotNull] Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// A null value falls through to the base converter, which gives an empty string.
				if (value != null)
				{
					return ((ResourceElement) value).Text;
				}
			}
			else if (destinationType == typeof(ResourceElement))
			{
				// Converting to ResourceElement always yields null, whatever the value.
				return null;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
