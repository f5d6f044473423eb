using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// A class to represent all the possible failures that can exist for a given property definition
    /// in a set of files or folders.
    /// The ConstraintFailures list should never be null if there was a failure the String should
    /// represent the value that failed. If it is an empty list or null then no check on
    /// PropertyConstraints was made.
    /// The EquivalenceFailures should be read by iterating over the
    /// PropertyDefinitionDictionary::MappingDirection.Key( PropertyEntityConverterId::Entity
    /// it will then provide the Moniker( even for the equivalent vault property.
    /// The other information in the list represents the data type of the map and the
    /// value that mapped to be a failure on the map. In the case of the Vault property( the value
    /// of property that is in the Values dictionary.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public sealed class PropertyComplianceFailures
    {
        /// <summary>
        /// Both lists start empty, so they are never null for instances created here.
        /// </summary>
        internal PropertyComplianceFailures(IEntity entity, PropertyDefinition propDef)
        {
            Entity = entity;
            PropertyDefinition = propDef;
            ConstraintFailures = new List<PropertyConstraint>();
            EquivalenceFailures = new List<EquivalenceFailure>();
        }

        public PropertyDefinition PropertyDefinition
        {
            get;
            private set;
        }

        public IEntity Entity
        {
            get;
            private set;
        }

        public List<PropertyConstraint> ConstraintFailures
        {
            get;
            private set;
        }

        public List<EquivalenceFailure> EquivalenceFailures
        {
            get;
            private set;
        }

        /// <summary>
        /// One mapping whose value did not match the property value, with the mapped value that
        /// failed.
        /// </summary>
        public sealed class EquivalenceFailure
        {
            internal EquivalenceFailure(string moniker, MappingDirection mappingDir, string displayName,
                PropertyDefinition.PropertyDataType dataType, object mappedValue)
            {
                Moniker = moniker;
                MappingDirection = mappingDir;
                DisplayName = displayName;
                DataType = dataType;
                MappedValue = mappedValue;
            }

            public MappingDirection MappingDirection
            {
                get;
                internal set;
            }
            public string Moniker
            {
                get;
                private set;
            }

            //this is intentinoally public. The PD's display name used by Clients to show complaince UI
            public string DisplayName
            {
                get;
                private set;
            }

            public PropertyDefinition.PropertyDataType DataType
            {
                get;
                private set;
            }

            public object MappedValue
            {
                get;
                private set;
            }

        }

    }
}
