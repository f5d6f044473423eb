/*
 * Type converter that turns enum values, including nullable and flags enums, into localized
 * display text and parses names back case-insensitively. It also produces InstanceDescriptors or
 * Enum arrays for designer serialization. Both conversions read the target enum type from the
 * context's property descriptor and unwrap Nullable<T> first, so they need a context tied to a
 * property. Display text comes from LocalizedEnumEntry, which the editor in this namespace also
 * uses for its drop-down list.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Autodesk.Map.IM.Tools.Localization
{
    public class LocalizedEnumConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertFrom(context, destinationType);
        }
        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            // Unwrapping Nullable<T> matters because Enum.Parse and Enum.ToObject need the enum
            // type itself.
            var type = context.PropertyDescriptor.PropertyType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                type = type.GetGenericArguments()[0];
            }
            if (value is string s)
            {
                try
                {
                    // Comma-separated input is a flags combination: "Read,Write" parses each part,
                    // ORs their values as long and converts the result back to the enum.
                    if (s.IndexOf(',') != -1)
                    {
                        long combined = 0L;
                        foreach (string part in s.Split(new char[]
                        {
                            ','
                        }))
                        {
                            combined |= Convert.ToInt64((object)(Enum)Enum.Parse(type, part, true), (IFormatProvider)culture);
                        }
                        return Enum.ToObject(type, combined);
                    }
                    return Enum.Parse(type, s, ignoreCase: true);
                }
                catch
                {
                    // Any parse failure, such as an unknown name, surfaces as
                    // InvalidOperationException naming the input.
                    throw new InvalidOperationException($"\"{s}\" was not found");
                }
            }
            // Non-string input yields null rather than deferring to the base converter.
            return null;
        }
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            if (destinationType == (Type)null)
            {
                throw new ArgumentNullException("destinationType");
            }
            var type = context.PropertyDescriptor.PropertyType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                type = type.GetGenericArguments()[0];
            }
            if (destinationType == typeof(string) && value != null)
            {
                var underlyingType = Enum.GetUnderlyingType(type);
                // A boxed enum or an integer of another width is first turned into the underlying
                // integral type, so IsDefined and ToObject get a plain number of the right type.
                if (value is IConvertible && value.GetType() != underlyingType)
                {
                    value = ((IConvertible)value).ToType(underlyingType, culture);
                }
                // Only flags enums may carry values that match no single member; for other enums
                // an undefined number is rejected.
                if (!type.IsDefined(typeof(FlagsAttribute), false) && !Enum.IsDefined(type, value))
                {
                    throw new ArgumentException("Invalid value");
                }
                var enumValue = (Enum) Enum.ToObject(type, value);
                var entry = new LocalizedEnumEntry(enumValue);
                return entry.Localized;
            }
            else
            {
                if (destinationType == typeof(InstanceDescriptor) && value != null)
                {
                    var invariantString = Enum.ToObject(type, value).ToString();
                    // A flags value whose ToString contains a comma has no single field, so it is
                    // described as the call Enum.ToObject(type, number).
                    if (type.IsDefined(typeof(FlagsAttribute), false) && invariantString.IndexOf(',') != -1)
                    {
                        var underlyingType = Enum.GetUnderlyingType(type);
                        if (value is IConvertible)
                        {
                            object underlyingValue = ((IConvertible) value).ToType(underlyingType, culture);
                            var method = typeof(Enum).GetMethod("ToObject", new Type[]
                            {
                                typeof(Type),
                                underlyingType
                            });
                            if (method != null)
                            {
                                return new InstanceDescriptor(method, (System.Collections.ICollection)new object[]
                                {
                                    type,
                                    underlyingValue
                                });
                            }
                        }
                    }
                    else
                    {
                        // A single named value is described by its static field.
                        var field = type.GetField(invariantString);
                        if (field != null)
                        {
                            return new InstanceDescriptor(field, null);
                        }
                    }
                }
                // The Enum[] decomposition below is only for that destination; all other targets
                // fall back to the base converter.
                if (destinationType != typeof(Enum[]) || value == null)
                {
                    return base.ConvertTo(context, culture, value, destinationType);
                }
                // Non-flags values become a one-element array.
                if (!type.IsDefined(typeof(FlagsAttribute), false))
                {
                    return new Enum[]
                    {
                        (Enum) Enum.ToObject(type, value)
                    };
                }
                var list = new System.Collections.Generic.List<Enum>();
                var values = Enum.GetValues(type);
                var memberValues = new long[values.Length];
                for (var i = 0; i < values.Length; i++)
                {
                    memberValues[i] = Convert.ToInt64((Enum) values.GetValue(i), (IFormatProvider)culture);
                }
                var remaining = Convert.ToInt64((Enum) value, (IFormatProvider)culture);
                var found = true;
                // Repeatedly takes the first member, in GetValues order, whose bits are all set in
                // what remains, and clears those bits; with A=1, B=2, C=4 and value 7 it yields A,
                // B, C. A zero value matches a zero member if one exists, otherwise the array is
                // empty.
                while (found)
                {
                    found = false;
                    foreach (var memberValue in memberValues)
                    {
                        if (memberValue != 0L && (memberValue & remaining) == memberValue || memberValue == remaining)
                        {
                            list.Add((Enum) Enum.ToObject(type, memberValue));
                            found = true;
                            remaining &= ~memberValue;
                            break;
                        }
                    }
                    if (remaining == 0L)
                    {
                        break;
                    }
                }
                // Bits that no member covers are kept as one raw value: 9 with those members gives
                // A and then 8.
                if (!found && remaining != 0L)
                {
                    list.Add((Enum) Enum.ToObject(type, remaining));
                }
                return list.ToArray();
            }
        }
    }
}
