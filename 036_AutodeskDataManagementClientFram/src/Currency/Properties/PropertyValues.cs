using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// The value of one property of one entity.
    /// </summary>
    public sealed class PropertyValue
    {
        public PropertyValue(IEntity entity, PropertyDefinition propertyDefinition, object value)
        {
            Entity = entity;
            PropertyDefinition = propertyDefinition;
            Value = value;
        }

        public IEntity Entity { get; private set; }

        public PropertyDefinition PropertyDefinition { get; private set; }

        public object Value { get; private set; }
    }

    /// <summary>
    /// Property values by entity and property definition. Setting a value for a pair that has one
    /// replaces it.
    /// </summary>
    public class PropertyValues
    {
        private readonly Dictionary<IEntity, Dictionary<PropertyDefinition, PropertyValue>> m_entityToValues =
            new Dictionary<IEntity, Dictionary<PropertyDefinition, PropertyValue>>();

        public PropertyValues()
        {
        }

        /// <summary>
        /// The entities that have at least one value.
        /// </summary>
        public IEnumerable<IEntity> Entities
        {
            get { return m_entityToValues.Keys; }
        }

        /// <summary>
        /// The number of values held.
        /// </summary>
        public int Count
        {
            get { return m_entityToValues.Values.Sum(values => values.Count); }
        }

        public void SetValue(IEntity entity, PropertyDefinition propDef, object value)
        {
            if (entity == null)
            { throw new ArgumentNullException("entity"); }
            if (propDef == null)
            { throw new ArgumentNullException("propDef"); }

            Dictionary<PropertyDefinition, PropertyValue> values;
            if (!m_entityToValues.TryGetValue(entity, out values))
            {
                values = new Dictionary<PropertyDefinition, PropertyValue>();
                m_entityToValues.Add(entity, values);
            }
            values[propDef] = new PropertyValue(entity, propDef, value);
        }

        /// <summary>
        /// Drops the value of the property of the entity; false when none was held.
        /// </summary>
        public bool RemoveValue(IEntity entity, PropertyDefinition propDef)
        {
            Dictionary<PropertyDefinition, PropertyValue> values;
            if (!m_entityToValues.TryGetValue(entity, out values) || !values.Remove(propDef))
            { return false; }
            if (values.Count == 0)
            { m_entityToValues.Remove(entity); }
            return true;
        }

        /// <summary>
        /// The value of the property of the entity, or null when none is held.
        /// </summary>
        public object GetValue(IEntity entity, PropertyDefinition propDef)
        {
            Dictionary<PropertyDefinition, PropertyValue> values;
            PropertyValue value;
            if (entity != null && propDef != null
                && m_entityToValues.TryGetValue(entity, out values)
                && values.TryGetValue(propDef, out value))
            {
                return value.Value;
            }
            return null;
        }

        /// <summary>
        /// All values held.
        /// </summary>
        public IEnumerable<PropertyValue> GetValues()
        {
            return m_entityToValues.Values.SelectMany(values => values.Values).ToList();
        }

        /// <summary>
        /// The values of one entity by property definition; empty when it has none.
        /// </summary>
        public Dictionary<PropertyDefinition, PropertyValue> GetValues(IEntity entity)
        {
            Dictionary<PropertyDefinition, PropertyValue> values;
            if (entity != null && m_entityToValues.TryGetValue(entity, out values))
            {
                return new Dictionary<PropertyDefinition, PropertyValue>(values);
            }
            return new Dictionary<PropertyDefinition, PropertyValue>();
        }

        /// <summary>
        /// The values of one property by entity; empty when no entity has it.
        /// </summary>
        public Dictionary<IEntity, PropertyValue> GetValues(PropertyDefinition propDef)
        {
            var result = new Dictionary<IEntity, PropertyValue>();
            foreach (KeyValuePair<IEntity, Dictionary<PropertyDefinition, PropertyValue>> entityValues in m_entityToValues)
            {
                PropertyValue value;
                if (propDef != null && entityValues.Value.TryGetValue(propDef, out value))
                {
                    result.Add(entityValues.Key, value);
                }
            }
            return result;
        }

        /// <summary>
        /// Takes every value of the other set; its values replace held ones for the same pair.
        /// </summary>
        public void MergeValues(PropertyValues other)
        {
            if (other == null)
            { throw new ArgumentNullException("other"); }

            foreach (PropertyValue value in other.GetValues())
            {
                SetValue(value.Entity, value.PropertyDefinition, value.Value);
            }
        }
    }
}
