using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Constraint that, when ConstraintValue is true, fails null, DBNull and values whose text form
    /// is empty.
    /// </summary>
    public class RequiresValueConstraint : PropertyConstraint
    {
        /// <summary>
        /// Initializes a new instance of the RequiresValueConstraint class with the 
        /// specified constraint setting.
        /// </summary>
        /// <param name="value">Indicates whether to enforce a 
        /// required value.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public RequiresValueConstraint(object value, EntityCategory entityCategory, long propDefId)
        {
            // A null category is replaced with EntityCategory.EmptyCategory so the category is
            // never null.
            if (entityCategory == null) 
                entityCategory = EntityCategory.EmptyCategory;

            m_constraintValue = value;
            m_entityCategory = entityCategory;
            m_propDefId = propDefId;
            m_constraintType = PropertyConstraintType.RequiresValue;
        }

        /// <summary>
        /// Initializes a new instance of the RequiresValueConstraint class.
        /// </summary>
        /// <param name="id">The identifier of the constraint.</param>
        /// <param name="value">The value the constraint is evaluated against.</param>
        /// <param name="entityCategory">The entity category that this constraint 
        /// is associated with.</param>
        /// <param name="propDefId">The property defintion identifier of the 
        /// Property the constraint is associated with.</param>
        public RequiresValueConstraint(long id, object value, EntityCategory entityCategory, long propDefId)
                                    : this(value, entityCategory, propDefId)
        {
            m_id = id;
            // Re-asserts the type after the chained constructor.
            m_constraintType = PropertyConstraintType.RequiresValue;
        }

        /// <summary>
        /// Initializes a new instance of the RequiresValueConstraint class.
        /// </summary>
        /// <param name="src">The RequiresValueConstraint from 
        /// which to initialize.</param>
        public RequiresValueConstraint(RequiresValueConstraint src)
            : base(src)
        {
            // The type is set explicitly after copying from the source.
            m_constraintType = PropertyConstraintType.RequiresValue;
        }

        /// <summary>
        /// Gets a message indicating the applicable constraint restriction.
        /// </summary>
        public override string RestrictionMessage
        {
            get { return Resource.RequiresValueConstraint_RestrictionMessage; }
        }

        /// <summary>
        /// Indicates whether to enforce a required value.
        /// </summary>
        public bool ConstraintValue
        {
            get
            {
                // Direct unboxing: the stored value must be a bool, or Resolve throws.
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
            if (ConstraintValue)
            {
                // A whitespace-only string has non-zero length and passes.
                if ((value == null) || (value == DBNull.Value) || string.IsNullOrEmpty(value.ToString()))
                    return ResolveResult.Failed;
                else
                    return ResolveResult.Passed;
            }
            else
            {
                return ResolveResult.Passed;
            }
        }

        /// <summary>
        /// Creates a copy of this Constraint Object.
        /// </summary>
        /// <returns>A new copy of the Constraint.</returns>
        public override object Clone()
        {
            return new RequiresValueConstraint(this);
        }

    }
}
