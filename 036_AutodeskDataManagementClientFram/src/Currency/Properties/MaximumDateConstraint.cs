namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    #region Namespaces
    using System;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    #endregion Namespaces

    /// <summary>
    /// Constraint that fails a date later than the stored maximum date, ignoring time of day; null
    /// and DBNull pass.
    /// </summary>
    public class MaximumDateConstraint : PropertyConstraint
    {
        /// <summary>
        /// Initializes a new instance of the MaximumDateConstraint class with the specified
        /// maximum date setting.
        /// </summary>
        /// <param name="value">The maximum date.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MaximumDateConstraint(object value, EntityCategory entityCategory, long propDefId)
        {
            // A null category is replaced with EntityCategory.EmptyCategory so the category is
            // never null.
            if (entityCategory == null) 
                entityCategory = EntityCategory.EmptyCategory;

            // The date is stored unconverted and read through Convert.ToDateTime, which may parse
            // strings by the current culture.
            m_constraintValue = value;
            m_entityCategory = entityCategory;
            m_propDefId = propDefId;
            m_constraintType = PropertyConstraintType.MaximumDate;
        }

        /// <summary>
        /// Initializes a new instance of the MaximumDateConstraint class with the 
        /// specified maximum date setting.
        /// </summary>
        /// <param name="id">The identifier of the constraint.</param>
        /// <param name="value">The value the constraint is evaluated against.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MaximumDateConstraint(long id, object value, EntityCategory entityCategory, long propDefId)
                            : this(value, entityCategory, propDefId)
        {
            m_id = id;
            // Re-asserts the type after the chained constructor.
            m_constraintType = PropertyConstraintType.MaximumDate;
        }


        /// <summary>
        /// Initializes a new instance of the MaximumDateConstraint class.
        /// </summary>
        /// <param name="src">The source.</param>
        public MaximumDateConstraint(MaximumDateConstraint src)
            : base(src)
        {
            // The type is set explicitly after copying from the source.
            m_constraintType = PropertyConstraintType.MaximumDate;
        }


        /// <summary>
        /// Gets a message indicating the applicable constraint restrictions.
        /// </summary>
        public override string RestrictionMessage
        {
            // The message shows only the short date, matching the date-only comparison in Resolve.
            get { return string.Format(Resource.MaximumDateConstraint_RestrictionMessage, Convert.ToDateTime(m_constraintValue).ToShortDateString()); }
        }

        /// <summary>
        /// Gets/Sets the maximum date the constraint is evaluated against.
        /// </summary>
        public DateTime ConstraintValue
        {
            get
            {
                return Convert.ToDateTime(m_constraintValue);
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
            // An absent value passes; only present dates are checked.
            if ((value == null) || (value == DBNull.Value))
                return ResolveResult.Passed;

            // Compare the date parts only.
            if (Convert.ToDateTime(value).Date > Convert.ToDateTime(m_constraintValue).Date)
                return ResolveResult.Failed;

            return ResolveResult.Passed;
        }

        /// <summary>
        /// Creates a copy of this Constraint Object.
        /// </summary>
        /// <returns>A new copy of the Constraint.</returns>
        public override object Clone()
        {
            return new MaximumDateConstraint(this);
        }
    }
}
