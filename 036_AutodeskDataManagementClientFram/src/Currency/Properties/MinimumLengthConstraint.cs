using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Constraint that fails a value whose text form is shorter than the stored minimum length;
    /// null and DBNull pass.
    /// </summary>
    public class MinimumLengthConstraint : PropertyConstraint
    {
        /// <summary>
        /// Initializes a new instance of the MinimumLengthConstraint class.
        /// </summary>
        /// <param name="value">The minimum length of the string.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MinimumLengthConstraint(object value, EntityCategory entityCategory, long propDefId)
        {
            // A null category is replaced with EntityCategory.EmptyCategory so the category is
            // never null.
            if (entityCategory == null) 
                entityCategory = EntityCategory.EmptyCategory;

            // The limit is stored unconverted; an unconvertible value surfaces only when
            // ConstraintValue or Resolve reads it.
            m_constraintValue = value;
            m_entityCategory = entityCategory;
            m_propDefId = propDefId;
            m_constraintType = PropertyConstraintType.MinimumLength;
        }

        /// <summary>
        /// Initializes a new instance of the MinimumLengthConstraint class.
        /// </summary>
        /// <param name="id">The identifier of the constraint.</param>
        /// <param name="value">The value the constraint is evaluated against.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MinimumLengthConstraint(long id, object value, EntityCategory entityCategory, long propDefId)
                                    : this(value, entityCategory, propDefId)
        {
            m_id = id;
            // Re-asserts the type after the chained constructor.
            m_constraintType = PropertyConstraintType.MinimumLength;
        }


        /// <summary>
        /// Initializes a new instance of the MinimumLengthConstraint class.
        /// </summary>
        /// <param name="minLenConstraint">A MinimumLengthConstraint constraint from 
        /// which to initialize.</param>
        public MinimumLengthConstraint(MinimumLengthConstraint minLenConstraint)
            : base(minLenConstraint)
        {
            // The type is set explicitly after copying from the source.
            m_constraintType = PropertyConstraintType.MinimumLength;
        }


        /// <summary>
        /// Gets a message indicating the applicable constraint restriction.
        /// </summary>
        public override string RestrictionMessage
        {
            get { return string.Format(Resource.MinimumLengthConstraint_RestrictionMessage, m_constraintValue); }
        }

        /// <summary>
        /// Gets/Sets the value the constraint is evaluated against.
        /// </summary>
        public int ConstraintValue
        {
            get
            {
                // A fractional limit is rounded to the nearest even integer, so 2.5 becomes 2.
                return Convert.ToInt32(m_constraintValue);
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
            // Null or DBNull passes, so an unset value never fails a minimum length; an empty
            // string is not skipped and fails any minimum above zero.
            if ((value == null) || (value == DBNull.Value))
                return ResolveResult.Passed;

            // A length equal to the minimum passes, for example "abc" with minimum 3.
            if (value.ToString().Length < Convert.ToInt32(m_constraintValue))
                return ResolveResult.Failed;

            return ResolveResult.Passed;
        }

        /// <summary>
        /// Creates a copy of this Constraint Object.
        /// </summary>
        /// <returns>A new copy of the Constraint.</returns>
        public override object Clone()
        {
            return new MinimumLengthConstraint(this);
        }
    }
}
