/*
 * Base for property descriptors created at run time from a name alone, with no attribute array
 * passed to PropertyDescriptor. Subclasses supply a formatted value for display. The static
 * GetTypeFromDataType maps a map data type to the .NET type used for binding and column choice.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Attribute=Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    [DebuggerDisplay("{Name,nq}")]
    public abstract class DynamicPropertyDescriptor : PropertyDescriptor
    {
        public abstract object GetFormattedValue(object component);

        public DynamicPropertyDescriptor(string name)
            : base(name, null)
        {
        }

        /// <summary>
        /// Throws NotImplementedException for Null, UnknownAttribute and any data type not listed.
        /// </summary>
        public static Type GetTypeFromDataType(Attribute attribute)
        {
            Type type = null;
            switch (attribute.Type)
            {
                case DataType.Boolean:
                    type = typeof(System.Boolean);
                    break;
                case DataType.Char:
                case DataType.Varchar2:
                    type = typeof(System.Char);
                    break;
                case DataType.Date:
                    type = typeof(System.DateTime);
                    break;
                case DataType.Float:
                    // Float maps to Double.
                    type = typeof(System.Double);
                    break;
                case DataType.Guid:
                    type = typeof(System.String);
                    break;
                case DataType.Image:  
                    type = typeof(System.String);
                    break;
                case DataType.Integer:
                case DataType.Number:
                    // Number and Integer attributes with scale 0 and precision 1 count as bool.
                    // Other scale-0 columns map to long, and any with a scale map to decimal, so
                    // precision 10 scale 2 gives decimal and precision 10 scale 0 gives long.
                    if (attribute.Scale == 0 && attribute.Precision == 1) type = typeof(System.Boolean);
                    else
                        return attribute.Scale == 0 ? typeof(long) : typeof(decimal);
                    break;
                case DataType.Integer64:
                    type = typeof(System.Int64);
                    break;
                case DataType.Time:
                    type = typeof(System.DateTime);
                    break;
                case DataType.TimeStamp:
                    type = typeof(System.String);
                    break;
                case DataType.NChar:
                case DataType.NVarchar2:
                    type = typeof(System.Object);
                    break;
                case DataType.Null:
                case DataType.UnknownAttribute:
                default:
                    throw new NotImplementedException();
            }
            return type;
        }
    }
}
