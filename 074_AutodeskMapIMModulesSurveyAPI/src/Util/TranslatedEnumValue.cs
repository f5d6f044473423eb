using System;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// An enum value with its translated name.
    /// </summary>
    /// <typeparam name="T">The enum type.</typeparam>
    public class TranslatedEnumValue<T> : IComparable<TranslatedEnumValue<T>>
    {
        #region Fields

        /// <summary>
        /// The translated name.
        /// </summary>
        private string _translatedName;
        /// <summary>
        /// The enum value.
        /// </summary>
        private T _enumValue;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the TranslatedEnumValue class.
        /// </summary>
        /// <param name="translatedName">The translated name.</param>
        /// <param name="enumValue">The enum value.</param>
        public TranslatedEnumValue(string translatedName, T enumValue)
        {
            _translatedName = translatedName;
            _enumValue = enumValue;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the translated name.
        /// </summary>
        public string Name
        {
            get
            {
                return _translatedName;
            }
        }

        /// <summary>
        /// Gets the enum value.
        /// </summary>
        public T EnumObject
        {
            get
            {
                return _enumValue;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        protected internal Type Type
        {
            get
            {
                // Uses the runtime type of the value; if T is a reference type and the value is
                // null, this throws.
                return _enumValue.GetType();
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Compares the translated names ordinally.
        /// </summary>
        /// <param name="obj">The value to compare with.</param>
        /// <returns>The result of the comparison.</returns>
        public int CompareTo(TranslatedEnumValue<T> obj)
        {
            // Ordinal comparison orders by character codes, not by the user's culture; a null obj
            // throws.
            return string.Compare(this.Name, obj.Name, StringComparison.Ordinal);
        }

        #endregion Methods
    }
}
