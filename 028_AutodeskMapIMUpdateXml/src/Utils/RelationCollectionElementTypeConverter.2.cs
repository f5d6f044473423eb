/*
 * Provides a type converter for collections of relation nodes that renders such a collection as a
 * single display string of "TABLE.COLUMN" entries. It defers every other conversion to the base
 * converter.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
	public class RelationCollectionElementTypeConverter : ObservableCollectionElementTypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// A string target is always accepted, whatever the base converter supports.
			if (destinationType == typeof(string))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Null returns "0" for any destination type, before the type is checked.
			if (value == null) return "0";

			if (destinationType == typeof(string))
			{
				// Two relations give "ROADS.ID; PIPES.OWNER". The trailing "; " is cut off below
				// by dropping the last two characters.
				ObservableCollection<RelationNode> outputCollection = (ObservableCollection<RelationNode>)value;
				StringBuilder completeStr = new StringBuilder();

				foreach (RelationNode relNode in outputCollection)
				{
					completeStr.AppendFormat("{0}.{1}; ", relNode.ParentTable, relNode.ParentColumn);
				}

				if (completeStr.Length > 0)
				{
					return completeStr.ToString(0, completeStr.Length - 2);
				}

				// An empty collection produces null instead of an empty string.
				return null;
			}
			
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
