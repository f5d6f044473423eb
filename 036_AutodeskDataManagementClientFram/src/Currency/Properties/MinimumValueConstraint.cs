namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    #region Namespaces
    using System;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    #endregion Namespaces

    /// <summary>
    /// Constraint that fails a value numerically smaller than the stored minimum; null and DBNull
    /// pass.
    /// </summary>
    public class MinimumValueConstraint : PropertyConstraint
    {
        /// <summary>
        /// Initializes a new instance of the MinimumValueConstraint class.
        /// </summary>
        /// <param name="value">The minimum value.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MinimumValueConstraint(object value, EntityCategory entityCategory, long propDefId)
        {
            // A null category is replaced with EntityCategory.EmptyCategory so the category is
            // never null.
            if (entityCategory == null) 
                entityCategory = EntityCategory.EmptyCategory;

            // The minimum is kept as an object and converted to double on each read.
            m_constraintValue = value;
            m_entityCategory = entityCategory;
            m_propDefId = propDefId;
            m_constraintType = PropertyConstraintType.MinimumValue;
        }

        /// <summary>
        /// Initializes a new instance of the MinimumValueConstraint class.
        /// </summary>
        /// <param name="id">The identifier of the constraint.</param>
        /// <param name="value">The value the constraint is evaluated against.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MinimumValueConstraint(long id, object value, EntityCategory entityCategory, long propDefId)
                                    : this(value, entityCategory, propDefId)
        {
            m_id = id;
            // Re-asserts the type after the chained constructor.
            m_constraintType = PropertyConstraintType.MinimumValue;
        }


        /// <summary>
        /// Initializes a new instance of the MinimumValueConstraint class.
        /// </summary>
        /// <param name="src">The MinimumValueConstraint from which to initialize.</param>
        public MinimumValueConstraint(MinimumValueConstraint src)
            : base(src)
        {
            // The type is set explicitly after copying from the source.
            m_constraintType = PropertyConstraintType.MinimumValue;
        }

        /// <summary>
        /// Gets a message indicating the applicable constraint restriction.
        /// </summary>
        public override string RestrictionMessage
        {
            get { return string.Format(Resource.MinimumValueConstraint_RestrictionMessage, m_constraintValue); }
        }

        /// <summary>
        /// Gets/Sets the value the constraint is evaluated against.
        /// </summary>
        public double ConstraintValue
        {
            get
            {
                // Throws if the stored value cannot be converted to double.
                return Convert.ToDouble(m_constraintValue);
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
            // An absent value passes; only present values are range-checked.
            if ((value == null) || (value == DBNull.Value))
                return ResolveResult.Passed;

            // Compare numerically.
            if (!(Convert.ToDouble(value) >= Convert.ToDouble(m_constraintValue)))
                return ResolveResult.Failed;

            return ResolveResult.Passed;
        }

        /// <summary>
        /// Creates a copy of this Constraint Object.
        /// </summary>
        /// <returns>A new copy of the Constraint.</returns>
        public override object Clone()
        {
            return new MinimumValueConstraint(this);
        }
    }
}
