using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

// The root namespace for the various custom property classes
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    public sealed partial class PropertyDefinition : ICloneable
    {
        /// <summary>
        /// Holds at most one constraint per entity category and constraint type;
        /// EntityCategory.EmptyCategory holds the fallback that applies to every category.
        /// </summary>
        public sealed class DefinitionConstraints
        {
            private Dictionary<EntityCategory, Dictionary<PropertyConstraintType, PropertyConstraint>> m_constraints
                = new Dictionary<EntityCategory, Dictionary<PropertyConstraintType, PropertyConstraint>>();

            public DefinitionConstraints( )
            { }

            public DefinitionConstraints( DefinitionConstraints constraints )
            {
                // Constraints whose Clone does not return a PropertyConstraint are left out of the
                // copy.
                foreach( EntityCategory category in constraints.m_constraints.Keys )
                {
                    foreach( PropertyConstraint pc in constraints.m_constraints[category].Values )
                    {
                        PropertyConstraint newPC = pc.Clone() as PropertyConstraint;
                        if( newPC != null )
                            this.Add( newPC );
                    }
                }
            }

            /// <summary>
            /// Removes all constraints currently configured
            /// </summary>
            public void Clear( )
            {
                m_constraints.Clear();
            }

            /// <summary>
            /// Returns all constraints in this container
            /// </summary>
            /// <returns></returns>
            public IEnumerable<PropertyConstraint> GetAllConstraints( )
            {
                List<PropertyConstraint> constraints = new List<PropertyConstraint>();

                foreach( EntityCategory category in m_constraints.Keys )
                {
                    foreach( PropertyConstraint pc in m_constraints[category].Values )
                    {
                        constraints.Add( pc );
                    }
                }

                return constraints;
            }



            /// <summary>
            /// Attempts to locate a constraint based on an Entity Category and Constraint Type.
            /// </summary>
            /// <param name="entityCategory">Entity category</param>
            /// <param name="constraintType">Type of constraint sought</param>
            /// <param name="useDefaultConstraintIfNecessary">Flag to indicate whether to assume a default (empty entity class) if more specific is unavailable (See EntityCategory.EmptyCategory)</param>
            /// <returns><c>null</c> if no such category/constraint combination exists</returns>
            public PropertyConstraint Find( EntityCategory entityCategory, PropertyConstraintType constraintType, bool useDefaultConstraintIfNecessary )
            {
                PropertyConstraint constraint = null;

                if( entityCategory != null )
                {
                    if( m_constraints.ContainsKey( entityCategory ) &&
                         m_constraints[entityCategory].ContainsKey( constraintType ) )
                    {
                        constraint = m_constraints[entityCategory][constraintType];
                    }
                }

                // The non-short-circuit & is harmless here because both operands are plain
                // booleans.
                if( constraint == null & useDefaultConstraintIfNecessary )
                {
                    // Fallback is used only when no category-specific constraint of that type
                    // exists.
                    if( m_constraints.ContainsKey( EntityCategory.EmptyCategory ) &&
                        m_constraints[EntityCategory.EmptyCategory].ContainsKey( constraintType ) )
                    {
                        constraint = m_constraints[EntityCategory.EmptyCategory][constraintType];
                    }
                }

                return constraint;
            }


            /// <summary>
            /// Attempts to locate a constraint based on an Entity Category and Constraint Type.
            /// </summary>
            /// <param name="entityCategory">Entity category</param>
            /// <param name="constraintType">Type of Constraint</param>
            /// <returns>null if the constraint could not be found</returns>
            public PropertyConstraint Find( EntityCategory entityCategory, PropertyConstraintType constraintType )
            {
                return Find( entityCategory, constraintType, false );
            }

            /// <summary>
            /// Adds a new constraint to the collection. (Will replace an existing instance if there is a match by EntityCategory and ConstraintType)
            /// </summary>
            /// <param name="constraint"></param>
            public void Add( PropertyConstraint constraint )
            {
                // A later constraint with the same category and type replaces the earlier one.
                if( m_constraints.ContainsKey( constraint.EntityCategory ) == false )
                    m_constraints[constraint.EntityCategory] = new Dictionary<PropertyConstraintType, PropertyConstraint>();

                m_constraints[constraint.EntityCategory][constraint.ConstraintType] = constraint;
            }

            /// <summary>
            /// Removes an existing constraint
            /// </summary>
            /// <param name="constraint"></param>
            public void Remove( PropertyConstraint constraint )
            {
                // Throws KeyNotFoundException when the category has no constraints; an empty inner
                // dictionary remains after its last constraint is removed.
                m_constraints[constraint.EntityCategory].Remove( constraint.ConstraintType );
            }

            /// <summary>
            /// Applies the constraints contained within this container to a particular value. 
            /// </summary>
            /// <param name="value">Value to test. Pass null if developer just want to determine if constraints exist.</param>
            /// <param name="entityCategory">EntityCategory for which to apply constraints.</param>
            /// <param name="allowChanges">When a DefaultValue constraint is encountered, indicates if the result can be to change the value of <paramref name="value"/>(<see langword="true">true</see> if so)</param>
            /// <param name="restricitonMessage">if Test returns <see langword="false">false</see>, <paramref name="restrictionMessage">restrictionMessage is used to return the failure message from the constraint</paramref></param>
            /// <param name="changedValue">value returned from constraint restriction. Never set from null.</param>
            /// <returns><see langword="true">true</see> if the value passes all constraint criteria, otherwise <see langword="false">false</see></returns>
            internal bool TestValue( object value, EntityCategory entityCategory, bool allowChanges, out string restricitonMessage, out object changedValue )
            {
                bool ret = true;
                restricitonMessage = string.Empty;
                // changedValue reports only the last constraint that resolved with changes; a change
                // from an earlier constraint is not passed on to the next.
                changedValue = null;

                Dictionary<PropertyConstraintType, PropertyConstraint> categoryConstraints = null;
                // A null entityCategory throws here, unlike Find, which tolerates it.
                if( m_constraints.ContainsKey( entityCategory ) )
                    categoryConstraints = m_constraints[entityCategory];

                Dictionary<PropertyConstraintType, PropertyConstraint> emptyConstraints = null;
                if( m_constraints.ContainsKey( EntityCategory.EmptyCategory ) )
                    emptyConstraints = m_constraints[EntityCategory.EmptyCategory];

                List<PropertyConstraintType> testedConstraints = new List<PropertyConstraintType>();

                // Test for category-specific constraints first
                if( categoryConstraints != null )
                {
                    foreach( var c in categoryConstraints )
                    {
                        // Each constraint sees the original value, not any value changed by a
                        // previous constraint.
                        object resolvedValue;
                        PropertyConstraint.ResolveResult cr = c.Value.Resolve( value, out resolvedValue );
                        if( cr == PropertyConstraint.ResolveResult.PassWithChanges )
                            changedValue = resolvedValue;

                        // A pass that needs a change counts as a failure when changes are not
                        // allowed.
                        if( cr == PropertyConstraint.ResolveResult.Failed ||
                            cr == PropertyConstraint.ResolveResult.PassWithChanges && allowChanges == false )
                        {
                            restricitonMessage = c.Value.RestrictionMessage;
                            ret = false;
                            break;
                        }

                        // A type tested for the category is skipped in the fallback set, so a
                        // specific constraint overrides the general one of the same type.
                        testedConstraints.Add( c.Key );
                    }
                }

                // Empty Entity Class-specific constraints second
                if( ret && emptyConstraints != null )
                {
                    foreach( var ec in emptyConstraints )
                    {
                        // When entityCategory is EmptyCategory itself, every constraint was
                        // already tested, so nothing runs twice.
                        if( !testedConstraints.Contains( ec.Key ) )
                        {
                            object resolvedValue;
                            PropertyConstraint.ResolveResult cr = ec.Value.Resolve( value, out resolvedValue );
                            if( cr == PropertyConstraint.ResolveResult.PassWithChanges )
                                changedValue = resolvedValue;

                            if( cr == PropertyConstraint.ResolveResult.Failed ||
                               cr == PropertyConstraint.ResolveResult.PassWithChanges && allowChanges == false )
                            {
                                restricitonMessage = ec.Value.RestrictionMessage;
                                ret = false;
                                break;
                            }
                        }
                    }
                }

                return ret;
            }
        }
    }
}
