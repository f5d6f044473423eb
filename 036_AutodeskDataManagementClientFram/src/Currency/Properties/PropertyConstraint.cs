/*
 * Base for a constraint on a property definition, holding an id, the property definition id, a
 * constraint value, an entity category and a constraint type. Derived classes supply the
 * restriction message, cloning and Resolve, which checks a value and can hand back a changed one.
 * Identity is the id, narrowed by entity category when the id is -1.
 */
using System;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;


namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// Base class for property constraints
    /// </summary>
    [EntityCategoryOverridable(true)]
    public abstract class PropertyConstraint : ICloneable
    {
        public enum ResolveResult
        {
            Passed,      // Constraint Value was valid
            Failed,      // Constraint Value was invalid
            PassWithChanges // Constraint doesn't fail but has a chnaged value of the value
        }

        /// <summary>
        /// Both ids start at -1 until set, and Equals treats an id of -1 specially.
        /// </summary>
        protected long m_id = -1;
        protected long m_propDefId = -1;
        protected object m_constraintValue;
        protected EntityCategory m_entityCategory;
        protected PropertyConstraintType m_constraintType;

        internal PropertyConstraint()
        { }

        /// <summary>
        /// The constraint value is copied by reference, so a mutable constraint value is shared
        /// between the copy and the source.
        /// </summary>
        internal PropertyConstraint(PropertyConstraint propConstraint)
        {
            this.m_id = propConstraint.m_id;
            this.m_propDefId = propConstraint.m_propDefId;
            this.m_constraintValue = propConstraint.m_constraintValue;
            this.m_entityCategory = propConstraint.m_entityCategory;
        }

        public long ID
        {
            get { return m_id; }
            internal set { m_id = value; }
        }

        public long PropDefID
        {
            get { return m_propDefId; }
            internal set { m_propDefId = value; }
        }

        public object ConstraintValue
        {
            get { return m_constraintValue; }
            set { m_constraintValue = value; }
        }

        public EntityCategory EntityCategory
        {
            get { return m_entityCategory; }
        }

        public PropertyConstraintType ConstraintType
        {
            get
            {
                return m_constraintType;
            }
        }

        public abstract string RestrictionMessage { get; }

        public override bool Equals(object obj)
        {
            // The exact runtime types must match, so two different constraint subclasses with the
            // same id are never equal.
            if (obj == null || obj.GetType() != this.GetType())
            {
                return false;
            }

            PropertyConstraint prop = obj as PropertyConstraint;
            if (prop != null)
            {
                if (this.ID.Equals(prop.ID))
                {
                    // For example, two constraints that both have id -1 are equal only if their
                    // entity categories are equal, while two with id 7 are equal whatever their
                    // categories.
                    if (this.ID == -1 && !this.EntityCategory.Equals(prop.EntityCategory))
                    {
                        //In this case we have a constraint that is persisted in the CS
                        // and having ID -1( we rely on category to validate this one
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        public bool Equals(object obj, bool includeValue)
        {
            if (includeValue)
            {
                PropertyConstraint prop = obj as PropertyConstraint;
                if (prop != null)
                {
                    // With includeValue set, the constraint values must also be equal, so the same
                    // id with values 5 and 10 gives false.
                    return Equals(obj) && this.m_constraintValue.Equals(prop.m_constraintValue);
                }
            }
            return this.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Hashing by id alone keeps equal constraints on equal hash codes, since Equals always
            // requires matching ids.
            return this.m_id.GetHashCode();
        }

        internal abstract ResolveResult Resolve(object value, out object changedValue);

        public abstract object Clone();
    }
}
