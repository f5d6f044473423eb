using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	/// <summary>
	/// Provides an <see cref="ObservableCollectionElementTypeConverter"/> especially dedicated to convert
	/// a collection of type <see cref="ObservableCollection{RelationNode}"/>
	/// with a special handling for the given conversion types.
	/// </summary>
	public class RelationCollectionElementTypeConverter : ObservableCollectionElementTypeConverter
	{
		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">A <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="T:System.Type"/> that represents the type you want to convert to.</param>
		/// <returns>
		/// true if this converter can perform the conversion; otherwise, false.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Text is always offered, even without a context, unlike the base class, which needs
			// one.
			if (destinationType == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">
		/// A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.
		/// </param>
		/// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
		/// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
		/// <returns>An <see cref="T:System.Object"/> that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
			{
				// A null value yields "0" for every destination type.
				return "0";
			}

			// Only the string destination type is formatted here; other types go to the base
			// converter.
			if (destinationType == typeof(string) && value is ObservableCollection<RelationNode>)
			{
				ObservableCollection<RelationNode> pathValue = (ObservableCollection<RelationNode>) value;

				StringBuilder sb = new StringBuilder();

				foreach (RelationNode relationNode in pathValue)
				{
					// Each node is written as "ParentTable.ParentColumn; ", e.g. two nodes give
					// "T1.C1; T2.C2" after the trailing separator is cut. An empty collection
					// gives null.
					sb.AppendFormat("{0}.{1}; ", relationNode.ParentTable, relationNode.ParentColumn);
				}

				return sb.Length > 0 ? sb.ToString(0, sb.Length - 2) : null;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
