namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    #region Namespaces
    using System;
    using System.Collections.Generic;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    #endregion Namespaces

    /// <summary>
    /// Constraint that fails a non-empty value not found in its list of enumerated values.
    /// </summary>
    public class EnforceListOfValuesConstraint : PropertyConstraint
    {

        /// <summary>
        /// Starts as an empty list, so a constraint built without a list fails every non-empty
        /// value.
        /// </summary>
        private IList<PropertyDefinition.EnumeratedValue> m_listValues = new List<PropertyDefinition.EnumeratedValue>();

        /// <summary>
        /// Initializes a new instance of the EnforceListOfValuesConstraint class with the 
        /// specified constraint setting.
        /// </summary>
        /// <param name="value">Indicates whether to enforce an enumerated list of values.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public EnforceListOfValuesConstraint(object value, EntityCategory entityCategory, long propDefId)
        {
            // A null category is replaced with EntityCategory.EmptyCategory so the category is
            // never null.
            if (entityCategory == null) 
                entityCategory = EntityCategory.EmptyCategory;

            m_constraintValue = value;
            m_entityCategory = entityCategory;
            m_propDefId = propDefId;
            m_constraintType = PropertyConstraintType.EnforceListOfValues;
        }

        /// <summary>
        /// Initializes a new instance of the EnforceListOfValuesConstraint class.
        /// </summary>
        /// <param name="id">The identifier of the constraint.</param>
        /// <param name="value">The value the constraint is evaluated against.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        /// <param name="listValues">EnumeratedValues the value is to be validated against.</param>
        public EnforceListOfValuesConstraint(long id, object value, EntityCategory entityCategory, long propDefId, IList<PropertyDefinition.EnumeratedValue> listValues)
                                : this(value, entityCategory, propDefId)
        {
            m_id = id;
            m_constraintType = PropertyConstraintType.EnforceListOfValues;

            // The caller's list is kept by reference and may be null; a null list makes Resolve
            // accept any value.
            m_listValues = listValues;
        }

        /// <summary>
        /// Initializes a new instance of the EnforceListOfValuesConstraint class.
        /// </summary>
        /// <param name="src">The EnforceListOfValuesConstraint from 
        /// which to initialize.</param>
        public EnforceListOfValuesConstraint(EnforceListOfValuesConstraint src)
            : base(src)
        {
            m_constraintType = PropertyConstraintType.EnforceListOfValues;

            // The copy gets its own list so later changes to the source list do not affect it; a
            // null source list becomes an empty one, which fails every non-empty value.
            if (src.m_listValues != null)
                m_listValues = new List<PropertyDefinition.EnumeratedValue>(src.m_listValues);
            else
                m_listValues = new List<PropertyDefinition.EnumeratedValue>();
        }


        /// <summary>
        /// Gets a message indicating the applicable constraint restriction.
        /// </summary>
        public override string RestrictionMessage
        {
            get { return Resource.ListOfValuesConstraint_RestrictionMessage; }
        }

        /// <summary>
        /// Indicates whether to enforce an enumerated list of values.
        /// </summary>
        public bool ConstraintValue
        {
            get
            {
                // Direct unboxing: the stored value must be a bool.
                return (bool)m_constraintValue;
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
            // Null, DBNull and the empty string pass, so leaving the value blank is always allowed
            // here.
            if ((value == null) || (value == DBNull.Value) || value.Equals(string.Empty))
                return ResolveResult.Passed;

            bool isValid = false;

            // Resolve does not read ConstraintValue, so the list is checked whether it is true or
            // false.
            if (m_listValues == null)
            {
                isValid = true;
            }
            else
            {
                foreach (PropertyDefinition.EnumeratedValue enumVal in m_listValues)
                {
                    // Ensure we are doing a string comparison if they are both 
                    // strings. We do this to ignore the case.
                    if (enumVal.Value is string && value is string)
                    {
                        // String pairs match ignoring case, so "abc" matches "ABC", but the
                        // original case of the value is kept.
                        if (enumVal.Value.ToString().Equals(value as string, StringComparison.OrdinalIgnoreCase))
                        {
                            isValid = true;
                            break;
                        }
                    }
                    else
                    {
                        // Other pairs use Equals of the list entry, so boxed types must match: an
                        // int 1 does not equal a long 1 or the string "1".
                        if (enumVal.Value.Equals(value))
                        {
                            isValid = true;
                            break;
                        }
                    }
                }
            }

            if (!isValid)
                return ResolveResult.Failed;

            return ResolveResult.Passed;
        }

        /// <summary>
        /// Creates a copy of this Constraint Object.
        /// </summary>
        /// <returns>A new copy of the Constraint.</returns>
        public override object Clone()
        {
            return new EnforceListOfValuesConstraint(this);
        }
    }
}
