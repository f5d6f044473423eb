using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Constraint that fails a value whose text form is longer than the stored maximum length; a
    /// null or DBNull value always passes.
    /// </summary>
    public class MaximumLengthConstraint : PropertyConstraint
    {
        /// <summary>
        /// Initializes a new instance of the MaximumLengthConstraint class.
        /// </summary>
        /// <param name="value">The maximum length of the string.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MaximumLengthConstraint(object value, EntityCategory entityCategory, long propDefId)
        {
            // A null category is replaced with EntityCategory.EmptyCategory so the constraint
            // never holds a null category.
            if (entityCategory == null) 
                entityCategory = EntityCategory.EmptyCategory;

            // The limit is stored as given and converted to int only when read, so a value that
            // cannot convert fails at resolve time, not here.
            m_constraintValue = value;
            m_entityCategory = entityCategory;
            m_propDefId = propDefId;
            m_constraintType = PropertyConstraintType.MaximumLength;
        }


        /// <summary>
        /// Initializes a new instance of the MaximumLengthConstraint class.
        /// </summary>
        /// <param name="id">The identifier of the constraint.</param>
        /// <param name="value">The value the constraint is evaluated against.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public MaximumLengthConstraint(long id, object value, EntityCategory entityCategory, long propDefId)
                            : this(value, entityCategory, propDefId)
        {
            m_id = id;
            // Set again after the chained constructor so the type is fixed even though that
            // constructor already set it.
            m_constraintType = PropertyConstraintType.MaximumLength;
        }


        /// <summary>
        /// Initializes a new instance of the MaximumLengthConstraint class.
        /// </summary>
        /// <param name="maxLenConstraint">A MaximumLengthConstraint constraint from 
        /// which to initialize.</param>
        public MaximumLengthConstraint(MaximumLengthConstraint maxLenConstraint)
            : base(maxLenConstraint)
        {
            // The base copy constructor does not show the type being copied, so it is set
            // explicitly here.
            m_constraintType = PropertyConstraintType.MaximumLength;
        }


        /// <summary>
        /// Gets a message indicating the applicable constraint restriction.
        /// </summary>
        public override string RestrictionMessage
        {
            get { return string.Format(Resource.MaximumLengthConstraint_RestrictionMessage, m_constraintValue); }
        }

        /// <summary>
        /// Gets/Sets the value the constraint is evaluated against.
        /// </summary>
        public int ConstraintValue
        {
            get
            {
                // Convert.ToInt32 rounds a fractional limit to the nearest even integer, so 4.5
                // becomes 4 and 5.5 becomes 6.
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
            // An absent value is not this constraint's concern; a required value is enforced by
            // RequiresValueConstraint.
            if ((value == null) || (value == DBNull.Value))
                return ResolveResult.Passed;

            // Length is taken from ToString, so non-string values are measured by their text form;
            // a length equal to the limit passes, for example "abcde" with limit 5.
            if (value.ToString().Length > Convert.ToInt32(m_constraintValue))
                return ResolveResult.Failed;

            return ResolveResult.Passed;
        }

        /// <summary>
        /// Creates a copy of this Constraint Object.
        /// </summary>
        /// <returns>A new copy of the Constraint.</returns>
        public override object Clone()
        {
            return new MaximumLengthConstraint(this);
        }
    }
}
