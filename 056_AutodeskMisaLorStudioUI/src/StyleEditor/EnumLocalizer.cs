using System;
using System.Collections;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
	/// <summary>
	/// Allows localized values to be associated with enum entries
	/// </summary>
	public class EnumLocalizer
	{
        /// <summary>
        /// Map holding enum types mapped to hashtables. The hashtables are in turn a key-value mapping
        /// of individual enum values to their associated display values.
        /// </summary>
        private static Hashtable enumTypesMap = new Hashtable();

        /// <summary>
        /// Disabled the EnumLocalizer constructor so no instances can be created
        /// </summary>
        private EnumLocalizer()
        {
        }

        /// <summary>
        /// Retreives the display value associated with the specified enum type
        /// </summary>
        /// <param name="enumValue">a particular value of any enum type</param>
        /// <returns>a string representing the display value associated with the specified enum value</returns>
        public static string GetDisplayValue(Enum enumValue)
        {
            // Lookup is keyed by the runtime enum type, so equal numeric values of different enums
            // never collide.
            Type type = enumValue.GetType();
            string displayValue = null;

            // Returns null when the type has no registered map or the value has no entry. No
            // fallback to the enum name is made.
            Hashtable valuesMap = (Hashtable)enumTypesMap[type];
            if (valuesMap != null)
            {
                if (valuesMap.Contains(enumValue))
                    displayValue = (string)valuesMap[enumValue];
            }

            return displayValue;
        }

        /// <summary>
        /// Sets the display value associated with the specified enum value
        /// </summary>
        /// <param name="enumValue">an enum value</param>
        /// <param name="displayValue">the display value with which to associate the enum value with</param>
        public static void SetDisplayValue(Enum enumValue, string displayValue)
        {
            Type type = enumValue.GetType();

            // Each enum type gets its own table the first time one of its values is registered.
            if (!enumTypesMap.Contains(type))
            {
                Hashtable valuesMap = new Hashtable();
                enumTypesMap.Add(type, valuesMap);
            }

            Hashtable vMap = (Hashtable)enumTypesMap[type];
            // The indexer overwrites an existing mapping rather than throwing on a duplicate.
            vMap[enumValue] = displayValue;
        }

        /// <summary>
        /// Retrieves the enum value based on the specified type and display value
        /// </summary>
        /// <param name="enumType">an enum type</param>
        /// <param name="displayValue">a display value</param>
        /// <returns>a value of the enum's type</returns>
        public static Enum GetEnumValue(Type enumType, string displayValue)
        {
            Enum result = null;
            Hashtable valuesMap = (Hashtable)enumTypesMap[enumType];

            if (valuesMap != null)
            {
                // Linear search by display text. Hashtable order is unspecified, so if two values
                // share a display string, either one may be returned.
                foreach (Enum key in valuesMap.Keys)
                {
                    if ((string)valuesMap[key] == displayValue)
                    {
                        result = key;
                        break;
                    }
                }
            }

            // Null when the type is unregistered or no value matches the text.
            return result;
        }

        /// <summary>
        /// Retrieves the enum value whose name is the specified key (case is ignored), or null
        /// when the enum type has no such member
        /// </summary>
        public static Enum GetEnumValueMatchingKey(Type enumType, string key)
        {
            foreach (string name in Enum.GetNames(enumType))
            {
                if (string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
                    return (Enum)Enum.Parse(enumType, name);
            }
            return null;
        }
	}
}
