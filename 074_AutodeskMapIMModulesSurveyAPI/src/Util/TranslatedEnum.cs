using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// Collection of translated values of an enum.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    public abstract class TranslatedEnum<T> : CollectionBase<TranslatedEnumValue<T>>
    {
        #region Fields

        /// <summary>
        /// Lookup of the translated values by their enum value.
        /// </summary>
        private Dictionary<T, TranslatedEnumValue<T>> enumKey;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TranslatedEnum class.
        /// </summary>
        public TranslatedEnum()
        {
            // The lookup starts empty; the collection hooks below keep it in step with every
            // insert, remove, set and clear.
            enumKey = new Dictionary<T, TranslatedEnumValue<T>>();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the lookup of the translated values by their enum value.
        /// </summary>
        private Dictionary<T, TranslatedEnumValue<T>> EnumKey
        {
            get
            {
                // Rebuilt from the items only when the field is null; Add throws if two items
                // share one enum value.
                if (enumKey == null)
                {
                    enumKey = new Dictionary<T, TranslatedEnumValue<T>>();
                    foreach (TranslatedEnumValue<T> item in this)
                    {
                        enumKey.Add(item.EnumObject, item);
                    }
                }

                return enumKey;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Fills the collection with the localized values of the given enum type.
        /// </summary>
        /// <param name="enumType">The enum type.</param>
        protected void FillEnum(Type enumType)
        {
            // Only enum types are accepted, because the items are built from the localized list of
            // that enum.
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("TranslatedEnum need to be used only with enum's.");
            }

            // The cast requires the localized list to be typed for T; a list of another key type
            // throws an InvalidCastException here.
            IList<KeyValuePair<T, String>> enumList = (IList<KeyValuePair<T, string>>)EnumLocalize.GetList(enumType, Resources.ResourceManager);
            foreach (KeyValuePair<T, String> item in enumList)
            {
                Add(new TranslatedEnumValue<T>(item.Value, item.Key));
            }
        }

        /// <summary>
        /// Adds through List, so the insert hook runs and each value also enters the lookup.
        /// </summary>
        protected void AddArray(TranslatedEnumValue<T>[] array)
        {
            foreach (var item in array)
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Gets the translated value of the given enum value.
        /// </summary>
        /// <param name="oriEnum">The enum value.</param>
        /// <returns>The translated value.</returns>
        public TranslatedEnumValue<T> GetEnumValue(T oriEnum)
        {
            TranslatedEnumValue<T> value;
            // TryGetValue leaves value null when the key is missing, and the null check turns that
            // into an exception.
            EnumKey.TryGetValue(oriEnum, out value);
            if (value == null)
            {
                string enumName = "--";
                // The enum type name is taken from the first item; on an empty collection the
                // message shows "--" instead.
                if (Count > 0 && this[0] != null)
                {
                    enumName = this[0].Type.ToString();
                }
                throw new UnexpectedEnumValueException(enumName, oriEnum);
            }

            return value;
        }

        /// <summary>
        /// Gets the translated value with the given name.
        /// </summary>
        /// <param name="name">The translated name.</param>
        /// <returns>The translated value, or null if none matches.</returns>
        public TranslatedEnumValue<T> GetEnumValue(String name)
        {
            // Linear search with case-sensitive ordinal Equals on the translated name; the first
            // match wins.
            foreach (TranslatedEnumValue<T> item in this)
            {
                if (item.Name.Equals(name))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps only the values matching the given enum values.
        /// </summary>
        /// <param name="oriEnumValues">The enum values to keep.</param>
        public void SetFilter(params T[] oriEnumValues)
        {
            // Items are collected first and removed after the loop, because removing while
            // enumerating the collection would invalidate the enumerator.
            List<TranslatedEnumValue<T>> toRemove = new List<TranslatedEnumValue<T>>(Count);
            foreach (TranslatedEnumValue<T> item in this)
            {
                // Despite its name, the flag marks items to keep; only items matching none of the
                // given values are removed. With no values given, every item is removed.
                bool remove = false;
                foreach (T oriEnumValue in oriEnumValues)
                {
                    if (item.EnumObject.Equals(oriEnumValue))
                    {
                        remove = true;
                    }
                }

                if (!remove)
                {
                    toRemove.Add(item);
                }
            }

            foreach (TranslatedEnumValue<T> item in toRemove)
            {
                Remove(item);
            }
        }

        protected override void OnClearComplete()
        {
            // The lookup may still be null if it was never built; it is then rebuilt lazily on
            // next use.
            if (enumKey != null)
            {
                enumKey.Clear();
            }
        }

        protected override void OnInsertComplete(int index, TranslatedEnumValue<T> value)
        {
            if (value != null && enumKey != null)
            {
                // Add throws if another item already has this enum value, so enum values must stay
                // unique.
                enumKey.Add(value.EnumObject, value);
            }
        }

        protected override void OnRemoveComplete(int index, TranslatedEnumValue<T> value)
        {
            if (value != null && enumKey != null)
            {
                enumKey.Remove(value.EnumObject);
            }
        }

        protected override void OnSetComplete(int index, TranslatedEnumValue<T> oldValue, TranslatedEnumValue<T> newValue)
        {
            // The old value is removed before the new one is added, so replacing an item with one
            // of the same enum value does not throw.
            if (oldValue != null && enumKey != null)
            {
                enumKey.Remove(oldValue.EnumObject);
            }
            if (newValue != null && enumKey != null)
            {
                enumKey.Add(newValue.EnumObject, newValue);
            }
        }

        /// <summary>
        /// Exception thrown when an enum value has no translated value.
        /// </summary>
        public class UnexpectedEnumValueException : SurveyException
        {
            public UnexpectedEnumValueException(string enumName, T oriEnum)
                : base(Resources.UnexpectedEnumValueInDatabase, enumName, Convert.ToString(oriEnum)) { }
        }
        #endregion Methods
    }
}
