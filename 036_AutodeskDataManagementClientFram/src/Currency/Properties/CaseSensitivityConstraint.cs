namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    #region Namespaces
    using System;
    using System.Text;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    #endregion Namespaces

    /// <summary>
    /// Constraint that never fails; it returns a recased copy of a value whose case differs from
    /// the configured case.
    /// </summary>
    public class CaseSensitivityConstraint : PropertyConstraint
    {
        /// <summary>
        /// Initializes a new instance of the CaseSensitivityConstraint class.
        /// </summary>
        /// <param name="value">The CaseSensitivity of the property value.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public CaseSensitivityConstraint(object value, EntityCategory entityCategory, long propDefId)
        {
            // A null category is replaced with EntityCategory.EmptyCategory so the category is
            // never null.
            if (entityCategory == null) 
                entityCategory = EntityCategory.EmptyCategory;

            m_constraintValue = value;
            m_entityCategory = entityCategory;
            m_propDefId = propDefId;
            m_constraintType = PropertyConstraintType.Case;
        }


        /// <summary>
        /// Initializes a new instance of the CaseSensitivityConstraint class.
        /// </summary>
        /// <param name="id">The identifier of the constraint.</param>
        /// <param name="value">The value the constraint is evaluated against.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public CaseSensitivityConstraint(long id, object value, EntityCategory entityCategory, long propDefId)
                                    : this(value, entityCategory, propDefId)
        {
            m_id = id;
            // Re-asserts the type after the chained constructor.
            m_constraintType = PropertyConstraintType.Case;
        }

        /// <summary>
        /// Initializes a new instance of the CaseSensitivityConstraint class.
        /// </summary>
        /// <param name="src">The CaseSensitivityConstraint from which to initialize.</param>
        public CaseSensitivityConstraint(CaseSensitivityConstraint src)
            : base(src)
        {
            // The type is set explicitly after copying from the source.
            m_constraintType = PropertyConstraintType.Case;
        }

        /// <summary>
        /// CaseSensitivity types
        /// </summary>
        public enum CaseSensitivity
        {
            /// <summary>
            /// Strings should be committed in upper case.
            /// </summary>
            Upper = 3,
            /// <summary>
            /// Strings should be committed in lower case.
            /// </summary>
            Lower,
            /// <summary>
            /// Strings should be committed in sentence case.
            /// </summary>
            Sentence,
            /// <summary>
            /// Strings should be committed in name case.
            /// </summary>
            Name,
            /// <summary>
            /// The value is not constrained for case sensititvity.
            /// </summary>
            None
        };

        /// <summary>
        /// Gets a message indicating the applicable constraint restriction.
        /// </summary>
        public override string RestrictionMessage
        {
            get 
            {
                string constraint = string.Empty;
                // For None or any unlisted value the placeholder text stays empty.
                switch (ConstraintValue)
                {
                    case CaseSensitivity.Upper:
                        constraint = Resource.CaseSensitivityConstraintValue_Upper;
                        break;
                    case CaseSensitivity.Lower:
                        constraint = Resource.CaseSensitivityConstraintValue_Lower;
                        break;
                    case CaseSensitivity.Name:
                        constraint = Resource.CaseSensitivityConstraintValue_Name;
                        break;
                    case CaseSensitivity.Sentence:
                        constraint = Resource.CaseSensitivityConstraintValue_Sentence;
                        break;
                }
                return string.Format(Resource.CaseSensitivityConstraint_RestrictionMessage, constraint); 
            }
        }

        /// <summary>
        /// Gets the value the constraint is evaluated against.
        /// </summary>
        public CaseSensitivity ConstraintValue
        {
            get
            {
                // Direct unboxing: the stored object must be this enum, not an int or string, or
                // the cast throws.
                return (CaseSensitivity)m_constraintValue;
            }
            set
            {
                m_constraintValue = value;
            }
        }

        /// <summary>
        /// Attempts to resolve a value.
        /// </summary>
        /// <param name="value">The value that will be evaluated for 
        /// conformance with the constraint.</param>
        /// <param name="changedValue">The modified resolved value.</param>
        /// <returns>ResolveResult</returns>
        internal override ResolveResult Resolve(object value, out object changedValue)
        {
            changedValue = null;
            // Null, DBNull and empty text pass unchanged with no changed value.
            if ((value == null) || (value == DBNull.Value))
                return ResolveResult.Passed;

            string currentValue = value.ToString();
            if (String.IsNullOrEmpty(currentValue))
            {
                changedValue = null;
                return ResolveResult.Passed;
            }

            string newValue;
            // Unboxed directly, so the stored value must be a CaseSensitivity.
            switch ((CaseSensitivity)m_constraintValue)
            {
                case CaseSensitivity.Lower:
                    // ToLower and ToUpper use the current culture, so results can differ between
                    // machines.
                    newValue = currentValue.ToLower();
                    break;
                case CaseSensitivity.Upper:
                    newValue = currentValue.ToUpper();
                    break;
                case CaseSensitivity.Name:
                    newValue = ToNameCase(currentValue);
                    break;
                case CaseSensitivity.Sentence:
                    newValue = ToSentenceCase(currentValue);
                    break;
                default:
                    newValue = currentValue;
                    break;
            }

            // changedValue stays null and the result is Passed when the text already matches, so
            // callers see PassWithChanges only on a real change.
            if (newValue == currentValue)
            {
                changedValue = null;
                return ResolveResult.Passed;
            }
            changedValue = newValue;
            return ResolveResult.PassWithChanges;
        }

        /// <summary>
        /// Converts a string to Name Case.
        /// </summary>
        /// <param name="str">string to convert.</param>
        /// <returns>The converted string.</returns>
        private static string ToNameCase(string str)
        {
            StringBuilder nameCase = new StringBuilder();

            // Splits on single spaces only; tabs and other whitespace stay inside a chunk.
            string[] chunks = str.Trim().Split(new char[] { ' ' });
            foreach (string current in chunks)
            {
                if (current != string.Empty)
                {
                    nameCase.Append(ToSentenceCase(current));
                }
                // A space is appended even for empty chunks, so runs of spaces inside the text are
                // preserved; only the outer Trim removes edge spaces.
                nameCase.Append(" ");
            }

            return nameCase.ToString().Trim();
        }
        /// <summary>
        /// Converts a string to sentence case.
        /// </summary>
        /// <param name="str">string to convert.</param>
        /// <returns>The converted string.</returns>
        private static string ToSentenceCase(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            // If the string is all whitespace charIndex stays 0, and only the first character is
            // uppercased.
            int charIndex = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (!Char.IsWhiteSpace(str[i]))
                {
                    charIndex = i;
                    break;
                }
            }

            // The prefix up to the first letter is uppercased as one piece, so leading whitespace
            // is kept unchanged.
            return str.Substring(0, charIndex + 1).ToUpper()
               + (str.Length > charIndex + 1 ? str.Substring(charIndex + 1).ToLower() : string.Empty);
        }

        /// <summary>
        /// Creates a copy of this Constraint Object.
        /// </summary>
        /// <returns>A new copy of the Constraint.</returns>
        public override object Clone()
        {
            return new CaseSensitivityConstraint(this);
        }
    }
}
