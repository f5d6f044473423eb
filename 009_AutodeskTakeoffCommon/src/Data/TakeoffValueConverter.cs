using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// Class is to convert <see cref="TakeoffValueType"/> to <see cref="EntityProperties"/> string and vice versa.
    /// </summary>
    public class TakeoffValueConverter
    {
        #region Private Fields

        /// <summary>
        /// Filled once in the static constructor and only read afterwards; each value type maps to
        /// one property name.
        /// </summary>
        static IDictionary<TakeoffValueType, string> msValues;
        
        #endregion

        static TakeoffValueConverter()
        {
            msValues = new Dictionary<TakeoffValueType, string>();
            // Undefined maps to an empty string, so StringToValueType of an empty string returns
            // Undefined.
            msValues.Add(TakeoffValueType.Undefined, string.Empty);
            msValues.Add(TakeoffValueType.Area, EntityProperties.AREAQUANTITY);
            msValues.Add(TakeoffValueType.Count, EntityProperties.COUNTQUANTITY);
            msValues.Add(TakeoffValueType.Height, EntityProperties.HEIGHTVALUE);
            msValues.Add(TakeoffValueType.Length, EntityProperties.LENGTHVALUE);
            msValues.Add(TakeoffValueType.Perimeter, EntityProperties.PERIMETERQUANTITY);
            msValues.Add(TakeoffValueType.Thickness, EntityProperties.THICKNESSVALUE);
            msValues.Add(TakeoffValueType.Volume, EntityProperties.VOLUMEQUANTITY);
        }

        /// <summary>
        /// Get the string representation of <see cref="TakeoffValueType"/> passed in
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Return string.Empty if input type is not valid</returns>
        public static string ValueTypeToString(TakeoffValueType type)
        {
            // A type missing from the table also yields an empty string, the same as Undefined.
            if (msValues.ContainsKey(type))
            {
                return msValues[type];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the <see cref="TakeoffValueType"/> from the string representation of <see cref="EntityProperties"/>
        /// passe in
        /// </summary>
        /// <param name="value"></param>
        /// <returns>Return <see cref="TakeoffValueType.Undefined"/> if the string is not valid</returns>
        public static TakeoffValueType StringToValueType(string value)
        {
            // Linear scan by value; if two types shared a property name, the first one met in
            // dictionary order would win.
            foreach (KeyValuePair<TakeoffValueType, string> pair in msValues)
            {
                if (pair.Value == value)
                {
                    return pair.Key;
                }
            }
           
            // Null or any unknown name falls back to Undefined.
            return TakeoffValueType.Undefined;
        }

        /// <summary>
        /// Get a collection of string representation of all the valid value types
        /// excluding <see cref="TakeoffValueType.Undefined"/>.
        /// </summary>
        public static ReadOnlyCollection<string> AllValueStrings
        {
            get
            {
                List<string> vals = new List<string>();
                // Built from the enum, so a new enum member without a table entry adds an empty
                // string here.
                foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
                {
                    if (type != TakeoffValueType.Undefined)
                    {
                        string val = ValueTypeToString(type);
                        vals.Add(val);
                    }
                }

                // A new list is built on every read; callers get a snapshot, not a live view.
                return vals.AsReadOnly();
            }
        }
    }
}
